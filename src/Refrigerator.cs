/*
 * Implements a lootable refrigerator that, once "RefrigeratorRun" is chosen after a far hacking
 * bar, becomes a moving hazard sliding in its facing direction. As it moves it breaks normal or
 * wooden walls, destroys weaker objects, and damages and knocks back agents and items, and it
 * destroys itself when it hits something it cannot break. The server applies the running state,
 * sets the synced running flag, and broadcasts "RefrigeratorRunClients", which makes peers apply
 * the same flags and start physics; a client only locks interaction and forwards the request.
 * Movement and collision handling depend on running, movingObject and timeRunning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;
using Rewired;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SocialPlatforms.Impl;

[Serializable]
public class Refrigerator : ObjectReal
{
	//set by server
	[SyncVar]
	private bool running;

	//local vars
	private float timeRunning;
	/// <summary>
	/// The agent who started the run, passed as the causer when the refrigerator destroys itself.
	/// </summary>
	private Agent myCauserAgent;	
	/// <summary>
	/// This list is static, so it is shared by every refrigerator, and each call to SetVars on any
	/// refrigerator replaces it with an empty list.
	/// </summary>
	public static List<Agent> recentlyHitAgents;
	public Collider2D movingObjectItemCollider;
	/// <summary>
	/// The child collider's rigidbody has its simulated flag set directly by SimulateRb.
	/// </summary>
	public Rigidbody2D movingObjectItemColliderRb;

	public Refrigerator()
	{
	}

	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		chestMoneyTier = 1;
		chestReal = true;
		NetworknoLight = true;
		shiftAmountN = 0.36f;
		shiftAmountEW = 0.2f;
		NetworkdamageThreshold = 30;
		chestType = "Steal";
		Networkhackable = true;
		pickUppable = true;
		customShadow = true;
		// In the HomeBase level the refrigerator cannot be interacted with.
		if (gc.levelType == "HomeBase")
		{
			Networkinteractable = false;
		}
		itemObjectStatusEffect = "Frozen";
		recentlyHitAgents = new List<Agent>();
		hasUpdate = true;
		breakForAthleteQuest = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Recycling stops the run, clears the run timer, and restores the layer value that a run
		// changes to 23.
		Networkrunning = false;
		timeRunning = 0f;
		myCauserAgent = null;
		go.layer = 21;
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
		// A child named MovingObjectItemCollider with a BoxCollider2D is required; without one,
		// the GetComponent calls throw.
		movingObjectItemCollider = tr.transform.Find("MovingObjectItemCollider").GetComponent<BoxCollider2D>();
		movingObjectItemColliderRb = movingObjectItemCollider.GetComponent<Rigidbody2D>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	protected override void Start()
	{
		base.Start();
		// An instance that starts with running already true applies the run setup and physics
		// locally.
		if (running)
		{
			RefrigeratorRunClients();
		}
	}

	public override void Interact(Agent agent)
	{
		//Called from ObjectMasterBase
		base.Interact(agent);
		// The chest opens without the broken check that the hacking path uses.
		ShowChest();
	}

	public override void InteractFar(Agent agent)
	{
		//Called from ObjectMasterBase
		base.InteractFar(agent);
		if (!isBroken())
		{
			StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		//Called from ObjectMasterBase
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
		}
	}

	//Called from ObjectReal
	public override void FinishedOperating()
	{
		//Finished the operating bar, for the server and the local player
		if (interactingAgent.interactionHelper.interactingFar)
		{
			// A finished far hacking bar shows the buttons, which DetermineButtons fills with
			// RefrigeratorRun.
			ShowObjectButtons();
		}
	}

	public override void DetermineButtons()
	{
		//Called from ObjectReal
		base.DetermineButtons();
		//regular
		buttons.Add("RefrigeratorRun");
	}

	public override void PressedButton(string buttonText)
	{
		//Called from ObjectReal
		//cancel button
		base.PressedButton(buttonText);
		//regular buttons
		switch (buttonText)
		{
			case "RefrigeratorRun":
				{
					RefrigeratorRun(interactingAgent);
					StopInteraction();
					break;
				}

			default:
				{
					StopInteraction();
					break;
				}
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		//Networking function that is called for the server and/or local player after ObjectMultiplayer.ObjectAction is called (for online games)
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{

				case "RefrigeratorRun":
					{
						// The server path receives a run request that a client has forwarded.
						RefrigeratorRun(causerAgent);
						break;
					}

				case "RefrigeratorRunClients":
					{
						RefrigeratorRunClients();
						break;
					}
			}
		}
		noMoreObjectActions = false;
	}

	/// <summary>
	/// The server sets every running flag itself and then broadcasts RefrigeratorRunClients so that
	/// peers match it. A client only disables interaction and hacking locally, so the button cannot
	/// be pressed twice, and then asks the server.
	/// </summary>
	public void RefrigeratorRun(Agent causerAgent)
	{
		//The structural part of running, used by both client and server parts of a function
		if (gc.serverPlayer)
		{
			//server save
			myCauserAgent = causerAgent;
			Networkinteractable = false;
			Networkhackable = false;
			NetworkhazardDamage = 5;
			NetworkdamageThreshold = 30;
			movingObject = true;
			damageOnTouch = true;
			go.isStatic = false;
			objectCollider.isTrigger = true;
			go.layer = 23;
			noBrokenSprite = true;
			Networkrunning = true;
			collidersDontDisappear = true;
			causerAgent.objectMult.ObjectAction(objectNetID, "RefrigeratorRunClients");
		}
		else
		{
			//local save
			Networkinteractable = false;
			Networkhackable = false;
			causerAgent.objectMult.ObjectAction(objectNetID, "RefrigeratorRun");
		}
	}

	public void RefrigeratorRunClients()
	{
		Networkinteractable = false;
		Networkhackable = false;
		NetworkhazardDamage = 5;
		NetworkdamageThreshold = 30;
		movingObject = true;
		damageOnTouch = true;
		go.isStatic = false;
		objectCollider.isTrigger = true;
		go.layer = 23;
		noBrokenSprite = true;
		Networkrunning = true;
		collidersDontDisappear = true;
		// Unlike the server branch of RefrigeratorRun, this starts physics and records simulatedRb
		// as true.
		SimulateRb(true, true);
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		//Called from ObjectMasterBase
		base.ObjectCollide(collidingObject, isTrigger);
		//regular code
		if (movingObject)
		{
			MyCollision(collidingObject);
		}
	}

	public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
		//Called from ObjectMasterBase
		base.ObjectCollideWall(collidingObject, isTrigger);
		//regular code
		if (movingObject)
		{
			TileData tileData = gc.tileInfo.GetTileData(collidingObject.transform.position);
			// Normal and wooden walls are destroyed while the run continues. Any other wall
			// material is treated like an unbreakable hit through MyCollision(null), which ends
			// the run.
			if (tileData.wallMaterial == wallMaterialType.Normal || tileData.wallMaterial == wallMaterialType.Wood)
			{
				gc.tileInfo.DestroyWallTileAtPosition(collidingObject.transform.position.x, collidingObject.transform.position.y, true, null);
				gc.audioHandler.Play(this, "WallDestroy");
				gc.spawnerMain.SpawnNoise(tr.position, 2f, this, "Normal", null);
			}
			else
			{
				MyCollision(null);
			}
		}
	}

	public void MyCollision(PlayfieldObject collidingObject)
	{
		if (collidingObject == null)
		{
			//ground
			if (timeRunning > 0.1f)
			{
				Networkrunning = false;
				DestroyMeGeneric(this, myCauserAgent);
			}
		}
		else if (collidingObject.CompareTag("ObjectReal"))
		{
			bool flag2 = true;
			ObjectReal objectReal = (ObjectReal)collidingObject;
			// Only the server resolves collisions with objects.
			if (!gc.serverPlayer)
			{
				return;
			}
			if (!objectReal.notRealObject)
			{
				if (timeRunning > 0.1f)
				{
					// Floor objects receive the collision themselves and do not stop the run.
					if (objectReal.OnFloor)
					{
						objectReal.ObjectCollide(this, false);
						return;
					}
					if (objectReal.cantBeDestroyed)
					{
						flag2 = false;
					}
					else if (objectReal.damageThreshold >= 30 && !objectReal.damageAccumulates && collidingObject.objectName != "Window")
					{
						flag2 = false;
					}
					if (flag2)
					{
						objectReal.DestroyMeGeneric(this, null);
						return;
					}
					// Clearing running before self-destruction makes ObjectUpdate stop moving the
					// refrigerator.
					Networkrunning = false;
					DestroyMeGeneric(this, myCauserAgent);
				}
			}
		}
		else if (collidingObject.CompareTag("Item"))
		{
			Item item = (Item)collidingObject;
			if (!gc.serverPlayer)
			{
				return;
			}
			item.Damage(this);
			item.movement.KnockBack(base.gameObject, 200f, this);
			gc.audioHandler.Play(item, "BulletHitWall");
		}
		else if (collidingObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)collidingObject;
			// The server skips player agents that are not local, and a client handles only its own
			// local player. This means each player is hit on their own machine and other agents
			// are hit on the server.
			if (gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer)
			{
				return;
			}
			if (!gc.serverPlayer && !agent.localPlayer)
			{
				return;
			}
			// Any agent hit by any refrigerator during the last 0.1 s is skipped, so one contact
			// is not counted on several frames.
			if (recentlyHitAgents.Contains(agent))
			{
				return;
			}
			// Object agents, disappeared agents and ghosts take no damage or knockback.
			if (!agent.objectAgent && !agent.disappeared && !agent.ghost)
			{
				agent.Damage(this);
				agent.movement.KnockBack(base.gameObject, 200f, this);
				gc.audioHandler.Play(agent, "MeleeHitAgentLarge");
				StartCoroutine(RecentlyHit(agent));
			}
		}
	}

	private IEnumerator RecentlyHit(Agent myAgent)
	{
		recentlyHitAgents.Add(myAgent);
		yield return new WaitForSeconds(0.1f);
		// Removes the agent after 0.1 s, making it hittable again.
		recentlyHitAgents.Remove(myAgent);
		yield break;
	}

	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		//Called from ObjectMasterBase
		base.DamagedObject(damagerObject, damageAmount);
		//regular code
		if (damageAmount >= damageThreshold)
		{
			// A single hit of 30 or more destroys the refrigerator, since the threshold is 30 both
			// in SetVars and during a run.
			DestroyMe(damagerObject);
		}
	}

	/// <summary>
	/// Destruction turns off the child collider's physics and records simulatedRb as false.
	/// </summary>
	public override void DestroyMe()
	{
		//Called from ObjectMasterBase
		base.DestroyMe();
		//regular
		SimulateRb(false, true);
	}

	/// <summary>
	/// Only the child collider's rigidbody follows isSimulated. The two other rigidbodies stay
	/// simulated whenever the object is active and neither destroying nor destroyed, and
	/// changeStatus only decides whether simulatedRb records the new value.
	/// </summary>
	public override void SimulateRb(bool isSimulated, bool changeStatus)
	{
		//Called from ObjectMaster
		if (changeStatus)
		{
			simulatedRb = isSimulated;
		}
		movingObjectItemColliderRb.simulated = isSimulated;
		if (!isSimulated)
		{
			rb.Sleep();
			movingObjectItemColliderRb.Sleep();
		}
		if (activeObject && !destroying && !destroyed)
		{
			if (rb != null)
			{
				rb.simulated = true;
			}
			objectSprite.rb.simulated = true;
		}
		else
		{
			rb.simulated = false;
			objectSprite.rb.simulated = false;
			objectSprite.rb.Sleep();
		}
	}

	public override void ObjectUpdate()
	{
		if (running && !destroyed)
		{
			// Directions N, S, E and W map to unit vectors, and any other or null direction gives
			// zero movement while timeRunning still grows.
			Vector2 a = new Vector2(0f, 0f);
			string text = direction;
			if (text != null)
			{
				if (!(text == "N"))
				{
					if (!(text == "S"))
					{
						if (!(text == "E"))
						{
							if (text == "W")
							{
								a -= Vector2.right;
							}
						}
						else
						{
							a += Vector2.right;
						}
					}
					else
					{
						a -= Vector2.up;
					}
				}
				else
				{
					a += Vector2.up;
				}
			}
			// Moves at 6 units per second, which is 0.1 per frame at 60 fps.
			tr.Translate(a * Time.deltaTime * 6f);
			// Sets depth from height as z = -2 + y / 1000; for example, y = 5 gives z = -1.995.
			tr.position = new Vector3(tr.position.x, tr.position.y, -2f + tr.position.y * 100f / 100000f);
			// MyCollision uses timeRunning to ignore stops during the first 0.1 s.
			timeRunning += Time.deltaTime;
		}
	}

	//Server Functions

	private void UNetVersion()
	{
	}
	
	/// <summary>
	/// The setter updates running through SetSyncVar with dirty bit 1048576 (1 &lt;&lt; 20), the
	/// same bit that OnSerialize and OnDeserialize test.
	/// </summary>
	public bool Networkrunning
	{
		get
		{
			return running;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref running, 1048576u);
		}
	}
	
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		//Called on Server
		bool flag;
		bool flag2 = base.OnSerialize(writer, forceAll);
		// A full write always sends running, without a dirty mask.
		if (forceAll)
		{
			writer.Write(running);
			return true;
		}
		flag = false;
		// A delta write sends the dirty mask once, then running only if its bit is set; the mask
		// is still written when nothing here is dirty.
		if ((syncVarDirtyBits & 1048576u) != 0u)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				flag = true;
			}
			writer.Write(running);
		}
		if (!flag)
		{
			writer.WritePackedUInt32(syncVarDirtyBits);
		}
		// True when running was written or the base class wrote data.
		return flag || flag2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		//Called on Client
		base.OnDeserialize(reader, initialState);
		// Mirrors the forceAll branch by reading a single bool.
		if (initialState)
		{
			running = reader.ReadBoolean();
			return;
		}
		// Reads the mask, then reads running only if its bit is set, so the read order must match
		// OnSerialize.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			running = reader.ReadBoolean();
		}
	}

}
