using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using UnityEngine.Networking;
using Pathfinding;
using Rewired;
using tk2dRuntime.TileMap;

/// <summary>
/// Snaps at the nearest eligible agent in range, and damages agents its head touches during a short
/// window after each bite.
/// </summary>
public class KillerPlant : ObjectReal
{
	/// <summary>
	/// Static, so every plant shares it. An agent stays listed for 0.1 seconds after a bite so that
	/// repeated stay callbacks hit it only once.
	/// </summary>
	public static List<Agent> recentlyHitAgents;
	public bool snapping;
	public Transform plantHeadContainer;
	public tk2dSprite plantHeadSprite;
	Animator plantHeadAnimator;

	Movement movement;

	public bool justBit;

	public Agent snappingAtAgent;
	public bool didBiteAgent;

	//============================
	// Set Vars
	//============================
	public void SetVars()
	{
		//we cant do what we want to the content of the sync lists on the networked objectreal here, because those all get gobbled up by the sync lists
		//syncList doesn't send updates when content is loaded before the list is set

		Networkinteractable = false;
		noInterest = true;
		NetworkdamageThreshold = 30;
		NetworkhazardDamage = 10;

		pickUppable = (false);
		customShadow = (true);
		
		recentlyHitAgents = new List<Agent>();

		usingObjectColliderChild = true;
		dangerousAttackable = true;
		specialDamageSound = "BulletHitAgent";


		needsObjectCollideStay = true;

		gc.extraObjectSprites.Add(plantHeadContainer.Find("ExtraSprite").GetComponent<ObjectSprite>());

		// Scans for targets every 0.1 seconds. RevertAllVars cancels this, so a recycled plant
		// runs only the one that SetVars starts again.
		InvokeRepeating("PlantUpdate", 0.01f, 0.1f);

		StartCoroutine(WaitForLoadCompleteEarly());
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();

		
		snapping = false;
		
		justBit = false;

		snappingAtAgent = null;

		CancelInvoke();
		StopAllCoroutines();
		
		//this fixes a bug with the texture not resetting on recycling
		plantHeadSprite.SetSprite("KillerPlantHead");
	}


	//============================
	// Awake
	//============================
	protected override void Awake()
	{
		base.Awake();

		pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
		plantHeadContainer = tr.Find("ExtraSpriteContainer").transform;

		objectCollider = plantHeadContainer.Find("ExtraSprite").GetComponent<BoxCollider2D>();
		originalBoxColliderSize = objectCollider.size;
		originalBoxColliderOffset = objectCollider.offset;
		originalBoxColliderActive = objectCollider.enabled;
		plantHeadSprite = objectCollider.GetComponent<tk2dSprite>();

		plantHeadAnimator = plantHeadContainer.GetComponent<Animator>();

		movement = tr.Find("VisionHelper").GetComponent<Movement>();


		extraSprites.Add(objectSprite);
		extraSprites.Add(plantHeadContainer.Find("ExtraSprite").GetComponent<ObjectSprite>());

		SetVars();

	}

	//this is called when objects are recycled on both client and server
	//since we cant network Awake into recycling, both server and client must call the recycle functions immediately
	public override void RecycleAwake()
	{
		base.RecycleAwake();
		extraSprites.Add(objectSprite);
		extraSprites.Add(plantHeadContainer.Find("ExtraSprite").GetComponent<ObjectSprite>());

		SetVars();
	}

	IEnumerator WaitForLoadCompleteEarly()
	{
		while (!gc.loadCompleteEarly)
		{
			yield return null;
		}

		//updates the graphupdatescene here, which is after the level builds
		//The pathinghelper depends on SetTileOwner being called (its in the sceneBlocker)
		pathingHelper.GetComponent<GraphUpdateScene>().setTag = 11;
		pathingHelper.GetComponent<GraphUpdateScene>().Apply();
	}

