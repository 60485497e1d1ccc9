/*
 * Floor vent that spawns gas clouds carrying the status effects listed in contents. Start removes
 * vents on dangerous, conveyor or hole tiles. StartLate, run on the server after setup, may pick a
 * whole hideout or factory chunk for fumigation. It then fills contents for vents that spew all
 * the time, hands gas masks to agents in the chunk, and releases gas through Operate. Trap
 * releases a one-off Poisoned cloud, and TurnOffGas ends every cloud the vent is the source of.
 * Four SyncVars mirror this state to clients, serialized by hand in a fixed order.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class GasVent : ObjectReal
{
    /// <summary>
    /// Effect names handed to SpawnGas. StartLate and Trap append to this list, and RevertAllVars
    /// replaces it with a new empty list.
    /// </summary>
    public List<string> contents = new List<string>();
    public InvItem syringe;
    /// <summary>
    /// Set by StartLate and Trap once gas has been released.
    /// </summary>
    [SyncVar] public bool releasedGas;
    /// <summary>
    /// Set by TurnOffGas.
    /// </summary>
    [SyncVar] public bool stoppedGas;
    /// <summary>
    /// Marks a vent whose gas never goes away, chosen per chunk in StartLate.
    /// </summary>
    [SyncVar] public bool constantSpew;
    /// <summary>
    /// Effect chosen for this vent. Other vents in the chunk read it to share the same effect.
    /// </summary>
    [SyncVar] public string initialContents;
    /// <summary>
    /// Marks each vent in a chunk once the chunk's fumigation roll is done, so the roll happens
    /// only once per chunk.
    /// </summary>
    public bool fumigationSelected;
    public void SetVars()
    {
        OnFloor = true;
        Networkinteractable = false;
        bulletsCanPass = true;
        meleeCanPass = true;
        NetworkdamageAccumulates = false;
        noInterest = true;
        NetworknoLight = true;
        NetworkfireProof = true;
        syringe = null;
        ambientAudio = "GasConstant";
        // Its ambient loop is started by Operate through WaitToStartAmbientAudio, not started
        // automatically.
        specialCaseAmbient = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        // The Network setters are used so that the reset values are marked dirty for clients.
        NetworkreleasedGas = false;
        NetworkstoppedGas = false;
        NetworkconstantSpew = false;
        contents = new List<string>();
        NetworkinitialContents = string.Empty;
        syringe = null;
        fumigationSelected = false;
    }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        SetVars();
    }

    // Use this for initialization
    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        TileData myTileData = gc.tileInfo.GetTileData(tr.position);
        // A vent on any of these tiles is removed before StartLate is scheduled.
        if (myTileData.dangerousToWalk || myTileData.conveyorBelt || myTileData.hole)
        {
            RemoveMe();
            return;
        }
        StartCoroutine(StartLate());
    }

    IEnumerator StartLate()
    {
        // Chunk data and the object list have to be set up before the chunk scan below can run.
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        // Fumigation vent:
        if (gc.serverPlayer && !fumigationSelected && gc.levelTheme == 1)
        {
            if (startingChunkReal.description == "Hideout" || startingChunkReal.description == "Factory")
            {
                // One roll is made per chunk, by the first vent that gets here. Every vent in the
                // chunk is then marked so that none of them rolls again.
                string randomSelect = gc.rnd.RandomSelect("FumigatingHideout", "Scenarios"); ;
                for (int i = 0; i < gc.objectRealList.Count; i++)
                {
                    if (gc.objectRealList[i].objectName == "GasVent" && gc.objectRealList[i].startingChunk == startingChunk)
                    {
                        GasVent myVent = (GasVent)gc.objectRealList[i];
                        if (randomSelect == "Yes")
                        {
                            myVent.NetworkconstantSpew = true;
                        }
                        myVent.fumigationSelected = true;
                    }
                }
                if (randomSelect == "Yes")
                {
                    // When the chunk is fumigated, every Turret and SecurityCam in the same chunk
                    // is removed.
                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        if (gc.objectRealList[i].objectName == "Turret" || gc.objectRealList[i].objectName == "SecurityCam")
                        {
                            if (gc.objectRealList[i].startingChunk == startingChunk)
                            {
                                gc.objectRealList[i].RemoveMe();
                            }
                        }
                    }
                }
            }
        }
        if (constantSpew && gc.serverPlayer)
        {
            bool filledContents = false;
            // Order of preference: this vent's own effect, then the effects of vents in the chunk,
            // then a new random pick.
            if (initialContents != string.Empty && initialContents != null)
            {
                contents.Add(initialContents);
                filledContents = true;
            }
            else
            {
                // Example: vents A and B share a chunk and neither has an effect. A runs first,
                // finds none and picks one, say Slow, storing it in its initialContents. B then
                // finds Slow on A and uses it, so both vents spew the same gas.
                for (int i = 0; i < gc.objectRealList.Count; i++)
                {
                    if (gc.objectRealList[i].objectName == "GasVent" && gc.objectRealList[i].startingChunk == startingChunk)
                    {
                        GasVent myVent = (GasVent)gc.objectRealList[i];
                        if (myVent.initialContents != string.Empty && myVent.initialContents != null)
                        {
                            contents.Add(myVent.initialContents);
                            filledContents = true;
                        }
                    }
                }
            }
            if (!filledContents)
            {
                // Only the first vent to reach this point picks an effect. gc.Choose is given six
                // effect names.
                NetworkinitialContents = gc.Choose("Poisoned", "Slow", new string[]
                {
                    "Acid",
                    "Weak",
                    "DecreaseAllStats",
                    "Confused"
                });
                contents.Add(initialContents);
                filledContents = true;
                // The mask handout happens only with the new pick, so each chunk's agents are
                // changed once.
                for (int i = 0; i < gc.agentList.Count; i++)
                {
                    if (gc.agentList[i].startingChunk == startingChunk)
                    {
                        // A current headpiece is found by name, destroyed and replaced by a new
                        // GasMask with its initial count. An agent with no headpiece has GasMask
                        // set as their starting headpiece.
                        if (gc.agentList[i].inventory.equippedArmorHead != null)
                        {
                            InvItem sisterItem = gc.agentList[i].inventory.FindItem(gc.agentList[i].inventory.equippedArmorHead.invItemName);
                            gc.agentList[i].inventory.DestroyItem(sisterItem);
                            InvItem mask = new InvItem();
                            mask.invItemName = "GasMask";
                            mask.SetupDetails(false);
                            mask.invItemCount = mask.initCount;
                            gc.agentList[i].inventory.EquipArmorHead(mask);
                            continue;
                        }
                        else
                        {
                            gc.agentList[i].inventory.startingHeadPiece = "GasMask";
                            gc.agentList[i].inventory.AddStartingHeadPiece2("GasMask");
                        }
                    }
                }
            }
            // Gas is released only after contents has been filled.
            NetworkreleasedGas = true;
            Operate(null);
        }
    }

    protected IEnumerator RemoveIfNoAirConditioner()
    {
        // The chunk scan needs every object loaded, so it waits for loadComplete.
        do
        {
            yield return null;
        } while (!gc.loadComplete);
        bool mustRemove = true;
        for (int i = 0; i < gc.objectRealList.Count; i++)
        {
            // The vent is kept if any AirConditioner or Computer shares its starting chunk.
            if (gc.objectRealList[i].startingChunk == startingChunk)
            {
                if (gc.objectRealList[i].objectName == "AirConditioner" || gc.objectRealList[i].objectName == "Computer")
                {
                    mustRemove = false;
                }
            }
        }
        if (mustRemove)
        {
            // Removal is done step by step: agent interests, the UID dictionary entry, the object
            // list entry, and finally the GameObject.
            RemoveAgentInterests();
            gc.playfieldObjectDic.Remove(UID);
            gc.objectRealList.Remove(this);
            Destroy(gameObject);
        }
    }

    public override void Trap(Agent myAgent)
    {
        base.Trap(myAgent);
        // Poisoned is added to the list each time this runs, and the cloud is credited to the
        // trapping agent.
        contents.Add("Poisoned");
        NetworkreleasedGas = true;
        Operate(myAgent);
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
    }

    public void Operate(Agent myAgent)
    {
        Gas myGas = gc.spawnerMain.SpawnGas(this, tr.position, contents, myAgent);
        // The vent's syringe, if any, is passed on to the new cloud.
        myGas.syringe = syringe;
        if (constantSpew)
        {
            // Gas from a vent that spews all the time never goes away and plays a looping sound,
            // while gas from any other vent plays a one-shot spawn sound.
            myGas.neverGoAway = true;
            StartCoroutine(WaitToStartAmbientAudio());
        }
        else
        {
            gc.audioHandler.Play(this, "GasSpawn");
        }
    }

    public void TurnOffGas()
    {
        for (int i = 0; i < gc.gasesList.Count; i++)
        {
            if (gc.gasesList[i].sourceObject == this)
            {
                // neverGoAway is cleared before StopGas is called, and timeLeft is set to 0
                // afterward, so the cloud ends.
                gc.gasesList[i].neverGoAway = false;
                gc.gasesList[i].StopGas();
                gc.gasesList[i].timeLeft = 0f;
            }
        }
        gc.audioHandler.Stop(this, ambientAudio);
        NetworkstoppedGas = true;
    }

    void UNetVersion()
    {
    }

    public bool NetworkreleasedGas
    {
        get
        {
            return releasedGas;
        }
        [param: In]
        set
        {
            // Each SyncVar has its own dirty bit, which OnSerialize and OnDeserialize check in the
            // same order.
            SetSyncVar(value, ref releasedGas, 1048576u);
        }
    }

    public bool NetworkstoppedGas
    {
        get
        {
            return stoppedGas;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref stoppedGas, 2097152u);
        }
    }

    public bool NetworkconstantSpew
    {
        get
        {
            return constantSpew;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref constantSpew, 4194304u);
        }
    }

    public string NetworkinitialContents
    {
        get
        {
            return initialContents;
        }
        [param: In]
        set
        {
            SetSyncVar(value, ref initialContents, 8388608u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            // A full update writes all four values with no mask, in the same order as the
            // initialState read.
            writer.Write(releasedGas);
            writer.Write(stoppedGas);
            writer.Write(constantSpew);
            writer.Write(initialContents);
            return true;
        }
        bool flag2 = false;
        // A delta update writes the dirty mask once, before the first changed value, and then each
        // changed value in a fixed order.
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(releasedGas);
        }
        if ((base.syncVarDirtyBits & 2097152u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(stoppedGas);
        }
        if ((base.syncVarDirtyBits & 4194304u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(constantSpew);
        }
        if ((base.syncVarDirtyBits & 8388608u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(initialContents);
        }
        // The mask is written even when nothing is dirty, because OnDeserialize always reads one.
        if (!flag2)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return flag2 || flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            releasedGas = reader.ReadBoolean();
            stoppedGas = reader.ReadBoolean();
            constantSpew = reader.ReadBoolean();
            initialContents = reader.ReadString();
            return;
        }
        // Values are read in the writer's order and only for the bits that are set.
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1048576) != 0)
        {
            releasedGas = reader.ReadBoolean();
        }
        if ((num & 2097152) != 0)
        {
            stoppedGas = reader.ReadBoolean();
        }
        if ((num & 4194304) != 0)
        {
            constantSpew = reader.ReadBoolean();
        }
        if ((num & 8388608) != 0)
        {
            initialContents = reader.ReadString();
        }
    }
}
