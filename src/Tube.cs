/*
 * A wall-mounted tube that, on the server, spawns "FactoryObject" items every 3 seconds and
 * launches them toward a conveyor belt found up to three tiles ahead. Start drops the tube on all
 * level themes except 1 and 2, rotates it to its direction and measures the belt distance.
 * SwitchOn runs SetupDanger, which scans tiles from originalPosition to size the pathingHelper box
 * and, when a blocker is found, a spawned "FireSpewer" danger, then tags the pathfinding graph.
 * Trap switches it into moving mode, where ObjectUpdate slides it sideways between the limits
 * SetupDanger found, and MyCollision reverses it. The synced state field is replicated by
 * OnSerialize and OnDeserialize through dirty bit 1048576.
 */
using System.Collections;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;

public class Tube : ObjectReal
{
	/// <summary>
	/// Always written through Networkstate so the sync dirty bit is set. RevertAllVars resets it to
	/// 0, and StartSpewing sets it to 1 on the server only.
	/// </summary>
	[SyncVar]
	public int state;

	/// <summary>
	/// Set to state0Time in SetVars and to state1Time by StartSpewing.
	/// </summary>
	public float timeToNextstate;

	public float timeSinceLastBullet;

	/// <summary>
	/// ObjectUpdate advances this, stopping once it reaches 5 seconds. StartedFire resets it to 0
	/// and reads it 0.15 seconds later.
	/// </summary>
	public float timeSinceLastFlamethrowerFire;

	public float timeSinceLastPathChange;

	/// <summary>
	/// Runs at right angles to the facing direction. It stays empty until BecomeMovingObject sets
	/// it, and MyCollision flips it to the opposite side.
	/// </summary>
	private string movementDirection;

	public float state0Time;

	public float state1Time;

	public bool agentsCanMove;

	/// <summary>
	/// Only set in moving mode. ObjectUpdate puts it back at movingDangerPos every frame.
	/// </summary>
	private Danger movingDanger;

	private Vector3 movingDangerPos;

	private Vector3 originalPosition;

	private GameObject myBlocker;

	private GameObject myBlockerMoving1;

	private GameObject myBlockerMoving2;

	/// <summary>
	/// SetVars sets the starting values (north and east 99999, south and west 0). SetupDanger
	/// replaces them in moving mode, and ObjectUpdate compares the tube's world position against
	/// them.
	/// </summary>
	private float northLimit;

	private float southLimit;

	private float eastLimit;

	private float westLimit;

	/// <summary>
	/// Tiles to the first conveyor belt ahead: 1 to 3, or 4 if none is found. East and west tubes
	/// add 0.5. SpitItem multiplies its launch force by this value.
	/// </summary>
	private float conveyorBeltDist;

	public Tube()
		: base()
	{
	}

	/// <summary>
	/// Called from both Awake and RecycleAwake, so a pooled tube gets the same defaults as a new
	/// one. Each tube rolls its own state times in the range 1 to 3 seconds.
	/// </summary>
	public void SetVars()
	{
		shiftTowardWalls = true;
		faceAwayFromWalls = true;
		fourDirection = true;
		shiftAmountEW = 0.2f;
		shiftAmountN = 0.36f;
		Networkinteractable = false;
		hazardType = "NoFlee";
		NetworkfireProof = true;
		NetworkdamageThreshold = 200;
		NetworkdamageAccumulates = false;
		noInterest = true;
		attachedToWall = true;
		NetworkcantMakeFollowersAttack = true;
		state0Time = Random.Range(1f, 3f);
		state1Time = Random.Range(1f, 3f);
		timeToNextstate = state0Time;
		agentsCanMove = true;
		eastLimit = 99999f;
		northLimit = 99999f;
		westLimit = 0f;
		southLimit = 0f;
		// The collider starts disabled and bullets pass through. BecomeMovingObject later makes
		// the collider a trigger.
		objectCollider.enabled = false;
		bulletsCanPass = true;
		hasUpdate = true;
		powerBoxShutDown = true;
	}

