/*
 * Altar where an agent makes offerings, capped per altar by comparing the synced offeringsMade
 * counter with offeringLimit (3). Pressing MakeOffering under the limit shows a target cursor and
 * starts MakingOffer, which hides the cursor whenever the commander leaves the altar's trigger.
 * When an offering is chosen, the server broadcasts LightningStrike, shakes the screen at the
 * offered agent, takes 20 health from it and counts the offering. Clients instead send
 * ChoseOffering to the server.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class Altar : ObjectReal
{
    [SyncVar]
    public int offeringsMade;
    /// <summary>
    /// Per-altar cap, set by SetVars. offeringsMade is checked against it before an offering
    /// starts.
    /// </summary>
    public int offeringLimit;

    public void SetVars()
    {
        NetworkdamageThreshold = 30;
        pickUppable = true;
        customShadow = true;
        offeringLimit = 3;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // The count is synced, so it is reset through the network property. StopAllCoroutines also
        // ends any running MakingOffer loop.
        NetworkofferingsMade = 0;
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
        MinimapDisplay();
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        if (!isBroken())
        {
            ShowObjectButtons();
        }
    }

    public override void InteractFar(Agent agent)
    {
        base.InteractFar(agent);
        if (!isBroken())
        {
            // Remote use is a two-second hack, after which FinishedOperating shows the menu; a far
            // interaction adds no MakeOffering button.
            StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
        }
    }

    public override void FinishedOperating()
    {
        if (interactingAgent.interactionHelper.interactingFar)
        {
            ShowObjectButtons();
        }
    }

    public override void DetermineButtons()
    {
        base.DetermineButtons();
        // A far interaction adds no button of its own, so MakeOffering appears only up close.
        if (interactingAgent.interactionHelper.interactingFar)
        {
        }
        else
        {
            buttons.Add("MakeOffering");
        }
    }

    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);
        switch (buttonText)
        {
            case "MakeOffering":
                // Example: after three offerings, offeringsMade is 3, equal to the limit of 3, so
                // the press only plays CantDo.
                if (offeringsMade >= offeringLimit)
                {
                    gc.audioHandler.Play(this, "CantDo");
                    StopInteraction();
                }
                else
                {
                    interactingAgent.SayDialogue("OfferingMustBeInBuilding");
                    // commander records who is choosing; MakingOffer keeps running while it is
                    // set.
                    commander = interactingAgent;
                    interactingAgent.mainGUI.invInterface.ShowTarget(this, "MakeOffering");
                    StartCoroutine(MakingOffer());
                }
                break;
            default:
                StopInteraction();
                break;
        }
    }

    private IEnumerator MakingOffer()
    {
        // Each frame in which the commander is outside the altar's trigger area, a sound plays and
        // the target cursor is hidden.
        while (commander != null)
        {
            if (!commander.interactionHelper.TriggerList.Contains(objectSprite.go))
            {
                gc.audioHandler.Play(mainGUI.agent, "BeginCombine");
                commander.mainGUI.invInterface.HideTarget();
            }
            yield return null;
        }
    }

    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
        if (noMoreObjectActions)
        {
            noMoreObjectActions = false;
        }
        else
        {
            switch (myAction)
            {
                case "ChoseOffering":
                    ChoseOffering(causerAgent, extraObject);
                    break;
                case "LightningStrike":
                    LightningStrike(causerAgent);
                    break;
            }
        }
        noMoreObjectActions = false;
    }

    public void ChoseOffering(Agent causerAgent, PlayfieldObject offeredObject)
    {
        // The server requires the offered object to be an Agent. The strike is sent under that
        // agent's net id, then applied locally with 20 damage and the counter raised.
        if (gc.serverPlayer)
        {
            Agent agent = (Agent)offeredObject;
            causerAgent.objectMult.ObjectAction(offeredObject.objectNetID, "LightningStrike");
            LightningStrike(agent);
            agent.statusEffects.ChangeHealth(-20f);
            NetworkofferingsMade = offeringsMade + 1;
        }
        else
        {
            // Clients send the offered object's net id so the server can find it.
            causerAgent.objectMult.ObjectAction(objectNetID, "ChoseOffering", offeredObject.objectNetID);
        }
    }

    public void LightningStrike(PlayfieldObject offeredObject)
    {
        Debug.Log("Lightning Strike");
        // Only a log line and a screen shake at the target's position; health is changed in
        // ChoseOffering, not here.
        gc.ScreenShake(0.5f, 40f, offeredObject.tr.position);
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // A single hit at or above damageThreshold (30, from SetVars) destroys the altar.
        if (damageAmount >= (float)damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    private void UNetVersion()
    {
    }

    /// <summary>
    /// The setter flags the dirty bit that OnSerialize checks to include offeringsMade in delta
    /// updates.
    /// </summary>
    public int NetworkofferingsMade
    {
        get
        {
            return offeringsMade;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref offeringsMade, 1048576u);
        }
    }

    /// <summary>
    /// A full state writes the count alone. A delta writes the dirty mask and then the count if it
    /// changed; if it did not change, only the mask is written.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool result;
        bool result2 = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            writer.WritePackedUInt32((uint)offeringsMade);
            return true;
        }
        result = false;
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.WritePackedUInt32((uint)offeringsMade);
        }
        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return result | result2;
    }

    /// <summary>
    /// Reads in the order OnSerialize writes: the count alone for the initial state, otherwise the
    /// mask, followed by the count only when its bit is set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            offeringsMade = (int)reader.ReadPackedUInt32();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            offeringsMade = (int)reader.ReadPackedUInt32();
        }
    }
}
