/*
 * A bench prop that bullets pass through and that can be picked up. It has its own shadow, no
 * interaction and the breakForAthleteQuest flag, all set in both Awake and RecycleAwake.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Bench : ObjectReal
{
    public Bench()
    {
    }

    public void SetVars()
    {
        NetworknoLight = true;
        bulletsCanPass = true;
        Networkinteractable = false;
        NetworkdamageThreshold = 30;
        pickUppable = true;
        customShadow = true;
        breakForAthleteQuest = true;
    }

    public override void RevertAllVars()
    {
        base.RevertAllVars();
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

    public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
    {
        base.DamagedObject(damagerObject, damageAmount);
        // With a threshold of 30, a hit of 29 is left to the base class, while a hit of 30
        // destroys the bench.
        if (damageAmount >= damageThreshold)
        {
            DestroyMe(damagerObject);
        }
    }

    private void UNetVersion()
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
