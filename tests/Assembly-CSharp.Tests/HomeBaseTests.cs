using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The home base (issue 29): its people, each with the menu the code gives them there, and its elevator, which leads
// through the character select to floor 1.
public class HomeBaseTests : GameTest
{
	void OpenHomeBase()
	{
		Boot();
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/HomeBaseButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton");
		RunUntil(() => gc != null && gc.loadCompleteReally, 900);
		Assert.Equal("HomeBase", gc.levelType);
	}

	// Talking to the person shows its buttons; the first one's text.
	Agent TalkTo(string name)
	{
		Agent person = gc.agentList.First(a => a.agentName == name);
		person.Interact(gc.playerAgent);
		EngineLoop.RunFrames(20);
		Assert.True(gc.playerAgent.worldSpaceGUI.openedObjectButtons, name + " shows no buttons");
		return person;
	}

	static void ClickFirstButton()
	{
		Click("WorldSpaceGUI/Scaler/ObjectButtons/Buttons/ObjectButton1");
	}

	string Name(Unlock unlock)
	{
		return gc.nameDB.GetName(unlock.unlockName, unlock.unlockNameType);
	}

	// The person offers its one button and Done, and clicking it opens the unlock menu, which lists its unlocks, each
	// group (unlocked, now available, the rest) in the order of the names shown.
	void OpensMenu(string name, string button, string menu)
	{
		Agent person = TalkTo(name);
		Assert.Equal(new[] { button, "Done" }, person.buttons);
		ClickFirstButton();
		Assert.True(gc.mainGUI.openedScrollingMenu, name + "'s " + button + " opened no menu");
		Assert.Equal(menu, gc.mainGUI.scrollingMenuScript.menuType);
		List<ButtonHelper> buttons = gc.mainGUI.scrollingMenuScript.buttons.Where(b => b.scrollingButtonUnlock != null).ToList();
		Assert.NotEmpty(buttons);
		Unlock previous = null;
		foreach (ButtonHelper b in buttons)
		{
			Unlock unlock = b.scrollingButtonUnlock;
			Assert.False(string.IsNullOrEmpty(b.myText.text));
			// A hidden unlock shows no name.
			if (!b.myText.text.Contains(Name(unlock)))
				continue;
			if (previous != null && previous.unlocked == unlock.unlocked && previous.nowAvailable == unlock.nowAvailable)
				Assert.True(string.Compare(Name(previous), Name(unlock), StringComparison.CurrentCulture) <= 0, menu + ": " + Name(previous) + " before " + Name(unlock));
			previous = unlock;
		}
		gc.mainGUI.HideScrollingMenu();
		EngineLoop.RunFrames(5);
	}

	[Fact]
	public void PeopleOfferTheirMenusAndTheElevatorLeadsToFloorOne()
	{
		OpenHomeBase();
		Assert.Equal(0, gc.sessionDataBig.curLevel);
		Assert.NotNull(gc.exitPoint);
		OpensMenu("Thief", "UnlockItems", "Items");
		OpensMenu("Doctor", "UnlockTraits", "TraitUnlocks");
		OpensMenu("Hacker", "Challenges", "Challenges");
		OpensMenu("Soldier", "Loadouts", "Loadouts");
		Assert.Contains("StartCoop", TalkTo("Gangbanger").buttons);
		gc.playerAgent.worldSpaceGUI.HideObjectButtons();

		gc.objectRealList.First(o => o.objectName == "Elevator").Interact(gc.playerAgent);
		EngineLoop.RunFrames(10);
		Assert.True(gc.mainGUI.openedCharacterSelect, "the elevator did not open the character select");
		AcceptCharacter();

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The resistance leader's StartTutorial restarts the run in the tutorial (RestartGame(101)).
	[Fact]
	public void ResistanceLeaderStartsTheTutorial()
	{
		OpenHomeBase();
		Assert.Equal(new[] { "StartTutorial", "Done" }, TalkTo("ResistanceLeader").buttons);
		GameController homeBase = gc;

		ClickFirstButton();
		RunUntil(() => gc != homeBase && gc.loadCompleteReally, 900);

		Assert.Equal("Tutorial", gc.levelType);
		Assert.Equal(0, Errors.Exceptions);
	}
}
