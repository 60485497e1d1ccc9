/*
 * A larger table that uses the "Huge" collider size. Like the small table it lets bullets pass,
 * casts no light, cannot be interacted with and is destroyed by one hit of 30 or more, but it is
 * not marked pickup-able.
 */
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
public class TableBig : ObjectReal
{
	public void SetVars()
	{
		colliderSize = "Huge";
		NetworknoLight = true;
		bulletsCanPass = true;
		Networkinteractable = false;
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

		// Applied again after the base recycle so a reused pooled instance regains these table
		// settings.
		SetVars();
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
        bool wroteSyncVarValue = false;
        wroteSyncVarValue = base.OnSerialize(writer, forceAll);
        return wroteSyncVarValue;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
    }
}
