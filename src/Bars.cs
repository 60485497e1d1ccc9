/*
 * Iron bars that act as a see-through wall segment. After level setup they mark their tile as a
 * bars wall and remove themselves if another bars object already occupies the same spot. Otherwise
 * they pick a vertical or horizontal sprite and collider from their neighbours, nearby walls and
 * facing. An agent standing close by becomes the counter agent, and its network id is synced so
 * clients can find it; interacting with the bars hands the interaction to that agent. Destroying
 * the bars clears the tile's wall material and frees locked prison doors tied to the same prison
 * and chunk.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine.Networking;

public class Bars : ObjectReal
{
    /// <summary>
    /// Network id of the counter agent. It is written through NetworkcounterAgentID so the change
    /// is flagged for syncing.
    /// </summary>
    [SyncVar]
    public NetworkInstanceId counterAgentID;

    public Bars()
    {
    }

    public void SetVars()
    {
        colliderSize = "Wide";
        NetworknoLight = true;
        Networkinteractable = false;
        bulletsCanPass = true;
        NetworkdamageAccumulates = false;
        NetworkdamageThreshold = 30;
        NetworkcantMakeFollowersAttack = true;
        NetworkfireProof = true;
        collidersDontDisappear = true;
        customShadow = true;
        mouseable = false;
        simpleObject = true;
        objectWall = true;
        noStrikesIfDestroyed = true;
        alwaysVisibleRogueVision = true;
        customShadowLate = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // Reset to Invalid so an instance set up again through RecycleAwake does not keep the
        // agent link from its previous use.
        NetworkcounterAgentID = NetworkInstanceId.Invalid;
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
        StartCoroutine(StartLate());
    }

    private IEnumerator StartLate()
    {
        // Polls each frame until the level loader sets startedSetupMore; the tile and agent
        // lookups below run only after that.
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        TileData td = gc.tileInfo.GetTileData(tr.position);
        td.wallSide = wallSideType.Bars;

        int i = 0;
        int j = 0;
        // The wall tilemap turns this position into grid indices i and j, which then index
        // tileArray directly.
        gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(transform.position.x, transform.position.y), out i, out j);
        gc.tileInfo.tileArray[i, j].wallMaterial = wallMaterialType.Bars;

        // Finding a different GameObject here means a second bars object shares this spot. This
        // one then removes itself and skips all the setup below; finding itself does not count.
        GameObject objectOverlappingBars = gc.tileInfo.IsOverlappingObject(tr.position, "ObjectReal", "Bars");
        bool overlapping = false;
        if (objectOverlappingBars != null)
        {
            if (objectOverlappingBars != gameObject)
            {
                overlapping = true;
                RemoveMe();
            }
        }
        if (!overlapping)
        {
            // Only bars not facing east or west check for a hole below to drop their shadow.
            if (direction != "E" && direction != "W")
            {
                StartCoroutine(RemoveShadowNearHole());
            }

            // The checks run in order and the first match wins: bars directly above or below, bars
            // to either side, walls above or below, an east or west facing, and otherwise
            // horizontal. For example, bars with a bars neighbour to the east and a wall to the
            // north end up horizontal, because the side check comes before the wall check.
            if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Bars") != null
                || gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Bars") != null)
            {
                // Vertical layout: a narrow 0.24 by 0.64 collider centred on the object, with the
                // whole object moved up by 0.24.
                SetObjectSprite("BarsNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x + 0.64f, tr.position.y), "ObjectReal", "Bars") != null
                || gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x - 0.64f, tr.position.y), "ObjectReal", "Bars") != null)
            {
                // Horizontal layout: a wide 0.64 by 0.2 collider raised by 0.02.
                objectCollider.size = new Vector2(0.64f, 0.2f);
                objectCollider.offset = new Vector2(0f, 0.02f);
            }
            else if (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y + 0.64f), "Wall") != null
                || gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y - 0.64f), "Wall") != null)
            {
                SetObjectSprite("BarsNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else if (direction == "E" || direction == "W")
            {
                SetObjectSprite("BarsNS20");
                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.24f, 0.64f);
                transform.position = new Vector3(transform.position.x, transform.position.y + 0.24f, transform.position.z);
            }
            else
            {
                objectCollider.size = new Vector2(0.64f, 0.2f);
                objectCollider.offset = new Vector2(0f, 0.02f);
            }
            // Whichever layout was chosen, its collider offset and size are stored as the starting
            // values.
            NetworkstartingBoxColliderOffset = objectCollider.offset;
            NetworkstartingBoxColliderSize = objectCollider.size;
            counterAgent = null;
            // The first agent in list order that is closer than 0.74 becomes the counter agent. If
            // there is none, counterAgent stays null.
            for (int k = 0; k < gc.agentList.Count; k++)
            {
                Agent agent = gc.agentList[k];
                if (Vector2.Distance(tr.position, agent.tr.position) < 0.74f)
                {
                    counterAgent = agent;
                    NetworkcounterAgentID = agent.GetComponent<NetworkIdentity>().netId;
                    break;
                }
            }
            // Clients that received a valid id may not have the matching Agent object yet, so they
            // poll for it instead of resolving it once.
            if (!gc.serverPlayer && counterAgentID != NetworkInstanceId.Invalid)
            {
                StartCoroutine(WaitForCounterAgentSpawn());
            }
            AdjustZ();
        }
    }

    private IEnumerator RemoveShadowNearHole()
    {
        while (!gc.loadComplete)
        {
            yield return null;
        }

        // Looks at the tile 0.64 below. The custom shadow is destroyed only when that tile is a
        // hole and the shadow exists.
        if (gc.tileInfo.GetTileData(new Vector3(tr.position.x, tr.position.y - 0.64f, 0f)).hole && objectShadowCustom != null)
        {
            Destroy(objectShadowCustom.gameObject);
        }
    }

    private IEnumerator WaitForCounterAgentSpawn()
    {
        // Checks every 0.1 seconds and keeps the Agent component once the id resolves to a local
        // object; it goes on polling for as long as no object is found.
        var counterAgentSpawned = false;
        do
        {
            GameObject counterAgentGo = ClientScene.FindLocalObject(counterAgentID);
            if (counterAgentGo != null)
            {
                counterAgent = counterAgentGo.GetComponent<Agent>();
                counterAgentSpawned = true;
            }
            yield return new WaitForSeconds(0.1f);
        }
        while (!counterAgentSpawned);
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        // The bars only relay interaction. With no counter agent, or one at 0.84 or farther away,
        // the interaction simply ends.
        if (counterAgent != null)
        {
            if (Vector2.Distance(tr.position, counterAgent.tr.position) < 0.84f)
            {
                // The bars' own interaction is stopped before the handoff, and the local copy is
                // what the rest of this block uses.
                StopInteraction();
                Agent counterAgentCopy = counterAgent;
                if (agent.interactionHelper.CanInteractWithAgent(counterAgentCopy))
                {
                    // Marks the interaction as a far, across-the-counter one aimed at the agent's
                    // sprite object. It then calls that agent's own Interact with the same
                    // interacting agent.
                    agent.interactionHelper.interactionObject = counterAgentCopy.objectSprite.gameObject;
                    agent.interactionHelper.interactingFar = true;
                    agent.interactionHelper.interactingCounter = true;
                    agent.interactionHelper.clientInteracting = true;
                    counterAgentCopy.Interact(agent);
                }
            }
            else
            {
                StopInteraction();
            }
        }
        else
        {
            StopInteraction();
        }
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    public override void DestroyMe(PlayfieldObject damagerObject)
    {
        // Tile state is updated before base.DestroyMe runs. The wall material goes back to None,
        // the minimap tile is redrawn, and doors and windows near walls are handled, with
        // lastHitByAgent passed along.
        TileData td = gc.tileInfo.GetTileData(tr.position);
        td.wallMaterial = wallMaterialType.None;
        gc.minimap.UpdateMiniMapTile(td.posX, td.posY);
        gc.tileInfo.DestroyDoorsWindowsNearWalls(tr.position.x, tr.position.y, lastHitByAgent);
        base.DestroyMe(damagerObject);
        // Scans every object for locked doors whose prisonDoor equals this object's prisonObject
        // and whose starting chunk is the same.
        for (int i = 0; i < gc.objectRealList.Count; i++)
        {
            ObjectReal objectReal = gc.objectRealList[i];
            if (objectReal.objectName == "Door")
            {
                Door door = (Door)objectReal;
                if (door.locked && door.prisonDoor == prisonObject && door.startingChunk == startingChunk)
                {
                    // Only the first bars destroyed in a prison frees it. prisonWallDown is then
                    // set on every matching door, so bars destroyed later in the same prison skip
                    // FreeFromPrison. The freeing agent goes into the static Door.freerAgent
                    // before the call.
                    if (door.prisonObject > 0 && !door.prisonWallDown)
                    {
                        Door.freerAgent = lastHitByAgent;
                        door.FreeFromPrison("Wall");
                    }
                    door.prisonWallDown = true;
                }
            }
        }
    }

    private void UNetVersion()
    {
    }

    public NetworkInstanceId NetworkcounterAgentID
    {
        get
        {
            return counterAgentID;
        }
        [param: In]
        set
        {
            // 1048576u (bit 20) is this field's dirty bit. OnSerialize and OnDeserialize test the
            // same mask, so all three must change together.
            SetSyncVar<NetworkInstanceId>(value, ref counterAgentID, 1048576u);
        }

    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        // A full sync writes the id after the base data with no condition and reports a change.
        if (forceAll)
        {
            writer.Write(counterAgentID);
            return true;
        }
        bool flag2 = false;
        // In a delta sync the dirty bits are written once, followed by the id only when its bit is
        // set. When the bit is clear, the bits are still written so the reader always finds them.
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(counterAgentID);
        }
        if (!flag2)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return flag2 || flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        // Reads mirror OnSerialize. The initial state carries only the id; otherwise the packed
        // dirty bits come first, then the id if bit 20 is set.
        if (initialState)
        {
            counterAgentID = reader.ReadNetworkId();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            counterAgentID = reader.ReadNetworkId();
        }
    }
}
