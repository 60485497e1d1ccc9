using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// A run started from the menu as the Player does (Quick Start, 1 Player opens the home base), its seed fixed so each run
// lays out the same levels.
public abstract class StartedRunTest : GameTest
{
	void Click(string path)
	{
		GameObject.Find(path).GetComponent<Button>().OnSubmit(new BaseEventData(EventSystem.current));
		EngineLoop.RunFrames(30);
	}

	// Quick Start -> 1 Player, as the menu starts a run.
	protected void StartLevel()
	{
		Boot();
		gc.sessionDataBig.userSetSeed = "tests";
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/QuickStartButton");
		Click("MainGUI/MainMenu/CharacterSelect/StartButton");
		WaitForLevel(null);
	}

	// Frames run until a level (of a GameController other than before) is built and set up.
	protected void WaitForLevel(GameController before)
	{
		for (int i = 0; i < 900 && !(gc != null && gc != before && gc.loadCompleteReally); i++)
			EngineLoop.Frame();
		Assert.True(gc != before && gc.loadCompleteReally, "the level was not set up");
	}

	// From the home base to the first floor, as the home base's exit does.
	protected void NextLevel()
	{
		GameController before = gc;
		gc.loadLevel.NextLevel();
		WaitForLevel(before);
	}
}

// Levels laid out from chunks (issue 9): the menu's single-player start, which opens the home base, and the move to the
// next level.
public class LevelTests : StartedRunTest
{
	// The laid-out level: TileInfo holds walls and floors, and every spawned object and agent stands on a tile of one of the
	// level's chunks.
	void AssertLaidOut()
	{
		TileInfo tiles = gc.tileInfo;
		int walls = 0, floors = 0;
		for (int x = 0; x < tiles.tileArray.GetLength(0); x++)
			for (int y = 0; y < tiles.tileArray.GetLength(1); y++)
			{
				walls += tiles.WallExist(x, y) ? 1 : 0;
				floors += tiles.FloorExist(x, y) ? 1 : 0;
			}
		Assert.True(walls > 0 && floors > 0, walls + " walls, " + floors + " floors");
		HashSet<int> chunkIDs = new HashSet<int>(gc.loadLevel.levelChunks.Select(c => c.chunkID));
		Assert.NotEmpty(gc.objectRealList);
		foreach (Component c in gc.objectRealList.Cast<Component>().Concat(gc.agentList))
			Assert.Contains(tiles.GetTileData(c.transform.position).chunkID, chunkIDs);
	}

	[Fact]
	public void MenuStartLaysOutTheHomeBaseFromItsChunk()
	{
		StartLevel();

		Assert.Equal("HomeBase", gc.levelType);
		Assert.Single(gc.loadLevel.levelChunks);
		AssertLaidOut();
		Assert.Contains(gc.playerAgent, gc.agentList);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void NextLevelLaysOutTheFirstFloorOfChunksWithItsPeople()
	{
		StartLevel();
		int level = gc.sessionDataBig.curLevel;

		NextLevel();

		Assert.Equal(level + 1, gc.sessionDataBig.curLevel);
		Assert.Equal("Normal", gc.levelType);
		Assert.True(gc.loadLevel.levelChunks.Count > 1);
		AssertLaidOut();
		Assert.Contains(gc.agentList, a => a.isPlayer == 0);
		Assert.Equal(0, Errors.Exceptions);
	}

	static string Layout(GameController gc)
	{
		return string.Join(";", gc.loadLevel.levelChunks.Select(c => c.description + "@" + c.transform.position));
	}

	// A run's levels come from its seed: restarting the run at its first floor lays that floor out again the same.
	[Fact]
	public void RestartedRunLaysOutItsFirstFloorAgainFromTheSameSeed()
	{
		StartLevel();
		NextLevel();
		string first = Layout(gc);
		GameController before = gc;

		gc.loadLevel.RestartGame(1);
		WaitForLevel(before);

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.Equal(first, Layout(gc));
		Assert.Equal(0, Errors.Exceptions);
	}
}
