/*
 * Drives a security agent's sweeping vision beams and decides when a seen agent should be
 * accosted. It builds eight beam transforms, gives each a particle effect, swings them back and
 * forth, and shortens each one where a raycast meets a wall or a view-blocking object. Update
 * calls ParticleUpdate every frame, which turns the beams on or off from the agent's goal,
 * beamsEnabled and nearby local cameras, then reshapes one beam every other frame.
 * SetupParticleStuff must run before the beam lists are indexed. The server owns the three synced
 * fields and broadcasts spawn and remove actions through objectMult, and clients rebuild the
 * effects from those messages.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public partial class AgentSecurityBeams : NetworkBehaviour
{
    private GameController gc;
    private Agent agent;
    private Transform tr;
    /// <summary>
    /// Child named AgentSecurityBeams whose Beam children are looked up in SetupParticleStuff.
    /// </summary>
    private Transform beamsObject;

    //Vars to send to clients
    //START
    [SyncVar]
    public string targets;
    [SyncVar]
    public string securityType;
    [SyncVar]
    public bool beamsEnabled;
    //END
    public List<Agent> agentsInView = new List<Agent>();
    public bool particlesOn;
    public bool particlesChanging;
    /// <summary>
    /// particles, particlesTr and particleSystems are parallel lists with one entry per beam,
    /// filled together in SpawnParticles and cleared together in RemoveParticles; an empty
    /// particles list means no effects exist.
    /// </summary>
    public List<GameObject> particles = new List<GameObject>();
    public List<Transform> particlesTr = new List<Transform>();
    public List<ParticleSystem> particleSystems = new List<ParticleSystem>();
    /// <summary>
    /// beam, beamDirHelper, beamMovement and beamDirection are parallel lists indexed by beam
    /// number and appended to in SetupParticleStuff.
    /// </summary>
    public List<Transform> beam = new List<Transform>();
    public List<Transform> beamDirHelper = new List<Transform>();
    public List<Movement> beamMovement = new List<Movement>();
    public List<int> beamDirection = new List<int>();
    private Vector3 curAgentPos;
    /// <summary>
    /// Reused raycast buffer of 20 slots, so FindStoppingPoint sees at most 20 colliders per beam.
    /// </summary>
    private RaycastHit2D[] hitsAlloc;
    public int numBeams;
    /// <summary>
    /// Gap in front of the agent where no particles are drawn; FindParticleShape grows it with the
    /// agent's speed.
    /// </summary>
    public float blindSpotDistance;
    /// <summary>
    /// Frame counter that picks which single beam gets reshaped; see ParticleUpdate.
    /// </summary>
    private int particleShapeTimer;
    /// <summary>
    /// Seconds left before CheckAccost may report another accost; DoAccost sets it to 1.
    /// </summary>
    public float countdownToNoise;
    public bool spottedSomeone;
    public bool agentsPreviouslyInView;
    public bool rogueVisionOn;
    public LayerMask myLayerMask;
    public LayerMask myLayerMaskEfficient;
    /// <summary>
    /// Ray distance of the last accepted hit from FindStoppingPoint, or 7 when nothing blocked;
    /// FindParticleShape reads it right after that call.
    /// </summary>
    public float stoppingPointDistance;

    /// <summary>
    /// Returns the component to its pre-setup state with empty beam lists and numBeams 0, and stops
    /// every coroutine, including a pending RemoveParticlesSmallDelay. SetupParticleStuff must run
    /// again before ParticleUpdate indexes beam[i]. The synced fields are left as they are.
    /// </summary>
    public void RevertAllVars()
    {
        particlesOn = false;
        particlesChanging = false;
        agentsInView = new List<Agent>();
        particles = new List<GameObject>();
        particlesTr = new List<Transform>();
        particleSystems = new List<ParticleSystem>();
        beam = new List<Transform>();
        beamDirHelper = new List<Transform>();
        beamMovement = new List<Movement>();
        beamDirection = new List<int>();
        hitsAlloc = new RaycastHit2D[20];
        numBeams = 0;
        blindSpotDistance = 0;
        particleShapeTimer = 0;
        countdownToNoise = 0;
        spottedSomeone = false;
        agentsPreviouslyInView = false;
        rogueVisionOn = false;
        curAgentPos = Vector3.zero;
        StopAllCoroutines();
    }

    private void Awake()
    {
        gc = GameController.gameController;
        tr = transform;
        agent = GetComponent<Agent>();
        // Awake depends on a child named AgentSecurityBeams existing.
        beamsObject = tr.Find("AgentSecurityBeams").transform;
    }

    /// <summary>
    /// Builds the beam lists from the children Beam0 to Beam7, each of which needs a BeamDirHelper
    /// child, and sets their starting angles. Only the server writes the synced fields, through the
    /// Network setters so they are marked dirty; clients receive them in OnDeserialize. The lists
    /// are appended to, so each call adds another numBeams entries.
    /// </summary>
    public void SetupParticleStuff()
    {
        hitsAlloc = new RaycastHit2D[20];
        numBeams = 8;
        blindSpotDistance = 0.96f;
        if (gc.serverPlayer)
        {
            //Setup the few vars that need to be setup
            NetworkbeamsEnabled = true;
            Networktargets = "NonLocals";
            // An empty or null type defaults to Normal; a type already set, such as Weapons, is
            // kept.
            if (securityType == string.Empty || securityType == null)
            {
                NetworksecurityType = "Normal";
            }
        }
        particlesOn = true;
        for (int i = 0; i < numBeams; i++)
        {
            beam.Add(beamsObject.Find("Beam" + i).transform);
            beamDirHelper.Add(beam[i].Find("BeamDirHelper").transform);
            beamMovement.Add(beam[i].GetComponent<Movement>());
            beamDirection.Add(0);
        }
        SetupBeams();
        // With the RogueVision challenge, ParticleUpdate shows the beams only while
        // agent.rogueVisionSeen is true.
        if (gc.challenges.Contains("RogueVision"))
        {
            rogueVisionOn = true;
        }
    }

    /// <summary>
    /// Spawns the effects and, on the server, broadcasts the spawn; does nothing if effects already
    /// exist.
    /// </summary>
    public void SwitchOn()
    {
        SpawnParticles(false);
    }

    /// <summary>
    /// Clearing spottedSomeone makes the next spawn on a client use the type's calm effect; removal
    /// fades and the server broadcasts it.
    /// </summary>
    public void SwitchOff()
    {
        spottedSomeone = false;
        RemoveParticles(true, false);
    }

    /// <summary>
    /// Clearing the synced flag makes ParticleUpdate switch the beams off on every peer, whatever
    /// the agent's goal.
    /// </summary>
    public void DisableBeams()
    {
        NetworkbeamsEnabled = false;
        SwitchOff();
    }

    /// <summary>
    /// True only when the object lies within 25 degrees either side of the agent's right axis and
    /// no collider in myLayerMaskEfficient sits on the straight line between them. Vector2.Angle is
    /// unsigned, so the side does not matter. Distance is not checked here; CheckAccost adds its
    /// own limit.
    /// </summary>
    public bool HasLOSObjectNormal(PlayfieldObject playfieldObject)
    {
        Vector2 dir = playfieldObject.tr.position - tr.position;
        float angle = Vector2.Angle(dir, tr.right);
        if (angle < 25f)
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
        return false;
    }

    /// <summary>
    /// Casts a 7-unit ray from curAgentPos along beam beamNum and returns the position of the
    /// accepted blocking collider's transform, or Vector2.zero when none is accepted. Walls always
    /// block; ObjectRealSprite colliders block when their ObjectReal is a Door with a visible mesh,
    /// a Window, Bars, BarbedWire, or has blocksView. curAgentPos must be set first, as
    /// FindParticleShape does.
    /// </summary>
    public Vector2 FindStoppingPoint(int beamNum)
    {
        // The helper sits blindSpotDistance along the beam's local y axis, so the vector from the
        // agent to it points along the beam; only its normalized direction is used.
        beamDirHelper[beamNum].localPosition = new Vector3(0, blindSpotDistance, 0);
        Vector2 mySpot = beamDirHelper[beamNum].position - tr.position;
        int results = Physics2D.RaycastNonAlloc(curAgentPos, mySpot.normalized, hitsAlloc, 7f, myLayerMask);
        float closestDistance = 7f;
        Vector2 stopAt = Vector2.zero;
        for (int i = 0; i < results; i++)
        {
            RaycastHit2D result = hitsAlloc[i];
            if (result.collider.CompareTag("Wall"))
            {
                Vector3 foundPos = result.collider.transform.position;
                // A hit is accepted when its collider's transform is nearer than the current best;
                // closestDistance then takes the hit's distance along the ray, which later hits
                // must beat.
                if (Vector2.Distance(curAgentPos, foundPos) < closestDistance)
                {
                    closestDistance = result.distance;
                    stopAt = foundPos;
                }
            }
            else if (result.collider.CompareTag("ObjectReal"))
            {
                bool hit = false;
                if (result.collider.tag == "Wall")
                {
                    hit = true;
                }
                Vector3 foundPos = result.collider.transform.position;
                if (hit && Vector2.Distance(curAgentPos, foundPos) < closestDistance)
                {
                    closestDistance = result.distance;
                    stopAt = foundPos;
                }
            }
            else if (result.collider.CompareTag("ObjectRealSprite"))
            {
                bool hit = false;
                // The sprite collider may sit one or two levels below its ObjectReal, so the
                // grandparent is tried when the parent has none.
                ObjectReal objectReal = result.collider.transform.parent.GetComponent<ObjectReal>();
                if (objectReal == null)
                {
                    objectReal = result.collider.transform.parent.transform.parent.GetComponent<ObjectReal>();
                }
                if (objectReal.objectName == "Door" && objectReal.objectSprite.meshRenderer.enabled || objectReal.objectName == "Window" || objectReal.objectName == "Bars" || objectReal.objectName == "BarbedWire" || objectReal.blocksView)
                {
                    hit = true;
                }
                Vector3 foundPos = result.collider.transform.position;
                if (hit && Vector2.Distance(agent.curPosition, foundPos) < closestDistance)
                {
                    closestDistance = result.distance;
                    stopAt = foundPos;
                }
            }
        }
        stoppingPointDistance = closestDistance;
        return stopAt;
    }

    /// <summary>
    /// Sets starting angles: beams 0 and 1 at 245 and 295 degrees; with four beams, beams 2 and 3
    /// at 270; with eight, beams 4 to 7 at 257.5, 282.5, 232.5 and 307.5. RotateParticles
    /// overwrites these once the beams run.
    /// </summary>
    public void SetupBeams()
    {
        beam[0].localRotation = Quaternion.Euler(0f, 0f, 245f);
        beam[1].localRotation = Quaternion.Euler(0f, 0f, 295f);
        if (numBeams == 4)
        {
            beam[2].localRotation = Quaternion.Euler(0f, 0f, 270f);
            beam[3].localRotation = Quaternion.Euler(0f, 0f, 270f);
        }
        if (numBeams == 8)
        {
            beam[4].localRotation = Quaternion.Euler(0f, 0f, 257.5f);
            beam[5].localRotation = Quaternion.Euler(0f, 0f, 282.5f);
            beam[6].localRotation = Quaternion.Euler(0f, 0f, 232.5f);
            beam[7].localRotation = Quaternion.Euler(0f, 0f, 307.5f);
        }
    }

    /// <summary>
    /// Creates one effect per beam only when none exist, so ParticleUpdate can call it every frame
    /// without spawning again.
    /// </summary>
    public void SpawnParticles(bool removingFirst)
    {
        if (particles.Count == 0)
        {
            // The server tells clients to spawn too, except when removingFirst, because
            // RemoveThenSpawnParticles has already sent its own combined action.
            if (gc.serverPlayer && !removingFirst)
            {
                gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "SecurityBeamSpawnParticles");
            }
            for (int i = 0; i < numBeams; i++)
            {
                var myParticles = (GameObject)null;
                // The operators group as (server and not mugging) or (client and not spotted): the
                // server decides from doingMugging, and clients decide from the spottedSomeone set
                // by RemoveThenSpawnParticles. The calm state picks a per-type effect; for
                // example, Weapons gives SecurityCamBeam3.
                if (gc.serverPlayer && agent.doingMugging == -1 || !gc.serverPlayer && !spottedSomeone)
                {
                    if (securityType == "Normal")
                    {
                        myParticles = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam4", tr.position, tr.eulerAngles.z);
                    }
                    else if (securityType == "ID")
                    {
                        myParticles = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam5", tr.position, tr.eulerAngles.z);
                    }
                    else if (securityType == "Weapons")
                    {
                        myParticles = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam3", tr.position, tr.eulerAngles.z);
                    }
                    else if (securityType == "Laptop")
                    {
                        myParticles = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam6", tr.position, tr.eulerAngles.z);
                    }
                }
                else
                {
                    // The alert effect then switches itself off 0.2 seconds later. The coroutine
                    // sets particlesChanging before its first yield, so only one starts across the
                    // loop's beams.
                    myParticles = gc.spawnerMain.SpawnParticleEffect("SecurityCamBeam", tr.position, tr.eulerAngles.z);
                    if (!particlesChanging)
                    {
                        StartCoroutine(RemoveParticlesSmallDelay());
                    }
                }
                myParticles.transform.parent = beam[i];
                myParticles.transform.localPosition = new Vector3(0, 0.16f, 0);
                myParticles.transform.localRotation = Quaternion.Euler(270f, 90f, 0);
                myParticles.transform.localScale = Vector3.one;
                // Emission and shape length start at zero, so a new effect stays invisible until
                // FindParticleShape sizes its beam.
                var particleEmission = myParticles.GetComponent<ParticleSystem>().emission;
                particleEmission.rateOverTime = 0f;
                var particleShape = myParticles.GetComponent<ParticleSystem>().shape;
                particleShape.length = 0f;
                particles.Add(myParticles);
                particlesTr.Add(myParticles.transform);
                particleSystems.Add(myParticles.GetComponent<ParticleSystem>());
            }
        }
    }

    /// <summary>
    /// Stops every beam's effect and empties the three parallel lists, which lets the next
    /// SpawnParticles create fresh effects. It loops numBeams times, so the lists must hold
    /// numBeams entries. spawningDirectlyAfter suppresses the broadcast because the caller sends
    /// its own.
    /// </summary>
    public void RemoveParticles(bool fadeParticles, bool spawningDirectlyAfter)
    {
        if (particles.Count > 0)
        {
            if (gc.serverPlayer && !spawningDirectlyAfter)
            {
                gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "SecurityBeamRemoveParticles");
            }
            for (int i = 0; i < numBeams; i++)
            {
                particleSystems[i].Stop();
                // During level transitions, or when not fading, the objects are recycled now;
                // otherwise the stopped systems stay in place.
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
    /// Swaps calm and alert effects in place. On the server it sends Yes when the agent is mugging
    /// and No otherwise, and the argument is ignored. Clients get that word back as
    /// attackOrNoClient and store it in spottedSomeone, which SpawnParticles reads to pick the
    /// effect. Removal does not fade, so the new effects replace the old ones at once.
    /// </summary>
    public void RemoveThenSpawnParticles(string attackOrNoClient)
    {
        if (gc.serverPlayer)
        {
            if (agent.doingMugging != -1)
            {
                gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "SecurityBeamRemoveThenSpawnParticles", "Yes");
            }
            else
            {
                gc.playerAgent.objectMult.ObjectAction(agent.objectNetID, "SecurityBeamRemoveThenSpawnParticles", "No");
            }
        }
        else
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

    IEnumerator RemoveParticlesDelayed(GameObject myParticles)
    {
        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// Sets particlesChanging before yielding so that SpawnParticles and ParticleUpdate start no
    /// second copy during the 0.2-second wait; afterwards it turns the beams off with a fade.
    /// </summary>
    IEnumerator RemoveParticlesSmallDelay()
    {
        particlesChanging = true;
        yield return new WaitForSeconds(0.2f);
        particlesOn = false;
        particlesChanging = false;
        SwitchOff();
    }

    /// <summary>
    /// Sets beam i's local angle to 270 plus or minus 25 times sin(5t + phase), using unscaled real
    /// time, so each beam sweeps between 245 and 295 degrees. Beams form mirrored pairs (0/1, 2/3,
    /// 4/5, 6/7) with opposite signs and phase offsets 0, 1.5, 0.75 and 2.25. For example, at sin =
    /// 0.4 beam 0 sits at 280 and beam 1 at 260. An index above 7 gives angle 0.
    /// </summary>
    public void RotateParticles(int i)
    {
        Transform beamDir = beam[i];
        Vector3 beamDirAng = beamDir.localEulerAngles;
        float moveAng = 0f;
        float idealFrequency = 5f;
        switch (i)
        {
            case 0:
                moveAng = 270f + (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup) * 50f / 2f);
                break;
            case 1:
                moveAng = 270f - (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup) * 50f / 2f);
                break;
            case 2:
                moveAng = 270f + (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 1.5f) * 50f / 2f);
                break;
            case 3:
                moveAng = 270f - (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 1.5f) * 50f / 2f);
                break;
            case 4:
                moveAng = 270f + (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 0.75f) * 50f / 2f);
                break;
            case 5:
                moveAng = 270f - (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 0.75f) * 50f / 2f);
                break;
            case 6:
                moveAng = 270f + (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 2.25f) * 50f / 2f);
                break;
            case 7:
                moveAng = 270f - (Mathf.Sin(idealFrequency * Time.realtimeSinceStartup + 2.25f) * 50f / 2f);
                break;
        }
        beamDirAng = new Vector3(0f, 0f, moveAng);
        beamDir.localEulerAngles = beamDirAng;
    }

    /// <summary>
    /// Moves beam i to the agent, finds where its ray stops, then stretches the beam and its
    /// particle emitter to that length. The local tr is the particle's transform and hides the
    /// component's tr field.
    /// </summary>
    public void FindParticleShape(int i)
    {
        Transform beamDir = beam[i];
        GameObject myParticles = particles[i];
        Transform tr = particlesTr[i];
        var vfX = particleSystems[i];
        curAgentPos = agent.tr.position;
        beamDir.position = curAgentPos;
        Vector2 newPointToLookAt = FindStoppingPoint(i);

        // The blind spot grows with speed; for example, speed 2 gives 0.96 + 0.5 = 1.46.
        // FindStoppingPoint already ran with the previous value, which only moves the direction
        // helper and not the direction.
        blindSpotDistance = 0.96f + (agent.rb.velocity.magnitude / 4f);
        if (newPointToLookAt != Vector2.zero)
        {
            // A blocked beam gets scale y of half its length and emission of 50 per unit; for
            // example, a hit at 4 gives scale 2, rate 200 and a shape length of 4 minus the blind
            // spot.
            beamDir.localScale = new Vector3(beamDir.localScale.x, stoppingPointDistance / 2f, beamDir.localScale.z);
            var particleEmission = vfX.emission;
            particleEmission.rateOverTime = stoppingPointDistance * 50f;
            var particleShape = vfX.shape;
            particleShape.length = stoppingPointDistance - blindSpotDistance;
        }
        else
        {
            // An unblocked beam uses the full 7-unit reach: scale 3.5 and rate 350 are the same
            // formulas applied to a length of 7.
            beamDir.localScale = new Vector3(beamDir.localScale.x, 3.5f, beamDir.localScale.z);
            var particleEmission = vfX.emission;
            particleEmission.rateOverTime = 350f;
            var particleShape = vfX.shape;
            particleShape.length = 7f - blindSpotDistance;
        }
        // The particle origin is placed at the agent and pushed blindSpotDistance along its own
        // forward axis, so the drawn beam starts past the blind spot.
        tr.position = beamDir.position;
        tr.Translate(Vector3.forward * blindSpotDistance, Space.Self);
    }

    /// <summary>
    /// Decides particlesOn from the agent's goal and beamsEnabled, releases an accosted agent when
    /// the agent stops watching, turns the beams off for agents far from local cameras, and while
    /// the beams are on, reshapes one beam every two frames.
    /// </summary>
    public void ParticleUpdate()
    {
        // Clients keep a mugging flag only while the agent is following; in any other goal they
        // reset doingMugging.
        if (!gc.serverPlayer && agent.mostRecentGoalCode != goalType.Follow)
        {
            agent.doingMugging = -1;
        }
        // Wandering, investigating or player-controlled agents show beams exactly when
        // beamsEnabled is set. Follow and NoiseReact match neither branch while enabled, so
        // particlesOn keeps its last value. Any other goal, or disabled beams, switches them off
        // after the 0.2-second delay.
        if (agent.mostRecentGoalCode == goalType.Wander || agent.mostRecentGoalCode == goalType.WanderFar || agent.mostRecentGoalCode == goalType.Investigate || agent.isPlayer != 0)
        {
            particlesOn = beamsEnabled;
        }
        else if (beamsEnabled == false || (agent.mostRecentGoalCode != goalType.Wander && agent.mostRecentGoalCode != goalType.WanderFar && agent.mostRecentGoalCode != goalType.Investigate && agent.mostRecentGoalCode != goalType.Follow && agent.mostRecentGoalCode != goalType.NoiseReact))
        {
            if (!particlesChanging && particlesOn)
            {
                StartCoroutine(RemoveParticlesSmallDelay());
            }
            // Leaving the watching goals ends an accost. Every agent whose copBotAccosting points
            // at this agent is released, gets a 10-second annoyedCountdown in this agent's
            // relationships, and is told to clear the accost over the network.
            if (agent.doingMugging != -1)
            {
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    if (gc.agentList[i].copBotAccosting == agent.agentID)
                    {
                        gc.agentList[i].copBotAccosting = -1;
                        Relationship myRel = agent.relationships.RelList2[gc.agentList[i].agentID];
                        myRel.annoyedCountdown = 10f;
                        gc.agentList[i].objectMult.SetCopBotAccostingOff();
                    }
                }
                agent.doingMugging = -1;
            }
        }
        var doOff = false;
        // Far-wandering or investigating agents keep their beams only while a local player's
        // camera is within 20 units horizontally and 16 vertically; for example, a camera at x 115
        // against an agent at x 100 keeps them on. Only player 0 is checked unless splitScreen is
        // set.
        if (agent.mostRecentGoalCode == goalType.WanderFar || agent.mostRecentGoalCode == goalType.Investigate)
        {
            doOff = true;
            for (int i = 0; i < gc.playerAgentList.Count; i++)
            {
                if (i == 0 || gc.splitScreen)
                {
                    Agent myAgent = gc.playerAgentList[i];
                    Vector3 myCamPos = myAgent.agentCamera.tr.position;
                    if (myAgent.localPlayer && (myCamPos.x > agent.curPosX - 20 && myCamPos.x < agent.curPosX + 20 && myCamPos.y > agent.curPosY - 16 && myCamPos.y < agent.curPosY + 16))
                    {
                        doOff = false;
                        break;
                    }
                }
            }
        }
        if (!agent.dead && agent.brain.active && particlesOn && doOff == false)
        {
            // Under RogueVision, the beams fade out until the agent has been seen.
            if (rogueVisionOn && !agent.rogueVisionSeen)
            {
                RemoveParticles(true, false);
            }
            else
            {
                // After a reset to -1, the next frames see particleShapeTimer values 0 to 14. Beam
                // 0 is reshaped at 0, beam 1 at 2 and so on up to beam 7 at 14, where it resets
                // again, so with eight beams a full cycle takes 15 frames. Spawning does nothing
                // once effects exist.
                SpawnParticles(false);
                particleShapeTimer++;
                if (particleShapeTimer % 2 == 0)
                {
                    var i = particleShapeTimer / 2;
                    RotateParticles(i);
                    FindParticleShape(i);
                    if (particleShapeTimer == (numBeams * 2) - 2)
                    {
                        particleShapeTimer = -1;
                    }
                }
                // The accost cooldown only counts down while the beams are active and shown.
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

    /// <summary>
    /// Returns true when myAgent should be accosted. The agent must be active, not invisible, a
    /// ghost, an object agent or dead, must match targets, and for NonLocals must also carry what
    /// securityType looks for. It then has to be under 7 units away, inside the view cone, without
    /// InvisibleToCameras, and on a tile with the same owner. Normal, ID and Weapons return true
    /// only once countdownToNoise has run out.
    /// </summary>
    public bool CheckAccost(Agent myAgent)
    {
        bool hitObjective = false;
        if (myAgent.brain.active && !myAgent.invisible && !myAgent.ghost && !myAgent.objectAgent && !myAgent.dead)
        {
            // Prisoners, meaning prisoner above 0, are skipped unless they have an owner.
            if (myAgent.prisoner <= 0 || myAgent.ownerID != 0)
            {
                if (!myAgent.underBox)
                {
                    if (targets == "NonLocals")
                    {
                        if (myAgent.isPlayer != 0)
                        {
                            // An agent already accosted by another agent is skipped; one accosted
                            // by this agent still counts, so the check repeats for the same
                            // target.
                            if (myAgent.copBotAccosting == -1 || myAgent.copBotAccosting == agent.agentID)
                            {
                                if (securityType == "Normal")
                                {
                                    if (myAgent.inventory.HasDrugsAndAlcohol() == true)
                                    {
                                        hitObjective = true;
                                    }
                                }
                                else if (securityType == "ID")
                                {
                                    // ID flags every player who is not upperCrusty.
                                    if (myAgent.upperCrusty == false)
                                    {
                                        hitObjective = true;
                                    }
                                }
                                else if (securityType == "Weapons")
                                {
                                    if (myAgent.inventory.HasNonStandardWeapons() == true)
                                    {
                                        hitObjective = true;
                                    }
                                }
                                else if (securityType == "Laptop")
                                {
                                    if (myAgent.statusEffects.hasSpecialAbility("Laptop") == true)
                                    {
                                        hitObjective = true;
                                    }
                                }
                            }
                        }
                    }
                    else if (targets == "Locals")
                    {
                        if (myAgent.isPlayer == 0)
                        {
                            if (myAgent.copBotAccosting == -1 || myAgent.copBotAccosting == agent.agentID)
                            {
                                hitObjective = true;
                            }
                        }
                    }
                    else if (targets == "Everyone")
                    {
                        if (myAgent.copBotAccosting == -1 || myAgent.copBotAccosting == agent.agentID)
                        {
                            hitObjective = true;
                        }
                    }
                }
            }
        }
        if (hitObjective == true)
        {
            // The 7-unit limit equals the ray length used in FindStoppingPoint.
            float distance = Vector2.Distance(myAgent.tr.position, tr.position);
            if (distance < 7f && HasLOSObjectNormal(myAgent) && !myAgent.statusEffects.hasTrait("InvisibleToCameras") && agent.curTileData.owner == myAgent.curTileData.owner)
            {
                if (securityType == "Normal" || securityType == "ID" || securityType == "Weapons")
                {
                    if (countdownToNoise <= 0)
                    {
                        return true;
                    }
                }
                else if (securityType == "Laptop" && agent.relationships.GetRelCode(myAgent) != relStatus.Hostile)
                {
                    agent.SayDialogue("LaptopDetected", true);
                    agent.relationships.SetRelHate(myAgent, 5);
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts an accost unless myAgent is already marked as accosted by this agent while this
    /// agent's doingMugging is set. It links both agents by ID, shows a HighVolume indicator, and
    /// arms a 1-second cooldown during which CheckAccost returns false. The effects then swap to
    /// the alert version; on the server the empty argument is ignored.
    /// </summary>
    public void DoAccost(Agent myAgent)
    {
        if (myAgent.copBotAccosting != agent.agentID || agent.doingMugging == -1)
        {
            gc.spawnerMain.SpawnStateIndicator(agent, "HighVolume");
            myAgent.copBotAccosting = agent.agentID;
            agent.doingMugging = myAgent.agentID;
            countdownToNoise = 1f;
            RemoveThenSpawnParticles(string.Empty);
        }
    }

    /// <summary>
    /// Ends an accost when the dropped item is what this camera type looks for: drugs or alcohol
    /// for Normal, NonStandardWeapons for Weapons; other types do nothing. The other agent is
    /// released, SetRelHate(otherAgent, 5) is called, its relationship gets a 10-second
    /// annoyedCountdown, and the agent says DroppedItemAccosting.
    /// </summary>
    public void DroppedItem(InvItem item, Agent otherAgent)
    {
        if (securityType == "Normal")
        {
            if (item.Categories.Contains("Drugs") || item.Categories.Contains("Alcohol"))
            {
                agent.relationships.SetRelHate(otherAgent, 5);
                otherAgent.copBotAccosting = -1;
                Relationship myRel = agent.relationships.RelList2[otherAgent.agentID];
                myRel.annoyedCountdown = 10f;
                agent.objectMult.SetCopBotAccostingOff();
                agent.doingMugging = -1;
                agent.SayDialogue("DroppedItemAccosting", true);
            }
        }
        if (securityType == "Weapons")
        {
            if (item.Categories.Contains("NonStandardWeapons"))
            {
                agent.relationships.SetRelHate(otherAgent, 5);
                otherAgent.copBotAccosting = -1;
                Relationship myRel = agent.relationships.RelList2[otherAgent.agentID];
                myRel.annoyedCountdown = 10f;
                agent.objectMult.SetCopBotAccostingOff();
                agent.doingMugging = -1;
                agent.SayDialogue("DroppedItemAccosting", true);
            }
        }
    }

    private void Update()
    {
        ParticleUpdate();
    }

    //UNET STUFF BELOW
    private void UNetVersion()
    {
    }

    /// <summary>
    /// The setters route through SetSyncVar with dirty bits 1, 2 and 4 for targets, securityType
    /// and beamsEnabled; these values must match the masks in OnSerialize and OnDeserialize.
    /// </summary>
    public string Networktargets
    {
        get
        {
            return targets;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref targets, 1u);
        }
    }

    public string NetworksecurityType
    {
        get
        {
            return securityType;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref securityType, 2u);
        }
    }

    public bool NetworkbeamsEnabled
    {
        get
        {
            return beamsEnabled;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref beamsEnabled, 4u);
        }
    }

    /// <summary>
    /// A full sync writes all three fields in a fixed order. A delta writes the dirty mask once,
    /// before the first changed field, then each changed field in bit order; for example, if only
    /// securityType changed, it writes mask 2 followed by the string. With nothing dirty it still
    /// writes the zero mask and returns false.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(targets);
            writer.Write(securityType);
            writer.Write(beamsEnabled);
            return true;
        }
        var flag = false;
        if ((syncVarDirtyBits & 1u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(targets);
        }
        if ((syncVarDirtyBits & 2u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(securityType);
        }
        if ((syncVarDirtyBits & 4u) != 0u)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(beamsEnabled);
        }
        if (!flag)
        {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag;
    }

    /// <summary>
    /// Reads back in exactly the order OnSerialize writes: all three fields for the initial state,
    /// otherwise the mask followed by only the fields whose bits are set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            targets = reader.ReadString();
            securityType = reader.ReadString();
            beamsEnabled = reader.ReadBoolean();
            return;
        }
        var num = (int)reader.ReadPackedUInt32();
        if (((uint)num & 1u) != 0u)
        {
            targets = reader.ReadString();
        }
        if (((uint)num & 2u) != 0u)
        {
            securityType = reader.ReadString();
        }
        if (((uint)num & 4u) != 0u)
        {
            beamsEnabled = reader.ReadBoolean();
        }
    }
}
