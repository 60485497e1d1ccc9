/*
 * Portable electronic machine that appears on the minimap. When interacted with and not broken, it
 * offers a TransformItem use-on prompt. Using a non-quest item on it with Combine destroys the
 * item and has the agent say the machine is broken. A single hit of 30 or more destroys it, and
 * being made non-functional turns its light off.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Transmogrifier : ObjectReal {
    protected override void Awake(){
        base.Awake();
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection = true;
        shiftAmountEW = 0.2f;
        shiftAmountN = 0.36f;
        NetworkdamageThreshold = 30;
        pickUppable = true;
        customShadow = true;
        electronic = true;
	}

    protected override void Start(){
        base.Start();
        MinimapDisplay();
    }

    public override void Interact(Agent agent){
        base.Interact(agent);
        if(!isBroken()){
            ShowUseOn("TransformItem");
        }
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject){
        base.MakeNonFunctional(damagerObject);
        // Acts only while still functional, so a repeat call does not destroy the light again.
        if(functional){
            Networkfunctional = false;
            DestroyLightReal();
        }
    }

    /// <summary>
    /// Returns true for any non-quest item, so the use counts as handled, but only the Combine type
    /// consumes it. Quest items are refused with false.
    /// </summary>
    public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType){
        if(!item.questItem){
            if(combineType == "Combine"){
                playerInvDatabase.DestroyItem(item);
                interactingAgent.Say("Looks like the machine is broken...");
                StopInteraction();
            }
            return true;
        }else{
            return false;
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount){
        base.DamagedObject(damagerObject, damageAmount);
        if(damageAmount >= damageThreshold){
            DestroyMe(damagerObject);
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
