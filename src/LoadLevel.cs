using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds a level and moves between levels. A level is a grid of chunks: the map is laid out in
/// mapChunkArray (x west to east, y north to south, each square 16 tiles or 10.24 units), a chunk is
/// chosen for each square, its spawners are run through BasicSpawn (or the Spawner components of a
/// chunk prefab), a border wall closes the map, and TileInfo then sets up the tiles. Next level,
/// restart and quit go through the loading screen and a scene load.
/// GameController starts it: the server calls loadStuff, a client runs loadStuffWait.
/// </summary>
public class LoadLevel : MonoBehaviour
{
	private GameController gc;

	// Prefabs set on the ScriptObject in the scene.
	public GameObject agentPrefab;
	public GameObject itemPrefab;
	public GameObject patrolPointPrefab;
	public GameObject barsPrefab;
	public GameObject barbedWirePrefab;
	public GameObject wallNormalPrefab;
	public GameObject wallNormalNoLightPrefab;
	public GameObject wallNormalFrontPrefab;
	public GameObject wallNormalFrontNoLightPrefab;
	public GameObject wallWoodPrefab;
	public GameObject wallWoodNoLightPrefab;
	public GameObject wallWoodFrontPrefab;
	public GameObject wallWoodFrontNoLightPrefab;
	public GameObject wallBorderPrefab;
	public GameObject wallBorderNoLightPrefab;
	public GameObject wallBorderFrontPrefab;
	public GameObject wallBorderFrontNoLightPrefab;
	public GameObject wallSteelPrefab;
	public GameObject wallSteelNoLightPrefab;
	public GameObject wallSteelFrontPrefab;
	public GameObject wallSteelFrontNoLightPrefab;
	public GameObject wallGlassPrefab;
	public GameObject wallGlassNoLightPrefab;
	public GameObject wallGlassFrontPrefab;
	public GameObject wallGlassFrontNoLightPrefab;

	// Level size and layout. levelSizeAxis is the side of the chunk grid (16 tiles a chunk).
	public int levelSizeAxis = 10;
	public float levelSizePixels = 102.4f;
	public float levelSizeModifier;
	public int levelSize;
	public bool mapSizeDetermined;
	public bool squareMap;
	public float halfChunkSize = 5.12f;
	public int levelNorth = 5;
	public int levelSouth = 5;
	public int levelEast = 5;
	public int levelWest = 5;
	public MapChunk[,] mapChunkArray;
	public int curMapChunk;
	public int mapChunksAdded;
	public bool allChunksFilled;
	public float chunkDx;
	public float chunkDy;
	public List<Chunk> levelChunks = new List<Chunk>();
	public List<ChunkData> chunksInLevel = new List<ChunkData>();
	public List<int> usedChunksThisLevel = new List<int>();
	public List<int> usedChunksThisLevelBasic = new List<int>();
	public List<int> usedChunksBeforeLevelLoad = new List<int>();
	public Chunk staticChunk;
	public List<GameObject> spawners = new List<GameObject>();
	public List<SpawnerBasic> spawnersBasic = new List<SpawnerBasic>();
	public List<OneOfEachTracker> oneOfEachList = new List<OneOfEachTracker>();

	// Level features.
	public bool hasSetLevelTheme;
	public bool hasLakes;
	public bool hasLockdownWalls;
	public bool hasFlameGrates;
	public bool hasTracks;
	public bool placedDeportationCenter;
	public bool placedConfiscationCenter;
	public bool replaceCopWithGangbanger;
	public bool setSecretWerewolf;
	public bool settingNewLightingRenderer;
	public bool quickGame;

	// The run's seed (a letter and a number) and the difficulty clients are told.
	public string randomSeedLetter = string.Empty;
	public int randomSeedNum;
	public int clientDifficulty;

	// Agents' brains are updated one group a frame, so each brain runs every sixth frame.
	public List<Agent>[] AIOffsetGroups = NewOffsetGroups();
	public int curAIOffsetGroup;
	public float totalAISpeedOffset;
	public Coroutine AIOffsetGroupsCoroutine;

	// Level state.
	public bool startedSetupMore;
	public bool readyForSetupMore2;
	public bool recentlyStartedLevel;
	public bool spawnFromPreviousLevel;
	public bool didComeFromElevator;
	public bool restartingGame;
	public bool switchingLevel;
	public bool continueGame;
	public bool reallyMustDoSceneChange;
	public string switchLevelMessage = string.Empty;

	// Looks chosen in the character select for the next level, by player number (1 to 4).
	public string[] nextHairType = new string[5];
	public string[] nextHairColor = new string[5];
	public string[] nextFacialHairType = new string[5];
	public string[] nextFacialHairColor = new string[5];
	public string[] nextSkinColor = new string[5];
	public Color32[] nextHairColor32 = new Color32[5];
	public Color32[] nextFacialHairColor32 = new Color32[5];
	public Color32[] nextSkinColor32 = new Color32[5];

	// World units across one chunk square (16 tiles of 0.64).
	private const float chunkSize = 10.24f;
	// Tiles are centred on multiples of 0.64, so a square's centre is 7.5 tiles in.
	private const float chunkCentreOffset = 4.8f;
	// The tutorial's steps send people to fixed spots (Tutorial.cs), so its one chunk always covers
	// the same squares: 3 to 5 across and 3 to 6 down (world x 30.72 to 61.44, y 30.72 to 71.68).
	private const int tutorialWest = 3;
	private const int tutorialNorth = 3;
	private const int tutorialWidth = 3;
	private const int tutorialHeight = 4;
	// The last level of a run, and of a quick run.
	private const int lastLevel = 16;
	private const int lastLevelQuick = 11;
	// The spawner kinds in the order they are run: walls and floors first so the tiles exist when
	// objects and agents look at them.
	private static readonly string[] spawnOrder = new string[] { "Wall", "Floor", "Object", "PatrolPoint", "Agent", "Item", "Light" };

	private int levelSeed;
	private bool finishedSetupMore5;
	private bool buildingLevel;

	private static List<Agent>[] NewOffsetGroups()
	{
		List<Agent>[] groups = new List<Agent>[6];
		for (int i = 0; i < groups.Length; i++)
		{
			groups[i] = new List<Agent>();
		}
		return groups;
	}

	private void Awake()
	{
		gc = GameController.gameController;
		for (int i = 0; i < AIOffsetGroups.Length; i++)
		{
			if (AIOffsetGroups[i] == null)
			{
				AIOffsetGroups[i] = new List<Agent>();
			}
		}
		mapChunkArray = NewMapChunkArray();
		levelSizePixels = (float)(levelSizeAxis * 16) * 0.64f;
	}

	private MapChunk[,] NewMapChunkArray()
	{
		MapChunk[,] array = new MapChunk[levelSizeAxis, levelSizeAxis];
		for (int x = 0; x < levelSizeAxis; x++)
		{
			for (int y = 0; y < levelSizeAxis; y++)
			{
				array[x, y] = new MapChunk();
				array[x, y].posX = x;
				array[x, y].posY = y;
			}
		}
		return array;
	}

	//------------------------------------------------------------------------------------------
	// Starting a level

