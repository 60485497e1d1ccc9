/*
 * A breakable hydrant that, when hit, switches its replicated state from 0 to 1 and sprays water
 * bullets in one of eight compass directions. On the server, breaking also runs a wall search
 * along the spray direction. SetupDanger then shapes a pathing-helper collider over the spray
 * lane, applies a graph penalty there, and makes pathing agents re-path. ObjectUpdate drives the
 * spraying while the hydrant is functional and in state 1, and MakeFunctional and
 * MakeNonFunctional switch it on or off. Damage at or above the threshold destroys it in a water
 * explosion instead. Non-server clients send their chosen spray direction to the server through a
 * "BreakHydrant" object action.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;

public class FireHydrant : ObjectReal
{
	/// <summary>
	/// Shared by Awake and RecycleAwake so fresh and pooled hydrants get identical settings; the
	/// threshold of 30 is what DamagedObject compares each hit against to choose between destroying
	/// and breaking.
	/// </summary>
	public void SetVars()
	{
		this.NetworkdamageThreshold = 30;
		this.Networkinteractable = false;
		this.hazardType = "NoFlee";
		this.NetworkfireProof = true;
		this.fireDoesntDamage = true;
		this.agentsCanMove = true;
		this.pickUppable = false;
		this.customShadow = true;
		this.aimAtObject = true;
		this.damageImmediateOnClient = true;
		this.hasUpdate = true;
		this.breakForAthleteQuest = true;
	}

	/// <summary>
	/// Returns a recycled hydrant to the intact state 0. Clearing stepCount and foundWall matters,
	/// because otherwise SetupDangerStart would skip its wall search and reuse the old blocker;
	/// StopAllCoroutines drops any pending SetupBrokenFireHydrant or StartedWater runs.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.Networkstate = 0;
		this.timeSinceLastBullet = 0f;
		this.timeSinceLastPathChange = 0f;
		this.movementDirection = string.Empty;
		this.originalPosition = Vector3.zero;
		this.myBlocker = null;
		this.foundWall = false;
		this.stepCount = 0;
		base.StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
		// Both helper children are found by name once here; every later method uses dangerHelper
		// and pathingHelper without a null check.
		this.dangerHelper = this.tr.Find("DangerHelper").GetComponent<PlayfieldObject>();
		this.pathingHelper = this.tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	protected override void Start()
	{
		base.Start();
		// The wall search measures every step from this spawn position, not from wherever the
		// transform is when the hydrant breaks.
		this.originalPosition = this.tr.position;
		this.spr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
	}

	/// <summary>
	/// Turns the hydrant to face its spray direction, then probes outward until a blocker is hit or
	/// eight steps are taken. Cardinal steps are 0.64 apart; diagonal steps move 0.32 on each axis,
	/// so "NE" at step 3 probes originalPosition plus (0.96, 0.96). The blocker found, if any, is
	/// kept for SetupDanger.
	/// </summary>
	public void SetupDangerStart()
	{
		float z = 0f;
		string text = this.direction;
		if (text != null)
		{
			switch (text)
			{
			// Angles run counter-clockwise from north in 45-degree steps, the same table
			// ObjectUpdate uses to aim bullets; a null or unknown direction leaves z at 0.
			case "N":
				z = 0f;
				break;
			case "NW":
				z = 45f;
				break;
			case "W":
				z = 90f;
				break;
			case "SW":
				z = 135f;
				break;
			case "S":
				z = 180f;
				break;
			case "SE":
				z = 225f;
				break;
			case "E":
				z = 270f;
				break;
			case "NE":
				z = 315f;
				break;
			}
		}
		this.tr.rotation = Quaternion.Euler(0f, 0f, z);
		// Resets the sprite's world rotation so the art stays upright while the root transform
		// turns.
		this.spr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		// The loop resumes from the stored stepCount, which only RevertAllVars resets. Later
		// calls, such as from SwitchOn, therefore go straight to SetupDanger with the blocker
		// already found.
		while (!this.foundWall && this.stepCount < 8)
		{
			this.stepCount++;
			Vector2 position = Vector2.zero;
			if (this.direction == "E")
			{
				position = new Vector2(this.originalPosition.x + (float)this.stepCount * 0.64f, this.originalPosition.y);
			}
			else if (this.direction == "NE")
			{
				position = new Vector2(this.originalPosition.x + (float)this.stepCount * 0.32f, this.originalPosition.y + (float)this.stepCount * 0.32f);
			}
			else if (this.direction == "N")
			{
				// North probes get an extra 0.08 upward that no other direction has.
				position = new Vector2(this.originalPosition.x, this.originalPosition.y + (float)this.stepCount * 0.64f + 0.08f);
			}
			else if (this.direction == "NW")
			{
				position = new Vector2(this.originalPosition.x - (float)this.stepCount * 0.32f, this.originalPosition.y + (float)this.stepCount * 0.32f);
			}
			else if (this.direction == "W")
			{
				position = new Vector2(this.originalPosition.x - (float)this.stepCount * 0.64f, this.originalPosition.y);
			}
			else if (this.direction == "SW")
			{
				position = new Vector2(this.originalPosition.x - (float)this.stepCount * 0.32f, this.originalPosition.y - (float)this.stepCount * 0.32f);
			}
			else if (this.direction == "S")
			{
				position = new Vector2(this.originalPosition.x, this.originalPosition.y - (float)this.stepCount * 0.64f);
			}
			else if (this.direction == "SE")
			{
				position = new Vector2(this.originalPosition.x + (float)this.stepCount * 0.32f, this.originalPosition.y - (float)this.stepCount * 0.32f);
			}
			// A non-null blocker ends the search and is what SetupDanger measures the lane
			// against.
			this.myBlocker = this.gc.tileInfo.IsOverlappingBlocker(position);
			if (this.myBlocker != null)
			{
				this.foundWall = true;
			}
		}
		this.SetupDanger();
	}

	/// <summary>
	/// With no blocker the lane has a fixed length of 6; with one it spans from the hydrant to the
	/// blocker. In both cases the helper is then applied with a penalty of 1000 and tag 0, and
	/// agents are re-pathed.
	/// </summary>
	public void SetupDanger()
	{
		if (this.myBlocker == null)
		{
			float num = 6f;
			// Zero local rotation makes the helper inherit the hydrant's facing, so the 1-wide
			// box's long local axis lies along a cardinal spray; diagonal cases override this with
			// a zero world rotation.
			this.pathingHelper.tr.localRotation = Quaternion.Euler(0f, 0f, 0f);
			this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(1f, num);
			if (this.direction == "S")
			{
				// Centre at y - 2.5 with height 6, so the box runs from 0.5 above the hydrant to
				// 5.5 below it.
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x, this.tr.position.y - num / 2f + 0.5f);
			}
			else if (this.direction == "SE")
			{
				// Diagonals use an axis-aligned 5 by 5 square, its centre 1.72 (3 - 1.28) along
				// each axis from the hydrant, covering the quadrant the spray heads into.
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x + num / 2f - 1.28f, this.tr.position.y - num / 2f + 1.28f);
				this.pathingHelper.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(num - 1f, num - 1f);
			}
			else if (this.direction == "E")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x + num / 2f - 0.5f, this.tr.position.y);
			}
			else if (this.direction == "NE")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x + num / 2f - 1.28f, this.tr.position.y + num / 2f - 1.28f);
				this.pathingHelper.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(num - 1f, num - 1f);
			}
			else if (this.direction == "N")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x, this.tr.position.y + num / 2f - 0.5f);
			}
			else if (this.direction == "NW")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x - num / 2f + 1.28f, this.tr.position.y + num / 2f - 1.28f);
				this.pathingHelper.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(num - 1f, num - 1f);
			}
			else if (this.direction == "W")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x - num / 2f + 0.5f, this.tr.position.y);
			}
			else if (this.direction == "SW")
			{
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(this.tr.position.x - num / 2f + 1.28f, this.tr.position.y - num / 2f + 1.28f);
				this.pathingHelper.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(num - 1f, num - 1f);
			}
			// Raises path cost under the helper's collider so pathfinders route around the spray
			// lane.
			this.pathingHelper.GetComponent<GraphUpdateScene>().penaltyDelta = 1000;
			this.pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
			this.pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			this.ChangePathing();
		}
		else
		{
			if (this.direction == "NW" || this.direction == "NE" || this.direction == "SW" || this.direction == "SE")
			{
				this.pathingHelper.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				// The square's side equals the straight-line distance to the blocker; for a
				// blocker 0.96 away on each axis that is about 1.36, centred midway.
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2((float)Vector2.Distance(this.tr.position, this.myBlocker.transform.position), (float)Vector2.Distance(this.tr.position, this.myBlocker.transform.position));
				float num2 = 0f;
				float num3 = 0f;
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((this.tr.position.x + this.myBlocker.transform.position.x) / 2f + num2, (this.tr.position.y + this.myBlocker.transform.position.y) / 2f + num3);
			}
			else
			{
				this.pathingHelper.tr.localRotation = Quaternion.Euler(0f, 0f, 0f);
				// Length is the blocker distance plus 0.5, centred at the midpoint and lowered by
				// 0.25 in world y.
				this.pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(1f, (float)Vector2.Distance(this.tr.position, this.myBlocker.transform.position) + 0.5f);
				this.pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((this.tr.position.x + this.myBlocker.transform.position.x) / 2f, (this.tr.position.y + this.myBlocker.transform.position.y) / 2f - 0.25f);
			}
			this.pathingHelper.GetComponent<GraphUpdateScene>().penaltyDelta = 1000;
			this.pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
			this.pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			this.ChangePathing();
		}
	}

	public override void Trap(Agent myAgent)
	{
		// A trap trigger goes straight to spewing, without the break sound, noise or wall search
		// that BreakHydrant does.
		base.Trap(myAgent);
		this.StartSpewing();
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	/// <summary>
	/// Only agents whose pathing field is 1 get rePath set, so they recompute against the changed
	/// penalties.
	/// </summary>
	public void ChangePathing()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			if (this.gc.agentList[i].pathing == 1)
			{
				this.gc.agentList[i].pathfindingAI.rePath = true;
			}
		}
	}

	/// <summary>
	/// Maps the damager's z rotation to a compass sector 45 degrees wide; an unhandled damager
	/// type, or a bullet or item angle outside 0 to 360, keeps the default "S". For example, a
	/// bullet at z = 100 gives "E", and FindSprayDir turns that into "W" (90 in ObjectUpdate's
	/// table), so the water sprays roughly along the bullet's path.
	/// </summary>
	public string GetDamageDir(PlayfieldObject damagerObject)
	{
		string result = "S";
		float z = 0f;
		if (damagerObject.playfieldObjectType == "Bullet")
		{
			Vector3 eulerAngles = damagerObject.tr.eulerAngles;
			z = eulerAngles.z;
			if (z < 22.5f || z >= 337.5f)
			{
				result = "S";
			}
			else if (z >= 22.5f && z < 67.5f)
			{
				result = "SE";
			}
			else if (z >= 67.5f && z < 112.5f)
			{
				result = "E";
			}
			else if (z >= 112.5f && z < 157.5f)
			{
				result = "NE";
			}
			else if (z >= 157.5f && z < 202.5f)
			{
				result = "N";
			}
			else if (z >= 202.5f && z < 247.5f)
			{
				result = "NW";
			}
			else if (z >= 247.5f && z < 292.5f)
			{
				result = "W";
			}
			else if (z >= 292.5f && z < 337.5f)
			{
				result = "SW";
			}
		}
		else if (damagerObject.playfieldObjectType == "Melee")
		{
			// Melee reads the melee container's rotation, and its table is shifted by 90 degrees:
			// 0 maps to "W" and 90 to "S".
			Melee melee = (Melee)damagerObject;
			Vector3 eulerAngles = melee.meleeContainerTr.eulerAngles;
			z = eulerAngles.z;
			if (z < 22.5f || z >= 337.5f)
			{
				result = "W";
			}
			else if (z >= 22.5f && z < 67.5f)
			{
				result = "SW";
			}
			else if (z >= 67.5f && z < 112.5f)
			{
				result = "S";
			}
			else if (z >= 112.5f && z < 157.5f)
			{
				result = "SE";
			}
			else if (z >= 157.5f && z < 202.5f)
			{
				result = "E";
			}
			else if (z >= 202.5f && z < 247.5f)
			{
				result = "NE";
			}
			else if (z >= 247.5f && z < 292.5f)
			{
				result = "N";
			}
			else if (z >= 292.5f && z < 337.5f)
			{
				result = "NW";
			}
		}
		else if (damagerObject.playfieldObjectType == "Item")
		{
			Item item = (Item)damagerObject;
			Vector3 eulerAngles = item.tr.eulerAngles;
			z = eulerAngles.z;
			if (z < 22.5f || z >= 337.5f)
			{
				result = "S";
			}
			else if (z >= 22.5f && z < 67.5f)
			{
				result = "SE";
			}
			else if (z >= 67.5f && z < 112.5f)
			{
				result = "E";
			}
			else if (z >= 112.5f && z < 157.5f)
			{
				result = "NE";
			}
			else if (z >= 157.5f && z < 202.5f)
			{
				result = "N";
			}
			else if (z >= 202.5f && z < 247.5f)
			{
				result = "NW";
			}
			else if (z >= 247.5f && z < 292.5f)
			{
				result = "W";
			}
			else if (z >= 292.5f && z < 337.5f)
			{
				result = "SW";
			}
		}
		return result;
	}

	/// <summary>
	/// Flips the hit side to the opposite compass point. On a non-server client it also sends
	/// "BreakHydrant" with that direction so the server breaks its copy the same way.
	/// </summary>
	public string FindSprayDir(PlayfieldObject damagerObject)
	{
		string text = this.GetDamageDir(damagerObject);
		if (text == "N")
		{
			text = "S";
		}
		else if (text == "NE")
		{
			text = "SW";
		}
		else if (text == "E")
		{
			text = "W";
		}
		else if (text == "SE")
		{
			text = "NW";
		}
		else if (text == "S")
		{
			text = "N";
		}
		else if (text == "SW")
		{
			text = "NE";
		}
		else if (text == "W")
		{
			text = "E";
		}
		else if (text == "NW")
		{
			text = "SE";
		}
		if (this.gc.multiplayerMode && !this.gc.serverPlayer)
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "BreakHydrant", text);
		}
		return text;
	}

	/// <summary>
	/// State 1 is what makes ObjectUpdate start spraying. Only the server runs the wall search and
	/// credits lastHitByAgent through OwnCheck.
	/// </summary>
	public void BreakHydrant()
	{
		this.Networkstate = 1;
		this.gc.audioHandler.Play(this, "FireHydrantBreak");
		if (this.gc.serverPlayer)
		{
			this.SetupDangerStart();
		}
		base.StartCoroutine(this.SetupBrokenFireHydrant());
		// tempCanOwnCheck is raised only for the span of this call, bracketing OwnCheck.
		this.tempCanOwnCheck = true;
		this.gc.spawnerMain.SpawnNoise(this.tr.position, 2f, null, null, this.lastHitByAgent);
		if (this.lastHitByAgent != null && this.gc.serverPlayer)
		{
			this.gc.OwnCheck(this.lastHitByAgent, this.go, "Normal", 1);
		}
		this.tempCanOwnCheck = false;
	}

	/// <summary>
	/// A hit of 30 or more destroys the hydrant; a smaller positive hit on an intact one (state 0)
	/// breaks it. When there is a last hitter, this side picks the direction only if that agent is
	/// the local player, a non-player seen on the server, or the damager is an item whose explosion
	/// spawns on clients. Otherwise it waits for the networked BreakHydrant action. With no hitter
	/// it breaks using the current direction.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
		else if (this.state == 0 && damageAmount > 0f)
		{
			bool flag = true;
			if (this.lastHitByAgent != null)
			{
				if (this.lastHitByAgent.localPlayer || (this.gc.serverPlayer && this.lastHitByAgent.isPlayer == 0) || (this.FindMustSpawnExplosionOnClients(damagerObject) && damagerObject.playfieldObjectType == "Item"))
				{
					this.Networkdirection = this.FindSprayDir(damagerObject);
				}
				else
				{
					flag = false;
				}
			}
			if (flag)
			{
				this.BreakHydrant();
			}
		}
	}

	/// <summary>
	/// Waits one frame, then reapplies threshold 30 through the networked setter.
	/// </summary>
	private IEnumerator SetupBrokenFireHydrant()
	{
		yield return null;
		this.NetworkdamageThreshold = 30;
		yield break;
	}

	/// <summary>
	/// Reapplies the helper with tag 0 and re-paths agents before the base teardown; only the
	/// server spawns the water explosion.
	/// </summary>
	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		this.gc.audioHandler.Fade(this, "WaterFire");
		this.pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
		this.pathingHelper.GetComponent<GraphUpdateScene>().Apply();
		this.ChangePathing();
		if (this.gc.serverPlayer)
		{
			this.gc.spawnerMain.SpawnExplosion(damagerObject, this.tr.position, "Water", false, -1, false, this.FindMustSpawnExplosionOnClients(damagerObject));
		}
		base.DestroyMe(damagerObject);
	}

	/// <summary>
	/// Makes the danger object very costly to path through (penalty 100000), then hands it to
	/// UpdateDangerAfterLoad.
	/// </summary>
	private void UpdateDanger()
	{
		this.dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
		base.StartCoroutine(this.gc.spawnerMain.UpdateDangerAfterLoad(this.dangerHelper.danger));
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// Adopts the direction sent by FindSprayDir before breaking, so every copy sprays the same
		// way. noMoreObjectActions is cleared after any action, so a suppression covers just one
		// call.
		if (!this.noMoreObjectActions && myAction != null && myAction == "BreakHydrant")
		{
			this.Networkdirection = extraString;
			this.BreakHydrant();
		}
		this.noMoreObjectActions = false;
	}

	/// <summary>
	/// Each bullet resets timeSinceLastWaterSpewed to 0; 0.15 s later the water sound fades only if
	/// that counter has passed 0.1.
	/// </summary>
	public IEnumerator StartedWater(Bullet myBullet)
	{
		this.timeSinceLastWaterSpewed = 0f;
		yield return new WaitForSeconds(0.15f);
		if (this.timeSinceLastWaterSpewed > 0.1f)
		{
			this.gc.audioHandler.Fade(this, "WaterFire");
		}
		yield break;
	}

	/// <summary>
	/// Zeroing the bullet timer makes the next ObjectUpdate fire at once. The server then sets
	/// state 1 and re-paths agents already standing in the danger zone.
	/// </summary>
	public void StartSpewing()
	{
		this.timeSinceLastBullet = 0f;
		this.timeSinceLastPathChange = 0f;
		if (this.gc.serverPlayer)
		{
			this.Networkstate = 1;
		}
		if (this.gc.serverPlayer)
		{
			List<Collider2D> list = this.dangerHelper.danger.colliderList;
			for (int i = 0; i < list.Count; i++)
			{
				Collider2D collider2D = list[i];
				if (collider2D != null && collider2D.CompareTag("AgentSprite"))
				{
					Agent agent = collider2D.GetComponent<ObjectSprite>().agent;
					agent.pathfindingAI.rePath = true;
				}
			}
		}
	}

	public void ToggleFunctional()
	{
		if (this.functional)
		{
			this.MakeNonFunctional(null);
		}
		else
		{
			this.MakeFunctional();
		}
	}

	/// <summary>
	/// SwitchOn, and so the wall search, runs only if the flag is still false after the base call.
	/// </summary>
	public override void MakeFunctional()
	{
		base.MakeFunctional();
		if (!this.functional)
		{
			this.Networkfunctional = true;
			this.SwitchOn();
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.SwitchOff();
		}
	}

	/// <summary>
	/// Fades the sound on every side. Only the server, and only when a danger object exists, frees
	/// agents in it from temporary no-move and run, zeroes its penalty, refreshes tile penalties
	/// and destroys it.
	/// </summary>
	public void SwitchOff()
	{
		this.gc.audioHandler.Fade(this, "WaterFire");
		if (this.gc.serverPlayer && this.dangerHelper.danger != null)
		{
			List<Collider2D> list = this.dangerHelper.danger.colliderList;
			for (int i = 0; i < list.Count; i++)
			{
				Collider2D collider2D = list[i];
				if (collider2D != null && collider2D.CompareTag("AgentSprite"))
				{
					Agent agent = collider2D.GetComponent<ObjectSprite>().agent;
					agent.SetTempDontMove(false);
					agent.SetTempRun(false, 0f);
				}
			}
			this.dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
			this.dangerHelper.danger.GetComponent<GraphUpdateScene>().Apply();
			this.gc.tileInfo.RefreshPenalties(this.dangerHelper.danger.tr.position);
			this.dangerHelper.danger.DestroyMe(false);
		}
	}

	public void SwitchOn()
	{
		this.SetupDangerStart();
	}

	public override void ObjectUpdate()
	{
		// Sprays only while not destroyed, functional and broken (state 1).
		if (!this.destroyed && !this.destroying && this.functional && this.state == 1)
		{
			this.timeSinceLastBullet -= Time.deltaTime;
			this.timeSinceLastPathChange -= Time.deltaTime;
			if (this.timeSinceLastBullet <= 0f && this.activeObject)
			{
				// One water bullet every 0.05 s, about every third frame at 60 fps, each started
				// 0.16 ahead along the spray angle.
				this.timeSinceLastBullet = 0.05f;
				Bullet bullet = this.gc.spawnerMain.SpawnBullet(this.tr.position, bulletStatus.Water, this);
				float z = 0f;
				string text = this.direction;
				if (text != null)
				{
					switch (text)
					{
					case "N":
						z = 0f;
						break;
					case "NW":
						z = 45f;
						break;
					case "W":
						z = 90f;
						break;
					case "SW":
						z = 135f;
						break;
					case "S":
						z = 180f;
						break;
					case "SE":
						z = 225f;
						break;
					case "E":
						z = 270f;
						break;
					case "NE":
						z = 315f;
						break;
					}
				}
				bullet.tr.rotation = Quaternion.Euler(0f, 0f, z);
				bullet.movement.MoveForwardTransform(0.16f);
				this.gc.audioHandler.Play(this, "WaterFire");
				base.StartCoroutine(this.StartedWater(bullet));
			}
			// On the server the path-change timer is rewound to 0.2 s each time it runs out.
			if (this.gc.serverPlayer && this.timeSinceLastPathChange <= 0f)
			{
				this.timeSinceLastPathChange = 0.2f;
			}
		}
	}

	/// <summary>
	/// A full sync writes state after the base data. A delta writes the dirty mask, then state when
	/// bit 1048576 is set; the mask is written even if unchanged. The order must match
	/// OnDeserialize exactly.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)this.state);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576U) != 0U)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32((uint)this.state);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	/// <summary>
	/// Reads fields in the same order OnSerialize wrote them, updating state only when bit 1048576
	/// is set in the mask.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.state = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.state = (int)reader.ReadPackedUInt32();
		}
	}

	/// <summary>
	/// Assigning through this property marks bit 1048576 dirty via SetSyncVar so the change
	/// replicates; writing state directly does not.
	/// </summary>
	public int Networkstate
	{
		get
		{
			return this.state;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.state, 1048576U);
		}
	}

	/// <summary>
	/// 0 means intact and able to break; 1 means broken and spraying.
	/// </summary>
	[SyncVar]
	public int state;

	public float timeSinceLastBullet;

	public float timeSinceLastWaterSpewed;

	public float timeSinceLastPathChange;

	private string movementDirection;

	public Vector3 originalPosition;

	public bool agentsCanMove;

	/// <summary>
	/// Null means the spray lane uses the default length of 6.
	/// </summary>
	private GameObject myBlocker;

	private bool foundWall;

	private int stepCount;
}
