/*
 * Boots each game scene and then acts as the shared hub that other components reach through the
 * static gameController reference. Awake finds or creates the persistent helpers, caches scene
 * objects, normalises the mode flags, may migrate save files, and then starts Awake2. On consoles
 * Awake2 waits for settings and unlock data, then calls Awake3, which applies session settings,
 * networking and command-line options before starting WaitForRealStart and calling RealStart.
 * After a short delay WaitForRealStart creates the players through CreateMultPlayerAgent, which
 * runs RealAwake and AwakenObjects and so hands off to level loading. The public lists and
 * dictionaries are registries of live objects, read by the Get helpers and scanned by the
 * ownership and enforcer alerts. Every LateUpdate, SetTimeScale merges the main, secondary and
 * freeze-frame scales into Time.timeScale.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using Steamworks;
using Google2u;

public class GameController : MonoBehaviour {
    /// <summary>
    /// Singleton reference, assigned as the first action of Awake, so it holds whichever instance
    /// ran Awake last. Several lines below read sessionDataBig through it instead of through this,
    /// which is the same object once Awake has run.
    /// </summary>
    public static GameController gameController;
    PermanentStarter permanentStarter;

    /// <summary>
    /// Logged at startup. SetVersionText hides both version texts when this contains "special" and
    /// otherwise prints it in the visible one.
    /// </summary>
    public string version;
    public string versionDate;
    /// <summary>
    /// Startup branches heavily on this. When false, Awake clears the inspector mode and controller
    /// flags and Awake3 copies audio, display and gameplay settings from the session. When true,
    /// the inspector values are kept (with the modes made exclusive), vSync is turned off, freeze
    /// frames are disabled and unlocks come from the debug path.
    /// </summary>
    public bool debugMode = false;
    public bool debugControls = false;
    public bool showDebugInfo = false;
    /// <summary>
    /// When set, SetTimeScale does nothing at all, so Time.timeScale, sound pitches, the physics
    /// step and freeze-frame countdowns are left exactly as they are.
    /// </summary>
    public bool screenshotMode = false;
    public bool betaBranch = false;
    public bool alphasMode = false;
    /// <summary>
    /// freeVersion, demoMode and unlockAtStart each make Awake2 unlock everything after the saved
    /// unlocks are loaded. freeVersion also selects the full version block in SetVersionText when
    /// neither co-op nor multiplayer is on.
    /// </summary>
    public bool freeVersion = false;
    /// <summary>
    /// Console builds skip cursor changes, the Documents migration, command-line parsing and
    /// network manager creation. Awake2 also waits on them for settings and unlock loads that
    /// finish in later frames.
    /// </summary>
    public bool consoleVersion = false;
    public bool switchVersion = false;
    public bool xboxVersion = false;
    public bool ps4Version = false;
    public bool chineseVersion = false;
    public bool demoMode = false;
    public bool twitchMode = false;
    public bool arcadeMode = false;
    public bool translationFiles = false;
    public bool showFPS = false;
    public bool unlockAtStart = false;
    /// <summary>
    /// Awake makes these modes exclusive in debug mode and clears them otherwise. Once a game has
    /// started, SetControllersAndLighting copies co-op and four-player from the session. coopMode
    /// adds a second local agent and fourPlayerMode adds agents 2 to 4, each with its own GUI set.
    /// </summary>
    public bool multiplayerMode = false;
    public bool coopMode = false;
    public bool fourPlayerMode = false;
    public bool player1Joy = false;
    public bool startInHomeBase = false;

    /// <summary>
    /// Replaced by sessionDataBig.nextLevelType in Awake3, and again in CreateMultPlayerAgent,
    /// whenever that is non-empty. The values this class compares against include "Attract",
    /// "HomeBase" and "Tutorial".
    /// </summary>
    public string levelType;
    public int levelTheme;
    /// <summary>
    /// SetControllersAndLighting only ever writes "Full", "Med" or "None" here. RealAwake picks the
    /// darker ambient light for "Full" and "Med" and the brighter one for anything else.
    /// </summary>
    public string lightingType = "Full";
    public int levelShape;
    public bool holeLevel = false;
    public string levelFeeling;
    public bool level6Ready = false;

    public bool basicSpawns = false;
    public string staticChunk;
    public int staticChunkDifficulty;
    public string scenario;
    public int seedNum = 0;
    public string seedString;

    public bool objectPools = false;
    public bool agentPools = false;

    public int __________________;

    public float musicVolume;
    public float SFXVolume;
    public bool musicOn = false;
    public bool SFXOn = false;

    public string originalLevelFeeling;
    public bool noSceneChanges = false;
    public bool loadPoolsScene = false;
    public bool level4Ready = false;
    public bool level5Ready = false;

    public bool player2Joy = false;

    /// <summary>
    /// When set, RealAwake shrinks player 1 to 0.66 of its size on x and y and leaves z at 1.
    /// </summary>
    public bool scaledDown = false;
    public bool allChunks = false;

    public bool activePooling = false;
    public bool usingMyDocuments = false;

    public MainGUI mainGUIPrefab;
    public WorldSpaceGUI worldSpaceGUIPrefab;
    public NonClickableGUI nonClickableGUIPrefab;
    public GameObject chunkLeashPrefab;
    public NetworkManager networkManagerPrefab;
    public GameResources gameResourcesPrefab;
    public AudioHandler audioHandlerPrefab;
    public ChunkLoad chunkLoadPrefab;
    public ChunkLoadBasic chunkLoadBasicPrefab;
    public ConsoleFunctions consoleFunctionsPrefab;
    public XboxFunctions xboxFunctionsPrefab;
    public PS4Functions ps4FunctionsPrefab;

    public Font munroFont;
    public Font joystixFont;
    public Font aansaFont;
    public Font accentFont;
    public Font russianFont;
    public Font polishFont;

    public bool macVersion = false;
    public bool linuxVersion = false;

    public GameObject scriptObject;

    /// <summary>
    /// rnd and randomSelection are both set in Awake to the same RandomSelection component on
    /// scriptObject, so either name reaches the same generator state.
    /// </summary>
    public RandomSelection rnd;

    public float timeSinceLoad = 0;

    public bool cinematic = false;

    public bool pvp = false;

    public static int testGlobal;
    public int testGlobal2;

    public bool loadComplete = false;

    public bool loadCompleteEarly = false;
    public bool loadCompleteReally = false;
    public bool finishedLevel = false;
    /// <summary>
    /// Chooses the camera logic in ScreenShake and ScreenBump. When set, each local player's own
    /// camera (S1 to S4) reacts instead of the shared cameraScript.
    /// </summary>
    public bool splitScreen = false;

    public bool levelEnded = false;
    public Agent ghostPlayer;

    public Agent finishedLevelPlayer;

    /// <summary>
    /// Pool of ten spare agents filled by SpawnDummyAndBackupAgents, each flagged
    /// availableBackupAgent. Like backupAgent1 to backupAgent4, they are removed from agentDic,
    /// agentList and playfieldObjectDic, but unlike the dummy they are not removed from
    /// agentDicWithBackups or agentListWithBackups.
    /// </summary>
    public List<Agent> backupAgent0 = new List<Agent>();
    public Agent backupAgent1;
    public Agent backupAgent2;
    public Agent backupAgent3;
    public Agent backupAgent4;

    /// <summary>
    /// Awake3 forces both split-screen modes to "Full" whenever the main camera's aspect is outside
    /// 1.7 to 1.8; a 16:9 screen is about 1.78. Otherwise the saved session values are used.
    /// </summary>
    public string splitScreenMode = "FullAndSplit";
    public string splitScreenModeFourPlayer = "Full";

    public bool screenShakeDisabled = false;
    public bool freezeFramesDisabled = false;
    public bool damageNumbersDisabled = false;
    public bool objectGlowDisabled = false;
    public bool autoSortInventory = true;
    public bool bloodEnabled = true;

    public bool gameEventsStarted = false;

    public bool clientLevelChange;

    public bool canalHoles = false;

    public bool pauseOnMenus;

    public int mainGUICount;
    public int worldSpaceGUICount;
    public int nonClickableGUICount;

    public int playfieldObjectCount;
    public int agentCount;
    public int bulletCount;
    public int itemCount;
    public int noiseCount;
    public int invItemCount;
    public int objectRealCount;
    public int chestCount;
    public int spawnerCount;
    public int floorPenaltiesCount;
    public int lightRealCount;

    public bool waitingForHostToSelect;
    public bool justFinishedTutorial;
    public bool tutorialSeeDoctor;

    public bool clientControlling;
    public int loadedPlayerColor;
    public bool clientRestoringCharacter;
    public bool clientRestoringCharacterFail;
    public bool loadedClientData;
    public Agent playerAgent;
    public Agent playerAgent2;
    public Agent playerAgent3;
    public Agent playerAgent4;
    public Agent dummyAgent;
    public List<GameObject> wallsList = new List<GameObject>();
    /// <summary>
    /// Registry keyed by UID, read by GetPlayfieldObject and the typed getters below. The
    /// title-screen placeholder agent, the dummy agent and every backup agent are removed from it
    /// by UID, so their ids do not resolve here.
    /// </summary>
    public Dictionary<int, PlayfieldObject> playfieldObjectDic = new Dictionary<int, PlayfieldObject>();
    /// <summary>
    /// agentDic and agentList hold agents keyed by agentID. The WithBackups collections are
    /// separate objects; of the spares, SpawnDummyAndBackupAgents removes only the dummy from them.
    /// </summary>
    public Dictionary<int, Agent> agentDic = new Dictionary<int, Agent>();
    public Dictionary<int, Agent> agentDicWithBackups = new Dictionary<int, Agent>();
    public List<Agent> agentList = new List<Agent>();
    public List<Agent> agentListWithBackups = new List<Agent>();
    /// <summary>
    /// OwnCheck, EnforcerAlert and EnforcerAlertAttack scan this list, so only agents in it react
    /// to those events. OwnCheckPosition scans agentList instead.
    /// </summary>
    public List<Agent> activeBrainAgentList = new List<Agent>();
    public List<Agent> agentFixedUpdateList = new List<Agent>();
    public List<int> activeBrainAgentListIDs = new List<int>();
    public List<Agent> lastSawAgentList = new List<Agent>();
    public List<Agent> deadAgentList = new List<Agent>();
    public List<Agent> butlerBotList = new List<Agent>();
    public Dictionary<int, Bullet> bulletDic = new Dictionary<int, Bullet>();
    public List<Bullet> bulletList = new List<Bullet>();
    public List<ParticleEffect> particleEffectsList = new List<ParticleEffect>();
    public List<Explosion> explosionList = new List<Explosion>();
    public List<Gas> gasesList = new List<Gas>();
    public Dictionary<int, Item> itemDic = new Dictionary<int, Item>();
    public List<Item> itemList = new List<Item>();
    public List<Item> wreckageList = new List<Item>();
    public List<GameObject> wreckageList2 = new List<GameObject>();
    public List<Item> moneyList = new List<Item>();
    public List<Item> weaponList = new List<Item>();
    public List<PlayfieldObject> objectModifyEnvironmentList = new List<PlayfieldObject>();
    public Dictionary<int, Noise> noiseDic = new Dictionary<int, Noise>();
    public List<Noise> noiseList = new List<Noise>();
    public List<QuestMarker> questMarkerList = new List<QuestMarker>();
    public List<QuestMarkerSmall> questMarkerSmallList = new List<QuestMarkerSmall>();
    public List<WeaponSelectImage> weaponSelectImageList = new List<WeaponSelectImage>();
    public Dictionary<int, InvItem> invItemDic = new Dictionary<int, InvItem>();
    public List<ObjectReal> objectRealList = new List<ObjectReal>();
    public List<ObjectReal> objectRealListActive = new List<ObjectReal>();
    public List<ObjectReal> objectRealListAnimator = new List<ObjectReal>();
    public List<ObjectReal> objectRealListAnimatedSprite = new List<ObjectReal>();
    public List<ObjectReal> objectRealListUpdate = new List<ObjectReal>();
    public List<ObjectReal> objectRealListLateUpdate = new List<ObjectReal>();
    public List<ObjectReal> objectRealListWithDestroyed = new List<ObjectReal>();
    public Dictionary<int, ObjectReal> chestDic = new Dictionary<int, ObjectReal>();
    public List<ObjectReal> objectRealListTemp = new List<ObjectReal>();
    public List<ObjectReal> chestList = new List<ObjectReal>();
    public List<Window> windowList = new List<Window>();
    public List<PatrolPoint> patrolPointList = new List<PatrolPoint>();
    public List<Hole> holeList = new List<Hole>();
    public List<ConveyorBelt> conveyorBeltList = new List<ConveyorBelt>();
    public List<LockdownWall> lockdownWallList = new List<LockdownWall>();
    public List<FactoryItem> factoryItemList = new List<FactoryItem>();
    public List<ObjectSprite> extraObjectSprites = new List<ObjectSprite>();
    public Dictionary<int, Spawner> spawnerDic = new Dictionary<int, Spawner>();
    public List<SpawnerBasic> spawnerBasicList = new List<SpawnerBasic>();
    public List<GameObject> floorPenaltiesList = new List<GameObject>();
    public List<GameObject> ownerPropertyList = new List<GameObject>();
    public List<ColliderInfo> collidersList = new List<ColliderInfo>();
    public List<LightReal> lightRealsList = new List<LightReal>();
    public List<LightReal> lightRealsAmbientList = new List<LightReal>();
    public List<Agent> playerAgentList = new List<Agent>();
    public List<PlayfieldObject> importantObjectList = new List<PlayfieldObject>();
    public List<Danger> dangerList = new List<Danger>();
    public List<Danger> dangerListNoCollider = new List<Danger>();
    public List<SoundHelper> soundHelperList = new List<SoundHelper>();
    public List<Fire> firesList = new List<Fire>();
    public List<Water> watersList = new List<Water>();
    public List<BombFalling> bombsFallingList = new List<BombFalling>();
    public List<GameObject> floorDecalsList = new List<GameObject>();
    public List<ObjectInfo> objectInfoList = new List<ObjectInfo>();
    public List<ObjectInfo> objectInfoListAll = new List<ObjectInfo>();
    public List<StatusText> statusTextList = new List<StatusText>();
    public List<ButtonHelper> buttonHelpersList = new List<ButtonHelper>();
    public List<MenuButtonHelper> menuButtonHelpersList = new List<MenuButtonHelper>();
    public List<GameObject> lightObstacles = new List<GameObject>();
    public List<Vector2> lightObstaclePositions = new List<Vector2>();
    public List<GameObject> lightSprites = new List<GameObject>();
    public List<Vector2> lightSpritePositions = new List<Vector2>();
    public List<string> syringesIdentified = new List<string>();
    public List<SyringeReference> syringeReferences = new List<SyringeReference>();
    public List<string> syringeColorsAvailable = new List<string>();

    public ConsoleFunctions consoleFunctions;

    public string floorName;
    public string floorNameNum;

    /// <summary>
    /// Awake sets both fields to the very list objects held by sessionDataBig, not to copies, so a
    /// change made through either name is visible through the other.
    /// </summary>
    public List<string> challenges = new List<string>();
    public List<string> originalChallenges = new List<string>();

    /// <summary>
    /// The dictionary indexer throws KeyNotFoundException for an unknown UID rather than returning
    /// null. Callers that may pass a removed or spare agent's UID must check first.
    /// </summary>
    public PlayfieldObject GetPlayfieldObject(int id){
        return playfieldObjectDic[id];
    }

    /// <summary>
    /// Each typed getter looks the UID up in playfieldObjectDic and casts it, so an id that belongs
    /// to another kind of object throws InvalidCastException. GetSpawner is the exception and reads
    /// spawnerDic.
    /// </summary>
    public Agent GetAgent(int id) {
        return (Agent)playfieldObjectDic[id];
    }

    public Bullet GetBullet(int id) {
        return (Bullet)playfieldObjectDic[id];
    }

    public Item GetItem(int id) {
        return (Item)playfieldObjectDic[id];
    }

    public ObjectReal GetObjectReal(int id) {
        return (ObjectReal)playfieldObjectDic[id];
    }

    public Spawner GetSpawner(int id) {
        return spawnerDic[id];
    }

    public NetworkManagerExtra networkManagerExtra;

    public RandomSelection randomSelection;
    public PlayerControl playerControl;
    public LoadLevel loadLevel;
    public ChunkLoad chunkLoad;
    public ChunkLoadBasic chunkLoadBasic;
    public ReadChunks readChunks;
    public BasicSpawn basicSpawn;
    public BasicWall basicWall;
    public BasicFloor basicFloor;
    public BasicAgent basicAgent;
    public BasicObject basicObject;
    public BasicItem basicItem;
    public BasicLight basicLight;
    public BasicPatrolPoint basicPatrolPoint;
    public TileInfo tileInfo;
    public Quests quests;
    public SpawnerMain spawnerMain;
    public AudioHandler audioHandler;
    public AudioSource musicPlayer;
    public GameResources gameResources;
    public LevelTransition levelTransition;
    public MouseCursorSet mouseCursorSet;
    public FPSCounter fpsCounter;
    public Timer timer;
    public SaveLoad saveLoad;
    public SaveGame saveGame;
    public SessionData sessionData;
    public SessionDataBig sessionDataBig;
    public Unlocks unlocks;
    public PoolsScene poolsScene;
    public Stats stats;
    public DialogueBox dialogueBox;
    public Cinematics cinematics;
    public Tutorial tutorial;
    public Ending ending;
    public AlienFX alienFX;
    public Updater updater;
    public AnalyticsFunctions analyticsFunctions;
    public Movie movie;
    public LevelFeelings levelFeelingsScript;
    public TwitchFunctions twitchFunctions;
    public CameraScript cameraScript;
    public GameObject cameraContainer;
    public CameraScript cameraScriptS1;
    public GameObject cameraContainerS1;
    public CameraScript cameraScriptS2;
    public GameObject cameraContainerS2;
    public CameraScript cameraScriptS3;
    public GameObject cameraContainerS3;
    public CameraScript cameraScriptS4;
    public GameObject cameraContainerS4;
    public MainGUI mainGUI;
    public MainGUI mainGUI2;
    public MainGUI mainGUI3;
    public MainGUI mainGUI4;
    public MenuGUI menuGUI;
    public WorldSpaceGUI worldSpaceGUI;
    public WorldSpaceGUI worldSpaceGUI2;
    public WorldSpaceGUI worldSpaceGUI3;
    public WorldSpaceGUI worldSpaceGUI4;
    public Transform worldSpaceGUIMainTr;
    public Transform worldSpaceGUIP1Tr;
    public Transform worldSpaceGUIP2Tr;
    public Transform worldSpaceGUIP3Tr;
    public Transform worldSpaceGUIP4Tr;
    public Transform worldSpaceGUIAltTr;
    public NonClickableGUI nonClickableGUI;
    public NonClickableGUI nonClickableGUI2;
    public NonClickableGUI nonClickableGUI3;
    public NonClickableGUI nonClickableGUI4;
    public NonClickableGUI nuggetDisplay;
    public ProTip proTip;
    public Minimap minimap;
    public Minimap minimapBig;
    public Clock clock;
    public Text versionText;
    public Text versionText2;
    public Text dailyRunText;
    public StartingPoint startingPoint;
    public ExitPoint exitPoint;
    public Elevator elevatorUp;
    public Elevator elevatorDown;
    public NameDB nameDB;
    public AgentNameDB AgentNames;
    public ItemNameDB ItemNames;
    public ObjectNameDB ObjectNames;
    public StatusEffectNameDB StatusEffectNames;
    public InterfaceNameDB InterfaceNames;
    public DialogueNameDB DialogueNames;
    public DescriptionNameDB DescriptionNames;
    public UnlockNameDB UnlockNames;
    public GameObject invButton;
    public GameObject characterButton;
    public GameObject questButton;
    public Multiplayer multiplayer;
    public Chatlog chatLog;

    /// <summary>
    /// True on the host, and set in Awake3 for every non-multiplayer session. OwnCheck and
    /// OwnCheckPosition only run their checks here, and AwakenObjects loads the level directly only
    /// when this is set.
    /// </summary>
    public bool serverPlayer = false;
    public Agent hostPlayer;
    public bool changeFont = false;
    public bool hideCursor;
    public bool levelHasGlassWall;
    public bool lockdown;
    public bool wanderersNeedRepath;
    public bool justEndedLockdown;
    public GameObject edgeColliders;
    public bool stopThreeDSounds;
    public bool levelTransitioning;
    public bool mustDoSceneChange;
    public bool didWaitForRealStart;

    public GameObject agentsNest;
    public GameObject itemsNest;
    public GameObject wreckageNest;
    public GameObject objectRealsNest;
    public GameObject patrolPointsNest;
    public GameObject bulletsNest;
    public GameObject explosionsNest;
    public GameObject firesNest;
    public GameObject gasesNest;
    public GameObject bombsFallingNest;
    public GameObject noisesNest;
    public GameObject lightsNest;
    public GameObject particleEffectsNest;
    public GameObject spawnersNest;
    public GameObject soundHelpersNest;
    public GameObject wallsNest;
    public GameObject holesNest;
    public GameObject chunksNest;
    public GameObject dangersNest;
    public GameObject floorPenaltiesNest;
    public GameObject objectInfoNestP1;
    public GameObject objectInfoNestP2;
    public GameObject objectInfoNestP3;
    public GameObject objectInfoNestP4;
    public GameObject questMarkerNest;
    public GameObject agentHealthBarNest;
    public GameObject operatingBarNest;
    public GameObject playerIndicatorNest;

    public Shader normalShader;
    public Shader litShader;
    public Shader lightUpShader;

    public Color32 normalColor;
    public Color32 darkerColor;
    public Color32 lightUpColor;
    public Color32 brightColor;
    public Color32 flashColor;
    public Color32 burntColor;
    public Color32 frozenColor;

    public bool clearDataBuild = false;

    /// <summary>
    /// Created in Awake3 only when the session uses Steam. The registrations are kept in fields so
    /// that they stay referenced for as long as this component lives.
    /// </summary>
    protected Callback<GameLobbyJoinRequested_t> gameLobbyJoinRequested;
    protected Callback<LobbyDataUpdate_t> Callback_lobbyInfo;

    public bool waitingForSaveLoad;
    public bool awakenedObjects = false;

    /// <summary>
    /// Set at the end of Awake to choose the unlock load Awake2 performs: the normal saved-data
    /// load, or the debug path that loads initial unlocks and unlocks everything. Both stay false
    /// once sessionDataBig.loaded is true, so later scenes load nothing.
    /// </summary>
    bool doLoadUnlockData;
    bool doLoadUnlockDataDebug;

    /// <summary>
    /// Lobby named by a Steam invite or by the connect_lobby argument. OnGetLobbyInfo ignores data
    /// updates while this is still CSteamID.Nil.
    /// </summary>
    private CSteamID inviteLobby;

    /// <summary>
    /// mainTimeScale is the normal scale. secondaryTimeScale overrides it while it is not -1 and
    /// mainTimeScale is not 0. freezeFrame counts down while it is not -1 and holds time at zero
    /// during that countdown. prevTimeScale is the scale applied last frame, so pitch and physics
    /// are only updated when the scale changes.
    /// </summary>
    public float selectedTimeScale = 1;
    public float mainTimeScale = 1;
    public float secondaryTimeScale = -1;
    public float prevTimeScale = 0;
    public float freezeFrame = -1;
    public bool justEndedFreezeFrame;

    /// <summary>
    /// Must run before the rest of startup, because it sets the singleton and fills the references
    /// that Awake2, Awake3 and the later calls dereference without checks. Shared helpers are found
    /// by object name and created from prefabs only when absent; RealAwake is called on them in
    /// both cases, so they are initialised whether they came from the scene or were just created.
    /// </summary>
    void Awake() {
        Debug.Log("------- LOADED SCENE -------");
        Debug.Log(version);
        gameController = this;

        scriptObject = GameObject.Find("ScriptObject");

        permanentStarter = PermanentStarter.permanentStarter;

        // When a GameResources object already exists, the static GameResources.gameResources
        // instance is used rather than the found object. Both paths call RealAwake before
        // SetupDics.
        if (GameObject.Find("GameResources") == null) {
            Debug.Log("Instantiate GameResources");
            gameResources = Instantiate(gameResourcesPrefab);
            gameResources.name = "GameResources";
            gameResources.RealAwake();
            gameResources.SetupDics();
        } else {
            gameResources = GameResources.gameResources;
            gameResources.RealAwake();
            gameResources.SetupDics();
        }

        // ChunkLoadBasic, and the basic spawn components read from it further down, are only set
        // up when basicSpawns is on. Otherwise those fields stay null, and AwakenObjects skips
        // their GetInfo calls under the same flag.
        if (basicSpawns) {
            if (GameObject.Find("ChunkLoadBasic") == null){
                Debug.Log("Instantiate ChunkLoadBasic");
                chunkLoadBasic = Instantiate(chunkLoadBasicPrefab);
                chunkLoadBasic.name = "ChunkLoadBasic";
                chunkLoadBasic.RealAwake();
            } else {
                chunkLoadBasic = GameObject.Find("ChunkLoadBasic").GetComponent<ChunkLoadBasic>();
                chunkLoadBasic.RealAwake();
            }
        }

        if (GameObject.Find("ChunkLoad") == null){
            Debug.Log("Instantiate ChunkLoad");
            chunkLoad = Instantiate(chunkLoadPrefab);
            chunkLoad.name = "ChunkLoad";
            chunkLoad.RealAwake();
        } else {
            chunkLoad = GameObject.Find("ChunkLoad").GetComponent<ChunkLoad>();
            chunkLoad.RealAwake();
        }

        if (GameObject.Find("AudioHandler") == null) {
            Debug.Log("Instantiate AudioHandler");
            audioHandler = Instantiate(audioHandlerPrefab);
            audioHandler.name = "AudioHandler";
            soundHelpersNest = GameObject.Find("SoundHelpers");
            audioHandler.RealAwake();
            audioHandler.SetupDics();
        } else {
            audioHandler = GameObject.Find("AudioHandler").GetComponent<AudioHandler>();
            soundHelpersNest = GameObject.Find("SoundHelpers");
            audioHandler.RealAwake();
            audioHandler.SetupDics();
        }

        gameResources.gc = this;

        if (basicSpawns) {
            readChunks = chunkLoadBasic.GetComponent<ReadChunks>();
            basicSpawn = chunkLoadBasic.GetComponent<BasicSpawn>();
            basicWall = chunkLoadBasic.GetComponent<BasicWall>();
            basicFloor = chunkLoadBasic.GetComponent<BasicFloor>();
            basicAgent = chunkLoadBasic.GetComponent<BasicAgent>();
            basicObject = chunkLoadBasic.GetComponent<BasicObject>();
            basicItem = chunkLoadBasic.GetComponent<BasicItem>();
            basicLight = chunkLoadBasic.GetComponent<BasicLight>();
            basicPatrolPoint = chunkLoadBasic.GetComponent<BasicPatrolPoint>();
        }

        updater = scriptObject.GetComponent<Updater>();
        levelTransition = scriptObject.GetComponent<LevelTransition>();

        sessionData = GameObject.Find("SessionData").GetComponent<SessionData>();
        sessionDataBig = GameObject.Find("SessionDataBig").GetComponent<SessionDataBig>();

        versionText = GameObject.Find("VersionText").GetComponent<Text>();
        versionText2 = GameObject.Find("VersionText2").GetComponent<Text>();

        // Logs the session's mutators comma separated, with no separator after the last one, and
        // logs nothing when there are none. For the list A, B it logs "Mutators: A, B".
        string tempBase;
        if (sessionDataBig.challenges.Count != 0) {
            tempBase = "Mutators: ";
            for (int k = 0; k < sessionDataBig.challenges.Count; k++) {
                tempBase += sessionDataBig.challenges[k];
                if (k < sessionDataBig.challenges.Count - 1) {
                    tempBase += ", ";
                }
            }
            Debug.Log(tempBase);
        }

        // Outside debug mode the inspector flags are cleared, so that modes and controllers come
        // from session data later; four-player survives only in demo mode. In debug mode the modes
        // are made exclusive: multiplayer clears co-op and four-player, and co-op clears
        // four-player.
        if (!debugMode) {
            coopMode = false;
            multiplayerMode = false;
            if (!demoMode) {
                fourPlayerMode = false;
            }
            player1Joy = false;
            startInHomeBase = false;
        } else {
            if (multiplayerMode == true) {
                coopMode = false;
                fourPlayerMode = false;
            }
            if (coopMode == true) {
                fourPlayerMode = false;
            }
        }

        SetCursorLocked(false);
        // Console builds get a ConsoleFunctions instance, created or found, and initialised here;
        // on other builds consoleFunctions stays null. The cursor is hidden directly because
        // SetCursorLocked and SetCursorVisible do nothing on consoles.
        if (consoleVersion) {
            if (GameObject.Find("ConsoleFunctions") == null) {
                Debug.Log("Instantiate ConsoleFunctions");
                consoleFunctions = Instantiate(consoleFunctionsPrefab);
                consoleFunctions.name = "ConsoleFunctions";
            } else {
                consoleFunctions = GameObject.Find("ConsoleFunctions").GetComponent<ConsoleFunctions>();
            }
            consoleFunctions.RealAwake();
            versionText.gameObject.SetActive(false);
            Cursor.visible = false;
        }
        // Debug console builds put player 1 on a controller, undoing the reset made just above.
        if (debugMode && consoleVersion) {
            player1Joy = true;
        }

        rnd = scriptObject.GetComponent<RandomSelection>();
        loadLevel = scriptObject.GetComponent<LoadLevel>();
        saveLoad = scriptObject.GetComponent<SaveLoad>();
        saveGame = scriptObject.GetComponent<SaveGame>();
        unlocks = scriptObject.GetComponent<Unlocks>();
        nameDB = scriptObject.GetComponent<NameDB>();
        spawnerMain = scriptObject.GetComponent<SpawnerMain>();
        playerControl = scriptObject.GetComponent<PlayerControl>();

        challenges = sessionDataBig.challenges;
        originalChallenges = sessionDataBig.originalChallenges;

        randomSelection = scriptObject.GetComponent<RandomSelection>();
        chunkLoad.gc = this;
        audioHandler.gc = this;

        tileInfo = scriptObject.GetComponent<TileInfo>();
        quests = scriptObject.GetComponent<Quests>();
        musicPlayer = scriptObject.GetComponent<AudioSource>();
        mouseCursorSet = scriptObject.GetComponent<MouseCursorSet>();

        mainGUI = GameObject.Find("MainGUI").GetComponent<MainGUI>();
        fpsCounter = mainGUI.transform.Find("FPSCounter").GetComponent<FPSCounter>();
        timer = mainGUI.transform.Find("Timer").GetComponent<Timer>();
        stats = scriptObject.GetComponent<Stats>();
        cinematics = scriptObject.GetComponent<Cinematics>();
        tutorial = scriptObject.GetComponent<Tutorial>();
        ending = scriptObject.GetComponent<Ending>();
        alienFX = scriptObject.GetComponent<AlienFX>();
        dialogueBox = GameObject.Find("DialogueBox").GetComponent<DialogueBox>();
        analyticsFunctions = scriptObject.GetComponent<AnalyticsFunctions>();
        movie = GameObject.Find("Movie").GetComponent<Movie>();
        // The movie camera is turned off in every case except a non-console demo build.
        if (consoleVersion || !demoMode) {
            GameObject.Find("MovieCamera").gameObject.SetActive(false);
        }
        levelFeelingsScript = scriptObject.GetComponent<LevelFeelings>();
        twitchFunctions = scriptObject.GetComponent<TwitchFunctions>();

        // The first child of each container must carry a CameraScript, otherwise GetComponent
        // returns null and later RealAwake calls throw. S1 to S4 are the per-player cameras that
        // ScreenShake and ScreenBump use when splitScreen is set.
        cameraContainer = GameObject.Find("CameraContainer");
        cameraScript = cameraContainer.transform.GetChild(0).GetComponent<CameraScript>();
        cameraContainerS1 = GameObject.Find("CameraContainerS1");
        cameraScriptS1 = cameraContainerS1.transform.GetChild(0).GetComponent<CameraScript>();
        cameraContainerS2 = GameObject.Find("CameraContainerS2");
        cameraScriptS2 = cameraContainerS2.transform.GetChild(0).GetComponent<CameraScript>();
        cameraContainerS3 = GameObject.Find("CameraContainerS3");
        cameraScriptS3 = cameraContainerS3.transform.GetChild(0).GetComponent<CameraScript>();
        cameraContainerS4 = GameObject.Find("CameraContainerS4");
        cameraScriptS4 = cameraContainerS4.transform.GetChild(0).GetComponent<CameraScript>();

        worldSpaceGUI = GameObject.Find("WorldSpaceGUI").GetComponent<WorldSpaceGUI>();
        nonClickableGUI = GameObject.Find("NonClickableGUI").GetComponent<NonClickableGUI>();

        // Demo builds drive the menu from the DemoMenu child and every other build from MainMenu.
        // Both are looked up under the main GUI.
        if (demoMode) {
            menuGUI = mainGUI.transform.Find("DemoMenu").GetComponent<MenuGUI>();
        } else {
            menuGUI = mainGUI.transform.Find("MainMenu").GetComponent<MenuGUI>();
        }

        // GameObject.Find returns null when an object is not in the scene, so the following
        // GetComponent throws NullReferenceException. The empty catch stops the lookup at the
        // first absent GUI and leaves the fields after it unassigned, which lets scenes without
        // the extra player GUIs start.
        try {
            mainGUI2 = GameObject.Find("MainGUI2").GetComponent<MainGUI>();
            nonClickableGUI2 = GameObject.Find("NonClickableGUI2").GetComponent<NonClickableGUI>();
            worldSpaceGUI2 = GameObject.Find("WorldSpaceGUI2").GetComponent<WorldSpaceGUI>();
        }
        catch {

        }

        try {
            mainGUI2 = GameObject.Find("MainGUI2").GetComponent<MainGUI>();
            nonClickableGUI2 = GameObject.Find("NonClickableGUI2").GetComponent<NonClickableGUI>();
            worldSpaceGUI2 = GameObject.Find("WorldSpaceGUI2").GetComponent<WorldSpaceGUI>();

            mainGUI3 = GameObject.Find("MainGUI3").GetComponent<MainGUI>();
            nonClickableGUI3 = GameObject.Find("NonClickableGUI3").GetComponent<NonClickableGUI>();
            worldSpaceGUI3 = GameObject.Find("WorldSpaceGUI3").GetComponent<WorldSpaceGUI>();

            mainGUI4 = GameObject.Find("MainGUI4").GetComponent<MainGUI>();
            nonClickableGUI4 = GameObject.Find("NonClickableGUI4").GetComponent<NonClickableGUI>();
            worldSpaceGUI4 = GameObject.Find("WorldSpaceGUI4").GetComponent<WorldSpaceGUI>();
        }
        catch {

        }

        worldSpaceGUIMainTr = GameObject.Find("WorldSpaceGUIMain").transform;
        worldSpaceGUIP1Tr = GameObject.Find("WorldSpaceGUIP1").transform;
        worldSpaceGUIP2Tr = GameObject.Find("WorldSpaceGUIP2").transform;
        worldSpaceGUIP3Tr = GameObject.Find("WorldSpaceGUIP3").transform;
        worldSpaceGUIP4Tr = GameObject.Find("WorldSpaceGUIP4").transform;
        worldSpaceGUIAltTr = GameObject.Find("WorldSpaceGUIAlt").transform;

        nuggetDisplay = GameObject.Find("NuggetDisplay").GetComponent<NonClickableGUI>();

        proTip = GameObject.Find("ProTip").GetComponent<ProTip>();

        minimap = GameObject.Find("Minimap").GetComponent<Minimap>();
        minimapBig = GameObject.Find("MinimapBig").GetComponent<Minimap>();

        clock = GameObject.Find("Clock").GetComponent<Clock>();
        dailyRunText = GameObject.Find("DailyRunText").GetComponent<Text>();

        // All the localisation tables are components on one database object, so each must be
        // attached there for its field to be non-null.
        GameObject tempObject = GameObject.Find("Google2uDatabase").gameObject;
        AgentNames = tempObject.GetComponent<AgentNameDB>();
        ItemNames = tempObject.GetComponent<ItemNameDB>();
        ObjectNames = tempObject.GetComponent<ObjectNameDB>();
        StatusEffectNames = tempObject.GetComponent<StatusEffectNameDB>();
        InterfaceNames = tempObject.GetComponent<InterfaceNameDB>();
        DialogueNames = tempObject.GetComponent<DialogueNameDB>();
        DescriptionNames = tempObject.GetComponent<DescriptionNameDB>();
        UnlockNames = tempObject.GetComponent<UnlockNameDB>();

        chatLog = mainGUI.transform.Find("Chatlog").GetComponent<Chatlog>();

        // Container objects that group spawned objects of each kind. They are found by name, so
        // each must exist and be active in the scene. The edge colliders object is found and then
        // switched off straight away.
        agentsNest = GameObject.Find("Agents");
        itemsNest = GameObject.Find("Items");
        wreckageNest = GameObject.Find("Wreckages");
        objectRealsNest = GameObject.Find("ObjectReals");
        patrolPointsNest = GameObject.Find("PatrolPoints");
        bulletsNest = GameObject.Find("Bullets");
        explosionsNest = GameObject.Find("Explosions");
        firesNest = GameObject.Find("Fires");
        gasesNest = GameObject.Find("Gases");
        bombsFallingNest = GameObject.Find("BombsFalling");
        noisesNest = GameObject.Find("Noises");
        lightsNest = GameObject.Find("Lights");
        particleEffectsNest = GameObject.Find("ParticleEffects");
        spawnersNest = GameObject.Find("Spawners");
        wallsNest = GameObject.Find("Walls");
        holesNest = GameObject.Find("Holes");
        dangersNest = GameObject.Find("Dangers");
        chunksNest = GameObject.Find("Chunks");
        floorPenaltiesNest = GameObject.Find("FloorPenalties");
        edgeColliders = GameObject.Find("EdgeColliders");

        edgeColliders.SetActive(false);

        // Each per-player world-space root must hold a Scaler child with an ObjectInfoNest inside
        // it, or these lookups throw.
        objectInfoNestP1 = worldSpaceGUIP1Tr.transform.Find("Scaler").transform.Find("ObjectInfoNest").gameObject;
        objectInfoNestP2 = worldSpaceGUIP2Tr.transform.Find("Scaler").transform.Find("ObjectInfoNest").gameObject;
        objectInfoNestP3 = worldSpaceGUIP3Tr.transform.Find("Scaler").transform.Find("ObjectInfoNest").gameObject;
        objectInfoNestP4 = worldSpaceGUIP4Tr.transform.Find("Scaler").transform.Find("ObjectInfoNest").gameObject;
        questMarkerNest = GameObject.Find("QuestMarkerNest");
        agentHealthBarNest = GameObject.Find("AgentHealthBarNest");
        operatingBarNest = GameObject.Find("OperatingBarNest");
        playerIndicatorNest = GameObject.Find("PlayerIndicatorNest");

        // In debug mode the inspector's level feeling is kept as originalLevelFeeling. Nothing
        // here changes levelFeeling itself.
        if (debugMode) {
            originalLevelFeeling = levelFeeling;
        }

        // A session started with cheat mode enables debug controls even in a non-debug build.
        if (sessionDataBig.cheatMode == true) {
            debugControls = true;
        }

        // nameDB is initialised before the ProTip font is chosen. Awake3 calls nameDB.RealAwake a
        // second time before menuGUI.RealAwake.
        nameDB.RealAwake();
        ChangeFontProtip();
        // File migration and settings loading happen only on the first load of a session outside
        // debug mode. Once sessionDataBig.loaded is true, none of this block runs again.
        if (!sessionDataBig.loaded && !debugMode) {
            if (usingMyDocuments && !consoleVersion) {

                // On Windows, data moves from Application.persistentDataPath into a game folder
                // under the user's Documents. On Mac and Linux the direction is reversed, from
                // that Documents folder into persistentDataPath, and filePath shrinks to "/" so
                // the new paths sit directly under persistentDataPath.
                string filePath = "/Streets of Rogue/";

                string oldPath = Application.persistentDataPath;
                string newPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

                if (macVersion || linuxVersion) {
                    oldPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
                    newPath = Application.persistentDataPath;
                    filePath = "/";
                }

                // Directory creation failures are only logged, so startup goes on. Later file
                // operations under that path then fail on their own and are swallowed by their own
                // catches.
                if (!Directory.Exists(newPath + filePath)) {
                    try {
                        Directory.CreateDirectory(newPath + filePath);
                    }
                    catch {
                        Debug.LogError("Couldn't Create Streets of Rogue directory");
                    }
                }

                //This will copy data into the new My Documents directory from previous location
                if (!Directory.Exists(newPath + filePath + "BackupData/")) {
                    // BackupData not existing is the sign that migration has not run for this
                    // location; that folder is created right after this block, so the copies
                    // happen once. File.Copy without the overwrite flag throws when the target
                    // exists, and every copy swallows its exception, so a file already at the new
                    // location is never replaced.
                    if (Directory.Exists(oldPath) && File.Exists(oldPath + "/TechSettings.dat")) {
                        try {
                            File.Copy(oldPath + "/TechSettings.dat", newPath + filePath + "TechSettings.dat");
                        }
                        catch {

                        }
                    }
                    if (!Directory.Exists(newPath + filePath + "CloudData/")) {
                        try {
                            Directory.CreateDirectory(newPath + filePath + "CloudData/");
                        }
                        catch {
                            Debug.LogError("Couldn't Create CloudData directory");
                        }
                    }
                    if (Directory.Exists(oldPath + "/CloudData/")) {
                        if (File.Exists(oldPath + "/CloudData/GameSettings.dat")) {
                            try {
                                File.Copy(oldPath + "/CloudData/GameSettings.dat", newPath + filePath + "CloudData/GameSettings.dat");
                            }
                            catch {

                            }
                        }
                        if (File.Exists(oldPath + "/CloudData/GameUnlocks.dat")) {
                            try {
                                File.Copy(oldPath + "/CloudData/GameUnlocks.dat", newPath + filePath + "CloudData/GameUnlocks.dat");
                            }
                            catch {

                            }
                        }
                        if (File.Exists(oldPath + "/CloudData/SavedGame.dat")) {
                            try {
                                File.Copy(oldPath + "/CloudData/SavedGame.dat", newPath + filePath + "CloudData/SavedGame.dat");
                            }
                            catch {

                            }
                        }
                    }
                    // Each character folder that holds a file of its own name is copied up one
                    // level, so Characters/Hero/Hero.dat also becomes Characters/Hero.dat. Folders
                    // without such a file are skipped.
                    if (Directory.Exists(newPath + filePath + "Characters/")) {
                        DirectoryInfo files = new DirectoryInfo(newPath + filePath + "Characters/");
                        DirectoryInfo[] folderFiles = files.GetDirectories();
                        for (int i = 0; i < folderFiles.Length; i++) {
                            if (File.Exists(newPath + filePath + "Characters/" + folderFiles[i].Name + "/" + folderFiles[i].Name + ".dat")) {
                                try {
                                    File.Copy(newPath + filePath + "Characters/" + folderFiles[i].Name + "/" + folderFiles[i].Name + ".dat", newPath + filePath + "Characters/" + folderFiles[i].Name + ".dat");
                                }
                                catch {

                                }
                            }
                        }
                    }
                }

                if (!Directory.Exists(newPath + filePath + "BackupData/")) {
                    try {
                        Directory.CreateDirectory(newPath + filePath + "BackupData/");
                    }
                    catch {
                        Debug.LogError("Couldn't Create BackupData directory");
                    }
                }

                // Runs only when the Characters folder had to be created. Mac and Linux builds
                // then copy every file from the old Characters folder as well. Any failure,
                // including the old folder not existing, ends that copy silently, while a failure
                // to create the folder is logged.
                if (!Directory.Exists(newPath + filePath + "Characters/")) {
                    try {
                        Directory.CreateDirectory(newPath + filePath + "Characters/");
                        //Copy old Character files
                        if (macVersion || linuxVersion) {
                            try {
                                DirectoryInfo dir = new DirectoryInfo(oldPath + "/Characters/");

                                FileInfo[] info = dir.GetFiles();

                                for (int i = 0; i < info.Length; i++) {
                                    File.Copy(oldPath + "/Characters/" + info[i].Name, newPath + filePath + "Characters/" + info[i].Name);
                                }
                            }
                            catch {

                            }
                        }
                    }
                    catch {
                        Debug.LogError("Couldn't Create Characters directory");
                    }
                }
            }

            // Settings are read before unlocks. On consoles these reads complete in later frames,
            // and Awake2 waits on loadedSettings and loadedTechSettings before going on.
            saveLoad.SetBuildsToBeCleared();
            unlocks.SetBuildsToBeCleared();

            saveLoad.LoadTechSettings(false);
            saveLoad.LoadSettings(false);

            doLoadUnlockData = true;
        }else if(!sessionDataBig.loaded && debugMode){
            doLoadUnlockDataDebug = true;
        }

        // Awake returns here. The rest of startup runs in the Awake2 coroutine, whose code up to
        // its first yield executes immediately inside this call.
        StartCoroutine(Awake2());
    }

    /// <summary>
    /// Waits only on consoles, and only on a first non-debug load, because there the settings and
    /// unlock data arrive later. On other platforms it runs straight through in the same frame and
    /// calls Awake3.
    /// </summary>
    IEnumerator Awake2() {
        if (!sessionDataBig.loaded && !debugMode && consoleVersion) {
            while (!saveLoad.loadedSettings || !saveLoad.loadedTechSettings) {
                yield return null;
            }
        }

        // The flags are reset to false once consumed, so any later wait on them needs a fresh load
        // to set them again.
        saveLoad.loadedSettings = false;
        saveLoad.loadedTechSettings = false;

        sessionDataBig.RealAwake();
        sessionData.RealAwake();
        if (doLoadUnlockData && !debugMode) {
            unlocks.LoadUnlockData(false);

            // A seasonal unlock is granted when SpecialDate reports the window. Free, demo and
            // unlockAtStart builds then unlock everything on top of the saved data.
            if (SpecialDate("HalloweenWeek")) {
                unlocks.DoUnlock("Zombie", "Agent");
            }

            if (freeVersion || demoMode || unlockAtStart) {
                unlocks.UnlockEverything();
            }
        }else if(debugMode && doLoadUnlockDataDebug){
            unlocks.LoadInitialUnlocks();
            unlocks.UnlockEverything();
        }

        // This console wait also requires doLoadUnlockData, so a debug load never blocks here.
        if (!sessionDataBig.loaded && !debugMode && consoleVersion) {
            while (!unlocks.loadedUnlockData && doLoadUnlockData) {
                yield return null;
            }
        }

        unlocks.loadedUnlockData = false;

        Awake3();
    }

    /// <summary>
    /// Continues startup once the data is loaded. It resolves the language, consumes the pending
    /// level type, copies session settings, sets up networking and command-line options, and then
    /// begins the real start sequence.
    /// </summary>
    void Awake3() {
        // A Chinese build always uses "schinese". On first startup, a console build takes the
        // platform language and falls back to "english" when the platform reports an empty or null
        // value.
        if (chineseVersion) {
            sessionDataBig.gameLanguage = "schinese";
        } else if (menuGUI.firstStartup) {

            if (consoleVersion) {
                sessionDataBig.gameLanguage = consoleFunctions.GetLanguage();
                if (sessionDataBig.gameLanguage == string.Empty || sessionDataBig.gameLanguage == null) {
                    sessionDataBig.gameLanguage = "english";
                }
            } else {
                if (SteamManager.Initialized) {
                    sessionDataBig.gameLanguage = SteamApps.GetCurrentGameLanguage();
                    Debug.Log(sessionDataBig.gameLanguage);
                    if (sessionDataBig.gameLanguage == string.Empty || sessionDataBig.gameLanguage == null) {
                        sessionDataBig.gameLanguage = "english";
                    }
                }
                sessionDataBig.gameLanguage = "english";
            }
        }

        // A language chosen through ChangeLanguage takes effect here, on the next scene: the
        // loaded dialogue is discarded so it is read again in the new language.
        if (sessionDataBig.newLanguageNextLevel) {
            sessionDataBig.newLanguageNextLevel = false;
            sessionDataBig.loadedDialogue = false;
            sessionDataBig.dialogueTypes.Clear();
        }

        // The pending level type is consumed once, except for "Attract". That value is left
        // pending, so every following scene starts in attract mode again.
        if (sessionDataBig.nextLevelType != string.Empty) {
            levelType = sessionDataBig.nextLevelType;
            if (sessionDataBig.nextLevelType != "Attract") {
                sessionDataBig.nextLevelType = string.Empty;
            }
        }

        SetControllersAndLighting();
        ChangeFont();

        if (!debugMode) {
            multiplayerMode = sessionDataBig.multiplayerMode;
            musicOn = sessionDataBig.musicOn;
            musicVolume = sessionDataBig.musicVolume;
            SFXVolume = sessionDataBig.SFXVolume;
            // On a session's first load, music is switched on regardless of the saved value, and
            // that choice is written back to the session.
            if (!sessionDataBig.loaded) {
                musicOn = true;
                sessionDataBig.musicOn = true;
            }
            screenShakeDisabled = sessionDataBig.screenShakeDisabled;
            freezeFramesDisabled = sessionDataBig.freezeFramesDisabled;
            damageNumbersDisabled = sessionDataBig.damageNumbersDisabled;
            objectGlowDisabled = sessionDataBig.objectGlowDisabled;
            autoSortInventory = sessionDataBig.autoSortInventory;
            // Chinese builds always turn blood off, whatever the saved setting says.
            if (chineseVersion) {
                bloodEnabled = false;
            } else {
                bloodEnabled = sessionDataBig.bloodEnabled;
            }
            if (cameraScript.GetComponent<Camera>().aspect < 1.7f || cameraScript.GetComponent<Camera>().aspect > 1.8f) {
                splitScreenMode = "Full";
                splitScreenModeFourPlayer = "Full";
            } else {
                splitScreenMode = sessionDataBig.splitScreenMode;
                splitScreenModeFourPlayer = sessionDataBig.splitScreenModeFourPlayer;
            }
            // A vSyncCount of 1 waits for every display refresh and 0 turns waiting off. Just
            // below, debug builds force it off and console builds force it on, overriding the
            // saved choice.
            if (sessionDataBig.vSyncEnabled) {
                QualitySettings.vSyncCount = 1;
            } else {
                QualitySettings.vSyncCount = 0;
            }
        }

        if (debugMode) {
            QualitySettings.vSyncCount = 0;
            freezeFramesDisabled = true;
        } else if (consoleVersion) {
            QualitySettings.vSyncCount = 1;
        }

        if (multiplayerMode && debugMode) {
            Debug.Log("Instantiate NetworkManager (GameController)");
            InstantiateNetworkManager();
        }

        // Title-screen path, taken when no run data has been read and no game has started. A
        // network manager is created if the scene has none, the hidden placeholder player agent is
        // built, player control starts, and NewStuff2 waits for the three save checks before
        // opening the main menu.
        if (!sessionData.gotData && !debugMode && !sessionDataBig.startedGame) {

            if (GameObject.Find("NetworkManager") == null) {
                Debug.Log("Instantiate NetworkManager (GameController)");
                InstantiateNetworkManager();
            }

            menuGUI.titleScreen = true;

            CreateMainPlayerAgent();

            mainGUI.menuGUI = menuGUI;

            mainGUI.invInterface = mainGUI.transform.Find("Inventory").GetComponent<InvInterface>();

            playerControl.RealAwake();
            playerControl.RealStart();

            StartCoroutine(playerControl.analogNEWSUpdate(0));

            StartCoroutine(NewStuff2());

            // Three save-validity checks with different flag pairs. NewStuff2 polls menuGUI's
            // offline, host and client validity values until none of them is 0.
            saveGame.IsValid(false, false);
            saveGame.IsValid(true, false);
            saveGame.IsValid(true, true);
        }

        Debug.Log("GC Network Manager Setup");

        // Prefers the static NetworkManagerExtra instance and falls back to a search by name. On
        // console builds InstantiateNetworkManager creates nothing, so this can stay null, in
        // which case StartNewLevel is skipped.
        if (NetworkManagerExtra.networkManagerExtra == null) {
            GameObject tempNetworkManager = GameObject.Find("NetworkManager");
            if (tempNetworkManager != null) {
                networkManagerExtra = tempNetworkManager.GetComponent<NetworkManagerExtra>();
            }
        } else {
            networkManagerExtra = NetworkManagerExtra.networkManagerExtra;
        }

        // Player slots 0 to 2 are activated, and slot 3 unless the session is three-player, but
        // only when debugging, restoring a saved game, or entering the home base without a pending
        // character choice outside alpha and demo builds.
        if (fourPlayerMode || gameController.sessionDataBig.fourPlayerMode) {
            if (debugMode || sessionDataBig.restoringGame || (levelType == "HomeBase" && !sessionDataBig.mustSelectCharacter && !alphasMode && !demoMode)) {
                sessionData.fourPlayerActive[0] = true;
                sessionData.fourPlayerActive[1] = true;
                sessionData.fourPlayerActive[2] = true;
                if (!sessionDataBig.threePlayer) {
                    sessionData.fourPlayerActive[3] = true;
                }
            }
        }

        if (networkManagerExtra != null) {
            networkManagerExtra.StartNewLevel();
        }

        bool mustSetResolution = false;

        if (!consoleVersion) {
            string[] args = System.Environment.GetCommandLineArgs();

            // A lobby invite on the command line is honoured once per session: the argument after
            // the one containing connect_lobby is taken as the lobby id. The catch covers a flag
            // given as the last argument and any exception raised before the join's first wait.
            if (!sessionDataBig.didInitialInvite) {
                sessionDataBig.didInitialInvite = true;
                for (int i = 0; i < args.Length; i++) {
                    if (args[i].Contains("connect_lobby")) {
                        try {
                            JoinLobbyAtStart(args[i + 1]);
                        }
                        catch {
                            //Failed to join a game
                        }
                        break;
                    }
                }
            }

            for (int i = 0; i < args.Length; i++) {
                if (args[i].Contains("+demoAllMusic")) {
                    sessionDataBig.demoAllMusic = true;
                }
                // A screen-fullscreen argument followed by 1 or 0 stores fullscreen or windowed
                // mode and the index of the current resolution in Screen.resolutions, saves the
                // tech settings and sets mustSetResolution. When several entries match, the last
                // one wins; when none matches, resNum keeps its old value. Any other value is
                // ignored, and a flag with no value throws inside the try.
                if (args[i].Contains("screen-fullscreen")) {
                    try {
                        Debug.Log("screen-fullscreen " + args[i + 1]);
                        if (args[i + 1] == "1") {
                            mustSetResolution = true;

                            for (int j = 0; j < Screen.resolutions.Length; j++) {
                                if (Screen.currentResolution.width == Screen.resolutions[j].width) {
                                    if (Screen.currentResolution.height == Screen.resolutions[j].height) {
                                        sessionDataBig.resNum = j;
                                    }
                                }
                            }
                            sessionDataBig.fullScreen = true;
                            Debug.Log("ResNum: " + sessionDataBig.resNum);
                            Debug.Log(Screen.resolutions[sessionDataBig.resNum].width + " - " + Screen.resolutions[sessionDataBig.resNum].height);
                            saveLoad.SaveTechSettings();
                            break;
                        } else if (args[i + 1] == "0") {
                            mustSetResolution = true;

                            for (int j = 0; j < Screen.resolutions.Length; j++) {
                                if (Screen.currentResolution.width == Screen.resolutions[j].width) {
                                    if (Screen.currentResolution.height == Screen.resolutions[j].height) {
                                        sessionDataBig.resNum = j;
                                    }
                                }
                            }
                            sessionDataBig.fullScreen = false;
                            Debug.Log("ResNum: " + sessionDataBig.resNum);
                            Debug.Log(Screen.resolutions[sessionDataBig.resNum].width + " - " + Screen.resolutions[sessionDataBig.resNum].height);
                            saveLoad.SaveTechSettings();
                            break;
                        }
                    }
                    catch {

                    }
                }
            }
        } else {
            // Console builds check once per session for a pending match invite instead of reading
            // command-line arguments.
            if (consoleVersion) {
                if (!sessionDataBig.didInitialInvite) {
                    sessionDataBig.didInitialInvite = true;
                    consoleFunctions.CheckIfInvitedToMatch();
                }
            }
        }

        if (sessionDataBig.usingSteam) {
            gameLobbyJoinRequested = Callback<GameLobbyJoinRequested_t>.Create(OnGameLobbyJoinRequested);
            Callback_lobbyInfo = Callback<LobbyDataUpdate_t>.Create(OnGetLobbyInfo);
        }

        // A resolution taken from the command line has just been saved, so the menu's stored
        // resolution and aspect are only applied when no such argument was found.
        if (!mustSetResolution) {
            menuGUI.SetResolutionAspect();
        }
        
        nameDB.RealAwake();
        menuGUI.RealAwake();

        // Both branches start WaitForRealStart before calling RealStart; only the non-multiplayer
        // branch sets serverPlayer. The coroutine's first yield is a 0.1 second wait, so RealStart
        // always finishes before any player agent is created.
        if (multiplayerMode) {
            StartCoroutine(WaitForRealStart());
            RealStart();
        } else {
            serverPlayer = true;

            StartCoroutine(WaitForRealStart());

            RealStart();
        }
    }

    /// <summary>
    /// Builds the inactive placeholder player used on the title screen. The new agent is removed
    /// from every agent and playfield registry by its ids, so loops over those collections never
    /// see it, and it is wired directly to the main GUI, its own inventory and the world-space GUI.
    /// </summary>
    public void CreateMainPlayerAgent() {
        playerAgent = Instantiate(spawnerMain.agentPrefab).GetComponent<Agent>();
        playerAgent.name = "TempPlayerAgent";
        agentList.Remove(playerAgent);
        playfieldObjectDic.Remove(playerAgent.UID);
        agentDic.Remove(playerAgent.agentID);
        agentListWithBackups.Remove(playerAgent);
        agentDicWithBackups.Remove(playerAgent.agentID);

        playerAgent.tr = playerAgent.GetComponent<Transform>();
        playerAgent.gameObject.SetActive(false);

        playerAgent.mainGUI = mainGUI;
        playerAgent.inventory = playerAgent.GetComponent<InvDatabase>();
        playerAgent.worldSpaceGUI = worldSpaceGUI;
    }

    /// <summary>
    /// Polls once per frame after the first yield. A value of 0 in any of the three validity fields
    /// means that check has not reported yet, and the menu opens on the first frame none of them is
    /// 0.
    /// </summary>
    IEnumerator NewStuff2() {
        //Make sure they can see the splash
        yield return null;
        while (menuGUI.offlineSaveValid == 0 || menuGUI.onlineHostSaveValid == 0 || menuGUI.onlineClientSaveValid == 0) {
            yield return null;
        }
        menuGUI.OpenMainMenu();
    }

    /// <summary>
    /// Does nothing on console builds. Elsewhere the instance is named "NetworkManager", the name
    /// Awake3 searches for, and is initialised at once through RealAwake.
    /// </summary>
    public void InstantiateNetworkManager() {
        if (!consoleVersion){
            GameObject networkManagerObject = Instantiate(networkManagerPrefab).gameObject;
            networkManagerObject.name = "NetworkManager";
            networkManagerObject.GetComponent<NetworkManagerExtra>().RealAwake();
        }
    }

    /// <summary>
    /// The title screen and attract mode put both players on controllers. Once a game has started,
    /// co-op, four-player, each player's input device and the lighting level are copied from the
    /// session: any controller value other than "Keyboard" counts as a controller, and any lighting
    /// value other than "Med" or "None" becomes "Full".
    /// </summary>
    public void SetControllersAndLighting() {

        if (!sessionData.gotData && !debugMode  && !sessionDataBig.startedGame) {
            player1Joy = true;
            player2Joy = true;
        }

        if (levelType == "Attract") {
            player1Joy = true;
            player2Joy = true;
        } else if (sessionDataBig.startedGame) {
            if (sessionDataBig.coopMode) {
                coopMode = true;
            } else {
                coopMode = false;
            }

            if (sessionDataBig.fourPlayerMode) {
                fourPlayerMode = true;
            } else {
                fourPlayerMode = false;
            }

            if (sessionDataBig.player1Controller == "Keyboard") {
                player1Joy = false;
            } else {
                player1Joy = true;
            }

            if (sessionDataBig.player2Controller == "Keyboard") {
                player2Joy = false;
            } else {
                player2Joy = true;
            }

            if (sessionDataBig.lightingType == "Med") {
                lightingType = "Med";
            } else if (sessionDataBig.lightingType == "None") {
                lightingType = "None";
            } else {
                lightingType = "Full";
            }
        }
    }

    /// <summary>
    /// Guarded by didWaitForRealStart, so a second start logs an error and exits at once. After the
    /// wait it caches the pool scene, waits for its pool when loadPoolsScene is set, and, outside
    /// multiplayer, spawns player 1 once a game has started or in debug mode. In multiplayer it
    /// creates no agent.
    /// </summary>
    public IEnumerator WaitForRealStart() {
        if (didWaitForRealStart) {
            Debug.LogError("ERROR: Already did WaitForRealStart");
            yield break;
        }
        didWaitForRealStart = true;
        Debug.Log("WaitForRealStart");
        if (multiplayerMode && debugMode) {
            menuGUI.SetResolution(640, 480, false);
        }
        // WaitForSeconds counts scaled time, so this delay never finishes while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(0.1f);

        Debug.Log("WaitForRealStart 2");
        permanentStarter = PermanentStarter.permanentStarter;
        poolsScene = GameObject.Find("ObjectPool2").GetComponent<PoolsScene>();

        // Even when loadPoolsScene is false, the pool object is still found by name just above, so
        // it must exist in the scene.
        if (loadPoolsScene) {
            while (!poolsScene.poolLoaded) {
                yield return null;
            }
        }

        Debug.Log("WaitForRealStart 3");

        if (!multiplayerMode) {
            if (sessionDataBig.startedGame || debugMode) {
                GameObject newPlayerAgent = Instantiate(spawnerMain.agentPrefab, new Vector3(7, 1, 0), Quaternion.Euler(0, 0, 270));
                CreateMultPlayerAgent(newPlayerAgent, 1);
            }
        }
    }

    /// <summary>
    /// Names the agent by slot: "Playerr" for 1, "Playerr2" to "Playerr4" when the mode allows that
    /// slot, and "PlayerrX" for any other multiplayer slot. On the server every agent gets isPlayer
    /// = playerNum; on a client only slots 1 and 2, or agents with a non-zero playerUniqueNum, do,
    /// and others get 0. Player agents gain one NetworkVisibilityPlayer, and stopTime is always
    /// set.
    /// </summary>
    public Agent AddMultPlayerDetails(GameObject myMultPlayerAgent, int playerNum) {
        Agent newPlayerAgent = myMultPlayerAgent.GetComponent<Agent>();
        if (playerNum == 1) {
            newPlayerAgent.name = "Playerr";
            if (sessionDataBig.customData1 != null && multiplayerMode) {
                newPlayerAgent.customCharacterData = sessionDataBig.customData1;
            }
        } else {
            if (playerNum == 2 && (coopMode || fourPlayerMode)) {
                newPlayerAgent.name = "Playerr2";
            } else if (playerNum == 3 && (fourPlayerMode)) {
                newPlayerAgent.name = "Playerr3";
            } else if (playerNum == 4 && (fourPlayerMode)) {
                newPlayerAgent.name = "Playerr4";
            } else if (multiplayerMode) {
                newPlayerAgent.name = "PlayerrX";
            }
        }
        if (serverPlayer || newPlayerAgent.playerUniqueNum != 0 || newPlayerAgent.name == "Playerr" || newPlayerAgent.name == "Playerr2") {
            newPlayerAgent.isPlayer = playerNum;
            if (!newPlayerAgent.GetComponent<NetworkVisibilityPlayer>()) {
                NetworkVisibilityPlayer newNetworkVisibilityPlayer = newPlayerAgent.gameObject.AddComponent<NetworkVisibilityPlayer>();
                newPlayerAgent.networkVisibilityPlayer = newNetworkVisibilityPlayer;
            }
        } else {
            newPlayerAgent.isPlayer = 0;
        }

        newPlayerAgent.stopTime = true;

        // The server lists every agent passed in, while a client lists only slots 1 and 2. A
        // client agent made a player through playerUniqueNum alone therefore has isPlayer set but
        // is not added to playerAgentList.
        if (serverPlayer || newPlayerAgent.name == "Playerr" || newPlayerAgent.name == "Playerr2") {
            playerAgentList.Add(newPlayerAgent);
        }

        return newPlayerAgent;
    }

    /// <summary>
    /// Sets up the given agent and, in co-op or four-player, creates the extra local agents at
    /// playerAgent's position. Slots 1 and 2 become playerAgent with the device chosen by
    /// player1Joy; agent 2 follows player2Joy, and agents 3 and 4 always use "Xbox". Only a call
    /// for slot 1 goes on to run RealAwake and AwakenObjects, which starts level loading.
    /// </summary>
    public void CreateMultPlayerAgent(GameObject myMultPlayerAgent, int playerNum) {
        Debug.Log("CreateMultPlayerAgent " + myMultPlayerAgent + " - " + playerNum);
        Agent newPlayerAgent = AddMultPlayerDetails(myMultPlayerAgent, playerNum);

        if (playerNum < 3) {
            playerAgent = newPlayerAgent;
            playerAgent.localPlayer = true;
            playerAgent.controllerTypeSpecific = "Keyboard";
            if (!player1Joy) {
                playerAgent.controllerTypeSpecific = "Keyboard";
            } else {
                playerAgent.controllerTypeSpecific = "Xbox";
            }
        }
        if (coopMode || fourPlayerMode) {
            GameObject newPlayerAgent2 = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, playerAgent.transform.position, Quaternion.Euler(0, 0, 270));
            Agent newPlayerAgent2_2 = AddMultPlayerDetails(newPlayerAgent2, 2);
            playerAgent2 = newPlayerAgent2_2;
            playerAgent2.localPlayer = true;
            playerAgent2.controllerTypeSpecific = "Xbox";
            if (!player2Joy) {
                playerAgent2.controllerTypeSpecific = "Keyboard";
            } else {
                playerAgent2.controllerTypeSpecific = "Xbox";
            }
        }
        if (fourPlayerMode) {
            GameObject newPlayerAgent3 = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, playerAgent.transform.position, Quaternion.Euler(0, 0, 270));
            Agent newPlayerAgent3_2 = AddMultPlayerDetails(newPlayerAgent3, 3);
            playerAgent3 = newPlayerAgent3_2;
            playerAgent3.localPlayer = true;
            playerAgent3.controllerTypeSpecific = "Xbox";

            GameObject newPlayerAgent4 = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, playerAgent.transform.position, Quaternion.Euler(0, 0, 270));
            Agent newPlayerAgent4_2 = AddMultPlayerDetails(newPlayerAgent4, 4);
            playerAgent4 = newPlayerAgent4_2;
            playerAgent4.localPlayer = true;
            playerAgent4.controllerTypeSpecific = "Xbox";
        }

        Debug.Log("37%");
        proTip.IncreaseLoadAmount();

        if (playerNum == 1) {
            // Unlike Awake3, this never copies "Attract", so with that value pending levelType
            // stays as it is. Any other pending type is copied and cleared.
            if (sessionDataBig.nextLevelType != string.Empty && sessionDataBig.nextLevelType != "Attract") {
                levelType = sessionDataBig.nextLevelType;
                if (sessionDataBig.nextLevelType != "Attract") {
                    sessionDataBig.nextLevelType = string.Empty;
                }
            }

            RealAwake();
            AwakenObjects();
        }
    }

    /// <summary>
    /// Links each local player's agent to its HUD parts, then initialises cameras, GUIs,
    /// inventories and displays in a fixed order. Copies for players 2 to 4 go before the main one,
    /// and every RealAwake before the matching RealStart. The first call takes the RealAwake and
    /// RealStart path; a later call on this instance uses the B variants. It ends by spawning the
    /// spare agents and starting level loading.
    /// </summary>
    public void AwakenObjects() {
        Debug.Log("AwakenObjects");

        gameEventsStarted = true;
        
        // GetComponentInChildren returns the first HealthBar and SkillBar under each player's own
        // non-clickable GUI. These links must be set before the RealAwake and RealStart calls
        // below, which reach the bars through the agents.
        playerAgent.healthBar = nonClickableGUI.GetComponentInChildren<HealthBar>();
        playerAgent.skillBar = nonClickableGUI.GetComponentInChildren<SkillBar>();
        playerAgent.statusEffects.myStatusEffectDisplay = nonClickableGUI.transform.Find("StatusEffectDisplay").GetComponentInChildren<StatusEffectDisplay>();
        playerAgent.statusEffects.myTraitDisplay = nonClickableGUI.transform.Find("TraitDisplay").GetComponent<StatusEffectDisplay>();

        if (coopMode || fourPlayerMode) {
            playerAgent2.healthBar = nonClickableGUI2.GetComponentInChildren<HealthBar>();
            playerAgent2.skillBar = nonClickableGUI2.GetComponentInChildren<SkillBar>();
            playerAgent2.statusEffects.myStatusEffectDisplay = nonClickableGUI2.transform.Find("StatusEffectDisplay").GetComponentInChildren<StatusEffectDisplay>();
            playerAgent2.statusEffects.myTraitDisplay = nonClickableGUI2.transform.Find("TraitDisplay").GetComponent<StatusEffectDisplay>();

            if (fourPlayerMode) {
                playerAgent3.healthBar = nonClickableGUI3.GetComponentInChildren<HealthBar>();
                playerAgent3.skillBar = nonClickableGUI3.GetComponentInChildren<SkillBar>();
                playerAgent3.statusEffects.myStatusEffectDisplay = nonClickableGUI3.transform.Find("StatusEffectDisplay").GetComponentInChildren<StatusEffectDisplay>();
                playerAgent3.statusEffects.myTraitDisplay = nonClickableGUI3.transform.Find("TraitDisplay").GetComponent<StatusEffectDisplay>();

                playerAgent4.healthBar = nonClickableGUI4.GetComponentInChildren<HealthBar>();
                playerAgent4.skillBar = nonClickableGUI4.GetComponentInChildren<SkillBar>();
                playerAgent4.statusEffects.myStatusEffectDisplay = nonClickableGUI4.transform.Find("StatusEffectDisplay").GetComponentInChildren<StatusEffectDisplay>();
                playerAgent4.statusEffects.myTraitDisplay = nonClickableGUI4.transform.Find("TraitDisplay").GetComponent<StatusEffectDisplay>();
            }
        }

        // awakenedObjects is set before any initialisation runs, so a later call takes the B path
        // even if something in this branch throws.
        if (!awakenedObjects) {
            awakenedObjects = true;
            cameraScript.RealAwake();
            cameraScript.RealStart();

            if (coopMode) {
                cameraScriptS1.RealAwake();
                cameraScriptS1.RealStart();
                cameraScriptS2.RealAwake();
                cameraScriptS2.RealStart();
            } else if (fourPlayerMode) {
                cameraScriptS1.RealAwake();
                cameraScriptS1.RealStart();
                cameraScriptS2.RealAwake();
                cameraScriptS2.RealStart();
                cameraScriptS3.RealAwake();
                cameraScriptS3.RealStart();
                cameraScriptS4.RealAwake();
                cameraScriptS4.RealStart();
            }

            playerControl.RealAwake();

            if (coopMode) {
                mainGUI2.RealAwake();
            }
            if (fourPlayerMode) {
                mainGUI2.RealAwake();
                mainGUI3.RealAwake();
                mainGUI4.RealAwake();
            }
            mainGUI.RealAwake();

            if (coopMode) {
                worldSpaceGUI2.RealAwake();
            }
            if (fourPlayerMode) {
                worldSpaceGUI2.RealAwake();
                worldSpaceGUI3.RealAwake();
                worldSpaceGUI4.RealAwake();
            }
            worldSpaceGUI.RealAwake();

            if (coopMode) {
                mainGUI2.invInterface.RealAwake();
            }
            if (fourPlayerMode) {
                mainGUI2.invInterface.RealAwake();
                mainGUI3.invInterface.RealAwake();
                mainGUI4.invInterface.RealAwake();
            }
            mainGUI.invInterface.RealAwake();

            // playerControl.RealStart runs only after every camera, GUI and inventory interface
            // has had RealAwake; its own RealAwake ran before those GUIs.
            playerControl.RealStart();

            if (coopMode) {
                mainGUI2.RealStart();
            }
            if (fourPlayerMode) {
                mainGUI2.RealStart();
                mainGUI3.RealStart();
                mainGUI4.RealStart();
            }
            mainGUI.RealStart();

            if (coopMode) {
                worldSpaceGUI2.RealStart();
            }
            if (fourPlayerMode) {
                worldSpaceGUI2.RealStart();
                worldSpaceGUI3.RealStart();
                worldSpaceGUI4.RealStart();
            }
            worldSpaceGUI.RealStart();

            quests.RealStart();

            if (coopMode || fourPlayerMode) {
                playerAgent2.healthBar.RealAwake();
                playerAgent2.healthBar.RealStart();
                playerAgent2.skillBar.RealAwake();
                playerAgent2.skillBar.RealStart();
                if (fourPlayerMode) {
                    playerAgent3.healthBar.RealAwake();
                    playerAgent3.healthBar.RealStart();
                    playerAgent3.skillBar.RealAwake();
                    playerAgent3.skillBar.RealStart();
                    playerAgent4.healthBar.RealAwake();
                    playerAgent4.healthBar.RealStart();
                    playerAgent4.skillBar.RealAwake();
                    playerAgent4.skillBar.RealStart();
                }
            }
            playerAgent.healthBar.RealAwake();
            playerAgent.healthBar.RealStart();
            playerAgent.skillBar.RealAwake();
            playerAgent.skillBar.RealStart();

            if (coopMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();
            }
            if (fourPlayerMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();
            }
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();

            GameObject.Find("MoneySlot").GetComponent<MoneySlot>().RealStart();

            if (coopMode) {
                mainGUI2.characterSheetScript.RealStart();
            }
            if (fourPlayerMode) {
                mainGUI2.characterSheetScript.RealStart();
                mainGUI3.characterSheetScript.RealStart();
                mainGUI4.characterSheetScript.RealStart();
            }
            mainGUI.characterSheetScript.RealStart();
            if (coopMode) {
                mainGUI2.bigImageScript.RealStart();
            }
            if (fourPlayerMode) {
                mainGUI2.bigImageScript.RealStart();
                mainGUI3.bigImageScript.RealStart();
                mainGUI4.bigImageScript.RealStart();
            }
            mainGUI.bigImageScript.RealStart();
            mainGUI.bigMessageScript.RealStart();
            mainGUI.creditsListScript.RealStart();

            // Arcade overlays on all four main GUIs are started only in four-player mode.
            if (fourPlayerMode) {
                mainGUI.arcadeGUIScript.RealStart();
                mainGUI2.arcadeGUIScript.RealStart();
                mainGUI3.arcadeGUIScript.RealStart();
                mainGUI4.arcadeGUIScript.RealStart();
            }

            if (coopMode) {
                playerAgent2.statusEffects.myStatusEffectDisplay.RealStart();
            }
            if (fourPlayerMode) {
                playerAgent2.statusEffects.myStatusEffectDisplay.RealStart();
                playerAgent3.statusEffects.myStatusEffectDisplay.RealStart();
                playerAgent4.statusEffects.myStatusEffectDisplay.RealStart();
            }
            playerAgent.statusEffects.myStatusEffectDisplay.RealStart();

            if (coopMode) {
                playerAgent2.statusEffects.myTraitDisplay.RealStart();
            }
            if (fourPlayerMode) {
                playerAgent2.statusEffects.myTraitDisplay.RealStart();
                playerAgent3.statusEffects.myTraitDisplay.RealStart();
                playerAgent4.statusEffects.myTraitDisplay.RealStart();
            }
            playerAgent.statusEffects.myTraitDisplay.RealStart();

            if (coopMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().RealStart();
            }
            if (fourPlayerMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().RealStart();
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().RealStart();
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().RealStart();
            }
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().RealStart();

            if (coopMode) {
                playerAgent2.mainGUI.characterSelectScript.RealStart();
            }
            if (fourPlayerMode) {
                playerAgent2.mainGUI.characterSelectScript.RealStart();
                playerAgent3.mainGUI.characterSelectScript.RealStart();
                playerAgent4.mainGUI.characterSelectScript.RealStart();
            }
            playerAgent.mainGUI.characterSelectScript.RealStart();

            // The basic spawn helpers read their data only on the first call, and only when
            // basicSpawns is set.
            if (basicSpawns) {
                readChunks.GetInfo();
                basicSpawn.GetInfo();
                basicWall.GetInfo();
                basicFloor.GetInfo();
                basicAgent.GetInfo();
                basicObject.GetInfo();
                basicItem.GetInfo();
                basicLight.GetInfo();
                basicPatrolPoint.GetInfo();
            }

            minimap.SetMinimapPosition();
        } else {

            // Later-call path. The level feelings script is re-awakened first, and each health
            // bar, skill bar, money slot and buff display has its agent field reassigned before
            // its B start call.
            levelFeelingsScript.RealAwakeB();
            cameraScript.RealAwakeB();

            if (coopMode) {
                cameraScriptS1.RealAwakeB();
                cameraScriptS2.RealAwakeB();
            } else if (fourPlayerMode) {
                cameraScriptS1.RealAwakeB();
                cameraScriptS2.RealAwakeB();
                cameraScriptS3.RealAwakeB();
                cameraScriptS4.RealAwakeB();
            }

            playerControl.RealAwakeB();

            if (coopMode) {
                mainGUI2.RealAwakeB();
            }
            if (fourPlayerMode) {
                mainGUI2.RealAwakeB();
                mainGUI3.RealAwakeB();
                mainGUI4.RealAwakeB();
            }
            mainGUI.RealAwakeB();

            if (coopMode) {
                worldSpaceGUI2.RealAwakeB();
            }
            if (fourPlayerMode) {
                worldSpaceGUI2.RealAwakeB();
                worldSpaceGUI3.RealAwakeB();
                worldSpaceGUI4.RealAwakeB();
            }
            worldSpaceGUI.RealAwakeB();

            if (coopMode) {
                mainGUI2.invInterface.RealAwakeB();
            }
            if (fourPlayerMode) {
                mainGUI2.invInterface.RealAwakeB();
                mainGUI3.invInterface.RealAwakeB();
                mainGUI4.invInterface.RealAwakeB();
            }
            mainGUI.invInterface.RealAwakeB();

            playerControl.RealStart();

            if (coopMode) {
                mainGUI2.RealStartB();
            }
            if (fourPlayerMode) {
                mainGUI2.RealStartB();
                mainGUI3.RealStartB();
                mainGUI4.RealStartB();
            }
            mainGUI.RealStartB();

            if (coopMode) {
                worldSpaceGUI2.RealStartB();
            }
            if (fourPlayerMode) {
                worldSpaceGUI2.RealStartB();
                worldSpaceGUI3.RealStartB();
                worldSpaceGUI4.RealStartB();
            }
            worldSpaceGUI.RealStartB();

            if (coopMode) {
                nonClickableGUI2.RealStartB();
            }
            if (fourPlayerMode) {
                nonClickableGUI2.RealStartB();
                nonClickableGUI3.RealStartB();
                nonClickableGUI4.RealStartB();
            }
            nonClickableGUI.RealStartB();

            if (coopMode || fourPlayerMode) {
                playerAgent2.healthBar.agent = playerAgent2;
                playerAgent2.healthBar.RealAwakeB();
                playerAgent2.healthBar.RealStartB();
                playerAgent2.skillBar.agent = playerAgent2;
                playerAgent2.skillBar.RealAwakeB();
                playerAgent2.skillBar.RealStartB();
                if (fourPlayerMode) {
                    playerAgent3.healthBar.agent = playerAgent3;
                    playerAgent3.healthBar.RealAwakeB();
                    playerAgent3.healthBar.RealStartB();
                    playerAgent3.skillBar.agent = playerAgent3;
                    playerAgent3.skillBar.RealAwakeB();
                    playerAgent3.skillBar.RealStartB();
                    playerAgent4.healthBar.agent = playerAgent4;
                    playerAgent4.healthBar.RealAwakeB();
                    playerAgent4.healthBar.RealStartB();
                    playerAgent4.skillBar.agent = playerAgent4;
                    playerAgent4.skillBar.RealAwakeB();
                    playerAgent4.skillBar.RealStartB();
                }
            }
            playerAgent.healthBar.agent = playerAgent;
            playerAgent.healthBar.RealAwakeB();
            playerAgent.healthBar.RealStartB();
            playerAgent.skillBar.agent = playerAgent;
            playerAgent.skillBar.RealAwakeB();
            playerAgent.skillBar.RealStartB();

            if (coopMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().agent = playerAgent2;
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStartB();
            }
            if (fourPlayerMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().agent = playerAgent2;
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStartB();
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().agent = playerAgent3;
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStartB();
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().agent = playerAgent4;
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStartB();
            }
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().agent = playerAgent;
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().transform.Find("MoneySlot").GetComponent<MoneySlot>().RealStartB();

            if (coopMode) {
                mainGUI2.characterSheetScript.RealStartB();
            }
            if (fourPlayerMode) {
                mainGUI2.characterSheetScript.RealStartB();
                mainGUI3.characterSheetScript.RealStartB();
                mainGUI4.characterSheetScript.RealStartB();
            }
            mainGUI.characterSheetScript.RealStartB();
            if (coopMode) {
                mainGUI2.bigImageScript.RealStartB();
            }
            if (fourPlayerMode) {
                mainGUI2.bigImageScript.RealStartB();
                mainGUI3.bigImageScript.RealStartB();
                mainGUI4.bigImageScript.RealStartB();
            }
            mainGUI.bigImageScript.RealStartB();
            mainGUI.bigMessageScript.RealStartB();
            mainGUI.creditsListScript.RealStartB();

            if (fourPlayerMode) {
                mainGUI.arcadeGUIScript.RealStart();
                mainGUI2.arcadeGUIScript.RealStart();
                mainGUI3.arcadeGUIScript.RealStart();
                mainGUI4.arcadeGUIScript.RealStart();
            }

            if (coopMode) {
                playerAgent2.statusEffects.myStatusEffectDisplay.RealStartB();
            }
            if (fourPlayerMode) {
                playerAgent2.statusEffects.myStatusEffectDisplay.RealStartB();
                playerAgent3.statusEffects.myStatusEffectDisplay.RealStartB();
                playerAgent4.statusEffects.myStatusEffectDisplay.RealStartB();
            }
            playerAgent.statusEffects.myStatusEffectDisplay.RealStartB();

            if (coopMode) {
                playerAgent2.statusEffects.myTraitDisplay.RealStartB();
            }
            if (fourPlayerMode) {
                playerAgent2.statusEffects.myTraitDisplay.RealStartB();
                playerAgent3.statusEffects.myTraitDisplay.RealStartB();
                playerAgent4.statusEffects.myTraitDisplay.RealStartB();
            }
            playerAgent.statusEffects.myTraitDisplay.RealStartB();

            if (coopMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().agent = playerAgent2;
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().RealStartB();
            }
            if (fourPlayerMode) {
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().agent = playerAgent2;
                nonClickableGUI2.GetComponentInChildren<BuffDisplay>().RealStartB();
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().agent = playerAgent3;
                nonClickableGUI3.GetComponentInChildren<BuffDisplay>().RealStartB();
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().agent = playerAgent4;
                nonClickableGUI4.GetComponentInChildren<BuffDisplay>().RealStartB();
            }
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().agent = playerAgent;
            nonClickableGUI.GetComponentInChildren<BuffDisplay>().RealStartB();

            if (coopMode) {
                playerAgent2.mainGUI.characterSelectScript.RealStartB();
            }
            if (fourPlayerMode) {
                playerAgent2.mainGUI.characterSelectScript.RealStartB();
                playerAgent3.mainGUI.characterSelectScript.RealStartB();
                playerAgent4.mainGUI.characterSelectScript.RealStartB();
            }
            playerAgent.mainGUI.characterSelectScript.RealStartB();

            mainGUI.questSheetScript.StartRealB();

            stats.RealStart();

            // Players 2 to 4 are indexed with the main GUI's slot count, so each of their
            // inventories needs at least that many slots, or this throws
            // ArgumentOutOfRangeException.
            for (int i = 0; i < mainGUI.invInterface.Slots.Count; i++) {
                mainGUI.invInterface.Slots[i].RealStartB();
                if (coopMode || fourPlayerMode) {
                    mainGUI2.invInterface.Slots[i].RealStartB();
                }
                if (fourPlayerMode) {
                    mainGUI3.invInterface.Slots[i].RealStartB();
                    mainGUI4.invInterface.Slots[i].RealStartB();
                }
            }

            for (int i = 0; i < buttonHelpersList.Count; i++) {
                buttonHelpersList[i].RealStartB();
            }

            // Each quest slot is restarted, followed by every inventory slot it holds.
            for (int i = 0; i < mainGUI.questSheetScript.questSlot.Length; i++) {
                QuestSlot questSlot = mainGUI.questSheetScript.questSlot[i];
                questSlot.RealStartB();

                for (int j = 0; j < questSlot.invSlots.Count; j++) {
                    questSlot.invSlots[j].RealStartB();
                }
            }

            minimap.SetMinimapPosition();
        }

        // The dummy and backup agents are created on every call, after the HUD wiring and before
        // loading begins.
        SpawnDummyAndBackupAgents();

        // The server starts loading immediately, while a client goes through loadStuffWait as a
        // coroutine.
        if (serverPlayer) {
            loadLevel.loadStuff();
        } else {
            StartCoroutine(loadLevel.loadStuffWait());
        }
    }

    /// <summary>
    /// Per-level wiring of the local players: aiming targets found by numbered name, ambient light,
    /// shared shaders and tint colours, and the world-space, non-clickable and main GUIs for each
    /// player, with unused copies destroyed. playerAgent must exist, and so must playerAgent2 to
    /// playerAgent4 in the modes that use them.
    /// </summary>
    public void RealAwake() {
        Debug.Log("GC RealAwake");

        if (scaledDown) {
            playerAgent.transform.localScale = new Vector3(0.66f, 0.66f, 1);
        }

        // Player 1's target and its two images must exist under the names Target1, TargetImage1
        // and TargetImageThrow1. The renderer on the image's first child is switched on, and both
        // images are given their agent.
        playerAgent.target = GameObject.Find("Target1").GetComponent<Target>();
        playerAgent.targetImage = GameObject.Find("TargetImage1").GetComponent<TargetImage>();
        playerAgent.targetImageThrow = GameObject.Find("TargetImageThrow1").GetComponent<TargetImage>();
        playerAgent.targetImage.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
        playerAgent.targetImage.agent = playerAgent;
        playerAgent.targetImageThrow.agent = playerAgent;

        if (coopMode || fourPlayerMode) {
            // With more than one local player, player 1's throw marker gets the TargetP1 sprite,
            // matching the TargetP2 to TargetP4 sprites of the other controller players.
            playerAgent.targetImageThrow.spr.SetSprite("TargetP1");
        }

        // A second to fourth player on the keyboard is bound to no target objects. Only controller
        // players get Target2 to Target4 and their images.
        if (coopMode || fourPlayerMode) {
            if (playerAgent2.controllerTypeSpecific != "Keyboard") {
                playerAgent2.target = GameObject.Find("Target2").GetComponent<Target>();
                playerAgent2.targetImage = GameObject.Find("TargetImage2").GetComponent<TargetImage>();
                playerAgent2.targetImageThrow = GameObject.Find("TargetImageThrow2").GetComponent<TargetImage>();
                playerAgent2.targetImage.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                playerAgent2.targetImage.agent = playerAgent2;
                playerAgent2.targetImageThrow.agent = playerAgent2;
                playerAgent2.targetImageThrow.spr.SetSprite("TargetP2");
            }

            if (fourPlayerMode) {
                if (playerAgent3.controllerTypeSpecific != "Keyboard") {
                    playerAgent3.target = GameObject.Find("Target3").GetComponent<Target>();
                    playerAgent3.targetImage = GameObject.Find("TargetImage3").GetComponent<TargetImage>();
                    playerAgent3.targetImageThrow = GameObject.Find("TargetImageThrow3").GetComponent<TargetImage>();
                    playerAgent3.targetImage.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    playerAgent3.targetImage.agent = playerAgent3;
                    playerAgent3.targetImageThrow.agent = playerAgent3;
                    playerAgent3.targetImageThrow.spr.SetSprite("TargetP3");
                }

                if (playerAgent4.controllerTypeSpecific != "Keyboard") {
                    playerAgent4.target = GameObject.Find("Target4").GetComponent<Target>();
                    playerAgent4.targetImage = GameObject.Find("TargetImage4").GetComponent<TargetImage>();
                    playerAgent4.targetImageThrow = GameObject.Find("TargetImageThrow4").GetComponent<TargetImage>();
                    playerAgent4.targetImage.transform.GetChild(0).GetComponent<MeshRenderer>().enabled = true;
                    playerAgent4.targetImage.agent = playerAgent4;
                    playerAgent4.targetImageThrow.agent = playerAgent4;
                    playerAgent4.targetImageThrow.spr.SetSprite("TargetP4");
                }
            }
        }




        // Full and Med lighting use an ambient grey of 58 per channel; any other lighting type
        // uses a brighter 79.
        if (lightingType == "Full" || lightingType == "Med") {
            RenderSettings.ambientLight = new Color32(58, 58, 58, 255);
        } else {
            RenderSettings.ambientLight = new Color32(79, 79, 79, 255);
        }

        // Shader.Find returns null for a shader that is not included in the build, so all three of
        // these must ship with it.
        normalShader = Shader.Find("tk2d/BlendVertexColor");
        litShader = Shader.Find("tk2d/LitBlendVertexColor");
        lightUpShader = Shader.Find("tk2d/BlendAdditiveVertexColor");

        // Tint colours that other components read from here. Only flashColor has an alpha below
        // 255.
        normalColor = new Color32(255, 255, 255, 255);
        darkerColor = new Color32(170, 170, 170, 255);
        lightUpColor = new Color32(82, 75, 50, 255);
        brightColor = new Color32(25, 25, 25, 255);
        flashColor = new Color32(254, 254, 254, 254);
        burntColor = new Color32(64, 64, 64, 255);
        frozenColor = new Color32(0, 150, 255, 255);

        playerAgent.worldSpaceGUI = worldSpaceGUI;
        worldSpaceGUI.agent = playerAgent;

        // Extra world-space GUIs are activated for each extra local player and lose their
        // talk-text and status-effect-text nests, which stay only on the main GUI. Destroy is
        // deferred to the end of the frame, so removing children while iterating a transform does
        // not disturb the loop.
        if (coopMode || fourPlayerMode) {
            worldSpaceGUI2.gameObject.SetActive(true);
            playerAgent2.worldSpaceGUI = worldSpaceGUI2;
            worldSpaceGUI2.agent = playerAgent2;

            foreach (Transform child in worldSpaceGUI2.transform) {
                if (child.name == "TalkTextNest" || child.name == "StatusEffectTextNest") {
                    Destroy(child.gameObject);
                }
            }

            if (fourPlayerMode) {
                worldSpaceGUI3.gameObject.SetActive(true);
                playerAgent3.worldSpaceGUI = worldSpaceGUI3;
                worldSpaceGUI3.agent = playerAgent3;
                foreach (Transform child in worldSpaceGUI3.transform) {
                    if (child.name == "TalkTextNest" || child.name == "StatusEffectTextNest") {
                        Destroy(child.gameObject);
                    }
                }

                worldSpaceGUI4.gameObject.SetActive(true);
                playerAgent4.worldSpaceGUI = worldSpaceGUI4;
                worldSpaceGUI4.agent = playerAgent4;
                foreach (Transform child in worldSpaceGUI4.transform) {
                    if (child.name == "TalkTextNest" || child.name == "StatusEffectTextNest") {
                        Destroy(child.gameObject);
                    }
                }
            }
        } else if (fourPlayerMode) {
            try {
                Destroy(worldSpaceGUI2.gameObject);
                Destroy(worldSpaceGUI3.gameObject);
                Destroy(worldSpaceGUI4.gameObject);
            }
            catch {

            }
        } else {
            // A single player keeps only the first world-space GUI. The catch covers a scene where
            // the second one was never found.
            try {
                Destroy(worldSpaceGUI2.gameObject);
            }
            catch {

            }
        }

        // Extra non-clickable GUIs lose their own minimaps, so only the main one shows a minimap.
        nonClickableGUI.agent = playerAgent;
        if (coopMode || fourPlayerMode) {
            nonClickableGUI2.gameObject.SetActive(true);
            nonClickableGUI2.agent = playerAgent2;
            foreach (Transform child in nonClickableGUI2.transform) {
                if (child.name == "Minimap" || child.name == "MinimapBig") {
                    Destroy(child.gameObject);
                }
            }

            if (fourPlayerMode) {
                nonClickableGUI3.gameObject.SetActive(true);
                nonClickableGUI3.agent = playerAgent3;
                foreach (Transform child in nonClickableGUI3.transform) {
                    if (child.name == "Minimap" || child.name == "MinimapBig") {
                        Destroy(child.gameObject);
                    }
                }
                nonClickableGUI4.gameObject.SetActive(true);
                nonClickableGUI4.agent = playerAgent4;
                foreach (Transform child in nonClickableGUI4.transform) {
                    if (child.name == "Minimap" || child.name == "MinimapBig") {
                        Destroy(child.gameObject);
                    }
                }
            }
        } else if (fourPlayerMode) {
            try {
                Destroy(nonClickableGUI2.gameObject);
                Destroy(nonClickableGUI3.gameObject);
                Destroy(nonClickableGUI4.gameObject);
            }
            catch {

            }
        } else {
            try {
                Destroy(nonClickableGUI2.gameObject);
            }
            catch {

            }
        }

        // In arcade mode, the HUD canvases of all four players are hidden on levels 0 and 201, and
        // the bottom title text is shown on every level.
        if (arcadeMode) {
            if (sessionDataBig.curLevel == 0 || sessionDataBig.curLevel == 201) {
                nonClickableGUI.GetComponent<Canvas>().enabled = false;
                nonClickableGUI2.GetComponent<Canvas>().enabled = false;
                nonClickableGUI3.GetComponent<Canvas>().enabled = false;
                nonClickableGUI4.GetComponent<Canvas>().enabled = false;
            }
            mainGUI.transform.Find("TitleTextBottom").gameObject.SetActive(true);
        }

        playerAgent.mainGUI = mainGUI;
        mainGUI.agent = playerAgent;

        // Extra main GUIs are fetched again by name and stripped of the fader, menus, counters,
        // version texts, divider and curtains, which stay only on the first GUI. With four
        // players, the resolution aspect is applied again once they are set up.
        if (coopMode || fourPlayerMode) {
            mainGUI.gameObject.SetActive(true);
            mainGUI2 = GameObject.Find("MainGUI2").GetComponent<MainGUI>();
            mainGUI2.agent = playerAgent2;
            playerAgent2.mainGUI = mainGUI2;
            foreach (Transform child in mainGUI2.transform) {
                if (child.name == "Fader" || child.name == "MainMenu" || child.name == "DemoMenu" || child.name == "FPSCounter" || child.name == "Timer" || child.name == "FeedbackButton" || child.name == "VersionText" || child.name == "VersionText2" || child.name == "Divider" || child.name == "Curtains") {
                    Destroy(child.gameObject);
                }
            }

            if (fourPlayerMode) {
                mainGUI3.gameObject.SetActive(true);
                mainGUI3.agent = playerAgent3;
                playerAgent3.mainGUI = mainGUI3;
                foreach (Transform child in mainGUI3.transform) {
                    if (child.name == "Fader" || child.name == "MainMenu" || child.name == "DemoMenu" || child.name == "FPSCounter" || child.name == "Timer" || child.name == "FeedbackButton" || child.name == "VersionText"|| child.name == "VersionText2" || child.name == "Divider" || child.name == "Curtains") {
                        Destroy(child.gameObject);
                    }
                }

                mainGUI4.gameObject.SetActive(true);
                mainGUI4.agent = playerAgent4;
                playerAgent4.mainGUI = mainGUI4;
                foreach (Transform child in mainGUI4.transform) {
                    if (child.name == "Fader" || child.name == "MainMenu" || child.name == "DemoMenu" || child.name == "FPSCounter" || child.name == "Timer" || child.name == "FeedbackButton" || child.name == "VersionText"|| child.name == "VersionText2" || child.name == "Divider" || child.name == "Curtains") {
                        Destroy(child.gameObject);
                    }
                }

                menuGUI.SetResolutionAspect();
            }
        } else if (fourPlayerMode) {
            try {
                Destroy(mainGUI2.gameObject);
                Destroy(mainGUI3.gameObject);
                Destroy(mainGUI4.gameObject);
            }
            catch {

            }
        } else {
            try {
                Destroy(mainGUI2.gameObject);
            }
            catch {

            }
        }
    }

    /// <summary>
    /// Only records the choice. Awake3 applies it on the next scene by clearing the loaded
    /// dialogue.
    /// </summary>
    public void ChangeLanguage(string myLanguage) {
        sessionDataBig.newLanguageNextLevel = true;
        sessionDataBig.gameLanguage = myLanguage;
    }

    /// <summary>
    /// For Brazilian, Spanish, French, Russian or German, or when fan translations are on, sets
    /// changeFont and swaps the font of the ProTip's first text and its two Esc hint texts.
    /// </summary>
    public void ChangeFontProtip() {
        if (sessionDataBig.gameLanguage == "brazilian" || sessionDataBig.gameLanguage == "spanish" || sessionDataBig.gameLanguage == "french" || sessionDataBig.gameLanguage == "russian" || sessionDataBig.gameLanguage == "german" || sessionDataBig.fanTranslationsOn) {
            changeFont = true;
            SetFont(proTip.transform.GetChild(0).transform.GetChild(0).GetComponent<Text>());
            SetFont(proTip.transform.GetChild(0).Find("ProTipEscText").GetComponent<Text>());
            SetFont(proTip.transform.GetChild(0).Find("ProTipEscTextJ").GetComponent<Text>());
        }
    }

    /// <summary>
    /// Uses the same language test as ChangeFontProtip and applies SetFont to every Text, including
    /// inactive ones, under all the player GUIs, the zoom GUI and the per-player world-space roots.
    /// Each GUI reference is dereferenced without a null check, so all of them must still exist
    /// when this runs.
    /// </summary>
    public void ChangeFont() {
        if (sessionDataBig.gameLanguage == "brazilian" || sessionDataBig.gameLanguage == "spanish" || sessionDataBig.gameLanguage == "french" || sessionDataBig.gameLanguage == "russian" || sessionDataBig.gameLanguage == "german" || sessionDataBig.fanTranslationsOn) {
            changeFont = true;
            Text[] texts = mainGUI.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUI.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = nonClickableGUI.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = mainGUI2.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUI2.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = nonClickableGUI2.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = mainGUI3.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUI3.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = nonClickableGUI3.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = mainGUI4.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUI4.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = nonClickableGUI4.transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = GameObject.Find("WorldSpaceGUIZoom").transform.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUIP1Tr.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUIP2Tr.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUIP3Tr.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUIP4Tr.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }

            texts = worldSpaceGUIAltTr.GetComponentsInChildren<Text>(true);
            for (int i = 0; i < texts.Length; i++) {
                SetFont(texts[i]);
            }
        }
    }

    public void SetFont(Text myText) {
        // Russian takes russianFont; otherwise usePolishCharacters selects polishFont.
        if (sessionDataBig.gameLanguage == "russian") {
            myText.font = russianFont;
        } else if (sessionDataBig.usePolishCharacters) {
            myText.font = polishFont;
        } else {
            myText.font = russianFont;
        }
    }

    /// <summary>
    /// A version containing "special" hides both texts. The free single-player build shows the full
    /// version block on versionText, and demo builds hide both. Every other build shows the title
    /// and version on versionText2, with a localised title in the Chinese build and the bare title
    /// for the one named version.
    /// </summary>
    public void SetVersionText() {
        if (version.Contains("special")) {
            versionText.gameObject.SetActive(false);
            versionText2.gameObject.SetActive(false);
        } else if (!coopMode && !multiplayerMode && freeVersion) {
            versionText.gameObject.SetActive(true);
            versionText2.gameObject.SetActive(false);
            versionText.text = "Streets of Rogue\nVersion " + version + "\n" + versionDate + "\nBy Alex Example\nstreetsofrogue.example\n@example_dev";
        } else if (demoMode) {
            versionText.gameObject.SetActive(false);
            versionText2.gameObject.SetActive(false);
        } else {
            versionText.gameObject.SetActive(false);
            versionText2.gameObject.SetActive(true);
            if (version == "Alpha E3") {
                versionText2.text = "Streets of Rogue";
            } else if (chineseVersion) {
                versionText2.text = "地痞街区 " + version;
            } else {
                versionText2.text = "Streets of Rogue " + version;
            }
        }
    }

    /// <summary>
    /// Reads the saved run into the session data when the session is restoring one that has not
    /// been read yet; the menus that resume a run read it themselves and mark it with gotData. In
    /// multiplayer the host's save is read. On consoles the read finishes some frames later,
    /// through SaveLoad.ConsoleDataLoadCompleted.
    /// </summary>
    public void LoadGame(bool firstTry) {
        if (sessionDataBig.restoringGame && !sessionData.gotData) {
            saveGame.Load(!firstTry, multiplayerMode);
            sessionData.gotData = true;
        }
    }

    /// <summary>
    /// Clears the banner and, outside demo builds, the menu's mutator list, then rebuilds them. The
    /// banner shows for a daily run, any mutator, or charactersExceed: the daily-run label and
    /// date, the exceeded-characters note, then up to three mutator names, with "..." for a fourth
    /// or more. For mutators A to E the banner part reads "A, B, C..." and the menu lists each name
    /// on its own line, followed by a blank line.
    /// </summary>
    public void SetDailyRunText() {
        dailyRunText.text = string.Empty;
        if (!demoMode) {
            if (menuGUI.mutatorList == null) {
                menuGUI.mutatorList = menuGUI.transform.Find("MutatorList").GetComponent<Text>();
            }
            menuGUI.mutatorList.text = string.Empty;
        }
        if (sessionDataBig.dailyRun || sessionDataBig.challenges.Count > 0 || sessionData.charactersExceed) {
            dailyRunText.gameObject.SetActive(true);
            dailyRunText.GetComponent<Canvas>().sortingOrder = 15;
            if (sessionDataBig.dailyRun) {
                dailyRunText.text = nameDB.GetName("DailyRunButton", "Interface") + " " + gameController.sessionDataBig.dailyRunDate;
                if (sessionDataBig.challenges.Count > 0) {
                    dailyRunText.text += " - ";
                }
            }
            if (sessionData.charactersExceed) {
                dailyRunText.text += nameDB.GetName("CharacterExceeded", "Interface");
                if (sessionDataBig.challenges.Count > 0) {
                    dailyRunText.text += ", ";
                }
            }
            if (sessionDataBig.challenges.Count > 0) {
                int count = 0;
                foreach (string challenge in sessionDataBig.challenges) {
                    string challengeText = unlocks.GetChallengeName(challenge);
                    if (count == 0) {
                        dailyRunText.text += challengeText;
                    } else if (count == 1) {
                        dailyRunText.text += ", " + challengeText;
                    } else if (count == 2) {
                        dailyRunText.text += ", " + challengeText;
                    } else if (count == 3) {
                        dailyRunText.text += "...";
                    }
                    count += 1;
                }

                menuGUI.mutatorList.text = string.Empty;
                for (int i = 0; i < sessionDataBig.challenges.Count; i++) {
                    menuGUI.mutatorList.text += unlocks.GetChallengeName(sessionDataBig.challenges[i]) + "\n";
                }
                menuGUI.mutatorList.text += "\n";
            }

        }
    }

    /// <summary>
    /// Refreshes both session references from their static instances, since Awake found them by
    /// object name, then fills the version and run texts and loads the character list into the
    /// select menu.
    /// </summary>
    void RealStart() {
        sessionData = SessionData.sessionData;
        sessionDataBig = SessionDataBig.sessionDataBig;

        SetVersionText();
        SetDailyRunText();

        mainGUI.characterSelectScript = GameObject.Find("CharacterSelectMenu").GetComponent<CharacterSelect>();
        mainGUI.characterSelectScript.LoadCharacters();
    }

    /// <summary>
    /// Creates one dummy and fourteen spare agents far from play, at x 500 to 512 and y 500: ten in
    /// the backupAgent0 pool plus four named ones. All of them are removed from agentDic, agentList
    /// and playfieldObjectDic. The dummy stays active with its colliders, physics and animators
    /// off, while every spare is deactivated.
    /// </summary>
    public void SpawnDummyAndBackupAgents() {
        GameObject newDummyAgent = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(500, 500, 0), Quaternion.Euler(0, 0, 90));
        Agent newDummyAgent2 = newDummyAgent.GetComponent<Agent>();
        newDummyAgent2.name = "DummyAgent";

        int numberOfLoops;

        numberOfLoops = 10;

        for (int i = 0; i < numberOfLoops; i++) {
            GameObject newBackupAgent0 = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(512, 500, 0), Quaternion.Euler(0, 0, 90));
            Agent newBackupAgent1 = newBackupAgent0.GetComponent<Agent>();
            backupAgent0.Add(newBackupAgent1);
            newBackupAgent1.name = "BackupAgent0_" + i;
            newBackupAgent1.availableBackupAgent = true;
        }

        GameObject newBackupAgent1_obj = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(503, 500, 0), Quaternion.Euler(0, 0, 90));
        backupAgent1 = newBackupAgent1_obj.GetComponent<Agent>();
        backupAgent1.name = "BackupAgent1";
        GameObject newBackupAgent2_obj = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(506, 500, 0), Quaternion.Euler(0, 0, 90));
        backupAgent2 = newBackupAgent2_obj.GetComponent<Agent>();
        backupAgent2.name = "BackupAgent2";
        GameObject newBackupAgent3_obj = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(509, 500, 0), Quaternion.Euler(0, 0, 90));
        backupAgent3 = newBackupAgent3_obj.GetComponent<Agent>();
        backupAgent3.name = "BackupAgent3";
        GameObject newBackupAgent4_obj = Instantiate(scriptObject.GetComponent<SpawnerMain>().agentPrefab, new Vector3(512, 500, 0), Quaternion.Euler(0, 0, 90));
        backupAgent4 = newBackupAgent4_obj.GetComponent<Agent>();
        backupAgent4.name = "BackupAgent4";
        dummyAgent = newDummyAgent2;
        newDummyAgent2.isDummy = true;
        agentDic.Remove(newDummyAgent2.agentID);
        agentList.Remove(newDummyAgent2);
        agentDicWithBackups.Remove(newDummyAgent2.agentID);
        agentListWithBackups.Remove(newDummyAgent2);
        playfieldObjectDic.Remove(newDummyAgent2.UID);

        for (int i = 0; i < backupAgent0.Count; i++) {
            agentDic.Remove(backupAgent0[i].agentID);
            agentList.Remove(backupAgent0[i]);
            playfieldObjectDic.Remove(backupAgent0[i].UID);
        }
        agentDic.Remove(backupAgent1.agentID);
        agentList.Remove(backupAgent1);
        playfieldObjectDic.Remove(backupAgent1.UID);
        agentDic.Remove(backupAgent2.agentID);
        agentList.Remove(backupAgent2);
        playfieldObjectDic.Remove(backupAgent2.UID);
        agentDic.Remove(backupAgent3.agentID);
        agentList.Remove(backupAgent3);
        playfieldObjectDic.Remove(backupAgent3.UID);
        agentDic.Remove(backupAgent4.agentID);
        agentList.Remove(backupAgent4);
        playfieldObjectDic.Remove(backupAgent4.UID);

        List<Agent> agentArray = new List<Agent>();
        agentArray.Add(newDummyAgent2);

        for (int i = 0; i < backupAgent0.Count; i++) {
            agentArray.Add(backupAgent0[i]);
        }
        agentArray.Add(backupAgent1);
        agentArray.Add(backupAgent2);
        agentArray.Add(backupAgent3);
        agentArray.Add(backupAgent4);

        // Index 0 is always the dummy, because it was added to agentArray first.
        for (int i = 0; i < agentArray.Count; i++) {
            Agent currentAgent = agentArray[i];
            if (i == 0) {
                currentAgent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                currentAgent.wallDestroyDetector.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
                currentAgent.agentCollider.enabled = false;
                currentAgent.agentHitbox.enabled = false;
                currentAgent.agentItemCollider.enabled = false;
                currentAgent.dangerDetector.enabled = false;
                currentAgent.wallDestroyDetectorCollider.enabled = false;
                currentAgent.wallDestroyDetector.mySmallerDetectorCollider.enabled = false;
                currentAgent.rb.simulated = false;
                currentAgent.objectSprite.rb.simulated = false;
                currentAgent.agentItemColliderRb.simulated = false;
                currentAgent.wallDestroyDetector.rb.simulated = false;
                currentAgent.agentMouseBoxRb.simulated = false;
                currentAgent.agentSpriteAnimator.enabled = false;
                currentAgent.gun.gunAnim.enabled = false;
                currentAgent.gun.gunContainerAnim.enabled = false;
                currentAgent.melee.meleeContainerAnim.enabled = false;
                currentAgent.agentHitboxScript.headAnim.enabled = false;
                currentAgent.agentHitboxScript.bodyAnim.enabled = false;
                currentAgent.agentHitboxScript.armsAnim.enabled = false;
                currentAgent.agentHitboxScript.legsAnim.enabled = false;
                currentAgent.agentHitboxScript.wholeBodyAnim.enabled = false;
            } else {
                currentAgent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Steam invite callback. It stores the lobby and asks Steam for that lobby's data; joining
    /// continues in OnGetLobbyInfo when the data update arrives.
    /// </summary>
    void OnGameLobbyJoinRequested(GameLobbyJoinRequested_t pCallback) {
        Debug.Log("OnGameLobbyJoinRequested");
        inviteLobby = pCallback.m_steamIDLobby;
        SteamMatchmaking.RequestLobbyData(inviteLobby);
    }

    void JoinLobbyAtStart(string myLobbyString) {
        Debug.Log("JoinLobbyAtStart: " + myLobbyString);
        //Have to wait for the main menu
        StartCoroutine(JoinLobbyAtStart2(myLobbyString));
    }

    /// <summary>
    /// Waits until the menu reports onMenu before requesting the lobby's data. ulong.Parse throws
    /// FormatException or OverflowException for a value that is not a 64-bit unsigned number.
    /// </summary>
    IEnumerator JoinLobbyAtStart2(string myLobbyString) {
        while (!menuGUI.onMenu) {
            yield return null;
        }
        Debug.Log("JoinLobbyAtStart2: " + myLobbyString);
        ulong lmyMatchID = ulong.Parse(myLobbyString);
        inviteLobby = (CSteamID)lmyMatchID;
        SteamMatchmaking.RequestLobbyData(inviteLobby);
    }

    /// <summary>
    /// Fires on every lobby data update, but acts only once an invite lobby is known. It copies the
    /// lobby id into the session, logs only whether a password is set, logs the lobby's version,
    /// and returns to the main menu with the reason "InvitedToMatch". The local named version holds
    /// the lobby's value, not this class's version field.
    /// </summary>
    void OnGetLobbyInfo(LobbyDataUpdate_t result) {
        if (inviteLobby != CSteamID.Nil) {
            sessionDataBig.inviteLobby = inviteLobby;

            string pass = SteamMatchmaking.GetLobbyData(sessionDataBig.inviteLobby, "password");
            string version = SteamMatchmaking.GetLobbyData(sessionDataBig.inviteLobby, "version");

            Debug.Log("Pass: " + (string.IsNullOrEmpty(pass) ? "none" : "set"));
            Debug.Log("Version: " + version);

            loadLevel.QuitToMainMenu("InvitedToMatch");
        }
    }
    /// <summary>
    /// Picks uniformly among a, b and the extra arguments. Random.Range with int bounds excludes
    /// the upper bound, so gen runs from 0 to p.Length + 1. With two extras, gen 0 gives a, 1 gives
    /// b, and 2 and 3 give p[0] and p[1], each with a chance of 1/4. A value passed twice is twice
    /// as likely, and with no extras this is a coin flip.
    /// </summary>
    public T Choose<T>(T a, T b, params T[] p) {
        int gen = UnityEngine.Random.Range(0, p.Length + 2);
        if (gen == 0) {
            return a;
        }
        if (gen == 1) {
            return b;
        }
        return p[gen - 2];
    }

    /// <summary>
    /// Random.Range(0, 100) yields 0 to 99, so the result is true for exactly myChance of those 100
    /// values. 25 gives a 25 percent chance, 0 or less is never true, and 100 or more is always
    /// true.
    /// </summary>
    public bool percentChance(int myChance) {
        int tempChance = UnityEngine.Random.Range(0, 100);
        if (tempChance >= myChance) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Converts world y into a depth value 10000 times smaller, so z rises with y. For example, y
    /// 50 gives z 0.005 and y -20 gives -0.002.
    /// </summary>
    public float FindZPosition(float yPosition) {
        return yPosition / 10000;
    }

    /// <summary>
    /// An object's scenarioChoice of ScenarioDifficulty1 to 6 wins, with 6 giving 5. Otherwise
    /// debug mode maps levelTheme 0 to 5 onto 1 to 5, and runs use curLevelEndless. Quick Game
    /// steps every two levels (1 to 2 give 1, 9 and up give 5), and normal runs every three (1 to 3
    /// give 1, 13 and up give 5). At level 8 a normal run gives 3 and a Quick Game gives 4.
    /// </summary>
    public int FindScenarioDifficulty(PlayfieldObject myObject) {
        string scenarioChoice = myObject.scenarioChoice;
        switch (scenarioChoice) {
            case "ScenarioDifficulty1":
                return 1;
            case "ScenarioDifficulty2":
                return 2;
            case "ScenarioDifficulty3":
                return 3;
            case "ScenarioDifficulty4":
                return 4;
            case "ScenarioDifficulty5":
                return 5;
            case "ScenarioDifficulty6":
                return 5;
        }

        if (debugMode) {
            if (levelTheme == 0) {
                return 1;
            } else if (levelTheme == 1) {
                return 2;
            } else if (levelTheme == 2) {
                return 3;
            } else if (levelTheme == 3) {
                return 4;
            } else if (levelTheme == 4) {
                return 5;
            } else if (levelTheme == 5) {
                return 5;
            } else {
                return 1;
            }
        } else if (challenges.Contains("QuickGame")) {
            if (sessionDataBig.curLevelEndless <= 2) {
                return 1;
            } else if (sessionDataBig.curLevelEndless >= 3 && sessionDataBig.curLevelEndless <= 4) {
                return 2;
            } else if (sessionDataBig.curLevelEndless >= 5 && sessionDataBig.curLevelEndless <= 6) {
                return 3;
            } else if (sessionDataBig.curLevelEndless >= 7 && sessionDataBig.curLevelEndless <= 8) {
                return 4;
            } else if (sessionDataBig.curLevelEndless >= 9) {
                return 5;
            } else {
                return 1;
            }
        } else {
            if (sessionDataBig.curLevelEndless <= 3) {
                return 1;
            } else if (sessionDataBig.curLevelEndless >= 4 && sessionDataBig.curLevelEndless <= 6) {
                return 2;
            } else if (sessionDataBig.curLevelEndless >= 7 && sessionDataBig.curLevelEndless <= 9) {
                return 3;
            } else if (sessionDataBig.curLevelEndless >= 10 && sessionDataBig.curLevelEndless <= 12) {
                return 4;
            } else if (sessionDataBig.curLevelEndless >= 13) {
                return 5;
            } else {
                return 1;
            }
        }
    }

    public void findFloorName() {
        if (levelType == "Tutorial") {
            floorName = nameDB.GetName("Tutorial", "Interface");
        }
        // The home base is "0". Otherwise curLevel picks the world and stage: normal runs use
        // three stages per world for levels 1 to 15, with 16 as world 6, while Quick Game uses two
        // stages per world and reaches world 6 at level 11. Level 5 is "2-2" normally and "3-1" in
        // a Quick Game, and a level outside the cases keeps the previous names.
        if (levelType == "HomeBase") {
            floorNameNum = "0";
            floorName = nameDB.GetName("HomeBase", "Interface");
        } else {
            bool quickGame = sessionDataBig.challenges.Contains("QuickGame");
            switch (sessionDataBig.curLevel) {
                case 1:
                    if (quickGame) {
                        floorNameNum = "1-1";
                        floorName = nameDB.GetName("Floor1Name", "Interface") + " 1";
                    } else {
                        floorNameNum = "1-1";
                        floorName = nameDB.GetName("Floor1Name", "Interface") + " 1";
                    }
                    break;
                case 2:
                    if (quickGame) {
                        floorNameNum = "1-2";
                        floorName = nameDB.GetName("Floor1Name", "Interface") + " 2";
                    } else {
                        floorNameNum = "1-2";
                        floorName = nameDB.GetName("Floor1Name", "Interface") + " 2";
                    }
                    break;
                case 3:
                    if (quickGame) {
                        floorNameNum = "2-1";
                        floorName = nameDB.GetName("Floor2Name", "Interface") + " 1";
                    } else {
                        floorNameNum = "1-3";
                        floorName = nameDB.GetName("Floor1Name", "Interface") + " 3";
                    }
                    break;
                case 4:
                    if (quickGame) {
                        floorNameNum = "2-2";
                        floorName = nameDB.GetName("Floor2Name", "Interface") + " 2";
                    } else {
                        floorNameNum = "2-1";
                        floorName = nameDB.GetName("Floor2Name", "Interface") + " 1";
                    }
                    break;
                case 5:
                    if (quickGame) {
                        floorNameNum = "3-1";
                        floorName = nameDB.GetName("Floor3Name", "Interface") + " 1";
                    } else {
                        floorNameNum = "2-2";
                        floorName = nameDB.GetName("Floor2Name", "Interface") + " 2";
                    }
                    break;
                case 6:
                    if (quickGame) {
                        floorNameNum = "3-2";
                        floorName = nameDB.GetName("Floor3Name", "Interface") + " 2";
                    } else {
                        floorNameNum = "2-3";
                        floorName = nameDB.GetName("Floor2Name", "Interface") + " 3";
                    }
                    break;
                case 7:
                    if (quickGame) {
                        floorNameNum = "4-1";
                        floorName = nameDB.GetName("Floor4Name", "Interface") + " 1";
                    } else {
                        floorNameNum = "3-1";
                        floorName = nameDB.GetName("Floor3Name", "Interface") + " 1";
                    }
                    break;
                case 8:
                    if (quickGame) {
                        floorNameNum = "4-2";
                        floorName = nameDB.GetName("Floor4Name", "Interface") + " 2";
                    } else {
                        floorNameNum = "3-2";
                        floorName = nameDB.GetName("Floor3Name", "Interface") + " 2";
                    }
                    break;
                case 9:
                    if (quickGame) {
                        floorNameNum = "5-1";
                        floorName = nameDB.GetName("Floor5Name", "Interface") + " 1";
                    } else {
                        floorNameNum = "3-3";
                        floorName = nameDB.GetName("Floor3Name", "Interface") + " 3";
                    }
                    break;
                case 10:
                    if (quickGame) {
                        floorNameNum = "5-2";
                        floorName = nameDB.GetName("Floor5Name", "Interface") + " 2";
                    } else {
                        floorNameNum = "4-1";
                        floorName = nameDB.GetName("Floor4Name", "Interface") + " 1";
                    }
                    break;
                case 11:
                    if (quickGame) {
                        floorNameNum = "6";
                        floorName = nameDB.GetName("Floor6Name", "Interface");
                    } else {
                        floorNameNum = "4-2";
                        floorName = nameDB.GetName("Floor4Name", "Interface") + " 2";
                    }
                    break;
                case 12:
                    floorNameNum = "4-3";
                    floorName = nameDB.GetName("Floor4Name", "Interface") + " 3";
                    break;
                case 13:
                    floorNameNum = "5-1";
                    floorName = nameDB.GetName("Floor5Name", "Interface") + " 1";
                    break;
                case 14:
                    floorNameNum = "5-2";
                    floorName = nameDB.GetName("Floor5Name", "Interface") + " 2";
                    break;
                case 15:
                    floorNameNum = "5-3";
                    floorName = nameDB.GetName("Floor5Name", "Interface") + " 3";
                    break;
                case 16:
                    floorNameNum = "6";
                    floorName = nameDB.GetName("Floor6Name", "Interface");
                    break;
            }

            // Any mutator that removes or shuffles themes replaces the themed name with the
            // localised "Floor" label and the number, for example "Floor 2-2". Otherwise debug,
            // Endless and Sandbox runs append the endless level count, giving a name such as "name
            // 2 (7)".
            if (sessionDataBig.challenges.Contains("NoSlums") || sessionDataBig.challenges.Contains("NoIndustrial") || sessionDataBig.challenges.Contains("NoPark") || sessionDataBig.challenges.Contains("NoDowntown") || sessionDataBig.challenges.Contains("NoUptown") || sessionDataBig.challenges.Contains("RandomLevelThemes")) {
                floorName = nameDB.GetName("Floor", "Interface") + " " + floorNameNum;
            } else if (debugMode || sessionDataBig.challenges.Contains("Endless") || sessionDataBig.challenges.Contains("Sandbox")) {
                floorName = floorName + " (" + sessionDataBig.curLevelEndless + ")";
            }
        }
    }

    /// <summary>
    /// On the server, unless the actor carries a PropertyDeed, every living non-player agent other
    /// than the actor is told about the actor at that position, along with the tile's owner and
    /// chunk. A null actor does nothing on the server. Clients forward the check to the actor's
    /// network object instead.
    /// </summary>
    public void OwnCheckPosition(Agent otherAgent, Vector2 myPosition, int strikes) {
        if (serverPlayer) {
            if (otherAgent != null) {
                if (!otherAgent.inventory.HasItem("PropertyDeed")) {
                    TileData myTileData = tileInfo.GetTileData(myPosition);
                    int myTileOwner = myTileData.owner;
                    int myTileChunkID = myTileData.chunkID;
                    for (int i = 0; i < agentList.Count; i++) {
                        if (agentList[i].agentID != otherAgent.agentID && !agentList[i].dead && agentList[i].isPlayer == 0) {
                            agentList[i].relationships.OwnCheckPosition(otherAgent, myPosition, myTileOwner, myTileChunkID, strikes);
                        }
                    }
                }
            }
        } else {
            otherAgent.objectMult.OwnCheckPosition(myPosition, strikes);
        }
    }

    /// <summary>
    /// Convenience overload with no fire; ownCheckType defaults to "Normal" and strikes to 0.
    /// </summary>
    public void OwnCheck(Agent otherAgent, GameObject affectedGameObject, string ownCheckType = "Normal", int strikes = 0) {
        OwnCheck(otherAgent, affectedGameObject, ownCheckType, strikes, null);
    }

    /// <summary>
    /// On the server, the affected object's tag is coded as 1 ObjectReal, 2 ObjectRealSprite, 3
    /// Item, 4 Wall, 5 Agent, 6 AgentSprite, or 0 for any other tag, and names containing
    /// ExtraSprite are flagged. Unless the actor has a property deed, every living non-player agent
    /// with an active brain, other than the actor, is told. Clients forward the check to the
    /// actor's network object.
    /// </summary>
    public void OwnCheck(Agent otherAgent, GameObject affectedGameObject, string ownCheckType, int strikes, Fire fire) {
        if (serverPlayer) {
            string myTag = affectedGameObject.tag;
            int myType = 0;
            switch (myTag) {
                case "ObjectReal":
                    myType = 1;
                    break;
                case "ObjectRealSprite":
                    myType = 2;
                    break;
                case "Item":
                    myType = 3;
                    break;
                case "Wall":
                    myType = 4;
                    break;
                case "Agent":
                    myType = 5;
                    break;
                case "AgentSprite":
                    myType = 6;
                    break;
            }
            bool extraSprite = affectedGameObject.name.Contains("ExtraSprite");
            if (!otherAgent.inventory.hasPropertyDeed) {
                for (int i = 0; i < activeBrainAgentList.Count; i++) {
                    Agent myAgent = activeBrainAgentList[i];
                    if (myAgent.agentID != otherAgent.agentID && !myAgent.dead && myAgent.isPlayer == 0) {
                        myAgent.relationships.OwnCheck(otherAgent, affectedGameObject, myType, ownCheckType, extraSprite, strikes, fire);
                    }
                }
            }
        } else {
            otherAgent.objectMult.OwnCheck(affectedGameObject, ownCheckType, strikes, fire);
        }
    }

    /// <summary>
    /// Notifies every enforcer in activeBrainAgentList whose brain is active and who is alive,
    /// except the criminal, and passes the noise distance, position and strike count through
    /// unchanged.
    /// </summary>
    public void EnforcerAlert(Agent criminal, float noiseDist, Vector2 noisePos, int numStrikes) {
        for (int i = 0; i < activeBrainAgentList.Count; i++) {
            Agent myAgent = activeBrainAgentList[i];
            if (myAgent.enforcer && myAgent.brain.active && !myAgent.dead && myAgent.agentID != criminal.agentID) {
                myAgent.relationships.EnforcerAlert(criminal, noiseDist, noisePos, numStrikes);
            }
        }
    }

    public void EnforcerAlertAttack(Agent criminal, Agent victim, float noiseDist = 0f) {
        EnforcerAlertAttack(criminal, victim, noiseDist, Vector2.zero);
    }

    /// <summary>
    /// Returns without alerting when the victim is dead without justDied2, is zombified or has
    /// noEnforcerAlert set, or when the two agents are in challenge state 2 with each other. An
    /// attack between two players raises nothing either. Otherwise enforcers are alerted as in
    /// EnforcerAlert, with zero strikes and excluding the victim as well.
    /// </summary>
    public void EnforcerAlertAttack(Agent criminal, Agent victim, float noiseDist, Vector2 noisePos) {
        if (victim.dead && !victim.justDied2) {
            return;
        }

        if (victim.zombified || victim.noEnforcerAlert) {
            return;
        }

        if (criminal.UID == victim.challengedToFightAgentID && victim.challengedToFight == 2) {
            return;
        } else if (victim.UID == criminal.challengedToFightAgentID && criminal.challengedToFight == 2) {
            return;
        }

        if (criminal.isPlayer <= 0 || victim.isPlayer <= 0) {
            for (int i = 0; i < activeBrainAgentList.Count; i++) {
                Agent myAgent = activeBrainAgentList[i];
                if (myAgent.enforcer && myAgent.brain.active && !myAgent.dead && myAgent != criminal && myAgent != victim) {
                    myAgent.relationships.EnforcerAlert(criminal, noiseDist, noisePos, 0);
                }
            }
        }
    }

    /// <summary>
    /// Compares the current UTC month and day against a fixed window. Only "HalloweenWeek" is
    /// recognised, and any other type returns false.
    /// </summary>
    public bool SpecialDate(string dateType) {
        DateTime fullDate = DateTime.UtcNow.ToUniversalTime();

        switch (dateType) {
            case "HalloweenWeek":
                if (fullDate.Month == 10 && fullDate.Day >= 23) {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// Positive adds 0.15, Negative subtracts 0.05 and Negative2 subtracts 0.15. Random adds 0.05,
    /// 0.10 or 0.15 with chances 1/4, 1/2 and 1/4, because Choose receives 0.10 twice. Any other
    /// type leaves the price unchanged.
    /// </summary>
    public void ChangeStockPrice(string changeType) {
        switch (changeType) {
            case "Positive":
                sessionData.currentStockPrice += 0.15f;
                break;
            case "Negative":
                sessionData.currentStockPrice -= 0.05f;
                break;
            case "Negative2":
                sessionData.currentStockPrice -= 0.15f;
                break;
            case "Random":
                sessionData.currentStockPrice += Choose(0.05f, 0.10f, .10f, .15f);
                break;
        }
    }

    /// <summary>
    /// Copies the running price into stockPrice, rounded to one decimal. Math.Round uses
    /// round-half-to-even by default, and the float is widened to double first, so 1.34 becomes
    /// 1.3.
    /// </summary>
    public void SetMainStockPrice() {
        sessionData.stockPrice = (float)Math.Round((double)sessionData.currentStockPrice, 1);
    }

    /// <summary>
    /// Scales an amount by stockPrice and truncates the result toward zero with the int cast. A
    /// stockPrice of 1.5 and 40 money give 60.
    /// </summary>
    public int FindStockMoney(int myMoney){
        float moneyMult = (sessionData.stockPrice * 100)/100;
        float newMoney = moneyMult * myMoney;

        return (int)newMoney;
    }

    /// <summary>
    /// Shakes only the cameras near the event. With split screen, a given agent selects that
    /// player's camera; otherwise each player within 13.44 units of myPos shakes their own camera,
    /// with player 4 skipped in three-player sessions. Without split screen the main camera shakes
    /// when myPos is zero or player 1 is within 13.44 units.
    /// </summary>
    public void ScreenShake(float time, float offset, Vector2 myPos, Agent myAgent = null) {
        if (splitScreen) {
            if (myAgent != null){
                if (myAgent == playerAgent) {
                    cameraScriptS1.StartScreenShake(time, offset);
                } else if (myAgent == playerAgent2) {
                    cameraScriptS2.StartScreenShake(time, offset);
                } else if (myAgent == playerAgent3) {
                    cameraScriptS3.StartScreenShake(time, offset);
                } else if (myAgent == playerAgent4) {
                    cameraScriptS4.StartScreenShake(time, offset);
                }
            } else if (myPos != Vector2.zero){
                if (Vector2.Distance(playerAgent.tr.position, myPos) < 13.44f) {
                    cameraScriptS1.StartScreenShake(time, offset);
                }
                if (Vector2.Distance(playerAgent2.tr.position, myPos) < 13.44f) {
                    cameraScriptS2.StartScreenShake(time, offset);
                }
                if (fourPlayerMode) {
                    if (Vector2.Distance(playerAgent3.tr.position, myPos) < 13.44f) {
                        cameraScriptS3.StartScreenShake(time, offset);
                    }
                    if (!sessionDataBig.threePlayer && Vector2.Distance(playerAgent4.tr.position, myPos) < 13.44f) {
                        cameraScriptS4.StartScreenShake(time, offset);
                    }
                }
            }

        } else {
            if (myPos == Vector2.zero || Vector2.Distance(playerAgent.tr.position, myPos) < 13.44f) {
                cameraScript.StartScreenShake(time, offset);
            }
            
        }
    }

    /// <summary>
    /// With split screen, only the matching local player's camera bumps, and an agent that is none
    /// of the local players causes nothing. Without split screen the shared camera bumps for any
    /// agent.
    /// </summary>
    public void ScreenBump(float bumpTimeTotal, int bumpOffset, Agent myAgent){
        if(splitScreen){
            if(myAgent == playerAgent){
                cameraScriptS1.StartScreenBump(bumpTimeTotal, bumpOffset, myAgent);
            } else if(myAgent == playerAgent2){
                cameraScriptS2.StartScreenBump(bumpTimeTotal, bumpOffset, myAgent);
            } else if(myAgent == playerAgent3){
                cameraScriptS3.StartScreenBump(bumpTimeTotal, bumpOffset, myAgent);
            } else if (myAgent == playerAgent4) {
                cameraScriptS4.StartScreenBump(bumpTimeTotal, bumpOffset, myAgent);
            }
        } else {
            cameraScript.StartScreenBump(bumpTimeTotal, bumpOffset, myAgent);
        }
    }

    /// <summary>
    /// Called every LateUpdate. The applied scale is secondaryTimeScale while one is set and
    /// mainTimeScale is not 0, and mainTimeScale otherwise. On a change, the pitch of slowable 3D
    /// sounds follows the scale, with 0.5 halving it and anything above 1 capped at the original
    /// pitch, and physics steps at 1/60 s for normal speed or 1/100 s when slowed.
    /// </summary>
    public void SetTimeScale() {
        if (!screenshotMode) {

            if (justEndedFreezeFrame) {
                justEndedFreezeFrame = false;
            }

            if (mainTimeScale != 0 && secondaryTimeScale != -1) {
                Time.timeScale = secondaryTimeScale;
            } else {
                Time.timeScale = mainTimeScale;
            }

            if (Time.timeScale != prevTimeScale) {
                foreach (SoundHelper sound in soundHelperList) {
                    if (Time.timeScale > 0 && !sound.noSlowdown && !sound.twoDSound) {
                        sound.audioSource.pitch = sound.originalPitch * Mathf.Clamp(Time.timeScale, 0f, 1f);
                    }
                }
                if (Time.timeScale >= 1) {
                    Time.fixedDeltaTime = 1f / 60;
                } else if (Time.timeScale > 0) {
                    Time.fixedDeltaTime = 1f / 100;
                }
            }
            // While a freeze frame is pending, time is held at zero and the counter drops by one
            // per sixtieth of a real second, since unscaled time is used. It ends once it passes
            // below -1, so FreezeFrames(3) holds for a little over four sixtieths of a second and
            // then sets justEndedFreezeFrame, which the next call clears.
            if (freezeFrame != -1 && !freezeFramesDisabled) {
                if (!freezeFramesDisabled) {
                    Time.timeScale = 0;
                }
                freezeFrame -= Time.unscaledDeltaTime * 60;
                if (freezeFrame < -1) {
                    freezeFrame = -1;
                    justEndedFreezeFrame = true;
                }
            } else if (Time.timeScale == 0) {
                playerControl.StopVibration();
            }

            if (freezeFramesDisabled) {
                freezeFrame = -1;
            }

            // Recording the scale after any freeze means the frame that leaves a freeze sees a
            // change from 0 and restores sound pitch and the physics step.
            prevTimeScale = Time.timeScale;


        }
    }

    /// <summary>
    /// Takes effect on the next SetTimeScale. While mainTimeScale is 0, any secondary scale is
    /// ignored.
    /// </summary>
    public void SetTimeScaleZero() {
        mainTimeScale = 0;
    }

    /// <summary>
    /// Starts or restarts the freeze countdown, replacing any count already in progress, and has
    /// AudioHandler account for the same number of frames.
    /// </summary>
    public void FreezeFrames(int numFrames) {
        freezeFrame = numFrames;
        audioHandler.AccountForFreezeFrames(numFrames);
    }

    /// <summary>
    /// Coroutine that applies a temporary speed. It does nothing once the character select has been
    /// opened, or while another secondary scale is active. WaitForSeconds counts scaled time, so a
    /// scale of 0.5 for 1 second lasts about 2 real seconds when mainTimeScale is not 0; afterwards
    /// -1 restores the main scale.
    /// </summary>
    public IEnumerator SetSecondaryTimeScale(float amount, float myTime) {
        if (!mainGUI.openedCharacterSelect) {
            if (secondaryTimeScale == -1) {
                secondaryTimeScale = amount;
                yield return new WaitForSeconds(myTime);
                secondaryTimeScale = -1;
            } else {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Console builds never change cursor visibility or lock state here.
    /// </summary>
    public void SetCursorVisible(bool isVisible) {
        if (!consoleVersion) {
            Cursor.visible = isVisible;
        }
    }

    public void SetCursorLocked(bool isLocked) {
        if (!consoleVersion) {
            if (isLocked) {
                Cursor.lockState = CursorLockMode.Locked;
            } else {
                Cursor.lockState = CursorLockMode.None;
            }
        }
    }

    public void InitializeXbox() {

    }

    public static void InitializePS4() {

    }

    /// <summary>
    /// The time scale is settled after every Update of the frame has run, so scale changes
    /// requested during a frame take effect from the next one.
    /// </summary>
    void LateUpdate() {
        SetTimeScale();
    }

    /// <summary>
    /// Counts scaled seconds since loadComplete became true. It stands still while the time scale
    /// is 0, and nothing here resets it.
    /// </summary>
    void Update() {
        if (loadComplete) {
            timeSinceLoad += Time.deltaTime;
        }
    }

}
