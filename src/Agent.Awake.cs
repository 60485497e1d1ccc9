/*
 * Handles an Agent's lifecycle setup and reset, and how a multiplayer client announces its
 * identity to the server. Awake and RecycleAwake each give the agent the next ID from the
 * GameController counter and register it in the controller's agent collections, chosen by its
 * object name. Awake also caches component and child references. RevertAllVars puts every field
 * back to its default so the object can be reused, and Start skips StartReal once for
 * pool-initialised objects. On a local client, OnStartLocalPlayer builds a name, sends it to the
 * server through CallCmdTellServerMyIdentity, and the server stores it and checks it against the
 * ban list.
 */
using System;
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;
using UnityEngine.Networking;

public partial class Agent : PlayfieldObject
{
	/// <summary>
	/// Resets every per-agent field to a fixed default so a reused object carries nothing over from
	/// its previous life. The defaults are not all zero: health 100, strength 20, critChance 2, the
	/// same LOS and hearing values Awake sets, and -1 as the "none" marker for index-like fields
	/// such as curPatrolPoint. Collections are cleared in place rather than replaced, so anything
	/// holding a reference to them sees them empty.
	/// </summary>
	public void RevertAllVars()
	{
		this.NetworkplayerUniqueID = string.Empty;
		this.NetworkplayerUniqueNum = 0;
		this.NetworksyncAngle = 0;
		this.previousRotation = Quaternion.identity;
		this.previousWalking = false;
		this.NetworkinfluenceAngle = 0;
		this.previousInfluenceAngle = 0;
		// Health returns to 100 while healthMax drops to 0, so stat setup has to run again before
		// these values are consistent.
		this.health = 100f;
		this.walking = false;
		this.NetworkmultWalking = false;
		this.NetworkagentName = string.Empty;
		this.agentOriginalName = string.Empty;
		this.Networkdead = false;
		this.NetworkknockedOut = false;
		this.Networksleeping = false;
		this.Networktripped = false;
		this.jumped = false;
		this.slippedOnBananaPeel = false;
		this.Networkdancing = false;
		this.Networkarrested = false;
		this.NetworkfellInHole = false;
		this.ghost = false;
		this.frozen = false;
		this.zombified = false;
		this.Networkdisappeared = false;
		this.mostRecentGoal = string.Empty;
		this.mostRecentGoalCode = goalType.None;
		this.NetworkmostRecentGoalByte = 0;
		this.previousMostRecentGoalByte = 0;
		this.job = string.Empty;
		this.jobCode = Agent.jobType.None;
		this.prisoner = 0;
		this.dismissed = false;
		this.NetworkplayerColor = 0;
		this.NetworkassignedObjectRealID = NetworkInstanceId.Invalid;
		this.preventsMindControl = false;
		this.preventStatusEffects = false;
		this.NetworkisOperating = false;
		this.NetworkcurrentHealth = 0;
		this.multExitedLevel = false;
		this.multNextCharacter = string.Empty;
		this.clientPing = 0;
		this.agentRealName = string.Empty;
		this.agentActive = false;
		this.npcFromPreviousLevel = 0;
		this.playerDir = string.Empty;
		this.previousPlayerDir = string.Empty;
		this.startingDir = string.Empty;
		this.firstName = string.Empty;
		this.lastName = string.Empty;
		this.gender = string.Empty;
		this.healthMax = 0f;
		this.enduranceStatMod = 0;
		this.speedMax = 0;
		this.speedStatMod = 0;
		this.specialWalkSpeed = 0;
		this.strength = 20;
		this.strengthMax = 20;
		this.strengthStatMod = 0;
		this.accuracyStatMod = 0;
		this.critChance = 2;
		this.specialAbility = string.Empty;
		this.LOSRange = 13.44f;
		this.LOSCone = 96f;
		this.hearingRange = 100f;
		this.modMeleeSkill = 0;
		this.modGunSkill = 0;
		this.modLeashes = 99;
		this.modVigilant = 0;
		this.modToughness = 0;
		this.tiredness = 0;
		this.moneyTier = 1;
		this.weapon = string.Empty;
		this.weaponType = string.Empty;
		this.armor = string.Empty;
		this.finalDestX = 0;
		this.finalDestY = 0;
		this.finalDestPosition = Vector3.zero;
		this.previousFinalDestPosition = Vector3.zero;
		this.finalDestObject = null;
		this.hasFinalDestPosition = false;
		this.hasFinalDestObject = false;
		this.newTargetPosition = false;
		this.blockedByDoor = null;
		this.isBlockedByDoor = false;
		this.blockedByDoorTime = 0f;
		this.assignedPos = Vector3.zero;
		this.assignedAgent = null;
		this.assignedObject = null;
		this.interest = null;
		this.patrolPointInterest = null;
		this.chosenBed = null;
		this.chosenChair = null;
		// -1 means no patrol point is selected yet, unlike the 0 used for totalPatrolPoints.
		this.curPatrolPoint = -1;
		this.totalPatrolPoints = 0;
		this.weaponUID = 0;
		this.armorUID = 0;
		this.weaponInvSlot = 0;
		this.invisible = false;
		this.enraged = false;
		this.outOfControl = false;
		this.clientOutOfControl = false;
		this.suicided = false;
		this.justDied = false;
		this.justDied2 = false;
		this.sleepKnockedOut = false;
		this.resurrect = false;
		this.dontHate = false;
		this.haterated = false;
		this.fakeDead = false;
		this.bodyVanished = false;
		this.finishedLevel = false;
		this.finishedLevelImmediate = false;
		this.finishedLevelRealMult = false;
		this.stopTime = false;
		this.overHole = false;
		this.overWall = false;
		this.overDanger = false;
		this.shrunk = false;
		this.underBox = false;
		this.wantsToExit = false;
		this.reachedExit = false;
		this.slaveWantsToExit = false;
		this.wasInteractingFar = false;
		this.wasInteractingCounter = false;
		this.doorFollow = false;
		this.answeringDoor = false;
		this.canGoBetweenLevels = false;
		this.cinematic = false;
		this.alwaysRun = false;
		this.lowerItemChance = false;
		this.addedEndLevelTrait = false;
		this.teleporting = false;
		this.aboveTheLaw = false;
		this.upperCrusty = false;
		this.objectAgent = false;
		this.tempDontMove = false;
		this.tempDontMoveIncludingPlayer = false;
		this.tempRun = false;
		this.reversePatrol = false;
		this.confused = false;
		this.dizzy = false;
		this.electrocuted = false;
		this.shapeShifter = false;
		this.possessing = false;
		this.transforming = false;
		this.wasPossessing = false;
		this.wasPossessed = false;
		this.wasPossessed2 = false;
		this.possessingAndDestroying = false;
		this.inhuman = false;
		this.enforcer = false;
		this.shirtless = false;
		this.pantsless = false;
		this.settingNewHealth = false;
		this.scary = false;
		this.usesNewHead = false;
		this.retrievedAllData = false;
		this.finalCheckBeforSceneChangeMult = false;
		this.inactivePlayer = false;
		this.disappearedArcade = false;
		this.aboutToCombust = false;
		this.glowDirty = false;
		this.currentlySettingUpStats = false;
		this.readyForObjects = false;
		this.isHoisting = false;
		this.clientQuitting = false;
		this.clientBeingKicked = false;
		this.clientBeingBanned = false;
		this.enslavedByPlayer = false;
		this.mutinous = false;
		this.hasSecretHate = false;
		this.choseSecretHate = false;
		this.onIce = false;
		this.hasLight = false;
		this.checkedRogueVision = false;
		this.hasRogueVision = false;
		this.lightingTypeMedNon = false;
		this.killerRobot = false;
		this.copBot = false;
		this.butlerBot = false;
		this.hasDangerMajorMinor = false;
		this.justStartedGameClient = false;
		this.gotAdministerTreatment = false;
		this.startedLocalPlayer = false;
		this.firefighter = false;
		this.onFireServer = false;
		this.initializingForPool = false;
		this.retreatedIndoors = false;
		this.retreatedDesperate = false;
		this.warZoneAgent = false;
		this.dontChangeRelationships = false;
		this.bountyHunter = false;
		this.bountyHunterProjectileWeapon = false;
		this.showingCursorText = false;
		this.hasSecretKiller = false;
		this.destroySlaveHelmetNoCauser = false;
		this.spawnedAnotherButlerBot = false;
		this.setUpBigQuestDetails = false;
		this.justEndedTeleport = false;
		this.alwaysActiveWanderFar = false;
		this.noEnforcerAlert = false;
		this.canChallengeToFight = false;
		this.cantChallengeToFight = false;
		this.originalWerewolf = false;
		this.cantCannibalize = false;
		this.AICanGo = false;
		this.NPCChestIsSpecial = false;
		this.readyToEnterLevel = false;
		this.recentlyAddedStatusEffect = false;
		this.onCameraOnce = false;
		this.guardingMayor = false;
		this.isMayor = false;
		this.dontWalkGang = false;
		this.superSpecialAbility = false;
		this.losCheckAtIntervals = false;
		this.fleeDontMakeNoise = false;
		this.specialAbilityAttack = false;
		this.feelingLucky = false;
		this.feelingUnlucky = false;
		this.removedBigQuestMarkerSpecial = false;
		this.settingRelsLate = false;
		this.losCheckAtIntervalsTime = 0;
		this.researchedAmount = 0;
		this.researchedFully = false;
		// One of the few flags that defaults to true rather than false.
		this.availableBackupAgent = true;
		this.distanceFromMayor = 99f;
		this.gaveBlood = 0;
		this.bigQuestObjectCountTemp = 0;
		this.bigQuestObjectCountTotalTemp = 0;
		this.previousStatusEffectChange = string.Empty;
		this.timeSinceCleaned = 0f;
		this.timeSinceWerewolfAlert = 0f;
		this.quitOnLevel = 0;
		this.zombieSpiritAgent = null;
		this.hasProtector = false;
		this.protectingAgent = null;
		this.zombieReaction = string.Empty;
		this.timeSinceSpawn = 0f;
		this.bloodTaken = 0;
		this.cannibalizedAmount = 0;
		this.countdownToInvisible = 0;
		this.timeSinceLastTookDrugs = 0f;
		this.challengedToFight = 0;
		this.challengedToFightAgentID = 0;
		this.challengedToFightAgent = null;
		this.hiddenInObject = null;
		this.interactingUsingItem = null;
		this.bitingAgent = null;
		this.bitingTarget = null;
		this.cannibalizingTarget = null;
		this.arrestingAgent = null;
		this.gettingArrestedByAgent = null;
		this.stealingFromAgent = null;
		this.formerPossessor = null;
		this.listeningToAgentsJoke = null;
		this.listeningToAgentsJokeNPC = null;
		this.goGettingTarget = null;
		this.hoistingObject = null;
		this.rogueVisionSeenDead = false;
		this.dontStopForDanger = false;
		this.spawnedInChunk = false;
		this.NetworkunderWater = false;
		this.lastTeleportedLocation = Vector2.zero;
		this.lastTeleportedQuest = null;
		this.curTraversable = string.Empty;
		this.deadTime = 0f;
		this.knockedOutTime = 0f;
		this.healthBeforeKnockout = 0f;
		this.tranqTime = 0;
		this.tranqer = null;
		this.hologramTime = 0f;
		this.hologram = false;
		this.usingVoucher = false;
		this.pause = 0f;
		this.timeInWall = 0;
		this.stealAttempts = 0;
		this.investigation = 0;
		this.investigationTarget = null;
		this.investigateX = 0;
		this.investigateY = 0;
		this.investigatePosition = Vector3.zero;
		this.investigatingCrime = false;
		this.crimeInvestigationTime = 0f;
		this.ownerID = 0;
		this.initialOwnerID = 0;
		this.initialStartingChunk = 0;
		this.patrolNum = 0;
		this.following = null;
		this.previousFollowing = null;
		this.employer = null;
		this.previousEmployer = null;
		this.formerEmployer = null;
		this.attackCooldown = 0f;
		this.weaponCooldown = 0f;
		this.jobBig = string.Empty;
		this.jobBigCode = Agent.jobType.None;
		this.canWarn = null;
		// Uses -1, like doingMugging and copBotAccosting below, because 0 is a valid agent ID.
		this.justWarnedID = -1;
		this.canWarnBestDist = 0f;
		this.curNoiseVol = 0f;
		this.windowClaim = 0;
		this.prisonEscape = 0;
		this.losCheckAtIntervalsList.Clear();
		this.slaveOwners.Clear();
		this.formerSlaveOwners.Clear();
		this.gangMembers.Clear();
		this.formerSlaveOwner = null;
		this.gaveFreeSlave = false;
		this.gotSlaveLegit = false;
		this.gang = 0;
		this.gangStalking = 0;
		this.gangMugging = 0;
		this.doingMugging = -1;
		this.copBotAccosting = -1;
		this.inCombat = false;
		this.inCombatRecently = false;
		this.inCombatRecentlyTime = 0f;
		this.inFleeCombat = false;
		this.wontFlee = false;
		this.mustFlee = false;
		this.dontLeavePost = false;
		this.opponent = null;
		this.previousOpponent = null;
		this.bloodyMessed = false;
		this.wanderFarDest = Vector3.zero;
		this.critted = false;
		this.hitByRocket = Vector3.zero;
		this.setInitialJustHitByAgent = false;
		// Points at the controller's dummy agent rather than null, so code reading justHitByAgent
		// gets an object instead of null once the dummy exists.
		this.justHitByAgent = this.gc.dummyAgent;
		this.justHitByAgent2 = null;
		this.lastHitByAgent = null;
		this.killedByAgent = null;
		this.killedByAgentIndirect = null;
		this.zombifiedByAgent = null;
		this.myBackupAgent = null;
		this.killedOnClient = false;
		this.killsForEmployer = 0;
		this.cantSleep = false;
		this.battlingBeforeTrip = false;
		this.justGotUp = false;
		this.hasWindow = false;
		this.runBackToPosition = false;
		this.goBackToPosition = false;
		this.hasFled = false;
		this.normalEndurance = false;
		this.halfEndurance = false;
		this.halfEndurancePlus = false;
		this.chargingForward = false;
		this.bouncy = false;
		this.setupStats = false;
		this.justSpawned = false;
		this.justSpawnedFourPlayer = false;
		this.myAIOffsetGroup = 0;
		this.justKnocked = 0f;
		this.mostRecentLandPos = Vector3.zero;
		this.mostRecentLandPos2 = Vector3.zero;
		this.mostRecentLandPosLight = Vector3.zero;
		this.mostRecentLandPosLight2 = Vector3.zero;
		this.previousPosTileDataCheck = Vector3.zero;
		this.isDummy = false;
		this.previousActiveState = false;
		this.curRightAngle = Vector2.zero;
		this.curPosLateUpdate = Vector2.zero;
		this.zombieWhenDead = false;
		this.nearWater = false;
		this.agentHealthBarIsActive = false;
		this.notMovedSinceLastAIUpdate = false;
		this.deadFiveSeconds = false;
		this.loud = false;
		this.needsCurAngle = false;
		this.gangLeader = false;
		this.hasMugged = false;
		this.arenaBattler = false;
		this.arenaBattleStarted = false;
		this.arenaFighting = false;
		this.sitAndListenToJoke = false;
		this.guardingSomething = false;
		this.didStartReal = false;
		this.wanderRepath = false;
		this.curPosition = Vector2.zero;
		this.curPosX = 0f;
		this.curPosY = 0f;
		this.previousPosition = Vector2.zero;
		this.previousPositionTick = Vector3.zero;
		this.chargeDirection = Vector2.zero;
		this.jumpDirection = Vector2.zero;
		this.jumpEuler = Vector3.zero;
		this.jumpSpeed = 0f;
		this.justLanded = false;
		this.curAngle = 0f;
		this.previousAngle = 0f;
		this.previousPreviousAngle = 0f;
		this.deathMethod = string.Empty;
		this.deathMethodItem = string.Empty;
		this.deathMethodObject = string.Empty;
		this.deathKiller = string.Empty;
		this.assignedObjectReal = null;
		this.knockBackFrom = Vector3.zero;
		this.freedAgents.Clear();
		this.tattledOnAgents.Clear();
		this.sawBiteList.Clear();
		this.lastDamageVal = 0;
		// Starts at 1 rather than 0.
		this.cantShowHealthBar = 1f;
		this.swimWater = null;
		this.swimWaterID = 0;
		this.oozeTime = 0f;
		this.pathing = 0;
		this.turning = false;
		this.curQuest = null;
		this.questGiverQuest = null;
		this.questEnderQuest = null;
		this.killForQuest = null;
		this.rescueForQuest = null;
		this.agentFamily = string.Empty;
		this.Desires.Clear();
		this.Jobs.Clear();
		this.interests.Clear();
		this.patrolPointInterests.Clear();
		this.dangerRels.Clear();
		this.dangers.Clear();
		this.dangersAvoid.Clear();
		this.categories.Clear();
		this.nearbyChunks.Clear();
		this.startingAngle = 0;
		this.defaultGoal = string.Empty;
		this.defaultGoalCode = goalType.None;
		this.mostRecentNoise = null;
		this.mostRecentCleaningFocus = null;
		this.AISpeedOffset = 0;
		this.hue = 0;
		this.enduranceStatDefault = 0;
		this.strengthStatDefault = 0;
		this.speedStatDefault = 0;
		this.accuracyStatDefault = 0;
		this.curQuest = null;
		this.questGiverQuest = null;
		this.questEnderQuest = null;
		this.killForQuest = null;
		this.rescueForQuest = null;
		this.myDialogueList.Clear();
		this.myDialogueType.Clear();
		this.annoyedGetOut = string.Empty;
		this.strike1 = string.Empty;
		this.strike2 = string.Empty;
		this.strike2Owner = string.Empty;
		this.mugMayor = string.Empty;
		// Sub-component resets are skipped only for a player agent while the game is in demo mode;
		// every NPC, and every agent outside demo mode, has its brain, inventory, combat and other
		// parts reverted too.
		if (this.isPlayer == 0 || !this.gc.demoMode)
		{
			this.brain.RevertAllVars();
			this.statusEffects.RevertAllVars();
			this.pathfindingAI.RevertAllVars();
			this.agentSecurityBeams.RevertAllVars();
			this.inventory.RevertAllVars();
			this.objectSprite.RevertAllVars();
			this.combat.RevertAllVars();
			this.relationships.RevertAllVars();
			this.brainUpdate.RevertAllVars();
			this.agentHitboxScript.RevertAllVars();
			this.objectMult.RevertAllVars();
			this.objectMultExtra.RevertAllVars();
			this.objectMultExtraVars.RevertAllVars();
			this.melee.RevertAllVars();
			this.melee.meleeHitbox.RevertAllVars();
			this.gun.RevertAllVars();
			this.wallDestroyDetector.RevertAllVars();
		}
		// These physics and sprite restores run whatever the branch above did, turning colliders
		// and physics simulation back on and setting the sprite's scale back to 1.
		base.GetComponent<Rigidbody2D>().isKinematic = false;
		this.spr.GetComponent<BoxCollider2D>().enabled = true;
		this.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
		this.melee.meleeHitbox.GetComponent<BoxCollider2D>().enabled = true;
		this.agentSpriteTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// Runs once when the object is created. The order matters: the ID and registration come first,
	/// then the objectAgent flag, because that flag decides whether the child-hierarchy lookups
	/// below happen.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		Agent agent = this;
		GameController gameController = this.gc;
		// Takes the current count as the ID and then increments it. For example, with agentCount 7
		// this agent gets ID 7 and the counter becomes 8, so IDs stay unique as long as the
		// counter only grows.
		int num = gameController.agentCount;
		gameController.agentCount = num + 1;
		agent.agentID = num;
		// Ordinary agents go into all four collections. A name containing "BackupAgent" goes only
		// into the WithBackups pair. The exact name "DummyAgent" goes into none and becomes the
		// controller's dummyAgent instead. Dictionary.Add throws if the ID is already present.
		if (base.name != "DummyAgent" && !base.name.Contains("BackupAgent"))
		{
			this.gc.agentDic.Add(this.agentID, this);
			this.gc.agentList.Add(this);
			this.gc.agentDicWithBackups.Add(this.agentID, this);
			this.gc.agentListWithBackups.Add(this);
		}
		else if (base.name != "DummyAgent")
		{
			this.gc.agentDicWithBackups.Add(this.agentID, this);
			this.gc.agentListWithBackups.Add(this);
		}
		else
		{
			this.gc.dummyAgent = this;
			this.isDummy = true;
		}
		if (base.name.Contains("ObjectAgent"))
		{
			this.objectAgent = true;
		}
		this.isAgent = true;
		this.relationships = base.GetComponent<Relationships>();
		this.LOSRange = 13.44f;
		this.LOSCone = 96f;
		this.hearingRange = 100f;
		this.statusEffects = base.GetComponent<StatusEffects>();
		this.relationships = base.GetComponent<Relationships>();
		this.inventory = base.GetComponent<InvDatabase>();
		this.agentInvDatabase = base.GetComponent<InvDatabase>();
		this.movement = base.GetComponent<Movement>();
		this.skillPoints = base.GetComponent<SkillPoints>();
		this.agentCollider = base.GetComponent<CircleCollider2D>();
		this.myCollider2D = base.GetComponent<Collider2D>();
		this.agentInteractions = new AgentInteractions();
		this.networkVisibility2 = base.GetComponent<NetworkVisibility2>();
		this.agentSecurityBeams = base.GetComponent<AgentSecurityBeams>();
		this.wasOnCamera = true;
		if (!this.objectAgent)
		{
			// The lookups below rely on a fixed child layout: child 0 is the sprite container
			// whose first child carries the hitbox and sprite, child 1 holds the
			// InteractionHelper, and child 2 the item collider. Reordering the prefab's children
			// breaks these references.
			this.agentHitboxScript = this.tr.GetChild(0).transform.GetChild(0).GetComponent<AgentHitbox>();
			this.agentHitbox = this.tr.GetChild(0).transform.GetChild(0).GetComponent<BoxCollider2D>();
			this.dangerDetector = this.tr.Find("DangerDetector").GetComponent<CircleCollider2D>();
			this.wallDestroyDetectorCollider = this.tr.Find("WallDestroyDetector").GetComponent<CircleCollider2D>();
			this.agentSpriteContainer = this.tr.GetChild(0);
			this.agentSprite = this.tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();
			this.wallDestroyDetector = base.GetComponentInChildren<WallDestroyDetector>();
			this.agentMouseBox = this.tr.GetComponentInChildren<AgentMouseBox>();
			this.interactionHelper = this.tr.GetChild(1).GetComponent<InteractionHelper>();
			this.agentItemCollider = this.tr.GetChild(2).GetComponent<BoxCollider2D>();
			this.agentItemColliderRb = this.agentItemCollider.GetComponent<Rigidbody2D>();
			this.agentItemColliderTr = this.tr.GetChild(2).transform;
			this.depthMask = this.tr.GetChild(0).Find("DepthMask").gameObject;
			this.agentHelperTr = this.tr.Find("AgentHelper").transform;
			this.rogueLight = this.agentHitboxScript.transform.Find("RogueLight").GetComponent<Light2D.LightSprite>();
			this.rogueLight.rogueLight = true;
			this.wholeBody = this.agentHitbox.transform.Find("WholeBody").GetComponent<WholeBody>();
			this.wholeBody.gc = this.gc;
			this.wholeBody.agent = this;
			this.playerIdentifier = this.spr.transform.Find("PlayerIdentifier").gameObject;
			this.playerIdentifierTr = this.playerIdentifier.transform;
			this.agentSpriteTransform = this.agentSprite.transform;
			this.agentSpriteAnimator = this.agentSprite.GetComponent<Animator>();
			base.StartCoroutine(this.TurnOffAnimatorLate());
			this.agentMouseBoxRb = this.agentMouseBox.GetComponent<Rigidbody2D>();
			this.simpleSmoothModifier = base.GetComponent<SimpleSmoothModifier>();
		}
		this.playfieldObjectType = "Agent";
		this.playfieldObjectAgent = this;
		// A "Med" lighting setting sets both lightingTypeMedNon here and hasLight below. "None"
		// sets only the first, and "Full" only the second.
		if (this.gc.lightingType == "Med" || this.gc.lightingType == "None")
		{
			this.lightingTypeMedNon = true;
		}
		this.brain = base.GetComponent<Brain>();
		this.brainUpdate = base.GetComponent<BrainUpdate>();
		this.combat = base.GetComponent<Combat>();
		this.goalDetails = base.GetComponent<GoalDetails>();
		this.pathfindingAI = base.GetComponent<PathfindingAI>();
		this.gun = base.GetComponentInChildren<Gun>();
		this.melee = base.GetComponentInChildren<Melee>();
		this.rigidBody2D = base.GetComponent<Rigidbody2D>();
		this.pathSeeker = base.GetComponent<Seeker>();
		this.rotationThreshold = 1f;
		this.lerpRateRot = 15f;
		if (this.gc.lightingType == "Full" || this.gc.lightingType == "Med")
		{
			this.hasLight = true;
		}
	}

