/*
 * Shared base component for playfield entities such as agents, real objects, items, bullets, melee
 * swings, noises, explosions, fires and gas; the isX flags and the matching playfieldObjectX
 * references choose which subtype branch runs. FindDamage turns a damager into an integer hit,
 * also recording death attribution, armor wear, relationships and alerts; shotgun pellets are
 * instead banked in the tickEnd fields and applied later by TickEndDamage. Interact or InteractFar
 * records interactingAgent and rebuilds buttons, the Show and Hide methods open and close panels,
 * and Operating runs a timed bar that ends in FinishedOperating or StopInteraction. DestroyMe, the
 * Destroy*Extras helpers and OnDestroy unregister the object from GameController collections,
 * while RevertAllVars and RecycleAwake prepare a pooled object for reuse. Eleven SyncVars are
 * written through Network* setters, each with its own dirty bit, and OnSerialize and OnDeserialize
 * must handle them in the same order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using Pathfinding;
using System;

/// <summary>
/// The SyncVars below are sent on network channel 3 with a send interval of 0.1 seconds;
/// GetNetworkChannel returns the same channel number, so the two have to be changed together.
/// </summary>
[NetworkSettings (channel=3, sendInterval=0.1f)]
public class PlayfieldObject : NetworkBehaviour {
	/// <summary>
	/// Key of this object in gc.playfieldObjectDic, taken from the shared gc.playfieldObjectCount
	/// counter in Awake and again in RecycleAwake, so a recycled object gets a fresh key rather
	/// than its old one.
	/// </summary>
	public int UID;
	public int curChunk;
	public int curOwnerTile;
	/// <summary>
	/// When set, DestroyKeyItem reads the chunk description from here; only when it is null does
	/// that method scan gc.loadLevel.levelChunks for a chunk whose id equals startingChunk.
	/// </summary>
	public Chunk startingChunkReal;
	public bool hasStartingChunkReal;

	/// <summary>
	/// The SyncVar fields are meant to be changed through their Network* setters, which raise the
	/// matching dirty bit; a direct assignment to the field raises no bit, so the change is not
	/// carried by an incremental update.
	/// </summary>
	[SyncVar]
	public string objectName;
	[SyncVar]
	public bool functional;
	[SyncVar]
	public bool hackable;
	[SyncVar]
	public bool interactable = true;
	/// <summary>
	/// Chunk id used to match key items in DestroyKeyItem: a key whose chunks list contains this id
	/// is treated as opening this object.
	/// </summary>
	[SyncVar]
	public int startingChunk;
	[SyncVar]
	public string startingChunkRealDescription;
	/// <summary>
	/// Second key match in DestroyKeyItem; a sector value of 0 is excluded from sector matching, so
	/// in that case only the chunk match can succeed.
	/// </summary>
	[SyncVar]
	public int startingSector;
	public string chunkFunctionType;
	public string scenarioChoice;
	/// <summary>
	/// Id sent to the server in client commands such as CmdInteractFar and CmdStopInteract, and
	/// compared with each marker's saved id in MinimapDisplay.
	/// </summary>
	public NetworkInstanceId objectNetID;
	/// <summary>
	/// Toggled by FakeSetActive and FakeSetInactive and cleared on reset.
	/// </summary>
	public bool fakeActive;
	public bool immediateInteractions;
	/// <summary>
	/// When set, StopInteraction does not turn the interacting agent to face this object as it ends
	/// a close interaction.
	/// </summary>
	public bool justInteractedImmediate;
	public NetworkVisibility networkVisibility;
	public NetworkIdentity networkIdentity;

	[SyncVar]
	public Vector2 startingPosition;
	public ObjectMult objectMult;
	public ObjectMultExtra objectMultExtra;
	public ObjectMultExtraVars objectMultExtraVars;
	public ObjectMultUnreliable objectMultUnreliable;
	public ObjectMultReliableFragmented objectMultReliableFragmented;
	public ObjectMultObject objectMultObject;
	public ObjectMultItem objectMultItem;
	public ObjectMultPlayfield objectMultPlayfield;
	/// <summary>
	/// objectInvDatabase is the inventory shown by ShowChest and tested for emptiness in HideChest.
	/// </summary>
	public InvDatabase playerInvDatabase;
	public InvDatabase objectInvDatabase;
	public InvDatabase agentInvDatabase;
	/// <summary>
	/// Created as a child object by SetupSpecialInvDatabase and shown by the parameterless
	/// ShowNPCChest.
	/// </summary>
	public InvDatabase specialInvDatabase;
	public GameObject specialInvDatabasePrefab;
	public MainGUI mainGUI;
	public WorldSpaceGUI worldSpaceGUI;
	/// <summary>
	/// Created fresh in each Awake; TargetObject hands all of its work to this helper.
	/// </summary>
	public PlayfieldObjectInteractions playfieldObjectInteractions;
	/// <summary>
	/// buttons, buttonsExtra and buttonPrices are parallel lists: DetermineButtons clears all three
	/// and ShowObjectButtons passes all three to the GUI, so entries are added at matching
	/// positions.
	/// </summary>
	public List<string> buttons = new List<string>();
	public List<string> buttonsExtra = new List<string>();
	public List<int> buttonPrices = new List<int>();
	public int buttonsBeforePush;
	public GraphUpdateScene graphUpdateScene;
	public Shader defaultShader;
	public NetworkTransform networkTransform;
	public NetworkTransformMod networkTransformMod;
	public ParticleEffect particleEffect;
	public bool particleEffectGetsDeattached;
	public bool particleEffectAttached;
	public bool dontDestroyOnLevelEnd;
	
	public GameController gc;
	public GameResources gr;
	public Transform tr;
	public Rigidbody2D rb;
	public GameObject go;
	public tk2dSprite spr;
	public ObjectSprite objectSprite;
	public Danger danger;
	public AudioSource audioSource;
	public GameObject soundHelper;
	public Fire fire;
	public Fire destroyedByFire;
	public LightReal lightReal;
	public LightReal lightRealSpecial;
	public LightTemp lightTemp;
	public QuestMarker questObjectMarker;
	public QuestMarker nonQuestObjectMarker;
	public QuestMarker homeBaseMarker;
	public Agent counterAgent;
	public PlayfieldObject knockedByObject;
	public Agent commander;
	public Vector3 originalLocation;
	public Color defaultColor;
	public string description;
	public string playfieldObjectType;
	public Agent interactingAgent;

	public TalkText talkText;
	/// <summary>
	/// Both Awake and RevertAllVars rebuild this array, and visibleToMultPlayer, with four entries.
	/// </summary>
	public ObjectInfo[] objectInfo;
	public bool showingObjectInfo;
	public StateIndicator stateIndicator;
	public bool[] visibleToMultPlayer;

	public bool simpleObject;
	public bool tempNoInteractions;
	public bool tempNoMeleeHits;
	public bool notRealObject;
	public bool mouseable = true;
	public bool bulletsCanPass;
	public bool meleeCanPass;
	public bool blocksView;
	public string hazardType;
	[SyncVar]
	public int hazardDamage;
	/// <summary>
	/// Bullet kind when this object is a bullet; FindDamage reads tickEndObject.bulletType to
	/// decide whether a new shotgun pellet may join the hits already banked this tick.
	/// </summary>
	public bulletStatus bulletType;
	public float observeDistance;
	[HideInInspector]
	public Vector3 observeLocation;
	/// <summary>
	/// -1 is the resting value, and RevertAllVars restores it.
	/// </summary>
	public float timer = -1.0f;
	public bool important;
	public bool chestReal;
	public float aimAtAngle;
	public float aimAtDistance;
	public bool spawnChanceSpecial;
	public bool dontSpawn;
	public bool burnt;
	/// <summary>
	/// Divides other agents' sight range in FindDamage and Operating: a witness counts only within
	/// LOSRange / hardToSeeFromDistance, so a value of 2 halves that reach and the default 1 leaves
	/// it unchanged.
	/// </summary>
	public float hardToSeeFromDistance = 1;

	public bool makeObjectsHaveColliders;
	public bool hasInteracted;
	public bool rogueVisionInvisible;
	public bool rogueVisionSeen;
	public bool lowInteractionPriority;

	public string ambientAudio;
	public bool specialCaseAmbient;
	/// <summary>
	/// Set by Interact and InteractFar, cleared by StopInteraction, and also cleared by
	/// DestroyAgentExtras when the player who was interacting goes away.
	/// </summary>
	[SyncVar]
	public bool someoneInteracting;

	public Vector2 curPosition;
	public bool hasDanger;
	public bool dangerWasEnabled;
	public bool hasTalkText;
	public bool hackingToolUsed;
	public bool hiredHackerHacking;
	public int hasStatusText;
	public bool nonLethal;
	[SyncVar]
	public bool noHighlighting;
	public bool buttonsHaveTooltips;
	public byte lightAlpha;
	public int extraVar;
	public int questTrigger;
	public GameObject audioObject;
	public int damagedAmount;

	/// <summary>
	/// Damage that FindDamage banks for shotgun hits during one tick; TickEndDamage applies it in
	/// one go and zeroes it, while tickEndObject, tickEndBullet and tickEndRotation keep the last
	/// hit for knockback and blood direction.
	/// </summary>
	public int tickEndDamage;
	/// <summary>
	/// When true, TickEndAftermath applies no knockback for the banked hit.
	/// </summary>
	public bool tickEndDamageFromClient;
	/// <summary>
	/// TickEndDamage adds this to the real object's damage total for the shotgun threshold test,
	/// and zeroes it at the end of every call.
	/// </summary>
	public int damageThisTick;
	public PlayfieldObject tickEndObject;
	public Bullet tickEndBullet;
	public Quaternion tickEndRotation;
	/// <summary>
	/// Read and cleared by TickEndDamage, which then re-tests the real object's destroy threshold.
	/// </summary>
	public bool shotgunHitsThisTick;

	public float recentlyKnockedBack = 0;
	public bool importantToClient;
	public bool onCamera;
	public bool wasOnCamera;

	//For Tutorial
	public bool tempRun;

	//For Optional Quests
	public bool hasOptionalQuest;
	/// <summary>
	/// The same object seen as each subtype; FindDamage, DestroyMe and OnDestroy read the reference
	/// that matches the set isX flag without checking it for null.
	/// </summary>
	public Agent playfieldObjectAgent;
	public ObjectReal playfieldObjectReal;
	public Item playfieldObjectItem;
	public Bullet playfieldObjectBullet;
	public Melee playfieldObjectMelee;
	public Noise playfieldObjectNoise;
	public Explosion playfieldObjectExplosion;
	public Fire playfieldObjectFire;
	public Gas playfieldObjectGas;
	/// <summary>
	/// Type flags that pick the branch in FindDamage, DestroyMe and OnDestroy; a branch
	/// dereferences the matching playfieldObjectX reference, so a flag and its reference have to
	/// agree.
	/// </summary>
	public bool isAgent;
	public bool isItem;
	public bool isWreckage;
	public bool isObjectReal;
	public bool isBullet;
	public bool isMelee;
	public bool isNoise;
	public bool isExplosion;
	public bool isFire;
	public bool isGas;
	public List<string> potentialQuestTypes = new List<string>();
	public bool dontRecycleOrDestroy;
	public bool mustDestroyNotRecycle;
	protected bool noMoreObjectActions;
	/// <summary>
	/// Guard so only one RemoveObjectRealLate runs at a time, even though both DestroyMe and
	/// DestroyObjectExtras start that coroutine.
	/// </summary>
	bool removingObjectRealLate;
	public bool hasObjectAgentFire;
	public bool hasWallFire;
	public Fire objectAgentFire;

	//For Big Quests
	public bool isBigQuestObject;
	public bool noBigQuestMarker;
	public bool showBigQuestMarker;
	public string bigQuestType;
	public bool bigQuestMarkerAlwaysSeen;

	//Operating
	public Agent operatingAgent;
	/// <summary>
	/// Recorded when Operating starts; operatingBarType decides whether the hacking success sound
	/// plays and whether an arrest or an enslave is cancelled when the bar stops.
	/// </summary>
	public InvItem operatingItem;
	public string operatingBarType;
	/// <summary>
	/// Counts FixedUpdate steps since the operating bar opened: the cancel keys are ignored until
	/// it passes 30, and StopInteraction will not stop a local operating player while it is 40 or
	/// below.
	/// </summary>
	int firstTicks;
	public bool justFinishedOperating;
	/// <summary>
	/// Set for a single frame by TempNoOperating; an Operating call started during that frame does
	/// nothing.
	/// </summary>
	public bool tempNoOperating;

	//Timers
	public int timeCountdownClock;
	/// <summary>
	/// Gates the tick-end screen shake and blood effects; StopTickEndShakes clears it for three
	/// frames after each TickEndAftermath and then sets it again.
	/// </summary>
	private bool tickEndShakes = true;
	
	/// <summary>
	/// Returns the fields to their defaults so a pooled object can be reused; synced fields go
	/// through their Network* setters, so on a server the reset reaches clients as dirty updates.
	/// Subclasses override this to reset their own state.
	/// </summary>
	public virtual void RevertAllVars(){
		UID = 0;
		curChunk = 0;
		curOwnerTile = 0;
		startingChunkReal = null;
		hasStartingChunkReal = false;
		chunkFunctionType = string.Empty;
		scenarioChoice = string.Empty;
		// The id stays invalid until the object's real id is assigned again.
		objectNetID = NetworkInstanceId.Invalid;

		NetworkobjectName = string.Empty;
		// functional is reset to true, matching Awake and RecycleAwake, rather than to the bool
		// default.
		Networkfunctional = true;
		Networkhackable = false;
		Networkinteractable = true;
		NetworkstartingChunk = 0;
		NetworkstartingChunkRealDescription = string.Empty;
		NetworkstartingSector = 0;
		NetworkstartingPosition = Vector2.zero;
		NetworkhazardDamage = 0;
		NetworksomeoneInteracting = false;
		NetworknoHighlighting = false;
		fakeActive = false;
		immediateInteractions = false;
		justInteractedImmediate = false;
		playerInvDatabase = null;
		// New list instances are created instead of clearing, so a list already handed to another
		// component keeps its old contents.
		buttons = new List<string>();
		buttonsExtra = new List<string>();
		buttonPrices = new List<int>();
		buttonsBeforePush = 0;
		defaultShader = null;
		particleEffect = null;
		particleEffectGetsDeattached = false;
		particleEffectAttached = false;
		dontDestroyOnLevelEnd = false;

		danger = null;
		audioSource = null;
		soundHelper = null;
		fire = null;
		destroyedByFire = null;
		lightRealSpecial = null;
		lightTemp = null;
		questObjectMarker = null;
		nonQuestObjectMarker = null;
		homeBaseMarker = null;
		counterAgent = null;
		knockedByObject = null;
		commander = null;
		originalLocation = Vector3.zero;
		description = string.Empty;
		playfieldObjectType = string.Empty;
		interactingAgent = null;

		talkText = null;
		// Rebuilt at the same four-entry length that Awake uses.
		objectInfo = new ObjectInfo[4];
		showingObjectInfo = false;
		stateIndicator = null;
		visibleToMultPlayer = new bool[4];

		mouseable = true;
		simpleObject = false;
		tempNoInteractions = false;
		tempNoMeleeHits = false;
		notRealObject = false;
		bulletsCanPass = false;
		meleeCanPass = false;
		blocksView = false;
		hazardType = string.Empty;
		bulletType = bulletStatus.None;
		observeDistance = 0;
		observeLocation = Vector3.zero;
		timer = -1.0f;
		important = false;
		chestReal = false;
		aimAtAngle = 0;
		aimAtDistance = 0;
		spawnChanceSpecial = false;
		dontSpawn = false;
		burnt = false;
		hardToSeeFromDistance = 1;

		makeObjectsHaveColliders = false;
		hasInteracted = false;
		rogueVisionInvisible = false;
		rogueVisionSeen = false;
		lowInteractionPriority = false;

		specialCaseAmbient = false;
		curPosition = Vector2.zero;
		hasDanger = false;
		dangerWasEnabled = false;
		hasTalkText = false;
		hackingToolUsed = false;
		hiredHackerHacking = false;
		hasStatusText = 0;
		nonLethal = false;
		buttonsHaveTooltips = false;
		lightAlpha = 0;
		extraVar = 0;
		questTrigger = 0;
		audioObject = null;
		damagedAmount = 0;

		tickEndDamage = 0;
		tickEndDamageFromClient = false;
		damageThisTick = 0;
		tickEndObject = null;
		tickEndBullet = null;
		tickEndRotation = Quaternion.identity;
		shotgunHitsThisTick = false;

		recentlyKnockedBack = 0;
		onCamera = false;
		wasOnCamera = false;

		//For Tutorial
		tempRun = false;

		//For Optional Quests
		hasOptionalQuest = false;
		potentialQuestTypes = new List<string>();
		noMoreObjectActions = false;
		removingObjectRealLate = false;
		operatingAgent = null;
		operatingItem = null;
		operatingBarType = string.Empty;
		firstTicks = 0;
		justFinishedOperating = false;
		timeCountdownClock = 0;
		// After a reset, tickEndShakes stays false until StopTickEndShakes next completes and sets
		// it back to true.
		tickEndShakes = false;
		hasObjectAgentFire = false;
		hasWallFire = false;
		objectAgentFire = null;

		isBigQuestObject = false;
		noBigQuestMarker = false;
		bigQuestType = string.Empty;
	}

	// Use this for initialization
	protected virtual void Awake () {
		// gc has to be cached first: the gameResources lookup, the multiplayer checks and the
		// dictionary registration below all read it.
		gc = GameController.gameController;

		gr = gc.gameResources;

		objectMult = GetComponent<ObjectMult> ();
		objectMultExtra = GetComponent<ObjectMultExtra> ();
		objectMultExtraVars = GetComponent<ObjectMultExtraVars> ();
		objectMultUnreliable = GetComponent<ObjectMultUnreliable>();
		objectMultReliableFragmented = GetComponent<ObjectMultReliableFragmented>();
		objectMultPlayfield = GetComponent<ObjectMultPlayfield> ();

		networkTransform = GetComponent<NetworkTransform>();
		networkTransformMod = GetComponent<NetworkTransformMod>();

		networkVisibility = GetComponent<NetworkVisibility>();
		networkIdentity = GetComponent<NetworkIdentity>();

		//Turn off Network Transforms if not multiplayer
		if (!gc.multiplayerMode) {
			if (networkTransform != null) {
				networkTransform.enabled = false;
			}
			if (networkTransformMod != null) {
				networkTransformMod.enabled = false;
			}
		}

		if (mainGUI == null) {
			mainGUI = gc.mainGUI;
		}
		if (worldSpaceGUI == null) {
			worldSpaceGUI = gc.worldSpaceGUI;
		}

		// The post-increment hands out 0, 1, 2 and so on from the controller-wide counter, so UIDs
		// are unique within the run.
		UID = gc.playfieldObjectCount++;
		if (name != "DummyAgent" && !name.Contains("BackupAgent")) {  //These are being saved to the level and thus added when the level is granted which throws an error since the first load didn't remove the dictionary values
			gc.playfieldObjectDic.Add (UID, this);
		}

		go = gameObject;
		tr = transform;
		rb = GetComponent<Rigidbody2D> ();
		// Allocated here as well, so the arrays exist even if RevertAllVars has never run.
		objectInfo = new ObjectInfo[4];
		visibleToMultPlayer = new bool[4];
		Networkfunctional = true;

		importantToClient = true;

		// On a client that has already finished loading, the local player agent's glowDirty flag
		// is raised when this object appears.
		if (!gc.serverPlayer && gc.loadComplete) {
			gc.playerAgent.glowDirty = true;
		}

		playfieldObjectInteractions = new PlayfieldObjectInteractions ();

		defaultColor = Color.white;

		// The sprite normally sits on the first child; the empty catch swallows the exception
		// thrown when there is no child.
		try{
			spr = tr.GetChild (0).GetComponent<tk2dSprite> ();
			objectSprite = tr.GetChild (0).GetComponent<ObjectSprite> ();
		}catch{}
		// Real objects use the grandchild sprite only when the first child had none, while agents
		// always take both sprite and ObjectSprite from the grandchild, replacing the first
		// lookup.
		try{
			if (CompareTag ("ObjectReal") && tr.GetChild (0).transform.GetChild (0).GetComponent<tk2dSprite> () != null && spr == null) {
				spr = tr.GetChild (0).transform.GetChild (0).GetComponent<tk2dSprite> ();
			}
			if (CompareTag ("Agent")) {
				spr = tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();
				objectSprite = tr.GetChild(0).transform.GetChild(0).GetComponent<ObjectSprite>();
			}
		}catch{}
		try{graphUpdateScene = GetComponent<Pathfinding.GraphUpdateScene> ();}catch{}
	}

	/// <summary>
	/// Counterpart of Awake for pooled reuse: registers the object under a fresh UID and resets
	/// functional, relying on gc and the components cached by the first Awake.
	/// </summary>
	public virtual void RecycleAwake () {
		UID = gc.playfieldObjectCount++;
		if (name != "DummyAgent" && !name.Contains("BackupAgent")) {  //These are being saved to the level and thus added when the level is granted which throws an error since the first load didn't remove the dictionary values
			gc.playfieldObjectDic.Add (UID, this);
		}
		Networkfunctional = true;

		if (!gc.serverPlayer && gc.loadComplete) {
			gc.playerAgent.glowDirty = true;
		}
	}

	/// <summary>
	/// Starts a close interaction: records the agent, raises the synced flag, rebuilds the buttons
	/// through the overridable DetermineButtons and resizes the agent's interaction collider.
	/// </summary>
	public virtual void Interact(Agent agent){
		interactingAgent = agent;
		hasInteracted = true;
		NetworksomeoneInteracting = true;
		DetermineButtons ();
		if (playfieldObjectReal != null) {
			gc.playerAgent.SetCheckUseWithItemsAgain(playfieldObjectReal);
		}

		// A client interacting with an agent gets a 1.7 square collider and every other case 1.3;
		// StopInteraction shrinks it back to 0.98.
		if (!gc.serverPlayer && playfieldObjectType == "Agent") {
			agent.interactionHelper.boxCollider2D.size = new Vector2(1.7f, 1.7f);
		} else {
			agent.interactionHelper.boxCollider2D.size = new Vector2(1.3f, 1.3f);
		}
		// The helper's interactingLimbo counter is reset to 0 here and in InteractFar.
		agent.interactionHelper.interactingLimbo = 0;
		if (!gc.serverPlayer && gc.clientControlling) {
			agent.interactionHelper.clientInteracting = true;
		}
	}

	/// <summary>
	/// Far interaction: a multiplayer client first sends the request to the server by network id,
	/// then does the same local setup, and the name display shows a real name only for ObjectReal
	/// and Agent types.
	/// </summary>
	public virtual void InteractFar(Agent agent){
		interactingAgent = agent;
		if (gc.multiplayerMode && !gc.serverPlayer) {
			agent.interactionHelper.clientInteracting = true;
			Debug.Log("CmdInteractFar");
			agent.objectMult.CallCmdInteractFar(objectNetID);
		}
		NetworksomeoneInteracting = true;
		agent.interactionHelper.interactingFar = true;
		DetermineButtons ();
		if (playfieldObjectReal != null) {
			gc.playerAgent.SetCheckUseWithItemsAgain(playfieldObjectReal);
		}
		// objectSprite must be set here; Awake leaves it null when no child carried an
		// ObjectSprite.
		agent.interactionHelper.interactionObject = objectSprite.go;
		agent.worldSpaceGUI.ShowObjectNameDisplay();
		if (playfieldObjectType == "ObjectReal") {
			agent.worldSpaceGUI.objectNameDisplayText.text = GetComponent<ObjectReal>().objectRealRealName;
		} else if (playfieldObjectType == "Agent") {
			agent.worldSpaceGUI.objectNameDisplayText.text = GetComponent<Agent>().agentRealName;
		}
		agent.interactionHelper.interactingLimbo = 0;
	}

	public virtual void InteractImmediate(Agent agent){
	}

	/// <summary>
	/// The single-argument form forwards with fromClient set to false; overrides supply the
	/// behaviour.
	/// </summary>
	public virtual void Damage (PlayfieldObject damagerObject){
		Damage (damagerObject, false);
	}
	public virtual void Damage (PlayfieldObject damagerObject, bool fromClient){
	}
	/// <summary>
	/// The FindDamage overloads differ only in three flags: generic ignores the target's own type,
	/// testOnly suppresses most side effects, and fromClient keeps shotgun hits out of tick
	/// banking.
	/// </summary>
	public int FindDamage(PlayfieldObject damagerObject){
		return FindDamage (damagerObject, false, false, false);
	}
	public int FindDamageTestOnly(PlayfieldObject damagerObject){
		return FindDamage (damagerObject, false, true, false);
	}
	public int FindDamage (PlayfieldObject damagerObject, bool generic){
		return FindDamage (damagerObject, generic, false, false);
	}
	public int FindDamage (PlayfieldObject damagerObject, bool generic, bool fromClient){
		return FindDamage (damagerObject, generic, false, fromClient);
	}
	public int FindDamageFromClient(PlayfieldObject damagerObject){
		return FindDamage (damagerObject, false, false, true);
	}
	/// <summary>
	/// Computes one hit in stages: base damage and killer attribution by damager kind, modifiers by
	/// damage type, target traits, crits and armor wear, then the 200 cap and a floor of 1, and
	/// finally relationship and alert effects. testOnly skips death attribution, armor and melee
	/// wear, the crit and slow rolls, relationship changes and object bookkeeping, so test results
	/// never include a crit; some melee, backstab and shotgun bookkeeping still runs.
	/// </summary>
	public int FindDamage (PlayfieldObject damagerObject, bool generic, bool testOnly, bool fromClient){
		Agent myAgent = null;
		ObjectReal myObjectReal = null;
		bool hitAgent = false;
		bool hasCauser = false;
		bool hitObjectReal = false;
		// Cleared only when both sides are players and pvp is off; while false it blocks armor
		// wear, melee wear, the crit roll and added hatred.
		bool hitINeedAGun = true;
		// With generic set, neither hitAgent nor hitObjectReal is raised, so every target-specific
		// branch below is skipped.
		if (isAgent && !generic) {
			myAgent = (Agent)this;
			hitAgent = true;
		} else if (isObjectReal && !generic) {
			myObjectReal = (ObjectReal)this;
			hitObjectReal = true;
		}

		Agent causerAgent = null;
		float myDamage = 0;
		string damageType = string.Empty;
		bool isShotgunHit = false;
		bool noAgentProtection = false;
		bool itemThrown = false;
		Item itemWhoDamaged = null;
		// Cleared when the target agent lacks 360-degree line of sight to the causer of a fire, of
		// an explosion sourced from an item, or of an owned touch-damage item.
		bool hitINeedADamager = true;
		// Touch from an agent does 30 by default, with separate Giant, ElectroTouch, charging and
		// self-trip values, and 200 when a normal-sized causer steps on a shrunk target.
		if (damagerObject.isAgent) {
			Agent causerAgentB = damagerObject.GetComponent<Agent> ();
			causerAgent = causerAgentB;
			hasCauser = true;
			if (causerAgent.statusEffects.hasStatusEffect ("Giant")) {
				myDamage = 30;
			} else if (causerAgent.statusEffects.hasStatusEffect ("ElectroTouch")) {
				myDamage = 15;
				if (hitAgent) {
					if (myAgent.underWater) {
						// Underwater targets take triple, so ElectroTouch's 15 becomes 45.
						myDamage *= 3;
					}
					if (!myAgent.dead && !testOnly) {
						myAgent.deathMethod = "ElectroTouch";
						myAgent.deathKiller = causerAgent.agentName;
					}
				}
			} else if (causerAgent.chargingForward) {
				if (hitAgent) {
					if (!causerAgent.superSpecialAbility) {
						myDamage = 10;
					} else {
						myDamage = 50;
					}
					if (!myAgent.dead && !testOnly) {
						myAgent.deathMethod = "Charge";
						myAgent.deathKiller = causerAgent.agentName;
					}
				} else {
					myDamage = 30;
				}
			} else if (causerAgent == myAgent && myAgent.tripped) {
				myDamage = 5;
			} else {
				myDamage = 30;
			}
			if (hitAgent && myAgent.shrunk && !causerAgent.shrunk) {
				myDamage = 200;
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethod = "Stomping";
					myAgent.deathKiller = causerAgent.agentName;
				}
			}
			damageType = "TouchDamage";
		} else if (damagerObject.isBullet) {
			// Bullet damage starts from the bullet's own value; a fire bullet from an object agent
			// that hits a bouncy agent knocked by another agent is credited to that agent's last
			// attacker.
			Bullet myBullet = damagerObject.GetComponent<Bullet> ();
			causerAgent = myBullet.agent;
			if (myBullet.agent != null) {
				hasCauser = true;
				if (hitAgent && myBullet.agent.objectAgent && myBullet.bulletType == bulletStatus.Fire && myAgent.knockedByObject != null && myAgent.bouncy && myAgent.knockedByObject.playfieldObjectType == "Agent" && myAgent.lastHitByAgent != null) {
					causerAgent = myAgent.lastHitByAgent;
				}
			}
			myDamage = myBullet.damage;
			damageType = "Bullet";
			if (myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) {
				damageType = "Fire";
			}
			// A pellet is banked for tick end only when nothing is banked yet or the banked hit
			// was also a shotgun bullet.
			if (myBullet.bulletType == bulletStatus.Shotgun) {
				if (tickEndObject == null || tickEndObject.bulletType == bulletStatus.Shotgun) {
					isShotgunHit = true;
				}
			}
			if (hitAgent) {
				if (hasCauser) {
					if (!causerAgent.objectAgent) {
						float myAccuracy = causerAgent.accuracyStatMod;
						myAccuracy += myBullet.moreAccuracy;
						// Accuracy scales shots from non-object shooters: accuracyStatMod plus
						// moreAccuracy of 2 gives 0.6 + 2 / 5 = 1.0, 0 gives 0.6 and 4 gives 1.4.
						myDamage *= 0.6f + (float)myAccuracy / 5f;
						float causerAgentScale = causerAgent.agentSpriteTransform.localScale.x;
						// A shooter whose sprite scale lies strictly between 0.65 and 0.67 leaves
						// damage unchanged; any other scale multiplies it, so 1.32 multiplies
						// damage by 1.32 and 0.5 halves it.
						if (!(causerAgentScale > 0.65f) || !(causerAgentScale < 0.67f)) {
							myDamage *= causerAgentScale;
						}
						if (!myAgent.dead && !testOnly) {
							myAgent.deathMethodItem = myBullet.cameFromWeapon;
							myAgent.deathMethodObject = myBullet.cameFromWeapon;
							myAgent.deathMethod = myBullet.cameFromWeapon;
							myAgent.deathKiller = causerAgent.agentName;
						}
					} else {
						if (!myAgent.dead && !testOnly) {
							myAgent.deathMethodItem = myBullet.cameFromWeapon;
							myAgent.deathMethodObject = myBullet.cameFromWeapon;
							myAgent.deathMethod = myBullet.cameFromWeapon;
							myAgent.deathKiller = "Nature";
						}
					}
				} else {
					if (!myAgent.dead && !testOnly) {
						myAgent.deathMethodItem = myBullet.cameFromWeapon;
						myAgent.deathMethodObject = damagerObject.objectName;
						myAgent.deathMethod = damagerObject.objectName;
						myAgent.deathKiller = "Nature";
					}
				}
			}
		} else if (damagerObject.isMelee) {
			// Damage comes from the swing's item only when that item is a melee weapon, otherwise
			// from the causer's fist; the base is meleeDamage × (1 + strengthStatMod / 3), so a
			// strength of 3 doubles it.
			Melee myMelee = damagerObject.playfieldObjectMelee;
			causerAgent = myMelee.agent;
			hasCauser = true;
			InvItem meleeInvItem = null;
			if (myMelee.invItem.weaponCode != weaponType.WeaponMelee) {
				meleeInvItem = causerAgent.inventory.fist;
			} else {
				meleeInvItem = myMelee.invItem;
			}
			myDamage = meleeInvItem.meleeDamage;
			myDamage *= 1f + causerAgent.strengthStatMod / 3f;
			float causerAgentScale = causerAgent.agentSpriteTransform.localScale.x;
			if (!(causerAgentScale > 0.65f) || !(causerAgentScale < 0.67f)) {
				myDamage *= causerAgentScale;
			}
			damageType = "Melee";
			if (hasCauser && hitAgent) {
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethodItem = meleeInvItem.invItemName;
					myAgent.deathMethodObject = meleeInvItem.invItemName;
					myAgent.deathMethod = meleeInvItem.invItemName;
					myAgent.deathKiller = causerAgent.agentName;
				}
			} else if (hitAgent && !myAgent.dead && !testOnly) {
				myAgent.deathMethodItem = meleeInvItem.invItemName;
				myAgent.deathMethodObject = meleeInvItem.invItemName;
				myAgent.deathMethod = meleeInvItem.invItemName;
				myAgent.deathKiller = "Nature";
			}
		} else if (damagerObject.isExplosion) {
			// For an explosion whose real source is an item, hitINeedADamager is cleared when the
			// target cannot see the explosion's agent.
			Explosion myExplosion = damagerObject.playfieldObjectExplosion;
			causerAgent = myExplosion.agent;
			if (myExplosion.agent != null) {
				hasCauser = true;
				if (hitAgent && myExplosion.realSource != null && myExplosion.realSource.isItem && !myAgent.movement.HasLOSAgent360(myExplosion.agent)) {
					hitINeedADamager = false;
				}
			}
			myDamage = myExplosion.damage;
			damageType = "Explosion";
			if (hasCauser && hitAgent) {
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethod = "Explosion";
					// A target killed by its own explosion, or by one from an object agent, is
					// recorded as killed by Self.
					if (causerAgent != myAgent && !causerAgent.objectAgent) {
						myAgent.deathKiller = causerAgent.agentName;
					} else {
						myAgent.deathKiller = "Self";
					}
				}
			} else if (hitAgent && !myAgent.dead && !testOnly) {
				myAgent.deathMethod = "Explosion";
				myAgent.deathKiller = "Nature";
			}
		} else if (damagerObject.isFire) {
			Fire myFire = damagerObject.playfieldObjectFire;
			causerAgent = myFire.agent;
			if (myFire.agent != null) {
				hasCauser = true;
				if (hitAgent && !myAgent.movement.HasLOSAgent360(myFire.agent)) {
					hitINeedADamager = false;
				}
			}
			myDamage = myFire.damage;
			damageType = "Fire";
			if (hitAgent) {
				if (hasCauser) {
					if (!myAgent.dead && !testOnly) {
						myAgent.deathMethod = "Fire";
						myAgent.deathKiller = causerAgent.agentName;
					}
				} else {
					if (!myAgent.dead && !testOnly) {
						myAgent.deathMethod = "Fire";
						myAgent.deathKiller = "Nature";
					}
				}
			}
		} else if (damagerObject.isObjectReal) {
			// A real object deals its hazardDamage to agents but a flat 30 to another real object;
			// a bouncy agent knocked by another agent credits the hazard hit to its last attacker.
			ObjectReal myObjectReal2 = damagerObject.playfieldObjectReal;
			myDamage = myObjectReal2.hazardDamage;
			damageType = "Hazard";
			if (hitAgent && myAgent.knockedByObject != null && myAgent.bouncy && myAgent.knockedByObject.playfieldObjectType == "Agent" && myAgent.lastHitByAgent != null) {
				causerAgent = myAgent.lastHitByAgent;
				hasCauser = true;
			}
			if (hasCauser && hitAgent) {
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethodItem = myObjectReal2.objectName;
					myAgent.deathMethodObject = myObjectReal2.objectName;
					myAgent.deathMethod = myObjectReal2.objectName;
					myAgent.deathKiller = causerAgent.agentName;
				}
			} else if (hitAgent) {
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethodItem = myObjectReal2.objectName;
					myAgent.deathMethodObject = myObjectReal2.objectName;
					myAgent.deathMethod = myObjectReal2.objectName;
					myAgent.deathKiller = "Nature";
				}
			} else if (hitObjectReal) {
				myDamage = 30;
			}
		} else if (damagerObject.isItem) {
			Item myItem = damagerObject.playfieldObjectItem;
			itemWhoDamaged = myItem;
			if (myItem.invItem.otherDamage > 0 && myItem.otherDamageMode) {
				if (myItem.hitCauser != null) {
					causerAgent = myItem.hitCauser;
					hasCauser = true;
				} else if (myItem.owner != null) {
					causerAgent = myItem.owner;
					hasCauser = true;
				}
				myDamage = myItem.invItem.otherDamage;
			} else if (myItem.invItem.touchDamage > 0 && playfieldObjectType == "Agent") {
				if (myItem.hitCauser != null) {
					causerAgent = myItem.hitCauser;
					hasCauser = true;
				} else if (myItem.owner != null) {
					causerAgent = myItem.owner;
					hasCauser = true;
					if (hitAgent && !myAgent.movement.HasLOSAgent360(myItem.owner)) {
						hitINeedADamager = false;
					}
				}
				myDamage = myItem.invItem.touchDamage;
			} else {
				if (myItem.thrower != null && myItem.invItem.throwDamage != 0) {
					causerAgent = myItem.thrower;
					hasCauser = true;
				}
				myDamage = myItem.invItem.throwDamage;
				itemThrown = true;
				damageType = "Throw";
			}
			if (!hasCauser && myItem.thrower != null && myItem.thrower.statusEffects.hasTrait ("KillerThrower")) {
				causerAgent = myItem.thrower;
				hasCauser = true;
				damageType = "Throw";
			}
			if (hasCauser && hitAgent) {
				if (!myAgent.dead && !testOnly) {
					myAgent.deathMethodItem = myItem.invItem.invItemName;
					myAgent.deathMethodObject = myItem.invItem.invItemName;
					myAgent.deathMethod = myItem.invItem.invItemName;
					myAgent.deathKiller = causerAgent.agentName;
				}
			} else if (hitAgent && !myAgent.dead && !testOnly) {
				myAgent.deathMethodItem = myItem.invItem.invItemName;
				myAgent.deathMethodObject = myItem.invItem.invItemName;
				myAgent.deathMethod = myItem.invItem.invItemName;
				myAgent.deathKiller = "Nature";
			}
		}

		// A causer that is a non-local player sets noAgentProtection, which skips the causer's own
		// armor and weapon wear and the loss of invisibility below.
		if (hasCauser){
			if (causerAgent.isPlayer != 0 && !causerAgent.localPlayer) {
				noAgentProtection = true;
			}
			if (hitAgent){
				if (myAgent.isPlayer != 0 && causerAgent.isPlayer != 0 && !gc.pvp) {
					hitINeedAGun = false;
				}
			}
		}
		// Melee multipliers stack: Strength (1.5) and Weak (0.5) together give 0.75, and a special
		// lunge doubles the result, or multiplies it by 1.3 for WerewolfB.
		if (damageType == "Melee") {
			if (causerAgent.statusEffects.hasTrait ("Strength")) {
				myDamage *= 1.5f;
			}
			if (causerAgent.statusEffects.hasTrait ("StrengthSmall")) {
				myDamage *= 1.25f;
			}
			if (causerAgent.statusEffects.hasTrait ("Weak")) {
				myDamage *= 0.5f;
			}
			if (causerAgent.statusEffects.hasTrait ("Withdrawal")) {
				myDamage *= 0.75f;
			}
			if (causerAgent.melee.specialLunge) {
				if (causerAgent.agentName == "WerewolfB") {
					myDamage *= 1.3f;
				} else {
					myDamage *= 2;
				}
			}
			if (causerAgent.inventory.equippedWeapon.invItemName == "Fist") {
				if (causerAgent.statusEffects.hasStatusEffect ("ElectroTouch")) {
					// A fist with ElectroTouch doubles and then clamps to 15..25, so 6 becomes 15
					// and 20 becomes 25.
					myDamage = Mathf.Clamp (myDamage * 2, 15, 25);
					if (hitAgent) {
						if (myAgent.underWater) {
							myDamage *= 3;
						}
					}
				}
				if (causerAgent.statusEffects.hasTrait ("StrongFists")) {
					myDamage *= 1.4f;
				}
			}
			if (!noAgentProtection && hitINeedAGun) {
				if (causerAgent.inventory.equippedArmor != null && !testOnly) {
					InvItem myMeleeArmor = causerAgent.inventory.equippedArmor;
					if (myMeleeArmor.armorDepletionType == "MeleeAttack") {
						if (hitAgent) {
							// The attacker's own armor with MeleeAttack depletion loses half the
							// damage dealt, so a 20 damage hit wears it by 10.
							causerAgent.inventory.DepleteArmor ("Normal", (int)(myDamage/2));
						}
					}
				}
				if (causerAgent.inventory.equippedArmorHead != null && !testOnly) {
					InvItem myMeleeArmor2 = causerAgent.inventory.equippedArmorHead;
					if (myMeleeArmor2.armorDepletionType == "MeleeAttack") {
						if (hitAgent) {
							causerAgent.inventory.DepleteArmor ("Head", (int)(myDamage/2));
						}
					}
				}
			}
			if (hitAgent) {
				float tempDamageSaved = myDamage;
				float causerAgentScale = causerAgent.agentSpriteTransform.localScale.x;
				// Weapon wear divides out the causer's sprite scale and is clamped to 0..15, so 40
				// damage at scale 2 wears 15 rather than 20.
				int causerMeleeDamage = (int)(tempDamageSaved / causerAgentScale);
				if (!myAgent.dead && !testOnly && !noAgentProtection) {
					if (hitINeedAGun) {
						causerAgent.inventory.DepleteMelee (Mathf.Clamp (causerMeleeDamage, 0, 15));
					}
				}

				// A sleep kill sets exactly 200, which the backstab test below rules out through
				// its myDamage != 200 checks.
				if (causerAgent.statusEffects.hasTrait("SleepKiller") && myAgent.sleeping) {
					myDamage = 200;
					myAgent.agentHitboxScript.wholeBodyMode = 0;
					causerAgent.melee.successfullySleepKilled = true;
				}
				// A backstab applies when the swing must backstab, or when the causer has
				// Backstabber and the target is not fighting or fleeing (or is frozen), has no
				// line of sight behind it, is awake and alive.
				if ((causerAgent.melee.mustDoBackstab && myDamage != 200) || ((causerAgent.statusEffects.hasTrait ("Backstabber") && ((myAgent.mostRecentGoalCode != goalType.Battle && myAgent.mostRecentGoalCode != goalType.Flee) || myAgent.frozen) && (!myAgent.movement.HasLOSObjectBehind(causerAgent) && !myAgent.sleeping && myDamage != 200 && !myAgent.dead)))) {
					// A helper point is moved 0.64 behind the target, and the backstab only counts
					// if that point does not overlap a wall.
					myAgent.agentHelperTr.localPosition = new Vector3 (-.64f, 0, 0);
					if (!gc.tileInfo.IsOverlapping (myAgent.agentHelperTr.position, "Wall")) {
						myAgent.agentHelperTr.localPosition = Vector3.zero;
						myAgent.statusEffects.CreateBuffText ("Backstab", myAgent.objectNetID);
						// Causers who are invisible in the limited way multiply by 10 instead of
						// 2, so 15 becomes 150 before the 200 cap.
						if (causerAgent.statusEffects.hasStatusEffect ("InvisibleLimited") || (causerAgent.statusEffects.hasStatusEffect ("Invisible") && causerAgent.statusEffects.hasSpecialAbility ("InvisibleLimitedItem"))) {
							myDamage *= 10;
							causerAgent.melee.successfullyBackstabbed = true;
							gc.OwnCheck (causerAgent, myAgent.go, "Normal", 0);
						} else {
							myDamage *= 2;
						}
					}
				} else {
					// A non-backstab hit from a causer with InvisibleLimited ends that
					// invisibility, unless the causer is a remote player or the target is already
					// dead.
					if (causerAgent.statusEffects.hasStatusEffect ("InvisibleLimited")) {
						bool agentDead = false;
						if (hitAgent && myAgent.dead) {
							agentDead = true;
						}
						if (!noAgentProtection && !agentDead) {
							causerAgent.statusEffects.RemoveInvisibleLimited ();
						}
					}
				}
			}
		} else if (damageType == "Bullet") {
			// Resist traits divide: ResistBullets turns 30 into 20, ResistBulletsSmall into 25,
			// and both together into about 16.7.
			if (hitAgent) {
				if (myAgent.statusEffects.hasTrait ("ResistBullets")) {
					myDamage /= 1.5f;
				}
				if (myAgent.statusEffects.hasTrait ("ResistBulletsSmall")) {
					myDamage /= 1.2f;
				}
			}
		} else if (damageType == "Fire") {
			if (hitAgent) {
				if (myAgent.statusEffects.hasTrait ("ResistFire")) {
					myDamage /= 1.5f;
				}
			}
		} else if (damageType == "Throw") {
			// GoodThrower doubles thrown damage; KillerThrower makes a throw by the item's real
			// thrower deal 200 to others but only 20 to the thrower.
			if (hasCauser) {
				if (causerAgent.statusEffects.hasTrait ("GoodThrower")) {
					myDamage *= 2;
				}
				if (hitAgent) {
					if (causerAgent.statusEffects.hasTrait ("KillerThrower") && itemWhoDamaged.throwerReal == itemWhoDamaged.thrower) {
						if (myAgent != itemWhoDamaged.thrower) {
							myDamage = 200;
						} else {
							myDamage = 20;
						}
					}
				}
			}
		}

		if (hasCauser) {
			if (hitAgent) {
				if (!testOnly) {
					if (causerAgent.statusEffects.hasTrait ("BloodyMess")) {
						myAgent.bloodyMessed = true;
					}

					// A hit by a causer that is invisible but not hidden, or a ghost, spooks the
					// target; unless causer and target are aligned or loyal, the causer's
					// employees turn on the target, or, when aligned with the target while loyal
					// to the causer, turn on the causer and are let go.
					if ((causerAgent.invisible && !causerAgent.objectMultExtra.hidden) || causerAgent.ghost) {
						gc.spawnerMain.SpawnDanger (causerAgent, "Targeted", "Spooked", myAgent);
						relStatus causerAgentStatus = causerAgent.relationships.GetRelCode (myAgent);
						if (causerAgentStatus != relStatus.Aligned && causerAgentStatus != relStatus.Loyal) {
							Agent myAgent2 = null;
							List<Agent> myAgentList = gc.agentList;
							for (int i = 0; i < myAgentList.Count; i++) {
								myAgent2 = myAgentList [i];
								if (myAgent2.employer == causerAgent) {
									relStatus myAgent2Status = myAgent2.relationships.GetRelCode(myAgent);
									if (myAgent2Status != relStatus.Aligned && myAgent2Status != relStatus.Loyal) {
										myAgent2.relationships.SetRelHate (myAgent, 5);
									} else if (myAgent2Status == relStatus.Aligned && myAgent2.relationships.GetRelCode(causerAgent) == relStatus.Loyal) {
										myAgent2.relationships.SetRelHate (causerAgent, 5);
										causerAgent.agentInteractions.LetGo (myAgent2, causerAgent);
									}
								}
							}
						}
					}
				}
			}
		}

		// Target traits apply in order: NumbToPain thirds, the resist traits divide, Giant thirds,
		// Shrunk triples, Diminutive multiplies by 1.5 and frozen doubles, so 30 with
		// ResistDamageMed on a frozen target becomes 40.
		if (hitAgent) {
			if (myAgent.statusEffects.hasTrait ("NumbToPain")) {
				myDamage /= 3;
			}
			if (myAgent.statusEffects.hasTrait ("ResistDamageSmall")) {
				myDamage /= 1.25f;
			}
			if (myAgent.statusEffects.hasTrait ("ResistDamageMed")) {
				myDamage /= 1.5f;
			}
			if (myAgent.statusEffects.hasTrait ("ResistDamageLarge")) {
				myDamage /= 2f;
			}
			if (myAgent.statusEffects.hasTrait ("Giant")) {
				myDamage /= 3f;
			}
			if (myAgent.statusEffects.hasTrait ("Shrunk")) {
				myDamage *= 3;
			}
			if (myAgent.statusEffects.hasTrait ("Diminutive")) {
				myDamage *= 1.5f;
			}
			if (myAgent.frozen) {
				myDamage *= 2;
			}
			if (hasCauser) {
				if (hitINeedAGun) {
					// At or below a quarter of its maximum health, a causer adds (1 - health /
					// quarter) × damage × 1.5 on top of the hit.
					if (causerAgent.statusEffects.hasTrait ("MoreDamageWhenHealthLow") && causerAgent.agentID != myAgent.agentID) {
						int causerQuarterHealth = (int)(causerAgent.healthMax / 4f);
						if (causerAgent.health <= causerQuarterHealth) {
							float lowerBonusHealth = causerAgent.health / causerQuarterHealth;
							lowerBonusHealth = ((1 - lowerBonusHealth) * myDamage) * 1.5f;
							myDamage += lowerBonusHealth;
						}
					}
					if (!testOnly && causerAgent.agentID != myAgent.agentID) {
						int critChance = causerAgent.critChance;
						if (causerAgent.statusEffects.hasTrait ("IncreasedCritChance")) {
							critChance += 3;
						}
						critChance = causerAgent.DetermineLuck (critChance, "CritChance", true);

						// Random.Range(0, 100) yields 0..99, so the test succeeds critChance times
						// in 100: a chance of 5 succeeds on rolls 0 through 4.
						if (UnityEngine.Random.Range (0, 100) <= critChance - 1) {
							// Explosion crits are disabled in the Tutorial level; any other crit
							// doubles the damage and marks the target as critted.
							if (gc.levelType != "Tutorial" || damageType != "Explosion") {
								myDamage *= 2;
								myAgent.critted = true;
							}
						}
						if (causerAgent.statusEffects.hasTrait ("ChanceToSlowEnemies")) {
							int slowChance = DetermineLuck (8, "ChanceToSlowEnemies", true);
							if (gc.percentChance (slowChance)) {
								myAgent.statusEffects.AddStatusEffect ("Slow");
							}
						}
					}
				}
			}
			// Target armor wears at twice the damage, and only when its depletion type fits:
			// Everything always, Bullet or Fire only for that damage type.
			if (myAgent.inventory.equippedArmor != null && !testOnly) {
				if (hitINeedAGun) {
					InvItem armorInvItem = myAgent.inventory.equippedArmor;
					if (armorInvItem.armorDepletionType == "Everything") {
						myAgent.inventory.DepleteArmor ("Normal", (int)(myDamage*2));
					} else if (armorInvItem.armorDepletionType == "Bullet") {
						if (damageType == "Bullet") {
							myAgent.inventory.DepleteArmor ("Normal", (int)(myDamage*2));
						}
					} else if (armorInvItem.armorDepletionType == "Fire") {
						if (damageType == "Fire") {
							myAgent.inventory.DepleteArmor ("Normal", (int)(myDamage*2));
						}
					}
				}
			}
			if (myAgent.inventory.equippedArmorHead != null && !testOnly) {
				if (hitINeedAGun) {
					InvItem armorInvItemHead = myAgent.inventory.equippedArmorHead;
					if (armorInvItemHead.armorDepletionType == "Everything") {
						myAgent.inventory.DepleteArmor ("Head", (int)(myDamage*2));
					} else if (armorInvItemHead.armorDepletionType == "Bullet") {
						if (damageType == "Bullet") {
							myAgent.inventory.DepleteArmor ("Head", (int)(myDamage*2));
						}
					} else if (armorInvItemHead.armorDepletionType == "Fire") {
						if (damageType == "Fire") {
							myAgent.inventory.DepleteArmor ("Head", (int)(myDamage*2));
						}
					}
				}
			}

			if (!testOnly) {
				// Each hit that is not a test sets the target's attack cooldown to 2.
				myAgent.attackCooldown = 2f;
			}
		}

		// Damage is capped at 200, and the clamp then floors it at 1, so 0.4 becomes 1; only a
		// zero-damage throw by an item can return 0.
		if (myDamage > 200) {
			myDamage = 200;
		}
		int myDamageInt = (int)Mathf.Clamp ((int)myDamage, 1, 1000);
		if (damagerObject.isItem && damageType == "Throw" && myDamage == 0) {
			myDamageInt = 0;
		}

		if (hasCauser) {
			if (hitAgent && !testOnly) {
				// Only a hit the target survives adds hatred, clamped to 5..200; if the target was
				// not already hostile or aligned, every active agent the target counts as aligned
				// or loyal that is alive, shares its prisoner status and is within sight range
				// runs an alignment check.
				if (myDamageInt < myAgent.health) {
					bool needAHit = false;
					Relationship myAgentWithCauserRelationship = myAgent.relationships.GetRelationship (causerAgent);
					relStatus myAgentWithCauserStatus = relStatus.Neutral;
					bool sawCauserBecomeHidden = false;
					if (myAgentWithCauserRelationship != null) {
						myAgentWithCauserStatus = myAgentWithCauserRelationship.relTypeCode;
						sawCauserBecomeHidden = myAgentWithCauserRelationship.sawBecomeHidden;
					}
					// A causer that is still invisible only counts if the target saw it become
					// hidden.
					if (!causerAgent.invisible || sawCauserBecomeHidden) {
						if (hitINeedAGun) {
							if (myAgentWithCauserStatus != relStatus.Hostile && myAgentWithCauserStatus != relStatus.Aligned) {
								needAHit = true;
							}
							// Hatred is skipped when a remote player hits directly, but items and
							// explosions from that player still add it.
							if (causerAgent.isPlayer <= 0 || causerAgent.localPlayer || damagerObject.isItem || damagerObject.isExplosion) {
								myAgent.relationships.AddRelHate (causerAgent, Mathf.Clamp (myDamageInt, 5, 200));
							}
							if (needAHit) {
								Agent myAgent2 = null;
								List<Agent> myAgentList = gc.agentList;
								for (int i = 0; i < myAgentList.Count; i++) {
									myAgent2 = myAgentList [i];
									if (myAgent2.brain.active || myAgent2.isPlayer > 0) {
										if (myAgent.agentID != myAgent2.agentID && !myAgent2.dead && !myAgent2.ghost && myAgent.prisoner == myAgent2.prisoner && Vector2.Distance (myAgent.curPosition, myAgent2.curPosition) < myAgent2.LOSRange / myAgent.hardToSeeFromDistance) {
											relStatus myAgent2WithAgentStatus = myAgent.relationships.GetRelCode (myAgent2);
											if (myAgent2WithAgentStatus == relStatus.Aligned || myAgent2WithAgentStatus == relStatus.Loyal) {
												myAgent2.relationships.AlignmentCheck (myAgent);
											}
										}
									}
								}
							}
						}
					}
				}

				// These hit records are written whether or not the hit kills.
				myAgent.SetJustHitByAgent (causerAgent);
				myAgent.justHitByAgent2 = causerAgent;
				myAgent.lastHitByAgent = causerAgent;
				// Hits between two non-inhuman agents alert enforcers: radius 10.8 for explosions,
				// centred on the blast for Huge and Ridiculous ones, otherwise 7.4; a causer with
				// a non-zero ownerID also raises an alert against the target.
				if (!causerAgent.inhuman && !myAgent.inhuman) {
					if (damagerObject.isExplosion) {
						Explosion myExplosion = (Explosion)damagerObject;
						if (myExplosion.explosionType == "Huge" || myExplosion.explosionType == "Ridiculous") {
							gc.EnforcerAlertAttack (causerAgent, myAgent, 10.8f, myExplosion.tr.position);
							if (causerAgent.ownerID != 0) {
								gc.EnforcerAlertAttack (myAgent, causerAgent, 10.8f, myExplosion.tr.position);
							}
						} else {
							gc.EnforcerAlertAttack (causerAgent, myAgent, 10.8f);
							if (causerAgent.ownerID != 0) {
								gc.EnforcerAlertAttack (myAgent, causerAgent, 10.8f);
							}
						}
					} else {
						gc.EnforcerAlertAttack (causerAgent, myAgent, 7.4f);
						if (causerAgent.ownerID != 0) {
							gc.EnforcerAlertAttack (myAgent, causerAgent, 7.4f);
						}
					}
				}
				myAgent.damagedAmount = myDamageInt;
				if (myAgent.agentName == "Slave") {
					StartCoroutine (myAgent.agentInteractions.OwnCheckSlaveOwners (myAgent, causerAgent));
				}

				// Attacking a non-player agent that has no employer, is not zombified and is not
				// exempt from alerts raises the causer's synced hasAttacked flag.
				if (myAgent.isPlayer == 0 && !myAgent.hasEmployer && !myAgent.zombified && !myAgent.noEnforcerAlert) {
					causerAgent.objectMult.NetworkhasAttacked = true;
				}
			}
		}

		if (hitObjectReal) {
			if (hasCauser) {
				if (!testOnly) {
					myObjectReal.lastHitByAgent = causerAgent;
					myObjectReal.damagedAmount = myDamageInt;
					if (myObjectReal.useForQuest != null || myObjectReal.destroyForQuest != null) {
						gc.OwnCheck (causerAgent, myObjectReal.gameObject, "Normal", 0);
					}
				}
				// When the causer is a non-object agent larger than scale 1, the returned damage
				// against a real object becomes 99, after damagedAmount has already been stored.
				if (!causerAgent.objectAgent) {
					if (causerAgent.agentSpriteTransform.localScale.x > 1) {
						myDamageInt = 99;
					}
				}
			} else {
				if (!testOnly) {
					myObjectReal.lastHitByAgent = null;
					myObjectReal.damagedAmount = myDamageInt;
				}
			}
		}

		// Shotgun pellets on non-object targets are banked into tickEndDamage and 9999 is returned
		// in place of the damage; TickEndDamage applies the banked total later.
		if (isShotgunHit && !hitObjectReal && !fromClient) {
			tickEndDamage += myDamageInt;
			tickEndObject = damagerObject;
			tickEndRotation = damagerObject.tr.rotation;
			if (fromClient) {
				tickEndDamageFromClient = true;
			} else {
				tickEndDamageFromClient = false;
			}
			if (tickEndObject.isBullet) {
				tickEndBullet = (Bullet)tickEndObject;
			}
			return 9999;
		} else {
			return myDamageInt;
		}
	}

	/// <summary>
	/// The base version only empties the three parallel lists; overrides refill them afterwards.
	/// </summary>
	public virtual void DetermineButtons(){
		buttons.Clear ();
		buttonsExtra.Clear ();
		buttonPrices.Clear ();
	}

	/// <summary>
	/// Requires interactingAgent to be set.
	/// </summary>
	public void RefreshButtons(){
		interactingAgent.worldSpaceGUI.RefreshObjectButtons (this);
	}

	public virtual void PressedButton(string buttonText){
		PressedButton (buttonText, 0);
	}
	/// <summary>
	/// Raises justPressedInteract for a local player when the agent uses a non-keyboard controller
	/// or the keyboard interact key is down.
	/// </summary>
	public virtual void PressedButton(string buttonText, int buttonPrice){
		if (interactingAgent != null) {
			if (interactingAgent.controllerType != "Keyboard" || (interactingAgent.controllerType == "Keyboard" && gc.playerControl.keyCheck(buttonType.Interact, interactingAgent))) {
				if (interactingAgent.localPlayer) {
					interactingAgent.mainGUI.invInterface.justPressedInteract = true;
				}
			}
		}
	}

	public virtual void EnteredButton(string buttonText){
	}

	/// <summary>
	/// Base versions refuse every item; subclasses override these to accept one.
	/// </summary>
	public virtual bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType){
		return false;
	}

	public virtual bool playerHasUsableItem(InvItem myItem){
		return false;
	}

	/// <summary>
	/// Assumes interactingAgent is set.
	/// </summary>
	public void ShowChest(){
		interactingAgent.worldSpaceGUI.ShowChest (go, objectInvDatabase, interactingAgent);
	}

	/// <summary>
	/// The Hide methods act only while an agent is interacting, and only close a panel for a local
	/// player who has it open.
	/// </summary>
	public void HideChest(){
		if (interactingAgent != null) {
			if (interactingAgent.localPlayer && interactingAgent.worldSpaceGUI.openedChest) {
				interactingAgent.worldSpaceGUI.HideChest (interactingAgent);
			}
			if (objectInvDatabase != null) {
				// An emptied chest that has been interacted with becomes non-interactable as it
				// closes.
				if (chestReal && objectInvDatabase.isEmpty () && hasInteracted) {
					MakeChestNonInteractable();
				}
			}
		}
	}

	/// <summary>
	/// Turns off light and highlighting and renames the object to its name followed by Empty, with
	/// a line-break variant; the non-quest marker survives only on a big quest object that breaks
	/// for the athlete quest.
	/// </summary>
	public void MakeChestNonInteractable(){
		ObjectReal myObjectReal = GetComponent<ObjectReal> ();
		myObjectReal.NetworknoLight = true;
		NetworknoHighlighting = true;
		myObjectReal.objectRealRealName = gc.nameDB.GetName (objectName, "Object") + " " + gc.nameDB.GetName ("Empty", "Object");
		myObjectReal.objectRealRealName2 = gc.nameDB.GetName (objectName, "Object") + "\n" + gc.nameDB.GetName ("Empty", "Object");
		if (lightReal != null) {
			lightReal.gameObject.SetActive (false);
			gc.spawnerMain.SetLighting (this);
		}
		if (nonQuestObjectMarker != null) {
			if (!isBigQuestObject || !myObjectReal.breakForAthleteQuest) {
				Destroy (nonQuestObjectMarker);
			}
		}
	}

	public void ShowNPCChest(){
		ShowNPCChest (specialInvDatabase, true);
	}

	/// <summary>
	/// Opens the given inventory as an NPC chest and closes the object button panel; the
	/// parameterless overload passes specialInvDatabase.
	/// </summary>
	public void ShowNPCChest(InvDatabase myDatabase, bool isSpecialDatabase){
		interactingAgent.worldSpaceGUI.ShowNPCChest (go, myDatabase, interactingAgent, isSpecialDatabase);
		HideObjectButtons ();
	}

	public void HideNPCChest(){
		if (interactingAgent != null) {
			if (interactingAgent.localPlayer && interactingAgent.worldSpaceGUI.openedNPCChest) {
				interactingAgent.worldSpaceGUI.HideNPCChest (interactingAgent);
			}
		}
	}

	/// <summary>
	/// Opens the inventory in use-on mode for this object and closes the object buttons.
	/// </summary>
	public void ShowUseOn(string useOnType){
		interactingAgent.mainGUI.ShowUseOnInventory(go, interactingAgent, useOnType);
		HideObjectButtons ();
	}

	public void HideUseOn(){
		if (interactingAgent != null) {
			if (interactingAgent.worldSpaceGUI.openedUseOn && interactingAgent.localPlayer) {
				interactingAgent.mainGUI.HideInventory ();
			}
		}
	}

	public void ShowObjectButtons(){
		interactingAgent.worldSpaceGUI.ShowObjectButtons(go, buttons, buttonsExtra, buttonPrices);
	}

	public void HideObjectButtons(){
		if (interactingAgent != null) {
			if (interactingAgent.localPlayer && interactingAgent.worldSpaceGUI.openedObjectButtons) {
				interactingAgent.worldSpaceGUI.HideObjectButtons ();
			}
		}
	}

	/// <summary>
	/// Also records this object as the world GUI's intObject.
	/// </summary>
	public void ShowBigImage(string textName, string imageName = null, string special = null){
		interactingAgent.mainGUI.ShowBigImage(textName, imageName, special, this);
		interactingAgent.worldSpaceGUI.intObject = go;
	}

	public void HideBigImage(){
		if (interactingAgent != null) {
			if (interactingAgent.localPlayer && interactingAgent.mainGUI.openedBigImage) {
				interactingAgent.mainGUI.HideBigImage ();
			}
		}
	}

	public void ShowScrollingMenu(string type){
		interactingAgent.mainGUI.ShowScrollingMenu (type, this, interactingAgent);
		if (interactingAgent != null) {
			interactingAgent.worldSpaceGUI.HideObjectButtons ();
		}
	}

	public void HideScrollingMenu(){
		if (interactingAgent != null) {
			if (interactingAgent.localPlayer && interactingAgent.mainGUI.openedScrollingMenu) {
				interactingAgent.mainGUI.HideScrollingMenu ();
			}
		}
	}

	/// <summary>
	/// Passes this object and its current interacting agent to the helper created in Awake.
	/// </summary>
	public bool TargetObject(PlayfieldObject otherObject, string combineType){
		return playfieldObjectInteractions.TargetObject (this, interactingAgent, otherObject, combineType);
	}

	/// <summary>
	/// Creates a special inventory child unless this is a player agent, an NPC carried over from a
	/// previous level, or an agent that already has one once loading is complete and either this
	/// peer is the server or the agent is a player.
	/// </summary>
	public void SetupSpecialInvDatabase(){
		bool createSpecialInvDatabase = true;
		if (isAgent) {
			if (GetComponent<Agent> ().isPlayer > 0 || GetComponent<Agent> ().npcFromPreviousLevel > 0 || (gc.loadComplete && (gc.serverPlayer || GetComponent<Agent> ().isPlayer != 0) && specialInvDatabase != null)) {
				createSpecialInvDatabase = false;
			}
		}
		if (createSpecialInvDatabase) {
			// Instantiated under this transform and then placed at its position.
			GameObject mySpecialInvDatabase = GameObject.Instantiate (gc.spawnerMain.specialInvDatabasePrefab, tr) as GameObject;
			mySpecialInvDatabase.transform.position = tr.position;
			specialInvDatabase = mySpecialInvDatabase.GetComponent<InvDatabase> ();
		}
	}

	public void DestroyKeyItem(string myItemType){
		DestroyKeyItem (myItemType, true);
	}

	/// <summary>
	/// Consumes one key-type item tied to this object's chunk or sector: world items are searched
	/// first, then agent inventories, and only the first match is used; multiplayer peers are told
	/// unless sendToOthers is false.
	/// </summary>
	public void DestroyKeyItem(string myItemType, bool sendToOthers){
		if (gc.multiplayerMode) {
			if (sendToOthers) {
				gc.playerAgent.objectMultPlayfield.DestroyKeyItem (this, myItemType);
			}
		}
		bool itemDestroyed = false;
		for (int i = 0; i < gc.itemList.Count; i++) {
			if (gc.itemList [i].itemName == myItemType) {
				// In the Tutorial any item of the type matches; elsewhere its chunks must contain
				// startingChunk or its sectors a non-zero startingSector.
				if (gc.levelType == "Tutorial" || gc.itemList [i].invItem.chunks.Contains (startingChunk) || (gc.itemList [i].invItem.sectors.Contains (startingSector) && startingSector != 0)) {
					Item myItem = gc.itemList [i];
					myItem.invItem.chunks.Remove (startingChunk);
					myItem.invItem.sectors.Remove (startingSector);

					// The chunk description is also removed from the item's contents, taken from
					// startingChunkReal or found by scanning the level chunks for startingChunk.
					string myContent = string.Empty;
					if (startingChunkReal != null) {
						myContent = startingChunkReal.description;
					} else {
						for (int j = 0; j < gc.loadLevel.levelChunks.Count; j++) {
							if (gc.loadLevel.levelChunks [j].chunkID == startingChunk) {
								myContent = gc.loadLevel.levelChunks [j].description;
								break;
							}
						}
					}
					myItem.invItem.contents.Remove (myContent);
					gc.mainGUI.invInterface.DirtySlots ();
					// A stack of 2 drops to 1 and stays in the world; only reaching 0 destroys the
					// item for good.
					myItem.invItem.invItemCount--;
					if (myItem.invItem.invItemCount == 0) {
						myItem.destroyedForReal = true;
						myItem.DestroyMe ();
					}
					itemDestroyed = true;
					if (gc.levelType == "Tutorial") {
						gc.tutorial.UseKeyOnDoor ();
					}
					break;
				}
			}
		}
				
		// A copy in an inventory is reduced by one through its own database.
		if (!itemDestroyed) {
			for (int i = 0; i < gc.agentList.Count; i++) {
				InvItem myItem = gc.agentList[i].inventory.FindItem (myItemType);
				if (myItem != null) {
					if (myItem.chunks.Contains (startingChunk) || (myItem.sectors.Contains (startingSector) && startingSector != 0)) {
						myItem.chunks.Remove (startingChunk);
						myItem.sectors.Remove (startingSector);

						string myContent = string.Empty;
						if (startingChunkReal != null) {
							myContent = startingChunkReal.description;
						} else {
							for (int j = 0; j < gc.loadLevel.levelChunks.Count; j++) {
								if (gc.loadLevel.levelChunks [j].chunkID == startingChunk) {
									myContent = gc.loadLevel.levelChunks [j].description;
									break;
								}
							}
						}
						myItem.contents.Remove (myContent);
						myItem.database.SubtractFromItemCount (myItem, 1);
						itemDestroyed = true;
						break;
					}
				}
			}
		}
	}

	public void DestroySlaveHelmetRemote(int helmetItemCode){
		DestroySlaveHelmetRemote (helmetItemCode, true);
	}

	/// <summary>
	/// Removes the helmet remote whose tiedToItemCode matches, from the world first and otherwise
	/// from an agent inventory; agents with the Enslave ability keep theirs unless they are
	/// possessing.
	/// </summary>
	public void DestroySlaveHelmetRemote(int helmetItemCode, bool sendToOthers){
		if (gc.multiplayerMode) {
			if (sendToOthers) {
				gc.playerAgent.objectMultPlayfield.DestroySlaveHelmetRemote (this, helmetItemCode);
			}
		}
		bool itemDestroyed = false;
		for (int i = 0; i < gc.itemList.Count; i++) {
			if (gc.itemList[i].itemName == "SlaveHelmetRemote") {
				if (gc.itemList [i].invItem.tiedToItemCode == helmetItemCode) {
					Item myItem = gc.itemList [i];
					myItem.DestroyMe ();
					itemDestroyed = true;
					break;
				}
			}
		}

		if (!itemDestroyed) {
			for (int i = 0; i < gc.agentList.Count; i++) {
				InvItem myItem = gc.agentList[i].inventory.FindItem ("SlaveHelmetRemote");
				if (myItem != null && myItem.tiedToItemCode == helmetItemCode) {
					if (!gc.agentList [i].statusEffects.hasSpecialAbility ("Enslave") || gc.agentList [i].possessing) {
						myItem.database.SubtractFromItemCount (myItem, 1);
						itemDestroyed = true;
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Picks where damage noise comes from: prison walls, doors and windows shift 0.16 by facing (S
	/// raises y, N lowers it, E lowers x, W raises x), other prison objects, prisoner agents and
	/// prison items move to (5000, 5000, 5000), and anything else keeps the given point.
	/// </summary>
	public Vector3 FindDamageNoisePos(Vector3 originalPos){
		Vector3 myOriginalPos = originalPos;
		if (playfieldObjectType == "ObjectReal") {
			ObjectReal myObjectReal = (ObjectReal)this;
			if (myObjectReal.prisonObject != 0) {
				if (myObjectReal.objectName == "Window" || myObjectReal.objectName == "Door" || myObjectReal.objectWall) {
					if (myObjectReal.direction == "S") {
						myOriginalPos = new Vector3 (myObjectReal.tr.position.x, myObjectReal.tr.position.y + .16f, myObjectReal.tr.position.z);
					} else if (myObjectReal.direction == "N") {
						myOriginalPos = new Vector3 (myObjectReal.tr.position.x, myObjectReal.tr.position.y - .16f, myObjectReal.tr.position.z);
					} else if (myObjectReal.direction == "E") {
						myOriginalPos = new Vector3 (myObjectReal.tr.position.x - .16f, myObjectReal.tr.position.y, myObjectReal.tr.position.z);
					} else if (myObjectReal.direction == "W") {
						myOriginalPos = new Vector3 (myObjectReal.tr.position.x + .16f, myObjectReal.tr.position.y, myObjectReal.tr.position.z);
					}
				} else {
					myOriginalPos = new Vector3 (5000, 5000, 5000);
				}
			}
		} else if (playfieldObjectType == "Agent") {
			Agent myAgent = (Agent)this;
			if (myAgent.prisoner > 0) {
				myOriginalPos = new Vector3 (5000, 5000, 5000);
			}
		} else if (playfieldObjectType == "Item") {
			Item myItem = (Item)this;
			if (myItem.prisonObject > 0) {
				myOriginalPos = new Vector3 (5000, 5000, 5000);
			}
		}
		return myOriginalPos;
	}

	public virtual void ObjectAction (string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject){
	}

	/// <summary>
	/// Hides the light locally; a multiplayer server also tells clients by RPC when this is a real
	/// object.
	/// </summary>
	public void DestroyLightReal(){
		if (lightReal != null) {
			lightReal.gameObject.SetActive (false);
		}
		if (gc.multiplayerMode && gc.serverPlayer && playfieldObjectType == "ObjectReal") {//Tell the client!
			objectMultObject.CallRpcDestroyLightReal();
		}
	}

	/// <summary>
	/// Delayed removal of a real object: waits while its sprite still flashes on camera, hides the
	/// renderer, leaves the controller and quest lists, waits one second and then marks it
	/// destroyed.
	/// </summary>
	IEnumerator RemoveObjectRealLate(){
		if (!removingObjectRealLate) {
			ObjectReal myObjectReal = (ObjectReal)this;
			removingObjectRealLate = true;
			gc.objectRealListAnimatedSprite.Add (myObjectReal);
			int curTime = 0;
			if (objectName == "Generator" || objectName == "Generator2") {
				Debug.Log (objectName + " RemoveObjectLate 1");
			}
			objectSprite.flashingRepeatedly = false;
			if (myObjectReal.animator != null) {
				myObjectReal.animator.enabled = false;
			}
			// The loop stops at curTime 10 even if the sprite is still flashing, so the wait lasts
			// at most ten frames.
			while (objectSprite.flashTime > 0 && onCamera && curTime < 10) {
				curTime++;
				yield return null;
			}
			if (objectName == "Generator" || objectName == "Generator2") {
				Debug.Log (objectName + " RemoveObjectLate2 - " + myObjectReal.destroyed);
			}
			objectSprite.flashTime = 0;
			objectSprite.mustRefreshColor = true;
			objectSprite.SetRenderer("Off");
			objectSprite.RefreshRenderer();
			myObjectReal.onCamera = false;
			// Every list removal happens before the one-second wait; only the destroyed flag is
			// set after it.
			gc.playfieldObjectDic.Remove (myObjectReal.UID);
			gc.objectRealList.Remove (myObjectReal);
			gc.objectRealListActive.Remove (myObjectReal);
			gc.objectRealListAnimator.Remove (myObjectReal);
			gc.objectRealListAnimatedSprite.Remove (myObjectReal);
			gc.objectRealListUpdate.Remove (myObjectReal);
			gc.quests.RemoveObjectFromQuestLists (myObjectReal);
			if (playfieldObjectReal.extraSprites.Count > 0) {
				for (int k = 0; k < playfieldObjectReal.extraSprites.Count; k++) {
					// The main sprite may also appear in extraSprites; it is skipped so only the
					// extra entries leave gc.extraObjectSprites.
					if (playfieldObjectReal.extraSprites [k] != playfieldObjectReal.objectSprite) {
						gc.extraObjectSprites.Remove (playfieldObjectReal.extraSprites [k]);
					}
				}
			}

			yield return new WaitForSeconds(1);
			removingObjectRealLate = false;
			if (objectName == "Generator" || objectName == "Generator2") {
				Debug.Log (objectName + " RemoveObjectLate3 - " + myObjectReal.destroyed);
			}
			myObjectReal.Networkdestroyed = true;
		}
	}

	public virtual void DestroyMe(PlayfieldObject damagerObject){
	}
	
	/// <summary>
	/// Tears the object down by type: noise leaves early through DestroyNoise; other kinds are
	/// scrubbed from player trigger lists, interests and relationships, leave the controller
	/// registries, clear any hover text naming them, stop their countdown and are then recycled or
	/// destroyed.
	/// </summary>
	public virtual void DestroyMe(){
		if (isNoise) {
			DestroyNoise ();
			return;
		}
		// Noise already returned above, so bullets are the only kind that skips this block.
		if (!isNoise && !isBullet) {
			// A danger of type Prison is left in place.
			if (danger != null && danger.dangerType != "Prison") {
				danger.DestroyLate ();
			}
			Agent myAgent = null;
			for (int j = 0; j < gc.playerAgentList.Count; j++) {
				myAgent = gc.playerAgentList [j];
				// Each removal has its own try, so one failure only logs an error and the rest
				// still run.
				try {
					if (myAgent.isPlayer != 0 && myAgent.interactionHelper != null) {
						if (myAgent.interactionHelper.TriggerList.Contains (gameObject)) {
							myAgent.interactionHelper.TriggerList.Remove (gameObject);
						}
						foreach (Transform playfieldObjectChild in tr) {
							if (myAgent.interactionHelper.TriggerList.Contains (playfieldObjectChild.gameObject)) {
								myAgent.interactionHelper.TriggerList.Remove (playfieldObjectChild.gameObject);
							}
						}
					}
				} catch {
					Debug.LogError ("Error removing from TriggerList: " + this);
				}
				try {
					if (isObjectReal) {
						for (int i = 0; i < myAgent.interests.Count; i++) {
							Interest myInterest = myAgent.interests [i];
							if (myInterest.playfieldObjectID == playfieldObjectReal.objectRealID) {
								myAgent.interests.Remove (myInterest);
								if (myAgent.interest == myInterest) {
									myAgent.interest = null;
								}
								break;
							}
						}
					}
				} catch {
					Debug.LogError ("Error removing interest: " + this);
				}
				try {
					if (isAgent) {
						Agent myAgentAsAgent = playfieldObjectAgent;
						// Removes the agent's own relationship entry, the one whose agent id
						// equals its own, together with its RelList2 slot and RelDic key.
						for (int i = 0; i < myAgentAsAgent.relationships.RelList.Count; i++) {
							Relationship myRelationship = myAgentAsAgent.relationships.RelList [i];
							if (myRelationship.agent.agentID == myAgentAsAgent.agentID) {
								myAgentAsAgent.relationships.RelList.Remove (myRelationship);
								try {
									myAgentAsAgent.relationships.RelList2 [myAgentAsAgent.agentID] = null;
								} catch {
								}
								myAgentAsAgent.relationships.RelDic.Remove (UID);
								break;
							}
						}
					}
				} catch {
					Debug.LogError ("Error removing relationship: " + this);
				}
			}
		}

		try{
			gc.playfieldObjectDic.Remove (UID);
		}catch{
			Debug.LogError ("Error Removing PlayfieldObjectDic UID");
		}

		if (isObjectReal){
			// Real objects unregister through the delayed coroutine; when DestroyObjectExtras
			// starts it a second time, the guard inside makes that call return at once.
			StartCoroutine(RemoveObjectRealLate());
			try{
				// Only a fully cleared object (sprite Clear) that is not a quest chest,
				// quest-destroyable or important to clients leaves objectRealListWithDestroyed, so
				// broken-sprite wreckage stays listed.
				if (spr.CurrentSprite.name == "Clear" && !playfieldObjectReal.questChest && !playfieldObjectReal.destroyableForQuest && !playfieldObjectReal.importantToClient) {
					gc.objectRealListWithDestroyed.Remove((ObjectReal)this);
				}
			}catch{
				Debug.LogError ("Error removing from objectRealListWithDestroyed: " + this);
			}
		} else if (isAgent){
			DestroyAgentExtras ();
		} else if (isItem){
			gc.playfieldObjectDic.Remove (UID);
			gc.itemDic.Remove (playfieldObjectItem.itemID);
			gc.itemList.Remove (playfieldObjectItem);
			gc.moneyList.Remove (playfieldObjectItem);
			gc.weaponList.Remove (playfieldObjectItem);
		} else if (isWreckage){
			gc.wreckageList.Remove (playfieldObjectItem);
		} else if (isBullet){
			gc.bulletDic.Remove (playfieldObjectBullet.bulletID);
			gc.bulletList.Remove(playfieldObjectBullet);
		} else if (isExplosion){
			gc.explosionList.Remove(playfieldObjectExplosion);
		}
		if (isAgent || isObjectReal) {
			try{
				gc.chestDic.Remove (playfieldObjectReal.chestID);
				gc.chestList.Remove (playfieldObjectReal);
			}catch{
			}
		}

		// Hover text showing this object's name, or containing its real name, is cleared and
		// hidden.
		if (mainGUI != null) {
			if (mainGUI.invInterface != null) {
				if (mainGUI.invInterface.cursorTextString != null) {
					if (mainGUI.invInterface.cursorTextString.text == objectName) {
						mainGUI.invInterface.cursorTextString.text = string.Empty;
						mainGUI.invInterface.HideCursorText ();
					} else if (isObjectReal) {
						if (mainGUI.invInterface.cursorTextString.text.Contains (playfieldObjectReal.objectRealRealName)) {
							mainGUI.invInterface.cursorTextString.text = string.Empty;
							mainGUI.invInterface.HideCursorText ();
						}
					} else if (isAgent) {
						if (mainGUI.invInterface.cursorTextString.text.Contains (playfieldObjectAgent.agentRealName)) {
							mainGUI.invInterface.cursorTextString.text = string.Empty;
							mainGUI.invInterface.HideCursorText ();
						}
					} else if (isItem) {
						if (mainGUI.invInterface.cursorTextString.text.Contains (playfieldObjectItem.invItem.invItemRealName)) {
							mainGUI.invInterface.cursorTextString.text = string.Empty;
							mainGUI.invInterface.HideCursorText ();
						}
					}
				}
			}
		}

		// -1 makes a TimeCountdown that is still repeating cancel itself on its next call.
		timeCountdownClock = -1;
		if (isBullet) {
			gameObject.Recycle ();
		} else if (isItem || isWreckage || isExplosion || isFire || isGas) {
			try{GameObject myLightTemp = tr.Find ("LightTemp(Clone)").gameObject; myLightTemp.Recycle();}catch{}
			try{GameObject myLightTemp2 = tr.Find ("LightTemp2(Clone)").gameObject; myLightTemp2.Recycle();}catch{}
			try{ParticleEffect myParticleEffect = GetComponentInChildren<ParticleEffect>(); myParticleEffect.gameObject.Recycle();}catch{}
			// The item sprite's highlight, flags and per-slot use and shader entries 0..3 are
			// reset so the pooled sprite starts clean on reuse.
			if (isItem) {
				objectSprite.SetHighlight ("Off");
				objectSprite.flashingRepeatedly = false;
				objectSprite.dangerous = false;
				objectSprite.useWithItem [0] = false;
				objectSprite.useWithItem2 [0] = false;
				objectSprite.useWithItemB [0] = false;
				objectSprite.useWithItem [1] = false;
				objectSprite.useWithItem2 [1] = false;
				objectSprite.useWithItemB [1] = false;
				objectSprite.useWithItem [2] = false;
				objectSprite.useWithItem2 [2] = false;
				objectSprite.useWithItemB [2] = false;
				objectSprite.useWithItem [3] = false;
				objectSprite.useWithItem2 [3] = false;
				objectSprite.useWithItemB [3] = false;
				objectSprite.curShader [0] = "Off";
				objectSprite.curHighlight [0] = "Off";
				objectSprite.curShader [1] = "Off";
				objectSprite.curHighlight [1] = "Off";
				objectSprite.curShader [2] = "Off";
				objectSprite.curHighlight [2] = "Off";
				objectSprite.curShader [3] = "Off";
				objectSprite.curHighlight [3] = "Off";
				objectSprite.RefreshRenderer ();

				gc.audioHandler.StopSoundsOnDeath(this);
				if (gc.multiplayerMode && gc.serverPlayer) {//Tell the client!
					objectMultPlayfield.CallRpcDestroy ();
				}
			}
			if (gc.multiplayerMode && (isFire || isGas)) {
				Destroy (go);
			} else {
				gameObject.Recycle ();
			}
		} else if (isObjectReal) {
			DestroyObjectExtras ();
			// The server tells clients; an object that is mid-throw is removed at its current
			// position.
			if (gc.multiplayerMode && gc.serverPlayer) {//Tell the client!
				ObjectReal myObjectReal = playfieldObjectReal;
				if (objectMultPlayfield != null) {
					if (myObjectReal.objectBeingThrown) {
						objectMultPlayfield.CallRpcDestroyAtPosition (tr.position);
					} else {
						objectMultPlayfield.CallRpcDestroy ();
					}
				}
				// A marker the server does not control is removed on clients through the player
				// agent's RPC.
				if (myObjectReal.nonQuestObjectMarker != null && !myObjectReal.nonQuestObjectMarker.controlledByServer) {
					gc.playerAgent.objectMult.CallRpcDestroyQuestMarker (objectNetID);
				}
			}
		} else if (isAgent) {
			// Losing an agent that carries a quest item fails every main quest whose first target
			// has that item's name.
			Agent myAgentAsAgent = playfieldObjectAgent;
			for (int i = 0; i < myAgentAsAgent.inventory.InvItemList.Count; i++) {
				InvItem myInvItem = myAgentAsAgent.inventory.InvItemList [i];
				if (myInvItem.questItem) {
					for (int j = 0; j < gc.quests.mainQuestList.Count; j++) {
						Quest myQuest = gc.quests.mainQuestList [j];
						if (myInvItem.invItemName == myQuest.questTargetName1) {
							gc.quests.SetQuestProgress (myQuest, "Failed", "FailLostItem");
							gc.quests.StartCoroutine (gc.quests.QuestUpdateBig (myQuest, "Failed"));
						}
					}
				}
			}
			if (gc.agentPools) {
				gc.poolsScene.RemoveAgent (myAgentAsAgent);
			}
			Destroy (go);
		} else {
			Destroy (go);
		}
	}

	/// <summary>
	/// Bullet teardown: leaves the dictionaries and list, returns its temporary light and particles
	/// to the pool if present, then recycles itself.
	/// </summary>
	public void DestroyBullet(){
		Bullet currentBullet = playfieldObjectBullet;
		gc.playfieldObjectDic.Remove (UID);
		gc.bulletDic.Remove (currentBullet.bulletID);
		gc.bulletList.Remove(currentBullet);
		try{
			lightTemp.go.Recycle();
		}catch{
		}
		try{
			currentBullet.particles.gameObject.Recycle();
		}catch{
		}
		gameObject.Recycle();
	}

	/// <summary>
	/// Noise teardown: leaves the playfield and noise registries and returns to the pool.
	/// </summary>
	public void DestroyNoise(){
		Noise currentNoise = playfieldObjectNoise;
		gc.playfieldObjectDic.Remove (UID);
		gc.noiseDic.Remove (currentNoise.noiseID);
		gc.noiseList.Remove(currentNoise);
		gameObject.Recycle();
	}

	/// <summary>
	/// Runs when Unity really destroys the object; nothing is cleaned while the whole game
	/// restarts.
	/// </summary>
	void OnDestroy () {
		if (gc.loadLevel.restartingGame) {
			return;
		}

		// RemoveObjectRealLate's removals are repeated here because a coroutine stops when its
		// object is destroyed and may not have reached them.
		if (isObjectReal) {
			ObjectReal myObjectReal = playfieldObjectReal;
			gc.playfieldObjectDic.Remove (myObjectReal.UID);
			gc.objectRealList.Remove(myObjectReal);
			gc.objectRealListActive.Remove (myObjectReal);
			gc.objectRealListAnimator.Remove (myObjectReal);
			gc.objectRealListAnimatedSprite.Remove (myObjectReal);
			gc.objectRealListUpdate.Remove (myObjectReal);
			gc.quests.RemoveObjectFromQuestLists (myObjectReal);
			if (playfieldObjectReal.extraSprites.Count > 0) {
				for (int k = 0; k < playfieldObjectReal.extraSprites.Count; k++) {
					if (playfieldObjectReal.extraSprites [k] != playfieldObjectReal.objectSprite) {
						gc.extraObjectSprites.Remove (playfieldObjectReal.extraSprites [k]);
					}
				}
			}
			if (spr != null && spr.CurrentSprite.name == "Clear" && !myObjectReal.questChest && !myObjectReal.destroyableForQuest && !myObjectReal.importantToClient) {
				gc.objectRealListWithDestroyed.Remove(myObjectReal);
			}

			// Sounds are stopped only for objects that are neither destroyed nor being destroyed.
			if (!myObjectReal.destroyed && !myObjectReal.destroying) {
				gc.audioHandler.StopObjectSounds(this);
			}
			// On clients the quest marker is moved under gc.questMarkerNest, so it is not
			// destroyed along with this object's children.
			QuestMarker myObjectsMarker = GetComponentInChildren<QuestMarker> ();
			if (myObjectsMarker != null && !gc.serverPlayer) {
				try{
					myObjectsMarker.transform.SetParent(gc.questMarkerNest.transform);
				}catch{}
			}
			if (myObjectReal.attachedParticleEffect != null) {
				ParticleSystem myParticleEffect = myObjectReal.attachedParticleEffect.GetComponent<ParticleSystem>();
				ParticleSystem.EmissionModule myEmission = myParticleEffect.emission;
				myEmission.enabled = false;
			}
		} else if (isAgent) {
			Agent myAgentAsAgent = playfieldObjectAgent;
			// This agent cleanup only runs in multiplayer, for player agents on any peer and for
			// every agent on clients.
			if (gc.multiplayerMode) {
				if (myAgentAsAgent.isPlayer != 0 || !gc.serverPlayer) {
					if (gc.serverPlayer && myAgentAsAgent.isPlayer != 0) {
						myAgentAsAgent.statusEffects.StopInteractionsDead ();
					}

					// The server announces a remote player's departure as kicked, banned or left,
					// but not during a level switch or restart.
					if (gc.serverPlayer && !myAgentAsAgent.localPlayer && myAgentAsAgent.playerUniqueID != string.Empty && myAgentAsAgent.playerUniqueID != null && !gc.loadLevel.switchingLevel && !gc.loadLevel.restartingGame) {
						if (myAgentAsAgent.clientBeingKicked) {
							gc.playerAgent.objectMult.SendChatAnnouncement ("KickedPlayer2", myAgentAsAgent.playerUniqueID, myAgentAsAgent.playerColor + string.Empty);
						} else if (myAgentAsAgent.clientBeingBanned) {
							gc.playerAgent.objectMult.SendChatAnnouncement ("BannedPlayer2", myAgentAsAgent.playerUniqueID, myAgentAsAgent.playerColor + string.Empty);
						} else {
							gc.playerAgent.objectMult.SendChatAnnouncement ("LeftGame", myAgentAsAgent.playerUniqueID, myAgentAsAgent.playerColor + string.Empty);
						}
					}
					if (myAgentAsAgent.isPlayer != 0) {
						gc.playerAgentList.Remove (myAgentAsAgent);
						try {
							gc.playerAgent.objectMult.pauseEndLevelCountdowns.Remove (myAgentAsAgent);
						} catch {
						}
					}
					gc.minimap.SetPlayerMarkerInactive (myAgentAsAgent.playerColor);
					gc.minimapBig.SetPlayerMarkerInactive (myAgentAsAgent.playerColor);
					DestroyAgentExtras ();
					// Every other agent forgets this one: its relationship entry, RelList2 slot,
					// RelDic key and its place in the hate, aligned and loyal lists.
					for (int i = 0; i < gc.agentList.Count; i++) {
						Agent myAgent = gc.agentList [i];
						if (myAgent != myAgentAsAgent) {
							for (int j = 0; j < myAgent.relationships.RelList.Count; j++) {
								Relationship myRelationship = myAgent.relationships.RelList [j];
								if (myRelationship.agent == myAgentAsAgent) {
									myAgent.relationships.RelList.Remove (myRelationship);
									try {
										myAgent.relationships.RelList2 [myAgentAsAgent.agentID] = null;
									} catch {
									}
									myAgent.relationships.RelDic.Remove (UID);
									myAgent.relationships.hateList.Remove (myAgentAsAgent);
									myAgent.relationships.alignedList.Remove (myAgentAsAgent);
									myAgent.relationships.loyalList.Remove (myAgentAsAgent);
									myAgent.relationships.alignedLoyalList.Remove (myAgentAsAgent);
									break;
								}
							}
						}
					}

					// Clients also remove the agent from the controller registries here.
					if (!gc.serverPlayer) {
						gc.playfieldObjectDic.Remove (myAgentAsAgent.UID);
						gc.agentDic.Remove (myAgentAsAgent.agentID);
						gc.agentList.Remove (myAgentAsAgent);
						gc.activeBrainAgentList.Remove (myAgentAsAgent);
						gc.activeBrainAgentListIDs.Remove (myAgentAsAgent.agentID);
						gc.agentFixedUpdateList.Remove (myAgentAsAgent);
						gc.lastSawAgentList.Remove (myAgentAsAgent);
						gc.deadAgentList.Remove (myAgentAsAgent);
						try {
							gc.loadLevel.AIOffsetGroups [myAgentAsAgent.myAIOffsetGroup].Remove (myAgentAsAgent);
						} catch {
						}
						gc.audioHandler.StopObjectSounds(this);
						QuestMarker myAgentsMarker = GetComponentInChildren<QuestMarker> ();
						if (myAgentsMarker != null) {
							try {
								myAgentsMarker.transform.SetParent (gc.questMarkerNest.transform);
							} catch {
							}
						}
					}
				}
			}
		} else if (isItem){
			Item myItem = playfieldObjectItem;
			myItem.StopItemAudio ();
			if (myItem.stateIndicator != null) {
				myItem.stateIndicator.StateIndicatorOff ();
			}
			gc.playfieldObjectDic.Remove (UID);
			gc.itemDic.Remove (myItem.itemID);
			gc.itemList.Remove (myItem);
			gc.moneyList.Remove (myItem);
			gc.weaponList.Remove (myItem);
		}
	}

	/// <summary>
	/// Waits sixty times the current frame time, about one second at 60 frames per second, then
	/// recycles pooled kinds and destroys the rest.
	/// </summary>
	IEnumerator Destroying(){
		yield return new WaitForSeconds(Time.deltaTime*60);
		if (isBullet || isExplosion || isFire || isGas || isNoise) {
			gameObject.Recycle ();
		} else {
			Destroy (go);
		}
	}

	/// <summary>
	/// Removes an agent from the controller registries and its attached UI; for a player it also
	/// releases anything it was interacting with, and on the server it drops quest items, keys and
	/// safe combinations and discards a hoisted object, unless the agent is being destroyed while
	/// possessing.
	/// </summary>
	public void DestroyAgentExtras () {
		Agent myAgentAsAgent = playfieldObjectAgent;
		if (myAgentAsAgent.melee != null) {
			gc.playfieldObjectDic.Remove (myAgentAsAgent.melee.UID);
		}
		gc.agentDic.Remove (myAgentAsAgent.agentID);
		gc.agentDicWithBackups.Remove (myAgentAsAgent.agentID);
		gc.agentList.Remove (myAgentAsAgent);
		gc.agentListWithBackups.Remove (myAgentAsAgent);
		gc.activeBrainAgentList.Remove (myAgentAsAgent);
		gc.activeBrainAgentListIDs.Remove (myAgentAsAgent.agentID);
		gc.agentFixedUpdateList.Remove (myAgentAsAgent);
		gc.deadAgentList.Remove (myAgentAsAgent);
		gc.lastSawAgentList.Remove (myAgentAsAgent);
		try {
			gc.loadLevel.AIOffsetGroups [myAgentAsAgent.myAIOffsetGroup].Remove (myAgentAsAgent);
		} catch {
		}

		if (danger != null) {
			danger.DestroyLate ();
		}
		// Quest markers are destroyed only for dead agents; living ones keep them.
		if (myAgentAsAgent.dead) {
			if (myAgentAsAgent.questObjectMarker != null) {
				Destroy (myAgentAsAgent.questObjectMarker);
			}
			if (myAgentAsAgent.nonQuestObjectMarker != null) {
				Destroy (myAgentAsAgent.nonQuestObjectMarker);
			}
		}
		if (myAgentAsAgent.talkText != null) {
			myAgentAsAgent.talkText.DestroyMe ();
		}
		if (myAgentAsAgent.stateIndicator != null) {
			myAgentAsAgent.stateIndicator.StateIndicatorOff ();
		}
		if (myAgentAsAgent.agentHealthBar != null) {
			Destroy (myAgentAsAgent.agentHealthBar.gameObject);
		}
		for (int i = 0; i < gc.statusTextList.Count; i++) {
			if (gc.statusTextList [i].playfieldObject == this) {
				gc.statusTextList [i].DestroyMe ();
			}
		}
		for (int i = 0; i < gc.objectInfoList.Count; i++) {
			if (gc.objectInfoList [i].playfieldObject == this) {
				gc.objectInfoList [i].DestroyMe ();
			}
		}
		if (lightReal != null) {
			lightReal.gameObject.SetActive (false);
		}
		if (myAgentAsAgent.healthBar != null) {
			Destroy (myAgentAsAgent.agentHealthBar);
		}
		// Every object and agent this player was interacting with is released and has its synced
		// interacting flag cleared.
		if (myAgentAsAgent.isPlayer != 0) {
			for (int i = 0; i < gc.objectRealList.Count; i++) {
				if (gc.objectRealList [i].interactingAgent == myAgentAsAgent) {
					gc.objectRealList[i].interactingAgent = null;
					gc.objectRealList [i].NetworksomeoneInteracting = false;
				}
			}
			for (int i = 0; i < gc.agentList.Count; i++) {
				if (gc.agentList[i].interactingAgent == myAgentAsAgent) {
					gc.agentList [i].interactingAgent = null;
					gc.agentList [i].NetworksomeoneInteracting = false;
				}
			}
		}
		if (gc.serverPlayer && !myAgentAsAgent.possessingAndDestroying) {
			for (int a = 0; a < myAgentAsAgent.inventory.InvItemList.Count; a++) {
				InvItem myInvItem = myAgentAsAgent.inventory.InvItemList [a];
				if (myInvItem.questItem || myInvItem.invItemName == "Key" || myInvItem.invItemName == "KeyCard" || myInvItem.invItemName == "SafeCombination") {
					myAgentAsAgent.inventory.DropItem (myInvItem);
				}
			}
			// The hoisted object is first moved to the agent's position and then destroyed.
			if (myAgentAsAgent.hoistingObject != null) {
				myAgentAsAgent.hoistingObject.tr.position = tr.position;
				myAgentAsAgent.hoistingObject.DestroyMe (null);
			}
		}
		if (myAgentAsAgent.hasProtector) {
			myAgentAsAgent.protectingAgent.hasProtector = false;
		}
	}

	/// <summary>
	/// Puts a real object into its destroyed state: broken or clear sprite, lights and effects off,
	/// colliders and hitbox disabled, graph tag reset, markers and sounds removed and a burnt tint
	/// if burned, then destroyed is set and the object is marked static.
	/// </summary>
	public void DestroyObjectExtras (){
		ObjectReal myObjectRealAsObjectReal = GetComponent<ObjectReal>();
		if (objectName == "Generator" || objectName == "Generator2") {
			Debug.Log (objectName + " DestroyObjectExtras1 - " + myObjectRealAsObjectReal.destroyed);
		}
		try {
			// The sprite named objectName plus Broken is used when its id is non-zero; windows,
			// objects flagged noBrokenSprite and any lookup failure get Clear instead.
			if (spr.GetSpriteIdByName(objectName + "Broken") != 0 && objectName != "Window" && !myObjectRealAsObjectReal.noBrokenSprite) {
				spr.SetSprite (objectName + "Broken");
			} else {
				spr.SetSprite ("Clear");
			}
		} catch {
			spr.SetSprite ("Clear");
		}
		try{GameObject myLightTemp = tr.Find ("LightTemp(Clone)").gameObject; myLightTemp.Recycle();}catch{}
		try{GameObject myLightTemp = tr.Find ("LightTemp2(Clone)").gameObject; myLightTemp.Recycle();}catch{}
		try{ParticleEffect myParticleEffect = GetComponentInChildren<ParticleEffect>(); myParticleEffect.gameObject.Recycle();}catch{}
		if (myObjectRealAsObjectReal.attachedParticleEffect != null) {
			try{
				ParticleSystem myParticleEffect = myObjectRealAsObjectReal.attachedParticleEffect.GetComponent<ParticleSystem>();
				ParticleSystem.EmissionModule myEmission = myParticleEffect.emission;
				myEmission.enabled = false;
			}catch{}
		}

		myObjectRealAsObjectReal.NetworknoLight = true;
		if (lightReal != null) {
			lightReal.gameObject.SetActive (false);
		}

		if (lightTemp != null) {
			try{
				lightTemp.RecycleMe();
			}catch{
			}
		}
		if (lightRealSpecial != null) {
			lightRealSpecial.gameObject.SetActive (false);
		}
		if (myObjectRealAsObjectReal.lightSprite != null) {
			myObjectRealAsObjectReal.lightSprite.gameObject.SetActive (false);
		}

		if (myObjectRealAsObjectReal.talkText != null) {
			myObjectRealAsObjectReal.talkText.DestroyMe ();
		}
		try {
			gc.spawnerMain.SetLighting(this);
			myObjectRealAsObjectReal.objectSprite.SetHighlight ("Off");
			objectSprite.flashingRepeatedly = false;
			// The tile stops counting as solid and the walls are marked dirty.
			myObjectRealAsObjectReal.curTileData.solidObject = false;
			gc.tileInfo.DirtyWalls();
			objectSprite.dangerous = false;
		} catch {
			Debug.LogError ("Error Destroying Object 1: " + this);
		}
		try {
			objectSprite.useWithItem [0] = false;
			objectSprite.useWithItem2 [0] = false;
			objectSprite.useWithItemB [0] = false;
			objectSprite.useWithItem [1] = false;
			objectSprite.useWithItem2 [1] = false;
			objectSprite.useWithItemB [1] = false;
			objectSprite.useWithItem [2] = false;
			objectSprite.useWithItem2 [2] = false;
			objectSprite.useWithItemB [2] = false;
			objectSprite.useWithItem [3] = false;
			objectSprite.useWithItem2 [3] = false;
			objectSprite.useWithItemB [3] = false;
			objectSprite.curShader [0] = "Off";
			objectSprite.curHighlight [0] = "Off";
			objectSprite.curShader [1] = "Off";
			objectSprite.curHighlight [1] = "Off";
			objectSprite.curShader [2] = "Off";
			objectSprite.curHighlight [2] = "Off";
			objectSprite.curShader [3] = "Off";
			objectSprite.curHighlight [3] = "Off";
		} catch {
		}
		try {
			objectSprite.RefreshRenderer();
			StartCoroutine (RemoveObjectRealLate ());
			if (spr.CurrentSprite.name == "Clear" && !myObjectRealAsObjectReal.questChest && !myObjectRealAsObjectReal.destroyableForQuest && !myObjectRealAsObjectReal.importantToClient) {
				gc.objectRealListWithDestroyed.Remove(myObjectRealAsObjectReal);
			}
			if (myObjectRealAsObjectReal.objectCollider != null) {
				myObjectRealAsObjectReal.objectCollider.enabled = false;
			}
			if (myObjectRealAsObjectReal.tr.Find ("MovingObjectItemCollider") != null) {
				myObjectRealAsObjectReal.tr.Find ("MovingObjectItemCollider").gameObject.SetActive(false);
			}
			try {
				if (objectSprite.hasObjectMouseBox) {
					objectSprite.objectMouseBox.gameObject.SetActive (false);
				}
			} catch {
				Debug.LogError ("Error finding MouseBox for object: " + this);
			}
			myObjectRealAsObjectReal.objectHitbox.enabled = false;
			if (myObjectRealAsObjectReal.dangerHelper != null) {
				if (myObjectRealAsObjectReal.dangerHelper.danger != null) {
					myObjectRealAsObjectReal.dangerHelper.danger.DestroyLate ();
				}
			}
			// The burnt tint applies when a fire destroyed the object or it was already burnt,
			// unless it is fireproof.
			if (destroyedByFire != null || burnt) {
				if (!myObjectRealAsObjectReal.fireProof) {
					spr.color = gc.burntColor;
					burnt = true;
				}
			}
		} catch {
			Debug.LogError ("Error Destroying Object 2: " + this);
		}
		try {
			if (stateIndicator != null) {
				stateIndicator.StateIndicatorOff ();
			}
			myObjectRealAsObjectReal.RemoveObjectAgent ();
			if (questObjectMarker != null) {
				Destroy (questObjectMarker);
			}
			if (nonQuestObjectMarker != null) {
				Destroy (nonQuestObjectMarker);
			}
			if (homeBaseMarker != null) {
				Destroy (homeBaseMarker);
			}
			gc.audioHandler.StopSoundsOnDeath(this);
			if (myObjectRealAsObjectReal.animator != null) {
				myObjectRealAsObjectReal.animator.enabled = false;
			}
		} catch {
			Debug.LogError ("Error Destroying Object 3");
		}
		try {
			// An attached fire that is not already ending is ended with zero time left.
			if (fire != null && !fire.destroying) {
				fire.timeLeft = 0;
				fire.DestroyMe ();
			}
			if (myObjectRealAsObjectReal.objectShadow != null) {
				Destroy (myObjectRealAsObjectReal.objectShadow.gameObject);
			}
			if (myObjectRealAsObjectReal.objectShadowCustom != null) {
				Destroy (myObjectRealAsObjectReal.objectShadowCustom.gameObject);
			}
			// The pathing helper's graph tag is set to 0 and applied; if no helper is cached, a
			// child named PathingHelper is looked up and cached first.
			if (myObjectRealAsObjectReal.pathingHelper != null) {
				myObjectRealAsObjectReal.pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
				myObjectRealAsObjectReal.pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			} else if (tr.Find("PathingHelper") != null) {
				myObjectRealAsObjectReal.pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
				myObjectRealAsObjectReal.pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
				myObjectRealAsObjectReal.pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			}
		} catch {
			Debug.LogError ("Error Destroying Object 4");
		}
		try{
			if (myObjectRealAsObjectReal.extraSprites.Count > 0) {
				for (int k = 0; k < myObjectRealAsObjectReal.extraSprites.Count; k++) {
					if (myObjectRealAsObjectReal.extraSprites [k] != myObjectRealAsObjectReal.objectSprite) {
						myObjectRealAsObjectReal.extraSprites [k].spr.SetSprite ("Clear");

						myObjectRealAsObjectReal.extraSprites [k].SetHighlight ("Off");
						myObjectRealAsObjectReal.extraSprites [k].flashingRepeatedly = false;
						myObjectRealAsObjectReal.extraSprites [k].dangerous = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem [0] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem2 [0] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItemB [0] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem [1] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem2 [1] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItemB [1] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem [2] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem2 [2] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItemB [2] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem [3] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItem2 [3] = false;
						myObjectRealAsObjectReal.extraSprites [k].useWithItemB [3] = false;
						myObjectRealAsObjectReal.extraSprites [k].curShader [0] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curHighlight [0] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curShader [1] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curHighlight [1] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curShader [2] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curHighlight [2] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curShader [3] = "Off";
						myObjectRealAsObjectReal.extraSprites [k].curHighlight [3] = "Off";

						myObjectRealAsObjectReal.extraSprites [k].RefreshRenderer ();
					}
				}
			}
		}catch{}
		if (objectName == "Generator" || objectName == "Generator2") {
			Debug.Log (objectName + " DestroyObjectExtras2 - " + myObjectRealAsObjectReal.destroyed);
		}
		myObjectRealAsObjectReal.Networkdestroyed = true;
		go.isStatic = true;
		// In multiplayer a simple object not already destroyed is removed from the tile info's
		// parallel lists by its original position, and then clients are told.
		if (myObjectRealAsObjectReal.simpleObject && !myObjectRealAsObjectReal.destroyedSimpleObject && gc.multiplayerMode) {//Tell the client!
			int removePos = -1;
			for (int i = 0; i < gc.tileInfo.simpleObjectPositions.Count; i++) {
				// Matching is exact equality with the x and y of originalLocation.
				if (gc.tileInfo.simpleObjectPositions [i] == new Vector2 (originalLocation.x, originalLocation.y)) {
					removePos = i;
					break;
				}
			}
			if (removePos != -1) {
				// Both lists are trimmed at the same index so they stay parallel.
				gc.tileInfo.simpleObjects.Remove (gc.tileInfo.simpleObjects [removePos]);
				gc.tileInfo.simpleObjectPositions.Remove (gc.tileInfo.simpleObjectPositions [removePos]);
			}
			gc.playerAgent.objectMult.DestroyObjectSimple(myObjectRealAsObjectReal);
		}
	}

	/// <summary>
	/// Scales a price by remaining ammo or durability, with a floor of 30% of moneyAmt, plus 30 per
	/// contents entry (for armor the first entry is free and the extra is capped at 100); scaling
	/// is skipped only for an object named AmmoDispenser outside a PortableSellOMatic transaction.
	/// </summary>
	public float moneyCostDurabilityAmmo(InvItem myItem, int moneyAmt, float moneyAmtFloat, string transactionType){
		if (objectName != "AmmoDispenser" || objectName == "PawnShopMachine" || transactionType == "PortableSellOMatic") {
			if (myItem.itemType == "WeaponProjectile" && myItem.rechargeAmount == 0) {
				// Example: price 100 with 5 of 20 ammo gives 25, raised to the floor of 30, and
				// one contents entry adds 30 for 60.
				moneyAmtFloat *= (float)myItem.invItemCount / (float)myItem.maxAmmo;
				if (moneyAmtFloat <= moneyAmt * 0.3f) {
					moneyAmtFloat = moneyAmt * 0.3f;
				}
				moneyAmtFloat += myItem.contents.Count * 30;
			} else if (myItem.itemType == "WeaponMelee") {
				moneyAmtFloat *= (float)myItem.invItemCount / (float)myItem.initCount;
				if (moneyAmtFloat <= moneyAmt * 0.3f) {
					moneyAmtFloat = moneyAmt * 0.3f;
				}
				moneyAmtFloat += myItem.contents.Count * 30;
			} else if (myItem.isArmor) {
				moneyAmtFloat *= (float)myItem.invItemCount / (float)myItem.initCount;
				if (moneyAmtFloat <= moneyAmt * 0.3f) {
					moneyAmtFloat = moneyAmt * 0.3f;
				}
				// For armor, 3 contents entries add 60, 5 add 120 clamped to 100, and a single
				// entry adds nothing.
				moneyAmtFloat += Mathf.Clamp ((myItem.contents.Count - 1) * 30, 0, 100);
			} else if (myItem.isArmorHead) {
				moneyAmtFloat *= (float)myItem.invItemCount / (float)myItem.initCount;
				if (moneyAmtFloat <= moneyAmt * 0.3f) {
					moneyAmtFloat = moneyAmt * 0.3f;
				}
				moneyAmtFloat += Mathf.Clamp ((myItem.contents.Count - 1) * 30, 0, 100);
			}
		}
		return moneyAmtFloat;
	}

	public int determineMoneyCost(int moneyAmt){
		return determineMoneyCost (moneyAmt, string.Empty);
	}

	public int determineMoneyCost(string transactionType){
		return determineMoneyCost (0, transactionType);
	}

	/// <summary>
	/// Item pricing: durability scaling first, then thrown weapons at a loadout machine, and
	/// non-armor items that are not weapons or are thrown weapons (water pistol excluded) at an
	/// ATM, are multiplied by their count before the general pricing runs.
	/// </summary>
	public int determineMoneyCost(InvItem myItem, int moneyAmt, string transactionType){
		float moneyAmtFloat = moneyAmt;
		moneyAmtFloat = moneyCostDurabilityAmmo (myItem, moneyAmt, moneyAmtFloat, transactionType);

		if (myItem.itemType == "WeaponThrown" && transactionType == "LoadoutMachine") {
			moneyAmtFloat *= myItem.invItemCount;
		}
		if (!myItem.isArmor && !myItem.isArmorHead) {
			if (!myItem.isWeapon || (myItem.isWeapon && myItem.itemType == "WeaponThrown")) {
				if ((transactionType == "ATMMachine") && myItem.invItemName != "WaterPistol") {
					moneyAmtFloat *= myItem.invItemCount;
				}
			}
		}
		return determineMoneyCost ((int)moneyAmtFloat, transactionType);
	}

	/// <summary>
	/// Sets or adjusts the base price by transaction type, then applies level scaling, a
	/// LowCostJobs cut for hires and, for non-player agents, a relationship discount, truncating to
	/// int at the end.
	/// </summary>
	public int determineMoneyCost(int moneyAmt, string transactionType){
		float moneyAmtFloat = moneyAmt;
		int scenarioDifficulty = gc.FindScenarioDifficulty (this);
		// The level is clamped to 1..15, so standard level scaling tops out at 1 + 14 × 0.075 =
		// 2.05.
		int curLevel = Mathf.Clamp (gc.sessionDataBig.curLevel, 1, 15);

		bool scaleMoneyCost = false;
		bool scaleMoneyCostHealth = false;
		bool scaleMoneyCostOfficial = false;
		bool applyRelationshipDiscount = true;
		if (transactionType != null) {
			switch (transactionType) {
			case "AgentItemSale":
				// A voucher zeroes the price before the trader multipliers run.
				if (interactingAgent.usingVoucher) {
					moneyAmtFloat = 0;
				}
				if (interactingAgent.statusEffects.hasTrait ("HonorAmongThieves") && playfieldObjectAgent.agentName == "Thief") {
					moneyAmtFloat *= 0.65f;
				} else if (interactingAgent.statusEffects.hasTrait ("GoodTrader")) {
					moneyAmtFloat *= 0.65f;
				} else if (interactingAgent.statusEffects.hasTrait ("BadTrader")) {
					moneyAmtFloat *= 1.25f;
				}
				if (playfieldObjectAgent.agentName == "Clerk" && playfieldObjectAgent.startingChunkRealDescription == "MovieTheater") {
					moneyAmtFloat *= 2.5f;
				}
				scaleMoneyCost = true;
				if (interactingAgent.statusEffects.hasTrait ("GoodTrader2")) {
					// GoodTrader2 sets the price to 1 and turns level scaling off.
					moneyAmtFloat = 1;
					scaleMoneyCost = false;
				}
				break;
			case "LoadoutMachine":
				scaleMoneyCost = true;
				break;
			case "ATMMachine":
				scaleMoneyCost = true;
				break;
			case "CloneMachineItem":
				moneyAmtFloat *= 1.25f;
				scaleMoneyCost = true;
				break;
			case "AmmoDispenser":
				AmmoDispenser myAmmoDispenser = (AmmoDispenser)this;
				if (myAmmoDispenser.hacked == 1) {
					// A hacked dispenser charges 0.5625 of the price, which is 0.75 × 0.75,
					// instead of 0.75.
					moneyAmtFloat *= 0.5625f;
				} else {
					moneyAmtFloat *= 0.75f;
				}
				scaleMoneyCost = true;
				break;
			case "CapsuleMachine":
				CapsuleMachine myCapsuleMachine = (CapsuleMachine)this;
				if (myCapsuleMachine.hacked) {
					moneyAmtFloat = 45;
				} else {
					moneyAmtFloat = 60;
				}
				scaleMoneyCostOfficial = true;
				break;
			case "CloneMachineAgent":
				// Fixed prices grow by 2 per level: at level 5 this costs 40 + 4 × 2 = 48.
				moneyAmtFloat = 40 + ((curLevel - 1) * 2);
				break;
			case "HoboAssist":
				moneyAmtFloat = 20 + ((curLevel - 1) * 2);
				scaleMoneyCostHealth = true;
				break;
			case "ThiefAssist":
				moneyAmtFloat = 25 + ((curLevel - 1) * 2);
				scaleMoneyCostHealth = true;
				break;
			case "HackerAssist":
				moneyAmtFloat = 30 + ((curLevel - 1) * 2);
				scaleMoneyCostHealth = true;
				break;
			case "GangbangerHire":
				moneyAmtFloat = 40 + ((curLevel - 1) * 2);
				scaleMoneyCostHealth = true;
				break;
			case "SoldierHire":
				moneyAmtFloat = 40 + ((curLevel - 1) * 2);
				scaleMoneyCostHealth = true;
				break;
			case "SlavePurchase":
				moneyAmtFloat = 40 + ((curLevel - 1) * 2);
				break;
			case "QuestSlavePurchase":
				// These use scenario difficulty: at difficulty 2 a quest slave costs 90 and a
				// plain bribe 40.
				moneyAmtFloat = 30 + (scenarioDifficulty * 30);
				break;
			case "Bribe":
				moneyAmtFloat = 10 + (scenarioDifficulty * 15);
				break;
			case "BribeItem":
				scaleMoneyCost = true;
				break;
			case "BribeQuest":
				moneyAmtFloat = 40 + (scenarioDifficulty * 15);
				break;
			case "BribeCops":
				moneyAmtFloat = 40 + (curLevel * 5);
				break;
			case "BribeDeportation":
				moneyAmtFloat = 50 + (curLevel * 5);
				break;
			case "BribeDeportationItem":
				scaleMoneyCost = true;
				break;
			case "Mug":
				moneyAmtFloat = 50 + (curLevel * 5);
				break;
			case "MugItem":
				scaleMoneyCost = true;
				break;
			case "Heal":
				moneyAmtFloat = 55 + (curLevel * 4);
				break;
			case "Revive":
				moneyAmtFloat = 70;
				break;
			case "IdentifySyringe":
				moneyAmtFloat = 20;
				break;
			case "PlayBadMusic":
				moneyAmtFloat = 70;
				break;
			case "BecomeUpperCruster":
				moneyAmtFloat = 600;
				break;
			case "Investment":
				// Investment prices come from gc.FindStockMoney and take no relationship discount.
				moneyAmtFloat = gc.FindStockMoney(50);
				applyRelationshipDiscount = false;
				break;
			case "Investment2":
				moneyAmtFloat = gc.FindStockMoney(100);
				applyRelationshipDiscount = false;
				break;
			case "Investment3":
				moneyAmtFloat = gc.FindStockMoney(200);
				applyRelationshipDiscount = false;
				break;
			case "BuyKey":
				moneyAmtFloat = 40;
				scaleMoneyCost = true;
				break;
			case "BuySafeCombination":
				moneyAmtFloat = 40;
				scaleMoneyCost = true;
				break;
			case "BuyKeyAndSafeCombination":
				moneyAmtFloat = 40;
				scaleMoneyCost = true;
				break;
			case "FundResearch":
				moneyAmtFloat = 50;
				scaleMoneyCost = true;
				break;
			case "PutMoneyTowardHome":
				moneyAmtFloat = 50;
				scaleMoneyCost = false;
				break;
			case "BribeMayorBadge":
				moneyAmtFloat = 300;
				scaleMoneyCost = false;
				break;
			}
		}
		//Scale it by levels
		if (scaleMoneyCost) {
			// At level 5 the multiplier is 1 + 4 × 0.075 = 1.3, so 40 becomes 52.
			float multiplier = 1 + ((curLevel - 1) * .075f);
			moneyAmtFloat *= multiplier;
		}
		if (scaleMoneyCostOfficial) {
			// Official prices scale more gently: level 5 gives 1.2, so a 60 capsule costs 72.
			float multiplier = 1 + ((curLevel - 1) * .05f);
			moneyAmtFloat *= multiplier;
		}

		if (playfieldObjectType == "Agent") {
			if (scaleMoneyCostHealth && interactingAgent.statusEffects.hasTrait("LowCostJobs")){
				moneyAmtFloat *= 0.75f;
			}

			Agent myAgent = (Agent)this;
			if (myAgent.isPlayer == 0) {
				if (applyRelationshipDiscount) {
					// Discounts are Friendly 0.9, Loyal 0.8, Aligned 0.7 and Submissive 0.6; any
					// other relation pays full price.
					string myRel = myAgent.relationships.GetRel (interactingAgent);
					if (myRel == "Friendly") {
						moneyAmtFloat *= 0.9f;
					} else if (myRel == "Loyal") {
						moneyAmtFloat *= 0.8f;
					} else if (myRel == "Aligned") {
						moneyAmtFloat *= 0.7f;
					} else if (myRel == "Submissive") {
						moneyAmtFloat *= 0.6f;
					}
				}
			}
		}
		moneyAmt = (int)moneyAmtFloat;
		return moneyAmt;
	}

	public int determineMoneyCostSelling(InvItem myItem, int moneyAmt){
		return determineMoneyCostSelling (myItem, moneyAmt, string.Empty);
	}

	/// <summary>
	/// Sell price: durability scaling, then a cut by outlet (divided by 2.5 at a SellOMatic, by 2
	/// at a pawn shop or ATM, or adjusted by trader traits at an agent), then level scaling of 0.1
	/// per level.
	/// </summary>
	public int determineMoneyCostSelling(InvItem myItem, int moneyAmt, string transactionType){
		float moneyAmtFloat = moneyAmt;
		bool scaleMoneyCost = false;
		int curLevel = Mathf.Clamp (gc.sessionDataBig.curLevel, 1, 15);
		moneyAmtFloat = moneyCostDurabilityAmmo (myItem, moneyAmt, moneyAmtFloat, transactionType);

		if (transactionType == "PortableSellOMatic") {
			if (playfieldObjectAgent.bigQuest == "Shopkeeper" && playfieldObjectAgent.objectMultExtraVars.bigQuestTarget1 == myItem.invItemName) {
				// A shopkeeper's big-quest target item is first multiplied by 2.5, which cancels
				// the division by 2.5 below.
				moneyAmtFloat *= 2.5f;
			}
			moneyAmtFloat /= 2.5f;
			scaleMoneyCost = true;
		} else if (transactionType == "PawnShopMachine") {
			moneyAmtFloat /= 2f;
			scaleMoneyCost = true;
		} else if (transactionType == "ATMMachine") {
			moneyAmtFloat /= 2f;
			scaleMoneyCost = true;
			if (!myItem.isArmor && !myItem.isArmorHead) {
				if (!myItem.isWeapon || (myItem.isWeapon && myItem.itemType == "WeaponThrown")) {
					if (myItem.invItemName != "WaterPistol") {
						moneyAmtFloat *= myItem.invItemCount;
					}
				}
			}
		} else if (playfieldObjectType == "Agent") {
			if (interactingAgent.statusEffects.hasTrait ("GoodTrader")) {
				moneyAmtFloat *= 1.3f;
			} else if (interactingAgent.statusEffects.hasTrait ("BadTrader")) {
				moneyAmtFloat *= 0.75f;
			}
			scaleMoneyCost = true;
		}
		if (scaleMoneyCost) {
			// Level 5 gives 1.4 and level 15 gives 2.4.
			float multiplier = 1 + ((curLevel - 1) * .1f);
			moneyAmtFloat *= multiplier;
		}
		moneyAmt = (int)moneyAmtFloat;
		return moneyAmt;
	}

	/// <summary>
	/// Adjusts a percentage for a player agent's luck using per-type values for a timed bonus, a
	/// flat bonus, matching losses and a clover bonus, then clamps to 0..100 and truncates; for
	/// anything that is not a player agent the value comes back unchanged.
	/// </summary>
	public int DetermineLuck(int originalLuck, string luckType, bool cancelStatusEffects = false){
		float originalLuck2 = originalLuck;
		if (playfieldObjectAgent != null && playfieldObjectAgent.isPlayer != 0) {
			float myOriginalBonus = 0;
			float myMaxBonus = 0;
			float myOriginalLoss = 0;
			float myMaxLoss = 0;
			float itemBonus = 0;
			if (luckType != null) {
				switch (luckType) {
				// An unlisted luck type leaves all five values at 0, so only the clamp can change
				// the result.
				case "CritChance":
					myOriginalBonus = 20;
					myMaxBonus = 7;
					myOriginalLoss = 2;
					myMaxLoss = 2;
					itemBonus = 3;
					break;
				case "ChanceToKnockWeapons":
					myOriginalBonus = 20;
					myMaxBonus = 15;
					myOriginalLoss = 7;
					myMaxLoss = 7;
					itemBonus = 5;
					break;
				case "ChanceToSlowEnemies":
					myOriginalBonus = 12;
					myMaxBonus = 8;
					myOriginalLoss = 4;
					myMaxLoss = 4;
					itemBonus = 4;
					break;
				case "GunAim":
					myOriginalBonus = 25;
					myMaxBonus = 25;
					myOriginalLoss = 25;
					myMaxLoss = 15;
					itemBonus = 5;
					break;
				case "DestroyGravestone":
					myOriginalBonus = -10;
					myMaxBonus = -10;
					myOriginalLoss = -10;
					myMaxLoss = -10;
					itemBonus = -5;
					break;
				case "DoorDetonator":
					myOriginalBonus = 40;
					myMaxBonus = 10;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 10;
					break;
				case "Hack":
					myOriginalBonus = 40;
					myMaxBonus = 10;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 10;
					break;
				case "SecurityCam":
					myOriginalBonus = 40;
					myMaxBonus = 10;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 10;
					break;
				case "SlotMachine":
					myOriginalBonus = 16;
					myMaxBonus = 11;
					myOriginalLoss = 16;
					myMaxLoss = 11;
					itemBonus = 8;
					break;
				case "TurnTables":
					myOriginalBonus = 40;
					myMaxBonus = 10;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 10;
					break;
				case "FindThreat":
					myOriginalBonus = 40;
					myMaxBonus = 20;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 8;
					break;
				case "FindAskPercentage":
					myOriginalBonus = 40;
					myMaxBonus = 20;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 8;
					break;
				case "Joke":
					myOriginalBonus = 40;
					myMaxBonus = 20;
					myOriginalLoss = 20;
					myMaxLoss = 10;
					itemBonus = 10;
					break;
				}
			}

			if (playfieldObjectAgent.feelingLucky) {
				StatusEffect feelingLuckyEffect = null;
				for (int i = 0; i < playfieldObjectAgent.statusEffects.StatusEffectList.Count; i++) {
					if (playfieldObjectAgent.statusEffects.StatusEffectList [i].statusEffectName == "FeelingLucky") {
						feelingLuckyEffect = playfieldObjectAgent.statusEffects.StatusEffectList [i];
						break;
					}
				}
				if (feelingLuckyEffect.curTime != 0) {
					// The timed part scales with the effect's curTime: CritChance base 5 with
					// curTime 30 gives 5 + 20 × 30 / 60 + 7 = 22, and a clover raises it to 25.
					originalLuck2 += myOriginalBonus * feelingLuckyEffect.curTime / 60f;
				}
				originalLuck2 += myMaxBonus;
			} else if (playfieldObjectAgent.feelingUnlucky) {
				StatusEffect feelingUnluckyEffect = null;
				for (int i = 0; i < playfieldObjectAgent.statusEffects.StatusEffectList.Count; i++) {
					if (playfieldObjectAgent.statusEffects.StatusEffectList [i].statusEffectName == "FeelingUnlucky") {
						feelingUnluckyEffect = playfieldObjectAgent.statusEffects.StatusEffectList [i];
						break;
					}
				}
				if (feelingUnluckyEffect.curTime != 0) {
					originalLuck2 -= myOriginalLoss * feelingUnluckyEffect.curTime / 60f;
				}
				originalLuck2 -= myMaxLoss;
			}
			if (playfieldObjectAgent.inventory.HasItem ("FourLeafClover")) {
				originalLuck2 += itemBonus;
			}
			if (originalLuck2 > 100) {
				originalLuck2 = 100;
			} else if (originalLuck2 < 0) {
				originalLuck2 = 0;
			}
		}
		return (int)originalLuck2;
	}

	/// <summary>
	/// Runs the operating bar one step per FixedUpdate: checks cancel conditions, counts time down,
	/// makes noise and ownership checks every 0.1 seconds and scales the bar; reaching zero calls
	/// FinishedOperating, while cancelling stops both sides of the interaction.
	/// </summary>
	public IEnumerator Operating(Agent myAgent, InvItem item, float timeToUnlock, bool makeNoise, string barType){
		if (!tempNoOperating) {
			bool destroyBar = false;
			bool validAgent = true;
			// The requested time is first adjusted by the agent's FindOperatingTime, and that
			// adjusted value is the full length of the bar.
			float origTimeToUnlock = myAgent.FindOperatingTime (this, timeToUnlock);
			timeToUnlock = origTimeToUnlock;
			float nextMoveTime = 0;
			operatingItem = item;
			operatingAgent = myAgent;
			operatingBarType = barType;
			myAgent.worldSpaceGUI.intObject = this.go;
			ObjectReal myObjectRealAsObjectReal = null;
			if (playfieldObjectType == "ObjectReal") {
				myObjectRealAsObjectReal = (ObjectReal)this;
			}

			if (barType == "Arresting") {
				gc.audioHandler.Play(myAgent, "OperatingArrest");
			} else {
				gc.audioHandler.Play(myAgent, "Operating");
			}

			// Grilling turns off the periodic noise, slave, enslaving and ownership checks.
			if (barType == "Grilling") {
				validAgent = false;
			}

			myAgent.NetworkisOperating = true;
			// Clients tell the server that operating has started.
			if (!gc.serverPlayer) {
				myAgent.objectMult.CallCmdStartOperating();
				myAgent.interactionHelper.clientInteracting = true;
			}

			myAgent.operatingBar.go.GetComponent<Canvas>().enabled = true;
			myAgent.mainGUI.StartCoroutine (myAgent.mainGUI.ShowInterfaceAnim ("OperatingBar"));
			myAgent.operatingBar.myText.text = gc.nameDB.GetName (barType, "Interface");
			myAgent.mainGUI.HideInventory ();
			myAgent.worldSpaceGUI.HideUseOn (myAgent);
			myAgent.worldSpaceGUI.HideObjectButtons ();
			myAgent.gun.HideGun ();
			gc.tileInfo.DirtyWalls();

			firstTicks = 0;
			while (!destroyBar) {
				try {
					// Cancels when the object leaves the agent's trigger list in a close
					// interaction, a far interaction passes 15 units, the sprite stops rendering
					// (agents excepted), another agent takes over, a real object starts flashing
					// or a target agent dies.
					if (!myAgent.interactionHelper.TriggerList.Contains (objectSprite.go) && !myAgent.interactionHelper.interactingFar) {
						destroyBar = true;
					}
					if (myAgent.interactionHelper.interactingFar) {
						float myDist = Vector2.Distance (myAgent.curPosition, curPosition);
						if (myDist > 15) {
							destroyBar = true;
						}
					}
					if (!objectSprite.meshRenderer.enabled && playfieldObjectType != "Agent") {
						destroyBar = true;
					}
					if (interactingAgent != myAgent) {
						destroyBar = true;
					}
					if (myObjectRealAsObjectReal != null && myObjectRealAsObjectReal.startedFlashing) {
						destroyBar = true;
					}
					if (playfieldObjectAgent != null && playfieldObjectAgent.dead) {
						destroyBar = true;
					}
					timeToUnlock -= Time.deltaTime;
					if (validAgent) {
						nextMoveTime -= Time.deltaTime;
						if (nextMoveTime <= 0) {
							if (makeNoise) {
								if (myAgent.prisoner == 0) {
									gc.spawnerMain.SpawnNoise (tr.position, 0.5f, null, null, myAgent);
								}
							}

							// On each pulse a slave target runs its owner check (the server
							// directly, clients by command), enslaving alerts enforcers and gives
							// two strikes to neutral onlookers in sight, and anything else runs an
							// ownership check unless the agent is under a box.
							if (objectName == "Slave") {
								Agent operatingAgentAsAgent = (Agent)this;
								if (gc.serverPlayer) {
									StartCoroutine (operatingAgentAsAgent.agentInteractions.OwnCheckSlaveOwners (operatingAgentAsAgent, operatingAgentAsAgent.operatingAgent));
								} else {
									myAgent.objectMult.CallCmdOwnCheckSlaveOwners (operatingAgentAsAgent.objectNetID);
								}
							} else if (barType == "Enslaving") {
								Agent operatingAgentAsAgent = (Agent)this;
								gc.EnforcerAlertAttack (myAgent, operatingAgentAsAgent, 7.4f);
								for (int r = 0; r < gc.agentList.Count; r++) {
									Agent myAgentB = gc.agentList [r];
									if (Vector2.Distance (myAgentB.tr.position, myAgent.tr.position) < myAgentB.LOSRange / myAgent.hardToSeeFromDistance && myAgentB != myAgent && myAgentB != operatingAgentAsAgent && myAgentB.agentName != "Slavemaster" && !myAgentB.statusEffects.hasSpecialAbility ("Enslave")) {
										string myRel = myAgentB.relationships.GetRel (myAgent);
										if (myRel == "Neutral") {
											if (myAgentB.relationships.RelDic [myAgent.UID].hasLOS) {
												myAgentB.relationships.SetStrikes (myAgent, 2);
											}
										}
									}
								}
							} else {
								if (!myAgent.underBox) {
									gc.OwnCheck (myAgent, gameObject, "Operating", 0);
								}
							}
							nextMoveTime = .1f;
						}
					}
					// The fill runs from 1 down to 0: with 3 seconds left of 4 the bar shows 0.75.
					float fillPerc = timeToUnlock / origTimeToUnlock;
					myAgent.operatingBar.dTr.localScale = new Vector3 (fillPerc, myAgent.operatingBar.dTr.localScale.y, myAgent.operatingBar.dTr.localScale.z);

					// The cancel, special ability and attack keys are only honoured once
					// firstTicks exceeds 30.
					if (firstTicks > 30) {
						if (gc.playerControl.keyCheck (buttonType.Cancel, myAgent) || gc.playerControl.keyCheck (buttonType.SpecialAbility, myAgent) || gc.playerControl.keyCheck (buttonType.Attack, myAgent)) {
							destroyBar = true;
						}
					}
					if (myAgent.mainGUI.showingInterface || myAgent.mainGUI.invInterface.draggedItem.activeSelf) {
						destroyBar = true;
					}
					firstTicks++;
				} catch {
					Debug.LogError ("Operating Bar Error");
					destroyBar = true;
				}
				if (destroyBar || timeToUnlock <= 0) {
					try {
						// Reaching zero without a cancel counts one item used in the player's end
						// stats and calls FinishedOperating.
						if (!destroyBar) {//Bar reached 0
							if (operatingBarType == "Hacking") {
								gc.audioHandler.Play(myAgent, "OperatingElectronicsSuccess");
							}
							gc.sessionData.endStats[myAgent.isPlayer].itemsUsed += 1;
							FinishedOperating ();
						} else {//Canceled operation
							// firstTicks is raised to 50 before StopInteraction because that
							// method returns early for a local operating player while firstTicks
							// is 40 or below.
							firstTicks = 50;
							StopInteraction ();
							myAgent.StopInteraction ();
							gc.spawnerMain.SpawnStatusText (myAgent, "Canceled", gc.nameDB.GetName ("Canceled", "Interface"));
							if (operatingBarType == "Arresting") {
								Agent operatingAgentAsAgent = (Agent)this;
								operatingAgentAsAgent.agentInteractions.CancelArrest (operatingAgentAsAgent);
							} else if (operatingBarType == "Enslaving") {
								Agent operatingAgentAsAgent = (Agent)this;
								operatingAgentAsAgent.agentInteractions.CancelEnslave (operatingAgentAsAgent);
							}
						}
						gc.audioHandler.StopOnClients (myAgent, "Operating");
						gc.audioHandler.StopOnClients (myAgent, "OperatingArrest");
						myAgent.NetworkisOperating = false;
						if (!gc.serverPlayer) {
							myAgent.objectMult.CallCmdStopOperating ();
						}
						myAgent.mainGUI.StartCoroutine (myAgent.mainGUI.HideInterfaceAnim ("OperatingBar"));
						firstTicks = 0;
					} catch {
						try {
							Debug.LogError ("Operating Bar Error 2");
							firstTicks = 50;
							StopInteraction ();
							myAgent.StopInteraction ();
							gc.spawnerMain.SpawnStatusText (myAgent, "Canceled", gc.nameDB.GetName ("Canceled", "Interface"));
							if (operatingBarType == "Arresting") {
								Agent operatingAgentAsAgent = (Agent)this;
								operatingAgentAsAgent.agentInteractions.CancelArrest (operatingAgentAsAgent);
							} else if (operatingBarType == "Enslaving") {
								Agent operatingAgentAsAgent = (Agent)this;
								operatingAgentAsAgent.agentInteractions.CancelEnslave (operatingAgentAsAgent);
							}
							gc.audioHandler.StopOnClients (myAgent, "Operating");
							gc.audioHandler.StopOnClients (myAgent, "OperatingArrest");
							myAgent.NetworkisOperating = false;
							if (!gc.serverPlayer) {
								myAgent.objectMult.CallCmdStopOperating ();
							}
							myAgent.mainGUI.StartCoroutine (myAgent.mainGUI.HideInterfaceAnim ("OperatingBar"));
							firstTicks = 0;
						} catch {
							Debug.LogError ("Error in Operating Bar 3");
							gc.audioHandler.StopOnClients (myAgent, "Operating");
							gc.audioHandler.StopOnClients (myAgent, "OperatingArrest");
							myAgent.NetworkisOperating = false;
							if (!gc.serverPlayer) {
								myAgent.objectMult.CallCmdStopOperating ();
							}
							myAgent.mainGUI.StartCoroutine (myAgent.mainGUI.HideInterfaceAnim ("OperatingBar"));
							firstTicks = 0;
							StopInteraction ();
							myAgent.StopInteraction ();
						}
					}
					yield break;
				}
				yield return new WaitForFixedUpdate ();
			}
		}
	}

	/// <summary>
	/// The base version only raises justFinishedOperating for one frame; subclasses override it to
	/// add completion effects.
	/// </summary>
	public virtual void FinishedOperating(){
		StartCoroutine (FinishedOperating2 ());
	}

	IEnumerator FinishedOperating2(){
		justFinishedOperating = true;
		yield return null;
		justFinishedOperating = false;
	}

	/// <summary>
	/// Blocks Operating for exactly one frame.
	/// </summary>
	public void TempNoOperating(){
		StartCoroutine (TempNoOperating2 ());
	}

	IEnumerator TempNoOperating2(){
		tempNoOperating = true;
		yield return null;
		tempNoOperating = false;
	}

	/// <summary>
	/// Called repeatedly: shows the number while it is non-zero and counts down, and when the count
	/// reaches -1 it cancels the repeat and calls countdownReachedZero. Starting at 3 it shows 3, 2
	/// and 1 and fires on the fourth call; during cinematics it neither shows nor counts.
	/// </summary>
	public void TimeCountdown(){
		string myCountdownClockString = timeCountdownClock + string.Empty;
		if (gc.cinematic) {
		}else if (timeCountdownClock == -1) {
			CancelInvoke ();
		} else {
			if (timeCountdownClock != 0) {
				gc.spawnerMain.SpawnStatusText (this, "Countdown", myCountdownClockString);
			}
			timeCountdownClock--;
			if (timeCountdownClock == -1) {
				CancelInvoke ();
				countdownReachedZero ();
			}
		}
	}

	/// <summary>
	/// Ambient audio starts 0.1 seconds after the controller reports loadCompleteReally.
	/// </summary>
	public IEnumerator WaitToStartAmbientAudio () {
		while (!gc.loadCompleteReally) {
			yield return null;
		}
		yield return new WaitForSeconds (.1f);
		gc.audioHandler.Play(this, ambientAudio);
	}

	public virtual void countdownReachedZero(){
	}

	public bool moneySuccess(int moneyAmt){
		return moneySuccess (moneyAmt, true);
	}

	/// <summary>
	/// Charges the interacting agent: the banana and voucher codes take one such item instead of
	/// cash; otherwise too little money gets a refusal line and sound, and enough money is deducted
	/// with the buy sound and, if counted, added to spending stats and shopkeeper unlock progress.
	/// </summary>
	public bool moneySuccess(int moneyAmt, bool countTowardStats){
		if (moneyAmt == 6789) {//Weird code for Banana Prisoner Quest
			if (interactingAgent.inventory.HasItem ("Banana")) {
				InvItem myBanana = null;
				for (int i = 0; i < interactingAgent.inventory.InvItemList.Count; i++) {
					if (interactingAgent.inventory.InvItemList [i].invItemName == "Banana") {
						myBanana = interactingAgent.inventory.InvItemList [i];
						break;
					}
				}
				if (myBanana.invItemCount < 1) {
					interactingAgent.SayDialogue ("NeedBananas");
					return false;
				} else {
					interactingAgent.inventory.SubtractFromItemCount (myBanana, 1);
					return true;
				}
			} else {
				interactingAgent.SayDialogue ("NeedBananas");
				return false;
			}
		} else if (moneyAmt == 6666) {//Weird code for Enforcer Hiring Vouchers
			if (interactingAgent.inventory.HasItem ("HiringVoucher")) {
				InvItem myVoucher = null;
				for (int i = 0; i < interactingAgent.inventory.InvItemList.Count; i++) {
					if (interactingAgent.inventory.InvItemList [i].invItemName == "HiringVoucher") {
						myVoucher = interactingAgent.inventory.InvItemList [i];
						break;
					}
				}
				interactingAgent.inventory.SubtractFromItemCount (myVoucher, 1);
				return true;
			} else {
				return false;
			}
		} else {
			if (interactingAgent.inventory.money.invItemCount < moneyAmt) {
				interactingAgent.SayDialogue ("NeedCash");
				gc.audioHandler.Play(interactingAgent, "CantDo");
				return false;
			} else {
				gc.audioHandler.Play(mainGUI.agent, "BuyItem");
				interactingAgent.inventory.SubtractFromItemCount (interactingAgent.inventory.money, moneyAmt);
				if (countTowardStats) {
					if (interactingAgent.isPlayer > 0) {
						gc.sessionData.endStats [interactingAgent.isPlayer].moneySpent += moneyAmt;
					}
					gc.unlocks.DoUnlockProgress ("Shopkeeper", "Agent", moneyAmt);
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Robots, shopkeepers, bartenders and drug dealers get a minimap marker at once; whether a
	/// big-quest marker replaces it is decided later by the coroutine.
	/// </summary>
	public void SpawnNewMapMarker(){
		if (objectName == "Robot" || objectName == "Shopkeeper" || objectName == "Bartender" || objectName == "DrugDealer") {
			MinimapDisplay ();
		}
		StartCoroutine (SpawnBigQuestMapMarker ());
	}

	/// <summary>
	/// Waits for loading and, on clients, for the synced bigQuestTarget1 to arrive, then swaps the
	/// normal marker for a big-quest marker if this is a big quest object and markers are allowed.
	/// </summary>
	public IEnumerator SpawnBigQuestMapMarker(){
		while (!gc.loadComplete) {
			yield return null;
		}
		if (!gc.serverPlayer) {
			while (gc.playerAgent.objectMultExtraVars.bigQuestTarget1 == string.Empty) {
				yield return null;
			}
		}
		if (gc.quests.CheckIfBigQuestObject (this) && !noBigQuestMarker) {
			if (nonQuestObjectMarker != null) {
				Destroy (nonQuestObjectMarker.gameObject);
			}
			MinimapDisplay (true);
		}
	}

	/// <summary>
	/// Under the RogueVision challenge an object counts as seen only while some local player has
	/// 360-degree line of sight to it; without the challenge it always counts as seen.
	/// </summary>
	public bool RogueVisionCheck(){
		if (gc.sessionDataBig.challenges.Contains ("RogueVision")) {
			for (int i = 0; i < gc.playerAgentList.Count; i++) {
				Agent myAgent = gc.playerAgentList [i];
				if (myAgent.localPlayer && myAgent.movement.HasLOSObject360(this)) {
					return true;
				}
			}
			return false;
		} else {
			return true;
		}
	}

	public void MinimapDisplay(){
		MinimapDisplay (false);
	}
	/// <summary>
	/// Clients skip a normal marker if one with this network id already exists; real objects and
	/// agents get different marker kinds, and other types get none.
	/// </summary>
	public void MinimapDisplay(bool isBigQuest){
		if (gc.multiplayerMode && !gc.serverPlayer && !isBigQuest) {
			for (int i = 0; i < gc.questMarkerList.Count; i++) {
				if (gc.questMarkerList [i].myObjectIDSaved == objectNetID) {
					return;
				}
			}
		}
		if (playfieldObjectType == "ObjectReal") {
			gc.quests.CreateQuestMarker (this, null, "NonQuestObject");
		} else if (playfieldObjectType == "Agent") {
			gc.quests.CreateQuestMarker (this, null, "NonQuestAgent");
		}
	}

	public void StopInteraction(){
		StopInteraction (false);
	}

	/// <summary>
	/// Ends the current interaction: refuses for a local player still in the first 40 operating
	/// ticks, closes each panel, clears big image and quest sheet references to this object on
	/// every player GUI, resets flags, tells the server unless dontSend or in the home base,
	/// restores the collider, and releases the agent.
	/// </summary>
	public void StopInteraction(bool dontSend){
		if (interactingAgent != null) {
			if (interactingAgent.isOperating && interactingAgent.localPlayer && firstTicks <= 40) {
				return;
			}
		}
		HideChest ();
		HideNPCChest ();
		HideUseOn ();
		HideObjectButtons ();
		// Each GUI is only cleared when it points at this object, so another object's open panel
		// stays up.
		if (gc.mainGUI.bigImageScript.otherObject != null && mainGUI.bigImageScript.otherObject == this) {
			gc.mainGUI.bigImageScript.otherObject = null;
			gc.mainGUI.HideBigImage ();
		}
		if (gc.mainGUI.questSheetScript.otherAgent != null && gc.mainGUI.questSheetScript.otherAgent == this) {
			gc.mainGUI.questSheetScript.otherAgent = null;
			gc.mainGUI.HideQuestSheet ();
		}
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.mainGUI2.questSheetScript.otherAgent != null && gc.mainGUI2.questSheetScript.otherAgent == this) {
				gc.mainGUI2.questSheetScript.otherAgent = null;
				gc.mainGUI2.HideQuestSheet ();
			}
			if (gc.mainGUI2.bigImageScript.otherObject != null && gc.mainGUI2.bigImageScript.otherObject == this) {
				gc.mainGUI2.bigImageScript.otherObject = null;
				gc.mainGUI2.HideBigImage ();
			}
			if (gc.fourPlayerMode) {
				if (gc.mainGUI3.questSheetScript.otherAgent != null && gc.mainGUI3.questSheetScript.otherAgent == this) {
					gc.mainGUI3.questSheetScript.otherAgent = null;
					gc.mainGUI3.HideQuestSheet ();
				}
				if (gc.mainGUI3.bigImageScript.otherObject != null && gc.mainGUI3.bigImageScript.otherObject == this) {
					gc.mainGUI3.bigImageScript.otherObject = null;
					gc.mainGUI3.HideBigImage ();
				}
				if (gc.mainGUI4.questSheetScript.otherAgent != null && gc.mainGUI4.questSheetScript.otherAgent == this) {
					gc.mainGUI4.questSheetScript.otherAgent = null;
					gc.mainGUI4.HideQuestSheet ();
				}
				if (gc.mainGUI4.bigImageScript.otherObject != null && gc.mainGUI4.bigImageScript.otherObject == this) {
					gc.mainGUI4.bigImageScript.otherObject = null;
					gc.mainGUI4.HideBigImage ();
				}
			}
		}
		NetworksomeoneInteracting = false;
		hackingToolUsed = false;
		hiredHackerHacking = false;
		if (interactingAgent != null) {
			interactingAgent.personalObjectButtonsType = string.Empty;
			if (interactingAgent.interactionHelper.isActiveAndEnabled) {
				interactingAgent.StartCoroutine (interactingAgent.interactionHelper.RefreshMe ());
			}
			if (!gc.serverPlayer && gc.levelType != "HomeBase" && !dontSend) {
				Debug.Log("CmdStopInteract " + this);
				// Simple objects are identified to the server by position, every other object by
				// objectNetID.
				if (simpleObject) {
					interactingAgent.objectMult.CallCmdStopInteractSimpleObject (tr.position);
				} else {
					interactingAgent.objectMult.CallCmdStopInteract (objectNetID);
				}
			}
			if (interactingAgent.localPlayer) {
				// The interact-press timer for this player's slot, isPlayer − 1, is reset.
				gc.playerControl.pressedInteractTime[interactingAgent.isPlayer - 1] = 0;
			}
			interactingAgent.interactionHelper.interactionObject = null;
			interactingAgent.interactionHelper.interactionAgent = null;
			interactingAgent.interactionHelper.interactionObjectReal = null;
			interactingAgent.interactionHelper.interactionItem = null;
			interactingAgent.interactionHelper.clientInteracting = false;

			interactingAgent.interactingUsingItem = null;

			if (interactingAgent.localPlayer) {
				interactingAgent.worldSpaceGUI.HideObjectNameDisplay ();
			}
			interactingAgent.interactionHelper.boxCollider2D.size = new Vector2 (.98f, .98f);
			// Both branches set wasInteractingFar; a counter interaction also sets
			// wasInteractingCounter.
			if (interactingAgent.interactionHelper.interactingFar) {
				if (!interactingAgent.interactionHelper.interactingCounter) {
					interactingAgent.wasInteractingFar = true;
				} else {
					interactingAgent.wasInteractingFar = true;
					interactingAgent.wasInteractingCounter = true;
				}
			} else {
				// A close interaction turns the agent toward the object and snaps its facing to
				// one of eight directions, unless the interaction was immediate.
				if (!justInteractedImmediate) {
					interactingAgent.melee.meleeContainerMovement.RotateToObjectTr (go);
					float curAngle;
					curAngle = interactingAgent.melee.tr.eulerAngles.z;
					interactingAgent.tr.eulerAngles = new Vector3 (interactingAgent.tr.eulerAngles.x, interactingAgent.tr.eulerAngles.y, curAngle);
					interactingAgent.playerDir = interactingAgent.movement.FindAngle8Dir (curAngle);
				}
			}
			interactingAgent.interactionHelper.interactingFar = false;
			interactingAgent.interactionHelper.interactingCounter = false;
			interactingAgent = null;
		}
		if (playfieldObjectReal != null) {
			gc.playerAgent.SetCheckUseWithItemsAgain(playfieldObjectReal);
		}
		objectSprite.RefreshRenderer ();
	}

	/// <summary>
	/// After 0.1 seconds refreshes the hitbox and renderer; it casts this to Agent, so it only
	/// works on agents.
	/// </summary>
	IEnumerator StopInteraction2(){
		yield return new WaitForSeconds (.1f);
		Agent thisAgent = (Agent)this;
		thisAgent.agentHitboxScript.MustRefresh ();
		thisAgent.objectSprite.RefreshRenderer ();
	}

	IEnumerator StopTickEndShakes(){
		tickEndShakes = false;
		yield return null;
		yield return null;
		yield return null;
		tickEndShakes = true;
	}

	/// <summary>
	/// Follow-up to banked damage: a living target shakes the screen on hits of 10 or more, or on
	/// any hit to a local player, and is knocked back by damage × 10; a dead target involving a
	/// player shakes harder, loses its velocity and is knocked back by damage × 20.
	/// </summary>
	public void TickEndAftermath (Agent myAgent, int myDamage, Agent bulletAgent, Bullet myBullet, Quaternion myTickEndRotation) {
		if (!myAgent.justDied) {//if alive
			Agent gcPlayerAgent = null;
			if (bulletAgent.isPlayer > 0) {
				gcPlayerAgent = bulletAgent;
			} else if (myAgent.isPlayer > 0) {
				gcPlayerAgent = myAgent;
			}
			if (myAgent != null) {
				if (tickEndShakes) {
					if (myDamage >= 10) {
						gc.ScreenShake (.2f, 80, Vector2.zero, gcPlayerAgent);
						gc.FreezeFrames (1);
					} else {
						if (myAgent.isPlayer > 0 && myAgent.localPlayer) {
							gc.ScreenShake (.2f, 80, Vector2.zero, gcPlayerAgent);
							gc.FreezeFrames (1);
						}
					}
				}
			}
			// Knockback is skipped when the damage came from a client or the target has
			// KnockbackLess2.
			if (!tickEndDamageFromClient && !myAgent.statusEffects.hasTrait ("KnockbackLess2")) {
				myAgent.movement.KnockBackBullet (myTickEndRotation, myDamage * 10, false, myBullet);
			}
		} else {//if dead
			if (myAgent.isPlayer > 0 || bulletAgent.isPlayer > 0) {
				if (myAgent.localPlayer || bulletAgent.localPlayer) {
					gc.ScreenShake (.25f, 160, Vector2.zero, bulletAgent);
					gc.FreezeFrames (2);
				}
				myAgent.rb.velocity = Vector2.zero;
				myAgent.rb.angularVelocity = 0;
				if (!tickEndDamageFromClient && !myAgent.statusEffects.hasTrait ("KnockbackLess2")) {
					myAgent.movement.KnockBackBullet (myTickEndRotation, myDamage * 20, false, myBullet);
				}
			}
		}
		// Suppresses tick-end shakes for the next three frames.
		StartCoroutine (StopTickEndShakes ());
	}

	/// <summary>
	/// Applies the damage FindDamage banked this tick: agents lose health and then show blood and
	/// knockback, while real objects report the damage and are destroyed once their threshold is
	/// reached; the bank then resets.
	/// </summary>
	public void TickEndDamage (){
		if (tickEndDamage > 0) {
			if (playfieldObjectType == "Agent") {
				Agent myAgent = (Agent)this;
				myAgent.statusEffects.ChangeHealth (-tickEndDamage, tickEndObject);//Do it before showing blood so the health bar shows right
				if (tickEndBullet.agent != null) {
					// A client whose local player shot another agent sends the hit to the server
					// with a point 10 units along the bullet's direction and the knockback
					// strength, and briefly disables the target's network transform.
					if (!gc.serverPlayer && tickEndBullet.agent.localPlayer && !myAgent.localPlayer && tickEndBullet.dirHelper != null) {
						tickEndBullet.agent.objectMultPlayfield.TempDisableNetworkTransform (myAgent);
						Quaternion originalDirHelperRot = tickEndBullet.dirHelper.localRotation;
						tickEndBullet.dirHelper.localPosition = Vector3.zero;
						tickEndBullet.dirHelper.localPosition = new Vector3 (0, 10);
						Vector3 dirHelperPos = tickEndBullet.dirHelper.position;
						tickEndBullet.dirHelper.localPosition = Vector3.zero;
						int knockBackMult = 0;
						if (myAgent.statusEffects.hasTrait ("KnockbackLess2")) {
							knockBackMult = 0;
						} else {
							if (!myAgent.justDied) {
								knockBackMult = tickEndDamage * 10;
							} else {
								knockBackMult = tickEndDamage * 20;
							}
						}
						tickEndBullet.agent.objectMult.CallCmdBulletHitAgentTickEnd (myAgent.objectNetID, tickEndBullet.bulletNetID, tickEndDamage, dirHelperPos, knockBackMult, myAgent.tr.position);
					}
				}
				if (tickEndShakes && tickEndBullet.tr != null) {
					// Blood size follows the banked damage: under 10 small, under 15 medium,
					// otherwise large, and inhuman agents bleed yellow.
					if (myAgent.tickEndDamage < 10) {
						if (myAgent.inhuman) {
							gc.spawnerMain.SpawnParticleEffect ("BloodHitYellow", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						} else {
							gc.spawnerMain.SpawnParticleEffect ("BloodHit", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						}
					} else if (myAgent.tickEndDamage < 15) {
						if (myAgent.inhuman) {
							gc.spawnerMain.SpawnParticleEffect ("BloodHitYellowMed", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						} else {
							gc.spawnerMain.SpawnParticleEffect ("BloodHitMed", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						}
					} else {
						if (myAgent.inhuman) {
							gc.spawnerMain.SpawnParticleEffect ("BloodHitYellowLarge", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						} else {
							gc.spawnerMain.SpawnParticleEffect ("BloodHitLarge", myAgent.tr.position, tickEndBullet.tr.eulerAngles.z);
						}
					}
				}
				TickEndAftermath (myAgent, tickEndDamage, tickEndBullet.agent, tickEndBullet, tickEndRotation);
				tickEndDamage = 0;
				tickEndObject = null;
			} else if (playfieldObjectType == "ObjectReal") {
				ObjectReal myObjectReal = (ObjectReal)this;
				// Objects whose damage does not accumulate report only this tick's damage;
				// accumulating ones flash, add the damage to the synced total and report that
				// total.
				if (!myObjectReal.damageAccumulates) {
					myObjectReal.DamagedObject(tickEndObject, tickEndDamage);
					if (myObjectReal.damageTotal >= myObjectReal.damageThreshold && !myObjectReal.dontDestroyImmediateOnClient) {
						DestroyMe ();
					}
				} else {
					objectSprite.Flash();
					myObjectReal.NetworkdamageTotal = myObjectReal.damageTotal + tickEndDamage;
					myObjectReal.DamagedObject(tickEndObject, myObjectReal.damageTotal);
					// The total that was just raised already includes this tick's damage, so the
					// threshold check uses it alone.
					if (myObjectReal.damageTotal >= myObjectReal.damageThreshold && !myObjectReal.dontDestroyImmediateOnClient) {
						DestroyMe ();
					}
				}
				if (tickEndObject.isBullet) {
					gc.OwnCheck (tickEndObject.GetComponent<Bullet>().agent, myObjectReal.gameObject, "Normal", 1);
				}
				tickEndDamage = 0;
				tickEndObject = null;
			}
		}
		// Gives the shooter an ownership check and re-tests the threshold, shaking the screen and
		// destroying the object once it is reached; accumulating objects add damageThisTick to
		// their total for that test.
		if (shotgunHitsThisTick) {
			gc.OwnCheck (tickEndBullet.agent, go, "Normal", 1);
			shotgunHitsThisTick = false;
			ObjectReal myObjectReal = (ObjectReal)this;
			if (!myObjectReal.damageAccumulates) {
				if (myObjectReal.damageImmediateOnClient) {
					myObjectReal.DamagedObject(tickEndObject, myObjectReal.damageTotal);
				}
				if (myObjectReal.damageTotal >= myObjectReal.damageThreshold && !myObjectReal.dontDestroyImmediateOnClient) {
					gc.ScreenShake (.2f, 80, Vector2.zero, tickEndBullet.agent);
					gc.FreezeFrames (1);
					DestroyMe ();
				}
			} else {
				if (myObjectReal.damageImmediateOnClient) {
					myObjectReal.DamagedObject(tickEndObject, myObjectReal.damageTotal);
				}
				if (damageThisTick + myObjectReal.damageTotal >= myObjectReal.damageThreshold && !myObjectReal.dontDestroyImmediateOnClient) {
					gc.ScreenShake (.2f, 80, Vector2.zero, tickEndBullet.agent);
					gc.FreezeFrames (1);
					DestroyMe ();
				}
			}
		}
		// Zeroed on every call, whether or not damage was applied.
		damageThisTick = 0;
	}

	public virtual void FakeSetActive(){
		fakeActive = true;
	}

	public virtual void FakeSetInactive(){
		fakeActive = false;
	}

	// hook for UNET to fix everything when network vars change
	void UNetVersion()
	{
	}

	/// <summary>
	/// Each setter passes its own bit to SetSyncVar: 1 objectName, 2 functional, 4 hackable, 8
	/// interactable, 16 startingChunk, 32 description, 64 startingSector, 128 startingPosition, 256
	/// hazardDamage, 512 someoneInteracting, 1024 noHighlighting; OnSerialize and OnDeserialize
	/// test the same bits.
	/// </summary>
	public string NetworkobjectName
	{
		get
		{
			return objectName;
		}
		set
		{
			SetSyncVar<string> (value, ref objectName, 1u);
		}
	}

	public bool Networkfunctional
	{
		get
		{
			return functional;
		}
		set
		{
			SetSyncVar<bool> (value, ref functional, 2u);
		}
	}

	public bool Networkhackable
	{
		get
		{
			return hackable;
		}
		set
		{
			SetSyncVar<bool> (value, ref hackable, 4u);
		}
	}

	public bool Networkinteractable
	{
		get
		{
			return interactable;
		}
		set
		{
			SetSyncVar<bool> (value, ref interactable, 8u);
		}
	}

	public int NetworkstartingChunk
	{
		get
		{
			return startingChunk;
		}
		set
		{
			SetSyncVar<int> (value, ref startingChunk, 16u);
		}
	}

	public string NetworkstartingChunkRealDescription
	{
		get
		{
			return startingChunkRealDescription;
		}
		set
		{
			SetSyncVar<string> (value, ref startingChunkRealDescription, 32u);
		}
	}

	public int NetworkstartingSector
	{
		get
		{
			return startingSector;
		}
		set
		{
			SetSyncVar<int> (value, ref startingSector, 64u);
		}
	}

	public Vector2 NetworkstartingPosition
	{
		get
		{
			return startingPosition;
		}
		set
		{
			SetSyncVar<Vector2> (value, ref startingPosition, 128u);
		}
	}

	public int NetworkhazardDamage
	{
		get
		{
			return hazardDamage;
		}
		set
		{
			SetSyncVar<int> (value, ref hazardDamage, 256u);
		}
	}

	public bool NetworksomeoneInteracting
	{
		get
		{
			return someoneInteracting;
		}
		set
		{
			SetSyncVar<bool> (value, ref someoneInteracting, 512u);
		}
	}

	public bool NetworknoHighlighting
	{
		get
		{
			return noHighlighting;
		}
		set
		{
			SetSyncVar<bool> (value, ref noHighlighting, 1024u);
		}
	}

	/// <summary>
	/// Must agree with the channel in the NetworkSettings attribute on the class.
	/// </summary>
	public override int GetNetworkChannel(){
		return 3;
	}

	/// <summary>
	/// A full snapshot writes all eleven fields in a fixed order; an update writes the dirty mask
	/// and then only the flagged fields in the same order, and with nothing dirty it still writes
	/// the mask and returns false.
	/// </summary>
	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		if (forceAll) {
			writer.Write (objectName);
			writer.Write (functional);
			writer.Write (hackable);
			writer.Write (interactable);
			// Ints are cast to uint for packed encoding and the reader casts them back to int, so
			// negative values come back unchanged.
			writer.WritePackedUInt32 ((uint)startingChunk);
			writer.Write(startingChunkRealDescription);
			writer.WritePackedUInt32 ((uint)startingSector);
			writer.Write(startingPosition);
			writer.WritePackedUInt32 ((uint)hazardDamage);
			writer.Write(someoneInteracting);
			writer.Write(noHighlighting);
			return true;
		}
		bool objectNameDirty = false;
		bool functionalDirty = false;
		bool hackableDirty = false;
		bool interactableDirty = false;
		bool startingChunkDirty = false;
		bool startingChunkRealDescriptionDirty = false;
		bool startingSectorDirty = false;
		bool startingPositionDirty = false;
		bool hazardDamageDirty = false;
		bool someoneInteractingDirty = false;
		bool noHighlightingDirty = false;
		if ((syncVarDirtyBits & 1u) != 0u)
		{
			objectNameDirty = true;
		}
		if ((syncVarDirtyBits & 2u) != 0u)
		{
			functionalDirty = true;
		}
		if ((syncVarDirtyBits & 4u) != 0u)
		{
			hackableDirty = true;
		}
		if ((syncVarDirtyBits & 8u) != 0u)
		{
			interactableDirty = true;
		}
		if ((syncVarDirtyBits & 16u) != 0u)
		{
			startingChunkDirty = true;
		}
		if ((syncVarDirtyBits & 32u) != 0u)
		{
			startingChunkRealDescriptionDirty = true;
		}
		if ((syncVarDirtyBits & 64u) != 0u)
		{
			startingSectorDirty = true;
		}
		if ((syncVarDirtyBits & 128u) != 0u)
		{
			startingPositionDirty = true;
		}
		if ((syncVarDirtyBits & 256u) != 0u)
		{
			hazardDamageDirty = true;
		}
		if ((syncVarDirtyBits & 512u) != 0u)
		{
			someoneInteractingDirty = true;
		}
		if ((syncVarDirtyBits & 1024u) != 0u)
		{
			noHighlightingDirty = true;
		}
		if (!objectNameDirty && !functionalDirty && !hackableDirty && !interactableDirty && !startingChunkDirty && !startingChunkRealDescriptionDirty && !startingSectorDirty && !startingPositionDirty && !hazardDamageDirty && !someoneInteractingDirty && !noHighlightingDirty)
		{
			writer.WritePackedUInt32 (syncVarDirtyBits);
			return false;
		}
		writer.WritePackedUInt32 (syncVarDirtyBits);
		if (objectNameDirty)
		{
			writer.Write (objectName);
		}
		if (functionalDirty)
		{
			writer.Write (functional);
		}
		if (hackableDirty)
		{
			writer.Write (hackable);
		}
		if (interactableDirty)
		{
			writer.Write (interactable);
		}
		if (startingChunkDirty)
		{
			writer.WritePackedUInt32 ((uint)startingChunk);
		}
		if (startingChunkRealDescriptionDirty)
		{
			writer.Write (startingChunkRealDescription);
		}
		if (startingSectorDirty)
		{
			writer.WritePackedUInt32 ((uint)startingSector);
		}
		if (startingPositionDirty)
		{
			writer.Write (startingPosition);
		}
		if (hazardDamageDirty)
		{
			writer.WritePackedUInt32 ((uint)hazardDamage);
		}
		if (someoneInteractingDirty)
		{
			writer.Write (someoneInteracting);
		}
		if (noHighlightingDirty)
		{
			writer.Write (noHighlighting);
		}
		return true;
	}

	/// <summary>
	/// Mirror of OnSerialize: the initial state reads every field in the same fixed order, and an
	/// update reads the mask and then the flagged fields; any change of order on one side misaligns
	/// every later read.
	/// </summary>
	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		if (initialState) {
			objectName = reader.ReadString ();
			functional = reader.ReadBoolean ();
			hackable = reader.ReadBoolean ();
			interactable = reader.ReadBoolean ();
			startingChunk = (int)reader.ReadPackedUInt32 ();
			startingChunkRealDescription = reader.ReadString();
			startingSector = (int)reader.ReadPackedUInt32 ();
			startingPosition = reader.ReadVector2();
			hazardDamage = (int)reader.ReadPackedUInt32();
			someoneInteracting = reader.ReadBoolean();
			noHighlighting = reader.ReadBoolean();
			return;
		}
		// Bit 1 is objectName through bit 1024 for noHighlighting, the same bits the setters
		// raise.
		int num = (int)reader.ReadPackedUInt32 ();
		if ((num & 1) != 0)
		{
			objectName = reader.ReadString ();
		}
		if ((num & 2) != 0)
		{
			functional = reader.ReadBoolean ();
		}
		if ((num & 4) != 0)
		{
			hackable = reader.ReadBoolean ();
		}
		if ((num & 8) != 0)
		{
			interactable = reader.ReadBoolean ();
		}
		if ((num & 16) != 0)
		{
			startingChunk = (int)reader.ReadPackedUInt32 ();
		}
		if ((num & 32) != 0)
		{
			startingChunkRealDescription = reader.ReadString();
		}
		if ((num & 64) != 0)
		{
			startingSector = (int)reader.ReadPackedUInt32 ();
		}
		if ((num & 128) != 0)
		{
			startingPosition = reader.ReadVector2();
		}
		if ((num & 256) != 0)
		{
			hazardDamage = (int)reader.ReadPackedUInt32();
		}
		if ((num & 512) != 0)
		{
			someoneInteracting = reader.ReadBoolean();
		}
		if ((num & 1024) != 0)
		{
			noHighlighting = reader.ReadBoolean();
		}
	}
}
