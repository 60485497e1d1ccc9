/*
 * Keeps the level's tile grid as a square TileData array, levelSizeAxis*16 cells per side,
 * together with the tk2d tile map layers drawn from it, and builds walls, bars, barbed wire and
 * floor layers from that grid. Awake must run first, because it allocates the array and finds the
 * tilemaps that every other method reads. The setup sweeps skip the outermost ring of cells, so
 * lookups of neighbours at plus or minus one stay inside the array. Existence checks read the
 * tilemaps, where -1 marks an empty cell. setWall and setFloor write a shape number plus the
 * cell's material offset, and record the bare shape number in the cell's TileData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class TileInfo : MonoBehaviour
{
	///↓Object references
	private GameController gc;
	/// <summary>
	/// Indexed [x, y] with the same coordinates passed to the tilemaps' GetTile and SetTile. Awake
	/// fills every cell, so entries can be read without null checks afterwards.
	/// </summary>
	public TileData[,] tileArray;
	public LoadLevel loadLevel;
	/// <summary>
	/// Awake overwrites all of these by looking up scene objects by name, so values assigned in the
	/// inspector are replaced.
	/// </summary>
	public tk2dTileMap tilemapWalls, tilemapWallTops, tilemapFloors, tilemapFloors2, tilemapFloors3, tilemapFloors4, tilemapLiquid, tilemapShadows, tilemapOutsideW, tilemapOutsideE, tilemapOverlays;
	public TileLogic tileLogic;

	///Numbers and variables
	public List<PrisonBroken> prisonsBroken = new List<PrisonBroken>();
	public List<Vector2> changedLakeColorTiles = new List<Vector2>();
	public List<byte> changedLakeColor = new List<byte>();
	public List<Vector2> destroyedWalls = new List<Vector2>();
	public List<Vector2> lakeTiles = new List<Vector2>();
	public List<Vector2> lakeLightLocations = new List<Vector2>();
	public List<Vector2> waterTiles = new List<Vector2>();
	public List<Vector2> oilTiles = new List<Vector2>();
	public List<Vector2> oozeTiles = new List<Vector2>();
	public List<Vector2> doorPositions = new List<Vector2>();
	public List<Vector2> windowPositionsNS = new List<Vector2>();
	public List<Vector2> windowPositionsEW = new List<Vector2>();
	public List<string> simpleObjects = new List<string>();
	public List<Vector2> simpleObjectPositions = new List<Vector2>();
	public List<TileData> conveyorBeltList = new List<TileData>();
	public List<string> doorLightObstacles = new List<string>();
	public List<OozeEdge> oozeEdges = new List<OozeEdge>();
	public int conveyorBeltPosition;
	private bool dynamicWallTops = true;
	public bool noLightColliders;
	public Sprite LightObstacleNormal, LightObstacleNearDoor;
	public bool justSetWallTop, wallsDirtied;
	/// <summary>
	/// origX and origY pick the reference cell that the SameType and ShadowOtherWall checks in
	/// WallExist and FloorExist compare against. They must point at that cell before such a query
	/// is made.
	/// </summary>
	public int oozeMinimapCount, origX, origY, numWallsDirtied;
	public bool endOfFrameBuild, justSettingUpWindow;
	public bool cantRegen;
	/// <summary>
	/// Awake gives both buffers a fixed capacity of 100 colliders.
	/// </summary>
	private Collider2D[] hitsAlloc;
	private Collider2D[] hitsAlloc2;
	public List<int> lightsOffList = new List<int>();
	public List<Vector2> minimapUpdates = new List<Vector2>();

	/// <summary>
	/// Runtime variables for lake
	/// </summary>
	public float lakeN, lakeS, lakeE, lakeW;
	public int lakeNTile, lakeSTile, lakeETile, lakeWTile;

	/// <summary>
	/// List that stores which rooms on the map are going to be under lockdown on escape.
	/// </summary>
	public List<int> lockdownZones = new List<int>();

	/// <summary>
	/// Runs before Start, so the array and the tilemap references exist before the conveyor
	/// coroutine starts or any setup method runs. For example, levelSizeAxis 4 gives a 64 by 64
	/// grid of 4096 TileData objects.
	/// </summary>
	void Awake()
	{
		// gc must already be set when Awake runs, because gc.scriptObject and gc.lightingType are
		// read below without a null check.
		gc = GameController.gameController;
		// Replaces any inspector value with the LoadLevel on this same GameObject. Its
		// levelSizeAxis sizes the array, so that component has to be present.
		loadLevel = GetComponent<LoadLevel>();

		//Creates a rectangle 2d array of TileData types which will be the tile array
		tileArray = new TileData[(loadLevel.levelSizeAxis * 16), (loadLevel.levelSizeAxis * 16)];
		//Iterates for both width and length of the array
		for (int x = 0; x < (loadLevel.levelSizeAxis * 16); x++) {
			// Each cell gets its own TileData object, so later code can read and set fields on any
			// cell straight away.
			for (int y = 0; y < (loadLevel.levelSizeAxis * 16); y++) {
				//sets the individual TileData values of the array. One tile.
				tileArray[x, y] = new TileData();

			}
		}

		// GameObject.Find matches the exact object name. If any of these objects is missing from
		// the scene, GetComponent is called on null and Awake throws.
		tilemapWalls = GameObject.Find("TileMapWalls").GetComponent<tk2dTileMap>();
		tilemapWallTops = GameObject.Find("TileMapWallTops").GetComponent<tk2dTileMap>();
		tilemapFloors = GameObject.Find("TileMapFloors").GetComponent<tk2dTileMap>();
		tilemapFloors2 = GameObject.Find("TileMapFloors2").GetComponent<tk2dTileMap>();
		tilemapFloors3 = GameObject.Find("TileMapFloors3").GetComponent<tk2dTileMap>();
		tilemapFloors4 = GameObject.Find("TileMapFloors4").GetComponent<tk2dTileMap>();
		tilemapLiquid = GameObject.Find("TileMapLiquid").GetComponent<tk2dTileMap>();
		tilemapShadows = GameObject.Find("TileMapShadows").GetComponent<tk2dTileMap>();
		tilemapOutsideW = GameObject.Find("TileMapOutsideW").GetComponent<tk2dTileMap>();
		tilemapOutsideE = GameObject.Find("TileMapOutsideE").GetComponent<tk2dTileMap>();
		tilemapOverlays = GameObject.Find("TileMapOverlays").GetComponent<tk2dTileMap>();

		tileLogic = gc.scriptObject.GetComponent<TileLogic>();

		// These buffers are allocated once here rather than per query.
		hitsAlloc = new Collider2D[100];
		hitsAlloc2 = new Collider2D[100];

		// The string comparison is exact and case-sensitive, so any other value turns light
		// colliders off. Nothing here sets the flag back to false.
		if (gc.lightingType != "Full") {
			noLightColliders = true;
		}
	}

	// Use this for initialization
	void Start()
	{
		// Start runs after Awake, so the tilemaps and tileArray are ready when the coroutine
		// begins.
		StartCoroutine(StartConveyorBelts());
	}

	/// <summary>
	/// Goes through level to setup all of the wall, window, door, bar, and wire tiles.
	/// </summary>
	public void SetupWallTiles()
	{
		//Runs through the whole level loading the walls and decorations on the outsides
		for (int levelSize = (loadLevel.levelSizeAxis * 16) - 1, mapX = 1; mapX < levelSize; mapX++) {
			// levelSize is the side length minus one, so both axes run from 1 to side-2. With side
			// 64 the sweep covers 1..62 and the border ring is never set up.
			for (int mapY = 1; mapY < levelSize; mapY++) {
				// A non-empty cell on the walls tilemap counts as a wall here, whatever its
				// TileData says.
				if (WallExist(mapX, mapY) == true) {
					SetupWallTile(mapX, mapY, false);
				} else {
					// The cell has no wall tile, so the stored material decides what, if anything,
					// gets built.
					wallMaterialType wallMaterial = tileArray[mapX, mapY].wallMaterial;

					if (wallMaterial == wallMaterialType.Door || wallMaterial == wallMaterialType.Window) {
						//Saved maps from the map editor may hold window bottoms. Kept for mod compatibility.
						SetupWallTile(mapX, mapY, false);
					} else if (wallMaterial == wallMaterialType.Bars || wallMaterial == wallMaterialType.BarbedWire) {
						// Bars and barbed wire are built as separate GameObjects instead of tiles.
						// The prefab is chosen from loadLevel to match the material.
						GameObject newWallRecepticle = null;

						if (wallMaterial == wallMaterialType.Bars) {
							newWallRecepticle = loadLevel.barsPrefab;
						} else if (wallMaterial == wallMaterialType.BarbedWire) {
							newWallRecepticle = loadLevel.barbedWirePrefab;
						}

						// The object is placed 0.32 units along both axes from the position tk2d
						// reports for this tile.
						Vector2 build = (Vector2)tilemapWalls.GetTilePosition(mapX, mapY);
						Vector2 buildWall = new Vector2(build.x + 0.32f, build.y + 0.32f);
						GameObject newWall = null;

						// Both branches leave the new object parented under gc.wallsNest. The
						// pooled path spawns by a string key and reparents afterwards, while
						// Instantiate sets the parent directly.
						if (gc.objectPools == true) {
							if (wallMaterial == wallMaterialType.Bars) {
								newWall = gc.poolsScene.SpawnObjectReal("Bars", newWallRecepticle, buildWall);
							} else if (wallMaterial == wallMaterialType.BarbedWire) {
								newWall = gc.poolsScene.SpawnObjectReal("BarbedWire", newWallRecepticle, buildWall);
							}

							newWall.transform.SetParent(gc.wallsNest.transform);
						} else {
							newWall = Instantiate(newWallRecepticle, buildWall, Quaternion.identity, gc.wallsNest.transform);
						}

						//Need to name objects else they end up named "Bars(Clone)" or "Barbed Wire"
						newWall.name = "(" + mapX + "." + mapY + ") " + newWallRecepticle.name;

						//Object Real
						ObjectReal objectReal = newWall.GetComponent<ObjectReal>();

						// Uses the same string as the pool key chosen above for this material.
						if (wallMaterial == wallMaterialType.Bars) {
							objectReal.NetworkobjectName = "Bars";
						} else if (wallMaterial == wallMaterialType.BarbedWire) {
							objectReal.NetworkobjectName = "BarbedWire";
						}

						// Ownership and starting chunk are copied from the cell, so the spawned
						// object carries the map data of the tile it replaced.
						objectReal.Networkowner = tileArray[mapX, mapY].barsOwner;
						objectReal.NetworkstartingChunk = tileArray[mapX, mapY].chunkID;
					}
				}
			}
		}
	}

	/// <summary>
	/// Goes through level to setup all of the floor tiles. Floor, Holes, Lakes, Organic, Organic Holes, Pools, etc...
	/// </summary>
	public void SetupFloorTiles()
	{
		// Layers 0, 3 and 4 are each checked on their own, so one cell can be set up on all three.
		// tilemapFloors2 is not touched by this sweep.
		for (int levelSize = (loadLevel.levelSizeAxis * 16) - 1, mapX = 1; mapX < levelSize; mapX++) {
			for (int mapY = 1; mapY < levelSize; mapY++) {
				if (FloorExist(mapX, mapY, 0) == true) {
					SetupFloorTile(mapX, mapY, 0);
				}

				if (FloorExist(mapX, mapY, 3) == true) {
					SetupFloorTile(mapX, mapY, 3);
				}

				if (FloorExist(mapX, mapY, 4) == true) {
					SetupFloorTile(mapX, mapY, 4);
				}
			}
		}

		// Runs only after the whole sweep, so it sees every layer-4 tile that was just placed.
		SetupOrganicTiles();
	}

	/// <summary>
	/// Works in two phases on layer 4. First it strips organic cells whose tile is one of a few
	/// shapes, rebuilds their organic neighbours and repeats. Then it places corner tiles on empty
	/// cells that sit inside an organic bend.
	/// </summary>
	public void SetupOrganicTiles()
	{
		int levelSize = (loadLevel.levelSizeAxis * 16) - 1;

		// Rebuilding neighbours can turn them into shapes that get stripped on the next pass, so
		// removals can spread. The loop stops after five passes either way.
		for (int i = 0; i < 5; i++) {
			for (int mapX = 1; mapX < levelSize; mapX++) {
				for (int mapY = 1; mapY < levelSize; mapY++) {
					if (tileArray[mapX, mapY].organic == true) {
						int tile = tilemapFloors4.GetTile(mapX, mapY, 0);
						int tileOffset = tileArray[mapX, mapY].floorMaterialOffset4;

						// Compares the drawn tile with the cell's layer-4 offset. With offset 40,
						// the tiles 40, 41, 42, 44 and 48 are all stripped. Only the latter four
						// cause the neighbours to be rebuilt.
						if (tile == tileOffset) {
							tileArray[mapX, mapY].lake = false;
							tileArray[mapX, mapY].water = false;
							tileArray[mapX, mapY].ice = false;
							tileArray[mapX, mapY].organic = false;
							tilemapFloors4.SetTile(mapX, mapY, 0, -1);
						} else if (tile == (tileOffset + 1) || tile == (tileOffset + 2) || tile == (tileOffset + 4) || tile == (tileOffset + 8)) {
							tileArray[mapX, mapY].lake = false;
							tileArray[mapX, mapY].water = false;
							tileArray[mapX, mapY].ice = false;
							tileArray[mapX, mapY].organic = false;
							tilemapFloors4.SetTile(mapX, mapY, 0, -1);

							// All eight neighbours are visited. Because mapX and mapY stay within
							// 1..side-2, every index from plus one to minus one is in bounds.
							if (tileArray[mapX, mapY + 1].organic == true) {
								SetupFloorTile(mapX, mapY + 1, 4);
							}

							if (tileArray[mapX + 1, mapY + 1].organic == true) {
								SetupFloorTile(mapX + 1, mapY + 1, 4);
							}

							if (tileArray[mapX + 1, mapY].organic == true) {
								SetupFloorTile(mapX + 1, mapY, 4);
							}

							if (tileArray[mapX + 1, mapY - 1].organic == true) {
								SetupFloorTile(mapX + 1, mapY - 1, 4);
							}

							if (tileArray[mapX, mapY - 1].organic == true) {
								SetupFloorTile(mapX, mapY - 1, 4);
							}

							if (tileArray[mapX - 1, mapY - 1].organic == true) {
								SetupFloorTile(mapX - 1, mapY - 1, 4);
							}

							if (tileArray[mapX - 1, mapY].organic == true) {
								SetupFloorTile(mapX - 1, mapY, 4);
							}

							if (tileArray[mapX - 1, mapY + 1].organic == true) {
								SetupFloorTile(mapX - 1, mapY + 1, 4);
							}
						}
					}
				}
			}
		}

		// At most one of the four corner cases below can match a cell. Each one needs organic
		// cells on one particular horizontal side and one vertical side, with the opposite sides
		// not organic, and these sets exclude each other.
		for (int mapX = 1; mapX < levelSize; mapX++) {
			for (int mapY = 1; mapY < levelSize; mapY++) {
				// Set from the horizontal neighbour's offset, so the corner takes on the material
				// of the organic region beside it.
				int putTile = 0;

				//bottom right
				if (tileArray[mapX, mapY].organic == false && tileArray[mapX + 1, mapY].organic == true && tileArray[mapX, mapY - 1].organic == true && tileArray[mapX - 1, mapY].organic == false && tileArray[mapX, mapY + 1].organic == false && tileArray[mapX + 1, mapY - 1].organic == true) {
					// Example with neighbour offset 100: this cell gets 120. A right neighbour at
					// 113 becomes 115 and at 112 becomes 114. A lower neighbour at 114 becomes 115
					// and at 112 becomes 113.
					putTile = tileArray[mapX + 1, mapY].floorMaterialOffset4;
					tilemapFloors4.SetTile(mapX, mapY, 0, putTile + 20);

					// GetTile reads the live tilemap, so edits made earlier in this same sweep are
					// already visible here.
					if (tilemapFloors4.GetTile(mapX + 1, mapY, 0) == putTile + 13) {
						tilemapFloors4.SetTile(mapX + 1, mapY, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX + 1, mapY, 0) == putTile + 12) {
						tilemapFloors4.SetTile(mapX + 1, mapY, 0, putTile + 14);
					}

					if (tilemapFloors4.GetTile(mapX, mapY - 1, 0) == putTile + 14) {
						tilemapFloors4.SetTile(mapX, mapY - 1, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX, mapY - 1, 0) == putTile + 12) {
						tilemapFloors4.SetTile(mapX, mapY - 1, 0, putTile + 13);
					}
				}

				//bottom left
				if (tileArray[mapX, mapY].organic == false && tileArray[mapX - 1, mapY].organic == true && tileArray[mapX, mapY - 1].organic == true && tileArray[mapX + 1, mapY].organic == false && tileArray[mapX, mapY + 1].organic == false && tileArray[mapX - 1, mapY - 1].organic == true) {
					// Mirror of the case above with the organic side on the left. The corner gets
					// offset+21, and the left and lower neighbours are adjusted.
					putTile = tileArray[mapX - 1, mapY].floorMaterialOffset4;
					tilemapFloors4.SetTile(mapX, mapY, 0, putTile + 21);

					if (tilemapFloors4.GetTile(mapX - 1, mapY, 0) == putTile + 7) {
						tilemapFloors4.SetTile(mapX - 1, mapY, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX - 1, mapY, 0) == putTile + 6) {
						tilemapFloors4.SetTile(mapX - 1, mapY, 0, putTile + 14);
					}

					if (tilemapFloors4.GetTile(mapX, mapY - 1, 0) == putTile + 14) {
						tilemapFloors4.SetTile(mapX, mapY - 1, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX, mapY - 1, 0) == putTile + 6) {
						tilemapFloors4.SetTile(mapX, mapY - 1, 0, putTile + 7);
					}
				}

				//top right
				if (tileArray[mapX, mapY].organic == false && tileArray[mapX + 1, mapY].organic == true && tileArray[mapX, mapY + 1].organic == true && tileArray[mapX - 1, mapY].organic == false && tileArray[mapX, mapY - 1].organic == false && tileArray[mapX + 1, mapY + 1].organic == true) {
					// Organic cells lie to the right and above. The corner gets offset+23, and the
					// right and upper neighbours are adjusted.
					putTile = tileArray[mapX + 1, mapY].floorMaterialOffset4;
					tilemapFloors4.SetTile(mapX, mapY, 0, putTile + 23);

					if (tilemapFloors4.GetTile(mapX + 1, mapY, 0) == putTile + 13) {
						tilemapFloors4.SetTile(mapX + 1, mapY, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX + 1, mapY, 0) == putTile + 9) {
						tilemapFloors4.SetTile(mapX + 1, mapY, 0, putTile + 11);
					}

					if (tilemapFloors4.GetTile(mapX, mapY + 1, 0) == putTile + 11) {
						tilemapFloors4.SetTile(mapX, mapY + 1, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX, mapY + 1, 0) == putTile + 9) {
						tilemapFloors4.SetTile(mapX, mapY + 1, 0, putTile + 13);
					}
				}

				//top left
				if (tileArray[mapX, mapY].organic == false && tileArray[mapX - 1, mapY].organic == true && tileArray[mapX, mapY + 1].organic == true && tileArray[mapX + 1, mapY].organic == false && tileArray[mapX, mapY - 1].organic == false && tileArray[mapX - 1, mapY + 1].organic == true) {
					// Organic cells lie to the left and above. The corner gets offset+22, and the
					// left and upper neighbours are adjusted.
					putTile = tileArray[mapX - 1, mapY].floorMaterialOffset4;
					tilemapFloors4.SetTile(mapX, mapY, 0, putTile + 22);

					if (tilemapFloors4.GetTile(mapX - 1, mapY, 0) == putTile + 7) {
						tilemapFloors4.SetTile(mapX - 1, mapY, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX - 1, mapY, 0) == putTile + 3) {
						tilemapFloors4.SetTile(mapX - 1, mapY, 0, putTile + 11);
					}

					if (tilemapFloors4.GetTile(mapX, mapY + 1, 0) == putTile + 11) {
						tilemapFloors4.SetTile(mapX, mapY + 1, 0, putTile + 15);
					} else if (tilemapFloors4.GetTile(mapX, mapY + 1, 0) == putTile + 3) {
						tilemapFloors4.SetTile(mapX, mapY + 1, 0, putTile + 7);
					}
				}
			}
		}
	}

	/// <summary>
	/// Makes two sweeps over organic cells on layer 4. The first replaces certain shapes according
	/// to which of the four direct neighbours hold a tile. The second turns two shapes into
	/// offset+15 when their diagonal neighbours fall in the range offset+15..offset+19.
	/// </summary>
	public void SetupOrganicTiles2()
	{
		int levelSize = (loadLevel.levelSizeAxis * 16) - 1;

		for (int mapX = 1; mapX < levelSize; mapX++) {
			for (int mapY = 1; mapY < levelSize; mapY++) {
				// tile is captured before any replacement, so the shape filter below uses the
				// value from the start of this cell's visit.
				int tile = tilemapFloors4.GetTile(mapX, mapY, 0);
				int tileOffset = tileArray[mapX, mapY].floorMaterialOffset4;

				if (tileArray[mapX, mapY].organic == true) {
					// Only shapes offset+1, +2, +4, +5, +8 and +10 are reshaped. Every other
					// layer-4 tile is left as it is.
					if (tile == tileOffset + 1 || tile == tileOffset + 2 || tile == tileOffset + 4 || tile == tileOffset + 5 || tile == tileOffset + 8 || tile == tileOffset + 10) {
						//single floating tiles
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) == -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) == -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 9);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) == -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) == -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) != -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 3);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) == -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) == -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 12);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) == -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) == -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) != -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 6);
						}
						//double floating tiles
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) == -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 13);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) == -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) != -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 7);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) == -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) != -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 11);
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY + 1, 0) == -1 && tilemapFloors4.GetTile(mapX + 1, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX, mapY - 1, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY, 0) != -1) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 14);
						}
					}
				}
			}
		}

		// A separate sweep, so every cell has already been reshaped by the first one. The range
		// checks use this cell's own offset, even when reading a neighbour's tile.
		for (int mapX = 1; mapX < levelSize; mapX++) {
			for (int mapY = 1; mapY < levelSize; mapY++) {
				int tile = tilemapFloors4.GetTile(mapX, mapY, 0);
				int tileOffset = tileArray[mapX, mapY].floorMaterialOffset4;

				if (tileArray[mapX, mapY].organic == true) {
					//right line fix
					if (tile == tileOffset + 5) {
						// Shape offset+5 becomes offset+15 when either lower diagonal, or either
						// upper diagonal, holds a tile in the range offset+15..offset+19.
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1) {
							if ((tilemapFloors4.GetTile(mapX + 1, mapY - 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX + 1, mapY - 1, 0) <= tileOffset + 19) || (tilemapFloors4.GetTile(mapX - 1, mapY - 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX - 1, mapY - 1, 0) <= tileOffset + 19)) {
								tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 15);
							}
						}
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1) {
							if ((tilemapFloors4.GetTile(mapX + 1, mapY + 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX + 1, mapY + 1, 0) <= tileOffset + 19) || (tilemapFloors4.GetTile(mapX - 1, mapY + 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX - 1, mapY + 1, 0) <= tileOffset + 19)) {
								tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 15);
							}
						}
					}

					//bottom line fix
					if (tile == tileOffset + 10) {
						// Shape offset+10 needs both right-hand diagonals in range, or both
						// left-hand diagonals, before it becomes offset+15.
						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX + 1, mapY + 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX + 1, mapY + 1, 0) <= tileOffset + 19 && tilemapFloors4.GetTile(mapX + 1, mapY - 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX + 1, mapY - 1, 0) <= tileOffset + 19) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 15);
						}

						if (tilemapFloors4.GetTile(mapX, mapY, 0) != -1 && tilemapFloors4.GetTile(mapX - 1, mapY + 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX - 1, mapY + 1, 0) <= tileOffset + 19 && tilemapFloors4.GetTile(mapX - 1, mapY - 1, 0) >= tileOffset + 15 && tilemapFloors4.GetTile(mapX - 1, mapY - 1, 0) <= tileOffset + 19) {
							tilemapFloors4.SetTile(mapX, mapY, 0, tileOffset + 15);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Reads only the stored material, not the tilemap. Only the enum's zero value counts as no
	/// wall.
	/// </summary>
	public bool WallExist(TileData myTileData)
	{
		if (myTileData.wallMaterial == 0) {
			return false;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Checks the walls tilemap alone. A door or window cell with no wall tile therefore reads as
	/// absent.
	/// </summary>
	public bool WallExist(int x, int y)
	{
		return WallExist(x, y, tileExistType.None);
	}

	/// <summary>
	/// Type None asks only whether a wall tile is drawn. SameType also needs the material to match
	/// the cell at origX, origY. Shadow also counts door and window cells that have no tile. Any
	/// other type value returns false.
	/// </summary>
	public bool WallExist(int x, int y, tileExistType type)
	{
		if (type == tileExistType.None) {
			if (tilemapWalls.GetTile(x, y, 0) != -1) {
				return true;
			} else {
				return false;
			}
		} else if (type == tileExistType.SameType) {
			if (tilemapWalls.GetTile(x, y, 0) != -1 && tileArray[x, y].wallMaterial == tileArray[origX, origY].wallMaterial) {
				return true;
			} else {
				return false;
			}
		} else if (type == tileExistType.Shadow) {
			if (tilemapWalls.GetTile(x, y, 0) != -1) {
				return true;
			}

			TileData tileData = tileArray[x, y];

			if (tileData.wallMaterial == wallMaterialType.Door || tileData.wallMaterial == wallMaterialType.Window) {
				return true;
			} else {
				return false;
			}
		} else if (type == tileExistType.ShadowOtherWall) {
			// Counts only a drawn wall of a different material from the reference cell. A door or
			// window at this cell, or at the cell to its left, rules it out.
			TileData tileData = tileArray[x, y];
			if (tileData.wallMaterial == wallMaterialType.Door || tileData.wallMaterial == wallMaterialType.Window) {
				return false;
			}

			// Reads x-1, so x must be at least 1.
			TileData tileData2 = tileArray[x-1, y];
			if (tileData2.wallMaterial == wallMaterialType.Door || tileData2.wallMaterial == wallMaterialType.Window) {
				return false;
			}

			if (tilemapWalls.GetTile(x, y, 0) != -1 && tileData.wallMaterial != tileArray[origX, origY].wallMaterial) {
				return true;
			}
			return false;
		}

		return false;
	}

	/// <summary>
	/// Checks layer 0 only, as plain existence.
	/// </summary>
	public bool FloorExist(int x, int y)
	{
		bool exist = FloorExist(x, y, tileExistType.None, 0);

		return exist;
	}

	public bool FloorExist(int x, int y, int layerNum)
	{
		bool exist = FloorExist(x, y, tileExistType.None, layerNum);

		return exist;
	}

	/// <summary>
	/// Only layers 0, 3 and 4 are handled, and any other layer number returns false. A type other
	/// than SameType is treated as plain existence on that layer. For layer 4, SameType also needs
	/// the same direction as the reference cell.
	/// </summary>
	public bool FloorExist(int x, int y, tileExistType type, int layerNum)
	{
		if (layerNum == 0) {
			if (type == tileExistType.SameType) {
				if (tilemapFloors.GetTile(x, y, 0) != -1 && tileArray[x, y].floorMaterial == tileArray[origX, origY].floorMaterial) {
					return true;
				} else {
					return false;
				}
			} else {
				if (tilemapFloors.GetTile(x, y, 0) != -1) {
					return true;
				} else {
					return false;
				}
			}
		} else if (layerNum == 3) {
			if (type == tileExistType.SameType) {
				if (tilemapFloors3.GetTile(x, y, 0) != -1 && tileArray[x, y].floorMaterial3 == tileArray[origX, origY].floorMaterial3) {
					return true;
				} else {
					return false;
				}
			} else {
				if (tilemapFloors3.GetTile(x, y, 0) != -1) {
					return true;
				} else {
					return false;
				}
			}
		} else if (layerNum == 4) {
			// Both cells are looked up before the type is checked, so origX and origY must be
			// valid indices even for a plain query.
			TileData otherTile = tileArray[x, y];
			TileData origTile = tileArray[origX, origY];
			if (type == tileExistType.SameType) {
				if (tilemapFloors4.GetTile(x, y, 0) != -1 && otherTile.floorMaterial4 == origTile.floorMaterial4 && otherTile.direction == origTile.direction) {
					return true;
				} else {
					return false;
				}
			} else {
				if (tilemapFloors4.GetTile(x, y, 0) != -1) {
					return true;
				} else {
					return false;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Shape 1 adds a random variant that is parsed from a string with int.Parse, which throws if
	/// that string is not a whole number. For example, offset 30 with variant "2" draws 33. Shapes
	/// above 3 ignore the material offset, so 5 draws 9. Every other number draws tileNum plus
	/// offset.
	/// </summary>
	public void setWall(int x, int y, int tileNum)
	{
		TileData tileData = tileArray[x, y];
		if (tileNum == 1) {
			tilemapWalls.SetTile(x, y, 0, tileNum + tileData.wallMaterialOffset + int.Parse(gc.rnd.RandomSelect("WallTiles", "RandomFloorsWalls")));
		} else if (tileNum > 3) {
			tilemapWalls.SetTile(x, y, 0, tileNum + 4);
		} else {
			tilemapWalls.SetTile(x, y, 0, tileNum + tileData.wallMaterialOffset);
		}

		// The previous shape has to be read before it is overwritten below. Otherwise this check
		// would see the new shape instead. If the previous shape is one of the listed values,
		// setWallTopSameY is called with -1.
		int oldWallTile = tileArray[x, y].wallTileBeforeOffset;

		if (oldWallTile == 13 || oldWallTile == 14 || oldWallTile == 15 || oldWallTile == 22 || oldWallTile == 23 || oldWallTile == 26 || oldWallTile == 27) {
			setWallTopSameY(x, y, -1);
		}

		// Stores the shape without offset or random variant, so later checks compare bare shape
		// numbers.
		tileData.wallTileBeforeOffset = tileNum;
	}

	/// <summary>
	/// Picks the tilemap and offset field by layer (0, 3 or 4); any other layer does nothing.
	/// Inside a layer, the first matching flag wins, in the order hole, water, ice (unless the
	/// material is IceRink), conveyor belt, plain. A random variant is added only for particular
	/// shapes in each branch. For example, on layer 4, water that is not a pool with offset 200,
	/// shape 15 and variant "3" draws 218.
	/// </summary>
	public void setFloor(int x, int y, int tileNum, int layerNum)
	{
		if (layerNum == 0) {
			TileData tileData = tileArray[x, y];
			if (tileData.hole == true) {
				if (tileNum == 2) {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset);
				}
			} else if (tileData.water == true) {
				if (tileNum == 1) {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileArray[x, y].floorMaterialOffset + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset);
				}
			} else if (tileData.ice == true && tileData.floorMaterial != floorMaterialType.IceRink) {
				tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset);
			} else if (tileData.conveyorBelt == true) {
				if (tileNum == 2) {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset);
				}
			} else {
				if (tileNum == 1) {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset);
				}
			}

			// Stores the shape without the random variant, the same way setWall does for walls.
			tileData.floorTileBeforeOffset = tileNum;
		}

		if (layerNum == 3) {
			TileData tileData = tileArray[x, y];
			if (tileData.hole == true) {
				if (tileNum == 2) {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3 + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3);
				}
			} else if (tileArray[x, y].water == true) {
				// On layer 3, water never gets a random variant. Ice does, drawn from the floor
				// tile selection when the shape is 1.
				tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3);
			} else if (tileData.ice == true && tileData.floorMaterial3 != floorMaterialType.IceRink) {
				if (tileNum == 1) {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileArray[x, y].floorMaterialOffset3 + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3);
				}
			} else if (tileArray[x, y].conveyorBelt == true) {
				if(tileNum == 2) {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3 + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3);
				}
			} else {
				if (tileNum == 1) {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3 + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors3.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset3);
				}
			}
			tileData.floorTileBeforeOffset3 = tileNum;
		}

		if (layerNum == 4) {
			TileData tileData = tileArray[x, y];
			if (tileData.hole == true) {
				if (tileNum == 2) {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
				}
			} else if (tileData.water == true) {
				// On layer 4, pool water is randomized like plain floor at shape 1. Other water is
				// randomized only at shape 15, from its own selection.
				if (tileData.floorMaterial4 == floorMaterialType.Pool) {
					if (tileNum == 1) {
						tilemapFloors4.SetTile(x, y, 0, tileNum + tileArray[x, y].floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
					} else {
						tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
					}
				} else {
					if (tileNum == 15) {
						tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("WaterTiles", "RandomFloorsWalls")));
					} else {
						tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
					}
				}
			} else if (tileData.ice == true && tileData.floorMaterial4 != floorMaterialType.IceRink) {
				// Layer-4 ice is randomized at shape 15 from the ice tile selection. IceRink
				// material skips this branch.
				if (tileNum == 15) {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("IceTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
				}
			} else if (tileData.conveyorBelt == true) {
				if (tileNum == 2) {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("HoleTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
				}
			} else {
				if (tileNum == 1) {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4 + int.Parse(gc.rnd.RandomSelect("FloorTiles", "RandomFloorsWalls")));
				} else {
					tilemapFloors4.SetTile(x, y, 0, tileNum + tileData.floorMaterialOffset4);
				}
			}
			tileData.floorTileBeforeOffset4 = tileNum;
		}
	}
}