	/// <summary>
	/// Re-registers a recycled agent under a brand-new ID, using the same name rules as Awake. It
	/// does not redo the component caching, which the object keeps from its first Awake.
	/// </summary>
	public void RecycleAwake()
	{
		base.RecycleAwake();
		Agent agent = this;
		GameController gameController = this.gc;
		int num = gameController.agentCount;
		gameController.agentCount = num + 1;
		agent.agentID = num;
		if (base.name != "DummyAgent" && !base.name.Contains("BackupAgent"))
		{
			this.gc.agentDic.Add(this.agentID, this);
			this.gc.agentList.Add(this);
			this.gc.agentDicWithBackups.Add(this.agentID, this);
			this.gc.agentListWithBackups.Add(this);
		}
		else if (base.name != "DummyAgent")
		{
			this.gc.agentDicWithBackups.Add(this.agentID, this);
			this.gc.agentListWithBackups.Add(this);
		}
		else
		{
			this.gc.dummyAgent = this;
			this.isDummy = true;
		}
		if (base.name.Contains("ObjectAgent"))
		{
			this.objectAgent = true;
		}
		// Any exception from the tile lookup is discarded, and curTileData then keeps whatever
		// value it had before.
		try
		{
			this.curTileData = this.gc.tileInfo.GetTileData(this.tr.position);
		}
		catch
		{
		}
	}

