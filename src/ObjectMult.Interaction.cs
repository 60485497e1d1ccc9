/*
 * Carries an agent's jumps, hiding, knockback, interactions, far interactions, object actions and
 * inventory contents between a server and its clients using UnityEngine.Networking. Most actions
 * follow one pattern. A plain method checks gc.multiplayerMode and gc.serverPlayer, then either
 * broadcasts a ClientRpc from the host or sends a Command from a client. The matching Cmd or Rpc
 * method finds its target by NetworkInstanceId, or by world position for simple objects, and runs
 * the local game logic on that machine's copy. On the server, InteractSuccess and InteractFail
 * answer an interaction by picking one of several Rpcs, some of which carry inventory arrays that
 * LoadItems writes into the client's InvDatabase before Interact runs. Each Call method writes its
 * arguments into a NetworkWriter and the matching Invoke method reads them back in the same order,
 * so a parameter change must be made on both ends.
 */
using UnityEngine;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.Networking;
using System;

public partial class ObjectMult : NetworkBehaviour {
    /// <summary>
    /// Sends a jump to the other machines; outside multiplayer it does nothing. The host broadcasts
    /// the jump for NPCs (isPlayer 0) and for its own local player. A client in a client-side
    /// battle sends the jump through its own player's ObjectMult and passes this agent's net id,
    /// because a Command can only leave the client from an object it has authority over. A client's
    /// own player outside battle uses CmdAgentJump directly. Any other case, such as a client
    /// looking at a remote agent outside battle, sends nothing.
    /// </summary>
    public void Jump()
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true && (agent.isPlayer == 0 || agent.localPlayer == true))
            {
                CallRpcAgentJump();
            }
            else if (gc.serverPlayer == false && agent.combat.clientBattle == true)
            {
                gc.playerAgent.objectMult.CallCmdAgentJumpBattle(agent.objectNetID);
            } else if (gc.serverPlayer == false && agent.localPlayer == true)
            {
                CallCmdAgentJump();
            }            
        }
    }

    /// <summary>
    /// Server side of a client's own-player jump: the server's copy of this ObjectMult's agent runs
    /// Jump.
    /// </summary>
    [Command]
    public void CmdAgentJump()
    {
        agent.Jump();
    }

    /// <summary>
    /// Server side of a battle jump. The id names the agent that should jump, which need not be the
    /// sender's own agent. If the server no longer has that object, the request is dropped without
    /// any reply.
    /// </summary>
    [Command]
    public void CmdAgentJumpBattle(NetworkInstanceId myAgentID)
    {
        GameObject myServerAgent = NetworkServer.FindLocalObject(myAgentID);
        if(myServerAgent != null)
        {
            // The found object is expected to carry an Agent component.
            Agent computerAgent = myServerAgent.GetComponent<Agent>();
            computerAgent.Jump();
        }
    }

    /// <summary>
    /// Runs on every client that has this object. The host is skipped, and so is the receiving
    /// client's own player agent, so only the other machines' copies replay the jump.
    /// </summary>
    [ClientRpc]
    public void RpcAgentJump()
    {
        if (gc.serverPlayer == false)
        {
            if(agent != gc.playerAgent)
            {
                agent.Jump();
            }
        }
    }

    #region Battle
    /// <summary>
    /// Server side of a knockback that this ObjectMult's agent causes on another agent. The other
    /// agent is found by net id. KnockBackBullet receives the angle and damage, true as its third
    /// argument on every call from here, and this agent as the source. A missing target drops the
    /// request without a reply.
    /// </summary>
    [Command]
    public void CmdKnockBack(NetworkInstanceId otherAgentNetID, Quaternion myAngle, int damageAmount)
    {
        GameObject serverAgent = NetworkServer.FindLocalObject(otherAgentNetID);
        if(serverAgent != null)
        {
            Agent agentOther = serverAgent.GetComponent<Agent>();
            Debug.Log(agent + " - " + agentOther + " - " + damageAmount + " - " + myAngle);
            agentOther.movement.KnockBackBullet(myAngle, damageAmount, true, agent);
        }
    }
    #endregion

    #region Tile Info
    /// <summary>
    /// Tells non-host clients to turn off the lights of the chunk with this id through gc.tileInfo;
    /// the host itself is skipped by the serverPlayer test.
    /// </summary>
    [ClientRpc]
    public void RpcTurnOffLights(int chunkID)
    {
        if (gc.serverPlayer == false)
        {
            gc.tileInfo.TurnOffLights(chunkID);
        }
    }
    #endregion

    #region Interact
    /// <summary>
    /// Server side of a client's request to interact with a networked object. If the object exists,
    /// the server runs interactionHelper.ClientInteract for this ObjectMult's agent, and any answer
    /// comes from that call. If the object is gone, the server answers at once with RpcInteractFail
    /// carrying the same id, so the client clears its pending interactionObject.
    /// </summary>
    [Command]
    public void CmdInteract(NetworkInstanceId myNetID)
    {
        Debug.Log("CmdInteract");
        Debug.Log(NetworkServer.FindLocalObject(myNetID));
        GameObject existingICUObject = NetworkServer.FindLocalObject(myNetID);
        if (existingICUObject != null)
        {
            // The object is expected to carry a PlayfieldObject component; ClientInteract receives
            // whatever GetComponent returns.
            PlayfieldObject playfieldObject = existingICUObject.GetComponent<PlayfieldObject>();
            agent.interactionHelper.ClientInteract(playfieldObject);
        } else
        {
            CallRpcInteractFail(myNetID);
        }
    }

    /// <summary>
    /// Variant of CmdInteract for simple objects, which are addressed by world position instead of
    /// net id. The lookup first tries an overlap with an ObjectReal at the position. Failing that,
    /// it looks for an ObjectRealSprite overlap whose ObjectSprite points back to its
    /// PlayfieldObject's GameObject. CmdStopInteractSimpleObject and RpcInteractSuccessSimpleObject
    /// repeat this two-step lookup, so all three must stay in step.
    /// </summary>
    [Command]
    public void CmdInteractSimpleObject(Vector2 objectPos)
    {
        Debug.Log("CmdInteractSimpleObject");

        GameObject existingICUObject = gc.tileInfo.IsOverlapping(objectPos, "ObjectReal");
        if (existingICUObject == null)
        {
            GameObject mySprite = gc.tileInfo.IsOverlapping(objectPos,"ObjectRealSprite");
            if (mySprite != null)
            {
                ObjectSprite spriteScript = mySprite.GetComponent<ObjectSprite>();
                if (spriteScript != null)
                {
                    // The sprite is a separate GameObject, so the interaction is redirected to the
                    // GameObject of the PlayfieldObject that owns it.
                    existingICUObject = spriteScript.playFieldObject.go;
                }
            }
        }
        if (existingICUObject != null)
        {
            PlayfieldObject playfieldObject = existingICUObject.GetComponent<PlayfieldObject>();
            agent.interactionHelper.ClientInteract(playfieldObject);
        }
        else
        {
            // With no object at the position there is no id to send back, so the failure carries
            // NetworkInstanceId.Invalid. RpcInteractFail clears interactionObject whether or not
            // its lookup finds anything.
            CallRpcInteractFail(NetworkInstanceId.Invalid);
        }
    }

    /// <summary>
    /// Server side of a far interaction. On the found object it only sets NetworksomeoneInteracting
    /// to true and starts nothing else here. A missing object answers with RpcInteractFail carrying
    /// the same id.
    /// </summary>
    [Command]
    public void CmdInteractFar(NetworkInstanceId myNetID)
    {
        GameObject existingICUObject = NetworkServer.FindLocalObject(myNetID);
        if (existingICUObject != null)
        {
            PlayfieldObject playfieldObject = existingICUObject.GetComponent<PlayfieldObject>();
            Debug.Log("CmdInteractFar - " + playfieldObject);
            playfieldObject.NetworksomeoneInteracting = true;
        } else
        {
            CallRpcInteractFail(myNetID);
        }
    }

    /// <summary>
    /// Server side of a successful interaction with myObject; outside multiplayer it does nothing.
    /// It decides which success Rpc to send. Where the client needs inventory contents, it copies
    /// them into parallel arrays of names, stealable flags, quest flags and, for some inventories,
    /// counts. Index i of every array describes InvItemList[i]. The arrays are sized to the slot
    /// count, so slots past the end of the list stay null, false, false and 0.
    /// </summary>
    public void InteractSuccess(PlayfieldObject myObject)
    {
        if (gc.multiplayerMode == true)
        {
            Debug.Log("InteractSuccess " + myObject);
            // needsTwoInventories marks a container inventory to send (a chest or a special
            // inventory). needsTwoInventoriesPlayer marks an NPC's own inventory, which is sent
            // only when this agent has the ArtOfTheDeal trait.
            bool needsTwoInventories = false;
            bool needsTwoInventoriesPlayer = false;

            //Send over the data in the chest (if we interact with one)
            //Send over the data in the npc inventory if we have art of the deal
            string[] chestItemArray = null;
            bool[] chestStealableArray = null;
            bool[] chestQuestItemArray = null;

            string[] npcItemArray = null;
            bool[] npcStealableArray = null;
            bool[] npcQuestItemArray = null;

            // Holds counts for only one inventory. The chest block fills it, and the ArtOfTheDeal
            // block replaces it if that block runs too. The special-inventory blocks leave it as
            // it was, possibly null.
            int[] invItemCountArray = null;

            //Send the simple object info
            bool needsSimpleObject = false;

            // The type is matched by string, so the casts below rely on playfieldObjectType
            // agreeing with the object's real class.
            if (myObject.playfieldObjectType == "ObjectReal") {
                ObjectReal realObject = (ObjectReal)myObject;
                // A simple object takes precedence in the final choice: only its position is sent,
                // and any arrays built below are dropped.
                if (realObject.simpleObject)
                {
                    needsSimpleObject = true;
                }

                if (realObject.chestReal == true)
                {
                    needsTwoInventories = true;
                    // The copy loop indexes by InvItemList, so InvItemList.Count must not exceed
                    // chestInvSlots. Example: chestInvSlots 4 and two items give arrays of length
                    // 4, with entries 0 and 1 filled and entries 2 and 3 left null, false, false
                    // and 0.
                    chestItemArray = new string[realObject.objectInvDatabase.chestInvSlots];
                    chestStealableArray = new bool[realObject.objectInvDatabase.chestInvSlots];
                    chestQuestItemArray = new bool[realObject.objectInvDatabase.chestInvSlots];
                    invItemCountArray = new int[realObject.objectInvDatabase.chestInvSlots];
                    for (int i = 0; i < realObject.objectInvDatabase.InvItemList.Count; i++)
                    {
                        chestItemArray[i] = realObject.objectInvDatabase.InvItemList[i].invItemName;
                        chestStealableArray[i] = realObject.objectInvDatabase.InvItemList[i].stealable;
                        chestQuestItemArray[i] = realObject.objectInvDatabase.InvItemList[i].questItem;
                        invItemCountArray[i] = realObject.objectInvDatabase.InvItemList[i].invItemCount;
                    }

                    
                }
                // An object linked to a counterAgent sends that agent's inventories: its NPC
                // inventory with ArtOfTheDeal, and its special inventory in place of any chest
                // arrays.
                if (realObject.counterAgent != null)
                {

                    //ART OF THE DEAL
                    if (agent.statusEffects.hasTrait("ArtOfTheDeal"))
                    {
                        needsTwoInventoriesPlayer = true;
                        // myObject.counterAgent and realObject.counterAgent are the same reference
                        // here, because realObject is myObject cast.
                        npcItemArray = new string[myObject.counterAgent.agentInvDatabase.npcInvSlots];
                        npcStealableArray = new bool[myObject.counterAgent.agentInvDatabase.npcInvSlots];
                        npcQuestItemArray = new bool[myObject.counterAgent.agentInvDatabase.npcInvSlots];
                        invItemCountArray = new int[myObject.counterAgent.agentInvDatabase.npcInvSlots];
                        for (int i = 0; i < myObject.counterAgent.agentInvDatabase.InvItemList.Count; i++)
                        {
                            npcItemArray[i] = myObject.counterAgent.agentInvDatabase.InvItemList[i].invItemName;
                            npcStealableArray[i] = myObject.counterAgent.agentInvDatabase.InvItemList[i].stealable;
                            npcQuestItemArray[i] = myObject.counterAgent.agentInvDatabase.InvItemList[i].questItem;
                            invItemCountArray[i] = myObject.counterAgent.agentInvDatabase.InvItemList[i].invItemCount;
                        }
                    }
                    // A special inventory overwrites the chest arrays built above. An object that
                    // is both a chest and linked to a counterAgent with a special inventory
                    // therefore sends only the special inventory's items, while invItemCountArray
                    // keeps whatever an earlier block put there.
                    if (realObject.counterAgent.specialInvDatabase != null)
                    {
                        needsTwoInventories = true;
                        chestItemArray = new string[realObject.counterAgent.specialInvDatabase.npcInvSlots];
                        chestStealableArray = new bool[realObject.counterAgent.specialInvDatabase.npcInvSlots];
                        chestQuestItemArray = new bool[realObject.counterAgent.specialInvDatabase.npcInvSlots];
                        for (int i = 0; i < realObject.counterAgent.specialInvDatabase.InvItemList.Count; i++)
                        {
                            chestItemArray[i] = realObject.counterAgent.specialInvDatabase.InvItemList[i].invItemName;
                            chestStealableArray[i] = realObject.counterAgent.specialInvDatabase.InvItemList[i].stealable;
                            chestQuestItemArray[i] = realObject.counterAgent.specialInvDatabase.InvItemList[i].questItem;
                        }
                    }
                }
            }
            else if (myObject.playfieldObjectType == "Agent")
            {
                // When the target is itself an agent, ArtOfTheDeal applies only to NPCs (isPlayer
                // 0), so another player's inventory is never copied here.
                Agent interactingAgent = (Agent)myObject;

                //ART OF THE DEAL
                if (agent.statusEffects.hasTrait("ArtOfTheDeal") && interactingAgent.isPlayer == 0)
                {
                    needsTwoInventoriesPlayer = true;
                    npcItemArray = new string[interactingAgent.agentInvDatabase.npcInvSlots];
                    npcStealableArray = new bool[interactingAgent.agentInvDatabase.npcInvSlots];
                    npcQuestItemArray = new bool[interactingAgent.agentInvDatabase.npcInvSlots];
                    invItemCountArray = new int[interactingAgent.agentInvDatabase.npcInvSlots];
                    for (int i = 0; i < interactingAgent.agentInvDatabase.InvItemList.Count; i++)
                    {
                        npcItemArray[i] = interactingAgent.agentInvDatabase.InvItemList[i].invItemName;
                        npcStealableArray[i] = interactingAgent.agentInvDatabase.InvItemList[i].stealable;
                        npcQuestItemArray[i] = interactingAgent.agentInvDatabase.InvItemList[i].questItem;
                        invItemCountArray[i] = interactingAgent.agentInvDatabase.InvItemList[i].invItemCount;
                    }
                }

                // A special inventory is sent as the container inventory, without counts, so on
                // the client its items start at initCount.
                if (interactingAgent.specialInvDatabase != null)
                {
                    needsTwoInventories = true;
                    chestItemArray = new string[interactingAgent.specialInvDatabase.npcInvSlots];
                    chestStealableArray = new bool[interactingAgent.specialInvDatabase.npcInvSlots];
                    chestQuestItemArray = new bool[interactingAgent.specialInvDatabase.npcInvSlots];
                    for (int i = 0; i < interactingAgent.specialInvDatabase.InvItemList.Count; i++)
                    {
                        chestItemArray[i] = interactingAgent.specialInvDatabase.InvItemList[i].invItemName;
                        chestStealableArray[i] = interactingAgent.specialInvDatabase.InvItemList[i].stealable;
                        chestQuestItemArray[i] = interactingAgent.specialInvDatabase.InvItemList[i].questItem;
                    }
                }

            }

            // The order of precedence is: simple object, then both inventories, then container
            // only, then NPC inventory only, then a plain success carrying just the id. Example: a
            // player with ArtOfTheDeal facing an NPC that has a special inventory sets both flags
            // and gets the two-inventory Rpc.
            if(needsSimpleObject == true)
            {
                // Simple objects are found again on the client from tr.position, so the position
                // sent here must match what gc.tileInfo.IsOverlapping finds there.
                agent.objectMult.CallRpcInteractSuccessSimpleObject(myObject.tr.position);
            } else if(needsTwoInventories == true && needsTwoInventoriesPlayer == true)
            {
                agent.objectMult.CallRpcInteractSuccessLoadItemsFromChestAndInventory(myObject.objectNetID,chestItemArray, chestStealableArray, chestQuestItemArray, npcItemArray, npcStealableArray, npcQuestItemArray, invItemCountArray);
            } else if (needsTwoInventories == true)
            {
                agent.objectMult.CallRpcInteractSuccessLoadItemsFromChest(myObject.objectNetID, chestItemArray, chestStealableArray, chestQuestItemArray, invItemCountArray);
            } else if (needsTwoInventoriesPlayer==true)
            {
                agent.objectMult.CallRpcInteractSuccessLoadItemsFromInventory(myObject.objectNetID, npcItemArray, npcStealableArray, npcQuestItemArray, invItemCountArray);
            } else
            {
                agent.objectMult.CallRpcInteractSuccess(myObject.objectNetID);
            }
        }
    }

    /// <summary>
    /// Server side of a refused interaction. It logs in every mode but sends RpcInteractFail with
    /// the object's id only in multiplayer.
    /// </summary>
    public void InteractFail(PlayfieldObject myObject)
    {
        Debug.Log("InteractFAIL " + myObject);
        if (gc.multiplayerMode == true)
        {
            agent.objectMult.CallRpcInteractFail(myObject.objectNetID);
        }
    }

    /// <summary>
    /// Server side of ending an interaction with a networked object: StopInteraction runs on the
    /// server's copy. Unlike CmdInteract, a missing object is ignored and the client gets no reply.
    /// </summary>
    [Command]
    public void CmdStopInteract(NetworkInstanceId myNetID)
    {
        GameObject existingICUObject = NetworkServer.FindLocalObject(myNetID);
        if (existingICUObject != null)
        {
            PlayfieldObject playfieldObject = existingICUObject.GetComponent<PlayfieldObject>();
            Debug.Log("CmdStopInteract " + playfieldObject);
            playfieldObject.StopInteraction();            
        }
    }

    /// <summary>
    /// Position-addressed form of CmdStopInteract, using the same ObjectReal-then-sprite lookup as
    /// CmdInteractSimpleObject. Finding nothing ends the call silently.
    /// </summary>
    [Command]
    public void CmdStopInteractSimpleObject(Vector2 objectPos)
    {
        GameObject existingICUObject = gc.tileInfo.IsOverlapping(objectPos, "ObjectReal");
        if (existingICUObject == null)
        {
            GameObject mySprite = gc.tileInfo.IsOverlapping(objectPos,"ObjectRealSprite");
            if (mySprite != null)
            {
                ObjectSprite spriteScript = mySprite.GetComponent<ObjectSprite>();
                if (spriteScript != null)
                {
                    existingICUObject = spriteScript.playFieldObject.go;
                }
            }
        }
        if (existingICUObject != null)
        {
            PlayfieldObject playfieldObject = existingICUObject.GetComponent<PlayfieldObject>();
            Debug.Log("CmdStopInteract " + playfieldObject);
            playfieldObject.StopInteraction();
        }
    }

    /// <summary>
    /// Client side of a plain success; only the client whose local player is this agent acts. The
    /// interaction goes ahead only if the agent's interaction helper TriggerList still contains the
    /// object's sprite GameObject; if it does not, nothing happens and interactionObject is left as
    /// it was. If the id does not resolve on this client, interactionObject is cleared.
    /// </summary>
    [ClientRpc]
    public void RpcInteractSuccess(NetworkInstanceId myNetID)
    {
        if (agent.localPlayer == true)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
                Debug.Log("RPCSUCCESS + " + playFieldObject + " - " + agent);
                if (agent.interactionHelper.TriggerList.Contains(playFieldObject.objectSprite.gameObject))
                {
                    // clientInteracting is set before Interact, so Interact and AfterInteract both
                    // run with it already true.
                    agent.interactionHelper.clientInteracting = true;
                    playFieldObject.Interact(agent);
                    agent.interactionHelper.AfterInteract(playFieldObject);  
                }
            }
            else
            {
                agent.interactionHelper.interactionObject = null;

            }
        }
    }

    /// <summary>
    /// Same flow as RpcInteractSuccess, except that the server sends only a position. The object is
    /// therefore found again with the same ObjectReal-then-sprite lookup the Commands use; if
    /// nothing is found, interactionObject is cleared.
    /// </summary>
    [ClientRpc]
    public void RpcInteractSuccessSimpleObject(Vector2 objectPos)
    {
        if (agent.localPlayer == true)
        {
            GameObject existingICUObject = gc.tileInfo.IsOverlapping(objectPos, "ObjectReal");
            if (existingICUObject == null)
            {
                GameObject mySprite = gc.tileInfo.IsOverlapping(objectPos,"ObjectRealSprite");
                if (mySprite != null)
                {
                    ObjectSprite spriteScript = mySprite.GetComponent<ObjectSprite>();
                    if (spriteScript != null)
                    {
                        existingICUObject = spriteScript.playFieldObject.go;
                    }
                }
            }
            if (existingICUObject != null)
            {
                PlayfieldObject playFieldObject = existingICUObject.GetComponent<PlayfieldObject>();
                Debug.Log("RPCSUCCESS + " + playFieldObject + " - " + agent);
                if (agent.interactionHelper.TriggerList.Contains(playFieldObject.objectSprite.gameObject))
                {
                    agent.interactionHelper.clientInteracting = true;
                    playFieldObject.Interact(agent);
                    agent.interactionHelper.AfterInteract(playFieldObject);  
                }
            }
            else
            {
                agent.interactionHelper.interactionObject = null;

            }
        }
    }
    #endregion

    #region Hidden
    /// <summary>
    /// Sends this agent's hidden state across the network. The host broadcasts RpcBecomeHidden for
    /// any agent. A client sends CmdBecomeHidden only for its own player agent and does nothing for
    /// other agents.
    /// </summary>
    public void BecomeHidden()
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                CallRpcBecomeHidden();
            } else if(agent == gc.playerAgent)
            {
                CallCmdBecomeHidden();
            }
        }
    }

    [Command]
    public void CmdBecomeHidden()
    {
        // Marks the server's copy of this agent hidden, passing null as BecomeHidden's argument.
        agent.statusEffects.BecomeHidden(null);
    }

    /// <summary>
    /// Runs on clients other than the host and skips the receiving client's own player agent, so
    /// only the other machines' copies are hidden here.
    /// </summary>
    [ClientRpc]
    public void RpcBecomeHidden()
    {
        if (gc.serverPlayer == false)
        {
            if(agent != gc.playerAgent)
            {
                agent.statusEffects.BecomeHidden(null);
            }
        }
    }

    /// <summary>
    /// Only the client direction is handled here: a client's own player agent tells the server
    /// through CmdBecomeNotHidden. On the host, and for any agent other than the client's player,
    /// this method sends nothing.
    /// </summary>
    public void BecomeNotHidden()
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == false)
            {
                if (agent == gc.playerAgent)
                {
                    CallCmdBecomeNotHidden();
                }
            }
        }
    }

    [Command]
    public void CmdBecomeNotHidden()
    {
        // Clears the hidden state on the server's copy of this ObjectMult's agent.
        agent.statusEffects.BecomeNotHidden();
    }
    #endregion

    #region Inventory

    /// <summary>
    /// Rebuilds an InvDatabase on the client from the parallel arrays sent by InteractSuccess.
    /// Every existing entry is first replaced with a blank InvItem, so slots emptied on the server
    /// end up empty here too. Each non-empty name at index i then becomes a new item in slot i.
    /// stealableArray and questItemArray must be at least as long as itemArray, and InvItemList
    /// must have at least itemArray.Length entries, because all of them are indexed by i.
    /// </summary>
    public void LoadItems(InvDatabase myInvDatabase, string[] itemArray, bool[] stealableArray, bool[] questItemArray, int[] invItemCountArray)
    {
        for(int i = 0; i < myInvDatabase.InvItemList.Count; i++)
        {
            // Entries are replaced rather than removed, so the list keeps its length and the slot
            // indexes sent by the server still line up.
            myInvDatabase.InvItemList[i] = new InvItem();
        }
        for(int i =0; i < itemArray.Length; i++)
        {
            // Null and empty names both mark an empty slot; such a slot keeps the blank item from
            // the first loop.
            if (itemArray[i] != string.Empty && itemArray[i] != null)
            {
                InvItem newInvItem = new InvItem();
                newInvItem.invItemName = itemArray[i];
                newInvItem.stealable = stealableArray[i];
                newInvItem.questItem = questItemArray[i];
                // The starting chunk and owner come from whatever the database is attached to: an
                // ObjectReal first, otherwise an Agent. If neither is set, the item keeps
                // InvItem's defaults.
                if (myInvDatabase.objectReal != null)
                {
                    newInvItem.startingChunk = myInvDatabase.objectReal.startingChunk;
                    newInvItem.ownerID = myInvDatabase.objectReal.owner;
                }
                else if (myInvDatabase.agent != null)
                {
                    newInvItem.startingChunk = myInvDatabase.agent.startingChunk;
                    newInvItem.ownerID = myInvDatabase.agent.ownerID;

                }
                // SetupDetails runs before the count is assigned, so the count written below is
                // the one that stays.
                newInvItem.SetupDetails(false);
                // The count falls back to initCount when no count array was sent or when it is
                // shorter than the item array. Example: three items with counts [5, 1] give slots
                // 0 and 1 the counts 5 and 1, and slot 2 its initCount.
                if (invItemCountArray != null)
                {
                    if (invItemCountArray.Length > i)
                    {
                        newInvItem.invItemCount = invItemCountArray[i];
                    }
                    else
                    {
                        newInvItem.invItemCount = newInvItem.initCount;

                    }
                }
                else
                {
                    newInvItem.invItemCount = newInvItem.initCount;
                }

                myInvDatabase.InvItemList[i] = newInvItem;
            }
        }
    }

    /// <summary>
    /// Client side of a success that carries one container inventory, acted on only by the local
    /// player's client. The target database is chosen as follows. For an ObjectReal with a
    /// counterAgent, it is that agent's specialInvDatabase. For an ObjectReal without one, it is
    /// the object's own objectInvDatabase. For an Agent, it is its specialInvDatabase. Items are
    /// loaded only after the TriggerList check passes and before Interact, so Interact sees the
    /// server's contents.
    /// </summary>
    [ClientRpc]
    public void RpcInteractSuccessLoadItemsFromChest(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, int[] invItemCountArray)
    {
        if (agent.localPlayer == true)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();

                InvDatabase specialInvDatabase = null;
                if (playFieldObject.playfieldObjectType == "ObjectReal")
                {
                    if(playFieldObject.counterAgent != null)
                    {
                        specialInvDatabase = playFieldObject.counterAgent.specialInvDatabase;
                    } else
                    {
                        specialInvDatabase = playFieldObject.objectInvDatabase;
                    }
                }
                else if (playFieldObject.playfieldObjectType == "Agent")
                {
                    specialInvDatabase = playFieldObject.specialInvDatabase;
                }
                Debug.Log(playFieldObject + " - " + playFieldObject.specialInvDatabase);
                if (agent.interactionHelper.TriggerList.Contains(playFieldObject.objectSprite.gameObject))
                {
                    LoadItems(specialInvDatabase, itemArray, stealableArray, questItemArray, invItemCountArray);
                    agent.interactionHelper.clientInteracting = true;
                    playFieldObject.Interact(agent);
                    agent.interactionHelper.AfterInteract(playFieldObject);  
                }
            } else
            {
                // The object is unknown on this client, so the pending interaction is dropped.
                agent.interactionHelper.interactionObject = null;
            }
        }
    }

    /// <summary>
    /// Client side of a success that carries only an NPC inventory, which InteractSuccess sends
    /// only for ArtOfTheDeal. It loads into the counterAgent's agentInvDatabase for an ObjectReal
    /// with a counterAgent, into the object's own objectInvDatabase for an ObjectReal without one,
    /// or into an Agent's agentInvDatabase. It then interacts as RpcInteractSuccess does.
    /// </summary>
    [ClientRpc]
    public void RpcInteractSuccessLoadItemsFromInventory(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, int[] invItemCountArray)
    {
        if (agent.localPlayer == true)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();

                InvDatabase npcDatabase = null;
                if (playFieldObject.playfieldObjectType == "ObjectReal")
                {
                    if (playFieldObject.counterAgent != null)
                    {
                        npcDatabase = playFieldObject.counterAgent.agentInvDatabase;
                    }
                    else
                    {
                        npcDatabase = playFieldObject.objectInvDatabase;
                    }
                }
                else if (playFieldObject.playfieldObjectType == "Agent")
                {
                    npcDatabase = playFieldObject.agentInvDatabase;

                }
                if (agent.interactionHelper.TriggerList.Contains(playFieldObject.objectSprite.gameObject))
                {
                    LoadItems(npcDatabase, itemArray, stealableArray, questItemArray, invItemCountArray);
                    agent.interactionHelper.clientInteracting = true;
                    playFieldObject.Interact(agent);
                    agent.interactionHelper.AfterInteract(playFieldObject);  
                }
            }
            else
            {
                agent.interactionHelper.interactionObject = null;
            }
        }
    }

    /// <summary>
    /// Client side of a success that carries both inventories. The NPC inventory is loaded first
    /// with the shared count array, and it is loaded even when the TriggerList check below fails.
    /// The container inventory is loaded only after that check passes, and always with null counts,
    /// so each of its items starts at initCount.
    /// </summary>
    [ClientRpc]
    public void RpcInteractSuccessLoadItemsFromChestAndInventory(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, string[] invItemArray, bool[] invStealableArray, bool[] invQuestItemArray, int[] invItemCountArray)
    {
        if (agent.localPlayer == true)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();

                InvDatabase npcDatabase = null;
                if (playFieldObject.playfieldObjectType == "ObjectReal")
                {
                    if (playFieldObject.counterAgent != null)
                    {
                        npcDatabase = playFieldObject.counterAgent.agentInvDatabase;
                    }
                    else
                    {
                        npcDatabase = playFieldObject.objectInvDatabase;
                    }
                }
                else if (playFieldObject.playfieldObjectType == "Agent")
                {
                    npcDatabase = playFieldObject.agentInvDatabase;

                }

                // Runs before the TriggerList check, so the NPC's inventory on this client is
                // updated even when the interaction itself does not start.
                LoadItems(npcDatabase, invItemArray, invStealableArray, invQuestItemArray, invItemCountArray);

                InvDatabase specialInvDatabase = null;
                if (playFieldObject.playfieldObjectType == "ObjectReal")
                {
                    if (playFieldObject.counterAgent != null)
                    {
                        specialInvDatabase = playFieldObject.counterAgent.specialInvDatabase;
                    }
                    else
                    {
                        specialInvDatabase = playFieldObject.objectInvDatabase;
                    }
                }
                else if (playFieldObject.playfieldObjectType == "Agent")
                {
                    specialInvDatabase = playFieldObject.specialInvDatabase;

                }
                if (agent.interactionHelper.TriggerList.Contains(playFieldObject.objectSprite.gameObject))
                {
                    // Null counts here mean every container item takes its initCount, because the
                    // single count array was already used for the NPC inventory.
                    LoadItems(specialInvDatabase, itemArray, stealableArray, questItemArray, null);
                    agent.interactionHelper.clientInteracting = true;
                    playFieldObject.Interact(agent);
                    agent.interactionHelper.AfterInteract(playFieldObject);  
                }
            }
            else
            {
                agent.interactionHelper.interactionObject = null;
            }
        }
    }
    #endregion

    #region Fail
    /// <summary>
    /// Client side of a failure, acted on only by the local player's client. The object lookup
    /// serves only the log line. interactionObject is cleared in every case, including when the id
    /// is NetworkInstanceId.Invalid or no longer resolves.
    /// </summary>
    [ClientRpc]
    public void RpcInteractFail(NetworkInstanceId myNetID)
    {
        if (agent.localPlayer == true)
        {
            PlayfieldObject playFieldObject = null;

            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                playFieldObject = ClientScene.FindLocalObject(myNetID).GetComponent<PlayfieldObject>();
            }
            Debug.Log("RPCFAIL " + playFieldObject + " - " + agent);

            agent.interactionHelper.interactionObject = null;
        }
    }
    #endregion

    #region Pick Up NPC Item
    /// <summary>
    /// Server side of an NPC picking up an item. Both the NPC and the item are found by net id, and
    /// the item's Interact runs with the NPC as the caller. The request is dropped if either object
    /// is missing on the server.
    /// </summary>
    [Command]
    public void CmdNPCPickUp(NetworkInstanceId agentID, NetworkInstanceId itemID)
    {
        GameObject myNetAgent = NetworkServer.FindLocalObject(agentID);
        GameObject myNetItem = NetworkServer.FindLocalObject(itemID);
        if (myNetAgent != null && myNetItem != null)
        {
            Agent npcCaller = myNetAgent.GetComponent<Agent>();
            Item itemScript = myNetItem.GetComponent<Item>();

            itemScript.Interact(npcCaller);
        }
    }
    #endregion

    #region Interact Far
    /// <summary>
    /// Client side of a far interaction, run only by a non-host client whose local player is this
    /// agent. The target is treated as an ObjectReal when its PlayfieldObject reports isObjectReal,
    /// and otherwise as an Agent. Both kinds set hiredHackerHacking first, but then differ. An
    /// ObjectReal runs InteractFar and then FinishedOperating. An Agent runs FinishedOperating
    /// before InteractFar, then refreshes its buttons with DetermineButtons and ShowObjectButtons.
    /// </summary>
    [ClientRpc]
    public void RpcInteractFar(NetworkInstanceId myNetID)
    {
        if (agent.localPlayer == true && gc.serverPlayer == false)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(myNetID);
            if (myObjectNetSpawn != null)
            {
                // The object is expected to carry PlayfieldObject and, depending on this flag,
                // either ObjectReal or Agent.
                if (myObjectNetSpawn.GetComponent<PlayfieldObject>().isObjectReal == true)
                {
                    ObjectReal objectReal = myObjectNetSpawn.GetComponent<ObjectReal>();
                    objectReal.hiredHackerHacking = true;
                    objectReal.InteractFar(agent);
                    objectReal.FinishedOperating();
                }
                else
                {
                    Agent myAgent = myObjectNetSpawn.GetComponent<Agent>();
                    myAgent.hiredHackerHacking = true;
                    myAgent.FinishedOperating();
                    myAgent.InteractFar(agent);
                    myAgent.DetermineButtons();
                    myAgent.ShowObjectButtons();
                }
            }
        }
    }
    #endregion

    #region Start and Stop
    /// <summary>
    /// Sets isOperating on the server's copy of this agent through the NetworkisOperating property;
    /// CmdStopOperating sets it back to false.
    /// </summary>
    [Command]
    public void CmdStartOperating()
    {
        agent.NetworkisOperating = true;
    }
    [Command]
    public void CmdStopOperating()
    {
        agent.NetworkisOperating = false;
    }
    #endregion

    #region Helper Functions
    /// <summary>
    /// Shorthand overloads that fill the unused extras with the values the five-argument form
    /// treats as none: string.Empty for the string, -999 for the float and
    /// NetworkInstanceId.Invalid for the object id.
    /// </summary>
    public void ObjectAction(NetworkInstanceId objectID, string myAction)
    {
        ObjectAction(objectID, myAction, string.Empty, -999, NetworkInstanceId.Invalid);

    }

    public void ObjectAction(NetworkInstanceId objectID, string myAction, string extraString)
    {
        ObjectAction(objectID, myAction, extraString, -999, NetworkInstanceId.Invalid);
    }

    public void ObjectAction(NetworkInstanceId objectID, string myAction, float extraFloat)
    {
        ObjectAction(objectID, myAction, string.Empty, extraFloat, NetworkInstanceId.Invalid);
    }

    public void ObjectAction(NetworkInstanceId objectID, string myAction, NetworkInstanceId extraObjectID)
    {
        ObjectAction(objectID, myAction, string.Empty, -999, extraObjectID);
    }

    /// <summary>
    /// Sends a named action on a networked object to the other side. The host broadcasts an Rpc, a
    /// client sends a Command, and outside multiplayer nothing is sent. Only one extra goes out,
    /// chosen in the order float, then string, then object id; any other extras given in the same
    /// call are dropped. Example: ObjectAction(id, "X", 2.5f) has extraFloat 2.5, which is not
    /// -999, so a host calls CallRpcObjectActionExtraFloat(id, "X", 2.5f). A float of exactly -999
    /// goes out as a plain action.
    /// </summary>
    public void ObjectAction(NetworkInstanceId objectID, string myAction, string extraString, float extraFloat, NetworkInstanceId extraObjectID)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                if (extraFloat != -999)
                {
                    CallRpcObjectActionExtraFloat(objectID, myAction, extraFloat);
                }
                else if (extraString != string.Empty && extraString != null)
                {
                    CallRpcObjectActionExtraString(objectID, myAction, extraString);
                }
                else if (extraObjectID != NetworkInstanceId.Invalid)
                {
                    CallRpcObjectActionExtraObjectID(objectID,myAction, extraObjectID);
                }
                else
                {
                    CallRpcObjectAction(objectID, myAction);
                }
            } else
            {
                if (extraFloat != -999)
                {
                    CallCmdObjectActionExtraFloat(objectID, myAction, extraFloat);
                }
                else if (extraString != string.Empty && extraString != null)
                {
                    CallCmdObjectActionExtraString(objectID, myAction, extraString);
                }
                else if (extraObjectID != NetworkInstanceId.Invalid)
                {
                    CallCmdObjectActionExtraObjectID(objectID,myAction, extraObjectID);
                }
                else
                {
                    CallCmdObjectAction(objectID, myAction);
                }

            }
        }   
    }

    /// <summary>
    /// Server side of a plain object action. It runs the object's ObjectAction with no extras
    /// (string.Empty, -999f and null) and passes this ObjectMult's agent as the actor. A missing
    /// object drops the request.
    /// </summary>
    [Command]
    public void CmdObjectAction(NetworkInstanceId objectID, string myAction)
    {
        GameObject myObjectNetSpawn = NetworkServer.FindLocalObject(objectID);
        if (myObjectNetSpawn != null)
        {
            PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
            Debug.Log("CmdObjectAction - " + playFieldObject + " - " + myAction);
            playFieldObject.ObjectAction(myAction, string.Empty, -999f, agent, null);

        }
    }

    /// <summary>
    /// Non-host clients replay the action on their own copy of the object, again with this
    /// ObjectMult's agent as the actor. The host is skipped, and an unknown id is ignored.
    /// </summary>
    [ClientRpc]
    public void RpcObjectAction(NetworkInstanceId objectID, string myAction)
    {
        if (gc.serverPlayer == false)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(objectID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
                Debug.Log("RpcObjectAction - " + playFieldObject + " - " + myAction);
                playFieldObject.ObjectAction(myAction, string.Empty, -999f, agent, null);

            }
        }
    }

    /// <summary>
    /// Same as CmdObjectAction, but it forwards extraString and keeps -999f as the float.
    /// </summary>
    [Command]
    public void CmdObjectActionExtraString(NetworkInstanceId objectID, string myAction, string extraString)
    {
        GameObject myObjectNetSpawn = NetworkServer.FindLocalObject(objectID);
        if (myObjectNetSpawn != null)
        {
            PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
            Debug.Log("CmdObjectActionExtraString - " + playFieldObject + " - " + myAction + " - " + extraString);
            playFieldObject.ObjectAction(myAction, extraString, -999f, agent, null);

        }
    }

    /// <summary>
    /// Non-host replay of an action that has a string extra; an unknown object is ignored.
    /// </summary>
    [ClientRpc]
    public void RpcObjectActionExtraString(NetworkInstanceId objectID, string myAction, string extraString)
    {
        if (gc.serverPlayer == false)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(objectID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
                Debug.Log("RpcObjectActionExtraString - " + playFieldObject + " - " + myAction + " - " + extraString);
                playFieldObject.ObjectAction(myAction, extraString, -999f, agent, null);

            }
        }
    }


    /// <summary>
    /// Same as CmdObjectAction, but it forwards extraFloat and keeps string.Empty as the string.
    /// </summary>
    [Command]
    public void CmdObjectActionExtraFloat(NetworkInstanceId objectID, string myAction, float extraFloat)
    {
        GameObject myObjectNetSpawn = NetworkServer.FindLocalObject(objectID);
        if (myObjectNetSpawn != null)
        {
            PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
            Debug.Log("CmdObjectActionExtraFloat - " + playFieldObject + " - " + myAction + " - " + extraFloat);
            playFieldObject.ObjectAction(myAction, string.Empty, extraFloat, agent, null);

        }
    }

    /// <summary>
    /// Non-host replay of an action that has a float extra; an unknown object is ignored.
    /// </summary>
    [ClientRpc]
    public void RpcObjectActionExtraFloat(NetworkInstanceId objectID, string myAction, float extraFloat)
    {
        if (gc.serverPlayer == false)
        {
            GameObject myObjectNetSpawn = ClientScene.FindLocalObject(objectID);
            if (myObjectNetSpawn != null)
            {
                PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
                Debug.Log("RpcObjectActionExtraFloat - " + playFieldObject + " - " + myAction + " - " + extraFloat);
                playFieldObject.ObjectAction(myAction, string.Empty, extraFloat, agent, null);

            }
        }
    }

    /// <summary>
    /// Server side of an action that involves a second object. Both objects must exist on the
    /// server, and the second one is passed as the PlayfieldObject argument. If either is missing,
    /// the action is dropped.
    /// </summary>
    [Command]
    public void CmdObjectActionExtraObjectID(NetworkInstanceId objectID, string myAction, NetworkInstanceId extraObjectID)
    {
        GameObject myObjectNetSpawn = NetworkServer.FindLocalObject(objectID);
        if (myObjectNetSpawn != null)
        {
            PlayfieldObject playFieldObject = myObjectNetSpawn.GetComponent<PlayfieldObject>();
            GameObject extraObjectNetSpawn = NetworkServer.FindLocalObject(extraObjectID);
            if (extraObjectNetSpawn != null)
            {
                PlayfieldObject extraPlayFieldObject = extraObjectNetSpawn.GetComponent<PlayfieldObject>();
                Debug.Log("CmdObjectActionExtraObjectID - " + extraPlayFieldObject + " - " + myAction + " - " + extraObjectID);
                playFieldObject.ObjectAction(myAction, string.Empty, -999f, agent, extraPlayFieldObject);
            }
        }
    }
    #endregion

    /// <summary>
    /// Identifiers for the Rpcs, one field per Rpc method above. Each Call method writes its own
    /// identifier right after the two header shorts, so the receiving side can tell the calls
    /// apart.
    /// </summary>
    private static int kRpcRpcTurnOffLights;
    private static int kRpcRpcObjectActionExtraString;
    private static int kRpcRpcObjectActionExtraFloat;
    private static int kRpcRpcObjectAction;
    private static int kRpcRpcInteractSuccessSimpleObject;
    private static int kRpcRpcInteractSuccessLoadItemsFromInventory;
    private static int kRpcRpcInteractSuccessLoadItemsFromChestAndInventory;
    private static int kRpcRpcInteractSuccessLoadItemsFromChest;
    private static int kRpcRpcInteractSuccess;
    private static int kRpcRpcInteractFar;
    private static int kRpcRpcInteractFail;
    private static int kRpcRpcBecomeHidden;
    private static int kRpcRpcAgentJump;
    /// <summary>
    /// Identifiers for the Commands, one field per Cmd method above, used for Commands the way the
    /// Rpc identifiers are used for Rpcs.
    /// </summary>
    private static int kCmdCmdStopOperating;
    private static int kCmdCmdStopInteractSimpleObject;
    private static int kCmdCmdStopInteract;
    private static int kCmdCmdStartOperating;
    private static int kCmdCmdObjectActionExtraString;
    private static int kCmdCmdObjectActionExtraObjectID;
    private static int kCmdCmdObjectActionExtraFloat;
    private static int kCmdCmdObjectAction;
    private static int kCmdCmdNPCPickUp;
    private static int kCmdCmdKnockBack;
    private static int kCmdCmdInteractSimpleObject;
    private static int kCmdCmdInteractFar;
    private static int kCmdCmdInteract;
    private static int kCmdCmdBecomeNotHidden;
    private static int kCmdCmdBecomeHidden;
    private static int kCmdCmdAgentJumpBattle;
    private static int kCmdCmdAgentJump;

    /// <summary>
    /// Receiving end of CmdAgentJump. It refuses to run unless a server is active, logging an error
    /// instead, and then calls the Command on this ObjectMult. Every InvokeCmd method below has
    /// this shape and reads its arguments in parameter order, so the sending side must write them
    /// in that same order.
    /// </summary>
    protected static void InvokeCmdCmdAgentJump(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAgentJump called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAgentJump();
    }

    /// <summary>
    /// Reads the agent's network id that CmdAgentJumpBattle will look up on the server.
    /// </summary>
    protected static void InvokeCmdCmdAgentJumpBattle(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAgentJumpBattle called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAgentJumpBattle(reader.ReadNetworkId());
    }

    /// <summary>
    /// Takes no arguments; it only checks for an active server before running the Command.
    /// </summary>
    protected static void InvokeCmdCmdBecomeHidden(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdBecomeHidden called on client.");
            return;
        }
        ((ObjectMult)obj).CmdBecomeHidden();
    }

    /// <summary>
    /// Same shape as InvokeCmdCmdBecomeHidden, for clearing the hidden state.
    /// </summary>
    protected static void InvokeCmdCmdBecomeNotHidden(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdBecomeNotHidden called on client.");
            return;
        }
        ((ObjectMult)obj).CmdBecomeNotHidden();
    }

    /// <summary>
    /// Reads the target's network id for CmdInteract.
    /// </summary>
    protected static void InvokeCmdCmdInteract(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInteract called on client.");
            return;
        }
        ((ObjectMult)obj).CmdInteract(reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the target's network id for CmdInteractFar.
    /// </summary>
    protected static void InvokeCmdCmdInteractFar(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInteractFar called on client.");
            return;
        }
        ((ObjectMult)obj).CmdInteractFar(reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the position as a Vector2, which CmdInteractSimpleObject uses for its overlap lookup.
    /// </summary>
    protected static void InvokeCmdCmdInteractSimpleObject(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdInteractSimpleObject called on client.");
            return;
        }
        ((ObjectMult)obj).CmdInteractSimpleObject(reader.ReadVector2());
    }

    /// <summary>
    /// Reads the target's id, then the angle, then the damage. The damage arrives as a packed
    /// unsigned integer and is cast back to int.
    /// </summary>
    protected static void InvokeCmdCmdKnockBack(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdKnockBack called on client.");
            return;
        }
        ((ObjectMult)obj).CmdKnockBack(reader.ReadNetworkId(), reader.ReadQuaternion(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the NPC's id first and the item's id second, which is the order of CmdNPCPickUp's
    /// parameters.
    /// </summary>
    protected static void InvokeCmdCmdNPCPickUp(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdNPCPickUp called on client.");
            return;
        }
        ((ObjectMult)obj).CmdNPCPickUp(reader.ReadNetworkId(), reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the object id and then the action name.
    /// </summary>
    protected static void InvokeCmdCmdObjectAction(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdObjectAction called on client.");
            return;
        }
        ((ObjectMult)obj).CmdObjectAction(reader.ReadNetworkId(), reader.ReadString());
    }

    /// <summary>
    /// Reads the object id, the action name and then the float extra as a single-precision value.
    /// </summary>
    protected static void InvokeCmdCmdObjectActionExtraFloat(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdObjectActionExtraFloat called on client.");
            return;
        }
        ((ObjectMult)obj).CmdObjectActionExtraFloat(reader.ReadNetworkId(), reader.ReadString(), reader.ReadSingle());
    }

    /// <summary>
    /// Reads the target id, the action name and then the second object's id.
    /// </summary>
    protected static void InvokeCmdCmdObjectActionExtraObjectID(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdObjectActionExtraObjectID called on client.");
            return;
        }
        ((ObjectMult)obj).CmdObjectActionExtraObjectID(reader.ReadNetworkId(), reader.ReadString(), reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the object id, the action name and then the string extra, in that order.
    /// </summary>
    protected static void InvokeCmdCmdObjectActionExtraString(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdObjectActionExtraString called on client.");
            return;
        }
        ((ObjectMult)obj).CmdObjectActionExtraString(reader.ReadNetworkId(), reader.ReadString(), reader.ReadString());
    }

    /// <summary>
    /// Takes no arguments; it only checks for an active server before setting the operating flag.
    /// </summary>
    protected static void InvokeCmdCmdStartOperating(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStartOperating called on client.");
            return;
        }
        ((ObjectMult)obj).CmdStartOperating();
    }

    /// <summary>
    /// Reads the target's network id for CmdStopInteract.
    /// </summary>
    protected static void InvokeCmdCmdStopInteract(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStopInteract called on client.");
            return;
        }
        ((ObjectMult)obj).CmdStopInteract(reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the position as a Vector2 for CmdStopInteractSimpleObject's overlap lookup.
    /// </summary>
    protected static void InvokeCmdCmdStopInteractSimpleObject(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStopInteractSimpleObject called on client.");
            return;
        }
        ((ObjectMult)obj).CmdStopInteractSimpleObject(reader.ReadVector2());
    }

    /// <summary>
    /// Takes no arguments; it only checks for an active server before clearing the operating flag.
    /// </summary>
    protected static void InvokeCmdCmdStopOperating(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdStopOperating called on client.");
            return;
        }
        ((ObjectMult)obj).CmdStopOperating();
    }

    /// <summary>
    /// Sending end of RpcAgentJump, usable only while a server is active; otherwise it logs an
    /// error and sends nothing. The message holds the two header shorts, this call's identifier,
    /// this object's netId and then any arguments, and SendRPCInternal sends it under the Rpc's
    /// name. Every CallRpc method below builds its message in this order.
    /// </summary>
    public void CallRpcAgentJump()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcAgentJump called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcAgentJump);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcAgentJump");
    }

    /// <summary>
    /// Receiving end on a client. On a host the client side is active as well, which is why
    /// RpcAgentJump itself also checks gc.serverPlayer.
    /// </summary>
    protected static void InvokeRpcRpcAgentJump(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcAgentJump called on server.");
            return;
        }
        ((ObjectMult)obj).RpcAgentJump();
    }

    /// <summary>
    /// Carries no arguments beyond this object's netId; each receiving client decides in
    /// RpcBecomeHidden whether to act.
    /// </summary>
    public void CallRpcBecomeHidden()
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcBecomeHidden called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcBecomeHidden);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        SendRPCInternal(networkWriter, 0, "RpcBecomeHidden");
    }

    /// <summary>
    /// Runs RpcBecomeHidden after checking that a client is active.
    /// </summary>
    protected static void InvokeRpcRpcBecomeHidden(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcBecomeHidden called on server.");
            return;
        }
        ((ObjectMult)obj).RpcBecomeHidden();
    }

    /// <summary>
    /// Carries the failed object's id after this object's netId. NetworkInstanceId.Invalid is sent
    /// unchanged when no object was found.
    /// </summary>
    public void CallRpcInteractFail(NetworkInstanceId myNetID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractFail called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractFail);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        SendRPCInternal(networkWriter, 0, "RpcInteractFail");
    }

    /// <summary>
    /// Reads the failed object's id back for RpcInteractFail.
    /// </summary>
    protected static void InvokeRpcRpcInteractFail(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractFail called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractFail(reader.ReadNetworkId());
    }

    /// <summary>
    /// Carries the far-interaction target's id after this object's netId.
    /// </summary>
    public void CallRpcInteractFar(NetworkInstanceId myNetID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractFar called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractFar);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        SendRPCInternal(networkWriter, 0, "RpcInteractFar");
    }

    /// <summary>
    /// Reads the far-interaction target's id for RpcInteractFar.
    /// </summary>
    protected static void InvokeRpcRpcInteractFar(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractFar called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractFar(reader.ReadNetworkId());
    }

    /// <summary>
    /// Carries only the interacted object's id; the client fills in everything else from its own
    /// copy of that object.
    /// </summary>
    public void CallRpcInteractSuccess(NetworkInstanceId myNetID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractSuccess called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractSuccess);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        SendRPCInternal(networkWriter, 0, "RpcInteractSuccess");
    }

    /// <summary>
    /// Reads the interacted object's id for RpcInteractSuccess.
    /// </summary>
    protected static void InvokeRpcRpcInteractSuccess(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractSuccess called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractSuccess(reader.ReadNetworkId());
    }

    /// <summary>
    /// Writes the id and then the four arrays with the array helpers, in parameter order: names,
    /// stealable flags, quest flags and counts.
    /// </summary>
    public void CallRpcInteractSuccessLoadItemsFromChest(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, int[] invItemCountArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractSuccessLoadItemsFromChest called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractSuccessLoadItemsFromChest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, itemArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, stealableArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, questItemArray);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(networkWriter, invItemCountArray);
        SendRPCInternal(networkWriter, 0, "RpcInteractSuccessLoadItemsFromChest");
    }

    /// <summary>
    /// Reads the id and the four arrays back with the matching helpers in the same order they were
    /// written.
    /// </summary>
    protected static void InvokeRpcRpcInteractSuccessLoadItemsFromChest(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractSuccessLoadItemsFromChest called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractSuccessLoadItemsFromChest(reader.ReadNetworkId(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader));
    }

    /// <summary>
    /// Writes the container arrays first, then the NPC arrays, then the single shared count array.
    /// RpcInteractSuccessLoadItemsFromChestAndInventory applies that count array to the NPC
    /// inventory.
    /// </summary>
    public void CallRpcInteractSuccessLoadItemsFromChestAndInventory(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, string[] invItemArray, bool[] invStealableArray, bool[] invQuestItemArray, int[] invItemCountArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractSuccessLoadItemsFromChestAndInventory called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractSuccessLoadItemsFromChestAndInventory);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, itemArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, stealableArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, questItemArray);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, invItemArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, invStealableArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, invQuestItemArray);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(networkWriter, invItemCountArray);
        SendRPCInternal(networkWriter, 0, "RpcInteractSuccessLoadItemsFromChestAndInventory");
    }

    /// <summary>
    /// Reads the seven arrays back in the order they were written: three container arrays, three
    /// NPC arrays, then the counts.
    /// </summary>
    protected static void InvokeRpcRpcInteractSuccessLoadItemsFromChestAndInventory(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractSuccessLoadItemsFromChestAndInventory called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractSuccessLoadItemsFromChestAndInventory(reader.ReadNetworkId(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader));
    }

    /// <summary>
    /// Writes the NPC inventory arrays in parameter order after the id: names, stealable flags,
    /// quest flags and counts.
    /// </summary>
    public void CallRpcInteractSuccessLoadItemsFromInventory(NetworkInstanceId myNetID, string[] itemArray, bool[] stealableArray, bool[] questItemArray, int[] invItemCountArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractSuccessLoadItemsFromInventory called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractSuccessLoadItemsFromInventory);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myNetID);
        Unity.GeneratedNetworkCode._WriteArrayString_None(networkWriter, itemArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, stealableArray);
        Unity.GeneratedNetworkCode._WriteArrayBoolean_None(networkWriter, questItemArray);
        Unity.GeneratedNetworkCode._WriteArrayInt32_None(networkWriter, invItemCountArray);
        SendRPCInternal(networkWriter, 0, "RpcInteractSuccessLoadItemsFromInventory");
    }

    /// <summary>
    /// Reads the id and the four NPC arrays back in the order they were written.
    /// </summary>
    protected static void InvokeRpcRpcInteractSuccessLoadItemsFromInventory(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractSuccessLoadItemsFromInventory called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractSuccessLoadItemsFromInventory(reader.ReadNetworkId(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayBoolean_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader));
    }

    /// <summary>
    /// Carries only the position; no net id is written beyond this object's own netId.
    /// </summary>
    public void CallRpcInteractSuccessSimpleObject(Vector2 objectPos)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcInteractSuccessSimpleObject called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcInteractSuccessSimpleObject);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(objectPos);
        SendRPCInternal(networkWriter, 0, "RpcInteractSuccessSimpleObject");
    }

    /// <summary>
    /// Reads the position back as a Vector2 for RpcInteractSuccessSimpleObject.
    /// </summary>
    protected static void InvokeRpcRpcInteractSuccessSimpleObject(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcInteractSuccessSimpleObject called on server.");
            return;
        }
        ((ObjectMult)obj).RpcInteractSuccessSimpleObject(reader.ReadVector2());
    }

    /// <summary>
    /// Writes the object id and then the action name after this object's netId.
    /// </summary>
    public void CallRpcObjectAction(NetworkInstanceId objectID, string myAction)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcObjectAction called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcObjectAction);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(objectID);
        networkWriter.Write(myAction);
        SendRPCInternal(networkWriter, 0, "RpcObjectAction");
    }

    /// <summary>
    /// Reads the object id and the action name back in that order.
    /// </summary>
    protected static void InvokeRpcRpcObjectAction(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcObjectAction called on server.");
            return;
        }
        ((ObjectMult)obj).RpcObjectAction(reader.ReadNetworkId(), reader.ReadString());
    }

    /// <summary>
    /// Writes the object id, the action name and then the float extra.
    /// </summary>
    public void CallRpcObjectActionExtraFloat(NetworkInstanceId objectID, string myAction, float extraFloat)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcObjectActionExtraFloat called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcObjectActionExtraFloat);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(objectID);
        networkWriter.Write(myAction);
        networkWriter.Write(extraFloat);
        SendRPCInternal(networkWriter, 0, "RpcObjectActionExtraFloat");
    }

    /// <summary>
    /// Reads the object id, the action name and the float extra back in the same order.
    /// </summary>
    protected static void InvokeRpcRpcObjectActionExtraFloat(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcObjectActionExtraFloat called on server.");
            return;
        }
        ((ObjectMult)obj).RpcObjectActionExtraFloat(reader.ReadNetworkId(), reader.ReadString(), reader.ReadSingle());
    }

    /// <summary>
    /// Writes the object id, the action name and then the string extra.
    /// </summary>
    public void CallRpcObjectActionExtraString(NetworkInstanceId objectID, string myAction, string extraString)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcObjectActionExtraString called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcObjectActionExtraString);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(objectID);
        networkWriter.Write(myAction);
        networkWriter.Write(extraString);
        SendRPCInternal(networkWriter, 0, "RpcObjectActionExtraString");
    }

    /// <summary>
    /// Reads the object id, the action name and the string extra back in the same order.
    /// </summary>
    protected static void InvokeRpcRpcObjectActionExtraString(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcObjectActionExtraString called on server.");
            return;
        }
        ((ObjectMult)obj).RpcObjectActionExtraString(reader.ReadNetworkId(), reader.ReadString(), reader.ReadString());
    }

    public void CallRpcTurnOffLights(int chunkID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTurnOffLights called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcTurnOffLights);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        // The chunk id is written as a packed unsigned integer; InvokeRpcRpcTurnOffLights casts it
        // back to int.
        networkWriter.WritePackedUInt32((uint)chunkID);
        SendRPCInternal(networkWriter, 0, "RpcTurnOffLights");
    }

    /// <summary>
    /// Reads the packed chunk id back, casts it to int and passes it to RpcTurnOffLights.
    /// </summary>
    protected static void InvokeRpcRpcTurnOffLights(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcTurnOffLights called on server.");
            return;
        }
        ((ObjectMult)obj).RpcTurnOffLights((int)reader.ReadPackedUInt32());
    }
}
