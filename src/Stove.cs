/*
 * Sets up a four-direction stove that hugs walls and can be picked up and thrown. Any single hit
 * of at least its damage threshold destroys it, and it spawns fire where it is destroyed.
 */
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

public class Stove : ObjectReal
{

	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountN = 0.4f;
		shiftAmountEW = 0.2f;
		NetworknoLight = true;
		Networkinteractable = false;
		pickUppable = true;
		NetworkdamageThreshold = 30;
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
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe3()
	{
		// On the server fire always spawns, and on clients only when the stove is not mid-throw;
		// either way the fire is credited to tossedBy.
		if (gc.serverPlayer || !objectBeingThrown)
		{
			gc.spawnerMain.SpawnFire(tossedBy, tr.position);
		}
	}


	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		return flag || result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
