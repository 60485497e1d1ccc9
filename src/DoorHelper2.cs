/*
 * Tracks the agents standing in a door's doorway and raises noise when one walks through an open
 * door into someone else's tile. It also carries out the close that DoorHelper requests. On each
 * late update, while the door is off cooldown, walking agents in the zone bump the door through
 * ObjectCollide and cancel any pending close. A nominated closer who is still inside the zone is
 * dropped. A surviving request starts a short coroutine that closes the door and gives it a
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DoorHelper2 : ObjectReal
{
	public Door door;

	public List<Agent> agentsOnDoorHelper = new List<Agent>();

	public Agent tryToCloseDoorAgent;

	public bool hasTryToCloseDoorAgent;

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
		hasLateUpdate = true;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Agent"))
		{
			Agent component = other.GetComponent<Agent>();
			agentsOnDoorHelper.Add(component);
			// Entrants are listed even when no noise follows, so ObjectLateUpdate sees everyone in
			// the doorway.
			if (!door.open || component.invisible || component.ghost)
			{
				return;
			}
			float num = 0f;
			float num2 = 0f;
			float num3 = 0f;
			// Per-direction offsets: num shifts both points sideways, num3 moves the sampled tile
			// point and num2 moves the noise point. For example, a door facing S samples the tile
			// 0.26 above the agent and emits noise 0.26 below the helper.
			if (door.direction == "N")
			{
				num2 = 0f;
				num3 = -0.26f;
			}
			else if (door.direction == "S")
			{
				num2 = -0.26f;
				num3 = 0.26f;
			}
			else if (door.direction == "E")
			{
				num = -0.14f;
			}
			else if (door.direction == "W")
			{
				num = 0.14f;
			}
			Vector3 vector = new Vector3(component.tr.position.x + num, component.tr.position.y + num3, component.tr.position.z);
			Vector3 position = new Vector3(tr.position.x + num, tr.position.y + num2, tr.position.z);
			TileData tileData = gc.tileInfo.GetTileData(vector);
			// Noise is raised only on the server, when the sampled tile's owner differs from this
			// helper's owner or the door was ever locked.
			if ((tileData.owner != owner || door.wasLocked) && gc.serverPlayer)
			{
				gc.spawnerMain.SpawnNoise(position, 0.2f, null, null, component);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.CompareTag("Agent"))
		{
			Agent component = other.GetComponent<Agent>();
			agentsOnDoorHelper.Remove(component);
		}
	}

	private IEnumerator CloseDoorNextFrame()
	{
		// The agent is checked again after the 0.05 s wait, because a late update in between may
		// have cleared it. The 0.25 s cooldown then holds off further collide handling.
		yield return new WaitForSeconds(0.05f);
		if (tryToCloseDoorAgent != null)
		{
			door.doorCooldown = 0.25f;
			door.CloseDoor(tryToCloseDoorAgent);
			tryToCloseDoorAgent = null;
			hasTryToCloseDoorAgent = false;
		}
	}

	public override void ObjectLateUpdate()
	{
		if (!(door != null))
		{
			return;
		}
		if (door.doorCooldown <= 0f)
		{
			for (int i = 0; i < agentsOnDoorHelper.Count; i++)
			{
				Agent agent = agentsOnDoorHelper[i];
				if (!(agent != null))
				{
					continue;
				}
				if (agent.walking)
				{
					door.ObjectCollide(agent, false);
					hasTryToCloseDoorAgent = false;
				}
				// A nominee who is still in the doorway is dropped, but the flag stays set, so the
				// coroutine started below will find no agent and do nothing.
				if (tryToCloseDoorAgent != null && tryToCloseDoorAgent == agent)
				{
					tryToCloseDoorAgent = null;
				}
			}
		}
		// While the flag stays set, a coroutine can start on every late update. Only the first one
		// to run still sees an agent and closes the door; the rest find null.
		if (hasTryToCloseDoorAgent)
		{
			StartCoroutine(CloseDoorNextFrame());
		}
		else
		{
			tryToCloseDoorAgent = null;
			hasTryToCloseDoorAgent = false;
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
