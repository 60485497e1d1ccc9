using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial: the first start opens it, its cast is laid out where its steps look for them, its opening
// runs to the first step, and leaving it by the exit once its generator is destroyed finishes it for good: the next
// start no longer opens the first-start panel.
public class TutorialTests : GameTest
{
	[Fact]
	public void FirstStartRunsTheTutorialAndFinishingItKeepsTheFirstStartPanelAway()
	{
		Boot();
		Click("MainGUI/MainMenu/FirstGraphicsSelect/DoneButtonGraphics");
		Click("MainGUI/MainMenu/YesNoScreen/YesButton");
		RunUntil(() => gc != null && gc.loadCompleteReally, 900);

		Assert.Equal("Tutorial", gc.levelType);
		// One chunk over the spots the steps walk people to, from (32.1, 55.9) to (56.4, 36.2) and (43.4, 70.4).
		Chunk chunk = Assert.Single(gc.loadLevel.levelChunks);
		Assert.True(chunk.chunkEdgeW < 32f && chunk.chunkEdgeE > 57f && chunk.chunkEdgeS < 36f && chunk.chunkEdgeN > 70.4f);
		Assert.Equal(2, gc.agentList.Count(a => a.agentName == "ResistanceLeader"));
		Assert.Contains(gc.agentList, a => a.agentName == "Bouncer");
		Assert.Contains(gc.agentList, a => a.agentName == "Shopkeeper");
		Assert.Contains(gc.objectRealList, o => o.objectName == "Laser");
		// The opening's lines, each read on, its logo, whose end starts the first step, and the leader's talk, which
		// ends with the first step's prompt in the small box.
		for (int i = 0; i < 2000 && !(gc.tutorial.tutorialPart == "FirstMove" && !gc.cinematic && gc.dialogueBox.name == "DialogueBox2"); i++)
		{
			if (!gc.dialogueBox.finished && !gc.dialogueBox.writingText && gc.cinematic)
				Program.Do("action:InteractK");
			EngineLoop.Frame();
		}
		Assert.Equal("FirstMove", gc.tutorial.tutorialPart);
		Assert.False(gc.cinematic);
		// The cinematic walked the player to the leader; now the player walks by the keys, and moving on is the step.
		Do("hold:MoveLeftK", 0);
		RunUntil(() => gc.tutorial.tutorialPart == "InteractDoor", 120);
		Do("release:MoveLeftK", 0);
		Assert.Equal("InteractDoor", gc.tutorial.tutorialPart);
		Assert.Equal(0, Errors.Exceptions);

		Quest mission = Assert.Single(gc.quests.mainQuestList);
		gc.objectRealList.First(o => o.objectName == "Generator").DestroyMe(gc.playerAgent);
		RunUntil(() => gc.quests.floorComplete, 300);
		Assert.Equal("Done", mission.questStatus);
		GameController tutorial = gc;
		gc.objectRealList.First(o => o.objectName == "Elevator").Interact(gc.playerAgent);
		RunUntil(() => gc != tutorial && gc.loadCompleteReally, 900);
		Assert.Equal("HomeBase", gc.levelType);
		Assert.True(gc.sessionDataBig.finishedTutorial);
		Assert.Equal(0, Errors.Exceptions);

		Restart();
		Assert.Null(GameObject.Find("MainGUI/MainMenu/FirstGraphicsSelect"));
	}

	// Breaking the second door instead of picking its lock also moves the tutorial on: the leader's cinematic plays
	// and the step after it, buying the hacking tool, comes up.
	[Fact]
	public void BreakingTheSecondDoorMovesTheTutorialOn()
	{
		Boot();
		Click("MainGUI/MainMenu/FirstGraphicsSelect/DoneButtonGraphics");
		Click("MainGUI/MainMenu/YesNoScreen/YesButton");
		RunUntil(() => gc != null && gc.loadCompleteReally, 900);
		for (int i = 0; i < 2000 && !(gc.tutorial.tutorialPart == "FirstMove" && !gc.cinematic && gc.dialogueBox.name == "DialogueBox2"); i++)
		{
			if (!gc.dialogueBox.finished && !gc.dialogueBox.writingText && gc.cinematic)
				Program.Do("action:InteractK");
			EngineLoop.Frame();
		}
		Do("hold:MoveLeftK", 0);
		RunUntil(() => gc.tutorial.tutorialPart == "InteractDoor", 120);
		Do("release:MoveLeftK", 0);

		// Walking to the chest opens the first door on the way; taking the chest's lockpick asks for the second door.
		ObjectReal chest = gc.objectRealList.First(o => o.objectName == "ChestBasic");
		WalkByStepsTo(chest.tr.position, 0.9f);
		Do("action:InteractK");
		Click(PathOf(gc.worldSpaceGUI.takeAllButton.transform));
		RunUntil(() => gc.tutorial.tutorialPart == "OpenDoor", 300);
		Assert.Equal("OpenDoor", gc.tutorial.tutorialPart);

		// The second door, locked, broken instead of picked.
		gc.objectRealList.First(o => o.objectName == "Door" && ((Door)o).locked).DestroyMe(gc.playerAgent);
		for (int i = 0; i < 3000 && gc.tutorial.tutorialPart == "OpenDoor"; i++)
		{
			if (!gc.dialogueBox.finished && !gc.dialogueBox.writingText && gc.cinematic)
				Program.Do("action:InteractK");
			EngineLoop.Frame();
		}
		Assert.Equal("PurchaseItem", gc.tutorial.tutorialPart);
		Assert.Equal(0, Errors.Exceptions);
	}
}
