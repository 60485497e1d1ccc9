using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Pathfinding;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The Player's commands as a user gives them (issues 34, 35, 36 and 38): steps run the frames they say, so short steps
// found from the playfield walk up to a person or an item; look prints the mission markers; a list's entries are
// clicked by numbered paths; an axis is held at a value.
public class WalkUpTests : GameTest
{
	// Quick Start to floor 1 by the Player's commands: Accept, or a click on a character's slot.
	void StartFloor(string slot = null)
	{
		StartHomeBase();
		GameController homeBase = gc;
		Click(slot == null ? "CharacterSelectMenu/Player1/AcceptButton" : "CharacterSelectMenu/CharacterBoxes/CharacterSelectSlot (" + slot + ")");
		WaitForLevel(homeBase);
		Program.Do("frames:60");
	}

	// Short steps of held move keys towards the point, each along the way the player's seeker finds from where the
	// player stands, until within reach; a step that gets nowhere presses Interact (a door in the way).
	void WalkByStepsTo(Vector3 to, float reach)
	{
		Agent p = gc.playerAgent;
		Vector3 last = p.tr.position;
		for (int step = 0; step < 300 && Vector2.Distance(p.tr.position, to) > reach; step++)
		{
			Pathfinding.Path path = null;
			p.GetComponent<Seeker>().StartPath(p.tr.position, to, found => path = found);
			RunUntil(() => path != null, 10);
			Vector3 next = path != null && path.vectorPath.Count > 1 ? path.vectorPath.First(v => Vector2.Distance(v, p.tr.position) > 0.2f || v == path.vectorPath.Last()) : to;
			Vector2 d = next - p.tr.position;
			List<string> keys = new List<string>();
			if (Mathf.Abs(d.x) > 0.1f)
				keys.Add(d.x > 0f ? "MoveRightK" : "MoveLeftK");
			if (Mathf.Abs(d.y) > 0.1f)
				keys.Add(d.y > 0f ? "MoveUpK" : "MoveDownK");
			keys.ForEach(k => Program.Do("hold:" + k));
			Program.Do("frames:4");
			keys.ForEach(k => Program.Do("release:" + k));
			Program.Do("frames:2");
			if (Vector2.Distance(last, p.tr.position) < 0.01f)
				Program.Do("action:InteractK");
			last = p.tr.position;
		}
		Assert.True(Vector2.Distance(p.tr.position, to) <= reach, "the player did not get to " + to + ": " + p.tr.position);
	}

	// The nearest person that stands still.
	Agent StandingPerson()
	{
		return gc.agentList.Where(a => a.isPlayer == 0 && !a.dead && a.brain.Goals.Count > 0 && (a.brain.Goals[0].goalName == "Guard" || a.brain.Goals[0].goalName == "Idle"))
			.OrderBy(a => Vector2.Distance(a.tr.position, gc.playerAgent.tr.position)).First();
	}

