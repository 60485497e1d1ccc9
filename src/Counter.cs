/*
 * Makes a counter piece that shapes itself from neighbouring counters and links itself to the
 * agent standing behind it. Awake and RecycleAwake both apply the fixed flags in SetVars, while
 * RevertAllVars clears the linked agent ID so a pooled counter starts unlinked. On Start a
 * coroutine waits for level setup. The server then picks the sprite and collider, searches for a
 * nearby agent and syncs that agent's network ID. Clients build the sprite later only if none was
 * given, and turn the synced ID back into a local agent. Interaction with the counter is handed on
 * to that agent, and one strong enough hit destroys the counter.
 */
using System.Collections;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Counter : ObjectReal
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();

        SetVars();
    }

    /// <summary>
    /// Network ID of the agent tied to this counter. It is written through NetworkcounterAgentID so
    /// the change is marked for sending, and reset to Invalid in RevertAllVars.
    /// </summary>
    [SyncVar]
    public NetworkInstanceId counterAgentID;

    /// <summary>
    /// Called from both Awake and RecycleAwake, so a recycled counter gets the same flags as a new
    /// one.
    /// </summary>
    public void SetVars()
    {
        NetworknoLight = true;
        mouseable = false;
        bulletsCanPass = true;
        noInterest = true;
        // Compared in DamagedObject: a single hit of 30 or more destroys the counter, while a hit
        // of 29 does not.
        NetworkdamageThreshold = 30;
        customShadow = true;
        customShadowLate = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();

        // Goes through the networked setter so clients also learn that a recycled counter has no
        // agent.
        NetworkcounterAgentID = NetworkInstanceId.Invalid;
    }

    public override void RecycleAwake()
    {
        base.RecycleAwake();

        SetVars();
    }

    protected override void Start()
    {
        base.Start();

        // The neighbour and agent lookups below run only after the level reports startedSetupMore.
        StartCoroutine(StartLate());
    }

    IEnumerator StartLate()
    {
        // Polls once per frame until level setup has begun.
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }

        // The server always sets the sprite and looks for the agent. The ID it finds reaches
        // clients through the sync var.
        if (gc.serverPlayer)
        {
            SetCounterSprite();

            StartCoroutine(FindCounterAgent());
        }
        else
        {
            // A client builds the sprite itself only when no starting sprite was given, whether
            // null or empty. Even then it waits for loading to complete, in SetCounterDelay.
            if (startingObjectSprite == string.Empty ||
                startingObjectSprite == null)
            {
                StartCoroutine(SetCounterDelay());
            }

            // If an agent ID has already arrived from the server, it is resolved to the local
            // object once that object spawns.
            if (counterAgentID != NetworkInstanceId.Invalid)
            {
                StartCoroutine(WaitForCounterAgentSpawn());
            }
        }
    }

    /// <summary>
    /// Links the first agent in the list within 0.74 units that has an owner ID above zero, or any
    /// agent that close on a Tutorial level. If none matches, counterAgent stays null and the
    /// synced ID keeps its prior value.
    /// </summary>
    IEnumerator FindCounterAgent()
    {
        // Waits one frame before scanning.
        yield return null;

        counterAgent = null;

        for (int i = 0; i < gc.agentList.Count; i++)
        {
            Agent testAgent = gc.agentList[i];

            if (Vector2.Distance(this.tr.position, testAgent.tr.position) < 0.74f)
            {
                if (testAgent.ownerID > 0 || gc.levelType == "Tutorial")
                {
                    counterAgent = testAgent;

                    NetworkcounterAgentID = testAgent.GetComponent<NetworkIdentity>().netId;

                    // Owned OfficeDrone, Clerk and Cop agents found here get Guard as their
                    // default goal. Other agent names keep theirs.
                    if (testAgent.agentName == "OfficeDrone" ||
                        testAgent.agentName == "Clerk" ||
                        testAgent.agentName == "Cop")
                    {
                        if (testAgent.ownerID > 0)
                        {
                            testAgent.SetDefaultGoal("Guard");
                        }
                    }

                    // Stops at the first match, so with two close agents the one earlier in
                    // agentList wins.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Client side: checks every 0.1 seconds for the object with the synced ID and stores its Agent
    /// component once found. It keeps polling for as long as that object is absent.
    /// </summary>
    IEnumerator WaitForCounterAgentSpawn()
    {
        bool counterAgentSpawned = false;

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

    /// <summary>
    /// Hands the interaction on to the linked agent. StopInteraction runs on every path, so the
    /// counter itself does not stay the interaction target.
    /// </summary>
    public override void Interact(Agent agent)
    {
        base.Interact(agent);

        if (counterAgent != null)
        {
            // The 0.84 limit is wider than the 0.74 search radius. An agent linked at 0.70 units
            // can therefore move up to 0.14 further away and still be reached.
            if (Vector2.Distance(tr.position, counterAgent.tr.position) < 0.84f)
            {
                StopInteraction();

                Agent cAgent = counterAgent;

                // The helper fields mark the interaction as made at range across a counter and
                // point it at the agent's sprite. They are set before the agent's own Interact
                // runs.
                if (agent.interactionHelper.CanInteractWithAgent(cAgent))
                {
                    agent.interactionHelper.interactionObject = cAgent.objectSprite.gameObject;
                    agent.interactionHelper.interactingFar = true;
                    agent.interactionHelper.interactingCounter = true;
                    agent.interactionHelper.clientInteracting = true;

                    cAgent.Interact(agent);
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

    /// <summary>
    /// Client path: waits for loadCompleteEarly, then builds the sprite from the neighbouring
    /// counters.
    /// </summary>
    IEnumerator SetCounterDelay()
    {
        while (!gc.loadCompleteEarly)
        {
            yield return null;
        }

        SetCounterSprite();
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);

        // Only a single hit at or above the threshold destroys the counter. On a Tutorial level,
        // BreakOwned is also called on the tutorial.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);

            if (gc.levelType == "Tutorial")
            {
                gc.tutorial.BreakOwned();
            }
        }
    }

    /// <summary>
    /// Picks the sprite and collider from which of the four neighbour cells, 0.64 units away, hold
    /// a counter. Straight runs are tested first, then corners, then ends, and the first match
    /// wins. A counter with neighbours east, west and below therefore becomes CounterEW, not a
    /// corner.
    /// </summary>
    public void SetCounterSprite()
    {
        if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x + 0.64f, tr.position.y), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x - 0.64f, tr.position.y), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterEW");

            objectCollider.offset = new Vector2(0f, 0.02f);
            objectCollider.size = new Vector2(0.64f, 0.12f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterNS");

            objectCollider.offset = new Vector2(0f, 0f);
            objectCollider.size = new Vector2(0.36f, 0.64f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x + 0.64f, tr.position.y), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Counter"))
        {
            // Reached with counters to the east and below but not on both sides in a line.
            SetObjectSprite("CounterNW");

            objectCollider.offset = new Vector2(0f, -0.1f);
            objectCollider.size = new Vector2(0.36f, 0.36f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x - 0.64f, tr.position.y), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterNE");

            objectCollider.offset = new Vector2(0f, -0.1f);
            objectCollider.size = new Vector2(0.36f, 0.36f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x + 0.64f, tr.position.y), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterSW");

            objectCollider.offset = new Vector2(0f, 0.12f);
            objectCollider.size = new Vector2(0.36f, 0.32f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x - 0.64f, tr.position.y), "ObjectReal", "Counter") &&
            gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterSE");

            objectCollider.offset = new Vector2(0f, 0.12f);
            objectCollider.size = new Vector2(0.36f, 0.32f);
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x + 0.64f, tr.position.y), "ObjectReal", "Counter"))
        {
            // Only an east neighbour makes an end piece. A wall 0.48 units west moves the counter
            // 0.06 toward it and swaps in the wall-end sprite; the collider values stay the same.
            SetObjectSprite("CounterEWEndW");

            objectCollider.offset = new Vector2(0f, 0.02f);
            objectCollider.size = new Vector2(0.64f, 0.12f);

            if (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x - 0.48f, tr.position.y), "Wall"))
            {
                tr.position = new Vector3(tr.position.x - 0.06f, tr.position.y, tr.position.z);

                SetObjectSprite("CounterEWEndWWall");

                objectCollider.offset = new Vector2(0f, 0.02f);
                objectCollider.size = new Vector2(0.64f, 0.12f);
            }
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x - 0.64f, tr.position.y), "ObjectReal", "Counter"))
        {
            // Mirror of the east-only case: a wall 0.48 units east moves the counter 0.06 east.
            SetObjectSprite("CounterEWEndE");

            objectCollider.offset = new Vector2(0f, 0.02f);
            objectCollider.size = new Vector2(0.64f, 0.12f);

            if (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x + 0.48f, tr.position.y), "Wall"))
            {
                tr.position = new Vector3(tr.position.x + 0.06f, tr.position.y, tr.position.z);

                SetObjectSprite("CounterEWEndEWall");

                objectCollider.offset = new Vector2(0f, 0.02f);
                objectCollider.size = new Vector2(0.64f, 0.12f);
            }
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y + 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterNSEndS");

            objectCollider.offset = new Vector2(0f, 0.12f);
            objectCollider.size = new Vector2(0.36f, 0.32f);

            if (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y - 0.64f), "Wall"))
            {
                // A wall below swaps the sprite and gives the taller 0.36 by 0.64 collider; the
                // position is not moved in this branch.
                SetObjectSprite("CounterNSEndSWall");

                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.36f, 0.64f);
            }
        }
        else if (gc.tileInfo.IsOverlappingObject(new Vector2(tr.position.x, tr.position.y - 0.64f), "ObjectReal", "Counter"))
        {
            SetObjectSprite("CounterNSEndN");

            objectCollider.offset = new Vector2(0f, -0.1f);
            objectCollider.size = new Vector2(0.36f, 0.36f);

            if (gc.tileInfo.IsOverlapping(new Vector2(tr.position.x, tr.position.y + 0.64f), "Wall"))
            {
                // A wall above moves the counter up 0.06 and uses the full-height collider.
                tr.position = new Vector3(tr.position.x, tr.position.y + 0.06f, tr.position.z);

                SetObjectSprite("CounterNSEndNWall");

                objectCollider.offset = new Vector2(0f, 0f);
                objectCollider.size = new Vector2(0.36f, 0.64f);
            }
        }

        // Saved after whichever branch ran. With no counter neighbour at all, no branch ran and
        // the current collider values are saved unchanged.
        NetworkstartingBoxColliderOffset = objectCollider.offset;
        NetworkstartingBoxColliderSize = objectCollider.size;
    }

    /// <summary>
    /// Empty override, so the base DestroyMe3 behaviour does not run for counters.
    /// </summary>
    public override void DestroyMe3()
    {
    }

    //-------------------- MIRRORING

    void UNetVersion()
    {
    }

    public NetworkInstanceId NetworkcounterAgentID
    {
        get { return counterAgentID; }
        [param: In]
        set
        {
            // This mask marks the field dirty and must match the bit tested in OnSerialize and
            // OnDeserialize.
            SetSyncVar(value, ref counterAgentID, 1048576u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool objectDirty = base.OnSerialize(writer, forceAll);

        // Initial state: the ID is written with no mask in front, which OnDeserialize expects when
        // initialState is true.
        if (forceAll)
        {
            writer.Write(counterAgentID);
            return true;
        }
        bool result = false;
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!result)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                result = true;
            }
            writer.Write(counterAgentID);
        }
        // The mask is written even when this field did not change, so the reader can always read
        // one.
        if (!result)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        // True if either this field or the base class wrote changes.
        return result || objectDirty;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        // Base data is read first, matching the order in which OnSerialize wrote it.
        base.OnDeserialize(reader, initialState);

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
