/*
 * Lays random lockdown wall lines across the 160 by 160 tile grid and numbers the zones they
 * enclose. It also holds coroutines that spawn a mine cart or train, drop three-piece wall
 * wreckage, and rebuild tilemaps and the minimap at end of frame. A tile-neighbour test reports
 * whether a position sits between walls. PlaceLockdownWalls writes into tileArray and
 * lockdownZones and starts SetLockdownWallsLate for each line it places. Most coroutines here hold
 * their work until gc.loadComplete or gc.loadCompleteEarly is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class TileInfo : MonoBehaviour
{
	/// <summary>
	/// Picks up to four horizontal and four vertical lines from shuffled candidates and lays
	/// lockdown walls along each line's inner span. It then gives every tile a zone number from the
	/// grid cells the chosen lines cut. Tiles are indexed tileArray[x, y], so a row fixes y and a
	/// column fixes x.
	/// </summary>
	public void PlaceLockdownWalls()
	{
		// Candidate positions come in adjacent pairs, and the same values are used for columns
		// below.
		List<int> rowLines = new List<int>();
		rowLines.Add(79);
		rowLines.Add(80);
		rowLines.Add(63);
		rowLines.Add(64);
		rowLines.Add(95);
		rowLines.Add(96);
		rowLines.Add(47);
		rowLines.Add(48);
		rowLines.Add(111);
		rowLines.Add(112);
		rowLines.Add(31);
		rowLines.Add(32);
		rowLines.Add(127);
		rowLines.Add(128);
		rowLines.Add(15);
		rowLines.Add(16);
		rowLines.Add(143);
		rowLines.Add(144);
		List<int> columnLines = new List<int>();
		columnLines.Add(79);
		columnLines.Add(80);
		columnLines.Add(63);
		columnLines.Add(64);
		columnLines.Add(95);
		columnLines.Add(96);
		columnLines.Add(47);
		columnLines.Add(48);
		columnLines.Add(111);
		columnLines.Add(112);
		columnLines.Add(31);
		columnLines.Add(32);
		columnLines.Add(127);
		columnLines.Add(128);
		columnLines.Add(15);
		columnLines.Add(16);
		columnLines.Add(143);
		columnLines.Add(144);
		// 0 and 159 are the outer bounds, so zone numbering has edges on both sides even when no
		// line is placed.
		List<int> placedRows = new List<int>();
		List<int> placedColumns = new List<int>();
		placedRows.Add(0);
		placedRows.Add(159);
		placedColumns.Add(0);
		placedColumns.Add(159);
		// In-place Fisher–Yates shuffle. Random.Range with int arguments excludes the upper bound,
		// so index runs from i to Count-1.
		for (int i = 0; i < rowLines.Count; i++)
		{
			int temp = rowLines[i];
			int index = UnityEngine.Random.Range(i, rowLines.Count);
			rowLines[i] = rowLines[index];
			rowLines[index] = temp;
		}
		for (int i = 0; i < columnLines.Count; i++)
		{
			int temp = columnLines[i];
			int index = UnityEngine.Random.Range(i, columnLines.Count);
			columnLines[i] = columnLines[index];
			columnLines[index] = temp;
		}
		int wallsToPlace = 4;
		int rowLinesPlaced = 0;
		// A pass that finds no valid candidate places nothing and the loop moves on, so fewer than
		// four rows can result.
		for (int i = 0; i < wallsToPlace; i++)
		{
			int row = 0;
			bool valid = true;
			// Takes the first candidate, in shuffled order, whose whole row has no other wall type
			// and no floor on its inner tiles (j 1 to 158). The two end tiles may have floor.
			foreach (int candidate in rowLines)
			{
				valid = true;
				int borderCount = 0;
				for (int j = 0; j < 160; j++)
				{
					TileData tile = this.tileArray[j, candidate];
					if (tile.wallMaterial != wallMaterialType.Null && tile.wallMaterial != wallMaterialType.Border && tile.wallMaterial != wallMaterialType.LockdownWall)
					{
						valid = false;
						break;
					}
					if (tile.wallMaterial == wallMaterialType.Border)
					{
						borderCount++;
					}
					if (tile.floorMaterial != floorMaterialType.Null && j > 0 && j < 159)
					{
						valid = false;
						break;
					}
				}
				// Rejects a row lying almost wholly on border, for example 158 border tiles out of
				// 160.
				if (borderCount >= 158)
				{
					valid = false;
				}
				if (valid)
				{
					row = candidate;
					break;
				}
			}
			// row stays 0 when no candidate passed, including when the list is empty. This check
			// turns that case into a skipped pass.
			if (row == 0 || row == 159)
			{
				valid = false;
			}
			if (valid)
			{
				rowLinesPlaced++;
				// Removing the row, its neighbours and the rows 15 to 17 away keeps later picks
				// off and beside this line. List.Remove ignores absent values. Example: row 80
				// removes 79, 81, 95, 96, 97, 63, 64, 65 and itself.
				rowLines.Remove(row);
				rowLines.Remove(row + 1);
				rowLines.Remove(row - 1);
				rowLines.Remove(row + 15);
				rowLines.Remove(row + 16);
				rowLines.Remove(row + 17);
				rowLines.Remove(row - 15);
				rowLines.Remove(row - 16);
				rowLines.Remove(row - 17);
				int wallsPlaced = 0;
				// Walls span only x 16 to 143. Rows row-1 to row+1 are marked dangerous along that
				// whole span, even where no wall goes. Candidates lie in 15 to 144, so row±1 stays
				// inside the grid.
				for (int j = 16; j < 144; j++)
				{
					TileData tile = this.tileArray[j, row];
					TileData tileAbove = this.tileArray[j, row + 1];
					TileData tileBelow = this.tileArray[j, row - 1];
					this.tileArray[j, row].dangerousToWalk = true;
					this.tileArray[j, row + 1].dangerousToWalk = true;
					this.tileArray[j, row - 1].dangerousToWalk = true;
					// A wall goes in only when the line and both neighbours are Null, Bars or
					// BarbedWire, never Border, and the tile has no floor layers and no tracks.
					if (tile.wallMaterial != wallMaterialType.Border && tileAbove.wallMaterial != wallMaterialType.Border && tileBelow.wallMaterial != wallMaterialType.Border)
					{
						if (tile.wallMaterial == wallMaterialType.Null || tile.wallMaterial == wallMaterialType.Bars || tile.wallMaterial == wallMaterialType.BarbedWire)
						{
							if (tileAbove.wallMaterial == wallMaterialType.Null || tileAbove.wallMaterial == wallMaterialType.Bars || tileAbove.wallMaterial == wallMaterialType.BarbedWire)
							{
								if (tileBelow.wallMaterial == wallMaterialType.Null || tileBelow.wallMaterial == wallMaterialType.Bars || tileBelow.wallMaterial == wallMaterialType.BarbedWire)
								{
									if (tile.floorMaterial == floorMaterialType.Null && tile.floorMaterial3 == floorMaterialType.Null && tile.floorMaterial4 == floorMaterialType.Null && !tile.tracks)
									{
										int randomFloor = int.Parse(this.gc.rnd.RandomSelect("FloorTilesWealthy", "RandomFloorsWalls"));
										// Clears the existing wall tile and zeroes its offsets
										// before marking the cell LockdownWall. The spawned
										// LockdownWall object sits at tile index times 0.64.
										this.tilemapWalls.ClearTile(j, row, 0);
										this.tileArray[j, row].wallMaterialOffset = 0;
										this.tileArray[j, row].wallMaterialOffsetTop = 0;
										this.tileArray[j, row].wallMaterial = wallMaterialType.LockdownWall;
										this.tileArray[j, row].lockdownWall = true;
										ObjectReal lockdownWall = this.gc.spawnerMain.spawnObjectReal(new Vector3((float)j * 0.64f, (float)row * 0.64f), null, "LockdownWall");
										lockdownWall.Networkdirection = "N";
										wallsPlaced++;
									}
								}
							}
						}
					}
				}
				// If no tile on the line qualified, i is decremented so the pass is retried. The
				// line was already removed from rowLines, so the retry tries another candidate,
				// and the loop ends once candidates run out.
				if (wallsPlaced == 0)
				{
					i--;
				}
				else
				{
					// Only lines with at least one wall join placedRows and so become zone
					// boundaries.
					base.StartCoroutine(this.SetLockdownWallsLate(row, true));
					placedRows.Add(row);
				}
			}
		}
		// Same procedure for vertical lines: tileArray[column, j] walks along one x, the
		// neighbours are column±1, and the walls face "E".
		wallsToPlace = 4;
		for (int i = 0; i < wallsToPlace; i++)
		{
			int column = 0;
			bool valid = true;
			foreach (int candidate in columnLines)
			{
				valid = true;
				int borderCount = 0;
				for (int j = 0; j < 160; j++)
				{
					TileData tile = this.tileArray[candidate, j];
					if (tile.wallMaterial != wallMaterialType.Null && tile.wallMaterial != wallMaterialType.Border && tile.wallMaterial != wallMaterialType.LockdownWall)
					{
						valid = false;
						break;
					}
					if (tile.wallMaterial == wallMaterialType.Border)
					{
						borderCount++;
					}
					if (tile.floorMaterial != floorMaterialType.Null && j > 0 && j < 159)
					{
						valid = false;
						break;
					}
				}
				if (borderCount >= 158)
				{
					valid = false;
				}
				if (valid)
				{
					column = candidate;
					break;
				}
			}
			if (column == 0 || column == 159)
			{
				valid = false;
			}
			if (valid)
			{
				columnLines.Remove(column);
				columnLines.Remove(column + 1);
				columnLines.Remove(column - 1);
				columnLines.Remove(column + 15);
				columnLines.Remove(column + 16);
				columnLines.Remove(column + 17);
				columnLines.Remove(column - 15);
				columnLines.Remove(column - 16);
				columnLines.Remove(column - 17);
				int wallsPlaced = 0;
				for (int j = 16; j < 144; j++)
				{
					TileData tile = this.tileArray[column, j];
					TileData tileRight = this.tileArray[column + 1, j];
					TileData tileLeft = this.tileArray[column - 1, j];
					this.tileArray[column, j].dangerousToWalk = true;
					this.tileArray[column + 1, j].dangerousToWalk = true;
					this.tileArray[column - 1, j].dangerousToWalk = true;
					if (tile.wallMaterial != wallMaterialType.Border && tileRight.wallMaterial != wallMaterialType.Border && tileLeft.wallMaterial != wallMaterialType.Border)
					{
						if (tile.wallMaterial == wallMaterialType.Null || tile.wallMaterial == wallMaterialType.Bars || tile.wallMaterial == wallMaterialType.BarbedWire)
						{
							if (tileRight.wallMaterial == wallMaterialType.Null || tileRight.wallMaterial == wallMaterialType.Bars || tileRight.wallMaterial == wallMaterialType.BarbedWire)
							{
								if (tileLeft.wallMaterial == wallMaterialType.Null || tileLeft.wallMaterial == wallMaterialType.Bars || tileLeft.wallMaterial == wallMaterialType.BarbedWire)
								{
									if (tile.floorMaterial == floorMaterialType.Null && tile.floorMaterial3 == floorMaterialType.Null && tile.floorMaterial4 == floorMaterialType.Null && !tile.tracks)
									{
										int randomFloor = int.Parse(this.gc.rnd.RandomSelect("FloorTilesWealthy", "RandomFloorsWalls"));
										this.tilemapWalls.ClearTile(column, j, 0);
										this.tileArray[column, j].wallMaterialOffset = 0;
										this.tileArray[column, j].wallMaterialOffsetTop = 0;
										this.tileArray[column, j].wallMaterial = wallMaterialType.LockdownWall;
										this.tileArray[column, j].lockdownWall = true;
										ObjectReal lockdownWall = this.gc.spawnerMain.spawnObjectReal(new Vector3((float)column * 0.64f, (float)j * 0.64f), null, "LockdownWall");
										lockdownWall.Networkdirection = "E";
										wallsPlaced++;
									}
								}
							}
						}
					}
				}
				if (wallsPlaced == 0)
				{
					i--;
				}
				else
				{
					base.StartCoroutine(this.SetLockdownWallsLate(column, false));
					placedColumns.Add(column);
				}
			}
		}
		// Sorting makes consecutive entries adjacent boundaries. Zone numbers go row band first:
		// zone = k*(placedColumns.Count-1)+l+1. Example: placedRows {0,79,159} and placedColumns
		// {0,63,159} give four zones. Tile x 70, y 100 falls in k=1, l=1, so it gets zone 4.
		placedRows.Sort();
		placedColumns.Sort();
		for (int i = 0; i < 160; i++)
		{
			for (int j = 0; j < 160; j++)
			{
				int zone = 0;
				for (int k = 0; k < placedRows.Count - 1; k++)
				{
					for (int l = 0; l < placedColumns.Count - 1; l++)
					{
						zone++;
						// Bounds are exclusive below and inclusive above. Tiles at x 0 or y 0
						// match no cell and keep their current lockdownZone. A tile on a line
						// belongs to the zone on its lower-index side.
						if (j > placedRows[k] && j <= placedRows[k + 1] && i > placedColumns[l] && i <= placedColumns[l + 1])
						{
							this.tileArray[i, j].lockdownZone = zone;
							// lockdownZones gets each zone number that holds at least one tile,
							// and only once.
							if (!this.lockdownZones.Contains(zone))
							{
								this.lockdownZones.Add(zone);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Yields once per frame until gc.loadCompleteEarly is true, then finishes.
	/// </summary>
	private IEnumerator SetLockdownWallsLate(int lineNum, bool vertical)
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Polls each frame until gc.loadComplete, then spawns one mine cart or train on tile row
	/// verticalNum and exits. Themes other than 1 and 3 spawn nothing unless the MixedUpLevels
	/// challenge is active.
	/// </summary>
	private IEnumerator SpawnMineCart(int verticalNum)
	{
		for (;;)
		{
			if (this.gc.loadComplete)
			{
				// Heading east starts left of x 0. Heading west starts at x 114.56, past the end
				// of a 160-tile row (102.4 units). Each vehicle therefore starts on the side
				// opposite its heading.
				string directionToGo = this.gc.Choose<string>("E", "W");
				Vector3 spawnPosition = Vector3.zero;
				if (directionToGo == "E")
				{
					spawnPosition = new Vector2(-12.16f, (float)verticalNum * 0.64f);
				}
				else if (directionToGo == "W")
				{
					spawnPosition = new Vector2(114.56f, (float)verticalNum * 0.64f);
				}
				bool spawnMineCarts = false;
				bool spawnTrains = false;
				if (this.gc.levelTheme == 1)
				{
					spawnMineCarts = true;
				}
				else if (this.gc.levelTheme == 3)
				{
					spawnTrains = true;
				}
				// The MixedUpLevels challenge replaces the theme choice with a 50/50 pick, so one
				// of the two always spawns.
				if (this.gc.challenges.Contains("MixedUpLevels"))
				{
					spawnMineCarts = false;
					spawnTrains = false;
					if (this.gc.percentChance(50))
					{
						spawnMineCarts = true;
					}
					else
					{
						spawnTrains = true;
					}
				}
				if (spawnMineCarts)
				{
					ObjectReal objectReal = this.gc.spawnerMain.spawnObjectReal(spawnPosition, null, "MineCart");
					MineCart mineCart = (MineCart)objectReal;
					mineCart.Networkdirection = directionToGo;
					this.gc.spawnerMain.SpawnDanger(objectReal, "Tracks", "TrackSize");
				}
				else if (spawnTrains)
				{
					ObjectReal objectReal2 = this.gc.spawnerMain.spawnObjectReal(spawnPosition, null, "Train");
					Train train = (Train)objectReal2;
					train.Networkdirection = directionToGo;
					this.gc.spawnerMain.SpawnDanger(objectReal2, "Tracks", "TrackSize");
				}
				break;
			}
			yield return null;
		}
		yield break;
	}

	/// <summary>
	/// Returns true when the tile under pos is on the level edge or has walls on opposite sides.
	/// Adding half a tile (0.32) before truncating rounds to the nearest tile. Example: pos.x 1.0
	/// gives 1.32 / 0.64 = 2.06, which is tile 2.
	/// </summary>
	public bool DestroyIfBetweenWalls(Vector2 pos)
	{
		int tileX = (int)((pos.x + 0.32f) / 0.64f);
		int tileY = (int)((pos.y + 0.32f) / 0.64f);
		// Edge tiles return early, which also stops the neighbour reads below from using index -1.
		if (tileX == 0 || tileX == this.gc.loadLevel.levelSizeAxis * 16 || tileY == 0 || tileY == this.gc.loadLevel.levelSizeAxis * 16)
		{
			return true;
		}
		// Each check pairs a wall on one side with a wall directly opposite or on either diagonal
		// of the opposite side. For example, walls at left and upper-right are enough.
		if (this.tileArray[tileX - 1, tileY].wallMaterial != wallMaterialType.Null && (this.tileArray[tileX + 1, tileY].wallMaterial != wallMaterialType.Null || this.tileArray[tileX + 1, tileY + 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX + 1, tileY - 1].wallMaterial != wallMaterialType.Null))
		{
			return true;
		}
		if (this.tileArray[tileX + 1, tileY].wallMaterial != wallMaterialType.Null && (this.tileArray[tileX - 1, tileY].wallMaterial != wallMaterialType.Null || this.tileArray[tileX - 1, tileY + 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX - 1, tileY - 1].wallMaterial != wallMaterialType.Null))
		{
			return true;
		}
		if (this.tileArray[tileX, tileY + 1].wallMaterial != wallMaterialType.Null && (this.tileArray[tileX, tileY - 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX + 1, tileY - 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX - 1, tileY - 1].wallMaterial != wallMaterialType.Null))
		{
			return true;
		}
		if (this.tileArray[tileX, tileY - 1].wallMaterial != wallMaterialType.Null && (this.tileArray[tileX, tileY + 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX + 1, tileY + 1].wallMaterial != wallMaterialType.Null || this.tileArray[tileX - 1, tileY + 1].wallMaterial != wallMaterialType.Null))
		{
			return true;
		}
		if (this.tileArray[tileX, tileY - 1].wallMaterial != wallMaterialType.Null && this.tileArray[tileX, tileY + 1].wallMaterial != wallMaterialType.Null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Waits in 0.1 s steps for gc.loadCompleteEarly, then spawns three wreckage items at otherPos.
	/// Before each later piece it pauses 0.1 s and checks the flag again.
	/// </summary>
	private IEnumerator SpawnWreckage(string wallType, Vector3 otherPos, bool burntDown)
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return new WaitForSeconds(0.1f);
		}
		string modificationWord = string.Empty;
		// Cave, glass and hedge walls get no theme word. Themes 1 to 5 map to a word, while theme
		// 0 and unlisted themes leave it empty. Example: theme 3 makes the first sprite wallType +
		// "DowntownWreckage1".
		if (wallType == "WallCave" || wallType == "WallGlass" || wallType == "WallHedge")
		{
			modificationWord = string.Empty;
		}
		else if (this.gc.levelTheme == 0)
		{
			modificationWord = string.Empty;
		}
		else if (this.gc.levelTheme == 1)
		{
			modificationWord = "Industrial";
		}
		else if (this.gc.levelTheme == 2)
		{
			modificationWord = "Outdoor";
		}
		else if (this.gc.levelTheme == 3)
		{
			modificationWord = "Downtown";
		}
		else if (this.gc.levelTheme == 4)
		{
			modificationWord = "Uptown";
		}
		else if (this.gc.levelTheme == 5)
		{
			modificationWord = "Mayor";
		}
		// One InvItem is set up once and its sprite is reloaded before each spawn. Each returned
		// Item is given wallType.
		InvItem invItem = new InvItem();
		invItem.invItemName = "Wreckage";
		invItem.SetupDetails(false);
		invItem.LoadItemSprite(wallType + modificationWord + "Wreckage1");
		Item item = this.gc.spawnerMain.SpawnWreckage(otherPos, invItem, null, null, burntDown);
		item.wallType = wallType;
		yield return new WaitForSeconds(0.1f);
		while (!this.gc.loadCompleteEarly)
		{
			yield return new WaitForSeconds(0.1f);
		}
		invItem.LoadItemSprite(wallType + modificationWord + "Wreckage2");
		item = this.gc.spawnerMain.SpawnWreckage(otherPos, invItem, null, null, burntDown);
		item.wallType = wallType;
		yield return new WaitForSeconds(0.1f);
		while (!this.gc.loadCompleteEarly)
		{
			yield return new WaitForSeconds(0.1f);
		}
		invItem.LoadItemSprite(wallType + modificationWord + "Wreckage3");
		item = this.gc.spawnerMain.SpawnWreckage(otherPos, invItem, null, null, burntDown);
		item.wallType = wallType;
		yield break;
	}

	/// <summary>
	/// Waits for the end of the current frame, rebuilds the wall, wall-top and shadow tilemaps,
	/// then relights each queued minimap position. The minimap texture is applied once for the
	/// whole batch.
	/// </summary>
	private IEnumerator BuildTilemapsEndOfFrame()
	{
		yield return new WaitForEndOfFrame();
		this.tilemapWalls.Build();
		this.tilemapWallTops.Build();
		this.tilemapShadows.Build();
		if (this.minimapUpdates.Count > 0)
		{
			for (int i = 0; i < this.minimapUpdates.Count; i++)
			{
				this.gc.minimap.UpdateMiniMapTileLight((int)this.minimapUpdates[i].x, (int)this.minimapUpdates[i].y);
			}
			this.gc.minimap.ApplyMinimapTexture();
			// Clearing the queue after applying keeps the same positions from being redrawn on the
			// next build.
			this.minimapUpdates.Clear();
		}
		// endOfFrameBuild is reset only after the builds and minimap updates have run.
		this.endOfFrameBuild = false;
		yield break;
	}
}
