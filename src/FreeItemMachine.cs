/*
 * Wall-mounted machine that opens the FreeItems scrolling menu when interacted with and shows on
 * the minimap. Outside debug mode, and unless gc.version contains "special", it removes itself
 * once the level has fully loaded.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class FreeItemMachine : ObjectReal
{
    // Use this for initialization
    protected override void Awake()
    {
        base.Awake();
        // These fields decide how the machine is placed against a wall: shifted toward it, facing
        // away from it, with four facing directions.
        shiftTowardWalls = true;
        faceAwayFromWalls = true;
        fourDirection = true;
        shiftAmountEW = 0.2f;
        shiftAmountN = 0.36f;
        NetworkdamageAccumulates = false;
        NetworkdamageThreshold = 100;
        cantBeDestroyed = true;
        NetworkfireProof = true;
        if (!gc.debugMode && !gc.version.Contains("special"))
        {
            StartCoroutine(RemoveIfNotDebugMode());
        }
    }

    IEnumerator RemoveIfNotDebugMode()
    {
        // The do-while always waits at least one frame. Removal waits for loadComplete so that it
        // happens after level setup has finished.
        do
        {
            yield return null;
        } while (!gc.loadComplete);
        RemoveMe();
    }

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        MinimapDisplay();
    }

    public override void Interact(Agent agent)
    {
        base.Interact(agent);
        ShowScrollingMenu("FreeItems");
    }

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    void UNetVersion()
    {
    }

    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        return flag;
    }

    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
