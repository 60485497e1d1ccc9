/*
 * A wall-mounted trap that, when triggered, hides until a stroke starts and then drives a head and
 * coil in one compass direction until it reaches a wall, holds there, and pulls back. Setup is
 * split by role. The server finds the stopping point and the wall with FindFinalPosition and syncs
 * originalPosition, finalPosition and blockerPos. Clients later find the same wall from
 * blockerPos. ObjectUpdate runs the stroke as a state machine: Crush starts it, and StopCrushing
 * ends it once the head is home. On theme-1 levels the server repeats the stroke on a timer.
 * Clients mirror it through continuousState and also hold nearby agents in the danger zone.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Crusher : ObjectReal
{
	public Agent causerAgent;
	public bool crushing;
	/// <summary>
	/// Stroke phase: 0 is retracted, 1 is extending, 2 is holding at finalPosition, and 3 is
	/// retracting. ObjectUpdate advances it, and collision handling reads it.
	/// </summary>
	public int state;
	/// <summary>
	/// Seconds spent in the holding phase. It is reset to 0 on leaving state 2, so the next hold
	/// starts from 0.
	/// </summary>
	float stateTime;
	public Transform crusherCoil;
	public BoxCollider2D crusherCoilCollider;
	public MeshRenderer crusherCoilRenderer;
	public MeshRenderer shadowRenderer;
	public Collider2D movingObjectItemCollider;
	public Rigidbody2D movingObjectItemColliderRb;
	/// <summary>
	/// World units per second the head moves in states 1 and 3. SetVars sets it to 12.
	/// </summary>
	private float crushSpeed;
	public GameObject myBlocker;
	public bool continuous;
    [SyncVar]
	public Vector3 originalPosition;
	[SyncVar]
	public Vector3 finalPosition;
	[SyncVar]
	public Vector3 blockerPos;
	[SyncVar]
    public int continuousState;
    /// <summary>
    /// Local copy of the last continuousState a client acted on, so each change triggers only one
    /// Crush or StopCrushing.
    /// </summary>
    public int previousContinuousState;
	public float timeSinceLastPathChange;
	public bool agentsCanMove;
	/// <summary>
	/// Countdown in seconds used only by the server's continuous-mode agent handling in
	/// ObjectUpdate. Crush reloads it with state1Time and StopCrushing reloads it with state0Time.
	/// </summary>
	public float timeToNextstate;
	public float state0Time;
	public float state1Time;
	/// <summary>
	/// Number of 0.64-unit tile steps FindFinalPosition took before it found a wall. It also sizes
	/// the danger helper in StartLate.
	/// </summary>
	public int stepCount;
	public Vector3 crusherCoilOriginalPosition;
	/// <summary>
	/// World position of the danger helper, captured once in StartLate. The helper is a child of
	/// this transform, so ObjectUpdate puts it back here every frame of a stroke to keep it from
	/// moving with the head.
	/// </summary>
	public Vector3 dangerHelperPosition;

	/// <summary>
	/// Agents already damaged during the current stroke, so each one is hurt only once per stroke.
	/// StopCrushing clears the list.
	/// </summary>
	List<PlayfieldObject> myCollisionObjects = new List<PlayfieldObject>();

	/// <summary>
	/// Shared setup for a fresh and a recycled object. It fixes the trap's flags, starts the trap
	/// hidden and non-colliding, and records the coil's rest position.
	/// </summary>
	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		Networkinteractable = false;
		Networkhackable = true;
		noInterest = true;
		attachedToWall = true;
		noWreckage = true;
		NetworkfireProof = true;
		NetworknoLight = true;
		NetworkhazardDamage = 30;
		NetworkdamageThreshold = 300;
		NetworkdamageAccumulates = false;
		collidersDontDisappear = true;
		NetworkcantMakeFollowersAttack = true;

		agentsCanMove = true;

		timeToNextstate = state0Time;
		needsObjectCollideStay = true;
		objectCollider.enabled = false;
		movingObjectItemCollider.enabled = false;
		crusherCoil.GetComponent<BoxCollider2D>().enabled = false;
		go.isStatic = true;
		state = 0;
		state0Time = 3.5f;
		state1Time = 2;

		crusherCoilOriginalPosition = crusherCoil.transform.position;
		crushSpeed = 12;

		hasUpdate = true;
		powerBoxShutDown = true;
	}

	/// <summary>
	/// Clears per-instance state before the object is pooled for reuse. It also stops the
	/// coroutines, so a recycled trap does not keep crushing on the old loop.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		causerAgent = null;
		crushing = false;
		dangerHelperPosition = Vector3.zero;
		myCollisionObjects = new List<PlayfieldObject>();
		myBlocker = null;
		NetworkblockerPos = Vector3.zero;
		continuous = false;
        NetworkcontinuousState = 0;
        previousContinuousState = 0;
		timeSinceLastPathChange = 0;
		stepCount = 0;
		StopAllCoroutines();
	}

	/// <summary>
	/// Finds the child objects by name before SetVars, because SetVars disables their colliders and
	/// reads the coil position.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		movingObjectItemCollider = tr.Find("MovingObjectItemCollider").GetComponent<BoxCollider2D>();
		movingObjectItemColliderRb = movingObjectItemCollider.GetComponent<Rigidbody2D>();
		dangerHelper = tr.Find ("DangerHelper").GetComponent<PlayfieldObject>();
		pathingHelper = tr.Find ("PathingHelper").GetComponent<PlayfieldObject>();
		crusherCoil = tr.Find("CrusherCoil").transform;
		crusherCoilCollider = crusherCoil.GetComponent<BoxCollider2D>();
		crusherCoilRenderer = crusherCoil.transform.Find("CrusherCoilSprite").GetComponent<MeshRenderer>();
        SetVars();
	}

    public override void RecycleAwake()
    {
        base.RecycleAwake();
        SetVars();
    }

	protected override void Start()
	{
		base.Start();
		StartCoroutine(StartLate());
	}

	/// <summary>
	/// Waits until level setup has reached the startedSetupMore stage. Then the server computes and
	/// syncs the stroke endpoints, while a client starts looking up the wall from the synced
	/// blockerPos. Both roles then set up the sprite, colliders and danger helper for the facing,
	/// and hide the whole trap until a stroke begins.
	/// </summary>
	IEnumerator StartLate()
	{
		while (!gc.loadLevel.startedSetupMore)
		{
			yield return null;
		}
		if (!gc.serverPlayer)
		{
			StartCoroutine(FindBlockerAfterStart());
		}
		if (gc.serverPlayer)
		{
			NetworkoriginalPosition = tr.position;
			FindFinalPosition();
		}
		// The danger helper sits midway between the rest and end positions. For example, a rest
		// position at y 0 and an end at y 2.64 put it at y 1.32.
		dangerHelper.tr.position = new Vector3((originalPosition.x + finalPosition.x) / 2, (originalPosition.y + finalPosition.y) / 2, dangerHelper.tr.position.z);
		if (direction == "N" || direction == "S")
		{
			crusherCoil.GetComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.64f);
			crusherCoil.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
			objectCollider.size = new Vector2(0.64f, 0.64f);
			objectCollider.offset = new Vector2(0, 0);
			objectHitbox.size = new Vector2(0.64f, 0.64f);
			objectHitbox.offset = new Vector2(0, 0);
			// The helper is stretched along the travel axis by stepCount - 2. For example, a wall
			// found on step 5 gives a scale of 3.
			dangerHelper.tr.localScale = new Vector3(1, stepCount - 2, 1);
			crusherCoil.transform.localEulerAngles = Vector3.zero;
			ChangeSprite("Crusher");
		}
		else
		{
			crusherCoil.GetComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.64f);
			crusherCoil.GetComponent<BoxCollider2D>().offset = new Vector2(0, 0);
			objectCollider.size = new Vector2(0.64f, 0.64f);
			objectCollider.offset = new Vector2(0, 0);
			objectHitbox.size = new Vector2(0.64f, 0.64f);
			objectHitbox.offset = new Vector2(0, 0);
			dangerHelper.tr.localScale = new Vector3(stepCount - 2, 1, 1);
			// East and west traps turn the coil 90 degrees, so its local y axis runs along world
			// x. ObjectUpdate scales local y for every direction for this reason.
			crusherCoil.transform.localEulerAngles = new Vector3(0, 0, 90);
			if (direction == "E")
			{
				ChangeSprite("CrusherE");
			}
			else
			{
				ChangeSprite("CrusherW");
			}
		}
		dangerHelperPosition = dangerHelper.tr.position;
		// The coil is centred between the rest position and the head. Its z is 0.001 smaller than
		// the head's, which puts it in front.
		crusherCoil.position = new Vector3((originalPosition.x + tr.position.x) / 2, (originalPosition.y + tr.position.y) / 2, tr.position.z - 0.001f);
		objectCollider.enabled = false;
		movingObjectItemCollider.enabled = false;
		crusherCoil.GetComponent<BoxCollider2D>().enabled = false;
		objectSpriteNotActive = true;
		objectMeshRenderer.enabled = false;
		objectHitbox.enabled = false;
		crusherCoilRenderer.enabled = false;
		crusherCoilCollider.enabled = false;
		if (gc.challenges.Contains("LowHealth"))
		{
            NetworkhazardDamage = 20;
		}
		// Level theme 1 makes the trap fire on its own. ContinuousCrush starts on every peer, but
		// only the server sets the synced state and builds the permanent danger zone.
		if (gc.levelTheme == 1)
		{
			continuous = true;
            if (gc.serverPlayer)
            {
                NetworkcontinuousState = 1;
            }
			StartCoroutine(ContinuousCrush());
		}
		if (gc.serverPlayer && continuous)
		{
			SetupDanger();
		}
		StartCoroutine(GetShadowRenderer());
	}

	/// <summary>
	/// The shadow object may be created after Start, so this polls each frame until it exists and
	/// then hides it. Crush and StopCrushing also fetch the renderer themselves if it is still
	/// missing.
	/// </summary>
	IEnumerator GetShadowRenderer()
	{
		while (objectShadow == null)
		{
			yield return null;
		}
		shadowRenderer = objectShadow.GetComponent<MeshRenderer>();
		shadowRenderer.enabled = false;
	}

	/// <summary>
	/// Builds the permanent hazard for continuous mode. It needs myBlocker, which FindFinalPosition
	/// has already set on the server. Without a wall, the trap logs an error and removes itself.
	/// </summary>
	public void SetupDanger()
	{
		if (myBlocker == null)
		{
			Debug.LogError("Couldn't find Blocker for Crusher");
			RemoveMe();
			return;
		}
		Danger newDanger = gc.spawnerMain.SpawnDanger(dangerHelper, "FireSpewer", "Varied");
		if (direction == "N" || direction == "S")
		{
			// The pathing strip is 0.32 wide and spans from the trap to the wall, centred midway
			// between them. It is re-parented under the danger helper, and its collider is
			// switched off at the end of this method.
			pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(0.32f, Vector2.Distance(tr.position, myBlocker.transform.position));
			pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2);
		}
		else
		{
			pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position), 0.32f);
			pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2);
		}
		pathingHelper.transform.SetParent(dangerHelper.transform);
		if (direction == "N")
		{
			// The danger box is 3 wide across the lane and is trimmed at the wall end. For
			// example, with the trap at y 0 and the wall at y 3.2, the box is 2.88 long and
			// centred at 1.44, so it covers 0 to 2.88.
			newDanger.GetComponent<BoxCollider2D>().size = new Vector2(3, Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f);
			newDanger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2 - 0.16f);
		}
		else if (direction == "S")
		{
			// South trims 0.64 and shifts by +0.32. For example, with the trap at y 0 and the wall
			// at y -3.2, the box is 2.56 long and centred at -1.28, so it covers -2.56 to 0.
			newDanger.GetComponent<BoxCollider2D>().size = new Vector2(3, Vector2.Distance(tr.position, myBlocker.transform.position) - 0.64f);
			newDanger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2 + 0.32f);
		}
		else if (direction == "E")
		{
			newDanger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f, 3);
			newDanger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2 - 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2);
		}
		else if (direction == "W")
		{
			newDanger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f, 3);
			newDanger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2 + 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2);
		}
		objectCollider.offset = new Vector2(0, -0.06f);
		UpdateDanger();
		newDanger.noFlee = true;
		pathingHelper.GetComponent<BoxCollider2D>().enabled = false;
		newDanger.curPosition = newDanger.tr.position;
	}

	/// <summary>
	/// On the server, this waits a random 0 to 0.5 seconds so that several traps fall out of step.
	/// It then calls Crush every 6 seconds while the trap works. Crush itself ignores the call if a
	/// stroke is still running. The server loop never exits, so the polling loop below runs only on
	/// clients.
	/// </summary>
	IEnumerator ContinuousCrush()
	{
		if (gc.serverPlayer)
		{
			float waitTime = Random.Range(0.0f, 0.5f);
			yield return new WaitForSeconds(waitTime);
			while (true)
			{
				if (functional && !destroying && !destroyed)
				{
					Crush(null);
				}
                yield return new WaitForSeconds(6);
            }
        }
        
        while (true)
        {
            // Clients follow the server's stroke from continuousState changes rather than running
            // the timer themselves.
            if (previousContinuousState != continuousState)
            {
                if (continuousState == 2)
                {
                    previousContinuousState = 2;
                    Crush(null);
                }
                else if (continuousState == 1)
                {
                    previousContinuousState = 1;
                    StopCrushing();
                }

            }
			yield return null;
		}
	}
	/// <summary>
	/// Clients wait for the level to finish loading before looking up the wall tile at the synced
	/// blockerPos. That wall tile becomes myBlocker, which collision damage requires.
	/// </summary>
	IEnumerator FindBlockerAfterStart()
	{ 
		while (!gc.loadComplete)
		{
			yield return null;
		}
        myBlocker = gc.tileInfo.IsOverlapping(blockerPos, "Wall");
	}

	void UpdateDanger()
	{
		StartCoroutine(gc.spawnerMain.UpdateDangerAfterLoad(dangerHelper.danger));
	}

	/// <summary>
	/// Receives the relayed "Crush" action from other peers. The noMoreObjectActions flag, if the
	/// base call set it, suppresses only this one action and is then cleared.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!noMoreObjectActions)
		{
			switch (myAction)
			{
			case "Crush":
				Crush(causerAgent);
				break;
		}
		}
		noMoreObjectActions = false;
	}

	/// <summary>
	/// Walks out from the trap one 0.64-unit tile at a time, for up to 100 steps, and probes for a
	/// wall at two offsets per step. For example, for a trap facing east at x 10, step 1 probes x
	/// 10.76 and then x 10.88.
	/// </summary>
	public void FindFinalPosition()
	{
		bool finalPositionFound = false;
		while (!finalPositionFound && stepCount < 100)
		{
			stepCount += 1;
			Vector2 newBlockerPos = Vector2.zero;
			if (direction == "E")
			{
				newBlockerPos = new Vector2(tr.position.x + (stepCount * 0.64f) + 0.12f, tr.position.y);
			}
			else if (direction == "W")
			{
				newBlockerPos = new Vector2(tr.position.x - (stepCount * 0.64f) - 0.12f, tr.position.y);
			}
			else if (direction == "N")
			{
				newBlockerPos = new Vector2(tr.position.x, tr.position.y + (stepCount * 0.64f) + 0.08f);
			}
			else if (direction == "S")
			{
				newBlockerPos = new Vector2(tr.position.x, tr.position.y - (stepCount * 0.64f));
			}
			myBlocker = gc.tileInfo.IsOverlappingBlocker(newBlockerPos);
			if (myBlocker == null)
			{
				if (direction == "E")
				{
					newBlockerPos = new Vector2(tr.position.x + (stepCount * 0.64f) + 0.24f, tr.position.y);
				}
				else if (direction == "W")
				{
					newBlockerPos = new Vector2(tr.position.x - (stepCount * 0.64f) - 0.24f, tr.position.y);
				}
				else if (direction == "N")
				{
					newBlockerPos = new Vector2(tr.position.x, tr.position.y + (stepCount * 0.64f) - 0.32f);
				}
				else if (direction == "S")
				{
					newBlockerPos = new Vector2(tr.position.x, tr.position.y - (stepCount * 0.64f) - 0.12f);
				}
				myBlocker = gc.tileInfo.IsOverlappingBlocker(newBlockerPos);
			}
			// The head stops one tile short of the step where a wall was found. For example, for a
			// trap facing east at x 10 whose wall appears on step 3, finalPosition.x is 10 + 2 ×
			// 0.64 + 0.12 = 11.40. The z value follows the same -2 + y/1000 depth rule used while
			// moving.
			if (myBlocker != null)
			{
				NetworkblockerPos = newBlockerPos;
				finalPositionFound = true;
				if (direction == "E")
				{
					NetworkfinalPosition = new Vector3(tr.position.x + ((stepCount - 1) * 0.64f) + 0.12f, tr.position.y, -2 + tr.position.y * 100 / 100000);
				}
				else if (direction == "W")
				{
					NetworkfinalPosition = new Vector3(tr.position.x - ((stepCount - 1) * 0.64f) - 0.12f, tr.position.y, -2 + tr.position.y * 100 / 100000);
				}
				else if (direction == "N")
				{
					NetworkfinalPosition = new Vector3(tr.position.x, tr.position.y + ((stepCount - 1) * 0.64f) + 0.08f, -2 + ((tr.position.y - ((stepCount - 1) * 0.64f) - 0.08f) * 100 / 100000));
				}
				else if (direction == "S")
				{
					NetworkfinalPosition = new Vector3(tr.position.x, tr.position.y - ((stepCount - 1) * 0.64f) - 0.08f, -2 + ((tr.position.y - ((stepCount - 1) * 0.64f) - 0.08f) * 100 / 100000));
				}
			}
		}
	}

    /// <summary>
    /// Relays "Crush" through the triggering agent's network relay, or through the local player's
    /// relay when there is no agent, and then starts the stroke locally as well.
    /// </summary>
    public override void Trap(Agent myAgent)
	{
		base.Trap(myAgent);
		if (myAgent != null)
		{
			myAgent.objectMult.ObjectAction(objectNetID, "Crush");
		}
		else
		{
			gc.playerAgent.objectMult.ObjectAction(objectNetID, "Crush");
		}
		Crush(myAgent);
	}


	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	/// <summary>
	/// The thing that actually does the action or puts up the menu
	/// </summary>
	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		Crush(interactingAgent);
		StopInteraction();
	}

	public override void DetermineButtons()
	{
		base.DetermineButtons();
		buttons.Add("Crush");
	}

	/// <summary>
	/// What happens when an option from the menu is selected
	/// </summary>
	public override void PressedButton(string buttonText)
	{
		base.PressedButton(buttonText);
		switch (buttonText)
		{
		case "Crush":
			Crush(interactingAgent);
			StopInteraction();
			break;
		default:
			StopInteraction();
			break;
		}
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		MyCollision(collidingObject, isTrigger);
	}

	/// <summary>
	/// Touching contacts are handled the same way as new ones, so an agent standing in the lane is
	/// still caught while the head moves.
	/// </summary>
	public override void ObjectCollideStay(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		MyCollision(collidingObject, isTrigger);
	}

	/// <summary>
	/// Wall contacts reach MyCollision with a null object. That path sets a local flag only and
	/// does no damage.
	/// </summary>
	public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideWall(collidingObject, isTrigger);
		MyCollision(null, isTrigger);
	}

	/// <summary>
	/// Hits things only while the head is extending or during the first 0.1 seconds of the hold,
	/// and only once a wall is known. Moving objects that are on the floor get a collision call,
	/// and other moving objects are destroyed. Items are damaged, knocked back and play a sound on
	/// every contact. Agents are damaged at most once per stroke.
	/// </summary>
	public void MyCollision(PlayfieldObject collidingObject, bool isTrigger)
	{
		//detect collision, damage object
		bool addObject = false;
		if (!myCollisionObjects.Contains(collidingObject))
		{
			if (collidingObject == null)
			{
				addObject = true;
			}
			else if (collidingObject.CompareTag("ObjectReal"))
			{
				if (state == 1 || (state == 2 && stateTime < 0.1f))
				{
					if (myBlocker != null)
					{
						ObjectReal newObjectReal = (ObjectReal)collidingObject;
						if (!newObjectReal.notRealObject && newObjectReal.movingObject)
						{
							if (newObjectReal.OnFloor)
							{
								newObjectReal.ObjectCollide(this, isTrigger);
							}
							else
							{
								newObjectReal.DestroyMeGeneric(this);
							}
						}
					}
				}
			}
			else if (collidingObject.CompareTag("Item"))
			{
				if (state == 1 || (state == 2 && stateTime < 0.1f))
				{
					if (myBlocker != null)
					{
						Item newItem = (Item)collidingObject;
						newItem.Damage(this);
						newItem.movement.KnockBack(gameObject, 200, this);
						gc.audioHandler.Play(newItem, "ItemHitItem");
					}
				}
			}
			else if (collidingObject.CompareTag("Agent"))
			{
				if (state == 1 || (state == 2 && stateTime < 0.1f))
				{
					if (myBlocker != null)
					{
						Agent newAgent = (Agent)collidingObject;
						// Each agent's damage is applied only by the peer that controls it. The
						// server skips remote players, and a client skips every agent that is not
						// its local player.
						if (gc.serverPlayer && newAgent.isPlayer > 0 && !newAgent.localPlayer)
						{
							return;
						}
						if (!gc.serverPlayer && !newAgent.localPlayer)
						{
							return;
						}
						if (!newAgent.objectAgent && !newAgent.disappeared && !newAgent.ghost)
						{
							// Damage also needs line of sight from the agent to the trap. An agent
							// is added to myCollisionObjects only when it is actually hit, so a
							// blocked agent can still be hit later in the same stroke.
							if (newAgent.movement.HasLOSObject360(this))
							{
                                gc.audioHandler.Play(this, "PushTrapHit");
                                newAgent.Damage(this);
								myCollisionObjects.Add(collidingObject);
							}
						}
						return;
					}
				}
				// This is reached only while extending with no wall found. An agent within 0.32 of
				// the lane's centre line is moved to 0.16 past the trap's position. The north,
				// east and west cases are handled here, and south is not.
				if (state == 1)
				{
					Agent otherAgent =  (Agent) collidingObject;
					if (direction == "N")
					{
						if (otherAgent.tr.position.x > tr.position.x - 0.32f && otherAgent.tr.position.x < tr.position.x + 0.32f)
						{
                            otherAgent.tr.position = new Vector3(otherAgent.tr.position.x, tr.position.y + 0.16f, otherAgent.tr.position.z);
						}
					}
					if (direction == "E")
					{
						if (otherAgent.tr.position.y > tr.position.y - 0.32f && otherAgent.tr.position.y < tr.position.y + 0.32f)
						{
                            otherAgent.tr.position = new Vector3(tr.position.x + 0.16f, otherAgent.tr.position.y, otherAgent.tr.position.z);
						}
					}
					if (direction == "W")
					{
						if (otherAgent.tr.position.y > tr.position.y - 0.32f && otherAgent.tr.position.y < tr.position.y + 0.32f)
						{
                            otherAgent.tr.position = new Vector3(tr.position.x - 0.16f, tr.position.y, otherAgent.tr.position.z);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Starts one stroke. It is ignored while a stroke is running or after destruction. It shows
	/// and enables the head, coil, shadow and hitbox, and makes the trap a moving physics object.
	/// It also marks continuousState 2 for clients. A non-continuous trap spawns a temporary danger
	/// zone that StopCrushing removes.
	/// </summary>
	public void Crush(Agent myAgent)
	{
		if (!crushing && !destroyed)
		{
			objectCollider.enabled = true;
			movingObjectItemCollider.enabled = true;
			crusherCoil.GetComponent<BoxCollider2D>().enabled = true;
			objectSpriteNotActive = false;
			objectMeshRenderer.enabled = true;
            // shadowRenderer can still be null if the shadow polling coroutine has not finished
            // yet. In that case it is fetched here from objectShadow when one exists.
            try
            {
                shadowRenderer.enabled = true;
            }
            catch
            {
                if (objectShadow != null)
                {
                    shadowRenderer = objectShadow.GetComponent<MeshRenderer>();
                    shadowRenderer.enabled = true;
                }
            }
            objectHitbox.enabled = true;
			crusherCoilRenderer.enabled = true;
			crusherCoilCollider.enabled = true;
			causerAgent = myAgent;
			Networkinteractable = false;
			Networkhackable = false;
			movingObject = true;
			go.isStatic = false;
			go.layer = 23;
			noBrokenSprite = true;
            NetworkcontinuousState = 2;
            timeSinceLastPathChange = 0;
			timeToNextstate = state1Time;
			SimulateRb(true, true);
			crushing = true;
			state = 1;
            damageOnTouch = true;
			if (!continuous)
			{
				gc.spawnerMain.SpawnDanger(dangerHelper, "Major", "Varied");
				UpdateDanger();
			}
			gc.audioHandler.Play(this, "PushTrap");
		}
	}

	/// <summary>
	/// Ends a stroke after retraction or destruction. It reverses what Crush enabled, makes the
	/// trap static and hackable again, marks continuousState 1, and clears the list of agents hit
	/// this stroke. Any error while removing the temporary danger zone is swallowed, so the rest of
	/// the cleanup still runs.
	/// </summary>
	public void StopCrushing()
	{
		objectCollider.enabled = false;
		movingObjectItemCollider.enabled = false;
		crusherCoil.GetComponent<BoxCollider2D>().enabled = false;
		Networkhackable = true;
		movingObject = false;
		go.isStatic = true;
		go.layer = 21;
		noBrokenSprite = true;
        NetworkcontinuousState = 1;
		timeToNextstate = state0Time;
		SimulateRb(false, true);
		crushing = false;
		
		try
		{
			if (!continuous)
			{
				dangerHelper.danger.DestroyMe(false);
			}
		}
		catch{}
		
		myCollisionObjects.Clear();
		objectSpriteNotActive = true;
		objectMeshRenderer.enabled = false;
        try
        {
            shadowRenderer.enabled = false;
        }
        catch
        {
            if (objectShadow != null)
            {
                shadowRenderer = objectShadow.GetComponent<MeshRenderer>();
                shadowRenderer.enabled = false;
            }
        }
        objectHitbox.enabled = false;
		crusherCoilRenderer.enabled = false;
		crusherCoilCollider.enabled = false;
		gc.audioHandler.Fade(this, "PushTrapRetract");
	}

	/// <summary>
	/// Damage does not add up from hit to hit. Only a single hit of at least damageThreshold, set
	/// to 300 in SetVars, destroys the trap.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}
		
	/// <summary>
	/// StopCrushing runs first so the colliders, danger zone and sound are cleared before base
	/// destruction. Physics is switched off again afterwards.
	/// </summary>
	public override void DestroyMe()
	{
		StopCrushing();
		base.DestroyMe();
		SimulateRb(false, true);
	}

	/// <summary>
	/// Tells whether an agent in the danger zone must hold still. Ghosts and agents that ignore
	/// danger never do. Otherwise, it returns true when the agent's helper point, placed by
	/// SetMustStopAgentHelperPos, is on one side of the lane's centre and the agent is more than
	/// 0.96 away on the other side. For example, with the centre at x 5, a helper at 5.2 and an
	/// agent at 3.9 returns true.
	/// </summary>
	public bool MustStop(Agent myAgent)
	{
		if (myAgent.dontStopForDanger || myAgent.ghost)
		{
			return false;
		}
		SetMustStopAgentHelperPos(myAgent, direction);
		Vector3 agentPos = myAgent.agentHelperTr.position;
		Vector3 agentPos2 = myAgent.tr.position;
		if (direction == "N" || direction == "S")
		{
			if (agentPos.x > curPosition.x && agentPos2.x < curPosition.x - 0.96f)
			{
				return true;
			}
			if (agentPos.x < curPosition.x && agentPos2.x > curPosition.x + 0.96f)
			{
				return true;
			}
		}
		else
		{
			if (agentPos.y > curPosition.y && agentPos2.y < curPosition.y - 0.96f)
			{
				return true;
			}
			if (agentPos.y < curPosition.y && agentPos2.y > curPosition.y + 0.96f)
			{
				return true;
			}
		}
		return false;
	}

	public void ToggleFunctional()
	{
		if (functional)
		{
			MakeNonFunctional(null);
		}
		else
		{
			MakeFunctional();
		}
	}

	/// <summary>
	/// After the base call, functional is set through the synced property if it is still false, so
	/// peers see the change.
	/// </summary>
	public override void MakeFunctional()
	{
		base.MakeFunctional();
		if (!functional)
		{
			Networkfunctional = true;
		}
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
		}
	}

	/// <summary>
	/// When changeStatus is true, the chosen state is stored in simulatedRb. The item collider body
	/// always follows isSimulated and sleeps when turned off. The main body always follows
	/// isSimulated. The sprite body follows it only for an active object with
	/// collidersDontDisappearActiveObject set. Otherwise the sprite body is turned off, and both
	/// bodies are put to sleep.
	/// </summary>
	public override void SimulateRb(bool isSimulated, bool changeStatus)
	{
		if (changeStatus)
		{
			simulatedRb = isSimulated;
		}
		movingObjectItemColliderRb.simulated = isSimulated;
		if (!isSimulated)
		{
			movingObjectItemColliderRb.Sleep();
		}
		if (collidersDontDisappearActiveObject && !destroying && !destroyed)
		{
			rb.simulated = isSimulated;
			objectSprite.rb.simulated = isSimulated;
		}
		else
		{
			rb.simulated = isSimulated;
			objectSprite.rb.simulated = false;
			rb.Sleep();
			objectSprite.rb.Sleep();
		}
	}

	/// <summary>
	/// The server part of continuous mode manages agents near the lane. Once the head is less than
	/// one second from firing, and during a stroke, it checks every 0.2 seconds which agents inside
	/// the danger collider must stop. After a stroke, once the countdown is at least 0.2 seconds
	/// past its reset, the held agents are released and told to run. The second half moves the head
	/// on every peer.
	/// </summary>
	public override void ObjectUpdate()
	{
		Vector3 myPos = tr.position;

		if (gc.serverPlayer && continuous && gc.loadComplete && !destroyed && !destroying && functional)
		{
			bool preparingToHit = false;
			if (state == 0)
			{
				timeToNextstate -= Time.deltaTime;
				if (timeToNextstate < 1)
				{
					preparingToHit = true;
				}
				else if (timeToNextstate <= state0Time - 0.2f && !agentsCanMove)
				{
					foreach (Collider2D collider in dangerHelper.danger.colliderList)
					{
						if (collider != null && collider.CompareTag("AgentSprite"))
						{
							Agent colliderAgent = collider.GetComponent<ObjectSprite>().agent;
							colliderAgent.SetTempDontMove(false);
							colliderAgent.SetTempRun(true, 0);
							colliderAgent.tempRun = true;
						}
					}
					agentsCanMove = true;
				}
			}

			if (state > 0 || preparingToHit)
			{
				timeToNextstate -= Time.deltaTime;
				timeSinceLastPathChange -= Time.deltaTime;
				if (timeSinceLastPathChange <= 0 || preparingToHit)
				{
					timeSinceLastPathChange = 0.2f;
					if (dangerHelper != null)
					{
						foreach (Collider2D collider in dangerHelper.danger.colliderList)
						{
							if (collider != null && collider.CompareTag("AgentSprite"))
							{
								Agent colliderAgent = collider.GetComponent<ObjectSprite>().agent;
								if (MustStop(colliderAgent))
								{
									colliderAgent.SetTempDontMove(true);
								}
								else
								{
									colliderAgent.SetTempDontMove(false);
								}
							}
						}
					}
					agentsCanMove = false;
				}
			}
		}

		if (state == 1)
		{
			float moveValue = 0;
			switch (direction)
			{
			case "N":
				// The head moves crushSpeed × deltaTime per frame. Its z is -2 + y/1000 for depth
				// sorting, so y 3.2 gives z -1.9968.
				moveValue = myPos.y + (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(myPos.x, moveValue, -2 + moveValue * 100 / 100000);
				break;
			case "S":
				moveValue = myPos.y - (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(myPos.x, moveValue, -2 + moveValue * 100 / 100000);
				break;
			case "E":
				moveValue = myPos.x + (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(moveValue, myPos.y, -2 + myPos.y * 100 / 100000);
				break;
			case "W":
				moveValue = myPos.x - (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(moveValue, myPos.y, -2 + myPos.y * 100 / 100000);
				break;
			default:
				break;
			}
			// When the head passes finalPosition it snaps there and enters the hold. The hold
			// turns off touch damage, swaps the moving sound for the impact sound, and starts
			// stateTime counting.
			myPos = tr.position;
			dangerHelper.tr.position = dangerHelperPosition;
			switch (direction)
			{
			case "N":
				if (myPos.y >= finalPosition.y)
				{
					tr.position = finalPosition;
					myPos = tr.position;
					state = 2;
                    damageOnTouch = false;
					gc.audioHandler.Stop(this, "PushTrap");
					gc.audioHandler.Play(this, "PushTrapHitWall");
				}
				break;
			case "S":
				if (myPos.y <= finalPosition.y)
				{
					tr.position = finalPosition;
					myPos = tr.position;
					state = 2;
                    damageOnTouch = false;
					gc.audioHandler.Stop(this, "PushTrap");
					gc.audioHandler.Play(this, "PushTrapHitWall");
				}
				break;
			case "E":
				if (myPos.x >= finalPosition.x)
				{
					tr.position = finalPosition;
					myPos = tr.position;
					state = 2;
                    damageOnTouch = false;
					gc.audioHandler.Stop(this, "PushTrap");
					gc.audioHandler.Play(this, "PushTrapHitWall");
				}
				break;
			case "W":
				if (myPos.x <= finalPosition.x)
				{
					tr.position = finalPosition;
					myPos = tr.position;
					state = 2;
                    damageOnTouch = false;
					gc.audioHandler.Stop(this, "PushTrap");
					gc.audioHandler.Play(this, "PushTrapHitWall");
				}
				break;
			default:
				break;
			}
			if (direction == "N")
			{
				// The coil spans from the rest point to the head. Its length in tiles is the
				// distance travelled / 0.64 + 0.64, so 1.28 units travelled gives a scale of 2.64.
				// The clamp below keeps the scale from dropping under 1.
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2, (originalPosition.y + myPos.y) / 2 - 0.16f, myPos.z - 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.y - originalPosition.y) / 0.64f + 0.64f, 1);
			}
			else if (direction == "E")
			{
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2 - 0.16f, (originalPosition.y + myPos.y) / 2, myPos.z + 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.x - originalPosition.x) / 0.64f + 0.96f, 1);
			}
			else if (direction == "W")
			{
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2 + 0.16f, (originalPosition.y + myPos.y) / 2, myPos.z + 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.x - originalPosition.x) / 0.64f - 0.96f, 1);
			}
			if (direction == "N" || direction == "S")
			{
				if (crusherCoil.localScale.y < 1)
				{
					crusherCoil.localScale = new Vector3(1, 1, 1);
				}
			}
			else
			{
				if (crusherCoil.localScale.x < 1)
				{
					crusherCoil.localScale = new Vector3(1, 1, 1);
				}
			}
		}
		else if (state == 2)
		{
			// The head holds at the wall for 2 seconds before it starts to retract.
			stateTime += Time.deltaTime;
			if (stateTime > 2)
			{
				state = 3;
				stateTime = 0;
				gc.audioHandler.Play(this, "PushTrapRetract");
			}
		}
		else if (state == 3)
		{
			float moveValue = 0;
			switch (direction)
			{
			case "N":
				moveValue = myPos.y - (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(myPos.x, moveValue, -2 + moveValue * 100 / 100000);
				break;
			case "S":
				moveValue = myPos.y + (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(myPos.x, moveValue, -2 + moveValue * 100 / 100000);
				break;
			case "E":
				moveValue = myPos.x - (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(moveValue, myPos.y, -2 + myPos.y * 100 / 100000);
				break;
			case "W":
				moveValue = myPos.x + (Time.deltaTime * crushSpeed);
				tr.position = new Vector3(moveValue, myPos.y, -2 + myPos.y * 100 / 100000);
				break;
			default:
				break;
			}
			// Retraction stops when the head passes originalPosition. It then snaps home and
			// returns to state 0, and StopCrushing at the end of this branch hides the trap again.
			myPos = tr.position;
			dangerHelper.tr.position = dangerHelperPosition;
			switch (direction)
			{
			case "N":
				if (myPos.y <= originalPosition.y)
				{
					tr.position = originalPosition;
					myPos = tr.position;
					state = 0;
				}
				break;
			case "S":
				if (myPos.y >= originalPosition.y)
				{
					tr.position = originalPosition;
					myPos = tr.position;
					state = 0;
				}
				break;
			case "E":
				if (myPos.x <= originalPosition.x)
				{
					tr.position = originalPosition;
					myPos = tr.position;
					state = 0;
				}
				break;
			case "W":
				if (myPos.x >= originalPosition.x)
				{
					tr.position = originalPosition;
					myPos = tr.position;
					state = 0;
				}
				break;
			default:
				break;
			}
			if (direction == "N")
			{
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2, (originalPosition.y + myPos.y) / 2 - 0.16f, myPos.z - 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.y - originalPosition.y) / 0.64f + 0.64f, 1);
			}
			else if (direction == "E")
			{
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2 - 0.16f, (originalPosition.y + myPos.y) / 2, myPos.z + 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.x - originalPosition.x) / 0.64f + 0.96f, 1);
			}
			else if (direction == "W")
			{
				crusherCoil.position = new Vector3((originalPosition.x + myPos.x) / 2 + 0.16f, (originalPosition.y + myPos.y) / 2, myPos.z + 0.001f);
				crusherCoil.localScale = new Vector3(1, (myPos.x - originalPosition.x) / 0.64f - 0.96f, 1);
			}
			if (direction == "N" || direction == "S")
			{
				if (crusherCoil.localScale.y < 1)
				{
					crusherCoil.localScale = new Vector3(1, 1, 1);
				}
			}
			else
			{
				if (crusherCoil.localScale.x < 1)
				{
					crusherCoil.localScale = new Vector3(1, 1, 1);
				}
			}
			if (state == 0)
			{
				StopCrushing();
			}
		}
	}

    /// <summary>
    /// Setting this property through SetSyncVar stores the value and sets that field's dirty bit,
    /// so the next OnSerialize sends it. The four synced fields use bits 20 to 23.
    /// </summary>
    public Vector3 NetworkoriginalPosition
    {
        get
        {
            return this.originalPosition;
        }
        [param: In]
        set
        {
            base.SetSyncVar<Vector3>(value, ref this.originalPosition, 1u << 20);
        }
    }

    public Vector3 NetworkfinalPosition
    {
        get
        {
            return this.finalPosition;
        }
        [param: In]
        set
        {
            base.SetSyncVar<Vector3>(value, ref this.finalPosition, 1u << 21);
        }
    }

    public Vector3 NetworkblockerPos
    {
        get
        {
            return this.blockerPos;
        }
        [param: In]
        set
        {
            base.SetSyncVar<Vector3>(value, ref this.blockerPos, 1u << 22);
        }
    }

    public int NetworkcontinuousState
    {
        get
        {
            return this.continuousState;
        }
        [param: In]
        set
        {
            base.SetSyncVar<int>(value, ref this.continuousState, 1u << 23);
        }
    }
    /// <summary>
    /// A full sync writes all four fields in a fixed order. A delta sync writes the dirty mask
    /// once, before the first dirty field, and then only the dirty fields in the same order. When
    /// nothing is dirty, the mask is written alone. OnDeserialize must read the data back in
    /// exactly this order.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool forceAll)
    {
        bool flag = base.OnSerialize(writer, forceAll);
        if (forceAll)
        {
            writer.Write(this.originalPosition);
            writer.Write(this.finalPosition);
            writer.Write(this.blockerPos);
            writer.WritePackedUInt32((uint)this.continuousState);
            return true;
        }
        bool flag2 = false;
        if ((base.syncVarDirtyBits & 1u << 20) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(this.originalPosition);
        }
        if ((base.syncVarDirtyBits & 1u << 21) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(this.finalPosition);
        }
        if ((base.syncVarDirtyBits & 1u << 22) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.Write(this.blockerPos);
        }
        if ((base.syncVarDirtyBits & 1u << 23) != 0u)
        {
            if (!flag2)
            {
                writer.WritePackedUInt32(base.syncVarDirtyBits);
                flag2 = true;
            }
            writer.WritePackedUInt32((uint)this.continuousState);
        }
        if (!flag2)
        {
            writer.WritePackedUInt32(base.syncVarDirtyBits);
        }
        return flag2 | flag;
    }

    /// <summary>
    /// Mirrors OnSerialize: an initial sync reads all four fields, and a later one reads the mask
    /// and then each field whose bit is set.
    /// </summary>
    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
        base.OnDeserialize(reader, initialState);
        if (initialState)
        {
            this.originalPosition = reader.ReadVector3();
            this.finalPosition = reader.ReadVector3();
            this.blockerPos = reader.ReadVector3();
            this.continuousState = (int)reader.ReadPackedUInt32();
            return;
        }
        int num = (int)reader.ReadPackedUInt32();
        if ((num & 1 << 20) != 0)
        {
            this.originalPosition = reader.ReadVector3();
        }
        if ((num & 1 << 21) != 0)
        {
            this.finalPosition = reader.ReadVector3();
        }
        if ((num & 1 << 22) != 0)
        {
            this.blockerPos = reader.ReadVector3();
        }
        if ((num & 1 << 23) != 0)
        {
            this.continuousState = (int)reader.ReadPackedUInt32();
        }
    }
}
