/*
 * Turns a rectangular floor spawner into tile data. Spawn walks every 0.64-unit tile cell inside
 * the spawner's rectangle and maps the floor name to a sprite offset and a material. It writes
 * these into one floor tilemap layer and into the shared tileInfo.tileArray grid, then creates the
 * follow-up objects that floor kind needs: a penalty area plus water, a hole, a conveyor belt or
 * an ownership collider. GetInfo must run first, because Spawn and SetExtraFloorParams read the
 * gc, tileInfo and tilemap references it caches. SetExtraFloorParams is the shared step that
 * settles a tile's owner, prison value and base material, and it writes the resolved owner back
 * onto the spawner.
 */
using System.Collections.Generic;
using UnityEngine;

public class BasicFloor : MonoBehaviour
{
	/// <summary>
	/// Cached GameController singleton; it stays null until GetInfo runs, and Spawn uses it without
	/// a check.
	/// </summary>
	private GameController gc;

	public RandomSelection rnd;
	public GameObject chunkPrefab;

	public LoadLevel loadLevel;
	public TileInfo tileInfo;
	public tk2dTileMap tilemapWalls;
	public tk2dTileMap tilemapFloors;
	public tk2dTileMap tilemapFloors2;
	public tk2dTileMap tilemapFloors3;
	public tk2dTileMap tilemapFloors4;

