/*
 * A bar stool prop that bullets pass through and that can be picked up. It casts its own shadow
 * and stays non-interactive. SetVars applies these settings in both Awake and RecycleAwake, and
 * any single hit at or above its threshold breaks it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BarStool : ObjectReal
{
    public BarStool()
    {
    }

    public void SetVars()
    {
        NetworknoLight = true;
        bulletsCanPass = true;
        Networkinteractable = false;
        NetworkdamageThreshold = 5;
        pickUppable = true;
        customShadow = true;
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
        // The threshold is 5, so a hit of 4 is handled only by the base class, while a hit of 5 or
        // more destroys the stool.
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