	public void PlantUpdate()
	{
		if (gc.loadComplete && activeObject && !snapping  && !destroying && !destroyed)
		{

			//look for agents in a given range
			float lowestDistance = 9999;
			Agent snappingTarget = null;

			for (int i = 0; i < gc.agentList.Count; i++)
			{
				Agent checkAgent = gc.agentList[i];

				//only do this if the agent is active, in multiplayer check if the agent is not our player
				if (checkAgent.brain.active && !checkAgent.disappeared && !checkAgent.objectAgent && !checkAgent.ghost)
				{
					// The server targets non-player agents and its own local players, and a client
					// targets only its local players, so each agent is targeted by the machine
					// that owns it.
					if (!gc.serverPlayer || checkAgent.isPlayer == 0 || checkAgent.localPlayer)
					{
						if (gc.serverPlayer || checkAgent.localPlayer)
						{
							//check range
							float distance = Vector2.Distance(checkAgent.tr.position, tr.position);

							//if in range
							if (distance < 1.5f && distance < lowestDistance)
							{
								if (movement.HasLOSObject360(checkAgent) && movement.HasShotLineGlassWall(checkAgent, 0))
								{
									lowestDistance = distance;
									snappingTarget = checkAgent;
								}
							}
						}
					}
				}
			}

			//if we found a snapping target
			if (snappingTarget != null)
			{
				// This is set only on the local path. A snap received through ObjectAction leaves
				// it null, so that machine plays the "Other" miss sound.
				snappingAtAgent = snappingTarget;
				Snap(snappingTarget, true);
			}
		}
	}
	
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		
		Debug.Log(extraObject);
		
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
				case "Snap": Snap(extraObject, false); break;
			}
		}
		
		// A true value here skips the switch and is cleared for the next call.
		noMoreObjectActions = false;
	}
	
	public void Snap(PlayfieldObject snappingAtObject, bool isLocal)
	{
		// Only locally started snaps are sent over the network. The receiver calls Snap with
		// isLocal false, so the snap is not sent back.
		if (isLocal && gc.multiplayerMode)
		{
			gc.playerAgent.objectMult.ObjectAction(objectNetID, "Snap", snappingAtObject.objectNetID);
		}

		snapping = true;
		
		//snap
		Vector3 dir = snappingAtObject.tr.position - tr.position;
		dir.Normalize();

		// Points the head at the target. For example, a target straight above gives dir (0, 1) and
		// an angle of 90 degrees.
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		plantHeadContainer.rotation = Quaternion.Euler(0, 0, angle);
		plantHeadSprite.SetSprite("KillerPlantHeadBite");
		// Plays the snap at double speed. StopSnap restores speed 1.
		plantHeadAnimator.speed = 2f;
		plantHeadAnimator.Play("PlantSnap", 0, 0);
	}

	public void StopSnap()
	{
		plantHeadContainer.transform.rotation = Quaternion.identity;
		snapping = false;
		if (!destroyed && !destroying)
		{
			plantHeadSprite.SetSprite("KillerPlantHead");
		}
		plantHeadAnimator.speed = 1.0f;
		plantHeadAnimator.Play("PlantNormal");
		snappingAtAgent = null;
	}

	public void Bite()
	{
		if (!destroyed && !destroying)
		{
			plantHeadSprite.SetSprite("KillerPlantHeadBite2");
			StartCoroutine(JustBit());
		}
	}

	public IEnumerator JustBit()
	{
		justBit = true;
		yield return null;
		// ObjectCollideStay damages agents only while justBit is true, so this two-frame wait is
		// the bite's hit window.
		yield return null; //wait 2 frames for the colliders to be in the right spot
		// A miss sound plays only when nothing was bitten during the window.
		if (!didBiteAgent)
		{
			//isPlayer
			bool isPlayer = false;
			if (snappingAtAgent != null && snappingAtAgent.isPlayer != 0)
			{
				isPlayer = true;
			}

			if (isPlayer)
			{
				gc.audioHandler.Play(this, "KillerPlantSnap");
			}
			else
			{
				gc.audioHandler.Play(this, "KillerPlantSnapOther");
			}
		}
		
		justBit = false;
		didBiteAgent = false;
	}

	public override void ObjectCollideStay(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);


		if (justBit)
		{
			MyCollision(collidingObject);
		}
	}

	public void MyCollision(PlayfieldObject collidingObject)
	{
		if (collidingObject.CompareTag("Agent"))
		{
			Agent otherAgent = (Agent)collidingObject;

			// Skips an agent that was already damaged within the last 0.1 seconds.
			if (recentlyHitAgents.Contains(otherAgent))
			{
				return;
			}

			//in multiplayer, we dont hit agents owned by others
			if (gc.serverPlayer && otherAgent.isPlayer > 0 && !otherAgent.localPlayer)
			{
				return;
			}
			if (!gc.serverPlayer && !otherAgent.localPlayer)
			{
				return;
			}

			if (!otherAgent.objectAgent && !otherAgent.disappeared && !otherAgent.ghost)
			{
				otherAgent.Damage(this);

				//we do this regardless, because damage doesnt kill us
				if (!otherAgent.bouncy)
				{
					otherAgent.movement.KnockBackSameForEveryone(gameObject, 100f, this);
				}

				gc.audioHandler.Play(otherAgent, "KillerPlantBite");
				didBiteAgent = true;

				StartCoroutine(RecentlyHit(otherAgent));
			}
		}
	}

	IEnumerator RecentlyHit(Agent myAgent)
	{
		recentlyHitAgents.Add(myAgent);
		yield return new WaitForSeconds(0.1f);
		recentlyHitAgents.Remove(myAgent);
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);

		// A hit that reaches the threshold (30) destroys the plant. A smaller hit during a snap
		// restarts the snap animation from its first frame.
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
		else if (snapping)
		{
			plantHeadSprite.SetSprite("KillerPlantHeadBite");
			plantHeadAnimator.speed = 2f;
			plantHeadAnimator.Play("PlantSnap", 0, 0);
		}
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		base.DestroyMe(damagerObject);
	}

	void UNetVersion()
	{
	}
	/// <summary>
	/// Adds no sync vars of its own and reports only the base dirty state.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
		bool m_DirtyObject = false;
		bool rv = base.OnSerialize(writer, forceAll);
		return false || m_DirtyObject || rv;
    }
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
		base.OnDeserialize(reader, initialState);
    }
}
