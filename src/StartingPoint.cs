/*
 * Configures a marker object that cannot be interacted with and registers it with the shared game
 * controller; SetVars runs after both Awake and pool recycling, so reused instances are set up
 * again.
 */
using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

public class StartingPoint : ObjectReal
{

	public void SetVars()
	{
		shiftTowardWalls = true;
		chestMoneyTier = 3;
		Networkinteractable = false;
		// The most recently awakened or recycled instance replaces any earlier one held here.
		gc.startingPoint = this;
		notRealObject = true;
		NetworkdamageAccumulates = false;
		NetworkdamageThreshold = 30;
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
