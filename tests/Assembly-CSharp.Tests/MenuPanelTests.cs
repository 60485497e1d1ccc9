using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The menus' panels (issue 24), used by clicks as the Player does: the settings submenus, Read This, the feedback form,
// Daily Run, character creation, the character select's slots and the unlock menus.
public class MenuPanelTests : StartedRunTest
{
	const string Menu = "MainGUI/MainMenu/";

	// The unlock counts that only a new process starts at zero (a game counts its unlocks once a process): each test
	// boots as a new process.
	public MenuPanelTests()
	{
		ResetUnlockCounts();
	}

	static void ResetUnlockCounts()
	{
		Unlock.traitCountCharacterCreation = 0;
		Unlock.itemCountCharacterCreation = 0;
		Unlock.itemCountFree = 0;
	}

	void Press(string path)
	{
		GameObject.Find(path).GetComponent<Button>().OnSubmit(new BaseEventData(EventSystem.current));
		EngineLoop.RunFrames(30);
	}

	static string TextOf(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	[Fact]
	public void SettingsSubmenusOpenAndChangeTheirSettings()
	{
		Boot();
		Press(Menu + "SettingsButton");
		Press(Menu + "Settings/ScrollView/Content/AudioButton");
		int volume = (int)gc.musicVolume;
		Press(Menu + "SettingsAudio/ScrollView/Content/MusicVolumeButton");
		Assert.Equal(volume + 5, gc.sessionDataBig.musicVolume);
		Assert.Equal((volume + 5).ToString(), TextOf(Menu + "SettingsAudio/ScrollView/Content/MusicVolumeButton/Text2"));
		Press(Menu + "SettingsAudio/ScrollView/Content/DoneButtonAudio");

		Press(Menu + "Settings/ScrollView/Content/GameplayButton");
		bool shake = gc.screenShakeDisabled;
		Press(Menu + "SettingsGameplay/ScrollView/Content/ScreenShakeButton");
		Assert.Equal(!shake, gc.sessionDataBig.screenShakeDisabled);
		Press(Menu + "SettingsGameplay/ScrollView/Content/DoneButtonGameplay");

		Press(Menu + "Settings/ScrollView/Content/ControlSetupButton");
		bool trackpad = gc.sessionDataBig.trackpadMode;
		Press(Menu + "ControlSetup/ScrollView/Content/TrackpadModeButton");
		Assert.Equal(!trackpad, gc.sessionDataBig.trackpadMode);
		Press(Menu + "ControlSetup/ScrollView/Content/DoneButtonControlSetup");

		Press(Menu + "Settings/ScrollView/Content/GraphicsButton");
		string lighting = TextOf(Menu + "SettingsGraphics/ScrollView/Content/LightingButton/Text2");
		Press(Menu + "SettingsGraphics/ScrollView/Content/LightingButton");
		Assert.NotEqual(lighting, TextOf(Menu + "SettingsGraphics/ScrollView/Content/LightingButton/Text2"));
		Press(Menu + "SettingsGraphics/ScrollView/Content/DoneButtonGraphics");

		// A language chosen on the title screen reloads the menu, which opens on the languages again.
		Press(Menu + "Settings/ScrollView/Content/LanguagesButton");
		GameController before = gc;
		Press(Menu + "SettingsLanguages/ScrollView/Content/KoreanButton");
		for (int i = 0; i < 300 && (gc == before || !gc.menuGUI.settingsLanguages.activeInHierarchy); i++)
			EngineLoop.Frame();
		Assert.Equal("koreana", gc.sessionDataBig.gameLanguage);
		Assert.True(gc.menuGUI.settingsLanguages.activeInHierarchy);
		Assert.Equal(0, Errors.Exceptions);
	}

	// German needs letters the default font lacks: the menu reloads with every player's panels in the other font, those
	// of players 3 and 4 too, and a run then starts in it.
	[Fact]
	public void AGermanMenuSetsTheOtherFontOnEveryPanelAndARunStarts()
	{
		Boot();
		Press(Menu + "SettingsButton");
		Press(Menu + "Settings/ScrollView/Content/LanguagesButton");
		GameController before = gc;
		Press(Menu + "SettingsLanguages/ScrollView/Content/GermanButton");
		for (int i = 0; i < 300 && (gc == before || !gc.menuGUI.settingsLanguages.activeInHierarchy); i++)
			EngineLoop.Frame();
		Assert.Equal("german", gc.sessionDataBig.gameLanguage);
		Assert.NotNull(gc.russianFont);
		Assert.Same(gc.russianFont, GameObject.Find(Menu + "SettingsLanguages/ScrollView/Content/GermanButton/Text").GetComponent<Text>().font);
		Assert.Same(gc.russianFont, gc.mainGUI4.GetComponentInChildren<Text>(true).font);
		Assert.Same(gc.russianFont, gc.nonClickableGUI3.GetComponentInChildren<Text>(true).font);
		Press(Menu + "SettingsLanguages/ScrollView/Content/DoneButtonLanguages");
		Press(Menu + "StartNewGame");
		Press(Menu + "GameStartMenu/ScrollView/Content/QuickStartButton");
		before = gc;
		Press(Menu + "CharacterSelect/StartButton");
		WaitForLevel(before);
		Assert.Same(gc.russianFont, gc.playerAgent.healthBar.GetComponentInChildren<Text>(true).font);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void ReadThisShowsItsText()
	{
		Boot();
		Press(Menu + "ReadThisButton");
		Text body = GameObject.Find(Menu + "ReadThis/SteamText").GetComponent<Text>();
		Assert.True(body.isActiveAndEnabled);
		Assert.Contains("Give Feedback", body.text);
	}

	// The form sends to the address the setting names; here a listener of the test's own.
	[Fact]
	public void FeedbackFormRefusesAnEmptyFieldAndSendsTypedText()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		using HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/feedback/");
		listener.Start();
		Task<HttpListenerContext> request = listener.GetContextAsync();
		Environment.SetEnvironmentVariable(FeedbackForm.FeedbackURLVariable, "http://127.0.0.1:" + port + "/feedback/");
		try
		{
			Boot();
			Press(Menu + "GiveFeedback");
			FeedbackForm form = gc.menuGUI.feedbackForm;
			Press(Menu + "Feedback/SendButton");
			Assert.Equal(gc.nameDB.GetName("FeedbackEmpty", "Interface"), TextOf(Menu + "Feedback/InfoText"));
			Assert.False(request.IsCompleted);

			GameObject.Find(Menu + "Feedback/Message").GetComponent<InputField>().text = "The door sticks";
			Press(Menu + "Feedback/SendButton");
			for (int i = 0; i < 600 && !request.IsCompleted; i++)
				EngineLoop.Frame();
			HttpListenerContext context = request.IsCompleted ? request.GetAwaiter().GetResult() : null;
			Assert.NotNull(context);
			Assert.Equal("The door sticks", context.Request.QueryString["Message"]);
			context.Response.Close();
			for (int i = 0; i < 600 && form.isRunning; i++)
				EngineLoop.Frame();
			Assert.Equal(gc.nameDB.GetName("FeedbackSent", "Interface"), TextOf(Menu + "Feedback/InfoText"));
		}
		finally
		{
			Environment.SetEnvironmentVariable(FeedbackForm.FeedbackURLVariable, null);
		}
	}

	[Fact]
	public void DailyRunStartsARunWithTheDaysMutator()
	{
		Boot();
		Press(Menu + "StartNewGame");
		Press(Menu + "GameStartMenu/ScrollView/Content/DailyRunButton");
		string mutators = TextOf(Menu + "DailyRunScreen/ScrollView/Content/DailyRunMutatorDetailsText");
		GameController before = gc;
		Press(Menu + "DailyRunScreen/ScrollView/Content/StartDailyRunButton");
		WaitForLevel(before);
		Assert.True(gc.sessionDataBig.dailyRun);
		Assert.Contains(gc.challenges, c => mutators.Contains(">" + gc.nameDB.GetName(c, "Unlock") + "<"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Under the Rogue Vision mutator the items out of sight hide their lights as the level is built.
	[Fact]
	public void ARunWithRogueVisionReachesItsLevel()
	{
		Boot();
		gc.challenges.Add("RogueVision");
		Press(Menu + "StartNewGame");
		Press(Menu + "GameStartMenu/ScrollView/Content/QuickStartButton");
		GameController before = gc;
		Press(Menu + "CharacterSelect/StartButton");
		WaitForLevel(before);
		before = gc;
		Press("CharacterSelectMenu/Player1/AcceptButton");
		WaitForLevel(before);
		Assert.Equal("Normal", gc.levelType);
		Assert.Contains("RogueVision", gc.challenges);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void CharacterPickedByClickingItsSlot()
	{
		StartLevel();
		GameController before = gc;
		Press("CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (1.2)");
		Assert.Equal("Soldier", gc.mainGUI.characterSelectScript.curSelected[0]);
		WaitForLevel(before);
		Assert.Equal("Soldier", gc.sessionDataBig.newCharacter);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Made in the editor an empty custom slot opens, refused without a name, saved, and after a new start the slot holds
	// it and a click plays it.
	[Fact]
	public void CustomCharacterIsMadeSavedAndLoadedAgain()
	{
		const string slot = "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (6.1)";
		StartLevel();
		Press(slot);
		Assert.True(gc.mainGUI.openedCharacterCreation);
		Press("CharacterCreation/PointTally/SaveCharacterButton");
		Assert.Equal(gc.nameDB.GetName("CharacterCreationNoName", "Interface"), TextOf("CharacterCreation/Notification/Text"));
		Press("CharacterCreation/Notification/OKButton");

		GameObject.Find("CharacterCreation/BasicDetails/CharacterName/CharacterNameField").GetComponent<InputField>().text = "Rosa";
		Press("CharacterCreation/PointTally/SaveCharacterButton");
		Press("CharacterCreation/SavePrompt/YesButton");
		Assert.False(gc.mainGUI.openedCharacterCreation);
		Assert.True(File.Exists(Path.Combine(DataDir, "Characters", "Rosa.dat")));
		Assert.Equal("Rosa", TextOf(slot + "/Text"));

		EngineLoop.Reset();
		SceneFile.Forget();
		ResetUnlockCounts();
		StartLevel();
		for (int i = 0; i < 120 && TextOf(slot + "/Text") != "Rosa"; i++)
			EngineLoop.Frame();
		Assert.Equal("Rosa", TextOf(slot + "/Text"));
		GameController before = gc;
		Press(slot);
		WaitForLevel(before);
		Assert.Equal("Custom", gc.sessionDataBig.newCharacter);
		Assert.Equal("Rosa", gc.sessionDataBig.customData1.characterName);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Each unlock menu lists its unlocks, in each of its groups by the name shown.
	[Fact]
	public void UnlockMenusListTheirUnlocks()
	{
		StartLevel();
		foreach (string menu in new[] { "Items", "TraitUnlocks", "Loadouts", "Challenges" })
		{
			gc.mainGUI.ShowScrollingMenu(menu, null, gc.playerAgent);
			EngineLoop.RunFrames(10);
			List<ButtonHelper> buttons = gc.mainGUI.scrollingMenuScript.buttons.Where(b => b.scrollingButtonUnlock != null).ToList();
			Assert.NotEmpty(buttons);
			Assert.All(buttons, b => Assert.False(string.IsNullOrEmpty(b.myText.text)));
			for (int i = 1; i < buttons.Count; i++)
			{
				Unlock a = buttons[i - 1].scrollingButtonUnlock, b = buttons[i].scrollingButtonUnlock;
				if (a.unlocked == b.unlocked && a.nowAvailable == b.nowAvailable)
					Assert.True(a.CompareTo(b) <= 0, menu + ": " + a.unlockName + " before " + b.unlockName);
			}
			gc.mainGUI.HideScrollingMenu();
			EngineLoop.RunFrames(10);
		}
		Assert.Equal(0, Errors.Exceptions);
	}
}
