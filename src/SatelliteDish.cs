/*
 * Models a hackable dish that, once adjusted, can broadcast either to spawn an Alien beside it or
 * to make agents in nearby chunks friendly to players and hired agents. Adjustment comes from a
 * far hacking operation or a close Wrench operation that takes 30 from the Wrench count. The
 * adjust and broadcast methods do their work on the server; on a client they forward the same
 * action name through objectMult, and the server runs it in ObjectAction. Three synced flags
 * record the adjusted and broadcast states and are replicated with dirty bits in OnSerialize and
 * OnDeserialize.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Networking;

public class SatelliteDish : ObjectReal { 
    /// <summary>
    /// Gates the Alien spawn in SatelliteBroadcast. Set only on the server in AdjustSatellite and
    /// cleared by RevertAllVars.
    /// </summary>
    [SyncVar]
    public bool adjustedSatellite = false;

    /// <summary>
    /// Set by SatelliteBroadcast whether or not an Alien was spawned.
    /// </summary>
    [SyncVar]
    public bool broadcasted = false;

    [SyncVar]
    public bool broadcastedHappy = false;

    /// <summary>
    /// Within this class it is only reset to false in RevertAllVars.
    /// </summary>
    private bool mustSpawnExplosionOnClients;

    /// <summary>
    /// Distinct non-zero chunk IDs gathered by AddAffectedChunk. RevertAllVars replaces it with a
    /// new list, so a recycled dish starts empty, but nothing empties it between broadcasts.
    /// </summary>
    private List<int> chunksAffected = new List<int>();

    public SatelliteDish () {//Constructor
    
    
    }

    /// <summary>
    /// Run from both Awake and RecycleAwake. The damageThreshold of 30 is what DamagedObject
    /// compares single hits against.
    /// </summary>
    public void SetVars()
	{
        NetworkdamageThreshold = 30;

        customShadow = true;

        NetworkfireProof = true;

        electronic = true;

        dontDestroyImmediateOnClient = true;

        Networkinteractable = true;

        aimAtObject = true;

        Networkhackable = true;
    }

    /// <summary>
    /// Clears the per-use state so a recycled dish starts unadjusted with no broadcasts; the synced
    /// flags go through their Network properties so clients are updated.
    /// </summary>
    public override void RevertAllVars()
    {
        base.RevertAllVars();

        chunksAffected = new List<int>();

        mustSpawnExplosionOnClients = false;

        NetworkadjustedSatellite = false;

        Networkbroadcasted = false;

        NetworkbroadcastedHappy = false;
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

    /// <summary>
    /// Raises the sprite by 0.16 units and fits the collider to a 0.96 by 0.32 box offset 0.04
    /// upward.
    /// </summary>
    protected override void Start () {
        base.Start();

        spr.transform.position = new Vector3(spr.transform.position.x, spr.transform.position.y + 0.16f, spr.transform.position.z);

        objectCollider.offset = new Vector2(0f, 0.04f);

        objectCollider.size = new Vector2(0.96f, 0.32f);

        MinimapDisplay();
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);

        ShowObjectButtons();
    }

    /// <summary>
    /// Starts a 2 second Hacking operation unless the dish is broken. FinishedOperating then shows
    /// the AdjustSatellite button.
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
    /// Only the call made while still functional clears functional and removes the light with
    /// DestroyLightReal.
    /// </summary>
    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);

        if (functional == true)
        {
            Networkfunctional = false;

            DestroyLightReal();
        }
    }

    /// <summary>
    /// Far interaction offers AdjustSatellite. Close interaction needs a Wrench and offers the
    /// wrench button only while startedFlashing is false; for example, 80 wrench uses show " (80)
    /// -30". With a Wrench during flashing nothing is added. Without a Wrench the agent says
    /// CantOperateSatelliteDish.
    /// </summary>
    public override void DetermineButtons()
    {
        base.DetermineButtons();

        if (interactingAgent.interactionHelper.interactingFar == true)
        {
            buttons.Add("AdjustSatellite");
        }

        else if (interactingAgent.inventory.HasItem("Wrench"))
        {
            if (startedFlashing == false)
            {
                buttons.Add("UseWrenchToAdjustSatellite");
                buttonsExtra.Add(" (" + interactingAgent.inventory.FindItem("Wrench").invItemCount + ") -30");
            }
        }

        else
        {
            interactingAgent.SayDialogue("CantOperateSatelliteDish");
        }
    }

    /// <summary>
    /// AdjustSatellite applies at once. The wrench button starts a 2 second Tampering operation
    /// that ends in FinishedOperating.
    /// </summary>
    public override void PressedButton(string buttonText, int buttonPrice)
    {
        base.PressedButton(buttonText, buttonPrice);

        switch (buttonText)
        {
            case "AdjustSatellite":
                AdjustSatellite();
                StopInteraction();
                break;

            case "UseWrenchToAdjustSatellite":
                StartCoroutine(Operating(interactingAgent, interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Tampering"));
                break;

            default:
                StopInteraction();
                break;
        }
    }

    /// <summary>
    /// Each case name matches the string its method sends from a client. When the server runs these
    /// methods it acts instead of relaying again. The noMoreObjectActions flag is handled as in the
    /// base pattern and is cleared at the end.
    /// </summary>
    public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
    {
        base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);

        if (noMoreObjectActions == false)
        {
            switch (myAction)
            {
                case "UseWrenchToAdjustSatellite":
                    UseWrenchToAdjustSatellite();
                    break;

                case "AdjustSatellite":
                    AdjustSatellite();
                    break;

                case "SatelliteBroadcast":
                    SatelliteBroadcast();
                    break;

                case "SatelliteBroadcastHappy":
                    SatelliteBroadcastHappy();
                    break;
            }
        }

        noMoreObjectActions = false;//Always at bottom
    }

    /// <summary>
    /// A far operation leads back to the buttons. A close Wrench operation applies the adjustment
    /// and ends the interaction.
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
                case "Wrench":
                    UseWrenchToAdjustSatellite();
                    StopInteraction();
                    break;
            }
        }
    }

    /// <summary>
    /// On the server this adjusts the dish, takes 30 from the Wrench count, gives
    /// TamperSatelliteDishPoints and calls SetCheckUseWithItemsAgain on the local player agent. On
    /// a client only that last call happens locally before relaying, so the cost and points are
    /// applied when the server runs this method from ObjectAction.
    /// </summary>
    public void UseWrenchToAdjustSatellite()
    {
        if (gc.serverPlayer == true)
        {
            AdjustSatellite();

            interactingAgent.inventory.SubtractFromItemCount(interactingAgent.inventory.FindItem("Wrench"), 30);

            interactingAgent.skillPoints.AddPoints("TamperSatelliteDishPoints");

            gc.playerAgent.SetCheckUseWithItemsAgain(this);
        }
        
        else
        {
            gc.playerAgent.SetCheckUseWithItemsAgain(this);
            interactingAgent.objectMult.ObjectAction(objectNetID, "UseWrenchToAdjustSatellite");
        }
    }

    /// <summary>
    /// Also clears hackable and interactable, so both synced flags change together on the server.
    /// </summary>
    public void AdjustSatellite()
    {
        if (gc.serverPlayer == true)
        {
            NetworkadjustedSatellite = true;

            Networkhackable = false;

            Networkinteractable = false;
        }
        
        else
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, "AdjustSatellite");
        }
    }

    /// <summary>
    /// Nothing spawns unless the dish is adjusted. The four tiles one 0.64 step away are checked in
    /// the order below, above, right, left, and the first with no wall material is used. For
    /// example, if the tile below is a wall and the one above is open, the Alien appears 0.64 above
    /// the dish.
    /// </summary>
    public void SatelliteBroadcast()
    {
        if (gc.serverPlayer == true)
        {
            if (adjustedSatellite == true)
            {
                Vector3 spawnPos = Vector3.zero;

                Vector3 goonPos0 = new Vector3(tr.position.x, tr.position.y - 0.64f, tr.position.z);

                Vector3 goonPos1 = new Vector3(tr.position.x, tr.position.y + 0.64f, tr.position.z);

                Vector3 goonPos2 = new Vector3(tr.position.x + 0.64f, tr.position.y, tr.position.z);

                Vector3 goonPos3 = new Vector3(tr.position.x - 0.64f, tr.position.y, tr.position.z);

                TileData goonTile0 = gc.tileInfo.GetTileData(goonPos0);

                TileData goonTile1 = gc.tileInfo.GetTileData(goonPos1);

                TileData goonTile2 = gc.tileInfo.GetTileData(goonPos2);

                TileData goonTile3 = gc.tileInfo.GetTileData(goonPos3);

                if (goonTile0.wallMaterial == wallMaterialType.None)
                {
                    spawnPos = goonPos0;
                }

                else if (goonTile1.wallMaterial == wallMaterialType.None)
                {
                    spawnPos = goonPos1;
                }

                else if (goonTile2.wallMaterial == wallMaterialType.None)
                {
                    spawnPos = goonPos2;
                }

                else if (goonTile3.wallMaterial == wallMaterialType.None)
                {
                    spawnPos = goonPos3;
                }

                Agent newAgent = gc.spawnerMain.SpawnAgent(spawnPos, this, "Alien", "SatelliteDish", null);
            }

            Networkbroadcasted = true;
        }
        
        else
        {
            // A client relays the action and also sets the flag through the property.
            interactingAgent.objectMult.ObjectAction(objectNetID, "SatelliteBroadcast");

            Networkbroadcasted = true;
        }
    }

    /// <summary>
    /// Samples 13 points: the dish itself, four diagonal offsets of 15.36, and eight points pairing
    /// 15.36 on one axis with 8 on the other. AddAffectedChunk turns them into distinct chunk IDs.
    /// </summary>
    public void SatelliteBroadcastHappy()
    {
        if (gc.serverPlayer == true)
        {
            float fullChunkAmountOff = 15.36f;

            //0,0
            AddAffectedChunk(new Vector2(tr.position.x, tr.position.y));

            //1,1
            AddAffectedChunk(new Vector2(tr.position.x + fullChunkAmountOff, tr.position.y + fullChunkAmountOff));

            //1,-1
            AddAffectedChunk(new Vector2(tr.position.x + fullChunkAmountOff, tr.position.y - fullChunkAmountOff));

            //-1,1
            AddAffectedChunk(new Vector2(tr.position.x - fullChunkAmountOff, tr.position.y + fullChunkAmountOff));

            //-1,-1
            AddAffectedChunk(new Vector2(tr.position.x - fullChunkAmountOff, tr.position.y - fullChunkAmountOff));

            //1,0.5
            AddAffectedChunk(new Vector2(tr.position.x + fullChunkAmountOff, tr.position.y + 8f));

            //1,-0.5
            AddAffectedChunk(new Vector2(tr.position.x + fullChunkAmountOff, tr.position.y - 8f));

            //-1,0.5
            AddAffectedChunk(new Vector2(tr.position.x - fullChunkAmountOff, tr.position.y + 8f));

            //-1,-0.5
            AddAffectedChunk(new Vector2(tr.position.x - fullChunkAmountOff, tr.position.y - 8f));

            //0.5,1
            AddAffectedChunk(new Vector2(tr.position.x + 8f, tr.position.y + fullChunkAmountOff));

            //-0.5,1
            AddAffectedChunk(new Vector2(tr.position.x - 8f, tr.position.y + fullChunkAmountOff));

            //0.5,-1
            AddAffectedChunk(new Vector2(tr.position.x + 8f, tr.position.y - fullChunkAmountOff));

            //-0.5,-1
            AddAffectedChunk(new Vector2(tr.position.x - 8f, tr.position.y - fullChunkAmountOff));

            // Every agent in gc.agentList whose startingChunk is in the list is affected,
            // including chunks left in the list from an earlier broadcast.
            for (int i = 0; i < chunksAffected.Count; i++)
            {
                List<Agent> runList2 = gc.agentList;

                for (int j = 0; j < runList2.Count; j++)
                {
                    Agent curAgent = runList2[j];

                    if (curAgent.startingChunk == chunksAffected[i])
                    {
                        MakeAgentHappy(curAgent);
                    }
                }
            }

            // Agents with startingChunk 0 can never match, because AddAffectedChunk skips ID 0.
            // Active brain agents of that kind within 24 units of the dish are handled by distance
            // instead.
            for (int i = 0; i < gc.activeBrainAgentList.Count; i++)
            {
                Agent curAgent = gc.activeBrainAgentList[i];

                if (curAgent.startingChunk == 0)
                {
                    if (Vector2.Distance(curAgent.curPosition, curPosition) < 24f)
                    {
                        MakeAgentHappy(curAgent);
                    }
                }
            }

            NetworkbroadcastedHappy = true;
        }
        
        else
        {
            interactingAgent.objectMult.ObjectAction(objectNetID, "SatelliteBroadcastHappy");

            NetworkbroadcastedHappy = true;
        }
    }

    /// <summary>
    /// Sets myAgent to Friendly toward every player (non-zero isPlayer) and every agent with an
    /// employer. Relations that are already Hateful, Aligned or Loyal stay unchanged; any other
    /// value becomes Friendly.
    /// </summary>
    public void MakeAgentHappy(Agent myAgent)
    {
        for (int i = 0; i < gc.agentList.Count; i++)
        {
            Agent curAgent = gc.agentList[i];

            if (curAgent.isPlayer != 0 || curAgent.hasEmployer)
            {
                if (myAgent.relationships.GetRel(curAgent) != "Hateful" && myAgent.relationships.GetRel(curAgent) != "Aligned" && myAgent.relationships.GetRel(curAgent) != "Loyal")
                {
                    myAgent.relationships.SetRel(curAgent, "Friendly");
                }
            }
        }
    }

    /// <summary>
    /// Records the tile's chunkID unless it is 0 or already present, so several sample points
    /// inside one chunk count once.
    /// </summary>
    public void AddAffectedChunk(Vector2 myPos)
    {
        TileData m_tileData = gc.tileInfo.GetTileData(new Vector2(myPos.x, myPos.y));
        int id1 = m_tileData.chunkID;

        if (chunksAffected.Contains(id1) == false && id1 != 0)
        {
            chunksAffected.Add(id1);
        }
    }

    /// <summary>
    /// A single hit of at least damageThreshold (30 from SetVars) destroys the dish; 30 destroys it
    /// and 29.9 does not.
    /// </summary>
    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    /// <summary>
    /// Any Wrench counts, with no check of the adjusted state or the remaining count.
    /// </summary>
    public override bool playerHasUsableItem(InvItem myItem)
    {
        if (myItem.invItemName == "Wrench")
        {
            return true;
        }

        else
        {
            return false;
        }
    }

    /// <summary>
    /// The three properties use dirty bits 0x100000, 0x200000 and 0x400000, matched by the same
    /// masks in OnSerialize and OnDeserialize.
    /// </summary>
    public bool NetworkadjustedSatellite
    {
        get
        {
            return adjustedSatellite;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref adjustedSatellite, 0x100000u);
        }
    }

    public bool Networkbroadcasted
    {
        get
        {
            return broadcasted;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref broadcasted, 0x200000u);
        }
    }

    public bool NetworkbroadcastedHappy
    {
        get
        {
            return broadcastedHappy;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref broadcastedHappy, 0x400000u);
        }
    }

    /// <summary>
    /// Field order adjustedSatellite, broadcasted, broadcastedHappy must match OnDeserialize. A
    /// full sync writes all three with no mask. In a delta the mask is written once, before the
    /// first dirty field. For example, if only broadcasted is dirty, the mask is followed by a
    /// single bool. With nothing dirty, the mask alone is written.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool superResult = base.OnSerialize(writer, forceAll);

        if (forceAll)
        {
            writer.Write(adjustedSatellite);

            writer.Write(broadcasted);

            writer.Write(broadcastedHappy);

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

            writer.Write(adjustedSatellite);
        }

        if ((base.syncVarDirtyBits & 0x200000u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);

                result = true;
            }

            writer.Write(broadcasted);
        }

        if ((base.syncVarDirtyBits & 0x400000u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);

                result = true;
            }

            writer.Write(broadcastedHappy);
        }

        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }

        return result || superResult;
    }

    /// <summary>
    /// Reads base state first, then either all three bools for the initial state, or the mask
    /// followed by only the flagged bools, in the same order as written.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);

        if (initialState)
        {
            adjustedSatellite = reader.ReadBoolean();

            broadcasted = reader.ReadBoolean();

            broadcastedHappy = reader.ReadBoolean();

            return;
        }

        int num = (int)reader.ReadPackedUInt32();

        if ((num & 0x100000) != 0)
        {
            adjustedSatellite = reader.ReadBoolean();
        }

        if ((num & 0x200000) != 0)
        {
            broadcasted = reader.ReadBoolean();
        }

        if ((num & 0x400000) != 0)
        {
            broadcastedHappy = reader.ReadBoolean();
        }
    }
}
