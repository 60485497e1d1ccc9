/*
 * Turns a placed object into a one-shot moving hazard. After an operation from afar, pressing
 * "RefrigeratorRun" makes it slide in its facing direction, break weak walls and objects, and
 * damage and knock back items and agents, until it meets something it cannot break and destroys
 * itself. The server applies the run and tells clients through the "RefrigeratorRunClients" object
 * action, and the synced running flag reaches late-starting instances. ObjectUpdate moves the
 * object, the collision overrides feed MyCollision, and a static list briefly blocks repeat hits
 * on the same agent.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;


public class SecurityBot : ObjectReal
{

	/// <summary>
	/// Serialized under dirty bit 1048576 (bit 20). Assignments in this class write the field
	/// directly; the Networkrunning setter is what flags the bit.
	/// </summary>
	[SyncVar]
	private bool running;

	/// <summary>
	/// Seconds spent running, added in ObjectUpdate. MyCollision ignores stop hits and object hits
	/// until this passes 0.1, so contacts at the starting spot do nothing.
	/// </summary>
	private float timeRunning;
	/// <summary>
	/// Credited when the object destroys itself. It is set only in the server branch of
	/// RefrigeratorRun.
	/// </summary>
	private Agent myCauserAgent;

	/// <summary>
	/// Static, so every instance shares it. SetVars replaces it with a new list on each Awake and
	/// RecycleAwake.
	/// </summary>
	public static List<Agent> recentlyHitAgents;

	public Collider2D movingObjectItemCollider;
	public Rigidbody2D movingObjectItemColliderRb;

	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		chestMoneyTier = 1;
		chestReal = true;
		noLight = true;
		shiftAmountN = 0.36f;
		shiftAmountEW = 0.2f;
		damageThreshold = 30;
		chestType = "Steal";
		hackable = true;
		pickUppable = true;
		customShadow = true; 
		if (gc.levelType == "HomeBase")
		{
			interactable = false;
		}
		itemObjectStatusEffect = "Frozen";
		recentlyHitAgents = new List<Agent>();
		hasUpdate = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();

		running = false;
		timeRunning = 0;
		myCauserAgent = null;

		StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();

		// Needs a child named "MovingObjectItemCollider" with a BoxCollider2D; without it this
		// line throws.
		movingObjectItemCollider = tr.Find("MovingObjectItemCollider").GetComponent<BoxCollider2D>();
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

		// If the flag was already true, for example from initial deserialization, the running
		// setup is applied here so this instance moves as well.
		if (running)
		{
			RefrigeratorRunClients();
		}
	}

	//--- Interaction ---
	public override void Interact(Agent agent)
	{
		base.Interact(agent);

		ShowChest();
	}
	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);

		if (!isBroken())
		{
			// Broken objects skip the 2-second operation. When it finishes, FinishedOperating
			// shows the buttons only if the interaction was from afar.
			StartCoroutine(Operating(interactingAgent, interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}
	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);

		if (functional)
		{
			functional = false;
		}
	}
	public override void FinishedOperating()
	{
		if (interactingAgent.interactionHelper.interactingFar)
		{
			ShowObjectButtons();
		}
	}


	//--- Buttons ---
	public override void DetermineButtons()
	{
		base.DetermineButtons();
		buttons.Add("RefrigeratorRun");
	}
	public override void PressedButton(string buttonText)
	{
		base.PressedButton(buttonText);

		switch (buttonText)
		{
		case "RefrigeratorRun":
			// The run is requested before the interaction is closed. Every button ends the
			// interaction.
			RefrigeratorRun(interactingAgent);

			StopInteraction();
			break;

		default:
			StopInteraction();
			break;
		}
	}
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);


		// The flag is cleared after every call, so a suppression covers only one action.
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "RefrigeratorRun":
				RefrigeratorRun(causerAgent);
				break;

			case "RefrigeratorRunClients":
				RefrigeratorRunClients();
				break;
			}
		}

		noMoreObjectActions = false;
	}

	public void RefrigeratorRun(Agent causerAgent)
	{
		// The server applies the full running state and broadcasts it. A client only locks
		// interaction locally and sends "RefrigeratorRun", which ObjectAction routes back into
		// this method.
		if (gc.serverPlayer)
		{
			myCauserAgent = causerAgent;
			interactable = false;
			hackable = false;
			hazardDamage = 5;
			damageThreshold = 30;
			movingObject = true;
			damageOnTouch = true;
			go.isStatic = false;
			objectCollider.isTrigger = true;
			go.layer = 23;
			noBrokenSprite = true;
			running = true;
			causerAgent.objectMult.ObjectAction(objectNetID, "RefrigeratorRunClients");
		}
		else
		{
			interactable = false;
			hackable = false;

			causerAgent.objectMult.ObjectAction(objectNetID, "RefrigeratorRun");
		}
	}

	public void RefrigeratorRunClients()
	{
		interactable = false;
		hackable = false;
		hazardDamage = 5;
		damageThreshold = 30;
		movingObject = true;
		damageOnTouch = true;
		go.isStatic = false;
		objectCollider.isTrigger = true;
		go.layer = 23;
		noBrokenSprite = true;
		running = true;
		// The server branch above does not call SimulateRb itself.
		SimulateRb(true, true);
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);

		if (movingObject)
		{
			MyCollision(collidingObject);
		}
	}

	public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideWall(collidingObject, isTrigger);

		if (movingObject)
		{
			TileData tileInfo = gc.tileInfo.GetTileData(collidingObject.transform.position);

			// Normal and Wood walls are destroyed and the run continues. Any other material is
			// handled as a stop hit by passing null to MyCollision.
			if (tileInfo.wallMaterial == wallMaterialType.Normal || tileInfo.wallMaterial == wallMaterialType.Wood)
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
		// Null stands for an unbreakable wall, so the object ends its run once it has moved for
		// more than 0.1 s.
		if (collidingObject == null)
		{
			if (timeRunning > 0.1f)
			{
				running = false;
				DestroyMeGeneric(this, myCauserAgent);
			}
		}
		else if (collidingObject.CompareTag("ObjectReal"))
		{
			bool objectBroke = true;
			ObjectReal realObject = (ObjectReal)collidingObject;

			// Only the server resolves object hits.
			if (!gc.serverPlayer)
			{
				return;
			}

			//If we're able to destroy the object
			if (!realObject.notRealObject && timeRunning > 0.1f)
			{


				// Objects on the floor get the collision passed on to them instead of being judged
				// here.
				if (realObject.OnFloor)
				{
					//Let's try hitting the object
					realObject.ObjectCollide(this, false);
				}
				else
				{
					if (realObject.cantBeDestroyed)
					{
						objectBroke = false;
					}
					else if (realObject.damageThreshold >= 30 && !realObject.damageAccumulates && collidingObject.objectName != "Window")
					{
						objectBroke = false;
					}
					if (objectBroke)
					{
						//Destroys like normal
						realObject.DestroyMeGeneric(this, null);
					}
					else
					{
						running = false;
						DestroyMeGeneric(this, myCauserAgent);
					}
				}


			}
		}
		else if (collidingObject.CompareTag("Item"))
		{
			Item myItem = (Item)collidingObject;

			if (!gc.serverPlayer)
			{
				return;
			}

			myItem.Damage(this);
			myItem.movement.KnockBack(gameObject, 200f, this);
			gc.audioHandler.Play(myItem, "BulletHitWall");
		}
		else if (collidingObject.CompareTag("Agent"))
		{
			Agent myAgent = (Agent)collidingObject;

			// The server handles NPCs and its own local player, and each client handles only its
			// own local player. This way an agent is not hit by two machines.
			if (gc.serverPlayer)
			{
				if (myAgent.isPlayer > 0 && !myAgent.localPlayer)
				{
					return;
				}
			}
			else if (!myAgent.localPlayer)
			{
				return;
			}
			
			// Each agent can be hit at most once per 0.1 s.
			if (recentlyHitAgents.Contains(myAgent))
			{
				return;
			}

			if (!myAgent.objectAgent && !myAgent.disappeared && !myAgent.ghost)
			{
				myAgent.Damage(this);
				myAgent.movement.KnockBack(gameObject, 200f, this);
				gc.audioHandler.Play(myAgent, "MeleeHitAgentLarge");
				StartCoroutine(RecentlyHit(myAgent));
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

		// A single hit must reach the threshold, 30 when set up; this method does not add hits
		// together.
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	public override void DestroyMe()
	{
		base.DestroyMe();

		// Physics stays off after destruction.
		SimulateRb(false, true);
	}

	public override void SimulateRb(bool isSimulated, bool changeStatus)
	{
		if (changeStatus)
		{
			simulatedRb = isSimulated;
		}

		// The child collider body follows isSimulated. The main and sprite bodies instead follow
		// whether the object is active and not destroying or destroyed.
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
			Vector2 directionToMove = new Vector2(0f, 0f);
			// Any direction other than N, S, E or W leaves a zero vector. The object then stays
			// still while timeRunning still grows.
			switch (direction)
			{
			case "N":
				directionToMove += Vector2.up;
				break;

			case "S":
				directionToMove -= Vector2.up;
				break;

			case "E":
				directionToMove += Vector2.right;
				break;

			case "W":
				directionToMove -= Vector2.right;
				break;
			}
			tr.Translate(directionToMove * Time.deltaTime * 6f);
			// Depth z is set to -2 + y/1000, so y = 10 gives z = -1.99.
			tr.position = new Vector3(tr.position.x, tr.position.y, -2f + (tr.position.y * 100f / 100000f));

			timeRunning += Time.deltaTime;
		}
	}

	private void UNetVersion()
	{}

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
		bool dirty = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(running);
			return true;
		}
		// The dirty mask is written even when this bit is clear, so OnDeserialize can always read
		// one packed uint first.
		bool writeTheDirtyBits = false;
		if ((syncVarDirtyBits & 1048576u) != 0u)
		{
			if (!writeTheDirtyBits)
			{
				writer.WritePackedUInt32(syncVarDirtyBits);
				writeTheDirtyBits = true;
			}
			writer.Write(running);
		}
		if (!writeTheDirtyBits)
		{
			writer.WritePackedUInt32(syncVarDirtyBits);
		}
		return writeTheDirtyBits | dirty;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			running = reader.ReadBoolean();
			return;
		}
		// Mirrors OnSerialize: an initial state holds the bare bool, and updates hold the mask
		// followed by the bool only when bit 1048576 is set.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			running = reader.ReadBoolean();
		}
	}
}
