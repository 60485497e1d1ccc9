/*
 * Decides for each level-layout spawner whether it spawns and what, then turns its chunk-local
 * position into world space and hands it to the matching Basic* component. DetermineSpawnType
 * combines scenario picks, a percent roll, all-or-nothing groups, theme-based type swaps and
 * one-of-each limits. It writes shared flags (scenarioYes, allOrNothingYes, mustSpawn) onto other
 * unspawned spawners in gc.spawnerBasicList, so later spawners in the same chunk or scene follow
 * the outcome already decided. For those flags, 0 means undecided, 1 means spawn and 2 means
 * blocked. GetInfo must run first, because it fills every reference both methods use.
 */
using UnityEngine.UI;
using UnityEngine;

public class BasicSpawn : MonoBehaviour {

	GameController gc;
	public RandomSelection rnd;
	public GameObject chunkPrefab;
	public LoadLevel loadLevel;
	public BasicWall basicWall;
	public BasicFloor basicFloor;
	public BasicAgent basicAgent;
	public BasicObject basicObject;
	public BasicItem basicItem;
	public BasicLight basicLight;
	public BasicPatrolPoint basicPatrolPoint;
	/// <summary>
	/// Counts chunks that were forced onto a quest scenario. It is only ever incremented.
	/// </summary>
	public int questChunksCreated;

	// Use this for initialization
	public void GetInfo () {
		gc = GameController.gameController;
		rnd = gc.scriptObject.GetComponent<RandomSelection>();
		loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
		// The Basic* handlers are read from this same GameObject. Spawn dispatches to them by
		// spawnerType.
		basicWall = gameObject.GetComponent<BasicWall>();
		basicFloor = gameObject.GetComponent<BasicFloor>();
		basicAgent = gameObject.GetComponent<BasicAgent>();
		basicObject = gameObject.GetComponent<BasicObject>();
		basicItem = gameObject.GetComponent<BasicItem>();
		basicLight = gameObject.GetComponent<BasicLight>();
		basicPatrolPoint = gameObject.GetComponent<BasicPatrolPoint>();
	}

