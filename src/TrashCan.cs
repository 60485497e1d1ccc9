/*
 * Breakable container that shows its chest contents when interacted with. It cannot be interacted
 * with on the HomeBase level. SetVars runs for fresh and recycled instances alike, and Start
 * launches RemoveIfNextToObject. A single hit of 5 or more destroys it.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.AI;

public class TrashCan : ObjectReal {
    private GameObject astar;
    
    public void SetVars(){
        shiftTowardWalls = true;
        destroyIfBetweenWalls = true;
        chestMoneyTier = 1;
        chestReal = true;
        NetworkdamageThreshold = 5;
        pickUppable = true;
        customShadow = true;
        // Checked in SetVars, so a recycled can re-reads the current level type.
        if(gc.levelType == "HomeBase"){
            Networkinteractable = false;
        }
        itemObjectStatusEffect = "Poisoned";
        breakForAthleteQuest = true;
    }

    public override void RevertAllVars(){
        base.RevertAllVars();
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
        StartCoroutine(RemoveIfNextToObject());
    }

    public override void Interact(Agent agent){
        base.Interact(agent);
        ShowChest();
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount){
        base.DamagedObject(damagerObject, damageAmount);
        // With a threshold of 5, any single hit of 5 or more destroys the can.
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
