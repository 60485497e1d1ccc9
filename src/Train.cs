/*
 * Moves a train along one axis at a fixed speed and sends it back to a synced start position once
 * it passes an x bound. It also carries a long danger strip ahead of itself. The server records
 * the start position in a SyncVar and spawns the danger in Start. Clients, once loading finishes,
 * ask the server for its current x through the RecalibratePosition and RecalibratePositionBack
 * object actions. Each ObjectUpdate moves the train, then on the server uses MustStop to decide
 * which agents in the strip must hold still. Collisions go through MyCollision, where a shared
 * one-second list keeps an agent from being hit twice in a row.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Pathfinding;

public class Train : ObjectReal {
    /// <summary>
    /// Copy of direction taken in Start. ObjectUpdate, WaitToChangeSprite and MyCollision read this
    /// copy, so changing direction after Start does not change the motion.
    /// </summary>
    private string movementDirection;
    public bool agentsCanMove;
    private GameObject myBlocker;
    /// <summary>
    /// Where the train is put back after passing either x bound. The server sets it in Start
    /// through NetworkoriginalPosition so the value reaches clients through OnSerialize.
    /// </summary>
    [SyncVar]
    public Vector3 originalPosition;
    public Vector3 pathingHelperOriginalPos;
    public Vector3 dangerHelperOriginalPos;
    /// <summary>
    /// Static, so every Train shares it and an agent just hit by one train is also skipped by the
    /// others for that second. Each SetVars call replaces it with a new list.
    /// </summary>
    public static List<Agent> recentlyHitAgents;
    
	public void SetVars(){
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection = true;
        Networkinteractable = false;
        hazardType = "NoFlee";
        fireDoesntDestroy = true;
        NetworkhazardDamage = 30;
        damageOnTouch = true;
        // DamageAccumulates is off, so DamagedObject destroys the train only when a single hit
        // reaches 50.
        NetworkdamageThreshold = 50;
        NetworkdamageAccumulates = false;
        noInterest = true;
        agentsCanMove = true;
        collidersDontDisappear = true;
        importantToClient = true;
        movingObject = true;
        usingObjectColliderChild = true;
        recentlyHitAgents = new List<Agent>();
        ambientAudio = "Train";
        specialCaseAmbient = true;
        hasUpdate = true;
        mustDestroyNotRecycle = true;

        // The lighting coroutine only starts when the level uses lighting at all.
        if(gc.lightingType != "None"){
		    StartCoroutine(SetLightingLater());
        }
    }

    /// <summary>
    /// Stopping all coroutines keeps a reused train from resuming the lighting, sprite or
    /// recalibration routines of its earlier life.
    /// </summary>
    public override void RevertAllVars(){
        base.RevertAllVars();
        NetworkoriginalPosition = Vector3.zero;
        myBlocker = null;
        pathingHelperOriginalPos = Vector3.zero;
        dangerHelperOriginalPos = Vector3.zero;
        StopAllCoroutines();
    }

    protected override void Awake(){
        base.Awake();
        SetVars();
        // Both children are found by name, so the prefab must contain them; a missing child makes
        // Find return null and the GetComponent call throw.
        dangerHelper = tr.Find("DangerHelper").GetComponent<PlayfieldObject>();
        objectCollider = tr.Find("ObjectColliderChild").GetComponent<BoxCollider2D>();
        // Saved here because Start and SetupDanger overwrite the collider's size and offset.
        originalBoxColliderSize = objectCollider.size;
        originalBoxColliderOffset = objectCollider.offset;
        originalBoxColliderActive = objectCollider.enabled;
	}

    public override void RecycleAwake(){
        base.RecycleAwake();
        SetVars();
        // Recycled trains may come back with the collider disabled, so it is switched on again.
        objectCollider.enabled = true;
    }

    /// <summary>
    /// Waits two frames. On clients it then polls until a child named LightReal(Clone) exists and
    /// takes it as lightReal; on the server lightReal must already be set by this point. It then
    /// shifts that light and spawns two more, at x+1.68 and x-1.86 on the same height.
    /// </summary>
    IEnumerator SetLightingLater(){
        yield return null;
        yield return null;
        if(!gc.serverPlayer){
            while(tr.Find("LightReal(Clone)") == null){
                yield return null;
            }
            lightReal = tr.Find("LightReal(Clone)").GetComponent<LightReal>();
        }
        lightReal.tr.localPosition = new Vector3(-0.24f, 0.24f);
        gc.spawnerMain.SpawnLightReal(new Vector3(tr.position.x + 1.68f, tr.position.y + 0.24f), this, 1);
        gc.spawnerMain.SpawnLightReal(new Vector3(tr.position.x - 1.86f, tr.position.y + 0.24f), this, 1);
	}

    protected override void Start(){
        base.Start();
        if(gc.serverPlayer){
            // Only the server writes the start position. The setter marks the dirty bit so clients
            // receive it.
            NetworkoriginalPosition = tr.position;
        }
        movementDirection = direction;

        if(gc.serverPlayer){
            SetupDanger();
        }
        // Runs after SetupDanger, so on the server this offset replaces the one SetupDanger sets.
        objectCollider.offset = new Vector2(0f, 0.05f);
        objectCollider.size = new Vector2(5.12f, 0.42f);

        StartCoroutine(WaitToStartAmbientAudio());
        StartCoroutine(WaitToChangeSprite());

        // Clients cannot trust their spawn x for a train that has been moving, so they ask the
        // server for it.
        if(!gc.serverPlayer){
            StartCoroutine(RecalibratePositionAfterLoad());
        }
    }

    /// <summary>
    /// Waits until the level is fully loaded, then sends RecalibratePosition to the server. The
    /// server answers each client with RecalibratePositionBack.
    /// </summary>
    IEnumerator RecalibratePositionAfterLoad(){
        while(!gc.loadCompleteReally){
            yield return null;
        }
        gc.playerAgent.objectMult.ObjectAction(objectNetID, "RecalibratePosition");
    }

    public void RecalibratePosition(){
        if(gc.serverPlayer){
            // Only x is sent back; y and z on the client stay as they are.
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "RecalibratePositionBack", tr.position.x);
        }
    }

    public void RecalibratePositionBack(float newPos){
        if(!gc.serverPlayer){
            tr.position = new Vector3(newPos, tr.position.y, tr.position.z);
        }
    }

    /// <summary>
    /// Only east-moving trains are mirrored. The loop waits for the shadow to exist so the sprite
    /// and the shadow flip together.
    /// </summary>
    IEnumerator WaitToChangeSprite(){
        if(movementDirection == "E"){
            while(objectShadow == null){
                yield return null;
            }
            spr.scale = new Vector3(-1, 1, 1);
            objectShadow.scale = new Vector3(-1, 1, 1);
        }
    }

    /// <summary>
    /// Spawns the strip's Danger at dangerHelper. For E and W it stretches the strip to 35 by 2 and
    /// shifts the helper by half the width minus 0.64. Example: moving E from local x 0, the centre
    /// goes to 16.86, so the strip spans about -0.64 to 34.36 ahead of the train. For N and S the
    /// size and place are left unchanged.
    /// </summary>
    public void SetupDanger(){
        Danger myDanger = gc.spawnerMain.SpawnDanger(dangerHelper, "FireSpewer", "Varied");
        float width = 35f;
        float height = 2f;
        if(direction == "N"){

        }else if(direction == "S"){

        }else if(direction == "E"){
            myDanger.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
            dangerHelper.tr.localPosition = new Vector3(dangerHelper.tr.localPosition.x + (width/2f) -0.64f,
                dangerHelper.tr.localPosition.y, dangerHelper.tr.localPosition.z);
        }else if(direction == "W"){
            myDanger.GetComponent<BoxCollider2D>().size = new Vector2(width, height);
            dangerHelper.tr.localPosition = new Vector3(dangerHelper.tr.localPosition.x - (width/2f) +0.64f,
                dangerHelper.tr.localPosition.y, dangerHelper.tr.localPosition.z);
        }
        objectCollider.offset = new Vector2(0f, -0.06f);
        UpdateDanger();
        myDanger.noFlee = true;
        myDanger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
        gc.tileInfo.RefreshPenalties(dangerHelper.danger.tr.position);
        myDanger.GetComponent<GraphUpdateScene>().setTag = 0;
        dangerHelperOriginalPos = dangerHelper.transform.position;
        // The danger is moved onto the helper and its curPosition is copied over, so its own
        // stored position matches where it now sits.
        myDanger.tr.position = dangerHelper.tr.position;
        myDanger.curPosition = myDanger.tr.position;
    }

    /// <summary>
    /// Server only. Every agent whose sprite is still inside the strip is released from
    /// TempDontMove and TempRun before the danger is destroyed, so none stays frozen. Null entries
    /// in the collider list are skipped. The Agent is found two parents above its sprite collider.
    /// </summary>
    public void DangerOff(){
        if(gc.serverPlayer){
            for(int i = 0; i < dangerHelper.danger.colliderList.Count; i++){
                if(dangerHelper.danger.colliderList[i] != null){
                    if(dangerHelper.danger.colliderList[i].CompareTag("AgentSprite")){
                        Agent theAgent = dangerHelper.danger.colliderList[i].transform.parent.transform.parent.GetComponent<Agent>();
                        theAgent.SetTempDontMove(false);
                        theAgent.SetTempRun(false, 0f);
                    }
                }
            }
            dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
            gc.tileInfo.RefreshPenalties(dangerHelper.danger.tr.position);
            dangerHelper.danger.DestroyMe(false);
        }
    }

    private void UpdateDanger(){
        // The large penalty makes pathfinding avoid the strip's area.
        dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
        StartCoroutine(gc.spawnerMain.UpdateDangerAfterLoad(dangerHelper.danger));
    }

    /// <summary>
    /// Fleeing agents and ghosts are never stopped. Otherwise it places the agent's helper for this
    /// direction and returns true when the agent and its helper lie on opposite sides of the
    /// train's axis. Agents within 0.5 of that axis are never stopped. Example: train at y 10,
    /// agent at y 9, helper at y 10.3 gives a difference of 1 with the two on opposite sides, so
    /// true. An agent at y 9.7 gives 0.3, so false.
    /// </summary>
    public bool MustStop(Agent myAgent){
        if(myAgent.mostRecentGoal == "Flee" || myAgent.mostRecentGoal == "FleeDanger" || myAgent.ghost){
            return false;
        }
        SetMustStopAgentHelperPos(myAgent, direction);
        Vector3 helperPos = myAgent.agentHelperTr.position;
        Vector3 agentPos = myAgent.tr.position;
        curPosition = tr.position;
        if(direction == "N" || direction == "S"){
            if(curPosition.x - agentPos.x > 0.5f || curPosition.x - agentPos.x < -0.5f){
                if(helperPos.x > curPosition.x && agentPos.x < curPosition.x){
                    return true;
                }else if(helperPos.x < curPosition.x && agentPos.x > curPosition.x){
                    return true;
                }
            }
        }else{
            if(curPosition.y - agentPos.y > 0.5f || curPosition.y - agentPos.y < -0.5f){
                if(helperPos.y > curPosition.y && agentPos.y < curPosition.y){
                    return true;
                }else if(helperPos.y < curPosition.y && agentPos.y > curPosition.y){
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Sets every agent whose pathing value is 1 to recompute its path.
    /// </summary>
    public void ChangePathing(){
        for(int i = 0; i < gc.agentList.Count; i++){
            if(gc.agentList[i].pathing == 1){
                gc.agentList[i].pathfindingAI.rePath = true;
            }
        }
    }

    public override void Interact(Agent agent){
        base.Interact(agent);
    }

    public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger){
        base.ObjectCollide(collidingObject, isTrigger);

        MyCollision(collidingObject);
    }

    public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger){
        base.ObjectCollideWall(collidingObject, isTrigger);
        MyCollision(null);
    }

    /// <summary>
    /// A null object means a wall, and no branch handles it. For objects, only the server acts.
    /// Floor objects get the collision passed back to them. Sturdy objects destroy the train
    /// instead of being destroyed: those that cannot be destroyed, and those with a threshold of 30
    /// or more that don't accumulate damage and aren't Windows. Example: a non-accumulating object
    /// with threshold 50 destroys the train, but a Window with the same values is destroyed.
    /// </summary>
    public void MyCollision(PlayfieldObject collidingObject){
        bool reverseMe = false;
        if(collidingObject == null){

        }else if(collidingObject.CompareTag("ObjectReal")){
            bool canDestroy = true;
            ObjectReal theObject = (ObjectReal)collidingObject;
            if(!gc.serverPlayer){
                return;
            }
            if(!theObject.notRealObject){
                if(theObject.OnFloor){
                    theObject.ObjectCollide(this, false);
                    return;
                }else{
                    if(theObject.cantBeDestroyed){
                        canDestroy = false;
                    }else if (theObject.damageThreshold >= 30 && !theObject.damageAccumulates && collidingObject.objectName != "Window"){
                        canDestroy = false;
                    }
                    if(canDestroy){
                        theObject.DestroyMeGeneric(this);
                    }else{
                        DestroyMeGeneric(this);
                    }
                }
            }
        }else if(collidingObject.CompareTag("Agent")){
            Agent theAgent = (Agent)collidingObject;
            // The server handles NPCs and its own player, and leaves remote players to their own
            // clients. A client handles only its local player.
            if(gc.serverPlayer){
                if(theAgent.isPlayer > 0 && !theAgent.localPlayer){
                    return;
                }
            }else if(!theAgent.localPlayer){
                return;
            }

            if(recentlyHitAgents.Contains(theAgent)){
                return;
            }
            // Object agents, vanished agents, ghosts and holograms pass through unharmed. Others
            // take damage, are knocked back with force 200, and are marked for one second.
            if(!theAgent.objectAgent && !theAgent.disappeared && !theAgent.ghost && !theAgent.hologram){
                theAgent.Damage(this);
                theAgent.movement.KnockBack(gameObject, 200f, this);
                gc.audioHandler.Play(theAgent, "MeleeHitAgentLarge");
                StartCoroutine(RecentlyHit(theAgent));
            }
        }else if(collidingObject.CompareTag("Item")){
            Item theItem = (Item)collidingObject;
            // Items are damaged and knocked back only on the server.
            if(!gc.serverPlayer){
                return;
            }
            theItem.Damage(this);
            theItem.movement.KnockBack(gameObject, 200f, this);
            gc.audioHandler.Play(theItem, "BulletHitWall");
        }

        if(reverseMe){
            if(movementDirection == "N"){
                movementDirection = "S";
            }else if(movementDirection == "S"){
                movementDirection = "N";
            }else if(movementDirection == "E"){
                movementDirection = "W";
            }else if(movementDirection == "W"){
                movementDirection = "E";
            }
        }
    }

    /// <summary>
    /// Keeps the agent in the shared list for one second, during which MyCollision ignores it.
    /// </summary>
    private IEnumerator RecentlyHit(Agent myAgent){
        recentlyHitAgents.Add(myAgent);
        yield return new WaitForSeconds(1f);
        recentlyHitAgents.Remove(myAgent);
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount){
        base.DamagedObject(damagerObject, damageAmount);
        if(damageAmount >= damageThreshold){
            DestroyMe(damagerObject);
        }
    }

    /// <summary>
    /// Moves 15 units per second along the travel axis. z is -2 plus y/1000, so depth follows
    /// height: at y 20, z is -1.98. N and S use the new y; E and W use the unchanged y.
    /// </summary>
    public override void ObjectUpdate(){
        Vector3 curTr = tr.position;
        float movementSpeed = 0;
        switch(movementDirection){
            case "N":
                movementSpeed = curTr.y + (Time.deltaTime * 15f);
                tr.position = new Vector3(curTr.x, movementSpeed, -2f + ((movementSpeed * 100) / 100000));
                break;
            case "S":
                movementSpeed = curTr.y - (Time.deltaTime * 15f);
                tr.position = new Vector3(curTr.x, movementSpeed, -2f + ((movementSpeed * 100) / 100000));
                break;
            case "E":
                movementSpeed = curTr.x + (Time.deltaTime * 15f);
                tr.position = new Vector3(movementSpeed, curTr.y, -2f + ((curTr.y * 100) / 100000));
                break;
            case "W":
                movementSpeed = curTr.x - (Time.deltaTime * 15f);
                tr.position = new Vector3(movementSpeed, curTr.y, -2f + ((curTr.y * 100) / 100000));
                break;
        }

        // Only E and W wrap. Past x 115.2 going E, or below about -12.8 going W, the train returns
        // to originalPosition, and any fire on it is destroyed.
        if(movementDirection == "E"){
            Vector3 curPos = tr.position;
            if(curPos.x >= 115.2f){
                tr.position = originalPosition;
                if(fire != null){
                    fire.DestroyMe();
                }
            }
        }else if(movementDirection == "W"){
            if(tr.position.x <= -12.799999f){
                tr.position = originalPosition;
                if(fire != null){
                    fire.DestroyMe();
                }
            }
        }

        // Each update re-decides, for every agent in the danger strip, whether it must stand
        // still; an agent that leaves the strip is released by the danger as it leaves.
        if(gc.serverPlayer && !destroyed && !destroying && dangerHelper.danger != null){
            for(int i = 0; i < dangerHelper.danger.colliderList.Count; i++){
                if(dangerHelper != null && dangerHelper.danger.colliderList[i] != null){
                    if(dangerHelper.danger.colliderList[i].CompareTag("AgentSprite")){
                        Agent theAgent = dangerHelper.danger.colliderList[i].transform.parent.transform.parent.GetComponent<Agent>();
                        if(MustStop(theAgent)){ // if something's in the way
                            theAgent.SetTempDontMove(true);
                        }else{
                            theAgent.SetTempDontMove(false);
                        }
                    }
                }
            }
            agentsCanMove = false;
        }
    }

    void UNetVersion(){}

    /// <summary>
    /// Writes through SetSyncVar, which marks dirty bit 1048576 so the next OnSerialize sends the
    /// value. Assigning originalPosition directly skips that.
    /// </summary>
    public Vector3 NetworkoriginalPosition {
        get { return originalPosition; }
        [param: In]
        set { SetSyncVar(value, ref originalPosition, 1048576u); }
    }

    /// <summary>
    /// The base data is written first. With forceAll only the vector follows. Otherwise the dirty
    /// mask is always written, followed by the vector when its bit is set, so OnDeserialize can
    /// read the mask in the same order.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll){
        bool flag;
        bool flag2 = base.OnSerialize(writer, forceAll);
        if(forceAll){
            writer.Write(originalPosition);
            return true;
        }
        flag = false;
        if((base.syncVarDirtyBits & 1048576u) != 0u){
            if(!flag){
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag = true;
            }
            writer.Write(originalPosition);
        }
        if(!flag){
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return flag || flag2;
    }

    /// <summary>
    /// Mirrors OnSerialize: initial state reads the vector; later updates read the mask and the
    /// vector only when its bit is set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState){
        base.OnDeserialize(reader, initialState);
        if(initialState){
            originalPosition = reader.ReadVector3();
            return;
        }
        int myInt = (int)reader.ReadPackedUInt32();
        if((myInt & 1048576) != 0){
            originalPosition = reader.ReadVector3();
        }
    }
}
