/*
 * Creates and recycles the game's runtime objects (agents, bullets, effects, particles, UI pieces)
 * from prefab and material references assigned on this component. Awake caches the GameController
 * and its resources, and every later step reads through that cache. Start then pre-fills object
 * pools for most prefabs and resolves the parent nest transforms. Every SpawnAgent overload
 * funnels into the ten-parameter version: on a client outside HomeBase it asks the server to spawn
 * and returns null; otherwise it takes an agent from a pool or a new instance, resets its state,
 * starts its brain and registers it on the network. Pairwise relationships are seeded a frame
 * later by SetRelsLate, or by SetRelsLate2 for transformed agents.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public partial class SpawnerMain : MonoBehaviour
{

    /// <summary>
    /// Set in Awake from the static GameController.gameController, so Awake must have run before
    /// Start or any SpawnAgent call dereferences it.
    /// </summary>
    public GameController gc;

    /// <summary>
    /// Taken from gc.gameResources in Awake, which assumes the controller already has its resources
    /// assigned at that point.
    /// </summary>
    public GameResources gr;

    /// <summary>
    /// Cached transform and gameObject of this spawner, filled in Awake.
    /// </summary>
    public Transform tr;
    public GameObject go;

    public List<Material> offMaterials = new List<Material>();
    public List<Material> lightUpMaterials = new List<Material>();

    //Agents
    public GameObject agentPrefab;
    /// <summary>
    /// Used only when agentType is "ObjectAgent", playerColor is 0 and gc.agentPools is off; the
    /// pooled path picks its own object by type.
    /// </summary>
    public GameObject objectAgentPrefab;

    /// <summary>
    /// Bullet prefabs are each pre-pooled in Start: 30 instances for the first eight, 5 for the
    /// rest.
    /// </summary>
    public Bullet bulletPrefab;
    public Bullet bulletNormalPrefab;
    public Bullet bulletShotgunPrefab;
    public Bullet bulletWaterPrefab;
    public Bullet bulletFireExtinguisherPrefab;
    public Bullet bulletLeafBlowerPrefab;
    public Bullet bulletResearchGunPrefab;
    public Bullet bulletFirePrefab;
    public Bullet bulletTaserPrefab;
    public Bullet bulletWaterPistolPrefab;
    public Bullet bulletFreezeRayPrefab;
    public Bullet bulletShrinkPrefab;
    public Bullet bulletZombieSpitPrefab;
    public Bullet bulletRocketPrefab;
    public Bullet bulletTranquilizerPrefab;
    public Bullet bulletGhostBlasterPrefab;

    /// <summary>
    /// Pooled in Start with 10 explosions, 50 fires and 20 gases; bombFallingPrefab gets no pool
    /// there.
    /// </summary>
    public Explosion explosionPrefab;
    public Fire firePrefab;
    public Gas gasPrefab;
    public BombFalling bombFallingPrefab;

    public Item itemPrefab;
    public Item wreckagePrefab;
    public Item factoryObjectPrefab;
    /// <summary>
    /// Plain GameObject rather than an Item, and given the largest pool in Start (400 instances).
    /// </summary>
    public GameObject wreckage2Prefab;

    public Noise noisePrefab;
    public Danger dangerPrefab;
    public Danger dangerBoxColliderPrefab;
    public GameObject floorDecalPrefab;

    public GameObject lightRealPrefab;
    public GameObject lightReal2Prefab;
    public GameObject lightRealFirePrefab;
    public GameObject lightRobotPrefab;

    public LightTemp lightTempPrefab;
    public LightTemp lightTemp2Prefab;

    //UI ANIM
    public UIAnim uiAnimPrefab;

    //TEXT PREFAB
    public StatusText statusTextPrefab;

    public TalkText talkTextPrefab;

    public ObjectInfo objectInfoPrefab;

    public GameObject agentHealthBarPrefab;

    public GameObject operatingBarPrefab;

    public GameObject playerIndicatorPrefab;

    public StateIndicator stateIndicatorPrefab;

    public GameObject dizzyStarsPrefab;

    public GameObject dizzyBStarsPrefab;

    public SoundHelper soundHelperPrefab;

    public GameObject specialInvDatabasePrefab;

    public tk2dSprite objectShadowPrefab;

    public GameObject statusEffectDisplayPiecePrefab;

    public GameObject pathingHelperTilePrefab;

    List<GameObject> pathingHelpers = new List<GameObject>();

    //Particles
    public GameObject particleAirParticlesPrefab;
    public GameObject particleBloodExplosionPrefab;
    public GameObject particleBloodExplosionGhostPrefab;
    public GameObject particleBloodHitPrefab;
    public GameObject particleBloodHitMedPrefab;
    public GameObject particleBloodHitLargePrefab;
    public GameObject particleBloodHitYellowPrefab;
    public GameObject particleBloodHitYellowMedPrefab;
    public GameObject particleBloodHitYellowLargePrefab;
    public GameObject particleBloodTrailPrefab;
    public GameObject particleSlimeExplosionPrefab;
    public GameObject particleOozeExplosionPrefab;
    public GameObject particleWaterExplosionPrefab;
    public GameObject particleBulletHitPrefab;
    public GameObject particleBulletHitTranquilizerPrefab;
    public GameObject particleBulletHitTaserPrefab;
    public GameObject particleBulletHitShrinkRayPrefab;
    public GameObject particleBulletHitFreezeRayPrefab;
    public GameObject particleBulletHitZombieSpitPrefab;
    public GameObject particleBulletTrailPrefab;
    public GameObject particleBulletTrailTranquilizerPrefab;
    public GameObject particleBulletTrailTaserPrefab;
    public GameObject particleBulletTrailShrinkRayPrefab;
    public GameObject particleBulletTrailFreezeRayPrefab;
    public GameObject particleBulletTrailZombieSpitPrefab;
    public GameObject particleBulletTrailGhostBlasterPrefab;
    public GameObject particleBulletTrailClearPrefab;
    public GameObject particleElectrocutionPrefab;
    public GameObject particleExplosionPrefab;
    public GameObject particleExplosionBigPrefab;
    public GameObject particleExplosionHugePrefab;
    public GameObject particleExplosionRidiculousPrefab;
    public GameObject particleExplosionEMPPrefab;
    public GameObject particleExplosionDizzyPrefab;
    public GameObject particleFirePrefab;
    public GameObject particleFireBarrelPrefab;
    public GameObject particleFireExtinguisherPrefab;
    public GameObject particleFlamethrowerPrefab;
    public GameObject particleWaterSprayPrefab;
    public GameObject particleLeafBlowerPrefab;
    public GameObject particleResearchGunPrefab;
    public GameObject particleGasPrefab;
    public GameObject particleMeleeTrailPrefab;
    public GameObject particleMusicNotesPrefab;
    public GameObject particleObjectDestroyedPrefab;
    public GameObject particleObjectDestroyedSmokePrefab;
    public GameObject particleSecurityCamBeamPrefab;
    public GameObject particleSecurityCamBeam2Prefab;
    public GameObject particleSecurityCamBeam3Prefab;
    public GameObject particleSecurityCamBeam4Prefab;
    public GameObject particleSecurityCamBeam5Prefab;
    public GameObject particleSecurityCamBeam6Prefab;
    public GameObject particleSmokePrefab;
    public GameObject particleSmokePuffsPrefab;
    public GameObject particleHackPrefab;
    public GameObject particleHack2Prefab;
    public GameObject particleSpawnPrefab;
    public GameObject particleWallDestroyedPrefab;

    //Nest Transforms
    public Transform agentTransform;
    /// <summary>
    /// Filled in Start from the controller's nest objects, so they are unset until Start has run.
    /// </summary>
    public Transform bulletTransform;
    public Transform explosionTransform;
    public Transform fireTransform;
    public Transform gasTransform;
    public Transform bombsFallingTransform;
    public Transform itemTransform;
    public Transform wreckageTransform;
    public Transform noiseTransform;
    public Transform lightTransform;
    public Transform particleEffectTransform;
    public Transform UIAnimTransform;
    public GameObject ownerPropertyColliderPrefab;
    public GameObject floorPenaltyPrefab;

    public GameObject holePrefab;
    public GameObject holeNetworkPrefab;
    public GameObject waterPrefab;
    public GameObject conveyorBeltPrefab;
    public GameObject conveyorBeltImagePrefab;

    public Material agentsMaterial;
    public Material headPiecesMaterial;
    public Material facialHairsMaterial;
    public Material hairsMaterial;
    public Material bodiesMaterial;
    public Material objectRealsMaterial;
    public Material itemsMaterial;

    public bool setAgentMaterials;
    public bool setObjectRealMaterials;
    public bool setItemMaterials;
    public bool setGunMaterials;
    public bool setMeleeMaterials;

    //REWORKED
    public Material itemOff;
    public Material itemLightUp;

    public Material objectOff;
    public Material objectLightUp;

    public Material gunArm1Off;
    public Material gunArm2Off;
    public Material gunOff;

    public Material gunArm1LightUp;
    public Material gunArm2LightUp;
    public Material gunLightUp;

    public Material meleeArm1Off;
    public Material meleeArm2Off;
    public Material meleeOff;

    public Material meleeArm1LightUp;
    public Material meleeArm2LightUp;
    public Material meleeLightUp;

    //New Item and Object Shaders/Sprites October 2020
    public tk2dSpriteCollectionData objectSprites;
    public tk2dSpriteCollectionData itemSprites;

    //Switchable Shaders/Sprites October 2020
    public Material normalObjectShaderMaterial;
    public Material litObjectShaderMaterial;
    public bool setObjectLightingMaterials;

    public Material normalItemShaderMaterial;
    public Material litItemShaderMaterial;
    public bool setItemLightingMaterials;


    /// <summary>
    /// Awake runs before Start, so gc and gr are cached here for the pool setup and nest lookups
    /// that follow.
    /// </summary>
    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        tr = transform;
        go = gameObject;
    }

    // Use this for initialization
    void Start()
    {

        //Spawn a bunch of objects for object pooling/recycling
        bulletPrefab.CreatePool(30);
        // Pool sizes are fixed counts per prefab; the common bullet types get 30 and rarer weapon
        // bullets 5.
        bulletNormalPrefab.CreatePool(30);
        bulletShotgunPrefab.CreatePool(30);
        bulletWaterPrefab.CreatePool(30);
        bulletFireExtinguisherPrefab.CreatePool(30);
        bulletLeafBlowerPrefab.CreatePool(30);
        bulletResearchGunPrefab.CreatePool(30);
        bulletFirePrefab.CreatePool(30);
        bulletTaserPrefab.CreatePool(5);
        bulletWaterPistolPrefab.CreatePool(5);
        bulletFreezeRayPrefab.CreatePool(5);
        bulletShrinkPrefab.CreatePool(5);
        bulletZombieSpitPrefab.CreatePool(5);
        bulletRocketPrefab.CreatePool(5);
        bulletTranquilizerPrefab.CreatePool(5);
        bulletGhostBlasterPrefab.CreatePool(5);

        explosionPrefab.CreatePool(10);
        firePrefab.CreatePool(50);
        gasPrefab.CreatePool(20);

        itemPrefab.CreatePool(50);
        factoryObjectPrefab.CreatePool(30);
        wreckagePrefab.CreatePool(100);
        // 400 pooled instances of wreckage2Prefab are created up front, so this one line has the
        // largest startup cost among the pools.
        wreckage2Prefab.CreatePool(400);

        noisePrefab.CreatePool(100);
        dangerPrefab.CreatePool(60);
        dangerBoxColliderPrefab.CreatePool(20);
        floorDecalPrefab.CreatePool(50);

        lightTempPrefab.CreatePool(80);
        lightTemp2Prefab.CreatePool(80);

        uiAnimPrefab.CreatePool(10);
        statusTextPrefab.CreatePool(40);
        talkTextPrefab.CreatePool(15);
        objectInfoPrefab.CreatePool(15);
        dizzyStarsPrefab.CreatePool(30);
        dizzyBStarsPrefab.CreatePool(30);
        stateIndicatorPrefab.CreatePool(20);

        soundHelperPrefab.CreatePool(50);

        statusEffectDisplayPiecePrefab.CreatePool(10);

        // Particle pools run from 1 (ooze explosion) to 48 (second security-cam beam); blood-hit
        // and common weapon effects get 30.
        particleAirParticlesPrefab.CreatePool(10);
        particleBloodExplosionPrefab.CreatePool(10);
        particleBloodExplosionGhostPrefab.CreatePool(5);
        particleBloodHitPrefab.CreatePool(30);
        particleBloodHitMedPrefab.CreatePool(30);
        particleBloodHitLargePrefab.CreatePool(30);
        particleBloodHitYellowPrefab.CreatePool(30);
        particleBloodHitYellowMedPrefab.CreatePool(30);
        particleBloodHitYellowLargePrefab.CreatePool(30);
        particleBloodTrailPrefab.CreatePool(10);
        particleSlimeExplosionPrefab.CreatePool(5);
        particleOozeExplosionPrefab.CreatePool(1);
        particleWaterExplosionPrefab.CreatePool(5);
        particleBulletHitPrefab.CreatePool(30);
        particleBulletHitTranquilizerPrefab.CreatePool(10);
        particleBulletHitTaserPrefab.CreatePool(10);
        particleBulletHitShrinkRayPrefab.CreatePool(10);
        particleBulletHitFreezeRayPrefab.CreatePool(10);
        particleBulletHitZombieSpitPrefab.CreatePool(10);
        particleBulletTrailPrefab.CreatePool(10);
        particleBulletTrailTranquilizerPrefab.CreatePool(10);
        particleBulletTrailTaserPrefab.CreatePool(10);
        particleBulletTrailShrinkRayPrefab.CreatePool(10);
        particleBulletTrailFreezeRayPrefab.CreatePool(10);
        particleBulletTrailZombieSpitPrefab.CreatePool(10);
        particleBulletTrailGhostBlasterPrefab.CreatePool(5);
        particleBulletTrailClearPrefab.CreatePool(10);
        particleElectrocutionPrefab.CreatePool(10);
        particleExplosionPrefab.CreatePool(10);
        particleExplosionEMPPrefab.CreatePool(10);
        particleExplosionDizzyPrefab.CreatePool(10);
        particleFirePrefab.CreatePool(30);
        particleFireExtinguisherPrefab.CreatePool(20);
        particleFlamethrowerPrefab.CreatePool(30);
        particleWaterSprayPrefab.CreatePool(30);
        particleLeafBlowerPrefab.CreatePool(30);
        particleResearchGunPrefab.CreatePool(30);
        particleGasPrefab.CreatePool(30);
        particleMeleeTrailPrefab.CreatePool(20);
        particleObjectDestroyedPrefab.CreatePool(20);
        particleSecurityCamBeamPrefab.CreatePool(30);
        particleSecurityCamBeam2Prefab.CreatePool(48);
        particleSecurityCamBeam3Prefab.CreatePool(30);
        particleSecurityCamBeam4Prefab.CreatePool(30);
        particleSecurityCamBeam5Prefab.CreatePool(30);
        particleSecurityCamBeam6Prefab.CreatePool(30);
        particleObjectDestroyedSmokePrefab.CreatePool(20);
        particleSmokePrefab.CreatePool(10);
        particleSmokePuffsPrefab.CreatePool(5);
        particleHackPrefab.CreatePool(5);
        particleHack2Prefab.CreatePool(5);
        particleSpawnPrefab.CreatePool(10);
        particleWallDestroyedPrefab.CreatePool(20);

        // Nest transforms are read only after the pools are made; each comes from a GameController
        // nest object that must already exist.
        agentTransform = gc.agentsNest.transform;
        bulletTransform = gc.bulletsNest.transform;
        explosionTransform = gc.explosionsNest.transform;
        fireTransform = gc.firesNest.transform;
        gasTransform = gc.gasesNest.transform;
        bombsFallingTransform = gc.bombsFallingNest.transform;
        itemTransform = gc.itemsNest.transform;
        wreckageTransform = gc.wreckageNest.transform;
        noiseTransform = gc.noisesNest.transform;
        lightTransform = gc.lightsNest.transform;
        particleEffectTransform = gc.particleEffectsNest.transform;
        // GameObject.Find returns null when no active object named "UIAnimNest" exists, and
        // reading .transform on that throws, so the scene must contain it.
        UIAnimTransform = GameObject.Find("UIAnimNest").transform;
    }

    //Spawn New Agent and attach AgentController
    public Agent SpawnAgent(Vector3 agentPos, string agentType, int playerColor)
    {
        // Player-agent overload: passes multPlayer true and the given playerColor, leaves every
        // other option at its default.
        Agent myAgent = SpawnAgent(agentPos, null, agentType, 0, null, true, string.Empty, null, playerColor, null);
        return myAgent;
    }
    /// <summary>
    /// Minimal NPC overload with no spawn type, no assigned object and playerColor 0.
    /// </summary>
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType)
    {
        Agent myAgent = SpawnAgent(agentPos, agentSource, agentType, 0, null, false, string.Empty, null, 0, null);
        return myAgent;
    }

    /// <summary>
    /// A spawnType that is neither empty nor null makes the full method call ActionsAfterAgentSpawn
    /// at the end.
    /// </summary>
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType, string spawnType, Agent cameFromAgent)
    {
        Agent myAgent = SpawnAgent(agentPos, agentSource, agentType, 0, null, false, spawnType, cameFromAgent, 0, null);
        return myAgent;
    }

    /// <summary>
    /// Needed for "ObjectAgent" spawns without a fire, since the full method reads
    /// assignedObjectReal.owner then.
    /// </summary>
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType, ObjectReal assignedObjectReal)
    {
        Agent myAgent = SpawnAgent(agentPos, agentSource, agentType, 0, assignedObjectReal, false, string.Empty, null, 0, null);
        return myAgent;
    }

    /// <summary>
    /// Passing a fire skips the assignedObjectReal branch for object agents.
    /// </summary>
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType, Fire assignedFire)
    {
        Agent myAgent = SpawnAgent(agentPos, agentSource, agentType, 0, null, false, string.Empty, null, 0, assignedFire);
        return myAgent;
    }

    /// <summary>
    /// A non-zero fromPreviousLevel skips SetupAgentStats so a carried-over agent keeps its stats.
    /// </summary>
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType, int fromPreviousLevel)
    {
        Agent myAgent = SpawnAgent(agentPos, agentSource, agentType, fromPreviousLevel, null, false, string.Empty, null, 0, null);
        return myAgent;
    }

    //Spawn New Agent and attach AgentController
    public Agent SpawnAgent(Vector3 agentPos, PlayfieldObject agentSource, string agentType, int fromPreviousLevel, ObjectReal assignedObjectReal,
        bool multPlayer, string spawnType, Agent cameFromAgent, int playerColor, Fire assignedFire)
    {
        // On a client outside HomeBase the spawn is delegated to the server and null is returned,
        // so callers must handle a null Agent. A null cameFromAgent sends NetworkInstanceId.Invalid.
        if (!gc.serverPlayer && gc.levelType != "HomeBase")
        {
            // Only position, the source agent's net ID, the type and the spawn type reach the
            // server; assignedObjectReal, assignedFire, playerColor and fromPreviousLevel are not
            // sent.
            gc.playerAgent.objectMult.CallCmdSpawnAgent(agentPos, cameFromAgent != null ? cameFromAgent.objectNetID : NetworkInstanceId.Invalid, agentType, spawnType);
            return null;
        }

        // The z component is dropped, so all agents spawn on the z = 0 plane whatever the caller
        // passed.
        Vector3 pureAgentPos = new Vector3(agentPos.x, agentPos.y, 0);
        bool isObjectAgent = false;
        GameObject agentPrefab1 = agentPrefab;

        // Picks the object-agent prefab and marks the spawn as an object agent for the later
        // branches.
        if (agentType == "ObjectAgent")
        {
            agentPrefab1 = objectAgentPrefab;
            isObjectAgent = true;
        }

        // A non-zero playerColor forces the normal agent prefab but leaves isObjectAgent
        // unchanged; "ObjectAgent" with playerColor 2 uses agentPrefab yet still takes the
        // object-agent branches.
        if (playerColor != 0)
        {
            agentPrefab1 = agentPrefab;
        }

        GameObject newAgent = null;
        if (gc.agentPools)
        {
            // The pooled path chooses by agentType and ignores agentPrefab1 and the 270-degree
            // rotation used below.
            newAgent = gc.poolsScene.SpawnAgent(agentType, pureAgentPos);
        }
        else
        {
            // Rotated 270 degrees around z.
            newAgent = Instantiate(agentPrefab1, pureAgentPos, Quaternion.Euler(0, 0, 270)) as GameObject;
        }

        Agent agentController = newAgent.GetComponent<Agent>();

        // For agentType "Hologram" and UID 7 the GameObject is named "Hologram (7)".
        newAgent.name = agentType + " (" + agentController.UID + ")";
        agentController.NetworkagentName = agentType;
        //Copy custom character if custom is selected and vendor is cloning
        if (agentType == "Custom" && cameFromAgent != null && cameFromAgent.customCharacterData != null)
        {
            // Only a "Custom" agent cloned from one that carries customCharacterData gets that
            // data; otherwise the field keeps whatever the new instance had.
            agentController.customCharacterData = cameFromAgent.customCharacterData;
        }

        agentController.NetworkobjectName = agentType;
        //if multiplayer agent
        if (playerColor != 0)
        {
            //use as ID for v4 team based gameplay, player 1, 2, 3, 4.. etc.
            agentController.NetworkplayerColor = playerColor;
        }

        // Cleared for every spawn, player or not.
        agentController.mult_NotPlayer = false;

        //Set the chunk Controller Starting Position
        agentController.NetworkstartingChunk = 0;
        // Read from the agent's transform, which by now holds the spawn position with z = 0.
        agentController.NetworkstartingPosition = agentController.tr.position;
        agentController.startingChunkReal = null;
        agentController.hasStartingChunkReal = false;
        agentController.npcFromPreviousLevel = fromPreviousLevel;
        // Resets traversal to "Normal" before any type-specific setup runs.
        agentController.SetTraversable("Normal");

        //Side Quests reset
        agentController.curQuest = null;
        // All quest links are cleared so the agent starts with none, whether it came from a prefab
        // or a pool.
        agentController.questGiverQuest = null;
        agentController.questEnderQuest = null;
        agentController.killForQuest = null;
        agentController.rescueForQuest = null;

        // Interests are set up here, before the relationship lists are built further down.
        Relationships agentRelationships = agentController.GetComponent<Relationships>();
        //populates their relationships with other agents that are in the level.
        agentRelationships.SetupInterests();

        //Disable Interaction Helper for Non-Player, when not Player (multiplayer)
        if (!multPlayer)
        {
            if (!isObjectAgent)
            {
                // Only non-player, non-object agents lose their InteractionHelper child; Find
                // throws at .gameObject if that child is missing.
                agentController.transform.Find("InteractionHelper").gameObject.SetActive(false);
            }
        }

        // Post-increment: with agentCount at 5 this agent gets ID 5 and the counter becomes 6.
        agentController.agentID = gc.agentCount++;


        if (!isObjectAgent)
        {
            // Marks the sprite colours for refresh; object agents have no such flag set here.
            agentController.objectSprite.agentColorDirty = true;
        }

        if (fromPreviousLevel == 0 && !multPlayer && !isObjectAgent)
        {
            // Stats are rolled only for fresh NPCs: not carried over, not a player, not an object
            // agent.
            agentController.SetupAgentStats(string.Empty);
        }

        // JustSpawned runs as a coroutine on the agent itself, so it stops if the agent is
        // disabled.
        agentController.StartCoroutine(agentController.JustSpawned());

        if (isObjectAgent)
        {
            // Precondition: an object agent spawned without a fire must be given
            // assignedObjectReal, or reading .owner throws.
            if (assignedFire == null)
            {
                //only used if Normal Statues move! unlikely now
                agentController.assignedObjectReal = assignedObjectReal;
                agentController.ownerID = assignedObjectReal.owner;
            }
        }

        if (agentType == "Hologram")
        {
            // Holograms get a fixed hologramTime of 30.
            agentController.hologramTime = 30;
        }

        // Both relationship lists are built immediately, while the pairwise links with other
        // agents wait a frame in SetRelsLate, started on this spawner.
        agentRelationships.SetupRelationshipList();
        agentRelationships.SetupRelationshipList2();
        StartCoroutine(SetRelsLate(agentController, agentRelationships));

        //Start up AgentBrains 
        if (!multPlayer)
        {
            // Brain start delay defaults to the level's total AI speed offset.
            float StartBrainSpeed = gc.loadLevel.totalAISpeedOffset;

            // Agents from a Gravestone source, and PoliceBox or InstallMalware spawns, get zero
            // delay, but only after load; before gc.loadComplete the full offset is used anyway.
            if (agentSource != null && agentSource.objectName == "Gravestone")
            {
                StartBrainSpeed = 0;
            }

            if (spawnType == "PoliceBox" || spawnType == "InstallMalware")
            {
                StartBrainSpeed = 0;
            }

            // startedBrain stops a second StartBrain coroutine from being launched for an agent
            // that already has one.
            if (!agentController.brainUpdate.startedBrain)
            {
                if (gc.loadComplete) //After load
                    StartCoroutine(agentController.GetComponent<BrainUpdate>().StartBrain(StartBrainSpeed));
                else //before level load complete
                    StartCoroutine(agentController.GetComponent<BrainUpdate>().StartBrain(gc.loadLevel.totalAISpeedOffset));
            }
        }



        // Brain is activated for every spawned agent, player ones included.
        agentController.SetBrainActive(true);

        // Marks wall data dirty with an argument of 1.5 so the new agent is taken into account.
        gc.tileInfo.DirtyWalls(1.5f);
        //check if multiplayer and additional agents spawned need to be prepared for relationships
        //Might be unnecessary with the extra server agents and server player
        if (gc.multiplayerMode && !multPlayer)
        {
            // In multiplayer each of players 2 to 4 gets its relationship entry once, tracked by
            // the didSetRelPlayer flags.
            if (!agentController.objectMultExtra.didSetRelPlayer2)
            {
                agentController.objectMultExtra.SetRelPlayer(2, 4);
            }
            if (!agentController.objectMultExtra.didSetRelPlayer3)
            {
                agentController.objectMultExtra.SetRelPlayer(3, 4);
            }
            if (!agentController.objectMultExtra.didSetRelPlayer4)
            {
                agentController.objectMultExtra.SetRelPlayer(4, 4);
            }
            if (gc.serverPlayer && gc.levelType != "HomeBase")
            {
                // Network spawning happens only for non-player agents on the server outside
                // HomeBase, and only inside multiplayer mode.
                NetworkServer.Spawn(newAgent);
            }

        }

        //Make sure to always call CTOR last
        if (spawnType != string.Empty && spawnType != null)
            ActionsAfterAgentSpawn(agentController, agentSource, cameFromAgent, spawnType);

        // After each server spawn in multiplayer, network visibility for all objects is
        // recalculated.
        if (gc.serverPlayer && gc.multiplayerMode)
            gc.playerAgent.networkVisibilityPlayer.RefreshAll();


        // The flag is cleared before RecycleStart so the recycle start runs once per spawn.
        if (agentController.recyclingAgent)
        {
            agentController.recyclingAgent = false;
            agentController.RecycleStart();
        }

        return agentController;
    }


    /// <summary>
    /// Seeds both directions of the relationship between the new agent and each existing agent;
    /// settingRelsLate is true for the whole wait.
    /// </summary>
    IEnumerator SetRelsLate(Agent agent, Relationships rel)
    {
        agent.settingRelsLate = true;
        // One-frame delay always happens, so relationships never exist during the spawn frame
        // itself.
        yield return null;

        //we don't want to spawn in default relationships because the client won't know that
        //if it's a new agent, so we delay it a frame until the client gets the sync transform packet
        //with our new player.
        if (gc.serverPlayer && agent.playerColor != 0 && !agent.localPlayer)
        {
            // For remote player agents on the server this waits with no time limit until
            // readyToEnterLevel is set.
            while (!agent.readyToEnterLevel)
                yield return null;
        }

        // Links are made both ways: with three other agents in the list, six
        // SetupRelationshipOriginal calls are made.
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            Agent otherAgent = gc.agentList[i];
            if (agent != otherAgent)
            {
                rel.SetupRelationshipOriginal(otherAgent);
                otherAgent.relationships.SetupRelationshipOriginal(agent);
            }
        }

        // Cleared only after every pair has been set up.
        agent.settingRelsLate = false;
    }

    /// <summary>
    /// Unlike SetRelsLate, the wait happens only for non-local player agents, and relationships are
    /// seeded only for "Transforming" or an empty type; any other type only dirties walls.
    /// </summary>
    IEnumerator SetRelsLate2(string transformationType, Agent myAgent)
    {
        myAgent.settingRelsLate = true;

        //Delay it a frame, so we can spawn a new player agent on their new entering level
        if (myAgent.playerColor != 0 && !myAgent.localPlayer)
        {
            yield return null;

            while (!myAgent.readyToEnterLevel)
                yield return null;
        }


        if (transformationType == "Transforming" || transformationType == string.Empty)
        {
            Relationships myAgentRelationship = myAgent.GetComponent<Relationships>();

            for (int i = 0; i < gc.agentList.Count; i++)
            {
                Agent otherAgent = gc.agentList[i];
                if (myAgent != otherAgent)
                {
                    myAgentRelationship.SetupRelationshipOriginal(otherAgent);
                    otherAgent.relationships.SetupRelationshipOriginal(myAgent);
                }
            }

            // The danger checks run as a coroutine on this spawner, not on the agent.
            this.StartCoroutine(myAgent.SpawnDangerMajorMinorLateMoreChecks());
        }

        // Walls are dirtied here with no argument, whatever the transformation type.
        gc.tileInfo.DirtyWalls();


        myAgent.settingRelsLate = false;
    }

    /// <summary>
    /// Forwards with an empty transformationType.
    /// </summary>
    public void TransformAgent(Agent myAgent, string agentType)
    {

        TransformAgent(myAgent, agentType, string.Empty);
    }

}
