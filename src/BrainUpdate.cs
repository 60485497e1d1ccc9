/*
 * Runs one agent's AI each time MyUpdate is called. Each call takes one of three paths: it runs
 * only the front goal while a countdown lasts, it puts the agent to sleep (brain off, physics
 * off), or it thinks in full and then calls GoalArbitrate and processes brain.Goals[0].
 * GoalArbitrate scores every possible goal against a shared highestDesirability and fills reusable
 * scratch goals. It replaces the front goal through SwitchGoal only when the chosen type or its
 * target changes. Player agents also run the NearbyChecks coroutine, which rebuilds each player's
 * nearbyChunks list and an 18-slot chunk set. Those lists decide which world objects keep their
 * physics, and through ContainsNearbyChunksAgents they decide which non-player agents may sleep.
 * In multiplayer the chosen goal name is packed into a byte by SendMostRecentGoalByte and unpacked
 * by RetrieveMostRecentGoalByte.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Needs an Agent and a Brain component on the same GameObject; Start fetches both with
/// GetComponent, and every method below reads them without a null check except StartBrain.
/// </summary>
public class BrainUpdate : MonoBehaviour
{
    /// <summary>
    /// Shared controller for the level. Start sets it and StartBrain sets it again from
    /// GameController.gameController, so a coroutine started before Start still has it.
    /// </summary>
    public GameController gc;
    /// <summary>
    /// Cached in Start. Almost every method reads per-agent state (position, flags, relationships)
    /// through this reference.
    /// </summary>
    Agent agent;
    /// <summary>
    /// Holds the goal list; brain.Goals[0] is the goal that gets processed, and GoalArbitrate and
    /// SwitchGoal are the only places here that replace it.
    /// </summary>
    Brain brain;
    /// <summary>
    /// Copy of gc.tileInfo taken in Start; used for the indoor tests in noise and danger checks,
    /// while MyUpdate and the butler logic go through gc.tileInfo directly.
    /// </summary>
    TileInfo tileInfo;

    // FOR BRAIN ONLY (these should stay here so they're cached):
    public Transform tr;
    public GameObject go;
    public List<int> nearbyChunksObjects = new List<int>();
    /// <summary>
    /// Fixed set of chunk IDs that NearbyChecks rebuilds on every pass: -1 marks a free slot,
    /// SetNearbyChunksObjects fills slots from 1 upward and ContainsNearbyChunksObjects scans them.
    /// Slots 13 to 18 are written and read only in four-player mode, so other modes hold at most 12
    /// chunks.
    /// </summary>
    private int nearbyChunksObjects1;
    private int nearbyChunksObjects2;
    private int nearbyChunksObjects3;
    private int nearbyChunksObjects4;
    private int nearbyChunksObjects5;
    private int nearbyChunksObjects6;
    private int nearbyChunksObjects7;
    private int nearbyChunksObjects8;
    private int nearbyChunksObjects9;
    private int nearbyChunksObjects10;
    private int nearbyChunksObjects11;
    private int nearbyChunksObjects12;
    private int nearbyChunksObjects13;
    private int nearbyChunksObjects14;
    private int nearbyChunksObjects15;
    private int nearbyChunksObjects16;
    private int nearbyChunksObjects17;
    private int nearbyChunksObjects18;
    /// <summary>
    /// Set true as soon as either start coroutine begins, before any loading wait, and cleared only
    /// by RevertAllVars.
    /// </summary>
    public bool startedBrain;
    /// <summary>
    /// True when the level has a non-empty gc.staticChunk. While set, agents never go dormant and
    /// every ObjectReal counts as close enough to stay active.
    /// </summary>
    public bool chunkStatic;
    /// <summary>
    /// True only when gc.levelType is "Normal". Other level types keep all objects active and skip
    /// the FleeDanger section of GoalArbitrate.
    /// </summary>
    public bool levelTypeNormal;
    /// <summary>
    /// Countdown of MyUpdate calls. While it is above zero, a living agent only processes its front
    /// goal. The slow-AI branches set it to 4, or 10 when the agent is not agentActive, and the
    /// dormant path resets it to 0.
    /// </summary>
    public int slowAIWait;
    /// <summary>
    /// One-shot request to stay awake: the next full MyUpdate that reaches the slow-AI decision
    /// clears it and forces doSlow false for that call.
    /// </summary>
    public bool activeNextUpdate;
    /// <summary>
    /// Mirrors the collider state that TurnOffCollision and TurnOnCollision last applied. MyUpdate
    /// reads it so the toggles run only on a change, and TurnOffCollisionLate reads it to cancel
    /// the delayed sleep if colliders came back on.
    /// </summary>
    public bool collidersEnabled;
    /// <summary>
    /// Guard so that BeginWhenLoaded and StartBrain together start NearbyChecks at most once per
    /// instance; RevertAllVars clears it.
    /// </summary>
    private bool doingNearbyChecks;

    /// <summary>
    /// GoalArbitrate passes every entry straight to AssessDanger after the collider-less dangers,
    /// with no range test of its own.
    /// </summary>
    private List<Danger> dangerCombinedList = new List<Danger>();

    /// <summary>
    /// Score of the goal being weighed at the moment. AssessDanger also reads it and can zero it,
    /// so its value carries across sections within one arbitration.
    /// </summary>
    float curDesirability;
    /// <summary>
    /// Flee score for the current hostile during the Battle/Flee scan; compared against
    /// curDesirability to choose between fighting and fleeing.
    /// </summary>
    float curDesirability2;
    /// <summary>
    /// Best score so far in one arbitration. Each later section either skips itself when this is
    /// already at or above its own value, or wins by meeting it with &gt;=.
    /// </summary>
    float highestDesirability;
    /// <summary>
    /// Danger picked by AssessDanger during the FleeDanger section; reset to null before each scan.
    /// </summary>
    Danger topDanger;
    /// <summary>
    /// Set by the FleeDanger section or AssessDanger when the agent must not flee a MajorMinor
    /// danger; after the danger scan it forces the FleeDanger score to 0.
    /// </summary>
    bool mustBeZero;
    /// <summary>
    /// Scratch goals reused on every arbitration to hold the chosen target. GoalArbitrate clears
    /// their fields at the start, and the final switch copies them into a freshly built goal, so
    /// these instances are never placed in brain.Goals.
    /// </summary>
    GoalBattle tempGoalBattle = new GoalBattle();
    GoalFlee tempGoalFlee = new GoalFlee();
    GoalFleeDanger tempGoalFleeDanger = new GoalFleeDanger();
    GoalTattle tempGoalTattle = new GoalTattle();
    GoalFollow tempGoalFollow = new GoalFollow();
    GoalInteract tempGoalInteract = new GoalInteract();
    GoalWalkToExit tempGoalWalkToExit = new GoalWalkToExit();
    GoalDoJob tempGoalDoJob = new GoalDoJob();
    GoalNoiseReact tempGoalNoiseReact = new GoalNoiseReact();
    GoalWaitForDangerEnd tempGoalWaitForDangerEnd = new GoalWaitForDangerEnd();
    GoalPatrol tempGoalPatrol = new GoalPatrol();
    GoalCuriousObject tempGoalCuriousObject = new GoalCuriousObject();
    GoalInvestigate tempGoalInvestigate = new GoalInvestigate();
    GoalSteal tempGoalSteal = new GoalSteal();
    GoalBite tempGoalBite = new GoalBite();
    GoalCannibalize tempGoalCannibalize = new GoalCannibalize();
    GoalGoGet tempGoalGoGet = new GoalGoGet();
    GoalRobotFollow tempGoalRobotFollow = new GoalRobotFollow();
    GoalRobotClean tempGoalRobotClean = new GoalRobotClean();
    GoalFindFire tempGoalFindFire = new GoalFindFire();

    /// <summary>
    /// Clears the per-spawn flags for a recycled instance. It does not touch activeNextUpdate, the
    /// chunk slots or the cached components. chunkStatic and levelTypeNormal are only ever set true
    /// elsewhere, so RecycleStart must run after this to set them again.
    /// </summary>
    public void RevertAllVars()
    {
        startedBrain = false;
        chunkStatic = false;
        levelTypeNormal = false;
        slowAIWait = 0;
        collidersEnabled = false;
        doingNearbyChecks = false;
    }

    /// <summary>
    /// Caches the controller, components and transform, and starts with colliders counted as on,
    /// matching a freshly spawned agent.
    /// </summary>
    void Start()
    {
        gc = GameController.gameController;
        agent = GetComponent<Agent>();
        brain = GetComponent<Brain>();
        tileInfo = gc.tileInfo;
        go = this.gameObject;
        tr = transform;
        collidersEnabled = true;
        // Any non-empty staticChunk marks the level static. The flag is only set true here and in
        // RecycleStart, so clearing it depends on RevertAllVars.
        if (gc.staticChunk != string.Empty)
        {
            chunkStatic = true;
        }
        // Exact, case-sensitive string match; every other level type leaves levelTypeNormal false.
        if (gc.levelType == "Normal")
        {
            levelTypeNormal = true;
        }
    }

    /// <summary>
    /// Same level checks as Start for a reused instance, without fetching components again; it
    /// relies on gc already being cached from an earlier Start.
    /// </summary>
    public void RecycleStart()
    {
        if (gc.staticChunk != string.Empty)
        {
            chunkStatic = true;
        }
        if (gc.levelType == "Normal")
        {
            levelTypeNormal = true;
        }
    }

    /// <summary>
    /// Marks the brain started, then polls every 0.1 s until gc.loadComplete. Only an agent with
    /// isPlayer == 1 goes on to start NearbyChecks; every other agent just ends here.
    /// </summary>
    public IEnumerator BeginWhenLoaded()
    {
        startedBrain = true;
        while (!gc.loadComplete)
        {
            yield return new WaitForSeconds(0.1f);
        }
        if (gc.loadComplete && agent.isPlayer == 1)
        {
            // doingNearbyChecks is shared with StartBrain, so whichever coroutine gets here first
            // starts the scan and the other skips it.
            if (!doingNearbyChecks)
            {
                StartCoroutine(NearbyChecks());
                doingNearbyChecks = true;
            }
        }
    }



    /// <summary>
    /// Waits for gc.loadCompleteReally plus a further 0.1 s, then puts the agent in a round-robin
    /// AI offset group and marks walls dirty. The AIOffset argument is not read.
    /// </summary>
    public IEnumerator StartBrain(float AIOffset)
    {
        gc = GameController.gameController;
        // Each call raises the shared offset by 0.016 before any waiting; for example 50 agents
        // starting their brains add 0.8 in total.
        gc.loadLevel.totalAISpeedOffset += 0.016f;
        startedBrain = true;
        gc = GameController.gameController;
        while (!gc.loadCompleteReally)
        {
            // Yields one frame at a time, so the check runs once per frame until loading has fully
            // finished.
            yield return null;
        }
        yield return new WaitForSeconds(0.1f);
        // Nothing below runs if Start found no Agent component.
        if (agent != null)
        {
            // Groups are assigned in turn 0, 1, 2, 3, 4, 5 and then back to 0. For example, the
            // seventh agent to get here lands in group 0 with the first, and myAIOffsetGroup
            // records which list holds it.
            gc.loadLevel.AIOffsetGroups[gc.loadLevel.curAIOffsetGroup].Add(agent);
            agent.myAIOffsetGroup = gc.loadLevel.curAIOffsetGroup;
            gc.loadLevel.curAIOffsetGroup++;
            if (gc.loadLevel.curAIOffsetGroup >= 6)
            {
                gc.loadLevel.curAIOffsetGroup = 0;
            }
            // Marks walls dirty; while gc.tileInfo.wallsDirtied is set, MyUpdate treats every
            // agent as having moved, so cached "not moved" results are dropped.
            gc.tileInfo.DirtyWalls();
            if (agent.isPlayer == 1)
            {
                if (!doingNearbyChecks)
                {
                    StartCoroutine(NearbyChecks());
                    doingNearbyChecks = true;
                }
            }
        }
    }



    /// <summary>
    /// Called once per AI update for this agent. While slowAIWait counts down, only the front goal
    /// runs. Otherwise it caches position and angle, sets network rates, decides whether the agent
    /// sleeps or thinks, runs arbitration, does hidden-ambush and slave-owner checks, and always
    /// records the previous state at the end for the next call.
    /// </summary>
    public void MyUpdate()
    {
        // Countdown path: each call spends one tick of slowAIWait and processes the current goal
        // without new position data or arbitration. A dead agent skips this path, so it is
        // evaluated in full every call.
        if (slowAIWait > 0 && !agent.dead)
        {
            slowAIWait -= 1;
            if (brain.Goals.Count > 0)
            {
                brain.Goals[0].Process();
            }
        }
        else
        {
            // How many later calls run on the countdown path when this call decides the agent is
            // awake but no player is in the fast-AI box: 4 normally, 10 for agents that are not
            // agentActive.
            int slowAIWaitAmount = 4;
            if (!agent.agentActive)
            {
                slowAIWaitAmount = 10;
            }

            // Reads as onCamera || needsCurAngle || (multiplayerMode && brain.active), because &&
            // binds tighter. When none holds, curAngle keeps its old value and the no-movement
            // test below compares stale angles.
            if (agent.onCamera || agent.needsCurAngle || gc.multiplayerMode && brain.active)
            {
                agent.curAngle = agent.tr.eulerAngles.z;
            }
            if (brain.active)
            {
                agent.curRightAngle = tr.right;
            }
            // If reading agent.tr throws, this component's own transform gives the position
            // instead and a message is logged.
            try
            {
                agent.curPosition = (Vector2)agent.tr.position;
                agent.curPosX = agent.curPosition.x;
                agent.curPosY = agent.curPosition.y;
            }
            catch
            {
                Debug.Log("ERROR GETTING POSITION");
                agent.curPosition = this.transform.position;
                agent.curPosX = agent.curPosition.x;
                agent.curPosY = agent.curPosition.y;
            }
            // The "not moved" shortcut is off whenever walls were dirtied, the brain was inactive
            // last call, the agent is haterated or it is dead, so those cases always count as
            // moved.
            if (gc.tileInfo.wallsDirtied || agent.previousActiveState == false || agent.haterated || agent.dead)
            {
                agent.notMovedSinceLastAIUpdate = false;
            }
            else
            {
                // Counts as not moved only when the position equals last call's and the angle
                // matches the last two samples. Unity's Vector2 == allows a tiny tolerance. For
                // example, angles 90, 90, 90 give true, but 90, 90, 45 give false until the angle
                // settles for another call.
                if (agent.previousPosition == agent.curPosition)
                {
                    if (agent.previousAngle == agent.curAngle)
                    {
                        if (agent.previousPreviousAngle == agent.curAngle)
                        {
                            agent.notMovedSinceLastAIUpdate = true;
                        }
                        else
                        {
                            agent.notMovedSinceLastAIUpdate = false;
                        }
                    }
                    else
                    {
                        agent.notMovedSinceLastAIUpdate = false;
                    }
                }
                else
                {
                    agent.notMovedSinceLastAIUpdate = false;
                }
            }
            if (gc.multiplayerMode)
            {
                // Only the host adjusts how often this agent's transform is sent to clients.
                if (gc.serverPlayer)
                {
                    // Starts as far away and turns false when any other player is within 16 units;
                    // with one player or fewer the loop is skipped and the agent always counts as
                    // far.
                    bool farAway = true;
                    List<Agent> playerAgents = gc.playerAgentList;
                    if (playerAgents.Count > 1)
                    {
                        for (int i = 0; i < playerAgents.Count; i++)
                        {
                            Agent nearAgent = playerAgents[i];
                            // Skips the host's own player agent; distance is measured from each
                            // remote player's networkVisibilityPlayer agent.
                            if (nearAgent.agentID != gc.playerAgent.agentID)
                            {
                                if (Vector2.Distance(nearAgent.networkVisibilityPlayer.agent.curPosition, agent.curPosition) <= 16f)
                                {
                                    farAway = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (farAway)
                    {
                        // Far from every remote player, the interval is one second; the marker
                        // branches below assign the same value.
                        float sendInterval = 1f;
                        if (agent.questObjectMarker != null)
                        {
                            sendInterval = 1f;
                        }
                        else if (agent.nonQuestObjectMarker != null && gc.mainGUI.questSheetScript.clientsShowingQuestSheet > 0)
                        {
                            sendInterval = 1f;
                        }
                        // The comparison reads networkTransform.sendInterval for every transport,
                        // and the value is written to whichever transport objectMultPlayfield says
                        // is in use.
                        if (agent.networkTransform.sendInterval != sendInterval)
                        {
                            if (agent.objectMultPlayfield.usingNetworkTransform)
                            {
                                agent.networkTransform.sendInterval = sendInterval;
                            }
                            else if (agent.objectMultPlayfield.usingNetworkTransformMod)
                            {
                                agent.networkTransformMod.sendInterval = sendInterval;
                            }
                            else
                            {
                                // The unreliable transport also stops sending position while the
                                // agent is far, and the near branch below turns it back on.
                                agent.objectMultUnreliable.sendInterval = sendInterval;
                                agent.objectMultUnreliable.stopSendingPos = true;
                            }
                        }
                    }
                    else
                    {
                        // Near a remote player the rate rises to 8 sends per second.
                        float sendInterval = 0.125f;
                        if (agent.networkTransform.sendInterval != sendInterval)
                        {
                            if (agent.objectMultPlayfield.usingNetworkTransform)
                            {
                                agent.networkTransform.sendInterval = sendInterval;
                            }
                            else if (agent.objectMultPlayfield.usingNetworkTransformMod)
                            {
                                agent.networkTransformMod.sendInterval = sendInterval;
                            }
                            else
                            {
                                agent.objectMultUnreliable.sendInterval = sendInterval;
                                agent.objectMultUnreliable.stopSendingPos = false;
                            }
                        }
                    }
                }
                // Interpolation weight falls as ping rises: 1 − 2 × ping/1000, clamped to 0.2..1.
                // For example, 150 ms gives 0.7, 0 ms gives 1, and anything from 400 ms up gives
                // 0.2. The host uses the remote player's ping for remote players; a client uses
                // its own ping for every other agent.
                if (agent != gc.playerAgent && gc.playerAgent != null && agent.networkTransform != null)
                {
                    if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
                    {
                        agent.networkTransform.interpolateMovement = Mathf.Clamp(1f - (agent.clientPing / 1000f) * 2f, 0.2f, 1f);
                    }
                    else if (!gc.serverPlayer)
                    {
                        agent.networkTransform.interpolateMovement = Mathf.Clamp(1f - (gc.playerAgent.clientPing / 1000f) * 2f, 0.2f, 1f);
                    }
                }
            }

            // Keeps a two-step history of the last ground position that was not over a hole, wall
            // or danger; the "Light" pair below ignores danger and only avoids holes and walls.
            if (!agent.overHole && !agent.overWall && !agent.overDanger)
            {
                agent.mostRecentLandPos2 = agent.mostRecentLandPos;
                agent.mostRecentLandPos = agent.curPosition;
            }
            if (!agent.overHole && !agent.overWall)
            {
                agent.mostRecentLandPosLight2 = agent.mostRecentLandPosLight;
                agent.mostRecentLandPosLight = agent.curPosition;
            }

            // Four cases follow: controlled players, agents on a client that does not control
            // them, object agents and holograms, and everything else, which gets the
            // sleep-or-think decision.
            if (agent.isPlayer > 0 && !agent.outOfControl)
            {
                agent.SetBrainActive(true);
                // A controlled player's prisoner value follows the tile it stands on, and drops to
                // 0 once that prison is opened.
                if (!agent.curTileData.prisonOpened)
                {
                    agent.prisoner = agent.curTileData.prison;
                }
                else
                {
                    agent.prisoner = 0;
                }
            }
            else if (!gc.serverPlayer && !gc.clientControlling && !agent.clientOutOfControl)
            {
                agent.SetBrainActive(true);
                if (Vector2.Distance(gc.playerAgent.curPosition, agent.curPosition) > 16f)
                {
                    if (!agent.killerRobot && !agent.outOfControl && !chunkStatic)
                    {
                        if (collidersEnabled)
                        {
                            Vector2 curVelocity = agent.rb.velocity;
                            if (curVelocity.magnitude <= 17 && !agent.frozen)
                            {
                                TurnOffCollision();
                            }
                        }
                    }
                }
                else
                {
                    if (!collidersEnabled)
                    {
                        TurnOnCollision();
                    }
                }
            }
            else if (agent.objectAgent || agent.hologram)
            {
                agent.SetBrainActive(true);
            }
            else
            {
                // doSlow true means the agent may go dormant this call. Every mode below clears it
                // when the agent is active, a player is within 16 units, or a player's
                // nearbyChunks list contains the agent's chunk.
                bool doSlow = false;
                if (gc.multiplayerMode)
                {
                    // Multiplayer starts from dormant and wakes on the first player that passes
                    // any test. An agentActive agent wakes on the first pass too, and with an
                    // empty player list doSlow stays true.
                    doSlow = true;
                    List<Agent> playerAgents = gc.playerAgentList;
                    for (int i = 0; i < playerAgents.Count; i++)
                    {
                        Agent playerAgent = playerAgents[i];
                        if (agent.agentActive)
                        {
                            doSlow = false;
                            break;
                        }
                        if (Vector2.Distance(agent.curPosition, playerAgent.curPosition) <= 16f)
                        {
                            doSlow = false;
                            break;
                        }
                        if (ContainsNearbyChunksAgents(playerAgent))
                        {
                            doSlow = false;
                            break;
                        }
                    }
                    if (!doSlow)
                    {
                        // The agent is awake, but unless a player stands inside the 26-by-16
                        // fast-AI box around it, the countdown makes the next calls run only the
                        // front goal.
                        bool inFastAI = false;
                        for (int i = 0; i < playerAgents.Count; i++)
                        {
                            Agent player = playerAgents[i];
                            if (InFastAIBounds(player))
                            {
                                inFastAI = true;
                                break;
                            }
                        }
                        if (!inFastAI)
                        {
                            slowAIWait = slowAIWaitAmount;
                        }
                    }
                }
                else
                {
                    // Single-player: one player agent to test against.
                    if (!gc.coopMode && !gc.fourPlayerMode)
                    {
                        if (agent.agentActive)
                        {
                            doSlow = false;
                        }
                        else
                        {
                            // For example, a player 20 units away whose nearby chunks do not
                            // include this agent's chunk lets an inactive agent go dormant; at 15
                            // units it stays awake.
                            if (Vector2.Distance(agent.curPosition, gc.playerAgent.curPosition) > 16f)
                            {
                                if (!ContainsNearbyChunksAgents(gc.playerAgent))
                                {
                                    doSlow = true;
                                }
                            }
                        }
                        if (!doSlow)
                        {
                            if (!(InFastAIBounds(gc.playerAgent)))
                            {
                                slowAIWait = slowAIWaitAmount;
                            }
                        }
                    }
                    else if (gc.coopMode && gc.loadComplete)
                    {
                        if (agent.agentActive)
                        {
                            doSlow = false;
                        }
                        else
                        {
                            doSlow = true;
                            if (doSlow)
                            {
                                if (Vector2.Distance(agent.curPosition, gc.playerAgent.curPosition) > 16f)
                                {
                                    if (!ContainsNearbyChunksAgents(gc.playerAgent))
                                    {
                                        doSlow = true;
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                                else
                                {
                                    doSlow = false;
                                }
                            }
                            if (doSlow)
                            {
                                if (Vector2.Distance(agent.curPosition, gc.playerAgent2.curPosition) > 16f)
                                {
                                    if (!ContainsNearbyChunksAgents(gc.playerAgent2))
                                    {
                                        doSlow = true;
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                                else
                                {
                                    doSlow = false;
                                }
                            }
                        }
                        if (!doSlow)
                        {
                            if (!(InFastAIBounds(gc.playerAgent)) && !(InFastAIBounds(gc.playerAgent2)))
                            {
                                slowAIWait = slowAIWaitAmount;
                            }
                        }
                    }
                    else if (gc.fourPlayerMode && gc.loadComplete)
                    {
                        if (agent.agentActive)
                        {
                            doSlow = false;
                        }
                        else
                        {
                            doSlow = true;
                            if (doSlow)
                            {
                                if (Vector2.Distance(agent.curPosition, gc.playerAgent.curPosition) > 16f)
                                {
                                    if (!ContainsNearbyChunksAgents(gc.playerAgent))
                                    {
                                        doSlow = true;
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                                else
                                {
                                    doSlow = false;
                                }
                            }
                            if (doSlow)
                            {
                                if (Vector2.Distance(agent.curPosition, gc.playerAgent2.curPosition) > 16f)
                                {
                                    if (!ContainsNearbyChunksAgents(gc.playerAgent2))
                                    {
                                        doSlow = true;
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                                else
                                {
                                    doSlow = false;
                                }
                            }
                            if (doSlow)
                            {
                                if (Vector2.Distance(agent.curPosition, gc.playerAgent3.curPosition) > 16f)
                                {
                                    if (!ContainsNearbyChunksAgents(gc.playerAgent3))
                                    {
                                        doSlow = true;
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                                else
                                {
                                    doSlow = false;
                                }
                            }
                            if (doSlow)
                            {
                                if (!gc.sessionDataBig.threePlayer)
                                {
                                    if (Vector2.Distance(agent.curPosition, gc.playerAgent4.curPosition) > 16f)
                                    {
                                        if (!ContainsNearbyChunksAgents(gc.playerAgent4))
                                        {
                                            doSlow = true;
                                        }
                                        else
                                        {
                                            doSlow = false;
                                        }
                                    }
                                    else
                                    {
                                        doSlow = false;
                                    }
                                }
                            }
                            if (!doSlow)
                            {
                                if (!(InFastAIBounds(gc.playerAgent)) && !(InFastAIBounds(gc.playerAgent2)) && !(InFastAIBounds(gc.playerAgent3)) && !(gc.sessionDataBig.threePlayer) && !(InFastAIBounds(gc.playerAgent4)))
                                {
                                    slowAIWait = slowAIWaitAmount;
                                }
                            }
                        }
                    }
                }
                // Gangs stay awake together: once loading has fully finished, any other member of
                // the same gang whose brain is active cancels dormancy for this one.
                if (doSlow)
                {
                    if (agent.gang != 0)
                    {
                        if (gc.loadCompleteReally)
                        {
                            for (int i = 0; i < agent.gangMembers.Count; i++)
                            {
                                Agent gangAgent = agent.gangMembers[i];
                                if (gangAgent.agentID != agent.agentID)
                                {
                                    if (gangAgent.brain.active)
                                    {
                                        if (gangAgent.gang == agent.gang)
                                        {
                                            doSlow = false;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // Agents whose default goal is Investigate never go dormant.
                if (doSlow && (agent.defaultGoalCode == goalType.Investigate))
                {
                    doSlow = false;
                }
                // Consumes the one-shot wake request, so it affects only this call.
                if (activeNextUpdate)
                {
                    activeNextUpdate = false;
                    doSlow = false;
                }
                // Killer robots, out-of-control agents, agents in static chunks and agents that
                // are pathing never go dormant, even when doSlow is true.
                if (doSlow && !agent.killerRobot && !agent.outOfControl && !chunkStatic && agent.pathing == 0)
                {
                    agent.SetBrainActive(false);
                    // Zeroing the countdown makes the next call take the full path again, so the
                    // agent re-checks each call whether to wake.
                    slowAIWait = 0;
                    if (gc.serverPlayer)
                    {
                        // Only the host turns physics off for a dormant agent, and only when it is
                        // moving no faster than 17 and is not frozen.
                        if (collidersEnabled)
                        {
                            Vector2 curVelocity = agent.rb.velocity;
                            if (curVelocity.magnitude <= 17 && !agent.frozen)
                            {
                                TurnOffCollision();
                            }
                        }
                    }
                }
                else
                {
                    // Any agent that is awake gets its colliders back before it thinks.
                    if (!collidersEnabled)
                    {
                        TurnOnCollision();
                    }
                    // Full thinking needs the agent alive, not frozen, not being bitten, not
                    // charging forward and not hidden; a hidden agent takes the branch further
                    // below instead.
                    if (agent.dead == false && agent.frozen == false && agent.hasGettingBitByAgent == false && agent.chargingForward == false && agent.objectMultExtra.hidden == false)
                    {
                        agent.SetBrainActive(true);

                        // canWarn is cleared every full update; the gang section of GoalArbitrate
                        // sets it again only when a gang mate has drifted away.
                        agent.canWarn = null;
                        agent.canWarnBestDist = 100000f;
                        // curChunk is what other agents compare against the players' nearbyChunks
                        // lists in ContainsNearbyChunksAgents.
                        agent.curChunk = agent.curTileData.chunkID;
                        agent.curOwnerTile = agent.curTileData.owner;

                        // slowAIWait can only be above zero here if the slow-AI code just above
                        // set it during this call, so the tile data is re-read only for agents
                        // just put on a countdown that have moved.
                        if (slowAIWait > 0 && agent.notMovedSinceLastAIUpdate == false)
                        {
                            agent.curTileData = gc.tileInfo.GetTileDataAndNearWater(agent);
                        }

                        Goal goal;
                        // Guarantees brain.Goals[0] exists for GoalArbitrate and Process, which
                        // index it without checking.
                        if (brain.Goals.Count == 0)
                        {
                            goal = new Goal();
                            brain.Goals.Add(goal);
                        }
                        Agent lastAgent = null;
                        // Updates this agent's view of every agent in the shared last-seen list
                        // except itself. If one call throws, the rest of the list is skipped and
                        // the log names the last agent reached.
                        try
                        {
                            List<Agent> tempLastAgents = gc.lastSawAgentList;
                            for (int i = 0; i < tempLastAgents.Count; i++)
                            {
                                Agent lastSawAgent = tempLastAgents[i];
                                if (lastSawAgent.agentID != agent.agentID)
                                {
                                    lastAgent = lastSawAgent;
                                    agent.relationships.LastSaw(lastSawAgent);
                                }
                            }
                        }
                        catch
                        {
                            Debug.LogError("LastSaw Error: " + agent + " - " + lastAgent);
                        }
                        // Interval scans for NPCs: the counter rises by one per full update. Hobo
                        // and Cannibal scan once it passes 8 and reset it; Thief and Vampire wait
                        // until it passes 9. For example, a Thief at 9 passes the first test
                        // without matching either name, fails "> 9", and scans on the next call at
                        // 10.
                        if (agent.losCheckAtIntervals && agent.isPlayer == 0)
                        {
                            agent.losCheckAtIntervalsTime += 1;
                            if (agent.losCheckAtIntervalsTime > 8)
                            {
                                if (agent.agentName == "Hobo")
                                {
                                    agent.losCheckAtIntervalsTime = 0;
                                    if (agent.hasEmployer == false)
                                    {
                                        // A Hobo with no employer looks for dropped money.
                                        List<Item> moneyList = gc.moneyList;
                                        for (int i = 0; i < moneyList.Count; i++)
                                        {
                                            Item moneyItem = moneyList[i];
                                            if (moneyItem.fellInHole == false)
                                            {
                                                // Money must be in the same prison area as the Hobo;
                                                // inside a prison (value above 0) it must also be in
                                                // the same chunk.
                                                if (moneyItem.curTileData.prison == agent.curTileData.prison)
                                                {
                                                    if (agent.curTileData.prison <= 0 || agent.curTileData.chunkID == moneyItem.curTileData.chunkID)
                                                    {
                                                        // Strict box of ±5 units on each axis around the
                                                        // agent, tested before the more costly line-of-sight
                                                        // check.
                                                        if (agent.curPosX - 5 < moneyItem.curPosition.x && agent.curPosX + 5 > moneyItem.curPosition.x && agent.curPosY - 5 < moneyItem.curPosition.y && agent.curPosY + 5 > moneyItem.curPosition.y)
                                                        {
                                                            if (agent.movement.HasLOSObjectNormal(moneyItem))
                                                            {
                                                                // Records the current default goal before switching
                                                                // to GoGet. The break means the first qualifying
                                                                // money in gc.moneyList wins.
                                                                agent.SetPreviousDefaultGoal(agent.defaultGoal);
                                                                agent.SetDefaultGoal("GoGet");
                                                                agent.SetGoGettingTarget(moneyItem);
                                                                break;
                                                            }
                                                        }
                                                    }

                                                }
                                            }
                                        }
                                    }
                                }
                                else if (agent.agentName == "Cannibal")
                                {
                                    agent.losCheckAtIntervalsTime = 0;
                                    // Scans when unemployed, or when health is 15 or lower even if
                                    // employed: for example, a hired Cannibal on 10 health still
                                    // looks for a body.
                                    if (agent.hasEmployer == false || !(agent.health > 15f))
                                    {
                                        List<Agent> lastSawAgents = gc.deadAgentList;
                                        for (int i = 0; i < lastSawAgents.Count; i++)
                                        {
                                            Agent lastSawAgent = lastSawAgents[i];
                                            // Only real, fresh corpses qualify: not resurrecting,
                                            // ghost, disappeared, inhuman, marked uneatable or
                                            // already being bitten.
                                            if (lastSawAgent.dead == true && lastSawAgent.resurrect == false && lastSawAgent.ghost == false && lastSawAgent.disappeared == false && lastSawAgent.inhuman == false && lastSawAgent.cantCannibalize == false && lastSawAgent.hasGettingBitByAgent == false)
                                            {
                                                if (agent.prisoner == lastSawAgent.prisoner)
                                                {
                                                    if (agent.prisoner <= 0 || agent.curTileData.chunkID == lastSawAgent.curTileData.chunkID)
                                                    {
                                                        if (agent.curPosX - 5 < lastSawAgent.curPosX && agent.curPosX + 5 > lastSawAgent.curPosX && agent.curPosY - 5 < lastSawAgent.curPosY && agent.curPosY + 5 > lastSawAgent.curPosY)
                                                        {
                                                            // Needs line of sight and the body must not be
                                                            // burning.
                                                            if (agent.movement.HasLOSAgent(lastSawAgent) && lastSawAgent.fire == null)
                                                            {
                                                                agent.SetPreviousDefaultGoal(agent.defaultGoal);
                                                                agent.SetDefaultGoal("Cannibalize");
                                                                agent.SetCannibalizingTarget(lastSawAgent);
                                                                // Stops further interval scans once a target is
                                                                // chosen.
                                                                agent.losCheckAtIntervals = false;
                                                                break;
                                                            }

                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            if (agent.losCheckAtIntervalsTime > 9)
                            {
                                if (agent.agentName == "Thief")
                                {
                                    agent.losCheckAtIntervalsTime = 0;
                                    if (agent.hasEmployer == false)
                                    {
                                        List<Agent> lastSawAgents = gc.lastSawAgentList;
                                        // Thieves and Vampires check only the agents collected in
                                        // losCheckAtIntervalsList, looking up each one's
                                        // relationship by agentID in RelList2.
                                        for (int i = 0; i < agent.losCheckAtIntervalsList.Count; i++)
                                        {
                                            Agent lastSawAgent = agent.losCheckAtIntervalsList[i];
                                            Relationship rel = agent.relationships.RelList2[lastSawAgent.agentID];
                                            // A victim must be closer than 4 units, have no
                                            // HonorAmongThieves trait, and be neutral: not
                                            // Aligned, Loyal, Friendly or Hostile.
                                            if (rel.distance < 4f && lastSawAgent.statusEffects.hasTrait("HonorAmongThieves") == false && rel.relTypeCode != relStatus.Aligned && rel.relTypeCode != relStatus.Loyal && rel.relTypeCode != relStatus.Friendly && rel.relTypeCode != relStatus.Hostile)
                                            {
                                                if (agent.prisoner == lastSawAgent.prisoner)
                                                {
                                                    if (agent.prisoner <= 0 || agent.curTileData.chunkID == lastSawAgent.curTileData.chunkID)
                                                    {
                                                        // Switches straight to Steal and also sets
                                                        // noEnforcerAlert.
                                                        agent.SetDefaultGoal("Steal");
                                                        agent.SetStealingFromAgent(lastSawAgent);
                                                        agent.losCheckAtIntervals = false;
                                                        agent.noEnforcerAlert = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (agent.agentName == "Vampire")
                                {
                                    agent.losCheckAtIntervalsTime = 0;
                                    if (agent.hasEmployer == false || !(agent.health > 15f))
                                    {
                                        List<Agent> lastSawAgents = gc.lastSawAgentList;
                                        for (int i = 0; i < agent.losCheckAtIntervalsList.Count; i++)
                                        {
                                            Agent lastSawAgent = agent.losCheckAtIntervalsList[i];
                                            Relationship rel = agent.relationships.RelList2[lastSawAgent.agentID];
                                            // Vampires reach 5 units, use the same
                                            // neutral-relationship filter and never target another
                                            // Vampire.
                                            if (rel.distance < 5f && rel.relTypeCode != relStatus.Aligned && rel.relTypeCode != relStatus.Loyal && rel.relTypeCode != relStatus.Friendly && rel.relTypeCode != relStatus.Hostile)
                                            {
                                                if (lastSawAgent.agentName != "Vampire")
                                                {
                                                    if (lastSawAgent.hasGettingBitByAgent == false && lastSawAgent.dizzy == false)
                                                    {
                                                        // Only local players or NPCs qualify, so players
                                                        // controlled on other machines are never chosen.
                                                        if (lastSawAgent.localPlayer || lastSawAgent.isPlayer == 0)
                                                        {
                                                            if (agent.prisoner == lastSawAgent.prisoner)
                                                            {
                                                                if (agent.prisoner <= 0 || agent.curTileData.chunkID == lastSawAgent.curTileData.chunkID)
                                                                {
                                                                    // The victim must be living, solid and human: not
                                                                    // dead, a ghost, a hologram, inhuman or zombified.
                                                                    if (lastSawAgent.dead == false && lastSawAgent.ghost == false && lastSawAgent.hologram == false && lastSawAgent.inhuman == false && lastSawAgent.zombified == false)
                                                                    {
                                                                        agent.SetPreviousDefaultGoal(agent.defaultGoal);
                                                                        agent.SetDefaultGoal("Bite");
                                                                        agent.SetBitingTarget(lastSawAgent);
                                                                        agent.losCheckAtIntervals = false;
                                                                        agent.noEnforcerAlert = true;
                                                                        break;
                                                                    }
                                                                }

                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The candidate list is emptied on every pass that reaches this
                                // counter test, whether or not a target was found.
                                agent.losCheckAtIntervalsList.Clear();
                            }
                        }
                        // Arbitration and goal processing wait for gc.loadComplete; until then the
                        // awake agent only refreshes its relationships.
                        if (gc.loadComplete)
                        {
                            GoalArbitrate();
                            brain.Goals[0].Process();
                        }
                    }
                    else if (agent.objectMultExtra.hidden == true)
                    {
                        agent.SetBrainActive(true);
                        Goal goal;
                        if (brain.Goals.Count == 0)
                        {
                            goal = new Goal();
                            brain.Goals.Add(goal);
                        }
                        List<Agent> lastSawAgents = gc.lastSawAgentList;
                        for (int i = 0; i < lastSawAgents.Count; i++)
                        {
                            Agent lastSawAgent = lastSawAgents[i];
                            if (lastSawAgent.agentID != agent.agentID)
                            {
                                agent.relationships.LastSaw(lastSawAgent);
                            }
                        }
                    }
                }
            }
            // Runs for any agent with an active brain, outside cinematics, whichever branch above
            // ran.
            if (brain.active && !gc.cinematic)
            {
                if (agent.loud && !agent.ghost)
                {
                    // Loud agents moving faster than 2 units per second make a 0.5-volume noise on
                    // the host on every full update.
                    if (agent.rb.velocity.magnitude > 2f && gc.serverPlayer)
                    {
                        gc.spawnerMain.SpawnNoise(agent.curPosition, 0.5f, agent, "Normal", agent);
                    }
                }
                // The Mayor writes its distance into every player agent each update.
                if (agent.isMayor)
                {
                    List<Agent> playerAgents = gc.playerAgentList;
                    for (int i = 0; i < playerAgents.Count; i++)
                    {
                        Agent player = playerAgents[i];
                        player.distanceFromMayor = Vector2.Distance(player.curPosition, agent.curPosition);
                    }
                }
                if (gc.serverPlayer)
                {
                    // Host-only ambush: a hidden NPC springs on the first living, visible player
                    // that is in the same prison area, within 3 units and in 360-degree line of
                    // sight.
                    if (agent.objectMultExtra.hidden && agent.isPlayer == 0)
                    {
                        List<Agent> activeBrainAgents = gc.activeBrainAgentList;
                        for (int i = 0; i < activeBrainAgents.Count; i++)
                        {
                            Agent brainAgent = activeBrainAgents[i];
                            if (agent.agentID != brainAgent.agentID && brainAgent.dead == false && brainAgent.ghost == false && brainAgent.invisible == false)
                            {
                                if (agent.prisoner == brainAgent.prisoner)
                                {
                                    Relationship rel = agent.relationships.RelList2[brainAgent.agentID];
                                    if (brainAgent.isPlayer != 0)
                                    {
                                        if (Vector2.Distance(brainAgent.curPosition, agent.curPosition) < 3f)
                                        {
                                            if (agent.movement.HasLOSObject360(brainAgent))
                                            {
                                                // Thieves ignore players with HonorAmongThieves,
                                                // Cannibals ambush only Hostile players, and nobody
                                                // ambushes an Aligned, Loyal or Friendly player.
                                                if (agent.agentName != "Thief" || brainAgent.statusEffects.hasTrait("HonorAmongThieves") == false)
                                                {
                                                    if (agent.agentName != "Cannibal" || rel.relTypeCode == relStatus.Hostile)
                                                    {
                                                        if (rel.relTypeCode != relStatus.Aligned && rel.relTypeCode != relStatus.Loyal && rel.relTypeCode != relStatus.Friendly)
                                                        {
                                                            // The hiding object is read before BecomeNotHidden
                                                            // runs; only when it is not null does the jump and
                                                            // hole effect below happen.
                                                            Manhole hideHole = (Manhole)agent.hiddenInObject;
                                                            agent.statusEffects.BecomeNotHidden();
                                                            if (agent.agentName == "Thief")
                                                            {
                                                                agent.SetDefaultGoal("Steal");
                                                                agent.SetStealingFromAgent(brainAgent);
                                                            }
                                                            else
                                                            {
                                                                // Non-thieves gain 5 hate toward the player instead
                                                                // of switching to Steal.
                                                                agent.relationships.AddRelHate(brainAgent, 5);
                                                            }
                                                            agent.movement.RotateToObjectTr(brainAgent);
                                                            if (hideHole != null)
                                                            {
                                                                // Launches toward the player at speed 8 with pathing
                                                                // on and the player as the final destination.
                                                                agent.jumpDirection = (brainAgent.tr.position - tr.position);
                                                                agent.jumpSpeed = 8f;
                                                                agent.pathing = 1;
                                                                agent.SetFinalDestPosition(brainAgent.curPosition);
                                                                agent.SetFinalDestObject(brainAgent);
                                                                agent.noEnforcerAlert = true;
                                                                agent.Jump();
                                                                hideHole.HoleAppear();
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // slaveowner check
            if (agent.slaveOwners.Count > 0)
            {
                // Agents with slave owners, checked while not teleporting, not fallen in a hole
                // and outside cinematics.
                if (agent.teleporting == false)
                {
                    if (agent.fellInHole == false)
                    {
                        if (gc.cinematic == false)
                        {
                            // 10000 doubles as "no owner measured": owners that are teleporting or
                            // lack a transform are skipped, and if all are skipped the punishment
                            // below cannot trigger.
                            float closestOwner = 10000;
                            List<Agent> slaveOwners = agent.slaveOwners;
                            for (int i = 0; i < slaveOwners.Count; i++)
                            {
                                Agent slaveOwner = slaveOwners[i];
                                if (agent.tr != null && slaveOwner.tr != null)
                                {
                                    float dist = Vector2.Distance(agent.tr.position, slaveOwner.tr.position);
                                    if (dist < closestOwner && slaveOwner.teleporting == false)
                                    {
                                        closestOwner = dist;
                                    }
                                }
                            }
                            // Triggers when the nearest owner is over 17 units away. For example,
                            // owners at 12 and 25 give 12 and nothing happens; a single owner at
                            // 20 costs the slave helmet and 200 health.
                            if (closestOwner > 17 && closestOwner != 10000)
                            {
                                if (agent.inventory.HasItem("SlaveHelmet"))
                                {
                                    agent.DestroySlaveHelmetRemote(agent.inventory.FindItem("SlaveHelmet").tiedToItemCode);
                                    agent.inventory.DestroyItem(agent.inventory.FindItem("SlaveHelmet"));
                                }
                                // A remote player is damaged through an RPC from the host; every
                                // other agent takes the health change directly.
                                if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
                                {
                                    agent.objectMult.CallRpcChangeHealthFromServer(-200);
                                }
                                else
                                {
                                    agent.statusEffects.ChangeHealth(-200);
                                }
                                // While an owner is still listed, a Resurrection effect turns the
                                // agent Hateful toward the first owner and removes its head
                                // armour; otherwise an explosion credited to that owner is spawned
                                // at the agent.
                                if (agent.slaveOwners.Count > 0)
                                {
                                    if (agent.statusEffects.hasStatusEffect("Resurrection"))
                                    {
                                        agent.relationships.SetRel(agent.slaveOwners[0], "Hateful");
                                        agent.relationships.SetRelHate(agent.slaveOwners[0], 5);
                                        agent.inventory.UnequipArmorHead();
                                    }
                                    else
                                    {
                                        gc.spawnerMain.SpawnExplosion(agent.slaveOwners[0], agent.tr.position, "Normal", true);
                                    }
                                    // The owner list is cleared, and the change goes out through
                                    // the player agent's network object.
                                    agent.slaveOwners.Clear();
                                    gc.playerAgent.objectMult.ChangeSlaveOwners(agent);
                                }
                            }
                        }
                    }
                }
            }
        }
        // Runs after both paths. Next call's no-movement test reads these values.
        // previousPreviousAngle must take the old previousAngle before that is overwritten, so
        // these two lines must stay in this order.
        agent.previousActiveState = agent.brain.active;
        agent.previousPosition = agent.curPosition;
        agent.previousPreviousAngle = agent.previousAngle;
        agent.previousAngle = agent.curAngle;
        agent.justGotUp = false;
    }

    /// <summary>
    /// Endless scan started for player agents. Each pass after loading clears the player chunk
    /// lists, resets the 18 object slots, refills both through DoObjectChecks and fire chunks, then
    /// turns each ObjectReal's physics, lights and dangers on or off by slot membership. Passes run
    /// every 0.4 s, or every 0.1 s with rogue vision.
    /// </summary>
    public IEnumerator NearbyChecks()
    {
        while (true)
        {
            if (gc.loadComplete)
            {
                // Clearing and refilling happen with no yield in between, so other scripts never
                // see a half-built nearbyChunks list.
                agent.nearbyChunks.Clear();
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    gc.playerAgent2.nearbyChunks.Clear();
                    if (gc.fourPlayerMode)
                    {
                        gc.playerAgent3.nearbyChunks.Clear();
                        if (!gc.sessionDataBig.threePlayer)
                        {
                            gc.playerAgent4.nearbyChunks.Clear();
                        }
                    }
                }
                else if (gc.multiplayerMode)
                {
                    // Multiplayer clears the other players' lists here; this agent's own list was
                    // cleared just above.
                    List<Agent> playerAgents = gc.playerAgentList;
                    for (int i = 0; i < playerAgents.Count; i++)
                    {
                        Agent playerAgent = playerAgents[i];
                        if (playerAgent.agentID != agent.agentID)
                        {
                            playerAgent.nearbyChunks.Clear();
                        }
                    }
                }
                nearbyChunksObjects.Clear();
                // -1 marks each slot as free so SetNearbyChunksObjects fills them again from the
                // first.
                nearbyChunksObjects1 = -1;
                nearbyChunksObjects2 = -1;
                nearbyChunksObjects3 = -1;
                nearbyChunksObjects4 = -1;
                nearbyChunksObjects5 = -1;
                nearbyChunksObjects6 = -1;
                nearbyChunksObjects7 = -1;
                nearbyChunksObjects8 = -1;
                nearbyChunksObjects9 = -1;
                nearbyChunksObjects10 = -1;
                nearbyChunksObjects11 = -1;
                nearbyChunksObjects12 = -1;
                nearbyChunksObjects13 = -1;
                nearbyChunksObjects14 = -1;
                nearbyChunksObjects15 = -1;
                nearbyChunksObjects16 = -1;
                nearbyChunksObjects17 = -1;
                nearbyChunksObjects18 = -1;
                // Each player's surroundings add chunks to that player's own nearbyChunks and to
                // this instance's shared object slots.
                DoObjectChecks(agent);
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    DoObjectChecks(gc.playerAgent2);
                    if (gc.fourPlayerMode)
                    {
                        DoObjectChecks(gc.playerAgent3);
                        if (!gc.sessionDataBig.threePlayer)
                        {
                            DoObjectChecks(gc.playerAgent4);
                        }
                    }
                }
                else if (gc.multiplayerMode)
                {
                    // The host scans around every remote player; a client scans only around
                    // gc.playerAgent.
                    if (gc.serverPlayer)
                    {
                        List<Agent> playerAgents = gc.playerAgentList;
                        for (int i = 0; i < playerAgents.Count; i++)
                        {
                            Agent playerAgent = gc.playerAgentList[i];
                            if (playerAgent.agentID != agent.agentID)
                            {
                                DoObjectChecks(playerAgent);
                            }
                        }
                    }
                    else
                    {
                        DoObjectChecks(gc.playerAgent);
                    }
                }
                // Burning chunks stay loaded: a burning object adds its starting chunk and a
                // burning agent adds its current chunk.
                for (int j = 0; j < gc.firesList.Count; j++)
                {
                    Fire fire = gc.firesList[j];
                    if (fire.objectReal != null)
                    {
                        SetNearbyChunksObjects(fire.objectReal.startingChunk);
                    }
                    else if (fire.agent != null)
                    {
                        SetNearbyChunksObjects(fire.agent.curChunk);
                    }
                }
                // Object switching waits for loading to finish fully, while the chunk lists above
                // are rebuilt as soon as gc.loadComplete is set.
                if (gc.loadCompleteReally)
                {
                    List<ObjectReal> objects = gc.objectRealList;
                    for (int i = 0; i < objects.Count; i++)
                    {
                        ObjectReal objectReal = objects[i];
                        // Ordinary objects lose hitboxes, lights, physics, dangers and particles
                        // when far; collidersDontDisappear objects take the branch further below.
                        if (objectReal.collidersDontDisappear == false && objectReal.destroyed == false)
                        {
                            bool closeEnough = ContainsNearbyChunksObjects(objectReal);
                            // An object counts as near when its starting chunk is in a slot;
                            // static chunks and non-Normal levels keep every object near.
                            if (closeEnough || chunkStatic || !levelTypeNormal)
                            {
                                // Work is done only on a change, or on the first pass for an
                                // object (setInitialActiveness false), so steady objects cost one
                                // flag check per pass.
                                if (objectReal.activeObject == false || objectReal.setInitialActiveness == false)
                                {
                                    if (objectReal.hasHitbox == true)
                                    {
                                        objectReal.objectHitbox.enabled = true;
                                    }
                                    if (objectReal.lightTemp != null)
                                    {
                                        objectReal.lightTemp.animator.enabled = true;
                                    }
                                    // Physics goes back to the object's configured simulatedRb
                                    // setting rather than always on.
                                    if (objectReal.rb != null)
                                    {
                                        objectReal.activeObject = true;
                                        if (objectReal.simulatedRb)
                                        {
                                            objectReal.SimulateRb(true);
                                        }
                                        else
                                        {
                                            objectReal.SimulateRb(false);
                                        }
                                    }
                                    if (objectReal.hasDanger)
                                    {
                                        objectReal.danger.dangerCollider.enabled = true;
                                    }
                                    if (objectReal.dangerHelper != null && objectReal.dangerHelper.hasDanger)
                                    {
                                        objectReal.dangerHelper.danger.dangerCollider.enabled = true;
                                    }
                                    // Particle emission comes back only for objects flagged
                                    // hasParticleEffect.
                                    if (objectReal.myParticleSystem != null)
                                    {
                                        if (objectReal.objectMultObject.hasParticleEffect)
                                        {
                                            var em = objectReal.myParticleSystem.emission;
                                            em.enabled = true;
                                        }
                                    }
                                    objectReal.setInitialActiveness = true;
                                    // Objects join gc.objectRealListActive only on this
                                    // far-to-near change.
                                    gc.objectRealListActive.Add(objectReal);
                                }

                                // Set on every near pass, including objects without a rigidbody,
                                // which the branch above leaves untouched.
                                objectReal.activeObject = true;
                            }
                            else
                            {
                                if (objectReal.activeObject == true || objectReal.setInitialActiveness == false)
                                {
                                    if (objectReal.hasHitbox == true)
                                    {
                                        // An object that is being attacked keeps its hitbox even
                                        // when far away.
                                        if (objectReal.beingAttacked == false)
                                        {
                                            objectReal.objectHitbox.enabled = false;
                                        }
                                    }
                                    if (objectReal.lightTemp != null)
                                    {
                                        objectReal.lightTemp.animator.enabled = false;
                                    }
                                    if (objectReal.rb != null)
                                    {
                                        objectReal.activeObject = false;
                                        objectReal.SimulateRb(false);
                                    }

                                    if (objectReal.hasDanger)
                                    {
                                        objectReal.danger.dangerCollider.enabled = false;
                                    }
                                    if (objectReal.dangerHelper != null && objectReal.dangerHelper.hasDanger)
                                    {
                                        objectReal.dangerHelper.danger.dangerCollider.enabled = false;
                                    }
                                    // Turning emission off needs only a particle system, while
                                    // turning it on above also needs hasParticleEffect.
                                    if (objectReal.myParticleSystem != null)
                                    {
                                        var em = objectReal.myParticleSystem.emission;
                                        em.enabled = false;
                                    }

                                    objectReal.setInitialActiveness = true;
                                    // Far objects are marked off camera and leave the active list.
                                    objectReal.onCamera = false;
                                    gc.objectRealListActive.Remove(objectReal);
                                }

                                objectReal.activeObject = false;
                            }
                        }
                        else if (objectReal.collidersDontDisappear == true)
                        {
                            if (objectReal.destroyed == false)
                            {
                                bool closeEnough = ContainsNearbyChunksObjects(objectReal);
                                if (closeEnough || chunkStatic || !levelTypeNormal)
                                {
                                    if (objectReal.collidersDontDisappearActiveObject == false)
                                    {
                                        objectReal.collidersDontDisappearActiveObject = true;
                                        if (objectReal.simulatedRb)
                                        {
                                            objectReal.SimulateRb(true);
                                        }
                                        else
                                        {
                                            objectReal.SimulateRb(false);
                                        }

                                        if (objectReal.hasDanger)
                                        {
                                            objectReal.danger.dangerCollider.enabled = true;
                                        }
                                        if (objectReal.dangerHelper != null && objectReal.dangerHelper.hasDanger)
                                        {
                                            objectReal.dangerHelper.danger.dangerCollider.enabled = true;
                                        }
                                        gc.objectRealListActive.Add(objectReal);
                                    }
                                }
                                else
                                {
                                    if (objectReal.collidersDontDisappearActiveObject == true)
                                    {
                                        objectReal.collidersDontDisappearActiveObject = false;
                                        if (objectReal.rb != null)
                                        {
                                            objectReal.SimulateRb(false);
                                        }
                                        if (objectReal.hasDanger)
                                        {
                                            objectReal.danger.dangerCollider.enabled = false;
                                        }
                                        if (objectReal.dangerHelper != null && objectReal.dangerHelper.hasDanger)
                                        {
                                            objectReal.dangerHelper.danger.dangerCollider.enabled = false;
                                        }
                                        objectReal.onCamera = false;
                                        gc.objectRealListActive.Remove(objectReal);
                                    }
                                }
                                if (objectReal.activeObject == false)
                                {
                                    objectReal.activeObject = true;
                                }
                            }
                            else if (objectReal.activeObject == true)
                            {
                                objectReal.activeObject = false;
                            }
                        }
                    }
                }

                // Checked once per agent after loading: the RogueVision challenge turns the mode
                // on everywhere except HomeBase.
                if (agent.checkedRogueVision == false && gc.loadComplete)
                {
                    if (gc.challenges.Contains("RogueVision") && gc.levelType != "HomeBase")
                    {
                        agent.hasRogueVision = true;
                    }
                    agent.checkedRogueVision = true;
                }

                // Rogue vision reruns its visibility pass on every scan and shortens the wait to
                // 0.1 s.
                if (agent.hasRogueVision)
                {
                    RogueVisionChecks();
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    yield return new WaitForSeconds(0.4f);
                }
            }
            else
            {
                // Before loading completes, it checks again every frame.
                yield return null;
            }
        }
    }



    /// <summary>
    /// True when otherAgent's most recent nearbyChunks list, built by the player's NearbyChecks,
    /// contains this agent's current chunk. An empty or cleared list gives false, and duplicate
    /// entries do no harm.
    /// </summary>
    public bool ContainsNearbyChunksAgents(Agent otherAgent)
    {
        List<int> otherAgentNearbyChunks = otherAgent.nearbyChunks;
        for (int i = 0; i < otherAgentNearbyChunks.Count; i++)
        {
            if (otherAgentNearbyChunks[i] == agent.curChunk)
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Strict box of ±13 units horizontally and ±8 vertically around this agent. For example, a
    /// player 12.9 right and 7 up is inside; one exactly 13 right is outside.
    /// </summary>
    public bool InFastAIBounds(Agent myPlayer)
    {
        if (myPlayer.curPosX > agent.curPosX - 13 && myPlayer.curPosX < agent.curPosX + 13)
        {
            if (myPlayer.curPosY > agent.curPosY - 8 && myPlayer.curPosY < agent.curPosY + 8)
            {
                return true;
            }
        }
        return false;
    }


    /// <summary>
    /// Adds a chunk ID to the first free slot unless it is already present. Slots fill in order
    /// without gaps, so an existing ID is always found before the first -1. For example, with slots
    /// 5, 9, -1: adding 9 stops at slot two, and adding 7 fills slot three.
    /// </summary>
    public void SetNearbyChunksObjects(int myChunkID)
    {
        if (nearbyChunksObjects1 == -1 || nearbyChunksObjects1 == myChunkID)
        {
            nearbyChunksObjects1 = myChunkID;
            return;
        }
        else
        {
            if (nearbyChunksObjects2 == -1 || nearbyChunksObjects2 == myChunkID)
            {
                nearbyChunksObjects2 = myChunkID;
                return;
            }
            else
            {
                if (nearbyChunksObjects3 == -1 || nearbyChunksObjects3 == myChunkID)
                {
                    nearbyChunksObjects3 = myChunkID;
                    return;
                }
                else
                {
                    if (nearbyChunksObjects4 == -1 || nearbyChunksObjects4 == myChunkID)
                    {
                        nearbyChunksObjects4 = myChunkID;
                        return;
                    }
                    else
                    {
                        if (nearbyChunksObjects5 == -1 || nearbyChunksObjects5 == myChunkID)
                        {
                            nearbyChunksObjects5 = myChunkID;
                            return;
                        }
                        else
                        {
                            if (nearbyChunksObjects6 == -1 || nearbyChunksObjects6 == myChunkID)
                            {
                                nearbyChunksObjects6 = myChunkID;
                                return;
                            }
                            else
                            {
                                if (nearbyChunksObjects7 == -1 || nearbyChunksObjects7 == myChunkID)
                                {
                                    nearbyChunksObjects7 = myChunkID;
                                    return;
                                }
                                else
                                {
                                    if (nearbyChunksObjects8 == -1 || nearbyChunksObjects8 == myChunkID)
                                    {
                                        nearbyChunksObjects8 = myChunkID;
                                        return;
                                    }
                                    else
                                    {
                                        if (nearbyChunksObjects9 == -1 || nearbyChunksObjects9 == myChunkID)
                                        {
                                            nearbyChunksObjects9 = myChunkID;
                                            return;
                                        }
                                        else
                                        {
                                            if (nearbyChunksObjects10 == -1 || nearbyChunksObjects10 == myChunkID)
                                            {
                                                nearbyChunksObjects10 = myChunkID;
                                                return;
                                            }
                                            else
                                            {
                                                if (nearbyChunksObjects11 == -1 || nearbyChunksObjects11 == myChunkID)
                                                {
                                                    nearbyChunksObjects11 = myChunkID;
                                                    return;
                                                }
                                                else
                                                {
                                                    if (nearbyChunksObjects12 == -1 || nearbyChunksObjects12 == myChunkID)
                                                    {
                                                        nearbyChunksObjects12 = myChunkID;
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        // Slots 13 to 18 open up only in four-player mode;
                                                        // elsewhere a thirteenth distinct chunk is silently
                                                        // dropped.
                                                        if (gc.fourPlayerMode)
                                                        {
                                                            if (nearbyChunksObjects13 == -1 || nearbyChunksObjects13 == myChunkID)
                                                            {
                                                                nearbyChunksObjects13 = myChunkID;
                                                                return;
                                                            }
                                                            else
                                                            {
                                                                if (nearbyChunksObjects14 == -1 || nearbyChunksObjects14 == myChunkID)
                                                                {
                                                                    nearbyChunksObjects14 = myChunkID;
                                                                    return;
                                                                }
                                                                else
                                                                {
                                                                    if (nearbyChunksObjects15 == -1 || nearbyChunksObjects15 == myChunkID)
                                                                    {
                                                                        nearbyChunksObjects15 = myChunkID;
                                                                        return;
                                                                    }
                                                                    else
                                                                    {
                                                                        if (nearbyChunksObjects16 == -1 || nearbyChunksObjects16 == myChunkID)
                                                                        {
                                                                            nearbyChunksObjects16 = myChunkID;
                                                                            return;
                                                                        }
                                                                        else
                                                                        {
                                                                            if (nearbyChunksObjects17 == -1 || nearbyChunksObjects17 == myChunkID)
                                                                            {
                                                                                nearbyChunksObjects17 = myChunkID;
                                                                                return;
                                                                            }
                                                                            else
                                                                            {
                                                                                if (nearbyChunksObjects18 == -1 || nearbyChunksObjects18 == myChunkID)
                                                                                {
                                                                                    nearbyChunksObjects18 = myChunkID;
                                                                                    return;
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }



    /// <summary>
    /// Tests an object's starting chunk, not its current position, against the slots filled this
    /// pass; it reads the same 12 or 18 slots that SetNearbyChunksObjects writes.
    /// </summary>
    public bool ContainsNearbyChunksObjects(PlayfieldObject myObject)
    {
        if (nearbyChunksObjects1 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects2 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects3 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects4 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects5 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects6 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects7 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects8 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects9 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects10 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects11 == myObject.startingChunk)
        {
            return true;
        }
        if (nearbyChunksObjects12 == myObject.startingChunk)
        {
            return true;
        }
        if (gc.fourPlayerMode)
        {
            if (nearbyChunksObjects13 == myObject.startingChunk)
            {
                return true;
            }
            if (nearbyChunksObjects14 == myObject.startingChunk)
            {
                return true;
            }
            if (nearbyChunksObjects15 == myObject.startingChunk)
            {
                return true;
            }
            if (nearbyChunksObjects16 == myObject.startingChunk)
            {
                return true;
            }
            if (nearbyChunksObjects17 == myObject.startingChunk)
            {
                return true;
            }
            if (nearbyChunksObjects18 == myObject.startingChunk)
            {
                return true;
            }
        }
        return false;
    }



    /// <summary>
    /// Rogue-vision pass over agents, items, bullets and objects, using only local players'
    /// 360-degree line of sight. In each target's inner loop, noOne records that some local player
    /// has already seen it, so a later player without sight does not hide it again.
    /// </summary>
    public void RogueVisionChecks()
    {

        List<Agent> agentList = gc.agentList;
        List<Agent> playerList = gc.playerAgentList;
        for (int i = 0; i < agentList.Count; i++)
        {
            bool noOne = false;
            for (int j = 0; j < playerList.Count; j++)
            {
                if (playerList[j].localPlayer)
                {
                    // A dead NPC, once seen, keeps rogueVisionSeenDead set and is never hidden
                    // again.
                    if (agentList[i].dead)
                    {
                        if (agentList[i].isPlayer == 0)
                        {
                            if (playerList[j].movement.HasLOSObject360(agentList[i]))
                            {
                                agentList[i].rogueVisionSeenDead = true;
                                agentList[i].rogueVisionSeen = true;
                                noOne = true;
                                // Visibility is switched on the target agent's own BrainUpdate,
                                // since each agent holds its own renderers.
                                agentList[i].brainUpdate.RogueVisionVisible();
                            }
                            else
                            {
                                if (!agentList[i].rogueVisionSeenDead)
                                {
                                    if (!noOne)
                                    {
                                        agentList[i].brainUpdate.RogueVisionInvisible();
                                    }
                                }
                            }
                        }
                    }
                    else if (agentList[i].isPlayer == 0)
                    {
                        // Living NPCs are updated only while their brain is active; dormant ones
                        // keep whatever visibility they had last.
                        if (agentList[i].brain.active)
                        {
                            if (playerList[j].movement.HasLOSObject360(agentList[i]))
                            {
                                noOne = true;
                                agentList[i].rogueVisionSeen = true;
                                agentList[i].brainUpdate.RogueVisionVisible();
                            }
                            else
                            {
                                if (!noOne)
                                {
                                    agentList[i].brainUpdate.RogueVisionInvisible();
                                }
                            }
                        }
                    }
                }
            }
        }

        List<Item> itemList = gc.itemList;
        for (int i = 0; i < itemList.Count; i++)
        {
            bool noOne = false;
            for (int j = 0; j < playerList.Count; j++)
            {
                if (playerList[j].localPlayer)
                {
                    Item myItem = itemList[i];
                    if (playerList[j].movement.HasLOSObject360(myItem))
                    {
                        noOne = true;
                        itemList[i].rogueVisionSeen = true;
                        // Renderers are switched only when rogueVisionInvisible says the state is
                        // changing, so repeat passes cost nothing.
                        if (myItem.rogueVisionInvisible)
                        {
                            myItem.rogueVisionInvisible = false;
                            myItem.itemImageReal.GetComponent<MeshRenderer>().enabled = true;
                            // The shadow comes back only for items that normally have one, but the
                            // hide branch below turns it off for every item.
                            if (!myItem.invItem.noShadow)
                            {
                                myItem.shadowTr.GetComponent<MeshRenderer>().enabled = true;
                            }
                            if (myItem.lightTemp != null)
                            {
                                myItem.lightTemp.GetComponent<MeshRenderer>().enabled = true;
                            }
                            if (myItem.lightReal != null)
                            {
                                myItem.lightReal.gameObject.SetActive(true);
                            }
                        }
                    }
                    else
                    {
                        if (!noOne)
                        {
                            if (!myItem.rogueVisionInvisible)
                            {
                                myItem.rogueVisionInvisible = true;
                                myItem.itemImageReal.GetComponent<MeshRenderer>().enabled = false;
                                myItem.shadowTr.GetComponent<MeshRenderer>().enabled = false;
                                if (myItem.lightTemp != null)
                                {
                                    myItem.lightTemp.GetComponent<MeshRenderer>().enabled = false;
                                }
                                if (myItem.lightReal != null)
                                {
                                    myItem.lightReal.gameObject.SetActive(false);
                                }
                            }
                        }
                    }
                }
            }
        }
        List<Bullet> bulletList = gc.bulletList;
        for (int i = 0; i < bulletList.Count; i++)
        {
            bool noOne = false;
            for (int j = 0; j < playerList.Count; j++)
            {
                if (playerList[j].localPlayer)
                {
                    Bullet bullet = bulletList[i];
                    bool noFakeDestroy = false;
                    if (bullet.agent != null && bullet.agent.rogueVisionInvisible == false)
                    {
                        noFakeDestroy = true;
                    }
                    // Fire bullets are left alone entirely.
                    if (bullet.bulletType == bulletStatus.Fire)
                    {
                        continue;
                    }
                    // A bullet is shown when this player sees it and no earlier player has, or at
                    // any time when its shooter is currently visible (noFakeDestroy).
                    if ((playerList[j].movement.HasLOSObject360(bullet) && !noOne) || noFakeDestroy)
                    {
                        // Fake-destroyed bullets are never shown again.
                        if (!bullet.fakeDestroyed)
                        {
                            noOne = true;
                            bulletList[i].rogueVisionSeen = true;
                            bullet.rogueVisionInvisible = false;
                            bullet.spr.GetComponent<MeshRenderer>().enabled = true;
                            if (bullet.lightTemp != null)
                            {
                                bullet.lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = true;
                            }
                            if (bullet.lightReal != null)
                            {
                                bullet.lightReal.gameObject.SetActive(true);
                            }
                            if (bullet.particles != null)
                            {
                                bullet.particles.gameObject.SetActive(true);
                            }
                            // Once shown, the bullet moves on to the next player without reaching
                            // the hide check.
                            continue;
                        }
                    }
                    // A bullet that has ever been seen is never hidden again.
                    if (!noOne && !bullet.rogueVisionSeen)
                    {
                        if (!bullet.rogueVisionInvisible)
                        {
                            bullet.rogueVisionInvisible = true;
                            bullet.spr.GetComponent<MeshRenderer>().enabled = false;
                            if (bullet.lightTemp != null)
                            {
                                bullet.lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = false;
                            }
                            if (bullet.lightReal != null)
                            {
                                bullet.lightReal.gameObject.SetActive(false);
                            }
                            if (bullet.particles != null)
                            {
                                bullet.particles.gameObject.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        List<ObjectReal> objectRealList = gc.objectRealList;
        for (int i = 0; i < objectRealList.Count; i++)
        {
            // Objects flagged notRealObject are skipped; alwaysVisibleRogueVision objects count as
            // seen by every local player.
            if (!objectRealList[i].notRealObject)
            {
                bool noOne = false;
                for (int j = 0; j < playerList.Count; j++)
                {
                    if (playerList[j].localPlayer)
                    {
                        if (playerList[j].movement.HasLOSObject360(objectRealList[i]) || objectRealList[i].alwaysVisibleRogueVision == true)
                        {
                            noOne = true;
                            objectRealList[i].rogueVisionSeen = true;
                            if (objectRealList[i].rogueVisionInvisible == true)
                            {
                                // Objects with objectSpriteNotActive stay flagged invisible even
                                // when seen, so they are retried on the next pass.
                                if (objectRealList[i].objectSpriteNotActive == false)
                                {
                                    objectRealList[i].rogueVisionInvisible = false;
                                    objectRealList[i].objectSprite.go.SetActive(true);
                                    // Clients also reapply lighting to an object as it comes back
                                    // into view.
                                    if (gc.serverPlayer == false)
                                    {
                                        gc.spawnerMain.SetLighting(objectRealList[i]);
                                    }
                                    if (objectRealList[i].lightSprite != null)
                                    {
                                        objectRealList[i].lightSprite.gameObject.SetActive(true);
                                    }
                                    if (objectRealList[i].lightTemp != null)
                                    {
                                        if (objectRealList[i].destroyed == false)
                                        {
                                            objectRealList[i].lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = true;
                                            objectRealList[i].lightTemp.SetupLight();
                                        }
                                    }
                                    if (objectRealList[i].lightReal != null)
                                    {
                                        if (objectRealList[i].destroyed == false)
                                        {
                                            objectRealList[i].lightReal.gameObject.SetActive(true);
                                        }
                                    }
                                    if (objectRealList[i].attachedParticleEffect != null)
                                    {
                                        objectRealList[i].attachedParticleEffect.gameObject.SetActive(true);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (!noOne)
                            {
                                if (objectRealList[i].rogueVisionInvisible == false)
                                {
                                    // Objects that have ever been seen are never hidden again, so
                                    // rogue vision reveals the map for good.
                                    if (objectRealList[i].rogueVisionSeen == false)
                                    {
                                        objectRealList[i].rogueVisionInvisible = true;
                                        // The sprite's delayed setup runs before it is deactivated
                                        // if it has not set its materials yet.
                                        if (objectRealList[i].objectSprite.didSetMaterials == false)
                                        {
                                            objectRealList[i].objectSprite.StartLater();
                                        }
                                        objectRealList[i].objectSprite.go.SetActive(false);
                                        if (objectRealList[i].lightSprite != null)
                                        {
                                            objectRealList[i].lightSprite.gameObject.SetActive(false);
                                        }
                                        if (objectRealList[i].lightTemp != null)
                                        {
                                            if (objectRealList[i].destroyed == false)
                                            {
                                                objectRealList[i].lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = false;
                                            }
                                        }
                                        if (objectRealList[i].lightReal != null)
                                        {
                                            if (objectRealList[i].destroyed == false)
                                            {
                                                objectRealList[i].lightReal.gameObject.SetActive(false);
                                            }
                                        }
                                        if (objectRealList[i].attachedParticleEffect != null)
                                        {
                                            objectRealList[i].attachedParticleEffect.gameObject.SetActive(false);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides this agent: renderer off, light and shadow off, and each ObjectInfo entry pointing at
    /// it marked inactive. Runs only on a visible-to-hidden change for non-object agents, and any
    /// exception is logged instead of thrown.
    /// </summary>
    public void RogueVisionInvisible()
    {
        try
        {
            if (agent.rogueVisionInvisible == false)
            {
                if (agent.objectAgent == false)
                {
                    agent.SetRogueVisionInvisible(true);
                    agent.objectSprite.SetRenderer("Off");
                    if (agent.lightReal != null)
                    {
                        agent.lightReal.gameObject.SetActive(false);
                    }
                    agent.agentHitboxScript.shadowGO.SetActive(false);
                    List<ObjectInfo> objectInfoList = gc.objectInfoList;
                    for (int i = 0; i < objectInfoList.Count; i++)
                    {
                        ObjectInfo objectInfo = gc.objectInfoList[i];
                        if (objectInfo.playfieldObject == agent)
                        {
                            objectInfo.isActive = false;
                        }
                    }
                    agent.objectSprite.RefreshRenderer();
                }
            }
        }
        catch
        {
            Debug.LogError("ROGUE VISION INVISIBLE FAIL");
        }
    }

    /// <summary>
    /// Shows this agent again. The light returns only when it is not hidden in an object, the
    /// shadow only when it is not under water, and quest markers and their text reappear. Like the
    /// hide call, it acts only on a change, and errors are logged.
    /// </summary>
    public void RogueVisionVisible()
    {
        try
        {
            if (agent.rogueVisionInvisible == true)
            {
                if (agent.objectAgent == false)
                {
                    agent.SetRogueVisionInvisible(false);
                    agent.objectSprite.SetRenderer("Off");
                    if (agent.lightReal != null && !agent.objectMultExtra.hidden)
                    {
                        agent.lightReal.gameObject.SetActive(true);
                    }
                    if (agent.underWater == false)
                    {
                        agent.agentHitboxScript.shadowGO.SetActive(true);
                    }
                    if (agent.questObjectMarker != null)
                    {
                        agent.questObjectMarker.mySprite.gameObject.SetActive(true);
                        if (agent.questObjectMarker.questMarkerText != null)
                        {
                            agent.questObjectMarker.questMarkerText.myText.gameObject.SetActive(true);
                        }
                    }
                    if (agent.nonQuestObjectMarker != null)
                    {
                        agent.nonQuestObjectMarker.mySprite.gameObject.SetActive(true);
                        if (agent.nonQuestObjectMarker.questMarkerText != null)
                        {
                            agent.nonQuestObjectMarker.questMarkerText.myText.gameObject.SetActive(true);
                        }
                    }
                    agent.objectSprite.RefreshRenderer();
                }
            }
        }
        catch
        {
            Debug.LogError("ROGUE VISION ERROR: " + agent);
        }
    }

    /// <summary>
    /// Puts a dormant agent's physics to sleep, except in HomeBase and the Tutorial. The flag is
    /// cleared first, so the delayed sleep can tell if colliders were turned back on in the
    /// meantime. Only the host stops simulating the main rigidbody; the helper bodies stop
    /// everywhere, and the mouse box is skipped on console.
    /// </summary>
    public void TurnOffCollision()
    {
        if (gc.levelType != "HomeBase" && gc.levelType != "Tutorial")
        {
            collidersEnabled = false;
            agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            agent.wallDestroyDetector.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
            agent.agentCollider.enabled = false;
            agent.agentHitbox.enabled = false;
            agent.agentItemCollider.enabled = false;
            agent.dangerDetector.enabled = false;
            agent.wallDestroyDetectorCollider.enabled = false;
            agent.wallDestroyDetector.mySmallerDetectorCollider.enabled = false;
            if (gc.serverPlayer)
            {
                agent.rb.simulated = false;
            }
            agent.objectSprite.rb.simulated = false;
            agent.agentItemColliderRb.simulated = false;
            agent.wallDestroyDetector.rb.simulated = false;
            if (!gc.consoleVersion)
            {
                agent.agentMouseBoxRb.simulated = false;
            }
            StartCoroutine(TurnOffCollisionLate());
        }
    }

    /// <summary>
    /// After one second, puts the bodies to sleep, but only if no TurnOnCollision has run since;
    /// several of these coroutines can be pending at once, and each checks the flag on its own.
    /// </summary>
    IEnumerator TurnOffCollisionLate()
    {
        yield return new WaitForSeconds(1f);
        if (!collidersEnabled)
        {
            agent.rb.Sleep();
            agent.objectSprite.rb.Sleep();
            agent.agentItemColliderRb.Sleep();
            agent.wallDestroyDetector.rb.Sleep();
            if (!gc.consoleVersion)
            {
                agent.agentMouseBoxRb.Sleep();
            }
        }
    }

    /// <summary>
    /// Brings an agent back into physics. Solid agents get their colliders, item collider (living
    /// only) and rigidbodies back; an agent hidden in a Manhole keeps its hitbox off. The
    /// wall-destroy detector stays off unless the Giant effect rebuilds it. Ghosts get only hitbox,
    /// danger detector and bodies. Object agents and holograms change nothing beyond the flag and
    /// the collision modes.
    /// </summary>
    public void TurnOnCollision()
    {
        collidersEnabled = true;
        agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
        agent.wallDestroyDetector.rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
        if (!agent.ghost && !agent.objectAgent && !agent.hologram)
        {
            agent.EnableColliderIfPossible();
            if (agent.objectMultExtra.hidden)
            {
                if (agent.hiddenInObject != null)
                {
                    if (agent.hiddenInObject.objectName == "Manhole")
                    {
                        agent.agentHitbox.enabled = false;
                    }
                    else
                    {
                        agent.agentHitbox.enabled = true;
                    }
                }
                else
                {
                    agent.agentHitbox.enabled = true;
                }
            }
            else
            {
                agent.agentHitbox.enabled = true;
            }
            if (!agent.dead)
            {
                agent.agentItemCollider.enabled = true;
            }
            agent.dangerDetector.enabled = true;
            if (agent.statusEffects.hasStatusEffect("Giant"))
            {
                agent.statusEffects.BecomeGiantLight();
            }
            else
            {
                agent.wallDestroyDetectorCollider.enabled = false;
                agent.wallDestroyDetector.rb.simulated = false;
            }
            agent.wallDestroyDetector.mySmallerDetectorCollider.enabled = false;
            agent.rb.simulated = true;
            agent.objectSprite.rb.simulated = true;
            agent.agentItemColliderRb.simulated = true;
            if (!gc.consoleVersion)
            {
                agent.agentMouseBoxRb.simulated = true;
            }
        }
        else if (agent.ghost)
        {
            agent.agentHitbox.enabled = true;
            agent.dangerDetector.enabled = true;
            agent.rb.simulated = true;
            agent.objectSprite.rb.simulated = true;
            agent.agentItemColliderRb.simulated = true;
            if (!gc.consoleVersion)
            {
                agent.agentMouseBoxRb.simulated = true;
            }
        }
    }

    /// <summary>
    /// For one player, walks every chunk and measures from its leash anchors: anchor 1 for every
    /// chunk, anchors 2 and 3 for shapes 5 and 6, and anchor 4 for shape 6. Within 16 units the
    /// chunk goes into myAgent.nearbyChunks (used for agent dormancy); within 18 it goes into the
    /// object slots. For example, a player 17 from a chunk's only anchor keeps its objects active
    /// but not its agents.
    /// </summary>
    public void DoObjectChecks(Agent myAgent)
    {
        List<Chunk> levelChunks = gc.loadLevel.levelChunks;
        for (int j = 0; j < levelChunks.Count; j++)
        {
            Chunk chunk = levelChunks[j];
            bool justLeashes = false;
            bool leashesAndCameras = false;
            if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash1Tr) <= 16f)
            {
                justLeashes = true;
                myAgent.nearbyChunks.Add(chunk.chunkID);
            }

            // The else-style chain stops at the first anchor within range, so a chunk is added at
            // most once per distance band here.
            if (!justLeashes)
            {
                if (chunk.shape == 5 || chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash2Tr) <= 16f)
                    {
                        justLeashes = true;
                        myAgent.nearbyChunks.Add(chunk.chunkID);
                    }
                }
            }
            if (!justLeashes)
            {
                if (chunk.shape == 5 || chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash3Tr) <= 16f)
                    {
                        justLeashes = true;
                        myAgent.nearbyChunks.Add(chunk.chunkID);
                    }
                }
            }
            if (!justLeashes)
            {
                if (chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash4Tr) <= 16f)
                    {
                        justLeashes = true;
                        myAgent.nearbyChunks.Add(chunk.chunkID);
                    }
                }
            }

            // The wider 18-unit band runs its own chain, so a chunk can land in both lists or only
            // in the object slots.
            if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash1Tr) <= 18f)
            {
                leashesAndCameras = true;
                SetNearbyChunksObjects(chunk.chunkID);
            }
            if (!leashesAndCameras)
            {
                if (chunk.shape == 5 || chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash2Tr) <= 18f)
                    {
                        leashesAndCameras = true;
                        SetNearbyChunksObjects(chunk.chunkID);
                    }
                }
            }
            if (!leashesAndCameras)
            {
                if (chunk.shape == 5 || chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash3Tr) <= 18f)
                    {
                        leashesAndCameras = true;
                        SetNearbyChunksObjects(chunk.chunkID);
                    }
                }
            }
            if (!leashesAndCameras)
            {
                if (chunk.shape == 6)
                {
                    if (Vector2.Distance(myAgent.curPosition, chunk.chunkLeash4Tr) <= 18f)
                    {
                        leashesAndCameras = true;
                        SetNearbyChunksObjects(chunk.chunkID);
                    }
                }
            }
            // Objects that give others colliders (makeObjectsHaveColliders) add any chunk with an
            // anchor within 13.44 to both lists. This is checked inside the chunk loop for each
            // player, so the same ID can enter nearbyChunks more than once.
            List<PlayfieldObject> allObjectModifyEnvironment = gc.objectModifyEnvironmentList;
            for (int i = 0; i < allObjectModifyEnvironment.Count; i++)
            {
                PlayfieldObject myCam = allObjectModifyEnvironment[i];
                bool objectModifyClose = false;
                if (myCam.makeObjectsHaveColliders)
                {
                    if (Vector2.Distance(myCam.curPosition, chunk.chunkLeash1Tr) <= 13.44f)
                    {
                        objectModifyClose = true;
                        SetNearbyChunksObjects(chunk.chunkID);
                        myAgent.nearbyChunks.Add(chunk.chunkID);
                    }
                    if (!objectModifyClose)
                    {
                        if (chunk.shape == 5 || chunk.shape == 6)
                        {
                            if (Vector2.Distance(myCam.curPosition, chunk.chunkLeash2Tr) <= 13.44f)
                            {
                                objectModifyClose = true;
                                SetNearbyChunksObjects(chunk.chunkID);
                                myAgent.nearbyChunks.Add(chunk.chunkID);
                            }
                        }
                    }
                    if (!objectModifyClose)
                    {
                        if (chunk.shape == 5 || chunk.shape == 6)
                        {
                            if (Vector2.Distance(myCam.curPosition, chunk.chunkLeash3Tr) <= 13.44f)
                            {
                                objectModifyClose = true;
                                SetNearbyChunksObjects(chunk.chunkID);
                                myAgent.nearbyChunks.Add(chunk.chunkID);
                            }
                        }
                    }
                    if (!objectModifyClose)
                    {
                        if (chunk.shape == 6)
                        {
                            if (Vector2.Distance(myCam.curPosition, chunk.chunkLeash4Tr) <= 13.44f)
                            {
                                objectModifyClose = true;
                                SetNearbyChunksObjects(chunk.chunkID);
                                myAgent.nearbyChunks.Add(chunk.chunkID);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Chooses this agent's goal. Ordered sections each score one goal and keep it when the score
    /// meets highestDesirability; most also skip themselves once a score at or above their own is
    /// held. Scores seen below: Battle/Flee vary, FleeDanger 7–250, Interact 9.2 or 1000,
    /// WalkToExit 200, Follow 8–200, DoJob 10, FindFire 9.8, NoiseReact 9–9.5, Guard/Patrol 5, Idle
    /// 1, overrides up to 10000000. The switch then replaces the front goal only on a new type or
    /// target.
    /// </summary>
    public void GoalArbitrate()
    {
        // All scores start at zero on each call, so nothing carries over from the previous
        // arbitration except what is stored on the agent.
        curDesirability = 0f;
        curDesirability2 = 0f;
        highestDesirability = 0f;
        string tempGoal = "";
        goalType tempGoalType = goalType.None;
        // Scratch targets are cleared so a section that does not win cannot leave an earlier
        // target behind.
        tempGoalBattle.battlingAgent = null;
        tempGoalFlee.fleeingAgent = null;
        tempGoalFleeDanger.danger = null;
        tempGoalFleeDanger.dangerPos = Vector3.zero;
        tempGoalFleeDanger.dangerType = string.Empty;
        tempGoalFleeDanger.dangerTypeCode = dangerStatus.None;
        tempGoalTattle.agent = null;
        tempGoalFollow.followingAgent = null;
        tempGoalInteract.interactingAgent = null;
        tempGoalWalkToExit.myObject = null;
        tempGoalDoJob.curJob = string.Empty;
        tempGoalDoJob.curJobCode = jobType.None;
        tempGoalDoJob.workingForAgent = null;
        tempGoalDoJob.assignedPos = Vector3.zero;
        tempGoalDoJob.assignedAgent = null;
        tempGoalDoJob.assignedObject = null;
        tempGoalNoiseReact.noise = null;
        tempGoalNoiseReact.noisePosition = Vector3.zero;
        tempGoalWaitForDangerEnd.danger = null;
        tempGoalPatrol.patrolPoint = null;
        tempGoalPatrol.patrolPointInterest = null;
        tempGoalCuriousObject.interest = null;
        tempGoalCuriousObject.playfieldObject = null;
        tempGoalInvestigate.investigatePosition = Vector3.zero;
        tempGoalFindFire.fire = null;
        tempGoalSteal.stealingFromAgent = null;
        tempGoalBite.bitingTarget = null;
        tempGoalCannibalize.cannibalizingTarget = null;
        tempGoalGoGet.item = null;
        tempGoalGoGet.invItem = null;
        tempGoalRobotFollow.followingAgent = null;
        tempGoalRobotClean.cleaningObject = null;
        // A completed goal is ended and removed here, and an empty list gets a placeholder, so
        // brain.Goals[0] always exists for the reads below.
        if (brain.Goals[0].goalStateCode == goalStatus.Completed)
        {
            brain.Goals[0].Terminate();
            brain.Goals.RemoveAt(0);
        }
        Goal firstGoal;
        if (brain.Goals.Count == 0)
        {
            firstGoal = new Goal();
            brain.Goals.Add(firstGoal);
        }
        // 1 set Battle and Flee
        if (highestDesirability < 100000)
        {
            // Team sizes are computed once per call, on the first hostile that qualifies, and
            // reused for every later hostile in the list.
            int myTeamSize = 1;
            int mySaveTeamSize = 1;
            float tempDesire = 0f;
            float tempDesireFlee = 0f;
            float tempHighestDesirability = 0f;
            float tempHighestDesirabilityFlee = 0f;
            Agent bestBattletAgent = null;
            Agent bestFleeAgent = null;
            float tempDist = 0f;
            float tempRelHate = 0f;
            bool attemptedBattleBefore = false;
            Relationship rel = null;

            float localDist = 0;
            float distanceFromHome = 0;
            Agent tempAgent = null;
            // Only hostiles that are awake, alive, not ghosts, in the same prison area and
            // currently Hostile are weighed.
            List<Agent> hateList = agent.relationships.hateList;
            for (int i = 0; i < hateList.Count; i++)
            {
                tempAgent = hateList[i];
                if (tempAgent.brain.active == true)
                {
                    if (agent.agentID != tempAgent.agentID)
                    {
                        if (tempAgent.dead == false)
                        {
                            if (tempAgent.ghost == false)
                            {
                                if (agent.prisoner == tempAgent.prisoner)
                                {
                                    rel = agent.relationships.RelList2[tempAgent.agentID];
                                    if (rel.relTypeCode == relStatus.Hostile)
                                    {
                                        // A zero lastSawPosition counts as never seen, unless this
                                        // hostile is the one that just hit the agent.
                                        if (rel.lastSawPosition != Vector3.zero || agent.justHitByAgent.agentID == tempAgent.agentID)
                                        {
                                            if (attemptedBattleBefore == false)
                                            {
                                                attemptedBattleBefore = true;
                                                myTeamSize = agent.relationships.GetTeamSize(true);
                                                mySaveTeamSize = tempAgent.relationships.GetTeamSize(true);
                                            }
                                            if (agent.justHitByAgent.agentID == tempAgent.agentID)
                                            {
                                                // Being hit reveals the attacker's position.
                                                rel.lastSawPosition = tempAgent.curPosition;
                                            }
                                            tempDist = rel.distance;
                                            tempRelHate = rel.relHate;
                                            distanceFromHome = 0;
                                            tempDesire = agent.relationships.AssessBattle(tempAgent, myTeamSize, mySaveTeamSize, tempDist, tempRelHate, rel);
                                            tempDesireFlee = agent.relationships.AssessFlee(tempAgent, myTeamSize, mySaveTeamSize, tempDist, tempRelHate, rel);
                                            // Fixed flee overrides in order: mustFlee forces
                                            // 999999, then wontFlee or zombified force 0, so a
                                            // zombie with mustFlee still will not flee.
                                            if (agent.mustFlee)
                                            {
                                                tempDesireFlee = 999999;
                                            }
                                            if (agent.wontFlee)
                                            {
                                                tempDesireFlee = 0;
                                            }
                                            if (agent.zombified)
                                            {
                                                tempDesireFlee = 0;
                                            }
                                            // A thief caught by its victim while hate is under 15
                                            // drops Steal for WanderFar and must flee.
                                            if (agent.hasStealingFromAgent)
                                            {
                                                if (tempAgent.agentID == agent.stealingFromAgent.agentID)
                                                {
                                                    if (tempRelHate < 15f)
                                                    {
                                                        if (agent.defaultGoalCode == goalType.Steal)
                                                        {
                                                            agent.SetDefaultGoal("WanderFar");
                                                        }
                                                        tempDesireFlee = 999999;
                                                    }
                                                }
                                            }
                                            // The distance from this hostile to the agent's home
                                            // is recomputed only when modLeashes is 1 and more
                                            // than 10 hostile evaluations have passed since the
                                            // last check; otherwise the cached value is used and
                                            // the counter rises, in any modLeashes mode.
                                            if (agent.modLeashes == 1 && agent.brainCyclesSinceLastHomeCheck > 10)
                                            {
                                                agent.brainCyclesSinceLastHomeCheck = 0;
                                                localDist = 0;
                                                if (agent.hasStartingChunkReal)
                                                {
                                                    // On non-Normal levels the first anchor is skipped,
                                                    // localDist stays 0, no anchor can be lower, and the
                                                    // starting-position fallback below is used.
                                                    if (levelTypeNormal)
                                                    {
                                                        localDist = Vector2.Distance(tempAgent.curPosition, agent.startingChunkReal.chunkLeash1Tr);
                                                    }
                                                    // Takes the nearest anchor. For example, on a
                                                    // shape-5 chunk anchors at 12, 9 and 15 units give
                                                    // 9.
                                                    if (agent.startingChunkReal.shape == 5 || agent.startingChunkReal.shape == 6)
                                                    {
                                                        float myTempDist = Vector2.Distance(tempAgent.curPosition, agent.startingChunkReal.chunkLeash2Tr);
                                                        if (myTempDist < localDist)
                                                        {
                                                            localDist = myTempDist;
                                                        }
                                                    }
                                                    if (agent.startingChunkReal.shape == 5 || agent.startingChunkReal.shape == 6)
                                                    {
                                                        float myTempDist = Vector2.Distance(tempAgent.curPosition, agent.startingChunkReal.chunkLeash3Tr);
                                                        if (myTempDist < localDist)
                                                        {
                                                            localDist = myTempDist;
                                                        }
                                                    }
                                                    if (agent.startingChunkReal.shape == 6)
                                                    {
                                                        float myTempDist = Vector2.Distance(tempAgent.curPosition, agent.startingChunkReal.chunkLeash4Tr);
                                                        if (myTempDist < localDist)
                                                        {
                                                            localDist = myTempDist;
                                                        }
                                                    }
                                                }
                                                if (localDist == 0)
                                                {
                                                    localDist = Vector2.Distance(tempAgent.curPosition, agent.startingPosition);
                                                }
                                                // In static chunks the hostile always counts as at
                                                // home, so home distance never stops a battle.
                                                if (chunkStatic)
                                                {
                                                    localDist = 0;
                                                }
                                                agent.lastHomeCheckDistance = localDist;
                                                distanceFromHome = localDist;
                                            }
                                            else
                                            {
                                                distanceFromHome = agent.lastHomeCheckDistance;
                                                agent.brainCyclesSinceLastHomeCheck += 1;
                                            }
                                            // Hired agents ignore NPC hostiles that are neither
                                            // battling nor fleeing, unless that hostile is their
                                            // assigned agent; for a fleeing hostile, home distance
                                            // becomes the distance to the employer.
                                            if (agent.hasEmployer)
                                            {
                                                if (tempAgent.objectAgent == false)
                                                {
                                                    if (tempAgent.isPlayer == 0)
                                                    {
                                                        if (tempAgent.brain.Goals[0].goalCode == goalType.Flee)
                                                        {
                                                            distanceFromHome = Vector2.Distance(agent.curPosition, agent.employer.curPosition);
                                                        }
                                                        if (tempAgent.brain.Goals[0].goalCode != goalType.Battle && tempAgent.brain.Goals[0].goalCode != goalType.Flee && tempAgent != agent.assignedAgent)
                                                        {
                                                            tempDesire = 0f;
                                                            tempDesireFlee = 0f;
                                                        }
                                                    }
                                                }
                                            }
                                            if (agent.zombified)
                                            {
                                                if (!tempAgent.objectAgent)
                                                {
                                                    if (!agent.hasEmployer)
                                                    {
                                                        // Unhired zombies do not chase targets beyond 3 ×
                                                        // 0.016 × 140 = 6.72 units.
                                                        if (tempDist > 3f * 0.016f * 140f)
                                                        {
                                                            tempDesire = 0f;
                                                        }
                                                    }
                                                }
                                            }
                                            // Object agents whose object lets melee pass are
                                            // neither fought nor fled.
                                            if (tempAgent.objectAgent)
                                            {
                                                if (tempAgent.assignedObjectReal != null)
                                                {
                                                    if (tempAgent.assignedObjectReal.meleeCanPass)
                                                    {
                                                        tempDesire = 0f;
                                                        tempDesireFlee = 0f;
                                                    }
                                                }
                                            }
                                            // During lockdown, hostiles in another lockdown zone
                                            // are ignored.
                                            if (gc.lockdown)
                                            {
                                                if (gc.tileInfo.DifferentLockdownZones(agent.curTileData, tempAgent.curTileData))
                                                {
                                                    tempDesire = 0f;
                                                    tempDesireFlee = 0f;
                                                }
                                            }
                                            // Battle candidates must be within 21.6 units. To
                                            // start a battle the agent needs sight (or was just
                                            // hit) and under 13.44 units. An agent already
                                            // battling keeps any hostile in range, as do
                                            // doorFollow agents and those with attack cooldown.
                                            // Because of >=, a later hostile with an equal score
                                            // wins.
                                            if (tempDesire >= tempHighestDesirability && tempDist < 21.6f)
                                            {
                                                bool battleChosenByLOS = false;
                                                if (brain.Goals[0].goalCode != goalType.Battle)
                                                {
                                                    if (rel.HasLOS() || agent.justHitByAgent.agentID == tempAgent.agentID)
                                                    {
                                                        if (tempDist < 13.44f)
                                                        {
                                                            curDesirability = tempDesire;
                                                            tempHighestDesirability = tempDesire;
                                                            bestBattletAgent = tempAgent;
                                                            battleChosenByLOS = true;
                                                        }
                                                    }
                                                }
                                                if (!battleChosenByLOS)
                                                {
                                                    if (brain.Goals[0].goalCode == goalType.Battle)
                                                    {
                                                        curDesirability = tempDesire;
                                                        tempHighestDesirability = tempDesire;
                                                        bestBattletAgent = tempAgent;
                                                    }
                                                    else
                                                    {
                                                        if (agent.doorFollow)
                                                        {
                                                            curDesirability = tempDesire;
                                                            tempHighestDesirability = tempDesire;
                                                            bestBattletAgent = tempAgent;
                                                        }
                                                        else if (agent.attackCooldown > 0f)
                                                        {
                                                            curDesirability = tempDesire;
                                                            tempHighestDesirability = tempDesire;
                                                            bestBattletAgent = tempAgent;
                                                        }
                                                    }
                                                }
                                            }
                                            // Flee candidates use the same range and sight rules;
                                            // without sight an agent also keeps fleeing a thief's
                                            // victim when hate is under 15.
                                            if (tempDesireFlee >= tempHighestDesirabilityFlee && tempDist < 21.6f)
                                            {
                                                bool fleeChosenByLOS = false;
                                                if (brain.Goals[0].goalCode != goalType.Flee)
                                                {
                                                    if (rel.HasLOS() || agent.justHitByAgent.agentID == tempAgent.agentID)
                                                    {
                                                        if (tempDist < 13.44f)
                                                        {
                                                            curDesirability2 = tempDesireFlee;
                                                            tempHighestDesirabilityFlee = tempDesireFlee;
                                                            bestFleeAgent = tempAgent;
                                                            fleeChosenByLOS = true;
                                                        }
                                                    }
                                                }
                                                if (!fleeChosenByLOS)
                                                {
                                                    if (brain.Goals[0].goalCode == goalType.Flee)
                                                    {
                                                        curDesirability2 = tempDesireFlee;
                                                        tempHighestDesirabilityFlee = tempDesireFlee;
                                                        bestFleeAgent = tempAgent;
                                                    }
                                                    else
                                                    {
                                                        if (agent.attackCooldown > 0f)
                                                        {
                                                            curDesirability2 = tempDesireFlee;
                                                            tempHighestDesirabilityFlee = tempDesireFlee;
                                                            bestFleeAgent = tempAgent;
                                                        }
                                                        else
                                                        {
                                                            if (agent.hasStealingFromAgent)
                                                            {
                                                                if (tempAgent.agentID == agent.stealingFromAgent.agentID)
                                                                {
                                                                    if (tempRelHate < 15f)
                                                                    {
                                                                        curDesirability2 = tempDesireFlee;
                                                                        tempHighestDesirabilityFlee = tempDesireFlee;
                                                                        bestFleeAgent = tempAgent;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            // ENRAGED
                                            if (agent.enraged)
                                            {
                                                // Enraged agents turn any nonzero battle or flee
                                                // score into battle at 100.
                                                if (curDesirability > 0f || curDesirability2 > 0f)
                                                {
                                                    curDesirability = 100f;
                                                    curDesirability2 = 0f;
                                                }
                                            }
                                            // A shrunk agent flees every unshrunk hostile at 100;
                                            // an unshrunk agent attacks a shrunk hostile at 100.
                                            if (agent.shrunk)
                                            {
                                                if (!tempAgent.shrunk)
                                                {
                                                    if (curDesirability > 0f || curDesirability2 > 0f)
                                                    {
                                                        curDesirability = 0f;
                                                        curDesirability2 = 100f;
                                                    }
                                                }
                                            }
                                            if (!agent.shrunk)
                                            {
                                                if (tempAgent.shrunk)
                                                {
                                                    if (curDesirability > 0f || curDesirability2 > 0f)
                                                    {
                                                        curDesirability = 100f;
                                                        curDesirability2 = 0f;
                                                    }
                                                }
                                            }
                                            // Rescue targets always fight object agents, and
                                            // prisoners always battle at 100, even when the
                                            // hostile scored nothing.
                                            if (agent.rescueForQuest != null)
                                            {
                                                if (tempAgent.objectAgent)
                                                {
                                                    curDesirability = 100f;
                                                    curDesirability2 = 0f;
                                                }
                                            }
                                            if (agent.prisoner > 0)
                                            {
                                                curDesirability = 100f;
                                                curDesirability2 = 0f;
                                            }
                                            string lastSawName = tempAgent.agentName;
                                            // Killer robots are always fled.
                                            if (tempAgent.killerRobot)
                                            {
                                                curDesirability = 0f;
                                                curDesirability2 = 100f;
                                            }
                                            // Hostiles being arrested or bitten are ignored,
                                            // whatever the overrides above decided.
                                            if (tempAgent.hasGettingArrestedByAgent || tempAgent.hasGettingBitByAgent)
                                            {
                                                curDesirability = 0;
                                                curDesirability2 = 0;
                                            }

                                            // Battle is confirmed only under 20 units from home,
                                            // or when hired (unless over 8 from home against a
                                            // hostile whose last goal was Flee), or during attack
                                            // cooldown. A Follow job more than 8 from the followed
                                            // agent cancels it, and a burning hostile confirms it
                                            // again. For example, an unhired agent 25 from home
                                            // with no cooldown does not fight.
                                            if (curDesirability >= highestDesirability)
                                            {
                                                bool confirmBattle = false;
                                                if (distanceFromHome < 20f)
                                                {
                                                    confirmBattle = true;
                                                }
                                                if (agent.hasEmployer)
                                                {
                                                    confirmBattle = true;
                                                    if (distanceFromHome > 8f)
                                                    {
                                                        if (tempAgent.mostRecentGoalCode == goalType.Flee)
                                                        {
                                                            confirmBattle = false;
                                                        }
                                                    }
                                                }
                                                if (agent.attackCooldown > 0f)
                                                {
                                                    confirmBattle = true;
                                                }
                                                if (agent.jobCode == jobType.Follow)
                                                {
                                                    if (agent.hasFollowing)
                                                    {
                                                        if (Vector2.Distance(agent.curPosition, agent.following.curPosition) > 8f)
                                                        {
                                                            confirmBattle = false;
                                                        }
                                                    }
                                                }
                                                if (tempAgent.onFireServer)
                                                {
                                                    confirmBattle = true;
                                                }

                                                if (confirmBattle)
                                                {
                                                    if (bestBattletAgent != null)
                                                    {
                                                        highestDesirability = curDesirability;
                                                        tempGoalBattle.battlingAgent = bestBattletAgent;
                                                        tempGoalType = goalType.Battle;
                                                    }
                                                }
                                            }
                                            // Flee wins only when its score also meets the battle
                                            // score. A score of exactly 100 comes from the
                                            // overrides above and forces fleeing from the current
                                            // hostile, even past the follow-distance check.
                                            if (curDesirability2 >= highestDesirability)
                                            {
                                                if (curDesirability2 >= curDesirability)
                                                {
                                                    bool confirmFlee = true;
                                                    if (agent.jobCode == jobType.Follow)
                                                    {
                                                        if (agent.hasFollowing)
                                                        {
                                                            if (Vector2.Distance(agent.curPosition, agent.following.curPosition) > 8f)
                                                            {
                                                                confirmFlee = false;
                                                            }
                                                        }
                                                    }
                                                    if (curDesirability2 == 100f)
                                                    {
                                                        confirmFlee = true;
                                                        bestFleeAgent = tempAgent;
                                                    }
                                                    if (confirmFlee)
                                                    {
                                                        if (bestFleeAgent != null)
                                                        {
                                                            highestDesirability = curDesirability2;
                                                            tempGoalFlee.fleeingAgent = bestFleeAgent;
                                                            tempGoalType = goalType.Flee;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        // 1 set FleeDanger
        if (agent.prisoner == 0 || agent.ownerID > 0)
        {
            // Only free agents or property owners, awake, on Normal levels, and neither zombified
            // nor ghosts weigh dangers.
            if (!agent.sleeping && levelTypeNormal)
            {
                if (!agent.zombified)
                {
                    if (!agent.ghost)
                    {
                        // An agent already fleeing a danger keeps a base score: 20 for a Minor or
                        // MajorMinor danger still within 21.6 units, and 20 (Gorilla) or 250 for a
                        // Prison danger.
                        curDesirability = 0f;
                        mustBeZero = false;
                        if (brain.Goals[0].goalCode == goalType.FleeDanger)
                        {
                            GoalFleeDanger goal0 = (GoalFleeDanger)brain.Goals[0];
                            if (goal0.dangerTypeCode == dangerStatus.Minor || goal0.dangerTypeCode == dangerStatus.MajorMinor)
                            {
                                if (Vector2.Distance(agent.curPosition, goal0.dangerPos) < 21.6f)
                                {
                                    bool nonLocalPlayer = false;
                                    if (goal0.danger.agent != null)
                                    {
                                        if (goal0.danger.agent.isPlayer != 0)
                                        {
                                            nonLocalPlayer = true;
                                        }
                                    }
                                    if (goal0.dangerTypeCode == dangerStatus.MajorMinor)
                                    {
                                        // A MajorMinor danger from the agent's employer or any
                                        // player, for a hired agent, or any MajorMinor danger for
                                        // a quest participant, is never fled: mustBeZero locks the
                                        // score at 0.
                                        if (agent.hasEmployer && (agent.employer == goal0.danger.agent || nonLocalPlayer) || (agent.questGiverQuest != null || agent.questEnderQuest != null || agent.rescueForQuest != null))
                                        {
                                            curDesirability = 0f;
                                            mustBeZero = true;
                                        }
                                        else
                                        {
                                            curDesirability = 20f;
                                        }
                                    }
                                    else
                                    {
                                        curDesirability = 20f;
                                    }
                                    // Dangers from invisible agents are not fled.
                                    if (goal0.danger.agent != null && goal0.danger.agent.invisible == true)
                                    {
                                        curDesirability = 0f;
                                        mustBeZero = true;
                                    }
                                }
                            }
                            if (goal0.dangerTypeCode == dangerStatus.Prison)
                            {
                                if (agent.agentName == "Gorilla")
                                {
                                    curDesirability = 20f;
                                }
                                else
                                {
                                    curDesirability = 250f;
                                }
                            }
                        }
                        topDanger = null;
                        List<Danger> dangerNoColliderRef = gc.dangerListNoCollider;
                        for (int i = 0; i < dangerNoColliderRef.Count; i++)
                        {
                            Danger danger = dangerNoColliderRef[i];
                            // Box dangers need the agent strictly inside the half-extents. Round
                            // dangers use half of dangerRadius, so a radius of 6 reaches 3 units.
                            if (danger.usingBox)
                            {
                                if (agent.curPosX > danger.curPosition.x - danger.dangerHalfWidth && agent.curPosX < danger.curPosition.x + danger.dangerHalfWidth && agent.curPosY > danger.curPosition.y - danger.dangerHalfHeight && agent.curPosY < danger.curPosition.y + danger.dangerHalfHeight)
                                {
                                    AssessDanger(danger);
                                }
                            }
                            else
                            {
                                float localDist = Vector2.Distance(agent.curPosition, danger.playfieldObject.curPosition);
                                if (localDist < danger.dangerRadius / 2f)
                                {
                                    AssessDanger(danger);
                                }
                            }
                        }
                        // Entries in dangerCombinedList skip the range test and go straight to
                        // assessment.
                        List<Danger> dangerRef = dangerCombinedList;
                        for (int i = 0; i < dangerRef.Count; i++)
                        {
                            Danger danger = dangerRef[i];
                            AssessDanger(danger);
                        }
                        if (topDanger != null)
                        {
                            // Escaping one's own prison scores 250 (Gorilla 20), or 7 when the
                            // agent is the target of an accepted Rescue main quest. A Prison
                            // danger that fails these conditions leaves the score as set above.
                            if (topDanger.dangerTypeCode == dangerStatus.Prison && topDanger.prison == agent.prisonEscape && topDanger.startingChunk == agent.startingChunk && agent.prisoner == 0 && brain.Goals[0].goalCode != goalType.Follow && !agent.hasEmployer && agent.rescueForQuest == null)
                            {
                                if (agent.agentName == "Gorilla")
                                {
                                    curDesirability = 20f;
                                }
                                else
                                {
                                    curDesirability = 250f;
                                }
                                for (int i = 0; i < gc.quests.mainQuestList.Count; i++)
                                {
                                    Quest mainQuest = gc.quests.mainQuestList[i];
                                    if (mainQuest.questStatus != "NotAccepted")
                                    {
                                        if (mainQuest.questType == "Rescue")
                                        {
                                            if (mainQuest.questTarget1 == agent)
                                            {
                                                curDesirability = 7f;
                                            }
                                        }
                                    }
                                }
                            }
                            else if (topDanger.dangerSizeCode == dangerSizeType.AnnoyedAgent)
                            {
                                // Annoyed agents as dangers score 7 for hired agents and 30
                                // otherwise.
                                if (agent.hasEmployer)
                                {
                                    curDesirability = 7f;
                                }
                                else
                                {
                                    curDesirability = 30f;
                                }
                            }
                            else
                            {
                                // Any other major danger scores 30. A Minor or ReallyMinor danger
                                // with an agent source scores 15, and only for unattached NPCs
                                // with no quest role or strong relationship to the source.
                                if (topDanger.dangerTypeCode != dangerStatus.Prison && topDanger.dangerTypeCode != dangerStatus.Minor && topDanger.dangerTypeCode != dangerStatus.ReallyMinor && topDanger.dangerSizeCode != dangerSizeType.AnnoyedAgent)
                                {
                                    curDesirability = 30f;
                                }
                                else if (topDanger.dangerTypeCode == dangerStatus.Minor || topDanger.dangerTypeCode == dangerStatus.ReallyMinor)
                                {
                                    if (topDanger.agent != null)
                                    {
                                        if (agent.modToughness == 0 && agent.slaveOwners.Count == 0 && agent.relationships.GetRelCode(topDanger.agent) != relStatus.Aligned && agent.relationships.GetRelCode(topDanger.agent) != relStatus.Loyal && agent.relationships.GetRelCode(topDanger.agent) != relStatus.Hostile && agent.questGiverQuest == null && agent.questEnderQuest == null && agent.killForQuest == null && agent.rescueForQuest == null && brain.Goals[0].goalCode != goalType.Follow && !agent.hasEmployer)
                                        {
                                            TileData tempCurTileData = agent.curTileData;
                                            // At home (in the starting chunk on an owned tile),
                                            // the agent reacts only if the source also stands on
                                            // owned tiles and shares its prison value.
                                            if (tempCurTileData.chunkID == agent.startingChunk && tempCurTileData.owner > 0)
                                            {
                                                tempCurTileData = topDanger.agent.curTileData;
                                                if (tempCurTileData.owner > 0 && agent.prisoner == topDanger.agent.prisoner)
                                                {
                                                    curDesirability = 15f;
                                                }
                                            }
                                            else
                                            {
                                                curDesirability = 15f;
                                            }

                                        }
                                    }
                                }
                            }
                        }
                        if (mustBeZero)
                        {
                            curDesirability = 0f;
                        }
                        // A zero score can set FleeDanger here, but while highestDesirability
                        // stays 0 the Idle fallback at the end replaces it.
                        if (curDesirability >= highestDesirability)
                        {
                            highestDesirability = curDesirability;
                            // With no new danger the running FleeDanger goal's danger is carried
                            // over, so the switch below sees the same target and keeps the goal.
                            if (topDanger != null)
                            {
                                tempGoalFleeDanger.danger = topDanger;
                                tempGoalFleeDanger.dangerType = topDanger.dangerType;
                                tempGoalFleeDanger.dangerTypeCode = topDanger.dangerTypeCode;
                                tempGoalFleeDanger.dangerPos = topDanger.tr.position;
                            }
                            else if (brain.Goals[0].goalCode == goalType.FleeDanger)
                            {
                                GoalFleeDanger goal0 = (GoalFleeDanger)brain.Goals[0];
                                tempGoalFleeDanger.danger = goal0.danger;
                                tempGoalFleeDanger.dangerType = goal0.dangerType;
                                tempGoalFleeDanger.dangerTypeCode = goal0.dangerTypeCode;
                                tempGoalFleeDanger.dangerPos = goal0.dangerPos;
                            }
                            tempGoalType = goalType.FleeDanger;
                        }
                    }
                }
            }
        }

        // 1 set Follow for honor
        if (agent.gang != 0)
        {
            // Gang members not mugging and not hired look for the nearest living, unhired mate of
            // the same gang.
            if (agent.doingMugging == -1)
            {
                if (agent.hasEmployer == false)
                {
                    float closestGangDist = 9999;
                    Agent closestGangAgent = null;
                    List<Agent> gangMembers = agent.gangMembers;
                    for (int i = 0; i < gangMembers.Count; i++)
                    {
                        Agent tempGangAgent = gangMembers[i];
                        if (tempGangAgent.gang == agent.gang)
                        {
                            if (tempGangAgent.dead == false)
                            {
                                if (tempGangAgent.agentID != agent.agentID)
                                {
                                    if (tempGangAgent.hasEmployer == false)
                                    {
                                        float tempDist = Vector2.Distance(agent.curPosition, tempGangAgent.curPosition);
                                        if (tempDist < closestGangDist)
                                        {
                                            closestGangDist = tempDist;
                                            closestGangAgent = tempGangAgent;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (closestGangDist != 9999)
                    {
                        if (agent.challengedToFight == 0)
                        {
                            // If the agent is not in a challenge fight, it regroups once the
                            // nearest mate is beyond 3 units, or beyond 2 when it is already
                            // following. For example, a mate at 2.5 units is close enough when
                            // idle but too far when following.
                            float chattingDistance = 3;
                            if (agent.mostRecentGoalCode == goalType.Follow)
                            {
                                chattingDistance = 2;
                            }
                            if (closestGangDist > chattingDistance)
                            {
                                agent.canWarn = closestGangAgent;
                            }
                        }
                    }
                }
            }
        }
        if (agent.canWarn != null)
        {
            // Regrouping and listening to a joke both score Follow at 10, only while nothing has
            // reached 10.
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalFollow.followingAgent = agent.canWarn;
                    tempGoalType = goalType.Follow;
                }
            }
        }
        if (agent.listeningToAgentsJoke != null)
        {
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalFollow.followingAgent = agent.listeningToAgentsJoke;
                    tempGoalType = goalType.Follow;
                }
            }
        }
        // 1 set Steal
        if (agent.defaultGoalCode == goalType.Steal)
        {
            // Steal scores 10; an invisible victim drops the default goal to WanderFar and scores
            // 0.
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (agent.stealingFromAgent.invisible == true)
                {
                    curDesirability = 0f;
                    agent.SetDefaultGoal("WanderFar");
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalSteal.stealingFromAgent = agent.stealingFromAgent;
                    tempGoalType = goalType.Steal;
                }
            }
        }
        // 1 set Bite
        if (agent.defaultGoalCode == goalType.Bite)
        {
            // Bite scores 10 unless the target is invisible.
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (agent.bitingTarget.invisible == true)
                {
                    curDesirability = 0f;
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalBite.bitingTarget = agent.bitingTarget;
                    tempGoalType = goalType.Bite;
                }
            }
        }
        // 1 set Cannibalize
        if (agent.defaultGoalCode == goalType.Cannibalize)
        {
            // Cannibalize scores 10 unless the body has disappeared.
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (agent.cannibalizingTarget.disappeared == true)
                {
                    curDesirability = 0f;
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalCannibalize.cannibalizingTarget = agent.cannibalizingTarget;
                    tempGoalType = goalType.Cannibalize;
                }
            }
        }
        // 1 set GoGet
        if (agent.defaultGoalCode == goalType.GoGet)
        {
            // GoGet scores 10 unless the item is missing, fell in a hole or its GameObject is
            // inactive.
            if (highestDesirability < 10)
            {
                curDesirability = 10f;
                if (agent.goGettingTarget == null)
                {
                    curDesirability = 0f;
                }
                else if (agent.goGettingTarget.fellInHole || !agent.goGettingTarget.go.activeSelf)
                {
                    curDesirability = 0f;
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalGoGet.item = agent.goGettingTarget;
                    tempGoalType = goalType.GoGet;
                }
            }
        }
        // 1 set Interact
        List<Agent> tempPlayerAgents = gc.playerAgentList;
        // Checks each player for an interaction with this agent. In multiplayer a remote player
        // recorded as interactingAgent counts; in a gang, any other living member with an
        // interaction makes this agent join that member's partner (the last such member wins).
        for (int i = 0; i < tempPlayerAgents.Count; i++)
        {
            Agent interactAgent = tempPlayerAgents[i];
            bool interactingAgentExists = false;
            if (gc.multiplayerMode)
            {
                if (agent.interactingAgent == interactAgent)
                {
                    if (interactAgent.localPlayer == false)
                    {
                        interactingAgentExists = true;
                    }
                }
            }
            bool gangLeaderHasPlayerInteraction = false;
            if (agent.gang != 0)
            {
                for (int j = 0; j < agent.gangMembers.Count; j++)
                {
                    Agent gangAgent = agent.gangMembers[j];
                    if (gangAgent.agentID != agent.agentID)
                    {
                        if (gangAgent.interactingAgent != null)
                        {
                            if (gangAgent.dead == false)
                            {
                                gangLeaderHasPlayerInteraction = true;
                                interactAgent = gangAgent.interactingAgent;
                            }
                        }
                    }
                }
            }

            // A player interacts when its interaction object is this agent's sprite. Quest givers
            // score 1000, others 9.2, with no skip check, so 9.2 wins over anything at or below
            // it.
            if (interactAgent.interactionHelper.interactionObject == agent.agentSprite.gameObject || interactingAgentExists || gangLeaderHasPlayerInteraction)
            {
                if (agent.questGiverQuest != null)
                {
                    curDesirability = 1000;
                }
                else
                {
                    curDesirability = 9.2f;
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalInteract.interactingAgent = interactAgent;
                    tempGoalType = goalType.Interact;
                }
            }
        }
        // 1 set WalkToExit
        if (agent.wantsToExit)
        {
            // Exiting scores 200. Escorted rescue targets head for the start point when extraVar
            // is 0 and the exit otherwise; kill-quest targets and slaves who want out head for the
            // start point; everyone else heads for the exit without escort.
            if (highestDesirability < 200f)
            {
                curDesirability = 200f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    if (agent.rescueForQuest != null)
                    {
                        if (agent.rescueForQuest.extraVar == 0)
                        {
                            tempGoalWalkToExit.myObject = gc.startingPoint;
                        }
                        else
                        {
                            tempGoalWalkToExit.myObject = gc.exitPoint;
                        }
                        tempGoalWalkToExit.escorting = true;
                    }
                    else if (agent.killForQuest != null || agent.slaveWantsToExit)
                    {
                        tempGoalWalkToExit.myObject = gc.startingPoint;
                        tempGoalWalkToExit.escorting = true;
                    }
                    else
                    {
                        tempGoalWalkToExit.myObject = gc.exitPoint;
                        tempGoalWalkToExit.escorting = false;
                    }
                    tempGoalType = goalType.WalkToExit;
                }
            }
        }
        // 1 set Follow
        bool forceFollow = false;
        // A slave with exactly one NPC owner follows that owner while the owner is alive and
        // fleeing; otherwise the owner-follow is dropped.
        if (agent.slaveOwners.Count == 1 && agent.challengedToFight == 0)
        {
            Agent tempAgent = agent.slaveOwners[0];
            if (tempAgent.isPlayer == 0)
            {
                if ((tempAgent.mostRecentGoalCode == goalType.Flee || tempAgent.mostRecentGoalCode == goalType.FleeDanger) && tempAgent.dead == false)
                {
                    forceFollow = true;
                    agent.SetFollowing(tempAgent);
                }
                else if (agent.hasFollowing)
                {
                    agent.SetFollowing(null);
                }
            }
        }
        // Following needs a Follow job, no job, or a forced owner-follow, and no big job. It
        // scores 200 for rescue targets, 10 when hostile to the leader and 8 otherwise, and only
        // when both are in the same prison area.
        if (agent.jobCode == jobType.Follow || agent.jobCode == 0 || forceFollow == true)
        {
            if (agent.jobBigCode == 0)
            {
                if (agent.hasFollowing)
                {
                    if (highestDesirability < 200f)
                    {
                        if (agent.following.prisoner == agent.prisoner)
                        {
                            if (agent.rescueForQuest != null)
                            {
                                curDesirability = 200f;
                            }
                            else
                            {
                                if (agent.relationships.GetRelCode(agent.following) == relStatus.Hostile)
                                {
                                    curDesirability = 10f;
                                }
                                else
                                {
                                    curDesirability = 8f;

                                }
                            }
                            if (curDesirability >= highestDesirability)
                            {
                                highestDesirability = curDesirability;
                                tempGoalFollow.followingAgent = agent.following;
                                tempGoalType = goalType.Follow;
                            }
                        }
                    }
                }
            }
        }
        // 1 set DoJob
        if (highestDesirability < 10)
        {
            // A job scores 10. When only a big job exists, it is copied into job and jobCode,
            // which persists on the agent after this call.
            if (agent.jobCode != 0 || (agent.jobBigCode != 0 && agent.jobCode == 0))
            {
                curDesirability = 10f;
                if (agent.jobCode == 0)
                {
                    agent.job = agent.jobBig;
                    agent.jobCode = agent.jobBigCode;
                }
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalDoJob.workingForAgent = agent.employer;
                    tempGoalDoJob.curJob = agent.job;
                    tempGoalDoJob.curJobCode = agent.jobCode;
                    tempGoalDoJob.assignedPos = agent.assignedPos;
                    tempGoalDoJob.assignedAgent = agent.assignedAgent;
                    tempGoalDoJob.assignedObject = agent.assignedObject;
                    tempGoalType = goalType.DoJob;
                }
            }
        }
        // 1 set FindFire
        if (agent.firefighter)
        {
            // Firefighters not retreated indoors and holding a non-empty extinguisher target the
            // nearest fire that can go out, is not an item fire, is not being destroyed and is in
            // the same lockdown zone, at 9.8.
            if (!agent.retreatedIndoors)
            {
                if (highestDesirability < 9.8)
                {
                    curDesirability = 0f;
                    Fire firefighterFire = null;
                    float closestFire = 10000;
                    if (gc.firesList.Count > 0)
                    {
                        InvItem extinguisher = agent.inventory.FindItem("FireExtinguisher");
                        if (extinguisher != null)
                        {
                            if (extinguisher.invItemCount != 0)
                            {
                                for (int i = 0; i < gc.firesList.Count; i++)
                                {
                                    Fire tempFire = gc.firesList[i];
                                    if (tempFire.neverGoOut == false)
                                    {
                                        if (tempFire.itemFire == false)
                                        {
                                            if (tempFire.destroying == false)
                                            {
                                                float dist = Vector2.Distance(tempFire.tr.position, agent.tr.position);
                                                if (dist < closestFire)
                                                {
                                                    if (gc.tileInfo.DifferentLockdownZones(agent.curTileData, tempFire.curTileData) == false)
                                                    {
                                                        closestFire = dist;
                                                        firefighterFire = tempFire;
                                                        curDesirability = 9.8f;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // A zero score with no fire still sets FindFire when nothing else has scored;
                    // the Idle fallback then replaces it.
                    if (curDesirability >= highestDesirability)
                    {
                        highestDesirability = curDesirability;
                        tempGoalFindFire.fire = firefighterFire;
                        tempGoalType = goalType.FindFire;
                    }
                }
            }
        }
        // 1 set NoiseReact
        if (highestDesirability < 9.5f)
        {
            // Noise weight is distance × 100 × (volume + 1)^1.5, so at equal volume a farther
            // noise weighs more. For example, 4 units at volume 1 gives about 1131, and at volume
            // 3 gives 3200.
            float tempDesire = 0f;
            float bestDesire = 0f;
            float noiseTempDist = 0f;
            float bestNoiseTempDist = 9999f;
            Noise bestNoise = null;
            float bestNoiseVol = 0f;
            bool changingHelper = false;

            Noise noiseSwap = null;
            bool sawSwitch = false;
            // The current noise is carried over: always while already reacting, and otherwise only
            // when the last goal was NoiseReact on a distraction noise that is still active.
            if (brain.Goals[0].goalCode == goalType.NoiseReact)
            {
                noiseSwap = agent.mostRecentNoise;
                sawSwitch = true;
            }
            else if (agent.mostRecentGoalCode == goalType.NoiseReact && agent.mostRecentNoise.distraction == true)
            {
                noiseSwap = agent.mostRecentNoise;
            }
            if (noiseSwap != null)
            {
                if (noiseSwap.isActiveAndEnabled || sawSwitch)
                {
                    noiseTempDist = Vector2.Distance(agent.curPosition, noiseSwap.curPosition);
                    bestDesire = noiseTempDist * 100f * (Mathf.Pow((agent.curNoiseVol + 1), 1.5f));
                    bool crimeCause = false;
                    List<NoiseCrime> noiseCrimes = noiseSwap.noiseCrimes;
                    for (int i = 0; i < noiseCrimes.Count; i++)
                    {
                        NoiseCrime noiseCrime = noiseCrimes[i];
                        // Being the victim of a crime attached to the noise multiplies by 200 and
                        // raises the score from 9 to 9.5.
                        if (noiseCrime.victim == agent)
                        {
                            bestDesire = noiseTempDist * 100f * (Mathf.Pow((agent.curNoiseVol + 1), 1.5f));
                            bestDesire *= 200;
                            bestNoiseTempDist = noiseTempDist;
                            crimeCause = true;
                        }
                    }
                    if (noiseSwap.type == "DoorHelper" || noiseSwap.type == "Alarm")
                    {
                        bestDesire *= 10;
                    }
                    if (crimeCause)
                    {
                        curDesirability = 9.5f;
                    }
                    else
                    {
                        curDesirability = 9f;
                    }
                    bestNoise = noiseSwap;
                    tempDesire += bestDesire;
                    bestNoiseVol = agent.curNoiseVol;
                }
            }

            List<Noise> noiseRef = gc.noiseList;
            for (int i = 0; i < noiseRef.Count; i++)
            {
                // Only noises made by others, in state 0, while not battling and not following are
                // considered.
                Noise noise = noiseRef[i];
                noiseTempDist = Vector2.Distance(agent.curPosition, noise.curPosition);
                if (noise.agent != agent)
                {
                    if (brain.Goals[0].goalCode != goalType.Battle)
                    {
                        if (noise.state == 0)
                        {
                            if (!agent.hasFollowing)
                            {
                                // dieless true means the agent may react to this noise; each check
                                // below can veto it.
                                bool dieless = true;
                                // While pathing, the agent ignores quiet noises of volume 0, 0.2
                                // or 0.5 other than bullet hits, and agents on a Follow job or
                                // with a gang mate to regroup with ignore all noises.
                                if (agent.pathing == 1)
                                {
                                    if (noise.volume == 0 || noise.volume == 0.2f || noise.volume == 0.5f)
                                    {
                                        if (noise.type != "BulletHitAgent")
                                        {
                                            dieless = false;
                                        }
                                    }
                                    if (agent.jobCode == jobType.Follow)
                                    {
                                        dieless = false;
                                    }
                                    if (agent.canWarn != null)
                                    {
                                        dieless = false;
                                    }
                                }
                                if (noise.agentsHeard.Contains(agent))
                                {
                                    dieless = false;
                                }
                                // HearingBlocked lets through only bullet-hit noises with nonzero
                                // volume.
                                if (noise.volume == 0 || noise.type != "BulletHitAgent")
                                {
                                    if (agent.statusEffects.hasStatusEffect("HearingBlocked"))
                                    {
                                        dieless = false;
                                    }
                                }
                                // Volume 0.2 noises reach only agents whose last goal was Guard.
                                if (noise.volume == 0.2f)
                                {
                                    if (agent.mostRecentGoalCode != goalType.Guard)
                                    {
                                        dieless = false;
                                    }
                                }
                                if (noise.type == "Trespassing")
                                {
                                    if (agent.jobCode == jobType.Follow)
                                    {
                                        dieless = false;
                                    }
                                }
                                // Noises aimed at a specific agent reach only that agent.
                                if (noise.targetAgent != null && noise.targetAgent != agent)
                                {
                                    dieless = false;
                                }
                                if (noise.type == "LoudGuy")
                                {
                                    if (noise.playfieldObject != null)
                                    {
                                        if (agent.jobCode == jobType.Follow)
                                        {
                                            if (noise.playfieldObject.playfieldObjectType == "Agent")
                                            {
                                                Agent loudGuyLeader = (Agent)noise.playfieldObject;
                                                if (loudGuyLeader.isPlayer > 0)
                                                {
                                                    dieless = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                // Dancers ignore noises of volume 1 or less except bullet hits.
                                if (agent.dancing && noise.volume <= 1 && noise.type != "BulletHitAgent")
                                {
                                    dieless = false;
                                }
                                if (noise.type == "Flee" && agent.zombified)
                                {
                                    dieless = false;
                                }
                                // Jokes from another owned chunk, or from a different owner, are
                                // ignored unless the agent is answering the door.
                                if (noise.type == "Joke")
                                {
                                    if ((agent.curTileData.chunkID != noise.curTileData.chunkID && noise.curTileData.owner != 0) || agent.curTileData.owner != noise.curTileData.owner)
                                    {
                                        if (agent.answeringDoor == false)
                                        {
                                            dieless = false;
                                        }
                                    }
                                }
                                bool tempPerson = false;
                                if (noise.type == "DoorHelper")
                                {
                                    // Door noises reach only the agent named as doorHelperAgent,
                                    // in the same chunk and owner; tempPerson marks everyone else
                                    // for the sleep rule below.
                                    if (agent.curTileData.chunkID != noise.curTileData.chunkID || agent.curTileData.owner != noise.curTileData.owner || noise.doorHelperAgent != agent)
                                    {
                                        dieless = false;
                                        tempPerson = true;
                                    }
                                }
                                else if (noise.type == "WindowHelper")
                                {
                                    Noise closeOutdoorNoise = null;
                                    float windowHelperAgentDistance = 0f;
                                    float nDist = 0f;
                                    // Window noises reach only their named agent. That agent is
                                    // excused when outdoors, but must still be closer to the
                                    // outside noise than noiseDistance.
                                    if (!tileInfo.IsIndoors(agent.curPosition) && noise.windowHelperAgent != agent)
                                    {
                                        dieless = false;
                                    }
                                    else
                                    {
                                        if (agent.curTileData.chunkID != noise.curTileData.chunkID || agent.curTileData.owner != noise.curTileData.owner)
                                        {
                                            if (noise.windowHelperAgent != agent)
                                            {
                                                dieless = false;
                                            }
                                        }
                                        if (noise.windowHelperAgent != agent)
                                        {
                                            dieless = false;
                                        }
                                        else
                                        {
                                            if (noise.outsideWindowNoise != null)
                                            {
                                                closeOutdoorNoise = noise.outsideWindowNoise;
                                                windowHelperAgentDistance = Vector2.Distance(agent.curPosition, closeOutdoorNoise.curPosition);
                                                nDist = noise.noiseDistance;
                                                if (windowHelperAgentDistance >= nDist)
                                                {
                                                    dieless = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                else if (noise.type == "Alarm")
                                {
                                    // Alarms reach only agents from the alarm's starting chunk
                                    // whose owner matches (99 matches any), and whose sector
                                    // matches when they have one.
                                    if (agent.startingChunk != noise.playfieldObject.startingChunk || (agent.ownerID != noise.curTileData.owner && agent.ownerID != 99) || (agent.startingSector != 0 && agent.startingSector != noise.playfieldObject.startingSector))
                                    {
                                        dieless = false;
                                    }
                                }

                                // Sleepers facing quiet noises (volume under 3) wake only for ones
                                // inside owned property. This assignment can re-enable a noise an
                                // earlier check vetoed; volume 3 or more keeps the earlier result.
                                if (agent.sleeping && noise.type != "WindowHelper")
                                {
                                    if (noise.type != "DoorHelper" || tempPerson == false)
                                    {
                                        if (noise.volume < 3)
                                        {
                                            if (noise.curPosition.x < 4999)
                                            {
                                                if (noise.curTileData.owner > 0)
                                                {
                                                    dieless = true;
                                                }
                                                else
                                                {
                                                    dieless = false;
                                                }
                                            }
                                            else
                                            {
                                                dieless = false;
                                            }
                                        }
                                    }
                                }
                                // Sleepers ignore quiet window noises unless they are a rap on the
                                // window.
                                if (agent.sleeping && noise.type == "WindowHelper")
                                {
                                    if (noise.type2 != "RapOnWindow")
                                    {
                                        if (noise.volume < 3)
                                        {
                                            dieless = false;
                                        }
                                    }
                                }

                                if (dieless)
                                {
                                    // Audible range is noiseDistance capped at hearingRange, or
                                    // 10.8 for bullet noises. For example, noiseDistance 12 with
                                    // hearingRange 8 must be under 8 units.
                                    if (noiseTempDist < Mathf.Clamp(noise.noiseDistance, 0f, agent.hearingRange) || (noise.bulletMadeNoise && noiseTempDist < 10.8f))
                                    {
                                        bestDesire = noiseTempDist * 100f * (Mathf.Pow((noise.volume + 1), 1.5f));
                                        bool crimeCause = false;
                                        List<NoiseCrime> noiseCrimes = noise.noiseCrimes;
                                        for (int i2 = 0; i2 < noiseCrimes.Count; i2++)
                                        {
                                            NoiseCrime noiseCrime = noiseCrimes[i2];
                                            if (noiseCrime.victim == agent)
                                            {
                                                // A crime multiplies the weight by 10 unless the
                                                // agent is already investigating a crime at exactly
                                                // this distance.
                                                if (!agent.investigatingCrime || noiseTempDist != bestNoiseTempDist)
                                                {
                                                    bestDesire *= 10;
                                                    crimeCause = true;
                                                }
                                            }
                                        }
                                        // Door and alarm noises weigh ×10 but drop to 0 if a Joke
                                        // is already best; a Joke weighs ×10 and always tops a
                                        // DoorHelper just ahead of it.
                                        if (noise.type == "DoorHelper")
                                        {
                                            bestDesire *= 10;
                                            if (bestNoise != null)
                                            {
                                                if (bestNoise.type == "Joke")
                                                {
                                                    bestDesire = 0;
                                                }
                                            }
                                        }
                                        if (noise.type == "Alarm")
                                        {
                                            bestDesire *= 10;
                                            if (bestNoise != null)
                                            {
                                                if (bestNoise.type == "Joke")
                                                {
                                                    bestDesire = 0;
                                                }
                                            }
                                        }
                                        if (noise.type == "Joke")
                                        {
                                            bestDesire *= 10;
                                            if (bestNoise != null)
                                            {
                                                if (bestNoise.type == "DoorHelper")
                                                {
                                                    bestDesire = tempDesire + 1;
                                                }
                                            }
                                        }
                                        // The heavier noise wins, and on a tie the later one in
                                        // gc.noiseList wins.
                                        if (bestDesire >= tempDesire)
                                        {
                                            if (crimeCause)
                                            {
                                                curDesirability = 9.5f;
                                            }
                                            else
                                            {
                                                curDesirability = 9f;
                                            }
                                            bestNoise = noise;
                                            tempDesire = bestDesire;
                                            bestNoiseVol = noise.volume;
                                        }
                                        // A window noise for its named agent takes over with a
                                        // huge weight unless the agent is already reacting; with a
                                        // closest window the weight is higher still, and
                                        // changingHelper stops later window noises from replacing
                                        // it.
                                        if (noise.type == "WindowHelper")
                                        {
                                            if (noise.windowHelperAgent == agent)
                                            {
                                                if (changingHelper == false)
                                                {
                                                    if (brain.Goals[0].goalCode != goalType.NoiseReact)
                                                    {
                                                        curDesirability = 9f;
                                                        bestNoise = noise;
                                                        tempDesire = 9999999f;
                                                        bestNoiseVol = noise.volume;
                                                    }
                                                }
                                                if (noise.closestWindow != null)
                                                {
                                                    if (changingHelper == false)
                                                    {
                                                        if (brain.Goals[0].goalCode != goalType.NoiseReact)
                                                        {
                                                            curDesirability = 9f;
                                                            bestNoise = noise;
                                                            tempDesire = 99999999f;
                                                            changingHelper = true;
                                                            bestNoiseVol = noise.volume;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // bestNoise must be set because curDesirability may still hold an earlier section's
            // score. The chosen volume and noise are stored on the agent for next call's
            // carry-over.
            if (curDesirability >= highestDesirability)
            {
                if (bestNoise != null)
                {
                    highestDesirability = curDesirability;
                    tempGoalNoiseReact.noise = bestNoise;
                    tempGoalNoiseReact.noisePosition = bestNoise.curPosition;
                    tempGoalType = goalType.NoiseReact;
                    agent.curNoiseVol = bestNoiseVol;
                    agent.mostRecentNoise = bestNoise;
                }
            }
        }
        // 1 set WaitForDangerEnd
        if (gc.dangerList.Count > 0)
        {
            // Gas, fire, bad music or water in the agent's starting chunk scores 6 and the last
            // usable one wins. Outdoor fire, gas for resistant, hired or busy firefighter agents,
            // water for hired agents, and music for owners do not count.
            curDesirability = 0f;
            Danger bestWaitDanger = null;
            List<Danger> dangerList = gc.dangerList;
            for (int i = 0; i < dangerList.Count; i++)
            {
                Danger danger = dangerList[i];
                if (danger.dangerTypeCode == dangerStatus.Gas || danger.dangerTypeCode == dangerStatus.Fire || danger.dangerTypeCode == dangerStatus.BadMusic1 || danger.dangerTypeCode == dangerStatus.BadMusic2 || danger.dangerTypeCode == dangerStatus.Water)
                {
                    if (danger.startingChunk == agent.startingChunk)
                    {
                        bool usable = true;
                        if (danger.dangerTypeCode == dangerStatus.Fire && danger.playfieldObject != null)
                        {
                            if (tileInfo.IsIndoors(danger.playfieldObject.tr.position) == false)
                            {
                                usable = false;
                            }
                        }
                        if (danger.dangerTypeCode == dangerStatus.Gas)
                        {
                            if (agent.statusEffects.hasStatusEffect("ResistGas") || agent.hasEmployer || (agent.firefighter && (agent.mostRecentGoalCode == goalType.FindFire || agent.mostRecentGoalCode == goalType.Battle)))
                            {
                                usable = false;
                            }
                        }
                        if (danger.dangerTypeCode == dangerStatus.Water)
                        {
                            if (agent.hasEmployer)
                            {
                                usable = false;
                            }
                        }
                        if (danger.dangerTypeCode == dangerStatus.BadMusic1)
                        {
                            if (agent.ownerID != 0)
                            {
                                usable = false;
                            }
                        }
                        else if (danger.dangerTypeCode == dangerStatus.BadMusic2)
                        {
                            if (agent.ownerID != 0)
                            {
                                usable = false;
                            }
                        }
                        if (usable)
                        {
                            curDesirability = 6f;
                            bestWaitDanger = danger;
                        }
                    }
                }
            }
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalWaitForDangerEnd.danger = bestWaitDanger;
                tempGoalType = goalType.WaitForDangerEnd;
            }
        }
        // 1 normal goals start with Guard
        if (agent.defaultGoalCode == goalType.Guard)
        {
            // Agents that have ever fled (hasFled, set when a Flee goal starts) never fall back to
            // Guard or Patrol through these sections.
            if (!agent.hasFled)
            {
                if (highestDesirability < 5)
                {
                    curDesirability = 5f;
                    if (curDesirability >= highestDesirability)
                    {
                        highestDesirability = curDesirability;
                        tempGoalType = goalType.Guard;
                    }
                }
            }
        }
        // 1 then Patrol
        if (agent.defaultGoalCode == goalType.Patrol)
        {
            if (!agent.hasFled)
            {
                if (highestDesirability < 5)
                {
                    curDesirability = 5f;
                    PatrolPointInterest tempPointInterest = null;
                    // The patrol target is the interest whose point number equals curPatrolPoint,
                    // with the last match winning; with no match Patrol is not chosen.
                    List<PatrolPointInterest> patrolPointInterests = agent.patrolPointInterests;
                    for (int i = 0; i < patrolPointInterests.Count; i++)
                    {
                        PatrolPointInterest pointInterest = patrolPointInterests[i];
                        if (pointInterest.patrolPoint.pointNum == agent.curPatrolPoint)
                        {
                            tempPointInterest = pointInterest;
                        }
                    }
                    if (curDesirability >= highestDesirability)
                    {
                        if (tempPointInterest != null)
                        {
                            if (tempPointInterest.patrolPoint != null)
                            {
                                highestDesirability = curDesirability;
                                tempGoalPatrol.patrolPointInterest = tempPointInterest;
                                tempGoalPatrol.patrolPoint = tempPointInterest.patrolPoint;
                                tempGoalType = goalType.Patrol;
                            }
                        }
                    }
                }
            }
        }
        // then CuriousObject
        if (agent.defaultGoalCode == goalType.None || agent.defaultGoalCode == goalType.CuriousObject)
        {
            if (agent.interests.Count > 0)
            {
                curDesirability = 0f;
                float tempCalc = 0f;
                float bestCalc = 0f;
                float tempDist = 0f;
                Interest tempInterest = null;
                // Without a current interest, each interest scores 30 × value / (distance × 100),
                // capped at 3, and living agents are skipped. A lone interest uses its maximum
                // value. For example, value 5 at 2 units gives 0.75. A current interest scores 3
                // outright.
                if (agent.interest == null)
                {
                    if (highestDesirability < 3)
                    {
                        for (int i = 0; i < agent.interests.Count; i++)
                        {
                            Interest interest = agent.interests[i];
                            bool interestOk = true;
                            if (interest.playfieldObject.CompareTag("Agent"))
                            {
                                Agent otherAgent = (Agent)interest.playfieldObject;
                                if (otherAgent.dead == false)
                                {
                                    interestOk = false;
                                }
                            }
                            if (interestOk)
                            {
                                tempDist = Vector2.Distance(agent.curPosition, interest.playfieldObject.curPosition);
                                if (agent.interests.Count == 1)
                                {
                                    interest.interestValue = interest.interestValueMax;
                                }
                                tempCalc = ((30f * interest.interestValue) / (tempDist * 100f));
                                if (tempCalc > bestCalc)
                                {
                                    curDesirability = Mathf.Clamp(tempCalc, 0f, 3f);
                                    tempInterest = interest;
                                    bestCalc = tempCalc;
                                }
                            }
                        }
                    }
                }
                else
                {
                    curDesirability = 3;
                    tempInterest = agent.interest;
                }
                if (curDesirability >= highestDesirability)
                {
                    if (tempInterest != null)
                    {
                        if (tempInterest.playfieldObject != null)
                        {
                            highestDesirability = curDesirability;
                            tempGoalCuriousObject.interest = tempInterest;
                            tempGoalCuriousObject.playfieldObject = tempInterest.playfieldObject;
                            tempGoalType = goalType.CuriousObject;
                        }
                    }
                }
            }
        }
        // then Investigate
        if (agent.investigation > 0)
        {
            // Investigate scores 0.9, below every named goal except when nothing else scored.
            if (highestDesirability < 0.9f)
            {
                curDesirability = 0.9f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalInvestigate.investigatePosition = agent.investigatePosition;
                    tempGoalType = goalType.Investigate;
                }
            }
        }
        // then Wander
        if (agent.defaultGoalCode == goalType.Wander)
        {
            if (highestDesirability < 2)
            {
                curDesirability = 2;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.Wander;
                }
            }
        }
        // Cleared every call; the WanderFar and NoiseReact cases below set it again while a gang
        // mate is in the other goal.
        agent.dontWalkGang = false;
        // WanderFar scores 2 as a default goal, or 7 for enraged agents whenever curDesirability,
        // the last section's score, is under 7.
        if ((agent.defaultGoalCode == goalType.WanderFar && highestDesirability < 2) || (agent.enraged && curDesirability < 7f))
        {
            if (agent.enraged)
            {
                curDesirability = 7;
            }
            else
            {
                curDesirability = 2;
            }
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalType = goalType.WanderFar;
            }
        }

        if (agent.defaultGoalCode == goalType.WanderInOwnedProperty)
        {
            if (highestDesirability < 2)
            {
                curDesirability = 2;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.WanderInOwnedProperty;
                }
            }
        }
        // then Sleep
        if (agent.defaultGoalCode == goalType.Sleep)
        {
            if (highestDesirability < 1.1f)
            {
                // An agent that cannot sleep, with modLeashes 1, has its default goal changed to
                // Guard. The Guard section has already run, so this takes effect on the next call.
                if (agent.cantSleep && agent.modLeashes == 1)
                {
                    agent.SetDefaultGoal("Guard");
                }
                else if (!agent.cantSleep)
                {
                    curDesirability = 1.1f;
                    if (curDesirability >= highestDesirability)
                    {
                        highestDesirability = curDesirability;
                        tempGoalType = goalType.Sleep;
                    }
                }
            }
        }
        // then Sit
        if (agent.defaultGoalCode == goalType.Sit)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.Sit;
                }
            }
        }
        // then Dance
        if (agent.defaultGoalCode == goalType.Dance)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.Dance;
                }
            }
        }
        // then IceSkate
        if (agent.defaultGoalCode == goalType.IceSkate)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.IceSkate;
                }
            }
        }
        // then Swim
        if (agent.defaultGoalCode == goalType.Swim)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.Swim;
                }
            }
        }
        if (agent.defaultGoalCode == goalType.Joke)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.Joke;
                }
            }
        }
        if (agent.defaultGoalCode == goalType.ListenToJokeNPC)
        {
            if (highestDesirability < 1.1f)
            {
                curDesirability = 1.1f;
                if (curDesirability >= highestDesirability)
                {
                    highestDesirability = curDesirability;
                    tempGoalType = goalType.ListenToJokeNPC;
                }
            }
        }
        // 1 then DoNothing
        if (agent.tripped || agent.dizzy || agent.electrocuted || agent.hasGettingArrestedByAgent || agent.relationships.joiningParty)
        {
            curDesirability = 1000000;
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalType = goalType.DoNothing;
            }
        }
        // 1 then RobotFollow
        if (agent.killerRobot)
        {
            // Killer robots score 10000000 and chase the nearest living non-ghost player,
            // defaulting to gc.playerAgent.
            curDesirability = 10000000;
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalRobotFollow.followingAgent = null;
                tempGoalRobotFollow.followingAgent = gc.playerAgent;
                List<Agent> playerList = gc.playerAgentList;
                if (playerList.Count > 1)
                {
                    float tempFollowDist = 1000000;
                    Agent tempFollowAgent = gc.playerAgent;
                    for (int i = 0; i < playerList.Count; i++)
                    {
                        Agent player = playerList[i];
                        if (Vector2.Distance(player.curPosition, agent.curPosition) < tempFollowDist)
                        {
                            if (player.dead == false && player.ghost == false)
                            {
                                tempFollowAgent = player;
                                tempFollowDist = Vector2.Distance(tempFollowAgent.curPosition, agent.curPosition);
                                tempGoalRobotFollow.followingAgent = tempFollowAgent;
                            }
                        }
                    }
                }
                // Only the first non-disappeared hologram in gc.agentList is compared; it takes
                // the chase when closer than the chosen player.
                List<Agent> holoAgents = gc.agentList;
                for (int h = 0; h < holoAgents.Count; h++)
                {
                    Agent holo = holoAgents[h];
                    if (holo.hologram)
                    {
                        if (holo.disappeared == false)
                        {
                            if (Vector2.Distance(holo.curPosition, agent.curPosition) < Vector2.Distance(tempGoalRobotFollow.followingAgent.curPosition, agent.curPosition))
                            {
                                tempGoalRobotFollow.followingAgent = holo;
                            }
                            break;
                        }
                    }
                }
                if (tempGoalRobotFollow.followingAgent != null)
                {
                    agent.SetOpponent(tempGoalRobotFollow.followingAgent);
                    tempGoalType = goalType.RobotFollow;
                }
            }
        }
        // 1 then RobotClean
        if (agent.butlerBot)
        {
            // Butler bots score 10000000. foundAgent true means a new cleaning target is searched
            // for below; it starts true, so a bot with no focus always searches.
            curDesirability = 10000000;
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalRobotClean.cleaningObject = null;
                bool foundAgent = true;
                if (agent.mostRecentCleaningFocus != null)
                {
                    // The current body is kept only if it has been dead 3 or more, is in the same
                    // lockdown zone and lies outdoors. Otherwise a search runs, and also when the
                    // body is gone, resurrecting or fell in a hole.
                    if (agent.mostRecentCleaningFocus.isAgent)
                    {
                        Agent deadAgent = agent.mostRecentCleaningFocus.playfieldObjectAgent;
                        if (deadAgent.dead && deadAgent.resurrect == false && deadAgent.fellInHole == false && deadAgent.disappeared == false)
                        {
                            if (deadAgent.deadTime < 3)
                            {
                                foundAgent = true;
                            }
                            else
                            {
                                if (gc.tileInfo.DifferentLockdownZones(agent.curTileData, deadAgent.curTileData))
                                {
                                    foundAgent = true;
                                }
                                else
                                {
                                    if (gc.tileInfo.IsIndoors(deadAgent.curPosition))
                                    {
                                        foundAgent = true;
                                    }
                                    else
                                    {
                                        foundAgent = false;
                                    }
                                }
                            }
                        }
                        else
                        {
                            foundAgent = true;
                        }
                    }
                    else if (agent.mostRecentCleaningFocus.isItem)
                    {
                        Item cleanItem = agent.mostRecentCleaningFocus.playfieldObjectItem;
                        // The current item is kept only if it is valid, spawned over 3 ago,
                        // outdoors and marked canCleanUp; otherwise a search runs.
                        if (cleanItem.fellInHole == false && cleanItem.pickingUp == false && cleanItem.destroyedForReal == false && cleanItem.invItem.questItem == false && cleanItem.invItem.invItemName != "Key" && cleanItem.invItem.invItemName != "SafeCombination")
                        {
                            if (cleanItem.timeSinceSpawn > 3f)
                            {
                                if (gc.tileInfo.IsIndoors(cleanItem.curPosition) == false)
                                {
                                    if (cleanItem.canCleanUp)
                                    {
                                        foundAgent = false;
                                    }
                                    else
                                    {
                                        foundAgent = true;
                                    }
                                }
                                else
                                {
                                    foundAgent = true;
                                }
                            }
                            else
                            {
                                foundAgent = true;
                            }
                        }
                        else
                        {
                            foundAgent = true;
                        }
                    }
                }
                if (foundAgent)
                {
                    float closestObjectDist = 1000000f;
                    Agent closestDeadBody = null;
                    Item closestItem = null;
                    for (int i = 0; i < gc.agentList.Count; i++)
                    {
                        Agent tempAgent = gc.agentList[i];
                        if (tempAgent.isPlayer == 0)
                        {
                            if (tempAgent.resurrect == false && tempAgent.dead && tempAgent.fellInHole == false && tempAgent.disappeared == false)
                            {
                                if (tempAgent.deadTime >= 3)
                                {
                                    if (gc.tileInfo.DifferentLockdownZones(agent.curTileData, tempAgent.curTileData) == false)
                                    {
                                        if (gc.tileInfo.IsIndoors(tempAgent.curPosition) == false)
                                        {
                                            float dist = Vector2.Distance(tempAgent.curPosition, agent.curPosition);
                                            if (dist < closestObjectDist)
                                            {
                                                bool assignPositionOk = true;
                                                if (gc.butlerBotList.Count > 1)
                                                {
                                                    for (int j = 0; j < gc.butlerBotList.Count; j++)
                                                    {
                                                        if (gc.butlerBotList[j].mostRecentCleaningFocus == tempAgent)
                                                        {
                                                            assignPositionOk = false;
                                                        }
                                                    }
                                                }
                                                if (tempAgent.QuestInvolvementFull())
                                                {
                                                    assignPositionOk = false;
                                                }
                                                if (assignPositionOk)
                                                {
                                                    closestObjectDist = dist;
                                                    closestDeadBody = tempAgent;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    for (int i = 0; i < gc.itemList.Count; i++)
                    {
                        Item cleanItem = gc.itemList[i];
                        if (cleanItem.fellInHole == false && cleanItem.pickingUp == false && cleanItem.destroyedForReal == false && cleanItem.invItem.questItem == false && cleanItem.invItem.invItemName != "Key" && cleanItem.invItem.invItemName != "SafeCombination")
                        {
                            if (cleanItem.timeSinceSpawn > 3f)
                            {
                                if (gc.tileInfo.IsIndoors(cleanItem.curPosition) == false)
                                {
                                    if (cleanItem.canCleanUp)
                                    {

                                        float dist = Vector2.Distance(cleanItem.curPosition, agent.curPosition);
                                        if (dist < closestObjectDist)
                                        {
                                            bool assignPositionOk = true;
                                            if (gc.butlerBotList.Count > 1)
                                            {
                                                for (int j = 0; j < gc.butlerBotList.Count; j++)
                                                {
                                                    if (gc.butlerBotList[j].mostRecentCleaningFocus == cleanItem)
                                                    {
                                                        assignPositionOk = false;
                                                    }
                                                }
                                            }
                                            if (assignPositionOk)
                                            {
                                                closestObjectDist = dist;
                                                closestItem = cleanItem;
                                                closestDeadBody = null;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Nothing found leaves cleaningObject null, while mostRecentCleaningFocus
                    // keeps its old value.
                    if (closestDeadBody != null)
                    {
                        agent.mostRecentCleaningFocus = closestDeadBody;
                        tempGoalRobotClean.cleaningObject = closestDeadBody;
                    }
                    else if (closestItem != null)
                    {
                        agent.mostRecentCleaningFocus = closestItem;
                        tempGoalRobotClean.cleaningObject = closestItem;
                    }
                }
                else
                {
                    tempGoalRobotClean.cleaningObject = agent.mostRecentCleaningFocus;
                }
                tempGoalType = goalType.RobotClean;
            }
        }



        // Nothing scored above 0, so Idle at 1 replaces any zero-score choice made above.
        if (highestDesirability == 0)
        {
            curDesirability = 1;
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalType = goalType.Idle;
            }
        }
        // Cinematics score 1000000, and being later, win a tie with DoNothing; robots at 10000000
        // still win.
        if (gc.cinematic || agent.cinematic || (gc.levelType == "Tutorial" && agent.agentName == "ResistanceLeader"))
        {
            curDesirability = 1000000;
            if (curDesirability >= highestDesirability)
            {
                highestDesirability = curDesirability;
                tempGoalType = goalType.Cinematic;
            }
        }



        // Leaving NoiseReact or DoJob clears a SearchStatic indicator; reads as (NoiseReact and
        // leaving it) or (DoJob and leaving it).
        if (agent.mostRecentGoalCode == goalType.NoiseReact && tempGoalType != goalType.NoiseReact || agent.mostRecentGoalCode == goalType.DoJob && tempGoalType != goalType.DoJob)
        {
            CancelSearchStaticStateIndicator();
        }
        // A gang Assassin leaving battle starts a 10-call countdown. Each later arbitration lowers
        // it by one, and at 0, if not battling again, the Assassin turns permanently invisible.
        // For example, one that stops fighting goes invisible on the tenth call after.
        if (agent.mostRecentGoalCode == goalType.Battle && tempGoalType != goalType.Battle)
        {
            if (!agent.dead)
            {
                if (agent.agentName == "Assassin" && agent.gang > 0)
                {
                    agent.countdownToInvisible = 10;
                }
            }
        }
        else if (agent.countdownToInvisible > 0)
        {
            agent.countdownToInvisible -= 1;
            if (agent.countdownToInvisible == 0)
            {
                if (!agent.dead && tempGoalType != goalType.Battle)
                {
                    agent.statusEffects.AddStatusEffect("InvisiblePermanent");
                }
            }
        }
        // For each chosen type, a new goal is built from the scratch goal when the type differs
        // from Goals[0]. Goals with targets are rebuilt when the target changes, and otherwise the
        // running goal continues.
        switch (tempGoalType)
        {
            case goalType.Battle:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    // Battle start effects (indicator, dialogue, noise, stats) happen only when
                    // the last goal was neither Battle nor Flee, so switching straight from
                    // fleeing into battle is silent.
                    if (agent.mostRecentGoalCode != goalType.Battle && agent.mostRecentGoalCode != goalType.Flee)
                    {
                        if (!tempGoalBattle.battlingAgent.objectAgent)
                        {
                            if (!agent.justGotUp || !agent.battlingBeforeTrip)
                            {
                                if (!agent.zombified)
                                {
                                    // Reads as (not rioter and not war zone) or target is a
                                    // player, checked for both sides: rioters and war-zone agents
                                    // fighting among themselves show no indicator.
                                    if (!agent.objectMult.rioter && !agent.warZoneAgent || tempGoalBattle.battlingAgent.isPlayer != 0)
                                    {
                                        if (!tempGoalBattle.battlingAgent.objectMult.rioter && !tempGoalBattle.battlingAgent.warZoneAgent || agent.isPlayer != 0)
                                        {
                                            gc.spawnerMain.SpawnStateIndicator(agent, "StartBattle");
                                        }
                                    }
                                }
                            }
                        }
                        agent.battlingBeforeTrip = false;
                        agent.relationships.RelList2[tempGoalBattle.battlingAgent.agentID].canBeSetBack = false;
                        if (agent.isPlayer == 0)
                        {
                            if (!tempGoalBattle.battlingAgent.objectAgent)
                            {
                                if (!agent.justGotUp || !agent.battlingBeforeTrip)
                                {
                                    if (agent.SayDialogue("StartBattle") == string.Empty)
                                    {
                                        agent.Say(string.Empty);
                                    }
                                }
                            }
                        }
                        if (agent.agentName == "Assassin" && agent.gang > 0)
                        {
                            agent.statusEffects.RemoveStatusEffect("InvisiblePermanent");
                        }
                        // A battle cry is heard at the target's position only if the agent has
                        // 360-degree sight of it.
                        if (agent.relationships.RelList2[tempGoalBattle.battlingAgent.agentID].hasLOS360)
                        {
                            Noise battleNoise = gc.spawnerMain.SpawnNoise(tempGoalBattle.battlingAgent.tr.position, 1f, agent, null, tempGoalBattle.battlingAgent);
                            battleNoise.playfieldObject = agent;
                        }
                        // Against players, anger and the Hostiled stat are counted once per
                        // relationship, tracked by didAnger and didHostile.
                        if (tempGoalBattle.battlingAgent.isPlayer > 0)
                        {
                            Relationship rel = agent.relationships.RelList2[tempGoalBattle.battlingAgent.agentID];
                            if (rel.didAnger != true)
                            {
                                agent.relationships.AddToAngerStat(tempGoalBattle.battlingAgent, rel);
                            }
                            if (rel.didHostile != true)
                            {
                                rel.didHostile = true;
                                gc.stats.AddToStat(tempGoalBattle.battlingAgent, "Hostiled", 1);
                            }
                        }
                    }
                    // Werewolf NPCs that are not zombified and not already in WerewolfB form
                    // transform on entering battle or flight.
                    if (agent.objectMultExtraVars.secretWerewolf || agent.originalWerewolf)
                    {
                        if (agent.isPlayer == 0)
                        {
                            if (agent.zombified == false)
                            {
                                if (agent.agentName != "WerewolfB")
                                {
                                    agent.statusEffects.WerewolfTransformStart();
                                    agent.objectMult.SpecialAbility("WerewolfTransform", null);
                                }
                            }
                        }
                    }
                    CancelSearchStaticStateIndicator();
                    GoalBattle goal = new GoalBattle();
                    goal.battlingAgent = tempGoalBattle.battlingAgent;
                    SwitchGoal(goal);
                    // Battle, Flee and FleeDanger all make the agent active and unable to sleep,
                    // and mark it to run back to its post afterwards.
                    agent.agentActive = true;
                    agent.cantSleep = true;
                    agent.SetRunBackToPosition(true);
                }
                else
                {
                    GoalBattle goal = (GoalBattle)brain.Goals[0];
                    // Same type with a new opponent builds a fresh goal; the same opponent keeps
                    // the running one.
                    if (goal.battlingAgent != tempGoalBattle.battlingAgent)
                    {
                        GoalBattle newGoal = new GoalBattle();
                        newGoal.battlingAgent = tempGoalBattle.battlingAgent;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Flee:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    // The FleeBattle line is spoken only when the last goal code is already Flee.
                    if (agent.mostRecentGoalCode == goalType.Flee)
                    {
                        if (agent.isPlayer == 0)
                        {
                            if (!tempGoalFlee.fleeingAgent.objectAgent)
                            {
                                if (agent.SayDialogue("FleeBattle") == string.Empty)
                                {
                                    agent.Say(string.Empty);
                                }
                            }
                        }
                    }
                    if (agent.objectMultExtraVars.secretWerewolf || agent.originalWerewolf)
                    {
                        if (agent.isPlayer == 0)
                        {
                            if (agent.zombified == false)
                            {
                                if (agent.agentName != "WerewolfB")
                                {
                                    agent.statusEffects.WerewolfTransformStart();
                                    agent.objectMult.SpecialAbility("WerewolfTransform", null);
                                }
                            }
                        }
                    }
                    CancelSearchStaticStateIndicator();
                    GoalFlee goal = new GoalFlee();
                    goal.fleeingAgent = tempGoalFlee.fleeingAgent;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                    agent.cantSleep = true;
                    agent.SetRunBackToPosition(true);
                    // hasFled stays set, which keeps the Guard and Patrol sections from choosing
                    // those goals for this agent again.
                    agent.hasFled = true;
                }
                else
                {
                    GoalFlee goal = (GoalFlee)brain.Goals[0];
                    if (goal.fleeingAgent != tempGoalFlee.fleeingAgent)
                    {
                        GoalFlee newGoal = new GoalFlee();
                        newGoal.fleeingAgent = tempGoalFlee.fleeingAgent;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.FleeDanger:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    if (agent.mostRecentGoalCode != goalType.FleeDanger)
                    {
                        if (agent.isPlayer == 0)
                        {
                            if (agent.SayDialogue("FleeDanger") == string.Empty)
                            {
                                agent.Say(string.Empty);
                            }
                        }
                    }
                    CancelSearchStaticStateIndicator();
                    GoalFleeDanger goal = new GoalFleeDanger();
                    goal.danger = tempGoalFleeDanger.danger;
                    goal.dangerType = tempGoalFleeDanger.dangerType;
                    goal.dangerTypeCode = tempGoalFleeDanger.dangerTypeCode;
                    goal.dangerPos = tempGoalFleeDanger.dangerPos;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                    agent.cantSleep = true;
                    agent.SetRunBackToPosition(true);
                }
                else
                {
                    GoalFleeDanger goal = (GoalFleeDanger)brain.Goals[0];
                    // A different danger object replaces the goal even when its type is the same.
                    if (goal.danger != tempGoalFleeDanger.danger)
                    {
                        GoalFleeDanger newGoal = new GoalFleeDanger();
                        newGoal.danger = tempGoalFleeDanger.danger;
                        newGoal.dangerType = tempGoalFleeDanger.dangerType;
                        newGoal.dangerTypeCode = tempGoalFleeDanger.dangerTypeCode;
                        newGoal.dangerPos = tempGoalFleeDanger.dangerPos;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Tattle:
                break;

            case goalType.WaitForDangerEnd:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalWaitForDangerEnd goal = new GoalWaitForDangerEnd();
                    goal.danger = tempGoalWaitForDangerEnd.danger;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.Wander:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalWander goal = new GoalWander();
                    SwitchGoal(goal);
                    // Wander, Guard and the other calm goals clear agentActive, which lets
                    // MyUpdate's sleep decision put the agent to sleep when no player is near.
                    agent.agentActive = false;
                }
                break;
            case goalType.WanderFar:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    // A gang leader that starts wandering far releases every other member of its
                    // gang from following.
                    if (agent.gangLeader)
                    {
                        for (int i = 0; i < agent.gangMembers.Count; i++)
                        {
                            Agent gangAgent = agent.gangMembers[i];
                            if (gangAgent.gang == agent.gang)
                            {
                                if (gangAgent.agentID != agent.agentID)
                                {
                                    gangAgent.SetFollowing(null);
                                }
                            }
                        }
                    }
                    GoalWanderFar goal = new GoalWanderFar();
                    SwitchGoal(goal);
                    // Stays active for quest targets, gang Assassins and agents flagged
                    // alwaysActiveWanderFar; everyone else may go dormant.
                    if (agent.killForQuest == null && agent.rescueForQuest == null && (agent.agentName != "Assassin" || agent.gang <= 0) && agent.alwaysActiveWanderFar == false)
                    {
                        agent.agentActive = false;
                    }
                    else
                    {
                        agent.agentActive = true;
                    }
                }
                // Runs on every arbitration that picks WanderFar, not only on a switch.
                if (agent.gang != 0)
                {
                    List<Agent> gangMembers = agent.gangMembers;
                    for (int i = 0; i < gangMembers.Count; i++)
                    {
                        Agent gangAgent = gangMembers[i];
                        if (gangAgent.gang == agent.gang)
                        {
                            if (!gangAgent.dead)
                            {
                                if (gangAgent != agent)
                                {
                                    if (gangAgent.mostRecentGoalCode == goalType.NoiseReact)
                                    {
                                        agent.dontWalkGang = true;
                                    }
                                }
                            }
                        }
                    }
                }
                break;
            case goalType.WanderInOwnedProperty:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalWanderInOwnedProperty goal = new GoalWanderInOwnedProperty();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.WalkToExit:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalWalkToExit goal = new GoalWalkToExit();
                    goal.myObject = tempGoalWalkToExit.myObject;
                    goal.escorting = tempGoalWalkToExit.escorting;
                    goal.myFinalDestPosition = tempGoalWalkToExit.myFinalDestPosition;
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.Follow:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalFollow goal = new GoalFollow();
                    goal.followingAgent = tempGoalFollow.followingAgent;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                    agent.SetRunBackToPosition(true);
                }
                else
                {
                    GoalFollow goal = (GoalFollow)brain.Goals[0];
                    if (goal.followingAgent != tempGoalFollow.followingAgent)
                    {
                        GoalFollow newGoal = new GoalFollow();
                        newGoal.followingAgent = tempGoalFollow.followingAgent;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.DoJob:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalDoJob goal = new GoalDoJob();
                    goal.workingForAgent = tempGoalDoJob.workingForAgent;
                    goal.curJob = tempGoalDoJob.curJob;
                    goal.curJobCode = tempGoalDoJob.curJobCode;
                    goal.assignedPos = tempGoalDoJob.assignedPos;
                    goal.assignedAgent = tempGoalDoJob.assignedAgent;
                    goal.assignedObject = tempGoalDoJob.assignedObject;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                    agent.SetRunBackToPosition(true);
                }
                else
                {
                    GoalDoJob goal = (GoalDoJob)brain.Goals[0];
                    // A job goal is rebuilt when any of employer, job code, position, assigned
                    // agent or assigned object changes; the first change found builds the new
                    // goal.
                    if (goal.workingForAgent != tempGoalDoJob.workingForAgent)
                    {
                        GoalDoJob newGoal = new GoalDoJob();
                        newGoal.workingForAgent = tempGoalDoJob.workingForAgent;
                        newGoal.curJob = tempGoalDoJob.curJob;
                        newGoal.curJobCode = tempGoalDoJob.curJobCode;
                        newGoal.assignedPos = tempGoalDoJob.assignedPos;
                        newGoal.assignedAgent = tempGoalDoJob.assignedAgent;
                        newGoal.assignedObject = tempGoalDoJob.assignedObject;
                        SwitchGoal(newGoal);
                    }
                    else if (goal.curJobCode != tempGoalDoJob.curJobCode)
                    {
                        GoalDoJob newGoal = new GoalDoJob();
                        newGoal.workingForAgent = tempGoalDoJob.workingForAgent;
                        newGoal.curJob = tempGoalDoJob.curJob;
                        newGoal.curJobCode = tempGoalDoJob.curJobCode;
                        newGoal.assignedPos = tempGoalDoJob.assignedPos;
                        newGoal.assignedAgent = tempGoalDoJob.assignedAgent;
                        newGoal.assignedObject = tempGoalDoJob.assignedObject;
                        SwitchGoal(newGoal);
                    }
                    else if (goal.assignedPos != tempGoalDoJob.assignedPos)
                    {
                        GoalDoJob newGoal = new GoalDoJob();
                        newGoal.workingForAgent = tempGoalDoJob.workingForAgent;
                        newGoal.curJob = tempGoalDoJob.curJob;
                        newGoal.curJobCode = tempGoalDoJob.curJobCode;
                        newGoal.assignedPos = tempGoalDoJob.assignedPos;
                        newGoal.assignedAgent = tempGoalDoJob.assignedAgent;
                        newGoal.assignedObject = tempGoalDoJob.assignedObject;
                        SwitchGoal(newGoal);
                    }
                    else if (goal.assignedAgent != tempGoalDoJob.assignedAgent)
                    {
                        GoalDoJob newGoal = new GoalDoJob();
                        newGoal.workingForAgent = tempGoalDoJob.workingForAgent;
                        newGoal.curJob = tempGoalDoJob.curJob;
                        newGoal.curJobCode = tempGoalDoJob.curJobCode;
                        newGoal.assignedPos = tempGoalDoJob.assignedPos;
                        newGoal.assignedAgent = tempGoalDoJob.assignedAgent;
                        newGoal.assignedObject = tempGoalDoJob.assignedObject;
                        SwitchGoal(newGoal);
                    }
                    else if (goal.assignedObject != tempGoalDoJob.assignedObject)
                    {
                        GoalDoJob newGoal = new GoalDoJob();
                        newGoal.workingForAgent = tempGoalDoJob.workingForAgent;
                        newGoal.curJob = tempGoalDoJob.curJob;
                        newGoal.curJobCode = tempGoalDoJob.curJobCode;
                        newGoal.assignedPos = tempGoalDoJob.assignedPos;
                        newGoal.assignedAgent = tempGoalDoJob.assignedAgent;
                        newGoal.assignedObject = tempGoalDoJob.assignedObject;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.NoiseReact:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalNoiseReact goal = new GoalNoiseReact();
                    goal.noise = tempGoalNoiseReact.noise;
                    goal.noisePosition = tempGoalNoiseReact.noisePosition;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                    agent.goBackToPosition = true;
                }
                else
                {
                    GoalNoiseReact goal = (GoalNoiseReact)brain.Goals[0];
                    if (goal.noise != tempGoalNoiseReact.noise)
                    {
                        GoalNoiseReact newGoal = new GoalNoiseReact();
                        newGoal.noise = tempGoalNoiseReact.noise;
                        newGoal.noisePosition = tempGoalNoiseReact.noisePosition;
                        SwitchGoal(newGoal);
                    }
                }
                // Like WanderFar, marks dontWalkGang while another living gang member is wandering
                // far.
                if (agent.gang != 0)
                {
                    List<Agent> gangMembers = agent.gangMembers;
                    for (int i = 0; i < gangMembers.Count; i++)
                    {
                        Agent gangAgent = gangMembers[i];
                        if (gangAgent.gang == agent.gang)
                        {
                            if (!gangAgent.dead)
                            {
                                if (gangAgent != agent)
                                {
                                    if (gangAgent.mostRecentGoalCode == goalType.WanderFar)
                                    {
                                        agent.dontWalkGang = true;
                                    }
                                }
                            }
                        }
                    }
                }
                break;

            case goalType.CuriousObject:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalCuriousObject goal = new GoalCuriousObject();
                    goal.interest = tempGoalCuriousObject.interest;
                    goal.playfieldObject = tempGoalCuriousObject.playfieldObject;
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                else
                {
                    GoalCuriousObject goal = (GoalCuriousObject)brain.Goals[0];
                    if (goal.interest != tempGoalCuriousObject.interest)
                    {
                        GoalCuriousObject newGoal = new GoalCuriousObject();
                        newGoal.interest = tempGoalCuriousObject.interest;
                        newGoal.playfieldObject = tempGoalCuriousObject.playfieldObject;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Investigate:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalInvestigate goal = new GoalInvestigate();
                    goal.investigatePosition = tempGoalInvestigate.investigatePosition;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                else
                {
                    GoalInvestigate goal = (GoalInvestigate)brain.Goals[0];
                    if (goal.investigatePosition != tempGoalInvestigate.investigatePosition)
                    {
                        GoalInvestigate newGoal = new GoalInvestigate();
                        newGoal.investigatePosition = tempGoalInvestigate.investigatePosition;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.FindFire:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalFindFire goal = new GoalFindFire();
                    goal.fire = tempGoalFindFire.fire;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                else
                {
                    GoalFindFire goal = (GoalFindFire)brain.Goals[0];
                    if (goal.fire != tempGoalFindFire.fire)
                    {
                        GoalFindFire newGoal = new GoalFindFire();
                        newGoal.fire = tempGoalFindFire.fire;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Steal:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalSteal goal = new GoalSteal();
                    goal.stealingFromAgent = tempGoalSteal.stealingFromAgent;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.Bite:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalBite goal = new GoalBite();
                    goal.bitingTarget = tempGoalBite.bitingTarget;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.Cannibalize:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalCannibalize goal = new GoalCannibalize();
                    goal.cannibalizingTarget = tempGoalCannibalize.cannibalizingTarget;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.GoGet:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalGoGet goal = new GoalGoGet();
                    goal.item = tempGoalGoGet.item;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.Guard:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalGuard goal = new GoalGuard();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    // Stays inactive only if already within 0.4 units of its starting position;
                    // otherwise it stays active until it gets back.
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.Patrol:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalPatrol goal = new GoalPatrol();
                    goal.patrolPoint = tempGoalPatrol.patrolPoint;
                    goal.patrolPointInterest = tempGoalPatrol.patrolPointInterest;
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                else
                {
                    GoalPatrol goal = (GoalPatrol)brain.Goals[0];
                    if (goal.patrolPointInterest != tempGoalPatrol.patrolPointInterest)
                    {
                        GoalPatrol newGoal = new GoalPatrol();
                        newGoal.patrolPoint = tempGoalPatrol.patrolPoint;
                        newGoal.patrolPointInterest = tempGoalPatrol.patrolPointInterest;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Interact:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalInteract goal = new GoalInteract();
                    goal.interactingAgent = tempGoalInteract.interactingAgent;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                else
                {
                    GoalInteract goal = (GoalInteract)brain.Goals[0];
                    if (goal.interactingAgent != tempGoalInteract.interactingAgent)
                    {
                        GoalInteract newGoal = new GoalInteract();
                        newGoal.interactingAgent = tempGoalInteract.interactingAgent;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.Idle:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalIdle goal = new GoalIdle();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.Cinematic:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalCinematic goal = new GoalCinematic();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.Sleep:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalSleep goal = new GoalSleep();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.Sit:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalSit goal = new GoalSit();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.Dance:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalDance goal = new GoalDance();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.IceSkate:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalIceSkate goal = new GoalIceSkate();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.Swim:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalSwim goal = new GoalSwim();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                }
                break;
            case goalType.Joke:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalJoke goal = new GoalJoke();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.ListenToJokeNPC:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalListenToJokeNPC goal = new GoalListenToJokeNPC();
                    SwitchGoal(goal);
                    agent.agentActive = false;
                    if (Vector2.Distance(agent.curPosition, agent.startingPosition) > 0.4f)
                    {
                        agent.agentActive = true;
                    }
                }
                break;
            case goalType.DoNothing:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalDoNothing goal = new GoalDoNothing();
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                break;
            case goalType.RobotFollow:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalRobotFollow goal = new GoalRobotFollow();
                    goal.followingAgent = tempGoalRobotFollow.followingAgent;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                else
                {
                    GoalRobotFollow goal = (GoalRobotFollow)brain.Goals[0];
                    if (goal.followingAgent != tempGoalRobotFollow.followingAgent)
                    {
                        GoalRobotFollow newGoal = new GoalRobotFollow();
                        newGoal.followingAgent = tempGoalRobotFollow.followingAgent;
                        SwitchGoal(newGoal);
                    }
                }
                break;
            case goalType.RobotClean:
                if (tempGoalType != brain.Goals[0].goalCode)
                {
                    CancelSearchStaticStateIndicator();
                    GoalRobotClean goal = new GoalRobotClean();
                    goal.cleaningObject = tempGoalRobotClean.cleaningObject;
                    SwitchGoal(goal);
                    agent.agentActive = true;
                }
                else
                {
                    GoalRobotClean goal = (GoalRobotClean)brain.Goals[0];

                    if (goal.cleaningObject != tempGoalRobotClean.cleaningObject)
                    {
                        GoalRobotClean newGoal = new GoalRobotClean();
                        newGoal.cleaningObject = tempGoalRobotClean.cleaningObject;
                        SwitchGoal(newGoal);
                    }
                    // A cleaning robot is kept active whether or not its target changed.
                    agent.agentActive = true;
                }
                break;
            default:
                break;
        }
        // Resets the last attacker to gc.dummyAgent, so the next arbitration's agentID comparisons
        // match no real attacker unless a new hit is recorded.
        agent.justHitByAgent = gc.dummyAgent;
        agent.hasJustHitByAgent = false;
    }

    /// <summary>
    /// Ends and removes the front goal, gives the new one its controller, agent and brain, and puts
    /// it in front; brain.Goals must not be empty. The goal name is mapped to a code here, and any
    /// name not listed maps to None.
    /// </summary>
    public void SwitchGoal(Goal newGoal)
    {
        brain.Goals[0].Terminate();
        brain.Goals.RemoveAt(0);
        newGoal.gc = gc;
        newGoal.agent = agent;
        newGoal.brain = brain;
        brain.Goals.Insert(0, newGoal);
        agent.mostRecentGoal = newGoal.goalName;
        switch (agent.mostRecentGoal)
        {
            case "Battle":
                agent.mostRecentGoalCode = goalType.Battle;
                break;
            case "Flee":
                agent.mostRecentGoalCode = goalType.Flee;
                break;
            case "FleeDanger":
                agent.mostRecentGoalCode = goalType.FleeDanger;
                break;
            case "Tattle":
                agent.mostRecentGoalCode = goalType.Tattle;
                break;
            case "Follow":
                agent.mostRecentGoalCode = goalType.Follow;
                break;
            case "Interact":
                agent.mostRecentGoalCode = goalType.Interact;
                break;
            case "WalkToExit":
                agent.mostRecentGoalCode = goalType.WalkToExit;
                break;
            case "DoJob":
                agent.mostRecentGoalCode = goalType.DoJob;
                break;
            case "NoiseReact":
                agent.mostRecentGoalCode = goalType.NoiseReact;
                break;
            case "WaitForDangerEnd":
                agent.mostRecentGoalCode = goalType.WaitForDangerEnd;
                break;
            case "Patrol":
                agent.mostRecentGoalCode = goalType.Patrol;
                break;
            case "CuriousObject":
                agent.mostRecentGoalCode = goalType.CuriousObject;
                break;
            case "Investigate":
                agent.mostRecentGoalCode = goalType.Investigate;
                break;
            case "Wander":
                agent.mostRecentGoalCode = goalType.Wander;
                break;
            case "Sleep":
                agent.mostRecentGoalCode = goalType.Sleep;
                break;
            case "Sit":
                agent.mostRecentGoalCode = goalType.Sit;
                break;
            case "DoNothing":
                agent.mostRecentGoalCode = goalType.DoNothing;
                break;
            case "RobotFollow":
                agent.mostRecentGoalCode = goalType.RobotFollow;
                break;
            case "RobotClean":
                agent.mostRecentGoalCode = goalType.RobotClean;
                break;
            case "Idle":
                agent.mostRecentGoalCode = goalType.Idle;
                break;
            case "Cinematic":
                agent.mostRecentGoalCode = goalType.Cinematic;
                break;
            case "Guard":
                agent.mostRecentGoalCode = goalType.Guard;
                break;
            case "WanderFar":
                agent.mostRecentGoalCode = goalType.WanderFar;
                break;
            case "WanderInOwnedProperty":
                agent.mostRecentGoalCode = goalType.WanderInOwnedProperty;
                break;
            case "Dance":
                agent.mostRecentGoalCode = goalType.Dance;
                break;
            case "IceSkate":
                agent.mostRecentGoalCode = goalType.IceSkate;
                break;
            case "Swim":
                agent.mostRecentGoalCode = goalType.Swim;
                break;
            case "Joke":
                agent.mostRecentGoalCode = goalType.Joke;
                break;
            case "ListenToJokeNPC":
                agent.mostRecentGoalCode = goalType.ListenToJokeNPC;
                break;
            case "Steal":
                agent.mostRecentGoalCode = goalType.Steal;
                break;
            case "FindFire":
                agent.mostRecentGoalCode = goalType.FindFire;
                break;
            case "Bite":
                agent.mostRecentGoalCode = goalType.Bite;
                break;
            case "Cannibalize":
                agent.mostRecentGoalCode = goalType.Cannibalize;
                break;
            case "GoGet":
                agent.mostRecentGoalCode = goalType.GoGet;
                break;
            default:
                agent.mostRecentGoalCode = goalType.None;
                break;
        }
        // Battle, Flee and RobotFollow set lastSawGoalSpecial on the agent's relationships; every
        // other goal clears it.
        if (agent.mostRecentGoalCode == goalType.Battle || agent.mostRecentGoalCode == goalType.Flee || agent.mostRecentGoalCode == goalType.RobotFollow)
        {
            agent.relationships.lastSawGoalSpecial = true;
        }
        else
        {
            agent.relationships.lastSawGoalSpecial = false;
        }
        // In multiplayer every switch also updates the synced goal byte.
        if (gc.multiplayerMode)
        {
            SendMostRecentGoalByte();
        }
    }

    /// <summary>
    /// Replaces a SearchStatic indicator with no animation; other indicators are left as they are.
    /// </summary>
    public void CancelSearchStaticStateIndicator()
    {
        if (agent.stateIndicator != null)
        {
            if (agent.stateIndicator.curAnim == "SearchStatic")
            {
                gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
            }
        }
    }

    /// <summary>
    /// Packs the goal name into NetworkmostRecentGoalByte. These numbers must stay one-for-one with
    /// RetrieveMostRecentGoalByte: for example "Steal" goes out as 27 and comes back as Steal.
    /// Unknown names send 0, which decodes as no goal, so a new goal needs an entry here, there and
    /// in SwitchGoal.
    /// </summary>
    public void SendMostRecentGoalByte()
    {
        switch (agent.mostRecentGoal)
        {
            case "":
                agent.NetworkmostRecentGoalByte = 0;
                break;
            case "Battle":
                agent.NetworkmostRecentGoalByte = 1;
                break;
            case "Flee":
                agent.NetworkmostRecentGoalByte = 2;
                break;
            case "FleeDanger":
                agent.NetworkmostRecentGoalByte = 3;
                break;
            case "Follow":
                agent.NetworkmostRecentGoalByte = 4;
                break;
            case "Interact":
                agent.NetworkmostRecentGoalByte = 5;
                break;
            case "WalkToExit":
                agent.NetworkmostRecentGoalByte = 6;
                break;
            case "DoJob":
                agent.NetworkmostRecentGoalByte = 7;
                break;
            case "NoiseReact":
                agent.NetworkmostRecentGoalByte = 8;
                break;
            case "WaitForDangerEnd":
                agent.NetworkmostRecentGoalByte = 9;
                break;
            case "Guard":
                agent.NetworkmostRecentGoalByte = 10;
                break;
            case "Patrol":
                agent.NetworkmostRecentGoalByte = 11;
                break;
            case "CuriousObject":
                agent.NetworkmostRecentGoalByte = 12;
                break;
            case "Investigate":
                agent.NetworkmostRecentGoalByte = 13;
                break;
            case "Wander":
                agent.NetworkmostRecentGoalByte = 14;
                break;
            case "WanderFar":
                agent.NetworkmostRecentGoalByte = 15;
                break;
            case "Sleep":
                agent.NetworkmostRecentGoalByte = 16;
                break;
            case "DoNothing":
                agent.NetworkmostRecentGoalByte = 17;
                break;
            case "RobotFollow":
                agent.NetworkmostRecentGoalByte = 18;
                break;
            case "Idle":
                agent.NetworkmostRecentGoalByte = 19;
                break;
            case "Cinematic":
                agent.NetworkmostRecentGoalByte = 20;
                break;
            case "WanderInOwnedProperty":
                agent.NetworkmostRecentGoalByte = 21;
                break;
            case "Tattle":
                agent.NetworkmostRecentGoalByte = 22;
                break;
            case "Dance":
                agent.NetworkmostRecentGoalByte = 23;
                break;
            case "Joke":
                agent.NetworkmostRecentGoalByte = 24;
                break;
            case "ListenToJokeNPC":
                agent.NetworkmostRecentGoalByte = 25;
                break;
            case "Sit":
                agent.NetworkmostRecentGoalByte = 26;
                break;
            case "Steal":
                agent.NetworkmostRecentGoalByte = 27;
                break;
            case "IceSkate":
                agent.NetworkmostRecentGoalByte = 28;
                break;
            case "Swim":
                agent.NetworkmostRecentGoalByte = 29;
                break;
            case "FindFire":
                agent.NetworkmostRecentGoalByte = 30;
                break;
            case "RobotClean":
                agent.NetworkmostRecentGoalByte = 31;
                break;
            case "Bite":
                agent.NetworkmostRecentGoalByte = 32;
                break;
            case "Cannibalize":
                agent.NetworkmostRecentGoalByte = 33;
                break;
            case "GoGet":
                agent.NetworkmostRecentGoalByte = 34;
                break;
            default:
                agent.NetworkmostRecentGoalByte = 0;
                break;
        }
    }

    /// <summary>
    /// Reverse of SendMostRecentGoalByte: sets both the name and the code from the received byte; 0
    /// and unknown values give an empty name and None.
    /// </summary>
    public void RetrieveMostRecentGoalByte()
    {
        switch (agent.mostRecentGoalByte)
        {
            case 0:
                agent.mostRecentGoal = "";
                agent.mostRecentGoalCode = goalType.None;
                break;
            case 1:
                agent.mostRecentGoal = "Battle";
                agent.mostRecentGoalCode = goalType.Battle;
                break;
            case 2:
                agent.mostRecentGoal = "Flee";
                agent.mostRecentGoalCode = goalType.Flee;
                break;
            case 3:
                agent.mostRecentGoal = "FleeDanger";
                agent.mostRecentGoalCode = goalType.FleeDanger;
                break;
            case 4:
                agent.mostRecentGoal = "Follow";
                agent.mostRecentGoalCode = goalType.Follow;
                break;
            case 5:
                agent.mostRecentGoal = "Interact";
                agent.mostRecentGoalCode = goalType.Interact;
                break;
            case 6:
                agent.mostRecentGoal = "WalkToExit";
                agent.mostRecentGoalCode = goalType.WalkToExit;
                break;
            case 7:
                agent.mostRecentGoal = "DoJob";
                agent.mostRecentGoalCode = goalType.DoJob;
                break;
            case 8:
                agent.mostRecentGoal = "NoiseReact";
                agent.mostRecentGoalCode = goalType.NoiseReact;
                break;
            case 9:
                agent.mostRecentGoal = "WaitForDangerEnd";
                agent.mostRecentGoalCode = goalType.WaitForDangerEnd;
                break;
            case 10:
                agent.mostRecentGoal = "Guard";
                agent.mostRecentGoalCode = goalType.Guard;
                break;
            case 11:
                agent.mostRecentGoal = "Patrol";
                agent.mostRecentGoalCode = goalType.Patrol;
                break;
            case 12:
                agent.mostRecentGoal = "CuriousObject";
                agent.mostRecentGoalCode = goalType.CuriousObject;
                break;
            case 13:
                agent.mostRecentGoal = "Investigate";
                agent.mostRecentGoalCode = goalType.Investigate;
                break;
            case 14:
                agent.mostRecentGoal = "Wander";
                agent.mostRecentGoalCode = goalType.Wander;
                break;
            case 15:
                agent.mostRecentGoal = "WanderFar";
                agent.mostRecentGoalCode = goalType.WanderFar;
                break;
            case 16:
                agent.mostRecentGoal = "Sleep";
                agent.mostRecentGoalCode = goalType.Sleep;
                break;
            case 17:
                agent.mostRecentGoal = "DoNothing";
                agent.mostRecentGoalCode = goalType.DoNothing;
                break;
            case 18:
                agent.mostRecentGoal = "RobotFollow";
                agent.mostRecentGoalCode = goalType.RobotFollow;
                break;
            case 19:
                agent.mostRecentGoal = "Idle";
                agent.mostRecentGoalCode = goalType.Idle;
                break;
            case 20:
                agent.mostRecentGoal = "Cinematic";
                agent.mostRecentGoalCode = goalType.Cinematic;
                break;
            case 21:
                agent.mostRecentGoal = "WanderInOwnedProperty";
                agent.mostRecentGoalCode = goalType.WanderInOwnedProperty;
                break;
            case 22:
                agent.mostRecentGoal = "Tattle";
                agent.mostRecentGoalCode = goalType.Tattle;
                break;
            case 23:
                agent.mostRecentGoal = "Dance";
                agent.mostRecentGoalCode = goalType.Dance;
                break;
            case 24:
                agent.mostRecentGoal = "Joke";
                agent.mostRecentGoalCode = goalType.Joke;
                break;
            case 25:
                agent.mostRecentGoal = "ListenToJokeNPC";
                agent.mostRecentGoalCode = goalType.ListenToJokeNPC;
                break;
            case 26:
                agent.mostRecentGoal = "Sit";
                agent.mostRecentGoalCode = goalType.Sit;
                break;
            case 27:
                agent.mostRecentGoal = "Steal";
                agent.mostRecentGoalCode = goalType.Steal;
                break;
            case 28:
                agent.mostRecentGoal = "IceSkate";
                agent.mostRecentGoalCode = goalType.IceSkate;
                break;
            case 29:
                agent.mostRecentGoal = "Swim";
                agent.mostRecentGoalCode = goalType.Swim;
                break;
            case 30:
                agent.mostRecentGoal = "FindFire";
                agent.mostRecentGoalCode = goalType.FindFire;
                break;
            case 31:
                agent.mostRecentGoal = "RobotClean";
                agent.mostRecentGoalCode = goalType.RobotClean;
                break;
            case 32:
                agent.mostRecentGoal = "Bite";
                agent.mostRecentGoalCode = goalType.Bite;
                break;
            case 33:
                agent.mostRecentGoal = "Cannibalize";
                agent.mostRecentGoalCode = goalType.Cannibalize;
                break;
            case 34:
                agent.mostRecentGoal = "GoGet";
                agent.mostRecentGoalCode = goalType.GoGet;
                break;
            default:
                agent.mostRecentGoal = "";
                agent.mostRecentGoalCode = goalType.None;
                break;
        }
    }

    /// <summary>
    /// Decides whether one danger counts for this agent (dangerContainsLOS) and may make it
    /// topDanger. Dangers already seen count. Prison, gas, fire, targeted, music and water count
    /// without sight. Others count once seen, and the first sighting adds dangerHate to the source.
    /// A chain of exclusions follows.
    /// </summary>
    public void AssessDanger(Danger danger)
    {
        bool dangerContainsLOS = false;
        List<DangerRel> agentDangerRels = agent.dangerRels;
        for (int j = 0; j < agentDangerRels.Count; j++)
        {
            DangerRel dangerRel = agentDangerRels[j];
            if (dangerRel.myDanger == danger)
            {
                if (dangerRel.seen)
                {
                    dangerContainsLOS = true;
                }
            }
        }
        if (dangerContainsLOS == false)
        {
            if (danger.dangerTypeCode == dangerStatus.Prison || danger.dangerTypeCode == dangerStatus.Gas || danger.dangerTypeCode == dangerStatus.Fire || danger.dangerTypeCode == dangerStatus.Targeted || danger.dangerTypeCode == dangerStatus.BadMusic1 || danger.dangerTypeCode == dangerStatus.BadMusic2 || danger.dangerTypeCode == dangerStatus.Water)
            {
                dangerContainsLOS = true;
            }
            else
            {
                // Only visible dangers of the remaining types count; the matching DangerRel is
                // then marked seen.
                if (agent.movement.HasLOSPositionNormal(danger.tr.position))
                {
                    List<DangerRel> dangerLosRels = agent.dangerRels;
                    for (int j = 0; j < dangerLosRels.Count; j++)
                    {
                        DangerRel dangerRel = dangerLosRels[j];
                        if (dangerRel.myDanger == danger)
                        {
                            if (dangerRel.seen == false)
                            {
                                // Hate toward the source is added only on the first sighting,
                                // because seen is set right after.
                                if (danger.agent != null)
                                {
                                    if (danger.dangerHate > 0)
                                    {
                                        agent.relationships.AddRelHate(danger.agent, danger.dangerHate);
                                    }
                                }
                            }
                            dangerRel.seen = true;
                        }
                    }
                    dangerContainsLOS = true;
                }
            }
        }
        // Environmental dangers outside the agent's starting chunk, or any for hired agents, count
        // only while the agent is indoors.
        if (danger.dangerTypeCode == dangerStatus.Gas || danger.dangerTypeCode == dangerStatus.Fire || danger.dangerTypeCode == dangerStatus.BadMusic1 || danger.dangerTypeCode == dangerStatus.BadMusic2 || danger.dangerTypeCode == dangerStatus.Water)
        {
            if (danger.startingChunk != agent.startingChunk || agent.hasEmployer)
            {
                if (tileInfo.IsIndoors(agent.curPosition) == false)
                {
                    dangerContainsLOS = false;
                }
            }
        }
        if (danger.dangerTypeCode == dangerStatus.Gas)
        {
            if (agent.statusEffects.hasStatusEffect("ResistGas") || agent.hasEmployer || (agent.firefighter && (agent.mostRecentGoalCode == goalType.FindFire || agent.mostRecentGoalCode == goalType.Battle)))
            {
                dangerContainsLOS = false;
            }
        }
        if (danger.dangerTypeCode == dangerStatus.Water)
        {
            // Water counts only for unhired agents whose default goal is Swim.
            if (agent.defaultGoalCode != goalType.Swim || agent.hasEmployer)
            {
                dangerContainsLOS = false;
            }
        }
        if (danger.dangerTypeCode == dangerStatus.BadMusic1)
        {
            if (agent.ownerID != 0)
            {
                dangerContainsLOS = false;
            }
        }
        else if (danger.dangerTypeCode == dangerStatus.BadMusic2)
        {
            if (agent.ownerID != 0)
            {
                dangerContainsLOS = false;
            }
        }
        // Fire counts only when its object is indoors, and never for agents named Firefighter.
        if (danger.dangerTypeCode == dangerStatus.Fire)
        {
            if (danger.playfieldObject != null)
            {
                if (tileInfo.IsIndoors(danger.playfieldObject.tr.position) == false)
                {
                    dangerContainsLOS = false;
                }
            }
        }
        if (danger.dangerTypeCode == dangerStatus.Fire)
        {
            if (agent.agentName == "Firefighter")
            {
                dangerContainsLOS = false;
            }
        }
        // Transforming agents, dangers flagged noFlee, and holes never count.
        if (agent.transforming)
        {
            dangerContainsLOS = false;
        }
        if (danger.noFlee)
        {
            dangerContainsLOS = false;
        }
        if (danger.dangerTypeCode == dangerStatus.Hole)
        {
            dangerContainsLOS = false;
        }
        bool nonLocalPlayer = false;
        if (danger.agent != null)
        {
            if (danger.agent.isPlayer != 0)
            {
                nonLocalPlayer = true;
            }
        }
        if (danger.dangerTypeCode == dangerStatus.MajorMinor)
        {
            if (danger.agent != null)
            {
                Relationship rel = agent.relationships.GetRelationship(danger.agent);
                if (rel != null)
                {
                    // A MajorMinor danger is ignored when its source is Hostile, hid or went under
                    // a box without being seen doing so, or is invisible.
                    if (rel.relTypeCode == relStatus.Hostile || (danger.agent.hiddenInObject != null && rel.sawBecomeHidden == false) || (danger.agent.underBox == true && rel.sawUnderBox == false) || (danger.agent.invisible == true))
                    {
                        dangerContainsLOS = false;
                    }
                }
            }
        }
        if (danger.dangerTypeCode == dangerStatus.MajorMinor)
        {
            // For hired agents facing their employer or a player, quest participants and cop bots,
            // this also zeroes the running FleeDanger score and sets mustBeZero for the whole
            // scan.
            if (agent.hasEmployer && (agent.employer == danger.agent || nonLocalPlayer) || (agent.questGiverQuest != null || agent.questEnderQuest != null || agent.rescueForQuest != null || agent.copBot))
            {
                curDesirability = 0f;
                mustBeZero = true;
            }
        }
        // Dangers tied to another prison are ignored unless it is the agent's escape prison or the
        // agent owns property.
        if (danger.prison != agent.prisoner && danger.prison != agent.prisonEscape && agent.ownerID == 0)
        {
            dangerContainsLOS = false;
        }
        if (danger.dangerTypeCode == dangerStatus.MajorMinor)
        {
            if (danger.prison != agent.prisoner)
            {
                dangerContainsLOS = false;
            }
        }
        // Targeted dangers count only for agents in their target list.
        if (danger.dangerTypeCode == dangerStatus.Targeted)
        {
            if (!danger.dangerTargets.Contains(agent))
            {
                dangerContainsLOS = false;
            }
        }
        if (dangerContainsLOS)
        {
            // A minor danger becomes topDanger only when none is chosen yet, the score is still 0
            // and its source is neither invisible nor a ghost. Any other counted danger overwrites
            // topDanger, except Prison, which needs a zero score. For example, a minor danger then
            // a fire gives the fire; a fire then a minor danger keeps the fire.
            if (danger.dangerTypeCode == dangerStatus.Minor || danger.dangerTypeCode == dangerStatus.ReallyMinor)
            {
                if (topDanger == null)
                {
                    if (curDesirability == 0)
                    {
                        bool danger01 = true;
                        if (danger.agent != null)
                        {
                            if (danger.agent.invisible || danger.agent.ghost)
                            {
                                danger01 = false;
                            }
                        }
                        if (danger01)
                        {
                            topDanger = danger;
                        }
                    }
                }
            }
            else
            {
                if (danger.dangerTypeCode != dangerStatus.Prison || curDesirability == 0)
                {
                    topDanger = danger;
                }
            }
        }
    }
}
