/*
 * A pickup-able table that lets bullets pass, casts no light and cannot be interacted with.
 * SetVars runs after the base Awake and after RecycleAwake, so its values replace whatever the
 * base setup leaves, including when a pooled instance is reused.
 */
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
public class Table : ObjectReal
{
	public void SetVars()
	{
		NetworknoLight = true;
		bulletsCanPass = true;
		Networkinteractable = false;
		pickUppable = true;
        NetworkdamageThreshold = 30;
        customShadow = true;
    }

	public override void RevertAllVars ()
	{ 
		base.RevertAllVars ();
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

        // Only this one hit counts toward destruction: with the threshold of 30 set in SetVars, a
        // single hit of 30 destroys the table, while a hit of 29 does not.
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
        bool wroteSyncVarValue = false;
        wroteSyncVarValue = base.OnSerialize(writer, forceAll);
        return wroteSyncVarValue;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
