/*
 * Models a lockable treasure container that stays shut until one of several unlock routes clears
 * the synced locked flag. Close interaction offers buttons chosen from the agent's inventory. Far
 * interaction runs a hacking operation. Items used directly on the safe start the same flows. Each
 * unlock route ends in UnlockSafe, which clears locked and hackable, and most routes then call
 * ShowChest and TreasureBonus. A single hit heavy enough destroys the safe and pays the bonus to
 * the last hitter. The locked flag is replicated through Networklocked and the
 * OnSerialize/OnDeserialize pair.
 */
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Networking;

public class Safe : ObjectReal { 

    /// <summary>
    /// Replicated field. Change it through Networklocked so SetSyncVar marks it dirty; assigning
    /// the field directly raises no dirty bit.
    /// </summary>
    [SyncVar]
    public bool locked = true;

    /// <summary>
    /// Set to null in both SetVars and RevertAllVars; nothing else in this class assigns it.
    /// </summary>
    public Agent distributedKey = null;

    public Safe () {//Constructor
    }

    /// <summary>
    /// Fixed per-type settings, run from both Awake and RecycleAwake so a recycled safe is set up
    /// the same as a fresh one. The damageThreshold of 100 is what DamagedObject compares single
    /// hits against.
    /// </summary>
    public void SetVars ()
	{
		shiftTowardWalls = true;

        faceAwayFromWalls = true;

        fourDirection = true;

        shiftAmountN = 0.36f;

        chestMoneyTier = 3;

        distributedKey = null;

        chestReal = true;

        NetworkfireProof = true;

        NetworkdamageAccumulates = false;

        NetworkcantMakeFollowersAttack = true;

        NetworkdamageThreshold = 100;

        chestType = "Treasure";

        Networkhackable = true;

        customShadow = true;

        electronic = true;
    }

    /// <summary>
    /// Adds to the base reset so a recycled safe starts locked again. It goes through Networklocked
    /// so clients receive the change.
    /// </summary>
    public override void RevertAllVars()
    {
        base.RevertAllVars();

        Networklocked = true;

        distributedKey = null;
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

    protected override void Start ()
	{ 
        base.Start();

        MinimapDisplay();
    }
    
	/// <summary>
	/// A locked safe shows the buttons built by DetermineButtons. An unlocked one opens at once and
	/// pays the treasure bonus to the interacting agent.
	/// </summary>
	public override void Interact (Agent agent)
	{//This is called by the agent operating this object after the agent's navigation has ended.
        base.Interact(agent);

        if (locked == true)
        {
            ShowObjectButtons();
        }

        else
        {
            ShowChest();
            TreasureBonus(interactingAgent);
        }
    }

    /// <summary>
    /// Starts a 2 second Hacking operation unless the safe is broken. When it ends,
    /// FinishedOperating sees interactingFar and shows the buttons, which at range are only
    /// HackSafe.
    /// </summary>
    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);

