/*
 * Carries agent abilities, item use, item removal from chests, shops and agents, orders given to
 * other agents, slave-owner lists and explosions between the host and the clients using UNet. The
 * public entry methods only act when gc.multiplayerMode is set. On the host (gc.serverPlayer) they
 * broadcast a ClientRpc at once. On a client they send a Command, which the server carries out and
 * usually echoes back as a ClientRpc. Objects travel as NetworkInstanceId values and are looked up
 * again on each side. The Call/Invoke methods at the end write and read each call's arguments in a
 * fixed order, so any change to a Cmd or Rpc parameter list must be matched there.
 */
using UnityEngine.Networking;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class ObjectMult : NetworkBehaviour
{
    /// <summary>
    /// Runs on every client. It resolves the target object and the acting object from their IDs,
    /// then calls ObjectAction on the target, passing this component's agent and the actor. If
    /// either object has not spawned locally, the call is dropped.
    /// </summary>
    [ClientRpc]
    public void RpcObjectActionExtraObjectID(NetworkInstanceId objectID, string myAction, NetworkInstanceId extraObjectID)
    {
        // The host is skipped here and in the other ClientRpc handlers below, because the host is
        // a client of its own broadcasts too.
        if (gc.serverPlayer == false)
        {
            GameObject myGo = ClientScene.FindLocalObject(objectID);
            if (myGo != null)
            {
                PlayfieldObject myObject = myGo.GetComponent<PlayfieldObject>();
                GameObject myActor = ClientScene.FindLocalObject(extraObjectID);
                if (myActor != null)
                {
                    PlayfieldObject myActorObject = myActor.GetComponent<PlayfieldObject>();
                    Debug.Log("RpcObjectActionExtraFloat - " + myActorObject + " - " + myAction + " - " + extraObjectID);
                    // The string and float arguments are fixed at string.Empty and -999f; only the
                    // action name and the actor come from the message.
                    myObject.ObjectAction(myAction, string.Empty, -999f, agent, myActorObject);
                }
            }
        }
    }

    /// <summary>
    /// Convenience overload that forwards an empty extraString, so callers without a target can
    /// write SpecialAbility("Joke").
    /// </summary>
    public void SpecialAbility(string myAction, PlayfieldObject affectedObject = null)
    {
        SpecialAbility(myAction, affectedObject, string.Empty);
    }

    /// <summary>
    /// Single player does nothing here. In multiplayer a null object becomes
    /// NetworkInstanceId.Invalid, which the receivers treat as "no target". The host broadcasts
    /// RpcSpecialAbility, including extraString. A client sends CmdSpecialAbility, whose parameters
    /// have no string, so extraString never reaches the server on that path.
    /// </summary>
    public void SpecialAbility(string myAction, PlayfieldObject affectedObject, string extraString)
    {
        if (gc.multiplayerMode == true)
        {
            NetworkInstanceId myAffectedObjectID = NetworkInstanceId.Invalid;
            if (affectedObject != null)
            {
                myAffectedObjectID = affectedObject.objectNetID;
            }
            if (gc.serverPlayer == true)
            {
                CallRpcSpecialAbility(myAction, myAffectedObjectID, extraString);
            }
            else
            {
                // A client's request is handled by CmdSpecialAbility on the server, where many
                // cases call SpecialAbility again; on the server that becomes the broadcast to the
                // other clients.
                CallCmdSpecialAbility(myAction, myAffectedObjectID);
            }
        }
    }

    /// <summary>
    /// Server side of a client's special ability, applied to this component's agent. Start-type
    /// actions check a state flag first, so a repeated request does not restart an effect that is
    /// already running. Transform, depossess and supercop cases run the effect on the server and
    /// then call SpecialAbility, which on the server broadcasts the matching action name to the
    /// clients.
    /// </summary>
    [Command]
    public void CmdSpecialAbility(string myAction, NetworkInstanceId affectedObjectID)
    {
        PlayfieldObject myAffectedObject = null;
        // Invalid means no target, and the action still runs with a null target. A real ID that
        // cannot be found aborts the whole action, so a stale target never reaches a case that
        // casts it.
        if (affectedObjectID != NetworkInstanceId.Invalid)
        {
            GameObject myObject = ClientScene.FindLocalObject(affectedObjectID);
            if (myObject != null)
            {
                myAffectedObject = myObject.GetComponent<PlayfieldObject>();
            }
            else
            {
                return;
            }
        }

        if (myAction != null)
        {
            switch (myAction)
            {
                // The (Agent) cast throws if the target is a non-Agent PlayfieldObject.
                // Target-taking cases such as Bite, Cannibalize, Arrest, Enslave, PossessStart and
                // ZombieSwitchStart expect the client to send an Agent ID.
                case "Bite":
                    // Biting only starts when the agent has no biting partner yet and is alive.
                    // The Start call sets up the link before the coroutine that runs the bite.
                    if (agent.bitingAgent == null && agent.dead == false)
                    {
                        agent.statusEffects.StartBiting((Agent)myAffectedObject);
                        agent.statusEffects.StartCoroutine(agent.statusEffects.Bite((Agent)myAffectedObject));
                    }
                    break;
                case "Cannibalize":
                    // Cannibalize checks disappeared rather than dead, unlike Bite.
                    if (agent.bitingAgent == null && agent.disappeared == false)
                    {
                        agent.statusEffects.StartCannibalizing((Agent)myAffectedObject);
                        agent.statusEffects.StartCoroutine(agent.statusEffects.Cannibalize((Agent)myAffectedObject));
                    }
                    break;
                case "Joke":
                    if (agent.statusEffects.makingJoke == false)
                    {
                        agent.statusEffects.StartCoroutine(agent.statusEffects.Joke());
                    }
                    break;
                case "Arrest":
                    if (agent.arrestingAgent == null && agent.arrested == false)
                    {
                        agent.statusEffects.StartArrest((Agent)myAffectedObject);
                        agent.statusEffects.StartCoroutine(agent.statusEffects.Arrest());
                    }
                    break;
                case "Enslave":
                    // Enslave requires that the agent has no slave owners yet, as well as no
                    // arresting agent.
                    if (agent.arrestingAgent == null && agent.slaveOwners.Count == 0)
                    {
                        agent.statusEffects.StartEnslave((Agent)myAffectedObject);
                        agent.statusEffects.StartCoroutine(agent.statusEffects.Enslave());
                    }
                    break;
                case "InvisibleLimited":
                    if (agent.invisible == false)
                    {
                        agent.statusEffects.StartInvisibleLimited();
                    }
                    break;
                case "Toss":
                    // Toss casts to ObjectReal, so the target here must be an object rather than
                    // an agent, and the agent must not already be hoisting something.
                    if (agent.hoistingObject == null)
                    {
                        agent.statusEffects.Toss((ObjectReal)myAffectedObject);
                    }
                    break;
                // The same action name is rebroadcast, and RpcSpecialAbility has a matching case
                // that runs WerewolfTransform on the clients.
                case "WerewolfTransform":
                    agent.statusEffects.WerewolfTransform();
                    SpecialAbility("WerewolfTransform", null);
                    break;
                case "WerewolfTransformStart":
                    if (agent.transforming == false)
                    {
                        agent.statusEffects.WerewolfTransformStart();
                    }
                    break;
                // The Start variant broadcasts the non-Start name "WerewolfTransformBack", so
                // clients run the full transform-back, not the start step. The Dead variants
                // differ only in passing true.
                case "WerewolfTransformBackStart":
                    agent.statusEffects.WerewolfTransformBackStart(false);
                    SpecialAbility("WerewolfTransformBack", null);
                    break;
                case "WerewolfTransformBackStartDead":
                    agent.statusEffects.WerewolfTransformBackStart(true);
                    SpecialAbility("WerewolfTransformBackDead", null);
                    break;
                case "WerewolfTransformBack":
                    agent.statusEffects.WerewolfTransformBack(false);
                    SpecialAbility("WerewolfTransformBack", null);
                    break;
                case "WerewolfTransformBackDead":
                    agent.statusEffects.WerewolfTransformBack(true);
                    SpecialAbility("WerewolfTransformBackDead", null);
                    break;
                // PossessStart, ZombieSwitchStart and the other Start cases with a flag check run
                // only on the server here and send no broadcast from this switch.
                case "PossessStart":
                    if (agent.possessing == false)
                    {
                        agent.statusEffects.PossessStart((Agent)myAffectedObject);
                    }
                    break;
                // DepossessStart broadcasts "Depossess" with the same target. The client case
                // calls Depossess(null, false), matching the false passed here.
                case "DepossessStart":
                    agent.statusEffects.DepossessStart(null, false);
                    SpecialAbility("Depossess", myAffectedObject);
                    break;
                case "DepossessStartDead":
                    agent.statusEffects.DepossessStart(null, true);
                    SpecialAbility("DepossessDead", myAffectedObject);
                    break;
                case "DepossessDead":
                    agent.statusEffects.Depossess(null, true);
                    SpecialAbility("DepossessDead", myAffectedObject);
                    break;
                case "ZombieSwitchStart":
                    agent.statusEffects.ZombieSwitchStart((Agent)myAffectedObject);
                    break;
                case "SupercopTransform":
                    agent.statusEffects.SupercopTransform();
                    SpecialAbility("SupercopTransform", null);
                    break;
                case "SupercopTransformStart":
                    if (agent.transforming == false)
                    {
                        agent.statusEffects.SupercopTransformStart();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Client side of special abilities sent by the server, applied to this component's agent.
    /// Cases guarded by localPlayer == false skip the client that owns this agent. Cases guarded by
    /// localPlayer == true (CantPossess, Bloodlust) run only on that owning client. Cases without a
    /// guard run on every non-host client.
    /// </summary>
    [ClientRpc]
    public void RpcSpecialAbility(string myAction, NetworkInstanceId affectedObjectID, string extraString)
    {
        if (gc.serverPlayer == false)
        {
            PlayfieldObject myAffectedObject = null;
            // When the target has not spawned on this client, only "Possess" is still handled, via
            // PossessClientLight with extraString; every other action is dropped.
            if (affectedObjectID != NetworkInstanceId.Invalid)
            {
                GameObject myObject = ClientScene.FindLocalObject(affectedObjectID);
                if (myObject != null)
                {
                    myAffectedObject = myObject.GetComponent<PlayfieldObject>();
                }
                else
                {
                    if (myAction != null)
                    {
                        switch (myAction)
                        {
                            case "Possess":
                                // extraString is only read in this fallback; the normal Possess
                                // case below uses the resolved agent instead.
                                agent.statusEffects.PossessClientLight(extraString);
                                break;
                        }
                    }
                    return;
                }
            }

            if (myAction != null)
            {
                switch (myAction)
                {                    
                    case "StartBiting":                        
                        // The owning client is skipped for StartBiting, StartArrest and
                        // StartEnslave.
                        if (agent.localPlayer == false)
                        {
                            agent.statusEffects.StartBiting((Agent)myAffectedObject);
                        }
                        break;
                    case "StopBiting":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.StopBiting((Agent)myAffectedObject);
                        }
                        break;
                    case "StopCannibalizing":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.StopCannibalizing((Agent)myAffectedObject, true);
                        }
                        break;
                    case "StopCannibalizingNoGibs":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.StopCannibalizing((Agent)myAffectedObject, false);
                        }
                        break;
                    case "StartArrest":
                        if (agent.localPlayer == false)
                        {
                            agent.statusEffects.StartArrest((Agent)myAffectedObject);
                        }
                        break;
                    case "StartEnslave":
                        if (agent.localPlayer == false)
                        {
                            agent.statusEffects.StartEnslave((Agent)myAffectedObject);
                        }
                        break;
                    // CantGoInvisible and CanGoInvisible take no target and run on every non-host
                    // client, including the owner.
                    case "CantGoInvisible":
                        agent.statusEffects.CantGoInvisible();
                        break;
                    case "CanGoInvisible":
                        agent.statusEffects.CanGoInvisible();
                        break;
                    case "Toss":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.Toss((ObjectReal)myAffectedObject);
                        }
                        break;
                    case "WerewolfTransform":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.WerewolfTransform();
                        }
                        break;
                    case "WerewolfTransformBack":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.WerewolfTransformBack(false);
                        }
                        break;
                    case "WerewolfTransformBackDead":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.WerewolfTransformBack(true);
                        }
                        break;
                    case "Possess":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.Possess((Agent)myAffectedObject);
                        }
                        break;
                    case "Depossess":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.Depossess(null, false);
                        }
                        break;
                    case "DepossessDead":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.Depossess(null, true);
                        }
                        break;
                    case "CantPossess":
                        if (agent.localPlayer == true)
                        {
                            agent.statusEffects.CantPossess();
                        }
                        break;
                    // "Bloodlust" passes 10 and "Bloodlust2" passes 8 to ActivateBloodlust; this
                    // is the only difference between them.
                    case "Bloodlust":
                        if (agent.localPlayer == true)
                        {
                            agent.statusEffects.ActivateBloodlust(10);
                        }
                        break;
                    case "Bloodlust2":
                        if (agent.localPlayer == true)
                        {
                            agent.statusEffects.ActivateBloodlust(8);
                        }
                        break;
                    case "ZombieSwitch":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.ZombieSwitch((Agent)myAffectedObject);
                        }
                        break;
                    case "SupercopTransform":
                        if (gc.serverPlayer == false)
                        {
                            agent.statusEffects.SupercopTransform();
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Server side of a client using one of its own inventory items. It looks first for an exact
    /// itemNetID match in the agent's InvItemList. If none matches, it falls back to the first item
    /// FindItem returns for the name. If neither finds anything, the request is ignored.
    /// </summary>
    [Command]
    public void CmdClientUseItem(int itemNetID, string itemName)
    {
        InvItem myItem = null;
        for (int i = 0; i < agent.inventory.InvItemList.Count; i++)
        {
            // Matching by ID first means that with two stacks of the same item name, the one the
            // client actually chose is used.
            if (agent.inventory.InvItemList[i].itemNetID == itemNetID)
            {
                myItem = agent.inventory.InvItemList[i];
                break;
            }
        }
        if (myItem == null)
        {
            myItem = agent.inventory.FindItem(itemName);
        }
        if (myItem == null)
        {
            return;
        }

        myItem.itemFunctions.UseItem(myItem, agent);
    }

    /// <summary>
    /// Client side of two item effects. Each name starts its own status effect on this agent, and
    /// other names are ignored.
    /// </summary>
    [ClientRpc]
    public void RpcItemFunction(string myItemName)
    {
        if (gc.serverPlayer == false)
        {
            if (myItemName != null)
            {
                switch (myItemName)
                {
                    case "KillProfiterAmmo":
                        agent.statusEffects.ActivateKillProfiterAmmo();
                        break;

                    case "KillProfiterHealth":
                        agent.statusEffects.ActivateKillProfiterHealth();
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Server side of this agent ordering another agent, identified by agentID, to a position.
    /// "GoHere" and "StandGuard" both go to GoHere, "Ruckus" goes to CauseRuckus, and any other job
    /// type does nothing. The ordered agent is passed first and this agent second.
    /// </summary>
    [Command]
    public void CmdAgentGoHere(NetworkInstanceId agentID, Vector2 goPos, string jobType)
    {
        GameObject otherAgentGo = NetworkServer.FindLocalObject(agentID);
        if (otherAgentGo != null)
        {
            Agent otherAgent = otherAgentGo.GetComponent<Agent>();
            Debug.Log("CmdAgentGoHere - " + agent + " - " + otherAgent + " - " + goPos + " - " + jobType);
            if (jobType == "GoHere" || jobType == "StandGuard")
            {
                otherAgent.agentInteractions.GoHere(otherAgent, agent, goPos);
            }
            else if (jobType == "Ruckus")
            {
                otherAgent.agentInteractions.CauseRuckus(otherAgent, agent, goPos);
            }
        }
    }

    /// <summary>
    /// Server side of this agent ordering another agent to attack a target. If the target is an
    /// ObjectReal with no objectAgent, one is spawned before Attack is called, so the attack always
    /// has an agent-backed target for objects.
    /// </summary>
    [Command]
    public void CmdAgentAttack(NetworkInstanceId agentID, NetworkInstanceId enemyID)
    {
        GameObject otherAgentGo = NetworkServer.FindLocalObject(agentID);
        if (otherAgentGo != null)
        {
            Agent otherAgent = otherAgentGo.GetComponent<Agent>();
            GameObject enemyGo = NetworkServer.FindLocalObject(enemyID);
            PlayfieldObject enemy = enemyGo.GetComponent<PlayfieldObject>();
            if (enemy.playfieldObjectType == "ObjectReal")
            {
                ObjectReal enemyObjectReal = (ObjectReal)enemy;
                if (enemyObjectReal.objectAgent == null)
                {
                    enemyObjectReal.SpawnObjectAgent();
                }
            }
            Debug.Log("CmdAgentAttack - " + agent + " - " + otherAgent + " - " + enemy);
            otherAgent.agentInteractions.Attack(otherAgent, agent, enemy);
        }
    }

    /// <summary>
    /// Sent to a single connection. On a client it waits for the slave agent and its owners to
    /// spawn before linking them; the host returns because it already holds these references.
    /// </summary>
    [TargetRpc]
    public void TargetRetrieveAllSlaveOwners(NetworkConnection targetConnection, NetworkInstanceId myAgentID, NetworkInstanceId[] slaveOwnerArray)
    {
        if (gc.serverPlayer == true)
        {
            return;
        }
        StartCoroutine(WaitForSlaveToSpawn(myAgentID, slaveOwnerArray));
    }

    /// <summary>
    /// Polls every 0.1 seconds with no limit until the agent ID resolves. It always waits at least
    /// one interval, even if the agent is already present. It then starts one wait per owner.
    /// </summary>
    IEnumerator WaitForSlaveToSpawn(NetworkInstanceId myAgentID, NetworkInstanceId[] slaveOwnerArray)
    {
        Agent myAgent = null;
        do
        {
            GameObject myGo = ClientScene.FindLocalObject(myAgentID);
            if (myGo != null)
            {
                myAgent = myGo.GetComponent<Agent>();
            }
            yield return new WaitForSeconds(0.1f);
        } while (myAgent == null);

        // Each owner is awaited in its own coroutine, so owners are appended to slaveOwners in the
        // order they appear locally, not in array order.
        for (int i = 0; i < slaveOwnerArray.Length; i++)
        {
            StartCoroutine(WaitForSlaveOwnerToSpawn(myAgent, slaveOwnerArray[i]));
        }
    }

    /// <summary>
    /// Polls every 0.1 seconds until the owner ID resolves, then adds it to the slave's owner list.
    /// It runs until the owner appears or this behaviour stops.
    /// </summary>
    IEnumerator WaitForSlaveOwnerToSpawn(Agent myAgent, NetworkInstanceId mySlaveOwnerID)
    {
        Agent mySlaveOwner = null;
        do
        {
            GameObject myGo = ClientScene.FindLocalObject(mySlaveOwnerID);
            if (myGo != null)
            {
                mySlaveOwner = myGo.GetComponent<Agent>();
            }
            yield return new WaitForSeconds(0.1f);
        } while (mySlaveOwner == null);
        myAgent.slaveOwners.Add(mySlaveOwner);
    }

    /// <summary>
    /// Host only. It copies the agent's current slaveOwners into an array of net IDs and broadcasts
    /// it, so clients can replace their list with the same content.
    /// </summary>
    public void ChangeSlaveOwners(Agent myAgent)
    {
        if (gc.multiplayerMode == true && gc.serverPlayer == true)
        {
            NetworkInstanceId[] slaveOwnerArray = new NetworkInstanceId[myAgent.slaveOwners.Count];
            for (int i = 0; i < myAgent.slaveOwners.Count; i++)
            {
                slaveOwnerArray[i] = myAgent.slaveOwners[i].objectNetID;
            }
            CallRpcChangeSlaveOwners(myAgent.objectNetID, slaveOwnerArray);
        }
    }

    /// <summary>
    /// Replaces the slave's owner list on a client. Unlike the waiting path above, owners that have
    /// not spawned yet are simply left out. An empty array leaves the list empty.
    /// </summary>
    [ClientRpc]
    public void RpcChangeSlaveOwners(NetworkInstanceId myAgentID, NetworkInstanceId[] slaveOwnerArray)
    {
        if (gc.serverPlayer == false)
        {
            Agent myAgent = null;
            GameObject myGo = ClientScene.FindLocalObject(myAgentID);
            if (myGo != null)
            {
                myAgent = myGo.GetComponent<Agent>();
            }
            if (myAgent != null)
            {
                // The list is cleared before it is refilled, so owners removed on the host also
                // disappear here.
                myAgent.slaveOwners.Clear();
                for (int i = 0; i < slaveOwnerArray.Length; i++)
                {
                    myGo = ClientScene.FindLocalObject(slaveOwnerArray[i]);
                    if (myGo != null)
                    {
                        myAgent.slaveOwners.Add(myGo.GetComponent<Agent>());
                    }
                }
            }
        }
    }

    /// <summary>
    /// The host only broadcasts once the chest's database is already empty, so clients hear about a
    /// host's pickup only when it empties the chest. A client always sends the removal to the
    /// server.
    /// </summary>
    public void TakeItemFromChest(ObjectReal myChest, string itemName)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                if (myChest.objectInvDatabase.isEmpty() == true)
                {
                    CallRpcTakeItemFromChest(myChest.objectNetID, itemName);
                }
            }
            else
            {
                CallCmdTakeItemFromChest(myChest.objectNetID, itemName);
            }
        }
    }

    /// <summary>
    /// Server side of a client taking an item from a chest. It destroys the first item FindItem
    /// returns for the name. Only when that leaves the chest empty does it make the chest
    /// non-interactable and broadcast the removal.
    /// </summary>
    [Command]
    public void CmdTakeItemFromChest(NetworkInstanceId chestID, string itemName)
    {
        GameObject myChest = NetworkServer.FindLocalObject(chestID);
        if (myChest != null)
        {
            ObjectReal myChestObjectReal = myChest.GetComponent<ObjectReal>();
            if (myChestObjectReal != null)
            {
                myChestObjectReal.objectInvDatabase.DestroyItem(myChestObjectReal.objectInvDatabase.FindItem(itemName));
                if (myChestObjectReal.objectInvDatabase.isEmpty())
                {
                    myChestObjectReal.MakeChestNonInteractable();
                    CallRpcTakeItemFromChest(chestID, itemName);
                }
            }
        }
    }

    /// <summary>
    /// Clients other than the host, and other than the one whose agent is the local player, remove
    /// the named item if they still have it. Each then closes the chest once it is empty. The null
    /// check keeps a repeated or late message from destroying a missing item.
    /// </summary>
    [ClientRpc]
    public void RpcTakeItemFromChest(NetworkInstanceId chestID, string itemName)
    {
        if (gc.serverPlayer == false && agent.localPlayer == false)
        {
            GameObject myChest = ClientScene.FindLocalObject(chestID);
            if (myChest != null)
            {
                ObjectReal myChestObjectReal = myChest.GetComponent<ObjectReal>();
                if (myChestObjectReal != null)
                {
                    InvItem myItem = myChestObjectReal.objectInvDatabase.FindItem(itemName);
                    if (myItem != null)
                    {
                        myChestObjectReal.objectInvDatabase.DestroyItem(myItem);
                    }
                    if (myChestObjectReal.objectInvDatabase.isEmpty())
                    {
                        myChestObjectReal.MakeChestNonInteractable();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Unlike chests, the host broadcasts every shop removal at once, and a client always sends the
    /// removal to the server. specialDatabase picks specialInvDatabase rather than the normal
    /// inventory.
    /// </summary>
    public void TakeItemFromShop(Agent myAgent, string itemName, bool specialDatabase)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                CallRpcTakeItemFromShop(myAgent.objectNetID, itemName, specialDatabase);
            }
            else
            {
                CallCmdTakeItemFromShop(myAgent.objectNetID, itemName, specialDatabase);
            }
        }
    }

    /// <summary>
    /// Server side of a shop purchase. It removes the named item from whichever database
    /// specialDatabase selects on the seller agent, then always broadcasts the same removal.
    /// </summary>
    [Command]
    public void CmdTakeItemFromShop(NetworkInstanceId agentID, string itemName, bool specialDatabase)
    {
        GameObject myAgent = NetworkServer.FindLocalObject(agentID);
        if (myAgent != null)
        {
            Agent myAgentAgent = myAgent.GetComponent<Agent>();
            if (specialDatabase == true)
            {
                myAgentAgent.specialInvDatabase.DestroyItem(myAgentAgent.specialInvDatabase.FindItem(itemName));
            }
            else
            {
                myAgentAgent.inventory.DestroyItem(myAgentAgent.inventory.FindItem(itemName));
            }
            CallRpcTakeItemFromShop(agentID, itemName, specialDatabase);
        }
    }

    /// <summary>
    /// On the remaining clients, removes the item from the same database as the server did. A
    /// missing agent or a missing specialInvDatabase is logged as an error rather than thrown.
    /// </summary>
    [ClientRpc]
    public void RpcTakeItemFromShop(NetworkInstanceId agentID, string itemName, bool specialDatabase)
    {
        if (gc.serverPlayer == false && agent.localPlayer == false)
        {
            GameObject myAgent = ClientScene.FindLocalObject(agentID);
            if (myAgent != null)
            {
                Agent myAgentAgent = myAgent.GetComponent<Agent>();
                if (myAgentAgent != null)
                {
                    if (specialDatabase == true)
                    {
                        if (myAgentAgent.specialInvDatabase != null)
                        {
                            InvItem myItem = myAgentAgent.specialInvDatabase.FindItem(itemName);
                            if (myItem != null)
                            {
                                myAgentAgent.specialInvDatabase.DestroyItem(myItem);
                            }
                        }
                        else
                        {
                            Debug.LogError("RpcTakeItemFromShop: Couldn't find SpecialInvDatabase");
                        }

                    }
                    else
                    {
                        InvItem myItem = myAgentAgent.inventory.FindItem(itemName);
                        if (myItem != null)
                        {
                            myAgentAgent.inventory.DestroyItem(myItem);
                        }
                    }

                }
                else
                {
                    Debug.LogError("RpcTakeItemFromShop: Couldn't find Agent");
                }
            }
        }
    }

    /// <summary>
    /// Same host/client split as the shop path, but always uses the agent's normal inventory.
    /// </summary>
    public void TakeItemFromAgent(Agent myAgent, string itemName)
    {
        if (gc.multiplayerMode == true)
        {
            if (gc.serverPlayer == true)
            {
                CallRpcTakeItemFromAgent(myAgent.objectNetID, itemName);
            }
            else
            {
                CallCmdTakeItemFromAgent(myAgent.objectNetID, itemName);
            }
        }
    }

    /// <summary>
    /// Server side of taking an item from another agent. It destroys the first item found under the
    /// name, then broadcasts so the other clients do the same.
    /// </summary>
    [Command]
    public void CmdTakeItemFromAgent(NetworkInstanceId agentID, string itemName)
    {
        GameObject myAgent = NetworkServer.FindLocalObject(agentID);
        if (myAgent != null)
        {
            Agent myAgentAgent = myAgent.GetComponent<Agent>();
            myAgentAgent.inventory.DestroyItem(myAgentAgent.inventory.FindItem(itemName));
            CallRpcTakeItemFromAgent(agentID, itemName);
        }
    }

    /// <summary>
    /// Removes the named item from the agent's inventory on clients that are not the host and not
    /// the local player's, but only if one is still there.
    /// </summary>
    [ClientRpc]
    public void RpcTakeItemFromAgent(NetworkInstanceId agentID, string itemName)
    {
        if (gc.serverPlayer == false && agent.localPlayer == false)
        {
            GameObject myAgent = ClientScene.FindLocalObject(agentID);
            if (myAgent != null)
            {
                Agent myAgentAgent = myAgent.GetComponent<Agent>();
                if (myAgentAgent != null)
                {
                    InvItem myItem = myAgentAgent.inventory.FindItem(itemName);
                    if (myItem != null)
                    {
                        myAgentAgent.inventory.DestroyItem(myAgentAgent.inventory.FindItem(itemName));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Multiplayer only. An explosion without a net ID (-1) is given a random one in 0–9999, so
    /// both sides can refer to the same explosion. The type name is packed into a byte. The host
    /// broadcasts with the owner's ID, or Invalid when there is no owner. A client only sends a
    /// Command for explosions that have an owner and are not marked mustSpawnOnClients.
    /// </summary>
    public void SpawnExplosion(Explosion myExplosion)
    {
        if (gc.multiplayerMode == true)
        {
            // An unknown type name leaves the byte at 0. GetExplosionType turns 0 back into an
            // empty string, so new types must be added to both switches.
            byte myExplosionTypeByte = 0;
            if (myExplosion.explosionNetID == -1)
            {
                myExplosion.explosionNetID = Random.Range(0, 10000);
            }
            switch (myExplosion.explosionType)
            {
                case "Normal":
                    myExplosionTypeByte = 1;
                    break;
                case "Big":
                    myExplosionTypeByte = 2;
                    break;
                case "Huge":
                    myExplosionTypeByte = 3;
                    break;
                case "Ridiculous":
                    myExplosionTypeByte = 4;
                    break;
                case "EMP":
                    myExplosionTypeByte = 5;
                    break;
                case "Knocker":
                    myExplosionTypeByte = 6;
                    break;
                case "Dizzy":
                    myExplosionTypeByte = 7;
                    break;
                case "Water":
                    myExplosionTypeByte = 8;
                    break;
                case "Slime":
                    myExplosionTypeByte = 9;
                    break;
            }
            if (gc.serverPlayer == true)
            {
                Debug.Log("RpcSpawnExplosion normal " + myExplosion.explosionNetID + " - " + myExplosion.mustHitOnServer);
                if (myExplosion.agent != null)
                {
                    CallRpcSpawnExplosion(myExplosion.agent.objectNetID, myExplosion.tr.position, myExplosionTypeByte, myExplosion.immediateHit, myExplosion.explosionNetID, myExplosion.mustHitOnServer, myExplosion.mustSpawnOnClients);
                }
                else
                {
                    CallRpcSpawnExplosion(NetworkInstanceId.Invalid, myExplosion.tr.position, myExplosionTypeByte, myExplosion.immediateHit, myExplosion.explosionNetID, myExplosion.mustHitOnServer, myExplosion.mustSpawnOnClients);
                }
            }
            else
            {
                if (myExplosion.agent != null)
                {
                    // An explosion owned by the local player is sent with its own mustHitOnServer
                    // flag. Any other agent's explosion is sent only if it must hit on the server,
                    // and then with the flag cleared, presumably so the server does not repeat
                    // that step.
                    if (myExplosion.agent.localPlayer == true && myExplosion.mustSpawnOnClients == false)
                    {
                        Debug.Log("CmdSpawnExplosion normal " + myExplosion.explosionNetID);
                        CallCmdSpawnExplosion(myExplosion.agent.objectNetID, myExplosion.tr.position, myExplosionTypeByte, myExplosion.immediateHit, myExplosion.explosionNetID, myExplosion.mustHitOnServer);
                    }
                    else if (myExplosion.mustHitOnServer == true && myExplosion.mustSpawnOnClients == false)
                    {
                        Debug.Log("CmdSpawnExplosion mustHitOnServer " + myExplosion.explosionNetID);
                        CallCmdSpawnExplosion(myExplosion.agent.objectNetID, myExplosion.tr.position, myExplosionTypeByte, myExplosion.immediateHit, myExplosion.explosionNetID, false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Inverse of the packing switch in SpawnExplosion. For example, "Huge" is sent as 3 and
    /// unpacked here as "Huge". Any byte outside 1–9 returns string.Empty.
    /// </summary>
    private string GetExplosionType(byte explosionTypeByte)
    {
        string myExplosionType = string.Empty;
        switch (explosionTypeByte)
        {
            case 1:
                myExplosionType = "Normal";
                break;
            case 2:
                myExplosionType = "Big";
                break;
            case 3:
                myExplosionType = "Huge";
                break;
            case 4:
                myExplosionType = "Ridiculous";
                break;
            case 5:
                myExplosionType = "EMP";
                break;
            case 6:
                myExplosionType = "Knocker";
                break;
            case 7:
                myExplosionType = "Dizzy";
                break;
            case 8:
                myExplosionType = "Water";
                break;
            case 9:
                myExplosionType = "Slime";
                break;
        }

        return myExplosionType;
    }

    /// <summary>
    /// Server side of a client's explosion. The owner is null when agentID is Invalid or not found,
    /// and the explosion is still spawned without an owner. It reuses the client's explosionNetID
    /// so both copies share an ID.
    /// </summary>
    [Command]
    public void CmdSpawnExplosion(NetworkInstanceId agentID, Vector2 explosionPos, byte explosionTypeByte, bool immediateHit, int explosionNetID, bool mustHitOnServer)
    {
        Agent myAgent = null;
        GameObject myGo = NetworkServer.FindLocalObject(agentID);
        if (myGo != null)
        {
            myAgent = myGo.GetComponent<Agent>();
        }
        string myExplosionType = GetExplosionType(explosionTypeByte);
        Debug.Log("CmdSpawnExplosion " + explosionNetID + " - " + agent);
        Explosion newExplosion = gc.spawnerMain.SpawnExplosion(myAgent, explosionPos, myExplosionType, immediateHit, explosionNetID, mustHitOnServer);
    }

    /// <summary>
    /// Hash keys that identify each remote call on the wire. Each CallRpc method writes its key
    /// into the message, so each field must stay paired with the method whose name it carries.
    /// </summary>
    private static int kTargetRpcTargetRetrieveAllSlaveOwners;
    private static int kRpcRpcTakeItemFromShop;
    private static int kRpcRpcTakeItemFromChest;
    private static int kRpcRpcTakeItemFromAgent;
    private static int kRpcRpcSpecialAbility;
    private static int kRpcRpcObjectActionExtraObjectID;
    private static int kRpcRpcChangeSlaveOwners;
    private static int kCmdCmdTakeItemFromShop;
    private static int kCmdCmdTakeItemFromChest;
    private static int kCmdCmdTakeItemFromAgent;
    private static int kCmdCmdSpecialAbility;
    private static int kCmdCmdSpawnExplosion;
    private static int kCmdCmdClientUseItem;
    private static int kCmdCmdAgentGoHere;
    private static int kCmdCmdAgentAttack;

    /// <summary>
    /// Receiving wrapper for a Command. It refuses to run unless a server is active, then reads the
    /// arguments in the exact order the client wrote them.
    /// </summary>
    protected static void InvokeCmdCmdAgentAttack(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAgentAttack called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAgentAttack(reader.ReadNetworkId(), reader.ReadNetworkId());
    }

    protected static void InvokeCmdCmdAgentGoHere(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAgentGoHere called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAgentGoHere(reader.ReadNetworkId(), reader.ReadVector2(), reader.ReadString());
    }

    /// <summary>
    /// The item ID arrives as a packed unsigned integer and is cast back to int.
    /// </summary>
    protected static void InvokeCmdCmdClientUseItem(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdClientUseItem called on client.");
            return;
        }
        ((ObjectMult)obj).CmdClientUseItem((int)reader.ReadPackedUInt32(), reader.ReadString());
    }

    /// <summary>
    /// The type byte and explosionNetID both travel as packed unsigned integers; an ID in 0–9999
    /// and a byte in 0–9 round-trip unchanged.
    /// </summary>
    protected static void InvokeCmdCmdSpawnExplosion(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSpawnExplosion called on client.");
            return;
        }
        ((ObjectMult)obj).CmdSpawnExplosion(reader.ReadNetworkId(), reader.ReadVector2(), (byte)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean());
    }

    /// <summary>
    /// Only the action name and target ID are read, which is why extraString is lost on the
    /// client-to-server path.
    /// </summary>
    protected static void InvokeCmdCmdSpecialAbility(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSpecialAbility called on client.");
            return;
        }
        ((ObjectMult)obj).CmdSpecialAbility(reader.ReadString(), reader.ReadNetworkId());
    }

    protected static void InvokeCmdCmdTakeItemFromAgent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdTakeItemFromAgent called on client.");
            return;
        }
        ((ObjectMult)obj).CmdTakeItemFromAgent(reader.ReadNetworkId(), reader.ReadString());
    }

    protected static void InvokeCmdCmdTakeItemFromChest(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdTakeItemFromChest called on client.");
            return;
        }
        ((ObjectMult)obj).CmdTakeItemFromChest(reader.ReadNetworkId(), reader.ReadString());
    }

    protected static void InvokeCmdCmdTakeItemFromShop(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdTakeItemFromShop called on client.");
            return;
        }
        ((ObjectMult)obj).CmdTakeItemFromShop(reader.ReadNetworkId(), reader.ReadString(), reader.ReadBoolean());
    }

    /// <summary>
    /// Builds and sends RpcChangeSlaveOwners from the server. After the fixed header values it
    /// writes the RPC key, this object's netId, then the arguments in parameter order, and sends on
    /// channel 0. InvokeRpcRpcChangeSlaveOwners reads them back in the same order.
    /// </summary>
    public void CallRpcChangeSlaveOwners(NetworkInstanceId myAgentID, NetworkInstanceId[] slaveOwnerArray)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcChangeSlaveOwners called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcChangeSlaveOwners);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myAgentID);
        // The owner array goes through the array writer helper, which its reading counterpart in
        // InvokeRpcRpcChangeSlaveOwners mirrors.
        Unity.GeneratedNetworkCode._WriteArrayNetworkInstanceId_None(networkWriter, slaveOwnerArray);
        SendRPCInternal(networkWriter, 0, "RpcChangeSlaveOwners");
    }

    /// <summary>
    /// Receiving wrapper for RpcChangeSlaveOwners. It only runs when a client is active, and reads
    /// the agent ID before the array, matching the write order.
    /// </summary>
    protected static void InvokeRpcRpcChangeSlaveOwners(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcChangeSlaveOwners called on server.");
            return;
        }
        ((ObjectMult)obj).RpcChangeSlaveOwners(reader.ReadNetworkId(), Unity.GeneratedNetworkCode._ReadArrayNetworkInstanceId_None(reader));
    }

    /// <summary>
    /// Sends RpcObjectActionExtraObjectID: target ID, action name, then actor ID. This order must
    /// match the reads in InvokeRpcRpcObjectActionExtraObjectID.
    /// </summary>
    public void CallRpcObjectActionExtraObjectID(NetworkInstanceId objectID, string myAction, NetworkInstanceId extraObjectID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcObjectActionExtraObjectID called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcObjectActionExtraObjectID);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(objectID);
        networkWriter.Write(myAction);
        networkWriter.Write(extraObjectID);
        SendRPCInternal(networkWriter, 0, "RpcObjectActionExtraObjectID");
    }

    protected static void InvokeRpcRpcObjectActionExtraObjectID(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcObjectActionExtraObjectID called on server.");
            return;
        }
        ((ObjectMult)obj).RpcObjectActionExtraObjectID(reader.ReadNetworkId(), reader.ReadString(), reader.ReadNetworkId());
    }

    /// <summary>
    /// Sends RpcSpecialAbility with the action name, target ID and extraString in that order.
    /// </summary>
    public void CallRpcSpecialAbility(string myAction, NetworkInstanceId affectedObjectID, string extraString)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSpecialAbility called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSpecialAbility);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(myAction);
        networkWriter.Write(affectedObjectID);
        networkWriter.Write(extraString);
        SendRPCInternal(networkWriter, 0, "RpcSpecialAbility");
    }

    /// <summary>
    /// Receiving wrapper for RpcSpecialAbility, reading the string, ID and string in the order they
    /// were written.
    /// </summary>
    protected static void InvokeRpcRpcSpecialAbility(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSpecialAbility called on server.");
            return;
        }
        ((ObjectMult)obj).RpcSpecialAbility(reader.ReadString(), reader.ReadNetworkId(), reader.ReadString());
    }

    /// <summary>
    /// Sends RpcTakeItemFromAgent with the agent ID followed by the item name.
    /// </summary>
    public void CallRpcTakeItemFromAgent(NetworkInstanceId agentID, string itemName)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTakeItemFromAgent called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcTakeItemFromAgent);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(agentID);
        networkWriter.Write(itemName);
        SendRPCInternal(networkWriter, 0, "RpcTakeItemFromAgent");
    }

    protected static void InvokeRpcRpcTakeItemFromAgent(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcTakeItemFromAgent called on server.");
            return;
        }
        ((ObjectMult)obj).RpcTakeItemFromAgent(reader.ReadNetworkId(), reader.ReadString());
    }

    /// <summary>
    /// Sends RpcTakeItemFromChest with the chest ID followed by the item name.
    /// </summary>
    public void CallRpcTakeItemFromChest(NetworkInstanceId chestID, string itemName)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTakeItemFromChest called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcTakeItemFromChest);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(chestID);
        networkWriter.Write(itemName);
        SendRPCInternal(networkWriter, 0, "RpcTakeItemFromChest");
    }

    protected static void InvokeRpcRpcTakeItemFromChest(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcTakeItemFromChest called on server.");
            return;
        }
        ((ObjectMult)obj).RpcTakeItemFromChest(reader.ReadNetworkId(), reader.ReadString());
    }

    /// <summary>
    /// Sends RpcTakeItemFromShop. The specialDatabase flag is written last and read last, so
    /// receivers pick the same database as the sender.
    /// </summary>
    public void CallRpcTakeItemFromShop(NetworkInstanceId agentID, string itemName, bool specialDatabase)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcTakeItemFromShop called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcTakeItemFromShop);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(agentID);
        networkWriter.Write(itemName);
        networkWriter.Write(specialDatabase);
        SendRPCInternal(networkWriter, 0, "RpcTakeItemFromShop");
    }

    /// <summary>
    /// Receiving wrapper for RpcTakeItemFromShop. It only runs with an active client and reads the
    /// ID, name and flag in write order.
    /// </summary>
    protected static void InvokeRpcRpcTakeItemFromShop(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcTakeItemFromShop called on server.");
            return;
        }
        ((ObjectMult)obj).RpcTakeItemFromShop(reader.ReadNetworkId(), reader.ReadString(), reader.ReadBoolean());
    }
}