	/// <summary>
	/// The server builds the level at once.
	/// </summary>
	public void loadStuff()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel loadStuff");
		if (buildingLevel)
		{
			return;
		}
		SetupPlayers();
		StartCoroutine(BuildLevel());
	}

	/// <summary>
	/// Players the session does not carry over (a new run, the home base) are the characters
	/// chosen for them: named before their stats are set up from the name (online the host's
	/// network manager names them).
	/// </summary>
	private void SetupPlayers()
	{
		SessionDataBig big = gc.sessionDataBig;
		if (gc.multiplayerMode || gc.sessionData.gotData)
		{
			return;
		}
		string[] chosen = { big.newCharacter, big.newCharacter2, big.newCharacter3, big.newCharacter4 };
		SaveCharacterData[] custom = { big.customData1, big.customData2, big.customData3, big.customData4 };
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player.isPlayer >= 1 && player.isPlayer <= 4 && !string.IsNullOrEmpty(chosen[player.isPlayer - 1]))
			{
				player.NetworkagentName = chosen[player.isPlayer - 1];
				player.customCharacterData = custom[player.isPlayer - 1];
			}
		}
	}

	/// <summary>
	/// A client waits until its agent holds the server's seed and level, takes them over, and
	/// asks the server which chunks were used before; the answer starts loadStuff2.
	/// </summary>
	public IEnumerator loadStuffWait()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel loadStuffWait");
		while (gc.playerAgent == null || gc.playerAgent.objectMultExtra == null || string.IsNullOrEmpty(gc.playerAgent.objectMultExtra.randomSeedLetter))
		{
			yield return null;
		}
		ObjectMultExtra extra = gc.playerAgent.objectMultExtra;
		randomSeedLetter = extra.randomSeedLetter;
		randomSeedNum = extra.randomSeedNum;
		clientDifficulty = extra.clientDifficulty;
		hasTracks = extra.hasTracks;
		quickGame = extra.quickGame;
		gc.sessionDataBig.curLevel = extra.curLevel;
		gc.sessionDataBig.curLevelEndless = extra.curLevelEndless;
		if (!string.IsNullOrEmpty(extra.levelType))
		{
			gc.levelType = extra.levelType;
		}
		gc.levelFeeling = extra.levelFeeling;
		if (gc.playerAgent.objectMultExtraVars != null && gc.playerAgent.objectMultExtraVars.levelTheme != -1)
		{
			gc.levelTheme = gc.playerAgent.objectMultExtraVars.levelTheme;
			hasSetLevelTheme = true;
		}
		gc.playerAgent.objectMult.CallCmdRetrieveUsedChunks();
	}

	/// <summary>
	/// A client builds its copy of the level once it knows the chunks used before (given in
	/// sessionData.usedChunks), with the server's seed, so both pick the same chunks.
	/// </summary>
	public IEnumerator loadStuff2()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel loadStuff2");
		yield return null;
		if (!buildingLevel)
		{
			yield return StartCoroutine(BuildLevel());
		}
	}

	private IEnumerator BuildLevel()
	{
		buildingLevel = true;
		finishedSetupMore5 = false;
		startedSetupMore = false;
		readyForSetupMore2 = false;

		PrepareLevel();
		gc.proTip.IncreaseLoadAmount();
		yield return null;

		bool basic = gc.basicSpawns;
		if (basic)
		{
			LoadChunkFiles();
		}

		LayOutMap(basic);
		gc.proTip.IncreaseLoadAmount();
		yield return null;

		if (basic)
		{
			PlaceChunksBasic();
			gc.proTip.IncreaseLoadAmount();
			yield return null;
			AssignQuestChunks();
			RunSpawnersBasic();
		}
		else
		{
			PlaceChunksPrefab();
			gc.proTip.IncreaseLoadAmount();
			// The chunk prefabs' spawners register themselves when they wake.
			yield return null;
			AssignQuestChunks();
			RunSpawnersPrefab();
		}
		gc.proTip.IncreaseLoadAmount();
		yield return null;

		PlaceBorderWalls();
		PlaceLevelFeatures();
		gc.proTip.IncreaseLoadAmount();

		readyForSetupMore2 = true;
		buildingLevel = false;
		if (gc.serverPlayer)
		{
			SetupMore2();
		}
	}

	/// <summary>
	/// Resets what is kept per level, chooses the seed and the theme, and builds the random tables.
	/// </summary>
	private void PrepareLevel()
	{
		gc = GameController.gameController;
		levelSizePixels = (float)(levelSizeAxis * 16) * 0.64f;
		halfChunkSize = chunkSize / 2f;
		mapChunkArray = NewMapChunkArray();
		levelChunks.Clear();
		chunksInLevel.Clear();
		usedChunksThisLevel.Clear();
		usedChunksThisLevelBasic.Clear();
		oneOfEachList.Clear();
		spawnersBasic.Clear();
		staticChunk = null;
		curMapChunk = 0;
		mapChunksAdded = 0;
		allChunksFilled = false;
		placedDeportationCenter = false;
		placedConfiscationCenter = false;
		recentlyStartedLevel = false;
		switchingLevel = false;
		restartingGame = false;
		continueGame = false;
		reallyMustDoSceneChange = false;

		usedChunksBeforeLevelLoad.Clear();
		if (gc.sessionData.usedChunks != null)
		{
			usedChunksBeforeLevelLoad.AddRange(gc.sessionData.usedChunks);
		}

		didComeFromElevator = gc.sessionDataBig.comingFromElevator;
		gc.sessionDataBig.comingFromElevator = false;
		// The home base is floor 0: its elevator opens the character select there.
		if (gc.levelType == "HomeBase")
		{
			gc.sessionDataBig.curLevel = 0;
			gc.sessionDataBig.curLevelEndless = 0;
		}

		if (gc.serverPlayer)
		{
			// A run keeps its seed: the session holds it from the level before.
			if (gc.sessionData.gotData)
			{
				gc.sessionData.RetrieveSeeds();
			}
			ChooseSeed();
			quickGame = gc.challenges.Contains("QuickGame");
		}
		SetLevelTheme();

		levelSeed = SeedFor(randomSeedLetter, randomSeedNum, gc.sessionDataBig.curLevelEndless);
		Random.InitState(levelSeed);

		if (!gc.rnd.setupRandomness)
		{
			gc.rnd.SetupRandomness();
		}

		if (gc.serverPlayer)
		{
			// Chunk difficulty for this level, as BasicSpawn works it out; clients are told it.
			int difficulty = gc.sessionDataBig.curLevelEndless + FindExtraPlayers();
			if (difficulty > 10)
			{
				difficulty = 10;
			}
			clientDifficulty = difficulty;
		}

		gc.audioHandler.MusicLoad();
	}

	/// <summary>
	/// The run's seed is kept for the whole run (it is stored with the session); a new run gets a
	/// new one, from the daily run's or the player's seed when there is one.
	/// </summary>
	private void ChooseSeed()
	{
		if (randomSeedLetter != null && randomSeedLetter != string.Empty)
		{
			return;
		}
		string setSeed = string.Empty;
		if (gc.sessionDataBig.dailyRun && !string.IsNullOrEmpty(gc.sessionDataBig.dailyRunSeed))
		{
			setSeed = gc.sessionDataBig.dailyRunSeed;
		}
		else if (!string.IsNullOrEmpty(gc.sessionDataBig.userSetSeed))
		{
			setSeed = gc.sessionDataBig.userSetSeed;
		}
		else if (gc.seedString != null && gc.seedString != string.Empty)
		{
			setSeed = gc.seedString;
		}
		if (setSeed != string.Empty)
		{
			int hash = StableHash(setSeed);
			randomSeedLetter = ((char)('A' + (hash & 0x7fffffff) % 26)).ToString();
			randomSeedNum = ((hash >> 5) & 0x7fffffff) % 100000;
		}
		else if (gc.seedNum != 0)
		{
			randomSeedLetter = ((char)('A' + Mathf.Abs(gc.seedNum) % 26)).ToString();
			randomSeedNum = Mathf.Abs(gc.seedNum) % 100000;
		}
		else
		{
			System.Random fresh = new System.Random();
			randomSeedLetter = ((char)('A' + fresh.Next(26))).ToString();
			randomSeedNum = fresh.Next(100000);
		}
	}

	private static int SeedFor(string letter, int number, int level)
	{
		return StableHash((letter ?? string.Empty) + number + "-" + level);
	}

	// A hash that is the same on every machine and run (string.GetHashCode is not).
	public static int StableHash(string text)
	{
		unchecked
		{
			int hash = (int)2166136261;
			for (int i = 0; i < text.Length; i++)
			{
				hash = (hash ^ text[i]) * 16777619;
			}
			return hash;
		}
	}

	/// <summary>
	/// Themes follow the floors: three levels each (two in a quick game), the last level alone.
	/// 0 slums, 1 industrial, 2 park, 3 downtown, 4 uptown, 5 the mayor's village.
	/// </summary>
	private void SetLevelTheme()
	{
		if (gc.levelType == "HomeBase" || gc.levelType == "Tutorial")
		{
			gc.levelTheme = 0;
			hasSetLevelTheme = true;
			return;
		}
		if (!gc.serverPlayer && hasSetLevelTheme)
		{
			return;
		}
		// In debug mode the theme set on the GameController is kept.
		if (gc.debugMode)
		{
			hasSetLevelTheme = true;
			return;
		}
		int curLevel = Mathf.Max(1, gc.sessionDataBig.curLevel);
		int theme;
		if (gc.sessionData.levelTheme != -1 && gc.sessionDataBig.restoringGame)
		{
			theme = gc.sessionData.levelTheme;
		}
		else if (gc.challenges.Contains("RandomLevelThemes"))
		{
			theme = Random.Range(0, 5);
		}
		else if (quickGame)
		{
			theme = curLevel >= lastLevelQuick ? 5 : (curLevel - 1) / 2;
		}
		else
		{
			theme = curLevel >= lastLevel ? 5 : (curLevel - 1) / 3;
		}
		theme = Mathf.Clamp(theme, 0, 5);
		theme = SkipExcludedThemes(theme);
		gc.levelTheme = theme;
		gc.sessionData.levelTheme = theme;
		hasSetLevelTheme = true;
	}

	// The "No<Theme>" mutators move a level to the next theme that is allowed.
	private int SkipExcludedThemes(int theme)
	{
		string[] exclusions = new string[] { "NoSlums", "NoIndustrial", "NoPark", "NoDowntown", "NoUptown" };
		for (int tries = 0; tries < exclusions.Length; tries++)
		{
			if (theme >= exclusions.Length || !gc.challenges.Contains(exclusions[theme]))
			{
				return theme;
			}
			theme = (theme + 1) % exclusions.Length;
		}
		return theme;
	}

	//------------------------------------------------------------------------------------------
	// Chunks

	/// <summary>
	/// The chunks come as ChunkData files (Chunks/NAME.dat, as ReadChunks saves them). The ones the
	/// game ships (in Data/Chunks beside the program) are put where ReadChunks reads them, unless a
	/// newer chunk of that name is there already (one saved from the editor), and read with
	/// ReadChunks.LoadChunk.
	/// </summary>
	private void LoadChunkFiles()
	{
		if (gc.chunkLoadBasic.chunkListBasic.Count > 0)
		{
			return;
		}
		ReadChunks reader = Reader();
		string shippedFolder = Application.dataPath + "/Chunks/";
		string savedFolder = Application.persistentDataPath + "/Chunks/";
		if (gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
		{
			savedFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "/Streets of Rogue/Chunks/";
		}
		if (!Directory.Exists(shippedFolder))
		{
			Debug.LogError("LoadLevel: no chunk files in " + shippedFolder);
			return;
		}
		Directory.CreateDirectory(savedFolder);
		string[] files = Directory.GetFiles(shippedFolder, "*.dat");
		System.Array.Sort(files, System.StringComparer.Ordinal);
		for (int i = 0; i < files.Length; i++)
		{
			string chunkName = Path.GetFileNameWithoutExtension(files[i]);
			string target = savedFolder + chunkName + ".dat";
			if (!File.Exists(target) || File.GetLastWriteTimeUtc(target) < File.GetLastWriteTimeUtc(files[i]))
			{
				File.Copy(files[i], target, true);
			}
			reader.LoadChunk(false, chunkName);
		}
		// A chunk that could not be read leaves a null entry behind.
		gc.chunkLoadBasic.chunkListBasic.RemoveAll(c => c == null);
		Debug.Log("LoadLevel: " + gc.chunkLoadBasic.chunkListBasic.Count + " chunks");
	}

	// The chunk reader sits on the ChunkLoadBasic object.
	private ReadChunks Reader()
	{
		if (gc.readChunks == null)
		{
			gc.readChunks = gc.chunkLoadBasic.GetComponent<ReadChunks>();
			if (gc.readChunks == null)
			{
				gc.readChunks = gc.chunkLoadBasic.gameObject.AddComponent<ReadChunks>();
			}
			gc.readChunks.GetInfo();
		}
		return gc.readChunks;
	}

	/// <summary>
	/// Fills mapChunkArray: a square of chunks in the middle of the grid, the start on its south
	/// edge and the exit on its north edge. The home base and the tutorial are one chunk each.
	/// </summary>
	private void LayOutMap(bool basic)
	{
		Random.InitState(levelSeed);
		int side;
		if (IsSingleChunkLevel(basic))
		{
			side = 1;
		}
		else
		{
			// Bigger towns further in: 4 squares a side in the slums, up to 6 uptown.
			side = 4 + gc.levelTheme / 2;
			if (quickGame)
			{
				side = Mathf.Max(3, side - 1);
			}
			side = Mathf.Clamp(side, 1, levelSizeAxis - 2);
		}
		levelSize = side * side;
		levelSizeModifier = (float)levelSize / 16f;
		squareMap = true;
		levelWest = (levelSizeAxis - side) / 2;
		levelNorth = (levelSizeAxis - side) / 2;
		levelEast = levelWest + side - 1;
		levelSouth = levelNorth + side - 1;
		if (side == 1 && gc.levelType == "Tutorial")
		{
			levelWest = tutorialWest;
			levelNorth = tutorialNorth;
			levelEast = levelWest + tutorialWidth - 1;
			levelSouth = levelNorth + tutorialHeight - 1;
			levelSize = tutorialWidth * tutorialHeight;
		}

		for (int x = levelWest; x <= levelEast; x++)
		{
			for (int y = levelNorth; y <= levelSouth; y++)
			{
				MapChunk mapChunk = mapChunkArray[x, y];
				mapChunk.filled = true;
				mapChunk.exitN = y > levelNorth;
				mapChunk.exitS = y < levelSouth;
				mapChunk.exitW = x > levelWest;
				mapChunk.exitE = x < levelEast;
				mapChunk.blockedN = !mapChunk.exitN;
				mapChunk.blockedS = !mapChunk.exitS;
				mapChunk.blockedW = !mapChunk.exitW;
				mapChunk.blockedE = !mapChunk.exitE;
				mapChunk.sector = (x - levelWest < (side + 1) / 2 ? 1 : 2) + (y - levelNorth < (side + 1) / 2 ? 0 : 2);
				mapChunk.chunkID = -1;
			}
		}
		if (side > 1)
		{
			int startX = Random.Range(levelWest, levelEast + 1);
			int endX = Random.Range(levelWest, levelEast + 1);
			mapChunkArray[startX, levelSouth].special = "LevelStart";
			mapChunkArray[startX, levelSouth].functionType = "LevelStart";
			mapChunkArray[endX, levelNorth].special = "LevelEnd";
			mapChunkArray[endX, levelNorth].functionType = "LevelEnd";
		}
		else
		{
			mapChunkArray[levelWest, levelNorth].special = "LevelStart";
		}
		mapSizeDetermined = true;
		levelSizePixels = (float)(levelSizeAxis * 16) * 0.64f;
	}

	private bool IsSingleChunkLevel(bool basic)
	{
		string wanted = StaticChunkName();
		if (wanted == string.Empty)
		{
			return false;
		}
		if (basic)
		{
			return FindChunkData(wanted) >= 0;
		}
		return FindChunkPrefab(wanted) != null;
	}

	// The one chunk a level is made of, if any: the home base, the tutorial, or one forced for
	// testing (gc.staticChunk).
	private string StaticChunkName()
	{
		if (gc.staticChunk != null && gc.staticChunk != string.Empty)
		{
			return gc.staticChunk;
		}
		if (gc.levelType == "HomeBase" || gc.levelType == "Tutorial")
		{
			return gc.levelType;
		}
		return string.Empty;
	}

	private int FindChunkData(string chunkName)
	{
		List<ChunkData> list = gc.chunkLoadBasic.chunkListBasic;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].chunkName == chunkName)
			{
				return i;
			}
		}
		return -1;
	}

	private GameObject FindChunkPrefab(string chunkName)
	{
		if (chunkName == "HomeBase" && gc.chunkLoad.homeBase != null)
		{
			return gc.chunkLoad.homeBase;
		}
		if (chunkName == "Tutorial" && gc.chunkLoad.tutorialLevel != null)
		{
			return gc.chunkLoad.tutorialLevel;
		}
		for (int i = 0; i < gc.chunkLoad.chunkList.Count; i++)
		{
			if (gc.chunkLoad.chunkList[i] != null && gc.chunkLoad.chunkList[i].name == chunkName)
			{
				return gc.chunkLoad.chunkList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Picks a chunk for every square: big chunks (shape 5 two squares, shape 6 two by two) where
	/// they fit, then single ones. Chunks not used yet this run are preferred.
	/// </summary>
	private void PlaceChunksBasic()
	{
		List<ChunkData> list = gc.chunkLoadBasic.chunkListBasic;
		if (list.Count == 0)
		{
			Debug.LogError("LoadLevel: there are no chunks to build the level from");
			return;
		}
		string staticName = StaticChunkName();
		if (staticName != string.Empty && FindChunkData(staticName) >= 0)
		{
			int index = FindChunkData(staticName);
			Chunk chunk = CreateChunk(list[index], index, levelWest, levelNorth, levelEast - levelWest + 1, levelSouth - levelNorth + 1);
			// A level made of one chunk is laid out as it was drawn.
			chunk.chunkDirX = "Normal";
			chunk.chunkDirY = "Normal";
			chunk.chunkRotate = 0;
			staticChunk = chunk;
			return;
		}

		// The start, then the exit, then the rest, so the start chunk has ID 0.
		for (int pass = 0; pass < 3; pass++)
		{
			for (int y = levelSouth; y >= levelNorth; y--)
			{
				for (int x = levelWest; x <= levelEast; x++)
				{
					MapChunk mapChunk = mapChunkArray[x, y];
					if (mapChunk.chunkID != -1)
					{
						continue;
					}
					if ((pass == 0 && mapChunk.special != "LevelStart") || (pass == 1 && mapChunk.special != "LevelEnd") || (pass == 2 && mapChunk.special != string.Empty))
					{
						continue;
					}
					if (pass == 2 && TryPlaceBigChunk(list, x, y))
					{
						continue;
					}
					// The start and the exit are elevator chunks: shape 10 holds the elevator down, 11
					// the one up (Elevator.Start reads it).
					int elevatorShape = mapChunk.special == "LevelStart" ? 10 : (mapChunk.special == "LevelEnd" ? 11 : -1);
					int index = elevatorShape < 0 ? ChooseChunk(list, mapChunk.functionType, 0, 4) : ChooseChunk(list, mapChunk.functionType, elevatorShape, elevatorShape);
					if (index < 0)
					{
						index = ChooseChunk(list, string.Empty, 0, 4);
					}
					if (index < 0)
					{
						Debug.LogError("LoadLevel: no single-square chunk for " + x + "," + y);
						continue;
					}
					CreateChunk(list[index], index, x, y, 1, 1);
				}
			}
		}
		allChunksFilled = true;
	}

	// Big chunks take a free block to the south-east of (x, y) now and then.
	private bool TryPlaceBigChunk(List<ChunkData> list, int x, int y)
	{
		if (Random.Range(0, 4) != 0)
		{
			return false;
		}
		int shape = Random.Range(0, 2) == 0 ? 5 : 6;
		int width = 1;
		int height = 2;
		bool rotated = false;
		if (shape == 6)
		{
			width = 2;
			height = 2;
		}
		else if (Random.Range(0, 2) == 0)
		{
			width = 2;
			height = 1;
			rotated = true;
		}
		// The block spans (x, y) to (x + width - 1, y - height + 1) in map squares.
		for (int bx = x; bx < x + width; bx++)
		{
			for (int by = y; by > y - height; by--)
			{
				if (bx > levelEast || by < levelNorth)
				{
					return false;
				}
				MapChunk mapChunk = mapChunkArray[bx, by];
				if (!mapChunk.filled || mapChunk.chunkID != -1 || mapChunk.special != string.Empty)
				{
					return false;
				}
			}
		}
		int index = ChooseChunk(list, string.Empty, shape, shape);
		if (index < 0)
		{
			return false;
		}
		Chunk chunk = CreateChunk(list[index], index, x, y - height + 1, width, height);
		if (rotated)
		{
			chunk.chunkRotate = 1;
		}
		return true;
	}

	private int ChooseChunk(List<ChunkData> list, string functionType, int minShape, int maxShape)
	{
		List<int> fresh = new List<int>();
		List<int> usedBefore = new List<int>();
		for (int i = 0; i < list.Count; i++)
		{
			ChunkData data = list[i];
			if (data.shape < minShape || data.shape > maxShape)
			{
				continue;
			}
			if (data.functionType != functionType)
			{
				continue;
			}
			if (data.chunkName == "HomeBase" || data.chunkName == "Tutorial")
			{
				continue;
			}
			if (!usedChunksThisLevelBasic.Contains(i) && !usedChunksBeforeLevelLoad.Contains(i))
			{
				fresh.Add(i);
			}
			else
			{
				usedBefore.Add(i);
			}
		}
		if (fresh.Count > 0)
		{
			return fresh[Random.Range(0, fresh.Count)];
		}
		if (usedBefore.Count > 0)
		{
			return usedBefore[Random.Range(0, usedBefore.Count)];
		}
		return -1;
	}

	/// <summary>
	/// Makes the Chunk object for a chunk covering width by height squares from map square
	/// (x, yTop) and reads its spawners into gc.spawnerBasicList.
	/// </summary>
	private Chunk CreateChunk(ChunkData data, int index, int x, int yTop, int width, int height)
	{
		Chunk chunk = NewChunkObject(data.chunkName, x, yTop, width, height);
		chunk.shape = data.shape;
		chunk.description = data.description ?? string.Empty;
		chunk.functionType = data.functionType ?? string.Empty;
		SetChunkDirections(chunk, width, height);
		FinishChunk(chunk, x, yTop, width, height);

		usedChunksThisLevelBasic.Add(index);
		chunksInLevel.Add(data);
		if (gc.sessionData.usedChunks != null && !gc.sessionData.usedChunks.Contains(index))
		{
			gc.sessionData.usedChunks.Add(index);
		}

		chunk.spawnerList = new List<SpawnerBasic>();
		chunk.wallList = new List<SpawnerBasic>();
		chunk.floorList = new List<SpawnerBasic>();
		chunk.objectList = new List<SpawnerBasic>();
		chunk.agentList = new List<SpawnerBasic>();
		chunk.itemList = new List<SpawnerBasic>();
		chunk.lightList = new List<SpawnerBasic>();
		chunk.patrolPointList = new List<SpawnerBasic>();
		for (int i = 0; i < data.spawnerList.Count; i++)
		{
			SpawnerBasic spawner = new SpawnerBasic();
			Reader().CopySpawnerData(data.spawnerList[i], spawner);
			spawner.spawnerID = gc.spawnerCount++;
			spawner.startingChunk = chunk.chunkID;
			spawner.startingChunkReal = chunk;
			spawner.ch = chunk;
			spawner.spawned = false;
			spawner.scenarioYes = 0;
			spawner.scenarioYes2 = 0;
			spawner.allOrNothingYes = 0;
			spawner.allOrNothingYes2 = 0;
			spawner.mustSpawn = spawner.mustSpawn ?? string.Empty;
			if (spawner.scenarioChoice == null)
			{
				spawner.scenarioChoice = string.Empty;
			}
			chunk.spawnerList.Add(spawner);
			ListForType(chunk, spawner.spawnerType).Add(spawner);
			gc.spawnerBasicList.Add(spawner);
			spawnersBasic.Add(spawner);
		}
		return chunk;
	}

	private static List<SpawnerBasic> ListForType(Chunk chunk, string spawnerType)
	{
		switch (spawnerType)
		{
			case "Wall":
				return chunk.wallList;
			case "Floor":
				return chunk.floorList;
			case "Agent":
				return chunk.agentList;
			case "Item":
				return chunk.itemList;
			case "Light":
				return chunk.lightList;
			case "PatrolPoint":
				return chunk.patrolPointList;
			default:
				return chunk.objectList;
		}
	}

	private Chunk NewChunkObject(string chunkName, int x, int yTop, int width, int height)
	{
		GameObject chunkObject;
		if (gc.basicSpawn != null && gc.basicSpawn.chunkPrefab != null)
		{
			chunkObject = Instantiate(gc.basicSpawn.chunkPrefab);
		}
		else
		{
			chunkObject = new GameObject();
		}
		chunkObject.name = chunkName;
		Chunk chunk = chunkObject.GetComponent<Chunk>();
		if (chunk == null)
		{
			chunk = chunkObject.AddComponent<Chunk>();
		}
		chunkObject.transform.position = ChunkCentre(x, yTop, width, height);
		if (gc.chunksNest != null)
		{
			chunkObject.transform.SetParent(gc.chunksNest.transform, true);
		}
		return chunk;
	}

	// World centre of a block of squares; map y counts from the north, world y from the south.
	private Vector3 ChunkCentre(int x, int yTop, int width, int height)
	{
		int ySouth = yTop + height - 1;
		float worldX = (float)x * chunkSize + chunkCentreOffset + (float)(width - 1) * chunkSize / 2f;
		float worldY = (float)(levelSizeAxis - 1 - ySouth) * chunkSize + chunkCentreOffset + (float)(height - 1) * chunkSize / 2f;
		return new Vector3(worldX, worldY, 0f);
	}

	// Chunks are mirrored at random, and single squares also turned a quarter.
	private void SetChunkDirections(Chunk chunk, int width, int height)
	{
		chunk.chunkDirX = Random.Range(0, 2) == 0 ? "Normal" : "Reverse";
		chunk.chunkDirY = Random.Range(0, 2) == 0 ? "Normal" : "Reverse";
		chunk.chunkRotate = 0;
		if (width == 1 && height == 1 && Random.Range(0, 2) == 0)
		{
			chunk.chunkRotate = 1;
		}
		if (width == 2 && height == 1)
		{
			chunk.chunkRotate = 1;
		}
	}

	/// <summary>
	/// Numbers the chunk, marks its squares in the map and their tiles, and sets its edges and leash points.
	/// </summary>
	private void FinishChunk(Chunk chunk, int x, int yTop, int width, int height)
	{
		chunk.chunkID = levelChunks.Count;
		chunk.chunkX = x;
		chunk.chunkY = yTop;
		chunk.sector = mapChunkArray[x, yTop].sector;
		chunk.difficultyLevel = clientDifficulty;
		chunk.chunkSize = (width == 1 && height == 1) ? "Normal" : (width == 2 && height == 2 ? "Huge" : "Long");
		Vector3 centre = chunk.transform.position;
		chunk.chunkEdgeW = centre.x - (float)width * halfChunkSize;
		chunk.chunkEdgeE = centre.x + (float)width * halfChunkSize;
		chunk.chunkEdgeS = centre.y - (float)height * halfChunkSize;
		chunk.chunkEdgeN = centre.y + (float)height * halfChunkSize;
		chunk.chunkLeash1Tr = centre;
		chunk.chunkLeash2Tr = centre;
		chunk.chunkLeash3Tr = centre;
		chunk.chunkLeash4Tr = centre;
		if (width == 2 && height == 2)
		{
			chunk.chunkLeash1Tr = ChunkCentre(x, yTop, 1, 1);
			chunk.chunkLeash2Tr = ChunkCentre(x + 1, yTop, 1, 1);
			chunk.chunkLeash3Tr = ChunkCentre(x, yTop + 1, 1, 1);
			chunk.chunkLeash4Tr = ChunkCentre(x + 1, yTop + 1, 1, 1);
		}
		else if (width == 2 || height == 2)
		{
			chunk.chunkLeash2Tr = ChunkCentre(x, yTop, 1, 1);
			chunk.chunkLeash3Tr = ChunkCentre(x + width - 1, yTop + height - 1, 1, 1);
		}
		for (int bx = x; bx < x + width; bx++)
		{
			for (int by = yTop; by < yTop + height; by++)
			{
				MapChunk mapChunk = mapChunkArray[bx, by];
				mapChunk.chunkID = chunk.chunkID;
				mapChunk.filled = true;
				// The square's 16 x 16 tiles belong to the chunk (an agent's curChunk is its tile's).
				for (int tx = bx * 16; tx < bx * 16 + 16; tx++)
				{
					for (int ty = (levelSizeAxis - 1 - by) * 16; ty < (levelSizeAxis - by) * 16; ty++)
					{
						gc.tileInfo.tileArray[tx, ty].chunkID = chunk.chunkID;
					}
				}
				if (mapChunk.functionType == string.Empty)
				{
					mapChunk.functionType = chunk.functionType;
				}
			}
		}
		if (chunk.description == "DeportationCenter")
		{
			placedDeportationCenter = true;
		}
		if (chunk.description == "ConfiscationCenter")
		{
			placedConfiscationCenter = true;
		}
		levelChunks.Add(chunk);
		mapChunksAdded++;
		curMapChunk = chunk.chunkID;
	}

	/// <summary>
	/// Chunk prefabs (ChunkLoad.chunkList): each square gets a copy of a prefab; its Spawner
	/// children register with this LoadLevel when they wake.
	/// </summary>
	private void PlaceChunksPrefab()
	{
		List<GameObject> list = gc.chunkLoad.chunkList;
		string staticName = StaticChunkName();
		if (levelSize == 1 && staticName != string.Empty)
		{
			GameObject prefab = FindChunkPrefab(staticName);
			staticChunk = InstantiateChunkPrefab(prefab, list.IndexOf(prefab), levelWest, levelNorth);
			staticChunk.chunkDirX = "Normal";
			staticChunk.chunkDirY = "Normal";
			staticChunk.chunkRotate = 0;
			return;
		}
		if (list.Count == 0)
		{
			Debug.LogError("LoadLevel: there are no chunk prefabs to build the level from");
			return;
		}
		for (int pass = 0; pass < 3; pass++)
		{
			for (int y = levelSouth; y >= levelNorth; y--)
			{
				for (int x = levelWest; x <= levelEast; x++)
				{
					MapChunk mapChunk = mapChunkArray[x, y];
					if (mapChunk.chunkID != -1)
					{
						continue;
					}
					if ((pass == 0 && mapChunk.special != "LevelStart") || (pass == 1 && mapChunk.special != "LevelEnd") || (pass == 2 && mapChunk.special != string.Empty))
					{
						continue;
					}
					List<int> fresh = new List<int>();
					List<int> any = new List<int>();
					for (int i = 0; i < list.Count; i++)
					{
						Chunk prefabChunk = list[i] == null ? null : list[i].GetComponent<Chunk>();
						if (prefabChunk == null || prefabChunk.shape > 4 || prefabChunk.functionType != mapChunk.functionType)
						{
							continue;
						}
						any.Add(i);
						if (!usedChunksThisLevel.Contains(i) && !usedChunksBeforeLevelLoad.Contains(i))
						{
							fresh.Add(i);
						}
					}
					List<int> choices = fresh.Count > 0 ? fresh : any;
					if (choices.Count == 0)
					{
						Debug.LogError("LoadLevel: no chunk prefab for " + x + "," + y);
						continue;
					}
					int index = choices[Random.Range(0, choices.Count)];
					InstantiateChunkPrefab(list[index], index, x, y);
				}
			}
		}
		allChunksFilled = true;
	}

	private Chunk InstantiateChunkPrefab(GameObject prefab, int index, int x, int y)
	{
		GameObject chunkObject = Instantiate(prefab, ChunkCentre(x, y, 1, 1), Quaternion.identity);
		chunkObject.name = prefab.name;
		if (gc.chunksNest != null)
		{
			chunkObject.transform.SetParent(gc.chunksNest.transform, true);
		}
		Chunk chunk = chunkObject.GetComponent<Chunk>();
		if (chunk == null)
		{
			chunk = chunkObject.AddComponent<Chunk>();
		}
		SetChunkDirections(chunk, 1, 1);
		FinishChunk(chunk, x, y, 1, 1);
		if (index >= 0)
		{
			usedChunksThisLevel.Add(index);
		}
		return chunk;
	}

	/// <summary>
	/// Marks the chunks the level's quests are in (giveQuest is the quest's number, from 1): a
	/// building that is not the start or the exit. Their scenarios lean harder.
	/// </summary>
	private void AssignQuestChunks()
	{
		if (levelSize <= 1 || gc.levelType == "HomeBase" || gc.levelType == "Tutorial")
		{
			return;
		}
		List<Chunk> candidates = new List<Chunk>();
		for (int i = 0; i < levelChunks.Count; i++)
		{
			Chunk chunk = levelChunks[i];
			if (chunk.functionType == string.Empty && chunk.description != string.Empty && chunk.description != "Street")
			{
				candidates.Add(chunk);
			}
		}
		int quests = Mathf.Min(candidates.Count, gc.levelTheme >= 2 ? 3 : 2);
		for (int q = 1; q <= quests; q++)
		{
			int pick = Random.Range(0, candidates.Count);
			candidates[pick].giveQuest = q;
			candidates.RemoveAt(pick);
		}
	}

	//------------------------------------------------------------------------------------------
	// Spawning

	/// <summary>
	/// Runs every spawner of the level, kind by kind (spawnOrder). Each kind is reseeded from the
	/// level seed, so the walls and floors a client builds match the server's.
	/// </summary>
	private void RunSpawnersBasic()
	{
		for (int kind = 0; kind < spawnOrder.Length; kind++)
		{
			Random.InitState(levelSeed + kind + 1);
			List<SpawnerBasic> list = new List<SpawnerBasic>(spawnersBasic);
			for (int i = 0; i < list.Count; i++)
			{
				SpawnerBasic spawner = list[i];
				if (spawner.spawned || spawner.spawnerType != spawnOrder[kind])
				{
					continue;
				}
				gc.basicSpawn.DetermineSpawnType(spawner);
				spawner.spawned = true;
			}
		}
		Random.InitState(levelSeed + spawnOrder.Length + 1);
	}

	private void RunSpawnersPrefab()
	{
		// Spawners take the ID of the chunk they sit in (directly or under a Scenario).
		for (int i = 0; i < spawners.Count; i++)
		{
			if (spawners[i] == null)
			{
				continue;
			}
			Spawner spawner = spawners[i].GetComponent<Spawner>();
			Transform parent = spawners[i].transform.parent;
			Chunk chunk = parent == null ? null : parent.GetComponent<Chunk>();
			if (chunk == null && parent != null && parent.parent != null)
			{
				chunk = parent.parent.GetComponent<Chunk>();
			}
			if (spawner != null && chunk != null)
			{
				spawner.startingChunk = chunk.chunkID;
			}
		}
		for (int kind = 0; kind < spawnOrder.Length; kind++)
		{
			Random.InitState(levelSeed + kind + 1);
			List<GameObject> list = new List<GameObject>(spawners);
			for (int i = 0; i < list.Count; i++)
			{
				if (list[i] == null)
				{
					continue;
				}
				Spawner spawner = list[i].GetComponent<Spawner>();
				if (spawner == null || spawner.spawned || spawner.destroyed || spawner.spawnerType != spawnOrder[kind])
				{
					continue;
				}
				spawner.DetermineSpawnType();
			}
		}
		spawners.RemoveAll(s => s == null);
		Random.InitState(levelSeed + spawnOrder.Length + 1);
	}

	/// <summary>
	/// A one-tile border wall around the outside of the map, so nobody walks off it.
	/// </summary>
	private void PlaceBorderWalls()
	{
		if (levelChunks.Count == 0)
		{
			return;
		}
		BasicWall basicWall = gc.basicWall;
		if (basicWall == null)
		{
			basicWall = gc.scriptObject.GetComponent<BasicWall>();
			if (basicWall == null)
			{
				basicWall = gc.scriptObject.AddComponent<BasicWall>();
			}
		}
		basicWall.GetInfo();
		int westTile = levelWest * 16;
		int eastTile = (levelEast + 1) * 16 - 1;
		// Map y counts from the north; tiles count from the south.
		int southTile = (levelSizeAxis - 1 - levelSouth) * 16;
		int northTile = (levelSizeAxis - levelNorth) * 16 - 1;
		Chunk edgeChunk = levelChunks[0];
		PlaceBorderLine(basicWall, edgeChunk, westTile, northTile, eastTile, northTile);
		PlaceBorderLine(basicWall, edgeChunk, westTile, southTile, eastTile, southTile);
		PlaceBorderLine(basicWall, edgeChunk, westTile, southTile + 1, westTile, northTile - 1);
		PlaceBorderLine(basicWall, edgeChunk, eastTile, southTile + 1, eastTile, northTile - 1);
	}

	private void PlaceBorderLine(BasicWall basicWall, Chunk edgeChunk, int x1, int y1, int x2, int y2)
	{
		SpawnerBasic spawner = new SpawnerBasic();
		spawner.spawnerName = "Border";
		spawner.spawnerType = "Wall";
		spawner.spawnerID = gc.spawnerCount++;
		spawner.startingChunk = edgeChunk.chunkID;
		spawner.startingChunkReal = edgeChunk;
		spawner.ch = edgeChunk;
		spawner.skipRotations = true;
		Vector2 centre = new Vector2((float)(x1 + x2) / 2f * 0.64f, (float)(y1 + y2) / 2f * 0.64f);
		Vector2 scale = new Vector2((float)(x2 - x1 + 1), (float)(y2 - y1 + 1));
		spawner.myScaleX = scale.x;
		spawner.myScaleY = scale.y;
		basicWall.Spawn(spawner, "Border", centre, scale);
		spawner.spawned = true;
	}

	/// <summary>
	/// What a theme adds to the ground: tracks through the industrial district and lakes in the
	/// park. Lakes are the server's (clients are sent them); tracks are made on every peer.
	/// </summary>
	private void PlaceLevelFeatures()
	{
		if (staticChunk != null)
		{
			return;
		}
		Random.InitState(levelSeed + 100);
		if (gc.serverPlayer)
		{
			hasTracks = gc.levelTheme == 1 && Random.Range(0, 2) == 0;
			hasFlameGrates = gc.levelTheme == 1 || (gc.challenges.Contains("MixedUpLevels") && Random.Range(0, 3) == 0);
		}
		if (hasTracks)
		{
			Random.InitState(levelSeed + 101);
			gc.tileInfo.PlaceTracks();
		}
		if (gc.serverPlayer && gc.levelTheme == 2)
		{
			hasLakes = true;
			string lakeType = WaterToIce() ? "Ice" : "Water";
			int lakes = Random.Range(2, 4);
			for (int i = 0; i < lakes; i++)
			{
				Vector2 spot = RandomOpenGround();
				if (spot != Vector2.zero)
				{
					gc.tileInfo.CreateLake(spot, 0, Random.Range(3, 6), lakeType);
				}
			}
			int bushes = Random.Range(3, 6);
			for (int i = 0; i < bushes; i++)
			{
				Vector2 spot = RandomOpenGround();
				if (spot != Vector2.zero)
				{
					gc.tileInfo.CreateBushCluster(spot, 0);
				}
			}
		}
	}

	// An outdoor spot: a tile whose 5 by 5 block has no floor, wall or water (where a lake can
	// start), at least three tiles inside the border; zero if none was found in a few tries.
	private Vector2 RandomOpenGround()
	{
		int westTile = levelWest * 16 + 3;
		int eastTile = (levelEast + 1) * 16 - 4;
		int southTile = (levelSizeAxis - 1 - levelSouth) * 16 + 3;
		int northTile = (levelSizeAxis - levelNorth) * 16 - 4;
		for (int tries = 0; tries < 100; tries++)
		{
			int x = Random.Range(westTile, eastTile + 1);
			int y = Random.Range(southTile, northTile + 1);
			if (IsOpenGround(x, y, 2))
			{
				return new Vector2((float)x * 0.64f, (float)y * 0.64f);
			}
		}
		return Vector2.zero;
	}

	private bool IsOpenGround(int x, int y, int radius)
	{
		for (int i = -radius; i <= radius; i++)
		{
			for (int j = -radius; j <= radius; j++)
			{
				TileData tileData = gc.tileInfo.tileArray[x + i, y + j];
				if (tileData.wallMaterial != wallMaterialType.None || tileData.floorMaterial != floorMaterialType.None || tileData.water || tileData.ice || tileData.hole)
				{
					return false;
				}
			}
		}
		return true;
	}

	//------------------------------------------------------------------------------------------
	// Finishing the level

	/// <summary>
	/// Sets up the tiles the spawners laid (the server at once, a client once the server's level
	/// state has arrived), places the players and opens the level.
	/// </summary>
	public void SetupMore2()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel SetupMore2");
		if (startedSetupMore)
		{
			return;
		}
		TileInfo tileInfo = gc.tileInfo;
		if (gc.serverPlayer)
		{
			// The level's event is picked now so a lockdown can put its walls in.
			gc.levelFeelingsScript.StartLevelFeelings();
		}
		if (gc.levelFeeling == "Lockdown" && levelSize > 1)
		{
			hasLockdownWalls = true;
			Random.InitState(levelSeed + 102);
			tileInfo.PlaceLockdownWalls();
		}

		tileInfo.SetupFloorTiles();
		tileInfo.SetupWallTiles();
		tileInfo.DeterminePrisons();
		tileInfo.DeterminePrivateProperty();
		tileInfo.DetermineSwimInfo();
		tileInfo.tilemapWalls.Build();
		tileInfo.tilemapWallTops.Build();
		tileInfo.tilemapFloors.Build();
		tileInfo.tilemapFloors2.Build();
		tileInfo.tilemapFloors3.Build();
		tileInfo.tilemapFloors4.Build();
		tileInfo.tilemapLiquid.Build();
		tileInfo.tilemapShadows.Build();
		tileInfo.tilemapOutsideE.Build();
		tileInfo.tilemapOutsideW.Build();
		tileInfo.tilemapOverlays.Build();
		gc.minimap.UpdateMiniMap();
		tileInfo.Regen();
		startedSetupMore = true;
		gc.proTip.IncreaseLoadAmount();

		PlacePlayers();
		if (gc.serverPlayer)
		{
			SetupRelationships();
			// The level's people and chests get their random items and money (the quests' chests are filled again
			// once the quests are known).
			foreach (Agent agent in gc.agentList)
			{
				if (agent.isPlayer == 0 && !agent.objectAgent)
				{
					agent.inventory.FillAgent();
				}
			}
			foreach (ObjectReal chest in gc.chestList)
			{
				if (chest != null && chest.objectInvDatabase != null)
				{
					chest.objectInvDatabase.FillChest();
				}
			}
			SpawnFollowersFromPreviousLevel();
			// The level's quests, now that its agents and objects are in place.
			gc.quests.SetupQuests();
		}
		gc.loadCompleteEarly = true;

		// A player picking a character first (online) opens the level from the character select.
		if (!gc.mainGUI.doingInitialCharacterSelect)
		{
			SetupMore5();
		}
	}

	/// <summary>
	/// Opens the level: it is loaded, the loading screen goes, the music starts and the brains run.
	/// Runs once a level.
	/// </summary>
	public void SetupMore5()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel SetupMore5");
		if (finishedSetupMore5)
		{
			return;
		}
		finishedSetupMore5 = true;
		StartCoroutine(SetupMore5b());
	}

	private IEnumerator SetupMore5b()
	{
		// The level's objects get a frame to start before anyone acts.
		yield return null;
		gc.loadComplete = true;
		gc.loadCompleteReally = true;
		gc.timeSinceLoad = 0f;
		recentlyStartedLevel = true;
		// The players' level time starts now.
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			if (gc.playerAgentList[i] != null && gc.playerAgentList[i].localPlayer)
			{
				gc.playerAgentList[i].stopTime = false;
			}
		}
		gc.proTip.ClearProTip();
		if (gc.mainGUI.fader != null)
		{
			Fader fader = gc.mainGUI.fader.GetComponent<Fader>();
			if (fader != null)
			{
				fader.FadeIn();
			}
		}
		StartCoroutine(StartMusic());
		if (AIOffsetGroupsCoroutine != null)
		{
			StopCoroutine(AIOffsetGroupsCoroutine);
		}
		AIOffsetGroupsCoroutine = StartCoroutine(RunAIOffsetGroups());
		StartNPCBrains();
		// The tutorial's cast is in place: its opening starts the steps.
		if (gc.levelType == "Tutorial")
		{
			gc.tutorial.enabled = true;
			gc.tutorial.StartCinematics();
		}
		Debug.Log("------- LEVEL LOADED: " + levelChunks.Count + " chunks, " + gc.agentList.Count + " agents, " + gc.objectRealList.Count + " objects -------");
		yield return new WaitForSeconds(3f);
		recentlyStartedLevel = false;
	}

	// The level's track is chosen 0.1 s after MusicLoad (AudioHandler.MusicLoad2); a level built sooner starts it then.
	// A fade begun as the last level ended (ChangeScene) goes on across the scene load, so it is stopped first, as
	// LevelTransition's reset stops it on its path.
	private IEnumerator StartMusic()
	{
		yield return new WaitForSeconds(0.1f);
		AudioHandler audioHandler = gc.audioHandler;
		if (audioHandler.musicFadeCoroutine != null)
		{
			audioHandler.StopCoroutine(audioHandler.musicFadeCoroutine);
			audioHandler.musicFadeCoroutine = null;
		}
		audioHandler.MusicPlay();
	}

	// The NPCs the chunks placed start thinking once the level is open: each brain is switched on
	// and joins an AI offset group (agents spawned later start their own through SpawnerMain).
	private void StartNPCBrains()
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (agent == null || agent.isPlayer != 0 || agent.objectAgent || agent.brainUpdate == null || agent.brainUpdate.startedBrain)
			{
				continue;
			}
			agent.SetBrainActive(true);
			StartCoroutine(agent.brainUpdate.StartBrain(totalAISpeedOffset));
		}
	}

	// Each frame the brains of one group run; after six frames every agent has thought once.
	private IEnumerator RunAIOffsetGroups()
	{
		int group = 0;
		while (true)
		{
			if (gc.loadComplete && !gc.levelTransitioning)
			{
				List<Agent> agents = AIOffsetGroups[group];
				for (int i = agents.Count - 1; i >= 0; i--)
				{
					Agent agent = agents[i];
					if (agent == null)
					{
						agents.RemoveAt(i);
						continue;
					}
					if (agent.brainUpdate != null && agent.gameObject.activeSelf)
					{
						agent.brainUpdate.MyUpdate();
					}
				}
				group = (group + 1) % AIOffsetGroups.Length;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Local players stand at the level's start point, side by side (at the home base and other
	/// levels without one, in the middle of the map).
	/// </summary>
	private void PlacePlayers()
	{
		Vector3 start = new Vector3(levelSizePixels / 2f, levelSizePixels / 2f, 0f);
		if (gc.startingPoint != null)
		{
			start = new Vector3(gc.startingPoint.tr.position.x, gc.startingPoint.tr.position.y + 1.28f, 0f);
		}
		else if (levelChunks.Count > 0)
		{
			start = levelChunks[0].transform.position;
		}
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player == null || !player.localPlayer)
			{
				continue;
			}
			int slot = Mathf.Max(1, player.isPlayer) - 1;
			Vector3 spot = new Vector3(start.x + 0.8f * slot, start.y, player.tr.position.z);
			player.tr.position = spot;
			if (player.GetComponent<Rigidbody2D>() != null)
			{
				player.GetComponent<Rigidbody2D>().position = spot;
			}
			// A local player's brain runs in the AI groups too: it keeps curPosition (which the
			// NPCs' brains measure against) and the player's nearby checks up to date.
			if (!player.brainUpdate.startedBrain)
			{
				StartCoroutine(player.brainUpdate.StartBrain(totalAISpeedOffset));
			}
		}
	}

	// The level's agents, spawned by its chunks, know each other: each gets its relationship list,
	// both ways, then its starting relationship with each agent before it, as SpawnerMain's
	// SetRelsLate does for an agent spawned later; and, as SpawnerMain gives one spawned later, its
	// interests and patrol points.
	private void SetupRelationships()
	{
		List<Agent> agents = new List<Agent>(gc.agentList);
		for (int i = 0; i < agents.Count; i++)
		{
			agents[i].relationships.SetupRelationshipList();
			agents[i].relationships.SetupRelationshipList2();
			agents[i].relationships.SetupInterests();
			for (int j = 0; j < i; j++)
			{
				agents[i].relationships.SetupRelationshipOriginal(agents[j]);
				agents[j].relationships.SetupRelationshipOriginal(agents[i]);
			}
		}
	}

	// Followers kept from the level before (session slots 6 and up) come along, near the start.
	private void SpawnFollowersFromPreviousLevel()
	{
		if (!gc.sessionData.gotData || gc.sessionData.filled == null)
		{
			return;
		}
		Vector3 start = gc.playerAgent != null ? gc.playerAgent.tr.position : Vector3.zero;
		for (int slot = 6; slot < gc.sessionData.filled.Length; slot++)
		{
			if (!gc.sessionData.filled[slot] || string.IsNullOrEmpty(gc.sessionData.agentName[slot]))
			{
				continue;
			}
			Vector3 spot = new Vector3(start.x + Random.Range(-1.28f, 1.28f), start.y - 0.64f, 0f);
			gc.spawnerMain.SpawnAgent(spot, null, gc.sessionData.agentName[slot], slot);
			spawnFromPreviousLevel = true;
		}
	}

	/// <summary>
	/// Puts the looks chosen in the character select into the session, for each player given one.
	/// </summary>
	public void SetNextLevelSkinHair()
	{
		gc = GameController.gameController;
		SessionDataBig big = gc.sessionDataBig;
		if (big.hairType == null)
		{
			big.ResetCharacterLooks();
		}
		for (int i = 1; i < nextHairType.Length && i < big.hairType.Length; i++)
		{
			if (nextHairType[i] == null || nextHairType[i] == string.Empty)
			{
				continue;
			}
			big.hairType[i] = nextHairType[i];
			big.hairColor[i] = nextHairColor[i];
			big.facialHairType[i] = nextFacialHairType[i];
			big.facialHairColor[i] = nextFacialHairColor[i];
			big.skinColor[i] = nextSkinColor[i];
			big.hairColor32[i] = nextHairColor32[i];
			big.facialHairColor32[i] = nextFacialHairColor32[i];
			big.skinColor32[i] = nextSkinColor32[i];
		}
	}

	/// <summary>
	/// Players other than the first (local or online), which make chunks harder.
	/// </summary>
	public int FindExtraPlayers()
	{
		gc = GameController.gameController;
		int players = 0;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			if (gc.playerAgentList[i] != null)
			{
				players++;
			}
		}
		return Mathf.Max(0, players - 1);
	}

	/// <summary>
	/// Uptown is in winter: its lakes and water floors are ice.
	/// </summary>
	public bool WaterToIce()
	{
		gc = GameController.gameController;
		return gc.levelTheme == 4;
	}

	/// <summary>
	/// On a client, marks the tile under a door or window the server placed (world position), as
	/// the server's own placing did, so the client's walls leave the opening.
	/// </summary>
	public void ClearDoorWindowWalls(string type, float x, float y)
	{
		gc = GameController.gameController;
		int tileX = (int)((x + 0.32f) / 0.64f);
		int tileY = (int)((y + 0.32f) / 0.64f);
		int size = levelSizeAxis * 16;
		if (tileX < 0 || tileY < 0 || tileX >= size || tileY >= size)
		{
			return;
		}
		TileData tileData = gc.tileInfo.tileArray[tileX, tileY];
		tileData.wallMaterialOffset = 0;
		tileData.wallMaterialOffsetTop = 0;
		if (type == "Door")
		{
			tileData.wallMaterial = wallMaterialType.Door;
		}
		else if (type == "WindowNS" || type == "WindowEW")
		{
			tileData.wallMaterial = wallMaterialType.Window;
		}
	}

	//------------------------------------------------------------------------------------------
	// Moving between levels

	/// <summary>
	/// Ends the level: the players are stored in the session, the run is saved, the level counter
	/// goes up, and the loading screen loads the next level (online the server first tells the clients).
	/// </summary>
	public void NextLevel()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel NextLevel");
		if (switchingLevel || restartingGame)
		{
			return;
		}
		switchingLevel = true;
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			gc.playerAgent.objectMult.NextLevel();
		}
		// Going on after the ending makes the run endless.
		if (continueGame && !gc.challenges.Contains("Endless"))
		{
			gc.challenges.Add("Endless");
		}
		StorePlayers();
		// The run is saved as the floor ends: Resume (MenuGUI.RestoreGame) goes on to the next floor.
		gc.saveGame.Save();
		IncreaseLevel();
		ChangeScene();
	}

	public IEnumerator NextLevelDelayed()
	{
		gc = GameController.gameController;
		yield return new WaitForSeconds(1f);
		if (gc.serverPlayer)
		{
			yield return StartCoroutine(WaitForEveryoneToFinishLevel());
		}
		else
		{
			gc.playerAgent.objectMult.CallCmdFinishLevelRealMult();
		}
	}

	/// <summary>
	/// The session now holds data, and the level counter moves on to the next normal floor. The
	/// theme is worked out again for it.
	/// </summary>
	public void IncreaseLevel()
	{
		gc = GameController.gameController;
		gc.sessionData.gotData = true;
		gc.sessionDataBig.Store();
		gc.sessionDataBig.curLevel++;
		gc.sessionDataBig.curLevelEndless++;
		int maxLevel = (gc.challenges.Contains("QuickGame") || quickGame) ? lastLevelQuick : lastLevel;
		if (gc.sessionDataBig.curLevel > maxLevel)
		{
			// Going on past the end (endless, or continuing after the ending) stays in the final
			// theme while curLevelEndless keeps counting.
			gc.sessionDataBig.curLevel = maxLevel;
		}
		if (gc.sessionDataBig.nextLevelType == null || gc.sessionDataBig.nextLevelType == string.Empty || gc.sessionDataBig.nextLevelType == "HomeBase" || gc.sessionDataBig.nextLevelType == "Tutorial")
		{
			gc.sessionDataBig.nextLevelType = "Normal";
		}
		if (gc.sessionDataBig.curLevel >= 2)
		{
			gc.sessionDataBig.progressedToLevel2 = true;
		}
		gc.sessionData.levelTheme = -1;
		hasSetLevelTheme = false;
		Debug.Log("CURLEVEL: " + gc.sessionDataBig.curLevel + " (" + gc.sessionDataBig.curLevelEndless + ")");
	}

	/// <summary>
	/// Plays the level again after everyone died, using up a continue; the players come back as
	/// they were at the start of it.
	/// </summary>
	public void ContinueGame()
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel ContinueGame");
		if (switchingLevel || restartingGame)
		{
			return;
		}
		restartingGame = true;
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			gc.playerAgent.objectMult.ContinueGame();
		}
		if (gc.sessionData.continues > 0)
		{
			gc.sessionData.continues--;
		}
		gc.sessionDataBig.nextLevelType = "Normal";
		ChangeScene();
	}

	/// <summary>
	/// Starts the run over at levelNum (0 is the home base), or sends the players chosen at the home base on to floor levelNum.
	/// </summary>
	public void RestartGame(int levelNum)
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel RestartGame " + levelNum);
		if (restartingGame)
		{
			return;
		}
		restartingGame = true;
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			gc.playerAgent.objectMult.RestartGame(levelNum);
		}
		// A run begun again (the home base, 0; the tutorial, 101; the demo, 201) has its session cleared, as the menus
		// clear it when a run begins. From the home base's character select a floor's run goes on with it: in four-player
		// mode with slots 0-2 on, and slot 3 unless threePlayer, whatever was chosen there.
		if (levelNum <= 0 || levelNum > 100)
		{
			gc.sessionData.ClearData();
		}
		else if (gc.fourPlayerMode)
		{
			for (int i = 0; i < 4; i++)
			{
				gc.sessionData.fourPlayerActive[i] = i < 3 || !gc.sessionDataBig.threePlayer;
			}
		}
		gc.sessionData.gotData = false;
		if (gc.sessionData.usedChunks != null)
		{
			gc.sessionData.usedChunks.Clear();
		}
		randomSeedLetter = string.Empty;
		randomSeedNum = 0;
		hasSetLevelTheme = false;
		if (levelNum <= 0)
		{
			gc.sessionDataBig.nextLevelType = "HomeBase";
			gc.sessionDataBig.curLevel = 1;
			gc.sessionDataBig.curLevelEndless = 1;
		}
		else if (levelNum == 101)
		{
			// 101 is the tutorial (the home base's resistance leader offers it).
			gc.sessionDataBig.nextLevelType = "Tutorial";
			gc.sessionDataBig.curLevel = 1;
			gc.sessionDataBig.curLevelEndless = 1;
		}
		else
		{
			int maxLevel = gc.challenges.Contains("QuickGame") ? lastLevelQuick : lastLevel;
			gc.sessionDataBig.nextLevelType = "Normal";
			gc.sessionDataBig.curLevel = Mathf.Clamp(levelNum, 1, maxLevel);
			gc.sessionDataBig.curLevelEndless = gc.sessionDataBig.curLevel;
		}
		if (reallyMustDoSceneChange)
		{
			gc.mustDoSceneChange = true;
		}
		ChangeScene();
	}

	private void StorePlayers()
	{
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player == null)
			{
				continue;
			}
			int slot = gc.multiplayerMode ? player.playerColor : player.isPlayer;
			if (slot <= 0)
			{
				continue;
			}
			if (!gc.multiplayerMode && !player.localPlayer)
			{
				continue;
			}
			gc.sessionData.Store(slot, null, true);
		}
	}

	// The loading screen changes the level (in place, by scene load, or online after the clients).
	private void ChangeScene()
	{
		if (gc.audioHandler != null)
		{
			gc.audioHandler.MusicFade();
		}
		if (AIOffsetGroupsCoroutine != null)
		{
			StopCoroutine(AIOffsetGroupsCoroutine);
			AIOffsetGroupsCoroutine = null;
		}
		gc.StartCoroutine(gc.proTip.SetProTipLevelEnd());
	}

	/// <summary>
	/// The server waits until every player has left the level (reached the exit, died or asked to
	/// go on), then moves to the next level.
	/// </summary>
	public IEnumerator WaitForEveryoneToFinishLevel()
	{
		gc = GameController.gameController;
		if (gc.playerAgent != null)
		{
			gc.playerAgent.finishedLevelRealMult = true;
		}
		if (gc.multiplayerMode)
		{
			bool everyone = false;
			while (!everyone)
			{
				everyone = true;
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					Agent player = gc.playerAgentList[i];
					if (player == null || player.localPlayer)
					{
						continue;
					}
					if (!player.finishedLevelRealMult && !((player.dead && !player.resurrect) || player.ghost))
					{
						everyone = false;
					}
				}
				if (!everyone)
				{
					yield return new WaitForSeconds(0.1f);
				}
			}
		}
		NextLevel();
	}

	/// <summary>
	/// Online, after a death: the server waits until every dead player has chosen a character,
	/// then starts over at levelNum.
	/// </summary>
	public IEnumerator WaitForEveryoneToSelectCharacter(int levelNum)
	{
		gc = GameController.gameController;
		bool everyone = false;
		while (!everyone)
		{
			everyone = true;
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				Agent player = gc.playerAgentList[i];
				if (player == null || player == gc.playerAgent)
				{
					continue;
				}
				if ((player.dead || player.ghost) && string.IsNullOrEmpty(player.multNextCharacter))
				{
					everyone = false;
				}
			}
			if (!everyone)
			{
				yield return new WaitForSeconds(0.1f);
			}
		}
		RestartGame(levelNum);
	}

	/// <summary>
	/// Back to the title screen, for the given reason (the main menu reads it to know which menu
	/// to open).
	/// </summary>
	public void QuitToMainMenu()
	{
		QuitToMainMenu(string.Empty);
	}

	public void QuitToMainMenu(string reason)
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel QuitToMainMenu " + reason);
		gc.sessionDataBig.quitToMainMenuReason = reason;
		if (gc.multiplayerMode && gc.playerAgent != null && gc.playerAgent.objectMult != null)
		{
			if (gc.serverPlayer)
			{
				gc.playerAgent.objectMult.CallRpcServerQuit();
			}
			else
			{
				gc.playerAgent.objectMult.QuitToMainMenu();
			}
		}
		restartingGame = true;
		if (gc.sessionData != null)
		{
			gc.sessionData.gotData = false;
		}
		if (gc.sessionDataBig != null)
		{
			gc.sessionDataBig.startedGame = false;
			gc.sessionDataBig.restoringGame = false;
			gc.sessionDataBig.nextLevelType = string.Empty;
			gc.sessionDataBig.dailyRun = false;
			gc.sessionDataBig.comingFromElevator = false;
			gc.sessionDataBig.elevatorLevel = -1;
		}
		randomSeedLetter = string.Empty;
		randomSeedNum = 0;
		if (gc.multiplayerMode)
		{
			QuitToMainMenuClearStuff();
		}
		Time.timeScale = 1f;
		LoadScene("MainGame");
	}

	/// <summary>
	/// Drops what is left of an online game: the host stops hosting (a client leaves), the network
	/// manager goes with it, and the online flags are cleared.
	/// </summary>
	public void QuitToMainMenuClearStuff()
	{
		gc = GameController.gameController;
		if (NetworkManagerExtra.networkManagerExtra != null)
		{
			if (gc.serverPlayer)
			{
				NetworkManagerExtra.networkManagerExtra.StopHostingExtra();
			}
			else
			{
				NetworkManagerExtra.networkManagerExtra.StopClientingExtra();
			}
			NetworkManagerExtra.networkManagerExtra = null;
		}
		gc.networkManagerExtra = null;
		gc.multiplayerMode = false;
		gc.sessionDataBig.multiplayerMode = false;
		gc.sessionDataBig.multGameType = string.Empty;
	}

	/// <summary>
	/// Loads a scene; the host builds it.
	/// </summary>
	public void LoadScene(string sceneName)
	{
		gc = GameController.gameController;
		Debug.Log("LoadLevel LoadScene " + sceneName);
		if (AIOffsetGroupsCoroutine != null)
		{
			StopCoroutine(AIOffsetGroupsCoroutine);
			AIOffsetGroupsCoroutine = null;
		}
		SceneManager.LoadScene(sceneName);
	}
}
