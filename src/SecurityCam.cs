/*
 * Runs a wall-mounted security camera that sweeps a field of view, detects agents and either
 * raises an alarm or cues turrets linked to it. Awake and RecycleAwake call SetVars; Start hands
 * off to StartLate, which waits for level setup, mounts the camera against its wall and, on the
 * server, picks Noise or Turret mode and starts the MyUpdate loop. MyUpdate fills agentsInView
 * every 0.1 seconds, and both the alarms and the beam colour read it. ObjectUpdate sweeps the
 * camera and redraws one beam per call. Clients relay changes through ObjectAction strings, and
 * the server mirrors particle changes back the same way.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class SecurityCam : ObjectReal
{
    public Agent opponent;
    /// <summary>
    /// Only reset in RevertAllVars within this class.
    /// </summary>
    public int stage;
    public float timeToNextStage;

    /// <summary>
    /// Which agents the camera reacts to; MyUpdate handles "NonOwners", "Owners" and "Everyone",
    /// and any other value lets no agent pass its filter.
    /// </summary>
    [SyncVar]
    public string targets;

    /// <summary>
    /// Physics2D.Linecast uses this mask in HasLOSObjectNormal; any collider on these layers
    /// between camera and agent blocks sight.
    /// </summary>
    public LayerMask myLayerMaskEfficient; //needed for Physics2D.LineCast
    /// <summary>
    /// Reused buffer for RaycastNonAlloc in FindStoppingPoint, so at most 20 hits per beam are
    /// examined.
    /// </summary>
    private RaycastHit2D[] hitsAlloc;
    /// <summary>
    /// Drives every beam loop and must match the number of "BeamN" children found in SetVars.
    /// </summary>
    public int numBeams;

    /// <summary>
    /// Centre of the sweep. The server sets it in StartLate and the sweep runs from 45 degrees
    /// below it to 45 degrees above it.
    /// </summary>
    [SyncVar]
    public float initialRotation;

    public bool rotatingCamera;

    [SyncVar]
    public string securityType; //can be set to "Noise" in which case this security camera makes a loud noise when breached, or "Turret" in which case it aims a turret at the breacher

    /// <summary>
    /// Whether the last MyUpdate pass saw anyone, so beams are rebuilt only when that changes.
    /// </summary>
    private bool agentsPreviouslyInView;
    public List<Agent> agentsInView = new List<Agent>();
    /// <summary>
    /// Turrets sharing this camera's chunk (or non-zero sector) and extraVar; built on the server
    /// only in StartLate.
    /// </summary>
    public List<Turret> turrets = new List<Turret>();

    /// <summary>
    /// Per-beam particle objects, their transforms and systems, kept parallel by index with beam.
    /// </summary>
    public List<GameObject> particles = new List<GameObject>();
    public List<Transform> particlesTr = new List<Transform>();
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();

    public List<Transform> beam = new List<Transform>();
    public List<Transform> beamDirHelper = new List<Transform>();
    public List<Movement> beamMovement = new List<Movement>();
    public List<int> beamDirection = new List<int>();
    /// <summary>
    /// Seconds until another alarm may fire; MyUpdate sets it to 1 on a sighting and ObjectUpdate
    /// counts it down by Time.deltaTime.
    /// </summary>
    public float countdownToNoise;
    /// <summary>
    /// Agents closer than this are ignored, and beams start this far out from the camera.
    /// </summary>
    public float blindSpotDistance;
    /// <summary>
    /// Client-side copy of "someone is in view", set from the server's RemoveThenSpawnParticles
    /// message and used to pick the beam effect.
    /// </summary>
    public bool spottedSomeone;

    [SyncVar]
    public int cameraTurningState; //0 = Turn to One extreme, 1 = Pause, 2 = Turn to Other extreme, 3 = Pause

    /// <summary>
    /// Current sweep angle in degrees, written to tr.localEulerAngles by RotateCamera.
    /// </summary>
    public float zRot;
    /// <summary>
    /// Accumulates pause time at each end of the sweep; only the server advances it.
    /// </summary>
    public float pauseTime;

    /// <summary>
    /// Set when the RogueVision challenge is active; beams are then hidden until rogueVisionSeen is
    /// true.
    /// </summary>
    public bool rogueVisionOn;

    public LayerMask myLayerMask; //needed for Physics2D.RaycastNonAlloc on the beams
    /// <summary>
    /// Output of FindStoppingPoint, the beam length, read right after by FindParticleShape.
    /// </summary>
    public float stoppingPointDistance;

    /// <summary>
    /// Frame counter that picks which single beam FindParticleShape updates on a given ObjectUpdate
    /// call.
    /// </summary>
    private int particleShapeTimer;

    /// <summary>
    /// Sets defaults and collects the beam child transforms Beam0..Beam7, each needing a
    /// "BeamDirHelper" child and a Movement component. It appends to the beam lists, so those lists
    /// must be empty beforehand; RevertAllVars supplies empty ones for recycled instances.
    /// </summary>
    public void SetVars()
    {
        numBeams = 8;

        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        shiftAmountEW = 0.2f;
        shiftAmountN = 0.36f;
        noShadow = true;
        hackable = true;
        attachedToWall = true;

        hazardType = "NoFlee";

        timeToNextStage = 3f;

        targets = "NonOwners";

        // Allocated once here so FindStoppingPoint does not allocate per raycast.
        hitsAlloc = new RaycastHit2D[20];

        // A single hit of at least 15 damage destroys the camera (see DamagedObject).
        damageThreshold = 15;

        blindSpotDistance = 0.96f;

        if (gc.levelType == "Tutorial")
        {
            spawnChanceSpecial = false;
        }
        else
        {
            spawnChanceSpecial = true;
        }

        for (int i = 0; i < numBeams; i ++)
        {
            beam.Add(tr.Find("Beam" + i).transform);
            beamDirHelper.Add(beam[i].Find("BeamDirHelper").transform);
            beamMovement.Add(beam[i].GetComponent<Movement>());
            beamDirection.Add(0);
        }

        rotatingCamera = true;

        electronic = true;
        aimAtObject = true;
        attractAutoAim = true;

        hasUpdate = true;
    }

    /// <summary>
    /// Returns the object to a blank state for recycling. Particles are removed first, while the
    /// particle lists still hold their entries, because RemoveParticles walks them by index; with
    /// fadeParticles false they are recycled at once rather than faded.
    /// </summary>
    public override void RevertAllVars()
    {
        base.RevertAllVars();

        RemoveParticles(false, false);

        opponent = null;
        stage = 0;

        // Fresh lists so the next SetVars fills them from scratch instead of appending after old
        // entries.
        agentsInView = new List<Agent>();
        turrets = new List<Turret>();
        particles = new List<GameObject>();
        particlesTr = new List<Transform>();
        particleSystems = new List<ParticleSystem>();
        beam = new List<Transform>();
        beamDirHelper = new List<Transform>();
        beamMovement = new List<Movement>();
        beamDirection = new List<int>();

        initialRotation = 0;
        securityType = string.Empty;
        agentsPreviouslyInView = false;
        countdownToNoise = 0;
        spottedSomeone = false;
        cameraTurningState = 0;
        zRot = 0;
        pauseTime = 0;
        rogueVisionOn = false;
        stoppingPointDistance = 0;

        // Stops MyUpdate and any fade coroutines, so a recycled camera doesn't run two detection
        // loops once StartLate starts a new one.
        StopAllCoroutines();
    }

    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    /// <summary>
    /// A camera on dangerous ground, a conveyor belt or a hole is removed before StartLate is ever
    /// started.
    /// </summary>
    protected override void Start()
    {
        base.Start();

        TileData td = gc.tileInfo.GetTileData(tr.position);
        if (td.dangerousToWalk || td.conveyorBelt || td.hole)
        {
            RemoveMe();
            return;
        }

        StartCoroutine(StartLate());
    }

    /// <summary>
    /// Waits for gc.loadLevel.startedSetupMore so the turrets and wall tiles it inspects exist. The
    /// server then chooses the mode, starts MyUpdate and places the camera; clients only restore
    /// the sweep pose from synced values.
    /// </summary>
    IEnumerator StartLate()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        objectHitbox.offset = new Vector2 (0.16f, 0);
        objectHitbox.size = new Vector2 (0.8f, 0.8f);

        SetupBeams();

        if (gc.serverPlayer)
        {
            // Any turret in the same chunk, or in the same non-zero sector, with a matching
            // extraVar switches the camera to Turret mode; sector 0 never counts as shared.
            securityType = "Noise"; //by default, if there are no turrets in the level, the security camera makes a loud noise
            //now search for turrets:
            foreach (ObjectReal or in gc.objectRealList)
            {
                if (or.objectName == "Turret")
                {
                    if (or.startingChunk == startingChunk ||
                        (or.startingSector == startingSector && startingSector != 0))
                    {
                        if (or.extraVar == extraVar)
                        {
                            securityType = "Turret";
                            break;
                        }
                    }
                }
            }

            if (gc.serverPlayer)
            {
                // Turns the camera on, which makes functional true and spawns the beams through
                // SwitchOn.
                MakeFunctional();
            }

            // Gathers the linked turrets using the same chunk/sector/extraVar test as the mode
            // check above, so Turret mode implies a non-empty list.
            StartCoroutine(SpawnObjectAgentAtStart());

            //now setup the list of turrets:
            for (int i = 0; i < gc.objectRealList.Count; i++)
            {
                if (gc.objectRealList[i].objectName == "Turret")
                {
                    if (gc.objectRealList[i].startingChunk == startingChunk ||
                        (gc.objectRealList[i].startingSector == startingSector && startingSector != 0))
                    {
                        if (gc.objectRealList[i].extraVar == extraVar)
                        {
                            turrets.Add((Turret)gc.objectRealList[i]);
                        }
                    }
                }
            }

            // The detection loop runs on the server only; clients learn results through
            // RemoveThenSpawnParticles messages.
            StartCoroutine(MyUpdate());

            tk2dTileMap tileMap = gc.tileInfo.tilemapWalls;
            int tileX = 0;
            int tileY = 0;
            // Looks up the wall tile just below the camera, whose left and right neighbours decide
            // corner placement.
            tileMap.GetTileAtPosition(new Vector2(tr.position.x, tr.position.y - 0.16f), out tileX, out tileY);
            // Faces the camera away from its wall. For "N" with a wall tile to the left it turns
            // to 45 degrees and shifts 0.16 left and down, so it looks diagonally out of the
            // corner. "E" and "W" only rotate and shift 0.16 horizontally.
            switch (direction)
            {
                case "N":
                    tr.rotation = Quaternion.Euler(0, 0, 90);
                    if (gc.tileInfo.tileArray[tileX - 1, tileY].wallMaterial != wallMaterialType.None) //is the wall at the left
                    {
                        tr.rotation = Quaternion.Euler(0, 0, 45);
                        tr.position = new Vector3(tr.position.x - 0.16f, tr.position.y - 0.16f, tr.position.z);
                    }
                    else if (gc.tileInfo.tileArray[tileX + 1, tileY].wallMaterial != wallMaterialType.None) //is the wall at the right
                    {
                        tr.rotation = Quaternion.Euler(0, 0, 135);
                        tr.position = new Vector3(tr.position.x + 0.16f, tr.position.y - 0.16f, tr.position.z);
                    }
                    else
                    {
                        tr.position = new Vector3(tr.position.x, tr.position.y - 0.16f, tr.position.z);
                    }
                    break;
                case "S":
                    tr.rotation = Quaternion.Euler(0, 0, 270);
                    if (gc.tileInfo.tileArray[tileX - 1, tileY].wallMaterial != wallMaterialType.None) //is the wall at the left
                    {
                        tr.rotation = Quaternion.Euler(0, 0, 315);
                        tr.position = new Vector3(tr.position.x - 0.16f, tr.position.y + 0.14f, tr.position.z);
                    }
                    else if (gc.tileInfo.tileArray[tileX + 1, tileY].wallMaterial != wallMaterialType.None) //is the wall at the right
                    {
                        tr.rotation = Quaternion.Euler(0, 0, 225);
                        tr.position = new Vector3(tr.position.x + 0.16f, tr.position.y + 0.14f, tr.position.z);
                    }
                    else
                    {
                        tr.position = new Vector3(tr.position.x, tr.position.y + 0.14f, tr.position.z);
                    }
                    break;
                case "E":
                    tr.rotation = Quaternion.Euler(0, 0, 0);
                    tr.position = new Vector3(tr.position.x - 0.16f, tr.position.y, tr.position.z);
                    break;
                case "W":
                    tr.rotation = Quaternion.Euler(0, 0, 180);
                    tr.position = new Vector3(tr.position.x + 0.16f, tr.position.y, tr.position.z);
                    break;
            }

            if (gc.serverPlayer)
            {
                // Only the server writes the synced centre angle; clients receive it.
                initialRotation = tr.eulerAngles.z;
            }

            // zRot starts at the centre, so with state 0 the first RotateCamera calls sweep
            // downward from initialRotation toward initialRotation - 45.
            zRot = tr.eulerAngles.z;
            if (rotatingCamera)
            {
                tr.rotation = Quaternion.Euler(0, 0, initialRotation + 45f);
            }
            else
            {
                spr.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
        }
        else
        {
            //when configuring on the client instead
            //these only matter if a new client connects after rotatingCamera was enabled,
            //as the Rpc that sets it will only do it on Host and existing Clients
            if (cameraTurningState == 0 || cameraTurningState == 1)
            {
                tr.eulerAngles = new Vector3(0, 0, initialRotation - 45f);
            }
            else
            {
                tr.eulerAngles = new Vector3(0, 0, initialRotation + 45f);
            }
            zRot = tr.eulerAngles.z;
        }

        // curPosition is the origin that FindStoppingPoint and FindParticleShape use for beam
        // raycasts and placement.
        curPosition = tr.position;
        if (gc.challenges.Contains("RogueVision"))
        {
            rogueVisionOn = true;
        }

        SetTileOwner();
    }

    /// <summary>
    /// Close interaction; agents with the NoTechSkill trait are refused with a line of dialogue,
    /// and a broken camera shows nothing.
    /// </summary>
    public override void Interact(Agent agent)
    {
        base.Interact(agent);

        if (!isBroken())
        {
            if (interactingAgent.statusEffects.hasTrait("NoTechSkill"))
            {
                interactingAgent.SayDialogue("CantUseTech");
                StopInteraction();
                return;
            }

            ShowObjectButtons();
        }
    }

    /// <summary>
    /// Remote interaction (interactingFar) runs a "Hacking" operation first; FinishedOperating then
    /// opens the hack menu.
    /// </summary>
    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);

        StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2, false, "Hacking"));
    }

    /// <summary>
    /// Called when an operating bar completes. Far interactions open the hack menu. A close
    /// "TurningOffSecurityCam" attempt rolls FindDisarmPercentage(true): success turns the camera
    /// off (via the server when on a client), failure triggers FailToDisable.
    /// </summary>
    public override void FinishedOperating()
    {
        if (interactingAgent.interactionHelper.interactingFar)
        {
            ShowObjectButtons();
        }
        else
        {
            if (operatingBarType == "TurningOffSecurityCam")
            {
                if (gc.percentChance(FindDisarmPercentage(true)))
                {
                    if (gc.serverPlayer)
                    {
                        MakeNonFunctional(null);
                    }
                    else
                    {
                        interactingAgent.objectMult.ObjectAction(objectNetID, "TurnCameraOff");
                    }
                    StopInteraction();
                }
                else
                {
                    FailToDisable();
                    StopInteraction();
                }
            }
        }
    }

    /// <summary>
    /// buttons and buttonsExtra are filled in step, one extra string per button, so " *" marks
    /// whichever of the three target modes is current.
    /// </summary>
    public override void DetermineButtons()
    {
        base.DetermineButtons();

        if (interactingAgent.interactionHelper.interactingFar)
        {
            if (functional)
            {
                buttons.Add("TurnCameraOff");
            }
            else
            {
                buttons.Add("TurnCameraOn");
            }
            buttonsExtra.Add(string.Empty);
            buttons.Add("CamerasCaptureOwners");
            if (targets == "Owners")
            {
                buttonsExtra.Add(" *");
            }
            else
            {
                buttonsExtra.Add(string.Empty);
            }
            buttons.Add("CamerasCaptureNonOwners");
            if (targets == "NonOwners")
            {
                buttonsExtra.Add(" *");
            }
            else
            {
                buttonsExtra.Add(string.Empty);
            }
            buttons.Add("CamerasCaptureEveryone");
            if (targets == "Everyone")
            {
                buttonsExtra.Add(" *");
            }
            else
            {
                buttonsExtra.Add(string.Empty);
            }
        }
        else
        {
            buttons.Add("AttemptTurnOffSecurityCam");
            // Shows the disarm chance, e.g. " (50%)" if DetermineLuck returns 50 for an agent
            // without TechExpert.
            buttonsExtra.Add(" (" + FindDisarmPercentage(false) + "%)");
        }
    }

    /// <summary>
    /// Applies the choice locally and, on a client, forwards the same string to the server through
    /// ObjectAction, where the matching case in ObjectAction repeats it.
    /// </summary>
    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);

        switch (buttonText)
        {
            case "TurnCameraOff":
                // On a client, turning off is left to the server, which then broadcasts
                // "RemoveParticles" to clients from RemoveParticles.
                if (gc.serverPlayer)
                {
                    MakeNonFunctional(null);
                }
                else
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "TurnCameraOff");
                }
                RefreshButtons();
                break;
            case "TurnCameraOn":
                // Turning on runs locally on clients too, so the beams appear at once, then the
                // server is told as well.
                MakeFunctional();
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "TurnCameraOn");
                }
                RefreshButtons();
                break;
            case "CamerasCaptureEveryone":
                targets = "Everyone";
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "CamerasCaptureEveryone");
                }
                RefreshButtons();
                break;
            case "CamerasCaptureAllies":
                targets = "Allies";
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "CamerasCaptureAllies");
                }
                RefreshButtons();
                break;
            case "CamerasCaptureEnemies":
                targets = "Enemies";
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "CamerasCaptureEnemies");
                }
                RefreshButtons();
                break;
            case "CamerasCaptureOwners":
                targets = "Owners";
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "CamerasCaptureOwners");
                }
                RefreshButtons();
                break;
            case "CamerasCaptureNonOwners":
                targets = "NonOwners";
                if (!gc.serverPlayer)
                {
                    interactingAgent.objectMult.ObjectAction(objectNetID, "CamerasCaptureNonOwners");
                }
                RefreshButtons();
                break;
            case "AttemptTurnOffSecurityCam":
                // The close disarm attempt; its result is handled in FinishedOperating under the
                // "TurningOffSecurityCam" bar type.
                StartCoroutine(Operating(interactingAgent, null, 2, true, "TurningOffSecurityCam"));
                break;
            default:
                StopInteraction();
                break;
        }
    }

    /// <summary>
    /// Receives string actions sent by clients or by the server. The "...Particles" actions are
    /// server-to-client mirrors and also set functional so the client's state matches.
    /// noMoreObjectActions suppresses the switch for one call and is always cleared afterwards.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);

        if (!noMoreObjectActions)
        {
            switch (myAction)
            {
                case "TurnCameraOff":
                    MakeNonFunctional(null);
                    break;
                case "TurnCameraOn":
                    MakeFunctional();
                    break;
                case "CamerasCaptureEveryone":
                    targets = "Everyone";
                    break;
                case "CamerasCaptureAllies":
                    targets = "Allies";
                    break;
                case "CamerasCaptureEnemies":
                    targets = "Enemies";
                    break;
                case "CamerasCaptureOwners":
                    targets = "Owners";
                    break;
                case "CamerasCaptureNonOwners":
                    targets = "NonOwners";
                    break;
                case "FailToDisable":
                    FailToDisable();
                    break;
                case "SpawnParticles":
                    functional = true;
                    SpawnParticles(false);
                    break;
                case "RemoveParticles":
                    functional = false;
                    RemoveParticles(true, false);
                    break;
                case "RemoveThenSpawnParticles":
                    functional = true;
                    RemoveThenSpawnParticles(extraString);
                    break;
            }
        }

        noMoreObjectActions = false;
    }

    /// <summary>
    /// A failed disarm acts like a sighting: prison doors are flagged, an alarm plays and a noise
    /// of size 4 is spawned at the agent, and ownership consequences go through gc.OwnCheck.
    /// Clients only forward the request.
    /// </summary>
    public void FailToDisable()
    {
        if (gc.serverPlayer)
        {
            ChangeDoorTags();
            gc.audioHandler.Play(this, "SecurityCamSpot");
            gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
            gc.spawnerMain.SpawnNoise(interactingAgent.tr.position, 4, this, "Alarm", interactingAgent);
            gc.OwnCheck(interactingAgent, gameObject, "Security", 0);
        }
        else
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, "FailToDisable");
        }
    }

    public void ToggleFunctional()
    {
        if (functional)
        {
            MakeNonFunctional(null);
        }
        else
        {
            MakeFunctional();
        }
    }

    /// <summary>
    /// Beams are the visible sign that the camera is on; SpawnParticles also tells clients to spawn
    /// theirs.
    /// </summary>
    public void SwitchOn() //when toggled functional
    {
        SpawnParticles(false);
    }

    /// <summary>
    /// Besides hiding the beams, releases every linked turret: its opponent is cleared and this
    /// camera's UID leaves camerasViewing, so turrets stop acting on this camera's sightings.
    /// </summary>
    public void SwitchOff() //when toggled functional or off from server
    {
        RemoveParticles(true, false);
        gc.audioHandler.Stop(this, "SecurityCamTurn");

        //only on security cameras:
        for (int i = 0; i < turrets.Count; i++)
        {
            turrets[i].opponent = null;
            turrets[i].camerasViewing.Remove(UID);
        }
    }

    /// <summary>
    /// The functional guard makes repeat calls harmless: SwitchOn runs only on an off-to-on change.
    /// </summary>
    public override void MakeFunctional()
    {
        base.MakeFunctional();

        if (!functional)
        {
            functional = true;
            SwitchOn();
        }
    }

    /// <summary>
    /// Same guard as MakeFunctional, so SwitchOff runs only on an on-to-off change.
    /// </summary>
    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);

        if (functional)
        {
            functional = false;
            SwitchOff();
        }
    }

    /// <summary>
    /// Base chance is 100 with the TechExpert trait and 50 otherwise; DetermineLuck turns it into
    /// the percentage shown and rolled.
    /// </summary>
    public int FindDisarmPercentage(bool doingCalculation)
    {
        if (interactingAgent.statusEffects.hasTrait("TechExpert"))
        {
            return interactingAgent.DetermineLuck(100, "SecurityCam", doingCalculation);
        }
        else
        {
            return interactingAgent.DetermineLuck(50, "SecurityCam", doingCalculation);   
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    /// <summary>
    /// True when the target lies within 25 degrees of tr.right (a 50-degree cone) and nothing on
    /// myLayerMaskEfficient lies between them. An agent 30 degrees off-axis fails before any
    /// linecast.
    /// </summary>
    public bool HasLOSObjectNormal(PlayfieldObject playfieldObject)
    {
        Vector2 rayDir = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(rayDir, tr.right);
        if (angle < 25) //is within our field of view
        {
            if (Physics2D.Linecast(tr.position, playfieldObject.tr.position, myLayerMaskEfficient))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Casts a ray up to 9 units along beam beamNum and returns the position of the nearest
    /// blocking collider, or Vector2.zero when none blocks. Walls always block; ObjectRealSprite
    /// hits block only for a visible Door, a Window or a blocksView object. The hit distance is
    /// stored in stoppingPointDistance, which stays 9 on no block.
    /// </summary>
    public Vector2 FindStoppingPoint(int beamNum)
    {
        Vector2 checkPos = Vector2.zero;
        // Placing the helper at blindSpotDistance along the beam's local y axis lets the world
        // offset below serve as the beam's direction.
        beamDirHelper[beamNum].localPosition = new Vector3(0, blindSpotDistance, 0);
        checkPos = beamDirHelper[beamNum].position - tr.position; //lets first asume we go from camera to the particle beam location
        int num = Physics2D.RaycastNonAlloc(curPosition, checkPos.normalized, hitsAlloc, 9, myLayerMask); //these point to those directions, and we try until we hit a wall
        float distance = 9;
        Vector2 checkPos2 = Vector2.zero;
        for (int j = 0; j < num; j ++)
        {
            RaycastHit2D hit = hitsAlloc[j];
            if (hit.collider.CompareTag("Wall"))
            {
                Vector3 pos = hit.collider.transform.position;
                if (Vector2.Distance(curPosition, pos) < distance)
                {
                    distance = hit.distance;
                    checkPos2 = pos;
                }
            }
            else if (hit.collider.CompareTag("ObjectRealSprite"))
            {
                bool allowed = false;
                // Sprite colliders sit one or two levels below their ObjectReal, so the
                // grandparent is tried when the parent has none.
                ObjectReal or = hit.collider.transform.parent.GetComponent<ObjectReal>();
                if (or == null)
                {
                    or = hit.collider.transform.parent.transform.parent.GetComponent<ObjectReal>();
                }
                if (or.objectName == "Door" && or.objectSprite.meshRenderer.enabled)
                {
                    allowed = true;
                }
                if (or.objectName == "Window")
                {
                    allowed = true;
                }
                if (or.blocksView) //for example, stained window
                {
                    allowed = true;
                }
                Vector3 pos = hit.collider.transform.position;
                if (allowed && Vector2.Distance(curPosition, pos) < distance) //is closer and is a door or object that lasers shouldn't stop on, but can count as a wall for calculations of the length of the particle
                {
                    distance = hit.distance;
                    checkPos2 = pos;
                }
            }
        }
        stoppingPointDistance = distance;
        return checkPos2;
    }

    /// <summary>
    /// Beam rotations around 270 degrees point each beam's local y axis along the camera's
    /// tr.right, the same axis HasLOSObjectNormal uses, so the eight beams fan out about 37.5
    /// degrees to each side of it.
    /// </summary>
    public void SetupBeams()
    {
        beam[0].localRotation = Quaternion.Euler(0, 0, 245f);
        beam[1].localRotation = Quaternion.Euler(0, 0, 295f);
        if (numBeams == 4)
        {
            beam[2].localRotation = Quaternion.Euler(0, 0, 270f);
            beam[3].localRotation = Quaternion.Euler(0, 0, 270f);
        }
        if (numBeams == 8)
        {
            beam[4].localRotation = Quaternion.Euler(0, 0, 257.5f);
            beam[5].localRotation = Quaternion.Euler(0, 0, 282.5f);
            beam[6].localRotation = Quaternion.Euler(0, 0, 232.5f);
            beam[7].localRotation = Quaternion.Euler(0, 0, 307.5f);
        }
    }

    /// <summary>
    /// Creates one particle effect per beam, but only when none exist, which lets ObjectUpdate call
    /// this every frame. The server broadcasts "SpawnParticles" unless removingFirst, because
    /// RemoveThenSpawnParticles sends its own message. "SecurityCamBeam2" is used when nobody is
    /// seen and "SecurityCamBeam" when someone is.
    /// </summary>
    public void SpawnParticles(bool removingFirst)
    {
        if (particles.Count == 0)
        {
            if (gc.serverPlayer && !removingFirst)
            {
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "SpawnParticles");
            }

            for (int i = 0; i < numBeams; i ++)
            {
                GameObject beamL = null;
                if ((gc.serverPlayer && agentsInView.Count == 0) || (!gc.serverPlayer && !spottedSomeone))
                {
                    if (securityType == "Turret")
                    {
                        beamL = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam2", tr.position, tr.eulerAngles.z);
                    }
                    else if (securityType == "Noise")
                    {
                        beamL = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam2", tr.position, tr.eulerAngles.z);
                    }
                }
                else
                {
                    beamL = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam", tr.position, tr.eulerAngles.z);
                }

                beamL.transform.parent = beam[i];
                beamL.transform.localPosition = new Vector3(0, 0.16f, 0);
                beamL.transform.localRotation = Quaternion.Euler(270, 90, 0);
                beamL.transform.localScale = new Vector3(1, 1, 1);
                ParticleSystem.EmissionModule emission = beamL.GetComponent<ParticleSystem>().emission;
                // Starting with zero emission and length keeps a new beam invisible until
                // FindParticleShape sizes it.
                emission.rateOverTime = 0; //will be changed later in this script, in .FindParticleShape()
                ParticleSystem.ShapeModule shape = beamL.GetComponent<ParticleSystem>().shape;
                shape.length = 0;

                particles.Add(beamL);
                particlesTr.Add(beamL.transform);
                particleSystems.Add(beamL.GetComponent<ParticleSystem>());
            }
        }
    }

    /// <summary>
    /// Stops every beam. With fadeParticles false, or during a level transition, each object is
    /// recycled at once; with fading, a one-second coroutine is started per beam. The lists are
    /// always cleared, so SpawnParticles can create a new set afterwards.
    /// </summary>
    public void RemoveParticles(bool fadeParticles, bool spawningDirectlyAfter)
    {
        if (particles.Count > 0)
        {
            if (gc.serverPlayer && !spawningDirectlyAfter)
            {
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "RemoveParticles");
            }

            for (int i = 0; i < numBeams; i ++)
            {
                particleSystems[i].Stop();
                if (gc.levelTransitioning || !fadeParticles)
                {
                    particleSystems[i].gameObject.Recycle();
                }

                if (fadeParticles)
                {
                    StartCoroutine(RemoveParticlesDelayed(particles[i]));
                }
            }

            particles.Clear();
            particlesTr.Clear();
            particleSystems.Clear();
        }
    }

    /// <summary>
    /// Rebuilds the beams so their effect matches the sighting state. On the server, agentsInView
    /// decides whether clients get "Yes" or "No"; a client stores that answer in spottedSomeone
    /// before respawning, since SpawnParticles reads it there. Both sides pass flags that suppress
    /// the usual broadcasts.
    /// </summary>
    public void RemoveThenSpawnParticles(string attackOrNoClient) //called when server detects someone should be spoiled of the security camera's vision
    {
        if (gc.serverPlayer)
        {
            if (agentsInView.Count > 0)
            {
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "RemoveThenSpawnParticles", "Yes");
            }
            else
            {
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "RemoveThenSpawnParticles", "No");
            }
        }
        else //read if there should be red particles, ie. an attack appears
        {
            if (attackOrNoClient == "Yes")
            {
                spottedSomeone = true;
            }
            else
            {
                spottedSomeone = false;
            }
        }

        RemoveParticles(false, true);
        SpawnParticles(true);
    }

    IEnumerator RemoveParticlesDelayed (GameObject myParticles)
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Sweeps at 20 degrees per second between initialRotation - 45 and + 45, e.g. a full 90-degree
    /// pass takes 4.5 seconds, then pauses 2 seconds. Only the server advances cameraTurningState
    /// and the pauses; clients clamp zRot at each end and wait for the synced state.
    /// </summary>
    public void RotateCamera()
    {
        Vector3 myRot = tr.localEulerAngles;
        bool alwaysTurning = false;
        if (alwaysTurning)
        {
            float newZRot = 0;
            float changeMult = 0.5f;
            // Sine-based continuous sweep; this branch runs only if alwaysTurning is true.
            newZRot = initialRotation - Mathf.Sin(changeMult * Time.realtimeSinceStartup) * 45f;
            myRot = new Vector3(0, 0, newZRot);
        }
        else
        {
            if (cameraTurningState == 0)
            {
                zRot -= 20f * Time.deltaTime;
                if (zRot <= initialRotation - 45f)
                {
                    zRot = initialRotation - 45f;
                    gc.audioHandler.Stop(this, "SecurityCamTurn");
                    if (gc.serverPlayer)
                    {
                        cameraTurningState = 1;
                    }
                }
            }
            else if (cameraTurningState == 1)
            {
                if (gc.serverPlayer)
                {
                    pauseTime += Time.deltaTime;
                    if (pauseTime >= 2f)
                    {
                        pauseTime = 0;
                        gc.audioHandler.Play(this, "SecurityCamTurn");
                        cameraTurningState = 2;
                    }
                }
            }
            else if (cameraTurningState == 2)
            {
                zRot += 20f * Time.deltaTime;
                if (zRot >= initialRotation + 45f)
                {
                    zRot = initialRotation + 45f;
                    gc.audioHandler.Stop(this, "SecurityCamTurn");
                    if (gc.serverPlayer)
                    {
                        cameraTurningState = 3;
                    }
                }
            }
            else if (cameraTurningState == 3)
            {
                if (gc.serverPlayer)
                {
                    pauseTime += Time.deltaTime;
                    if (pauseTime >= 2f)
                    {
                        pauseTime = 0;
                        gc.audioHandler.Play(this, "SecurityCamTurn");
                        cameraTurningState = 0;
                    }
                }
            }
            myRot = new Vector3(myRot.x, myRot.y, zRot);
        }

        tr.localEulerAngles = myRot;
    }

    /// <summary>
    /// Swings beam i around 270 degrees by up to 25 degrees either way on a sine of period about
    /// 1.26 seconds (changeMult 5). Beams come in mirrored pairs (0/1, 2/3, 4/5, 6/7) with
    /// different phase offsets, so the fan looks like it flickers.
    /// </summary>
    public void RotateParticles(int i)
    {
        Transform beamL = beam[i];
        Vector3 myRot = beamL.localEulerAngles;
        float newZRot = 0;
        float changeMult = 5;
        switch (i)
        {
            case 0:
                newZRot = 270f + Mathf.Sin(changeMult * Time.realtimeSinceStartup) * 50f / 2f;
                break;
            case 1:
                newZRot = 270f - Mathf.Sin(changeMult * Time.realtimeSinceStartup) * 50f / 2f;
                break;
            case 2:
                newZRot = 270f + Mathf.Sin(changeMult * Time.realtimeSinceStartup + 1.5f) * 50f / 2f;
                break;
            case 3:
                newZRot = 270f - Mathf.Sin(changeMult * Time.realtimeSinceStartup + 1.5f) * 50f / 2f;
                break;
            case 4:
                newZRot = 270f + Mathf.Sin(changeMult * Time.realtimeSinceStartup + 0.75f) * 50f / 2f;
                break;
            case 5:
                newZRot = 270f - Mathf.Sin(changeMult * Time.realtimeSinceStartup + 0.75f) * 50f / 2f;
                break;
            case 6:
                newZRot = 270f + Mathf.Sin(changeMult * Time.realtimeSinceStartup + 2.25f) * 50f / 2f;
                break;
            case 7:
                newZRot = 270f - Mathf.Sin(changeMult * Time.realtimeSinceStartup + 2.25f) * 50f / 2f;
                break;
        }
        myRot = new Vector3(0, 0, newZRot);
        beamL.localEulerAngles = myRot;
    }

    /// <summary>
    /// Fits beam i to its unobstructed length. With stoppingPointDistance 4 the beam's y scale
    /// becomes 2, emission 200 per second and shape length 4 - 0.96 = 3.04. With no block it uses
    /// the full 9 units: scale 4.5, emission 450, length 8.04.
    /// </summary>
    public void FindParticleShape(int i)
    {
        Transform beamL = beam[i];
        GameObject myParticles = particles[i];
        Transform particlesT = particlesTr[i];
        ParticleSystem particleSys = particleSystems[i];

        // The beam is repositioned at curPosition each time before raycasting from it.
        beamL.position = curPosition;

        Vector2 pos2 = FindStoppingPoint(i);
        if (pos2 != Vector2.zero)
        {
            beamL.localScale = new Vector3(beamL.localScale.x, stoppingPointDistance / 2f, beamL.localScale.z);
            ParticleSystem.EmissionModule emission = particleSys.emission;
            emission.rateOverTime = stoppingPointDistance * 50;
            ParticleSystem.ShapeModule shape = particleSys.shape;
            shape.length = stoppingPointDistance - blindSpotDistance;
        }
        else
        {
            beamL.localScale = new Vector3(beamL.localScale.x, 4.5f, beamL.localScale.z);
            ParticleSystem.EmissionModule emission = particleSys.emission;
            emission.rateOverTime = 9f * 50; //50 particles per unit
            ParticleSystem.ShapeModule shape = particleSys.shape;
            shape.length = 9f - blindSpotDistance;
        }

        particlesT.position = beamL.position;
        // Moving the particles forward by blindSpotDistance starts the visible beam where
        // detection starts.
        particlesT.Translate(Vector3.forward * blindSpotDistance, Space.Self);
    }

    /// <summary>
    /// Finds locked doors in this camera's chunk that share its positive prisonObject and sets
    /// their pathfinding graph tag to 4, applying the update only when the tag changes. If any such
    /// door exists, every tile of the same prison and chunk is marked prisonOpened. Cameras with
    /// prisonObject 0 affect nothing.
    /// </summary>
    public void ChangeDoorTags()
    {
        bool foundDoor = false;
        Door door = null;
        for (int i = 0; i < gc.objectRealList.Count; i++)
        {
            if (gc.objectRealList[i].startingChunk == startingChunk && gc.objectRealList[i].prisonObject > 0 && gc.objectRealList[i].prisonObject == prisonObject &&
                gc.objectRealList[i].objectName == "Door")
            {
                door = (Door)gc.objectRealList[i];
                if (door.locked)
                {
                    if (door.graphUpdateScene.setTag != 4)
                    {
                        door.graphUpdateScene.setTag = 4;
                        door.graphUpdateScene.Apply();
                    }
                    foundDoor = true;
                }
            }
        }
        if (foundDoor) //only change tiles in our prison if an actual door was affected
        {
            // Scans every tile in the level, levelSizeAxis chunks of 16 tiles per axis.
            for (int i = 0; i < gc.loadLevel.levelSizeAxis * 16; i ++)
            {
                for (int j = 0; j < gc.loadLevel.levelSizeAxis * 16; j ++)
                {
                    if (gc.tileInfo.tileArray[i, j].prison == prisonObject && gc.tileInfo.tileArray[i, j].chunkID == startingChunk)
                    {
                        gc.tileInfo.tileArray[i, j].prisonOpened = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns the camera off, releases linked turrets and fades the beams before the base
    /// destruction. The server also raises an alarm of size 4 at whoever hit it last, or at the
    /// camera itself when there is no such agent.
    /// </summary>
    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        MakeNonFunctional(null);

        for (int i = 0; i < turrets.Count; i++)
        {
            turrets[i].opponent = null;
            turrets[i].camerasViewing.Remove(UID);
        }

        RemoveParticles(true, false);

        gc.audioHandler.Play(this, "SecurityCamSpot");
        if (gc.serverPlayer)
        {
            if (lastHitByAgent != null)
            {
                gc.spawnerMain.SpawnNoise(lastHitByAgent.tr.position, 4, this, "Alarm", lastHitByAgent);
            }
            else
            {
                gc.spawnerMain.SpawnNoise(tr.position, 4, this, "Alarm");
            }
        }
        agentsInView.Clear();
        base.DestroyMe(damagerObject);
    }

	/// <summary>
	/// Per-update visuals for a working, undestroyed camera. It spawns beams if missing, sweeps,
	/// reshapes one beam per even counter value and runs the alarm cooldown. Beams are removed when
	/// the object is inactive, or while RogueVision hides them.
	/// </summary>
	public override void ObjectUpdate()
    {
        if (functional && !destroyed)
        {
            if (activeObject)
            {
                if (rogueVisionOn && !rogueVisionSeen)
                {
                    RemoveParticles(true, false);
                }
                else
                {
                    SpawnParticles(false);

                    if (rotatingCamera)
                    {
                        RotateCamera();
                    }

                    // The counter runs 0 to 14 and resets to -1; each even value picks beam
                    // value/2, so beams 0 to 7 are each reshaped once per 15-call cycle.
                    particleShapeTimer ++;
                    if (particleShapeTimer % 2 == 0) //every second frame, (30 fps)
                    {
                        int i = particleShapeTimer / 2;
                        RotateParticles(i);
                        FindParticleShape(i);
                        if (particleShapeTimer == numBeams * 2 - 2)
                        {
                            particleShapeTimer = -1;
                        }
                    }

                    if (countdownToNoise > 0)
                    {
                        countdownToNoise -= Time.deltaTime;
                    }
                }
            }
            else
            {
                RemoveParticles(true, false);
            }
        }
    }

    /// <summary>
    /// Server-only detection loop, every 0.1 seconds. It rebuilds agentsInView, updates turret
    /// links or raises alarms for the mode, then rebuilds the beams when the view goes from empty
    /// to occupied or back.
    /// </summary>
    IEnumerator MyUpdate()
    {
        while (true)
        {
            if (functional && !destroyed && activeObject)
            {
                agentsInView.Clear();
                for (int i = 0; i < gc.agentList.Count; i++) //find all visible agents
                {
                    bool passesCheck = false;
                    Agent agent = gc.agentList[i];

                    // Inactive, invisible, ghost, object-backed and dead agents are never seen,
                    // nor are unowned prisoners or agents under a box.
                    if (!agent.brain.active || agent.invisible || agent.ghost || agent.objectAgent || agent.dead)
                    {
                        continue;
                    }

                    if (agent.prisoner > 0 && agent.ownerID == 0)
                    {
                        continue;
                    }

                    if (agent.underBox)
                    {
                        continue;
                    }

                    if (targets == "NonOwners")
                    {
                        // NonOwners: the agent belongs to a different owner (99 counts as owner),
                        // or it comes from another chunk and does not share a non-zero sector with
                        // the camera.
                        if ((agent.ownerID != owner && agent.ownerID != 99) || (agent.startingChunk != startingChunk && (startingSector == 0 || agent.startingSector != startingSector)))
                        {
                            passesCheck = true;
                        }
                    }
                    else if (targets == "Owners")
                    {
                        // Owners: the agent's owner matches (or is 99), and it shares the camera's
                        // chunk or a non-zero sector.
                        if (agent.ownerID == owner || agent.ownerID == 99)
                        {
                            if (agent.startingChunk == startingChunk || (startingSector != 0 && agent.startingSector == startingSector))
                            {
                                passesCheck = true;
                            }
                        }
                    }
                    else if (targets == "Everyone")
                    {
                        passesCheck = true;
                    }

                    if (passesCheck)
                    {
                        float distance = Vector2.Distance(agent.tr.position, tr.position);
                        // Seen only between 0.96 and 9 units, inside the view cone with a clear
                        // line, while standing on a tile owned by this camera's owner, and without
                        // the InvisibleToCameras trait.
                        if (distance > blindSpotDistance && distance < 9 && HasLOSObjectNormal(agent) && agent.curOwnerTile == owner && !agent.statusEffects.hasTrait("InvisibleToCameras"))
                        {
                            agentsInView.Add(agent);
                        }
                    }
                }

                if (securityType == "Turret")
                {
                    for (int i = 0; i < turrets.Count; i++)
                    {
                        if (agentsInView.Count > 0)
                        {
                            // Each turret tracks which cameras currently see someone by UID; the
                            // check keeps one entry per camera.
                            if (!turrets[i].camerasViewing.Contains(UID))
                            {
                                turrets[i].camerasViewing.Add(UID);
                            }
                        }
                        else
                        {
                            turrets[i].camerasViewing.Remove(UID);
                        }
                    }
                    //only on security cameras:
                    if (agentsInView.Count > 0 && countdownToNoise <= 0)
                    {
                        for (int i = 0; i < agentsInView.Count; i++)
                        {
                            ChangeDoorTags();
                            gc.audioHandler.Play(this, "SecurityCamSpot");
                            gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
                            gc.spawnerMain.SpawnNoise(agentsInView[i].tr.position, 4, this, "Alarm", agentsInView[i]);

                            // When the camera targets owners, an owner-side agent from its own
                            // chunk that gets caught turns hateful toward the camera's
                            // objectAgent.
                            if (targets == "Everyone" || targets == "Owners")
                            {
                                if (agentsInView[i].ownerID == owner || agentsInView[i].ownerID == 99)
                                {
                                    if (agentsInView[i].startingChunk == startingChunk)
                                    {
                                        //boost hate towards camera
                                        agentsInView[i].relationships.SetRel(objectAgent, "Hateful");
                                        agentsInView[i].relationships.SetRelHate(objectAgent, 5);
                                    }
                                }
                            }
                            countdownToNoise = 1;
                        }
                    }
                    else if (agentsInView.Count == 0)
                    {
                        countdownToNoise = 0;
                    }
                }
                else if (securityType == "Noise")
                {
                    //only on normal security cameras:
                    if (agentsInView.Count > 0 && countdownToNoise <= 0)
                    {
                        for (int i = 0; i < agentsInView.Count; i++)
                        {
                            ChangeDoorTags();
                            gc.audioHandler.Play(this, "SecurityCamSpot");
                            gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
                            gc.spawnerMain.SpawnNoise(agentsInView[i].tr.position, 4, this, "Alarm", agentsInView[i]);

                            if (targets == "Everyone" || targets == "Owners")
                            {
                                if (agentsInView[i].ownerID == owner || agentsInView[i].ownerID == 99)
                                {
                                    if (agentsInView[i].startingChunk == startingChunk)
                                    {
                                        //boost hate towards camera
                                        agentsInView[i].relationships.SetRel(objectAgent, "Hateful");
                                        agentsInView[i].relationships.SetRelHate(objectAgent, 5);
                                    }
                                }
                            }
                            countdownToNoise = 1;
                        }
                    }
                    else if (agentsInView.Count == 0)
                    {
                        countdownToNoise = 0;
                    }
                }

                // Only transitions rebuild the beams, so the effect changes once per sighting
                // rather than on every 0.1-second pass.
                if (!agentsPreviouslyInView && agentsInView.Count > 0)
                {
                    agentsPreviouslyInView = true;
                    RemoveThenSpawnParticles(string.Empty);
                }
                else if (agentsPreviouslyInView && agentsInView.Count == 0)
                {
                    agentsPreviouslyInView = false;
                    RemoveThenSpawnParticles(string.Empty);
                }
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
