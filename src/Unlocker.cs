/*
 * A wall-facing object that opens an Items scrolling menu when used and shows itself on the
 * minimap. Any single hit of 15 or more damage destroys it. It has no synced state of its own, so
 * its serializer only defers to the base class.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Unlocker : ObjectReal
{
	protected override void Awake()
	{
		base.Awake();
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.fourDirection = true;
		this.shiftAmountEW = 0.2f;
		this.shiftAmountN = 0.36f;
		base.NetworkdamageThreshold = 15;
	}

	protected override void Start()
	{
		base.Start();
		this.MinimapDisplay();
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		this.ShowScrollingMenu("Items");
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= (float)this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
