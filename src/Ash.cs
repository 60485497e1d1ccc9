/*
 * Configures inert ash left on the floor: it cannot be interacted with or moused over, lets
 * bullets and melee pass, is fireproof, does not accumulate damage, and has no light or shadow.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Ash : ObjectReal
{
	protected override void Awake()
	{
		base.Awake();
		this.Networkinteractable = false;
		this.mouseable = false;
		this.bulletsCanPass = true;
		this.meleeCanPass = true;
		this.NetworknoLight = true;
		this.NetworkdamageAccumulates = false;
		this.NetworkfireProof = true;
		this.noShadow = true;
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		return base.OnSerialize(writer, forceAll);
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
