using Xunit;

// Floors laid out from chunks: the first floor of a run, and the same again for a new run on the same seed after the
// menu's Quit To Main Menu.
public class LevelTests : GameTest
{
	// The first floor is laid out: TileInfo holds walls and floors, the level's objects stand on it, its people carry
	// what they were given (money among it), its chests their contents. Its levels come from the run's seed: quit to the
	// main menu (MainGame built again, the session data kept across loads still one), a new run on the same seed lays its
	// first floor out the same again.
	[Fact]
	public void FirstFloorIsLaidOutFromChunksAndTheSameAgainForANewRunOnItsSeed()
	{
		StartFirstFloor();
		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.True(gc.loadLevel.levelChunks.Count > 1);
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
		Assert.Contains(gc.agentList, a => a.isPlayer == 0 && a.inventory.money.invItemCount > 0);
		Assert.Contains(gc.chestList, c => c.objectInvDatabase.InvItemList.Exists(i => !string.IsNullOrEmpty(i.invItemName)));
		string first = Layout(gc);
		SessionDataBig kept = gc.sessionDataBig;

		QuitToMainMenu();
		Assert.Same(kept, gc.sessionDataBig);
		Assert.Single(UnityEngine.Object.FindObjectsOfType<SessionDataBig>());
		StartRun();
		AcceptCharacter();

		Assert.Equal(1, gc.sessionDataBig.curLevel);
		Assert.Equal(first, Layout(gc));
		Assert.Equal(0, Errors.Exceptions);
	}
}
