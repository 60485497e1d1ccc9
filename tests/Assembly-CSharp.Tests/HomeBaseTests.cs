using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The home base: its people, each with the menu the code gives them there (an unlock bought with nuggets in one), and its
// elevator, which leads through the character select to floor 1.
public class HomeBaseTests : GameTest
{
	void OpenHomeBase()
	{
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/HomeBaseButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton");
		RunUntil(() => gc != null && gc.loadCompleteReally, 900);
		Assert.Equal("HomeBase", gc.levelType);
	}

	// Walked up to from the front, the person shows its buttons on Interact.
	Agent TalkTo(string name)
	{
		Agent person = gc.agentList.First(a => a.agentName == name);
		WalkByStepsTo(person.tr.position + person.tr.right * 0.64f, 0.2f);
		Do("action:InteractK");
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
		Do("action:UICancel");
	}

	[Fact]
	public void PeopleOfferTheirMenusAndTheElevatorLeadsToFloorOne()
	{
		Boot();
		OpenHomeBase();
		Assert.Equal(0, gc.sessionDataBig.curLevel);
		Assert.NotNull(gc.exitPoint);
		OpensMenu("Thief", "UnlockItems", "Items");
		OpensMenu("Doctor", "UnlockTraits", "TraitUnlocks");
		OpensMenu("Hacker", "Challenges", "Challenges");
		OpensMenu("Soldier", "Loadouts", "Loadouts");
		List<string> buttons = TalkTo("Gangbanger").buttons;
		Assert.Contains("StartCoop", buttons);
		Click("WorldSpaceGUI/Scaler/ObjectButtons/Buttons/ObjectButton" + buttons.Count);

		WalkByStepsTo(gc.objectRealList.First(o => o.objectName == "Elevator").tr.position - new Vector3(0f, 0.64f, 0f), 0.2f);
		Do("action:InteractK");
		Assert.True(gc.mainGUI.openedCharacterSelect, "the elevator did not open the character select");
		AcceptCharacter();

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The resistance leader's StartTutorial restarts the run in the tutorial (RestartGame(101)).
	[Fact]
	public void ResistanceLeaderStartsTheTutorial()
	{
		Boot();
		OpenHomeBase();
		Assert.Equal(new[] { "StartTutorial", "Done" }, TalkTo("ResistanceLeader").buttons);
		GameController homeBase = gc;

		ClickFirstButton();
		RunUntil(() => gc != homeBase && gc.loadCompleteReally, 900);

		Assert.Equal("Tutorial", gc.levelType);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Nuggets from a user's earlier runs (in the saved unlock data) buy the Thief's first item unlock on offer: the count
	// falls by its cost, and the next start has it unlocked and the count fallen.
	[Fact]
	public void UnlockBoughtWithNuggetsIsKeptForTheNextStart()
	{
		Boot();
		gc.unlocks.AddNuggets(20);
		Restart();
		OpenHomeBase();
		TalkTo("Thief");
		ClickFirstButton();
		// The menu takes presses once open a moment.
		EngineLoop.RunFrames(30);
		Transform content = GameObject.Find("ScrollingMenu/ScrollView/Content").transform;
		List<Unlock> entries = content.Cast<Transform>().Where(t => t.name == "ScrollingMenuButton(Clone)").Select(t => t.GetComponent<ButtonHelper>().scrollingButtonUnlock).ToList();
		int n = entries.FindIndex(u => u != null && !u.unlocked && u.nowAvailable);
		Unlock unlock = entries[n];
		Click("ScrollingMenu/ScrollView/Content/ScrollingMenuButton(Clone)#" + (n + 1));
		Assert.True(unlock.unlocked);
		Assert.Equal(20 - unlock.cost, gc.sessionDataBig.nuggets);

		Restart();
		Assert.Equal(20 - unlock.cost, gc.sessionDataBig.nuggets);
		Assert.True(gc.unlocks.GetUnlock(unlock.unlockName, "Item").unlocked);
		Assert.Equal(0, Errors.Exceptions);
	}
}
