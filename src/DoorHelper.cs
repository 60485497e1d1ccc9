/*
 * Places a trigger zone beside a door. When a non-player agent leaves the zone, the server may
 * pick that agent to close the door behind it. DoorHelper only nominates the agent on the door's
 * DoorHelper2, which does the actual closing in its late update.
 */
using UnityEngine;

public class DoorHelper : ObjectReal
{
	public Door door;

	protected override void Awake()
	{
		base.Awake();
		notRealObject = true;
		Networkinteractable = false;
		mouseable = false;
		bulletsCanPass = true;
		meleeCanPass = true;
		noInterest = true;
		noShadow = true;
		dontRecycleOrDestroy = true;
		GetComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.64f);
		objectSprite.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.52f);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (!other.CompareTag("Agent"))
		{
			return;
		}
		Agent component = other.GetComponent<Agent>();
		// Applies only on the server, to pathing non-players that have no job and no warning and
		// are not battling. The door must be open, off cooldown, not extraVar 9 or 10, and out of
		// the agent's sight. It must also be owned by the agent's owner in the agent's starting
		// chunk, unless the agent is fleeing.
		if (gc.serverPlayer && component.isPlayer == 0 && component.pathing == 1 && component.job == string.Empty && component.canWarn == null && component.mostRecentGoal != "Battle" && door != null && door.doorCooldown <= 0f && door.open && !component.movement.HasLOSPositionNormal(door.tr.position) && door.extraVar != 9 && door.extraVar != 10 && ((door.owner == component.ownerID && door.startingChunk == component.startingChunk) || component.mostRecentGoal == "Flee"))
		{
			DoorHelper2 component2 = door.doorHelper2.GetComponent<DoorHelper2>();
			// The first nominee wins. Agents leaving later are ignored until DoorHelper2 clears
			// the pending close.
			if (component2.tryToCloseDoorAgent == null)
			{
				component2.tryToCloseDoorAgent = component;
				component2.hasTryToCloseDoorAgent = true;
			}
		}
	}

	private void UNetVersion()
	{
	}

	public override bool OnSerialize(UnityEngine.Networking.NetworkWriter writer, bool forceAll)
	{
		bool result = default(bool);
		if (base.OnSerialize(writer, forceAll))
		{
			result = true;
		}
		return result;
	}

	public override void OnDeserialize(UnityEngine.Networking.NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