	/// <summary>
	/// Clears the per-tube runtime state for reuse. StopAllCoroutines and CancelInvoke end any
	/// SpitItem repeat and any pending StartedFire or UpdateDanger coroutines.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		Networkstate = 0;
		timeSinceLastBullet = 0f;
		timeSinceLastFlamethrowerFire = 0f;
		timeSinceLastPathChange = 0f;
		movementDirection = string.Empty;
		movingDanger = null;
		movingDangerPos = Vector3.zero;
		originalPosition = Vector3.zero;
		myBlocker = null;
		myBlockerMoving1 = null;
		myBlockerMoving2 = null;
		conveyorBeltDist = 0f;
		StopAllCoroutines();
		CancelInvoke();
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
		// Requires a child named "PathingHelper" that has a PlayfieldObject. Its BoxCollider2D and
		// GraphUpdateScene are resized and applied throughout this class.
		pathingHelper = tr.Find("PathingHelper").GetComponent<PlayfieldObject>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	/// <summary>
	/// Keeps tubes only when gc.levelTheme is 1 or 2. It orients the tube, records where it
	/// started, finds the belt and, on the server, schedules SpitItem.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		if (gc.levelTheme != 1 && gc.levelTheme != 2)
		{
			NetworkobjectName = "Tube";
			RemoveMe();
			return;
		}
		// Stored before any movement, so the SetupDanger scans start from the mounting spot even
		// if the tube has already slid.
		originalPosition = tr.position;
		float z = 0f;
		// Rotation around z is N 0, W 90, S 180, E 270 degrees. North and south also nudge the
		// sprite by 0.16, in z and in y respectively.
		switch (direction)
		{
		case "N":
			z = 0f;
			objectSprite.tr.position = new Vector3(objectSprite.tr.position.x, objectSprite.tr.position.y, objectSprite.tr.position.z - 0.16f);
			break;
		case "S":
			z = 180f;
			objectSprite.tr.position = new Vector3(objectSprite.tr.position.x, objectSprite.tr.position.y - 0.16f, objectSprite.tr.position.z);
			break;
		case "E":
			z = 270f;
			break;
		case "W":
			z = 90f;
			break;
		}
		tr.rotation = Quaternion.Euler(0f, 0f, z);
		// The root transform is rotated, but the sprite is set back to zero rotation so its art is
		// not turned with it.
		spr.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		FindConveyorBelt();
		if (gc.serverPlayer)
		{
			// Only the server spawns items. Clients receive them through the spawner.
			InvokeRepeating("SpitItem", -0.1f, 3f);
		}
	}

	/// <summary>
	/// Reads only the three tiles directly ahead, nearest first. Example: facing E with the first
	/// belt two tiles east gives 2 + 0.5 = 2.5. With no belt, a north tube gets 4.
	/// </summary>
	public void FindConveyorBelt()
	{
		TileData tileData = gc.tileInfo.GetTileData(tr.position);
		conveyorBeltDist = 4f;
		if (direction == "N")
		{
			if (gc.tileInfo.tileArray[tileData.posX, tileData.posY + 1].conveyorBelt)
			{
				conveyorBeltDist = 1f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX, tileData.posY + 2].conveyorBelt)
			{
				conveyorBeltDist = 2f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX, tileData.posY + 3].conveyorBelt)
			{
				conveyorBeltDist = 3f;
			}
		}
		else if (direction == "S")
		{
			if (gc.tileInfo.tileArray[tileData.posX, tileData.posY - 1].conveyorBelt)
			{
				conveyorBeltDist = 1f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX, tileData.posY - 2].conveyorBelt)
			{
				conveyorBeltDist = 2f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX, tileData.posY - 3].conveyorBelt)
			{
				conveyorBeltDist = 3f;
			}
		}
		else if (direction == "E")
		{
			if (gc.tileInfo.tileArray[tileData.posX + 1, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 1f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX + 2, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 2f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX + 3, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 3f;
			}
			conveyorBeltDist += 0.5f;
		}
		else if (direction == "W")
		{
			if (gc.tileInfo.tileArray[tileData.posX - 1, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 1f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX - 2, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 2f;
			}
			else if (gc.tileInfo.tileArray[tileData.posX - 3, tileData.posY].conveyorBelt)
			{
				conveyorBeltDist = 3f;
			}
			conveyorBeltDist += 0.5f;
		}
	}

	/// <summary>
	/// Finds the lane in front of the tube and the limits of sideways travel, then writes
	/// pathfinding tags. Without a blocker it only tags a fixed 5-unit box. With one, it spawns a
	/// FireSpewer danger sized to the lane.
	/// </summary>
	public void SetupDanger()
	{
		bool flag = false;
		int num = 0;
		// Steps 0.64 (one tile) at a time, for up to 100 tiles, until IsOverlappingBlocker returns
		// an object. North scans add an extra 0.08 in y.
		while (!flag && num < 100)
		{
			num++;
			Vector2 pos = Vector2.zero;
			if (direction == "E")
			{
				pos = new Vector2(originalPosition.x + (float)num * 0.64f, originalPosition.y);
			}
			else if (direction == "W")
			{
				pos = new Vector2(originalPosition.x - (float)num * 0.64f, originalPosition.y);
			}
			else if (direction == "N")
			{
				pos = new Vector2(originalPosition.x, originalPosition.y + (float)num * 0.64f + 0.08f);
			}
			else if (direction == "S")
			{
				pos = new Vector2(originalPosition.x, originalPosition.y - (float)num * 0.64f);
			}
			myBlocker = gc.tileInfo.IsOverlappingBlocker(pos);
			if (myBlocker != null)
			{
				flag = true;
			}
		}
		if (num > 6)
		{
			num = 6;
		}
		// Moving tubes also scan sideways, toward both the positive and the negative side, to find
		// where their travel must stop.
		if (movingObject)
		{
			flag = false;
			num = 0;
			if (direction == "N" || direction == "S")
			{
				while (!flag && num < 100)
				{
					num++;
					Vector2 vector = Vector2.zero;
					vector = new Vector2(originalPosition.x + (float)num * 0.64f, originalPosition.y);
					// A wall or object in the side tile sets the limit one tile short of it,
					// through the -0.64 offset. If the side tile is clear but the wall row behind
					// the tube (y - 0.64 for N) ends there, the wall tile one step back becomes
					// the limit with zero offset. Example: tube at x 5.0 and a wall at x 6.92 on
					// step 3 gives eastLimit 6.28.
					myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector, "Wall");
					if (myBlockerMoving1 == null)
					{
						myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector, "ObjectRealSprite");
					}
					float num2 = -0.64f;
					if (myBlockerMoving1 == null)
					{
						if (direction == "N")
						{
							vector = new Vector2(originalPosition.x + (float)num * 0.64f, originalPosition.y - 0.64f);
						}
						else if (direction == "S")
						{
							vector = new Vector2(originalPosition.x + (float)num * 0.64f, originalPosition.y + 0.64f);
						}
						if (!gc.tileInfo.IsOverlapping(vector, "Wall"))
						{
							if (direction == "N")
							{
								vector = new Vector2(originalPosition.x + (float)(num - 1) * 0.64f, originalPosition.y - 0.64f);
							}
							else if (direction == "S")
							{
								vector = new Vector2(originalPosition.x + (float)(num - 1) * 0.64f, originalPosition.y + 0.64f);
							}
							myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector, "Wall");
							num2 = 0f;
						}
					}
					if (myBlockerMoving1 != null)
					{
						flag = true;
						eastLimit = myBlockerMoving1.transform.position.x + num2;
					}
				}
				// Mirror of the east scan for the west. The offset is +0.64, so the limit sits one
				// tile inside the blocker.
				flag = false;
				num = 0;
				while (!flag && num < 100)
				{
					num++;
					Vector2 vector2 = Vector2.zero;
					vector2 = new Vector2(originalPosition.x - (float)num * 0.64f, originalPosition.y);
					myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector2, "Wall");
					if (myBlockerMoving2 == null)
					{
						myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector2, "ObjectRealSprite");
					}
					float num3 = 0.64f;
					if (myBlockerMoving2 == null)
					{
						if (direction == "N")
						{
							vector2 = new Vector2(originalPosition.x - (float)num * 0.64f, originalPosition.y - 0.64f);
						}
						else if (direction == "S")
						{
							vector2 = new Vector2(originalPosition.x - (float)num * 0.64f, originalPosition.y + 0.64f);
						}
						if (!gc.tileInfo.IsOverlapping(vector2, "Wall"))
						{
							if (direction == "N")
							{
								vector2 = new Vector2(originalPosition.x - (float)(num - 1) * 0.64f, originalPosition.y - 0.64f);
							}
							else if (direction == "S")
							{
								vector2 = new Vector2(originalPosition.x - (float)(num - 1) * 0.64f, originalPosition.y + 0.64f);
							}
							myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector2, "Wall");
							num3 = 0f;
						}
					}
					if (myBlockerMoving2 != null)
					{
						flag = true;
						westLimit = myBlockerMoving2.transform.position.x + num3;
					}
				}
			}
			else
			{
				// East and west tubes travel vertically. This scan repeats the same checks along
				// y, using x - 0.64 (E) or x + 0.64 (W) as the wall row behind.
				while (!flag && num < 100)
				{
					num++;
					Vector2 vector3 = Vector2.zero;
					vector3 = new Vector2(originalPosition.x, originalPosition.y + (float)num * 0.64f);
					myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector3, "Wall");
					if (myBlockerMoving1 == null)
					{
						myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector3, "ObjectRealSprite");
					}
					float num4 = -0.64f;
					if (myBlockerMoving1 == null)
					{
						if (direction == "E")
						{
							vector3 = new Vector2(originalPosition.x - 0.64f, originalPosition.y + (float)num * 0.64f);
						}
						else if (direction == "W")
						{
							vector3 = new Vector2(originalPosition.x + 0.64f, originalPosition.y + (float)num * 0.64f);
						}
						if (!gc.tileInfo.IsOverlapping(vector3, "Wall"))
						{
							if (direction == "E")
							{
								vector3 = new Vector2(originalPosition.x - 0.64f, originalPosition.y + (float)(num - 1) * 0.64f);
							}
							else if (direction == "W")
							{
								vector3 = new Vector2(originalPosition.x + 0.64f, originalPosition.y + (float)(num - 1) * 0.64f);
							}
							myBlockerMoving1 = gc.tileInfo.IsOverlapping(vector3, "Wall");
							num4 = 0f;
						}
					}
					if (myBlockerMoving1 != null)
					{
						flag = true;
						northLimit = myBlockerMoving1.transform.position.y + num4;
					}
				}
				flag = false;
				num = 0;
				while (!flag && num < 100)
				{
					num++;
					Vector2 vector4 = Vector2.zero;
					vector4 = new Vector2(originalPosition.x, originalPosition.y - (float)num * 0.64f);
					myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector4, "Wall");
					if (myBlockerMoving2 == null)
					{
						myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector4, "ObjectRealSprite");
					}
					float num5 = 0.64f;
					if (myBlockerMoving2 == null)
					{
						if (direction == "E")
						{
							vector4 = new Vector2(originalPosition.x - 0.64f, originalPosition.y - (float)num * 0.64f);
						}
						else if (direction == "W")
						{
							vector4 = new Vector2(originalPosition.x + 0.64f, originalPosition.y - (float)num * 0.64f);
						}
						if (!gc.tileInfo.IsOverlapping(vector4, "Wall"))
						{
							if (direction == "E")
							{
								vector4 = new Vector2(originalPosition.x - 0.64f, originalPosition.y - (float)(num - 1) * 0.64f);
							}
							else if (direction == "W")
							{
								vector4 = new Vector2(originalPosition.x + 0.64f, originalPosition.y - (float)(num - 1) * 0.64f);
							}
							myBlockerMoving2 = gc.tileInfo.IsOverlapping(vector4, "Wall");
							num5 = 0f;
						}
					}
					if (myBlockerMoving2 != null)
					{
						flag = true;
						southLimit = myBlockerMoving2.transform.position.y + num5;
					}
				}
			}
		}
		// No blocker within 100 tiles: only the pathingHelper box, 1 by 5, is placed in front and
		// tagged 3. No danger is spawned.
		if (myBlocker == null)
		{
			float num6 = 5f;
			pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(1f, num6);
			if (direction == "S")
			{
				pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(tr.position.x, tr.position.y - num6 / 2f);
			}
			else if (direction == "N")
			{
				pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(tr.position.x, tr.position.y + num6 / 2f);
			}
			else if (direction == "E")
			{
				pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(tr.position.x + num6 / 2f, tr.position.y);
			}
			else if (direction == "W")
			{
				pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2(tr.position.x - num6, tr.position.y);
			}
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 3;
			pathingHelper.GetComponent<GraphUpdateScene>().Apply();
			return;
		}
		// The pathing box runs from the tube to the blocker and is centred between them.
		Danger danger = gc.spawnerMain.SpawnDanger(dangerHelper, "FireSpewer", "Varied");
		pathingHelper.GetComponent<BoxCollider2D>().size = new Vector2(1f, Vector2.Distance(tr.position, myBlocker.transform.position));
		pathingHelper.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2f, (tr.position.y + myBlocker.transform.position.y) / 2f);
		if (direction == "N")
		{
			// The danger box is 3 wide and shortened so it does not cover the tube. Example:
			// facing N with the blocker 3.2 above gives a height of 2.88, centred 1.44 above the
			// tube.
			danger.GetComponent<BoxCollider2D>().size = new Vector2(3f, Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f);
			danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2f, (tr.position.y + myBlocker.transform.position.y) / 2f - 0.16f);
		}
		else if (direction == "S")
		{
			danger.GetComponent<BoxCollider2D>().size = new Vector2(3f, Vector2.Distance(tr.position, myBlocker.transform.position) - 0.64f);
			danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2f, (tr.position.y + myBlocker.transform.position.y) / 2f + 0.32f);
		}
		else if (direction == "E")
		{
			danger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f, 3f);
			danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2f - 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2f);
		}
		else if (direction == "W")
		{
			danger.GetComponent<BoxCollider2D>().size = new Vector2(Vector2.Distance(tr.position, myBlocker.transform.position) - 0.32f, 3f);
			danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((tr.position.x + myBlocker.transform.position.x) / 2f + 0.16f, (tr.position.y + myBlocker.transform.position.y) / 2f);
		}
		// In moving mode the danger covers the whole travel span. Example: westLimit 2 and
		// eastLimit 6 give a width of 4 centred at x 4, with 0.64 added to the height. The pathing
		// box then copies the danger box.
		if (movingObject)
		{
			if (direction == "N" || direction == "S")
			{
				danger.GetComponent<BoxCollider2D>().size = new Vector2(eastLimit - westLimit, danger.GetComponent<BoxCollider2D>().size.y + 0.64f);
				danger.GetComponent<BoxCollider2D>().transform.position = new Vector2((eastLimit + westLimit) / 2f, danger.GetComponent<BoxCollider2D>().transform.position.y);
			}
			else
			{
				danger.GetComponent<BoxCollider2D>().size = new Vector2(danger.GetComponent<BoxCollider2D>().size.x, northLimit - southLimit);
				danger.GetComponent<BoxCollider2D>().transform.position = new Vector2(danger.GetComponent<BoxCollider2D>().transform.position.x + 0.64f, (northLimit + southLimit) / 2f);
			}
			movingDanger = danger;
			movingDangerPos = danger.transform.position;
			pathingHelper.GetComponent<BoxCollider2D>().size = movingDanger.GetComponent<BoxCollider2D>().size;
			pathingHelper.GetComponent<BoxCollider2D>().transform.position = movingDanger.GetComponent<BoxCollider2D>().transform.position;
		}
		objectCollider.offset = new Vector2(0f, -0.06f);
		// Static tube: UpdateDanger sets a penalty of 100000 and starts the spawner's refresh
		// coroutine. This danger's penalty is then zeroed and applied, penalties are refreshed
		// around dangerHelper.danger, and the tag is set to 0 and applied.
		if (!movingObject)
		{
			UpdateDanger();
			danger.noFlee = true;
			danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
			danger.GetComponent<GraphUpdateScene>().Apply();
			gc.tileInfo.RefreshPenalties(dangerHelper.danger.tr.position);
			danger.GetComponent<GraphUpdateScene>().setTag = 0;
			danger.GetComponent<GraphUpdateScene>().Apply();
			danger.curPosition = danger.tr.position;
		}
		// The pathing box is tagged 3 when moving and 7 when static. Apply writes the tag to the
		// graph.
		if (movingObject)
		{
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 3;
		}
		else
		{
			pathingHelper.GetComponent<GraphUpdateScene>().setTag = 7;
		}
		pathingHelper.GetComponent<GraphUpdateScene>().Apply();
	}

	/// <summary>
	/// Every trigger restarts spewing. The switch to moving mode happens only the first time,
	/// because movingObject stays true afterwards.
	/// </summary>
	public override void Trap(Agent myAgent)
	{
		base.Trap(myAgent);
		StartSpewing();
		if (!movingObject)
		{
			BecomeMovingObject();
		}
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	/// <summary>
	/// The collider becomes a trigger and the GameObject non-static on layer 23, so ObjectUpdate
	/// can translate it. Movement runs at right angles to the facing: N→E, S→W, E→N, W→S.
	/// </summary>
	public void BecomeMovingObject()
	{
		movingObject = true;
		Networkinteractable = false;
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
		FindColliderSize();
	}

	/// <summary>
	/// Sets rePath only on agents whose pathing value is 1. All other agents are left as they are.
	/// </summary>
	public void ChangePathing()
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			if (gc.agentList[i].pathing == 1)
			{
				gc.agentList[i].pathfindingAI.rePath = true;
			}
		}
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
	}

	public override void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideWall(collidingObject, isTrigger);
	}

	/// <summary>
	/// A null argument comes from ObjectUpdate when a limit has been passed. A solid ObjectReal
	/// (one that is real and not on the floor) also reverses the tube. Agents leave the flag false.
	/// After any reversal the collider is resized for the new direction.
	/// </summary>
	public void MyCollision(PlayfieldObject collidingObject)
	{
		bool flag = false;
		if (collidingObject == null)
		{
			flag = true;
		}
		else if (collidingObject.CompareTag("ObjectReal"))
		{
			ObjectReal objectReal = (ObjectReal)collidingObject;
			if (!objectReal.notRealObject && !objectReal.OnFloor)
			{
				flag = true;
			}
		}
		else if (collidingObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)collidingObject;
			if (!agent.objectAgent)
			{
			}
		}
		if (flag)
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
			FindColliderSize();
		}
	}

	/// <summary>
	/// N gives 0.32x0.28 and S gives 0.32x0.64. E, W and an empty direction all fall to 0.64x0.24.
	/// </summary>
	public void FindColliderSize()
	{
		if (movementDirection == "N")
		{
			objectCollider.size = new Vector2(0.32f, 0.28f);
			objectCollider.offset = new Vector2(0f, 0f);
		}
		else if (movementDirection == "S")
		{
			objectCollider.size = new Vector2(0.32f, 0.64f);
			objectCollider.offset = new Vector2(0f, 0f);
		}
		else
		{
			objectCollider.size = new Vector2(0.64f, 0.24f);
			objectCollider.offset = new Vector2(0f, 0f);
		}
	}

	/// <summary>
	/// Damage does not accumulate (SetVars), so only a single hit at or above damageThreshold (200)
	/// destroys the tube.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= (float)damageThreshold)
		{
			DestroyMe(damagerObject);
		}
	}

	/// <summary>
	/// Before the base destroy, it resets the pathing box tag to 0 and applies it to the graph. It
	/// also cancels the repeating SpitItem.
	/// </summary>
	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		gc.audioHandler.Fade(this, "FireSpewerFire");
		pathingHelper.GetComponent<GraphUpdateScene>().setTag = 0;
		pathingHelper.GetComponent<GraphUpdateScene>().Apply();
		CancelInvoke();
		base.DestroyMe(damagerObject);
	}

	/// <summary>
	/// Works on dangerHelper.danger. The high penalty is set before the spawner's coroutine runs.
	/// </summary>
	private void UpdateDanger()
	{
		dangerHelper.danger.GetComponent<GraphUpdateScene>().penaltyDelta = 100000;
		StartCoroutine(gc.spawnerMain.UpdateDangerAfterLoad(dangerHelper.danger));
	}

	/// <summary>
	/// Each call resets the timer. The sound fades only if no later call reset it within 0.15
	/// seconds. Example: a second call 0.1 seconds later leaves about 0.05 on the timer at check
	/// time, so there is no fade.
	/// </summary>
	public IEnumerator StartedFire(Bullet myBullet)
	{
		timeSinceLastFlamethrowerFire = 0f;
		yield return new WaitForSeconds(0.15f);
		if (timeSinceLastFlamethrowerFire > 0.1f)
		{
			gc.audioHandler.Fade(this, "FireSpewerFire");
		}
	}

	/// <summary>
	/// Agents with dontStopForDanger, and ghosts, never stop. Otherwise it is true when the helper
	/// point, placed by SetMustStopAgentHelperPos, lies across the tube's axis from the agent and
	/// the agent is more than 0.96 away. Example: tube at x 10, agent at x 8.5, helper at x 10.2
	/// returns true. An agent at x 9.5 is only 0.5 away, so it returns false.
	/// </summary>
	public bool MustStop(Agent myAgent)
	{
		if (myAgent.dontStopForDanger || myAgent.ghost)
		{
			return false;
		}
		SetMustStopAgentHelperPos(myAgent, direction);
		if (direction == "N" || direction == "S")
		{
			if (myAgent.agentHelperTr.position.x > tr.position.x && myAgent.tr.position.x < tr.position.x && tr.position.x - myAgent.tr.position.x > 0.96f)
			{
				return true;
			}
			if (myAgent.agentHelperTr.position.x < tr.position.x && myAgent.tr.position.x > tr.position.x && myAgent.tr.position.x - tr.position.x > 0.96f)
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
			if (myAgent.agentHelperTr.position.y < tr.position.y && myAgent.tr.position.y > tr.position.y && myAgent.tr.position.y - tr.position.y > 0.96f)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Local timers reset on every peer, but only the server writes the synced state.
	/// </summary>
	public void StartSpewing()
	{
		timeToNextstate = state1Time;
		timeSinceLastBullet = 0f;
		timeSinceLastPathChange = 0f;
		if (gc.serverPlayer)
		{
			Networkstate = 1;
		}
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
	/// SwitchOn, and so SetupDanger, runs only if functional is still false after the base call.
	/// </summary>
	public override void MakeFunctional()
	{
		base.MakeFunctional();
		if (!functional)
		{
			Networkfunctional = true;
			SwitchOn();
		}
	}

	/// <summary>
	/// SwitchOff runs only if functional is still true after the base call.
	/// </summary>
	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
			SwitchOff();
		}
	}

	public void SwitchOff()
	{
		gc.audioHandler.Fade(this, "FireSpewerFire");
	}

	public void SwitchOn()
	{
		SetupDanger();
	}

	/// <summary>
	/// Does nothing while non-functional, or while 10 or more items in gc.itemList came from this
	/// tube. Each item spawns 0.16 in front of the tube and is pushed with a force of 60 times
	/// conveyorBeltDist; for example, 2.5 gives 150.
	/// </summary>
	public void SpitItem()
	{
		if (!functional)
		{
			return;
		}
		int num = 0;
		for (int i = 0; i < gc.itemList.Count; i++)
		{
			if (gc.itemList[i].cameFromTube == this)
			{
				num++;
			}
		}
		if (num >= 10)
		{
			return;
		}
		InvItem invItem = new InvItem();
		invItem.invItemName = "FactoryObject";
		invItem.SetupDetails(false);
		Vector3 position = Vector3.zero;
		switch (direction)
		{
		case "N":
			position = new Vector3(tr.position.x, tr.position.y + 0.16f, 0f);
			break;
		case "S":
			position = new Vector3(tr.position.x, tr.position.y - 0.16f, 0f);
			break;
		case "E":
			position = new Vector3(tr.position.x + 0.16f, tr.position.y, 0f);
			break;
		case "W":
			position = new Vector3(tr.position.x - 0.16f, tr.position.y, 0f);
			break;
		}
		Item item = gc.spawnerMain.SpawnItem(position, invItem);
		item.movement.KnockBackBullet(go, 60f * conveyorBeltDist, false, this);
		item.cameFromTube = this;
	}

	/// <summary>
	/// Runs only in moving mode after loading. The offset is along the local x axis, and Translate
	/// uses local space, so the tube's rotation turns it into the world direction. Example: a W
	/// tube at 90° moving N adds +right, which becomes world +y. A limit crossing calls
	/// MyCollision(null) to reverse.
	/// </summary>
	public override void ObjectUpdate()
	{
		if (!(destroyed || destroying) && functional)
		{
			if (timeSinceLastFlamethrowerFire < 5f)
			{
				timeSinceLastFlamethrowerFire += Time.deltaTime;
			}
			if (movingObject && gc.loadComplete)
			{
				Vector2 zero = new Vector2(0f, 0f);
				switch (movementDirection)
				{
				case "N":
					if (direction == "W")
					{
						zero += Vector2.right;
						if (tr.position.y > northLimit)
						{
							MyCollision(null);
						}
					}
					else
					{
						zero -= Vector2.right;
						if (tr.position.y > northLimit)
						{
							MyCollision(null);
						}
					}
					break;
				case "S":
					if (direction == "W")
					{
						zero -= Vector2.right;
						if (tr.position.y < southLimit)
						{
							MyCollision(null);
						}
					}
					else
					{
						zero += Vector2.right;
						if (tr.position.y < southLimit)
						{
							MyCollision(null);
						}
					}
					break;
				case "E":
					if (direction == "N")
					{
						zero += Vector2.right;
						if (tr.position.x > eastLimit)
						{
							MyCollision(null);
						}
					}
					else
					{
						zero -= Vector2.right;
						if (tr.position.x > eastLimit)
						{
							MyCollision(null);
						}
					}
					break;
				case "W":
					if (direction == "N")
					{
						zero -= Vector2.right;
						if (tr.position.x < westLimit)
						{
							MyCollision(null);
						}
					}
					else
					{
						zero += Vector2.right;
						if (tr.position.x < westLimit)
						{
							MyCollision(null);
						}
					}
					break;
				}
				// The speed is 3 units per second.
				tr.Translate(zero * Time.deltaTime * 3f);
				// z depends on y as -2 + y/1000. For example, y 5 gives z -1.995.
				tr.position = new Vector3(tr.position.x, tr.position.y, -2f + tr.position.y * 100f / 100000f);
				// The danger and pathing box are pinned to the span SetupDanger set, so they do
				// not follow the sliding tube.
				if (movingDanger != null)
				{
					movingDanger.tr.position = movingDangerPos;
					movingDanger.curPosition = movingDanger.tr.position;
					pathingHelper.tr.position = movingDangerPos;
				}
			}
		}
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// SetSyncVar stores the value and sets dirty bit 1048576, which OnSerialize checks.
	/// </summary>
	public int Networkstate
	{
		get
		{
			return state;
		}
		set
		{
			SetSyncVar(value, ref state, 1048576u);
		}
	}

	/// <summary>
	/// A full sync writes state after the base data. A delta sync writes the dirty mask, then state
	/// if its bit is set, and writes the mask even when nothing changed. It returns true if this
	/// class or the base wrote changes.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.WritePackedUInt32((uint)state);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576u) != 0)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.WritePackedUInt32((uint)state);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	/// <summary>
	/// Reads in the same order OnSerialize writes: state directly for the initial state, otherwise
	/// the mask first and state only if its bit is set.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			state = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			state = (int)reader.ReadPackedUInt32();
		}
	}
}
