/*
 * Starts a four-player quick start with seed "f" from the main menu, has each of the four inputs
 * submit at the home base, then runs frames until a new GameController's first floor has loaded
 * and checks that all four agents play it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Four local players: each accepts a character at the home base and all four play the first floor.
public class FourPlayerTests : GameTest
{
	[Fact]
	public void FourPlayersWhoAcceptedTheirCharactersAllPlayTheFirstFloor()
	{
		Boot();
		gc.sessionDataBig.userSetSeed = "f";
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/QuickStartButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton4");
		Assert.True(gc.fourPlayerMode && gc.levelType == "HomeBase", "the four players' home base did not start");
		// Kept so the wait below can tell the floor's new GameController from the home base's.
		GameController homeBase = gc;

		// Each player number, 1 to 4, submits on its own input; each waits the default 30 frames.
		for (int i = 1; i <= 4; i++)
			Do("action:" + i + ":UISubmit");
		RunUntil(() => gc != null && gc != homeBase && gc.loadComplete && gc.levelType == "Normal", 900);
		Assert.True(gc != homeBase && gc.loadComplete && gc.levelType == "Normal", "the first floor did not start");
		EngineLoop.RunFrames(60);

		Agent[] players = { gc.playerAgent, gc.playerAgent2, gc.playerAgent3, gc.playerAgent4 };
		// Compared in player order, so a swapped pair fails.
		Assert.Equal(new[] { "Hobo", "Soldier", "Gangbanger", "Thief" }, players.Select(p => p.agentName));
		Assert.All(players, p => Assert.Contains(p, gc.playerAgentList));
		Assert.All(players, p => Assert.False(p.disappearedArcade || p.dead, p.agentName + " was taken off the floor"));
		Assert.Equal(0, Errors.Exceptions);
	}
}