	[Fact]
	public void HeldKeyWalksOnlyTheFramesGivenAndLookRunsNone()
	{
		StartFloor();
		Agent p = gc.playerAgent;
		Vector3 start = p.tr.position;
		int frame = Time.frameCount;
		Program.Do("hold:MoveRightK");
		Program.Do("look");
		Assert.Equal(frame, Time.frameCount);
		Program.Do("frames:4");
		Program.Do("release:MoveRightK");
		Assert.Equal(frame + 4, Time.frameCount);
		Program.Do("frames:30");
		float moved = p.tr.position.x - start.x;
		Assert.True(moved > 0.02f && moved < 0.64f, "a four-frame step walked " + moved);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void FloorItemWalkedUpToIsPickedUp()
	{
		StartFloor();
		Item item = gc.itemList.OrderBy(i => Vector2.Distance(i.tr.position, gc.playerAgent.tr.position)).First();
		string name = item.invItem.invItemName;
		Assert.False(gc.playerAgent.inventory.HasItem(name));
		WalkByStepsTo(item.tr.position, 0.2f);
		Do("action:InteractK");
		Assert.True(gc.playerAgent.inventory.HasItem(name), "the " + name + " was not picked up");
		Assert.DoesNotContain(item, gc.itemList);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The Doctor's chloroform knocks out a person it reaches from behind.
	[Fact]
	public void PersonChloroformedFromBehindIsKnockedOut()
	{
		StartFloor("1.6");
		Assert.Equal("ChloroformHankie", gc.playerAgent.inventory.equippedSpecialAbility.invItemName);
		Agent npc = StandingPerson();
		WalkByStepsTo(npc.tr.position - npc.tr.right * 0.5f, 0.15f);
		PointAt(npc.tr.position);
		Do("action:SpecialAbilityK");
		Assert.True(npc.knockedOut, npc.agentName + " was not knocked out");
		Assert.Equal(0, Errors.Exceptions);
	}

	// Each mission taken on has its target printed with its marker and place, as the other things on the screen.
	[Fact]
	public void LookPrintsTheMarkerOverEachMissionTarget()
	{
		StartFloor();
		StringWriter printed = new StringWriter();
		TextWriter stdout = Console.Out;
		Console.SetOut(printed);
		Program.Do("look");
		Console.SetOut(stdout);
		List<Agent> targets = gc.quests.mainQuestList.Where(q => q.questStatus == "Accepted").Select(q => q.questTarget1).OfType<Agent>().ToList();
		Assert.NotEmpty(targets);
		foreach (Agent a in targets)
			Assert.Contains(string.Format(" over agent {0} at {1:0.00},{2:0.00} ", a.agentName, a.tr.position.x, a.tr.position.y), printed.ToString());
		Assert.Equal(0, Errors.Exceptions);
	}

	// In the home base's list of trait unlocks (the Doctor's), the third entry is clicked by its numbered path, and the
	// pointer entering it shows its details.
	[Fact]
	public void ListEntryIsClickedByItsNumberedPathAndShowsItsDetails()
	{
		Boot();
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/HomeBaseButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton");
		Agent doctor = gc.agentList.First(a => a.agentName == "Doctor");
		WalkByStepsTo(doctor.tr.position - new Vector3(0.7f, 0f, 0f), 0.2f);
		Do("action:InteractK");
		Do("click:WorldSpaceGUI/Scaler/ObjectButtons/Buttons/ObjectButton1");
		Transform content = GameObject.Find("ScrollingMenu/ScrollView/Content").transform;
		Text third = content.Cast<Transform>().Where(t => t.name == "ScrollingMenuButton(Clone)").ElementAt(2).GetComponentInChildren<Text>();
		Do("click:ScrollingMenu/ScrollView/Content/ScrollingMenuButton(Clone)#3");
		string title = gc.mainGUI.scrollingMenuScript.detailsTitle.text;
		Assert.False(string.IsNullOrEmpty(title));
		Assert.StartsWith(title, third.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// The second player walks by its gamepad's stick, held at -1 on each axis.
	[Fact]
	public void SecondPlayersStickHeldAtMinusOneWalksItLeftAndDown()
	{
		Boot();
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/QuickStartButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton2");
		Do("action:UISubmit");
		Do("action:2:UISubmit");
		RunUntil(() => gc != null && gc.loadComplete && gc.levelType == "Normal" && gc.playerAgent2 != null, 900);
		Program.Do("frames:60");
		Agent second = gc.playerAgent2;
		Vector3 start = second.tr.position;
		Program.Do("hold:2:MoveXJ:-1");
		Program.Do("frames:20");
		Program.Do("release:2:MoveXJ");
		Program.Do("hold:2:MoveYJ:-1");
		Program.Do("frames:20");
		Program.Do("release:2:MoveYJ");
		Program.Do("frames:20");
		Assert.True(second.tr.position.x < start.x - 0.3f && second.tr.position.y < start.y - 0.3f, start + " -> " + second.tr.position);
		Assert.Equal(0, Errors.Exceptions);
	}
}
