/*
 * Runs a wall-mounted fire hazard that faces one of four directions, scans outward to the first
 * blocking tile and turns the space between into a danger zone and a pathfinding region. StartLate
 * waits for level setup, then orients the object and finds that blocker; SetupDanger builds the
 * colliders and graph tags from the two positions, and SwitchOff tears them down. Trap starts
 * spewing and turns the object into a mover that slides perpendicular to its facing and reverses
 * on collisions. Fireballs are spawned on the server and mirrored to clients by an RPC carrying a
 * random bullet id, while the state field is replicated through SyncVar serialization.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine.Networking;
using Pathfinding;

public class FireballSpitter : ObjectReal
{
	/// <summary>
	/// Replicated spew state; write it through Networkstate so the dirty bit is set. RevertAllVars
	/// resets it to 0 and StartSpewing sets it to 1 on the server.
	/// </summary>
	[SyncVarAttribute]
	public int state;
	/// <summary>
	/// Loaded from state0Time in SetVars and from state1Time in StartSpewing.
	/// </summary>
	public float timeToNextstate;
	public float timeSinceLastBullet;
	/// <summary>
	/// StartedFire resets this and reads it back 0.15 s later.
	/// </summary>
	public float timeSinceLastFlamethrowerFire;
	public float timeSinceLastPathChange;
	/// <summary>
	/// Holds "N", "S", "E", "W" or "" when not moving. BecomeMovingObject sets it, MyCollision
	/// flips it, and FindColliderSize and ObjectUpdate read it.
	/// </summary>
	string movementDirection;
	public float state0Time;
	public float state1Time;
	public bool agentsCanMove;
	/// <summary>
	/// Captured once level setup has started; it is the origin of the outward blocker scan.
	/// </summary>
	Vector3 originalPosition;
	/// <summary>
	/// First blocking tile found by the scan; it stays null for moving objects or when the scan
	/// finds nothing.
	/// </summary>
	GameObject myBlocker;
	/// <summary>
	/// RPC hash assigned in the static constructor and written into every RpcSpitFireball message.
	/// </summary>
	static int kRpcRpcSpitFireball;

	/// <summary>
	/// Called from both Awake and RecycleAwake, so a pooled object is reconfigured the same way on
	/// reuse. Both random phase times are rolled again each call, anywhere from 1 to 3 seconds.
	/// </summary>
	public void SetVars ()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		Networkinteractable = false;
		hazardType = "NoFlee";
		NetworkfireProof = true;
		noInterest = true;
		attachedToWall = true;
		NetworkdamageThreshold = 200;
		NetworkdamageAccumulates = false;
		NetworkcantMakeFollowersAttack = true;
		state0Time = Random.Range (1f, 3f);
		state1Time = Random.Range (1f, 3f);
		timeToNextstate = state0Time;
		agentsCanMove = true;
		objectCollider.enabled = false;
		bulletsCanPass = true;
		hasUpdate = true;
	}

	/// <summary>
	/// Clears per-use state for pooling; StopAllCoroutines also halts a StartLate still waiting for
	/// level setup.
	/// </summary>
	public override void RevertAllVars ()
	{
		base.RevertAllVars ();
		Networkstate = 0;
		timeSinceLastBullet = 0;
		timeSinceLastFlamethrowerFire = 0;
		timeSinceLastPathChange = 0;
		movementDirection = "";
		originalPosition = Vector3.zero;
		myBlocker = null;
		StopAllCoroutines ();
	}

	protected override void Awake ()
	{
		base.Awake ();
		SetVars ();
		// Both helpers are looked up by child name, so Awake throws if the prefab lacks either
		// child.
		dangerHelper = tr.Find ("DangerHelper").GetComponent<PlayfieldObject> ();
		pathingHelper = tr.Find ("PathingHelper").GetComponent<PlayfieldObject> ();
	}

	public override void RecycleAwake ()
	{
		base.RecycleAwake ();
		SetVars ();
	}

	protected override void Start ()
	{
		base.Start ();
		// On any level theme other than 1 the object removes itself before any setup coroutine
		// starts.
		if (gc.levelTheme != 1) {
			NetworkobjectName = "FireballSpitter";
			RemoveMe ();
			return;
		}
		StartCoroutine (StartLate ());
	}

	IEnumerator StartLate ()
	{
		// Polls once per frame until the level loader reports that setup has begun.
		while (!gc.loadLevel.startedSetupMore)
			yield return null;
		originalPosition = tr.position;
		float angle = 0;
		// Angles N 0, S 180, E 270, W 90 match SpitFireball, so fireballs leave along the facing.
		// For N and S the sprite is nudged 0.16; for E and W the danger helper is turned 90
		// degrees so its area lies horizontally.
		switch (direction) {
		case "N":
			angle = 0;
			objectSprite.tr.position = new Vector3 (objectSprite.tr.position.x, objectSprite.tr.position.y, objectSprite.tr.position.z - 0.16f);
			break;
		case "S":
			angle = 180;
			objectSprite.tr.position = new Vector3 (objectSprite.tr.position.x, objectSprite.tr.position.y - 0.16f, objectSprite.tr.position.z);
			break;
		case "E":
			angle = 270;
			dangerHelper.tr.rotation = Quaternion.Euler (0, 0, 90);
			break;
		case "W":
			angle = 90;
			dangerHelper.tr.rotation = Quaternion.Euler (0, 0, 90);
			break;
		}
		tr.rotation = Quaternion.Euler (0, 0, angle);
		// Keeps the sprite upright whatever the body rotation is.
		spr.transform.rotation = Quaternion.Euler (0, 0, 0);
		if (!movingObject) {
			bool foundBlocker = false;
			int safetyStop = 0;
			// Steps outward one 0.64 tile at a time, for at most 100 steps (64 units). For
			// example, facing E from x = 10 it probes x = 10.64, 11.28 and so on; N probes add an
			// extra 0.08.
			while (foundBlocker == false && safetyStop < 100) {
				safetyStop++;
				Vector2 testPos = Vector2.zero;
				if (direction == "E") {
					testPos = new Vector2 (originalPosition.x + (safetyStop * 0.64f), originalPosition.y);
				} else if (direction == "W") {
					testPos = new Vector2 (originalPosition.x - (safetyStop * 0.64f), originalPosition.y);
				} else if (direction == "N") {
					testPos = new Vector2 (originalPosition.x, originalPosition.y + (safetyStop * 0.64f) + 0.08f);
				} else if (direction == "S") {
					testPos = new Vector2 (originalPosition.x, originalPosition.y - (safetyStop * 0.64f));
				}
				myBlocker = gc.tileInfo.IsOverlappingBlocker (testPos);
				if (myBlocker != null) {
					foundBlocker = true;
				}
			}
		}
		StartCoroutine (SpawnObjectAgentAtStart ());
	}

	public void SetupDanger ()
	{
		Danger myDanger = gc.spawnerMain.SpawnDanger (dangerHelper, "FireSpewer", "Varied");
		// The pathing box is 1 wide, as long as the spitter-to-blocker distance, and centred at
		// their midpoint. Spitter (0,0) and blocker (0,3.2) give size (1,3.2) centred at (0,1.6).
		pathingHelper.GetComponent<BoxCollider2D> ().size = new Vector2 (1, Vector2.Distance (tr.position, myBlocker.transform.position));
		pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2, (tr.position.y + myBlocker.transform.position.y) / 2);
		// The danger box is 3 wide and shortened at the spitter end. For N with the same 3.2
		// distance it is 2.88 long and centred at y = 1.44; S trims 0.64 and shifts +0.32, while E
		// and W trim 0.32 and shift 0.16 back toward the spitter.
		if (direction == "N") {
			myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3, Vector2.Distance (tr.position, myBlocker.transform.position) - 0.32f);
			myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2, ((tr.position.y + myBlocker.transform.position.y) / 2) - 0.16f);
		} else if (direction == "S") {
			myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3, Vector2.Distance (tr.position, myBlocker.transform.position) - 0.64f);
			myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2, ((tr.position.y + myBlocker.transform.position.y) / 2) + 0.32f);
		} else if (direction == "E") {
			myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (Vector2.Distance (tr.position, myBlocker.transform.position) - 0.32f, 3);
			myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (((tr.position.x + myBlocker.transform.position.x) / 2) - 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2);
		} else if (direction == "W") {
			myDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (Vector2.Distance (tr.position, myBlocker.transform.position) - 0.32f, 3);
			myDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (((tr.position.x + myBlocker.transform.position.x) / 2) + 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2);
		}
		objectCollider.offset = new Vector2 (0, -0.06f);
		// UpdateDanger sets a large penalty and starts the after-load coroutine. The penalty here
		// is then zeroed before Apply, and the tag is cleared after RefreshPenalties, so the
		// region gets its marking from the pathing helper's tag 7.
		UpdateDanger ();
		myDanger.noFlee = true;
		myDanger.GetComponent<GraphUpdateScene> ().penaltyDelta = 0;
		myDanger.GetComponent<GraphUpdateScene> ().Apply ();
		gc.tileInfo.RefreshPenalties (dangerHelper.danger.tr.position);
		myDanger.GetComponent<GraphUpdateScene> ().setTag = 0;
		myDanger.GetComponent<GraphUpdateScene> ().Apply ();
		pathingHelper.GetComponent<GraphUpdateScene> ().setTag = 7;
		pathingHelper.GetComponent<GraphUpdateScene> ().Apply ();
	}

	/// <summary>
	/// Triggering starts spewing at once, and the first trigger also turns a fixed spitter into a
	/// mover.
	/// </summary>
	public override void Trap (Agent myAgent)
	{
		base.Trap (myAgent);
		StartSpewing ();
		if (!movingObject)
			BecomeMovingObject ();
	}

	public override void Interact (Agent agent)
	{
		base.Interact (agent);
	}

	/// <summary>
	/// The collider becomes a trigger and the object leaves static batching so it can slide. The
	/// mapping is N to E, S to W, E to N and W to S.
	/// </summary>
	public void BecomeMovingObject ()
	{
		movingObject = true;
		Networkinteractable = false;
		go.isStatic = false;
		objectCollider.isTrigger = true;
		go.layer = 23;
		noBrokenSprite = true;
		switch (direction) {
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
		// Flags a repath on each agent whose pathing mode is 1.
		for (int i = 0; i < gc.agentList.Count; i++) {
			if (gc.agentList [i].pathing == 1) {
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
		MyCollision (null);
	}

	/// <summary>
	/// A wall hit (passed as null) or a solid, non-floor ObjectReal reverses the slide; other tags
	/// are ignored. An empty direction stays empty.
	/// </summary>
	public void MyCollision (PlayfieldObject collidingObject)
	{
		bool doReverse = false;
		if (collidingObject == null) {
			doReverse = true;
		} else if (collidingObject.CompareTag ("ObjectReal")) {
			ObjectReal otherObject = (ObjectReal)collidingObject;
			if (!otherObject.notRealObject && !otherObject.OnFloor) {
				doReverse = true;
			}
		}
		if (doReverse == true) {			
			if (movementDirection == "N") {
				movementDirection = "S";
			} else if (movementDirection == "S") {
				movementDirection = "N";
			} else if (movementDirection == "E") {
				movementDirection = "W";
			} else if (movementDirection == "W") {
				movementDirection = "E";
			}
			FindColliderSize ();
		}
	}

	public void FindColliderSize ()
	{
		// N and S get different heights; E, W and the empty direction all take the else branch.
		if (movementDirection == "N") {
			objectCollider.size = new Vector2 (0.32f, 0.28f);
			objectCollider.offset = new Vector2 (0, 0);
		} else if (movementDirection == "S") {
			objectCollider.size = new Vector2 (0.32f, 0.64f);
			objectCollider.offset = new Vector2 (0, 0);
		} else {
			objectCollider.size = new Vector2 (0.64f, 0.24f);
			objectCollider.offset = new Vector2 (0, 0);
		}
	}

	/// <summary>
	/// A single hit of at least damageThreshold (200 from SetVars) destroys the object; a hit of
	/// 150 passes through to the base class only.
	/// </summary>
	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject (damagerObject, damageAmount);
		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	/// <summary>
	/// Before the base destroy the sound fades, the pathing tag is cleared and agents held inside
	/// the danger are released.
	/// </summary>
	public override void DestroyMe (PlayfieldObject damagerObject)
	{
		gc.audioHandler.Fade (this, "FireSpewerFire");
		pathingHelper.GetComponent<GraphUpdateScene> ().setTag = 0;
		pathingHelper.GetComponent<GraphUpdateScene> ().Apply ();
		if (dangerHelper.danger != null) {
			for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++) {
				if (dangerHelper.danger.colliderList [i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite")) {
					// An agent sprite's collider sits two transforms below its Agent.
					Agent agent = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
					agent.SetTempDontMove (false);
					agent.SetTempRun (false, 0f);
				}
			}
		}
		base.DestroyMe (damagerObject);
	}




	/// <summary>
	/// The penalty is set before the coroutine starts, so the post-load update sees it.
	/// </summary>
	void UpdateDanger ()
	{
		dangerHelper.danger.GetComponent<GraphUpdateScene> ().penaltyDelta = 100000;
		StartCoroutine (gc.spawnerMain.UpdateDangerAfterLoad (dangerHelper.danger));
	}

	/// <summary>
	/// The sound fades only if something has pushed the timer past 0.1 during the 0.15 s wait.
	/// </summary>
	public IEnumerator StartedFire (Bullet myBullet)
	{
		timeSinceLastFlamethrowerFire = 0;
		yield return new WaitForSeconds (0.15f);
		if (timeSinceLastFlamethrowerFire > 0.1f) {
			gc.audioHandler.Fade (this, "FireSpewerFire");
		}
	}

	/// <summary>
	/// Agents that ignore danger, and ghosts, never stop. For N or S it checks whether the helper
	/// point and the agent lie on opposite sides of the spitter's x, with the agent over 0.96 away;
	/// x = 5, agent 3.8, helper 5.3 returns true, while agent 4.5 returns false.
	/// </summary>
	public bool MustStop (Agent myAgent)
	{
		if (myAgent.dontStopForDanger || myAgent.ghost)
			return false;
		SetMustStopAgentHelperPos (myAgent, direction);
		Vector3 agentHelperPos = myAgent.agentHelperTr.position;
		Vector3 agentPos = myAgent.tr.position;
		if (direction == "N" || direction == "S") {
			if (agentHelperPos.x > curPosition.x && agentPos.x < curPosition.x && curPosition.x - agentPos.x > 0.96f)
				return true;
			if (agentHelperPos.x < curPosition.x && agentPos.x > curPosition.x && agentPos.x - curPosition.x > 0.96f)
				return true;
		} else {
			if (agentHelperPos.y > curPosition.y && agentPos.y < curPosition.y && curPosition.y - agentPos.y > 0.96f)
				return true;
			if (agentHelperPos.y < curPosition.y && agentPos.y > curPosition.y && agentPos.y - curPosition.y > 0.96f)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Only the server sets the state and, for a fixed spitter, makes each agent in the danger
	/// repath and stop if MustStop says so.
	/// </summary>
	public void StartSpewing ()
	{
		timeToNextstate = state1Time;
		timeSinceLastBullet = 0;
		timeSinceLastPathChange = 0;
		if (gc.serverPlayer) {
			Networkstate = 1;
		}
		if (gc.serverPlayer) {
			if (!movingObject) {
				for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++) {
					if (dangerHelper.danger.colliderList [i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite")) {
						Agent agent = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
						agent.pathfindingAI.rePath = true;
						if (MustStop (agent))
							agent.SetTempDontMove (true);
					}
				}
			}
		}
	}

	public void ToggleFunctional ()
	{
		if (functional)
			MakeNonFunctional (null);
		else
			MakeFunctional ();
	}

	/// <summary>
	/// The check runs after the base call, so SwitchOn fires only if functional is still false at
	/// that point.
	/// </summary>
	public override void MakeFunctional ()
	{
		base.MakeFunctional ();
		if (functional == false) {
			Networkfunctional = true;
			SwitchOn ();
		}
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional (damagerObject);
		if (functional == true) {
			Networkfunctional = false;
			SwitchOff ();
		}
	}

	/// <summary>
	/// The sound fades on every peer; only the server releases agents, zeroes the penalty,
	/// refreshes tile penalties and destroys the danger.
	/// </summary>
	public void SwitchOff ()
	{
		gc.audioHandler.Fade (this, "FireSpewerFire");
		if (gc.serverPlayer) {
			if (dangerHelper.danger != null) {
				for (int i = 0; i < dangerHelper.danger.colliderList.Count; i++) {
					if (dangerHelper.danger.colliderList [i] != null && dangerHelper.danger.colliderList [i].CompareTag ("AgentSprite")) {
						Agent agent = dangerHelper.danger.colliderList [i].transform.parent.transform.parent.GetComponent<Agent> ();
						agent.SetTempDontMove (false);
						agent.SetTempRun (false, 0f);
					}
				}
				dangerHelper.danger.GetComponent<GraphUpdateScene> ().penaltyDelta = 0;
				dangerHelper.danger.GetComponent<GraphUpdateScene> ().Apply ();
				gc.tileInfo.RefreshPenalties (dangerHelper.danger.tr.position);
				dangerHelper.danger.DestroyMe (false);
			}
		}
	}

	public void SwitchOn ()
	{
		SetupDanger ();
	}

	IEnumerator SpitFireballsContinuous ()
	{
		// Fires every 2 seconds once loading completes, skipping shots while destroyed; -1 because
		// the server picks the id itself.
		while (true) {
			if (gc.loadComplete && !destroyed) {
				SpitFireball (-1);
			}
			yield return new WaitForSeconds (2);
		}
	}

	/// <summary>
	/// The host skips the call since it already spawned the bullet locally.
	/// </summary>
	[ClientRpc]
	public void RpcSpitFireball (int bulletNetID)
	{
		if (!gc.serverPlayer) {
			SpitFireball (bulletNetID);
		}
	}

	public void SpitFireball (int bulletNetID)
	{
		Bullet bullet = gc.spawnerMain.SpawnBullet (tr.position, bulletStatus.Fireball, this);
		gc.audioHandler.Play (this, "SpitFireball");
		float bulletAngle = 0;
		switch (direction) {
		case "N":
			bulletAngle = 0;
			break;
		case "S":
			bulletAngle = 180;
			break;
		case "E":
			bulletAngle = 270;
			break;
		case "W":
			bulletAngle = 90;
			break;
		}
		bullet.tr.rotation = Quaternion.Euler (0, 0, bulletAngle);
		// Moves the bullet 0.48 ahead along its rotation so it starts in front of the spitter.
		bullet.movement.MoveForwardTransform (0.48f);
		if (gc.multiplayerMode) {
			if (gc.serverPlayer) {
				// In multiplayer the server draws an id in 0 to 9999 and sends it; clients take
				// the id from the RPC.
				bullet.bulletNetID = Random.Range (0, 10000);
				CallRpcSpitFireball (bullet.bulletNetID);
			} else {
				bullet.bulletNetID = bulletNetID;
			}
		}
	}

	public override void ObjectUpdate ()
	{
		// Slides at 3 units per second. Depth comes from y: y = 10 gives z = -2 + 0.01 = -1.99.
		if (!destroyed && !destroying && functional && movingObject) {
			Vector2 newMoveDirection = new Vector2 (0, 0);
			switch (movementDirection) {
			case "N":
				newMoveDirection += Vector2.up;
				break;
			case "S":
				newMoveDirection -= Vector2.up;
				break;
			case "E":
				newMoveDirection += Vector2.right;
				break;
			case "W":
				newMoveDirection -= Vector2.right;
				break;
			}
			tr.Translate (newMoveDirection * Time.deltaTime * 3);
			tr.position = new Vector3 (tr.position.x, tr.position.y, -2 + (tr.position.y * 100 / 100000.0f));
		}
	}

	//Networking

	void UNetVersion ()
	{
	}

	public int Networkstate {
		get {
			return state;
		}
		[param: In]
		set {
			// SetSyncVar stores the value and marks the same dirty bit that OnSerialize and
			// OnDeserialize test.
			SetSyncVar (value, ref state, 1048576u);
		}
	}

	/// <summary>
	/// Runs on the receiving client and unpacks the bullet id written by CallRpcSpitFireball.
	/// </summary>
	protected static void InvokeRpcRpcSpitFireball (NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
			Debug.LogError ("RPC RpcSpitFireball called on server.");
		else
			((FireballSpitter)obj).RpcSpitFireball ((int)reader.ReadPackedUInt32 ());
	}

	/// <summary>
	/// Writes the message header, the RPC hash, this object's netId and the bullet id, in the order
	/// the invoker reads them back.
	/// </summary>
	public void CallRpcSpitFireball (int bulletNetID)
	{
		if (!NetworkServer.active) {
			Debug.LogError ("RPC Function RpcSpitFireball called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter ();
		networkWriter.Write ((short)0);
		networkWriter.Write ((short)2);
		networkWriter.WritePackedUInt32 ((uint)kRpcRpcSpitFireball);
		networkWriter.Write (GetComponent<NetworkIdentity> ().netId);
		networkWriter.WritePackedUInt32 ((uint)bulletNetID);
		SendRPCInternal (networkWriter, 0, "RpcSpitFireball");
	}

	/// <summary>
	/// Registers the RPC handler under its hash once per type before any instance runs.
	/// </summary>
	static FireballSpitter ()
	{
		kRpcRpcSpitFireball = -1125708905;
		NetworkBehaviour.RegisterRpcDelegate (typeof(FireballSpitter), kRpcRpcSpitFireball, new NetworkBehaviour.CmdDelegate (InvokeRpcRpcSpitFireball));
		NetworkCRC.RegisterBehaviour ("FireballSpitter", 0);
	}

	/// <summary>
	/// A full write sends just the state. A delta write always sends the dirty mask and adds the
	/// state only when its bit is set, returning true if this class or the base wrote changes.
	/// </summary>
	public override bool OnSerialize (NetworkWriter writer, bool forceAll)
	{
		bool retVal = base.OnSerialize (writer, forceAll);
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)state);
			return true;
		}
		bool wroteSyncVarDirtyBits = false;
		if ((syncVarDirtyBits & 1048576u) != 0u) {
			if (!wroteSyncVarDirtyBits) {
				writer.WritePackedUInt32 (syncVarDirtyBits);
				wroteSyncVarDirtyBits = true;
			}
			writer.WritePackedUInt32 ((uint)state);
		}
		if (!wroteSyncVarDirtyBits) {
			writer.WritePackedUInt32 (syncVarDirtyBits);
		}
		return wroteSyncVarDirtyBits || retVal;
	}

	/// <summary>
	/// Reads in the same order OnSerialize writes: the state alone on initial sync, otherwise the
	/// mask followed by the state only when its bit is set.
	/// </summary>
	public override void OnDeserialize (NetworkReader reader, bool initialState)
	{
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			state = (int)reader.ReadPackedUInt32 ();
			return;
		}
		int num = (int)reader.ReadPackedUInt32 ();
		if ((num & 1048576) != 0) {
			state = (int)reader.ReadPackedUInt32 ();
		}
	}
}
