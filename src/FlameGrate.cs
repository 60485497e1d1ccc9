/*
 * Floor grate that spawns fire objects which never go out, either in a 3-second on, 3-second off
 * cycle (extraVar 0) or continuously (any other extraVar). Start removes it on the server outside
 * level theme 1 unless the MixedUpLevels challenge is on and the level has flame grates. StartLate
 * waits for level setup, marks its tile as an incinerator and, on the server, turns on a grate
 * whose extraVar is 1 and that is not an active object. TurnOn, TurnOff, Operate and StopFire do
 * the work, and Trap and the functional toggles call them in set orders. The state SyncVar tells
 * clients whether a cycled burst is burning.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class FlameGrate : ObjectReal
{
    /// <summary>
    /// Set to 1 while a FireCycle burst burns and to 0 during the pause, always through
    /// Networkstate so that clients see the change.
    /// </summary>
    [SyncVar] public int state;
    /// <summary>
    /// Fire from the latest Operate call. Each Operate overwrites this reference, so StopFire can
    /// only reach the newest fire.
    /// </summary>
    public Fire myFire;
    public Coroutine fireCycleCoroutine;
    /// <summary>
    /// Shared across grates in one chunk so that only the first grate to turn on starts the looping
    /// fire sound.
    /// </summary>
    public bool startedFlamePitSound;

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
        NetworkdamageAccumulates = false;
        noShadow = true;
        SetSDangerousToWalk(true);
        // StartCoroutine runs the coroutine up to its first yield at once, so pathingHelper must
        // already be set when SetVars is called.
        StartCoroutine(WaitForLoadCompleteEarly());
        ambientAudio = "FireConstant";
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
        Networkstate = 0;
        myFire = null;
        fireCycleCoroutine = null;
        startedFlamePitSound = false;
        StopAllCoroutines();
    }

    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        // This must come before SetVars. If loadCompleteEarly is already true, the coroutine
        // started there uses pathingHelper right away.
        pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
        SetVars();
    }

    // Use this for initialization
    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

    IEnumerator WaitForLoadCompleteEarly()
    {
        while (!gc.loadCompleteEarly)
        {
            yield return null;
        }
        if (gc.serverPlayer)
        {
            // Only the server re-tags the grate's pathfinding area and applies the graph update.
            pathingHelper.GetComponent<Pathfinding.GraphUpdateScene>().setTag = 3;
            pathingHelper.GetComponent<Pathfinding.GraphUpdateScene>().Apply();
        }
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        if (gc.levelTheme != 1)
        {
            // Clients never remove the grate here. Their copy keeps running and goes on to
            // StartLate.
            if (!gc.challenges.Contains("MixedUpLevels") || !gc.loadLevel.hasFlameGrates)
            {
                if (gc.serverPlayer)
                {
                    RemoveMe();
                    return;
                }
            }
        }
        StartCoroutine(StartLate());
    }

    IEnumerator StartLate()
    {
        while (!gc.loadLevel.startedSetupMore)
        {
            yield return null;
        }
        // Waiting for startedSetupMore means tile data exists before the incinerator flag is set
        // on it.
        TileData myTileData = gc.tileInfo.GetTileData(tr.position);
        myTileData.incinerator = true;
        // Active grates are not started here. Their FireCycle is started by TurnOn, for example
        // through Trap.
        if (gc.serverPlayer && !activeObject && extraVar == 1)
        {
            TurnOn();
        }
    }

    public override void Trap(Agent myAgent)
    {
        base.Trap(myAgent);
        // Stopping the old cycle and fire before TurnOn keeps two FireCycle coroutines, or two
        // fires, from running at once.
        TurnOff();
        StopFire();
        TurnOn();
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
    }

    IEnumerator FireCycle()
    {
        // Each pass makes a 6-second period: fire for 3 s with state 1, then none for 3 s with
        // state 0. A grate that is not active waits one frame per pass, and the loop ends once
        // functional is false.
        while (functional)
        {
            if (activeObject)
            {
                Networkstate = 1;
                Operate(null);
                yield return new WaitForSeconds(3f);
                Networkstate = 0;
                StopFire();
                yield return new WaitForSeconds(3f);
            }
            else
            {
                yield return null;
            }
        }
    }

    public void TurnOn()
    {
        if (gc.serverPlayer)
        {
            if (extraVar == 0)
            {
                // The handle is kept so that TurnOff can stop this exact coroutine.
                fireCycleCoroutine = StartCoroutine("FireCycle");
            }
            else
            {
                Operate(null);
                if (!startedFlamePitSound)
                {
                    StartCoroutine(WaitToStartAmbientAudio());
                    // Marks every FlameGrate in the same starting chunk, itself included. The
                    // casts hold because only objects named FlameGrate are chosen.
                    for (int i = 0; i < gc.objectRealList.Count; i++)
                    {
                        if (gc.objectRealList[i].objectName == "FlameGrate" && gc.objectRealList[i].startingChunk == startingChunk)
                        {
                            FlameGrate myFlameGrate = (FlameGrate)gc.objectRealList[i];
                            myFlameGrate.startedFlamePitSound = true;
                        }
                    }
                }
            }
        }
    }

    public void TurnOff()
    {
        if (gc.serverPlayer)
        {
            // TurnOff leaves any burning fire in place, so callers follow it with StopFire.
            if (fireCycleCoroutine != null)
            {
                StopCoroutine(fireCycleCoroutine);
            }
            gc.audioHandler.Stop(this, "FireConstant");
        }
    }

    public void Operate(Agent myAgent)
    {
        myFire = gc.spawnerMain.SpawnFire(this, tr.position, false, true);
        // The fire stays lit until StopFire destroys it.
        myFire.neverGoOut = true;
    }

    public void StopFire()
    {
        if (myFire != null)
        {
            // mustDestroy is set before DestroyMe is called.
            myFire.mustDestroy = true;
            myFire.DestroyMe();
        }
    }

    public void ToggleFunctional()
    {
        if (functional)
        {
            MakeNonFunctional(null);
        }
        else
        {
            MakeFunctional();
        }
    }

    public override void MakeFunctional()
    {
        base.MakeFunctional();
        // The fire restarts only if functional is still false after the base call has run.
        if (!functional)
        {
            Networkfunctional = true;
            TurnOn();
        }
    }

    public override void MakeNonFunctional(PlayfieldObject damagerObject)
    {
        base.MakeNonFunctional(damagerObject);
        // The fire stops only if functional is still true after the base call.
        if (functional)
        {
            Networkfunctional = false;
            TurnOff();
            StopFire();
        }
    }






    void UNetVersion()
    {
    }

    public int Networkstate
    {
        get
        {
            return state;
        }
        [param: In]
        set
        {
            // SetSyncVar stores the value and sets this class's dirty bit, which OnSerialize then
            // checks.
            SetSyncVar(value, ref state, 1048576u);
        }
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            // A full update writes state with no dirty mask in front, and OnDeserialize's
            // initialState branch reads it the same way.
            writer.WritePackedUInt32((uint)state);
            return true;
        }
        bool flag2 = false;
        // A delta update writes the dirty mask first and then state only if its bit is set.
        if ((base.syncVarDirtyBits & 1048576u) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.WritePackedUInt32((uint)state);
        }
        // The mask is written even when nothing changed, because OnDeserialize always reads one.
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
            state = (int)reader.ReadPackedUInt32();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        // Reads must follow the writer's order exactly: mask first, then state if its bit is set.
        if ((num & 1048576) != 0)
        {
            state = (int)reader.ReadPackedUInt32();
        }
    }
}
