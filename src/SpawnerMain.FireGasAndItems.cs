/*
 * Creates the game's hazards and dropped objects (fires, gas clouds, falling bombs, items,
 * wreckage and floor decals) at world positions, and wires each into the shared game state held by
 * gc. Fire and gas run only on the server, or where spawnOnClients is set. A client caller instead
 * forwards the request through the local player's objectMult and gets null. Every spawner follows
 * the same order: spawn the prefab, set its fields and Network-prefixed synced values, register
 * dangers and noise, then call NetworkServer.Spawn in multiplayer. Items finish with FakeStart
 * once everything else is set. SpawnFire also walks gc.agentList so that firefighters holding a
 * non-empty extinguisher turn hostile toward the fire's object agent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class SpawnerMain : MonoBehaviour {

    public Fire SpawnFire(PlayfieldObject sourceObject, GameObject burningObject, Vector3 firePos, bool noObject, bool spawnOnClients, int fireNetID, bool oilFire, bool neverGoOut)
    {
        // On a client without spawnOnClients, nothing is created here. The request is sent to the
        // server only when the source resolves to a local player's agent; any other source is
        // dropped.
        if (!gc.serverPlayer && !spawnOnClients)
        {
            Agent actSource = FindSourceAgent(sourceObject);
            if (actSource != null && actSource.localPlayer == true)
            {
                
                gc.playerAgent.objectMult.SpawnFire(null, actSource, firePos, burningObject, noObject, oilFire, neverGoOut);

                return null;
            }

            return null;
        }

        bool cancelIt = false;

		// Duplicate check. The fire is cancelled if an existing fire stands at exactly the burning
		// object's position, or at firePos when there is no object. The comparison uses full 3D
		// positions, so depth must match as well.
		for (int i = 0; i < gc.firesList.Count; i++)
		{
			Fire checkFire = gc.firesList[i];
			
			if (burningObject != null)
			{
				if (checkFire.tr.position == burningObject.transform.position)
				{
					cancelIt = true;
				}
			}
			else
			{
				if (checkFire.tr.position == firePos)
				{
					cancelIt = true;
				}
			}
		}

		// A second pass cancels the fire if any existing fire already burns this same non-null
		// object.
		foreach (Fire checkFire2 in gc.firesList)
		{
			if (checkFire2.burningObject == burningObject && burningObject != null)
			{
				cancelIt = true;
			}
		}

		// The wall owner and chunk stay at -1 unless the burning object is a wall. They are handed
		// to the fire afterwards.
		int wallOwner = -1;
		int wallChunk = -1;
		
		if (burningObject != null)
		{
			if (burningObject.CompareTag("Wall"))
			{
				TileData td = gc.tileInfo.GetTileData(burningObject.transform.position);
				// Only wooden walls burn. For any other material the fire is cancelled, but the
				// owner and chunk are still recorded.
				if (td.wallMaterial != wallMaterialType.Wood)
				{
					cancelIt = true;
				}

				wallOwner = td.owner;
				wallChunk = td.chunkID;
			}
			else if (burningObject.CompareTag("ObjectReal"))
			{
				ObjectReal objR = burningObject.GetComponent<ObjectReal>();

				if (objR.fireProof == true)
				{
					cancelIt = true;
				}

				// Objects that handle fire themselves get StartFireInObject instead of a Fire.
				// This call runs whenever the flag is set, even if fireProof or the duplicate
				// check already cancelled.
				if (objR.canStartFireInObject == true)
				{
					cancelIt = true;
					objR.StartFireInObject();
				}
			}
		}

        if(cancelIt == false)
        {

            Vector3 whereTo = Vector3.zero;

            Fire fire = null;

            // Fires sit at depth -0.8. A fire on an object is placed at the object's x and y
            // rather than at firePos.
            if (burningObject == null)
            {
                whereTo = new Vector3(firePos.x, firePos.y, -0.8f);
            }
            else
            {
                whereTo = new Vector3(burningObject.transform.position.x, burningObject.transform.position.y, -0.8f);
            }

            fire = firePrefab.Spawn(whereTo);

            // The owning agent is resolved from the source object. hasAgent mirrors whether one
            // was found and later decides whether DoOwnChecks starts at once.
            fire.agent = FindSourceAgent(sourceObject);

            if (fire.agent != null)
            {
                fire.hasAgent = true;
            }

            fire.fireNetID = fireNetID;

            fire.wallOwner = wallOwner;
            fire.wallStartingChunk = wallChunk;

            fire.burningObject = burningObject;

            if (fire.burningObject != null)
            {
                fire.hasBurningObject = true;
                fire.DetermineBurningObjectType();

                // Fires on agents and items are parented to them, so the fire follows them as they
                // move.
                if (burningObject.CompareTag("Agent") || burningObject.CompareTag("Item"))
                {
                    fire.tr.SetParent(burningObject.transform);
                }
            }

            fire.sourceObject = sourceObject;

            if (burningObject != null)
            {
                // For ObjectReal, Item and Agent targets, the target's PlayfieldObject is linked
                // back to the fire, marked burnt, and flagged as on fire through objectMultObject
                // when that exists. The fire's burningObjectID is then set from the object's net
                // ID.
                if (burningObject.CompareTag("ObjectReal") || burningObject.CompareTag("Item") || burningObject.CompareTag("Agent"))
                {
                    if (burningObject.CompareTag("Item"))
                    {
                        fire.itemFire = true;
                        // Item fires are moved to layer 21, the same layer given to the oil-fire
                        // pathing helper further down.
                        fire.go.layer = 21;
                    }

                    PlayfieldObject burnScript = burningObject.transform.GetComponent<PlayfieldObject>();

                    burnScript.fire = fire;

                    if (burnScript.objectMultObject != null)
                    {
                        burnScript.objectMultObject.NetworkonFire = true;

                        if (burnScript.playfieldObjectReal.objectAgent != null)
                        {
                            burnScript.playfieldObjectReal.objectAgent.onFireServer = true;
                        }
                    }

                    burnScript.burnt = true;

                    if (burningObject.CompareTag("Agent"))
                    {
                        burningObject.GetComponent<Agent>().objectSprite.agentColorDirty = true;
                    }

                    fire.NetworkburningObjectID = burningObject.transform.GetComponent<PlayfieldObject>().objectNetID;
                }

            }

            bool burningObjectReal = false;
            bool burningObjectItem = false;

            if (burningObject != null)
            {
                if (burningObject.CompareTag("ObjectReal"))
                {
                    burningObjectReal = true;

                    ObjectReal objReal = burningObject.GetComponent<ObjectReal>();
                    fire.objectReal = objReal;

                    // A burning ObjectReal needs an object agent for others to react to. An
                    // existing agent is first reset to Neutral with hate 0 for every agent, and
                    // then firefighters are made hostile in the loop below.
                    if (fire.objectReal.objectAgent == null)
                    {
                        fire.objectReal.SpawnObjectAgent();
                    }
                    else
                    {
                        for (int i = 0; i < gc.agentList.Count; i++)
                        {
                            gc.agentList[i].relationships.SetRel(fire.objectReal.objectAgent, "Neutral");
                            gc.agentList[i].relationships.SetRelHate(fire.objectReal.objectAgent, 0);
                        }
                    }

                    for (int i = 0; i < gc.agentList.Count; i++)
                    {
                        // A firefighter reacts only if its inventory holds a FireExtinguisher with
                        // a non-zero count. It is then woken on the next brain update, set Hateful
                        // and given hate 5 toward the object's agent.
                        if (gc.agentList[i].agentName == "Firefighter")
                        {
                            InvItem foundItem = gc.agentList[i].inventory.FindItem("FireExtinguisher");
                            if (foundItem != null)
                            {
                                if (foundItem.invItemCount != 0)
                                {
                                    gc.agentList[i].brainUpdate.activeNextUpdate = true;
                                    gc.agentList[i].relationships.SetRel(fire.objectReal.objectAgent, "Hateful");
                                    gc.agentList[i].relationships.SetRelHate(fire.objectReal.objectAgent, 5);
                                }
                            }
                        }
                    }
                }
                else if (burningObject.CompareTag("Agent"))
                {
                    // Fires on agents are lowered by 0.1 on y. The colour is marked dirty here and
                    // again one frame later through SetAgentColorDirtyLate.
                    fire.tr.position = new Vector3(fire.tr.position.x, fire.tr.position.y - 0.1f, fire.tr.position.z);

                    burningObject.GetComponent<Agent>().objectSprite.burnt = true;

                    StartCoroutine(SetAgentColorDirtyLate(burningObject.GetComponent<Agent>()));
                }
                else if (burningObject.CompareTag("Item"))
                {
                    burningObjectItem = true;
                }
                else if (burningObject.CompareTag("Wall"))
                {
                    fire.burningObjectWallGo = burningObject;
                }
            }

            // Fires not on an ObjectReal or Item, and not set to never go out, spawn their own
            // object agent. Oil fires pass false to SpawnObjectAgent. Firefighters are then
            // pointed at that agent by the same extinguisher rule as above.
            if (burningObjectReal == false && burningObjectItem == false && neverGoOut == false)
            {
                bool useObjectAgent = true;
                if (oilFire == true)
                {
                    useObjectAgent = false;
                }

                fire.SpawnObjectAgent(useObjectAgent);

                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    if (gc.agentList[i].agentName == "Firefighter")
                    {
                        InvItem foundItem = gc.agentList[i].inventory.FindItem("FireExtinguisher");
                        if (foundItem != null)
                        {
                            if (foundItem.invItemCount != 0)
                            {
                                gc.agentList[i].brainUpdate.activeNextUpdate = true;
                                gc.agentList[i].relationships.SetRel(fire.objectAgent, "Hateful");
                                gc.agentList[i].relationships.SetRelHate(fire.objectAgent, 5);
                            }
                        }
                    }
                }
            }

            // Particles start from the source object's position when there is one, and from
            // firePos otherwise.
            if (sourceObject != null)
            {
                fire.NetworkfireParticlesPosition = sourceObject.tr.position;
            }
            else
            {
                fire.NetworkfireParticlesPosition = firePos;
            }
            
			fire.SetParticlesAndLight();
			fire.noObject = noObject;

			if (sourceObject != null)
			{
				fire.ownCheckWallHelper = sourceObject.tr;
			}

            // The starting chunk comes from the tile under the burning object, or under the fire
            // itself when there is no object.
            TileData tempData = null;

            if (burningObject != null)
            {
                tempData = gc.tileInfo.GetTileData(burningObject.transform.position);
            }
            else
            {
                tempData = gc.tileInfo.GetTileData(fire.tr.position);
            }

            

            fire.NetworkstartingChunk = tempData.chunkID;

            // The chunk ID is matched against the level's chunks to find the Chunk object. If none
            // matches, staticChunk is used, so startingChunkReal is never null after this step.
            if (fire.startingChunkReal == null)
            {
                foreach(Chunk eChunk in gc.loadLevel.levelChunks)
                {
                    if (eChunk.chunkID == tempData.chunkID)
                    {
                        fire.startingChunkReal = eChunk;

                        fire.NetworkstartingChunk = eChunk.chunkID;
                        fire.hasStartingChunkReal = true;
                    }
                }
            }

            if (fire.startingChunkReal == null)
            {
                fire.startingChunkReal = gc.loadLevel.staticChunk;
                fire.hasStartingChunkReal = true;
            }

            if (oilFire == true)
            {
                fire.oilFireTime = 2;
            }

            if (neverGoOut == true)
            {
                fire.neverGoOut = true;
            }

            Danger dang = null;

			// Danger selection. For a free fire with a source: an oil fire marks the pathfinding
			// graph with tag 1 and makes every agent whose pathing equals 1 repath, and it adds no
			// danger; a FlameGrate fire cannot spread and adds no danger; any other source adds a
			// Major danger with noFlee. A free fire with no source also adds a Major danger with
			// noFlee.
			if (burningObject == null)
			{
                if (sourceObject != null)
                {
                    if (oilFire == true)
                    {
                        fire.pathingHelper.gameObject.SetActive(true);
                        fire.pathingHelper.GetComponent<Pathfinding.GraphUpdateScene>().setTag = 1;
                        fire.pathingHelper.go.layer = 21;

                        fire.pathingHelper.GetComponent<Pathfinding.GraphUpdateScene>().Apply();

                        for (int i = 0; i < gc.agentList.Count; i++)
                        {
                            if (gc.agentList[i].pathing == 1)
                            {
                                gc.agentList[i].pathfindingAI.rePath = true;
                            }
                        }
                    }
                    else
                    {
                        if (sourceObject.objectName != "FlameGrate")
                        {
                            dang = SpawnDanger(fire, "Major", "Normal");
                            dang.noFlee = true;
                        }
                        else if (sourceObject.objectName == "FlameGrate")
                        {
                            fire.canSpread = false;
                        }
                    }
                }
                else
                {
                    dang = SpawnDanger(fire, "Major", "Normal");
                    dang.noFlee = true;
                }
			}
			else
			{
				// A burning agent gets a Major danger without noFlee. A burning item gets no
				// danger at all.
				if (burningObject.CompareTag("Agent"))
				{
					dang = SpawnDanger(fire, "Major", "Normal");
				}
				else if (burningObject.CompareTag("Item"))
				{
				}
				else
				{
					bool itsAFire = true;
					
					// Walls, ObjectReals and other objects share one chunk-wide Fire danger per
					// starting chunk. If the chunk already has one, no second is added.
					for (int i = 0; i < gc.dangerList.Count; i++)
					{
                        if(gc.dangerList[i].dangerType == "Fire" && gc.dangerList[i].dangerSize == "ChunkSize" && gc.dangerList[i].startingChunk == fire.startingChunk)
                        {
							itsAFire = false;
							break;
						}	
					}

                    // In Factory or Hideout chunks, a local Major danger replaces the chunk-wide
                    // one. That danger is not stored in fire.danger.
                    if (fire.startingChunkReal.description == "Factory" || fire.startingChunkReal.description == "Hideout")
                    {
                        itsAFire = false;

                        dang = SpawnDanger(fire, "Major", "Normal");
                    }

                    if (itsAFire == true)
                    {
                        // The chunk-wide danger sits at the chunk's own position, not at the fire.
                        // It is kept in fire.danger, and getOut is set on the fire.
                        dang = SpawnDanger(fire, "Fire", "ChunkSize");

                        dang.tr.position = fire.startingChunkReal.transform.position;
                        dang.curPosition = dang.tr.position;

                        fire.danger = dang;

                        fire.getOut = true;
                    }
				}

			}

			// Fires with noObject make no noise. All others emit volume 1.0 at the spawn point,
			// credited to the fire's agent.
			if (noObject == false)
			{
                SpawnNoise(whereTo, 1.0f, null, null, fire.agent);
			}

            // A non-item fire that burns an object and has an agent runs DoOwnChecks once right
            // away. Every fire then also repeats it every 0.2 seconds.
            if (fire.itemFire == false)
            {
                if (fire.burningObject != null)
                {
                    if (fire.hasAgent == true)
                    {
                        StartCoroutine(fire.DoOwnChecks());
                    }
                }
            }

            fire.InvokeRepeating("DoOwnChecks", -1f, 0.2f);

            StartCoroutine(SetFireAngleLate(fire));

            // Only the server in multiplayer registers the fire with NetworkServer. In single
            // player the local object is all there is.
            if (gc.multiplayerMode == true && gc.serverPlayer == true)
            {
                NetworkServer.Spawn(fire.gameObject);
            }

            return fire;
        }

        return null;
    }

    IEnumerator SetFireAngleLate(Fire fire)
    {
        yield return null;
    }

    /// <summary>
    /// Sets the colour-dirty flag again one frame after the fire was set up, following the
    /// immediate set in SpawnFire.
    /// </summary>
    IEnumerator SetAgentColorDirtyLate(Agent myAgent)
    {
        yield return null;

        myAgent.objectSprite.agentColorDirty = true;
    }

	public Gas SpawnGas(PlayfieldObject sourceObject, Vector3 gasPos, List<string> contents, Agent myAgent)
	{
		return SpawnGas(sourceObject, gasPos, contents, myAgent, false);
	}

    /// <summary>
    /// Same client rule as SpawnFire, but the forwarding decision uses myAgent instead of an agent
    /// found from the source. contents must hold at least one entry, because its first entry
    /// becomes the synced gas effect. sourceObject must be a non-null ObjectReal, because it is
    /// dereferenced and cast.
    /// </summary>
    public Gas SpawnGas(PlayfieldObject sourceObject, Vector3 gasPos, List<string> contents, Agent myAgent, bool spawnOnClients)
    {
        if (!gc.serverPlayer && !spawnOnClients)
        {
            if (myAgent != null && myAgent.localPlayer == true)
            {
                gc.playerAgent.objectMult.SpawnGas(null, sourceObject, gasPos, contents, myAgent);

                return null;
            }

            return null;
        }

        Vector3 whereTo = new Vector3(gasPos.x, gasPos.y, -0.8f);
        Gas gasTemp = gasPrefab.Spawn(whereTo);
        // Gas clouds are grouped under gasTransform, and the full contents list is copied onto the
        // cloud.
        gasTemp.tr.parent = gasTransform;
        gasTemp.agent = myAgent;

        
        foreach (string tempContents in contents)
        {
            gasTemp.contents.Add(tempContents);
        }
        gasTemp.NetworkgasEffect = contents[0];
        gasTemp.NetworkgasParticlesPosition = sourceObject.tr.position;
        gasTemp.SetParticles();
        gasTemp.sourceObject = (ObjectReal)sourceObject;
        gasTemp.NetworkstartingChunk = sourceObject.startingChunk;
        // The gas takes its chunk from the source object and falls back to staticChunk.
        // hasStartingChunkReal is set only when a chunk was found.
        gasTemp.startingChunkReal = sourceObject.startingChunkReal;

        if (gasTemp.startingChunkReal == null)
        {
            gasTemp.startingChunkReal = gc.loadLevel.staticChunk;
        }

        if (gasTemp.startingChunkReal != null)
        {
            gasTemp.hasStartingChunkReal = true;
        }

        bool itsAGas = true;

        // Only one Gas danger may exist per starting chunk. The check compares the source's chunk
        // ID with each existing Gas danger's chunk.
        for (int i = 0; i < gc.dangerList.Count; i++)
        {
            if (gc.dangerList[i].dangerType == "Gas" && gc.dangerList[i].startingChunk == sourceObject.startingChunk)
            {
                itsAGas = false;
            }
        }

        if (itsAGas == true)
        {
            Danger danger = SpawnDanger(gasTemp, "Gas", "ChunkSize");

            // The danger is centred on the source's chunk. If that chunk cannot be read, an error
            // is logged and the new danger is destroyed, while the gas itself is still returned.
            try
            {
                danger.tr.position = sourceObject.startingChunkReal.transform.position;
                danger.curPosition = danger.tr.position;
            }
            catch
            {
                Debug.LogError("Gas SourceObject Error: " + sourceObject);
                danger.DestroyMe(false);
            }
        }

        SpawnNoise(whereTo, 1.0f, null, null, gasTemp.agent);

        // A GasVent source has its contents cleared after releasing them.
        if (sourceObject.objectName == "GasVent")
        {
            GasVent vent = (GasVent)sourceObject;

            vent.contents.Clear();
        }

        if (gc.multiplayerMode == true && gc.serverPlayer == true)
        {
            NetworkServer.Spawn(gasTemp.gameObject);
        }

        return gasTemp;
    }

    /// <summary>
    /// Drops a falling bomb at depth -0.8 and gives it a Huge Major danger that lasts 5 seconds.
    /// The danger is placed at the bomb, nested under dangersNest, and the bomb's own danger link
    /// is cleared. A multiplayer server also tells clients through an RPC.
    /// </summary>
    public BombFalling SpawnBombFalling(Vector3 bombPos, string bombType)
    {
        Vector3 whereTo = new Vector3(bombPos.x, bombPos.y, -0.8f);
        BombFalling bombTemp = bombFallingPrefab.Spawn(whereTo);
        bombTemp.tr.parent = bombsFallingTransform;

        Danger dang = SpawnDanger(bombTemp, "Major", "Huge");

        bombTemp.danger = null;

        dang.tr.position = bombTemp.tr.position;
        dang.curPosition = dang.tr.position;

        dang.tr.parent = gc.dangersNest.transform;

        dang.timer = 5f;

        if (gc.serverPlayer && gc.multiplayerMode)
        {
            gc.playerAgent.objectMult.CallRpcSpawnBombFalling(bombPos);
        }

        return bombTemp;
    }

    /// <summary>
    /// Builds a fresh one-count InvItem from a name, runs ItemSetup on it, and spawns it without
    /// after-drop actions.
    /// </summary>
    public Item SpawnItem(Vector3 itemPos, string itemName)
    {
        InvItem newInvItem = new InvItem();
        newInvItem.invItemName = itemName;
        newInvItem.invItemCount = 1;
        newInvItem.ItemSetup(false);

        return SpawnItem(itemPos, newInvItem, false);
    }

    public Item SpawnItem(Vector3 itemPos, InvItem item)
    {
        return SpawnItem(itemPos, item, false);
    }

    public Item SpawnItem(Vector3 itemPos, InvItem item, bool actionsAfterDrop)
    {
        // Items spawn at depth 0. FactoryObject uses its own prefab, and every other name uses the
        // generic item prefab.
        Vector3 whereTo = new Vector3(itemPos.x, itemPos.y, 0f);
        Item itemTemp = null;

        if (item.invItemName == "FactoryObject")
        {
            itemTemp = factoryObjectPrefab.Spawn(whereTo);
        }
        else
        {
            itemTemp = itemPrefab.Spawn(whereTo);
        }

        // The visible sprite is the first child of the item's first child, so the prefab must keep
        // that hierarchy.
        tk2dSprite itemImage = itemTemp.tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();

        itemTemp.tr.parent = itemTransform;

        // The GameObject name combines the item name with the item's UID, for example "Money
        // (42)".
        itemTemp.name = item.invItemName + " (" + itemTemp.UID + ")";
        itemTemp.invItem = item;
        
        itemTemp.NetworkitemName = item.invItemName;
        itemTemp.NetworkitemCount = item.invItemCount;
        itemTemp.NetworkobjectName = item.invItemName;

        if (item.contents.Count > 0)
        {
            itemTemp.NetworkfirstContents = item.contents[0];
        }

        // A scaled-down game shrinks items to 0.66 of their size on x and y.
        if (gc.scaledDown == true)
        {
            itemTemp.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
        }

        // The sprite is chosen before spriteName is synced, because SpawnItemSprite can change the
        // sprite. For money this depends on the count.
        SpawnItemSprite(item, itemImage, itemTemp);
        
        itemTemp.NetworkspriteName = itemTemp.invItem.spriteName;

        itemImage.transform.localPosition = Vector3.zero;

        // On a water tile the item plays the ItemFloat clip from a random point in the clip.
        // Elsewhere it is frozen with ItemStop.
        TileData td = gc.tileInfo.GetTileData(itemTemp.tr.position);
		if (td.water == true)
        {
            itemTemp.animator.enabled = true;
            itemTemp.animator.Play("ItemFloat", 0, UnityEngine.Random.Range(0f, 1f));
        }
        else
        {
            itemTemp.animator.Play("ItemStop", -1, 0f);
        }
      
        item.slotNum = -1;

        // Wreckage and Giblet become wreckage; Giblet is also flagged as a giblet. Every other
        // name is a real item, and FactoryObject is also flagged as a factory item.
        if (item.invItemName != "Wreckage" && item.invItemName != "Giblet")
        {
            itemTemp.isRealItem = true;

            if (item.invItemName == "FactoryObject")
            {
                itemTemp.isFactoryItem = true;
            }
        }
        else
        {
            itemTemp.isWreckage = true;

            if (item.invItemName == "Giblet")
            {
                itemTemp.isGiblet = true;
            }
        }

        CircleCollider2D itemCol = itemTemp.GetComponent<CircleCollider2D>();
        CircleCollider2D spCol = itemTemp.spr.GetComponent<CircleCollider2D>();

        // Items with colliderSize "Big" keep the prefab's colliders. All others get a body radius
        // of 0.16 and a sprite radius of 0.32, both centred.
        switch (itemTemp.invItem.colliderSize)
        {
            case "Big":
                break;

            default:
                itemCol.radius = 0.16f;
                itemCol.offset = new Vector2(0f, 0f);

                spCol.radius = 0.32f;
                spCol.offset = new Vector2(0f, 0f);
                break;
        }

        if (actionsAfterDrop == true)
        {
            itemTemp.ActionsAfterDrop();
        }

        // A multiplayer server registers the item and then refreshes the player's network
        // visibility, so the new object is included.
        if (gc.multiplayerMode == true && gc.serverPlayer == true)
        {
            NetworkServer.Spawn(itemTemp.gameObject);

            gc.playerAgent.networkVisibilityPlayer.RefreshAll();
        }

        // FakeStart runs last, after every field, sprite and collider is set.
        itemTemp.FakeStart();
        return itemTemp;
    }

    /// <summary>
    /// Spills the item in a random direction rather than toward an object.
    /// </summary>
    public Item SpillItem(Vector3 itemPos, InvItem item)
    {
        Item newItem = SpillItem(itemPos, item, null);
        return newItem;
    }

    /// <summary>
    /// Same setup as SpawnItem, but always with the generic prefab. It also unequips the item,
    /// resets its auto-sort toolbar slot to -1, and sends it flying with a jump animation.
    /// </summary>
    public Item SpillItem(Vector3 itemPos, InvItem item, PlayfieldObject spillTowardObject)
    {
        Vector3 whereTo = new Vector3(itemPos.x, itemPos.y, 0f);
        Item itemTemp = itemPrefab.Spawn(whereTo);
        tk2dSprite itemImage = itemTemp.tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();

        itemTemp.tr.parent = itemTransform;

        itemTemp.name = item.invItemName + " (" + itemTemp.UID + ")";
        itemTemp.invItem = item;
        item.equipped = false;
        item.autoSortToolbarSlot = -1;

        itemTemp.NetworkitemName = item.invItemName;
        itemTemp.NetworkobjectName = item.invItemName;
        itemTemp.NetworkitemCount = item.invItemCount;

        if (item.contents.Count > 0)
        {
            itemTemp.NetworkfirstContents = item.contents[0];
        }

        if (gc.scaledDown == true)
        {
            itemTemp.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
        }

        SpawnItemSprite(item, itemImage, itemTemp);
        
        itemTemp.NetworkspriteName = itemTemp.invItem.spriteName;

        itemImage.transform.localPosition = Vector3.zero;

        // Real items spill at speed 40. Wreckage and giblets spill at 160 and are tagged
        // "Wreckage".
        int spillSpeed = 40;

        if (item.invItemName == "Wreckage" || item.invItemName == "Giblet")
        {
            itemTemp.tag = "Wreckage";
            itemTemp.isWreckage = true;

            if (item.invItemName == "Giblet")
            {
                itemTemp.isGiblet = true;
                spillSpeed = 160;
            }
            else
            {
                spillSpeed = 160;
            }
        }
        else
        {
            itemTemp.isRealItem = true;
        }
   
        itemTemp.animator.enabled = true;
        itemTemp.animator.Play("ItemJump 1", -1, 0f);
		
        // justSpilled is set through its synced setter only when it is still false.
        if (itemTemp.justSpilled == false)
        {
            itemTemp.NetworkjustSpilled = true;
        }

        // With a target, the item is thrown toward that object's GameObject, which is the second
        // Spill argument.
        if (spillTowardObject == null)
        {
            itemTemp.GetComponent<Movement>().Spill(spillSpeed, null, null);
        }
        else
        {
            itemTemp.GetComponent<Movement>().Spill(spillSpeed, spillTowardObject.go, null);
        }

        if (gc.multiplayerMode == true && gc.serverPlayer == true)
        {
            NetworkServer.Spawn(itemTemp.gameObject);

            gc.playerAgent.networkVisibilityPlayer.RefreshAll();
        }

        itemTemp.FakeStart();
        return itemTemp;
    }

    /// <summary>
    /// The items material is always applied. If the sprite lookup or the copy to sprH throws, the
    /// error is ignored and the earlier sprite stays.
    /// </summary>
    public void SpawnItemSprite(InvItem item, tk2dSprite itemImage, Item newItem)
    {
        itemImage.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.itemsMaterial;

        try
        {
            itemImage.SetSprite(gc.spawnerMain.itemSprites, item.spriteName);

            newItem.objectSprite.sprH.SetSprite(itemImage.spriteId);
        }
        catch
        {
        }

        // Money picks a stack sprite by count: 1 gives MoneyA, 2 to 5 give MoneyB, and 6 to 9 give
        // MoneyC. At 10 or more the sprite from itemSprites is kept. The shadow offset is 5 below
        // 10 and 4 from 10 up, so a count of 7 gets MoneyC with offset 5.
        if (item.invItemName == "Money")
        {
            if (item.invItemCount == 1)
            {
                itemImage.SetSprite(itemImage.GetSpriteIdByName("MoneyA"));
            }
            else if (item.invItemCount > 1 && item.invItemCount <= 5)
            {
                itemImage.SetSprite(itemImage.GetSpriteIdByName("MoneyB"));
            }
            else if (item.invItemCount > 5 && item.invItemCount < 10)
            {
                itemImage.SetSprite(itemImage.GetSpriteIdByName("MoneyC"));
            }

            if (item.invItemCount < 10)
            {
                item.shadowOffset = 5;
            }
            else
            {
                item.shadowOffset = 4;
            }
        }
    }

    /// <summary>
    /// Wreckage is not parented under itemTransform. It gets a random depth between -1.82 and -0.78
    /// and its sprite is looked up by spriteName on its own sprite collection.
    /// </summary>
    public Item SpawnWreckage(Vector3 itemPos, InvItem item, PlayfieldObject sourceObject, PlayfieldObject spillAwayObject, bool burntWall)
    {
        Vector3 whereTo = new Vector3(itemPos.x, itemPos.y,UnityEngine.Random.Range(-0.78f, -1.82f));
        Item itemTemp = wreckagePrefab.Spawn(whereTo);
        tk2dSprite itemImage = itemTemp.tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();

        itemTemp.name = item.invItemName + " (" + itemTemp.UID + ")";
        itemTemp.invItem = item;
        item.equipped = false;

        itemTemp.NetworkitemName = item.invItemName;
        
        itemTemp.isWreckage = true;

        if (gc.scaledDown == true)
        {
            itemTemp.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
        }

        itemImage.SetSprite(itemImage.GetSpriteIdByName(item.spriteName));
        itemImage.transform.localPosition = Vector3.zero;
        // The colour is reset to white first, so a reused object does not keep an old burnt tint.
        itemImage.color = Color.white;

        if (sourceObject != null)
        {
            // Wreckage looks burnt if it comes from a burnt non-agent source, or if burntWall is
            // set.
            if (sourceObject.burnt == true && sourceObject.playfieldObjectType != "Agent")
            {
                itemImage.color = gc.burntColor;
                itemTemp.burnt = true;
            }
        }

        if (burntWall == true)
        {
            itemImage.color = gc.burntColor;
            itemTemp.burnt = true;
        }

        // Pieces whose sprite name contains "Wall" play ItemJump 2. All others stay still.
        if (item.spriteName.Contains("Wall") == true)
        {
            itemTemp.animator.enabled = true;
            itemTemp.animator.Play("ItemJump 2", -1, 0f);
        }
        else
        {
            itemTemp.animator.Play("ItemStop", -1, 0f);
        }

        if (itemTemp.justSpilled == false)
        {
            itemTemp.NetworkjustSpilled = true;
        }

        itemTemp.source = sourceObject;

        // Wreckage spills at a random speed from 70 to 89. Given a spillAwayObject, it is pushed
        // away from it through the third Spill argument.
        int spillSpeed = UnityEngine.Random.Range(70, 90);

        if (spillAwayObject == null)
        {
            itemTemp.GetComponent<Movement>().Spill(spillSpeed, null, null);
        }
        else
        {
            itemTemp.GetComponent<Movement>().Spill(spillSpeed, null, spillAwayObject.go);
        }

        itemTemp.FakeStart();
        return itemTemp;
    }

    /// <summary>
    /// Creates a thrown item. owner must be non-null in multiplayer, because its net ID is synced.
    /// The item on the ground gets a fresh one-count InvItem with the same name instead of the
    /// passed one.
    /// </summary>
    public Item SpawnItemWeapon(Vector3 itemPos, InvItem item, ObjectReal objectItem, Agent owner)
    {
        Vector3 whereTo = new Vector3(itemPos.x, itemPos.y, 0f);
        Item itemTemp = itemPrefab.Spawn(whereTo);

        tk2dSprite itemImage = itemTemp.tr.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();

        itemTemp.tr.parent = itemTransform;

        itemTemp.name = item.invItemName + " (" + itemTemp.UID + ")";
        itemTemp.owner = owner;

        if (gc.multiplayerMode == true)
        {
            itemTemp.NetworkownerID = owner.objectNetID;
        }

        InvItem newInvItem = new InvItem();

        newInvItem.invItemName = item.invItemName;
        newInvItem.invItemCount = 1;
        newInvItem.ItemSetup(false);

        itemTemp.invItem = newInvItem;

        itemTemp.NetworkitemName = item.invItemName;
        itemTemp.NetworkitemCount = item.invItemCount;

        itemTemp.isRealItem = true;

        if (item.contents.Count > 0)
        {
            itemTemp.NetworkfirstContents = item.contents[0];
        }

        if (gc.scaledDown == true)
        {
            itemTemp.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
        }

        // A TossItem is drawn with the thrown object's own sprite, taken from the object sheet and
        // material. Every other item uses the item sheet.
        if (newInvItem.invItemName == "TossItem")
        {
            newInvItem.spriteName = objectItem.objectName;

            itemTemp.NetworkspriteName = objectItem.objectName;

            itemImage.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.objectRealsMaterial;
            itemImage.SetSprite(gc.spawnerMain.objectSprites, newInvItem.spriteName);
        }
        else
        {
            itemImage.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.itemsMaterial;
            itemImage.SetSprite(gc.spawnerMain.itemSprites, item.spriteName);
        }


            itemImage.transform.localPosition = Vector3.zero;

        itemTemp.animator.Play("ItemStop", -1, 0f);

        // Only the server runs the throw. airborne is synced on every machine.
        if (gc.serverPlayer == true)
        {
            itemTemp.ThrowAsWeapon();
        }

        itemTemp.Networkairborne = true;

        if (gc.multiplayerMode == true && gc.serverPlayer == true)
        {
            NetworkServer.Spawn(itemTemp.gameObject);
            gc.playerAgent.networkVisibilityPlayer.RefreshAll();
        }

        itemTemp.FakeStart();
        return itemTemp;
    }

    /// <summary>
    /// Floor decals spawn at depth 0 and are added to gc.floorDecalsList. Unknown decal types keep
    /// the prefab's sprite and rotation.
    /// </summary>
    public void SpawnFloorDecal(Vector3 decalPos, string decalType)
    {
        Vector3 whereTo = new Vector3(decalPos.x, decalPos.y, 0);
        GameObject decalTemp = floorDecalPrefab.Spawn(whereTo);
        tk2dSprite decalImage = decalTemp.GetComponent<tk2dSprite>();

        gc.floorDecalsList.Add(decalTemp);

        switch (decalType)
        {
            case "Explosion":
                decalImage.SetSprite("ExplosionDecal");

                // Range(0, 4) on integers gives 0 to 3, so the decal is turned to one of 0, 90,
                // 180 or 270 degrees.
                int rand = UnityEngine.Random.Range(0, 4);
                decalTemp.transform.rotation = Quaternion.Euler(0f, 0f, rand * 90);
                break;

            case "BloodExplosion":
                decalImage.SetSprite("BloodDecal");

                rand = UnityEngine.Random.Range(0, 4);
                decalTemp.transform.rotation = Quaternion.Euler(0f, 0f, rand * 90);
                break;

            case "BloodExplosionGhost":
                decalImage.SetSprite("BloodGhostDecal");

                rand = UnityEngine.Random.Range(0, 4);
                decalTemp.transform.rotation = Quaternion.Euler(0f, 0f, rand * 90);
                break;
        }
    }

    /// <summary>
    /// These overloads pass null for the search agent, false for dontAttract and null for the last
    /// argument unless given.
    /// </summary>
    public Noise SpawnNoise(Vector3 noisePos, float noiseVolume, PlayfieldObject sourceObject, string noiseType = null)
    {
        return SpawnNoise(noisePos, noiseVolume, sourceObject, noiseType, null, false, null);
    }

    public Noise SpawnNoise(Vector3 noisePos, float noiseVolume, PlayfieldObject sourceObject, string noiseType, Agent searchAgentSource)
    {
        return SpawnNoise(noisePos, noiseVolume, sourceObject, noiseType, searchAgentSource, false, null);
    }

    public Noise SpawnNoise(Vector3 noisePos, float noiseVolume, PlayfieldObject sourceObject, string noiseType, Agent searchAgentSource, bool dontAttract)
    {
        return SpawnNoise(noisePos, noiseVolume, sourceObject, noiseType, searchAgentSource, dontAttract, null);
    }
}
