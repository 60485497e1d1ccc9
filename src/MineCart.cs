/*
 * Moves a hazard cart in a straight line along one axis, resets it to its synced start point after
 * it passes a fixed x bound, and damages, knocks back or destroys what it hits. Awake and
 * RecycleAwake set its flags through SetVars; Start records originalPosition on the server and
 * attaches a Danger area through dangerHelper that pathfinding and nearby agents react to. Every
 * ObjectUpdate advances the cart and, on the server, freezes or releases agents inside that area
 * via MustStop. Clients ask the server for its x once loading ends, and originalPosition travels
 * with the object's network state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;

public class MineCart : ObjectReal
{

    /// <summary>
    /// Stores the collider's size, offset and enabled state as they are here, before Start replaces
    /// the offset and size.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.SetVars();
        this.dangerHelper = this.tr.Find("DangerHelper").GetComponent<PlayfieldObject>();
        this.objectCollider = this.tr.Find("ObjectColliderChild").GetComponent<BoxCollider2D>();
        this.originalBoxColliderSize = this.objectCollider.size;
        this.originalBoxColliderOffset = this.objectCollider.offset;
        this.originalBoxColliderActive = this.objectCollider.enabled;
    }

    /// <summary>
    /// Reuse from a pool reruns SetVars and re-enables the collider, which a previous use may have
    /// disabled.
    /// </summary>
    public override void RecycleAwake()
    {
        base.RecycleAwake();
        this.SetVars();
        this.objectCollider.enabled = true;
    }

    /// <summary>
    /// Flag set shared by Awake and RecycleAwake. 30 is the hazard damage and 50 the threshold that
    /// DamagedObject compares each single hit against, with accumulation turned off.
    /// </summary>
    public void SetVars()
    {
        this.shiftTowardWalls = true;
        this.faceAwayFromWalls = true;
        this.fourDirection = true;
        this.Networkinteractable = false;
        this.hazardType = "NoFlee";
        this.fireDoesntDestroy = true;
        this.NetworkhazardDamage = 30;
        this.damageOnTouch = true;
        this.NetworkdamageThreshold = 50;
        this.NetworkdamageAccumulates = false;
        this.noInterest = true;
        this.agentsCanMove = true;
        this.collidersDontDisappear = true;
        this.importantToClient = true;
        this.mustDestroyNotRecycle = true;
        this.movingObject = true;
        this.usingObjectColliderChild = true;
        // The list is static, so each cart that runs SetVars replaces the one list every cart
        // reads, dropping any hit cooldowns still pending.
        MineCart.recentlyHitAgents = new List<Agent>();
        this.ambientAudio = "MineCart";
        this.specialCaseAmbient = true;
        this.hasUpdate = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        string text = string.Empty;
        this.NetworkoriginalPosition = Vector3.zero;
        this.myBlocker = null;
        this.pathingHelperOriginalPos = Vector3.zero;
        this.dangerHelperOriginalPos = Vector3.zero;
        // Stopping coroutines ends pending RecentlyHit timers as well as any wait for ambient
        // audio or recalibration.
        base.StopAllCoroutines();
    }

    protected override void Start()
    {
        base.Start();
        // Only the server records the start point; clients receive it through the synced
        // originalPosition.
        if (this.gc.serverPlayer)
        {
            this.NetworkoriginalPosition = this.tr.position;
        }
        // ObjectUpdate reads only movementDirection, so changing it steers the cart without
        // touching direction.
        this.movementDirection = this.direction;
        if (this.gc.serverPlayer)
        {
            this.SetupDanger();
        }
        // Runs after SetupDanger, so on the server this offset replaces the -0.06 offset
        // SetupDanger sets.
        this.objectCollider.offset = new Vector2(0f, 0.05f);
        this.objectCollider.size = new Vector2(0.4f, 0.42f);
        base.StartCoroutine(this.WaitToStartAmbientAudio());
        if (!this.gc.serverPlayer)
        {
            // Clients keep their own start position and have only x corrected later.
            base.StartCoroutine(this.RecalibratePositionAfterLoad());
            return;
        }
    }

    /// <summary>
    /// Waits until the game controller reports loading fully done, then sends the
    /// "RecalibratePosition" action through the local player, which reaches the server's
    /// ObjectAction.
    /// </summary>
    private IEnumerator RecalibratePositionAfterLoad()
    {
        while (!this.gc.loadCompleteReally)
        {
            yield return null;
        }
        this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "RecalibratePosition");
        yield break;
    }

    /// <summary>
    /// Server side of the position handshake: replies with its current x as the float argument of
    /// "RecalibratePositionBack".
    /// </summary>
    public void RecalibratePosition()
    {
        if (this.gc.serverPlayer)
        {
            this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "RecalibratePositionBack", this.tr.position.x);
        }
    }

    /// <summary>
    /// Routes the two recalibration actions after the base class sees them; noMoreObjectActions
    /// skips this routing for one call and is cleared at the end whether or not it was set.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if (!this.noMoreObjectActions && myAction != null)
        {
            if (!(myAction == "RecalibratePosition"))
            {
                if (myAction == "RecalibratePositionBack")
                {
                    this.RecalibratePositionBack(extraFloat);
                }
            }
            else
            {
                this.RecalibratePosition();
            }
        }
        this.noMoreObjectActions = false;
    }

    /// <summary>
    /// Client side of the handshake: overwrites x only and keeps local y and z, so a cart moving N
    /// or S gets no correction from it.
    /// </summary>
    public void RecalibratePositionBack(float newPos)
    {
        if (!this.gc.serverPlayer)
        {
            this.tr.position = new Vector3(newPos, this.tr.position.y, this.tr.position.z);
        }
    }

    /// <summary>
    /// Server-only setup of the danger area placed at dangerHelper, which UpdateDanger, DangerOff
    /// and ObjectUpdate later reach through dangerHelper.danger.
    /// </summary>
    public void SetupDanger()
    {
        Danger danger = this.gc.spawnerMain.SpawnDanger(this.dangerHelper, "FireSpewer", "Varied");
        float num = 23f;
        float y = 2f;
        // For E or W the box becomes 23 by 2 and the helper is pushed ahead by half the length
        // less 0.64: with num 23 it moves 10.86 units, so the box spans from 0.64 behind its old
        // spot to 22.36 ahead. Other directions keep the spawned size and position.
        if (this.direction == "E")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(num, y);
            this.dangerHelper.tr.localPosition = new Vector3(this.dangerHelper.tr.localPosition.x + num / 2f - 0.64f, this.dangerHelper.tr.localPosition.y, this.dangerHelper.tr.localPosition.z);
        }
        else if (this.direction == "W")
        {
            danger.GetComponent<BoxCollider2D>().size = new Vector2(num, y);
            this.dangerHelper.tr.localPosition = new Vector3(this.dangerHelper.tr.localPosition.x - num / 2f + 0.64f, this.dangerHelper.tr.localPosition.y, this.dangerHelper.tr.localPosition.z);
        }
        this.objectCollider.offset = new Vector2(0f, -0.06f);
        // UpdateDanger sets a penalty of 100000 and starts the spawner's after-load coroutine; the
        // lines after it set the penalty to 0, apply, refresh tile penalties at the danger and
        // apply again with tag 0.
        this.UpdateDanger();
        danger.noFlee = true;
        danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
        danger.GetComponent<GraphUpdateScene>().Apply();
        this.gc.tileInfo.RefreshPenalties(this.dangerHelper.danger.tr.position);
        danger.GetComponent<GraphUpdateScene>().setTag = 0;
        danger.GetComponent<GraphUpdateScene>().Apply();
        // The helper's world position is kept in dangerHelperOriginalPos, and the danger is moved
        // onto the helper with curPosition matched to it.
        this.dangerHelperOriginalPos = this.dangerHelper.transform.position;
        danger.tr.position = this.dangerHelper.tr.position;
        danger.curPosition = danger.tr.position;
    }

    /// <summary>
    /// Server-only teardown of the danger: every agent sprite still inside first has its forced
    /// stop and forced run cleared, since ObjectUpdate stops releasing agents once there is no
    /// danger. The agent is found two parents above the sprite collider.
    /// </summary>
    public void DangerOff()
    {
        if (this.gc.serverPlayer)
        {
            for (int i = 0; i < this.dangerHelper.danger.colliderList.Count; i++)
            {
                if (this.dangerHelper.danger.colliderList[i] != null && this.dangerHelper.danger.colliderList[i].CompareTag("AgentSprite"))
                {
                    Agent component = this.dangerHelper.danger.colliderList[i].transform.parent.transform.parent.GetComponent<Agent>();
                    component.SetTempDontMove(false);
                    component.SetTempRun(false, 0f);
                }
            }
            this.dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
            this.dangerHelper.danger.GetComponent<GraphUpdateScene>().Apply();
            this.gc.tileInfo.RefreshPenalties(this.dangerHelper.danger.tr.position);
            this.dangerHelper.danger.DestroyMe(false);
        }
    }

    private void UpdateDanger()
    {
        this.dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
        base.StartCoroutine(this.gc.spawnerMain.UpdateDangerAfterLoad(this.dangerHelper.danger));
    }

    /// <summary>
    /// Decides whether an agent touching the danger is held still; fleeing agents and ghosts never
    /// are. For an E or W cart the test is on y: an agent within 0.5 of the cart's y gives false,
    /// otherwise true when the agent and its agentHelper lie on opposite sides of the cart's y.
    /// Example: cart at y 10, agent at 8, helper at 10.6 gives true; helper at 9 gives false. N and
    /// S carts use the same test on x.
    /// </summary>
    public bool MustStop(Agent myAgent)
    {
        if (myAgent.mostRecentGoal == "Flee" || myAgent.mostRecentGoal == "FleeDanger" || myAgent.ghost)
        {
            return false;
        }
        this.SetMustStopAgentHelperPos(myAgent, this.direction);
        Vector3 position = myAgent.agentHelperTr.position;
        Vector3 position2 = myAgent.tr.position;
        this.curPosition = this.tr.position;
        if (!(this.direction == "N") && !(this.direction == "S"))
        {
            if (this.curPosition.y - position2.y <= 0.5f && this.curPosition.y - position2.y >= -0.5f)
            {
                return false;
            }
            if (position.y > this.curPosition.y && position2.y < this.curPosition.y)
            {
                return true;
            }
            if (position.y < this.curPosition.y && position2.y > this.curPosition.y)
            {
                return true;
            }
        }
        else
        {
            if (this.curPosition.x - position2.x <= 0.5f && this.curPosition.x - position2.x >= -0.5f)
            {
                return false;
            }
            if (position.x > this.curPosition.x && position2.x < this.curPosition.x)
            {
                return true;
            }
            if (position.x < this.curPosition.x && position2.x > this.curPosition.x)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sets rePath on every agent whose pathing value is 1, so their pathfinding recalculates.
    /// </summary>
    public void ChangePathing()
    {
        for (int i = 0; i < this.gc.agentList.Count; i++)
        {
            if (this.gc.agentList[i].pathing == 1)
            {
                this.gc.agentList[i].pathfindingAI.rePath = true;
            }
        }
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
    }

    public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
    {
        base.ObjectCollide(collidingObject, isTrigger);
        this.MyCollision(collidingObject);
    }

    /// <summary>
    /// Walls are passed on as null, and MyCollision returns at once on null, so wall contact does
    /// nothing here beyond the base class.
    /// </summary>
    public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
    {
        base.ObjectCollideWall(collidingObject, isTrigger);
        this.MyCollision(null);
    }

    /// <summary>
    /// Handles contact by tag. Real objects are handled only on the server: floor objects get the
    /// collision passed back to them, and otherwise either the other object or the cart itself is
    /// destroyed.
    /// </summary>
    public void MyCollision(PlayfieldObject collidingObject)
    {
        bool flag = false;
        if (collidingObject == null)
        {
            return;
        }
        if (collidingObject.CompareTag("ObjectReal"))
        {
            bool flag2 = true;
            ObjectReal objectReal = (ObjectReal)collidingObject;
            if (!this.gc.serverPlayer || objectReal.notRealObject)
            {
                return;
            }
            if (objectReal.OnFloor)
            {
                objectReal.ObjectCollide(this, false);
                return;
            }
            // The cart loses to anything that can't be destroyed and to anything with a threshold
            // of 30 or more that doesn't accumulate, except a Window. Example: a non-accumulating
            // object with threshold 40 destroys the cart; one with threshold 20 is destroyed.
            if (objectReal.cantBeDestroyed)
            {
                flag2 = false;
            }
            else if (objectReal.damageThreshold >= 30 && !objectReal.damageAccumulates && collidingObject.objectName != "Window")
            {
                flag2 = false;
            }
            if (flag2)
            {
                objectReal.DestroyMeGeneric(this);
            }
            else
            {
                this.DestroyMeGeneric(this);
            }
        }
        else if (collidingObject.CompareTag("Agent"))
        {
            Agent agent = (Agent)collidingObject;
            // Each machine damages only agents it owns: the server skips other players' agents but
            // handles non-player agents and its own player, and a client handles only its local
            // player.
            if (this.gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer)
            {
                return;
            }
            if (!this.gc.serverPlayer && !agent.localPlayer)
            {
                return;
            }
            // An agent hit within the last second is skipped, since contact keeps firing while the
            // cart overlaps it; RecentlyHit holds the entry for that second.
            if (MineCart.recentlyHitAgents.Contains(agent))
            {
                return;
            }
            if (!agent.objectAgent && !agent.disappeared && !agent.ghost && !agent.hologram)
            {
                agent.Damage(this);
                agent.movement.KnockBack(base.gameObject, 200f, this);
                this.gc.audioHandler.Play(agent, "MeleeHitAgentLarge");
                base.StartCoroutine(this.RecentlyHit(agent));
                return;
            }
        }
        else if (collidingObject.CompareTag("Item"))
        {
            // Items are damaged and knocked back only on the server, with no cooldown.
            Item item = (Item)collidingObject;
            if (!this.gc.serverPlayer)
            {
                return;
            }
            item.Damage(this);
            item.movement.KnockBack(base.gameObject, 200f, this);
            this.gc.audioHandler.Play(item, "BulletHitWall");
            return;
        }
        if (flag)
        {
            if (this.movementDirection == "N")
            {
                this.movementDirection = "S";
                return;
            }
            if (this.movementDirection == "S")
            {
                this.movementDirection = "N";
                return;
            }
            if (this.movementDirection == "E")
            {
                this.movementDirection = "W";
                return;
            }
            if (this.movementDirection == "W")
            {
                this.movementDirection = "E";
                return;
            }
        }
    }

    /// <summary>
    /// Adds the agent to the shared list for one second, then removes it. If the coroutine is
    /// stopped, as by StopAllCoroutines in RevertAllVars, the agent stays listed until SetVars
    /// replaces the list.
    /// </summary>
    private IEnumerator RecentlyHit(Agent myAgent)
    {
        MineCart.recentlyHitAgents.Add(myAgent);
        yield return new WaitForSeconds(1f);
        MineCart.recentlyHitAgents.Remove(myAgent);
        yield break;
    }

    /// <summary>
    /// DamagedObject here destroys the cart when one hit reaches damageThreshold, which SetVars
    /// sets to 50.
    /// </summary>
    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= this.damageThreshold)
        {
            this.DestroyMe(damagerObject);
        }
    }

    /// <summary>
    /// Runs each frame on every machine, moving the cart at 10 units per second along
    /// movementDirection. z is set to -2 plus y/1000, so at y 5 z becomes -1.995.
    /// </summary>
    public override void ObjectUpdate()
    {
        Vector3 position = this.tr.position;
        float num = 0f;
        string text = this.movementDirection;
        if (text != null)
        {
            if (!(text == "N"))
            {
                if (!(text == "S"))
                {
                    if (!(text == "E"))
                    {
                        if (text == "W")
                        {
                            num = position.x - Time.deltaTime * 10f;
                            this.tr.position = new Vector3(num, position.y, -2f + position.y * 100f / 100000f);
                        }
                    }
                    else
                    {
                        num = position.x + Time.deltaTime * 10f;
                        this.tr.position = new Vector3(num, position.y, -2f + position.y * 100f / 100000f);
                    }
                }
                else
                {
                    num = position.y - Time.deltaTime * 10f;
                    this.tr.position = new Vector3(position.x, num, -2f + num * 100f / 100000f);
                }
            }
            else
            {
                num = position.y + Time.deltaTime * 10f;
                this.tr.position = new Vector3(position.x, num, -2f + num * 100f / 100000f);
            }
        }
        // Bounds use the position read before this frame's step. An E cart at or past x 115.2, or
        // a W cart at or below about -12.8, goes back to originalPosition and any fire on it is
        // destroyed; N and S carts have no bound here.
        if (this.movementDirection == "E")
        {
            if (position.x >= 115.2f)
            {
                this.tr.position = this.originalPosition;
                if (this.fire != null)
                {
                    this.fire.DestroyMe();
                }
            }
        }
        else if (this.movementDirection == "W" && position.x <= -12.799999f)
        {
            this.tr.position = this.originalPosition;
            if (this.fire != null)
            {
                this.fire.DestroyMe();
            }
        }
        // Server only: each frame every agent sprite inside the danger is held or released
        // according to MustStop, and agentsCanMove is set false while a danger exists.
        if (this.gc.serverPlayer)
        {
            if (!this.destroyed && !this.destroying && this.dangerHelper.danger != null)
            {
                List<Collider2D> colliderList = this.dangerHelper.danger.colliderList;
                for (int i = 0; i < colliderList.Count; i++)
                {
                    Collider2D collider2D = colliderList[i];
                    if (collider2D != null && collider2D.CompareTag("AgentSprite"))
                    {
                        Agent agent = collider2D.GetComponent<ObjectSprite>().agent;
                        if (this.MustStop(agent))
                        {
                            agent.SetTempDontMove(true);
                        }
                        else
                        {
                            agent.SetTempDontMove(false);
                        }
                    }
                }
                this.agentsCanMove = false;
            }
        }
    }

    /// <summary>
    /// forceAll writes originalPosition after the base data; otherwise the dirty bits are always
    /// written, followed by originalPosition when its bit is set. OnDeserialize must read in
    /// exactly this order.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            writer.Write(this.originalPosition);
            return true;
        }
        bool flag = false;
        if ((this.syncVarDirtyBits & 1048576U) != 0U)
        {
            if (!flag)
            {
                writer.WritePackedUInt32(this.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(this.originalPosition);
        }
        if (!flag)
        {
            writer.WritePackedUInt32(this.syncVarDirtyBits);
        }
        // Returns true when this class wrote the position or the base reports a change.
        return flag || result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            this.originalPosition = reader.ReadVector3();
            return;
        }
        // Reads the dirty bits written by OnSerialize and reads the vector only when the bit used
        // by NetworkoriginalPosition is set.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            this.originalPosition = reader.ReadVector3();
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// Setting through this property marks originalPosition dirty with its bit so the next
    /// OnSerialize sends it; assigning the field directly, as OnDeserialize does, doesn't.
    /// </summary>
    public Vector3 NetworkoriginalPosition
    {
        get
        {
            return this.originalPosition;
        }
        [param: In]
        set
        {
            this.SetSyncVar<Vector3>(value, ref this.originalPosition, 1048576U);
        }
    }

    /// <summary>
    /// Point the cart returns to after passing its bound; set by the server in Start.
    /// </summary>
    [SyncVar]
    public Vector3 originalPosition;

    public Vector3 pathingHelperOriginalPos;

    public Vector3 dangerHelperOriginalPos;

    /// <summary>
    /// Direction ObjectUpdate moves in, copied from direction in Start; null or any other value
    /// means no movement.
    /// </summary>
    private string movementDirection;

    public bool agentsCanMove;

    private GameObject myBlocker;

    /// <summary>
    /// Agents hit in the last second, shared by all carts, so one agent is not hit by two carts
    /// within that second either.
    /// </summary>
    public static List<Agent> recentlyHitAgents;

}
