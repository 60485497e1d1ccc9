/*
 * Runs a wall-mounted fire hazard that counts down while idle and then shoots fire bullets along
 * its facing while flaming, switching between these two states on random timers. Once level setup
 * has started, StartLate walks tile by tile along the facing to find the first blocker and marks
 * the tiles it passes as dangerous to walk. On the server, SetupDanger then builds a Danger zone
 * and a pathing box sized to that flame path. A spewer that becomes a moving object slides along a
 * rail at right angles to its facing and turns back at limits found by wall scans. The server owns
 * the state, the rail limits and the track position and sends them to clients through the Network
 * properties and OnSerialize/OnDeserialize.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Networking;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public partial class FireSpewer : ObjectReal {
	/// <summary>
	/// 0 is the idle countdown and 1 is flaming. StartSpewing and ObjectUpdate change it through
	/// Networkstate on the server only, so clients pick up the switch from the sync.
	/// </summary>
	[SyncVar]
	public int state;

	/// <summary>
	/// Countdown in seconds for the current state. It is set to state1Time when flaming starts and
	/// back to state0Time when flaming ends.
	/// </summary>
	public float timeToNextstate;
	/// <summary>
	/// Counts down despite its name. Each time it reaches zero, a bullet spawns and it resets to
	/// 0.05, so a flaming spewer fires about 20 bullets per second.
	/// </summary>
	public float timeSinceLastBullet;
	/// <summary>
	/// Reset to zero by every bullet and raised each frame in ObjectUpdate, with growth stopping at
	/// 5. StartedFire reads it to tell whether firing has stopped.
	/// </summary>
	public float timeSinceLastFlamethrowerFire;
	/// <summary>
	/// Counts down during flaming. On the server, each time it runs out, the agents in the zone are
	/// checked again and it resets to 0.2 seconds.
	/// </summary>
	public float timeSinceLastPathChange;

	/// <summary>
	/// Rail direction "N", "S", "E" or "W", or empty for a spewer that doesn't move.
	/// BecomeMovingObject sets it at right angles to the facing, and MyCollision flips it.
	/// </summary>
	string movementDirection;

	/// <summary>
	/// SetVars rolls both times anew, each between 1 and 3 seconds, so spewers placed side by side
	/// fall out of step.
	/// </summary>
	public float state0Time; //How long before the fire spewer starts to flame
    public float state1Time; //How long it is flaming

	/// <summary>
	/// Set false on each server check while flaming. In the idle state, a spewer that doesn't move
	/// releases the agents in its zone and sets it back to true.
	/// </summary>
	public bool agentsCanMove;

	/// <summary>
	/// For a moving spewer the Danger covers the whole rail. ObjectUpdate writes movingDangerPos
	/// back to it every frame so the zone stays fixed while the spewer slides.
	/// </summary>
	Danger movingDanger;
	Vector3 movingDangerPos;
	/// <summary>
	/// Spawn position taken in StartLate. Every tile scan measures from it, not from the current
	/// position.
	/// </summary>
	Vector3 originalPosition;
	/// <summary>
	/// First blocker found ahead along the facing. Null means none was found within 100 steps, and
	/// SetupDanger then takes its path that spawns no Danger.
	/// </summary>
	GameObject myBlocker;
	/// <summary>
	/// Walls that end the rail on its positive side (east or north) and its negative side (west or
	/// south).
	/// </summary>
	GameObject myBlockerMoving1;
	GameObject myBlockerMoving2;

	/// <summary>
	/// Position the server records when a moving spewer turns back toward N or E. A client snaps to
	/// it when its first StartMoving action arrives.
	/// </summary>
	[SyncVar]
	public Vector3 firstTrackPosition;
	/// <summary>
	/// Rail bounds in world units, written only on the server. SetVars starts them wide (east and
	/// north 99999, west and south 0), and the StartLate scans narrow them where a wall is found.
	/// </summary>
	[SyncVar]
	float northLimit;
	[SyncVar]
	float southLimit;
	[SyncVar]
	float eastLimit;
	[SyncVar]
	float westLimit;

	/// <summary>
	/// Blocks ObjectUpdate on clients until it is true. StartLate sets it at once for a spewer that
	/// doesn't move; a moving one waits for the first StartMoving action.
	/// </summary>
	public bool clientCanStartMoving;
	/// <summary>
	/// Loop state shared by all the StartLate scans, which reset both fields before each new scan.
	/// </summary>
	bool foundWall;
	int stepCount;

	/// <summary>
	/// Called from both Awake and RecycleAwake, so a pooled object gets fresh random timings and
	/// hazard settings each time it is used again. The limits are written only on the server
	/// because they are sync variables.
	/// </summary>
	public void SetVars () {
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.2f;

		Networkinteractable = false;
		hazardType = "NoFlee";
		NetworkfireProof = true;
		noInterest = true;

		attachedToWall = true;
		state0Time = UnityEngine.Random.Range (1f, 3f);
		state1Time = UnityEngine.Random.Range (1f, 3f);
		timeToNextstate = state0Time;
		NetworkdamageThreshold = 15;

		agentsCanMove = true;

		if (gc.levelType == "Tutorial") {
			spawnChanceSpecial = false;
		} else {
			spawnChanceSpecial = true;
		}

		if (gc.serverPlayer) {
			NetworkeastLimit = 99999;
			NetworknorthLimit = 99999;
			NetworkwestLimit = 0;
			NetworksouthLimit = 0;
		}

		hasUpdate = true;
	}

	/// <summary>
	/// Clears the per-use fields for pooling. StopAllCoroutines also ends StartLate, StartedFire
	/// and the danger-update coroutine, since all of them run on this component.
	/// </summary>
	public override void RevertAllVars () {
		base.RevertAllVars ();

		Networkstate = 0;
		timeSinceLastBullet = 0;
		timeSinceLastFlamethrowerFire = 0;
		timeSinceLastPathChange = 0;

		movementDirection = string.Empty;

		movingDanger = null;
		movingDangerPos = Vector3.zero;
		originalPosition = Vector3.zero;
		NetworkfirstTrackPosition = Vector3.zero;
		myBlocker = null;
		myBlockerMoving1 = null;
		myBlockerMoving2 = null;
		clientCanStartMoving = false;
		foundWall = false;
		stepCount = 0;

		StopAllCoroutines ();
	}

	protected override void Awake () {
		base.Awake ();

		SetVars ();

		// Needs child objects named DangerHelper and PathingHelper, each with a PlayfieldObject
		// component. Without them, Find or GetComponent returns null and the access throws here.
		dangerHelper = tr.Find ("DangerHelper").GetComponent<PlayfieldObject>();
		pathingHelper = tr.Find ("PathingHelper").GetComponent<PlayfieldObject>();
	}

	public override void RecycleAwake () {
		base.RecycleAwake ();

		SetVars ();
	}

	protected override void Start () {
		base.Start ();

		// Setup is deferred to a coroutine because the wall scans need the level's tiles to exist.
		StartCoroutine (StartLate ());
	}

	/// <summary>
	/// Polls once per frame until the level loader reports startedSetupMore, and only then reads
	/// positions and scans tiles.
	/// </summary>
	IEnumerator StartLate ()  {
		while (!gc.loadLevel.startedSetupMore) {
			yield return null;
		}

		originalPosition = tr.position;
		if (extraVar == 1) {
			BecomeMovingObject ();
		} else {
			clientCanStartMoving = true;
		}
		// Facing is turned into a z rotation: N 0, S 180, E 270 and W 90 degrees. ObjectUpdate
		// uses the same mapping for bullets, and rail motion depends on it through Space.Self.
		float localRotation = 0;
		if (direction == "N") {
			localRotation = 0;
		} else if (direction == "S") {
			localRotation = 180;
		} else if (direction == "E") {
			localRotation = 270;
            dangerHelper.tr.rotation = Quaternion.Euler(0, 0, 90);
        } else if (direction == "W") {
			localRotation = 90;
            dangerHelper.tr.rotation = Quaternion.Euler(0, 0, 90);
        }

		// The sprite's world rotation is reset so that only the object, not its picture, turns
		// with the facing.
		tr.rotation = Quaternion.Euler(0, 0, localRotation);
		spr.transform.rotation = Quaternion.Euler(0, 0, 0);

		// Each step moves one 0.64 tile plus a 0.08 nudge along the facing. Facing E from x=1.0,
		// step 1 checks x=1.72 and step 2 checks x=2.36. Each checked tile and its two side
		// neighbours are marked before the blocker test, so the blocking tile is marked too. The
		// scan stops at the first blocker or after 100 steps.
		while (!foundWall && stepCount < 100) {
			stepCount++;
			Vector2 needMyPos = Vector2.zero;
			if (direction == "E") {
				needMyPos = new Vector2 (originalPosition.x + stepCount * 0.64f + 0.08f, originalPosition.y);
			} else if (direction == "W") {
				needMyPos = new Vector2 (originalPosition.x - stepCount * 0.64f - 0.08f, originalPosition.y);
			} else if (direction == "N") {
				needMyPos = new Vector2 (originalPosition.x, originalPosition.y + stepCount * 0.64f + 0.08f);
			} else if (direction == "S") {
				needMyPos = new Vector2 (originalPosition.x, originalPosition.y - stepCount * 0.64f - 0.08f);
			}

			myBlocker = gc.tileInfo.IsOverlappingBlocker (needMyPos);
			gc.tileInfo.GetTileData(needMyPos).dangerousToWalk = true;
			if (direction == "E" || direction == "W") {
				gc.tileInfo.GetTileData(new Vector2 (needMyPos.x, needMyPos.y + 0.64f)).dangerousToWalk = true;
				gc.tileInfo.GetTileData(new Vector2 (needMyPos.x, needMyPos.y - 0.64f)).dangerousToWalk = true;
			} else {
				gc.tileInfo.GetTileData(new Vector2 (needMyPos.x + 0.64f, needMyPos.y)).dangerousToWalk = true;
				gc.tileInfo.GetTileData(new Vector2 (needMyPos.x - 0.64f, needMyPos.y)).dangerousToWalk = true;
			}
			if (myBlocker != null) {
				foundWall = true;
				break;
			}
		}

		if (stepCount > 6) {
			stepCount = 6;
		}

		// Only the server scans for the rail limits; clients receive them through the limit sync
		// variables.
		if (movingObject && gc.serverPlayer) {

			foundWall = false;
			stepCount = 0;

			if (direction == "N" || direction == "S") {
				// Scans east along the rail. A Wall or object sprite on the rail sets eastLimit
				// one tile (0.64) short of it. Otherwise, if the tile behind the rail at this
				// column has no wall, the back wall has ended, so the previous column's back tile
				// is tested and its wall's x is used with no offset. Example: the spewer is at
				// x=5.0 facing N, and the back wall stops after x=6.28. At step 3, x=6.92 has
				// nothing behind it, so x=6.28 is tested and eastLimit becomes 6.28.
				while (!foundWall && stepCount < 100) {
					stepCount++;
					Vector2 needMyPos = Vector2.zero;
					needMyPos = new Vector2 (originalPosition.x + stepCount * 0.64f, originalPosition.y);
					myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
					if (myBlockerMoving1 == null) {
						myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "ObjectRealSprite");
					}

					float offset = -.64f;

					if (myBlockerMoving1 == null) {
						if (direction == "N") {
							needMyPos = new Vector2 (originalPosition.x + stepCount * 0.64f, originalPosition.y - .64f);
						} else if (direction == "S") {
							needMyPos = new Vector2 (originalPosition.x + stepCount * 0.64f, originalPosition.y + .64f);
						}

						if (!gc.tileInfo.IsOverlapping (needMyPos, "Wall")) {
							 if (direction == "N") {
								needMyPos = new Vector2 (originalPosition.x + (stepCount-1) * 0.64f, originalPosition.y - .64f);
							} else if (direction == "S") {
								needMyPos = new Vector2 (originalPosition.x + (stepCount-1) * 0.64f, originalPosition.y + .64f);
							}
							myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
							offset = 0;
						}
					}
					
					if (myBlockerMoving1 != null) {
						foundWall = true;
						NetworkeastLimit = (myBlockerMoving1.transform.position.x + offset);
					}
				}

				foundWall = false;
				stepCount = 0;

				// Mirrors the east scan toward the west, with a +0.64 offset so the limit stops
				// one tile short on that side.
				while (!foundWall && stepCount < 100) {
					stepCount++;
					Vector2 needMyPos = Vector2.zero;
					needMyPos = new Vector2 (originalPosition.x - stepCount * 0.64f, originalPosition.y);
					myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
					if (myBlockerMoving2 == null) {
						myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "ObjectRealSprite");
					}

					float offset = 0.64f;

					if (myBlockerMoving2 == null) {
						if (direction == "N") {
							needMyPos = new Vector2 (originalPosition.x - stepCount * 0.64f, originalPosition.y - .64f);
						} else if (direction == "S") {
							needMyPos = new Vector2 (originalPosition.x - stepCount * 0.64f, originalPosition.y + .64f);
						}

						if (!gc.tileInfo.IsOverlapping (needMyPos, "Wall")) {
							if (direction == "N") {
								needMyPos = new Vector2 (originalPosition.x - (stepCount-1) * 0.64f, originalPosition.y - .64f);
							} else if (direction == "S") {
								needMyPos = new Vector2 (originalPosition.x - (stepCount-1) * 0.64f, originalPosition.y + .64f);
							}
							myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
							offset = 0;
						}
					}
					
					if (myBlockerMoving2 != null) {
						foundWall = true;
						NetworkwestLimit = (myBlockerMoving2.transform.position.x + offset);
					}
				}
			} else {
				// Facing E or W puts the rail on the y axis, so the same two-sided scan sets
				// northLimit and then southLimit. The back tile sits at x-0.64 for E and x+0.64
				// for W.
				while (!foundWall && stepCount < 100) {
					stepCount++;
					Vector2 needMyPos = Vector2.zero;
					needMyPos = new Vector2 (originalPosition.x, originalPosition.y + stepCount * 0.64f);
					myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
					if (myBlockerMoving1 == null) {
						myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "ObjectRealSprite");
					}

					float offset = -.64f;

					if (myBlockerMoving1 == null) {
						if (direction == "E") {
							needMyPos = new Vector2 (originalPosition.x - .64f, originalPosition.y + stepCount * 0.64f);
						} else if (direction == "W") {
							needMyPos = new Vector2 (originalPosition.x + .64f, originalPosition.y + stepCount * 0.64f);
						}

						if (!gc.tileInfo.IsOverlapping (needMyPos, "Wall")) {
							if (direction == "E") {
								needMyPos = new Vector2 (originalPosition.x - .64f, originalPosition.y + (stepCount-1) * 0.64f);
							} else if (direction == "W") {
								needMyPos = new Vector2 (originalPosition.x + .64f, originalPosition.y + (stepCount-1) * 0.64f);
							}
							myBlockerMoving1 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
							offset = 0;
						}
					}
					
					if (myBlockerMoving1 != null) {
						foundWall = true;
						NetworknorthLimit = (myBlockerMoving1.transform.position.y + offset);
					}
				}

				foundWall = false;
				stepCount = 0;

				while (!foundWall && stepCount < 100) {
					stepCount++;
					Vector2 needMyPos = Vector2.zero;
					needMyPos = new Vector2 (originalPosition.x, originalPosition.y - stepCount * 0.64f);
					myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
					if (myBlockerMoving2 == null) {
						myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "ObjectRealSprite");
					}

					float offset = 0.64f;

					if (myBlockerMoving2 == null) {
						if (direction == "E") {
							needMyPos = new Vector2 (originalPosition.x - .64f, originalPosition.y - stepCount * 0.64f);
						} else if (direction == "W") {
							needMyPos = new Vector2 (originalPosition.x + .64f, originalPosition.y - stepCount * 0.64f);
						}

						if (!gc.tileInfo.IsOverlapping (needMyPos, "Wall")) {
							if (direction == "E") {
								needMyPos = new Vector2 (originalPosition.x - .64f, originalPosition.y - (stepCount-1) * 0.64f);
							} else if (direction == "W") {
								needMyPos = new Vector2 (originalPosition.x + .64f, originalPosition.y - (stepCount-1) * 0.64f);
							}
							myBlockerMoving2 = gc.tileInfo.IsOverlapping (needMyPos, "Wall");
							offset = 0;
						}
					}
					
					if (myBlockerMoving2 != null) {
						foundWall = true;
						NetworksouthLimit = (myBlockerMoving2.transform.position.y + offset);
					}
				}
			}
		}

		StartCoroutine (SpawnObjectAgentAtStart ());

		// Only the server builds the Danger; clients see its effects through synced state and
		// agents.
		if (gc.serverPlayer) {
			SetupDanger ();
		}
	}

	/// <summary>
	/// With no blocker, only the pathing box is placed: 1 by 5, centred half its length ahead for
	/// N, S and E. With a blocker, a Danger is spawned and shaped to the gap. Example: the spewer
	/// is at y=0 facing N and the blocker is at y=3.2. The distance is 3.2, so the Danger is 3 by
	/// 2.88 and centred at y=1.6-0.16=1.44.
	/// </summary>
	public void SetupDanger () {

		if (myBlocker == null) {
			float length = 5;
			pathingHelper.GetComponent<BoxCollider2D> ().size = new Vector2 (1, length);

			if (direction == "S") {
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x, tr.position.y - (length/2));
			} else if (direction == "N") {
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x, tr.position.y + (length/2));
			} else if (direction == "E") {
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x + (length/2), tr.position.y);
			} else if (direction == "W") {
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (tr.position.x - length, tr.position.y);
			}
		} else {
			Danger spawningDanger = gc.spawnerMain.SpawnDanger (dangerHelper, "FireSpewer", "Varied");
			pathingHelper.GetComponent<BoxCollider2D> ().size = new Vector2 (1f, Vector2.Distance (tr.position, myBlocker.transform.position));
			pathingHelper.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f, (tr.position.y + myBlocker.transform.position.y) / 2f);

			if (direction == "N") {
				spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3, (Vector2.Distance (tr.position, myBlocker.transform.position)) - 0.32f);
				spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f, ((tr.position.y + myBlocker.transform.position.y) / 2f)-.16f);
			} else if (direction == "S") {
				spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (3, (Vector2.Distance (tr.position, myBlocker.transform.position)) - 0.64f);
				spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((tr.position.x + myBlocker.transform.position.x) / 2f, ((tr.position.y + myBlocker.transform.position.y) / 2f)+0.32f);
			} else if (direction == "E") {
				spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 ((Vector2.Distance (tr.position, myBlocker.transform.position)) - 0.32f, 3);
				spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (((tr.position.x + myBlocker.transform.position.x) / 2f)-.16f, (tr.position.y + myBlocker.transform.position.y) / 2f);
			} else if (direction == "W") {
				spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 ((Vector2.Distance (tr.position, myBlocker.transform.position)) - 0.32f, 3);
				spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (((tr.position.x + myBlocker.transform.position.x) / 2f)+.16f, (tr.position.y + myBlocker.transform.position.y) / 2f);
			}

			// A moving spewer's Danger is stretched over the whole rail. With eastLimit 8 and
			// westLimit 2 on a N/S spewer, it becomes 6 wide, gains 0.64 in height and is centred
			// at x=5. The pathing box copies its size and position.
			if (movingObject) {
				if (direction == "N" || direction == "S") {
					spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (eastLimit - westLimit, spawningDanger.GetComponent<BoxCollider2D> ().size.y + .64f);
					spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 ((eastLimit + westLimit) / 2f, spawningDanger.GetComponent<BoxCollider2D> ().transform.position.y);
				} else {
					spawningDanger.GetComponent<BoxCollider2D> ().size = new Vector2 (spawningDanger.GetComponent<BoxCollider2D> ().size.x, northLimit - southLimit );
					spawningDanger.GetComponent<BoxCollider2D> ().transform.position = new Vector2 (spawningDanger.GetComponent<BoxCollider2D> ().transform.position.x + .64f, (northLimit + southLimit) / 2f);
				}

				movingDanger = spawningDanger;
				movingDangerPos = spawningDanger.transform.position;
				pathingHelper.GetComponent<BoxCollider2D> ().size = movingDanger.GetComponent<BoxCollider2D> ().size;
				pathingHelper.GetComponent<BoxCollider2D> ().transform.position = movingDanger.GetComponent<BoxCollider2D> ().transform.position;
			}

			objectCollider.offset = new Vector2 (0, -.06f);
			spawningDanger.curPosition = spawningDanger.tr.position;
			// Only a spewer that doesn't move runs the spawner's danger update and marks its zone
			// noFlee.
			if (!movingObject) {
				UpdateDanger ();
				spawningDanger.noFlee = true;
			}
		}
	}

	/// <summary>
	/// Being trapped starts flaming at once and turns a spewer that doesn't move into a moving one,
	/// so its rail limits keep the values SetVars gave them.
	/// </summary>
	public override void Trap (Agent myAgent) {
		
		base.Trap (myAgent);

		StartSpewing ();

		if (!movingObject) {
			BecomeMovingObject ();
		}
	}

	public override void Interact (Agent agent) {
		
		base.Interact (agent);
	}

	/// <summary>
	/// On a client, the first StartMoving snaps the spewer to the server's firstTrackPosition and
	/// lets ObjectUpdate run. Later StartMoving actions change nothing because the flag stays true.
	/// noMoreObjectActions is cleared after every call, so it only skips handling for the call in
	/// which it was set.
	/// </summary>
	public override void ObjectAction (string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject) {
		
		base.ObjectAction (myAction, extraString, extraFloat, causerAgent, extraObject);

		if (!noMoreObjectActions && myAction != null) {
			switch (myAction) {
			case "StartMoving":
				if (!clientCanStartMoving) {
					clientCanStartMoving = true;
					tr.position = firstTrackPosition;
				}
				break;
			}
		}

		noMoreObjectActions = false;
	}

	/// <summary>
	/// Makes the spewer a trigger that can slide. The rail direction is set before FindColliderSize
	/// because the collider shape depends on it: facing N moves E, S moves W, E moves N and W moves
	/// S.
	/// </summary>
	public void BecomeMovingObject () {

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

		SimulateRb (true, true);
	}

	/// <summary>
	/// Asks every agent whose pathing value is 1 to recompute its path on its next pathfinding
	/// pass.
	/// </summary>
	public void ChangePathing () {
		for (int i = 0; i < gc.agentList.Count; i++) {
			if (gc.agentList [i].pathing == 1) {
				gc.agentList [i].pathfindingAI.rePath = true;
			}
		}
	}

	public override void ObjectCollide (PlayfieldObject collidingObject, bool isTrigger) {
		
		base.ObjectCollide (collidingObject, isTrigger);
	}

	public override void ObjectCollideWall (GameObject collidingObject, bool isTrigger) {

		base.ObjectCollideWall (collidingObject, isTrigger);
	}

	/// <summary>
	/// A null object means ObjectUpdate found a rail limit, which always reverses the spewer. A
	/// real object reverses it only if it is neither notRealObject nor OnFloor. In multiplayer, the
	/// server records the track position when the new direction is N or E and sends StartMoving.
	/// </summary>
	public void MyCollision (PlayfieldObject collidingObject) {
		bool bounce = false;
		if (collidingObject == null) {
			bounce = true;
		} else if (collidingObject.CompareTag ("ObjectReal")) {
			ObjectReal theObject = (ObjectReal)collidingObject;
			if (!theObject.notRealObject && !theObject.OnFloor) {
				bounce = true;
			}
		}

		if (bounce) {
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
			if (gc.multiplayerMode && gc.serverPlayer) {
				if (movementDirection == "N" || movementDirection == "E") {
					NetworkfirstTrackPosition = tr.position;
					gc.playerAgent.objectMult.ObjectAction(objectNetID, "StartMoving");
				}
			}
		}
	}

	/// <summary>
	/// Collider shape per rail direction: N is 0.32 by 0.28, S is 0.32 by 0.64, and E, W or empty
	/// is 0.64 by 0.24. Each call resets the offset to zero, replacing the -0.06 set in
	/// SetupDanger.
	/// </summary>
	public void FindColliderSize () {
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
	/// Only a single hit of at least damageThreshold (15 from SetVars) destroys the spewer here. A
	/// hit of 20 destroys it; a hit of 10 does not through this check.
	/// </summary>
	public override void DamagedObject (PlayfieldObject damagerObject, float damageAmount){
		base.DamagedObject(damagerObject, damageAmount);

		if (damageAmount >= damageThreshold) {
			DestroyMe (damagerObject);
		}
	}

	/// <summary>
	/// Agents inside the Danger are released from standing still and running before the base
	/// destroy runs. Afterwards SimulateRb puts both rigidbodies to sleep, because the object is
	/// now destroying or destroyed.
	/// </summary>
	public override void DestroyMe(PlayfieldObject damagerObject){
		gc.audioHandler.Fade (this, "FireSpewerFire");

		if (dangerHelper.danger != null) {
			List<Collider2D> dangerList = dangerHelper.danger.colliderList;
			for (int i = 0; i < dangerList.Count; i++) {
				Collider2D col = dangerList [i];
				if (col != null) {
					if (col.CompareTag ("AgentSprite")) {
						Agent ourAgent = col.GetComponent<ObjectSprite> ().agent;
						ourAgent.SetTempDontMove (false);
						ourAgent.SetTempRun (false, 0);
					}
				}
			}
		}

		base.DestroyMe(damagerObject);

		SimulateRb (false, true);
	}

	/// <summary>
	/// The spawner's coroutine runs on this component, so RevertAllVars can stop it.
	/// </summary>
	void UpdateDanger () {
		StartCoroutine (gc.spawnerMain.UpdateDangerAfterLoad(dangerHelper.danger));
	}

	/// <summary>
	/// Each bullet resets the counter and waits 0.15 seconds. Bullets come every 0.05 seconds while
	/// flaming, so the counter only passes 0.1 once firing has stopped, and only then does the fire
	/// sound fade.
	/// </summary>
	public IEnumerator StartedFire (Bullet myBullet) {
		timeSinceLastFlamethrowerFire = 0;
		yield return new WaitForSeconds (0.15f);
		if (timeSinceLastFlamethrowerFire > 0.1f) {
			gc.audioHandler.Fade (this, "FireSpewerFire");
		}
	}
		
	/// <summary>
	/// Players who are in control never stop, and neither do agents flagged dontStopForDanger or
	/// ghost. After placing the agent's helper point, it checks whether the helper and the agent
	/// lie on opposite sides of the flame line. It returns true only if the agent is more than 0.96
	/// from that line. Example: the line is at x=5, the agent is at 3.8 and the helper at 5.4; the
	/// gap of 1.2 returns true. An agent at 4.5 returns false.
	/// </summary>
	public bool MustStop (Agent myAgent) {

		if (myAgent.isPlayer != 0 && !myAgent.outOfControl) {
			return false;
		}

		if (myAgent.dontStopForDanger || myAgent.ghost) {
			return false;
		}
		
		SetMustStopAgentHelperPos (myAgent, direction);

		Vector3 agentHelperPos = myAgent.agentHelperTr.position;
		Vector3 agentPos = myAgent.tr.position;

		if (direction == "N" || direction == "S") {
			if (agentHelperPos.x > curPosition.x && agentPos.x < curPosition.x) {
				if (curPosition.x - agentPos.x > 0.96f) {
					return true;
				}
			} else if (agentHelperPos.x < curPosition.x && agentPos.x > curPosition.x) {
				if (agentPos.x - curPosition.x > 0.96f) {
					return true;
				}
			}
		} else {
			if (agentHelperPos.y > curPosition.y && agentPos.y < curPosition.y) {
				if (curPosition.y - agentPos.y > 0.96f) {
					return true;
				}
			} else if (agentHelperPos.y < curPosition.y && agentPos.y > curPosition.y) {
				if (agentPos.y - curPosition.y > 0.96f) {
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Zeroing timeSinceLastBullet makes the first bullet fire on the next flaming update. On a
	/// client only the timers change here, and the state switches when the server's value arrives.
	/// </summary>
	public void StartSpewing () {
		timeToNextstate = state1Time;
		timeSinceLastBullet = 0;
		timeSinceLastPathChange = 0;

		if (gc.serverPlayer) {
			Networkstate = 1;
		}
	}

	public void ToggleFunctional () {
		if (functional) {
			MakeNonFunctional (null);
		} else {
			MakeFunctional ();
		}
	}

	/// <summary>
	/// Checks functional after the base call, so the danger is rebuilt only when this call is what
	/// turns the spewer on.
	/// </summary>
	public override void MakeFunctional () {
		base.MakeFunctional ();

		if (!functional) {
			Networkfunctional = true;
			SwitchOn ();
		}
	}

	public override void MakeNonFunctional (PlayfieldObject damagerObject) {
		base.MakeNonFunctional (damagerObject);

		if (functional) {
			Networkfunctional = false;
			SwitchOff ();
		}
	}

	/// <summary>
	/// The fire sound fades on every peer. Only the server releases held agents and removes the
	/// Danger, and SwitchOn rebuilds it through SetupDanger.
	/// </summary>
	public void SwitchOff () {
		gc.audioHandler.Fade (this, "FireSpewerFire");

		if (gc.serverPlayer && dangerHelper.danger != null) {
			List<Collider2D> dangerList = dangerHelper.danger.colliderList;
			for (int i = 0; i < dangerList.Count; i++) {
				Collider2D col = dangerList [i];
				if (col != null) {
					if (col.CompareTag ("AgentSprite")) {
						Agent ourAgent = col.GetComponent<ObjectSprite> ().agent;
						ourAgent.SetTempDontMove (false);
						ourAgent.SetTempRun (false, 0);
					}
				}
			}
			dangerHelper.danger.DestroyMe (false);
		}
	}

	public void SwitchOn () {
		SetupDanger ();
	}

	/// <summary>
	/// isSimulated is only stored. Whether both this body and the sprite's body simulate depends
	/// only on activeObject and on not destroying or destroyed.
	/// </summary>
	public override void SimulateRb (bool isSimulated, bool changeStatus) {

		if (changeStatus) {
			simulatedRb = isSimulated;
		}

		if (activeObject && !destroying && !destroyed) {
			rb.simulated = true;
			objectSprite.rb.simulated = true;
		} else {
			rb.simulated = false;
			objectSprite.rb.simulated = false;
			rb.Sleep ();
			objectSprite.rb.Sleep ();
		}
	}

	/// <summary>
	/// Runs every frame. On clients nothing happens until clientCanStartMoving is true, and
	/// destroyed, destroying or non-functional spewers do nothing.
	/// </summary>
	public override void ObjectUpdate () {
		if (!gc.serverPlayer) {
			if (!clientCanStartMoving) {
				return;
			}
		}
		
		if (destroyed || destroying || !functional) {
			return;
		}

		// Idle countdown, which advances only while activeObject is true. Example with state0Time
		// 2.0: after 0.2 seconds (1.8 left) the server releases agents held from the last burst.
		// In the final 0.5 seconds, agents in the zone repath and those that MustStop are held. At
		// 0, flaming starts.
		if (state == 0) {
			if (activeObject) {
				timeToNextstate -= Time.deltaTime;
			}

			if (gc.serverPlayer) {
				if (timeToNextstate <= (state0Time - 0.2f)) {
					if (!agentsCanMove && !movingObject) {
						List<Collider2D> dangerList = dangerHelper.danger.colliderList;
						for (int i = 0; i < dangerList.Count; i++) {
							Collider2D col = dangerList [i];
							if (col != null) {
								if (col.CompareTag ("AgentSprite")) {
									Agent ourAgent = col.GetComponent<ObjectSprite> ().agent;
									ourAgent.SetTempDontMove (false);
									ourAgent.SetTempRun (true, 0);
								}
							}
						}
						agentsCanMove = true;
					}
				}
			}

			if (timeToNextstate < 0.5f) {
				if (gc.serverPlayer && !movingObject) {
					List<Collider2D> dangerList = dangerHelper.danger.colliderList;
					for (int i = 0; i < dangerList.Count; i++) {
						Collider2D col = dangerList [i];
						if (col != null) {
							if (col.CompareTag ("AgentSprite")) {
								Agent ourAgent = col.GetComponent<ObjectSprite> ().agent;
								ourAgent.pathfindingAI.rePath = true;
								if (MustStop (ourAgent)) {
									ourAgent.SetTempDontMove (true);
								}
							}
						}
					}
				}
			}

			if (timeToNextstate <= 0) {
				StartSpewing ();
			}
		} else if (state == 1) {
			// Flaming timers run without the activeObject check. Bullet spawning has no server
			// check, so every peer that reaches this spawns its own bullets.
			timeToNextstate -= Time.deltaTime;
			timeSinceLastBullet -= Time.deltaTime;
			timeSinceLastPathChange -= Time.deltaTime;

			if (timeSinceLastBullet <= 0) {
				timeSinceLastBullet = 0.05f;
				Bullet spawningBullet = gc.spawnerMain.SpawnBullet(tr.position, bulletStatus.Fire, this);
				float localRotation = 0;
				if (direction == "N") {
					localRotation = 0;
				} else if (direction == "S") {
					localRotation = 180;
				} else if (direction == "E") {
					localRotation = 270;
				} else if (direction == "W") {
					localRotation = 90;
				}

				spawningBullet.tr.rotation = Quaternion.Euler(0,0, localRotation);

				gc.audioHandler.Play (this, "FireSpewerFire");
				StartCoroutine (StartedFire (spawningBullet));
			}

			// Every 0.2 seconds the server holds agents about to cross the flame. When the flaming
			// time runs out, it returns to the idle state with a fresh state0Time countdown.
			if (gc.serverPlayer) {
				if (timeSinceLastPathChange <= 0) {
					timeSinceLastPathChange = 0.2f;
					if (dangerHelper != null) {
						List<Collider2D> dangerList = dangerHelper.danger.colliderList;
						for (int i = 0; i < dangerList.Count; i++) {
							Collider2D col = dangerList [i];
							if (col != null) {
								if (col.CompareTag ("AgentSprite")) {
									Agent ourAgent = col.GetComponent<ObjectSprite> ().agent;
									if (MustStop (ourAgent)) {
										ourAgent.SetTempDontMove (true);
									}
								}
							}
						}
					}
					agentsCanMove = false;
				}

				if (timeToNextstate <= 0) {
					timeToNextstate = state0Time;

					if (gc.serverPlayer) {
						Networkstate = 0;
					}
				}
			}
		}

		if (timeSinceLastFlamethrowerFire < 5) {
			timeSinceLastFlamethrowerFire += Time.deltaTime;
		}

		// Motion uses local x in Space.Self, so the facing rotation picks the world axis. Facing N
		// (0 degrees), local right is +x, so E adds right. Facing E (270 degrees), local right is
		// -y, so N subtracts right. Passing a limit calls MyCollision to reverse.
		if (movingObject && gc.loadComplete) { //Move along the rail

			if (!simulatedRb) {
				SimulateRb (true, true);
			}
				
			Vector2 mask = new Vector2 (0,0);
			switch (movementDirection) {
			case "N":
				if (direction == "W") {
					mask += (Vector2)Vector2.right;
					if (tr.position.y > northLimit) {
						MyCollision (null);
					}
				} else {
					mask -= (Vector2)Vector2.right;
					if (tr.position.y > northLimit) {
						MyCollision (null);
					}
				}
				break;
			case "S":
				if (direction == "W") {
					mask -= (Vector2)Vector2.right;
					if (tr.position.y < southLimit) {
						MyCollision (null);
					}
				} else {
					mask += (Vector2)Vector2.right;
					if (tr.position.y < southLimit) {
						MyCollision (null);
					}
				}
				break;
			case "E":
				if (direction == "N") {
					mask += (Vector2)Vector2.right;
					if (tr.position.x > eastLimit) {
						MyCollision (null);
					}
				} else {
					mask -= (Vector2)Vector2.right;
					if (tr.position.x > eastLimit) {
						MyCollision (null);
					}
				}
				break;
			case "W":
				if (direction == "N") {
					mask -= (Vector2)Vector2.right;
					if (tr.position.x < westLimit) {
						MyCollision (null);
					}
				} else {
					mask += (Vector2)Vector2.right;
					if (tr.position.x < westLimit) {
						MyCollision (null);
					}
				}
				break;
			}

			// Speed is 3 world units per second along the rail.
			tr.Translate (mask * Time.deltaTime * 3, Space.Self);
			// z follows y: z = -2 + y/1000, so y=10 gives z=-1.99.
			tr.position = new Vector3 (tr.position.x, tr.position.y, -2 + (tr.position.y * 100 / 100000));

			if (movingDanger != null) {
				movingDanger.tr.position = movingDangerPos;
				movingDanger.curPosition = movingDanger.tr.position;
				pathingHelper.tr.position = movingDangerPos;
			}
		}
	}

	void UNetVersion() {}

	/// <summary>
	/// Each Network property hands SetSyncVar its own bit, the powers of two from 1048576 to
	/// 33554432. OnSerialize and OnDeserialize test those same bits, so all three places must stay
	/// in step.
	/// </summary>
	public int Networkstate {
		get {
			return state;
		}
		[param: In]
		set {
			SetSyncVar(value, ref state, 1048576);
		}
	}

	public Vector3 NetworkfirstTrackPosition {
		get {
			return firstTrackPosition;
		}
		[param: In]
		set {
			SetSyncVar(value, ref firstTrackPosition, 2097152);
		}
	}

	public float NetworknorthLimit {
		get {
			return northLimit;
		}
		[param: In]
		set {
			SetSyncVar(value, ref northLimit, 4194304);
		}
	}

	public float NetworksouthLimit {
		get {
			return southLimit;
		}
		[param: In]
		set {
			SetSyncVar(value, ref southLimit, 8388608);
		}
	}

	public float NetworkeastLimit {
		get {
			return eastLimit;
		}
		[param: In]
		set {
			SetSyncVar(value, ref eastLimit, 16777216);
		}
	}

	public float NetworkwestLimit {
		get {
			return westLimit;
		}
		[param: In]
		set {
			SetSyncVar(value, ref westLimit, 33554432);
		}
	}

	//Sends info from host to clients

	public override bool OnSerialize (NetworkWriter writer, bool forceAll) {
		// A full write sends all six fields in a fixed order. Otherwise the dirty mask is written
		// once, before the first dirty field, followed by each dirty field in the same order. If
		// none are dirty, the mask is still written so the reader always finds one.
		bool flag = base.OnSerialize (writer, forceAll);
		if (forceAll) {
			writer.WritePackedUInt32 ((uint)state);
			writer.Write (firstTrackPosition);
			writer.Write (northLimit);
			writer.Write (southLimit);
			writer.Write (eastLimit);
			writer.Write (westLimit);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32 ((uint)state);
		}
		if ((base.syncVarDirtyBits & 2097152u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write (firstTrackPosition);
		}
		if ((base.syncVarDirtyBits & 4194304u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write (northLimit);
		}
		if ((base.syncVarDirtyBits & 8388608u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write (southLimit);
		}
		if ((base.syncVarDirtyBits & 16777216u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write (eastLimit);
		}
		if ((base.syncVarDirtyBits & 33554432u) != 0u) {
			if (!flag2) {
				writer.WritePackedUInt32 (base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write (westLimit);
		}

		if (!flag2) {
			writer.WritePackedUInt32 (base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	//Receives info from server on client

	public override void OnDeserialize (NetworkReader reader, bool initialState) {
		// Reads in the exact order OnSerialize writes: all six fields on the initial state,
		// otherwise the mask and then only the fields whose bits are set.
		base.OnDeserialize (reader, initialState);
		if (initialState) {
			state = (int)reader.ReadPackedUInt32 ();
			firstTrackPosition = reader.ReadVector3 ();
			northLimit = reader.ReadSingle ();
			southLimit = reader.ReadSingle ();
			eastLimit = reader.ReadSingle ();
			westLimit = reader.ReadSingle ();
			return;
		}
		int num = (int)reader.ReadPackedUInt32 ();
		if ((num & 1048576) != 0) {
			state = (int)reader.ReadPackedUInt32 ();
		}
		if ((num & 2097152) != 0) {
			firstTrackPosition = reader.ReadVector3 ();
		}
		if ((num & 4194304) != 0) {
			northLimit = reader.ReadSingle ();
		}
		if ((num & 8388608) != 0) {
			southLimit = reader.ReadSingle ();
		}
		if ((num & 16777216) != 0) {
			eastLimit = reader.ReadSingle ();
		}
		if ((num & 33554432) != 0) {
			westLimit = reader.ReadSingle ();
		}
	}
}