	/// <summary>
	/// Runs on the machine that owns this player. The net identity is read and sent to the server
	/// before the object is renamed, and a pure client, as opposed to a host, also creates its
	/// multiplayer agent and starts pinging the server.
	/// </summary>
	public override void OnStartLocalPlayer()
	{
		UnityEngine.Debug.Log("OnStartLocalPlayer");
		this.GetNetIdentity();
		this.SetIdentity();
		if (!this.isServer)
		{
			this.gc.CreateMultPlayerAgent(base.gameObject, 1);
			this.objectMult.PingServerRegularly();
		}
		this.startedLocalPlayer = true;
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"Did OnStartLocalPlayer: ",
			this,
			" - ",
			this.playerUniqueID,
			" - ",
			this.isServer,
			" - ",
			this.localPlayer
		}));
		// A client restoring a saved character loads its client data and finishes skill bar setup.
		// Otherwise it only marks that client data counts as loaded.
		if (this.gc.clientRestoringCharacter)
		{
			this.gc.saveGame.LoadClient(false);
			this.skillBar.RealStartB();
		}
		else
		{
			this.gc.loadedClientData = true;
		}
	}

	/// <summary>
	/// Only does anything while a network client is active; otherwise it logs a warning and leaves
	/// the identity unset.
	/// </summary>
	[Client]
	private void GetNetIdentity()
	{
		if (!NetworkClient.active)
		{
			UnityEngine.Debug.LogWarning("[Client] function 'System.Void Agent::GetNetIdentity()' called on server");
		}
		else
		{
			this.objectNetID = base.GetComponent<NetworkIdentity>().netId;
			this.NetworkplayerUniqueID = this.MakeUniqueIdentity();
			// Parses the net ID's text back into an int. int.Parse throws on text that is not a
			// number and on values above int.MaxValue.
			this.NetworkplayerUniqueNum = int.Parse(this.objectNetID.ToString());
			// Passes the fields that the Network-prefixed setters above just filled, so the server
			// receives the same name and number.
			this.CallCmdTellServerMyIdentity(this.playerUniqueID, this.playerUniqueNum);
		}
	}

	/// <summary>
	/// The local player's own object is always called "Playerr", whatever its unique ID is; every
	/// other copy is renamed to that player's unique ID.
	/// </summary>
	private void SetIdentity()
	{
		if (!base.isLocalPlayer)
		{
			base.name = this.playerUniqueID;
		}
		else
		{
			base.name = "Playerr";
		}
	}

	/// <summary>
	/// The session's player name wins when it is neither null nor empty; otherwise the name is
	/// "Playerr" followed by the net ID, for example "Playerr12" for net ID 12.
	/// </summary>
	private string MakeUniqueIdentity()
	{
		if (this.gc.sessionDataBig.multPlayerName != string.Empty && this.gc.sessionDataBig.multPlayerName != null)
		{
			return this.gc.sessionDataBig.multPlayerName;
		}
		return "Playerr" + this.objectNetID;
	}

	/// <summary>
	/// Runs on the server. It records the identity the client reported, then, if that name is on
	/// the session ban list, asks the host's own player agent to kick the player, passing true.
	/// </summary>
	[Command]
	private void CmdTellServerMyIdentity(string myName, int myNum)
	{
		this.NetworkplayerUniqueID = myName;
		this.NetworkplayerUniqueNum = myNum;
		if (this.gc.sessionDataBig.banList.Contains(this.playerUniqueID))
		{
			this.gc.playerAgent.objectMult.KickPlayer(this.playerUniqueID, true);
		}
	}

	/// <summary>
	/// Unity calls Start only once per component, so an object first set up for the pool skips
	/// StartReal that one time and clears the flag.
	/// </summary>
	private void Start()
	{
		if (this.initializingForPool)
		{
			this.initializingForPool = false;
			return;
		}
		this.StartReal();
	}

	private static int kCmdCmdTellServerMyIdentity;

	/// <summary>
	/// Sends the identity command. A host runs the command directly, and a pure client serialises
	/// it and sends it on channel 0. With no active client it logs an error and stops.
	/// </summary>
	public void CallCmdTellServerMyIdentity(string myName, int myNum)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdTellServerMyIdentity called on server.");
			return;
		}
		if (isServer)
		{
			CmdTellServerMyIdentity(myName, myNum);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdTellServerMyIdentity);
		// The values are written in the order the receiving side reads them after the object ID:
		// name first, then number.
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myName);
		// The int goes out as an unsigned value and is cast back on receipt, which gives back the
		// same value even when negative: -1 is written as 4294967295 and read back as -1.
		networkWriter.WritePackedUInt32((uint)myNum);
		SendCommandInternal(networkWriter, 0, "CmdTellServerMyIdentity");
	}

	/// <summary>
	/// Receiving-side handler: it refuses to run unless a server is active, then reads the name and
	/// number in the order CallCmdTellServerMyIdentity wrote them and calls the command on the
	/// target Agent.
	/// </summary>
	protected static void InvokeCmdCmdTellServerMyIdentity(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("Command CmdTellServerMyIdentity called on client.");
			return;
		}
		((Agent)obj).CmdTellServerMyIdentity(reader.ReadString(), (int)reader.ReadPackedUInt32());
	}
}
