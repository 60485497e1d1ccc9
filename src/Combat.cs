/*
 * Runs an agent's side of a fight. CombatCheck sends each tick to CombatEngage for a normal fight
 * or to FleeCombatEngage while fleeing. Those methods roll attacks and set steering intents:
 * advanceRetreat, strafe, the avoid and move-away targets, and agent.pathing. FixedUpdateCombat
 * later turns those intents into a physics force. UpdateCombat counts down the cooldowns the rolls
 * check and keeps rapid fire and a charged special attack going frame by frame. For non-player
 * agents, ClientMelee starts a coroutine that every 0.1 seconds either settles flee-time melee
 * itself or takes over steering and calls CombatEngage, while four synced fields travel through a
 * dirty-bit mask.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

[NetworkSettings(channel = 4, sendInterval = 0.1f)]
public partial class Combat : NetworkBehaviour
{
    /// <summary>
    /// Both gc and agent are filled in Awake, so every later method assumes they are set; agent is
    /// the Agent component on this same GameObject and is the object all decisions read and write.
    /// </summary>
    GameController gc;
    Agent agent;
    /// <summary>
    /// tr and go are cached in Start, not Awake, so they are only usable once Start (or
    /// RecycleStart) has run; CombatEngage reads tr when a special attack begins.
    /// </summary>
    public Transform tr;
    public GameObject go;

    /// <summary>
    /// Local melee-range flag with hysteresis: it turns on once the opponent is within 3 distOffset
    /// and only turns off past 4 distOffset, so the agent does not flicker between chasing and
    /// fighting at the edge.
    /// </summary>
    public bool inMeleeRange;
    /// <summary>
    /// Written through NetworkinGunRange so that dirty bit 1 is raised and the change reaches
    /// clients; assigning the field directly would skip syncing.
    /// </summary>
    [SyncVar]
    public bool inGunRange;

    /// <summary>
    /// FixedUpdateCombat reads this: 1 pushes along the agent's local +x, 2 along local -x.
    /// CollideCheck may reset it to 0 when the probed spot is occupied.
    /// </summary>
    public int advanceRetreat; //0none,1advance,2retreat
    /// <summary>
    /// FixedUpdateCombat adds local +y for 1 and local -y for 2; several branches reset it to 0
    /// whenever the agent is sent pathing instead of fighting in place.
    /// </summary>
    public int strafe; //0none,1left,2right
    /// <summary>
    /// Each reference travels with a has* flag below; FixedUpdateCombat only looks at the flags,
    /// and acts on at most one of them in the order avoidDanger, moveAwayFromAgent,
    /// moveAwayFromInCombatAgent.
    /// </summary>
    public Danger avoidDanger;
    public Agent moveAwayFromAgent;
    public Agent moveAwayFromInCombatAgent;
    public bool hasAvoidDanger;
    public bool hasMoveAwayFromAgent;
    public bool hasMoveAwayFromInCombatAgent;
    public float holdingAttack;
    /// <summary>
    /// Set to 0.1 right after each AI melee attack in this class and cleared in RevertAllVars.
    /// </summary>
    public float AIHold;

    /// <summary>
    /// Zeroed immediately before each AI melee attack call.
    /// </summary>
    public int meleeStrength;

    /// <summary>
    /// Flipped at the end of every CombatEngage call that is not cut short, so the random advance,
    /// retreat and strafe rerolls that require it happen on alternate calls only.
    /// </summary>
    public bool canChangeDirection;
    /// <summary>
    /// Working value for the advance/retreat decision (0 hold, 1 advance, 2 retreat); it is copied
    /// into advanceRetreat after all overrides have been applied.
    /// </summary>
    public int forwardBackChoice;

    /// <summary>
    /// Sync bit 2; set through NetworkcanSee. On the server it comes from the relationship's line
    /// of sight, on a controlling client from clientCanSee.
    /// </summary>
    [SyncVar]
    public bool canSee;
    /// <summary>
    /// Where a client that steers this agent last saw the opponent; used as the destination when
    /// sight is lost and to decide when to give up in ClientMelee2.
    /// </summary>
    Vector3 clientLastSawPosition;
    /// <summary>
    /// Seconds until this agent may fire again; set by SetPersonalCooldown after each shot and
    /// counted down in UpdateCombat. Every gun attack gate requires it to be at or below 0.
    /// </summary>
    public float personalCooldown;

    /// <summary>
    /// The *Cooldown fields count down in UpdateCombat and, while positive, block AI melee hit
    /// rolls; the *TimeStart fields hold per-skill durations that Start assigns.
    /// </summary>
    public float meleeJustHitCooldown;
    public float meleeJustHitTimeStart;
    public float meleeJustHitCloseCooldown;
    public float meleeJustHitCloseTimeStart;
    public float meleeJustBlockedCooldown;
    public float meleeJustBlockedTimeStart;

    /// <summary>
    /// While rapidFireTime is positive, UpdateCombat calls the gun's CheckAttack every frame, but
    /// only as long as the equipped weapon is still rapidFireWeapon; switching weapons ends the
    /// burst.
    /// </summary>
    public float rapidFireTime;
    public InvItem rapidFireWeapon;

    /// <summary>
    /// specialAttackTime is the remaining charge time, counting down in UpdateCombat while
    /// AttackSpecial is called each frame; specialAttackTime2 counts up over the same period.
    /// </summary>
    public float specialAttackTime;
    public float specialAttackTime2;

    /// <summary>
    /// Base distance unit for every range band in this class (melee reach, gun bands, ShootFar
    /// limits). It is 0 until Start runs.
    /// </summary>
    public float distOffset;
    /// <summary>
    /// Multiplier on gun hit chances, reset on each engage by SetSawProjectileWeapon: 1 against a
    /// ranged opponent, 0.75 otherwise.
    /// </summary>
    public float gunPercentMod;

    /// <summary>
    /// Set when CombatEngage switched from a projectile weapon to melee for an object whose
    /// assigned object lets bullets pass; cleared, with a weapon reselect, once that no longer
    /// applies.
    /// </summary>
    public bool choseMeleeForLowObject;

    /// <summary>
    /// Sync bit 4. While it is nonzero on the server, or on a client with clientOutOfControl,
    /// FixedUpdateCombat only marks the agent as walking and applies no steering force.
    /// </summary>
    [SyncVar]
    public int meleeOpponentNum;

    public Agent previousMeleeOpponent;
    /// <summary>
    /// Guards ClientMelee so that only one ClientMelee2 coroutine runs per agent; the coroutine
    /// clears it on exit.
    /// </summary>
    public bool clientMelee;

    /// <summary>
    /// True while a client's ClientMelee2 is steering this agent itself; FixedUpdateCombat then
    /// applies combat force even when the agent is not inCombat.
    /// </summary>
    public bool clientBattle;


    /// <summary>
    /// Line-of-sight result that ClientMelee2 computes before calling CombatEngage, which copies it
    /// into canSee on the client.
    /// </summary>
    public bool clientCanSee;

    public bool onSearch;
    public bool clientSaysStop;

    /// <summary>
    /// The agent's z rotation captured at the moment a special attack begins.
    /// </summary>
    public float chargingAngle;
    public bool canTakeDrugs;
    /// <summary>
    /// Sync bit 8; written through NetworktookDrugs.
    /// </summary>
    [SyncVar]
    public bool tookDrugs;

    /// <summary>
    /// Puts combat state back to defaults, for example before an agent is reused. Synced fields go
    /// through their Network* setters so clients get the reset. distOffset and the melee *TimeStart
    /// values are zeroed here too, so Start or RecycleStart must run again before range checks mean
    /// anything; at distOffset 0 every band collapses to zero.
    /// </summary>
    public void RevertAllVars()
    {
        inMeleeRange = false;
        NetworkinGunRange = false;
        advanceRetreat = 0;
        strafe = 0;
        avoidDanger = null;
        moveAwayFromAgent = null;
        moveAwayFromInCombatAgent = null;
        hasAvoidDanger = false;
        hasMoveAwayFromAgent = false;
        hasMoveAwayFromInCombatAgent = false;
        holdingAttack = 0;
        AIHold = 0;
        meleeStrength = 0;
        canChangeDirection = false;
        forwardBackChoice = 0;
        NetworkcanSee = false;
        personalCooldown = 0;
        meleeJustHitCooldown = 0;
        meleeJustHitTimeStart = 0;
        meleeJustHitCloseCooldown = 0;
        meleeJustHitCloseTimeStart = 0;
        meleeJustBlockedCooldown = 0;
        meleeJustBlockedTimeStart = 0;
        rapidFireTime = 0;
        rapidFireWeapon = null;
        specialAttackTime = 0;
        specialAttackTime2 = 0;
        distOffset = 0;
        gunPercentMod = 0;
        choseMeleeForLowObject = false;
        NetworkmeleeOpponentNum = 0;
        previousMeleeOpponent = null;
        clientMelee = false;
        clientBattle = false;
        clientCanSee = false;
        clientLastSawPosition = Vector3.zero;
        onSearch = false;
        clientSaysStop = false;
        chargingAngle = 0;
    }

    void Awake()
    {
        // gc is a shared static reference; agent is fetched from this GameObject, so a Combat
        // without an Agent beside it leaves agent null and every method fails.
        gc = GameController.gameController;
        agent = GetComponent<Agent>();
    }

    void Start()
    {
        go = gameObject;
        tr = transform;
        // The two constants scale every range check. For example, with the larger value of roughly
        // 0.8, melee reach against an NPC is 1.6 units and a normal gun settles between 3.2 and
        // 6.4 units.
        if (gc.scaledDown)
        {
            distOffset = 0.42624f;
        }
        else
        {
            distOffset = 0.79999995f;
        }

        // Melee timing per skill. Skill 0 gives hit 0.5, close-hit 0.5 and blocked 1; skills 1 and
        // 2 give 0.5, 0.3 and 0.8. Any other skill value leaves these fields as they were.
        if (agent.modMeleeSkill == 0)
        {
            meleeJustHitTimeStart = 0.5f;
            meleeJustHitCloseTimeStart = 0.5f;
            meleeJustBlockedTimeStart = 1f;
        }
        else if (agent.modMeleeSkill == 1)
        {
            meleeJustHitTimeStart = 0.5f; 
            meleeJustHitCloseTimeStart = 0.3f;
            meleeJustBlockedTimeStart = 0.8f;
        }
        else if (agent.modMeleeSkill == 2)
        {
            meleeJustHitTimeStart = 0.5f;
            meleeJustHitCloseTimeStart = 0.3f;
            meleeJustBlockedTimeStart = 0.8f;
        }
    }

    /// <summary>
    /// Reruns Start so a reused agent gets its cached transform, distOffset and melee timings back
    /// after RevertAllVars.
    /// </summary>
    public void RecycleStart()
    {
        Start();
    }

    /// <summary>
    /// Entry for a client-side fight loop. It does nothing for player agents (isPlayer != 0) or
    /// when a loop is already running. Otherwise it marks the loop as started, drops the
    /// melee-range flag and snapshots the opponent's position before starting the coroutine.
    /// </summary>
    public void ClientMelee()
	{
        if (!clientMelee)
        {
            if (agent.isPlayer == 0)
            {
                clientMelee = true;
                inMeleeRange = false;

                if (agent.hasOpponent)
                {
                    clientLastSawPosition = agent.opponent.curPosLateUpdate;
                }

                StartCoroutine(ClientMelee2());
            }
        }
    }

    /// <summary>
    /// Runs every 0.1 seconds while the agent has a living opponent; the do-while runs the body
    /// once before that check. When the agent's goal is Flee, the client rolls simple melee hits
    /// itself. Otherwise it sets clientBattle, disables the network transform, sends its position
    /// through a command, refreshes clientCanSee and runs CombatEngage. On exit it hands position
    /// control back and clears its flags.
    /// </summary>
    public IEnumerator ClientMelee2()
    {
        do
        {
            // On the first Flee tick after the client has been steering, the collider is turned
            // off and position lerping restarts; clearing clientBattle right after makes this
            // happen once per switch.
            if (agent.mostRecentGoalCode == goalType.Flee)
            {
                if (clientBattle)
                {
                    agent.agentCollider.enabled = false;
                    agent.StartCoroutine(agent.objectMultPlayfield.StartLerpingPosition(true));
                }
      
                clientBattle = false;

                bool hitset = false;
                // Same hysteresis as inMeleeRange elsewhere. With distOffset 0.8 the agent counts
                // as in range once within 2.4 and drops out only beyond 3.2.
                float dist = Vector2.Distance(agent.curPosLateUpdate, agent.opponent.curPosLateUpdate);
                bool hasLOS = agent.movement.HasLOSObject360(agent.opponent);
                //melee
                if (dist > distOffset * 3 && !inMeleeRange)
                {
                    inMeleeRange = false;
                }
                else if (dist > distOffset * 4 && inMeleeRange)
                {
                    inMeleeRange = false;
                }
                else
                {
                    inMeleeRange = true;
                }

                if (agent.mostRecentGoalCode == goalType.Battle || agent.mostRecentGoalCode == goalType.Flee)
                {
                    if (!agent.dead)
                    {
                        if (hasLOS && inMeleeRange)
                        {
                            // Finds the nearest living, active, non-hostile agent other than self
                            // and the opponent within 0.96 units. If one exists, it becomes
                            // moveAwayFromAgent, and the attack below is withheld while it is set.
                            Agent newOpp = null;
                            Agent mostClose = null;
                            float dist2 = 1000000;
                            bool hasMoveAway = false;
                            for (int i = 0; i < gc.agentList.Count; i++)
                            {
                                newOpp = gc.agentList[i];
                                if (newOpp.brain.active && !newOpp.dead && newOpp.agentID != agent.agentID && newOpp.agentID != agent.opponent.agentID)
                                {
                                    float dist4 = Vector2.Distance(newOpp.curPosLateUpdate, agent.curPosLateUpdate);
                                    if (dist4 < dist2 && dist4 < 0.96f && agent.relationships.GetRelCode(newOpp) != relStatus.Hostile)
                                    {
                                        mostClose = newOpp;
                                        dist2 = dist4;
                                        hasMoveAway = true;
                                    }
                                }
                            }

                            if (hasMoveAway)
                            {
                                moveAwayFromAgent = mostClose;
                                hasMoveAwayFromAgent = true;
                            }
                            else
                            {
                                moveAwayFromAgent = null;
                                hasMoveAwayFromAgent = false;
                            }

                            // hitset2 marks that a case already chose the hit outcome, so later
                            // cases do not reroll over it. Order: fleeing NPC opponent, then
                            // ranged or object opponent, then the default roll.
                            bool hitset2 = false;
                            // A fleeing NPC opponent gets the highest chance arguments, 50, 65 or
                            // 75 by melee skill.
                            if (agent.opponent.isPlayer == 0 && !agent.opponent.dead && agent.opponent.mostRecentGoalCode == goalType.Flee)
                            {
                                if (agent.modMeleeSkill == 0)
                                {
                                    hitset = gc.percentChance(50);
                                }
                                else if (agent.modMeleeSkill == 1)
                                {
                                    hitset = gc.percentChance(65);
                                }
                                else
                                {
                                    hitset = gc.percentChance(75);
                                }

                                hitset2 = true;
                            }

                            // Against a ranged, thrown or object opponent, the roll (20/30/40 by
                            // skill) happens only when the close-hit cooldown has run out;
                            // otherwise the hit is forced off.
                            if (agent.opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile || agent.opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown
                                || agent.opponent.objectAgent)
                            {
                                if (!hitset2)
                                {
                                    if (meleeJustHitCloseCooldown <= 0)
                                    {
                                        if (agent.modMeleeSkill == 0)
                                        {
                                            hitset = gc.percentChance(20);
                                        }
                                        else if (agent.modMeleeSkill == 1)
                                        {
                                            hitset = gc.percentChance(30);
                                        }
                                        else
                                        {
                                            hitset = gc.percentChance(40);
                                        }

                                        hitset2 = true;
                                    }
                                    else
                                    {
                                        hitset = false;
                                        hitset2 = true;
                                    }
                                }
                            }

                            // Default case: roll 20/30/40 by skill only when neither the blocked
                            // nor the hit cooldown is running.
                            if (!hitset2) //If Hit does not have an override
                            {
                                if (meleeJustBlockedCooldown <= 0 && meleeJustHitCooldown <= 0)
                                {
                                    if (agent.modMeleeSkill == 0)
                                    {
                                        hitset = gc.percentChance(20);
                                    }
                                    else if (agent.modMeleeSkill == 1)
                                    {
                                        hitset = gc.percentChance(30);
                                    }
                                    else
                                    {
                                        hitset = gc.percentChance(40);
                                    }
                                }
                                else
                                {
                                    hitset = false;
                                }
                            }

                            // These vetoes run after every roll, so a dead, frozen or charging
                            // agent, or an opponent being arrested or bitten, is never hit here
                            // whatever was rolled.
                            if (agent.dead || agent.frozen || agent.chargingForward)
                            {
                                hitset = false;
                            }

                            if (agent.opponent.hasGettingArrestedByAgent || agent.opponent.hasGettingBitByAgent)
                            {
                                hitset = false;
                            }

                            if (hitset && !agent.bouncy && !moveAwayFromAgent)
                            {
                                //hit
                                agent.melee.Attack(agent.opponent);
                            }
                            //else miss
                        }
                    }
                }
            }
            else
            {
                // Non-Flee goal: the client takes over movement, and clientBattle makes
                // FixedUpdateCombat push the agent while position syncing is paused.
                clientBattle = true; //lets agent not autocorrect
                agent.networkTransform.enabled = false;
                gc.playerAgent.objectMultPlayfield.CallCmdSetMultPos(agent.objectNetID, agent.curPosLateUpdate);
                clientCanSee = agent.movement.HasLOSObject360(agent.opponent);
                CombatEngage();

                // Gives up once the agent stands within 0.4 units of where it last saw the
                // opponent and still has no line of sight; clearing the opponent ends the loop on
                // its next check, and the server is told to stop combat.
                if (Vector2.Distance(agent.curPosLateUpdate, clientLastSawPosition) <= 0.4f && !clientCanSee)
                {
                    agent.SetOpponent(null);
                    gc.playerAgent.objectMultPlayfield.CallCmdStopCombat(agent.objectNetID);
                }
            }

            yield return new WaitForSeconds(0.1f);
        }
        while (agent.hasOpponent && !agent.dead);

        // Only a loop that ended while steering gives control back: collider off and lerp restart,
        // both skipped for a dead agent.
        if (clientBattle)
        {
            if (!agent.dead)
            {
                agent.agentCollider.enabled = false;
            }
      
            clientBattle = false;

            if (!agent.dead)
            {
                agent.StartCoroutine(agent.objectMultPlayfield.StartLerpingPosition(true));
            }
        }

        // Clearing clientMelee lets a later ClientMelee call start a new loop.
        clientMelee = false;
        inMeleeRange = false;
    }

    /// <summary>
    /// Dispatches one combat tick. A normal fight takes priority over flee combat; a dead agent,
    /// one with no opponent, or a fleeing agent whose opponent is a killerRobot does nothing.
    /// </summary>
    public void CombatCheck()
    {
        if (!agent.dead && agent.hasOpponent && (agent.inCombat && agent.opponent || (agent.inFleeCombat && !agent.opponent.killerRobot)))
        {
            if (agent.inCombat && agent.opponent)
            {
                CombatEngage();
            }
            else if (agent.inFleeCombat && !agent.opponent.killerRobot) //shouldnt be flee combat with killer
            {
                FleeCombatEngage();
            }
        }
    }

    /// <summary>
    /// One decision step in a normal fight. It works out sight, swaps weapons for special
    /// opponents, then follows either the melee path (approach, stand-off, move-away, hit rolls,
    /// special attack) or the gun path (range bands, firing, strafing). It leaves intents for
    /// FixedUpdateCombat and ends by flipping canChangeDirection. Both relationship lookups index
    /// RelList2 by agentID, so each side must hold an entry for the other.
    /// </summary>
    public void CombatEngage()
    {
        Agent opponent = agent.opponent;
        Relationship rel = agent.relationships.RelList2[opponent.agentID];
        Relationship opponentRel = opponent.relationships.RelList2[agent.agentID];
        float dist = Vector2.Distance(agent.curPosLateUpdate, opponent.curPosLateUpdate);

        // On the server, when a client holds control of this agent, the server only halts pathing
        // and faces the opponent if visible, then returns early, so nothing else here runs and
        // canChangeDirection is not flipped.
        if (gc.serverPlayer && agent.objectMultPlayfield.clientHasControl && !agent.clientOutOfControl)
        {
            agent.movement.PathStop();
            agent.pathing = 0;
            inMeleeRange = true;
            if (rel.HasLOS())
            {
                agent.movement.RotateToObject(agent.opponent.go);
            }

            return ;
        }
        
        //CanSee
        if (gc.serverPlayer || agent.clientOutOfControl)
        {
            // The server, or a client flagged clientOutOfControl, trusts the relationship's line
            // of sight; a steering client uses the value ClientMelee2 computed.
            NetworkcanSee = rel.HasLOS();
        }
        else
        {
            NetworkcanSee = clientCanSee;
        }

        int randomRed = 0;
        bool hitSet = false;

        // Must run before any gun roll, since it resets gunPercentMod for this tick.
        SetSawProjectileWeapon(opponent, rel);

        if (!canSee)
        {
            //Move towards
            if (gc.serverPlayer || agent.clientOutOfControl)
            {
                // Lost sight: walk to the last seen position, clearing any destination object and
                // every steering intent. The same source split as canSee decides which last seen
                // position is used.
                agent.SetFinalDestPosition(rel.lastSawPosition);
            }
            else
            {
                agent.SetFinalDestPosition(clientLastSawPosition); //client sees last seen position
            }

            agent.SetFinalDestObject(null);
            
            // pathing is only raised from 0 to 1; a value of 2 is kept. The same guard appears
            // wherever this class starts pathing.
            if (agent.pathing != 2)
            {
                agent.pathing = 1;
            }

            advanceRetreat = 0;
            strafe = 0;
            avoidDanger = null;
            moveAwayFromAgent = null;
            moveAwayFromInCombatAgent = null;
            hasAvoidDanger = false;
            hasMoveAwayFromAgent = false;
            hasMoveAwayFromInCombatAgent = false;

            // Only against a player still under control: near an object named CornerCombatHelper
            // (within 1.28 of the opponent), an agent closer than 0.96 to that helper stops
            // pathing and retreats, and one between 0.96 and 1.28 stops and holds. Zombified
            // agents skip this. The loop does not break, so the last matching helper decides.
            if (opponent.isPlayer > 0 && !opponent.outOfControl)
            {
                ObjectReal obj = null;
                List<ObjectReal> orList = gc.objectRealList;
                for (int i = 0; i < orList.Count; i++)
                {
                    obj = orList[i];
                    if (obj.objectName == "CornerCombatHelper" && !agent.zombified)
                    {
                        if (Vector2.Distance(obj.tr.position, opponent.curPosLateUpdate) < 1.28)
                        {
                            float distToCombatHelper = Vector2.Distance(obj.tr.position, agent.curPosLateUpdate);
                            if (distToCombatHelper < 0.96)
                            {
                                agent.pathing = 0;
                                advanceRetreat = 2;
                                //retreat
                            }
                            else if (distToCombatHelper < 1.28f)
                            {
                                agent.pathing = 0;
                                //stay
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Object opponents get special weapon handling; other opponents only trigger a
            // reselect when the equipped weapon is flagged dontSelectNPC.
            if (opponent.objectAgent)
            {
                bool foundWeapon = false;
                
                // A burning object, or an object whose assigned object is on fire, makes the agent
                // equip a FireExtinguisher if it carries one.
                if (opponent.hasObjectAgentFire)
                {
                    InvItem extguish = agent.inventory.FindItem("FireExtinguisher");
                    if (extguish != null)
                    {
                        agent.inventory.EquipWeapon(extguish);
                        foundWeapon = true;
                    }
                }
				else
				{
					if (opponent.assignedObjectReal.objectMultObject.onFire) {
						InvItem extguish = agent.inventory.FindItem("FireExtinguisher");
						if (extguish != null)
						{
							agent.inventory.EquipWeapon(extguish);
							foundWeapon = true;
						}
					}

					// If no extinguisher was taken, the object's assigned object lets bullets pass
					// and a projectile weapon is in hand, the agent switches with
					// ChooseWeapon(true) and records the switch so it can be undone below.
					if (!foundWeapon && opponent.assignedObjectReal.bulletsCanPass && agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile)
					{
						agent.inventory.ChooseWeapon(true);
						choseMeleeForLowObject = true;
					}
				}
            }
            else
            {
                if (agent.inventory.equippedWeapon.dontSelectNPC)
                {
                    agent.inventory.ChooseWeapon();
                }
            }

            // A steering client refreshes its own last seen position each tick it can see the
            // opponent.
            if (!gc.serverPlayer && !agent.clientOutOfControl)
            {
                clientLastSawPosition = opponent.curPosLateUpdate;
            }
        }

        // Undo the melee switch once the opponent is not an object, is burning, or its object no
        // longer lets bullets pass; the reselect runs only in those cases.
        if (choseMeleeForLowObject)
        {
            if (!opponent.objectAgent || opponent.hasObjectAgentFire)
            {
                choseMeleeForLowObject = false;
            }
            else if (opponent.objectAgent && !opponent.assignedObjectReal.bulletsCanPass) //object
            {
                choseMeleeForLowObject = false;
            }

            if (!choseMeleeForLowObject) //not else if
            {
                agent.inventory.ChooseWeapon();    
            }
        }

        bool weaponSet = false;
        Item weaponPickUp = null;

        // Melee path. It runs only while the opponent is visible and a melee weapon is equipped.
        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponMelee && canSee)
        {
            // Bare-handed agents look for a weapon. Ghosts, zombified agents and the Tutorial
            // level are excluded.
            if (gc.weaponList.Count > 0 && agent.inventory.equippedWeapon.invItemName == "Fist")
            {
                if (!agent.ghost && !agent.zombified && gc.levelType != "Tutorial") {
					List<Item> wepList = gc.weaponList;
					for (int i = 0; i < wepList.Count; i++)
					{
						Item wep = wepList[i];
						if (!wep.fellInHole)
						{
							// Candidate weapons must lie inside a 6-by-6 box centred on the agent,
							// be visible in 360 degrees and be usable; the first match in list
							// order wins thanks to the break. The agent paths to it and clears
							// steering intents.
							if (agent.curPosX - 3f < wep.curPosition.x && agent.curPosX + 3f > wep.curPosition.x
								&& agent.curPosY - 3f < wep.curPosition.y && agent.curPosY + 3f > wep.curPosition.y
								&& agent.movement.HasLOSObject360(wep) && agent.inventory.DetermineIfCanUseWeapon(wep.invItem))
							{
								weaponSet = true;
								weaponPickUp = wep;
								agent.SetFinalDestObject(wep);
								agent.SetFinalDestPosition(wep.curPosition);

								if (agent.pathing != 2)
								{
									agent.pathing = 1;
								}

								advanceRetreat = 0;
								strafe = 0;
								avoidDanger = null;
								moveAwayFromAgent = null;
								moveAwayFromInCombatAgent = null;
								hasAvoidDanger = false;
								hasMoveAwayFromAgent = false;
								hasMoveAwayFromInCombatAgent = false;

								// Within 0.64 units the pickup happens: the server interacts with
								// the item directly, and a client asks through a command.
								if (Vector2.Distance(agent.curPosition, wep.curPosition) < 0.64f)
								{
									if (gc.serverPlayer)
									{
										wep.Interact(agent);
									}
									else
									{
										gc.playerAgent.objectMult.CallCmdNPCPickUp(agent.objectNetID, wep.objectNetID);
									}
								}

								break;
							}
						}
					}
                }
            }

            // weaponSet2 marks that the agent is simply walking up to a non-hostile NPC opponent,
            // so the approach and stand-off branches below are skipped.
            bool weaponSet2 = false;
            if (opponent.isPlayer == 0 || opponent.outOfControl) {
                // The test is the opponent's relationship toward this agent, not the reverse, and
                // object agents are excluded.
                if (opponentRel.relTypeCode != relStatus.Hostile && !opponent.objectAgent && !weaponSet) {
                    agent.SetFinalDestObject(opponent);
                    agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                    if (agent.pathing != 2)
					{
						agent.pathing = 1;
					}

				    advanceRetreat = 0;
					strafe = 0;
					avoidDanger = null;
					moveAwayFromAgent = null;
					moveAwayFromInCombatAgent = null;
					hasAvoidDanger = false;
					hasMoveAwayFromAgent = false;
					hasMoveAwayFromInCombatAgent = false;
                    weaponSet2 = true;
                }
            }

            // glassWallCloser is true only on a level with glass walls when HasShotLineGlassWall
            // fails. It forces the agent to keep closing in whatever the distance.
            bool glassWallCloser = true;
            if (gc.levelHasGlassWall)
            {
                //check if still glass wall closer
                if (agent.movement.HasShotLineGlassWall(opponent))
                {
                    glassWallCloser = false;
                }
            }
            else
            {
                glassWallCloser = false;
            }

            
            // Approach ladder, only when neither a pickup nor a non-hostile approach is under way.
            // The agent chases when outside 3 distOffset and not yet in range, or when beyond 4
            // distOffset after being in range.
            if (((dist > distOffset * 3 && !inMeleeRange) || glassWallCloser) && !weaponSet2 && !weaponSet)
            {
                agent.SetFinalDestObject(opponent);
                agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                if (agent.pathing != 2)
                {
                    agent.pathing = 1;
                }

                advanceRetreat = 0;
                strafe = 0;
                avoidDanger = null;
                moveAwayFromAgent = null;
                moveAwayFromInCombatAgent = null;
                hasAvoidDanger = false;
                hasMoveAwayFromAgent = false;
                hasMoveAwayFromInCombatAgent = false;
            }
            else if (((dist > distOffset * 4 && inMeleeRange) || glassWallCloser) && !weaponSet2 && !weaponSet)
            {
                inMeleeRange = false;

                agent.SetFinalDestObject(opponent);
                agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                if (agent.pathing != 2)
                {
                    agent.pathing = 1;
                }

                advanceRetreat = 0;
                strafe = 0;
                avoidDanger = null;
                moveAwayFromAgent = null;
                moveAwayFromInCombatAgent = null;
                hasAvoidDanger = false;
                hasMoveAwayFromAgent = false;
                hasMoveAwayFromInCombatAgent = false;
            }
            else if ((!agent.movement.HasLOSCombat(opponent) && dist > distOffset || glassWallCloser) && !weaponSet2 && !weaponSet)
            {
                // A third reason to close in: no combat line of sight while farther than one
                // distOffset. The first three branches differ only in whether inMeleeRange is
                // dropped.
                inMeleeRange = false;

                agent.SetFinalDestObject(opponent);
                agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                if (agent.pathing != 2)
                {
                    agent.pathing = 1;
                }

                advanceRetreat = 0;
                strafe = 0;
                avoidDanger = null;
                moveAwayFromAgent = null;
                moveAwayFromInCombatAgent = null;
                hasAvoidDanger = false;
                hasMoveAwayFromAgent = false;
                hasMoveAwayFromInCombatAgent = false;
            }
            else if (!weaponSet)
            {
                // In range and not fetching a weapon. Unless it is approaching a non-hostile NPC,
                // the agent stops pathing, marks itself in melee range and faces the opponent.
                if (!weaponSet2 && !weaponSet) {
                    agent.movement.PathStop();
                    agent.pathing = 0;
                    inMeleeRange = true;
                    agent.movement.RotateToObject(opponent.go);
                }

                // Picks the nearest danger flagged avoidInCombat; hasAvoidDanger ends true only if
                // one exists, and a strafe direction is chosen if none was set.
                hasAvoidDanger = false;
                //find closest danger if an avoiddanger
                if (agent.dangersAvoid.Count > 0)
                {
                    Danger closestAvoidDanger = null;
                    float avoidDangerClose = 1000000;
                    Danger avoidDangyMc = null;
                    for (int i = 0; i < agent.dangersAvoid.Count; i++)
                    {
                        avoidDangyMc = agent.dangersAvoid[i];
                        if (avoidDangyMc.avoidInCombat)
                        {
                            float avoidDangDist = Vector2.Distance(avoidDangyMc.tr.position, agent.curPosLateUpdate);
                            if (avoidDangDist < avoidDangerClose)
                            {
                                closestAvoidDanger = avoidDangyMc;
                                avoidDangerClose = avoidDangDist;
								hasAvoidDanger = true;
                            }
                        }
                    }

                    avoidDanger = closestAvoidDanger;

                    if (hasAvoidDanger && strafe == 0)
                    {
                        strafe = gc.Choose(1, 2);
                    }
                }
			    else
			    {
					avoidDanger = null;
					hasAvoidDanger = false;
			    }

                // One pass over all agents fills two targets. mostClose is the nearest non-hostile
                // agent within 0.96. mostClose2 is the nearest agent within 2.4 whose goal is
                // Battle. Because the second test is an else-if, an agent that fails the first
                // (hostile, too far, or not nearer than the current best) can still become
                // mostClose2.
                Agent mostClose = null;
                Agent mostClose2 = null;
                float dist2 = 1000000;
                float dist3 = 1000000;
                Agent newOpp = null;
                bool hasMoveAway = false;
                bool hasMoveAway2 = false;
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    newOpp = gc.agentList[i];
                    if (newOpp.brain.active && !newOpp.dead && newOpp.agentID != agent.agentID && newOpp.agentID != opponent.agentID)
                    {
                        float dist4 = Vector2.Distance(newOpp.curPosLateUpdate, agent.curPosLateUpdate);
                        if (dist4 < dist2 && dist4 < 0.96f && agent.relationships.GetRelCode(newOpp) != relStatus.Hostile)
                        {
                            mostClose = newOpp;
                            dist2 = dist4;
                            hasMoveAway = true;
                        }
                        else if (dist4 < dist3 && dist4 < 2.4f && newOpp.mostRecentGoalCode == goalType.Battle)
                        {
                            mostClose2 = newOpp;
                            dist3 = dist4;
                            hasMoveAway2 = true;
                        }
                    }
                }

                hasMoveAwayFromAgent = false;
                hasMoveAwayFromInCombatAgent = false;

                if (hasMoveAway)
				{
					moveAwayFromAgent = mostClose;
                    hasMoveAwayFromAgent = true;
                }
				else
                {
					moveAwayFromAgent = null;
					hasMoveAwayFromAgent = false;
                }

                if (hasMoveAway2)
				{
					moveAwayFromInCombatAgent = mostClose2;
                    hasMoveAwayFromInCombatAgent = true;
                }
				else
                {
					moveAwayFromInCombatAgent = null;
					hasMoveAwayFromInCombatAgent = false;
                }

                // While the opponent flees, an NPC that regards this agent as Aligned is not worth
                // dodging, so the move-away target is dropped. Players under control are kept.
                if (hasMoveAwayFromAgent && agent.opponent.mostRecentGoalCode == goalType.Flee && moveAwayFromAgent.relationships.GetRelCode(agent) == relStatus.Aligned) {
                    if (moveAwayFromAgent.isPlayer == 0 || moveAwayFromAgent.outOfControl) {
                        moveAwayFromAgent = null;
                        hasMoveAwayFromAgent = false;
                    }
                }

                if (hasMoveAwayFromInCombatAgent && agent.opponent.mostRecentGoalCode == goalType.Flee && moveAwayFromInCombatAgent.relationships.GetRelCode(agent) == relStatus.Aligned) {
                    if (moveAwayFromInCombatAgent.isPlayer == 0 || moveAwayFromInCombatAgent.outOfControl) {
                        moveAwayFromInCombatAgent = null;
                        hasMoveAwayFromInCombatAgent = false;
                    }
                }

                // hasMoveAway is the pre-filter result, so a strafe can be chosen even if the
                // Aligned check above dropped the target.
                if (hasMoveAway && strafe == 0)
                {
                    strafe = gc.Choose(1, 2);
                }

                //choose advanceretreat
                if ((opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile
                    || opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown
                    || opponent.objectAgent) && avoidDanger == null)
                {
                    // Against a ranged, thrown or object opponent with no danger to avoid, the
                    // agent closes in unless it is already within one distOffset, where it backs
                    // off.
                    if (dist < distOffset)
                    {
                        forwardBackChoice = 2;
                    }
                    else
                    {
                        forwardBackChoice = 1;
                    }
                }
                else
                {
                    // Against a melee opponent: retreat inside one distOffset, advance at 3
                    // distOffset or more. Between the two, reroll only on alternate calls, skill 0
                    // picking from 0,0,0,0,1,1 and other skills from 1,1,1,1,2. Example at
                    // distOffset 0.8: a distance of 2.0 is in the middle band.
                    if (dist < distOffset)
                    {
                        forwardBackChoice = 2;
                    }
                    else if (dist >= distOffset && dist < distOffset * 3 && canChangeDirection)
                    {
                        if (agent.modMeleeSkill == 0)
                        {
                            forwardBackChoice = gc.Choose(0, 0, 0, 0, 1, 1);
                        }
                        else
                        {
                            forwardBackChoice = gc.Choose(1, 1, 1, 1, 2);
                        }
                    }
                    else if (dist >= distOffset * 3)
                    {
                        forwardBackChoice = 1;
                    }
                }
            
                // While its own weapon cools down, the agent backs away from a melee opponent.
                if (agent.weaponCooldown > 0 && opponent.inventory.equippedWeapon.weaponCode != weaponType.WeaponProjectile
                    && opponent.inventory.equippedWeapon.weaponCode != weaponType.WeaponThrown && !opponent.objectAgent) {
                    forwardBackChoice = 2;
                }

                // Applied last, so a live fleeing opponent is always chased, overriding every
                // choice above.
                if (!opponent.dead && opponent.mostRecentGoalCode == goalType.Flee) {
                    forwardBackChoice = 1;
                }

                if (forwardBackChoice == 0)
                {
                    advanceRetreat = 0;
                }
                else if (forwardBackChoice == 1)
                {
                    advanceRetreat = 1;
                }
                else if (forwardBackChoice == 2)
                {
                    advanceRetreat = 2;
                }

                // Stop strafing against a ranged opponent when nothing needs dodging. Otherwise,
                // on alternate calls, an existing strafe is rerolled from 1,1,1,0, so 0 stops it,
                // and skill-1+ agents without one roll from 0,0,0,0,1 to start one.
                if ((opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile
                    || opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown || opponent.objectAgent)
                    && avoidDanger == null && moveAwayFromAgent == null && moveAwayFromInCombatAgent == null)
                {
                    strafe = 0;
                }
                else if (strafe > 0 && canChangeDirection)
                {
                    randomRed = gc.Choose(1, 1, 1, 0);

                    if (randomRed == 0)
                    {
                        strafe = 0;
                    }
                }
                else if (canChangeDirection)
                {
                    if (agent.modMeleeSkill == 0)
                    {
                        randomRed = 0;
                    }
                    else
                    {
                        randomRed = gc.Choose(0, 0, 0, 0, 1);
                    }

                    if (randomRed == 1)
                    {
                        strafe = gc.Choose(1, 2);
                    }
                }

                if (!opponent.dead && opponent.mostRecentGoalCode == goalType.Flee) {
                    strafe = 0;
                }
                // Runs after all intents are final so that a blocked direction is cancelled before
                // FixedUpdateCombat uses it.
                CollideCheck();

				//melee
				float distOffset2 = 0;
				// Reach is 2 distOffset, plus one more against a player under control. Example at
				// 0.8: 1.6 units against an NPC, 2.4 against a player.
				if (opponent.isPlayer > 0 && !opponent.outOfControl)
				{
					distOffset2 = distOffset;
				}

                if (dist < (distOffset * 2) + distOffset2)
                {
                    // hitSet2: a case already decided the hit. doSpecialAttack: whether the attack
                    // block may run at all. doSpecialAttack2: start or continue a special-attack
                    // charge instead of a normal swing.
                    bool hitSet2 = false;
                    bool doSpecialAttack = true;
                    bool doSpecialAttack2 = false;
                    //determine weapon hit rate                    
                    if (opponent.isPlayer == 0 && !opponent.dead && opponent.mostRecentGoalCode == goalType.Flee)
                    {
                        if (agent.modMeleeSkill == 0)
                        {
                            hitSet = gc.percentChance(50);
                        }
                        else if (agent.modMeleeSkill == 1)
                        {
                            hitSet = gc.percentChance(65);
                        }
                        else
                        {
                            hitSet = gc.percentChance(75);
                        }

                        hitSet2 = true;
                    }

                    if (opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile
                        || opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown || opponent.objectAgent)
                    {
                        if (!hitSet2)
                        {
                            // Against a ranged or object opponent the hit depends on the close-hit
                            // cooldown. With it expired, a dangerous object gets 40/60/80 and
                            // otherwise 20/30/40 with a chance to begin a special attack.
                            if (meleeJustHitCloseCooldown <= 0)
                            {
								// This tests the agent's own assignedAgent object for
								// dangerousAttackable, not the opponent's, and tags the agent with
								// the traversable flag named here before rolling.
								if (opponent.objectAgent && agent.assignedAgent != null && agent.assignedAgent.assignedObjectReal != null && agent.assignedAgent.assignedObjectReal.dangerousAttackable) {
									agent.SetTraversable("AttackingDangerousObject");

									if (agent.modMeleeSkill == 0)
									{
										hitSet = gc.percentChance(40);
									}
									else if (agent.modMeleeSkill == 1)
									{
										hitSet = gc.percentChance(60);
									}
									else
									{
										hitSet = gc.percentChance(80);
									}

									hitSet2 = true;	
								}
								
								if (!hitSet2) {
									if (agent.modMeleeSkill == 0)
									{
										hitSet = gc.percentChance(20);
									}
									else if (agent.modMeleeSkill == 1)
									{
										hitSet = gc.percentChance(30);
									}
									else
									{
										hitSet = gc.percentChance(40);
									}

									hitSet2 = true;

									//special ability try
									if (agent.specialAbilityAttack && !agent.zombified)
									{
										// A special attack starts on a rolled hit plus a further
										// 20 roll, or continues while one is already charging. It
										// never starts mid-animation, and an agent named Athlete
										// may only use it on the server.
										if (((hitSet && gc.percentChance(20)) || specialAttackTime > 0) && !agent.melee.attackAnimPlaying && (agent.agentName != "Athlete" || gc.serverPlayer))
										{
											hitSet = true;
											doSpecialAttack2 = true;
										}
									}
								}
                            }
                            else
                            {
                                // Close-hit cooldown still running: no hit and hold position.
                                // doSpecialAttack stays true, so a knock can still trigger an
                                // attack below.
                                hitSet = false;
                                advanceRetreat = 0;
                                randomRed = 0;
                                hitSet2 = true;
                            }
                        }
                    }

                    if (!hitSet2) //If Hit does not have an override
                    {
                        if (meleeJustBlockedCooldown <= 0 && meleeJustHitCooldown <= 0)
                        {
                            if (agent.modMeleeSkill == 0)
                            {
                                hitSet = gc.percentChance(20);
                            }
                            else if (agent.modMeleeSkill == 1)
                            {
                                hitSet = gc.percentChance(30);
                            }
                            else
                            {
                                hitSet = gc.percentChance(40);
                            }

                            //special ability try
                            if (agent.specialAbilityAttack)
                            {
                                if (((hitSet && gc.percentChance(20)) || specialAttackTime > 0) && !agent.melee.attackAnimPlaying && (agent.agentName != "Athlete" || gc.serverPlayer))
                                {
                                    hitSet = true;
                                    doSpecialAttack2 = true;
                                }
                            }
                            
                            // Against a player that is not local, the whole attack block below is
                            // skipped.
                            if (opponent.isPlayer != 0 && !opponent.localPlayer)
                            {
                                doSpecialAttack = false; //local player mult attack
                            }
                        }
                        else
                        {
                            // Cooldowns still running: no hit, and doSpecialAttack false also
                            // blocks the forced attacks below.
                            hitSet = false;
                            hitSet2 = true;
                            doSpecialAttack = false;
                        }
                    }

                    if (opponent.hasGettingArrestedByAgent || opponent.hasGettingBitByAgent)
                    {
                        hitSet = false;
                    }

                    // A nearby agent that DontHitAlignedCheck rejects no longer holds back the
                    // swing.
                    if (hasMoveAwayFromAgent && !agent.DontHitAlignedCheck(moveAwayFromAgent))
                    {
                        moveAwayFromAgent = null;
                        hasMoveAwayFromAgent = false;
                    }

                    // The attack fires in three cases: a rolled hit when the agent is not bouncy
                    // and no move-away target is set; any time justKnocked is positive; or against
                    // a non-hostile NPC that is not an object while the agent is not bouncy. In
                    // all three doSpecialAttack must hold and the level must not be Tutorial.
                    if ((hitSet && (agent.bouncy == false && !moveAwayFromAgent) || agent.justKnocked > 0
                        || ((opponent.isPlayer == 0 && opponentRel.relTypeCode != relStatus.Hostile && !opponent.objectAgent) && agent.bouncy == false))
                        && doSpecialAttack && gc.levelType != "Tutorial")
                    {
                        //attack
                        if (doSpecialAttack2) {
                            // Starting a special attack: one second of charge, elapsed time reset,
                            // face the opponent, store the heading and press the ability;
                            // UpdateCombat then calls AttackSpecial each frame until the charge
                            // ends.
                            if (specialAttackTime <= 0) {
                                specialAttackTime = 1;
                                specialAttackTime2 = 0;
                                agent.movement.RotateToAgentTr(opponent);
                                chargingAngle = tr.eulerAngles.z;
                                agent.statusEffects.PressedSpecialAbility();
                            }
                        }
                        else {
                            // A normal swing first releases any charge still running, so a special
                            // attack and a plain attack never overlap.
                            if (specialAttackTime > 0) {
                                agent.statusEffects.ReleasedSpecialAbility();
                                specialAttackTime = 0;
                            }

                            meleeStrength = 0;
                            agent.melee.Attack(opponent);
                            AIHold = 0.1f;
                        }
                    }
                    else
                    {
                        // No attack this tick also ends any running charge.
                        if (specialAttackTime > 0) {
                            agent.statusEffects.ReleasedSpecialAbility();
                            specialAttackTime = 0;
                        }
                    }
                }
            }
        }

        // Gun path, for projectile and thrown weapons while the opponent is visible. It does not
        // depend on the melee path above, which only runs for melee weapons.
        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile || agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown)
        {
            if (canSee)
            {
                // Unlike the melee path, this ignores levelHasGlassWall: any failed glass-wall
                // shot line forces the agent to keep approaching.
                bool glassWallCloser = true;
                if (agent.movement.HasShotLineGlassWall(opponent))
                {
                    glassWallCloser = false;
                }
              
                // Gun range bands in units of distOffset. Farther than endCase3 (or endCase4 once
                // in range), the agent closes in. Beyond endCase2 it advances. Between endCase and
                // endCase2 it may choose based on skill. Closer than endCase it tends to retreat.
                // Short-range guns use tighter bands.
                int endCase = 4;
                int endCase2 = 6;
                int endCase3 = 8;
                int endCase4 = 10;

                if (agent.inventory.equippedWeapon.shortRangeProjectile)
                {
                    endCase = 3;
                    endCase2 = 4;
                    endCase3 = 5;
                    endCase4 = 7;
                }

                // Hysteresis: entering gun range needs dist <= endCase3, but leaving it only
                // happens past endCase4. This keeps the state from flickering at the boundary. For
                // example, at distOffset 0.8 a normal gun enters at 6.4 units and leaves past 8.
                if ((dist > distOffset * endCase3 && !inGunRange) || glassWallCloser)
                {
                    agent.SetFinalDestObject(opponent);
                    agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                    if (agent.pathing != 2)
                    {
                        agent.pathing = 1;
                    }

                    advanceRetreat = 0;
                    strafe = 0;
                    avoidDanger = null;
                    moveAwayFromAgent = null;
                    moveAwayFromInCombatAgent = null;
                    hasAvoidDanger = false;
                    hasMoveAwayFromAgent = false;
                    hasMoveAwayFromInCombatAgent = false;

                    // A long-range gun keeps trying shots while walking in. ShootFar may set
                    // inGunRange, which moves the exit test to endCase4 on the next tick.
                    if (!agent.inventory.equippedWeapon.shortRangeProjectile)
                    {
                        ShootFar(rel, dist);
                    }
                }
                else if (dist > distOffset * endCase4 && inGunRange)
                {
                    NetworkinGunRange = false;

                    agent.SetFinalDestObject(opponent);
                    agent.SetFinalDestPosition(opponent.curPosLateUpdate);

                    if (agent.pathing != 2)
                    {
                        agent.pathing = 1;
                    }

                    advanceRetreat = 0;
                    strafe = 0;
                    avoidDanger = null;
                    moveAwayFromAgent = null;
                    moveAwayFromInCombatAgent = null;
                    hasAvoidDanger = false;
                    hasMoveAwayFromAgent = false;
                    hasMoveAwayFromInCombatAgent = false;

                    if (!agent.inventory.equippedWeapon.shortRangeProjectile)
                    {
                        ShootFar(rel, dist);
                    }
                }
                else
                {
                    // Inside the band the agent stops pathing, faces the opponent and marks itself
                    // in gun range.
                    agent.movement.PathStop();
                    agent.pathing = 0;
                    NetworkinGunRange = true;
                    agent.movement.RotateToObject(opponent.go);
                    hasAvoidDanger = false;
                    //find closest danger if an avoiddanger
                    if (agent.dangersAvoid.Count > 0)
                    {
                        // hitMadeDa plays the role hasAvoidDanger has in the melee path: it
                        // records whether a danger was found so that a strafe can be picked.
                        bool hitMadeDa = false;
                        Danger closestAvoidDanger = null;
                        float avoidDangerClose = 1000000;
                        Danger avoidDangyMc = null;
                        for (int i = 0; i < agent.dangersAvoid.Count; i++)
                        {
                            avoidDangyMc = agent.dangersAvoid[i];
                            if (avoidDangyMc.avoidInCombat)
                            {
                                float avoidDangDist = Vector2.Distance(avoidDangyMc.tr.position, agent.curPosLateUpdate);
                                if (avoidDangDist < avoidDangerClose)
                                {
                                    closestAvoidDanger = avoidDangyMc;
                                    avoidDangerClose = avoidDangDist;
                                    hitMadeDa = true;
                                }
                            }
                        }

                        avoidDanger = closestAvoidDanger;

                        if (hitMadeDa && strafe == 0)
                        {
                            strafe = gc.Choose(1, 2);
                        }
                    }
                    else
                    {
                        avoidDanger = null;
                        hasAvoidDanger = false;
                    }

                    // Example for a normal gun at distOffset 0.8: from 4.8 units on, advance; 3.2
                    // to 4.8, reroll on alternate calls by gun skill; under 3.2, skill 0 holds,
                    // skill 1 picks from 2,2,0,0 and skill 2 retreats.
                    if (dist >= distOffset * endCase2)
                    {
                        forwardBackChoice = 1;
                    }
                    else if (dist >= distOffset * endCase && dist < distOffset * endCase2 && canChangeDirection)
                    {
                        if (agent.modGunSkill == 0)
                        {
                            forwardBackChoice = 0;
                        }
                        else if (agent.modGunSkill == 1)
                        {
                            forwardBackChoice = gc.Choose(0, 0, 2, 2, 1);
                        }
                        else
                        {
                            forwardBackChoice = gc.Choose(2, 2, 2, 1);
                        }
                    }
                    else if (dist < distOffset * endCase)
                    {
                        if (agent.modGunSkill == 0)
                        {
                            forwardBackChoice = 0;
                        }
                        else if (agent.modGunSkill == 1)
                        {
                            forwardBackChoice = gc.Choose(2, 2, 0, 0);
                        }
                        else
                        {
                            forwardBackChoice = 2;
                        }
                    }

                    if (forwardBackChoice == 0)
                    {
                        advanceRetreat = 0;
                    }
                    else if (forwardBackChoice == 1)
                    {
                        advanceRetreat = 1;
                    }
                    else if (forwardBackChoice == 2)
                    {
                        advanceRetreat = 2;
                    }

                    // hitThat records that a shot was wanted but the line was blocked; it then
                    // skips the random strafe reroll so the forced strafe stands. Firing needs the
                    // weapon, personal and rapid-fire timers all at or below 0.
                    bool hitThat = false;
                    //attack
                    if (agent.weaponCooldown <= 0 && personalCooldown <= 0 && rapidFireTime <= 0)
                    {
                        
                        // Rapid-fire weapons use 25 at every skill; others use 25/50/75. Each is
                        // scaled by gunPercentMod and truncated: skill 2 against a melee opponent
                        // gives (int)(75 * 0.75) = 56, skill 1 gives 37.
                        if(agent.inventory.equippedWeapon.rapidFire){
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                        }
                        else {
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(50 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(75 * gunPercentMod));
                            }
						}

                        if (opponent.hasGettingArrestedByAgent || opponent.hasGettingBitByAgent)
                        {
                            hitSet = false;
                        }
                        
                        if (hitSet && !agent.bouncy)
                        {
                            // An object opponent that is not burning is aimed at through its
                            // assigned object, so the shot line is tested against that object.
                            PlayfieldObject target = opponent;
                            if (opponent.objectAgent && !opponent.hasObjectAgentFire)
                            {
                                target = opponent.assignedObjectReal;
                            }

                            // A burning target skips the shot-line test. A rapid-fire weapon
                            // starts a burst that UpdateCombat continues, while other weapons fire
                            // once; either way the personal cooldown starts.
                            if (agent.movement.HasShotLine(target) || target.hasObjectAgentFire)
                            {
                                if (agent.inventory.equippedWeapon.rapidFire)
                                {
                                    DoRapidFire();
                                }
                                else
                                {
                                    agent.gun.CheckAttack();
                                }

                                SetPersonalCooldown();
                            }
                            else
                            {
                                // Blocked shot: strafe sideways to find a clear line.
                                hitThat = true;

                                if (strafe == 0)
                                {
                                    strafe = gc.Choose(1, 2);
                                }
                            }
                        }
                    }

                    if (!hitThat)
                    {
                        //Strafe
                        if (strafe > 0 && canChangeDirection)
                        {
                            // On alternate calls an existing strafe is rerolled from 1,1,1,0,
                            // where 0 stops it; only gun skill 2 can start a new one, picking from
                            // 0,0,0,1.
                            randomRed = gc.Choose(1, 1, 1, 0);

                            if (randomRed == 0)
                            {
                                strafe = 0;
                            }
                        }
                        else if (canChangeDirection)
                        {
                            if (agent.modGunSkill == 0)
                            {
                                randomRed = 0;
                            }
                            else if (agent.modGunSkill == 1)
                            {
                                randomRed = 0;
                            }
                            else
                            {
                                randomRed = gc.Choose(0, 0, 0, 1);
                            }

                            if (randomRed == 1)
                            {
                                strafe = gc.Choose(1, 2);
                            }
                        }

                        CollideCheck();
                    }
                }
            }
        }


        // Flipping here gates every canChangeDirection reroll to alternate CombatEngage calls; the
        // early return for client-controlled agents skips the flip.
        if (!canChangeDirection)
        {
            canChangeDirection = true;
        }
        else
        {
            canChangeDirection = false;
        }
    }

    /// <summary>
    /// Lets a fleeing agent hit back without steering. It uses 360-degree sight, melee within 1.5
    /// distOffset at 25/40/60 by skill, and guns within a fixed 8 distOffset with no hysteresis. No
    /// movement intent is set here.
    /// </summary>
    public void FleeCombatEngage()
    {
        Agent opponent = agent.opponent;
        Relationship rel = agent.relationships.RelList2[opponent.agentID];
        float dist = Vector2.Distance(agent.curPosLateUpdate, opponent.curPosLateUpdate);

        //CanSee, must see if not see, cannot fight
        NetworkcanSee = rel.HasLOS("360");

        //melee
        bool hitSet = false;

        // Called before the gun rolls so gunPercentMod matches the opponent's weapon this tick.
        SetSawProjectileWeapon(opponent, rel);

        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponMelee && canSee)
        {
            // Example at distOffset 0.8: melee reach while fleeing is 1.2 units.
            if (dist < distOffset * 1.5f)
            {
                if (agent.modMeleeSkill == 0)
                {
                    hitSet = gc.percentChance(25);
                }
                else if (agent.modMeleeSkill == 1)
                {
                    hitSet = gc.percentChance(40);
                }
                else
                {
                    hitSet = gc.percentChance(60);
                }

                if (opponent.hasGettingArrestedByAgent || opponent.hasGettingBitByAgent)
                {
                    hitSet = false;
                }

                if (hitSet && agent.bouncy == false && !moveAwayFromAgent && gc.levelType != "Tutorial")
                {
                    meleeStrength = 0;
                    agent.melee.Attack(opponent);
                    AIHold = 0.1f;
                }
            }

            if (hitSet && agent.bouncy == false && !moveAwayFromAgent && gc.levelType != "Tutorial")
            {
                meleeStrength = 0;
                agent.melee.Attack(opponent);
                AIHold = 0.1f;
            }
        }

        //gun
        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile || agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown)
        {
            if (canSee)
            {
                // Same gun gates and target choice as CombatEngage, but the single band sets
                // inGunRange on each check.
                if (dist <= distOffset * 8)
                {
                    NetworkinGunRange = true;

                    if (agent.weaponCooldown <= 0 && personalCooldown <= 0 && rapidFireTime <= 0)
                    {

                        if (agent.inventory.equippedWeapon.rapidFire){
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                        }
                        else {
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(50 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(75 * gunPercentMod));
                            }
                        }

                        if (opponent.hasGettingArrestedByAgent || opponent.hasGettingBitByAgent)
                        {
                            hitSet = false;
                        }

                        //attack

                        if (hitSet && !agent.bouncy)
                        {
                            PlayfieldObject target = opponent;
                            if (opponent.objectAgent && !opponent.hasObjectAgentFire)
                            {
                                target = opponent.assignedObjectReal;
                            }

                            if (agent.movement.HasShotLine(target) || target.hasObjectAgentFire)
                            {
                                if (agent.inventory.equippedWeapon.rapidFire)
                                {
                                    DoRapidFire();
                                }
                                else
                                {
                                    agent.gun.CheckAttack();
                                }

                                SetPersonalCooldown();
                            }
                        }
                    }
                }
                else
                {
                    NetworkinGunRange = false;
                }
            }
        }
    }

    /// <summary>
    /// Takes long-range shots while the agent walks toward its opponent. The limit comes from
    /// accuracyStatMod: 1, 2 and 3 give 12, 14 and 16 distOffset, so at 0.8 a mod of 2 fires within
    /// 11.2 units. Any other mod value fires nothing. Roll, veto and target rules match
    /// CombatEngage.
    /// </summary>
    public void ShootFar(Relationship rel, float dist)
    {
        Agent opponent = agent.opponent;

        //CanSee, must see if not see, cannot fight
		NetworkcanSee = rel.HasLOS("360");

        //gun
        bool hitSet = false;

        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile || agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown)
        {
            if (canSee)
            {
                if ((agent.accuracyStatMod == 1 && dist <= distOffset * 12) || (agent.accuracyStatMod == 2 && dist <= distOffset * 14) || (agent.accuracyStatMod == 3 && dist <= distOffset * 16))
                {
                    NetworkinGunRange = true;

                    if (agent.weaponCooldown <= 0 && personalCooldown <= 0 && rapidFireTime <= 0)
                    {

                        if (agent.inventory.equippedWeapon.rapidFire){
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                        }
                        else {
                            if (agent.modGunSkill == 0){
                                hitSet = gc.percentChance((int)(25 * gunPercentMod));
                            }
                            else if (agent.modGunSkill == 1){
                                hitSet = gc.percentChance((int)(50 * gunPercentMod));
                            }
                            else if(agent.modGunSkill == 2){
                                hitSet = gc.percentChance((int)(75 * gunPercentMod));
                            }
                        }

                        if (opponent.hasGettingArrestedByAgent || opponent.hasGettingBitByAgent)
                        {
                            hitSet = false;
                        }

                        //attack

                        if (hitSet && !agent.bouncy)
                        {
                            PlayfieldObject target = opponent;
                            if (opponent.objectAgent && !opponent.hasObjectAgentFire)
                            {
                                target = opponent.assignedObjectReal;
                            }

                            if (agent.movement.HasShotLine(target) || target.hasObjectAgentFire)
                            {
                                if (agent.inventory.equippedWeapon.rapidFire)
                                {
                                    DoRapidFire();
                                }
                                else
                                {
                                    agent.gun.CheckAttack();
                                }

                                SetPersonalCooldown();
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets gunPercentMod every engage: 1 against a projectile or thrown weapon, 0.75 otherwise.
    /// Seeing such a weapon sets sawProjectileWeapon on the relationship, and nothing here clears
    /// it again.
    /// </summary>
    public void SetSawProjectileWeapon(Agent opponent, Relationship rel)
    {
        gunPercentMod = 1;
        if (opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile || opponent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown)
        {
            if (!rel.sawProjectileWeapon) {
                rel.sawProjectileWeapon = true;
            }
        }
        else {
            gunPercentMod = 0.75f;
        }
    }

    /// <summary>
    /// Starts a burst by remembering the weapon and a random duration: 1 to 2 seconds for
    /// longer-burst weapons, else 0.1 to 0.25 seconds. A gun skill outside 0 to 2 leaves
    /// rapidFireTime unchanged.
    /// </summary>
    public void DoRapidFire()
    {
        rapidFireWeapon = agent.inventory.equippedWeapon;

        if (rapidFireWeapon.longerRapidFire)
        {
            if (agent.modGunSkill == 0)
            {
                rapidFireTime = Random.Range(1.0f, 2.0f);
            }
            else if (agent.modGunSkill == 1)
            {
                rapidFireTime = Random.Range(1.0f, 2.0f);
            }
            else if (agent.modGunSkill == 2)
            {
                rapidFireTime = Random.Range(1.0f, 2.0f);
            }}
        else
        {
            if (agent.modGunSkill == 0)
            {
                rapidFireTime = Random.Range(0.1f, 0.25f);
            }
            else if (agent.modGunSkill == 1)
            {
                rapidFireTime = Random.Range(0.1f, 0.25f);
            }
            else if (agent.modGunSkill == 2)
            {
                rapidFireTime = Random.Range(0.1f, 0.25f);
            }
        }
    }

    public void SetPersonalCooldown()
    {
        // After a shot: thrown weapons wait 1 second, the RocketLauncher 1.5/1.2/0.8 seconds by
        // gun skill, others 0.5/0.3/0.2. A skill outside 0 to 2 keeps the previous value for the
        // latter two.
        if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown) {
            personalCooldown = 1f;
        }
        else if (agent.inventory.equippedWeapon.invItemName == "RocketLauncher")
        {
            if (agent.modGunSkill == 0)
            {
                personalCooldown = 1.5f;
            }
            else if (agent.modGunSkill == 1)
            {
                personalCooldown = 1.2f;
            }
            else if (agent.modGunSkill == 2)
            {
                personalCooldown = 0.8f;
            }
        }
        else
        {
            if (agent.modGunSkill == 0)
            {
                personalCooldown = 0.5f;
            }
            else if (agent.modGunSkill == 1)
            {
                personalCooldown = 0.3f;
            }
            else if (agent.modGunSkill == 2)
            {
                personalCooldown = 0.2f;
            }
        }
    }

    /// <summary>
    /// Probes a point 0.32 units from the agent, moving the helper transform to a local offset for
    /// each active intent. If that point overlaps an agent in battle, the intent is cancelled; a
    /// blocked advance is replaced by a random strafe.
    /// </summary>
    public void CollideCheck()
    {
		//check whether certain append has hit surface/wall, if so change
		if (strafe == 1)
		{
			Vector3 agentHelperPos = agent.agentHelperTr.position;

			agent.agentHelperTr.localPosition = new Vector3(-0.32f, 0, 0);

            if (gc.tileInfo.IsOverlappingBattlingAgent(agentHelperPos))
			{
				strafe = 0;
			}
		}
		else if (strafe == 2)
		{
			agent.agentHelperTr.localPosition = new Vector3(0, -0.32f, 0);
			Vector3 agentHelperPos = agent.agentHelperTr.position;

            if (gc.tileInfo.IsOverlappingBattlingAgent(agentHelperPos))
			{
				strafe = 0;
			}
		}

		if (advanceRetreat == 2)
		{
			agent.agentHelperTr.localPosition = new Vector3(0, 0.32f, 0);
			Vector3 agentHelperPos = agent.agentHelperTr.position;

            if (gc.tileInfo.IsOverlappingBattlingAgent(agentHelperPos))
			{
				advanceRetreat = 0;
			}
		}
		else if (advanceRetreat == 1)
		{
			agent.agentHelperTr.localPosition = new Vector3(0.32f, 0, 0);
			Vector3 agentHelperPos = agent.agentHelperTr.position;

            if (gc.tileInfo.IsOverlappingBattlingAgent(agentHelperPos))
			{
				advanceRetreat = 0;
                strafe = gc.Choose(1, 2);
			}
		}
    }

	//update
	public void UpdateCombat()
	{
		//Count down cooldown
		if (personalCooldown > 0)
		{
			// Cooldowns drop by frame time and may end slightly below zero, which is why every
			// gate tests for at most 0 rather than exactly 0.
			personalCooldown -= Time.deltaTime;
		}

		//Count down cooldown
		if (meleeJustHitCooldown > 0)
		{
			meleeJustHitCooldown -= Time.deltaTime;
		}

		if (meleeJustHitCloseCooldown > 0)
		{
			meleeJustHitCloseCooldown -= Time.deltaTime;
		}

		//Count down cooldown
		if (meleeJustBlockedCooldown > 0)
		{
			meleeJustBlockedCooldown -= Time.deltaTime;
		}

        // A burst ends as soon as the opponent is gone or dead or the weapon in hand changes;
        // otherwise the gun tries to fire every frame until the time runs out.
        if (rapidFireTime > 0)
        {
            if (agent.hasOpponent)
            {
                if (!agent.opponent.dead)
                {
                    rapidFireTime -= Time.deltaTime;

                    if (agent.inventory.equippedWeapon == rapidFireWeapon)
                    {
                        agent.gun.CheckAttack();
                    }
                    else
                    {
                        rapidFireTime = 0;
                    }
                }
                else
                {
                    rapidFireTime = 0;
                }
            }
            else
            {
                rapidFireTime = 0;
            }
        }

        // While charging, AttackSpecial runs every frame; losing or killing the opponent releases
        // the ability at once.
        if (specialAttackTime > 0)
        {
            if (agent.hasOpponent)
            {
                if (!agent.opponent.dead)
                {
                    specialAttackTime -= Time.deltaTime;
                    specialAttackTime2 += Time.deltaTime;
                    agent.melee.AttackSpecial(agent.opponent);
                }
                else
                {
                    agent.statusEffects.ReleasedSpecialAbility();
                    specialAttackTime = 0;
                }
            }
            else
            {
                agent.statusEffects.ReleasedSpecialAbility();
                specialAttackTime = 0;
            }
        }
	}

    /// <summary>
    /// Places the shadow and player marker under the sprite each frame, except before loading
    /// finishes and for object agents.
    /// </summary>
    public void LateUpdateCombat()
	{
		if (!gc.loadComplete || agent.objectAgent)
		{
			return;
		}

		// While jumping, both follow the sprite container with an offset scaled by sprite scale;
		// at scale 1 the shadow sits 0.32 units and the marker 0.3 units below the sprite.
		if (agent.jumped)
		{
            agent.agentHitboxScript.shadowTr.position = new Vector3(agent.agentSpriteContainer.position.x, agent.agentSpriteContainer.position.y - (0.32f * agent.agentSpriteTransform.localScale.x), agent.agentHitboxScript.shadowTr.position.z);
            agent.playerIdentifierTr.position = new Vector3(agent.agentSpriteContainer.position.x, agent.agentSpriteContainer.position.y - (0.3f * agent.agentSpriteTransform.localScale.x), agent.playerIdentifierTr.position.z);
		}
		else
		{
			agent.agentHitboxScript.shadowTr.localPosition = new Vector3(0, -0.32f, 0);
            // Under water the marker drops 0.34 units, scaled by the sprite's x scale only when
            // that scale exceeds 1.
            if (agent.underWater) {
                Vector3 pit = agent.agentSpriteTransform.localScale;
                if (pit.x > 1) {
                    agent.playerIdentifierTr.position = new Vector3(agent.agentSpriteContainer.position.x, agent.agentSpriteContainer.position.y - (0.34f * agent.agentSpriteTransform.localScale.x), agent.playerIdentifierTr.position.z);
                }
                else {
                    agent.playerIdentifierTr.position = new Vector3(agent.agentSpriteContainer.position.x, agent.agentSpriteContainer.position.y - 0.34f, agent.playerIdentifierTr.position.z);
                }
            }
            else {
                // Failures here are logged and swallowed, so one bad agent does not stop the
                // frame.
                try
                {    
                    if (agent.isPlayer != 0)
                    {
                        agent.playerIdentifierTr.localPosition = new Vector3(0, -0.3f, 0);
                    }
                }
                catch
                {
                    Debug.LogError("ddsadsa " + agent);
                }
            }
		}
	}

    /// <summary>
    /// Turns the intents left by CombatEngage into a physics push. It applies only when the agent
    /// is fighting without a client in control or a client is steering it through clientBattle. The
    /// agent must not be pathing, must have an opponent and must not be charging forward.
    /// </summary>
    public void FixedUpdateCombat()
	{
		// In multiplayer, the authoritative side skips steering while meleeOpponentNum is set, and
		// a client that is neither steering nor out of control does nothing here.
		if (gc.multiplayerMode) {
			if (gc.serverPlayer || agent.clientOutOfControl) {
				if (meleeOpponentNum != 0) {
					agent.walking = true;
					return ;
				}
			}

			if (!gc.serverPlayer && !clientBattle && !agent.clientOutOfControl) {
				return ;
			}
		}

		if (agent.inCombat && !agent.objectMultPlayfield.clientHasControl || clientBattle)
		{
			if (agent.pathing == 0 && agent.hasOpponent)
			{
                if (!agent.chargingForward)
                {
                    // The starting vector is built from the transform's rotation. Advance and
                    // strafe add unit steps along local x and y, and AddRelativeForce applies the
                    // result in the agent's own frame.
                    Vector2 force = tr.eulerAngles;
                    bool moving = false;

                    switch (advanceRetreat)
                    {
                        case 0:
                            break;
                        case 1:
                            force += Vector2.right;
                            moving = true;
                            break;
                        case 2:
                            force -= Vector2.right;
                            moving = true;
                            break;
                    }

                    switch (strafe)
                    {
                        case 0:
                            break;
                        case 1:
                            force += Vector2.up;
                            moving = true;
                            break;
                        case 2:
                            force -= Vector2.up;
                            moving = true;
                            break;
                    }

                    // Avoidance turns the agent toward the danger or nearby agent and pushes along
                    // -x, away from it. Only the first present target in the order shown is used.
                    if (hasAvoidDanger)
                    {
                        agent.movement.RotateToObject(avoidDanger.go);
                        force -= Vector2.right;
                        moving = true;
                    }
                    else if (hasMoveAwayFromAgent)
                    {
                        agent.movement.RotateToAgent(moveAwayFromAgent);
                        force -= Vector2.right;
                        moving = true;
                    }
                    else if (hasMoveAwayFromInCombatAgent)
                    {
                        agent.movement.RotateToAgent(moveAwayFromInCombatAgent);
                        force -= Vector2.right;
                        moving = true;
                    }

                    if (moving)
                    {
                        if (!agent.walking)
                        {
                            agent.walking = true;
                        }
                    }
                    else
                    {
                        if (agent.walking)
                        {
                            agent.walking = false;
                        }
                    }

                    // The sum is normalized, so the push has the agent's current speed whatever
                    // intents combine. A confused agent uses its confused direction instead.
                    // Nothing moves while the melee state forbids it.
                    if (agent.melee.canMove)
                    {
                        if (agent.confused) {
                            force = new Vector2(agent.pathfindingAI.confusedDir.x, agent.pathfindingAI.confusedDir.y);
                        }

                        agent.rb.AddRelativeForce(force.normalized * agent.GetCurSpeed());
                    }

                    //rotate to opponent
                    if (hasAvoidDanger)
                    {
                        // After the push, an avoiding agent turns back to face its opponent, so
                        // the sideways step is taken while still facing the fight.
                        agent.movement.RotateToAgent(agent.opponent);
                    }
                    else if (hasMoveAwayFromAgent)
                    {
                        agent.movement.RotateToAgent(agent.opponent);
                    }
                    else if (hasMoveAwayFromInCombatAgent)
                    {
                        agent.movement.RotateToAgent(agent.opponent);
                    }
                }
            }
		}
    }

    void UNetVersion()
    {

    }

    /// <summary>
    /// Each setter passes its own bit (1, 2, 4, 8) to SetSyncVar; OnSerialize and OnDeserialize
    /// test the same bits, so the four must stay in step.
    /// </summary>
    public bool NetworkinGunRange
    {
        get
        {
            return inGunRange;
        }
        set
        {
            SetSyncVar(value, ref inGunRange, 1U);
        }
    }

    public bool NetworkcanSee
    {
        get
        {
            return canSee;
        }
        set
        {
            SetSyncVar(value, ref canSee, 2U);
        }
    }

    public int NetworkmeleeOpponentNum
    {
        get
        {
            return meleeOpponentNum;
        }
        set
        {
            SetSyncVar(value, ref meleeOpponentNum, 4U);
        }
    }

    public bool NetworktookDrugs
    {
        get
        {
            return tookDrugs;
        }
        set
        {
            SetSyncVar(value, ref tookDrugs, 8U);
        }
    }

    /// <summary>
    /// Must match the channel in the class's NetworkSettings attribute.
    /// </summary>
    public override int GetNetworkChannel()
    {
        return 4;
    }

    /// <summary>
    /// forceAll writes all four values in a fixed order without a mask. Otherwise the dirty mask is
    /// written once, before the first dirty value, and then each dirty value in bit order. The
    /// return value reports whether anything was written, and the mask is still written when
    /// nothing is dirty.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        if (forceAll)
        {
            writer.Write(inGunRange);
            writer.Write(canSee);
            writer.WritePackedUInt32((uint)meleeOpponentNum);
            writer.Write(tookDrugs);
            return true;
        }
        // flag ensures the mask goes out only once, however many bits are dirty.
        bool flag = false;
        if ((syncVarDirtyBits & 1U) != 0U)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(inGunRange);
        }
        if ((syncVarDirtyBits & 2U) != 0U)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(canSee);
        }
        if ((syncVarDirtyBits & 4U) != 0U)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.WritePackedUInt32((uint)meleeOpponentNum);
        }
        if ((syncVarDirtyBits & 8U) != 0U)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(syncVarDirtyBits);
                flag = true;
            }
            writer.Write(tookDrugs);
        }
        if (!flag)
        {
            writer.WritePackedUInt32(syncVarDirtyBits);
        }
        return flag;
    }

    /// <summary>
    /// Mirrors OnSerialize exactly: the initial state reads all four in the same order, and later
    /// updates read the mask and then only the flagged values. Any change to the write order must
    /// be matched here.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        if (initialState)
        {
            inGunRange = reader.ReadBoolean();
            canSee = reader.ReadBoolean();
            meleeOpponentNum = (int)reader.ReadPackedUInt32();
            tookDrugs = reader.ReadBoolean();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1) != 0)
        {
            inGunRange = reader.ReadBoolean();
        }
        if ((num & 2) != 0)
        {
            canSee = reader.ReadBoolean();
        }
        if ((num & 4) != 0)
        {
            meleeOpponentNum = (int)reader.ReadPackedUInt32();
        }
        if ((num & 8) != 0)
        {
            tookDrugs = reader.ReadBoolean();
        }
    }
}