        if (isBroken() == false)
        {
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
        }
    }

    /// <summary>
    /// Disabling the safe also unlocks it, so a later Interact goes straight to ShowChest.
    /// </summary>
    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);

        if (functional == true)
        {
            Networkfunctional = false;
        }

        UnlockSafe();
    }

    /// <summary>
    /// Far interaction offers only HackSafe, with no buttonsExtra entry. Close interaction offers
    /// options in priority order: matching SafeCombination items, else a SafeCrackingTool, else a
    /// SafeBuster. Each close-range button is paired with a buttonsExtra entry. If nothing matches
    /// while locked, the agent says CantOpenSafe.
    /// </summary>
    public override void DetermineButtons()
    {
        base.DetermineButtons();

        if (interactingAgent.interactionHelper.interactingFar == true)
        {
            buttons.Add("HackSafe");
        }

        else
        {
            bool foundItem = false;

            // The loop does not stop at the first match, so each SafeCombination whose chunks
            // include this safe's startingChunk adds its own button.
            for (int i = 0; i < interactingAgent.inventory.InvItemList.Count; i++)
            {
                InvItem curInvItem = interactingAgent.inventory.InvItemList[i];

                if (curInvItem.invItemName == "SafeCombination")
                {
                    if (curInvItem.chunks.Contains(startingChunk))
                    {
                        buttons.Add("UseSafeCombination");
                        buttonsExtra.Add("");
                        foundItem = true;
                    }
                }
            }

            if (foundItem == false)
            {
                if (interactingAgent.inventory.HasItem("SafeCrackingTool"))
                {
                    buttons.Add("UseSafeCrackingTool");
                    buttonsExtra.Add("");
                    foundItem = true;
                }
            }

            if (foundItem == false)
            {
                if (interactingAgent.inventory.HasItem("SafeBuster"))
                {
                    buttons.Add("UseSafeBuster");
                    // Shows the remaining count, e.g. " (3)" when the agent holds three
                    // SafeBusters.
                    buttonsExtra.Add(" (" + interactingAgent.inventory.FindItem("SafeBuster").invItemCount + ")");
                    foundItem = true;
                }
            }

            if (foundItem == false)
            {
                if (locked == true)
                {
                    interactingAgent.SayDialogue("CantOpenSafe");
                }
            }
        }
    }

    /// <summary>
    /// The combination unlocks and opens at once. The tool and the buster start a 2 second
    /// Unlocking operation whose result is applied in FinishedOperating. HackSafe unlocks without
    /// opening and ends the interaction, as does any unknown button.
    /// </summary>
    public override void PressedButton(string buttonText)
    {
        base.PressedButton(buttonText);

        switch (buttonText)
        {
            case "Unlock":
                ShowUseOn("Unlock");
                break;

            case "UseSafeCombination":
                UnlockSafe();
                ShowChest();
                TreasureBonus(interactingAgent);
                break;

            case "UseSafeCrackingTool":
                StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("SafeCrackingTool"), 2f, true, "Unlocking"));
                break;

            case "UseSafeBuster":
                StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("SafeBuster"), 2f, true, "Unlocking"));
                break;

            case "HackSafe":
                UnlockSafe();
                StopInteraction();
                break;

            default:
                StopInteraction();
                break;
        }
    }

    /// <summary>
    /// Receives the Unlock action that UnlockSafe relays from a client. On the server UnlockSafe
    /// does not relay again, because it only sends when gc.serverPlayer is false. A true
    /// noMoreObjectActions skips this handling, and the flag is cleared at the end so it affects
    /// only the current action.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);

        if (noMoreObjectActions == false)
        {
            switch (myAction)
            {
                case "Unlock":
                    UnlockSafe();
                    break;
            }
        }

        noMoreObjectActions = false;//Always at bottom
    }

    /// <summary>
    /// Calls DestroyKeyItem for SafeCombination before clearing locked and hackable. On a client
    /// the same Unlock is also sent to the server, so both sides end unlocked.
    /// </summary>
    public void UnlockSafe()
    {
        DestroyKeyItem("SafeCombination");

        Networklocked = false;

        Networkhackable = false;

        if (gc.serverPlayer == false)
        {
            gc.playerAgent.objectMult.ObjectAction(objectNetID, "Unlock");
        }
    }

    /// <summary>
    /// Returns true for the three accepted item types, but acts only when combineType is Combine. A
    /// SafeCombination qualifies only if its specificChunk equals this safe's startingChunk, and
    /// one is subtracted from playerInvDatabase before unlocking. The tools start the same 2 second
    /// operation as their buttons.
    /// </summary>
    public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
    {//This is called by player when they try to use an item on an object.
        if (item.invItemName == "SafeCombination" && item.specificChunk == startingChunk)
		{
            if (combineType == "Combine")
			{
                playerInvDatabase.SubtractFromItemCount(item, 1);

                UnlockSafe();
                ShowChest();
                TreasureBonus(interactingAgent);
            }

            return true;
        }

        else if (item.invItemName == "SafeBuster")
		{
            if (combineType == "Combine")
            {
                StartCoroutine(Operating(interactingAgent, item, 2f, true, "Unlocking"));
            }

            return true;
        }
        
        else if (item.invItemName == "SafeCrackingTool")
		{
            if (combineType == "Combine")
            {
                StartCoroutine(Operating(interactingAgent, item, 2f, true, "Unlocking"));
            }

            return true;
        }
        
        return false;
    }
    
    /// <summary>
    /// True only while locked, and only for items flagged canBeUsedOnSafe that list this safe's
    /// chunk. For example, an item with chunks {4, 7} matches a safe whose startingChunk is 7 but
    /// not one whose startingChunk is 5.
    /// </summary>
    public override bool playerHasUsableItem(InvItem myItem)
    {
        if (locked == true)
        {
            if (myItem.canBeUsedOnSafe == true)
            {
                for (int i = 0; i < myItem.chunks.Count; i++)
                {
                    if (myItem.chunks[i] == startingChunk)
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// After a far hack, this shows the HackSafe button. After a close operation, the item decides
    /// the result: a SafeBuster loses one from its count, while a SafeCrackingTool is kept. Both
    /// then unlock, open the chest, pay the bonus and give UnlockSafePoints to the operating agent.
    /// Other items do nothing here.
    /// </summary>
    public override void FinishedOperating()
    {
        if (interactingAgent.interactionHelper.interactingFar == true)
        {
            ShowObjectButtons();
        }
        
        else
        {
            switch (operatingItem.invItemName)
            {
                case "SafeBuster":
                    operatingAgent.inventory.SubtractFromItemCount(operatingItem, 1);

                    UnlockSafe();
                    ShowChest();
                    TreasureBonus(interactingAgent);

                    operatingAgent.skillPoints.AddPoints("UnlockSafePoints");
                    break;

                case "SafeCrackingTool":
                    UnlockSafe();
                    ShowChest();
                    TreasureBonus(interactingAgent);

                    operatingAgent.skillPoints.AddPoints("UnlockSafePoints");
                    break;
            }
        }
    }

    /// <summary>
    /// Only a single hit at or above damageThreshold (100 from SetVars) counts. It removes the
    /// combination item, destroys the safe and gives the treasure bonus to lastHitByAgent. For
    /// example, 120 damage destroys it and 99 does not.
    /// </summary>
    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        if (damageAmount >= damageThreshold)
        {
            DestroyKeyItem("SafeCombination");

            DestroyMe(damagerObject);

            TreasureBonus(lastHitByAgent);
        }
    }

    /// <summary>
    /// The setter uses dirty bit 0x100000, which OnSerialize and OnDeserialize test to decide
    /// whether locked is sent.
    /// </summary>
    public bool Networklocked
    {
        get
        {
            return locked;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref locked, 0x100000u);
        }
    }

    /// <summary>
    /// Base state is written first, so OnDeserialize reads base state before locked. A full sync
    /// writes locked with no mask and returns true. A delta writes the dirty mask once, before the
    /// first changed field, then locked if its bit is set. If nothing here is dirty, the mask is
    /// still written and the result is false unless the base wrote something.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool superResult = base.OnSerialize(writer, forceAll);

        if (forceAll)
        {
            writer.Write(locked);

            return true;
        }

        bool result = false;

        if ((base.syncVarDirtyBits & 0x100000u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);

                result = true;
            }

            writer.Write(locked);
        }

        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }

        return result || superResult;
    }

    /// <summary>
    /// Mirrors OnSerialize. The initial state reads locked directly; a delta reads the packed mask
    /// and reads locked only when its bit is set. The field is assigned directly, so no dirty bit
    /// is raised on the receiving side.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);

        if (initialState)
        {
            locked = reader.ReadBoolean();

            return;
        }

        int num = (int)reader.ReadPackedUInt32();

        if ((num & 0x100000) != 0)
        {
            locked = reader.ReadBoolean();
        }
    }
}
