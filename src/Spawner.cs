/*
 * Decides, for one placed spawner, whether it produces anything and what, then destroys the
 * spawner object. Awake registers the spawner in the shared gc.spawnerDic and loadLevel.spawners,
 * and DetermineSpawnType walks that dictionary to coordinate with the other spawners. Groups share
 * decisions through per-spawner flags where 0 means undecided, 1 means forced on and 2 means
 * vetoed: a scenario picked for a chunk or scene, all-or-nothing groups, one-of-each uniqueness
 * kept in loadLevel.oneOfEachList, and multiple-in-chunk or multiple-in-scene groups that copy one
 * choice into each member's mustSpawn. Subclasses override spawn(string) to build the chosen
 * thing.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Networking;

public class Spawner : MonoBehaviour {

    public GameController gc;
    public GameResources gr;
    public RandomSelection rnd;
    public LoadLevel loadLevel;
    public TileInfo tileInfo;

    /// <summary>
    /// Filled from TileInfo in Awake, so they are only valid after Awake has run.
    /// </summary>
    protected tk2dTileMap tilemapWalls;
    protected tk2dTileMap tilemapFloors;
    protected tk2dTileMap tilemapFloors2;
    protected tk2dTileMap tilemapFloors3;
    protected tk2dTileMap tilemapFloors4;
    protected tk2dTileMap tilemapLiquid;
    protected tk2dTileMap tilemapShadows;
    protected tk2dTileMap tilemapOutsideW;
    protected tk2dTileMap tilemapOutsideE;

    public GameObject itemPrefab;
    public GameObject objectRealPrefab;
    public GameObject bulletPrefab;
    public GameObject interactionHelperPrefab;

    /// <summary>
    /// Static, so the count runs across every spawner; DetermineSpawnType raises it once per
    /// ScenarioDifficulty pick made in a chunk whose giveQuest is above zero.
    /// </summary>
    public static int questChunksCreated;

    public string spawnerType;
    public bool skipRotations;
    public bool destroyed;
    /// <summary>
    /// Unique key into gc.spawnerDic, taken from gc.spawnerCount in Awake; the multiple-in-chunk
    /// pass uses it to leave this spawner out of the copy.
    /// </summary>
    public int spawnerID;
    protected string spawnerName;
    /// <summary>
    /// Every group-propagation loop skips spawners with this set, so a spawned spawner is never
    /// given a new flag or mustSpawn.
    /// </summary>
    public bool spawned;
    /// <summary>
    /// When not empty, DetermineSpawnType uses this name as it stands and skips the random pick and
    /// the one-of-each checks; other spawners in a multiple group write it.
    /// </summary>
    public string mustSpawn = "";
    /// <summary>
    /// All-or-nothing state for the chunk group (allOrNothingYes) and the scene group
    /// (allOrNothingYes2): 0 undecided, 1 forced to spawn, 2 vetoed.
    /// </summary>
    public int allOrNothingYes;
    public int allOrNothingYes2;
    public string scenarioChunk = "";
    public string multipleInScene = "";
    public string oneOfEachScene = "";
    public string allOrNothingScene = "";
    public string scenarioScene = "";
    /// <summary>
    /// Scenario state for the chunk scenario (scenarioYes) and the scene scenario (scenarioYes2): 0
    /// undecided, 1 this spawner's scenarioChoice matched the picked scenario, 2 it did not, which
    /// blocks spawning.
    /// </summary>
    public int scenarioYes;
    public int scenarioYes2;
    public int startingChunk;
    /// <summary>
    /// Compared against the picked scenario name; a ScenarioDifficulty pick overwrites it on every
    /// registered spawner in the same chunk that has no scenarioChunk of its own.
    /// </summary>
    public string scenarioChoice = "";
    /// <summary>
    /// List key passed to RandomSelect; DetermineSpawnType sets it from the object name, empty for
    /// the generic Spawner* names, then remaps it by level theme.
    /// </summary>
    public string type;

    public string _______________;

    /// <summary>
    /// Percent chance against a roll from 0 to 100 inclusive; see the roll in DetermineSpawnType.
    /// </summary>
    public int spawnChance;
    public bool important;
    public int ownerID;
    public int ownedByID;
    public int extraVar;

    /// <summary>
    /// Group numbers where 0 means no group; spawners share a group when the numbers match and, for
    /// the chunk groups, the startingChunk matches too.
    /// </summary>
    public int multipleInChunk;
    public int oneOfEachChunk;
    public int allOrNothingChunk;

    /// <summary>
    /// Registration order matters: the ID comes from the shared counter before the spawner is added
    /// to gc.spawnerDic, so two spawners never share a key.
    /// </summary>
    protected virtual void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        rnd = gc.scriptObject.GetComponent<RandomSelection>();
        loadLevel = gc.scriptObject.GetComponent<LoadLevel>();
        tileInfo = gc.scriptObject.GetComponent<TileInfo>();
        tilemapWalls = tileInfo.tilemapWalls;
        tilemapFloors = tileInfo.tilemapFloors;
        tilemapFloors2 = tileInfo.tilemapFloors2;
        tilemapFloors3 = tileInfo.tilemapFloors3;
        tilemapFloors4 = tileInfo.tilemapFloors4;
        tilemapLiquid = tileInfo.tilemapLiquid;
        tilemapOutsideW = tileInfo.tilemapOutsideW;
        tilemapOutsideE = tileInfo.tilemapOutsideE;
        tilemapShadows = tileInfo.tilemapShadows;
        spawnerID = gc.spawnerCount++;
        gc.spawnerDic.Add(spawnerID, this);
        gc.loadLevel.spawners.Add(this.gameObject);
    }

    // Use this for initialization
    void Start () {
	}

    /// <summary>
    /// Empty hooks; DetermineSpawnType only calls spawn(string), and because the base version does
    /// nothing, a plain Spawner never sets spawned.
    /// </summary>
    public virtual void spawn()
    {
    }
    public virtual void spawn(string name)
    {
    }

    public virtual void spawn(string name, int count)
    {
    }

    /// <summary>
    /// Resolves the scenario and group flags, rolls spawnChance, works out the name to spawn,
    /// pushes its decision onto the other registered spawners in the same groups, calls
    /// spawn(mySpawn) when allowed, and always ends by destroying this GameObject.
    /// </summary>
    public void DetermineSpawnType()
    {
        bool spawnAlright = false;
        bool destroyMe = true;
        string s;

        // Runs only for the first undecided spawner of a chunk scenario; the loop at the end of
        // this block sets scenarioYes on all its unspawned group members, so later members skip
        // this block.
        if (scenarioYes == 0 && scenarioChunk != "")
        {            
            bool foundScenario = false;

            // Repeats the pick until the chunk (two levels up in the hierarchy) has a child named
            // after the result; the loop has no try limit.
            do
            {
                if (scenarioChunk == "ScenarioDifficulty")
                {
                    // Difficulty picks are shared with every object tagged with this
                    // startingChunk, so the pick is copied out to them before the group flags are
                    // set.
                    Chunk curChunk = transform.parent.transform.parent.GetComponent<Chunk>();

                    if (curChunk.giveQuest > 0)
                    {
                        // Increment how many quest chunks have been created and record what difficulty this was set to
                        questChunksCreated++;

                        int userDifficulty = 0;
                        int debugExtra = 0;
                        if (gc.debugMode)
                        {
                            if (gc.sessionDataBig.curLevelEndless <= 3 && gc.levelTheme > 0)
                                debugExtra = gc.levelTheme * 3;
                        }

                        // The server computes the level and stores it in
                        // loadLevel.clientDifficulty; a client reads that value instead, so both
                        // sides select from the same difficulty list. Example: endless level 4, no
                        // debug extra and 2 extra players gives 6; a total of 12 is capped to 10.
                        if(gc.serverPlayer)
                        {
                            userDifficulty = gc.sessionDataBig.curLevelEndless + debugExtra + gc.loadLevel.FindExtraPlayers();
                            if (userDifficulty > 10)
                                userDifficulty = 10;

                            gc.loadLevel.clientDifficulty = userDifficulty;
                        }
                        else
                        {
                            userDifficulty = gc.loadLevel.clientDifficulty;

                        }
                            
                        s = rnd.RandomSelect("ScenarioDifficultyLevel" + userDifficulty + "Quest_" + curChunk.giveQuest, "Scenarios");
                        // Picks of difficulty 4 or 5 are lowered to 3, so quest chunks never use
                        // the two highest scenario variants.
                        if (s == "ScenarioDifficulty4" || s == "ScenarioDifficulty5")
                        {
                            s = "ScenarioDifficulty3";
                        }
                    }
                    else if (gc.staticChunk != "")
                    {
                        Debug.Log("Scenario Difficulty: " + gc.staticChunkDifficulty);
                        s = "ScenarioDifficulty" + gc.staticChunkDifficulty;
                    }
                    else
                    {

                        int userDifficulty = 0;
                        int debugExtra = 0;
                        if (gc.debugMode)
                        {
                            if (gc.sessionDataBig.curLevelEndless <= 3 && gc.levelTheme > 0)
                                debugExtra = gc.levelTheme * 3;
                        }

                        if (gc.serverPlayer)
                        {
                            userDifficulty = gc.sessionDataBig.curLevelEndless + debugExtra + gc.loadLevel.FindExtraPlayers();
                            if (userDifficulty > 10)
                                userDifficulty = 10;

                            gc.loadLevel.clientDifficulty = userDifficulty;
                        }
                        else
                        {
                            userDifficulty = gc.loadLevel.clientDifficulty;
                        }

                        // Same difficulty and cap as the quest branch, but with the list that has
                        // no quest suffix.
                        s = rnd.RandomSelect("ScenarioDifficultyLevel" + userDifficulty, "Scenarios");
                        if (s == "ScenarioDifficulty4" || s == "ScenarioDifficulty5")
                        {
                            s = "ScenarioDifficulty3";
                        }
                    }

                    // ALL agents, objectReals, and items (and patrol points) with same startingChunk should ALSO get a scenarioChoice
                    for (int i = 0; i < gc.agentList.Count; i++)
                    {
                        Agent ag = gc.agentList[i];
                        if (ag.startingChunk == startingChunk)
                        {
                            ag.scenarioChoice = s;
                        }
                    }
                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        ObjectReal ob = gc.objectRealList[i];
                        if (ob.startingChunk == startingChunk)
                        {
                            ob.scenarioChoice = s;
                        }
                    }
                    for (int i = 0; i < gc.itemList.Count; i++)
                    {
                        Item it = gc.itemList[i];
                        if (it.startingChunk == startingChunk)
                        {
                            it.scenarioChoice = s;
                        }
                    }
                    for (int i = 0; i < gc.patrolPointList.Count; i++)
                    {
                        PatrolPoint pp = gc.patrolPointList[i];
                        if (pp.startingChunk == startingChunk)
                        {
                            pp.scenarioChoice = s;
                        }
                    }
                    // Spawners with their own scenarioChunk keep their authored scenarioChoice,
                    // because the loop below compares it with the pick.
                    foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                    {
                        Spawner spawn = item.Value;
                        if (spawn.startingChunk == startingChunk && spawn.scenarioChunk == "")
                        {
                            spawn.scenarioChoice = s;
                        }
                    }
                    
                }
                else
                {
                    try
                    {
                        // If RandomSelect throws, the scenarioChunk value is used as the scenario
                        // name itself.
                        s = rnd.RandomSelect(scenarioChunk, "Scenarios");
                    }
                    catch
                    {
                        s = scenarioChunk;
                    }

                }

                // Go down scene tree 
                if (transform.parent.transform.parent.transform.Find(s))
                {
                    foundScenario = true;
                }

            } while (!foundScenario);

            // A scenario set on gc replaces the random pick after the search loop.
            if (gc.scenario != "")
            {
                s = gc.scenario;
            }

            foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
            {
                Spawner spawn = item.Value;
                // This spawner is unspawned and undecided too, so it marks itself here along with
                // the other members.
                if (!spawn.spawned && spawn.scenarioYes == 0 && spawn.startingChunk == startingChunk && spawn.scenarioChunk == scenarioChunk)
                {
                    if (spawn.scenarioChoice == s)
                    {
                        spawn.scenarioYes = 1;
                    }
                    else
                    {
                        spawn.scenarioYes = 2;
                    }
                }
            }
        }
        // Same pick-and-mark pattern as the chunk scenario, but the group is matched by
        // scenarioScene alone, across chunks.
        if (scenarioYes2 == 0 && scenarioScene != "")
        {
            bool foundScenario = false;

            do
            {
                try
                {                    
                    s = rnd.RandomSelect(scenarioScene, "Scenarios");
                }
                catch
                {
                    s = scenarioScene;
                }

                // Go down scene tree 
                if (transform.parent.transform.parent.transform.Find(s))
                {
                    foundScenario = true;
                }

            } while (!foundScenario);

            if (gc.scenario != "")
            {
                s = gc.scenario;
            }

            foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
            {
                Spawner spawn = item.Value;
                if (!spawn.spawned && spawn.scenarioYes2 == 0 && spawn.scenarioScene == scenarioScene)
                {
                    if (spawn.scenarioChoice == s)
                    {
                        spawn.scenarioYes2 = 1;
                    }
                    else
                    {
                        spawn.scenarioYes2 = 2;
                    }
                }
            }
        }        

        // Random.Range with int arguments excludes the upper bound, so ranChance is 0 to 100. With
        // spawnChance 30, the 31 values 0 to 30 pass, about 30.7%; spawnChance 0 still passes on a
        // roll of 0.
        int ranChance = Random.Range(0, 101);

        if (ranChance <= spawnChance && allOrNothingYes != 2 && allOrNothingYes2 != 2 && scenarioYes != 2 && scenarioYes2 != 2)
            spawnAlright = true;

        // A failed roll with a scenario veto keeps destroyMe false, so the veto branch further
        // down does not mark the all-or-nothing groups as vetoed.
        if (ranChance > spawnChance)
        {
            if (scenarioYes == 2 || scenarioYes2 == 2)
                destroyMe = false;
        }

        // An all-or-nothing group that has already spawned forces this spawner on, whatever the
        // roll, unless a group or scenario flag is 2.
        if (allOrNothingYes == 1 || allOrNothingYes2 == 1)
        {
            if (allOrNothingYes != 2 && allOrNothingYes2 != 2 && scenarioYes != 2 && scenarioYes2 != 2)
                spawnAlright = true;
        }


        // name is the GameObject name; a FakeObject never spawns and never vetoes its groups.
        if(name == "FakeObject")
        {
            spawnAlright = false;
            destroyMe = false;
        }

        // See which chest spawns in important room
        if (name == "ImportantObject")
        {
            // Here the chunk is read from the direct parent; the first ImportantObject in a chunk
            // becomes ChestGood and marks chestAdded, so the rest in that chunk become
            // ImportantObjectNoChests.
            Chunk curChunk = transform.parent.GetComponent<Chunk>();
            if (!curChunk.chestAdded)
            {
                name = "ChestGood";
                curChunk.chestAdded = true;
            }
            else
            {
                name = "ImportantObjectNoChests";
            }
        }
            

        string mySpawn = "";

        // Generic spawner names leave type empty; any other name becomes the list key passed to
        // RandomSelect.
        if (name == "SpawnerAgent" || name == "SpawnerFloor" || name == "SpawnerItem" || name == "SpawnerObject" ||
            name == "SpawnerPatrolPoint" || name == "SpawnerWall" || name == "SpawnerLight")
        {
            type = "";
        }
        else
        {
            type = name;
        }

        // Theme-specific swaps of the list key, chosen by gc.levelTheme and the chunk description.
        if (gc.levelTheme == 1)
        {
            if (name == "HideoutAgent" && transform.parent.transform.parent.GetComponent<Chunk>().description == "Hideout")
            {
                type = "HideoutAgentIndustrial";
            }
        }
        else if (gc.levelTheme == 2)
        {
            if (name == "ShadyInteriorLight")
            {
                Chunk curChunk = transform.parent.GetComponent<Chunk>();
                if (curChunk.description == "Hideout" || curChunk.description == "Factory")
                {
                    type = "ShadyInteriorLightLevel3";
                }
            }
        }
        else if (gc.levelTheme == 4 || gc.levelTheme == 5)
        {
            if (name == "Bartender")
            {
                type = "Clerk";
            }
        }


        if (type == "Kidnapped")
        {
            // Checks the first five entries of sessionData.agentName; if any is Gorilla, the
            // kidnapped agent becomes Gorilla.
            for(int i = 0; i < 5; i++)
            {
                if (gc.sessionData.agentName[i] == "Gorilla")
                    type = "Gorilla";
            }
        }

        // Area agent lists are remapped to the one that fits the theme: theme 1 uses SlumsAgent,
        // theme 3 DowntownAgent, themes 4 and 5 UptownAgent. Some chunk descriptions keep the
        // original list. The chunk lookup falls back to the grandparent.
        if (type == "SlumsAgent")
        {            
            Chunk curChunk = transform.parent.GetComponent<Chunk>();
            if (curChunk == null)
                curChunk = transform.parent.transform.parent.GetComponent<Chunk>();

            if (gc.levelTheme == 3)
            {
                type = "DowntownAgent";
            }
            else if (gc.levelTheme == 4 || gc.levelTheme == 5)
            {
                if (curChunk.description != "DeportationCenter" && curChunk.description != "Zoo")
                {
                    type = "UptownAgent";
                }
            }
        }
        else if (type == "DowntownAgent")
        {
            Chunk curChunk = transform.parent.GetComponent<Chunk>();
            if (curChunk == null)
                curChunk = transform.parent.transform.parent.GetComponent<Chunk>();

            if (gc.levelTheme == 1)
            {
                type = "SlumsAgent";
            }
            else if (gc.levelTheme == 4 || gc.levelTheme == 5)
            {
                type = "UptownAgent";
            }
        }
        else if (type == "UptownAgent")
        {
            Chunk curChunk = transform.parent.GetComponent<Chunk>();
            if (curChunk == null)
                curChunk = transform.parent.transform.parent.GetComponent<Chunk>();

            if (gc.levelTheme == 1)
            {
                type = "SlumsAgent";
            }
            else if (gc.levelTheme == 3)
            {
                type = "DowntownAgent";
            }
        }
        else if (type == "Hooligans")
        {
            if (gc.levelTheme == 4 || gc.levelTheme == 5)
            {
                Chunk curChunk = transform.parent.GetComponent<Chunk>();
                if (curChunk == null)
                    curChunk = transform.parent.transform.parent.GetComponent<Chunk>();
                if (curChunk.description != "DeportationCenter" && curChunk.description != "Zoo" && curChunk.description != "PoliceStation")
                {
                    type = "UptownAgent";
                }
            }
        }

        if (spawnAlright)
        {
            bool didNotSpawn = false;

            // A name pushed in by a multiple-in-chunk or multiple-in-scene group overrides the
            // random pick.
            if (mustSpawn != "")
            {
                mySpawn = mustSpawn;
            }
            else
            {

                // Makes up to 100 picks, rejecting any name already recorded in oneOfEachList for
                // the same chunk group (same startingChunk and chunkOOE) or the same scene group.
                bool resultFound = false;
                int restriction = 100;
                int restrictionCount = 0;

                while (!resultFound && restrictionCount < restriction)
                {
                    try
                    {
                        // If RandomSelect throws, type is used as the spawn name itself.
                        mySpawn = rnd.RandomSelect(type, "Basic");
                    }
                    catch
                    {
                        mySpawn = type;
                    }

                    resultFound = true;

                    if (oneOfEachChunk == 0 && oneOfEachScene == "")
                    {
                        // do nothing if there are no failures
                    }
                    else
                    {
                        foreach (OneOfEachTracker item in loadLevel.oneOfEachList)
                        {
                            OneOfEachTracker ooe = item;

                            if (oneOfEachChunk != 0 && startingChunk == ooe.startingChunk && ooe.chunkOOE == oneOfEachChunk && ooe.ObjectName == mySpawn)
                            {
                                resultFound = false;
                            }
                            else if (oneOfEachScene != "" && ooe.sceneOOE == oneOfEachScene && ooe.ObjectName == mySpawn)
                            {
                                resultFound = false;
                            }
                        }
                    }

                    restrictionCount++;
                }

                // When the counter reaches the limit, this spawner is treated as having nothing to
                // spawn.
                if (restrictionCount == restriction)
                {
                    didNotSpawn = true;                    
                }
                else
                {
                    // The accepted name is recorded so later members of the same one-of-each group
                    // skip it.
                    if(oneOfEachChunk != 0 || oneOfEachScene != "")
                    {
                        OneOfEachTracker tracker = new OneOfEachTracker();

                        tracker.ObjectName = mySpawn;
                        tracker.chunkOOE = oneOfEachChunk;
                        tracker.sceneOOE = oneOfEachScene;
                        tracker.startingChunk = startingChunk;

                        loadLevel.oneOfEachList.Add(tracker);
                    }
                }
            }

            // After a success, every undecided, unspawned member of the chunk all-or-nothing group
            // is set to 1, so those members spawn regardless of their own roll.
            if (allOrNothingChunk != 0 || allOrNothingYes != 0)
            {
                foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                {
                    Spawner spawn = item.Value;

                    if (!spawn.spawned && spawn.startingChunk == startingChunk && spawn.allOrNothingChunk == allOrNothingChunk && spawn.allOrNothingYes == 0)
                    {
                        spawn.allOrNothingYes = 1;
                    }
                }
            }
            // Same forcing for the scene all-or-nothing group, matched by allOrNothingScene only.
            if (allOrNothingScene != "" || allOrNothingYes2 != 0)
            {
                foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                {
                    Spawner spawn = item.Value;

                    if (!spawn.spawned && spawn.allOrNothingScene == allOrNothingScene && spawn.allOrNothingYes2 == 0)
                    {
                        spawn.allOrNothingYes2 = 1;
                    }
                }
            }

            if (multipleInChunk == 0 && !didNotSpawn)
            {
                spawn(mySpawn);
            }
            else if(!didNotSpawn)
            {
                // Other unspawned spawners of the same spawnerType in this chunk and
                // multipleInChunk group get mySpawn as mustSpawn, so they produce the same thing
                // when they run.
                foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                {
                    Spawner spawn = item.Value;

                    if (!spawn.spawned && spawn.startingChunk == startingChunk && spawn.spawnerID != spawnerID && spawn.multipleInChunk == multipleInChunk && spawn.spawnerType == spawnerType)
                    {                        
                        spawn.mustSpawn = mySpawn;
                    }
                }
                
                spawn(mySpawn);
            }

            foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
            {
                Spawner spawn = item.Value;

                // Scene-wide copy of mySpawn to the multipleInScene group; an empty value or the
                // value 0 means no group.
                if (!spawn.spawned && spawn.multipleInScene != "" && spawn.multipleInScene != "0" && spawn.multipleInScene == multipleInScene && spawn.spawnerType == spawnerType)
                {
                    spawn.mustSpawn = mySpawn;
                }
            }
        }
        else
        {
            // When nothing spawns, the undecided members of each all-or-nothing group this spawner
            // belongs to are set to 2, so they do not spawn either.
            if (destroyMe)
            {
                if (allOrNothingChunk != 0)
                {
                    foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                    {
                        Spawner spawn = item.Value;

                        if (!spawn.spawned && spawn.allOrNothingYes == 0 && spawn.startingChunk == startingChunk && spawn.allOrNothingChunk == allOrNothingChunk)
                        {
                            spawn.allOrNothingYes = 2;
                        }
                    }
                }
                if (allOrNothingScene != "")
                {
                    foreach (KeyValuePair<int, Spawner> item in gc.spawnerDic)
                    {
                        Spawner spawn = item.Value;

                        if (!spawn.spawned && spawn.allOrNothingYes2 == 0 && spawn.allOrNothingScene == allOrNothingScene)
                        {
                            spawn.allOrNothingYes2 = 2;
                        }
                    }
                }               
            }
        }

        // Runs on every path, so each spawner decides once; Unity destroys the object at the end
        // of the frame, not at this call.
        Destroy(gameObject);
    }

    void OnDestroy()
    {
    }

    // Update is called once per frame
    void Update() {
	}
}
