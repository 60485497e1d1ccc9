/*
 * Lets an agent pollute nearby water by putting a syringe, cocktail or drug consumable into the
 * pump. Interact checks the inventory for a usable item and opens the "InsertItem" button. That
 * button leads to UseItemOnObject, which runs a two-second Operating coroutine that ends in
 * FinishedOperating. On the server, the item is spread into the single linked lake or into every
 * pool that FindPools collected for the pump's chunk. A client instead sends the item name and its
 * first content to ObjectAction, which rebuilds the item there and spreads it the same way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WaterPump : ObjectReal
{
    /// <summary>
    /// Single linked water body; when set, it takes precedence over lakeList in both ObjectAction
    /// and FinishedOperating.
    /// </summary>
    public Water lake;
    /// <summary>
    /// Pools sharing this pump's starting chunk, filled by FindPools only on level theme 4.
    /// </summary>
    public List<Water> lakeList = new List<Water>();

    //SETUP
    public WaterPump()
    {
    }

    /// <summary>
    /// Called from both Awake and RecycleAwake, so pooled pumps get the same flags as fresh ones;
    /// the damage threshold of 30 is what DamagedObject compares against.
    /// </summary>
    public void SetVars()
    {
        shiftTowardWalls = true;
        destroyIfBetweenWalls = true;
        pickUppable = true;
        NetworkdamageThreshold = 30;
        customShadow = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        lake = null;
        lakeList = new List<Water>();
        // Stops a FindPools or RemoveIfNextToObject coroutine still running from the object's
        // previous use before it is recycled.
        StopAllCoroutines();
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
        if (gc.levelTheme == 4)
        {
            // Pools are linked to the pump only on this level theme; elsewhere lakeList stays
            // empty and only lake can be polluted.
            StartCoroutine(FindPools());
        }
    }

    IEnumerator FindPools()
    {
        // Waits until level loading finishes so that watersList and each water's startingChunk are
        // filled in before matching.
        while (!gc.loadComplete)
        {
            yield return null;
        }
        int num = 0;
        while (num < gc.watersList.Count)
        {
            // Matching is by chunk, so every water in the pump's chunk is linked, whether there
            // are zero, one or several. Each matched water also gets a back-reference to this
            // pump.
            if (gc.watersList[num].startingChunk == startingChunk)
            {
                lakeList.Add(gc.watersList[num]);
                gc.watersList[num].waterPump = this;
            }
            num++;
        }
    }

    //INTERACTIONS
    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        if (!isBroken())
        {
            bool canInsert = false;
            // Stops at the first item playerHasUsableItem accepts; with an empty inventory, the
            // dialogue path runs and the interaction ends.
            for (int i = 0; i < interactingAgent.inventory.InvItemList.Count; i++)
            {
                if (playerHasUsableItem(interactingAgent.inventory.InvItemList[i]))
                {
                    canInsert = true;
                    break;
                }
            }
            if (canInsert)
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
        if (buttonText == "InsertItem")
        {
            ShowUseOn("InsertItem");
            return;
        }
        StopInteraction();
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if (!noMoreObjectActions)
        {
            // Rebuilds the polluting item from the name and optional first content that a client's
            // FinishedOperating sent. An empty or null content string adds no contents.
            InvItem invItem = new InvItem();
            invItem.invItemName = myAction;
            if (extraString != string.Empty && extraString != null)
            {
                invItem.contents.Add(extraString);
            }
            invItem.SetupDetails(true);
            if (lake != null)
            {
                lake.SpreadPoisonStart(invItem, false);
            }
            else if (lakeList.Count > 0)
            {
                for (int i = 0; i < lakeList.Count; i++)
                {
                    lakeList[i].SpreadPoisonStart(invItem, false);
                }
            }
            SpreadPoisonStart(invItem, false);
        }
        noMoreObjectActions = false;
    }

    public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
    {
        // Accepted items are the same as in playerHasUsableItem. True is returned for any accepted
        // item, but operating only starts when combineType is "Combine".
        if (item.invItemName == "Syringe" || item.invItemName == "Cocktail" || (item.itemType == "Consumable" && item.Categories.Contains("Drugs")))
        {
            if (combineType == "Combine")
            {
                StartCoroutine(Operating(interactingAgent, item, 2f, true, "PollutingWater"));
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
        // One unit of the item is used up before the branch, on server and client alike.
        operatingAgent.inventory.SubtractFromItemCount(operatingItem, 1);
        if (gc.serverPlayer)
        {
            if (lake != null)
            {
                lake.SpreadPoisonStart(operatingItem, false);
            }
            else if (lakeList.Count > 0)
            {
                for (int i = 0; i < lakeList.Count; i++)
                {
                    lakeList[i].SpreadPoisonStart(operatingItem, false);
                }
                // Only the lakeList branch spawns a chunk-sized "Water" danger. It is built from
                // the first pool and moved to the centre of the pump's real starting chunk.
                Danger danger = gc.spawnerMain.SpawnDanger(lakeList[0], "Water", "ChunkSize");
                danger.tr.position = startingChunkReal.transform.position;
                danger.curPosition = danger.tr.position;
            }
        }
        else if (operatingItem.invItemName.Contains("Syringe") || operatingItem.invItemName == "Cocktail")
        {
            // Syringe items send their first content along with the name so the receiver can
            // rebuild what is inside. Other drug consumables send only their name.
            interactingAgent.objectMult.ObjectAction(objectNetID, operatingItem.invItemName, operatingItem.contents[0]);
        }
        else if (operatingItem.itemType == "Consumable" && operatingItem.Categories.Contains("Drugs"))
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, operatingItem.invItemName);
        }
        SpreadPoisonStart(operatingItem, false);
        gc.OwnCheck(operatingAgent, go, "Normal", 0);
        gc.audioHandler.Play(this, "PolluteWater");
        StopInteraction();
    }

    /// <summary>
    /// Here this only plays the operating animation for the interacting agent; doClean is not read.
    /// </summary>
    public void SpreadPoisonStart(InvItem item, bool doClean)
    {
        if (item != null)
        {
            PlayAnim("MachineOperate", interactingAgent);
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // A single hit at or above the threshold destroys the pump, for example 30 or more with
        // the value from SetVars. Smaller hits leave it standing here.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        // The pump adds no synced fields of its own, so the result is only what the base class
        // wrote.
        bool flag = false;
        bool result = base.OnSerialize(writer, forceAll);
        return flag || result;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
