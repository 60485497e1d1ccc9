using System.Linq;
using Xunit;

// Levels laid out from chunks (issue 9): the menu's single-player start, which opens the home base, and the move to the
// next level.
public class LevelTests : GameTest
{
	// The laid-out level: TileInfo holds walls and floors, and the level's objects stand on it.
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
		Assert.NotEmpty(gc.objectRealList);
	}

	// The home base is its one chunk, with the people it holds.
	[Fact]
	public void MenuStartLaysOutTheHomeBaseFromItsChunkWithItsPeople()
	{
		StartHomeBase();

		Assert.Single(gc.loadLevel.levelChunks);
		AssertLaidOut();
		foreach (string name in new[] { "Thief", "Doctor", "Hacker", "Soldier", "Gangbanger", "ResistanceLeader" })
			Assert.Contains(gc.agentList, a => a.agentName == name && a.isPlayer == 0);
		Assert.Equal(0, Errors.Exceptions);
	}

	[Fact]
	public void AcceptedCharacterSelectLaysOutTheFirstFloorOfChunksWithItsPeople()
	{
		StartFirstFloor();

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.True(gc.loadLevel.levelChunks.Count > 1);
		AssertLaidOut();
		Assert.Contains(gc.agentList, a => a.isPlayer == 0);
		// Its people carry what they were given (money among it), its chests their contents.
		Assert.Contains(gc.agentList, a => a.isPlayer == 0 && a.inventory.money.invItemCount > 0);
		Assert.Contains(gc.chestList, c => c.objectInvDatabase.InvItemList.Exists(i => !string.IsNullOrEmpty(i.invItemName)));
		Assert.Equal(0, Errors.Exceptions);
	}

	// A run's levels come from its seed: quit to the main menu, a new run on the same seed lays its first floor out the
	// same again.
	[Fact]
	public void NewRunOnTheSameSeedLaysOutItsFirstFloorTheSame()
	{
		StartFirstFloor();
		string first = Layout(gc);

		QuitToMainMenu();
		StartRun();
		AcceptCharacter();

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.Equal(first, Layout(gc));
		Assert.Equal(0, Errors.Exceptions);
	}
}
