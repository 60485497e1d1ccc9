/*
 * Carries explosions, fire, gas, particle effects, quest-marker removal and inventory changes
 * between clients and the server for the agent that owns this component. Client-side helpers such
 * as SpawnFire, SpawnGas, AddItem, GiveItem and TakeItemFromPlayer flatten lists into fixed-size
 * arrays and send them as commands. The server handlers rebuild the items through ReCreateItem and
 * apply them, and ClientRpc methods repeat the effect on non-host clients. Explosions, fires and
 * items are matched across machines by integer network IDs rather than object references; fires
 * and starting items draw theirs here from 0 to 9999. The static Invoke and CallRpc methods read
 * and write each call's arguments in a fixed order, so writer and reader must list the parameters
 * identically.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
    //RPCs
    //ClientRpcAttribute - this method is run on all clients
    [ClientRpc]
    public void RpcSpawnExplosion(NetworkInstanceId agentID, Vector2 explosionPos, byte explosionTypeByte, bool immediateHit, int explosionNetID, bool mustHitOnServer, bool mustSpawnOnClients)
    {
        // Stays null when agentID is Invalid or no local object carries that ID. In that case
        // SpawnExplosion receives a null owner.
        Agent agentLocal = null;
        bool isLocalAgent = false;
        Debug.Log("RpcSpawnExplosion " + explosionNetID);
        if (agentID != NetworkInstanceId.Invalid)
        {
            GameObject agentGO = ClientScene.FindLocalObject(agentID);
            if (agentGO != null)
            {
                agentLocal = agentGO.GetComponent<Agent>();
                // Records whether the explosion's owner is the player controlled on this machine.
                // This decides below whether the client spawns a full copy, a copy that cannot
                // collide, or nothing.
                if (agentLocal.localPlayer == true)
                {
                    isLocalAgent = true;
                }
            }
        }
        // If an explosion with the same network ID is already in the local list, the RPC is
        // dropped so that no duplicate is spawned.
        foreach (Explosion expl in gc.explosionList)
        {
            if (expl.explosionNetID == explosionNetID)
            {
                return;
            }
        }
        // Non-host clients spawn a full explosion for any other agent, or for no agent at all.
        // They also spawn one for their own agent when mustSpawnOnClients is set. The host
        // (serverPlayer) enters neither branch.
        if (gc.serverPlayer == false && (isLocalAgent == false || mustSpawnOnClients))
        {
            string explosionType = GetExplosionType(explosionTypeByte);
            gc.spawnerMain.SpawnExplosion(agentLocal, explosionPos, explosionType, immediateHit, explosionNetID, mustHitOnServer, mustSpawnOnClients);
        }
        //else local player
        else if (gc.serverPlayer == false && isLocalAgent == true)
        {
            if (mustHitOnServer == true)
            {
                string explosionType = GetExplosionType(explosionTypeByte);
                // immediateHit is forced to false here. The GameObject holding the circle collider
                // is deactivated right after, so this copy cannot touch anything through that
                // collider.
                Explosion expl = gc.spawnerMain.SpawnExplosion(agentLocal, explosionPos, explosionType, false, explosionNetID, mustHitOnServer, mustSpawnOnClients);
                expl.circleCollider2D.gameObject.SetActive(false);
            }
        }
    }

    //CommandAttribute - this method is executed on the server, from Player object
    [Command]
    public void CmdExplosionHitObject(NetworkInstanceId objectID, int explosionNetID)
    {
        // Runs on the server. It resolves the struck object and the explosion by their network
        // IDs, credits this component's agent with the hit, then lets the explosion apply it.
        GameObject objectGO = NetworkServer.FindLocalObject(objectID);
        PlayfieldObject pfObject = null;
        if (objectGO != null)
        {
            pfObject = objectGO.GetComponent<PlayfieldObject>();
        }
        Explosion thisExpl = null;
        // Linear scan for the first explosion whose network ID matches. thisExpl stays null if
        // none does.
        for (int i = 0; i < gc.explosionList.Count; i++)
        {
            Debug.Log("Explosion[" + i + "] " + gc.explosionList[i].explosionNetID);
            if (gc.explosionList[i].explosionNetID == explosionNetID)
            {
                thisExpl = gc.explosionList[i];
                break;
            }
        }
        Debug.Log("CmdExplosionHitObject " + explosionNetID + " - " + thisExpl + " - " + pfObject + " - " + gc.explosionList.Count);

        if (pfObject != null)
        {
            // An Agent gets the hitting agent stored through SetJustHitByAgent and two more
            // fields. An ObjectReal gets only lastHitByAgent. Other playfield types get no
            // attribution but are still hit.
            if (pfObject.playfieldObjectType == "Agent")
            {
                Agent thisAgent = (Agent)pfObject;
                thisAgent.SetJustHitByAgent(agent);
                thisAgent.justHitByAgent2 = agent;
                thisAgent.lastHitByAgent = agent;
            }
            else if (pfObject.playfieldObjectType == "ObjectReal")
            {
                ObjectReal thisObject = (ObjectReal)pfObject;
                thisObject.lastHitByAgent = agent;
            }

            // The hit goes to the GameObject of the playfield object's sprite, not to the object
            // that was found by ID.
            thisExpl.ExplosionHit(pfObject.objectSprite.go, true);
        }
        else if (objectGO != null)
        {
            // An object with no PlayfieldObject component is passed to the explosion exactly as
            // found.
            thisExpl.ExplosionHit(objectGO, true);
        }
    }
    /// <summary>
    /// Works like CmdExplosionHitObject, and also moves the target to the position the client
    /// reported and knocks it toward knockToPosition with the given strength.
    /// </summary>
    [Command]
    public void CmdExplosionHitObject2(NetworkInstanceId objectID, int explosionNetID, Vector3 knockToPosition, int knockBackStrength, Vector3 otherObjectPos)
    {
        GameObject objectGO = NetworkServer.FindLocalObject(objectID);
        PlayfieldObject pfObject = null;
        if (objectGO != null)
        {
            pfObject = objectGO.GetComponent<PlayfieldObject>();
        }
        Explosion thisExpl = null;
        for (int i = 0; i < gc.explosionList.Count; i++)
        {
            Debug.Log("Explosion[" + i + "] " + gc.explosionList[i].explosionNetID);
            if (gc.explosionList[i].explosionNetID == explosionNetID)
            {
                thisExpl = gc.explosionList[i];
                break;
            }
        }
        Debug.Log("CmdExplosionHitObject2 " + explosionNetID + " - " + thisExpl + " - " + pfObject + " - " + gc.explosionList.Count);

        if (pfObject != null)
        {
            if (pfObject.playfieldObjectType == "Agent")
            {
                Agent thisAgent = (Agent)pfObject;
                thisAgent.SetJustHitByAgent(agent);
                thisAgent.justHitByAgent2 = agent;
                thisAgent.lastHitByAgent = agent;

                // The client's reported position overwrites the server's. The knockback direction
                // is therefore measured from where the client saw the agent.
                thisAgent.tr.position = otherObjectPos;
                Vector3 difference = knockToPosition - thisAgent.tr.position;
                difference.Normalize();
                // Direction angle in degrees. With the agent at (0,0) and knockToPosition at
                // (3,4), the normalized difference is (0.6,0.8), and Atan2(0.8,0.6) gives about
                // 53.13, which becomes a rotation of 53.13 degrees about Z.
                float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                Quaternion newRotation = Quaternion.Euler(0f, 0f, rotationZ);
                Debug.Log("Agent KnockToPosition: " + knockToPosition + " - " + thisAgent.tr.position + " - " + thisAgent);
                thisAgent.movement.KnockBackBullet(newRotation, knockBackStrength, true, agent);
            }
            else if (pfObject.playfieldObjectType == "Item")
            {
                // An Item gets the same snap and knockback as an agent but no hit attribution.
                // ObjectReal and other types are not moved by this command.
                Item thisItem = (Item)pfObject;

                thisItem.tr.position = otherObjectPos;
                Vector3 difference = knockToPosition - thisItem.tr.position;
                difference.Normalize();
                float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                Quaternion newRotation = Quaternion.Euler(0f, 0f, rotationZ);
                Debug.Log("Item KnockToPosition: " + knockToPosition + " - " + thisItem.tr.position + " - " + newRotation);
                thisItem.movement.KnockBackBullet(newRotation, knockBackStrength, true, agent);
            }
            // The explosion hit is applied after any knockback, for agents, items and other
            // playfield objects alike.
            thisExpl.ExplosionHit(pfObject.objectSprite.go, true);
        }
        else if (objectGO != null)
        {
            thisExpl.ExplosionHit(objectGO, true);
        }
    }

    /// <summary>
    /// Runs on the server. It finds the fire by network ID and calls AddTimesDamaged with this
    /// component's agent. An unknown ID is ignored.
    /// </summary>
    [Command]
    public void CmdFireAddTimesDamaged(NetworkInstanceId fireID)
    {
        GameObject fireGO = NetworkServer.FindLocalObject(fireID);
        if (fireGO != null)
        {
            Fire thisFire = fireGO.GetComponent<Fire>();
            thisFire.AddTimesDamaged(agent);
        }
    }
    /// <summary>
    /// Acts only in multiplayer. It sends something only from a non-host client whose local player
    /// started the fire, so in single player or on the host nothing is sent.
    /// </summary>
    public void SpawnFire(Fire myFire, Agent fireAgent, Vector2 firePos, GameObject burningObject, bool noObject, bool oilFire, bool neverGoOut)
    {
        if (gc.multiplayerMode == true)
        {
            // Random.Range with int bounds excludes the upper bound, so IDs run from 0 to 9999.
            // The ID is written into myFire and also sent to the server, so both copies share it.
            // Nothing here prevents two fires from drawing the same ID.
            int fireNetID = Random.Range(0, 10000);
            if (myFire != null)
            {
                myFire.fireNetID = fireNetID;
            }
            NetworkInstanceId burningObjectID = NetworkInstanceId.Invalid;
            NetworkInstanceId objectPFID = NetworkInstanceId.Invalid;
            // The burning object's ID is its own NetworkIdentity if it has one. Otherwise it is
            // its parent's, except for walls, which keep Invalid. A non-wall object without a
            // NetworkIdentity must have a parent that carries one.
            if (burningObject != null)
            {
                NetworkIdentity burningObjectNetID = burningObject.GetComponent<NetworkIdentity>();
                if (burningObjectNetID != null)
                {
                    objectPFID = burningObjectNetID.netId;
                }
                else if (burningObject.CompareTag("Wall") == false)
                {
                    objectPFID = burningObject.transform.parent.GetComponent<NetworkIdentity>().netId;
                }
            }
            if (gc.serverPlayer == false)
            {
                if (fireAgent != null && fireAgent.localPlayer == true)
                {
                    bool silentSpawn = false;
                    if (burningObject != null)
                    {
                        // A simple ObjectReal is sent by position only, through
                        // CmdSpawnFireSimple, and the server finds it by overlap. This command
                        // goes through gc.playerAgent's component rather than this one.
                        if (burningObject.CompareTag("ObjectReal") == true)
                        {
                            ObjectReal objReal = burningObject.GetComponent<ObjectReal>();
                            if (objReal.simpleObject == true)
                            {
                                silentSpawn = true;
                                gc.playerAgent.objectMult.CmdSpawnFireSimple(objReal.tr.position, fireNetID);
                            }
                        }
                    }
                    // Every other case sends the position and object ID to CmdSpawnFire, together
                    // with the fire flags and the shared fireNetID.
                    if (silentSpawn == false)
                    {
                        CmdSpawnFire(firePos, objectPFID, noObject, fireNetID, oilFire, neverGoOut);
                    }
                }
            }
        }
    }
    [Command]
    public void CmdSpawnFire(Vector2 firePos, NetworkInstanceId burningObjectID, bool noObject, int fireNetID, bool oilFire, bool neverGoOut)
    {
        // Looks up the object with ClientScene.FindLocalObject. An Invalid or unknown ID leaves
        // burningObjectParent null, and the fire is then spawned with a null object.
        GameObject burningObjectParent = null;
        if (burningObjectID != NetworkInstanceId.Invalid)
        {
            GameObject burningObjectGO = ClientScene.FindLocalObject(burningObjectID);
            if (burningObjectGO != null)
            {
                burningObjectParent = burningObjectGO.gameObject;
            }
        }
        // Spawns the server's copy of the fire with this component's agent and the fireNetID the
        // client chose.
        Fire localFire = gc.spawnerMain.SpawnFire(agent, burningObjectParent, firePos, noObject, true, fireNetID, oilFire, neverGoOut);
    }
    [Command]
    public void CmdSpawnFireSimple(Vector2 firePos, int fireNetID)
    {
        // Finds what stands at the position. It first looks for an object tagged ObjectReal, then
        // falls back to a sprite tagged ObjectRealSprite and maps it to its playfield object. If
        // neither is found, no fire is spawned.
        GameObject objectGO = gc.tileInfo.IsOverlapping(firePos, "ObjectReal");
        if (objectGO == null)
        {
            GameObject objectSprite = gc.tileInfo.IsOverlapping(firePos, "ObjectRealSprite");
            if (objectSprite != null)
            {
                ObjectSprite objspr = objectSprite.GetComponent<ObjectSprite>();
                if (objspr != null)
                {
                    objectGO = objspr.playFieldObject.go;
                }
            }
        }
        if (objectGO != null)
        {
            Fire localFire = gc.spawnerMain.SpawnFire(agent, objectGO, firePos, false, true, fireNetID, false, false);
        }
    }
    /// <summary>
    /// Follows the same pattern as SpawnFire: it works only in multiplayer and sends only from a
    /// non-host client whose local player owns the gas.
    /// </summary>
    public void SpawnGas(Gas myGas, PlayfieldObject gasObject, Vector2 gasPos, List<string> gasContents, Agent gasAgent)
    {
        if (gc.multiplayerMode == true)
        {
            // The array has ten fixed slots, so gasContents must hold at most ten entries. Unused
            // slots stay null, and CmdSpawnGas drops them again.
            string[] gasContentsArray = new string[10];
            int i = 0;
            foreach (string str in gasContents)
            {
                gasContentsArray[i] = str;
                i++;
            }
            NetworkInstanceId gasObjectID = NetworkInstanceId.Invalid;
            NetworkInstanceId objectPFID = NetworkInstanceId.Invalid;
            if (gasObject != null)
            {
                // When a gasObject is given, it must carry a NetworkIdentity on the same
                // GameObject.
                NetworkIdentity burningObjectNetID = gasObject.GetComponent<NetworkIdentity>();
                objectPFID = burningObjectNetID.netId;
            }
            if (gc.serverPlayer == false)
            {
                if (gasAgent != null && gasAgent.localPlayer == true)
                {
                    CmdSpawnGas(objectPFID, gasPos, gasContentsArray);
                }
            }
        }
    }
    [Command]
    public void CmdSpawnGas(NetworkInstanceId gasObjectID, Vector2 gasPos, string[] gasContentsArray)
    {
        // Rebuilds the contents list and skips null or empty slots. The padding added by SpawnGas
        // disappears, and the real entries keep their order.
        List<string> gasContents = new List<string>();
        int i;
        for (i = 0; i < gasContentsArray.Length; i++)
        {
            if (gasContentsArray[i] != "" && gasContentsArray[i] != null)
            {
                gasContents.Add(gasContentsArray[i]);
            }
        }

        PlayfieldObject gasObject = null;
        // An Invalid or unknown ID leaves gasObject null, so the gas is spawned without an object.
        if (gasObjectID != NetworkInstanceId.Invalid)
        {
            GameObject gasObjectGO = ClientScene.FindLocalObject(gasObjectID);
            if (gasObjectGO != null)
            {
                gasObject = gasObjectGO.GetComponent<PlayfieldObject>();
            }
        }
        Gas localGas = gc.spawnerMain.SpawnGas(gasObject, gasPos, gasContents, agent);
    }
    /// <summary>
    /// Non-host clients replay the effect at the given 2D position with Z set to 0. The host skips
    /// it.
    /// </summary>
    [ClientRpc]
    public void RpcSpawnParticleEffect(string effectName, Vector2 effectPos)
    {
        if (gc.serverPlayer == false)
        {
            gc.spawnerMain.SpawnParticleEffect(effectName, new Vector3(effectPos.x, effectPos.y, 0f), 0f);
        }
    }
    /// <summary>
    /// On a non-host client, destroys every quest marker whose saved object ID matches. The loop
    /// does not stop at the first match.
    /// </summary>
    [ClientRpc]
    public void RpcDestroyQuestMarker(NetworkInstanceId questMarkerObjectID)
    {
        if (gc.serverPlayer == false)
        {
            for (int i = 0; i < gc.questMarkerList.Count; i++)
            {
                if (gc.questMarkerList[i].myObjectIDSaved == questMarkerObjectID)
                {
                    Destroy(gc.questMarkerList[i]);
                }
            }
        }
    }

    public void LoadItemsFromChest(PlayfieldObject myObject)
    {
    }
    /// <summary>
    /// Unpacks slot k of flat chunk and sector arrays that hold ten values per item. For k = 2 it
    /// reads indices 20 to 29. Only one content string is carried, and it goes into slot 0.
    /// </summary>
    public InvItem ReCreateItem(int k, int itemNetID, string itemName, int itemCount, string contents, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
    {
        string[] contentsArray = new string[10];
        int[] chunks = new int[10];
        int[] sectors = new int[10];
        contentsArray[0] = contents;
        // Reading past the end of a source array throws, and the catch leaves that slot at 0. Zero
        // source values are skipped and also stay 0. In both cases the overload below drops the
        // zeros.
        for (int i = 0; i < 10; i++)
        {
            try
            {
                if (chunksArray[(k * 10) + i] != 0)
                {
                    chunks[i] = chunksArray[(k * 10) + i];
                }
            }
            catch
            {

            }
        }
        for (int i = 0; i < 10; i++)
        {
            try
            {
                if (sectorsArray[(k * 10) + i] != 0)
                {
                    sectors[i] = sectorsArray[(k * 10) + i];
                }
            }
            catch
            {

            }
        }
        // Hands the padded arrays to the array overload, which strips the padding and builds the
        // item.
        return ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunks, sectors, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
    }
    /// <summary>
    /// Rebuilds an InvItem from the flat arrays sent over the network. Empty or null strings and
    /// zero chunk or sector values count as unused padding and are dropped, so a real value of 0
    /// cannot survive the trip.
    /// </summary>
    public InvItem ReCreateItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
    {
        List<string> contents = new List<string>();
        List<int> chunks = new List<int>();
        List<int> sectors = new List<int>();

        int i;
        for (i = 0; i < contentsArray.Length; i++)
        {
            if (contentsArray[i] != "" && contentsArray[i] != null)
            {
                contents.Add(contentsArray[i]);
            }
        }

        for (i = 0; i < chunksArray.Length; i++)
        {
            if (chunksArray[i] != 0)
            {
                chunks.Add(chunksArray[i]);
            }
        }
        for (i = 0; i < sectorsArray.Length; i++)
        {
            if (sectorsArray[i] != 0)
            {
                sectors.Add(sectorsArray[i]);
            }
        }

        InvItem invItem = new InvItem();
        invItem.itemNetID = itemNetID;
        invItem.invItemName = itemName;
        invItem.invItemCount = itemCount;
        invItem.contents = contents;
        // SetupDetails runs after the name, count and contents are set but before chunks, sectors,
        // slot and the remaining fields. Those later assignments overwrite anything SetupDetails
        // set for the same fields.
        invItem.SetupDetails(notNew);
        invItem.chunks = chunks;
        invItem.sectors = sectors;
        invItem.slotNum = slotNumber;
        invItem.itemType = itemType;
        invItem.isWeapon = isWeapon;
        invItem.tiedToItemCode = tiedToItemCode;
        invItem.identifiedContents = identifiedContents;
        invItem.specificChunk = specificChunk;
        invItem.specificSector = specificSector;

        return invItem;
    }
    /// <summary>
    /// Runs on the server. It destroys the item with that network ID through DestroyMe. Unknown IDs
    /// are ignored.
    /// </summary>
    [Command]
    public void CmdDestroyItemFromClient(NetworkInstanceId itemID)
    {
        GameObject itemGO = NetworkServer.FindLocalObject(itemID);
        if (itemGO != null)
        {
            Item thisItem = itemGO.GetComponent<Item>();
            thisItem.DestroyMe();
        }
    }
    /// <summary>
    /// On non-host clients, reduces only the first item in this agent's inventory with the given
    /// name.
    /// </summary>
    [ClientRpc]
    public void RpcSubtractFromItemCount(string itemName, int amount)
    {
        if (gc.serverPlayer == false)
        {
            for (int i = 0; i < agent.inventory.InvItemList.Count; i++)
            {
                var listItem = agent.inventory.InvItemList[i];
                if (listItem.invItemName == itemName)
                {
                    // A charged item at count 1 is set to 0 directly, whatever amount is, instead
                    // of going through SubtractFromItemCount. All other cases subtract amount.
                    if (listItem.hasCharges == true)
                    {
                        if (listItem.invItemCount == 1)
                        {
                            listItem.invItemCount = 0;
                        }
                        else
                        {
                            agent.inventory.SubtractFromItemCount(listItem, amount);
                        }
                    }
                    else
                    {
                        agent.inventory.SubtractFromItemCount(listItem, amount);
                    }
                    break;
                }
            }
        }
    }
    /// <summary>
    /// A local variant keyed on itemNetID instead of the name, with the same charge rule. For
    /// example, a charged item at count 1 drops to 0 even when amount is 3.
    /// </summary>
    public void SubtractFromItemCount(int itemNetID, int amount)
    {
        for (int i = 0; i < agent.inventory.InvItemList.Count; i++)
        {
            var listItem = agent.inventory.InvItemList[i];
            if (listItem.itemNetID == itemNetID)
            {
                if (listItem.hasCharges == true)
                {
                    if (listItem.invItemCount == 1)
                    {
                        listItem.invItemCount = 0;
                    }
                    else
                    {
                        agent.inventory.SubtractFromItemCount(listItem, amount);
                    }
                }
                else
                {
                    agent.inventory.SubtractFromItemCount(listItem, amount);
                }
                break;
            }
        }
    }
    /// <summary>
    /// Runs on non-host clients for non-dummy agents in multiplayer. It gives every starting item a
    /// fresh network ID and, for the local player only, sends the names and IDs to the server.
    /// </summary>
    public void AddItemsPlayerStart()
    {
        if (gc.multiplayerMode == true && agent.isDummy == false && gc.serverPlayer == false)
        {
            // There are 25 fixed slots, so the inventory list must hold at most 25 items. Index i
            // in both arrays refers to list item i.
            string[] itemArray = new string[25];
            int[] itemNetIDArray = new int[25];
            for (int i = 0; i < agent.inventory.InvItemList.Count; i++)
            {
                itemArray[i] = agent.inventory.InvItemList[i].invItemName;
                // UnityEngine.Random.Range(0, 10000) yields 0 to 9999, the same range used for
                // fire IDs.
                agent.inventory.InvItemList[i].itemNetID = UnityEngine.Random.Range(0, 10000);
                itemNetIDArray[i] = agent.inventory.InvItemList[i].itemNetID;
            }
            if (agent.localPlayer == true)
            {
                CmdAddItemsPlayerStart(itemArray, itemNetIDArray);
            }
        }
    }
    /// <summary>
    /// Runs on the server. It writes a fresh InvItem into the same index of this agent's inventory
    /// list, so the server's slot layout mirrors the client's. The list must already be longer than
    /// the highest non-empty index. An empty name leaves the server's entry at that index
    /// untouched.
    /// </summary>
    [Command]
    public void CmdAddItemsPlayerStart(string[] itemArray, int[] itemNetIDArray)
    {
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (itemArray[i] != "" && itemArray[i] != null)
            {
                InvItem invItem = new InvItem();
                invItem.invItemName = itemArray[i];
                invItem.SetupDetails(false);
                // The count comes from initCount after SetupDetails, not from the client. Only the
                // name and network ID are taken from the message.
                invItem.invItemCount = invItem.initCount;
                invItem.itemNetID = itemNetIDArray[i];
                invItem.startingItem = true;
                agent.inventory.InvItemList[i] = invItem;
            }
        }
    }
    /// <summary>
    /// On non-host clients, sends the trait names to the server for the local player. The array is
    /// as long as TraitList, and any slot not filled stays null and is skipped by the server.
    /// </summary>
    public void AddTraitsPlayerStart()
    {
        if (gc.multiplayerMode == true && agent.isDummy == false && gc.serverPlayer == false)
        {
            string[] traitArray = new string[agent.statusEffects.TraitList.Count];
            for (int i = 0; i < agent.statusEffects.TraitList.Count; i++)
            {
                if (agent.statusEffects.hasStatusEffect(traitArray[i]) == false)
                {
                    traitArray[i] = agent.statusEffects.TraitList[i].traitName;
                }
            }
            if (agent.localPlayer == true)
            {
                CmdAddTraitsPlayerStart(traitArray);
            }
        }
    }
    /// <summary>
    /// The server adds each non-empty trait name in array order. No duplicate check is made here.
    /// </summary>
    [Command]
    public void CmdAddTraitsPlayerStart(string[] traitArray)
    {
        for (int i = 0; i < traitArray.Length; i++)
        {
            if (traitArray[i] != "" && traitArray[i] != null)
            {
                agent.statusEffects.AddTrait(traitArray[i]);
            }
        }
    }
    /// <summary>
    /// A fromClientOrServer of 1 sets fromClient, 2 sets fromServer, and any other value sets
    /// neither. The host broadcasts the item with RpcAddItem, while a client sends it up with
    /// CmdAddItem.
    /// </summary>
    public void AddItem(InvItem invItem, int fromClientOrServer)
    {
        if (gc.multiplayerMode == true && agent.isDummy == false)
        {
            bool fromClient = false;
            bool fromServer = false;
            if (fromClientOrServer == 1)
            {
                fromClient = true;
            }
            if (fromClientOrServer == 2)
            {
                fromServer = true;
            }
            // Each array has ten fixed slots, so the item must carry at most ten contents, ten
            // sectors and ten chunks. Unused slots keep null or 0, and ReCreateItem strips them on
            // arrival.
            string[] contentsArray = new string[10];
            int[] chunksArray = new int[10];
            int[] sectorsArray = new int[10];
            int i = 0;
            foreach (string str in invItem.contents)
            {
                contentsArray[i] = str;
                i++;
            }
            i = 0;
            foreach (int sectr in invItem.sectors)
            {
                sectorsArray[i] = sectr;
                i++;
            }
            i = 0;
            foreach (int chnk in invItem.chunks)
            {
                chunksArray[i] = chnk;
                i++;
            }

            if (gc.serverPlayer == true)
            {
                Debug.Log("RpcAddItem " + invItem.invItemName + " - " + invItem.itemNetID);
                // notNew is passed as true and puttingBack as false in both branches.
                RpcAddItem(invItem.itemNetID, invItem.invItemName, invItem.invItemCount, contentsArray, chunksArray, sectorsArray, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector, fromClient);
            }
            else
            {
                Debug.Log("CmdAddItem " + invItem.invItemName + " - " + invItem.itemNetID);
                CmdAddItem(invItem.itemNetID, invItem.invItemName, invItem.invItemCount, contentsArray, chunksArray, sectorsArray, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector);
            }
        }
    }
    /// <summary>
    /// Runs on the server. It rebuilds the item, adds it to this agent's inventory, then sets the
    /// item's agent and database. Those two fields are assigned only after AddItem returns.
    /// </summary>
    [Command]
    public void CmdAddItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector)
    {
        InvItem invItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
        Debug.Log(agent + " ADD ITEM " + invItem.invItemName + " (" + invItem.itemNetID + ")");
        agent.inventory.AddItem(invItem, 1);
        invItem.agent = agent;
        invItem.database = agent.inventory;
    }
    /// <summary>
    /// Runs on non-host clients. When fromClient is true, the client whose agent is its local
    /// player skips the call. Every other client rebuilds the item and passes it to AddItemOrDrop.
    /// </summary>
    [ClientRpc]
    public void RpcAddItem(int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, bool fromClient)
    {
        if (gc.serverPlayer == false)
        {
            if (fromClient == false || agent.localPlayer == false)
            {
                InvItem invItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
                Debug.Log(agent + " ADD ITEM " + invItem.invItemName + " (" + invItem.itemNetID + ")");
                agent.inventory.AddItemOrDrop(invItem, 2);
                invItem.agent = agent;
                invItem.database = agent.inventory;
            }
        }
    }
    /// <summary>
    /// Serializes the item and always asks the server to move it to otherAgent, even when called on
    /// the host. amountAfterDrop is simply the current count.
    /// </summary>
    public void GiveItem(InvItem invItem, Agent otherAgent)
    {
        string[] contentsArray = new string[10];
        int[] chunksArray = new int[10];
        int[] sectorsArray = new int[10];
        int i = 0;
        foreach (string str in invItem.contents)
        {
            contentsArray[i] = str;
            i++;
        }
        i = 0;
        foreach (int sectr in invItem.sectors)
        {
            sectorsArray[i] = sectr;
            i++;
        }
        i = 0;
        foreach (int chnk in invItem.chunks)
        {
            chunksArray[i] = chnk;
            i++;
        }
        int amountAfterDrop = invItem.invItemCount;
        Debug.Log("CmdGiveItem (Client): " + invItem.itemNetID + " - " + invItem.invItemName + " - " + amountAfterDrop);
        CmdGiveItem(amountAfterDrop, invItem.itemNetID, invItem.invItemName, invItem.invItemCount, contentsArray, chunksArray, sectorsArray, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector, otherAgent.objectNetID);
    }
    /// <summary>
    /// Runs on the server. It finds the receiving agent by ID, rebuilds the item and hands it over
    /// through this agent's inventory. An unknown receiver drops the request.
    /// </summary>
    [Command]
    public void CmdGiveItem(int amountAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, NetworkInstanceId otherAgentID)
    {
        GameObject otherAgentObject = NetworkServer.FindLocalObject(otherAgentID);
        if (otherAgentObject != null)
        {
            Agent otherAgent = otherAgentObject.GetComponent<Agent>();

            InvItem givenItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
            Debug.Log("CmdGiveItem " + itemName);
            agent.inventory.GiveItem(givenItem, otherAgent);
        }
    }
    /// <summary>
    /// A client sends CmdTakeItemFromPlayer. The host sends RpcTakeItemFromPlayer, which replays
    /// the transfer on clients and shows the pickup text on the host.
    /// </summary>
    public void TakeItemFromPlayer(InvItem invItem, int stoleItemCount, Agent otherAgent)
    {
        string[] contentsArray = new string[10];
        int[] chunksArray = new int[10];
        int[] sectorsArray = new int[10];
        int i = 0;
        foreach (string str in invItem.contents)
        {
            contentsArray[i] = str;
            i++;
        }
        i = 0;
        foreach (int sectr in invItem.sectors)
        {
            sectorsArray[i] = sectr;
            i++;
        }
        i = 0;
        foreach (int chnk in invItem.chunks)
        {
            chunksArray[i] = chnk;
            i++;
        }
        int amountAfterDrop = invItem.invItemCount;
        if (gc.serverPlayer == false)
        {
            Debug.Log("CmdTakeItemFromPlayer: " + invItem.itemNetID + " - " + invItem.invItemName + " - " + amountAfterDrop);
            CmdTakeItemFromPlayer(amountAfterDrop, invItem.itemNetID, invItem.invItemName, invItem.invItemCount, contentsArray, chunksArray, sectorsArray, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector, otherAgent.objectNetID, stoleItemCount);
        }
        else
        {
            RpcTakeItemFromPlayer(amountAfterDrop, invItem.itemNetID, invItem.invItemName, invItem.invItemCount, contentsArray, chunksArray, sectorsArray, invItem.slotNum, true, false, invItem.itemType, invItem.isWeapon, invItem.tiedToItemCode, invItem.identifiedContents, invItem.specificChunk, invItem.specificSector, otherAgent.objectNetID, stoleItemCount);
        }
    }
    /// <summary>
    /// otherAgent takes stoleItemCount of the item from this agent. The rebuilt item's count is
    /// overwritten with stoleItemCount, and this agent's copy is found by name. For example, taking
    /// 2 from a stack of 5 adds a 2-count item to otherAgent and subtracts 2 from the first
    /// same-named item here.
    /// </summary>
    [Command]
    public void CmdTakeItemFromPlayer(int amountAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, NetworkInstanceId otherAgentID, int stoleItemCount)
    {
        GameObject otherAgentObject = NetworkServer.FindLocalObject(otherAgentID);
        if (otherAgentObject != null)
        {
            Agent otherAgent = otherAgentObject.GetComponent<Agent>();

            InvItem takenItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
            takenItem.invItemCount = stoleItemCount;
            takenItem.ShowPickingUpText(otherAgent);
            otherAgent.inventory.AddItem(takenItem);
            agent.inventory.SubtractFromItemCount(agent.inventory.FindItem(itemName), stoleItemCount);

            // When otherAgent's isPlayer is 0, it is marked as stealing from this agent. Unless
            // its relationship toward this agent is already Hateful, it is set to Hateful and 5
            // hate is added.
            if (otherAgent.isPlayer == 0)
            {
                otherAgent.SetStealingFromAgent(agent);
                if (otherAgent.relationships.GetRel(agent) != "Hateful")
                {
                    otherAgent.relationships.SetRel(agent, "Hateful");
                    otherAgent.relationships.AddRelHate(agent, 5);
                }
            }
        }
    }
    /// <summary>
    /// Applies the same relationship change as a successful take, but without the isPlayer check
    /// and without moving any item.
    /// </summary>
    [Command]
    public void CmdTakeItemFromPlayerFail(NetworkInstanceId otherAgentID)
    {
        GameObject otherAgentObject = NetworkServer.FindLocalObject(otherAgentID);
        if (otherAgentObject != null)
        {
            Agent otherAgent = otherAgentObject.GetComponent<Agent>();
            otherAgent.SetStealingFromAgent(agent);
            if (otherAgent.relationships.GetRel(agent) != "Hateful")
            {
                otherAgent.relationships.SetRel(agent, "Hateful");
                otherAgent.relationships.AddRelHate(agent, 5);
            }
        }
    }

    /// <summary>
    /// On non-host clients, this repeats the full transfer from CmdTakeItemFromPlayer using
    /// client-side lookups. On the host it only shows the pickup text and leaves the inventories
    /// unchanged.
    /// </summary>
    [ClientRpc]
    public void RpcTakeItemFromPlayer(int amountAfterDrop, int itemNetID, string itemName, int itemCount, string[] contentsArray, int[] chunksArray, int[] sectorsArray, int slotNumber, bool notNew, bool puttingBack, string itemType, bool isWeapon, int tiedToItemCode, bool identifiedContents, int specificChunk, int specificSector, NetworkInstanceId otherAgentID, int stoleItemCount)
    {
        if (gc.serverPlayer == false)
        {
            GameObject otherAgentObject = ClientScene.FindLocalObject(otherAgentID);
            if (otherAgentObject != null)
            {
                Agent otherAgent = otherAgentObject.GetComponent<Agent>();

                InvItem takenItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
                takenItem.invItemCount = stoleItemCount;
                takenItem.ShowPickingUpText(otherAgent);
                otherAgent.inventory.AddItem(takenItem);
                agent.inventory.SubtractFromItemCount(agent.inventory.FindItem(itemName), stoleItemCount);

                if (otherAgent.isPlayer == 0)
                {
                    otherAgent.SetStealingFromAgent(agent);
                    if (otherAgent.relationships.GetRel(agent) != "Hateful")
                    {
                        otherAgent.relationships.SetRel(agent, "Hateful");
                        otherAgent.relationships.AddRelHate(agent, 5);
                    }
                }
            }
        }
        else
        {
            GameObject otherAgentObject = NetworkServer.FindLocalObject(otherAgentID);
            if (otherAgentObject != null)
            {
                Agent otherAgent = otherAgentObject.GetComponent<Agent>();

                InvItem takenItem = ReCreateItem(itemNetID, itemName, itemCount, contentsArray, chunksArray, sectorsArray, slotNumber, notNew, puttingBack, itemType, isWeapon, tiedToItemCode, identifiedContents, specificChunk, specificSector);
                takenItem.invItemCount = stoleItemCount;
                takenItem.ShowPickingUpText(otherAgent);
            }
        }
    }

    /// <summary>
    /// Each of these identifiers is written right after the message header, so the receiving side
    /// can tell which command or RPC a message carries.
    /// </summary>
    private static int kRpcRpcSpawnExplosion;
    private static int kRpcRpcDestroyQuestMarker;
    private static int kCmdCmdTakeItemFromPlayerFail;
    private static int kCmdCmdTakeItemFromPlayer;
    private static int kCmdCmdSpawnGas;
    private static int kCmdCmdSpawnFireSimple;
    private static int kCmdCmdSpawnFire;
    private static int kCmdCmdGiveItem;
    private static int kCmdCmdFireAddTimesDamaged;
    private static int kCmdCmdExplosionHitObject2;
    private static int kCmdCmdExplosionHitObject;
    private static int kCmdCmdDestroyItemFromClient;
    private static int kCmdCmdAddTraitsPlayerStart;
    private static int kCmdCmdAddItemsPlayerStart;
    private static int kCmdCmdAddItem;

    /// <summary>
    /// Entry point for a received CmdAddItem message. It refuses when no server is running and
    /// otherwise reads the arguments in declaration order. The read order must match the sender's
    /// write order exactly, or every later field shifts.
    /// </summary>
    protected static void InvokeCmdCmdAddItem(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAddItem called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAddItem((int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadString(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the two parallel arrays of names and IDs in the same order CmdAddItemsPlayerStart
    /// declares them.
    /// </summary>
    protected static void InvokeCmdCmdAddItemsPlayerStart(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAddItemsPlayerStart called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAddItemsPlayerStart(Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader));
    }

    /// <summary>
    /// Refuses outside an active server, then reads the single trait-name array.
    /// </summary>
    protected static void InvokeCmdCmdAddTraitsPlayerStart(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdAddTraitsPlayerStart called on client.");
            return;
        }
        ((ObjectMult)obj).CmdAddTraitsPlayerStart(Unity.GeneratedNetworkCode._ReadArrayString_None(reader));
    }

    /// <summary>
    /// Refuses outside an active server, then reads one network ID.
    /// </summary>
    protected static void InvokeCmdCmdDestroyItemFromClient(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdDestroyItemFromClient called on client.");
            return;
        }
        ((ObjectMult)obj).CmdDestroyItemFromClient(reader.ReadNetworkId());
    }

    /// <summary>
    /// Integer arguments travel as packed uints and are cast back to int on arrival, so negative
    /// values round-trip through the cast.
    /// </summary>
    protected static void InvokeCmdCmdExplosionHitObject(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdExplosionHitObject called on client.");
            return;
        }
        ((ObjectMult)obj).CmdExplosionHitObject(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// The two Vector3 positions are read around the packed knockback strength, matching the
    /// parameter order of CmdExplosionHitObject2.
    /// </summary>
    protected static void InvokeCmdCmdExplosionHitObject2(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdExplosionHitObject2 called on client.");
            return;
        }
        ((ObjectMult)obj).CmdExplosionHitObject2(reader.ReadNetworkId(), (int)reader.ReadPackedUInt32(), reader.ReadVector3(), (int)reader.ReadPackedUInt32(), reader.ReadVector3());
    }

    /// <summary>
    /// Refuses outside an active server, then reads the fire's network ID.
    /// </summary>
    protected static void InvokeCmdCmdFireAddTimesDamaged(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdFireAddTimesDamaged called on client.");
            return;
        }
        ((ObjectMult)obj).CmdFireAddTimesDamaged(reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads amountAfterDrop first and the receiver's network ID last, mirroring the CmdGiveItem
    /// signature.
    /// </summary>
    protected static void InvokeCmdCmdGiveItem(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdGiveItem called on client.");
            return;
        }
        ((ObjectMult)obj).CmdGiveItem((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadString(), (int)reader.ReadPackedUInt32(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader), Unity.GeneratedNetworkCode._ReadArrayInt32_None(reader), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean(), reader.ReadString(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
    }

    /// <summary>
    /// Reads the position, object ID, noObject, fireNetID, oilFire and neverGoOut, in that order.
    /// </summary>
    protected static void InvokeCmdCmdSpawnFire(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSpawnFire called on client.");
            return;
        }
        ((ObjectMult)obj).CmdSpawnFire(reader.ReadVector2(), reader.ReadNetworkId(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean());
    }

    /// <summary>
    /// Refuses outside an active server, then reads the position and fireNetID.
    /// </summary>
    protected static void InvokeCmdCmdSpawnFireSimple(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSpawnFireSimple called on client.");
            return;
        }
        ((ObjectMult)obj).CmdSpawnFireSimple(reader.ReadVector2(), (int)reader.ReadPackedUInt32());
    }

    /// <summary>
    /// Reads the gas object's ID, the position and the padded contents array.
    /// </summary>
    protected static void InvokeCmdCmdSpawnGas(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("Command CmdSpawnGas called on client.");
            return;
        }
        ((ObjectMult)obj).CmdSpawnGas(reader.ReadNetworkId(), reader.ReadVector2(), Unity.GeneratedNetworkCode._ReadArrayString_None(reader));
    }

    /// <summary>
    /// Sender on the host. It refuses on a client, then writes the header, this call's identifier,
    /// this object's netId and the argument, and sends on channel 0.
    /// </summary>
    public void CallRpcDestroyQuestMarker(NetworkInstanceId questMarkerObjectID)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcDestroyQuestMarker called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyQuestMarker);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(questMarkerObjectID);
        SendRPCInternal(networkWriter, 0, "RpcDestroyQuestMarker");
    }

    /// <summary>
    /// Receiver on the client. It refuses when no client is running, then reads the one network ID.
    /// </summary>
    protected static void InvokeRpcRpcDestroyQuestMarker(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcDestroyQuestMarker called on server.");
            return;
        }
        ((ObjectMult)obj).RpcDestroyQuestMarker(reader.ReadNetworkId());
    }

    /// <summary>
    /// Writes the arguments in the same order the receiver reads them. explosionTypeByte and
    /// explosionNetID go out as packed uints and are cast back to byte and int on read.
    /// </summary>
    public void CallRpcSpawnExplosion(NetworkInstanceId agentID, Vector2 explosionPos, byte explosionTypeByte, bool immediateHit, int explosionNetID, bool mustHitOnServer, bool mustSpawnOnClients)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSpawnExplosion called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSpawnExplosion);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(agentID);
        networkWriter.Write(explosionPos);
        networkWriter.WritePackedUInt32((uint)explosionTypeByte);
        networkWriter.Write(immediateHit);
        networkWriter.WritePackedUInt32((uint)explosionNetID);
        networkWriter.Write(mustHitOnServer);
        networkWriter.Write(mustSpawnOnClients);
        SendRPCInternal(networkWriter, 0, "RpcSpawnExplosion");
    }

    /// <summary>
    /// Refuses when no client is running, then reads the seven arguments in declaration order and
    /// calls RpcSpawnExplosion.
    /// </summary>
    protected static void InvokeRpcRpcSpawnExplosion(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSpawnExplosion called on server.");
            return;
        }
        ((ObjectMult)obj).RpcSpawnExplosion(reader.ReadNetworkId(), reader.ReadVector2(), (byte)reader.ReadPackedUInt32(), reader.ReadBoolean(), (int)reader.ReadPackedUInt32(), reader.ReadBoolean(), reader.ReadBoolean());
    }

    /// <summary>
    /// The identifier for RpcSubtractFromItemCount. It is declared apart from the others but used
    /// the same way in the message header.
    /// </summary>
    private static int kRpcRpcSubtractFromItemCount;

    /// <summary>
    /// The item name goes out as a string and amount as a packed uint. The receiver reads them back
    /// in that order.
    /// </summary>
    public void CallRpcSubtractFromItemCount(string itemName, int amount)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("RPC Function RpcSubtractFromItemCount called on client.");
            return;
        }
        NetworkWriter networkWriter = new NetworkWriter();
        networkWriter.Write((short)0);
        networkWriter.Write((short)2);
        networkWriter.WritePackedUInt32((uint)kRpcRpcSubtractFromItemCount);
        networkWriter.Write(GetComponent<NetworkIdentity>().netId);
        networkWriter.Write(itemName);
        networkWriter.WritePackedUInt32((uint)amount);
        SendRPCInternal(networkWriter, 0, "RpcSubtractFromItemCount");
    }

    /// <summary>
    /// Refuses when no client is running, then reads the name and the amount and calls
    /// RpcSubtractFromItemCount.
    /// </summary>
    protected static void InvokeRpcRpcSubtractFromItemCount(NetworkBehaviour obj, NetworkReader reader)
    {
        if (!NetworkClient.active)
        {
            Debug.LogError("RPC RpcSubtractFromItemCount called on server.");
            return;
        }
        ((ObjectMult)obj).RpcSubtractFromItemCount(reader.ReadString(), (int)reader.ReadPackedUInt32());
    }
}
