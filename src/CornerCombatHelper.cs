/*
 * Sets up a non-interactive helper object that bullets and melee pass through. On Start it names
 * itself, takes the next ID from the shared counter, registers in gc.objectRealList and parents
 * itself under the object nest.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CornerCombatHelper : ObjectReal
{
	public CornerCombatHelper()
	{
	}

	protected override void Start()
	{
		base.Start();
		notRealObject = true;
		Networkinteractable = false;
		mouseable = false;
		bulletsCanPass = true;
		meleeCanPass = true;
		noInterest = true;
		NetworkobjectName = "CornerCombatHelper";
		objectRealID = gc.objectRealCount++;
		gc.objectRealList.Add(this);
		tr.parent = gc.objectRealsNest.transform;
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = false;
		return flag | base.OnSerialize(writer, forceAll);
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