	//######################################################################################################################################################
	//######################################################################################################################################################
	//######################################################################################################################################################
	public void GetInfo()
	{
		// Caches shared scene components from the controller's script object, so later Spawn calls
		// reuse these references instead of looking them up for each tile.
		gc = GameController.gameController;
		rnd = gc.scriptObject.GetComponent<RandomSelection>();
		loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		tilemapWalls = tileInfo.tilemapWalls;
		tilemapFloors = tileInfo.tilemapFloors;
		tilemapFloors2 = tileInfo.tilemapFloors2;
		tilemapFloors3 = tileInfo.tilemapFloors3;
		tilemapFloors4 = tileInfo.tilemapFloors4;
	}
	//######################################################################################################################################################
	//######################################################################################################################################################
	//######################################################################################################################################################
	public void Spawn(SpawnerBasic spawner, string floorName, Vector2 myPos, Vector2 myScale)
	{
		// Theme 2 builds flame pits as holes instead. Doing this before the Water/Ice swap and the
		// tile loop means every later check sees "Hole".
		if (gc.levelTheme == 2 && floorName == "FlamePit")
		{
			floorName = "Hole";
		}

		// Rectangle edges in world units: myScale counts tiles, each 0.64 units wide, centred on
		// myPos. Example: myPos.x 1.28 and myScale.x 2 give xLimit1 0.64 and xLimit2 1.92.
		float xLimit1 = myPos.x + (-(myScale.x / 2f) * 0.64f);
		float xLimit2 = myPos.x + ((myScale.x / 2f) * 0.64f);
		float yLimit1 = myPos.y + (-(myScale.y / 2f) * 0.64f);
		float yLimit2 = myPos.y + ((myScale.y / 2f) * 0.64f);

		int myXPos = 0;
		int myYPos = 0;

		// cb1 and cb2 collect the conveyor tiles and their image objects in matching order, so
		// both can be handed to one ConveyorBelt after the loop. canalReal collects water cells to
		// link to the spawned Water.
		List<TileData> cb1 = new List<TileData>();
		List<GameObject> cb2 = new List<GameObject>();
		List<Vector2> canalReal = new List<Vector2>();

		//Turn to Ice?
		if (floorName == "Water")
		{
			// Converting before the loop means every cell is written as Ice and the Water-only
			// follow-up after the loop is skipped.
			if (gc.loadLevel.WaterToIce())
			{
				floorName = "Ice";
			}
		}

		//Loop through tiles, asssign type from floorName
		for (float i = xLimit1 + 0.32f; i < xLimit2; i += 0.64f)
		{
			// Sampling starts half a tile (0.32) in from each edge, so every point lands on a tile
			// centre. Continuing the example, i takes 0.96 and 1.60, then 2.24 fails the bound,
			// giving two columns.
			for (float ii = yLimit1 + 0.32f; ii < yLimit2; ii += 0.64f)
			{
				// Both loop variables are rounded to two decimals before the lookup, which keeps
				// repeated 0.64 additions from drifting off tile centres. Because i itself is
				// reassigned, the rounding also carries into the outer loop's next step.
				int tileSpriteToSpawn = 0;

				//Round positions
				i = (Mathf.Round((i * 100f))) / 100f;
				ii = (Mathf.Round((ii * 100f))) / 100f;

				//Get tile within limits
				tilemapFloors.GetTileAtPosition(new Vector2(i, ii), out myXPos, out myYPos);

				//Out of range
				if (myXPos > 159 || myYPos > 159)
				{
					// Valid cell indices run from 0 to 159. A larger index aborts the whole
					// spawner and marks it spawned, while cells written earlier keep their data.
					Debug.LogError(this + " (Floor) out of bounds in " + spawner.startingChunkReal);
					spawner.spawned = true;
					return;
				}

				// Material stays None for names that never set it, such as the empty name,
				// ArenaFloor or an unknown name. An unknown name also keeps sprite offset 0.
				floorMaterialType floorType = floorMaterialType.None;

				//Floor Type
				switch (floorName)
				{
					case "":
						tileSpriteToSpawn = 0;
						floorType = floorMaterialType.None;
						break;
					case "Normal":

						// Some names pick a theme-specific sprite offset; here themes 3, 4 and 5
						// replace the default.
						tileSpriteToSpawn = 110;
						if (gc.levelTheme == 3) //Stilts (LvL3-Scenario02)
						{
							tileSpriteToSpawn = 924;
						}
						else if (gc.levelTheme == 4 || gc.levelTheme == 5) //Underground & City
						{
							tileSpriteToSpawn = 1184;
						}
						floorType = floorMaterialType.Normal;
						break;
					case "MetalFloor":

						tileSpriteToSpawn = 86;
						floorType = floorMaterialType.MetalFloor;
						break;
					case "GreyTile":

						tileSpriteToSpawn = 13;
						floorType = floorMaterialType.GreyTile;
						break;
					case "PurpleRug":

						tileSpriteToSpawn = 556;
						floorType = floorMaterialType.PurpleRug;
						break;
					case "BlueRug":

						tileSpriteToSpawn = 252;
						floorType = floorMaterialType.BlueRug;
						break;
					case "DarkBlueRug":

						tileSpriteToSpawn = 272;
						floorType = floorMaterialType.DarkBlueRug;
						break;
					case "GreenRug":

						tileSpriteToSpawn = 212;
						floorType = floorMaterialType.GreenRug;
						break;
					case "RedRug":

						tileSpriteToSpawn = 232;
						floorType = floorMaterialType.RedRug;
						break;
					case "BathroomTile":
						tileSpriteToSpawn = 46;
						floorType = floorMaterialType.BathroomTile;
						break;
					case "Checkerboard":
						tileSpriteToSpawn = 66;
						floorType = floorMaterialType.Checkerboard;
						break;
					case "Checkerboard2":
						tileSpriteToSpawn = 1356;
						floorType = floorMaterialType.Checkerboard2;
						break;
					case "OfficeFloor":
						tileSpriteToSpawn = 456;
						floorType = floorMaterialType.OfficeFloor;
						break;
					case "CasinoFloor":
						tileSpriteToSpawn = 152;
						floorType = floorMaterialType.CasinoFloor;
						break;
					case "HideoutFloor":
						tileSpriteToSpawn = 172;

						if (gc.levelTheme == 1) //Haunted House
						{
							tileSpriteToSpawn = 476;
						}
						floorType = floorMaterialType.HideoutFloor;
						break;

					case "BankFloor":
						tileSpriteToSpawn = 172;

						floorType = floorMaterialType.BankFloor;
						break;
					case "HospitalFloor":
						tileSpriteToSpawn = 436;

						floorType = floorMaterialType.HospitalFloor;
						break;
					case "ArmoryFloor":
						tileSpriteToSpawn = 172;

						floorType = floorMaterialType.ArmoryFloor;
						break;
					case "PoliceStationFloor":
						tileSpriteToSpawn = 172;

						floorType = floorMaterialType.PoliceStationFloor;
						break;
					case "FactoryFloor":
						tileSpriteToSpawn = 476;

						floorType = floorMaterialType.FactoryFloor;
						break;
					case "DrugDenFloor":
						tileSpriteToSpawn = 496;

						floorType = floorMaterialType.DrugDenFloor;
						break;
					case "PrisonFloor":
						tileSpriteToSpawn = 536;

						floorType = floorMaterialType.PrisonFloor;
						break;
					case "CaveFloor":
						tileSpriteToSpawn = 736;

						floorType = floorMaterialType.CaveFloor;
						break;
					case "DirtFloor":
						tileSpriteToSpawn = 756;

						floorType = floorMaterialType.DirtFloor;
						break;
					case "Bathhouse":
						tileSpriteToSpawn = 824;

						floorType = floorMaterialType.Bathhouse;
						break;
					case "DanceFloor":
						tileSpriteToSpawn = 844;

						floorType = floorMaterialType.DanceFloor;
						break;
					case "Gym":
						tileSpriteToSpawn = 864;
						floorType = floorMaterialType.Gym;
						break;
					case "Mall":
						tileSpriteToSpawn = 884;
						floorType = floorMaterialType.Mall;
						break;
					case "Posh":
						tileSpriteToSpawn = 904;

						floorType = floorMaterialType.Posh;
						break;
					case "WoodClean":
						tileSpriteToSpawn = 924;

						floorType = floorMaterialType.WoodClean;
						break;
					case "WoodSlats":
						tileSpriteToSpawn = 944;

						floorType = floorMaterialType.WoodSlats;
						break;
					case "Bridge":
						// Bridge sets no sprite and draws nothing. The tile flag alone marks it,
						// and the name is excluded from the layer writes below.
						floorType = floorMaterialType.Bridge;
						tileInfo.tileArray[myXPos, myYPos].bridge = true;
						break;
					case "IceRink":
						tileSpriteToSpawn = 984;

						tileInfo.tileArray[myXPos, myYPos].ice = true;

						floorType = floorMaterialType.IceRink;
						break;
					case "Pool":
						tileSpriteToSpawn = 1024;

						tileInfo.tileArray[myXPos, myYPos].water = true;

						// floorLayer lives on the spawner and persists across cells. Cases that
						// never set it reuse whatever layer the spawner already carries.
						spawner.floorLayer = 2;
						floorType = floorMaterialType.Pool;
						canalReal.Add(new Vector2(myXPos, myYPos));
						break;
					case "Canal":
						if (!gc.canalHoles)
						{
							tileSpriteToSpawn = 1004;

							tileInfo.tileArray[myXPos, myYPos].water = true;

							spawner.floorLayer = 0;
							floorType = floorMaterialType.Canal;
						}
						else
						{
							// With canalHoles enabled, a canal becomes a hole: it writes the base
							// tilemap and hole material directly. Because floorLayer is 0, it
							// still passes through the lowest-layer write below.
							tileSpriteToSpawn = 1144;
							TileData gs = tileInfo.tileArray[myXPos, myYPos];
							gs.hole = true;
							tilemapFloors.SetTile(myXPos, myYPos, 0, 1);
							gs.floorMaterialOffset = tileSpriteToSpawn;
							gs.floorMaterial = floorMaterialType.Hole;
							spawner.floorLayer = 0;
						}
						break;
					case "CityParkFloor":
						tileSpriteToSpawn = 1044;
						floorType = floorMaterialType.CityParkFloor;
						break;
					case "CleanTiles":
						tileSpriteToSpawn = 1064;
						floorType = floorMaterialType.CleanTiles;
						break;
					case "DirtyTiles":
						tileSpriteToSpawn = 1084;

						floorType = floorMaterialType.DirtyTiles;
						break;
					case "DanceFloorRaised":
						tileSpriteToSpawn = 1124;

						floorType = floorMaterialType.DanceFloorRaised;
						break;
					case "CleanTilesRaised":
						tileSpriteToSpawn = 1104;

						floorType = floorMaterialType.CleanTilesRaised;
						break;
					case "SmallTiles":
						tileSpriteToSpawn = 1164;

						floorType = floorMaterialType.SmallTiles;
						break;
					case "ElectronicPlates":
						tileSpriteToSpawn = 1184;

						floorType = floorMaterialType.ElectronicPlates;
						break;
					case "SolidPlates":
						tileSpriteToSpawn = 1204;

						floorType = floorMaterialType.SolidPlates;
						break;
					case "Facility":
						tileSpriteToSpawn = 1224;

						floorType = floorMaterialType.Facility;
						break;
					case "MetalPlates":
						tileSpriteToSpawn = 1244;

						floorType = floorMaterialType.MetalPlates;
						break;
					case "Muted":
						tileSpriteToSpawn = 1264;

						floorType = floorMaterialType.Muted;
						break;
					case "Hole":
						// Holes are built only in themes 1, 2, 4 and 5. Elsewhere Spawn returns at
						// the first cell, before marking the spawner spawned or creating any
						// follow-up objects.
						if (gc.levelTheme == 1 || gc.levelTheme == 2 || gc.levelTheme == 4 || gc.levelTheme == 5)
						{
							//Themes 1) Haunted House (HouseX) 2) Padlock Hotel    4) Underground 5) City
						}
						else
						{
							return;
						}

						tileSpriteToSpawn = 192 + (0 * 0);

						tileInfo.tileArray[myXPos, myYPos].hole = true;

						spawner.floorLayer = 2;
						floorType = floorMaterialType.Hole;
						break;
					case "FlamePit":

						if (gc.levelTheme == 1) //Haunted House (HouseX)
						{
						}
						else
						{
							return;
						}

						// The FlameGrate goes at the cell's world position (index times 0.64).
						// Layer -1 matches none of the layer branches below, so no floor sprite is
						// drawn, and the tile is flagged dangerousToWalk.
						ObjectReal flo = gc.spawnerMain.spawnObjectReal(new Vector2((myXPos * 0.64f), (myYPos * 0.64f)), null, "FlameGrate");
						flo.extraVar = 1;

						spawner.floorLayer = -1;

						tileInfo.tileArray[myXPos, myYPos].dangerousToWalk = true;

						floorType = floorMaterialType.FlamePit;
						break;
					case "ConveyorBelt":
						// Conveyor belts exist in themes 1 and 2, and in theme 3 only inside a
						// chunk described as Mall. Any other case returns from Spawn at the first
						// cell.
						if (gc.levelTheme == 1 || gc.levelTheme == 2)
						{
							//Themes 1) Haunted House (HouseX), 2) Padlock Hotel
						}
						else if (gc.levelTheme == 3)
						{
							//Theme 3) Stilts (LvL3-Scenario02)

							if (spawner.startingChunkReal.description != "Mall")
							{
								return;
							}
						}
						else
						{
							return;
						}

						tileSpriteToSpawn = 560 + (68 * 1);

						tileInfo.tileArray[myXPos, myYPos].conveyorBelt = true;

						//Assign lists
						cb1.Add(tileInfo.tileArray[myXPos, myYPos]);
						// One image is created per cell at the cell's world position. Adding to
						// cb1 and cb2 together keeps their indexes paired for the hand-off after
						// the loop.
						cb2.Add(Instantiate(gc.spawnerMain.conveyorBeltImagePrefab, new Vector2((myXPos * 0.64f), (myYPos * 0.64f)), Quaternion.Euler(0, 0, 0)));

						spawner.floorLayer = 2;
						floorType = floorMaterialType.ConveyorBelt;
						break;
					case "Water":

						tileSpriteToSpawn = 688;
						tileInfo.tileArray[myXPos, myYPos].water = true;
						tileInfo.tileArray[myXPos, myYPos].organic = true;

						spawner.floorLayer = 2;
						floorType = floorMaterialType.Water;
						canalReal.Add(new Vector2(myXPos, myYPos));
						break;
					case "Ice":

						tileSpriteToSpawn = 712;

						tileInfo.tileArray[myXPos, myYPos].ice = true;
						tileInfo.tileArray[myXPos, myYPos].organic = true;

						spawner.floorLayer = 2;
						floorType = floorMaterialType.Ice;
						break;
					case "ArenaFloor":
						// ArenaFloor shares the Ice offset but sets no material or layer. It takes
						// the ClearFloor path below, which writes no tilemap, so this offset is
						// never drawn.
						tileSpriteToSpawn = 712;
						tileInfo.tileArray[myXPos, myYPos].arenaFloor = true;
						break;
					case "BrickIndoor":

						tileSpriteToSpawn = 1376;
						floorType = floorMaterialType.BrickIndoor;
						break;
					case "ClearFloor":
						floorType = floorMaterialType.ClearFloor;
						break;
					case "ClearFloor2":
						floorType = floorMaterialType.ClearFloor;
						break;
				}

				//Clear Floor
				if (floorName == "ClearFloor" || floorName == "ArenaFloor")
				{
					// Clear floors tag the spawner with owner 88 unless it already carries 55.
					// SetExtraFloorParams treats 88 as a marker that never takes over a tile that
					// already has an owner.
					if (spawner.ownedByID != 55)
						spawner.ownedByID = 88; //So that you can still place things over it

					SetExtraFloorParams(spawner, myXPos, myYPos, floorType);
				}
				//ClearFloor2
				else if (floorName == "ClearFloor2")
				{
					// ClearFloor2 keeps the spawner's own owner, so it claims tiles normally, and
					// like ClearFloor it changes no tilemap.
					SetExtraFloorParams(spawner, myXPos, myYPos, floorType);
				}
				//Non Bridge (A Bridge floor type is all that is needed to show that the bridge is there)
				else if (floorName != "Bridge")
				{
					//Lowest Layer
					if (spawner.floorLayer == 0)
					{
						// Layer 0 is the base: it writes tilemapFloors and the base offset, and
						// only this layer runs SetExtraFloorParams for owner and base material.
						// Layers 1 and 2 record their own offset and material fields and fill
						// prison only when the tile has none.
						tilemapFloors.SetTile(myXPos, myYPos, 0, 1);
						tileInfo.tileArray[myXPos, myYPos].floorMaterialOffset = tileSpriteToSpawn;

						SetExtraFloorParams(spawner, myXPos, myYPos, floorType);
					}
					//Middle Layer
					else if (spawner.floorLayer == 1)
					{
						tilemapFloors3.SetTile(myXPos, myYPos, 0, 1);
						tileInfo.tileArray[myXPos, myYPos].floorMaterialOffset3 = tileSpriteToSpawn;
						tileInfo.tileArray[myXPos, myYPos].floorMaterial3 = floorType;

						if (tileInfo.tileArray[myXPos, myYPos].prison == 0)
						{
							tileInfo.tileArray[myXPos, myYPos].prison = spawner.prison;
						}
					}

					//Highest Layer
					else if (spawner.floorLayer == 2)
					{
						tilemapFloors4.SetTile(myXPos, myYPos, 0, 1);
						tileInfo.tileArray[myXPos, myYPos].floorMaterialOffset4 = tileSpriteToSpawn;
						tileInfo.tileArray[myXPos, myYPos].floorMaterial4 = floorType;

						if (tileInfo.tileArray[myXPos, myYPos].prison == 0)
						{
							tileInfo.tileArray[myXPos, myYPos].prison = spawner.prison;
						}
					}
				}
			}
		}

		// Reached only after every cell is processed. The penalty object spans the whole
		// rectangle, is scaled by myScale, parented under the shared nest, and counted and listed
		// on the controller.
		spawner.spawned = true;

		GameObject spawned = Instantiate(gc.spawnerMain.floorPenaltyPrefab, myPos, Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z));
		spawned.transform.localScale = myScale;
		spawned.transform.SetParent(gc.floorPenaltiesNest.transform);
		gc.floorPenaltiesCount += 1;
		gc.floorPenaltiesList.Add(spawned);

