/*
 * Resolves what a bullet's trigger collider does when it touches walls, objects, agents, items and
 * fires, and keeps the multiplayer host and clients agreeing on which machine applies each hit for
 * real. Unity trigger callbacks send wall contacts to CollideWithWall and the other hit tags to
 * HitObject. HitObject filters repeats through objectList, checks line of sight with HasLOSBullet,
 * then branches on the hit tag and the bullet type. Whether a hit is applied or only shown is
 * carried in the parent Bullet's doingFakeHit flag, which HitObject clears on each call and then
 * sets by network role; DestroyBullet reads it to choose a real destroy or FakeHit, whose
 * fakeDestroyed flag then stops further processing. Per-type effects on agents (damage, status
 * effects, knockback, noise, screen feedback) live in HitAftermath, and a client reports its own
 * bullets' real hits through the shooter's objectMult commands.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Networking;

/// <summary>
/// Lives on a child of the bullet: Awake reads the Bullet component from transform.parent, so the
/// parent must carry one.
/// </summary>
public class BulletHitbox : MonoBehaviour {
    /// <summary>
    /// Copied from the Bullet in Awake; it is public, but Awake overwrites any value assigned
    /// before it runs.
    /// </summary>
    public GameController gc;
    /// <summary>
    /// Holds every flag this class reads and writes for a hit, such as doingFakeHit, fakeDestroyed,
    /// destroying and mustExplode.
    /// </summary>
    public Bullet myBullet;
    public TileInfo tileInfo;
    /// <summary>
    /// Reused result buffer for RaycastNonAlloc in HasLOSBullet, sized 20 in Awake; hits past the
    /// twentieth along one ray are not reported, so a wall behind them is not counted.
    /// </summary>
    RaycastHit2D[] hitsAlloc;
    /// <summary>
    /// Layer filter for the line-of-sight ray; only colliders on these layers can count as walls in
    /// HasLOSBullet.
    /// </summary>
    public LayerMask myLayerMask;

    // Fix for bullet passing through objects
    public List<GameObject> objectList = new List<GameObject>();

    /// <summary>
    /// Copies the references the Bullet holds at this moment, so Bullet must already have gc and
    /// tileInfo assigned; a later change on the Bullet is not picked up by these fields.
    /// </summary>
    void Awake(){
        myBullet = transform.parent.GetComponent<Bullet>();
        tileInfo = myBullet.tileInfo;
        gc = myBullet.gc;
        hitsAlloc = new RaycastHit2D[20];
    }

    /// <summary>
    /// Answers whether any collider tagged Wall sits closer to the bullet than the target does,
    /// along the ray toward the target. It compares the target's distance with the wall collider's
    /// transform position, the wall's pivot, and never uses the point the ray actually hit.
    /// </summary>
    public bool HasLOSBullet(PlayfieldObject playfieldObject) {
        // dirHelper is moved only so its world position can serve as the ray origin; it is moved
        // again before returning, so callers find it at local (0, -0.32) whatever it held before.
        myBullet.dirHelper.localPosition = new Vector3(0f, -0.16f, 0f);
        Vector3 myVector = myBullet.dirHelper.transform.position;
        Vector2 targetPosVector = playfieldObject.transform.position - myVector;
        // The ray stops at 13.44 units; a target beyond that with no wall inside the range still
        // counts as visible, because wallDist stays infinite.
        int numHits = Physics2D.RaycastNonAlloc(myVector, targetPosVector.normalized, hitsAlloc, 13.44f, myLayerMask);
        float wallDist = Mathf.Infinity;
        // Keeps the smallest pivot distance among all Wall hits; hits with other tags on the mask
        // are ignored.
        for (int i=0; i<numHits; i++) {
            RaycastHit2D hit = hitsAlloc[i];
            if (hit.collider.CompareTag("Wall")) {
                if (Vector2.Distance(myVector, hit.collider.transform.position) < wallDist) {
                    wallDist = Vector2.Distance(myVector, hit.collider.transform.position);
                }
            }
        }
        myBullet.dirHelper.localPosition = new Vector3(0f, -0.32f, 0f);
        // Example: nearest wall pivot 1.0 away and target 0.8 away gives true; a target 1.5 away
        // gives false. With no Wall hit at all the result is always true.
        if (Vector2.Distance(playfieldObject.tr.position, myVector) < wallDist) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Any entry is ignored once the bullet is being destroyed. Walls go to CollideWithWall except
    /// for LeafBlower air, the four hit tags go to HitObject, and a collider with any other tag
    /// does nothing.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other){
        if (!myBullet.destroying) {
            if (other.CompareTag("Wall") && myBullet.bulletType != bulletStatus.LeafBlower) {
                CollideWithWall(other);
            } else if (other.CompareTag("ObjectRealSprite") || other.CompareTag("AgentSprite") || other.CompareTag("ItemImage") || other.CompareTag("Fire")) {
                // The test is by collider, so a different collider belonging to the same object
                // still counts as a hit.
                if (other != myBullet.cameFromCollider) { // Don't hit object bullet came from
                    HitObject(other.gameObject, false);
                }
            }
        }
    }

    /// <summary>
    /// Runs on each physics step while overlapping, so a bullet still touching a wall after its
    /// entry frame is caught again. LeafBlower passes only non-wall colliders, and CollideWithWall
    /// then acts only on ObjectRealSprite for it; other types pass every collider, and
    /// CollideWithWall then acts only on walls, never for GhostBlaster.
    /// </summary>
    void OnTriggerStay2D(Collider2D other){
        if (!myBullet.destroying) {
            if (myBullet.bulletType == bulletStatus.LeafBlower) {
                if (!other.CompareTag("Wall")) {
                    CollideWithWall(other);
                }
            } else {
                CollideWithWall(other);
            }
        }
    }

    /// <summary>
    /// Single exit for spending the bullet in HitObject: a fake hit is only shown locally through
    /// FakeHit, a real one calls DestroyMe. doingFakeHit must already hold this hit's decision,
    /// which HitObject settles before every call here.
    /// </summary>
    public void DestroyBullet(GameObject hitObject) {
        if (myBullet.doingFakeHit) {
            FakeHit(hitObject);
        } else {
            myBullet.DestroyMe();
        }
    }

    /// <summary>
    /// Its body runs once per bullet: fakeDestroyed is set right after FakeDestroyMe, and HitObject
    /// and CollideWithWall both stop early once it is set.
    /// </summary>
    public void FakeHit(GameObject hitObject) {
        if (!myBullet.fakeDestroyed) {
            myBullet.FakeDestroyMe();
            myBullet.fakeDestroyed = true;
            // Scale down
            if (hitObject.CompareTag("ObjectRealSprite")) { // For bullet passing through separate sprite images of an object
                ObjectReal sr = null;
                // ExtraSprite pieces keep their ObjectReal two levels up, on the grandparent,
                // rather than on an ObjectSprite of their own.
                if (hitObject.name.Contains("ExtraSprite")) {
                    sr = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                } else {
                    sr = hitObject.GetComponent<ObjectSprite>().objectReal;
                }
                if (sr.damageAccumulates && myBullet.bulletType != bulletStatus.Water && myBullet.bulletType != bulletStatus.FireExtinguisher) {  // Only objects that damage over time
                    hitObject.GetComponent<ObjectSprite>().Flash();
                }
            } else if (hitObject.CompareTag("AgentSprite") && myBullet.bulletType != bulletStatus.Water && myBullet.bulletType != bulletStatus.FireExtinguisher) { // Something with health - Agent
                // Agents flash on any fake hit except from Water and FireExtinguisher, with no
                // accumulating-damage check as objects have.
                hitObject.GetComponent<ObjectSprite>().Flash();
            }
        }
    }

    /// <summary>
    /// Applies everything a hit on an agent does beyond spending the bullet, chosen by bullet type.
    /// bulletPlayerNum and bulletLocalPlayer describe the shooter as HitObject captured it, 0 and
    /// false when there is none. HitObject calls this for real local hits and, with fromClient
    /// true, for hits relayed from a client. Nothing happens during cinematics.
    /// </summary>
    public void HitAftermath(Agent agent, int bulletPlayerNum, bool bulletLocalPlayer, bool fromClient) {
        // Do non-damaging stuff
        if (gc.cinematic) {
            return;
        }
        // skip stays true, letting the blocks gated on it run, unless target and shooter both
        // exist and are players while pvp is off; in that case status effects, hate and noise are
        // left out, but shake, freeze frames and vibration below still run.
        bool skip = true;
        if ((agent != null)
            && (myBullet.agent != null)
            && (agent.isPlayer != 0)
            && (myBullet.agent.isPlayer != 0)
            && !gc.pvp) {
            skip = false;
        }
        // Checked first, so a dead target of Fire or Fireball lands here; a living one misses this
        // and reaches the damage branch at the end of the chain.
        if ((myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) && agent.dead){
            if (!myBullet.doingFakeHit) {
                if (gc.serverPlayer && !agent.burnt && !agent.disappeared) {
                    // Corpse burning is done on the host, for non-player agents or for any agent
                    // when no co-op, four-player or multiplayer mode is on, and never for burnt,
                    // disappeared or resurrecting agents.
                    if (agent.isPlayer <= 0 || (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode)) {
                        if (!agent.resurrect) {
                            gc.spawnerMain.SpawnFire(agent, agent.go);
                            agent.statusEffects.ChangeHealth(0f);
                        }
                    }
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Water) {
            // Water applies on every machine that reaches it, with no skip or host check:
            // knockback value 7, a temporary run, and the shooter recorded in all three
            // hit-tracking fields.
            if (!myBullet.doingFakeHit) {
                agent.movement.KnockBackBullet(myBullet.go, 7f, false, myBullet);
                agent.SetTempRun(true, 1f);
                agent.SetJustHitByAgent(myBullet.agent);
                agent.justHitByAgent2 = myBullet.agent;
                agent.lastHitByAgent = myBullet.agent;
            }
        } else if (myBullet.bulletType == bulletStatus.FireExtinguisher) {
            // A dead target gets nothing from a fire extinguisher here.
            if (!myBullet.doingFakeHit && !agent.dead) {
                if (gc.serverPlayer) {
                    // Hate grows only when the shooter is a player; the noise and DirtyWalls
                    // happen for any shooter.
                    if (myBullet.agent != null && myBullet.agent.isPlayer != 0) {
                        agent.relationships.AddRelHate(myBullet.agent, 5);
                    }
                    // The noise starts at the agent's damage-noise point, takes the bullet's
                    // rotation, then moves 0.32 units along its own negative up axis, so the
                    // offset follows the bullet's facing. The same three steps recur in the
                    // branches below.
                    Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                    noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                    noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    gc.tileInfo.DirtyWalls();
                }
                agent.movement.KnockBackBullet(myBullet.go, 7f, false, myBullet);
                agent.justHitByAgent2 = myBullet.agent;
                agent.lastHitByAgent = myBullet.agent;
                if (myBullet.agent.isPlayer != 0) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Tranquilizer) {
            if (!myBullet.doingFakeHit) {
                // The status effect is added on the host or on the machine where the target is the
                // local player.
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        agent.statusEffects.AddStatusEffect("Tranquilized");
                    }
                    if (gc.serverPlayer) {
                        agent.tranqer = myBullet.agent;
                        // Hate is added only when the target has line of sight to the shooter, and
                        // the noise only when the shooter's HurtFriendCheck on the target passes.
                        if (agent.movement.HasLOSObjectNormal(myBullet.agent)) {
                            agent.relationships.AddRelHate(myBullet.agent, 5);
                        }
                        if (myBullet.agent != null && myBullet.agent.relationships.HurtFriendCheck(agent)) {
                            Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                            noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                            noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                        }
                        gc.tileInfo.DirtyWalls();
                    }
                }
                // This feedback runs even when skip is false: shake 0.2 at 80, a one-frame freeze
                // when either the target or the shooter is this machine's player, and vibration
                // for the target's player number.
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                // Enforcers are alerted unless either side is a killer robot; this branch and Dart
                // pass 0f as a third argument, the other branches leave it out.
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent, 0f);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Taser) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        agent.statusEffects.AddStatusEffectSpecial("Electrocuted", myBullet.agent, myBullet.agent);
                    }
                    if (gc.serverPlayer) {
                        // Unlike Tranquilizer, hate and noise here need no sight or friend check.
                        agent.relationships.AddRelHate(myBullet.agent, 5);
                        gc.tileInfo.DirtyWalls();
                        Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                        noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                        noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Dart) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        agent.statusEffects.GiveRandomDartStatusEffect();
                    }
                    if (gc.serverPlayer) {
                        if (myBullet.agent != null) { // This line is for going from tranq gun -> dart
                            // Everything in the host block except DirtyWalls needs a shooter, so a
                            // dart with no shooter still dirties walls but sets no tranqer, hate
                            // or noise.
                            agent.tranqer = myBullet.agent;
                            if (agent.movement.HasLOSObjectNormal(myBullet.agent)) {
                                agent.relationships.AddRelHate(myBullet.agent, 5);
                            }
                            if (myBullet.agent != null && myBullet.agent.relationships.HurtFriendCheck(agent)) {
                                Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                                noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                                noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                            }
                        }
                        gc.tileInfo.DirtyWalls();
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                // Same freeze rule as the other branches, split so the shooter-side test runs only
                // when a shooter exists.
                if (agent.isPlayer > 0 && agent.localPlayer) {
                    gc.FreezeFrames(1);
                } else if (myBullet.agent != null && bulletPlayerNum > 0) {
                    if (bulletLocalPlayer) {
                        gc.FreezeFrames(1);
                    }
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                // The null checks let a dart with no shooter skip the enforcer alert.
                if (agent != null 
                    && myBullet.agent != null
                    && !myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent, 0f);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Shrink) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        agent.statusEffects.AddStatusEffect("Shrunk");
                    }
                    if (gc.serverPlayer) {
                        agent.relationships.AddRelHate(myBullet.agent, 5);
                        gc.tileInfo.DirtyWalls();
                        Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                        noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                        noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.FreezeRay) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        agent.statusEffects.AddStatusEffect("Frozen");
                    }
                    if (gc.serverPlayer) {
                        agent.relationships.AddRelHate(myBullet.agent, 5);
                        gc.tileInfo.DirtyWalls();
                        // The frozen-hit noise uses a different argument set from the other
                        // branches: 1f and the agent in place of 0f, null and "BulletHitAgent",
                        // with the last argument left out.
                        Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 1f, agent, null, myBullet.agent);
                        noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                        noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.WaterPistol) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        // The bullet carries its own status effect name, and the shooter's
                        // IdentifySyringe receives that same name right after it is applied; both
                        // run on the host or on the target's own machine.
                        agent.statusEffects.AddStatusEffectSpecial(myBullet.statusEffect, myBullet.agent, myBullet.agent);
                        myBullet.agent.statusEffects.IdentifySyringe(myBullet.statusEffect);
                    }
                    if (gc.serverPlayer) {
                        Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                        noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                        noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                        gc.tileInfo.DirtyWalls();
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.LeafBlower) {
            // LeafBlower has no skip gate, so hate, noise and knockback also reach players outside
            // pvp.
            if (!myBullet.doingFakeHit) {
                if (gc.serverPlayer) {
                    agent.relationships.AddRelHate(myBullet.agent, 5);
                    Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                    noise.transform.eulerAngles = myBullet.tr.eulerAngles;
                    noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    gc.tileInfo.DirtyWalls();
                }
                // A hidden agent is revealed on every machine that handles the hit.
                if (agent.objectMultExtra.hidden) {
                    agent.statusEffects.BecomeNotHidden();
                }
                // Knockback value 200, against 7 for Water and FireExtinguisher and 30 for
                // damaging rounds.
                agent.movement.KnockBackBullet(myBullet.go, 200f, false, myBullet);
                agent.SetJustHitByAgent(myBullet.agent);
                agent.justHitByAgent2 = myBullet.agent;
                agent.lastHitByAgent = myBullet.agent;
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.ResearchGun) {
            if (!myBullet.doingFakeHit) {
                // Research counts only on the shooter's own machine, and only while the target's
                // agentName matches bigQuestTarget1, bigQuestObjectCount is 0 and the target has
                // the status effect named by bigQuestTarget2.
                if (myBullet.agent.localPlayer && !agent.researchedFully && myBullet.agent.localPlayer) {
                    if (agent.agentName == myBullet.agent.objectMultExtraVars.bigQuestTarget1) {
                        if (myBullet.agent.objectMultExtraVars.bigQuestObjectCount == 0) {
                            if (agent.statusEffects.hasStatusEffect(myBullet.agent.objectMultExtraVars.bigQuestTarget2)) {
                                // Each qualifying hit adds 1; the hit that takes researchedAmount
                                // from 30 to 31 completes the research, and researchedFully then
                                // blocks further counting.
                                agent.researchedAmount++;
                                if (agent.researchedAmount > 30) {
                                    agent.researchedFully = true;
                                    // The host credits the quest points directly; a client asks
                                    // the host through its own player agent's command.
                                    if (gc.serverPlayer) {
                                        gc.quests.AddBigQuestPoints(myBullet.agent, agent, "Research");
                                    } else {
                                        gc.playerAgent.objectMult.CallCmdAddBigQuestPoints("Research");
                                    }
                                    gc.spawnerMain.SpawnStatusText(agent, "ItemPickup", gc.nameDB.GetName("Researched", "Interface"));
                                }
                            }
                        }
                    }
                }
            }
        } else if (myBullet.bulletType == bulletStatus.ZombieSpit) {
            if (!myBullet.doingFakeHit) {
                if (skip) {
                    if (gc.serverPlayer || agent.localPlayer) {
                        // Only non-players are marked with ZombieSpirit and zombieWhenDead;
                        // players still take the damage.
                        if (agent.isPlayer == 0) {
                            agent.statusEffects.AddStatusEffect("ZombieSpirit", true, myBullet.agent);
                            agent.zombieWhenDead = true;
                        }
                    }
                    // Damage sits inside the skip gate, so spit between players without pvp deals
                    // none; it runs on every machine that reaches this line, not only the host.
                    agent.Damage(myBullet, fromClient);
                    if (gc.serverPlayer) {
                        agent.relationships.AddRelHate(myBullet.agent, 5);
                        gc.tileInfo.DirtyWalls();
                        Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                        noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                        noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
                    }
                }
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (((agent.isPlayer > 0 && agent.localPlayer) || (bulletPlayerNum > 0 && bulletLocalPlayer != false))) {
                    gc.FreezeFrames(1);
                }
                gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.1f);
                if (!myBullet.agent.killerRobot && !agent.killerRobot) {
                    gc.EnforcerAlertAttack(myBullet.agent, agent);
                }
            }
        } else if (myBullet.bulletType == bulletStatus.Normal || myBullet.bulletType == bulletStatus.Shotgun 
                   || myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) {
            // Reached by Normal and Shotgun, and by Fire or Fireball on a living target, since
            // dead ones took the first branch. Damage is applied before the knockback and kill
            // checks, which read justDied and tickEndDamage after it.
            agent.Damage(myBullet, fromClient);
            // Knockback 30 is left out for a killing hit, while tickEndDamage is nonzero, for
            // relayed hits, and for targets with the KnockbackLess2 trait.
            if (!agent.justDied && agent.tickEndDamage == 0 && !fromClient && !agent.statusEffects.hasTrait("KnockbackLess2")) {
                agent.movement.KnockBackBullet(myBullet.go, 30f, false, myBullet);
            }
            if (gc.serverPlayer) {
                Noise noise = gc.spawnerMain.SpawnNoise(agent.FindDamageNoisePos(transform.position), 0f, null, "BulletHitAgent", myBullet.agent, true);
                noise.transform.eulerAngles = myBullet.tr.eulerAngles; // Noise
                noise.transform.Translate(Vector3.up * -0.32f, Space.Self);
            }
            // Kill feedback, a stronger 0.25 shake at 160 and a one-frame freeze, is given when
            // the victim is this machine's player or the shooter is.
            if (agent.justDied && agent.tickEndDamage == 0) {
                bool killThem = false;
                if ((agent.isPlayer > 0 && agent.localPlayer)) {
                    killThem = true;
                } else if (myBullet.agent != null && bulletPlayerNum > 0) {
                    if (bulletLocalPlayer) {
                        killThem = true;
                    }
                }
                if (killThem) {
                    gc.ScreenShake(0.25f, 160f, Vector2.zero, myBullet.agent);
                    gc.FreezeFrames(1);
                }
            }
            // playerkilledBool holds the shooter-side half of the same test used for killThem, for
            // the chain below.
            bool playerkilledBool = false;
            if (myBullet.agent != null && bulletPlayerNum > 0) {
                if (bulletLocalPlayer) {
                    playerkilledBool = true;
                }
            }
            // At most one of three feedbacks: the kill feedback; a hurt local player getting a 0.2
            // shake at 80 and a one-frame freeze except for Fire, Water and FireExtinguisher; or
            // another local-flagged target hit by a player's bullet getting a lighter 0.1 shake
            // and FreezeFrames(0). All need tickEndDamage to be 0.
            if (agent.justDied && ((agent.isPlayer > 0 && agent.localPlayer) || playerkilledBool) && agent.tickEndDamage == 0) {
                gc.ScreenShake(0.25f, 160f, Vector2.zero, myBullet.agent);
                gc.FreezeFrames(1);
            } else if ((agent.isPlayer > 0 && agent.localPlayer) && agent.tickEndDamage == 0) {
                gc.ScreenShake(0.2f, 80f, Vector2.zero, agent);
                if (myBullet.bulletType != bulletStatus.Fire && myBullet.bulletType != bulletStatus.Water && myBullet.bulletType != bulletStatus.FireExtinguisher) { // Don't want freezeframes for FireEx/Water/LeafB
                    gc.FreezeFrames(1);
                }
            } else if (myBullet.agent != null && bulletPlayerNum > 0 && agent.localPlayer && agent.tickEndDamage == 0) {
                gc.ScreenShake(0.1f, 80f, Vector2.zero, agent);
                if (myBullet.bulletType != bulletStatus.Fire && myBullet.bulletType != bulletStatus.Water && myBullet.bulletType != bulletStatus.FireExtinguisher) { // Don't want freezeframes for FireEx/Water/LeafB
                    gc.FreezeFrames(0);
                }
            }
            // On tutorial levels each damaging hit is reported to the tutorial with the agent hit.
            if (gc.levelType == "Tutorial") {
                gc.tutorial.ShootTarget(agent);
            }
        }

    }

    /// <summary>
    /// Linear reference-equality scan; cost grows with the number of distinct objects this bullet
    /// has touched, and nothing in this class removes entries.
    /// </summary>
    public bool ObjectListContains(GameObject hitObject) {
        bool found = false;
        for (int i=0; i<objectList.Count; i++) {
            if (objectList[i] == hitObject) {
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// Main hit handler for every tag except walls. fromClient true means the hit was relayed from
    /// a client rather than found by this trigger; such hits take the early HitAftermath path and
    /// skip the aftermath calls further down.
    /// </summary>
    public void HitObject(GameObject hitObject, bool fromClient){
        // Cleared on every call so a fake decision from an earlier hit never carries over; every
        // test below reads the value settled for this hit.
        myBullet.doingFakeHit = false;
        bool localPlayerBool = false;
        int isPlayer = 0;
        // The shooter's local and player flags are read once; with no shooter they stay false and
        // 0, so every rule below about a player's bullet fails.
        if (myBullet.agent != null) {
            if (myBullet.agent.localPlayer) {
                localPlayerBool = true;
            }
            isPlayer = myBullet.agent.isPlayer;
        }

        // Need to put agent stuff here for hit detection coming from client
        if (fromClient && hitObject.CompareTag("AgentSprite")) {
            // This runs before the fakeDestroyed return and the duplicate check, so a relayed
            // agent hit always applies, even if this bullet is already fake-destroyed here or has
            // touched that agent before.
            Agent agent = hitObject.GetComponent<ObjectSprite>().agent;
            HitAftermath(agent, isPlayer, localPlayerBool, fromClient);
        }

        // After a fake destroy the bullet is only a visual, so local contacts stop here.
        if (myBullet.fakeDestroyed) {
            return;
        }

        if (gc.multiplayerMode) {
            // On the host, another player's bullet only fakes its hit on objects, items and agents
            if (gc.serverPlayer && isPlayer != 0 && !localPlayerBool && !fromClient) {
                // isHost marks whether the hit stays fake. Tags other than objects, agents and
                // items, such as Fire, end the call here, so another player's bullet never puts
                // out fires on the host through this path.
                bool isHost = true;
                if (!hitObject.CompareTag("ObjectRealSprite") && 
                    !hitObject.CompareTag("AgentSprite") &&
                    !hitObject.CompareTag("ItemImage")) {
                    isHost = false;
                    return;
                }

                if (hitObject.CompareTag("AgentSprite")) {
                    Agent agent = hitObject.GetComponent<ObjectSprite>().agent;
                    // The shooter's own agent and the host's local player take this bullet's hit
                    // for real on the host.
                    if (agent == myBullet.agent) {
                        isHost = false;
                    }
                    if (agent.localPlayer && isPlayer > 0 && !localPlayerBool) {
                        isHost = false;
                    }
                }

                if (isHost) {
                    myBullet.doingFakeHit = true;
                }
            }
        }

        // Add to hit object list to check if bullet passed through objects
        if (ObjectListContains(hitObject)) {
            // Later contacts with the same GameObject end here, so a bullet lingering on one
            // sprite applies once per object. The list is filled only after the fakeDestroyed and
            // host returns above, so objects rejected by those are not recorded.
            return;
        } else {
            objectList.Add(hitObject);
        }

        // GhostBlaster bullets are recorded in the list but get no tag handling at all.
        if (myBullet.bulletType != bulletStatus.GhostBlaster) {

            // LeafBlower and ResearchGun skip objects here; LeafBlower contact with objects is
            // handled in CollideWithWall through OnTriggerStay2D.
            if (hitObject.CompareTag("ObjectRealSprite") && ((myBullet.bulletType != bulletStatus.LeafBlower) && (myBullet.bulletType != bulletStatus.ResearchGun))){
                ObjectReal objectReal = null;
                if (hitObject.name.Contains("ExtraSprite")) { // For bullet passing through separate sprite images of an object
                    objectReal = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                } else {
                    objectReal = hitObject.GetComponent<ObjectSprite>().objectReal;
                }
                if (!gc.serverPlayer && !localPlayerBool) { // Can only get hit for real by other players on local machine
                    myBullet.doingFakeHit = true;
                }
                // Three gates: line of sight to the object, an enabled mesh on its sprite, and not
                // the ObjectReal stored on the bullet itself.
                if (HasLOSBullet(objectReal) && objectReal.spr.GetComponent<MeshRenderer>().enabled && objectReal != myBullet.objectReal) {
                    bool breakWindow = false;
                    // A Window with hitWindowOnce still false: the listed non-damaging types spend
                    // the bullet and leave the window intact, any other type breaks it and marks
                    // it. DestroyBullet does not return from this method, so the checks below
                    // still run for this hit.
                    if (objectReal.objectName == "Window") {
                        Window tempWindow = (Window)objectReal;
                        if (!tempWindow.hitWindowOnce) {
                            if (myBullet.bulletType == bulletStatus.Tranquilizer) {
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.Taser) {
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.Dart) {
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.Shrink) { // Shrink gun
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.FreezeRay) { // Freeze ray
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.WaterPistol) { // WaterPistol
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.FireExtinguisher) { // FireExtinguisher
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.LeafBlower) { // LeafBlower
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.ResearchGun) { // ResearchGun
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.ZombieSpit) { // ZombieSpit
                                myBullet.BulletHitEffect(hitObject);
                                DestroyBullet(hitObject);
                            } else { // Gets destroyed first time around and changed to be passable for subsequent bullets of this type.
                                breakWindow = true;
                                tempWindow.NetworkhitWindowOnce = true;
                            }
                        }

                    }
                    // passBullet is false only on a bulletsCanPass object that is not being broken
                    // now; passBulletFire is false on such an object unless the bullet is Fire.
                    // Example: a Normal round on a bulletsCanPass object leaves both false and
                    // nothing below applies; a Fire bullet on it keeps passBulletFire true, so it
                    // is damaged and can burn.
                    bool passBullet = true;
                    bool passBulletFire = true;
                    if (objectReal.bulletsCanPass && !breakWindow) {
                        passBullet = false;
                    }
                    if (objectReal.bulletsCanPass && myBullet.bulletType != bulletStatus.Fire) {
                        passBulletFire = false;
                    }
                    // Floor objects and notRealObject entries take no hit effect and no damage.
                    if (!objectReal.notRealObject && !objectReal.OnFloor) {
                        if (passBullet || passBulletFire) {
                            // Non-damaging types only show the hit effect and, on the host, call
                            // DamagedObject with no source and 0.
                            if (myBullet.bulletType == bulletStatus.Tranquilizer) {
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.Taser) {
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.Dart) {
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.Shrink) { // Shrink gun
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.FreezeRay) { // Freeze ray
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.WaterPistol) { // WaterPistol
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.Water) { // Passes through water
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.FireExtinguisher) { // Passes through FireExtinguisher
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else if (myBullet.bulletType == bulletStatus.LeafBlower) { // Passes through LeafBlower
                                myBullet.BulletHitEffect(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.ResearchGun) { // Passes through ResearchGun
                                myBullet.BulletHitEffect(hitObject);
                            } else if (myBullet.bulletType == bulletStatus.ZombieSpit) { // Passes through ZombieSpit
                                myBullet.BulletHitEffect(hitObject);
                                if (gc.serverPlayer) {
                                    objectReal.DamagedObject(null, 0f);
                                }
                            } else {
                                // Damaging types: Fire on a fireDoesntDamage object has no effect
                                // at all, not even the hit effect.
                                if (myBullet.bulletType == bulletStatus.Fire && objectReal.fireDoesntDamage) {
                                    // Don't hit object with fire
                                } else {
                                    // A fake hit still reaches BulletHitEffect below, but gets no
                                    // damage, noise, ownership check or feedback.
                                    if (!myBullet.doingFakeHit) {
                                        objectReal.Damage(myBullet, fromClient);
                                        if (myBullet.gun != null && !objectReal.noDamageNoise && myBullet.gun.invItemName != "TranquilizerGun") { // Make little noise
                                            Noise noise = gc.spawnerMain.SpawnNoise(objectReal.FindDamageNoisePos(objectReal.tr.position), objectReal.noiseHitVol, null, null, myBullet.agent, true);
                                            noise.bulletMadeNoise = true;
                                        }
                                        if (myBullet.agent != null) { // Fight retaliation check
                                            // Fire passes 1 to OwnCheck for fireproof objects and
                                            // 0 otherwise; every other type except Shotgun passes
                                            // 1.
                                            if (myBullet.bulletType == bulletStatus.Fire) {
                                                if (objectReal.fireProof) {
                                                    gc.OwnCheck(myBullet.agent, hitObject, "Normal", 1);
                                                } else {
                                                    gc.OwnCheck(myBullet.agent, hitObject, "Normal", 0);
                                                }
                                            } else if (myBullet.bulletType == bulletStatus.Shotgun) {
                                                // Shotgun pellets skip OwnCheck: the first pellet in
                                                // a tick marks the object and is stored as
                                                // tickEndBullet, and later pellets in that tick
                                                // leave both unchanged.
                                                if (!objectReal.shotgunHitsThisTick) {
                                                    objectReal.shotgunHitsThisTick = true;
                                                    objectReal.tickEndBullet = myBullet;
                                                }
                                            } else {
                                                gc.OwnCheck(myBullet.agent, hitObject, "Normal", 1);
                                            }
                                        }
                                        // Feedback for this machine's player as shooter: a shake
                                        // when the object was damaged or is being destroyed, plus
                                        // a freeze frame only for a destruction that has destroy
                                        // effects.
                                        if (objectReal.destroying || objectReal.justDamaged) {
                                            if (myBullet.agent != null && isPlayer > 0) {
                                                if (localPlayerBool) {
                                                    gc.ScreenShake(0.2f, 80f, Vector2.zero, myBullet.agent);
                                                    if (objectReal.destroying && !objectReal.noDestroyEffects) {
                                                        gc.FreezeFrames(1);
                                                    }
                                                }
                                            }
                                        }
                                        // A Fire or Fireball destruction of a non-fireproof object
                                        // marks it burnt.
                                        if (objectReal.destroying) {
                                            if (myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) {
                                                if (!objectReal.fireProof) {
                                                    objectReal.burnt = true;
                                                }
                                            }
                                        }
                                    }
                                    myBullet.BulletHitEffect(hitObject);
                                }
                            }
                        }
                    }
                    // For not passable windows
                    if (!objectReal.bulletsCanPass) {
                        // Objects that stop bullets: a real Fire or Fireball hit starts a fire
                        // unless the object is fireproof or already burning, Normal and Shotgun
                        // rounds add a BulletHit particle unless the hit effect already played,
                        // and the bullet is spent.
                        if (!myBullet.doingFakeHit) {
                            if (myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) { // Burning
                                if (!objectReal.fireProof) {
                                    if (!objectReal.objectMultObject.onFire) {
                                        gc.spawnerMain.SpawnFire(myBullet, objectReal.gameObject);
                                    }
                                }
                            }
                        }
                        if (myBullet.bulletType == bulletStatus.Normal || myBullet.bulletType == bulletStatus.Shotgun) {
                            if (!myBullet.fakeDestroyed) {
                                if (!myBullet.playedBulletHitEffect) gc.spawnerMain.SpawnParticleEffect("BulletHit", myBullet.tr.position, myBullet.tr.eulerAngles.z);
                            }
                        }
                        DestroyBullet(hitObject);
                    }
                    // Lets Fire ignite bulletsCanPass objects while it keeps flying; it also runs
                    // for blocking objects, where passBulletFire is always true, guarded by the
                    // same onFire check as above.
                    if (!myBullet.doingFakeHit) {
                        if (passBulletFire) {
                            if (myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) { // Burning
                                if (!objectReal.fireProof) {
                                    if (!objectReal.objectMultObject.onFire) {
                                        gc.spawnerMain.SpawnFire(myBullet, objectReal.gameObject);
                                    }
                                }
                            }
                        }
                    }
                    // Water and FireExtinguisher stop fire inside the object when it can hold one,
                    // otherwise put out any Fire attached to it.
                    if (myBullet.bulletType == bulletStatus.Water || myBullet.bulletType == bulletStatus.FireExtinguisher) {
                        if (objectReal.canStartFireInObject) {
                            objectReal.StopFireInObject();
                        } else {
                            if (objectReal.fire != null) {
                                PutOutFire(objectReal.fire, localPlayerBool);
                            }
                        }
                    }
                    // A client reports only its own player's bullet hits on objects to the host,
                    // by network IDs.
                    if (!gc.serverPlayer) {
                        if (localPlayerBool) {
                            myBullet.agent.objectMult.CallCmdBulletHitObjectReal(objectReal.objectNetID, myBullet.bulletNetID);
                        }
                    }

                }
            } else if (hitObject.CompareTag("AgentSprite")){

                // Agents need line of sight, must block bullets unless the type is Fire, Water,
                // FireExtinguisher, LeafBlower or ResearchGun, and must not be ghosts.
                Agent hitAgent = hitObject.GetComponent<ObjectSprite>().agent;
                if (HasLOSBullet(hitAgent)) {
                    if (!hitAgent.bulletsCanPass || myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Water || myBullet.bulletType == bulletStatus.FireExtinguisher || myBullet.bulletType == bulletStatus.LeafBlower || myBullet.bulletType == bulletStatus.ResearchGun) {
                        if (!hitAgent.ghost) {
                            // With no shooter the hit is allowed; otherwise the shooter's
                            // DontHitAlignedCheck decides.
                            bool dontHitAligned = true;
                            if (myBullet.agent != null) {
                                dontHitAligned = myBullet.agent.DontHitAlignedCheck(hitAgent);
                            }
                            // A bullet never hits its own shooter.
                            if (hitAgent != myBullet.agent) {
                                if (dontHitAligned) {
                                    if (gc.multiplayerMode) { // For when the player being shot at locally, but it's the other player that shot them

                                        // Host
                                        if (gc.serverPlayer) {
                                            // The rules below only turn a hit fake, never back to
                                            // real. On the host, its own bullet or an NPC's bullet
                                            // hitting a remote player is shown only.
                                            if (localPlayerBool) {
                                                if (hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != myBullet.agent) { // Host bullet shot another player, don't make that player's object disappear
                                                    myBullet.doingFakeHit = true;
                                                }
                                            }
                                        }
                                        if (gc.serverPlayer && isPlayer == 0) {
                                            if (hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != myBullet.agent) { // Another player's bullet hit a player that isn't local or the shooter
                                                myBullet.doingFakeHit = true;
                                            }
                                        }

                                        // Client
                                        if (!gc.serverPlayer) {
                                            // On a client an NPC bullet is real only on this
                                            // client's local player, and a remote player's bullet
                                            // is fake on anyone who is not local.
                                            if (isPlayer == 0) {
                                                if (!hitAgent.localPlayer && hitAgent != myBullet.agent) {
                                                    myBullet.doingFakeHit = true;
                                                }
                                            } else if (isPlayer > 0 && !localPlayerBool) {
                                                if (!hitAgent.localPlayer && hitAgent != myBullet.agent) { // Another player's bullet hit a player that isn't local
                                                    myBullet.doingFakeHit = true;
                                                }
                                            }
                                        }

                                        // Fake hit stuff
                                        if (!gc.serverPlayer) {
                                            // This client's own bullet hitting another player, and
                                            // any remote player's bullet hitting a remote player,
                                            // stay fake on this client.
                                            if (localPlayerBool) {
                                                if (hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != myBullet.agent) { // Client's bullet hit another player, don't make that player's object disappear
                                                    myBullet.doingFakeHit = true;
                                                }
                                            }
                                        }
                                        // Another client's bullet hit myBullet.agent's. Don't make that bullet disappear on that agent's machine
                                        if (!gc.serverPlayer) {
                                            if (!localPlayerBool && isPlayer != 0) {
                                                if (hitAgent.isPlayer != 0 && !hitAgent.localPlayer && hitAgent != myBullet.agent) { // Another player's bullet hit a player that isn't local
                                                    myBullet.doingFakeHit = true;
                                                }
                                            }
                                        }


                                    }

                                    // Give agents hitByRocket a vector before they get hit by the Rocket
                                    if (myBullet.bulletType == bulletStatus.Rocket && !myBullet.doingFakeHit) {
                                        hitAgent.hitByRocket = new Vector3(myBullet.tr.eulerAngles.x, myBullet.tr.eulerAngles.y, myBullet.tr.eulerAngles.z);

                                        // If rocket hits server, explode on server side
                                        if (gc.serverPlayer && hitAgent.localPlayer) {
                                            // Explosion is forced when the host's own player is
                                            // hit, when a client's local player is hit by a bullet
                                            // that is not the client's own (flagged as from a
                                            // non-local player), or on the host when one remote
                                            // player's bullet hits another remote player.
                                            myBullet.mustExplode = true;
                                        } else if (!gc.serverPlayer && hitAgent.localPlayer && !localPlayerBool) { // For client's rocket hits on the local machine
                                            myBullet.mustExplode = true;
                                            myBullet.explosionFromNonLocalPlayer = true;
                                        } else if (gc.serverPlayer && !hitAgent.localPlayer && hitAgent.isPlayer != 0 && !localPlayerBool && isPlayer != 0) {
                                            myBullet.mustExplode = true;
                                        }
                                    }
                                    
                                    // Each branch runs HitAftermath only for real, non-relayed
                                    // hits, since relayed ones already ran it at the top, and
                                    // plays a sound unless fake-destroyed. Dead targets of Fire,
                                    // Water, FireExtinguisher or Fireball land in this first
                                    // branch with no sound; living ones fall to the last branch.
                                    // Rocket and other types match none of these branches.
                                    if ((myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Water || myBullet.bulletType == bulletStatus.FireExtinguisher || myBullet.bulletType == bulletStatus.Fireball) && hitAgent.dead) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                    } else if (myBullet.bulletType == bulletStatus.Tranquilizer) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "TranquilizerHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.Taser) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "TaserHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.Dart) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "TranquilizerHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.Shrink) { // Shrink gun
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "BulletHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.FreezeRay) { // Freeze ray
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed) {
                                            // Targets with preventStatusEffects get the plain hit
                                            // sound instead of the freeze sound.
                                            if (hitAgent.preventStatusEffects) {
                                                gc.audioHandler.Play(hitAgent, "BulletHitAgent");
                                            } else {
                                                gc.audioHandler.Play(hitAgent, "Freeze");
                                            }
                                        }  
                                    } else if (myBullet.bulletType == bulletStatus.WaterPistol) { // WaterPistol
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "TranquilizerHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.LeafBlower) { // Passes through LeafBlower
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                    } else if (myBullet.bulletType == bulletStatus.ResearchGun) { // Passes through ResearchGun
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                    } else if (myBullet.bulletType == bulletStatus.FireExtinguisher) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                    } else if (myBullet.bulletType == bulletStatus.ZombieSpit) { // ZombieSpit
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        if (!myBullet.fakeDestroyed)
                                            gc.audioHandler.Play(hitAgent, "BulletHitAgent");
                                    } else if (myBullet.bulletType == bulletStatus.Normal || myBullet.bulletType == bulletStatus.Shotgun
                                               || myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Water
                                               || myBullet.bulletType == bulletStatus.FireExtinguisher || myBullet.bulletType == bulletStatus.Fireball) {
                                        if (!myBullet.doingFakeHit && !fromClient) {
                                            HitAftermath(hitAgent, isPlayer, localPlayerBool, fromClient);
                                        }
                                        // The sound follows the type; FireExtinguisher shares the
                                        // short fire hit sound with Fire.
                                        if (!myBullet.fakeDestroyed) {
                                            if (myBullet.bulletType == bulletStatus.Fire) { // Could play a different sound. Currently, plays fire sound when couting to fire bar. This is to fix it.
                                                gc.audioHandler.Play(hitAgent, "FireHitShort");
                                            } else if (myBullet.bulletType == bulletStatus.Water) {
                                                gc.audioHandler.Play(hitAgent, "WaterHit");
                                            } else if (myBullet.bulletType == bulletStatus.FireExtinguisher) { // Fire Extinguisher
                                                gc.audioHandler.Play(hitAgent, "FireHitShort");
                                            } else if (myBullet.bulletType == bulletStatus.Fireball) { // Fireball
                                                gc.audioHandler.Play(hitAgent, "FireballHitAgent");
                                            } else {
                                                gc.audioHandler.Play(hitAgent, "BulletHitAgent");
                                            }
                                        }
                                    } 
                                    if (myBullet.bulletType == bulletStatus.Normal || myBullet.bulletType == bulletStatus.Shotgun) {
                                        // Normal and Shotgun rounds leave blood only while
                                        // tickEndDamage is 0, yellow for inhuman agents.
                                        if (hitAgent.tickEndDamage == 0) {
                                            if (!myBullet.fakeDestroyed) {
                                                if (hitAgent.inhuman) {
                                                    gc.spawnerMain.SpawnParticleEffect("BloodHitYellow", hitAgent.tr.position, myBullet.tr.eulerAngles.z);
                                                } else {
                                                    gc.spawnerMain.SpawnParticleEffect("BloodHit", hitAgent.tr.position, myBullet.tr.eulerAngles.z);
                                                }
                                            }
                                        }
                                    }
                                    // Fire passes through agents
                                    if (myBullet.bulletType != bulletStatus.Fire) {
                                        // The bullet is spent on the agent except for Fire, for
                                        // ResearchGun, and for FireExtinguisher on a corpse, which
                                        // all fly on.
                                        if (!(hitAgent.dead && myBullet.bulletType == bulletStatus.FireExtinguisher)) {
                                            if (!(myBullet.bulletType == bulletStatus.ResearchGun)) {
                                                DestroyBullet(hitObject);
                                            }
                                        }
                                    }
                                    if (!gc.serverPlayer) {
                                        // A client reports its own real hits: the target's network
                                        // transform is paused, a world point 10 units along
                                        // dirHelper's local +y is taken as the direction, and
                                        // dirHelper is left at local zero.
                                        if (localPlayerBool && !myBullet.doingFakeHit) {
                                            myBullet.agent.objectMultPlayfield.TempDisableNetworkTransform(hitAgent);
                                            myBullet.dirHelper.localPosition = Vector3.zero;
                                            myBullet.dirHelper.localPosition = new Vector3(0f, 10f, 0f);
                                            Vector3 normalVector = myBullet.dirHelper.position;
                                            myBullet.dirHelper.localPosition = Vector3.zero;
                                            // Defaults to 30; the first matching case wins: Fire
                                            // on a dead target, the KnockbackLess2 trait, or
                                            // Shotgun give 0, and a killing hit gives the absolute
                                            // lastDamageVal times 30. Example: a Normal round that
                                            // kills with lastDamageVal -4 sends 120; a Shotgun
                                            // kill sends 0 because Shotgun is tested first.
                                            int damageVal = 30;
                                            if (hitAgent.dead && myBullet.bulletType == bulletStatus.Fire) {
                                                damageVal = 0;
                                            } else if (hitAgent.statusEffects.hasTrait("KnockbackLess2")) {
                                                damageVal = 0;
                                            } else if (myBullet.bulletType == bulletStatus.Shotgun) {
                                                damageVal = 0;
                                            } else if (hitAgent.justDied) {
                                                damageVal = Mathf.Abs(hitAgent.lastDamageVal) * 30;
                                            }
                                            myBullet.agent.objectMult.CallCmdBulletHitAgent(hitAgent.objectNetID, myBullet.bulletNetID, normalVector, damageVal, hitAgent.tr.position);
                                        }
                                    }
                                    
                                }
                            }
                        }
                    }
                }
                
            } else if (hitObject.CompareTag("ItemImage")) {

                // Items react only to LeafBlower, or to Fire, Fireball and ResearchGun when
                // canCatchFire; nothing in this branch spends the bullet.
                Item hitItem = hitObject.GetComponent<ItemHitbox>().item;
                if (myBullet.bulletType == bulletStatus.LeafBlower || ((myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball || myBullet.bulletType == bulletStatus.ResearchGun) && hitItem.invItem.canCatchFire) ) {
                    if (!gc.serverPlayer && !localPlayerBool) { // Can only get hit for real by other agents on local machine
                        myBullet.doingFakeHit = true;
                    }
                    if (!myBullet.doingFakeHit) {
                        if (myBullet.bulletType == bulletStatus.LeafBlower) {
                            // OwnCheck runs only for items that have a starting owner.
                            if (hitItem.startingOwner != 0) {
                                gc.OwnCheck(myBullet.agent, hitItem.go, "Normal", 1);
                            }
                            hitItem.thrower = myBullet.agent;
                            // The shooter becomes the item's thrower and is passed to
                            // HitCauserCoroutine, started on the item; the push of 200 needs line
                            // of sight from the bullet.
                            hitItem.StartCoroutine(hitItem.HitCauserCoroutine(myBullet.agent));
                            if (HasLOSBullet(hitItem)) {
                                hitItem.movement.KnockBackBullet(myBullet.go, 200f, false, myBullet);
                            }
                        } else if (myBullet.bulletType == bulletStatus.Fire || myBullet.bulletType == bulletStatus.Fireball) {
                            if (hitItem.invItem.canCatchFire) {
                                if (hitItem.startingOwner != 0) {
                                    gc.OwnCheck(myBullet.agent, hitItem.go, "Normal", 1);
                                }
                                // Items already burnt are not set alight again.
                                if (!hitItem.burnt) {
                                    gc.spawnerMain.SpawnFire(myBullet, hitItem.go, hitItem.tr.position, true);
                                }
                            }
                        } 
                    }
                    // As with objects, a client sends its own bullet's item hits, ResearchGun ones
                    // included even though they did nothing here.
                    if (!gc.serverPlayer) {
                        if (localPlayerBool) {
                            myBullet.agent.objectMult.CallCmdBulletHitItem(hitItem.objectNetID, myBullet.bulletNetID);
                        }
                    }
                
                }
            } else if (hitObject.CompareTag("Fire")) {
                // Only Water and FireExtinguisher affect a Fire hitbox, and the bullet keeps
                // going.
                if (myBullet.bulletType == bulletStatus.Water || myBullet.bulletType == bulletStatus.FireExtinguisher) {
                    PutOutFire(hitObject.GetComponent<Fire>(), localPlayerBool);
                }
            }
        }
    }

    /// <summary>
    /// Puts out one fire. On a client a non-local bullet's hit is fake, yet the fire is still
    /// destroyed locally and doingFakeHit stays set for the rest of this hit. CollideWithWall
    /// passes true, so its wall fires never take the fake path and a client always sends the
    /// command.
    /// </summary>
    public void PutOutFire(Fire myFire, bool bulletLocalPlayer) {
        if (myFire != null) {
            if (!gc.serverPlayer && !bulletLocalPlayer) { // Don't hit object for real, because the server will send instructions
                myBullet.doingFakeHit = true;
            }
            myFire.puttingOutFire = true;
            myFire.DestroyMe();
            if (!gc.serverPlayer) {
                if (bulletLocalPlayer) {
                    // Only the client that owns the bullet reports it, through the shooter's
                    // objectMult, using both network IDs.
                    myBullet.agent.objectMult.CallCmdBulletHitFire(myFire.objectNetID, myBullet.bulletNetID);
                }
            }
        }
    }

    /// <summary>
    /// Spends the bullet on solid walls and, for LeafBlower, on blocking objects. Unlike
    /// DestroyBullet it always calls DestroyMe, with no fake-hit path, and does nothing once the
    /// bullet is fake-destroyed.
    /// </summary>
    public void CollideWithWall(Collider2D other) {
        if (!myBullet.fakeDestroyed) {
            if ((other.CompareTag("Wall") && myBullet.bulletType != bulletStatus.GhostBlaster) || (other.CompareTag("ObjectRealSprite") && myBullet.bulletType == bulletStatus.LeafBlower)) {
                bool destroyBullet = true;
                Vector3 wallPos = other.transform.position;
                // Front wall pieces above the bullet let it fly on, except for Fire. Example: a
                // wall at y 5.0 with "Front" in its name and a Normal round at 4.8 keeps the round
                // alive; a Fire bullet is stopped there.
                if (wallPos.y > myBullet.tr.position.y) {
                    if (other.name.Contains("Front") && myBullet.bulletType != bulletStatus.Fire) {
                        destroyBullet = false;
                    }
                }
                // For LeafBlower objects blocksView decides first, then doors block only while
                // shut and windows block until broken.
                if (myBullet.bulletType == bulletStatus.LeafBlower && other.CompareTag("ObjectRealSprite")) {
                    ObjectReal myObject = other.GetComponent<ObjectSprite>().objectReal;
                    if (myObject.blocksView) {
                        destroyBullet = true;
                    } else {
                        destroyBullet = false;
                    }
                    if (myObject.objectName == "Door") {
                        Door myDoor = (Door)myObject;
                        if (myDoor.open) {
                            destroyBullet = false;
                        } else {
                            destroyBullet = true;
                        }
                    } else if (myObject.objectName == "Window") {
                        Window myWindow = (Window)myObject;
                        if (myWindow.broken) {
                            destroyBullet = false;
                        } else {
                            destroyBullet = true;
                        }
                    }
                }
                if (destroyBullet) {
                    myBullet.BulletHitEffect(other.gameObject);
                    // Fire sets wooden walls alight on the host, or on a machine where the shooter
                    // is not the local player.
                    if (myBullet.bulletType == bulletStatus.Fire) { // Start fire on walls
                        TileData wallData = gc.tileInfo.GetTileData(other.transform.position);
                        if (wallData.wallMaterial == wallMaterialType.Wood) {
                            if (gc.serverPlayer || !myBullet.agent.localPlayer) {
                                gc.spawnerMain.SpawnFire(myBullet, other.gameObject);
                            }
                        }
                    }
                    // Water and FireExtinguisher put out every fire in gc.firesList whose
                    // burningObjectWallGo is this wooden wall.
                    if (myBullet.bulletType == bulletStatus.Water || myBullet.bulletType == bulletStatus.FireExtinguisher) { // Put fire out on walls
                        TileData wallData = gc.tileInfo.GetTileData(other.transform.position);
                        if (wallData.wallMaterial == wallMaterialType.Wood) {
                            for (int i=0; i<gc.firesList.Count; i++) {
                                if (gc.firesList[i].burningObjectWallGo == other.gameObject) {
                                    PutOutFire(gc.firesList[i], true);
                                }
                            }
                        }
                    }
                    // The bullet is destroyed directly, whatever doingFakeHit holds.
                    myBullet.DestroyMe();
                }
            }
        }
    }
}
