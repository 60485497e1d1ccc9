/*
 * Floor trap door that opens a Hole beneath itself and closes it again after it has been open over
 * 2.5 seconds with nobody inside. It opens when triggered, when pressed after a 2-second hack from
 * a distance, or on a network request. Start spawns the Hole 0.24 below the door and keeps it
 * inactive. OpenTrapDoor activates the hole, spawns a Hole danger, tags the no-walk zone in the
 * pathfinding graph and makes pathing agents repath; CloseTrapDoor undoes each step. A client that
 * cannot open it locally forwards the request to the server, which opens it and tells the clients.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Pathfinding;

public class TrapDoor : ObjectReal {
    public Hole hole;
    public bool opened;
    public float openTime;

    public SwitchFloor switchFloor;

    public void SetVars(){
        OnFloor = true;

        Networkinteractable = false;
        bulletsCanPass = true;
        meleeCanPass = true;
        noInterest = true;
        mouseable = false;
        NetworkdamageAccumulates = false;
        noShadow = true;
        Networkhackable = true;
        NetworkfireProof = true;
        colliderSize = "Huge";
        NetworknoLight = true;
        needsObjectCollideStay = true;
        hasUpdate = true;
    }

    public override void RevertAllVars(){
        base.RevertAllVars();
        hole = null;
        opened = false;
        openTime = 0f;
    }

    protected override void Awake(){
        base.Awake();
        SetVars();
	}

    public override void RecycleAwake(){
        base.RecycleAwake();
        SetVars();
    }

    protected override void Start(){
        base.Start();
        Vector3 trapDoorPos = tr.position;
		Vector3 position = tr.position;
		trapDoorPos = new Vector3(position.x, tr.position.y - 0.24f, tr.position.z);
		// The hole is scaled 1.5 with a 1.12 square no-walk zone, and stays inactive until the
		// door opens.
		hole = gc.spawnerMain.SpawnHole(this, trapDoorPos, new Vector3(1.5f, 1.5f, 1f), Quaternion.identity);
		hole.noWalkZone.size = new Vector2(1.12f, 1.12f);
		hole.noWalkZone.GetComponent<MeshRenderer>().enabled = true;
		hole.noWalkZone.transform.localPosition = new Vector3(0f, 0f, 1f);
		hole.gameObject.SetActive(false);
		hole.trapDoor = this;
    }

    public override void Trap(Agent myAgent){
        base.Trap(myAgent);
        OpenTrapDoor(false, true, true);
    }

    public override void Interact(Agent agent){
        base.Interact(agent);
    }

    public override void InteractFar(Agent agent){
        base.InteractFar(agent);
        if(!isBroken()){
            // Starts a 2-second Hacking operation. FinishedOperating then shows the open button
            // when the agent is interacting from afar.
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
        }
    }

    public override void ObjectCollideStay(PlayfieldObject collidingObject, bool isTrigger){
        base.ObjectCollide(collidingObject, isTrigger);
        if(collidingObject.CompareTag("Agent")){
            Agent theAgent = (Agent)collidingObject;
            // Set on every frame of overlap, so the agent stays marked as over the hole while
            // standing on the door.
            theAgent.overHole = true;
        }
    }

    public override void ObjectExit(PlayfieldObject collidingObject, bool isTrigger){
        base.ObjectCollide(collidingObject, isTrigger);
        if(collidingObject.CompareTag("Agent")){
            Agent theAgent = (Agent)collidingObject;
            // Agents that already fell keep their over-hole state when they leave the door.
            if(!theAgent.fellInHole){
                theAgent.SetOverHole(false);
            }
        }
    }

    public override void DetermineButtons(){
        base.DetermineButtons();
        buttons.Add("OpenTrapDoor");
    }

    public override void FinishedOperating(){
        if(interactingAgent.interactionHelper.interactingFar){
            ShowObjectButtons();
        }
    }

    public override void PressedButton(string buttonText){
        base.PressedButton(buttonText);
        switch(buttonText){
            case "OpenTrapDoor":
                OpenTrapDoor(false, false, true);
                StopInteraction();
                break;
            default:
                StopInteraction();
                break;
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject){
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if(!noMoreObjectActions){
            switch(myAction){
                case "OpenTrapDoor":
                    // DoOnClients marks the server's broadcast, so the client opens locally
                    // without sending anything back. Any other request is a client asking the
                    // server, which opens with canSendCmd false to avoid an echo.
                    if(extraString == "DoOnClients"){
                        OpenTrapDoor(true, false, false);
                    }else{
                        OpenTrapDoor(false, false, false);
                    }
                    break;
            }
        }
        // Reset on every call, so a suppression only skips one action.
        noMoreObjectActions = false;
    }

    public void ChangePathing(){
        for(int i = 0; i < gc.agentList.Count; i++){
            if(gc.agentList[i].pathing == 1){
                gc.agentList[i].pathfindingAI.rePath = true;
            }
        }
    }

    /// <summary>
    /// Example: a client presses the button with false, false, true; it cannot open locally, so it
    /// sends a request. The server runs with false, false, false, opens, and broadcasts
    /// DoOnClients. Each client then runs with true, false, false and opens without sending. A Trap
    /// call passes justTriggered, so it opens on whichever machine ran it, and a client also sends
    /// the request.
    /// </summary>
    public void OpenTrapDoor(bool doOnClients, bool justTriggered, bool canSendCmd){
        if(!opened){
            if(gc.serverPlayer || doOnClients || justTriggered){
                // Restarts the close timer that ObjectUpdate counts.
                openTime = 0f;
                opened = true;
                Networkhackable = false;
                hole.gameObject.SetActive(true);
                gc.spawnerMain.SpawnDanger(hole, "Hole", "HoleSize");
                gc.audioHandler.Play(this, "TrapDoorClose");
                GameObject particle = gc.spawnerMain.SpawnParticleEffect("WallDestroyed", tr.position, 0f);
                particle.transform.localScale = new Vector3(5f, 5f, 5f);
                hole.danger.playfieldObject = hole;
                hole.danger.dangerType = "Hole";
                hole.danger.dangerTypeCode = dangerStatus.Hole;
                hole.danger.dangerSize = "HoleSize";
                hole.danger.dangerSizeCode = dangerSizeType.HoleSize;
                hole.noWalkZone.GetComponent<GraphUpdateScene>().setTag = 1;
                hole.noWalkZone.GetComponent<GraphUpdateScene>().Apply();
                hole.StartCoroutine(hole.HoleJustOpened());
                graphUpdateScene.Apply();
                ChangePathing();
                if(gc.serverPlayer){
                    gc.playerAgent.objectMult.ObjectAction(objectNetID, "OpenTrapDoor", "DoOnClients");
                }else if(canSendCmd){
                    gc.playerAgent.objectMult.ObjectAction(objectNetID, "OpenTrapDoor");
                }
            }else if(canSendCmd){
                gc.playerAgent.objectMult.ObjectAction(objectNetID, "OpenTrapDoor");
            }
        }
    }

    public void CloseTrapDoor(){
        opened = false;
        Networkhackable = true;
        // The penalty is zeroed and applied before the danger is destroyed, so the tiles lose its
        // pathfinding cost.
        hole.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
        hole.danger.GetComponent<GraphUpdateScene>().Apply();
        gc.tileInfo.RefreshPenalties(hole.danger.tr.position);
        hole.danger.DestroyMe(false);
        hole.gameObject.SetActive(false);
        gc.audioHandler.Play(this, "OperateTrapDoor");
        // Tag 0 makes the zone walkable again, and ChangePathing makes agents pick up the change.
        hole.noWalkZone.GetComponent<GraphUpdateScene>().setTag = 0;
        hole.noWalkZone.GetComponent<GraphUpdateScene>().Apply();
        graphUpdateScene.Apply();
        ChangePathing();
    }

    public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger){
        base.ObjectCollide(collidingObject, isTrigger);
    }

    public override void ObjectUpdate(){
        if(opened){
            openTime += Time.deltaTime;
            if(openTime > 2.5f){
                // Past 2.5 seconds the door is checked every frame and closes only once the hole
                // holds no agents.
                if(hole.agentsInHole == 0){
                    CloseTrapDoor();
                }
            }
        }
    }

    void UNetVersion(){}

    public override bool OnSerialize(NetworkWriter writer, bool forceAll){
        bool flag = false;
        bool flag2 = base.OnSerialize(writer, forceAll);
        return flag || flag2;
    }
    
    public override void OnDeserialize(NetworkReader reader, bool initialState){
        base.OnDeserialize(reader, initialState);
    }
}
