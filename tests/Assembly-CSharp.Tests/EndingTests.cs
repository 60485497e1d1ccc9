using System.Linq;
using UnityEngine;
using Xunit;

// The ending (issue 29): on a run's last floor (16, the mayor's village) the elevator's podium plays the ending; its
// credits roll and then the floor ends.
public class EndingTests : LevelTest
{
	[Fact]
	public void LastFloorsPodiumPlaysTheEndingAndItsCredits()
	{
		StartHomeBase();
		GameController homeBase = gc;
		gc.loadLevel.RestartGame(16);
		RunUntil(() => gc != homeBase && gc.loadCompleteReally, 900);
		Assert.Equal(5, gc.levelTheme);
		// The people's brains take up their goals before anyone reaches the podium.
		EngineLoop.RunFrames(60);
		Podium podium = (Podium)gc.objectRealList.First(o => o.objectName == "Podium");
		podium.interactingAgent = gc.playerAgent;
		podium.DetermineButtons();
		Assert.Equal(new[] { "MakeSpeech" }, podium.buttons);

		podium.PressedButton("MakeSpeech");
		for (int i = 0; i < 600 && gc.ending.endingState < 2; i++)
		{
			if (gc.ending.endingState == 1 && !gc.dialogueBox.finished && !gc.dialogueBox.writingText)
				Rewired.ReInput.players.GetPlayer(0).TapButton("InteractK");
			EngineLoop.Frame();
		}
		Assert.Equal(2, gc.ending.endingState);
		Assert.True(gc.mainGUI.creditsListScript.rollingCredits, "the credits do not roll");
		RunUntil(() => gc.ending.endingState == 3, 900);

		Assert.Equal(3, gc.ending.endingState);
		Assert.True(gc.playerAgent.finishedLevel);
		Assert.Equal(0, Errors.Exceptions);
	}
}
