/*
 * Works out what a melee swing's trigger collider has touched and routes each contact by its tag.
 * Contacts can become object damage, agent damage, item knockback, a weapon clash or wall
 * destruction, each with sound, particle, shake and vibration feedback. OnTriggerEnter2D feeds
 * HitObject, which checks objectList, the Melee's canDamage and canHitMore so repeated contacts in
 * one swing are ignored; SetDisabled resets that state when the swing ends. In multiplayer,
 * contacts this peer has no authority over go to FakeHit instead, which plays the effects without
 * damage and records the object in the Melee's recentFakeHitObjects with a 0.15 second timer that
 * MeleeHitboxUpdate counts down. HasLOSMelee raycasts before most hits so nothing is struck
 * through walls, doors or glass, and HitAftermath carries out the chloroform and stealing-glove
 * tools.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;

public class MeleeHitbox : MonoBehaviour
{
    /// <summary>
    /// Taken from the static controller in Awake, then replaced in Start by the controller the
    /// owning Melee holds.
    /// </summary>
    public GameController gc;

    /// <summary>
    /// Cached in Start and used as the origin for noises and spilled weapons during hits.
    /// </summary>
    public Transform tr;

    /// <summary>
    /// Owning Melee, found in Awake two transforms up, so this hitbox must sit as a grandchild of
    /// the Melee object.
    /// </summary>
    public Melee myMelee;

    public TileInfo tileInfo;

    public tk2dSprite meleeSprite;

    public BoxCollider2D boxCollider2D;

    /// <summary>
    /// Base collider width at a melee scale of 1. MeleeHitboxUpdate multiplies the four default
    /// size and offset fields by the Melee's local scale. Start overwrites any inspector values
    /// with a 0.16 by 0.16 size and a zero offset.
    /// </summary>
    public float boxColliderDefaultSizeX;

    public float boxColliderDefaultSizeY;

    public float boxColliderDefaultOffsetX;

    public float boxColliderDefaultOffsetY;

    /// <summary>
    /// Set by the first wall contact of a swing so later wall contacts return early. A large
    /// agent's swing clears it again for walls that are neither steel nor glass, so it can break
    /// through several walls.
    /// </summary>
    public bool hitWall;

    /// <summary>
    /// Freeze-frame state for large-agent wall hits: 0 means unused, 1 means a large swing touched
    /// a wall, and 2 means its freeze has already played. Later walls broken by the same 200-damage
    /// swing then skip the freeze.
    /// </summary>
    public int hitWall2;

    /// <summary>
    /// Cleared once a no-damage tool (hankie, glove) has been applied, which blocks every further
    /// contact in the swing. Start and SetDisabled set it back to true.
    /// </summary>
    public bool canHitMore;

    /// <summary>
    /// Raised when a window takes at least 30 melee damage, which lets a window the melee would
    /// normally pass through be struck. Cleared right after the damage is applied.
    /// </summary>
    public bool justHitWindow;

    /// <summary>
    /// Everything already handled during the current swing. Other hitboxes also add to this list
    /// during clashes and agent hits, so the same pair is not processed twice.
    /// </summary>
    public List<GameObject> objectList = new List<GameObject>();

    /// <summary>
    /// Reusable 20-slot buffer for the line-of-sight raycast; hits past the twentieth are not seen.
    /// </summary>
    private RaycastHit2D[] hitsAlloc;

    /// <summary>
    /// Layers the line-of-sight ray in HasLOSMelee tests against.
    /// </summary>
    public LayerMask myLayerMask;

    /// <summary>
    /// Assigns a fresh list rather than clearing, so code still holding the old list keeps its
    /// contents. Unlike SetDisabled, it leaves canHitMore false, so HitObject ignores contacts
    /// until canHitMore is set true again.
    /// </summary>
    public void RevertAllVars()
    {
        objectList = new List<GameObject>();
        hitWall = false;
        hitWall2 = 0;
        canHitMore = false;
        justHitWindow = false;
    }

    private void Awake()
    {
        gc = GameController.gameController;
        // Walks two levels up the hierarchy. GetComponent returns null if the grandparent has no
        // Melee, and Start would then fail on myMelee.gc.
        myMelee = base.transform.parent.transform.parent.GetComponent<Melee>();
        meleeSprite = GetComponent<tk2dSprite>();
        boxCollider2D = GetComponent<BoxCollider2D>();
        // Allocated once so the per-hit raycast does not allocate.
        hitsAlloc = new RaycastHit2D[20];
    }

    private void Start()
    {
        // Start runs after every Awake, so the Melee's own controller reference is used here.
        gc = myMelee.gc;
        tr = base.transform;
        boxColliderDefaultSizeX = 0.16f;
        boxColliderDefaultSizeY = 0.16f;
        boxColliderDefaultOffsetX = 0.0f;
        boxColliderDefaultOffsetY = 0.0f;
        // Starts ready to hit; RevertAllVars leaves this false.
        canHitMore = true;
    }

    /// <summary>
    /// Ends a swing: restores the Melee's movement and attack flags, hides the weapon and disables
    /// its collider, clears this hitbox's per-swing state and particles, and then either starts a
    /// queued follow-up attack or snaps a player's facing to the swing direction.
    /// </summary>
    public void SetDisabled()
    {
        myMelee.attackAnimPlaying = false;
        myMelee.canMove = true;
        myMelee.specialLunge = false;
        myMelee.meshRendererMelee.enabled = false;
        myMelee.meshRendererMeleeH.enabled = false;
        myMelee.boxCollider2D.enabled = false;
        myMelee.depletedDuringThisAttack = false;
        myMelee.HideMelee();
        // Clears the list in place, so the next swing can hit the same objects again.
        objectList.Clear();
        canHitMore = true;
        // Zeroing the cooldown together with canAttackAgain lets the agent attack again right
        // away.
        myMelee.agent.weaponCooldown = 0f;
        myMelee.canAttackAgain = true;
        myMelee.canDamage = false;
        myMelee.fakeHitAgent = false;
        hitWall = false;
        hitWall2 = 0;
        myMelee.successfullyBackstabbed = false;
        myMelee.successfullySleepKilled = false;
        // Arms are shown again after the swing unless the equipped weapon is a projectile weapon
        // or nothing is equipped.
        if (myMelee.agent.inventory.equippedWeapon != null && myMelee.agent.inventory.equippedWeapon.itemType != "WeaponProjectile")
        {
            myMelee.agent.agentHitboxScript.arm1.GetComponent<Renderer>().enabled = true;
            myMelee.agent.agentHitboxScript.arm2.GetComponent<Renderer>().enabled = true;
        }
        // The trail particle is stopped, returned to its pool and its reference dropped, so a
        // later swing does not reuse a recycled object.
        if (myMelee.particles != null)
        {
            myMelee.particles.GetComponent<ParticleSystem>().Stop();
            myMelee.particles.gameObject.Recycle();
            myMelee.particles = null;
        }
        // A follow-up attack queued during this swing starts now, passing on whether it was the
        // special variant.
        if (myMelee.didAttackAgain)
        {
            if (myMelee.didAttackAgainSpecial)
            {
                myMelee.agent.melee.Attack(true);
            }
            else
            {
                myMelee.agent.melee.Attack(false);
            }
        }
        else if (myMelee.agent.isPlayer > 0)
        {
            // With no follow-up queued, a player's body turns to the final direction of the melee
            // container.
            myMelee.agent.tr.eulerAngles = myMelee.meleeContainerTr.eulerAngles;
        }
    }

    /// <summary>
    /// Casts a ray from the attacker toward the target and records the nearest blocker: a wall, a
    /// door, a wall-type object or glass. Returns true when the target's centre is closer than that
    /// blocker. Distances are measured to collider transform positions, not to hit points. With no
    /// blocker the sentinel of 1,000,000 stays, so any target reached by the 13.44-unit ray passes;
    /// a target beyond the ray length passes too when nothing blocks.
    /// </summary>
    public bool HasLOSMelee(PlayfieldObject playfieldObject)
    {
        Vector2 vec = playfieldObject.transform.position - myMelee.agent.tr.position;
        Vector2 normalized = vec.normalized;
        // The ray length is 13.44 units and only layers in myLayerMask are tested; the hit count
        // is capped at the 20-slot buffer.
        int hitCount = Physics2D.RaycastNonAlloc(myMelee.agent.tr.position, normalized, hitsAlloc, 13.44f, myLayerMask);
        float closestBlockDistance = 1000000f;
        for (int i = 0; i < hitCount; i++)
        {
            RaycastHit2D other = hitsAlloc[i];
            if (other.collider.CompareTag("Wall"))
            {
                // Walls keep the smallest distance found.
                if (Vector2.Distance(myMelee.agent.tr.position, other.collider.transform.position) < closestBlockDistance)
                {
                    closestBlockDistance = Vector2.Distance(myMelee.agent.tr.position, other.collider.transform.position);
                }
                continue;
            }
            // Apart from walls, only real objects can block.
            if (!other.collider.CompareTag("ObjectReal"))
            {
                continue;
            }
            // Anything named with Glass overwrites the blocking distance outright, without
            // comparing it to the current value.
            if (other.collider.name.Contains("Glass"))
            {
                closestBlockDistance = Vector2.Distance(myMelee.agent.tr.position, other.collider.transform.position);
                continue;
            }
            ObjectReal objectReal = other.collider.GetComponent<ObjectReal>();
            // The target never blocks its own line of sight.
            if (objectReal == playfieldObject)
            {
                continue;
            }
            // Of the other objects, only doors and objects flagged as walls block.
            if ((objectReal.objectName == "Door" || objectReal.objectWall) && Vector2.Distance(myMelee.agent.tr.position, other.collider.transform.position) < closestBlockDistance)
            {
                closestBlockDistance = Vector2.Distance(myMelee.agent.tr.position, other.collider.transform.position);
            }
        }
        // Example: a wall centre 1.2 units away and a target 0.9 away gives true; a target 1.5
        // away gives false.
        if (Vector2.Distance(playfieldObject.tr.position, myMelee.agent.tr.position) < closestBlockDistance)
        {
            return true;
        }
        return false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Every trigger contact is handled as a local one; fromClient is true only when HitObject
        // is called from outside with it.
        HitObject(other.gameObject,false);
    }

    /// <summary>
    /// Plays hit feedback chosen by the tag of what was touched: impact sounds for objects, blood
    /// particles and freeze frames scaled by the damage an agent took, a thud and small shake for
    /// items, and a clash sound for weapon-on-weapon. Objects still in recentFakeHitObjects get
    /// nothing, so one contact does not play twice.
    /// </summary>
    public void MeleeHitEffect(GameObject hitObject)
    {
        if (hitObject.CompareTag("ObjectRealSprite"))
        {
            ObjectReal realObject = null;
            // Extra sprites sit two levels under their object, while main sprites link to it
            // through ObjectSprite.
            if (hitObject.name.Contains("ExtraSprite"))
            {
                realObject = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
            }
            else
            {
                realObject = hitObject.GetComponent<ObjectSprite>().objectReal;
            }
            if (myMelee.recentFakeHitObjects.Contains(realObject.go))
            {
                return;
            }
            // The object shrugged the hit off: the damage was below its threshold and does not
            // build up over hits. A non-metallic object plays the wall sound; any other plays the
            // indestructible-object sound.
            if (realObject.damagedAmount < realObject.damageThreshold && !realObject.damageAccumulates)
            {
                if (realObject.noMetallicSound)
                {
                    gc.audioHandler.Play(realObject, "BulletHitWall");
                }
                else
                {
                    gc.audioHandler.Play(realObject, "BulletHitIndestructibleObject");
                }
            }
            else if (!realObject.noDamageSound)
            {
                // A custom damage sound is used only when it is neither empty nor null.
                if (realObject.specialDamageSound != string.Empty && realObject.specialDamageSound != null)
                {
                    gc.audioHandler.Play(myMelee.agent, realObject.specialDamageSound);
                }
                else
                {
                    gc.audioHandler.Play(myMelee.agent, "BulletHitObject");
                }
            }
        }
        else if (hitObject.CompareTag("AgentSprite"))
        {
            // After one fake agent hit in this swing, later agent contacts play nothing.
            if (myMelee.fakeHitAgent)
            {
                return;
            }
            Agent agent = hitObject.GetComponent<ObjectSprite>().agent;
            if (myMelee.recentFakeHitObjects.Contains(agent.go))
            {
                return;
            }
            // Ghosts, holograms and agents that stand for objects get no blood or sound.
            if (agent.ghost || agent.hologram || agent.objectAgent)
            {
                return;
            }
            // Cut weapons add a cut sound; 12 is the split. Damage 11 gives the small cut sound
            // and 12 the large one.
            if (myMelee.agent.inventory.equippedWeapon.hitSoundType == "Cut")
            {
                if (agent.damagedAmount < 12)
                {
                    gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentCutSmall");
                }
                else
                {
                    gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentCutLarge");
                }
            }
            // Blood size and freeze length rise in tiers: under 10 damage is small with one freeze
            // frame, 10–14 is medium with two, and 15 or more is large with three. Example: a cut
            // that dealt 12 plays the large cut sound, then medium blood and a two-frame freeze.
            // The hit-type switch plays nothing for Cut, so that tier adds no second sound.
            if (agent.damagedAmount < 10)
            {
                switch (myMelee.agent.inventory.equippedWeapon.hitSoundType)
                {
                    case "Normal":
                        gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentSmall");
                        break;
                    case "WerewolfSlash":
                        gc.audioHandler.Play(myMelee.agent, "WerewolfSlash");
                        break;
                }
                // Inhuman targets bleed the yellow variant.
                switch (agent.inhuman)
                {
                    case true:
                        // The particle's angle is the melee container's z rotation minus 90, so
                        // the spray follows the swing.
                        gc.spawnerMain.SpawnParticleEffect("BloodHitYellow", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                        break;
                    default:
                        gc.spawnerMain.SpawnParticleEffect("BloodHit", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                        break;
                }
                // Freeze frames run only when a local player is the attacker or the target.
                if ((myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer) || (agent.isPlayer > 0 && agent.localPlayer))
                {
                    gc.FreezeFrames(1);
                }
                return;
            }
            if (agent.damagedAmount < 15)
            {
                switch (myMelee.agent.inventory.equippedWeapon.hitSoundType)
                {
                    case "Normal":
                        gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentLarge");
                        break;
                    case "WerewolfSlash":
                        gc.audioHandler.Play(myMelee.agent, "WerewolfSlash");
                        break;
                }
                switch (agent.inhuman)
                {
                    case true:
                        gc.spawnerMain.SpawnParticleEffect("BloodHitYellowMed", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                        break;
                    default:
                        gc.spawnerMain.SpawnParticleEffect("BloodHitMed", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                        break;
                }
                if ((myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer) || (agent.isPlayer > 0 && agent.localPlayer))
                {
                    gc.FreezeFrames(2);
                }
                return;
            }
            switch (myMelee.agent.inventory.equippedWeapon.hitSoundType)
            {
                case "Normal":
                    gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentLarge");
                    break;
                case "WerewolfSlash":
                    gc.audioHandler.Play(myMelee.agent, "WerewolfSlash");
                    break;
            }
            gc.audioHandler.Play(myMelee.agent, "MeleeHitAgentLarge");
            switch (agent.inhuman)
            {
                case true:
                    gc.spawnerMain.SpawnParticleEffect("BloodHitYellowLarge", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                    break;
                default:
                    gc.spawnerMain.SpawnParticleEffect("BloodHitLarge", agent.tr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                    break;
            }
            if ((myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer) || (agent.isPlayer > 0 && agent.localPlayer))
            {
                gc.FreezeFrames(3);
            }
        }
        else if (hitObject.CompareTag("ItemImage"))
        {
            gc.audioHandler.Play(myMelee.agent, "BulletHitWall");
            // Only the local attacking player feels the shake and freeze when striking an item.
            if (myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer)
            {
                gc.ScreenShake(0.1f, 80f, Vector2.zero, myMelee.agent);
                gc.FreezeFrames(0);
            }
        }
        else if (hitObject.CompareTag("MeleeHitbox"))
        {
            // The other hitbox's agent is reached through its Melee.
            Agent otherAgent = hitObject.GetComponent<MeleeHitbox>().myMelee.agent;
            if (myMelee.recentFakeHitObjects.Contains(otherAgent.go))
            {
                return;
            }
            // Either side having a cut weapon gives the blade clash sound.
            if (myMelee.agent.inventory.equippedWeapon.hitSoundType == "Cut" || otherAgent.inventory.equippedWeapon.hitSoundType == "Cut")
            {
                gc.audioHandler.Play(myMelee.agent, "MeleeHitMeleeBlade");
            }
            else
            {
                gc.audioHandler.Play(myMelee.agent, "MeleeHitMelee");
            }
        }
    }

    /// <summary>
    /// Plays hit visuals and sounds for a contact this peer does not resolve, with no damage
    /// applied. Objects need line of sight, and agents need line of sight plus a target that is not
    /// aligned with the attacker. Each processed contact enters recentFakeHitObjects with a 0.15
    /// second timer, which mutes repeat effects for that object until MeleeHitboxUpdate expires the
    /// entry.
    /// </summary>
    public void FakeHit(GameObject hitObject)
    {
        if (hitObject.CompareTag("ObjectRealSprite"))
        {
            ObjectReal realObject = null;
            if (hitObject.name.Contains("ExtraSprite"))
            {
                realObject = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
            }
            else
            {
                realObject = hitObject.GetComponent<ObjectSprite>().objectReal;
            }
            // An object behind a wall, door or glass gets no fake hit and no timer entry.
            if (!HasLOSMelee(realObject))
            {
                return;
            }
            // Effects play only if the object is not already recent and the weapon is neither the
            // chloroform hankie nor the stealing glove.
            if (!myMelee.recentFakeHitObjects.Contains(realObject.go) && myMelee.invItem.invItemName != "ChloroformHankie" && myMelee.invItem.invItemName != "StealingGlove")
            {
                // Reads the flag through ObjectSprite even for extra sprites, so this line needs
                // an ObjectSprite on the touched object.
                if (hitObject.GetComponent<ObjectSprite>().objectReal.damageAccumulates)
                {
                    hitObject.GetComponent<ObjectSprite>().Flash();
                }
                if (myMelee.hitParticlesTr != null && myMelee.meleeContainerTr != null)
                {
                    gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", myMelee.hitParticlesTr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                }
                MeleeHitEffect(hitObject);
            }
            // Added even when effects were muted, so one object can hold several entries;
            // MeleeHitboxUpdate removes one entry per expired timer.
            myMelee.recentFakeHitObjects.Add(realObject.go);
            myMelee.recentFakeHitObjectTimers.Add(0.15f);
        }
        else if (!myMelee.fakeHitAgent)
        {
            if (hitObject.CompareTag("AgentSprite"))
            {
                Agent agent = hitObject.GetComponent<ObjectSprite>().agent;
                // Aligned targets and targets out of sight get no fake hit.
                if (!agent.DontHitAlignedCheck(myMelee.agent) || !HasLOSMelee(agent))
                {
                    return;
                }
                if (!myMelee.recentFakeHitObjects.Contains(agent.go) && myMelee.invItem.invItemName != "ChloroformHankie" && myMelee.invItem.invItemName != "StealingGlove")
                {
                    hitObject.GetComponent<ObjectSprite>().Flash();
                    MeleeHitEffect(hitObject);
                }
                myMelee.fakeHitAgent = true;
                myMelee.recentFakeHitObjects.Add(agent.go);
                myMelee.recentFakeHitObjectTimers.Add(0.15f);
            }
            else if (hitObject.CompareTag("MeleeHitbox"))
            {
                Agent otherAgent = hitObject.GetComponent<ObjectSprite>().agent;
                // A fake clash plays only when this agent holds a real weapon and the other is
                // fist-fighting.
                if (HasLOSMelee(otherAgent) && myMelee.agent.inventory.equippedWeapon.invItemName != "Fist" && otherAgent.inventory.equippedWeapon.invItemName == "Fist")
                {
                    if (!myMelee.recentFakeHitObjects.Contains(otherAgent.go) && myMelee.invItem.invItemName != "ChloroformHankie" && myMelee.invItem.invItemName != "StealingGlove")
                    {
                        hitObject.GetComponent<ObjectSprite>().Flash();
                        if (myMelee.hitParticlesTr != null && myMelee.meleeContainerTr != null)
                        {
                            gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", myMelee.hitParticlesTr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                        }
                        MeleeHitEffect(hitObject);
                    }
                    myMelee.fakeHitAgent = true;
                    myMelee.recentFakeHitObjects.Add(otherAgent.go);
                    myMelee.recentFakeHitObjectTimers.Add(0.15f);
                }
            }
        }
    }

    /// <summary>
    /// Carries out what a no-damage tool does to the target: chloroform knocks out, the glove
    /// steals, and the Fail variants turn the target hateful. StealingGloveClient replays only the
    /// glove's sounds and vibration on the thief's own client. A local client also sends the same
    /// result to the server.
    /// </summary>
    public void HitAftermath(GameObject hitObject, bool fromClient, Agent otherAgent, string meleeType)
    {
        // A client owning the attacker sends the result to the server, then also applies it
        // locally below.
        if (!gc.serverPlayer && myMelee.agent.localPlayer)
        {
            myMelee.agent.objectMult.CallCmdMeleeHitAftermath(otherAgent.objectNetID, meleeType);
        }
        if (meleeType == "ChloroformHankie")
        {
            // Invincible or inhuman targets are immune, and so are players when PvP is off.
            if (otherAgent.statusEffects.hasStatusEffect("Invincible") || otherAgent.inhuman || (otherAgent.isPlayer != 0 && !gc.pvp))
            {
                return;
            }
            otherAgent.NetworkknockedOut = true;
            if (gc.serverPlayer)
            {
                gc.tileInfo.DirtyWalls();
            }
            otherAgent.lastHitByAgent = myMelee.agent;
            otherAgent.justHitByAgent2 = myMelee.agent;
            // Health is saved before the knockout so it can be given back later.
            otherAgent.healthBeforeKnockout = otherAgent.health;
            otherAgent.deathMethod = "Chloroform";
            otherAgent.deathKiller = myMelee.agent.agentName;
            gc.audioHandler.Play(myMelee.agent, "ChloroformAgent");
            // The health cut is applied only by the server or by the target's owner, so the
            // knockout is not applied twice across peers.
            if (gc.serverPlayer || otherAgent.localPlayer)
            {
                otherAgent.statusEffects.ChangeHealth(-200f);
            }
            gc.ScreenShake(0.25f, 160f, Vector2.zero, myMelee.agent);
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, 0.15f, 0.2f);
            gc.playerControl.Vibrate(otherAgent.isPlayer, 0.15f, 0.2f);
            if (myMelee.agent.localPlayer)
            {
                // The local user's special ability count is set to 5 and its slot marked unusable
                // after a successful knockout.
                myMelee.agent.inventory.equippedSpecialAbility.invItemCount = 5;
                myMelee.agent.inventory.buffDisplay.specialAbilitySlot.MakeNotUsable();
            }
            return;
        }
        if (meleeType == "StealingGlove")
        {
            // The helper point goes back to the target's centre after being moved behind them
            // during the glove check.
            otherAgent.agentHelperTr.localPosition = Vector3.zero;
            // The item is chosen before the PvP and invisibility checks, and these checks return
            // without transferring it.
            InvItem stolenItem = otherAgent.inventory.StealItem(myMelee.agent);
            if ((myMelee.agent.isPlayer != 0 && otherAgent.isPlayer != 0 && !gc.pvp) || otherAgent.invisible)
            {
                return;
            }
            if (stolenItem != null)
            {
                int stealCount = stolenItem.invItemCount;
                // A player victim loses a random part of a stack of non-weapon items. Random.Range
                // with ints excludes the top, so a stack of 4 gives 1 to 4. NPC victims and
                // weapons keep the full count.
                if (stolenItem.invItemCount > 0 && otherAgent.isPlayer != 0 && stolenItem.weaponCode != weaponType.WeaponProjectile && stolenItem.weaponCode != weaponType.WeaponMelee)
                {
                    stealCount = UnityEngine.Random.Range(1, stolenItem.invItemCount + 1);
                }
                // With no free slot the thief only gets the full-inventory response, and nothing
                // moves.
                if (!myMelee.agent.inventory.hasEmptySlotForItem(stolenItem))
                {
                    myMelee.agent.inventory.PlayerFullResponse(myMelee.agent);
                }
                else
                {
                    // On the server, a remote player's theft is replayed on that player's client
                    // through an RPC instead of playing sounds here.
                    if (!myMelee.agent.localPlayer && myMelee.agent.isPlayer != 0 && gc.serverPlayer)
                    {
                        myMelee.agent.objectMult.CallRpcMeleeHitAftermath(otherAgent.objectNetID, "StealingGloveClient");
                    }
                    else
                    {
                        gc.playerControl.Vibrate(myMelee.agent.isPlayer, 0.15f, 0.2f);
                        gc.playerControl.Vibrate(otherAgent.isPlayer, 0.15f, 0.2f);
                        gc.audioHandler.Play(myMelee.agent, "SelectItem");
                        // 10% chance of a remark.
                        if (gc.percentChance(10))
                        {
                            myMelee.agent.SayDialogue("Yoink");
                        }
                        // An NPC thief starts fleeing its victim and turns hateful; the victim
                        // hates back only if it is an NPC that can see the thief.
                        if (myMelee.agent.isPlayer == 0)
                        {
                            myMelee.agent.SetStealingFromAgent(otherAgent);
                            if (myMelee.agent.relationships.GetRel(otherAgent) != "Hateful")
                            {
                                myMelee.agent.relationships.SetRel(otherAgent, "Hateful");
                                myMelee.agent.relationships.AddRelHate(otherAgent, 5);
                                if (otherAgent.isPlayer == 0 && otherAgent.movement.HasLOSAgent(myMelee.agent))
                                {
                                    otherAgent.relationships.SetRel(myMelee.agent, "Hateful");
                                    otherAgent.relationships.AddRelHate(myMelee.agent, 5);
                                }
                            }
                        }
                    }
                    // Pickup sounds are muted while items move between inventories and unmuted
                    // right after.
                    myMelee.agent.inventory.DontPlayPickupSounds(true);
                    // Stolen worn headgear is unequipped from the victim first.
                    if (stolenItem.isArmorHead && stolenItem.equipped)
                    {
                        otherAgent.inventory.UnequipArmorHead();
                    }
                    InvItem copiedItem = new InvItem();
                    // From NPCs the item object itself is moved. From players a copy carries the
                    // stolen count and contents, and the original stack shrinks by that count.
                    if (otherAgent.isPlayer == 0)
                    {
                        myMelee.agent.objectMult.TakeItemFromAgent(otherAgent, stolenItem.invItemName);
                        myMelee.agent.inventory.AddItem(stolenItem);
                        otherAgent.inventory.DestroyItem(stolenItem);
                    }
                    else
                    {
                        copiedItem.invItemName = stolenItem.invItemName;
                        copiedItem.SetupDetails(false);
                        copiedItem.invItemCount = stealCount;
                        copiedItem.contents.Clear();
                        for (int i = 0; i < stolenItem.contents.Count; i++)
                        {
                            copiedItem.contents.Add(stolenItem.contents[i]);
                        }
                        myMelee.agent.inventory.AddItem(copiedItem);
                        otherAgent.inventory.SubtractFromItemCount(stolenItem, stealCount);
                    }
                    myMelee.agent.inventory.DontPlayPickupSounds(false);
                    // Stats and pickpocket points count only thefts from NPCs not aligned with the
                    // thief.
                    if (otherAgent.relationships.GetRel(myMelee.agent) != "Aligned" && otherAgent.isPlayer == 0)
                    {
                        gc.stats.AddToStat(myMelee.agent, "StoleItems", 1);
                        myMelee.agent.skillPoints.AddPoints("PickpocketPoints");
                    }
                    // In multiplayer, when the victim is a local player, the victim's side reports
                    // the loss; otherwise pickup text shows over the thief.
                    if (otherAgent.isPlayer != 0 && otherAgent.localPlayer && (!gc.serverPlayer || myMelee.agent.isPlayer != 0) && gc.multiplayerMode)
                    {
                        otherAgent.objectMult.TakeItemFromPlayer(stolenItem, stealCount, myMelee.agent);
                    }
                    else if (otherAgent.isPlayer == 0)
                    {
                        stolenItem.ShowPickingUpText(myMelee.agent);
                    }
                    else
                    {
                        copiedItem.ShowPickingUpText(myMelee.agent);
                    }
                }
            }
            else
            {
                // Nothing to take: "Empty" status text shows over the thief.
                myMelee.agent.gc.spawnerMain.SpawnStatusText(myMelee.agent, "ItemPickup", gc.nameDB.GetName("Empty", "Item"));
                if (myMelee.agent.isPlayer == 0)
                {
                    myMelee.agent.SetStealingFromAgent(otherAgent);
                    if (myMelee.agent.relationships.GetRel(otherAgent) != "Hateful")
                    {
                        myMelee.agent.relationships.SetRel(otherAgent, "Hateful");
                        myMelee.agent.relationships.AddRelHate(otherAgent, 5);
                        if (otherAgent.isPlayer == 0 && otherAgent.movement.HasLOSAgent(myMelee.agent))
                        {
                            otherAgent.relationships.SetRel(myMelee.agent, "Hateful");
                            otherAgent.relationships.AddRelHate(myMelee.agent, 5);
                        }
                    }
                    // This branch runs only for an NPC thief, so it applies only when such a thief
                    // reaches a local player victim.
                    if (otherAgent.isPlayer != 0 && otherAgent.localPlayer)
                    {
                        otherAgent.objectMult.CallCmdTakeItemFromPlayerFail(myMelee.agent.objectNetID);
                    }
                }
            }
            // NPC thieves flee quietly after any glove attempt, whether or not it found an item.
            if (myMelee.agent.isPlayer == 0)
            {
                myMelee.agent.SetFleeDontMakeNoise();
            }
            // Unless the ability is the super special version, the theft alerts enforcers, and
            // noise is made when the victim counts as a friend to the thief.
            if (!myMelee.agent.superSpecialAbility)
            {
                gc.EnforcerAlert(myMelee.agent, 0f, Vector2.zero, 0);
                if (myMelee.agent.relationships.HurtFriendCheck(otherAgent))
                {
                    gc.spawnerMain.SpawnNoise(myMelee.agent.tr.position, 0f, null, null, myMelee.agent);
                }
            }
        }
        else if (meleeType == "StealingGloveClient")
        {
            gc.audioHandler.Play(myMelee.agent, "SelectItem");
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, 0.15f, 0.2f);
            gc.playerControl.Vibrate(otherAgent.isPlayer, 0.15f, 0.2f);
            if (gc.percentChance(10))
            {
                myMelee.agent.SayDialogue("Yoink");
            }
        }
        else if (meleeType == "ChloroformHankieFail")
        {
            otherAgent.relationships.SetRel(myMelee.agent, "Hateful");
            otherAgent.relationships.AddRelHate(myMelee.agent, 5);
        }
        else if (meleeType == "StealingGloveFail")
        {
            otherAgent.relationships.SetRel(myMelee.agent, "Hateful");
            otherAgent.relationships.AddRelHate(myMelee.agent, 5);
        }
    }

    /// <summary>
    /// Linear scan with Unity's equality, so a destroyed object compares equal to null and not to a
    /// live object.
    /// </summary>
    public bool ObjectListContains(GameObject hitObject)
    {
        bool result = false;
        for (int i = 0; i < objectList.Count; i++)
        {
            if (objectList[i] == hitObject)
            {
                result = true;
                break;
            }
        }
        return result;
    }

    /// <summary>
    /// Resolves one contact of the swing. fromClient marks a hit forwarded from another peer, which
    /// bypasses the per-swing guards and skips knockbacks this side does not own. The tag picks the
    /// branch. Each branch adds the contact to objectList before its own checks, so a rejected
    /// contact is not retried in the same swing.
    /// </summary>
    public void HitObject(GameObject hitObject, bool fromClient)
    {
        // Local contacts stop when already handled, when the Melee is not in its damaging phase,
        // or after a tool was used.
        if ((ObjectListContains(hitObject) || !myMelee.canDamage || !canHitMore) && !fromClient)
        {
            return;
        }
        // The server viewing a remote player's swing normally plays a fake hit. The real hit is
        // left to that player's client, which reports it back.
        if (gc.multiplayerMode && gc.serverPlayer && !myMelee.agent.localPlayer && myMelee.agent.isPlayer != 0 && !fromClient)
        {
            bool doFakeHit = true;
            if (hitObject.CompareTag("ObjectRealSprite"))
            {
                ObjectReal realObject = null;
                if (hitObject.name.Contains("ExtraSprite"))
                {
                    realObject = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
                }
                else
                {
                    realObject = hitObject.GetComponent<ObjectSprite>().objectReal;
                }
                // A window that takes at least 30 damage will break through. A weaker hit on a
                // window already hit once is dropped; otherwise justHitWindow is raised.
                if (realObject.objectName == "Window")
                {
                    Window window = (Window)realObject;
                    if (window.FindDamage(myMelee, false, true, fromClient) >= 30)
                    {
                        justHitWindow = true;
                    }
                    else
                    {
                        if (window.hitWindowOnce)
                        {
                            return;
                        }
                        justHitWindow = true;
                    }
                }
                // Continues only if the object is visible, not real, on the floor, passable by
                // melee and temporarily unhittable all at once; otherwise the contact ends here.
                if (!realObject.objectSprite.meshRenderer.enabled || !realObject.notRealObject || !realObject.OnFloor || !realObject.meleeCanPass || !realObject.tempNoMeleeHits)
                {
                    return;
                }
            }
            // Contacts other than objects, agents, items and walls get no fake hit and go on to
            // the tag branches below.
            if (!hitObject.CompareTag("ObjectRealSprite") && !hitObject.CompareTag("AgentSprite") && !hitObject.CompareTag("ItemImage") && !hitObject.CompareTag("Wall"))
            {
                doFakeHit = false;
            }
            else if (hitObject.CompareTag("AgentSprite"))
            {
                Agent agent = hitObject.GetComponent<ObjectSprite>().agent;
                // The remote player's hit on its own body, or on the server's local player, is
                // resolved for real.
                if (agent == myMelee.agent)
                {
                    doFakeHit = false;
                }
                if (agent.localPlayer && myMelee.agent.isPlayer > 0 && !myMelee.agent.localPlayer)
                {
                    doFakeHit = false;
                }
            }
            if (doFakeHit)
            {
                FakeHit(hitObject);
                return;
            }
        }
        // Tools flagged meleeNoHit never affect objects.
        if (hitObject.CompareTag("ObjectRealSprite") && !myMelee.invItem.meleeNoHit)
        {
            objectList.Add(hitObject);
            ObjectReal hitObjectReal = null;
            if (hitObject.name.Contains("ExtraSprite"))
            {
                hitObjectReal = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
            }
            else
            {
                hitObjectReal = hitObject.GetComponent<ObjectSprite>().objectReal;
            }
            // A client seeing another agent's swing on a solid, visible, hittable object plays
            // effects only and leaves the damage to the owner.
            if (!gc.serverPlayer && !myMelee.agent.localPlayer && hitObjectReal.objectSprite.meshRenderer.enabled && !hitObjectReal.notRealObject && !hitObjectReal.OnFloor && !hitObjectReal.meleeCanPass && !hitObjectReal.tempNoMeleeHits)
            {
                FakeHit(hitObject);
            }
            else
            {
                // Objects out of sight or not drawn are ignored.
                if (!HasLOSMelee(hitObjectReal) || !hitObjectReal.objectMeshRenderer.enabled)
                {
                    return;
                }
                // Example: a window taking 35 melee damage sets justHitWindow, so the pass-through
                // check below does not skip it.
                if (hitObjectReal.objectName == "Window" && hitObjectReal.FindDamage(myMelee, false, true, fromClient) >= 30)
                {
                    justHitWindow = true;
                }
                // Objects that are not real, lie on the floor or are temporarily unhittable are
                // skipped; melee-passable ones are skipped unless a window was just hit hard.
                if (hitObjectReal.notRealObject || hitObjectReal.OnFloor || (hitObjectReal.meleeCanPass && !justHitWindow) || hitObjectReal.tempNoMeleeHits)
                {
                    return;
                }
                hitObjectReal.Damage(myMelee, fromClient);
                if (!hitObjectReal.noDamageNoise && !myMelee.successfullySleepKilled)
                {
                    gc.spawnerMain.SpawnNoise(hitObjectReal.FindDamageNoisePos(hitObjectReal.tr.position), hitObjectReal.noiseHitVol, null, null, myMelee.agent);
                }
                if (myMelee.agent != null && gc.serverPlayer)
                {
                    gc.OwnCheck(myMelee.agent, hitObject, "Normal", 1);
                }
                // Cleared after use so the next window starts fresh.
                if (justHitWindow)
                {
                    justHitWindow = false;
                }
                if (myMelee.hitParticlesTr != null && myMelee.meleeContainerTr != null)
                {
                    gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", myMelee.hitParticlesTr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
                }
                // Breaking or damaging an object gives a bigger shake and one freeze frame, unless
                // it suppresses destroy effects; other hits give a light shake.
                if (hitObjectReal.destroying || hitObjectReal.justDamaged)
                {
                    if (myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer && !hitObjectReal.noDestroyEffects)
                    {
                        gc.ScreenShake(0.2f, 80f, Vector2.zero, myMelee.agent);
                        gc.FreezeFrames(1);
                    }
                }
                else if (myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer)
                {
                    gc.ScreenShake(0.1f, 80f, Vector2.zero, myMelee.agent);
                    gc.FreezeFrames(0);
                }
                gc.alienFX.HitObject(myMelee.agent);
                MeleeHitEffect(hitObject);
                // Rumble grows with the object's damage taken and is capped. Example: 10 gives
                // 0.15 and about 0.126; 25 gives 0.30 and about 0.239, clamped to 0.25 and 0.2.
                gc.playerControl.Vibrate(myMelee.agent.isPlayer, Mathf.Clamp((float)hitObjectReal.damagedAmount / 100f + 0.05f, 0f, 0.25f), Mathf.Clamp((float)hitObjectReal.damagedAmount / 132f + 0.05f, 0f, 0.2f));
                // A client player sends the hit to the server with a command; the server in
                // multiplayer tells clients with an RPC to play the fake version.
                if (!gc.serverPlayer && myMelee.agent.isPlayer > 0)
                {
                    myMelee.agent.objectMult.CallCmdMeleeHitObjectReal(hitObjectReal.objectNetID);
                }
                else if (gc.serverPlayer && gc.multiplayerMode)
                {
                    myMelee.agent.objectMult.CallRpcMeleeHitObjectFake(hitObjectReal.objectNetID);
                }
            }
        }
        else if (hitObject.CompareTag("AgentSprite"))
        {
            objectList.Add(hitObject);
            Agent targetAgent = hitObject.GetComponent<ObjectSprite>().agent;
            // In multiplayer, hits where this peer does not own the target, or does not own the
            // attacker, become fake hits. Owned targets here are local players and, on the server,
            // NPCs.
            if (gc.multiplayerMode)
            {
                if (gc.serverPlayer && myMelee.agent.localPlayer && targetAgent.isPlayer > 0 && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
                if (gc.serverPlayer && myMelee.agent.isPlayer == 0 && targetAgent.isPlayer > 0 && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
                if (!gc.serverPlayer && myMelee.agent.isPlayer == 0 && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
                if (!gc.serverPlayer && myMelee.agent.isPlayer > 0 && !myMelee.agent.localPlayer && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
                if (!gc.serverPlayer && myMelee.agent.localPlayer && targetAgent.isPlayer > 0 && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
                if (!gc.serverPlayer && myMelee.agent.isPlayer != 0 && !myMelee.agent.localPlayer && targetAgent.isPlayer != 0 && !targetAgent.localPlayer)
                {
                    FakeHit(hitObject);
                    return;
                }
            }
            // No self-hits, no ghost targets, none during cinematics and none through walls.
            if (myMelee.agent == targetAgent || targetAgent.ghost || gc.cinematic || !HasLOSMelee(targetAgent))
            {
                return;
            }
            // The target's weapon hitbox is marked too, so this swing cannot also clash with it.
            objectList.Add(targetAgent.melee.meleeHitbox.gameObject);
            bool canHit = true;
            // No-damage tools (hankie, glove and others with meleeNoHit) only act on living
            // targets.
            if (myMelee.invItem.meleeNoHit && !targetAgent.dead)
            {
                // The target's relationship record toward the attacker is looked up by UID.
                Relationship relationship = targetAgent.relationships.RelDic[myMelee.agent.UID];
                // A tool works when the target cannot see the attacker behind it, is asleep, or
                // the user is an NPC. The super special glove works regardless.
                if (!targetAgent.movement.HasLOSObjectBehind(myMelee.agent) || targetAgent.sleeping || myMelee.agent.isPlayer == 0 || (myMelee.invItem.invItemName == "StealingGlove" && myMelee.agent.superSpecialAbility))
                {
                    canHitMore = false;
                    switch (myMelee.invItem.invItemName)
                    {
                        case "ChloroformHankie":
                            if (!fromClient)
                            {
                                HitAftermath(hitObject, fromClient, targetAgent, myMelee.invItem.invItemName);
                            }
                            break;
                        case "StealingGlove":
                            if (myMelee.agent.superSpecialAbility)
                            {
                                HitAftermath(hitObject, fromClient, targetAgent, myMelee.invItem.invItemName);
                                break;
                            }
                            // Normal glove use needs 360-degree sight of the target. The helper
                            // point is then moved 0.64 units to the target's local left, and the
                            // theft fails if that point is inside a wall and the target is awake.
                            if (myMelee.agent.movement.HasLOSObject(targetAgent, "360", false, true))
                            {
                                targetAgent.agentHelperTr.localPosition = new Vector3(-0.64f, 0f, 0f);
                            }
                            else
                            {
                                break;
                            }
                            if (!gc.tileInfo.IsOverlapping(targetAgent.agentHelperTr.position, "Wall") || targetAgent.sleeping)
                            {
                                if (!fromClient)
                                {
                                    HitAftermath(hitObject, fromClient, targetAgent, myMelee.invItem.invItemName);
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // A failed glove attempt on a target that is neither aligned nor submissive
                    // turns it hateful; the server also makes a noise at the attacker.
                    if (myMelee.invItem.invItemName == "StealingGlove" && relationship.relType != "Aligned" && relationship.relType != "Submissive" && myMelee.agent.movement.HasLOSObject(targetAgent, "360", false, true) && !fromClient)
                    {
                        HitAftermath(hitObject, fromClient, targetAgent, "StealingGloveFail");
                    }
                    if (gc.serverPlayer)
                    {
                        gc.spawnerMain.SpawnNoise(myMelee.agent.tr.position, 0f, null, null, myMelee.agent);
                    }
                }
                // Runs after either branch above, so hankie or handcuff use on a target that is
                // neither aligned nor submissive also makes that target hateful.
                if ((myMelee.invItem.invItemName == "ChloroformHankie" || myMelee.invItem.invItemName == "Handcuffs") && relationship.relType != "Aligned" && relationship.relType != "Submissive" && !fromClient)
                {
                    HitAftermath(hitObject, fromClient, targetAgent, "ChloroformHankieFail");
                }
            }
            // Tools never deal damage, and aligned targets are not hit.
            canHit = !myMelee.invItem.meleeNoHit && myMelee.agent.DontHitAlignedCheck(targetAgent);
            if (!canHit)
            {
                return;
            }
            // The target's own hitbox now ignores this weapon and the attacker's sprite, so a
            // simultaneous swing back does not also register.
            targetAgent.melee.meleeHitbox.objectList.Add(base.gameObject);
            targetAgent.melee.meleeHitbox.objectList.Add(myMelee.agent.spr.gameObject);
            if (myMelee.agent.zombified && targetAgent.isPlayer == 0)
            {
                targetAgent.zombieWhenDead = true;
            }
            // With the FleshFeast trait, a local player heals 3 for hitting a living human NPC
            // that is not a zombie.
            if (targetAgent.isPlayer == 0 && myMelee.agent.isPlayer != 0 && !targetAgent.dead && targetAgent.agentName != "Zombie" && !targetAgent.inhuman && myMelee.agent.localPlayer && myMelee.agent.statusEffects.hasTrait("FleshFeast"))
            {
                myMelee.agent.statusEffects.ChangeHealth(3f);
            }
            targetAgent.Damage(myMelee, fromClient);
            // Single player only, with the cinematic slow-motion setting on: a kill has a 25%
            // chance to slow time briefly.
            if (targetAgent.justDied && myMelee.agent.isPlayer > 0 && !gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionCinematic && gc.percentChance(25))
            {
                gc.StartCoroutine(gc.SetSecondaryTimeScale(0.1f, 0.13f));
            }
            // Knockback is 0 after a sleep kill, 80 for an already dead body, 0 for a vanished
            // target, and otherwise 20 per damage point. Example: 7 damage gives 140.
            float knockForce = 0f;
            if (myMelee.successfullySleepKilled)
            {
                knockForce = 0f;
            }
            else if ((targetAgent.dead && !targetAgent.justDied) || targetAgent.disappeared)
            {
                knockForce = ((!targetAgent.disappeared) ? 80 : 0);
            }
            else
            {
                knockForce = (float)targetAgent.damagedAmount * 20f;
            }
            // The position is stored before knockback moves the target, to send with the network
            // command.
            Vector3 targetPosition = targetAgent.tr.position;
            if (!targetAgent.disappeared && !fromClient)
            {
                targetAgent.movement.KnockBackBullet(myMelee.meleeContainerTr.gameObject, knockForce, true, myMelee.agent);
            }
            // A client pushes the target itself, pauses its network sync, and sends the server a
            // knock destination. The destination is found by aligning the helper transform with
            // the melee container, moving it 10 units along local y, and then restoring it.
            if (!gc.serverPlayer && myMelee.agent.localPlayer)
            {
                myMelee.agent.objectMultPlayfield.TempDisableNetworkTransform(targetAgent);
                Quaternion savedRotation = myMelee.meleeHelperTr.localRotation;
                myMelee.meleeHelperTr.rotation = myMelee.meleeContainerTr.rotation;
                myMelee.meleeHelperTr.position = myMelee.meleeContainerTr.position;
                myMelee.meleeHelperTr.localPosition = new Vector3(myMelee.meleeHelperTr.localPosition.x, myMelee.meleeHelperTr.localPosition.y + 10f, myMelee.meleeHelperTr.localPosition.z);
                Vector3 knockToPosition = myMelee.meleeHelperTr.position;
                myMelee.meleeHelperTr.localPosition = Vector3.zero;
                myMelee.meleeHelperTr.localRotation = savedRotation;
                myMelee.agent.objectMult.CallCmdMeleeHitAgent(targetAgent.objectNetID, knockToPosition, (int)knockForce, targetPosition);
            }
            else if (gc.multiplayerMode && gc.serverPlayer)
            {
                myMelee.agent.objectMult.CallRpcMeleeHitObjectFake(targetAgent.objectNetID);
            }
            // Shake strength is 15 per damage point. A kill clamps it to 160–500 and a hit to
            // 0–500. Example: 8 damage gives 120, or 160 on a kill; 40 damage gives 600, clamped
            // to 500.
            if ((myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer) || (targetAgent.isPlayer > 0 && targetAgent.localPlayer))
            {
                if (targetAgent.justDied)
                {
                    gc.ScreenShake(0.25f, Mathf.Clamp(15 * targetAgent.damagedAmount, 160, 500), Vector2.zero, myMelee.agent);
                }
                else
                {
                    gc.ScreenShake(0.2f, Mathf.Clamp(15 * targetAgent.damagedAmount, 0, 500), Vector2.zero, myMelee.agent);
                }
            }
            gc.alienFX.PlayerHitEnemy(myMelee.agent);
            // Restarting these cooldowns marks the attacker as having just landed a melee hit.
            myMelee.agent.combat.meleeJustHitCooldown = myMelee.agent.combat.meleeJustHitTimeStart;
            myMelee.agent.combat.meleeJustHitCloseCooldown = myMelee.agent.combat.meleeJustHitCloseTimeStart;
            // Noise is made on the server only, and not after a sleep kill.
            if (gc.serverPlayer && !myMelee.successfullySleepKilled)
            {
                gc.spawnerMain.SpawnNoise(tr.position, 1f, null, null, myMelee.agent);
            }
            MeleeHitEffect(hitObject);
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, Mathf.Clamp((float)targetAgent.damagedAmount / 100f + 0.05f, 0f, 0.25f), Mathf.Clamp((float)targetAgent.damagedAmount / 132f + 0.05f, 0f, 0.2f));
            if (gc.levelType == "Tutorial")
            {
                gc.tutorial.MeleeTarget(targetAgent);
            }
        }
        else if (hitObject.CompareTag("ItemImage"))
        {
            // A client's view of another agent's swing on an item only plays effects.
            objectList.Add(hitObject);
            Item item = hitObject.transform.parent.GetComponent<Item>();
            if (!gc.serverPlayer && !myMelee.agent.localPlayer)
            {
                FakeHit(hitObject);
                return;
            }
            // Items just spilled or linked to an object, items out of sight, and no-damage tools
            // are ignored.
            if (item.justSpilled || myMelee.invItem.meleeNoHit || !(item.itemObject == null) || !HasLOSMelee(item))
            {
                return;
            }
            Vector3 itemPosition = item.tr.position;
            if (!fromClient)
            {
                // Items are pushed with a fixed force of 250, sent as the same value in the client
                // command.
                item.movement.KnockBackBullet(myMelee.meleeContainerTr.gameObject, 250f, true, myMelee.agent);
            }
            item.Damage(myMelee, fromClient);
            if (item.invItem.reactOnTouch)
            {
                item.TouchMe(myMelee.agent);
            }
            item.thrower = myMelee.agent;
            item.StartCoroutine(item.HitCauserCoroutine(myMelee.agent));
            if (gc.serverPlayer && !myMelee.successfullySleepKilled)
            {
                gc.spawnerMain.SpawnNoise(tr.position, 1f, null, null, myMelee.agent);
            }
            if (item.startingOwner != 0 && gc.serverPlayer)
            {
                gc.OwnCheck(myMelee.agent, hitObject.transform.parent.gameObject, "Normal", 1);
            }
            // The struck item stops colliding with the attacker's body and item colliders, so it
            // flies off without bumping into them.
            Physics2D.IgnoreCollision(item.myCollider2D, myMelee.agent.myCollider2D, true);
            Physics2D.IgnoreCollision(item.myCollider2D, myMelee.agent.agentItemCollider, true);
            MeleeHitEffect(hitObject);
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, Mathf.Clamp((float)myMelee.invItem.meleeDamage / 100f + 0.05f, 0f, 0.25f), Mathf.Clamp((float)myMelee.invItem.meleeDamage / 132f + 0.05f, 0f, 0.2f));
            // Same client knock-destination method as for agents, with item network sync paused.
            if (!gc.serverPlayer && myMelee.agent.localPlayer)
            {
                myMelee.agent.objectMultPlayfield.TempDisableNetworkTransform(item);
                Quaternion savedRotation = myMelee.meleeHelperTr.localRotation;
                myMelee.meleeHelperTr.rotation = myMelee.meleeContainerTr.rotation;
                myMelee.meleeHelperTr.position = myMelee.meleeContainerTr.position;
                myMelee.meleeHelperTr.localPosition = new Vector3(myMelee.meleeHelperTr.localPosition.x, myMelee.meleeHelperTr.localPosition.y + 10f, myMelee.meleeHelperTr.localPosition.z);
                Vector3 itemKnockToPosition = myMelee.meleeHelperTr.position;
                myMelee.meleeHelperTr.localPosition = Vector3.zero;
                myMelee.meleeHelperTr.localRotation = savedRotation;
                myMelee.agent.objectMult.CallCmdMeleeHitItem(item.objectNetID, itemKnockToPosition, 250, itemPosition);
            }
        }
        else if (hitObject.CompareTag("MeleeHitbox"))
        {
            // Weapon-on-weapon clash: both agents are knocked apart, weapons wear by 5, a fist
            // meeting a real weapon costs the fist holder 1 health, and knock-weapon traits may
            // disarm NPCs.
            objectList.Add(hitObject);
            Melee otherMelee = hitObject.GetComponent<MeleeHitbox>().myMelee;
            // The hankie and the glove never clash on either side.
            if (myMelee.invItem.invItemName == "StealingGlove" || myMelee.invItem.invItemName == "ChloroformHankie" || otherMelee.invItem.invItemName == "StealingGlove" || otherMelee.invItem.invItemName == "ChloroformHankie")
            {
                return;
            }
            Agent otherAgent = hitObject.GetComponent<MeleeHitbox>().myMelee.agent;
            // Skipped when this peer does not own the outcome: an NPC against a remote player on
            // the server, an NPC against a non-local agent on a client, or a remote player against
            // a non-local agent on a client. Aligned pairs are skipped too.
            if ((gc.serverPlayer && myMelee.agent.isPlayer == 0 && otherAgent.isPlayer > 0 && !otherAgent.localPlayer) || (!gc.serverPlayer && myMelee.agent.isPlayer == 0 && !otherAgent.localPlayer) || (!gc.serverPlayer && myMelee.agent.isPlayer > 0 && !myMelee.agent.localPlayer && !otherAgent.localPlayer) || !myMelee.agent.DontHitAlignedCheck(otherAgent))
            {
                return;
            }
            if (myMelee.agent == otherAgent)
            {
                return;
            }
            // Agents at sprite scale 3 or at 0.34 and below never clash.
            if (myMelee.agent.agentSpriteTransform.localScale.x == 3f || otherAgent.agentSpriteTransform.localScale.x == 3f)
            {
                return;
            }
            if (!(myMelee.agent.agentSpriteTransform.localScale.x > 0.34f) || !(otherAgent.agentSpriteTransform.localScale.x > 0.34f) || myMelee.invItem.meleeNoHit || !HasLOSMelee(otherMelee.agent))
            {
                return;
            }
            // Each side now ignores the other's hitbox and body for the rest of the swing, so the
            // clash does not also count as a body hit.
            otherMelee.meleeHitbox.objectList.Add(base.gameObject);
            objectList.Add(otherAgent.spr.gameObject);
            otherMelee.meleeHitbox.objectList.Add(myMelee.agent.spr.gameObject);
            // Test-only damage values set knock strength without dealing damage.
            int myDamage = myMelee.agent.FindDamageTestOnly(hitObject.GetComponent<MeleeHitbox>().myMelee);
            int otherDamage = otherAgent.FindDamageTestOnly(myMelee);
            int myKnockForce = 0;
            int otherKnockForce = 0;
            // A lunging opponent pushes with 200, since 300 is clamped to the 100–200 range.
            // Otherwise push is 10 per damage point, clamped: 5 gives 100, 15 gives 150, 30 gives
            // 200.
            if (otherMelee.specialLunge)
            {
                myKnockForce = Mathf.Clamp(300, 100, 200);
            }
            else
            {
                myKnockForce = Mathf.Clamp(myDamage * 10, 100, 200);
            }
            // For forwarded clashes the other agent's force stays 0 and its knockback is skipped
            // below.
            if (myMelee.specialLunge && !fromClient)
            {
                otherKnockForce = Mathf.Clamp(300, 100, 200);
            }
            else if (!fromClient)
            {
                otherKnockForce = Mathf.Clamp(otherDamage * 10, 100, 200);
            }
            Vector3 otherPosition = otherAgent.tr.position;
            bool doKnockBack = true;
            // The server does not knock a pair made of a remote player and an NPC, leaving it to
            // the player's client.
            if (gc.multiplayerMode && gc.serverPlayer)
            {
                if (otherAgent.isPlayer != 0 && !otherAgent.localPlayer && myMelee.agent.isPlayer == 0)
                {
                    doKnockBack = false;
                }
                if (myMelee.agent.isPlayer != 0 && !myMelee.agent.localPlayer && otherAgent.isPlayer == 0)
                {
                    doKnockBack = false;
                }
            }
            if (doKnockBack)
            {
                myMelee.agent.movement.KnockBackBullet(otherMelee.meleeContainerTr.gameObject, myKnockForce, true, otherMelee.agent);
                if (!fromClient)
                {
                    otherAgent.movement.KnockBackBullet(myMelee.meleeContainerTr.gameObject, otherKnockForce, true, myMelee.agent);
                }
            }
            // On a client the locally owned side of the clash computes the knock destination from
            // its own melee and sends it to the server.
            if (!gc.serverPlayer)
            {
                Agent localAgent = null;
                Agent remoteAgent = null;
                if (myMelee.agent.localPlayer)
                {
                    localAgent = myMelee.agent;
                    remoteAgent = otherAgent;
                }
                else if (otherAgent.localPlayer)
                {
                    localAgent = otherAgent;
                    remoteAgent = myMelee.agent;
                }
                if (localAgent != null)
                {
                    localAgent.objectMultPlayfield.TempDisableNetworkTransform(remoteAgent);
                    Quaternion savedRotation = localAgent.melee.meleeHelperTr.localRotation;
                    localAgent.melee.meleeHelperTr.rotation = localAgent.melee.meleeContainerTr.rotation;
                    localAgent.melee.meleeHelperTr.position = localAgent.melee.meleeContainerTr.position;
                    localAgent.melee.meleeHelperTr.localPosition = new Vector3(localAgent.melee.meleeHelperTr.localPosition.x, localAgent.melee.meleeHelperTr.localPosition.y + 10f, localAgent.melee.meleeHelperTr.localPosition.z);
                    Vector3 knockToPosition = localAgent.melee.meleeHelperTr.position;
                    Debug.Log("MeleeHitMelee KnockToPosition: " + knockToPosition + " - " + otherPosition);
                    localAgent.melee.meleeHelperTr.localPosition = Vector3.zero;
                    localAgent.melee.meleeHelperTr.localRotation = savedRotation;
                    localAgent.objectMult.CallCmdMeleeHitMelee(remoteAgent.objectNetID, knockToPosition, myKnockForce, otherPosition);
                }
            }
            else if (gc.multiplayerMode && gc.serverPlayer)
            {
                myMelee.agent.objectMult.CallRpcMeleeHitObjectFake(otherAgent.objectNetID);
            }
            // Between non-ghosts, a real weapon against a fist marks the fist holder as hit by the
            // other agent and takes 1 health from them.
            if (!myMelee.agent.ghost && !otherAgent.ghost)
            {
                if (myMelee.agent.inventory.equippedWeapon.invItemName != "Fist" && otherAgent.inventory.equippedWeapon.invItemName == "Fist")
                {
                    otherAgent.lastHitByAgent = myMelee.agent;
                    otherAgent.justHitByAgent2 = myMelee.agent;
                    otherAgent.lastHitByAgent = myMelee.agent;
                    otherAgent.deathMethodItem = myMelee.agent.inventory.equippedWeapon.invItemName;
                    otherAgent.deathMethodObject = myMelee.agent.inventory.equippedWeapon.invItemName;
                    otherAgent.deathMethod = myMelee.agent.inventory.equippedWeapon.invItemName;
                    otherAgent.deathKiller = myMelee.agent.agentName;
                    // The health loss is applied by clients, by the server for its local player,
                    // or for NPC attackers.
                    if (!gc.serverPlayer || myMelee.agent.localPlayer || myMelee.agent.isPlayer == 0)
                    {
                        if (myMelee.agent.zombified && otherAgent.isPlayer == 0)
                        {
                            otherAgent.zombieWhenDead = true;
                        }
                        otherAgent.statusEffects.ChangeHealth(-1f);
                    }
                }
                else if (myMelee.agent.inventory.equippedWeapon.invItemName == "Fist" && otherAgent.inventory.equippedWeapon.invItemName != "Fist")
                {
                    myMelee.agent.lastHitByAgent = otherAgent;
                    myMelee.agent.justHitByAgent2 = otherAgent;
                    myMelee.agent.lastHitByAgent = otherAgent;
                    otherAgent.deathMethodItem = myMelee.agent.inventory.equippedWeapon.invItemName;
                    otherAgent.deathMethodObject = myMelee.agent.inventory.equippedWeapon.invItemName;
                    myMelee.agent.deathMethod = otherAgent.inventory.equippedWeapon.invItemName;
                    myMelee.agent.deathKiller = otherAgent.agentName;
                    if (!gc.serverPlayer || myMelee.agent.localPlayer || myMelee.agent.isPlayer == 0)
                    {
                        if (otherAgent.zombified && myMelee.agent.isPlayer == 0)
                        {
                            myMelee.agent.zombieWhenDead = true;
                        }
                        myMelee.agent.statusEffects.ChangeHealth(-1f);
                    }
                }
            }
            myMelee.agent.inventory.DepleteMelee(5);
            otherAgent.inventory.DepleteMelee(5);
            MeleeHitEffect(hitObject);
            if ((myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer) || (otherMelee.agent.isPlayer > 0 && otherMelee.agent.localPlayer))
            {
                gc.ScreenShake(0.2f, 80f, Vector2.zero, myMelee.agent);
                gc.FreezeFrames(1);
            }
            gc.alienFX.BlockAttack(myMelee.agent);
            gc.alienFX.BlockAttack(otherMelee.agent);
            if (!myMelee.agent.inhuman && !otherMelee.agent.inhuman)
            {
                gc.EnforcerAlertAttack(myMelee.agent, otherMelee.agent, 7.4f);
                gc.EnforcerAlertAttack(otherMelee.agent, myMelee.agent, 7.4f);
            }
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, Mathf.Clamp((float)myMelee.invItem.meleeDamage / 100f + 0.05f, 0f, 0.25f), Mathf.Clamp((float)myMelee.invItem.meleeDamage / 132f + 0.05f, 0f, 0.2f));
            myMelee.agent.combat.meleeJustBlockedCooldown = myMelee.agent.combat.meleeJustBlockedTimeStart;
            otherAgent.combat.meleeJustBlockedCooldown = otherAgent.combat.meleeJustBlockedTimeStart;
            if (gc.serverPlayer)
            {
                gc.spawnerMain.SpawnNoise(tr.position, 1f, null, null, myMelee.agent);
            }
            if (myMelee.hitParticlesTr != null && myMelee.meleeContainerTr != null)
            {
                gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", myMelee.hitParticlesTr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
            }
            // With a knock-weapon trait, the server may disarm an NPC opponent holding a real
            // weapon. KnockWeapons always succeeds; ChanceToKnockWeapons rolls a luck-adjusted
            // chance from a base of 15%.
            if (myMelee.agent.statusEffects.hasTrait("ChanceToKnockWeapons") || myMelee.agent.statusEffects.hasTrait("KnockWeapons"))
            {
                if (gc.serverPlayer && otherAgent.isPlayer == 0 && otherAgent.inventory.equippedWeapon.invItemName != "Fist")
                {
                    int knockChance = 15;
                    bool alwaysKnock = myMelee.agent.statusEffects.hasTrait("KnockWeapons");
                    if (!alwaysKnock)
                    {
                        knockChance = myMelee.agent.DetermineLuck(15, "ChanceToKnockWeapons", true);
                    }
                    if (gc.percentChance(knockChance) || alwaysKnock)
                    {
                        // The weapon is removed from the inventory and dropped at the hitbox's
                        // position, with status text and a buff notice.
                        InvItem droppedItem = otherAgent.inventory.FindItem(otherAgent.inventory.equippedWeapon.invItemName);
                        otherAgent.inventory.DestroyItem(droppedItem);
                        gc.spawnerMain.SpillItem(tr.position, droppedItem);
                        gc.spawnerMain.SpawnStatusText(otherAgent, "OutOfAmmo", droppedItem.invItemRealName);
                        if (!gc.serverPlayer)
                        {
                            otherAgent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", droppedItem.invItemRealName, myMelee.agent.objectNetID);
                        }
                        otherAgent.statusEffects.CreateBuffText("DroppedWeapon");
                    }
                }
            }
            // The reverse disarm check runs only if the opponent has one of the traits.
            if (!otherAgent.statusEffects.hasTrait("ChanceToKnockWeapons") && !otherAgent.statusEffects.hasTrait("KnockWeapons"))
            {
                return;
            }
            if (gc.serverPlayer && myMelee.agent.isPlayer == 0 && myMelee.agent.inventory.equippedWeapon.invItemName != "Fist")
            {
                int otherKnockChance = 15;
                bool otherAlwaysKnock = otherAgent.statusEffects.hasTrait("KnockWeapons");
                if (!otherAlwaysKnock)
                {
                    otherKnockChance = otherAgent.DetermineLuck(15, "ChanceToKnockWeapons", true);
                }
                if (gc.percentChance(otherKnockChance) || otherAgent.statusEffects.hasTrait("KnockWeapons"))
                {
                    InvItem myDroppedItem = myMelee.agent.inventory.FindItem(myMelee.agent.inventory.equippedWeapon.invItemName);
                    myMelee.agent.inventory.DestroyItem(myDroppedItem);
                    gc.spawnerMain.SpillItem(tr.position, myDroppedItem);
                    gc.spawnerMain.SpawnStatusText(myMelee.agent, "OutOfAmmo", myDroppedItem.invItemRealName);
                    if (!gc.serverPlayer && myMelee.agent.isPlayer != 0)
                    {
                        myMelee.agent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", myDroppedItem.invItemRealName, myMelee.agent.objectNetID);
                    }
                    myMelee.agent.statusEffects.CreateBuffText("DroppedWeapon", myMelee.agent.objectNetID);
                }
            }
        }
        else if (hitObject.CompareTag("BulletHitbox"))
        {
            // Bullet hitboxes are only recorded, so they are not handled again this swing.
            objectList.Add(hitObject);
        }
        else
        {
            if (!hitObject.CompareTag("Wall"))
            {
                return;
            }
            objectList.Add(hitObject);
            // One wall per swing unless a large agent's swing reopens it; tools never damage
            // walls.
            if (hitWall || myMelee.invItem.meleeNoHit)
            {
                return;
            }
            hitWall = true;
            bool destroyedWall = false;
            int wallDamage = myMelee.agent.FindDamage(myMelee, true, fromClient);
            // Agents scaled above 1 on x deal 200 to walls. Walls other than steel or glass clear
            // hitWall so the same swing can break more.
            if (myMelee.agent.agentSpriteTransform.localScale.x > 1f)
            {
                wallDamage = 200;
                TileData tileData = gc.tileInfo.GetTileData(hitObject.transform.position);
                if (tileData.wallMaterial != wallMaterialType.Steel && tileData.wallMaterial != wallMaterialType.Glass)
                {
                    hitWall = false;
                }
                if (hitWall2 == 0)
                {
                    hitWall2 = 1;
                }
            }
            if (wallDamage >= 30)
            {
                TileData tileData2 = gc.tileInfo.GetTileData(hitObject.transform.position);
                // Wood breaks at 30, normal walls at 50, and 200 breaks anything but steel.
                // Example: 40 damage breaks wood but not a normal wall.
                if ((tileData2.wallMaterial == wallMaterialType.Wood && wallDamage >= 30) || (tileData2.wallMaterial == wallMaterialType.Normal && wallDamage >= 50) || (wallDamage == 200 && tileData2.wallMaterial != wallMaterialType.Steel))
                {
                    // The attacker is recorded before the tile is destroyed.
                    Door.freerAgent = myMelee.agent;
                    gc.tileInfo.DestroyWallTileAtPosition(hitObject.transform.position.x, hitObject.transform.position.y, true, myMelee.agent);
                    gc.audioHandler.Play(myMelee.agent, "WallDestroy");
                    if (hitObject.name.Contains("Glass"))
                    {
                        gc.audioHandler.Play(myMelee.agent, "WindowDamage");
                    }
                    // The wall's layer is changed before its graph update is reapplied, so
                    // pathfinding sees the opening.
                    hitObject.layer = 1;
                    hitObject.GetComponent<GraphUpdateScene>().Apply();
                    if (myMelee.agent.isPlayer > 0 && myMelee.agent.localPlayer)
                    {
                        gc.stats.AddToStat(myMelee.agent, "Destruction", 1);
                    }
                    gc.ScreenShake(0.25f, 160f, Vector2.zero, myMelee.agent);
                    // A large swing freezes only on its first destroyed wall; ordinary swings
                    // freeze on every destroyed wall.
                    if (hitWall2 == 1)
                    {
                        gc.FreezeFrames(3);
                        hitWall2 = 2;
                    }
                    else if (wallDamage != 200)
                    {
                        gc.FreezeFrames(3);
                    }
                    destroyedWall = true;
                }
            }
            if (myMelee.hitParticlesTr != null && myMelee.meleeContainerTr != null)
            {
                gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", myMelee.hitParticlesTr.position, myMelee.meleeContainerTr.eulerAngles.z - 90f);
            }
            if (!myMelee.successfullySleepKilled)
            {
                gc.spawnerMain.SpawnNoise(myMelee.agent.tr.position, 1f, null, null, myMelee.agent);
            }
            // Ownership is checked only when a wall actually broke.
            if (destroyedWall && myMelee.agent != null)
            {
                gc.OwnCheck(myMelee.agent, hitObject, "Normal", 0);
            }
            gc.audioHandler.Play(myMelee.agent, "BulletHitWall");
            // Wall rumble uses the weapon's base damage. Example: 10 gives 0.15 and about 0.126.
            gc.playerControl.Vibrate(myMelee.agent.isPlayer, Mathf.Clamp((float)myMelee.invItem.meleeDamage / 100f + 0.05f, 0f, 0.25f), Mathf.Clamp((float)myMelee.invItem.meleeDamage / 132f + 0.05f, 0f, 0.2f));
            if (!gc.serverPlayer && myMelee.agent.localPlayer)
            {
                myMelee.agent.objectMult.CallCmdMeleeHitWall(hitObject.transform.position);
            }
        }
    }

    /// <summary>
    /// Per-frame upkeep called from outside. During an attack it resizes the collider with the
    /// weapon, and in multiplayer it ages the fake-hit timers.
    /// </summary>
    public void MeleeHitboxUpdate()
    {
        if (myMelee.attackAnimPlaying)
        {
            Vector3 localScale = myMelee.tr.localScale;
            // Example: melee scale 2 by 1.5 gives a 0.32 by 0.24 collider.
            boxCollider2D.size = new Vector2(boxColliderDefaultSizeX * localScale.x, boxColliderDefaultSizeY * localScale.y);
            boxCollider2D.offset = new Vector2(boxColliderDefaultOffsetX * localScale.x, boxColliderDefaultOffsetY * localScale.y);
        }
        // Timers count down only in multiplayer, so in single player entries stay in the list.
        if (!gc.multiplayerMode || myMelee.recentFakeHitObjects.Count <= 0)
        {
            return;
        }
        // Expired objects are gathered first so removal does not disturb the countdown loop.
        List<GameObject> list = new List<GameObject>();
        for (int i = 0; i < myMelee.recentFakeHitObjects.Count; i++)
        {
            myMelee.recentFakeHitObjectTimers[i] -= Time.deltaTime;
            if (myMelee.recentFakeHitObjectTimers[i] <= 0f)
            {
                list.Add(myMelee.recentFakeHitObjects[i]);
            }
        }
        // Removing the same index from both lists keeps objects and timers paired. Each expired
        // entry removes the first matching object, which can be an older duplicate.
        for (int j = 0; j < list.Count; j++)
        {
            for (int k = 0; k < myMelee.recentFakeHitObjects.Count; k++)
            {
                if (list[j] == myMelee.recentFakeHitObjects[k])
                {
                    myMelee.recentFakeHitObjects.RemoveAt(k);
                    myMelee.recentFakeHitObjectTimers.RemoveAt(k);
                    break;
                }
            }
        }
    }
}
