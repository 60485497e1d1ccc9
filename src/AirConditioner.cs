/*
 * Lets an agent pour a syringe, cocktail or drug consumable into an air conditioner, which loads
 * it into every gas vent in the same starting chunk and then triggers those vents. Interact
 * refuses if a gas already exists for this chunk or if the agent carries no usable item. Otherwise
 * the InsertItem button leads to ShowUseOn, UseItemOnObject starts a two-second operation, and
 * FinishedOperating consumes one item and calls CreateGas. Only the server player writes vent
 * contents. Clients forward the item name and contents as an object action, and ObjectAction
 * rebuilds an InvItem from them and calls CreateGas.
 */
using UnityEngine;
using UnityEngine.Networking;

public class AirConditioner : ObjectReal
{
    /// <summary>
    /// Called by both Awake and RecycleAwake, so a pooled instance gets the same flags as a fresh
    /// one.
    /// </summary>
    public void SetVars()
    {
        shiftTowardWalls = true;
        destroyIfBetweenWalls = true;
        pickUppable = true;
        NetworkdamageThreshold = 30;
        customShadow = true;
        breakForAthleteQuest = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
    }

    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    protected override void Start()
    {
        base.Start();
        StartCoroutine(RemoveIfNextToObject());
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        // One gas per chunk: any Gas that shares this object's startingChunk ends the interaction
        // before the broken check or the item check runs.
        for (int j = 0; j < gc.gasesList.Count; j++)
        {
            Gas gas = gc.gasesList[j];
            if (startingChunk == gas.startingChunk)
            {
                interactingAgent.SayDialogue("AlreadyGassing");
                StopInteraction();
                return;
            }
        }
        if (!isBroken())
        {
            bool hasItem = false;
            // Uses the same test as playerHasUsableItem, and one matching inventory item is enough
            // to show the buttons.
            for (int j = 0; j < interactingAgent.inventory.InvItemList.Count; j++)
            {
                if (playerHasUsableItem(interactingAgent.inventory.InvItemList[j]))
                {
                    hasItem = true;
                    break;
                }
            }
            if (hasItem)
            {
                ShowObjectButtons();
            }
            else
            {
                interactingAgent.SayDialogue("CantUseAirConditioner");
                StopInteraction();
            }
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        buttons.Add("InsertItem");
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        switch (buttonText)
        {
            case "InsertItem":
                ShowUseOn("InsertItem");
                break;
            default:
                StopInteraction();
                break;
        }
    }

    /// <summary>
    /// Receives the request that CreateGas sends from clients. myAction carries the item name and
    /// extraString the syringe or cocktail contents, so a fresh InvItem is rebuilt from them before
    /// CreateGas runs on this side.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if (!noMoreObjectActions)
        {
            InvItem item = new InvItem();
            item.invItemName = myAction;
            // Drug consumables are sent without contents, so nothing is added for them.
            if (extraString != string.Empty && extraString != null)
            {
                item.contents.Add(extraString);
            }
            item.SetupDetails();
            CreateGas(item);
        }
        // Reset on both paths so that a skipped action does not also suppress the next one.
        noMoreObjectActions = false;
    }

    public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
    {
        // Accepts the same item kinds as playerHasUsableItem. A matching item used with a
        // combineType other than Combine still returns true, but no operation starts.
        if (item.invItemName == "Syringe" || item.invItemName == "Cocktail" || (item.itemType == "Consumable" && item.Categories.Contains("Drugs")))
        {
            if (combineType == "Combine")
            {
                StartCoroutine(Operating(interactingAgent, item, 2f, true, "Polluting"));
            }
            return true;
        }
        return false;
    }

    public override bool playerHasUsableItem(InvItem myItem)
    {
        if (myItem.invItemName == "Syringe" || myItem.invItemName == "Cocktail" || (myItem.itemType == "Consumable" && myItem.Categories.Contains("Drugs")))
        {
            return true;
        }
        return false;
    }

    public override void FinishedOperating()
    {
        // Runs when the two-second Polluting operation ends: it removes one unit of the item, then
        // passes that same item to CreateGas.
        operatingAgent.inventory.SubtractFromItemCount(operatingItem, 1);
        CreateGas(operatingItem);
        gc.OwnCheck(operatingAgent, go);
        operatingAgent.skillPoints.AddPoints("PoisonAirPoints");
        StopInteraction();
    }

    public void CreateGas(InvItem item)
    {
        if (gc.serverPlayer)
        {
            // Every GasVent in this object's starting chunk gets the payload. Syringes and
            // cocktails add their first contents entry, so contents[0] must exist, and are stored
            // as the vent's syringe; drug consumables add their statusEffect.
            for (int j = 0; j < gc.objectRealList.Count; j++)
            {
                ObjectReal objectReal = gc.objectRealList[j];
                if (objectReal.objectName == "GasVent" && startingChunk == objectReal.startingChunk)
                {
                    GasVent gasVent = (GasVent)objectReal;
                    if (item.invItemName.Contains("Syringe") || item.invItemName == "Cocktail")
                    {
                        gasVent.contents.Add(item.contents[0]);
                        gasVent.syringe = item;
                    }
                    else if (item.itemType == "Consumable" && item.Categories.Contains("Drugs"))
                    {
                        gasVent.contents.Add(item.statusEffect);
                    }
                }
            }
            // The linked vents are switched only after all of them have been loaded.
            SwitchLinkOperate("GasVents", null, interactingAgent);
            gc.unlocks.DoUnlockProgress("Scientist", "Agent");
        }
        else
        {
            // Clients send the item name and, for syringes and cocktails, the first contents
            // entry, which ObjectAction on the server turns back into an item.
            if (item.invItemName.Contains("Syringe") || item.invItemName == "Cocktail")
            {
                interactingAgent.objectMult.ObjectAction(objectNetID, item.invItemName, item.contents[0]);
            }
            else if (item.itemType == "Consumable" && item.Categories.Contains("Drugs"))
            {
                interactingAgent.objectMult.ObjectAction(objectNetID, item.invItemName);
            }
            gc.unlocks.DoUnlockProgress("Scientist", "Agent");
        }

        PlayAnim("MachineOperate", interactingAgent);
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // Smaller hits go only through base handling. A single hit at or above damageThreshold
        // (30, from SetVars) destroys the object.
        if (damageAmount >= (float)damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    private void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result = false;
        bool result2 = base.OnSerialize(writer, forceAll);
        // No fields of its own are synced, so the result is only the base result.
        return result | result2;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
