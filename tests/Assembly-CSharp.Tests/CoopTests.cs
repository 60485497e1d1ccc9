using UnityEngine;
using Xunit;

// Local co-op: two players on one machine, each on its own input, pick their characters at the home base and
// both play the first level; the second player's panels, cursor and camera are its own.
public class CoopTests : GameTest
{
	[Fact]
	public void TwoLocalPlayersPickTheirCharactersAndBothPlayTheLevel()
	{
		Boot();
		gc.sessionDataBig.userSetSeed = "f";
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/QuickStartButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton2");
		Assert.True(gc.coopMode && gc.loadComplete && gc.playerAgent2 != null, "the two players' home base did not start");

		Do("action:UISubmit");
		Do("action:2:UISubmit", 0);
		RunUntil(() => gc != null && gc.loadComplete && gc.levelType == "Normal" && gc.playerAgent2 != null, 600);
		Assert.True(gc.loadComplete && gc.levelType == "Normal", "the first level did not start");
		Assert.Equal("Soldier", gc.sessionDataBig.newCharacter2);
		Assert.Equal(2, gc.playerAgentList.Count);
		Assert.Equal(gc.mainGUI2, gc.playerAgent2.mainGUI);
		Assert.Equal(gc.worldSpaceGUI2, gc.playerAgent2.worldSpaceGUI);

		// The second player's stick, held at -1, moves its agent down, not the first player.
		EngineLoop.RunFrames(30);
		Vector3 first = gc.playerAgent.tr.position;
		Vector3 second = gc.playerAgent2.tr.position;
		Do("hold:2:MoveYJ:-1", 30);
		Do("release:2:MoveYJ", 0);
		Assert.True(gc.playerAgent2.tr.position.y < second.y - 0.5f, "the second player did not move: " + second + " -> " + gc.playerAgent2.tr.position);
		Assert.True(Vector3.Distance(first, gc.playerAgent.tr.position) < 0.5f, "the first player moved with the second's input");
		Assert.Equal(0, Errors.Exceptions);
	}
}
