using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The menus' panels, used by clicks as the Player does: the settings submenus (their settings kept for the next start),
// the languages, Read This, the feedback form, Daily Run and character creation.
public class MenuPanelTests : GameTest
{
	const string Menu = "MainGUI/MainMenu/";

	static string TextOf(string path)
	{
		return GameObject.Find(path).GetComponent<Text>().text;
	}

	const string Shake = Menu + "SettingsGameplay/ScrollView/Content/ScreenShakeButton";

	// A new start on the same data folder shows a changed setting again.
	[Fact]
	public void SettingsSubmenusChangeTheirSettingsWhichTheNextStartShows()
	{
		Boot();
		Click(Menu + "SettingsButton");
		Click(Menu + "Settings/ScrollView/Content/GameplayButton");
		bool shake = gc.screenShakeDisabled;
		Click(Shake);
		Assert.Equal(!shake, gc.sessionDataBig.screenShakeDisabled);
		string shown = TextOf(Shake + "/Text2");
		Click(Menu + "SettingsGameplay/ScrollView/Content/DoneButtonGameplay");

		Click(Menu + "Settings/ScrollView/Content/ControlSetupButton");
		bool trackpad = gc.sessionDataBig.trackpadMode;
		Click(Menu + "ControlSetup/ScrollView/Content/TrackpadModeButton");
		Assert.Equal(!trackpad, gc.sessionDataBig.trackpadMode);
		Click(Menu + "ControlSetup/ScrollView/Content/DoneButtonControlSetup");

		Click(Menu + "Settings/ScrollView/Content/GraphicsButton");
		string lighting = TextOf(Menu + "SettingsGraphics/ScrollView/Content/LightingButton/Text2");
		Click(Menu + "SettingsGraphics/ScrollView/Content/LightingButton");
		Assert.NotEqual(lighting, TextOf(Menu + "SettingsGraphics/ScrollView/Content/LightingButton/Text2"));
		Click(Menu + "SettingsGraphics/ScrollView/Content/DoneButtonGraphics");
		Click(Menu + "Settings/ScrollView/Content/DoneButtonSettings");

		Restart();
		Click(Menu + "SettingsButton");
		Click(Menu + "Settings/ScrollView/Content/GameplayButton");
		Assert.Equal(shown, TextOf(Shake + "/Text2"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// A language chosen on the title screen reloads the menu, which opens on the languages again. German needs letters
	// the default font lacks: every player's panels are in the other font, those of players 3 and 4 too, and a run then
	// starts in it.
	[Fact]
	public void AGermanMenuSetsTheOtherFontOnEveryPanelAndARunStarts()
	{
		Boot();
		Click(Menu + "SettingsButton");
		Click(Menu + "Settings/ScrollView/Content/LanguagesButton");
		GameController before = gc;
		Click(Menu + "SettingsLanguages/ScrollView/Content/GermanButton");
		for (int i = 0; i < 300 && (gc == before || !gc.menuGUI.settingsLanguages.activeInHierarchy); i++)
			EngineLoop.Frame();
		Assert.Equal("german", gc.sessionDataBig.gameLanguage);
		Assert.True(gc.menuGUI.settingsLanguages.activeInHierarchy);
		Assert.NotNull(gc.russianFont);
		Assert.Same(gc.russianFont, GameObject.Find(Menu + "SettingsLanguages/ScrollView/Content/GermanButton/Text").GetComponent<Text>().font);
		Assert.Same(gc.russianFont, gc.mainGUI4.GetComponentInChildren<Text>(true).font);
		Assert.Same(gc.russianFont, gc.nonClickableGUI3.GetComponentInChildren<Text>(true).font);
		Click(Menu + "SettingsLanguages/ScrollView/Content/DoneButtonLanguages");
		Click(Menu + "StartNewGame");
		Click(Menu + "GameStartMenu/ScrollView/Content/QuickStartButton");
		before = gc;
		Click(Menu + "CharacterSelect/StartButton");
		WaitForLevel(before);
		Assert.Same(gc.russianFont, gc.playerAgent.healthBar.GetComponentInChildren<Text>(true).font);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void ReadThisShowsItsText()
	{
		Boot();
		Click(Menu + "ReadThisButton");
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
			Click(Menu + "GiveFeedback");
			FeedbackForm form = gc.menuGUI.feedbackForm;
			Click(Menu + "Feedback/SendButton");
			Assert.Equal(gc.nameDB.GetName("FeedbackEmpty", "Interface"), TextOf(Menu + "Feedback/InfoText"));
			Assert.False(request.IsCompleted);

			Click(Menu + "Feedback/Message");
			Do("type:The door sticks");
			Click(Menu + "Feedback/SendButton");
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
		Click(Menu + "StartNewGame");
		Click(Menu + "GameStartMenu/ScrollView/Content/DailyRunButton");
		string mutators = TextOf(Menu + "DailyRunScreen/ScrollView/Content/DailyRunMutatorDetailsText");
		GameController before = gc;
		Click(Menu + "DailyRunScreen/ScrollView/Content/StartDailyRunButton");
		WaitForLevel(before);
		Assert.True(gc.sessionDataBig.dailyRun);
		Assert.Contains(gc.challenges, c => mutators.Contains(">" + gc.nameDB.GetName(c, "Unlock") + "<"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Made in the editor an empty custom slot opens, refused without a name, named (the typed name taken in without its
	// punctuation when its field is left), saved, and after a new start a click on the slot plays it.
	[Fact]
	public void CustomCharacterIsMadeSavedAndLoadedAgain()
	{
		const string slot = "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (6.1)";
		StartHomeBase();
		Click(slot);
		Assert.True(gc.mainGUI.openedCharacterCreation);
		Click("CharacterCreation/PointTally/SaveCharacterButton");
		Assert.Equal(gc.nameDB.GetName("CharacterCreationNoName", "Interface"), TextOf("CharacterCreation/Notification/Text"));
		Click("CharacterCreation/Notification/OKButton");

		Click("CharacterCreation/BasicDetails/CharacterName/CharacterNameField");
		Do("type:Ro-sa!");
		Do("mouse:100,100:0");
		Assert.Equal("Rosa", GameObject.Find("CharacterCreation/BasicDetails/CharacterName/CharacterNameField").GetComponent<InputField>().text);
		Assert.Contains("Rosa", TextOf("CharacterCreation/PointTally/DetailsText"));
		Click("CharacterCreation/PointTally/SaveCharacterButton");
		Click("CharacterCreation/SavePrompt/YesButton");
		Assert.False(gc.mainGUI.openedCharacterCreation);
		Assert.True(File.Exists(Path.Combine(DataDir, "Characters", "Rosa.dat")));

		Restart();
		gc.sessionDataBig.userSetSeed = "f";
		StartRun();
		EngineLoop.RunFrames(120);
		GameController before = gc;
		Click(slot);
		WaitForLevel(before);
		Assert.Equal("Custom", gc.sessionDataBig.newCharacter);
		Assert.Equal("Rosa", gc.sessionDataBig.customData1.characterName);
		Assert.Equal("Rosa", gc.playerAgent.agentRealName);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Four players picked on a 4:3 screen with the four-player camera split: the warning's Yes starts the four
	// players' home base without split screen.
	[Fact]
	public void FourPlayersPickedOnANarrowScreenStartAsFour()
	{
		Boot();
		Click(Menu + "SettingsButton");
		Click(Menu + "Settings/ScrollView/Content/GameplayButton");
		Click(Menu + "SettingsGameplay/ScrollView/Content/FourPlayerCameraButton");
		Click(Menu + "SettingsGameplay/ScrollView/Content/DoneButtonGameplay");
		Click(Menu + "Settings/ScrollView/Content/GraphicsButton");
		Click(Menu + "SettingsGraphics/ScrollView/Content/ResolutionButton");
		Click(Menu + "SettingsGraphics/ScrollView/Content/DoneButtonGraphics");
		Click(Menu + "Settings/ScrollView/Content/DoneButtonSettings");

		Click(Menu + "StartNewGame");
		Click(Menu + "GameStartMenu/ScrollView/Content/QuickStartButton");
		Click(Menu + "CharacterSelect/StartButton4");
		Click(Menu + "YesNoScreen/YesButton");
		RunUntil(() => gc != null && gc.loadCompleteReally && gc.levelType == "HomeBase", 900);
		Assert.True(gc.fourPlayerMode && !gc.coopMode, "the four players' home base did not start");
		Assert.Equal(0, Errors.Exceptions);
	}
}
