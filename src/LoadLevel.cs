using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds a level: picks a grid of chunks, places them, spawns what their spawners hold, builds
/// the tiles, and moves between levels (next level, restart, quit) through scene loads.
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

	// Level size and layout.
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

	// Seeds and difficulty.
	public string randomSeedLetter = string.Empty;
	public int randomSeedNum;
	public int clientDifficulty;

	// AI spread over frames.
	public List<Agent>[] AIOffsetGroups = new List<Agent>[6];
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

	// Looks chosen for each player for the next level, by player number (1 to 4).
	public string[] nextHairType = new string[5];
	public string[] nextHairColor = new string[5];
	public string[] nextFacialHairType = new string[5];
	public string[] nextFacialHairColor = new string[5];
	public string[] nextSkinColor = new string[5];
	public Color32[] nextHairColor32 = new Color32[5];
	public Color32[] nextFacialHairColor32 = new Color32[5];
	public Color32[] nextSkinColor32 = new Color32[5];

	public void loadStuff()
	{
	}

	public IEnumerator loadStuffWait()
	{
		yield break;
	}

	public IEnumerator loadStuff2()
	{
		yield break;
	}

	public void SetupMore2()
	{
	}

	public void SetupMore5()
	{
	}

	public int FindExtraPlayers()
	{
		return 0;
	}

	public bool WaterToIce()
	{
		return false;
	}

	public void ClearDoorWindowWalls(string type, float x, float y)
	{
	}

	public void NextLevel()
	{
	}

	public IEnumerator NextLevelDelayed()
	{
		yield break;
	}

	public void IncreaseLevel()
	{
	}

	public void ContinueGame()
	{
	}

	public void RestartGame(int levelNum)
	{
	}

	public void QuitToMainMenu()
	{
	}

	public void QuitToMainMenu(string reason)
	{
	}

	public void QuitToMainMenuClearStuff()
	{
	}

	public void LoadScene(string sceneName)
	{
	}

	public IEnumerator WaitForEveryoneToFinishLevel()
	{
		yield break;
	}

	public IEnumerator WaitForEveryoneToSelectCharacter(int levelNum)
	{
		yield break;
	}

	public void SetNextLevelSkinHair()
	{
	}
}
