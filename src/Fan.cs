/*
 * A fixed hazard that damages agents on touch with hazard damage 5 and knocks them back with force
 * 50. It registers a major danger in Start. One hit of at least 30 damage breaks it.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Fan : ObjectReal
{
	public Fan()
	{
	}

	protected override void Awake()
	{
		base.Awake();
		shiftTowardWalls = true;
		Networkinteractable = false;
		hazardType = "NoFlee";
		NetworkhazardDamage = 5;
		damageOnTouch = true;
		NetworkdamageThreshold = 30;
	}

	protected override void Start()
	{
		base.Start();
		// The danger is spawned after base setup has finished, so it is tied to a fully started
		// fan.
		gc.spawnerMain.SpawnDanger(this, "Major", "Normal");
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		if (collidingObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)collidingObject;
			agent.Damage(this);
			agent.movement.KnockBack(base.gameObject, 50f, this);
		}
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		// Each hit is compared with the threshold on its own here, so many weak hits never reach
		// this branch.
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
		bool flag;
		bool result = flag = base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
