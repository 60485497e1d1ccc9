/*
 * Turns a rectangular floor spawner into map tiles, then removes itself. spawn walks the renderer
 * bounds in 0.64-unit steps and maps each point to a tile cell. For each cell it picks an offset
 * and floor material from floorName, sets flags on the cell's TileData and paints one of three
 * floor tilemaps. It then adds a floor-penalty object, and by floor type a hole, water body,
 * conveyor belt or owner-property collider. SetExtraFloorParams settles tile ownership and prison
 * values, and it reads and changes the spawner's ownedByID.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpawnerFloor : Spawner
{
    /// <summary>
    /// Copied into a tile's prison value only while that tile's value is still 0.
    /// </summary>
    public int prison;
    /// <summary>
    /// Selects the tilemap that gets the tile: 0 is the base layer, 1 is tilemapFloors3 and 2 is
    /// tilemapFloors4. Some cases in spawn overwrite it, and the new value stays in the field.
    /// </summary>
    public int floorLayer;
    /// <summary>
    /// Conveyor belt direction as "N", "S", "E" or "W". spawn treats any other value as "S".
    /// </summary>
    public string direction;

    protected override void Awake()
    {
        base.Awake();
        spawnerType = "Floor";
    }

    /// <summary>
    /// Floor names are swapped before any tile is touched. FlamePit becomes Hole on theme 2, and
    /// Water becomes Ice when WaterToIce is true.
    /// </summary>
    public override void spawn(string floorName)
	{
		if (gc.levelTheme == 2 && floorName == "FlamePit") {
			floorName = "Hole";
		}

		Renderer renderer = transform.gameObject.GetComponent<Renderer> ();
		float num = renderer.bounds.min.x;
		float num2 = renderer.bounds.max.x;
		float num3 = renderer.bounds.min.y;
		float num4 = renderer.bounds.max.y;

		int x = 0;
		int y = 0;
		List<TileData> conveyorBeltTileList = new List<TileData> ();
		List<GameObject> conveyorBeltObjectList = new List<GameObject> ();
		List<Vector2> waterList = new List<Vector2> ();

		if (floorName == "Water" && gc.loadLevel.WaterToIce ()) {
			floorName = "Ice";
		}

		// Starts half a tile in from each edge so every sample lands on a cell centre. For
		// example, bounds x from 0 to 1.28 give samples at 0.32 and 0.96, which is two columns.
		for (float j = num + 0.32f; j < num2; j += 0.64f) {
			for (float k = num3 + 0.32f; k < num4; k += 0.64f) {
				int floorLayerOffset = 0;

				// Rounding to hundredths stops float error from the repeated 0.64 additions from
				// building up before the position lookup. Because j is rounded inside the inner
				// loop, the outer counter is rounded as well.
				j = Mathf.Round (j * 100f) / 100f;
				k = Mathf.Round (k * 100f) / 100f;

				tilemapFloors.GetTileAtPosition (new Vector2 (j, k), out x, out y);
				// The tile grid is indexed 0 to 159. A cell outside it stops the whole spawn at
				// once, and any cells already written in earlier passes stay as written.
				if (x > 159 || y > 159) {
					Debug.LogError (this + " (Floor) out of bounds in " + transform.parent.GetComponent<Chunk> ());
					spawned = true;
					Destroy (gameObject);
					return;
				}

				floorMaterialType floorMaterial = floorMaterialType.None;

				switch (floorName) {
					case "":
						floorLayerOffset = 0;
						floorMaterial = floorMaterialType.None;
						break;
					case "Normal":
						if (gc.levelTheme == 3) {
							floorLayerOffset = 924;
						} else if (gc.levelTheme == 4 || gc.levelTheme == 5) {
							floorLayerOffset = 1184;
						} else {
							floorLayerOffset = 110;
						}
						floorMaterial = floorMaterialType.Normal;
						break;
					case "MetalFloor":
						floorLayerOffset = 86;
						floorMaterial = floorMaterialType.MetalFloor;
						break;
					case "GreyTile":
						floorLayerOffset = 13;
						floorMaterial = floorMaterialType.GreyTile;
						break;
					case "PurpleRug":
						floorLayerOffset = 556;
						floorMaterial = floorMaterialType.PurpleRug;
						break;
					case "BlueRug":
						floorLayerOffset = 252;
						floorMaterial = floorMaterialType.BlueRug;
						break;
					case "DarkBlueRug":
						floorLayerOffset = 272;
						floorMaterial = floorMaterialType.DarkBlueRug;
						break;
					case "GreenRug":
						floorLayerOffset = 212;
						floorMaterial = floorMaterialType.GreenRug;
						break;
					case "RedRug":
						floorLayerOffset = 232;
						floorMaterial = floorMaterialType.RedRug;
						break;
					case "BathroomTile":
						floorLayerOffset = 46;
						floorMaterial = floorMaterialType.BathroomTile;
						break;
					case "Checkerboard":
						floorLayerOffset = 66;
						floorMaterial = floorMaterialType.Checkerboard;
						break;
					case "Checkerboard2":
						floorLayerOffset = 1356;
						floorMaterial = floorMaterialType.Checkerboard2;
						break;
					case "OfficeFloor":
						floorLayerOffset = 456;
						floorMaterial = floorMaterialType.OfficeFloor;
						break;
					case "CasinoFloor":
						floorLayerOffset = 152;
						floorMaterial = floorMaterialType.CasinoFloor;
						break;
					case "HideoutFloor":
						floorLayerOffset = 172;
						if (gc.levelTheme == 1) {
							floorLayerOffset = 476;
						}
						floorMaterial = floorMaterialType.HideoutFloor;
						break;
					case "BankFloor":
						floorLayerOffset = 172;
						floorMaterial = floorMaterialType.BankFloor;
						break;
					case "HospitalFloor":
						floorLayerOffset = 436;
						floorMaterial = floorMaterialType.HospitalFloor;
						break;
					case "ArmoryFloor":
						floorLayerOffset = 172;
						floorMaterial = floorMaterialType.ArmoryFloor;
						break;
					case "PoliceStationFloor":
						floorLayerOffset = 172;
						floorMaterial = floorMaterialType.PoliceStationFloor;
						break;
					case "FactoryFloor":
						floorLayerOffset = 476;
						floorMaterial = floorMaterialType.FactoryFloor;
						break;
					case "DrugDenFloor":
						floorLayerOffset = 496;
						floorMaterial = floorMaterialType.DrugDenFloor;
						break;
					case "PrisonFloor":
						floorLayerOffset = 536;
						floorMaterial = floorMaterialType.PrisonFloor;
						break;
					case "CaveFloor":
						floorLayerOffset = 736;
						floorMaterial = floorMaterialType.CaveFloor;
						break;
					case "DirtFloor":
						floorLayerOffset = 756;
						floorMaterial = floorMaterialType.DirtFloor;
						break;
					case "Bathhouse":
						floorLayerOffset = 824;
						floorMaterial = floorMaterialType.Bathhouse;
						break;
					case "DanceFloor":
						floorLayerOffset = 844;
						floorMaterial = floorMaterialType.DanceFloor;
						break;
					case "Gym":
						floorLayerOffset = 864;
						floorMaterial = floorMaterialType.Gym;
						break;
					case "Mall":
						floorLayerOffset = 884;
						floorMaterial = floorMaterialType.Mall;
						break;
					case "Posh":
						floorLayerOffset = 904;
						floorMaterial = floorMaterialType.Posh;
						break;
					case "WoodClean":
						floorLayerOffset = 924;
						floorMaterial = floorMaterialType.WoodClean;
						break;
					case "WoodSlats":
						floorLayerOffset = 944;
						floorMaterial = floorMaterialType.WoodSlats;
						break;
					// Bridge sets no offset and no tilemap. Only the bridge flag and the material
					// are set.
					case "Bridge":
						floorMaterial = floorMaterialType.Bridge;
						tileInfo.tileArray [x, y].bridge = true;
						break;
					case "IceRink":
						floorLayerOffset = 984;
						tileInfo.tileArray [x, y].ice = true;
						floorMaterial = floorMaterialType.IceRink;
						break;
					// The Pool and Water cells are added to waterList so they can be linked to the
					// water object made after the loop. Canal cells are not added.
					case "Pool":
						floorLayerOffset = 1024;
						tileInfo.tileArray [x, y].water = true;
						floorLayer = 2;
						floorMaterial = floorMaterialType.Pool;
						waterList.Add (new Vector2 (x, y));
						break;
					case "Canal":
						if (!gc.canalHoles) {
							floorLayerOffset = 1004;
							tileInfo.tileArray [x, y].water = true;
							floorLayer = 0;
							floorMaterial = floorMaterialType.Canal;
						} else {
							floorLayerOffset = 1144;
							TileData tileData = tileInfo.tileArray [x, y];
							tileData.hole = true;
							tilemapFloors.SetTile (x, y, 0, 1);
							tileData.floorMaterialOffset = floorLayerOffset;
							tileData.floorMaterial = floorMaterialType.Hole;
							floorLayer = 0;
						}
						break;
					case "CityParkFloor":
						floorLayerOffset = 1044;
						floorMaterial = floorMaterialType.CityParkFloor;
						break;
					case "CleanTiles":
						floorLayerOffset = 1064;
						floorMaterial = floorMaterialType.CleanTiles;
						break;
					case "DirtyTiles":
						floorLayerOffset = 1084;
						floorMaterial = floorMaterialType.DirtyTiles;
						break;
					case "DanceFloorRaised":
						floorLayerOffset = 1124;
						floorMaterial = floorMaterialType.DanceFloorRaised;
						break;
					case "CleanTilesRaised":
						floorLayerOffset = 1104;
						floorMaterial = floorMaterialType.CleanTilesRaised;
						break;
					case "SmallTiles":
						floorLayerOffset = 1164;
						floorMaterial = floorMaterialType.SmallTiles;
						break;
					case "ElectronicPlates":
						floorLayerOffset = 1184;
						floorMaterial = floorMaterialType.ElectronicPlates;
						break;
					case "SolidPlates":
						floorLayerOffset = 1204;
						floorMaterial = floorMaterialType.SolidPlates;
						break;
					case "Facility":
						floorLayerOffset = 1224;
						floorMaterial = floorMaterialType.Facility;
						break;
					case "MetalPlates":
						floorLayerOffset = 1244;
						floorMaterial = floorMaterialType.MetalPlates;
						break;
					case "Muted":
						floorLayerOffset = 1264;
						floorMaterial = floorMaterialType.Muted;
						break;
					// On themes other than 1, 2, 4 and 5, the first cell checked destroys the
					// spawner, so no holes are written at all.
					case "Hole":
						if (!(gc.levelTheme == 1 || gc.levelTheme == 2 || gc.levelTheme == 4 || gc.levelTheme == 5)) {
							Destroy (gameObject);
							return;
						}
						floorLayerOffset = 192;
						tileInfo.tileArray [x, y].hole = true;
						floorLayer = 2;
						floorMaterial = floorMaterialType.Hole;
						break;
					case "FlamePit":
						if (gc.levelTheme != 1) {
							Destroy (gameObject);
							return;
						}
						// A flame pit puts a FlameGrate object at the cell instead of painting a
						// tile. Setting floorLayer to -1 matches none of the layer branches below.
						ObjectReal flameGrate = gc.spawnerMain.spawnObjectReal (new Vector2 (x * 0.64f, y * 0.64f), null, "FlameGrate");
						flameGrate.extraVar = 1;
						floorLayer = -1;
						tileInfo.tileArray [x, y].dangerousToWalk = true;
						floorMaterial = floorMaterialType.FlamePit;
						break;
					case "ConveyorBelt":
					// Belts are allowed on themes 1 and 2, or on theme 3 and up when the chunk's
					// description is "Mall". The chunk is looked for on the parent first and then
					// on the grandparent.
					if (!(gc.levelTheme == 1 || gc.levelTheme == 2 || (gc.levelTheme >= 3 && (transform.parent.GetComponent<Chunk> () != null ? transform.parent.GetComponent<Chunk> () : transform.parent.transform.parent.GetComponent<Chunk> ()).description == "Mall"))) {
							Destroy (gameObject);
							return;
						}
						floorLayerOffset = 628;
						tileInfo.tileArray [x, y].conveyorBelt = true;
						conveyorBeltTileList.Add (tileInfo.tileArray [x, y]);
						// One belt image is made per cell. Its list index matches
						// conveyorBeltTileList, so the two lists can be paired after the loop.
						conveyorBeltObjectList.Add (Instantiate (gc.spawnerMain.conveyorBeltImagePrefab, new Vector2 (x * 0.64f, y * 0.64f), Quaternion.Euler (0f, 0f, 0f)));
						floorLayer = 2;
						floorMaterial = floorMaterialType.ConveyorBelt;
						break;
					case "Water":
						floorLayerOffset = 688;
						tileInfo.tileArray [x, y].water = true;
						tileInfo.tileArray [x, y].organic = true;
						floorLayer = 2;
						floorMaterial = floorMaterialType.Water;
						waterList.Add (new Vector2 (x, y));
						break;
					case "Ice":
						floorLayerOffset = 712;
						tileInfo.tileArray [x, y].ice = true;
						tileInfo.tileArray [x, y].organic = true;
						floorLayer = 2;
						floorMaterial = floorMaterialType.Ice;
						break;
					// ArenaFloor sets an offset and a flag but leaves floorMaterial as None. That
					// None is what SetExtraFloorParams records.
					case "ArenaFloor":
						floorLayerOffset = 712;
						tileInfo.tileArray [x, y].arenaFloor = true;
						break;
					case "BrickIndoor":
						floorLayerOffset = 1376;
						floorMaterial = floorMaterialType.BrickIndoor;
						break;
					case "ClearFloor":
					case "ClearFloor2":
						floorMaterial = floorMaterialType.ClearFloor;
						break;
				}

				// Clear and arena floors paint no tile and only claim ownership. Their owner
				// becomes 88 unless it is already 55, and SetExtraFloorParams treats owner 88 as
				// able to give way to other owners.
				if (floorName == "ClearFloor" || floorName == "ArenaFloor") {
					if (ownedByID != 55) {
						ownedByID = 88;
					}
					SetExtraFloorParams (x, y, floorMaterial);
				} else if (floorName == "ClearFloor2") {
					SetExtraFloorParams (x, y, floorMaterial);
				} else if (floorName != "Bridge") {
					// Only the layer-0 path calls SetExtraFloorParams, so only layer 0 sets owner
					// and base material. Layers 1 and 2 keep their own offset and material fields
					// and fill in prison only when it is 0.
					if (floorLayer == 0) {
						tilemapFloors.SetTile (x, y, 0, 1);
						tileInfo.tileArray [x, y].floorMaterialOffset = floorLayerOffset;
						SetExtraFloorParams (x, y, floorMaterial);
					} else if (floorLayer == 1) {
						tilemapFloors3.SetTile (x, y, 0, 1);
						tileInfo.tileArray [x, y].floorMaterialOffset3 = floorLayerOffset;
						tileInfo.tileArray [x, y].floorMaterial3 = floorMaterial;
						if (tileInfo.tileArray [x, y].prison == 0) {
							tileInfo.tileArray [x, y].prison = prison;
						}
					} else if (floorLayer == 2) {
						tilemapFloors4.SetTile (x, y, 0, 1);
						tileInfo.tileArray [x, y].floorMaterialOffset4 = floorLayerOffset;
						tileInfo.tileArray [x, y].floorMaterial4 = floorMaterial;
						if (tileInfo.tileArray [x, y].prison == 0) {
							tileInfo.tileArray [x, y].prison = prison;
						}
					}
				}
			}
		}

		// The penalty object copies this spawner's position, rotation and scale. It is parented
		// under floorPenaltiesNest, counted and added to the list.
		spawned = true;
		GameObject floorPenaltyObject = Instantiate (gc.spawnerMain.floorPenaltyPrefab, transform.position,
            Quaternion.Euler(transform.eulerAngles.x, transform.eulerAngles.y, transform.eulerAngles.z)) as GameObject;
		floorPenaltyObject.transform.localScale = transform.localScale;
		floorPenaltyObject.transform.SetParent (gc.floorPenaltiesNest.transform);

		gc.floorPenaltiesCount++;
		gc.floorPenaltiesList.Add (floorPenaltyObject);


		if (floorName == "Hole" || (floorName == "Canal" && gc.canalHoles)) {
			// The coroutine runs on spawnerMain because this GameObject is destroyed at the end of
			// spawn, and a coroutine started on it would stop then.
			gc.spawnerMain.StartCoroutine (gc.spawnerMain.SpawnHoleLate (null, transform.position, transform.localScale, transform.rotation, true, false));
		} else if (floorName == "Water" || floorName == "Canal" || floorName == "Pool") {
			Chunk componentC = transform.parent.GetComponent<Chunk> ();
			if (componentC == null) {
				componentC = transform.parent.transform.parent.GetComponent<Chunk> ();
			}
			// Every Water or Pool cell from the loop gets a reference to this one water object and
			// its UID.
			Water spawnedWater = gc.spawnerMain.SpawnWater (null, transform.position, transform.localScale, transform.rotation, true, componentC);

			// store water to tileinfo
			for (int j = 0; j < waterList.Count; j++) {
				tileInfo.tileArray [(int)waterList [j].x, (int)waterList [j].y].waterReal = spawnedWater;
				tileInfo.tileArray [(int)waterList [j].x, (int)waterList [j].y].waterRealID = spawnedWater.UID;
			}
		} else if (floorName == "Ice") {
		} else if (floorName == "Bridge" || floorName == "CityParkFloor") {
		} else if (floorName == "ConveyorBelt") {
			Chunk componentC = transform.parent.GetComponent<Chunk> ();
			if (componentC == null) {
				componentC = transform.parent.transform.parent.GetComponent<Chunk> ();
			}
			string direction = "N";
			switch (this.direction) {
			case "N":
				direction = "N";
				break;
			case "S":
				direction = "S";
				break;
			case "E":
				direction = "E";
				break;
			case "W":
				direction = "W";
				break;
			default:
				direction = "S";
				break;
			}
			// Chunk mirroring and rotation are applied in order, and skipRotations turns off all
			// three steps. Mirroring X swaps E and W, and mirroring Y swaps N and S. A rotation of
			// 1 maps N to W, S to E, E to N and W to S. For example, "E" in a chunk mirrored on X
			// and rotated becomes W, then S.
			if (componentC.chunkDirX == "Reverse" && skipRotations == false) {
				switch (direction) {
				case "N":
					direction = "N";
					break;
				case "S":
					direction = "S";
					break;
				case "E":
					direction = "W";
					break;
				case "W":
					direction = "E";
					break;
				}
			}
			if (componentC.chunkDirY == "Reverse" && skipRotations == false) {
				switch (direction) {
				case "N":
					direction = "S";
					break;
				case "S":
					direction = "N";
					break;
				case "E":
					direction = "E";
					break;
				case "W":
					direction = "W";
					break;
				}
			}
			if (componentC.chunkRotate == 1 && skipRotations == false) {
				switch (direction) {
				case "N":
					direction = "W";
					break;
				case "S":
					direction = "E";
					break;
				case "E":
					direction = "N";
					break;
				case "W":
					direction = "S";
					break;
				}
			}

			// Every belt cell gets the final direction. Its image is then moved under the spawned
			// belt and added to the belt's imageList, so the images belong to that belt object.
			GameObject spawnedBelt = gc.spawnerMain.SpawnConveyorBelt (null, transform.position, transform.localScale, transform.rotation, direction, true, componentC).gameObject;
			ConveyorBelt scriptCB = spawnedBelt.GetComponent<ConveyorBelt> ();

			// place images as part of the spawned automatic prefab
			for (int i = 0; i < conveyorBeltTileList.Count; i++) {
				conveyorBeltTileList [i].direction = direction;
				conveyorBeltObjectList [i].transform.SetParent (spawnedBelt.transform);
				scriptCB.imageList.Add (conveyorBeltObjectList [i]);
			}

		} else {
			// normal floor piece with layers, should belong to an owner
			if (ownerID != 0 && ownedByID == 0) {
				ownedByID = ownerID;
			} else if (ownedByID == 0) {
				ownedByID = 1;
			}

			if (ownedByID != 0) {
				Vector3 propVect = new Vector3 (transform.position.x, transform.position.y, -0.7f);
				GameObject colliderObject = Instantiate (gc.spawnerMain.ownerPropertyColliderPrefab, propVect, Quaternion.Euler (0f, 0f, 0f)) as GameObject;
				BoxCollider2D colliderComponent = colliderObject.GetComponent<BoxCollider2D> ();
				// need to flip width and height for horizontally aligned property space!
				if (transform.rotation.z > 0) {
					colliderComponent.size = new Vector2 (transform.localScale.y * 0.64f, transform.localScale.x * 0.64f);
				} else {
					colliderComponent.size = new Vector2 (transform.localScale.x * 0.64f, transform.localScale.y * 0.64f);
				}
				colliderObject.transform.SetParent (gc.floorPenaltiesNest.transform);
				gc.ownerPropertyList.Add (colliderObject);
			}

		}
		// The spawner is only a placement marker. Once the tiles and objects exist it is removed.
		Destroy (gameObject);

	}

	/// <summary>
	/// Sets the owner, prison and base material of one cell. A cell owned by 88 is cleared when
	/// this spawner is not 88. A cell that already has an owner keeps it when this spawner is 88,
	/// and then nothing else on the cell changes either. Otherwise an owner of 0 falls back to
	/// ownerID and then to 1, and that value is written to the cell. This method also changes
	/// ownedByID.
	/// </summary>
	public void SetExtraFloorParams (int xPosition, int yPosition, floorMaterialType floorType)
	{
		TileData tileData = tileInfo.tileArray [xPosition, yPosition];
		if (tileData.owner == 88 && ownedByID != 88) {
			tileData.owner = 0;
		}
		if (tileData.owner != 0 && ownedByID == 88) {
			return;
		}
		if (ownerID != 0 && ownedByID == 0) {
			ownedByID = ownerID;
		} else if (ownedByID == 0) {
			ownedByID = 1;
		}
		tileData.owner = ownedByID;
		if (tileData.prison == 0) {
			tileData.prison = prison;
		}
		tileData.floorMaterial = floorType;
	}
}