		if (floorName == "Hole" || (floorName == "Canal" && gc.canalHoles == true))
		{
			// Holes, including canals turned into holes, get their hole object from a coroutine on
			// spawnerMain. It uses this component's transform rather than myPos.
			gc.spawnerMain.StartCoroutine(gc.spawnerMain.SpawnHoleLate(null, transform.position, transform.localScale, transform.rotation, true, false));
		}
		else if (floorName == "Water" || floorName == "Canal" || floorName == "Pool")
		{
			Chunk tempChunk = spawner.startingChunkReal;
			// One Water object covers the rectangle. Every cell recorded in canalReal (from the
			// Water and Pool cases) gets a reference to it and its UID.
			Water tempWater = gc.spawnerMain.SpawnWater(null, myPos, myScale, transform.rotation, true, tempChunk);
			for (int i = 0; i < canalReal.Count; i++)
			{
				tileInfo.tileArray[(int)canalReal[i].x, (int)canalReal[i].y].waterReal = tempWater;
				tileInfo.tileArray[(int)canalReal[i].x, (int)canalReal[i].y].waterRealID = tempWater.UID;
			}
		}
		else if (floorName == "Ice")
		{
		}
		else if (floorName == "Bridge" || floorName == "CityParkFloor")
		{
			//Do nothing (Bridges are handled through the "bridge = true" tile property)
		}
		else if (floorName == "ConveyorBelt")
		{
			Chunk tempChunk = spawner.startingChunkReal;

			//###################################################################################################################

			//Lets spawn a conveyer belt and transfer all the ConveyorBelt Tiles we found in this chunk to it
			string newDir = "N";
			// The belt direction starts from the spawner's direction, where anything but N, S, E
			// or W becomes S. The chunk's X flip, Y flip and 90-degree counter-clockwise rotation
			// then apply in that order unless skipRotations is set. Example: E with both flips and
			// the rotation goes to W, stays W, then becomes S.
			switch (spawner.direction)
			{
				case "N":
					newDir = "N";
					break;
				case "S":
					newDir = "S";
					break;
				case "E":
					newDir = "E";
					break;
				case "W":
					newDir = "W";
					break;
				default:
					newDir = "S";
					break;
			}

			//Flip X
			if (tempChunk.chunkDirX == "Reverse" && spawner.skipRotations == false)
			{
				switch (newDir)
				{
					case "N":
						newDir = "N";
						break;
					case "S":
						newDir = "S";
						break;
					case "E":
						newDir = "W";
						break;
					case "W":
						newDir = "E";
						break;
				}
			}
			//Flip Y
			if (tempChunk.chunkDirY == "Reverse" && spawner.skipRotations == false)
			{
				switch (newDir)
				{
					case "N":
						newDir = "S";
						break;
					case "S":
						newDir = "N";
						break;
					case "E":
						newDir = "E";
						break;
					case "W":
						newDir = "W";
						break;
				}
			}
			//Rotation (90 CCW)
			if (tempChunk.chunkRotate == 1 && spawner.skipRotations == false)
			{
				switch (newDir)
				{
					case "N":
						newDir = "W";
						break;
					case "S":
						newDir = "E";
						break;
					case "E":
						newDir = "N";
						break;
					case "W":
						newDir = "S";
						break;
				}
			}

			// A single ConveyorBelt covers the rectangle. Each collected tile gets the final
			// direction, and each image is reparented under the belt and added to its imageList.
			GameObject cbr1 = gc.spawnerMain.SpawnConveyorBelt(null, myPos, myScale, transform.rotation, newDir, true, tempChunk).gameObject;
			ConveyorBelt cb3 = cbr1.GetComponent<ConveyorBelt>();

			//###################################################################################################################

			for (int i = 0; i < cb1.Count; i++)
			{
				cb1[i].direction = newDir;
				cb2[i].transform.SetParent(cbr1.transform);
				cb3.imageList.Add(cb2[i]);
			}
		}
		else
		{
			//Set owner
			if (spawner.ownerID != 0 && spawner.ownedByID == 0)
			{
				// Other floor kinds claim ownership: an existing ownedByID wins, else ownerID,
				// else 1. So ownedByID is always nonzero by the check below.
				spawner.ownedByID = spawner.ownerID;
			}
			else if (spawner.ownedByID == 0)
			{
				spawner.ownedByID = 1;
			}

			//Spawn owner custom property collider
			if (spawner.ownedByID != 0)
			{
				Vector3 tempPos = new Vector3(myPos.x, myPos.y, -0.7f);
				// The ownership collider sits at z -0.7 over the rectangle, sized in world units
				// (scale times 0.64).
				GameObject tempOwner = Instantiate(gc.spawnerMain.ownerPropertyColliderPrefab, tempPos, Quaternion.Euler(0, 0, 0));
				BoxCollider2D tempBC = tempOwner.GetComponent<BoxCollider2D>();

				if (transform.rotation.z > 0)
				{
					// A positive z in the rotation quaternion swaps width and height so the
					// collider follows a rotated spawner. Example: scale (3, 2) gives size (1.28,
					// 1.92) instead of (1.92, 1.28).
					tempBC.size = new Vector2(myScale.y * 0.64f, myScale.x * 0.64f);
				}
				else
				{
					tempBC.size = new Vector2(myScale.x * 0.64f, myScale.y * 0.64f);
				}

				tempOwner.transform.SetParent(gc.floorPenaltiesNest.transform);
			}
		}

	}
	//######################################################################################################################################################
	public void SetExtraFloorParams(SpawnerBasic spawner, int xPosition, int yPosition, floorMaterialType floorType)
	{
		// Changes through tempTile update the grid entry itself. A tile still holding marker owner
		// 88 is released to 0 when a spawner without that marker arrives.
		TileData tempTile = tileInfo.tileArray[xPosition, yPosition];

		//Special Clear ownerId
		if (tempTile.owner == 88 && spawner.ownedByID != 88)
			tempTile.owner = 0;

		// A marker spawner (88) skips any tile that already has an owner, leaving its owner,
		// prison and material untouched.
		if (tempTile.owner != 0 && spawner.ownedByID == 88)
			return;

		// Resolves the owner as Spawn does: keep ownedByID, else ownerID, else 1. The result is
		// written back to the spawner, so later cells reuse it.
		if (spawner.ownerID != 0 && spawner.ownedByID == 0)
		{
			spawner.ownedByID = spawner.ownerID;
		}
		else if (spawner.ownedByID == 0)
		{
			spawner.ownedByID = 1;
		}

		tempTile.owner = spawner.ownedByID;

		// prison is only filled, never overwritten, so the first nonzero value a tile receives
		// stays.
		if (tempTile.prison == 0)
		{
			tempTile.prison = spawner.prison;
		}

		// Base material is overwritten on every call, even with None.
		tempTile.floorMaterial = floorType;
	}
}
