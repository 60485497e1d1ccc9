/*
 * Holds the per-character state of an Agent, a PlayfieldObject subclass: component references,
 * stats, AI goals, links to other agents, status flags and multiplayer bookkeeping, nearly all as
 * public fields that other code reads and writes directly. The instance constructor seeds a few
 * non-zero defaults and allocates every list field. Fields marked [SyncVar] each have a matching
 * Network-prefixed property whose setter hands the new value and a single-bit mask to SetSyncVar,
 * so the networking layer can replicate changes from server to clients. The static constructor
 * registers one client-to-server command handler for the Agent type.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;
using Rewired;

public partial class Agent : PlayfieldObject
{
	/// <summary>
	/// References to this agent's components and helper objects. No code here assigns them, so each
	/// stays null until set, for example by Unity serializing a prefab or by setup code.
	/// </summary>
	public AgentInteractions agentInteractions;
	public StatusEffects statusEffects;
	public Relationships relationships;
	public InvDatabase inventory;
	public Movement movement;
	public SkillPoints skillPoints;
	public InteractionHelper interactionHelper;
	public BoxCollider2D agentItemCollider;
	public Rigidbody2D agentItemColliderRb;
	public Collider2D myCollider2D;
	public Transform agentItemColliderTr;
	public Brain brain;
	public BrainUpdate brainUpdate;
	public Combat combat;
	public GoalDetails goalDetails;
	public PathfindingAI pathfindingAI;
	public Gun gun;
	public Melee melee;
	public Target target;
	public TargetImage targetImage;
	public TargetImage targetImageThrow;
	public Rigidbody2D rigidBody2D;
	public AgentHealthBar agentHealthBar;
	public GameObject playerIdentifier;
	public Transform playerIdentifierTr;
	public Light2D.LightSprite rogueLight;
	public Transform agentSpriteContainer;
	public Animator agentSpriteAnimator;
	public AgentSecurityBeams agentSecurityBeams;
	public SimpleSmoothModifier simpleSmoothModifier;
	/// <summary>
	/// A [SyncVar] field is replicated only when the change is recorded through its
	/// Network-prefixed property further down, which sets the field's dirty bit. Writing the field
	/// directly changes the local copy without marking it for sending.
	/// </summary>
	[SyncVar]
	public string playerUniqueID;
	[SyncVar]
	public int playerUniqueNum;
	/// <summary>
	/// The current goal is held in three forms: this goalType value, the mostRecentGoal string and
	/// the replicated mostRecentGoalByte. Nothing here converts between them, so a writer must
	/// update every form that its readers depend on.
	/// </summary>
	public goalType mostRecentGoalCode;
	[SyncVar]
	public byte syncAngle;
	public float rotationThreshold;
	public bool previousWalking;
	public float lerpRateRot;
	[SyncVar]
	public byte influenceAngle;
	/// <summary>
	/// Not a SyncVar. Only influenceAngle is replicated, so this copy stays local to each machine.
	/// </summary>
	public byte previousInfluenceAngle;
	/// <summary>
	/// A float kept apart from the replicated integer currentHealth. The two are not linked here,
	/// so setting health alone sends nothing to clients.
	/// </summary>
	public float health;
	public bool walking;
	[SyncVar]
	public bool multWalking;
	[SyncVar]
	public string agentName;
	public string agentOriginalName;
	[SyncVar]
	public bool dead;
	[SyncVar]
	public bool knockedOut;
	[SyncVar]
	public bool sleeping;
	[SyncVar]
	public bool tripped;
	public bool jumped;
	[SyncVar]
	public bool underWater;
	[SyncVar]
	public bool dancing;
	[SyncVar]
	public bool arrested;
	[SyncVar]
	public bool fellInHole;
	public bool ghost;
	public bool frozen;
	public bool zombified;
	[SyncVar]
	public bool disappeared;
	/// <summary>
	/// Static, so a single value is shared by every Agent in the process rather than kept per
	/// instance; the same holds for gangCount.
	/// </summary>
	protected static int agentCount;
	public string mostRecentGoal;
	[SyncVar]
	public byte mostRecentGoalByte;
	/// <summary>
	/// Local, non-replicated companion to mostRecentGoalByte.
	/// </summary>
	public byte previousMostRecentGoalByte;
	public string job;
	public jobType jobCode;
	public int prisoner;
	public bool dismissed;
	public static int gangCount;
	[SyncVar]
	public int playerColor;
	[SyncVar]
	public NetworkInstanceId assignedObjectRealID;
	public bool preventsMindControl;
	public bool preventStatusEffects;
	[SyncVar]
	public bool isOperating;
	/// <summary>
	/// Replicated integer health, using the highest mask in the set (bit 30). It is independent of
	/// the float health field.
	/// </summary>
	[SyncVar]
	public int currentHealth;
	public bool multExitedLevel;
	public string multNextCharacter;
	public int clientPing;
	public NetworkVisibilityPlayer networkVisibilityPlayer;
	public NetworkVisibility2 networkVisibility2;
	public SaveCharacterData customCharacterData;
	public bool recyclingAgent;
	public int agentID;
	public string agentRealName;
	public bool agentActive;
	public int isPlayer;
	public bool localPlayer;
	public int npcFromPreviousLevel;
	public string controllerType;
	public string controllerTypeSpecific;
	public CameraScript agentCamera;
	public SpecialAbilityIndicator specialAbilityIndicator;
	public string playerDir;
	public string previousPlayerDir;
	public string startingDir;
	public string firstName;
	public string lastName;
	public string gender;
	public float healthMax;
	public int enduranceStatMod;
	public int speedMax;
	public int speedStatMod;
	public int specialWalkSpeed;
	public int strength;
	public int strengthMax;
	public int strengthStatMod;
	public int accuracyStatMod;
	public int critChance;
	public string specialAbility;
	public float LOSRange;
	public float LOSCone;
	public float hearingRange;
	public int modMeleeSkill;
	public int modGunSkill;
	public int modLeashes;
	public int modVigilant;
	public int modToughness;
	public int tiredness;
	public int moneyTier;
	public string weapon;
	public string weaponType;
	public string armor;
	/// <summary>
	/// Destination state comes in several forms: tile-style ints, a Vector3 and a target object.
	/// Vectors and ints are value types and cannot be null, so the hasFinalDestPosition and
	/// hasFinalDestObject flags are what distinguish an unset destination from one at zero.
	/// </summary>
	public int finalDestX;
	public int finalDestY;
	public PlayfieldObject finalDestObject;
	public bool hasFinalDestPosition;
	public bool hasFinalDestObject;
	public bool newTargetPosition;
	public Vector3 finalDestPosition;
	public Vector3 previousFinalDestPosition;
	public ObjectReal blockedByDoor;
	public bool isBlockedByDoor;
	public float blockedByDoorTime;
	public Agent assignedAgent;
	public ObjectReal assignedObject;
	public Vector3 assignedPos;
	public Interest interest;
	public PatrolPointInterest patrolPointInterest;
	public Bed chosenBed;
	public Chair chosenChair;
	/// <summary>
	/// The constructor starts this at -1 instead of the default 0.
	/// </summary>
	public int curPatrolPoint;
	public int totalPatrolPoints;
	public int weaponUID;
	public int armorUID;
	public int weaponInvSlot;
	public bool invisible;
	public bool enraged;
	public bool outOfControl;
	public bool clientOutOfControl;
	public bool suicided;
	public bool justDied;
	public bool justDied2;
	public bool sleepKnockedOut;
	public bool resurrect;
	public bool dontHate;
	public bool haterated;
	public bool fakeDead;
	public bool bodyVanished;
	public bool finishedLevel;
	public bool finishedLevelImmediate;
	public bool finishedLevelRealMult;
	public bool stopTime;
	public bool overHole;
	public bool overWall;
	public bool overDanger;
	public bool shrunk;
	public bool underBox;
	public bool wantsToExit;
	public bool reachedExit;
	public bool slaveWantsToExit;
	public bool wasInteractingFar;
	public bool wasInteractingCounter;
	public bool doorFollow;
	public bool answeringDoor;
	public bool canGoBetweenLevels;
	public bool cinematic;
	public bool alwaysRun;
	public bool lowerItemChance;
	public bool addedEndLevelTrait;
	public bool teleporting;
	public bool aboveTheLaw;
	public bool upperCrusty;
	public bool objectAgent;
	public bool tempDontMove;
	public bool tempDontMoveIncludingPlayer;
	public bool reversePatrol;
	public bool confused;
	public bool dizzy;
	public bool electrocuted;
	public bool shapeShifter;
	public bool possessing;
	public bool transforming;
	public bool wasPossessing;
	public bool wasPossessed;
	public bool wasPossessed2;
	public bool possessingAndDestroying;
	public bool inhuman;
	public bool enforcer;
	public bool shirtless;
	public bool pantsless;
	public bool settingNewHealth;
	public bool scary;
	public bool usesNewHead;
	public bool retrievedAllData;
	public bool finalCheckBeforSceneChangeMult;
	public bool inactivePlayer;
	public bool disappearedArcade;
	public bool aboutToCombust;
	public bool glowDirty;
	public bool currentlySettingUpStats;
	public bool readyForObjects;
	public bool isHoisting;
	public bool slippedOnBananaPeel;
	public bool clientQuitting;
	public bool clientBeingKicked;
	public bool clientBeingBanned;
	public bool rogueVisionSeenDead;
	public bool dontStopForDanger;
	public bool spawnedInChunk;
	public bool enslavedByPlayer;
	public bool mutinous;
	public bool hasSecretHate;
	public bool choseSecretHate;
	public bool onIce;
	public bool zombieWhenDead;
	public bool hasLight;
	public bool checkedRogueVision;
	public bool hasRogueVision;
	public bool nearWater;
	public bool agentHealthBarIsActive;
	public bool notMovedSinceLastAIUpdate;
	public bool deadFiveSeconds;
	public bool lightingTypeMedNon;
	public bool loud;
	public bool needsCurAngle;
	public bool gangLeader;
	public bool hasMugged;
	public bool arenaBattler;
	public bool arenaBattleStarted;
	public bool arenaFighting;
	public bool sitAndListenToJoke;
	public bool guardingSomething;
	public bool didStartReal;
	public bool wanderRepath;
	public bool killerRobot;
	public bool copBot;
	public bool butlerBot;
	public bool hasDangerMajorMinor;
	public bool justStartedGameClient;
	public bool gotAdministerTreatment;
	public bool startedLocalPlayer;
	public bool firefighter;
	public bool onFireServer;
	public bool initializingForPool;
	public bool retreatedIndoors;
	public bool retreatedDesperate;
	public bool warZoneAgent;
	public bool dontChangeRelationships;
	public bool bountyHunter;
	public bool bountyHunterProjectileWeapon;
	public bool showingCursorText;
	public bool hasSecretKiller;
	public bool destroySlaveHelmetNoCauser;
	public bool spawnedAnotherButlerBot;
	public bool setUpBigQuestDetails;
	public bool justEndedTeleport;
	public bool alwaysActiveWanderFar;
	public bool noEnforcerAlert;
	public bool canChallengeToFight;
	public bool cantChallengeToFight;
	public bool originalWerewolf;
	public bool cantCannibalize;
	public bool AICanGo;
	public bool NPCChestIsSpecial;
	public bool readyToEnterLevel;
	public bool recentlyAddedStatusEffect;
	public bool onCameraOnce;
	public bool guardingMayor;
	public bool isMayor;
	public bool dontWalkGang;
	public bool superSpecialAbility;
	public bool losCheckAtIntervals;
	public bool fleeDontMakeNoise;
	public bool specialAbilityAttack;
	public bool availableBackupAgent;
	public bool feelingLucky;
	public bool feelingUnlucky;
	public bool removedBigQuestMarkerSpecial;
	public bool settingRelsLate;
	public int losCheckAtIntervalsTime;
	public int researchedAmount;
	public bool researchedFully;
	public float distanceFromMayor;
	public int gaveBlood;
	public string bigQuest;
	public int bigQuestObjectCountTemp;
	public int bigQuestObjectCountTotalTemp;
	public string previousStatusEffectChange;
	public float timeSinceCleaned;
	public float timeSinceWerewolfAlert;
	public int quitOnLevel;
	public Agent zombieSpiritAgent;
	public bool hasProtector;
	public Agent protectingAgent;
	public string zombieReaction;
	public float timeSinceSpawn;
	public int bloodTaken;
	public int cannibalizedAmount;
	public int countdownToInvisible;
	public float timeSinceLastTookDrugs;
	public int challengedToFight;
	public int challengedToFightAgentID;
	public Agent challengedToFightAgent;
	public ObjectReal hiddenInObject;
	public InvItem interactingUsingItem;
	public Agent bitingAgent;
	public Agent bitingTarget;
	public Agent cannibalizingTarget;
	public Agent arrestingAgent;
	public Agent gettingArrestedByAgent;
	public Agent stealingFromAgent;
	public Agent formerPossessor;
	public Agent listeningToAgentsJoke;
	public Agent listeningToAgentsJokeNPC;
	public Item goGettingTarget;
	public ObjectReal hoistingObject;
	public Quest lastTeleportedQuest;
	public string curTraversable;
	public float deadTime;
	public float knockedOutTime;
	public float healthBeforeKnockout;
	public int tranqTime;
	public Agent tranqer;
	public float hologramTime;
	public bool hologram;
	public bool usingVoucher;
	public float pause;
	public int timeInWall;
	public int stealAttempts;
	public int investigation;
	public Agent investigationTarget;
	public int investigateX;
	public int investigateY;
	public bool investigatingCrime;
	public Vector3 investigatePosition;
	public float crimeInvestigationTime;
	public int ownerID;
	public int initialOwnerID;
	public int initialStartingChunk;
	public int patrolNum;
	public int brainCyclesSinceLastHomeCheck;
	public float lastHomeCheckDistance;
	public Agent following;
	public Agent previousFollowing;
	public Agent employer;
	public Agent previousEmployer;
	public Agent formerEmployer;
	public float attackCooldown;
	public float weaponCooldown;
	public string jobBig;
	public jobType jobBigCode;
	public Agent canWarn;
	public int justWarnedID;
	public float canWarnBestDist;
	public float curNoiseVol;
	public int windowClaim;
	public int prisonEscape;
	/// <summary>
	/// All the List fields here and below are allocated in the constructor, so code can add to them
	/// without first checking for null.
	/// </summary>
	public List<Agent> losCheckAtIntervalsList;
	public List<Agent> slaveOwners;
	public List<Agent> formerSlaveOwners;
	public List<Agent> gangMembers;
	public Agent formerSlaveOwner;
	public bool gaveFreeSlave;
	public bool gotSlaveLegit;
	public int gang;
	public int gangStalking;
	public int gangMugging;
	public int doingMugging;
	public int copBotAccosting;
	public bool inCombat;
	public bool inCombatRecently;
	public float inCombatRecentlyTime;
	public bool inFleeCombat;
	public bool wontFlee;
	public bool mustFlee;
	public bool dontLeavePost;
	public Agent opponent;
	public Agent previousOpponent;
	public bool bloodyMessed;
	public bool critted;
	public bool setInitialJustHitByAgent;
	public Agent justHitByAgent;
	public Agent justHitByAgent2;
	public Agent lastHitByAgent;
	public Agent killedByAgent;
	public Agent killedByAgentIndirect;
	public Agent zombifiedByAgent;
	public Agent myBackupAgent;
	public bool killedOnClient;
	public int killsForEmployer;
	public bool cantSleep;
	public bool battlingBeforeTrip;
	public bool justGotUp;
	public bool hasWindow;
	public bool runBackToPosition;
	public bool goBackToPosition;
	public bool hasFled;
	public bool normalEndurance;
	public bool halfEndurance;
	public bool halfEndurancePlus;
	public bool chargingForward;
	public bool bouncy;
	public bool setupStats;
	public bool justSpawned;
	public bool justSpawnedFourPlayer;
	public int myAIOffsetGroup;
	public float justKnocked;
	public bool isDummy;
	public bool previousActiveState;
	public float curPosX;
	public float curPosY;
	public Vector2 curPosLateUpdate;
	public Vector2 previousPosition;
	public Vector3 previousPositionTick;
	public Vector2 previousPosTileDataCheck;
	public Quaternion previousRotation;
	public Vector2 curRightAngle;
	public Vector3 mostRecentLandPos;
	public Vector3 mostRecentLandPos2;
	public Vector3 mostRecentLandPosLight;
	public Vector3 mostRecentLandPosLight2;
	public Vector3 wanderFarDest;
	public float jumpSpeed;
	public Vector2 jumpDirection;
	public Vector3 jumpEuler;
	public Vector2 chargeDirection;
	public Vector3 knockBackFrom;
	public Vector3 hitByRocket;
	public bool justLanded;
	public float curAngle;
	public float previousAngle;
	public float previousPreviousAngle;
	public string deathMethod;
	public string deathMethodItem;
	public string deathMethodObject;
	public string deathKiller;
	public ObjectReal assignedObjectReal;
	public List<Agent> freedAgents;
	public List<Agent> tattledOnAgents;
	public List<Agent> sawBiteList;
	public int lastDamageVal;
	public float cantShowHealthBar;
	public Water swimWater;
	public int swimWaterID;
	public float oozeTime;
	public string personalObjectButtonsType;
	public int pathing;
	public bool turning;
	public string agentFamily;
	/// <summary>
	/// Used as given; the constructor starts it as an empty list.
	/// </summary>
	public List<Desire> Desires;
	public List<Job> Jobs;
	public List<Interest> interests;
	public List<PatrolPointInterest> patrolPointInterests;
	public List<DangerRel> dangerRels;
	public List<Danger> dangers;
	public List<Danger> dangersAvoid;
	public List<string> categories;
	public List<int> nearbyChunks;
	public int startingAngle;
	public string defaultGoal;
	public goalType defaultGoalCode;
	public string previousDefaultGoal;
	public goalType previousDefaultGoalCode;
	public Noise mostRecentNoise;
	public PlayfieldObject mostRecentCleaningFocus;
	public int AISpeedOffset;
	public int hue;
	public int enduranceStatDefault;
	public int strengthStatDefault;
	public int speedStatDefault;
	public int accuracyStatDefault;
	public List<Quest> myQuests;
	public Quest curQuest;
	public Quest questGiverQuest;
	public Quest questEnderQuest;
	public Quest killForQuest;
	public Quest rescueForQuest;
	/// <summary>
	/// Private, but Agent is partial, so other declarations of the class can still use these. Both
	/// are allocated empty in the constructor.
	/// </summary>
	private List<string> myDialogueList;
	private List<string> myDialogueType;
	public string annoyedGetOut;
	public string strike1;
	public string strike2;
	public string strike2Owner;
	public string mugMayor;
	/// <summary>
	/// The mult_ fields are plain fields, not SyncVars, so no Network property records their
	/// changes for replication.
	/// </summary>
	public int mult_PeerID;
	public int mult_ID;
	public int mult_MadePlayer;
	public int mult_LookAtX;
	public int mult_LookAtY;
	public int mult_Inputs;
	public int mult_FirstShot;
	public int mult_NoAI;
	public bool mult_NotPlayer;
	public bool mult_IsPlayer;
	public int mult_BulletAngle;
	public int mult_GhostID;
	public int mult_Moving;
	public BoxCollider2D agentHitbox;
	public CircleCollider2D agentCollider;
	public WallDestroyDetector wallDestroyDetector;
	public AgentHitbox agentHitboxScript;
	public tk2dSprite agentSprite;
	public Transform agentSpriteTransform;
	public AgentMouseBox agentMouseBox;
	public Rigidbody2D agentMouseBoxRb;
	public Transform agentHelperTr;
	public Seeker pathSeeker;
	public Seeker noiseSeeker;
	public NoiseSeeker noiseSeekerScript;
	public HealthBar healthBar;
	public SkillBar skillBar;
	public OperatingBar operatingBar;
	public PlayerIndicator playerIndicator;
	public WholeBody wholeBody;
	public CircleCollider2D dangerDetector;
	public CircleCollider2D wallDestroyDetectorCollider;
	public GameObject depthMask;
	public TileData curTileData;
	public goalType testGoal;
	private int teleportQuestNum;
	private int teleportFailTries;
	private bool teleportToOptionalQuest;
	public Vector2 lastTeleportedLocation;
	public bool suiciding;
	/// <summary>
	/// Each has-flag sits beside a reference field of matching name (opponent, employer, following
	/// and so on). It is a separate bool rather than a null check, so assigning a reference does
	/// not update its flag. Code that sets one has to set the other to keep them in step.
	/// </summary>
	public bool hasOpponent;
	public bool hasPreviousOpponent;
	public bool hasEmployer;
	public bool hasPreviousEmployer;
	public bool hasFormerEmployer;
	public bool hasJustHitByAgent;
	public bool hasArrestingAgent;
	public bool hasBitingAgent;
	public bool hasGettingArrestedByAgent;
	public bool hasGettingBitByAgent;
	public bool hasStealingFromAgent;
	public bool hasBitingTarget;
	public bool hasCannibalizingTarget;
	public bool hasGoGettingTarget;
	public bool hasFollowing;
	public int followingNum;
	/// <summary>
	/// Private int, changed only by code inside Agent.
	/// </summary>
	private int oldLightAlpha;
	public bool checkUseWithItemsAgain;
	public List<ObjectReal> objectRealCheckList;
	public List<InvItem> prevItemList;
	public List<InvItem> prevItemList2;
	public List<InvItem> prevItemList3;
	/// <summary>
	/// Four distinct lists, each allocated separately, so they never alias one another.
	/// </summary>
	public List<InvItem> prevItemList4;

	/// <summary>
	/// Runs whenever Unity or code constructs the component. Its values act as defaults: Unity's
	/// serializer can overwrite public serialized fields with values saved on a prefab or in a
	/// scene after construction. Any field not set here keeps the C# default of zero, false or
	/// null.
	/// </summary>
	public Agent()
	{
		// Non-zero starting values. For example, an agent created with no serialized data begins
		// with health 100 and strength 20, which equals strengthMax.
		this.health = 100f;
		this.strength = 20;
		this.strengthMax = 20;
		this.critChance = 2;
		this.modLeashes = 99;
		this.moneyTier = 1;
		// curPatrolPoint, doingMugging and copBotAccosting start at -1 rather than 0, so a fresh
		// agent does not share a value with whatever uses 0.
		this.curPatrolPoint = -1;
		this.distanceFromMayor = 99f;
		// Every list field is created empty here. Nothing else in this code allocates them, so
		// this is what keeps them non-null for later Add calls.
		this.losCheckAtIntervalsList = new List<Agent>();
		this.slaveOwners = new List<Agent>();
		this.formerSlaveOwners = new List<Agent>();
		this.gangMembers = new List<Agent>();
		this.doingMugging = -1;
		this.copBotAccosting = -1;
		this.hitByRocket = Vector3.zero;
		this.freedAgents = new List<Agent>();
		this.tattledOnAgents = new List<Agent>();
		this.sawBiteList = new List<Agent>();
		this.Desires = new List<Desire>();
		this.Jobs = new List<Job>();
		this.interests = new List<Interest>();
		this.patrolPointInterests = new List<PatrolPointInterest>();
		this.dangerRels = new List<DangerRel>();
		this.dangers = new List<Danger>();
		this.dangersAvoid = new List<Danger>();
		this.categories = new List<string>();
		this.nearbyChunks = new List<int>();
		this.myQuests = new List<Quest>();
		this.myDialogueList = new List<string>();
		this.myDialogueType = new List<string>();
		this.objectRealCheckList = new List<ObjectReal>();
		this.prevItemList = new List<InvItem>();
		this.prevItemList2 = new List<InvItem>();
		this.prevItemList3 = new List<InvItem>();
		this.prevItemList4 = new List<InvItem>();
	}

	/// <summary>
	/// Runs once, before the first use of the Agent type. It registers the handler that Unity's
	/// networking layer calls when a command message for Agent with this id arrives on the server.
	/// </summary>
	static Agent()
	{
		// Stores the command id in the static field kCmdCmdTellServerMyIdentity, which both the
		// registration below and any sender must use. A different value on client and server would
		// stop the command reaching its handler.
		kCmdCmdTellServerMyIdentity = 1305970296;
		// Binds the id to InvokeCmdCmdTellServerMyIdentity for the Agent type. Registering the
		// same id and type twice is a registration conflict for the networking layer.
		NetworkBehaviour.RegisterCommandDelegate(typeof(Agent), kCmdCmdTellServerMyIdentity, new NetworkBehaviour.CmdDelegate(InvokeCmdCmdTellServerMyIdentity));
	}

	/// <summary>
	/// Network accessor pattern, repeated for every SyncVar below: the getter returns the field
	/// unchanged. The setter calls SetSyncVar, which compares the new value with the field and,
	/// only when they differ, stores it and sets the given dirty bit. The next state sync then
	/// includes that field.
	/// </summary>
	public string NetworkagentName
	{
		get
		{
			return this.agentName;
		}
		// The In attribute on the setter's value comes from System.Runtime.InteropServices, which
		// is why that namespace is imported. It only affects marshalling, so for this managed
		// by-value parameter it changes nothing at run time.
		[param: In]
		set
		{
			// 65536 is 2^16. Example: if agentName is already "Bob", setting "Bob" again leaves
			// bit 16 clear and nothing is sent. Setting "Ann" stores it and sets bit 16.
			base.SetSyncVar<string>(value, ref this.agentName, 65536U);
		}
	}

	public bool Networkarrested
	{
		get
		{
			return this.arrested;
		}
		[param: In]
		set
		{
			// 8388608 is 2^23. Across all these properties the masks run from 2^11 to 2^30, one
			// distinct bit per field. That keeps dirty tracking per field: giving two fields the
			// same bit would resend both whenever either changed.
			base.SetSyncVar<bool>(value, ref this.arrested, 8388608U);
		}
	}

	public NetworkInstanceId NetworkassignedObjectRealID
	{
		get
		{
			return this.assignedObjectRealID;
		}
		[param: In]
		set
		{
			// 268435456 is 2^28. Equality for a NetworkInstanceId compares ids, so assigning an id
			// equal to the current one does not mark the field dirty.
			base.SetSyncVar<NetworkInstanceId>(value, ref this.assignedObjectRealID, 268435456U);
		}
	}

	public int NetworkcurrentHealth
	{
		get
		{
			return this.currentHealth;
		}
		[param: In]
		set
		{
			// 1073741824 is 2^30.
			base.SetSyncVar<int>(value, ref this.currentHealth, 1073741824U);
		}
	}

	public bool Networkdancing
	{
		get
		{
			return this.dancing;
		}
		[param: In]
		set
		{
			// 4194304 is 2^22. For bools only an actual flip sets the bit, so repeatedly assigning
			// true costs nothing on the network.
			base.SetSyncVar<bool>(value, ref this.dancing, 4194304U);
		}
	}

	public bool Networkdead
	{
		get
		{
			return this.dead;
		}
		[param: In]
		set
		{
			// 131072 is 2^17. The dead field can also be written directly, but only a write
			// through this setter reaches clients.
			base.SetSyncVar<bool>(value, ref this.dead, 131072U);
		}
	}

	public bool Networkdisappeared
	{
		get
		{
			return this.disappeared;
		}
		[param: In]
		set
		{
			// 33554432 is 2^25.
			base.SetSyncVar<bool>(value, ref this.disappeared, 33554432U);
		}
	}

	public bool NetworkfellInHole
	{
		get
		{
			return this.fellInHole;
		}
		[param: In]
		set
		{
			// 16777216 is 2^24.
			base.SetSyncVar<bool>(value, ref this.fellInHole, 16777216U);
		}
	}

	public byte NetworkinfluenceAngle
	{
		get
		{
			return this.influenceAngle;
		}
		[param: In]
		set
		{
			// 16384 is 2^14. The byte is compared as a whole, so even a change of 1 step sets the
			// bit.
			base.SetSyncVar<byte>(value, ref this.influenceAngle, 16384U);
		}
	}

	public bool NetworkisOperating
	{
		get
		{
			return this.isOperating;
		}
		[param: In]
		set
		{
			// 536870912 is 2^29.
			base.SetSyncVar<bool>(value, ref this.isOperating, 536870912U);
		}
	}

	public bool NetworkknockedOut
	{
		get
		{
			return this.knockedOut;
		}
		[param: In]
		set
		{
			// 262144 is 2^18.
			base.SetSyncVar<bool>(value, ref this.knockedOut, 262144U);
		}
	}

	public byte NetworkmostRecentGoalByte
	{
		get
		{
			return this.mostRecentGoalByte;
		}
		[param: In]
		set
		{
			// 67108864 is 2^26. It replicates the byte form of the goal, not the goalType or
			// string forms.
			base.SetSyncVar<byte>(value, ref this.mostRecentGoalByte, 67108864U);
		}
	}

	public bool NetworkmultWalking
	{
		get
		{
			return this.multWalking;
		}
		[param: In]
		set
		{
			// 32768 is 2^15. It replicates multWalking only; the local walking and previousWalking
			// fields are not covered.
			base.SetSyncVar<bool>(value, ref this.multWalking, 32768U);
		}
	}

	public int NetworkplayerColor
	{
		get
		{
			return this.playerColor;
		}
		[param: In]
		set
		{
			// 134217728 is 2^27.
			base.SetSyncVar<int>(value, ref this.playerColor, 134217728U);
		}
	}

	public string NetworkplayerUniqueID
	{
		get
		{
			return this.playerUniqueID;
		}
		[param: In]
		set
		{
			// 2048 is 2^11, the lowest mask used here. Strings are compared by value, so setting
			// null when the field is already null does not mark it dirty.
			base.SetSyncVar<string>(value, ref this.playerUniqueID, 2048U);
		}
	}

	public int NetworkplayerUniqueNum
	{
		get
		{
			return this.playerUniqueNum;
		}
		[param: In]
		set
		{
			// 4096 is 2^12.
			base.SetSyncVar<int>(value, ref this.playerUniqueNum, 4096U);
		}
	}

	public bool Networksleeping
	{
		get
		{
			return this.sleeping;
		}
		[param: In]
		set
		{
			// 524288 is 2^19.
			base.SetSyncVar<bool>(value, ref this.sleeping, 524288U);
		}
	}

	public byte NetworksyncAngle
	{
		get
		{
			return this.syncAngle;
		}
		[param: In]
		set
		{
			// 8192 is 2^13. Like influenceAngle, the value must already be reduced to a byte
			// before it is assigned.
			base.SetSyncVar<byte>(value, ref this.syncAngle, 8192U);
		}
	}

	public bool Networktripped
	{
		get
		{
			return this.tripped;
		}
		[param: In]
		set
		{
			// 1048576 is 2^20. The jumped field next to tripped has no SyncVar and no property, so
			// it is not replicated.
			base.SetSyncVar<bool>(value, ref this.tripped, 1048576U);
		}
	}

	public bool NetworkunderWater
	{
		get
		{
			return this.underWater;
		}
		[param: In]
		set
		{
			// 2097152 is 2^21.
			base.SetSyncVar<bool>(value, ref this.underWater, 2097152U);
		}
	}
}