	public void DetermineSpawnType (SpawnerBasic spawnerBasic) {

		string mySelection = string.Empty;
		bool mySpawn = false;
		bool myChanceToSpawn = true;

		//Scenario Stuff

		if (spawnerBasic.scenarioYes == 0 && spawnerBasic.scenarioChunk != string.Empty) {
			// Scenario resolution only runs while this spawner's scenarioYes is still 0, so the
			// first spawner of a group picks and the marking below settles the rest.
			bool finished = false;
			do {
				if (spawnerBasic.scenarioChunk == "ScenarioDifficulty") {
					Chunk startingChunkReal = spawnerBasic.startingChunkReal;
					if (startingChunkReal.giveQuest > 0) {
						//forcing quest for this chunk
						questChunksCreated++;
						// myDiff is curLevelEndless plus a debug-only theme offset plus
						// FindExtraPlayers, capped at 10. Example: on level 4 with 2 extra players
						// and no debug, it is 6. In debug on level 2 with theme 2, temp3 is 6, so
						// with 1 extra player it is 9.
						int myDiff = 0;
						int temp3 = 0;

						if(gc.debugMode){
							if(gc.sessionDataBig.curLevelEndless <= 3){
								if(gc.levelTheme > 0){
									temp3 = gc.levelTheme*3;
								}
							}
						}

						if(gc.serverPlayer){
							myDiff = gc.sessionDataBig.curLevelEndless + temp3 + gc.loadLevel.FindExtraPlayers();
							if(myDiff > 10){
								myDiff = 10;
							}
							// The server stores its difficulty in clientDifficulty. Clients read
							// that value back instead of computing their own.
							gc.loadLevel.clientDifficulty = myDiff;
						} else {
							myDiff = gc.loadLevel.clientDifficulty;
						}

						// The group key includes the quest number, for example
						// "ScenarioDifficultyLevel6Quest_2" when giveQuest is 2.
						mySelection = rnd.RandomSelect ("ScenarioDifficultyLevel" + myDiff + "Quest_" + startingChunkReal.giveQuest, "Scenarios");
						// Picks of difficulty 4 or 5 are lowered to 3.
						if(mySelection == "ScenarioDifficulty4" || mySelection == "ScenarioDifficulty5"){
							mySelection = "ScenarioDifficulty3";
						}
					} else {

						// When a static chunk is set, the difficulty comes straight from
						// gc.staticChunkDifficulty and no roll is made.
						if(gc.staticChunk != string.Empty){
							Debug.Log ("Scenario Difficulty: " + gc.staticChunkDifficulty);
							mySelection = "ScenarioDifficulty" + gc.staticChunkDifficulty;
						} else {
							int myDiff = 0;
							int temp3 = 0;

							if(gc.debugMode){
								if(gc.sessionDataBig.curLevelEndless <= 3){
									if(gc.levelTheme > 0){
										temp3 = gc.levelTheme*3;
									}
								}
							}

							if(gc.serverPlayer){
								myDiff = gc.sessionDataBig.curLevelEndless + temp3 + gc.loadLevel.FindExtraPlayers();
								if(myDiff > 10){
									myDiff = 10;
								}
								gc.loadLevel.clientDifficulty = myDiff;
							} else {
								myDiff = gc.loadLevel.clientDifficulty;
							}
							mySelection = rnd.RandomSelect ("ScenarioDifficultyLevel" + myDiff, "Scenarios");
							if(mySelection == "ScenarioDifficulty4" || mySelection == "ScenarioDifficulty5"){
								mySelection = "ScenarioDifficulty3";
							}
						}
					}
					// Pushes the chosen scenario to every agent, object, item and patrol point
					// already registered with this startingChunk. It also reaches spawners in the
					// chunk that have no scenarioChunk of their own.
					for(int i = 0; i < gc.agentList.Count; i++){
						Agent thisAgent = gc.agentList[i];
						if(thisAgent.startingChunk == spawnerBasic.startingChunk){
							thisAgent.scenarioChoice = mySelection;
						}
					}
					for(int i = 0; i < gc.objectRealList.Count; i++){
						ObjectReal thisObjectReal = gc.objectRealList[i];
						if(thisObjectReal.startingChunk == spawnerBasic.startingChunk){
							thisObjectReal.scenarioChoice = mySelection;
						}
					}
					for(int i = 0; i < gc.itemList.Count; i++){
						Item thisItem = gc.itemList[i];
						if(thisItem.startingChunk == spawnerBasic.startingChunk){
							thisItem.scenarioChoice = mySelection;
						}
					}
					for(int i = 0; i < gc.patrolPointList.Count; i++){
						PatrolPoint thisPatrolPoint = gc.patrolPointList[i];
						if(thisPatrolPoint.startingChunk == spawnerBasic.startingChunk){
							thisPatrolPoint.scenarioChoice = mySelection;
						}
					}
					foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
						if(spawnerBasicGood.startingChunk == spawnerBasic.startingChunk){
							if(spawnerBasicGood.scenarioChunk == string.Empty){
								spawnerBasicGood.scenarioChoice = mySelection;	
							}
						}
					}
				} else {
					// For other scenario chunks, the pick comes from the group named by
					// scenarioChunk. If RandomSelect throws, that name itself becomes the choice.
					try {
						mySelection = rnd.RandomSelect (spawnerBasic.scenarioChunk, "Scenarios");
					} catch {
						mySelection = spawnerBasic.scenarioChunk;
					}
				}
			
				finished = true;
			} while (!finished);

			// A non-empty gc.scenario overrides whatever was picked.
			if(gc.scenario != string.Empty){
				mySelection = gc.scenario;
			} 

			// Each unspawned, undecided spawner in the same chunk and scenario group gets 1 if its
			// scenarioChoice equals the pick, and 2 otherwise. This includes this spawner when it
			// is listed and unspawned.
			foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
				if(!spawnerBasicGood.spawned){
					if(spawnerBasicGood.scenarioYes == 0){
						if(spawnerBasicGood.startingChunk == spawnerBasic.startingChunk){
							if(spawnerBasicGood.scenarioChunk == spawnerBasic.scenarioChunk){
								if(spawnerBasicGood.scenarioChoice == mySelection){
									spawnerBasicGood.scenarioYes = 1;
								} else {
									spawnerBasicGood.scenarioYes = 2;
								}
							}
						}
					}
				}
			}	
		}

		if (spawnerBasic.scenarioYes2 == 0 && spawnerBasic.scenarioScene != string.Empty) {
			bool finished = false;
			// Repeats the pick until a child with that name exists under this object's grandparent
			// transform.
			do {
				try {
					mySelection = rnd.RandomSelect (spawnerBasic.scenarioScene, "Scenarios");
				} catch {
					mySelection = spawnerBasic.scenarioScene;
				}

				Transform tempO = transform.parent.transform.parent.transform.Find(mySelection);
				if(tempO){
					finished = true;
				}
			} while (!finished);

			if(gc.scenario != string.Empty){
				mySelection = gc.scenario;
			} 

			// Same marking as above, but matched by scenarioScene alone, across chunks.
			foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
				if(!spawnerBasicGood.spawned){
					if(spawnerBasicGood.scenarioYes2 == 0){
						if(spawnerBasicGood.scenarioScene == spawnerBasic.scenarioScene){
							if(spawnerBasicGood.scenarioChoice == mySelection){
								spawnerBasicGood.scenarioYes2 = 1;
							} else {
								spawnerBasicGood.scenarioYes2 = 2;
							}
						}
					}
				}
			}	
		}

		//Chance Stuff

		int tempChance = UnityEngine.Random.Range (0,101);
		// tempChance is 0 to 100 inclusive, because the int overload of Random.Range excludes its
		// max. A spawnChance of 100 always passes, while 0 passes only on a roll of 0. A pass
		// spawns unless one of the four flags is 2.
		if(tempChance <= spawnerBasic.spawnChance){
			if(spawnerBasic.allOrNothingYes != 2 && spawnerBasic.allOrNothingYes2 != 2 && spawnerBasic.scenarioYes != 2 && spawnerBasic.scenarioYes2 != 2){
				mySpawn = true;
			}
		}
		// A failed roll on a scenario-rejected spawner clears myChanceToSpawn. This keeps the else
		// branch below from vetoing its all-or-nothing groups.
		if(tempChance > spawnerBasic.spawnChance){
			if(spawnerBasic.scenarioYes == 2 || spawnerBasic.scenarioYes2 == 2){
				myChanceToSpawn = false;
			}
		}
		// A group already marked 1 forces a spawn whatever the roll, unless a 2 flag blocks it.
		if(spawnerBasic.allOrNothingYes == 1 || spawnerBasic.allOrNothingYes2 == 1){
			if(spawnerBasic.allOrNothingYes != 2 && spawnerBasic.allOrNothingYes2 != 2 && spawnerBasic.scenarioYes != 2 && spawnerBasic.scenarioYes2 != 2){
				mySpawn = true;
			}
		}
		// FakeObject never spawns and never vetoes a group.
		if (spawnerBasic.spawnerName == "FakeObject") {
			mySpawn = false;
			myChanceToSpawn = false;
		}
		// The first ImportantObject in a chunk becomes ChestGood. Later ones become
		// ImportantObjectNoChests, and chestAdded on the chunk records that a chest was placed.
		if (spawnerBasic.spawnerName == "ImportantObject") {
			Chunk startingChunkReal = spawnerBasic.startingChunkReal;
			if(startingChunkReal.chestAdded == false){
				spawnerBasic.spawnerName = "ChestGood";
				startingChunkReal.chestAdded = true;
			} else {
				spawnerBasic.spawnerName = "ImportantObjectNoChests";
			}
		}

		// Generic spawner names get an empty type. Any other name becomes the type and is later
		// used as the RandomSelect key.
		if(spawnerBasic.spawnerName == "SpawnerAgent" || spawnerBasic.spawnerName == "SpawnerFloor" || spawnerBasic.spawnerName == "SpawnerItem" || spawnerBasic.spawnerName == "SpawnerObject" || spawnerBasic.spawnerName == "SpawnerPatrolPoint" || spawnerBasic.spawnerName == "SpawnerWall" || spawnerBasic.spawnerName == "SpawnerLight"){
			spawnerBasic.type = string.Empty;
		} else {
			spawnerBasic.type = spawnerBasic.spawnerName;
		}

		if (gc.levelTheme == 1) {
			if(spawnerBasic.spawnerName == "HideoutAgent"){
				Chunk startingChunkReal = spawnerBasic.startingChunkReal;
				if(startingChunkReal.description == "Hideout"){
					spawnerBasic.type = "HideoutAgentIndustrial";
				}
			}
		} else if (gc.levelTheme == 2) {
			if(spawnerBasic.spawnerName == "ShadyInteriorLight"){
				Chunk startingChunkReal = spawnerBasic.startingChunkReal;
				if(startingChunkReal.description == "Hideout" || startingChunkReal.description == "Factory"){
					spawnerBasic.type = "ShadyInteriorLightLevel3";
				}
			}
		} else if (gc.levelTheme == 4 || gc.levelTheme == 5) {
			if(spawnerBasic.spawnerName == "Bartender"){
				spawnerBasic.type = "Clerk";
			}
		}

		//multi use spawners here----------------------------

		if (spawnerBasic.type == "SlumsAgent") {
			// Agent pools are swapped to the current theme's pool: theme 1 uses slums, theme 3
			// downtown, and themes 4 and 5 uptown. Certain chunk descriptions keep their original
			// pool.
			Chunk startingChunkReal = spawnerBasic.startingChunkReal;
			if(gc.levelTheme == 3){
				spawnerBasic.type = "DowntownAgent";
			} else if(gc.levelTheme == 4 || gc.levelTheme == 5){
				if(startingChunkReal.description != "DeportationCenter" && startingChunkReal.description != "Zoo"){
					spawnerBasic.type = "UptownAgent";
				}
			}
		} else if (spawnerBasic.type == "DowntownAgent") {
			if(gc.levelTheme == 1){
				spawnerBasic.type = "SlumsAgent";
			} else if(gc.levelTheme == 4 || gc.levelTheme == 5){
				spawnerBasic.type = "UptownAgent";
			}
		} else if (spawnerBasic.type == "UptownAgent") {
			if(gc.levelTheme == 1){
				spawnerBasic.type = "SlumsAgent";
			} else if(gc.levelTheme == 3){
				spawnerBasic.type = "DowntownAgent";
			}
		} else if (spawnerBasic.type == "Hooligans") {
			if(gc.levelTheme == 4 || gc.levelTheme == 5){
				Chunk startingChunkReal = spawnerBasic.startingChunkReal;
				if(startingChunkReal.description != "DeportationCenter" && startingChunkReal.description != "Zoo" && startingChunkReal.description != "PoliceStation"){
					spawnerBasic.type = "UptownAgent";
				}
			}
		}

		if (mySpawn) {
			bool cancelSpawn = false;
			// A mustSpawn value, set by an earlier spawner sharing a multiple group, bypasses both
			// the random pick and the one-of-each check.
			if(spawnerBasic.mustSpawn != string.Empty){
				mySelection = spawnerBasic.mustSpawn;
			} else {
				bool won = false;
				int stopsies = 100;
				int stopsies2 = 0;
				// Makes up to 100 picks. A pick is rejected when the tracker list already holds
				// that name for the same chunk and chunk group, or for the same scene group. If
				// every option is taken, stopsies2 reaches 100 and the spawn is cancelled.
				while(!won && stopsies2 < stopsies) {
					try {
						mySelection = rnd.RandomSelect (spawnerBasic.type, "Basic");
					} catch {
						mySelection = spawnerBasic.type;
					}
					won = true;

					if(spawnerBasic.oneOfEachChunk == 0 && spawnerBasic.oneOfEachScene == string.Empty){

					} else {
						foreach (OneOfEachTracker oneOfEach in loadLevel.oneOfEachList) {
							if(spawnerBasic.oneOfEachChunk != 0 && spawnerBasic.startingChunk == oneOfEach.startingChunk && oneOfEach.chunkOOE == spawnerBasic.oneOfEachChunk && oneOfEach.ObjectName == mySelection){
								won = false;
							} else if(spawnerBasic.oneOfEachScene != string.Empty && oneOfEach.sceneOOE == spawnerBasic.oneOfEachScene && oneOfEach.ObjectName == mySelection){
								won = false;
							}
						}
					}


					stopsies2++;
				}

				if(stopsies2 == stopsies){
					cancelSpawn = true;
				} else 
				if(spawnerBasic.oneOfEachChunk != 0 || spawnerBasic.oneOfEachScene != string.Empty){
					OneOfEachTracker oneOfEach = new OneOfEachTracker();
					oneOfEach.ObjectName = mySelection;
					oneOfEach.chunkOOE = spawnerBasic.oneOfEachChunk;
					oneOfEach.sceneOOE = spawnerBasic.oneOfEachScene;
					oneOfEach.startingChunk = spawnerBasic.startingChunk;
					loadLevel.oneOfEachList.Add(oneOfEach);
				}
			}

			// Spawning marks undecided, unspawned spawners in the same chunk and all-or-nothing
			// group with 1, so they spawn regardless of their own roll.
			if(spawnerBasic.allOrNothingChunk == 0 && spawnerBasic.allOrNothingYes == 0){
				
			} else {
				foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
					if(!spawnerBasicGood.spawned){
						if(spawnerBasicGood.startingChunk == spawnerBasic.startingChunk && spawnerBasicGood.allOrNothingChunk == spawnerBasic.allOrNothingChunk && spawnerBasicGood.allOrNothingYes == 0){
							spawnerBasicGood.allOrNothingYes = 1;
						}
					}
				}
			}

			// Same as above for the scene-wide all-or-nothing group.
			if(spawnerBasic.allOrNothingScene == string.Empty && spawnerBasic.allOrNothingYes2 == 0){
				
			} else {
				foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
					if(!spawnerBasicGood.spawned){
						if(spawnerBasicGood.allOrNothingScene == spawnerBasic.allOrNothingScene && spawnerBasicGood.allOrNothingYes2 == 0){
							spawnerBasicGood.allOrNothingYes2 = 1;
						}
					}
				}
			}

			// Unspawned spawners in the same chunk with the same multipleInChunk and spawnerType
			// are handed this pick as mustSpawn, so they produce the same thing.
			if(spawnerBasic.multipleInChunk == 0){
				if(!cancelSpawn){
					Spawn(spawnerBasic, mySelection);
				}
			} else {
				if(!cancelSpawn){
					foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
						if(!spawnerBasicGood.spawned){
							if(spawnerBasicGood.startingChunk == spawnerBasic.startingChunk && spawnerBasicGood.spawnerID != spawnerBasic.spawnerID){
								if(spawnerBasicGood.multipleInChunk == spawnerBasic.multipleInChunk){
									if(spawnerBasicGood.spawnerType == spawnerBasic.spawnerType){
										spawnerBasicGood.mustSpawn = mySelection;
									}
								}
							}
						}
					}
					Spawn(spawnerBasic, mySelection);
				}
			}
			// Scene-wide equivalent of the step above. An empty multipleInScene or "0" means no
			// group.
			foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
				if(!spawnerBasicGood.spawned){
					if(spawnerBasicGood.multipleInScene != string.Empty && spawnerBasicGood.multipleInScene != "0"){
						if(spawnerBasicGood.multipleInScene == spawnerBasic.multipleInScene){
							if(spawnerBasicGood.spawnerType == spawnerBasic.spawnerType){
								spawnerBasicGood.mustSpawn = mySelection;
							}
						}
					}
				}
			}

		} else if(myChanceToSpawn) {

			// With no spawn and no scenario veto, undecided members of this spawner's
			// all-or-nothing groups are set to 2, so the whole group stays empty.
			if(spawnerBasic.allOrNothingChunk != 0){
				foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
					if(!spawnerBasicGood.spawned){
						if(spawnerBasicGood.allOrNothingYes == 0){
							if(spawnerBasicGood.startingChunk == spawnerBasic.startingChunk && spawnerBasicGood.allOrNothingChunk == spawnerBasic.allOrNothingChunk){
								spawnerBasicGood.allOrNothingYes = 2;
							}
						}
					}
				}
			}
			if(spawnerBasic.allOrNothingScene != string.Empty){
				foreach (SpawnerBasic spawnerBasicGood in gc.spawnerBasicList) {
					if(!spawnerBasicGood.spawned){
						if(spawnerBasicGood.allOrNothingYes2 == 0){
							if(spawnerBasicGood.allOrNothingScene == spawnerBasic.allOrNothingScene){
								spawnerBasicGood.allOrNothingYes2 = 2;
							}
						}
					}
				}
			}
		}
	}

	//-----------------------------------------------
	public void Spawn (SpawnerBasic spawnerBasic, string spawnerName) {

		Vector2 myPos = Vector2.zero;
		Vector2 myScale = new Vector2 (spawnerBasic.myScaleX, spawnerBasic.myScaleY);
		Chunk startingChunkReal = spawnerBasic.startingChunkReal;
		// Converts pixel offsets to world units. Example: a myPosX of 128 becomes 128/64*0.64 =
		// 1.28.
		Vector2 myPos2 = new Vector2(spawnerBasic.myPosX, spawnerBasic.myPosY) / 64 * 0.64f;
		if(startingChunkReal.chunkDirX == "Reverse" && !spawnerBasic.skipRotations){
			myPos2 = new Vector2(-myPos2.x, myPos2.y);
		} 
		if(startingChunkReal.chunkDirY == "Reverse" && !spawnerBasic.skipRotations){
			myPos2 = new Vector2(myPos2.x, -myPos2.y);
		}
		// Rotating by 90 degrees maps (x, y) to (-y, x) and swaps the scale. Example: (1.28, 0.64)
		// becomes (-0.64, 1.28). Mirroring is applied before the rotation, and skipRotations
		// bypasses all three steps.
		if(startingChunkReal.chunkRotate == 1 && !spawnerBasic.skipRotations){
			myPos2 = new Vector2(-myPos2.y, myPos2.x);
			myScale = new Vector2(myScale.y, myScale.x);
		}
		// The offset is added to the chunk's world position.
		myPos = new Vector2(spawnerBasic.startingChunkReal.transform.position.x, spawnerBasic.startingChunkReal.transform.position.y) + myPos2;
		// Dispatches on spawnerType. A type not listed here spawns nothing, and spawned is not set
		// on that path.
		switch (spawnerBasic.spawnerType) {
		case "Wall":
			basicWall.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "Floor":
			basicFloor.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "Agent":
			basicAgent.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "Object":
			basicObject.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "Item":
			basicItem.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "Light":
			basicLight.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		case "PatrolPoint":
			basicPatrolPoint.Spawn (spawnerBasic, spawnerName, myPos, myScale);
			break;
		}
	}
}
