/*
 * Builds a wall pipe that, once broken or trapped, spews fire in its facing direction up to the
 * first blocker. Only levels with theme 1 or 2 keep it; StartLate waits for level setup, records
 * the start position and walks outward in 0.64 steps to find a blocker. SetupDanger repeats that
 * walk, then sizes a spawned fire danger and a pathing helper between pipe and blocker and tags
 * the pathfinding graph. While state is 1 and the pipe is functional, ObjectUpdate fires a stream
 * of fire bullets, and switching off or destroying the pipe releases agents the danger had frozen.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using Pathfinding;

public class Pipe : ObjectReal
{
	/// <summary>
	/// 0 while intact; set to 1 by breaking damage or by StartSpewing, and only 1 lets ObjectUpdate
	/// fire.
	/// </summary>
	[SyncVar] public int state;
	/// <summary>
	/// Counts down, not up: ObjectUpdate subtracts frame time and fires when it reaches zero.
	/// </summary>
	public float timeSinceLastBullet;
	public float timeSinceLastPipeFire;
	public float timeSinceLastPathChange;
	/// <summary>
	/// Sliding direction once trapped, perpendicular to the facing direction and reversed on each
	/// bounce.
	/// </summary>
	private string movementDirection;
	public bool agentsCanMove;

	/// <summary>
	/// Last blocker found by StartLate or SetupDanger; SetupDanger measures the fire length from
	/// it.
	/// </summary>
	private GameObject myBlocker;
	/// <summary>
	/// Captured in StartLate; SetupDanger walks from it, so StartLate must have passed its wait
	/// first or the walk starts from the zero vector RevertAllVars leaves.
	/// </summary>
	private Vector3 originalPosition;
	private bool foundWall;
	private int stepCount;

	public Pipe ()
	{
	}

	public void SetVars ()
	{
		damageThreshold = 50;
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		interactable = false;
		hazardType = "NoFlee";
		fireProof = true;
		noInterest = true;
		attachedToWall = true;
		agentsCanMove = true;
		bulletsCanPass = true;
		hasUpdate = true;
	}

	public override void RevertAllVars ()
	{
		base.RevertAllVars ();

		state = 0;

		timeSinceLastBullet = 0;
		timeSinceLastPipeFire = 0;
		timeSinceLastPathChange = 0;
		movementDirection = string.Empty;
		originalPosition = Vector3.zero;

		foundWall = false;
		stepCount = 0;
		myBlocker = null;

		StopAllCoroutines ();
	}

	protected override void Awake ()
	{
		base.Awake ();

		SetVars ();

		// Both children must exist on the prefab: the danger is spawned at the first, and the
		// second edits the pathfinding graph.
		dangerHelper = tr.Find ("DangerHelper").GetComponent<PlayfieldObject>();
		pathingHelper = tr.Find ("PathingHelper").GetComponent<PlayfieldObject>();
	}

	public override void RecycleAwake ()
	{
		base.RecycleAwake ();

		SetVars ();
	}

	protected override void Start ()
	{
		base.Start ();

		// Outside themes 1 and 2 the pipe removes itself and never runs StartLate.
		if (gc.levelTheme != 1 && gc.levelTheme != 2)
		{
			objectName = "Pipe";
			RemoveMe();
		}
		else
		{
			StartCoroutine (StartLate ());
		}
	}

	private IEnumerator StartLate ()
	{
		// Polls once per frame until the level loader's startedSetupMore flag is set.
		while (!gc.loadLevel.startedSetupMore)
		{
			yield return null;
		}

		originalPosition = tr.position;

		//check rotation and travel until wall
		float degrees = 0f;

		if (direction == "N")
		{
			degrees = 0f;
		}
		else if (direction == "S")
		{
			degrees = 180f;
		}
		else if (direction == "E")
		{
			degrees = 270f;
			dangerHelper.tr.rotation = Quaternion.Euler(0f, 0f, 90f);
		}
		else if (direction == "W")
		{
			degrees = 90f;
			dangerHelper.tr.rotation = Quaternion.Euler(0f, 0f, 90f);
		}

		tr.rotation = Quaternion.Euler(0f, 0f, degrees);
		// The whole object turns to face its direction, but the sprite is reset to no rotation.
		spr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);

		// Probes one 0.64 step at a time for at most 100 steps; for an east pipe at x 10 the
		// checks fall at 10.64, 11.28 and so on, and north probes add 0.08.
		while (!foundWall && stepCount < 100)
		{
			stepCount++;
			Vector2 wallCheckPosition = Vector2.zero;

			if (direction == "E")
			{
				wallCheckPosition = new Vector2 (originalPosition.x + (stepCount * 0.64f), originalPosition.y);
			}
			else if (direction == "W")
			{
				wallCheckPosition = new Vector2 (originalPosition.x - (stepCount * 0.64f), originalPosition.y);
			}
			else if (direction == "N")
			{
				wallCheckPosition = new Vector2 (originalPosition.x, originalPosition.y + (stepCount * 0.64f) + 0.08f);
			}
			else if (direction == "S")
			{
				wallCheckPosition = new Vector2 (originalPosition.x, originalPosition.y - (stepCount * 0.64f));
			}

			myBlocker = gc.tileInfo.IsOverlappingBlocker (wallCheckPosition);

			if (myBlocker != null)
			{
				foundWall = true;
			}
		}

		if (stepCount > 6)
		{
			stepCount = 6;
		}
	}

	/// <summary>
	/// Called on the server player when the pipe breaks, and by SwitchOn; it repeats StartLate's
	/// walk, so myBlocker is refreshed on each call.
	/// </summary>
	public void SetupDanger ()
	{
		bool foundBlocker = false;
		int blockerCount = 0;

		while (!foundBlocker && blockerCount < 100)
		{
			blockerCount++;
			Vector2 agentCheckPosition = Vector2.zero;

			if (direction == "E")
			{
				agentCheckPosition = new Vector2 (originalPosition.x + (blockerCount * 0.64f), originalPosition.y);
			}
			else if (direction == "W")
			{
				agentCheckPosition = new Vector2 (originalPosition.x - (blockerCount * 0.64f), originalPosition.y);
			}
			else if (direction == "N")
			{
				agentCheckPosition = new Vector2 (originalPosition.x, originalPosition.y + (blockerCount * 0.64f) + 0.08f);
			}
			else if (direction == "S")
			{
				agentCheckPosition = new Vector2 (originalPosition.x, originalPosition.y - (blockerCount * 0.64f));
			}

			myBlocker = gc.tileInfo.IsOverlappingBlocker (agentCheckPosition);

			if (myBlocker != null)
			{
				foundBlocker = true;
			}
		}

		if (blockerCount > 6)
		{
			blockerCount = 6;
		}

		// With nothing found in 100 steps, no danger is spawned; a 1 by 5 pathing box is centred
		// 2.5 ahead of the pipe (a full 5 to the west) and tagged 3.
		if (myBlocker == null)
		{
			float myDistance = 5f;
			pathingHelper.GetComponent<BoxCollider2D> ().size = new Vector2 (1f, myDistance);

			if (direction == "S")
			{
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x, tr.position.y - (myDistance / 2f));
			}
			else if (direction == "N")
			{
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x, tr.position.y + (myDistance / 2f));
			}
			else if (direction == "E")
			{
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x + (myDistance / 2f), tr.position.y);
			}
			else if (direction == "W")
			{
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x - (myDistance), tr.position.y);
			}

			pathingHelper.GetComponent<GraphUpdateScene> ().setTag = 3;
			pathingHelper.GetComponent<GraphUpdateScene> ().Apply ();

		}
		else
		{
			Danger myDanger = gc.spawnerMain.SpawnDanger (dangerHelper, "FireSpewer", "Varied");

			//resize Colliders
			pathingHelper.GetComponent<BoxCollider2D> ().size = new Vector2 (1f, UnityEngine.Vector2.Distance((Vector2)tr.position, (Vector2)myBlocker.transform.position));
			// The pathing box spans pipe to blocker at their midpoint: a pipe at y 0 with a
			// blocker at y 3.2 gets a 1 by 3.2 box centred at 1.6.
			pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f,
				(tr.position.y + myBlocker.transform.position.y) / 2f);

			//Pipe danger resizing
			if (direction == "N")
			{
				myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3f, UnityEngine.Vector2.Distance((Vector2)tr.position, (Vector2)myBlocker.transform.position) - 0.32f);
				myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f,
					((tr.position.y + myBlocker.transform.position.y) / 2f) - 0.16f);
			}
			else if (direction == "S")
			{
				myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3f, UnityEngine.Vector2.Distance((Vector2)tr.position, (Vector2)myBlocker.transform.position) - 0.64f);
				myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f,
					((tr.position.y + myBlocker.transform.position.y) / 2f) + 0.32f);
			}
			else if (direction == "E")
			{
				myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (UnityEngine.Vector2.Distance((Vector2)tr.position, (Vector2)myBlocker.transform.position) - 0.32f, 3f);
				myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f - 0.16f,
					(tr.position.y + myBlocker.transform.position.y) / 2f);
			}
			else if (direction == "W")
			{
				myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (UnityEngine.Vector2.Distance((Vector2)tr.position, (Vector2)myBlocker.transform.position) - 0.32f, 3f);
				myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f + 0.16f,
					(tr.position.y + myBlocker.transform.position.y) / 2f);
			}

			objectCollider.offset = new Vector2 (0, -0.06f);

			// UpdateDanger sets the helper's danger penalty to 100000 and starts the spawner's
			// after-load update before the spawned danger's own penalty is zeroed and applied
			// below.
			UpdateDanger();

			myDanger.noFlee = true;
			myDanger.GetComponent<GraphUpdateScene> ().penaltyDelta = 0;
			myDanger.GetComponent<GraphUpdateScene> ().Apply ();

			gc.tileInfo.RefreshPenalties (dangerHelper.danger.tr.position);

			myDanger.GetComponent<GraphUpdateScene>().setTag = 0;
			myDanger.GetComponent<GraphUpdateScene>().Apply();

			myDanger.curPosition = myDanger.tr.position;

			// The pathing box gets tag 7 only after its size and position are set, so the tag
			// covers the measured span.
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 7;
			pathingHelper.GetComponent<GraphUpdateScene>().Apply();
		}
	}

	public override void Trap (Agent myAgent)
	{
		base.Trap (myAgent);

		// A trap both starts the fire and, the first time, sets the pipe sliding.
		StartSpewing ();

		if (!movingObject)
		{
			BecomeMovingObject ();
		}
	}

	public override void Interact (Agent agent)
	{
		base.Interact (agent);
	}

	/// <summary>
	/// Makes the pipe a non-static trigger on layer 23 sliding sideways to its facing: N slides E,
	/// S slides W, E slides N, W slides S.
	/// </summary>
	public void BecomeMovingObject ()
	{
		movingObject = true;
		interactable = false;
		go.isStatic = false;
		objectCollider.isTrigger = true;
		go.layer = 23;
		noBrokenSprite = true;

		switch (direction)
		{
		case "N":
			movementDirection = "E";
			break;
		case "S":
			movementDirection = "W";
			break;
		case "E":
			movementDirection = "N";
			break;
		case "W":
			movementDirection = "S";
			break;
		}

		FindColliderSize ();
	}

	public void ChangePathing ()
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			if (gc.agentList [i].pathing == 1)
			{
				gc.agentList [i].pathfindingAI.rePath = true;
			}
		}
	}

	public override void ObjectCollide (PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide (collidingObject, isTrigger);

		MyCollision (collidingObject);
	}

	public override void ObjectCollideWall (GameObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideWall (collidingObject, isTrigger);

		// Wall hits pass null, which MyCollision treats as a bounce.
		MyCollision (null);
	}

	/// <summary>
	/// Bounces on walls and on real objects neither flagged notRealObject nor on the floor; agents
	/// never change the direction.
	/// </summary>
	public void MyCollision (PlayfieldObject collidingObject)
	{
		bool flipDirection = false;

		if (collidingObject == null)
		{
			flipDirection = true;
		}
		else if (collidingObject.CompareTag ("ObjectReal"))
		{
			ObjectReal myReal = (ObjectReal)collidingObject;

			if (!myReal.notRealObject && !myReal.OnFloor)
			{
				flipDirection = true;
			}
		}
		else if (collidingObject.CompareTag ("Agent"))
		{
			Agent myAgent = (Agent)collidingObject;

			if (!myAgent.objectAgent)
			{
			}
		}

		if (flipDirection)
		{
			if (movementDirection == "N")
			{
				movementDirection = "S";
			}
			else if (movementDirection == "S")
			{
				movementDirection = "N";
			}
			else if (movementDirection == "E")
			{
				movementDirection = "W";
			}
			else if (movementDirection == "W")
			{
				movementDirection = "E";
			}

			FindColliderSize ();
		}
	}

	/// <summary>
	/// Reshapes the collider for the sliding direction: 0.32 by 0.28 north, 0.32 by 0.64 south,
	/// 0.64 by 0.24 east or west.
	/// </summary>
	public void FindColliderSize ()
	{
		if (movementDirection == "N")
		{
			objectCollider.size = new Vector2 (0.32f, 0.28f);
			objectCollider.offset = new Vector2 (0, 0f);
		}
		else if (movementDirection == "S")
		{
			objectCollider.size = new Vector2 (0.32f, 0.64f);
			objectCollider.offset = new Vector2 (0, 0f);
		}
		else
		{
			objectCollider.size = new Vector2 (0.64f, 0.24f);
			objectCollider.offset = new Vector2 (0, 0);
		}
	}

	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject (damagerObject, damageAmount);

		// The state check makes this run once: a hit of 5 or more on an intact pipe breaks it, and
		// later hits skip the block.
		if (damageAmount >= 5 && state == 0)
		{
			state = 1;
			SetObjectSprite ("PipeBroken");

			gc.audioHandler.Play (this, "ObjectDestroy");
	
			if (gc.serverPlayer)
			{
				SetupDanger();
			}

			// The coroutine clears damageAccumulates on the next frame rather than during this
			// damage call.
			StartCoroutine (SetupBrokenPipe());
		}
	}

	private IEnumerator SetupBrokenPipe ()
	{
		yield return null;

		damageAccumulates = false;
	}

	public override void DestroyMe (PlayfieldObject damagerObject)
	{
		gc.audioHandler.Fade (this, "FireSpewerFire");

		pathingHelper.GetComponent<GraphUpdateScene> ().setTag = 0;
		pathingHelper.GetComponent<GraphUpdateScene> ().Apply ();

		// Agents standing in the fire may have been frozen by StartSpewing, so they are released
		// before the base destroy; each AgentSprite collider's grandparent carries the Agent.
		if (dangerHelper.danger != null)
		{
			for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++)
			{
				if (dangerHelper.danger.colliderList[i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite"))
				{
					Agent username = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
					username.SetTempDontMove (false);
					username.SetTempRun (false, 0f);
				}
			}
		}

		base.DestroyMe (damagerObject);
	}

	private void UpdateDanger ()
	{
		dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
		StartCoroutine (gc.spawnerMain.UpdateDangerAfterLoad (dangerHelper.danger));
	}

	/// <summary>
	/// Each shot resets timeSinceLastPipeFire to 0 and waits 0.15 seconds; the fire sound is faded
	/// only if the value then exceeds 0.1.
	/// </summary>
	public IEnumerator StartedFire (Bullet myBullet)
	{
		timeSinceLastPipeFire = 0f;

		yield return new WaitForSeconds (0.15f);

		if (timeSinceLastPipeFire > 0.1f)
		{
			gc.audioHandler.Fade (this, "FireSpewerFire");
		}
	}

	/// <summary>
	/// True when the agent and its helper point lie on opposite sides of the fire line and the
	/// agent is more than 0.96 from it: for a north pipe at x 5, an agent at 3.8 with its helper at
	/// 5.2 is 1.2 away, so it must stop. Ghosts and agents flagged dontStopForDanger never do.
	/// </summary>
	public bool MustStop (Agent myAgent)
	{
		if (myAgent.dontStopForDanger || myAgent.ghost)
		{
			return false;
		}

		SetMustStopAgentHelperPos (myAgent, direction);

		if (direction == "N" || direction == "S")
		{
			if (myAgent.agentHelperTr.position.x > tr.position.x && myAgent.tr.position.x < tr.position.x && tr.position.x - myAgent.tr.position.x > 0.96f)
			{
				return true;
			}
			else if (myAgent.agentHelperTr.position.x < tr.position.x && myAgent.tr.position.x > tr.position.x && myAgent.tr.position.x - tr.position.x > 0.96f)
			{
				return true;
			}
		}
		else
		{
			if (myAgent.agentHelperTr.position.y > tr.position.y && myAgent.tr.position.y < tr.position.y && tr.position.y - myAgent.tr.position.y > 0.96f)
			{
				return true;
			}
			else if (myAgent.agentHelperTr.position.y < tr.position.y && myAgent.tr.position.y > tr.position.y && myAgent.tr.position.y - tr.position.y > 0.96f)
			{
				return true;
			}
		}

		return false;
	}

	public void StartSpewing ()
	{
		timeSinceLastBullet = 0;
		timeSinceLastPathChange = 0f;

		if (gc.serverPlayer)
		{
			state = 1;
		}

		// Server only: every agent inside the danger re-paths, and those MustStop picks are frozen
		// in place.
		if (gc.serverPlayer)
		{
			for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++)
			{
				if (dangerHelper.danger.colliderList[i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite"))
				{
					Agent username = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
					username.pathfindingAI.rePath = true;

					if (MustStop (username))
					{
						username.SetTempDontMove(true);
					}
				}
			}
		}
	}

	public void ToggleFunctional ()
	{
		if (functional)
		{
			MakeNonFunctional (null);
		}
		else
		{
			MakeFunctional ();
		}
	}

	/// <summary>
	/// The functional guard keeps repeated calls from spawning the danger twice.
	/// </summary>
	public override void MakeFunctional ()
	{
		base.MakeFunctional ();

		if (!functional)
		{
			functional = true;

			SwitchOn ();
		}
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional (damagerObject);

		// The functional guard keeps repeated calls from tearing the danger down twice.
		if (functional)
		{
			functional = false;

			SwitchOff ();
		}
	}

	/// <summary>
	/// On the server, releases frozen agents, zeroes the danger's graph penalty, refreshes
	/// penalties around it and destroys it; SwitchOn builds a new one through SetupDanger.
	/// </summary>
	public void SwitchOff ()
	{
		gc.audioHandler.Fade (this, "FireSpewerFire");

		if (gc.serverPlayer && dangerHelper.danger != null)
		{
			for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++)
			{
				if (dangerHelper.danger.colliderList[i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite"))
				{
					Agent username = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
					username.SetTempDontMove (false);
					username.SetTempRun (false, 0f);
				}
			}

			dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
			dangerHelper.danger.GetComponent<GraphUpdateScene>().Apply();

			gc.tileInfo.RefreshPenalties (dangerHelper.danger.tr.position);

			dangerHelper.danger.DestroyMe (false);
		}
	}

	public void SwitchOn ()
	{
		SetupDanger ();
	}

	public override void ObjectUpdate ()
	{
		if (!destroyed && !destroying && functional)
		{
			if (state == 1)
			{
				timeSinceLastBullet -= Time.deltaTime;
				timeSinceLastPathChange -= Time.deltaTime;

				// One fire bullet every 0.05 seconds, about one per three frames at 60 frames per
				// second, rotated with the same direction-to-angle table as StartLate.
				if (timeSinceLastBullet <= 0f)
				{
					timeSinceLastBullet = 0.05f;

					Bullet myBullet = gc.spawnerMain.SpawnBullet (tr.position, bulletStatus.Fire, this);

					float degrees = 0f;

					if (direction == "N")
					{
						degrees = 0f;
					}
					else if (direction == "S")
					{
						degrees = 180f;
					}
					else if (direction == "E")
					{
						degrees = 270f;
					}
					else if (direction == "W")
					{
						degrees = 90f;
					}

					myBullet.tr.rotation = Quaternion.Euler(0f, 0f, degrees);

					gc.audioHandler.Play (this, "FireSpewerFire");

					StartCoroutine (StartedFire (myBullet));
				}

				if (gc.serverPlayer && timeSinceLastPathChange <= 0f)
				{
					timeSinceLastPathChange = 0.2f;
				}
			}
		}
	}
}
