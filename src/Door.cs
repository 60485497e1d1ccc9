/*
 * Runs a networked door. After the level loads it sets up the door's sprite, display name, light
 * obstacle, pathfinding tag and tile data. It then decides how players and AI agents may open,
 * close, lock, unlock, knock on, disarm or blow up the door, and it mirrors each change to peers.
 * Start runs WaitToStart and then Start2, which launches several coroutines that each wait on a
 * different gc load flag. Methods that change state act locally only when gc.serverPlayer or
 * gc.clientControlling is set; otherwise they forward a named action through
 * objectMult.ObjectAction, which arrives back here in ObjectAction. The static freerAgent,
 * playerFreed and freedPrisoners carry prison-break results between doors until ObjectLateUpdate
 * awards points.
 */
using UnityEngine;
using UnityEngine.Networking;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Owns two child ObjectReals, doorHelper and doorHelper2. It registers them in and removes them
/// from the gc object lists, and its knock noises and AI pass checks are keyed to doorHelper.
/// </summary>
public class Door : ObjectReal
{
	/// <summary>
	/// Per-instance setup shared by Awake and RecycleAwake, so a pooled door gets the same flags,
	/// the same 100-slot overlap buffer and the same attachment sprite as a new one.
	/// </summary>
	public void SetVars()
	{
		base.noShadow = true;
		base.noInterest = true;
		this.hasLightObstacle = true;
		// ObjectCollide reads up to 100 colliders from this buffer through OverlapCircleNonAlloc;
		// any hits past the 100th are not seen.
		this.hitsAlloc = new Collider2D[100];
		this.collidersDontDisappear = true;
		// Needs a child named AttachmentImage. If it is missing, Find returns null and the
		// GetComponent call throws.
		this.attachmentImage = this.tr.Find("AttachmentImage").GetComponent<tk2dSprite>();
		this.importantToClient = true;
		this.alwaysVisibleRogueVision = true;
		this.needsObjectCollideStay = true;
		this.hasUpdate = true;
		this.hasLateUpdate = true;
	}

	/// <summary>
	/// Returns a pooled door to its default state. The Network* setters are used so that the resets
	/// are also flagged for sync.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.Networklocked = false;
		this.NetworkwasLocked = false;
		this.Networkopen = false;
		this.outsideDoor = false;
		this.NetworkplacedDetonatorInitial = false;
		this.distributedKey = null;
		this.prisonDoor = 0;
		this.prisonWallDown = false;
		this.doorCooldown = -1f;
		this.doorPaused = false;
		this.noEntryCleared = false;
		this.openAfterLoad = false;
		this.canComeIn = false;
		this.lightObstacle = null;
		this.NetworkdoorType = string.Empty;
		// These three fields are static and shared by every door, so reverting any single door
		// also drops prison-break results still waiting for ObjectLateUpdate.
		Door.freerAgent = null;
		Door.playerFreed = false;
		this.openingOwnCheck = false;
		this.doorDetonatorAgent = null;
		this.NetworkhasDetonator = false;
		// SetVars sets this back to true whenever Awake or RecycleAwake runs.
		this.hasLightObstacle = false;
		Door.freedPrisoners = 0;
		this.boughtKeyInChunk = false;
		this.doorMustBeHard = false;
		this.usedTutorialKey = false;
		this.NetworkdoMakeHard = false;
		this.destroyingDoor = false;
		this.NetworkdoorHelperPosition = Vector3.zero;
		this.NetworkdoorHelper2Position = Vector3.zero;
		this.NetworkdoorHelperScale = Vector3.zero;
		this.NetworkdoorHelper2Scale = Vector3.zero;
		if (this.attachmentImage)
		{
			this.attachmentImage.gameObject.SetActive(false);
		}
		// Restores the child names that Start2 looks up with tr.Find on peers without authority.
		if (this.doorHelper)
		{
			this.doorHelper.name = "DoorHelper";
		}
		if (this.doorHelper2)
		{
			this.doorHelper2.name = "DoorHelper2";
		}
		this.objectHitbox.GetComponent<MeshRenderer>().enabled = true;
		this.interactingImmediate = false;
		this.graphUpdateScene.setTag = 2;
		// Halts any setup coroutines still pending from this door's previous use.
		base.StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
	}

	/// <summary>
	/// DestroyMe removes both helpers from the gc lists, so a recycled door has to register them
	/// again here. Only doorHelper2 goes into the late-update list.
	/// </summary>
	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
		this.gc.objectRealList.Add(this.doorHelper);
		this.gc.objectRealList.Add(this.doorHelper2);
		this.gc.objectRealListLateUpdate.Add(this.doorHelper2);
	}

	protected override void Start()
	{
		base.Start();
		base.StartCoroutine(this.WaitToStart());
	}

	/// <summary>
	/// Yields every frame until the level has started its later setup. Peers without authority also
	/// wait until doorType has arrived over the network, because Start2 branches on doorType.
	/// </summary>
	private IEnumerator WaitToStart()
	{
		while (!this.gc.loadLevel.startedSetupMore)
		{
			yield return null;
		}
		if (!this.gc.serverPlayer && !this.gc.clientControlling)
		{
			base.StartCoroutine(this.WaitForDetails());
		}
		else
		{
			this.Start2();
		}
		yield break;
	}

	private IEnumerator WaitForDetails()
	{
		// Null and empty both count as not yet synced. Start2 runs on the first frame in which
		// doorType holds text.
		while (this.doorType == string.Empty || this.doorType == null)
		{
			yield return null;
		}
		this.Start2();
		yield break;
	}

	/// <summary>
	/// One-time configuration once the level and doorType are ready. It sets names, sprites, damage
	/// stats, the light obstacle, helper geometry and pathfinding tags, then starts coroutines that
	/// finish the setup after later load stages.
	/// </summary>
	public void Start2()
	{
		// Places the attachment image on the door but just below the sprite's z, so the two never
		// share the same depth.
		this.attachmentImage.transform.position = new Vector3(this.tr.position.x, this.tr.position.y, this.objectSprite.tr.position.z - 0.0001f);
		// Peers without authority rebuild the visuals from synced state. The helper transforms
		// come from the four helper SyncVars, and the name and sprite come from doorType, locked
		// and damageAccumulates.
		if (!this.gc.serverPlayer && !this.gc.clientControlling)
		{
			if (this.tr.Find("DoorHelper") != null)
			{
				this.doorHelper = this.tr.Find("DoorHelper").GetComponent<ObjectReal>();
				this.doorHelper.GetComponent<DoorHelper>().door = this;
				this.doorHelper.tr.position = this.doorHelperPosition;
				this.doorHelper.tr.localScale = this.doorHelperScale;
				this.doorHelper.NetworkstartingChunk = this.startingChunk;
				this.doorHelper.startingChunkReal = this.startingChunkReal;
				this.doorHelper.hasStartingChunkReal = true;
			}
			if (this.tr.Find("DoorHelper2") != null)
			{
				this.doorHelper2 = this.tr.Find("DoorHelper2").GetComponent<ObjectReal>();
				this.doorHelper2.GetComponent<DoorHelper2>().door = this;
				this.doorHelper2.tr.position = this.doorHelper2Position;
				this.doorHelper2.tr.localScale = this.doorHelper2Scale;
				this.doorHelper2.NetworkstartingChunk = this.startingChunk;
				this.doorHelper2.startingChunkReal = this.startingChunkReal;
				this.doorHelper.hasStartingChunkReal = true;
			}
			if (this.hasDetonator && !base.destroyed)
			{
				this.AddDetonatorAttachmentImage();
			}
			if (this.placedDetonatorInitial)
			{
				// The first matching case wins, and an initially placed detonator outranks every
				// lock state. A locked DoorPanicRoom or DoorAutomatic is not "Hard", so it takes
				// the DoorLocked branch, not its own branch further down.
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorArmed", "Object"));
			}
			else if (this.doorType != "Hard" && this.locked)
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorLocked", "Object"));
			}
			else if (this.doorType == "Hard" && this.locked)
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHardLocked", "Object"));
			}
			else if (this.doorType == "Hard" && !this.locked)
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHard", "Object"));
			}
			else if (this.doorType == "DoorNoEntry")
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorNoEntry", "Object"));
			}
			else if (this.doorType == "DoorAutomatic")
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHardLocked", "Object"));
			}
			else if (this.doorType == "DoorPanicRoom")
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHardLocked", "Object"));
			}
			else
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"));
			}
			// The first three branches cover every combination except damageAccumulates true with
			// the door unlocked. So the NoEntry, Automatic and PanicRoom sprites appear only in
			// that case. For example, an unlocked accumulating DoorNoEntry facing E becomes
			// "DoorNoEntryNS".
			string spriteName = string.Empty;
			if (!base.damageAccumulates && this.locked)
			{
				spriteName = "DoorHardLocked";
			}
			else if (!base.damageAccumulates && !this.locked)
			{
				spriteName = "DoorHard";
			}
			else if (base.damageAccumulates && this.locked)
			{
				spriteName = "DoorLocked";
			}
			else if (this.doorType == "DoorNoEntry")
			{
				spriteName = "DoorNoEntry";
			}
			else if (this.doorType == "DoorAutomatic")
			{
				spriteName = "DoorHardLocked";
			}
			else if (this.doorType == "DoorPanicRoom")
			{
				spriteName = "DoorHardLocked";
			}
			else if (base.damageAccumulates && !this.locked)
			{
				spriteName = "Door";
			}
			// Doors facing E or W use the sprite variant with the "NS" suffix.
			if (this.direction == "E" || this.direction == "W")
			{
				spriteName += "NS";
			}
			if (!base.destroyed)
			{
				base.SetObjectSprite(spriteName);
			}
			// A door that joins already open gets no collider and no hitbox mesh, and it lets
			// bullets and melee through.
			if (this.open)
			{
				base.GetComponent<BoxCollider2D>().enabled = false;
				this.objectHitbox.GetComponent<MeshRenderer>().enabled = false;
				if (this.lightObstacle == null)
				{
					this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
				}
				this.bulletsCanPass = true;
				this.meleeCanPass = true;
			}
		}
		this.distributedKey = null;
		this.doorDetonatorAgent = null;
		this.graphUpdateScene.modifyTag = true;
		// Goes through the synced setter, so the "Normal" default reaches every peer.
		if (this.doorType == string.Empty)
		{
			this.NetworkdoorType = "Normal";
		}
		// Normal and DoorNoEntry doors keep a threshold of 30 and their current damageAccumulates.
		// Every other type gets 50 with no accumulation. DamagedObject here destroys the door when
		// a single hit reaches the threshold: 35 damage breaks a Normal door but not a Hard one.
		if (this.doorType == "Normal" || this.doorType == "DoorNoEntry")
		{
			this.NetworkdamageThreshold = 30;
		}
		else
		{
			this.NetworkdamageAccumulates = false;
			this.NetworkdamageThreshold = 50;
		}
		if (this.direction == "N" || this.direction == "S")
		{
			this.customShadow = true;
		}
		else
		{
			this.customShadow = false;
		}
		// Sets outsideDoor only to true. RevertAllVars is where it goes back to false.
		this.DetermineIfOutsideDoor();
		// An unlocked Normal door without a detonator on the outer edge of these four chunk kinds
		// becomes a DoorNoEntry, which limits AI entry in ObjectCollide.
		if (this.doorType == "Normal" && this.outsideDoor)
		{
			if (this.startingChunkRealDescription == "Hideout" || this.startingChunkRealDescription == "Factory" || this.startingChunkRealDescription == "Greenhouse" || this.startingChunkRealDescription == "MilitaryOutpost")
			{
				if (!this.locked && !this.hasDetonator)
				{
					string text = string.Empty;
					if (this.direction == "E" || this.direction == "W")
					{
						text = "NS";
					}
					if (!base.destroyed)
					{
						base.SetObjectSprite("DoorNoEntry" + text);
					}
					this.NetworkdoorType = "DoorNoEntry";
				}
			}
		}
		// On the authority the name is chosen only for these three cases, and Hard, Automatic and
		// PanicRoom are kept out of the DoorLocked name. Outside NoEntry doors also get graph tag
		// 8 here.
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			if (this.placedDetonatorInitial)
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorArmed", "Object"));
			}
			else if (this.doorType != "Hard" && this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom" && this.locked)
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorLocked", "Object"));
			}
			else if (this.doorType == "DoorNoEntry")
			{
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorNoEntry", "Object"));
				if (this.outsideDoor)
				{
					this.graphUpdateScene.setTag = 8;
				}
			}
		}
		// Marks every tile in a fixed 160 by 160 scan that shares this door's prison value and
		// chunk as panicRoom. Interact checks that flag to let only agents standing inside operate
		// the door.
		if (this.doorType == "DoorPanicRoom")
		{
			for (int i = 0; i < 160; i++)
			{
				for (int j = 0; j < 160; j++)
				{
					TileData tileData = this.gc.tileInfo.tileArray[i, j];
					if (tileData.prison == this.curTileData.prison && tileData.chunkID == this.startingChunk)
					{
						tileData.panicRoom = true;
					}
				}
			}
		}
		this.noStrikesIfDestroyed = true;
		// The first run records the obstacle's local position. Later runs on a recycled door
		// restore it before applying the offsets below, so the offsets do not build up on each
		// other.
		this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
		if (this.lightObstacleOriginalPosition == Vector3.zero)
		{
			this.lightObstacleOriginalPosition = this.lightObstacle.transform.localPosition;
		}
		else
		{
			this.lightObstacle.transform.localPosition = this.lightObstacleOriginalPosition;
		}
		this.lightObstacle.SetActive(true);
		// E and W doors get a tall, narrow hitbox of 0.56 by 1.04. The obstacle is lowered 0.3,
		// placed 0.24 right of the door, and scaled to 0.4 by 1.14.
		if (this.direction == "E" || this.direction == "W")
		{
			this.objectSprite.objectHitbox.size = new Vector2(0.56f, 1.04f);
			this.lightObstacle.transform.position = new Vector3(this.lightObstacle.transform.position.x, this.lightObstacle.transform.position.y - 0.3f, this.lightObstacle.transform.position.z);
			this.lightObstacle.transform.position = new Vector3(base.transform.position.x + 0.24f, this.lightObstacle.transform.position.y, this.lightObstacle.transform.position.z);
			this.lightObstacle.transform.localScale = new Vector3(0.4f, 1.14f, 1f);
			base.StartCoroutine(this.SetLightObstacleStuff());
		}
		else
		{
			// The later assignments overwrite the earlier ones, so N and S doors end with obstacle
			// scale (1.1, 0.2, 1) at local position (0, 0.54, 0).
			this.objectSprite.objectHitbox.size = new Vector2(0.64f, 0.56f);
			this.lightObstacle.transform.position = new Vector3(this.lightObstacle.transform.position.x, this.lightObstacle.transform.position.y - 0.36f + 0.25f, this.lightObstacle.transform.position.z);
			this.lightObstacle.transform.localScale = new Vector3(1.5f, 1.2f, 1f);
			this.lightObstacle.transform.localScale = new Vector3(1.1f, 0.2f, 1f);
			this.lightObstacle.transform.localPosition = new Vector3(0f, 0.54f, 0f);
			base.StartCoroutine(this.SetLightObstacleStuff());
		}
		base.StartCoroutine(this.SetDoorAsWall());
		// For an inside, unlocked door on the authority, doorHelper moves onto doorHelper2's
		// offset along the door's crossing axis and is stretched to scale 2 along that axis.
		if (!this.outsideDoor && !this.locked && (this.gc.serverPlayer || this.gc.clientControlling))
		{
			if (this.direction == "N" || this.direction == "S")
			{
				this.doorHelper.tr.localPosition = new Vector3(0f, this.doorHelper2.tr.localPosition.y, 0f);
				this.doorHelper.tr.localScale = new Vector3(1f, 2f, 1f);
			}
			else
			{
				this.doorHelper.tr.localPosition = new Vector3(this.doorHelper2.tr.localPosition.x, 0f, 0f);
				this.doorHelper.tr.localScale = new Vector3(2f, 1f, 1f);
			}
		}
		// HardIfBars is started before MakeDoorHard so that its doorMustBeHard flag can influence
		// the hardness roll.
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			if (this.doorType != "Hard")
			{
				base.StartCoroutine(this.HardIfBars());
			}
			if (this.doMakeHard)
			{
				base.StartCoroutine(this.MakeDoorHard());
			}
		}
		// Publishes the helper transforms through SyncVars. Peers without authority read them back
		// in Start2 to place their own helpers.
		this.NetworkdoorHelperPosition = this.doorHelper.tr.position;
		this.NetworkdoorHelperScale = this.doorHelper.tr.localScale;
		this.NetworkdoorHelper2Position = this.doorHelper2.tr.position;
		this.NetworkdoorHelper2Scale = this.doorHelper2.tr.localScale;
		// With immediateInteractions set, OpenDoor and CloseDoor run locally for the local
		// player's own interaction even without authority.
		if (!this.locked && !this.hasDetonator)
		{
			this.immediateInteractions = true;
		}
		base.StartCoroutine(this.GraphUpdateLate());
	}

	/// <summary>
	/// Waits for gc.loadComplete, then applies the graph tag chosen during setup. It opens the door
	/// if openAfterLoad was set. A prison door gets onPrisonEdge if any neighbour tile 0.64 away in
	/// the four directions has prison 0; otherwise the flag is left unchanged.
	/// </summary>
	private IEnumerator GraphUpdateLate()
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		this.graphUpdateScene.Apply();
		if (this.openAfterLoad)
		{
			this.OpenDoor(null);
		}
		if (this.prisonObject != 0)
		{
			if (this.gc.tileInfo.GetTileData(new Vector3(this.tr.position.x + 0.64f, this.tr.position.y, this.tr.position.z)).prison == 0)
			{
				this.onPrisonEdge = true;
			}
			else if (this.gc.tileInfo.GetTileData(new Vector3(this.tr.position.x - 0.64f, this.tr.position.y, this.tr.position.z)).prison == 0)
			{
				this.onPrisonEdge = true;
			}
			else if (this.gc.tileInfo.GetTileData(new Vector3(this.tr.position.x, this.tr.position.y + 0.64f, this.tr.position.z)).prison == 0)
			{
				this.onPrisonEdge = true;
			}
			else if (this.gc.tileInfo.GetTileData(new Vector3(this.tr.position.x, this.tr.position.y - 0.64f, this.tr.position.z)).prison == 0)
			{
				this.onPrisonEdge = true;
			}
		}
		yield break;
	}

	/// <summary>
	/// Waits one frame, then sets doorMustBeHard if an ObjectReal named "Bars" overlaps any of the
	/// four neighbouring tile centres. If gc.loadComplete is already true when Start2 runs,
	/// MakeDoorHard finishes before this check and the flag has no effect.
	/// </summary>
	public IEnumerator HardIfBars()
	{
		yield return null;
		if (this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x, this.tr.position.y + 0.64f), "ObjectReal", "Bars") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x, this.tr.position.y - 0.64f), "ObjectReal", "Bars") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y), "ObjectReal", "Bars") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y), "ObjectReal", "Bars"))
		{
			this.doorMustBeHard = true;
		}
		yield break;
	}

	/// <summary>
	/// Prepares the light obstacle after load. The authority waits one frame; other peers wait for
	/// gc.loadComplete. A door with no Wall tile within 0.48 in any of the four directions loses
	/// its obstacle and may cast a normal shadow.
	/// </summary>
	public IEnumerator SetLightObstacleStuff()
	{
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			yield return null;
		}
		else
		{
			while (!this.gc.loadComplete)
			{
				yield return null;
			}
		}
		if (this.lightObstacle != null)
		{
			this.lightObstacle.SetActive(true);
			yield return null;
			this.lightObstacle.transform.GetChild(0).GetComponent<Light2D.LightObstacleSprite>().Color = new Color32(0, 0, 0, 0);
			this.lightObstacle.transform.GetChild(0).GetComponent<Light2D.LightObstacleSprite>().AdditiveColor = new Color32(128, 128, 128, 79);
			Vector3 pos = new Vector3(this.tr.position.x, this.tr.position.y + 0.48f, this.tr.position.z);
			Vector3 pos2 = new Vector3(this.tr.position.x, this.tr.position.y - 0.48f, this.tr.position.z);
			Vector3 pos3 = new Vector3(this.tr.position.x + 0.48f, this.tr.position.y, this.tr.position.z);
			Vector3 pos4 = new Vector3(this.tr.position.x - 0.48f, this.tr.position.y, this.tr.position.z);
			if (!this.gc.tileInfo.IsOverlapping(pos, "Wall") && !this.gc.tileInfo.IsOverlapping(pos2, "Wall") && !this.gc.tileInfo.IsOverlapping(pos3, "Wall") && !this.gc.tileInfo.IsOverlapping(pos4, "Wall"))
			{
				this.lightObstacle.SetActive(false);
				this.hasLightObstacle = false;
				this.noShadow = false;
			}
			// An open, destroyed or destroying door must not block light.
			if (this.open || this.destroyed || this.destroying)
			{
				if (this.hasLightObstacle && this.lightObstacle.activeSelf)
				{
					this.lightObstacle.SetActive(false);
				}
			}
		}
		// A door that is already open gets its tile toggled open and its shadows hidden, matching
		// what OpenDoor does.
		if (this.open)
		{
			this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, true);
			if (this.objectShadow != null)
			{
				this.objectShadow.gameObject.SetActive(false);
			}
			if (this.objectShadowCustom != null)
			{
				this.objectShadowCustom.gameObject.SetActive(false);
			}
		}
		// The obstacle is switched off for one frame and comes back only for a closed door that
		// kept its obstacle.
		this.lightObstacle.SetActive(false);
		yield return null;
		if (!this.open && this.hasLightObstacle)
		{
			this.lightObstacle.SetActive(true);
		}
		yield break;
	}

	/// <summary>
	/// Waits for gc.loadCompleteEarly, then marks the door's tile as a Door wall side and removes
	/// stray door shadows. A live door toggles its tile to the current open state; a destroyed door
	/// removes the wall tile instead. OpenDoor, CloseDoor and DestroyMe later switch wallSide
	/// between None and Door.
	/// </summary>
	public IEnumerator SetDoorAsWall()
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		TileData td = this.gc.tileInfo.GetTileData(this.tr.position);
		td.wallSide = wallSideType.Door;
		this.gc.tileInfo.DestroyDoorAloneShadows(td.posX, td.posY);
		if (!base.destroyed)
		{
			this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, this.open);
		}
		else
		{
			this.gc.tileInfo.DestroyWallTileAtPosition(this.tr.position.x, this.tr.position.y, false, null);
		}
		yield break;
	}

	/// <summary>
	/// Runs on the authority after full load. It rolls from the "Others" table under a key built
	/// from the scenario difficulty, so difficulty 2 selects "DoorIsHard2".
	/// </summary>
	public IEnumerator MakeDoorHard()
	{
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			while (!this.gc.loadComplete)
			{
				yield return null;
			}
			int myDifficulty = this.gc.FindScenarioDifficulty(this);
			string doorIsHard = this.gc.rnd.RandomSelect("DoorIsHard" + myDifficulty, "Others");
			// Quested chunks never roll hard unless the door is a prison door, but doorMustBeHard
			// still forces hardness below.
			if (this.startingChunkReal.quested && this.prisonDoor == 0)
			{
				doorIsHard = "No";
			}
			if (this.gc.levelType == "Tutorial" || this.gc.levelType == "HomeBase")
			{
				this.doorMustBeHard = true;
			}
			if (doorIsHard == "Yes" || this.doorMustBeHard)
			{
				// Automatic and PanicRoom doors keep their type but still take the hard stats,
				// sprite and name.
				if (this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom")
				{
					this.NetworkdoorType = "Hard";
				}
				this.NetworkcantMakeFollowersAttack = true;
				string text = string.Empty;
				if (this.direction == "E" || this.direction == "W")
				{
					text = "NS";
				}
				base.SetObjectSprite("DoorHardLocked" + text);
				// Same stats Start2 gives non-Normal doors: no accumulation, threshold 50, plus
				// fireproofing.
				this.NetworkdamageAccumulates = false;
				this.NetworkdamageThreshold = 50;
				this.NetworkfireProof = true;
				base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHardLocked", "Object"));
			}
		}
		yield break;
	}

	/// <summary>
	/// Called from Start2. The door counts as outside if any tile 0.64 away in the four directions
	/// is not indoors.
	/// </summary>
	public void DetermineIfOutsideDoor()
	{
		if (!this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x, this.tr.position.y + 0.64f, this.tr.position.z)) || !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x, this.tr.position.y - 0.64f, this.tr.position.z)) || !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x + 0.64f, this.tr.position.y, this.tr.position.z)) || !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x - 0.64f, this.tr.position.y, this.tr.position.z)))
		{
			this.outsideDoor = true;
		}
	}

	/// <summary>
	/// Starts a 2-second "Hacking" bar unless the door is broken. Because the agent is interacting
	/// from far, FinishedOperating then opens the button menu.
	/// </summary>
	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		if (!this.isBroken())
		{
			base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
		}
	}

	/// <summary>
	/// InteractImmediate sets justInteractedImmediate after its call here, so the next Interact
	/// only ends the interaction and clears the flag. One follow-up interaction is swallowed.
	/// </summary>
	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		if (this.justInteractedImmediate)
		{
			base.StopInteraction();
			this.justInteractedImmediate = false;
			return;
		}
		if (this.open)
		{
			// Closing needs an expired cooldown and no other agent in the doorway, and it is never
			// allowed for Automatic or PanicRoom doors.
			if (this.doorCooldown <= 0f && !this.DoorBlocked() && this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom")
			{
				this.CloseDoor(agent);
			}
			base.StopInteraction();
		}
		else
		{
			// Holds the agent that started the interaction. flag records whether this call opened
			// the door, which keeps the "CantOpenDoor" line from playing.
			Agent agent2 = this.interactingAgent;
			bool flag = false;
			if (this.locked && !this.placedDetonatorInitial && this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom")
			{
				// An agent already inside doorHelper's sprite trigger opens a locked door without
				// a key. This applies only on levelShape 0 and outside the Tutorial and HomeBase
				// levels; everyone else gets the button menu.
				if (agent.interactionHelper.TriggerList.Contains(this.doorHelper.tr.Find("ObjectSprite").gameObject) && this.gc.levelShape == 0 && this.gc.levelType != "Tutorial" && this.gc.levelType != "HomeBase")
				{
					if (!this.open)
					{
						if (this.doorCooldown <= 0f)
						{
							this.OpenDoor(agent);
						}
						base.StopInteraction();
					}
					else if (this.open)
					{
						if (this.doorCooldown <= 0f && !this.DoorBlocked())
						{
							this.CloseDoor(agent);
						}
						base.StopInteraction();
					}
				}
				else
				{
					this.ShowObjectButtons();
				}
			}
			else if (this.doorType == "DoorAutomatic" || (this.doorType == "DoorPanicRoom" && !agent2.curTileData.panicRoom))
			{
				base.StopInteraction();
			}
			else if (this.placedDetonatorInitial)
			{
				this.ShowObjectButtons();
			}
			else
			{
				if (this.doorCooldown <= 0f)
				{
					flag = true;
					this.OpenDoor(agent);
				}
				base.StopInteraction();
			}
			// Speaks only when this call did not open the door and it stays shut, for a locked
			// door that offered no buttons or for an Automatic or PanicRoom door.
			if ((this.buttons.Count == 0 && this.locked) || this.doorType == "DoorAutomatic" || this.doorType == "DoorPanicRoom")
			{
				if (!flag && !this.open)
				{
					agent2.SayDialogue("CantOpenDoor");
				}
			}
		}
		if (this.gc.levelType == "Tutorial")
		{
			this.gc.tutorial.InteractedDoor();
		}
	}

	/// <summary>
	/// Marks the call as immediate for its duration and then sets justInteractedImmediate, which
	/// the next Interact consumes.
	/// </summary>
	public override void InteractImmediate(Agent agent)
	{
		this.interactingImmediate = true;
		this.Interact(agent);
		this.interactingImmediate = false;
		this.justInteractedImmediate = true;
	}

	/// <summary>
	/// Builds the parallel buttons and buttonsExtra lists; every Add to one is paired with an Add
	/// to the other. From far, the only option is disarming an initially placed detonator.
	/// </summary>
	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			if (this.placedDetonatorInitial)
			{
				this.buttons.Add("AttemptDisarmDoorDetonator");
				this.buttonsExtra.Add(" (" + this.FindDisarmPercentage(false) + "%)");
			}
		}
		else if (this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom")
		{
			if (this.placedDetonatorInitial)
			{
				this.buttons.Add("AttemptDisarmDoorDetonator");
				this.buttonsExtra.Add(" (" + this.FindDisarmPercentage(false) + "%)");
			}
			else
			{
				// Knocking is not offered on prison doors, on non-zero level shapes, when extraVar
				// is 7, or in the Tutorial and HomeBase levels.
				if (this.prisonObject == 0 && this.gc.levelShape == 0 && this.extraVar != 7 && this.gc.levelType != "Tutorial" && this.gc.levelType != "HomeBase")
				{
					this.buttons.Add("Knock");
					this.buttonsExtra.Add(string.Empty);
				}
				bool flag = false;
				// Adds UseKey once for every Key or KeyCard matching this chunk, or this sector
				// when the sector is non-zero, so two matching keys add two entries.
				foreach (InvItem invItem in this.interactingAgent.inventory.InvItemList)
				{
					if (invItem.invItemName == "Key" || invItem.invItemName == "KeyCard")
					{
						if (invItem.chunks.Contains(this.startingChunk) || (invItem.sectors.Contains(this.startingSector) && this.startingSector != 0))
						{
							this.buttons.Add("UseKey");
							this.buttonsExtra.Add(string.Empty);
							flag = true;
						}
					}
				}
				// A skeleton key is offered only when no matching key was found. Lockpick and
				// Crowbar do not set flag, so both can appear together.
				if (!flag && this.interactingAgent.inventory.HasItem("SkeletonKey"))
				{
					this.buttons.Add("UseSkeletonKey");
					this.buttonsExtra.Add(string.Empty);
					flag = true;
				}
				if (!flag && this.interactingAgent.inventory.HasItem("Lockpick"))
				{
					this.buttons.Add("UseLockpick");
					this.buttonsExtra.Add(" (" + this.interactingAgent.inventory.FindItem("Lockpick").invItemCount + ")");
				}
				if (!flag && this.interactingAgent.inventory.HasItem("Crowbar"))
				{
					this.buttons.Add("UseCrowbar");
					// The "-30" shows the 30 crowbar units that FinishedOperating subtracts.
					this.buttonsExtra.Add(" (" + this.interactingAgent.inventory.FindItem("Crowbar").invItemCount + ") -30");
				}
				if (this.interactingAgent.inventory.HasItem("DoorDetonator") && !this.hasDetonator)
				{
					this.buttons.Add("PlaceDetonator");
					this.buttonsExtra.Add(" (" + this.interactingAgent.inventory.FindItem("DoorDetonator").invItemCount + ")");
				}
			}
		}
	}

	/// <summary>
	/// Maps the pressed label to a case through a static table built on first use. Null or unknown
	/// labels fall through to StopInteraction.
	/// </summary>
	public override void PressedButton(string buttonText)
	{
		base.PressedButton(buttonText);
		string text = buttonText;
		if (text != null)
		{
			if (Door.buttonSwitchMap == null)
			{
				Dictionary<string, int> dictionary = new Dictionary<string, int>(8);
				dictionary.Add("Knock", 0);
				dictionary.Add("Unlock", 1);
				dictionary.Add("PlaceDetonator", 2);
				dictionary.Add("UseKey", 3);
				dictionary.Add("UseLockpick", 4);
				dictionary.Add("UseCrowbar", 5);
				dictionary.Add("UseSkeletonKey", 6);
				dictionary.Add("AttemptDisarmDoorDetonator", 7);
				Door.buttonSwitchMap = dictionary;
			}
			int num;
			if (Door.buttonSwitchMap.TryGetValue(text, out num))
			{
				switch (num)
				{
				case 0:
					this.KnockOnDoor(this.interactingAgent);
					base.StopInteraction();
					return;
				case 1:
					this.ShowUseOn("Unlock");
					return;
				case 2:
					// Cases that start an operating bar return without stopping the interaction,
					// and FinishedOperating completes the action when the bar ends.
					base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.inventory.FindItem("DoorDetonator"), 2f, true, "PlacingDetonator"));
					return;
				// No key is consumed here. OpenDoor may still destroy a Key for prison or hotel
				// doors.
				case 3:
					this.Unlock();
					this.OpenDoor(this.interactingAgent);
					base.StopInteraction();
					return;
				case 4:
					base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.inventory.FindItem("Lockpick"), 2f, true, "Unlocking"));
					return;
				case 5:
					base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.inventory.FindItem("Crowbar"), 2f, true, "Unlocking"));
					return;
				case 6:
					this.Unlock();
					this.OpenDoor(this.interactingAgent);
					base.StopInteraction();
					return;
				case 7:
					// From far, the disarm roll happens at once. Up close, a 2-second bar with no
					// item runs first, and FinishedOperating sends it to AttemptDisarm by its bar
					// type.
					if (this.interactingAgent.interactionHelper.interactingFar)
					{
						this.AttemptDisarm();
						return;
					}
					base.StartCoroutine(this.Operating(this.interactingAgent, null, 2f, true, "DisarmingDetonator"));
					return;
				}
			}
		}
		base.StopInteraction();
	}

	/// <summary>
	/// Receives the named actions that other methods forward through objectMult and runs the
	/// matching local method. noMoreObjectActions skips the dispatch, and it is cleared at the end
	/// of every call whether or not the dispatch ran.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!this.noMoreObjectActions && myAction != null)
		{
			if (Door.actionSwitchMap == null)
			{
				Dictionary<string, int> dictionary = new Dictionary<string, int>(11);
				dictionary.Add("OpenDoor", 0);
				dictionary.Add("CloseDoor", 1);
				dictionary.Add("OpenDoorClient", 2);
				dictionary.Add("CloseDoorClient", 3);
				dictionary.Add("KnockOnDoor", 4);
				dictionary.Add("Lock", 5);
				dictionary.Add("Unlock", 6);
				dictionary.Add("PlaceDetonator", 7);
				dictionary.Add("PlaceDetonatorCountdown", 8);
				dictionary.Add("Disarm", 9);
				dictionary.Add("AllowImmediateInteractions", 10);
				Door.actionSwitchMap = dictionary;
			}
			int num;
			if (Door.actionSwitchMap.TryGetValue(myAction, out num))
			{
				switch (num)
				{
				case 0:
					this.OpenDoor(causerAgent);
					break;
				case 1:
					this.CloseDoor(causerAgent);
					break;
				case 2:
					this.OpenDoorClient(causerAgent);
					break;
				case 3:
					this.CloseDoorClient(causerAgent);
					break;
				case 4:
					this.KnockOnDoor(causerAgent);
					break;
				case 5:
					this.Lock();
					break;
				case 6:
					this.Unlock();
					break;
				case 7:
					this.PlaceDetonator();
					break;
				case 8:
					this.PlaceDetonatorCountdown(causerAgent);
					break;
				case 9:
					this.Disarm();
					break;
				case 10:
					this.AllowImmediateInteractions();
					break;
				}
			}
		}
		this.noMoreObjectActions = false;
	}

	/// <summary>
	/// Only the server acts. 75% of the time nothing happens, and quested chunks never get a
	/// detonator, so an unquested door gets one 25% of the time.
	/// </summary>
	public void DetonatorOrNo()
	{
		if (this.gc.percentChance(75))
		{
			return;
		}
		if (this.startingChunkReal.quested)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			this.PlaceDetonatorInitial();
		}
	}

	/// <summary>
	/// On an unquested chunk: 50% nothing, 25% locked and rolled for hardness, 25% initial
	/// detonator. Quested chunks get nothing. If the lock roll succeeds on a peer that is not the
	/// server, nothing happens.
	/// </summary>
	public void LockOrDetonatorOrNo()
	{
		if (this.gc.percentChance(50))
		{
			return;
		}
		if (this.gc.percentChance(50) && !this.startingChunkReal.quested)
		{
			if (this.gc.serverPlayer)
			{
				this.Lock();
				base.StartCoroutine(this.MakeDoorHard());
				return;
			}
		}
		else if (!this.startingChunkReal.quested && this.gc.serverPlayer)
		{
			this.PlaceDetonatorInitial();
		}
	}

	/// <summary>
	/// Ignores quests. 75% of the time the door is locked and rolled for hardness, otherwise it
	/// gets an initial detonator. Either only on the server.
	/// </summary>
	public void LockOrDetonator()
	{
		if (this.gc.percentChance(75))
		{
			if (this.gc.serverPlayer)
			{
				this.Lock();
				base.StartCoroutine(this.MakeDoorHard());
				return;
			}
		}
		else if (this.gc.serverPlayer)
		{
			this.PlaceDetonatorInitial();
		}
	}

	public void ToggleLock()
	{
		if (this.locked)
		{
			this.Unlock();
		}
		else
		{
			this.Lock();
		}
	}

	/// <summary>
	/// Sets both locked and wasLocked. Unlock never clears wasLocked, so OpenDoor, CloseDoor and
	/// DestroyMe can still tell that the door was once locked.
	/// </summary>
	public void Lock()
	{
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			this.Networklocked = true;
			this.NetworkwasLocked = true;
			if (this.prisonDoor > 0)
			{
				this.graphUpdateScene.setTag = 5;
				this.graphUpdateScene.Apply();
			}
			else
			{
				this.graphUpdateScene.setTag = 4;
				this.graphUpdateScene.Apply();
			}
			// When extraVar is 9 or 10 the door shows the hard locked sprite, yet the name is
			// DoorLocked in every case.
			if (this.extraVar != 9 && this.extraVar != 10)
			{
				if (this.direction == "N" || this.direction == "S")
				{
					base.SetObjectSprite("DoorLocked");
				}
				else if (this.direction == "E" || this.direction == "W")
				{
					base.SetObjectSprite("DoorLockedNS");
				}
			}
			else if (this.direction == "N" || this.direction == "S")
			{
				base.SetObjectSprite("DoorHardLocked");
			}
			else if (this.direction == "E" || this.direction == "W")
			{
				base.SetObjectSprite("DoorHardLockedNS");
			}
			base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorLocked", "Object"));
		}
		else if (this.interactingAgent != null)
		{
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "Lock");
		}
		else
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "Lock");
		}
	}

	/// <summary>
	/// Clears locked only. A closed prison door goes back to graph tag 2, and the interacting agent
	/// gets a delayed ownership check unless a key was bought in this chunk.
	/// </summary>
	public void Unlock()
	{
		if (this.gc.serverPlayer || this.gc.clientControlling)
		{
			this.Networklocked = false;
			if (this.prisonDoor > 0 && !this.open)
			{
				this.graphUpdateScene.setTag = 2;
				this.graphUpdateScene.Apply();
			}
			if (this.interactingAgent != null && !this.boughtKeyInChunk)
			{
				base.StartCoroutine(this.delayedOwnCheck(this.interactingAgent));
			}
			// While DestroyMe runs, the sprite and name stay as they are, and a peer without
			// authority does not forward the request.
			if (!this.destroyingDoor)
			{
				if (this.direction == "N" || this.direction == "S")
				{
					if (this.doorType == "Hard")
					{
						base.SetObjectSprite("DoorHard");
					}
					else
					{
						base.SetObjectSprite("Door");
					}
				}
				else if (this.direction == "E" || this.direction == "W")
				{
					if (this.doorType == "Hard")
					{
						base.SetObjectSprite("DoorHardNS");
					}
					else
					{
						base.SetObjectSprite("DoorNS");
					}
				}
				if (this.doorType == "Hard")
				{
					base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"), this.gc.nameDB.GetName("DoorHard", "Object"));
				}
				else
				{
					base.ChangeObjectRealName(this.gc.nameDB.GetName(this.objectName, "Object"));
				}
			}
			this.gc.playerAgent.SetCheckUseWithItemsAgain(this);
			// Tells peers to set immediateInteractions, so their local player can then open and
			// close this door directly.
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "AllowImmediateInteractions");
		}
		else if (!this.destroyingDoor)
		{
			if (this.interactingAgent != null)
			{
				this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "Unlock");
			}
			else
			{
				this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "Unlock");
			}
		}
	}

	public void AllowImmediateInteractions()
	{
		this.immediateInteractions = true;
	}

	/// <summary>
	/// On the server, restores plain door stats: threshold 30, damage accumulates, not hackable. It
	/// removes the detonator image, cancels the countdown display with -1 and drops agent interest,
	/// then unlocks. Clients forward the request.
	/// </summary>
	public void Disarm()
	{
		if (this.gc.serverPlayer)
		{
			this.NetworkhasDetonator = false;
			this.NetworkplacedDetonatorInitial = false;
			this.NetworkdamageAccumulates = true;
			this.Networkhackable = false;
			this.NetworkdamageThreshold = 30;
			this.RemoveAttachmentImage();
			this.noInterest = true;
			this.timeCountdownClock = -1;
			this.RemoveAgentInterests();
			this.Unlock();
		}
		else
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "Disarm");
		}
	}

	/// <summary>
	/// Waits 0.1 s, then runs the "Door" ownership check for the agent, clears openingOwnCheck and
	/// marks walls dirty.
	/// </summary>
	public IEnumerator delayedOwnCheck(Agent myAgent)
	{
		yield return new WaitForSeconds(0.1f);
		this.gc.OwnCheck(myAgent, this.go, "Door", 0);
		this.openingOwnCheck = false;
		this.gc.tileInfo.DirtyWalls();
		yield break;
	}

	/// <summary>
	/// True if any AgentSprite collider within 0.32 of the door belongs to an agent other than the
	/// interacting one. The Agent is looked up on the sprite's grandparent.
	/// </summary>
	public bool DoorBlocked()
	{
		Collider2D[] array = Physics2D.OverlapCircleAll(this.tr.position, 0.32f);
		foreach (Collider2D collider2D in array)
		{
			if (collider2D.CompareTag("AgentSprite") && collider2D.transform.parent.transform.parent.GetComponent<Agent>() != this.interactingAgent)
			{
				return true;
			}
		}
		return false;
	}

	public void OpenDoor(Agent myAgent)
	{
		this.OpenDoor(myAgent, false);
	}

	public void OpenDoor(Agent myAgent, bool remote)
	{
		// Runs locally on the authority, or for the local player's own interaction once
		// immediateInteractions is set; otherwise the request is forwarded in the final else.
		if (this.gc.serverPlayer || this.gc.clientControlling || (this.immediateInteractions && this.interactingAgent == this.gc.playerAgent))
		{
			// A rigged door explodes instead of opening, and this branch leaves it closed. The
			// opener is blamed only if their ownerID differs from the door's owner.
			if (this.hasDetonator)
			{
				if (myAgent != null && myAgent.ownerID != this.owner)
				{
					this.doorDetonatorAgent = myAgent;
				}
				this.DoorDetonatorExplode();
			}
			else if (!this.open && !base.destroyed)
			{
				this.Networkopen = true;
				// Once a player, or a null opener such as openAfterLoad, opens the door,
				// ObjectCollide stops applying NoEntry restrictions to AI.
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0)
					{
						this.noEntryCleared = true;
					}
				}
				else
				{
					this.noEntryCleared = true;
				}
				this.RemoveObjectAgent();
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0 && myAgent.localPlayer)
					{
						this.gc.audioHandler.Play(this, "DoorOpen");
					}
					else
					{
						this.gc.audioHandler.Play(this, "DoorOpenAI");
					}
				}
				else if (this.gc.loadCompleteReally)
				{
					this.gc.audioHandler.Play(this, "DoorOpen");
				}
				// Reapplies the graph update only when the tag actually changes.
				if (this.graphUpdateScene.setTag != 2)
				{
					this.graphUpdateScene.setTag = 2;
					this.graphUpdateScene.Apply();
				}
				this.gc.tileInfo.DirtyWalls();
				this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, true);
				base.StartCoroutine(this.OpenDoorAnim());
				if (this.objectShadow != null)
				{
					this.objectShadow.gameObject.SetActive(false);
				}
				if (this.objectShadowCustom != null)
				{
					this.objectShadowCustom.gameObject.SetActive(false);
				}
				base.GetComponent<BoxCollider2D>().enabled = false;
				this.objectSprite.sprH.color = this.objectSprite.clearColor;
				this.bulletsCanPass = true;
				this.meleeCanPass = true;
				// ObjectUpdate counts this 0.25 s down. Interact and ObjectCollide refuse to
				// toggle the door until it reaches zero.
				this.doorCooldown = 0.25f;
				if (this.gc.serverPlayer)
				{
					this.gc.spawnerMain.SpawnNoise(this.tr.position, 0.2f, null, null, myAgent);
				}
				// Captured before the prison handling below may call Unlock.
				bool flag = false;
				if (this.prisonDoor > 0)
				{
					flag = true;
				}
				// Remote or bought-key openings skip the ownership check. Prison and NoEntry doors
				// get a second, delayed check that is tracked by openingOwnCheck.
				if (myAgent != null && !remote && !this.boughtKeyInChunk)
				{
					this.gc.OwnCheck(myAgent, this.go, "Door", 0);
					if (this.prisonObject > 0 || this.doorType == "DoorNoEntry")
					{
						if (this.interactingAgent != null)
						{
							base.StartCoroutine(this.delayedOwnCheck(this.interactingAgent));
							this.openingOwnCheck = true;
						}
					}
				}
				if (this.wasLocked || this.doorType == "DoorNoEntry")
				{
					if (this.outsideDoor)
					{
						this.graphUpdateScene.setTag = 8;
						this.graphUpdateScene.Apply();
					}
				}
				// Opening a prison door whose wall is still up frees its prisoners, with the
				// opener recorded for credit. The door is also unlocked unless extraVar is 10.
				if (this.prisonObject > 0 && !this.prisonWallDown)
				{
					Door.freerAgent = myAgent;
					this.FreeFromPrison("Door");
					if (this.locked && this.extraVar != 10)
					{
						this.Unlock();
					}
				}
				// In the tutorial the player's Key is used up at most once, tracked by
				// usedTutorialKey.
				if (this.gc.levelType == "Tutorial" && this.interactingAgent == this.gc.playerAgent && this.wasLocked)
				{
					if (this.interactingAgent.inventory.HasItem("Key") && !this.usedTutorialKey)
					{
						this.DestroyKeyItem("Key");
						this.gc.tutorial.UseKeyOnDoor();
						this.usedTutorialKey = true;
					}
				}
				else if (this.wasLocked && !this.locked && ((this.prisonDoor > 0 && flag) || this.startingChunkRealDescription == "Hotel"))
				{
					this.DestroyKeyItem("Key");
				}
				// An exception from a missing LightObstacle child is swallowed, so the rest of the
				// open still runs.
				try
				{
					if (this.lightObstacle == null)
					{
						this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
					}
					if (this.hasLightObstacle && this.lightObstacle.activeSelf)
					{
						this.lightObstacle.SetActive(false);
					}
				}
				catch
				{
				}
				TileData tileData = this.gc.tileInfo.GetTileData(this.tr.position);
				tileData.wallSide = wallSideType.None;
				base.StopInteraction();
				if (this.fire != null && !this.fire.destroying)
				{
					this.fire.timeLeft = 0f;
					this.fire.DestroyMe();
				}
				// Releases agents that ObjectCollide stopped at this door after knocking.
				for (int i = 0; i < this.gc.agentList.Count; i++)
				{
					if (this.gc.agentList[i].blockedByDoor == this)
					{
						this.gc.agentList[i].blockedByDoor = null;
						this.gc.agentList[i].isBlockedByDoor = false;
					}
				}
				// In multiplayer without client control, a peer that opened through
				// immediateInteractions asks the server to "OpenDoor", and the server tells peers
				// to "OpenDoorClient".
				if (this.gc.multiplayerMode && !this.gc.clientControlling)
				{
					if (!this.gc.serverPlayer)
					{
						if (myAgent != null)
						{
							myAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoor");
						}
						else
						{
							this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoor");
						}
					}
					else if (myAgent != null)
					{
						myAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoorClient");
					}
					else
					{
						this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoorClient");
					}
				}
				// HomeBase script hooks. A door with extraVar 30 triggers the matching leader's
				// complaint; extraVar 31 plays the intro once, right after the tutorial.
				if (this.gc.levelType == "HomeBase")
				{
					if (this.extraVar == 30)
					{
						for (int j = 0; j < this.gc.agentList.Count; j++)
						{
							if (this.gc.agentList[j].agentName == "ResistanceLeader" && this.gc.agentList[j].extraVar == 30)
							{
								this.gc.agentList[j].Say(this.gc.nameDB.GetName("Tut_BathroomLine_1", "Dialogue"));
								this.gc.audioHandler.Play(this.gc.agentList[j], "AgentAnnoyed");
								this.gc.cinematics.wentInBathroom = true;
							}
						}
					}
					else if (this.extraVar == 31 && !this.gc.cinematics.playedResistanceLeaderIntro && this.gc.justFinishedTutorial)
					{
						this.gc.cinematics.ResistanceLeaderIntro();
					}
				}
			}
			// Refreshes every local player's interaction helper, even when the door was already
			// open or destroyed.
			for (int k = 0; k < this.gc.playerAgentList.Count; k++)
			{
				Agent agent = this.gc.playerAgentList[k];
				if (agent.localPlayer && agent.interactionHelper.gameObject.activeSelf)
				{
					agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
				}
			}
		}
		else
		{
			if (myAgent != null)
			{
				myAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoor");
			}
			else
			{
				this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoor");
			}
			base.StopInteraction();
		}
	}

	/// <summary>
	/// Applies the visual side of an open on a peer. It does not set open, which arrives through
	/// the SyncVar; the sound and tile toggle run only while open is still false locally.
	/// </summary>
	public void OpenDoorClient(Agent myAgent)
	{
		if (!base.destroyed)
		{
			base.GetComponent<BoxCollider2D>().enabled = false;
			this.objectHitbox.GetComponent<MeshRenderer>().enabled = false;
			if (this.objectShadow != null)
			{
				this.objectShadow.gameObject.SetActive(false);
			}
			if (this.objectShadowCustom != null)
			{
				this.objectShadowCustom.gameObject.SetActive(false);
			}
			try
			{
				if (this.lightObstacle == null)
				{
					this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
				}
				if (this.hasLightObstacle && this.lightObstacle.activeSelf)
				{
					this.lightObstacle.SetActive(false);
				}
			}
			catch
			{
			}
			if (!this.open)
			{
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0 && myAgent.localPlayer)
					{
						this.gc.audioHandler.Play(this, "DoorOpen");
					}
					else
					{
						this.gc.audioHandler.Play(this, "DoorOpenAI");
					}
				}
				else
				{
					this.gc.audioHandler.Play(this, "DoorOpen");
				}
				this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, true);
			}
			// When the server runs this on a client's request, it relays the action on to the
			// other peers.
			if (this.gc.serverPlayer && !this.gc.clientControlling)
			{
				this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "OpenDoorClient");
			}
			base.StopInteraction();
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				Agent agent = this.gc.playerAgentList[i];
				if (agent.localPlayer && agent.interactionHelper.gameObject.activeSelf)
				{
					agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
				}
			}
		}
	}

	public void CloseDoor(Agent myAgent)
	{
		this.CloseDoor(myAgent, false);
	}

	/// <summary>
	/// Mirrors OpenDoor for closing. It restores collision, shadows, the light obstacle and the
	/// Door wall side, and it re-imprisons when a locked prison door shuts.
	/// </summary>
	public void CloseDoor(Agent myAgent, bool remote)
	{
		if (this.gc.serverPlayer || this.gc.clientControlling || (this.immediateInteractions && this.interactingAgent == this.gc.playerAgent))
		{
			if (this.open && !base.destroyed)
			{
				this.Networkopen = false;
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0 && myAgent.localPlayer)
					{
						this.gc.audioHandler.Play(this, "DoorClose");
					}
					else
					{
						this.gc.audioHandler.Play(this, "DoorCloseAI");
					}
				}
				else
				{
					this.gc.audioHandler.Play(this, "DoorClose");
				}
				// Closing a locked door sets graph tag 5 for prison doors and 4 for other doors.
				// The same tags are set again in the locked branch below.
				if (this.prisonDoor > 0 && this.locked)
				{
					this.graphUpdateScene.setTag = 5;
					this.graphUpdateScene.Apply();
				}
				else if (this.locked)
				{
					this.graphUpdateScene.setTag = 4;
					this.graphUpdateScene.Apply();
				}
				this.gc.tileInfo.DirtyWalls();
				base.StartCoroutine(this.CloseDoorAnim());
				if (this.objectShadow != null)
				{
					this.objectShadow.gameObject.SetActive(true);
				}
				if (this.objectShadowCustom != null)
				{
					this.objectShadowCustom.gameObject.SetActive(true);
				}
				base.GetComponent<BoxCollider2D>().enabled = true;
				this.bulletsCanPass = false;
				this.meleeCanPass = false;
				this.doorCooldown = 0.25f;
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0 && this.gc.serverPlayer)
					{
						this.gc.spawnerMain.SpawnNoise(this.tr.position, 0.2f, null, null, myAgent);
					}
					if (!remote && !this.boughtKeyInChunk)
					{
						this.gc.OwnCheck(myAgent, this.go, "Door", 0);
					}
				}
				if (this.locked)
				{
					if (this.prisonObject > 0 && !this.prisonWallDown)
					{
						// Agents standing in a cell of their starting chunk whose prison matches
						// their current prisoner value are reassigned to this door's prisonObject.
						for (int i = 0; i < this.gc.agentList.Count; i++)
						{
							Agent agent = this.gc.agentList[i];
							TileData tileData = this.gc.tileInfo.GetTileData(agent.tr.position);
							if (tileData.chunkID == agent.startingChunk && tileData.prison == agent.prisoner && tileData.prison > 0)
							{
								agent.prisoner = this.prisonObject;
							}
						}
					}
					// A locked prison door re-runs PlaceInPrison so that the agents, tiles,
					// objects and items in the cell are marked as imprisoned again.
					if (this.prisonDoor > 0)
					{
						this.graphUpdateScene.setTag = 5;
						this.PlaceInPrison();
						this.graphUpdateScene.Apply();
					}
					else
					{
						this.graphUpdateScene.setTag = 4;
						this.graphUpdateScene.Apply();
					}
				}
				else if (this.wasLocked || this.doorType == "DoorNoEntry")
				{
					if (this.outsideDoor)
					{
						this.graphUpdateScene.setTag = 8;
						this.graphUpdateScene.Apply();
					}
				}
				this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, false);
				try
				{
					if (this.lightObstacle == null)
					{
						this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
					}
					if (this.hasLightObstacle && this.lightObstacle != null)
					{
						this.lightObstacle.SetActive(true);
					}
				}
				catch
				{
				}
				TileData tileData2 = this.gc.tileInfo.GetTileData(this.tr.position);
				tileData2.wallSide = wallSideType.Door;
				if (this.gc.multiplayerMode && !this.gc.clientControlling)
				{
					if (!this.gc.serverPlayer)
					{
						if (myAgent != null)
						{
							myAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoor");
						}
						else
						{
							this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoor");
						}
					}
					else if (myAgent != null)
					{
						myAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoorClient");
					}
					else
					{
						this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoorClient");
					}
				}
				for (int j = 0; j < this.gc.playerAgentList.Count; j++)
				{
					Agent agent2 = this.gc.playerAgentList[j];
					if (agent2.localPlayer && agent2.interactionHelper.gameObject.activeSelf)
					{
						agent2.interactionHelper.StartCoroutine(agent2.interactionHelper.RefreshMe());
					}
				}
			}
		}
		else
		{
			if (myAgent != null)
			{
				myAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoor");
			}
			else
			{
				this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "CloseDoor");
			}
			base.StopInteraction();
		}
	}

	/// <summary>
	/// Visual side of a close on a peer. It does not relay any further.
	/// </summary>
	public void CloseDoorClient(Agent myAgent)
	{
		if (!base.destroyed)
		{
			base.GetComponent<BoxCollider2D>().enabled = true;
			this.objectHitbox.GetComponent<MeshRenderer>().enabled = true;
			if (this.objectShadow != null)
			{
				this.objectShadow.gameObject.SetActive(true);
			}
			if (this.objectShadowCustom != null)
			{
				this.objectShadowCustom.gameObject.SetActive(true);
			}
			try
			{
				if (this.lightObstacle == null)
				{
					this.lightObstacle = this.tr.Find("LightObstacle").gameObject;
				}
				if (this.hasLightObstacle && this.lightObstacle != null)
				{
					this.lightObstacle.SetActive(true);
				}
			}
			catch
			{
			}
			if (this.open)
			{
				if (myAgent != null)
				{
					if (myAgent.isPlayer > 0 && myAgent.localPlayer)
					{
						this.gc.audioHandler.Play(this, "DoorClose");
					}
					else
					{
						this.gc.audioHandler.Play(this, "DoorCloseAI");
					}
				}
				this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, false, false);
			}
			base.StopInteraction();
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				Agent agent = this.gc.playerAgentList[i];
				if (agent.localPlayer && agent.interactionHelper.gameObject.activeSelf)
				{
					agent.interactionHelper.StartCoroutine(agent.interactionHelper.RefreshMe());
				}
			}
		}
	}

	/// <summary>
	/// On the server, the knock sound plays only if the agent is not already stopped at a door. At
	/// most one "DoorHelper" noise exists per helper: a new 2-unit noise spawns only when none is
	/// found. The noise is credited to interactingAgent, not myAgent.
	/// </summary>
	public void KnockOnDoor(Agent myAgent)
	{
		if (this.gc.serverPlayer)
		{
			if (!myAgent.blockedByDoor)
			{
				this.gc.audioHandler.Play(this, "DoorKnock");
			}
			bool flag = false;
			foreach (KeyValuePair<int, Noise> keyValuePair in this.gc.noiseDic)
			{
				Noise value = keyValuePair.Value;
				if (value.playfieldObject == this.doorHelper)
				{
					flag = true;
				}
			}
			if (!flag)
			{
				this.gc.spawnerMain.SpawnNoise(this.doorHelper.tr.position, 2f, this.doorHelper, "DoorHelper", this.interactingAgent);
			}
		}
		else
		{
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "KnockOnDoor");
		}
	}

	/// <summary>
	/// Marks as a prisoner every agent standing on a prison tile of its current chunk. It then
	/// closes this cell's tiles, scanning a square grid of levelSizeAxis × 16 per side, and tags
	/// the objects and items in this chunk that sit on prison tiles.
	/// </summary>
	public void PlaceInPrison()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			Agent agent = this.gc.agentList[i];
			TileData tileData = this.gc.tileInfo.GetTileData(agent.tr.position);
			if (tileData.chunkID == agent.curTileData.chunkID && tileData.prison > 0)
			{
				agent.prisoner = tileData.prison;
			}
		}
		for (int j = 0; j < this.gc.loadLevel.levelSizeAxis * 16; j++)
		{
			for (int k = 0; k < this.gc.loadLevel.levelSizeAxis * 16; k++)
			{
				if (this.gc.tileInfo.tileArray[j, k].prison == this.prisonObject && this.gc.tileInfo.tileArray[j, k].chunkID == this.startingChunk)
				{
					this.gc.tileInfo.tileArray[j, k].prisonOpened = false;
				}
			}
		}
		for (int l = 0; l < this.gc.objectRealList.Count; l++)
		{
			ObjectReal objectReal = this.gc.objectRealList[l];
			if (objectReal.startingChunk == this.startingChunk)
			{
				TileData tileData2 = this.gc.tileInfo.GetTileData(objectReal.tr.position);
				if (tileData2.prison > 0 && objectReal != this)
				{
					objectReal.NetworkprisonObject = tileData2.prison;
				}
			}
		}
		foreach (KeyValuePair<int, Item> keyValuePair in this.gc.itemDic)
		{
			Item value = keyValuePair.Value;
			if (value.startingChunk == this.startingChunk)
			{
				TileData tileData3 = this.gc.tileInfo.GetTileData(value.tr.position);
				if (tileData3.prison > 0)
				{
					value.prisonObject = tileData3.prison;
				}
			}
		}
	}

	/// <summary>
	/// Only the server acts. Every agent of this chunk is activated. Unowned prisoners of this cell
	/// escape, wander far, spawn a prison danger, may say a line at 25%, and are tallied for
	/// credit; owned prisoners are just released.
	/// </summary>
	public void FreeFromPrison(string openedType)
	{
		if (this.gc.serverPlayer)
		{
			for (int i = 0; i < this.gc.agentList.Count; i++)
			{
				Agent agent = this.gc.agentList[i];
				if (agent.startingChunk == this.startingChunk)
				{
					agent.agentActive = true;
					if (agent.prisoner == this.prisonObject)
					{
						if (agent.ownerID == 0)
						{
							agent.prisoner = 0;
							if (agent.zombified)
							{
								agent.NetworkstartingChunk = 0;
							}
							// A zombified escapee's starting chunk is reset to 0.
							agent.prisonEscape = this.prisonObject;
							agent.cantSleep = true;
							agent.agentActive = true;
							agent.SetDefaultGoal("WanderFar");
							agent.canGoBetweenLevels = true;
							Danger danger = this.gc.spawnerMain.SpawnDanger(this, "Prison", "ChunkSizePlus");
							if (danger != null)
							{
								danger.tr.position = this.startingChunkReal.transform.position;
								danger.curPosition = danger.tr.position;
							}
							if (this.gc.percentChance(25) && agent.ownerID == 0 && !agent.dead)
							{
								agent.SayDialogue("PrisonEscape");
							}
							this.FreeAgentSpecialCases(agent);
							if (Door.freerAgent != null)
							{
								// These results are static and persist until some door's
								// ObjectLateUpdate consumes them.
								Door.freerAgent.freedAgents.Add(agent);
							}
							Door.freedPrisoners++;
						}
						else
						{
							agent.prisoner = 0;
						}
					}
				}
			}
			// Once the prisoners are released, the objects, items and tiles of this cell are
			// marked open as well.
			for (int j = 0; j < this.gc.objectRealList.Count; j++)
			{
				ObjectReal objectReal = this.gc.objectRealList[j];
				if (objectReal.startingChunk == this.startingChunk && objectReal.prisonObject == this.prisonObject && objectReal != this)
				{
					objectReal.NetworkprisonObject = 0;
				}
			}
			foreach (KeyValuePair<int, Item> keyValuePair in this.gc.itemDic)
			{
				Item value = keyValuePair.Value;
				if (value.startingChunk == this.startingChunk && value.prisonObject == this.prisonObject)
				{
					value.prisonObject = 0;
				}
			}
			for (int k = 0; k < this.gc.loadLevel.levelSizeAxis * 16; k++)
			{
				for (int l = 0; l < this.gc.loadLevel.levelSizeAxis * 16; l++)
				{
					if (this.gc.tileInfo.tileArray[k, l].prison == this.prisonObject && this.gc.tileInfo.tileArray[k, l].chunkID == this.startingChunk)
					{
						this.gc.tileInfo.tileArray[k, l].prisonOpened = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// With no player credited, a freed Gorilla credits the player in single player or the nearest
	/// player otherwise. A player freer instead sets playerFreed, the flag that ObjectLateUpdate
	/// needs before it awards points.
	/// </summary>
	public void FreeAgentSpecialCases(Agent myAgent)
	{
		if (Door.freerAgent == null || Door.freerAgent.isPlayer == 0)
		{
			if (myAgent.agentName == "Gorilla" && !this.gc.coopMode && !this.gc.fourPlayerMode && !this.gc.multiplayerMode)
			{
				Door.freerAgent = this.gc.playerAgent;
			}
			else if (myAgent.agentName == "Gorilla")
			{
				float num = 100000f;
				for (int i = 0; i < this.gc.playerAgentList.Count; i++)
				{
					float num2 = Vector2.Distance(myAgent.tr.position, this.gc.playerAgentList[i].tr.position);
					if (num2 < num)
					{
						Door.freerAgent = this.gc.playerAgentList[i];
						num = num2;
					}
				}
			}
		}
		else
		{
			Door.playerFreed = true;
		}
		if (Door.freerAgent != null)
		{
			Agent agent = null;
			// These three agent kinds join a player of the same agentName: the freer if it
			// qualifies, otherwise the nearest such player, provided that player has room for more
			// followers.
			if (myAgent.agentName == "Gorilla" || myAgent.agentName == "Gangbanger" || myAgent.agentName == "GangbangerB")
			{
				if (Door.freerAgent.agentName == myAgent.agentName && Door.freerAgent.isPlayer > 0)
				{
					agent = Door.freerAgent;
				}
				else
				{
					float num3 = 100000f;
					for (int j = 0; j < this.gc.playerAgentList.Count; j++)
					{
						float num4 = Vector2.Distance(myAgent.tr.position, this.gc.playerAgentList[j].tr.position);
						if (myAgent.agentName == this.gc.playerAgentList[j].agentName && num4 < num3)
						{
							agent = this.gc.playerAgentList[j];
							num3 = num4;
						}
					}
				}
				if (agent != null)
				{
					if (Door.playerFreed && !myAgent.dead)
					{
						myAgent.SayDialogue("Rescue");
					}
					if (agent.CanHaveMoreFollowers(false))
					{
						myAgent.relationships.JoinParty(agent);
						myAgent.job = "Follow";
						myAgent.jobCode = jobType.Follow;
						myAgent.SetFollowing(agent);
						myAgent.SetEmployer(agent);
						myAgent.SetTraversable(string.Empty);
						myAgent.killsForEmployer = 0;
					}
				}
			}
			// Anyone freed whose relationship to the freer is Neutral or Friendly becomes Loyal.
			string rel = myAgent.relationships.GetRel(Door.freerAgent);
			if (rel == "Neutral" || rel == "Friendly")
			{
				myAgent.relationships.SetRel(Door.freerAgent, "Loyal");
			}
		}
	}

	/// <summary>
	/// Returns true for any item that works on this door. It acts only when combineType is
	/// "Combine". A Key must match specificChunk and loses one count; a skeleton key is not
	/// consumed.
	/// </summary>
	public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
	{
		if (item.invItemName == "Key")
		{
			if (item.specificChunk == this.startingChunk)
			{
				if (combineType == "Combine")
				{
					this.playerInvDatabase.SubtractFromItemCount(item, 1);
					this.Unlock();
					this.OpenDoor(this.interactingAgent);
					base.StopInteraction();
				}
				return true;
			}
		}
		else
		{
			if (item.invItemName == "SkeletonKey")
			{
				if (combineType == "Combine")
				{
					this.Unlock();
					this.OpenDoor(this.interactingAgent);
					base.StopInteraction();
				}
				return true;
			}
			if (item.invItemName == "Crowbar")
			{
				if (combineType == "Combine")
				{
					base.StartCoroutine(this.Operating(this.interactingAgent, item, 2f, true, "Unlocking"));
				}
				return true;
			}
			if (item.invItemName == "Lockpick")
			{
				if (combineType == "Combine")
				{
					base.StartCoroutine(this.Operating(this.interactingAgent, item, 2f, true, "Unlocking"));
				}
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Only a locked door accepts items: any door-usable item, or a key matching this non-zero
	/// sector or any of its listed chunks.
	/// </summary>
	public override bool playerHasUsableItem(InvItem myItem)
	{
		if (this.locked)
		{
			if (myItem.canBeUsedOnDoor)
			{
				return true;
			}
			if (myItem.isKey)
			{
				if (myItem.specificSector == this.startingSector && this.startingSector != 0)
				{
					return true;
				}
				for (int i = 0; i < myItem.chunks.Count; i++)
				{
					if (myItem.chunks[i] == this.startingChunk)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Success disarms, which also unlocks, then opens and awards points. On failure hasDetonator
	/// is still true, so the OpenDoor call sets the detonator off.
	/// </summary>
	public void AttemptDisarm()
	{
		if (this.gc.percentChance(this.FindDisarmPercentage(true)))
		{
			this.Disarm();
			this.OpenDoor(this.operatingAgent);
			this.operatingAgent.skillPoints.AddPoints("DisarmDetonatorPoints");
			base.StopInteraction();
		}
		else
		{
			this.OpenDoor(this.interactingAgent);
		}
	}

	/// <summary>
	/// Called when an operating bar ends. A Lockpick costs one use and a Crowbar 30 units, and both
	/// unlock, open and award lockpick points. A DoorDetonator costs one and starts the countdown.
	/// </summary>
	public override void FinishedOperating()
	{
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.ShowObjectButtons();
		}
		else if (this.operatingItem == null)
		{
			if (this.operatingBarType == "DisarmingDetonator")
			{
				this.AttemptDisarm();
			}
		}
		else
		{
			string invItemName = this.operatingItem.invItemName;
			if (invItemName != null)
			{
				if (invItemName == "Lockpick")
				{
					this.operatingAgent.inventory.SubtractFromItemCount(this.operatingItem, 1);
					this.Unlock();
					this.OpenDoor(this.operatingAgent);
					this.operatingAgent.skillPoints.AddPoints("LockpickPoints");
					base.StopInteraction();
					if (this.gc.levelType == "Tutorial")
					{
						this.gc.tutorial.OpenedDoor();
					}
					return;
				}
				if (invItemName == "Crowbar")
				{
					this.operatingAgent.inventory.SubtractFromItemCount(this.operatingItem, 30);
					this.Unlock();
					this.operatingAgent.skillPoints.AddPoints("LockpickPoints");
					this.OpenDoor(this.operatingAgent);
					base.StopInteraction();
					return;
				}
				if (invItemName == "DoorDetonator")
				{
					this.operatingAgent.inventory.SubtractFromItemCount(this.operatingItem, 1);
					this.PlaceDetonatorCountdown(this.interactingAgent);
					// Both calls act only on the server; a client forwards each one as an
					// ObjectAction.
					this.PlaceDetonator();
					base.StopInteraction();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Places the agent's helper 1.28 ahead in the agent's local frame and reports whether the door
	/// lies between agent and helper. For an E door at x 10 with the agent at 9.5 and the helper at
	/// 10.78, it returns true. The helper keeps that position afterwards.
	/// </summary>
	public bool DoorIsInFrontOfAgent(Agent myAgent)
	{
		myAgent.agentHelperTr.localPosition = new Vector3(1.28f, 0f, 0f);
		if (this.direction == "E" || this.direction == "W")
		{
			if (myAgent.agentHelperTr.position.x > this.tr.position.x && myAgent.tr.position.x < this.tr.position.x)
			{
				return true;
			}
			if (myAgent.agentHelperTr.position.x < this.tr.position.x && myAgent.tr.position.x > this.tr.position.x)
			{
				return true;
			}
		}
		else
		{
			if (myAgent.agentHelperTr.position.y > this.tr.position.y && myAgent.tr.position.y < this.tr.position.y)
			{
				return true;
			}
			if (myAgent.agentHelperTr.position.y < this.tr.position.y && myAgent.tr.position.y > this.tr.position.y)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Rigs a door at level setup: locked, once locked, hackable, graph tag 5 and of interest to
	/// agents, then armed through PlaceDetonator.
	/// </summary>
	public void PlaceDetonatorInitial()
	{
		this.NetworkplacedDetonatorInitial = true;
		this.Networklocked = true;
		this.NetworkwasLocked = true;
		this.noInterest = false;
		this.Networkhackable = true;
		this.graphUpdateScene.setTag = 5;
		this.graphUpdateScene.Apply();
		this.PlaceDetonator();
	}

	public void PlaceDetonator()
	{
		if (this.gc.serverPlayer)
		{
			this.NetworkhasDetonator = true;
			this.NetworkdamageAccumulates = true;
			this.NetworkdamageThreshold = 30;
			this.AddDetonatorAttachmentImage();
		}
		else
		{
			this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "PlaceDetonator");
		}
	}

	public void AddDetonatorAttachmentImage()
	{
		Vector3 localPosition = this.attachmentImage.transform.localPosition;
		if (this.direction == "N" || this.direction == "S")
		{
			this.AddAttachmentImage("DoorDetonator", new Vector3(localPosition.x, localPosition.y + 0.08f, localPosition.z));
		}
		else
		{
			this.AddAttachmentImage("DoorDetonatorEW", new Vector3(localPosition.x, localPosition.y - 0.128f, localPosition.z));
		}
	}

	/// <summary>
	/// On the server, arms a 10-second fuse. TimeCountdown is invoked by name every second after a
	/// 0.01 s delay, and countdownReachedZero explodes the door. The interacting agent is blamed
	/// for the blast.
	/// </summary>
	public void PlaceDetonatorCountdown(Agent myAgent)
	{
		if (this.gc.serverPlayer)
		{
			this.doorDetonatorAgent = this.interactingAgent;
			this.timer = 10f;
			this.timeCountdownClock = (int)this.timer;
			base.InvokeRepeating("TimeCountdown", 0.01f, 1f);
		}
		else
		{
			myAgent.objectMult.ObjectAction(this.objectNetID, "PlaceDetonatorCountdown");
		}
	}

	/// <summary>
	/// Base chance is 100 for TechExpert agents and 50 otherwise, adjusted by DetermineLuck for the
	/// interacting agent.
	/// </summary>
	public int FindDisarmPercentage(bool doingCalculation)
	{
		if (this.interactingAgent.statusEffects.hasTrait("TechExpert"))
		{
			return this.interactingAgent.DetermineLuck(100, "DoorDetonator", doingCalculation);
		}
		return this.interactingAgent.DetermineLuck(50, "DoorDetonator", doingCalculation);
	}

	public override void countdownReachedZero()
	{
		this.DoorDetonatorExplode();
	}

	/// <summary>
	/// Blames lastHitByAgent when no detonator agent is recorded. Only the server spawns the big
	/// explosion, which counts as player-caused only for a non-local player. Every peer clears the
	/// detonator and frees any prison.
	/// </summary>
	public void DoorDetonatorExplode()
	{
		Vector3 pos = new Vector3(this.tr.position.x, this.tr.position.y + 0.02f, this.tr.position.z);
		if (this.doorDetonatorAgent == null)
		{
			this.doorDetonatorAgent = this.lastHitByAgent;
		}
		if (this.gc.serverPlayer)
		{
			bool isPlayerCaused = false;
			if (this.doorDetonatorAgent != null && this.doorDetonatorAgent.isPlayer > 0 && !this.doorDetonatorAgent.localPlayer)
			{
				isPlayerCaused = true;
			}
			this.gc.spawnerMain.SpawnExplosion(this.doorDetonatorAgent, this.tr.position, "Big", false, -1, false, isPlayerCaused);
		}
		this.doorDetonatorAgent = null;
		this.NetworkhasDetonator = false;
		this.RemoveAttachmentImage();
		if (this.prisonObject > 0)
		{
			this.FreeFromPrison("Door");
		}
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		// In multiplayer, the server ignores remote players and clients handle only their own
		// local agents, so each agent's contact is processed once.
		if (collidingObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)collidingObject;
			if (this.gc.multiplayerMode)
			{
				if (this.gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
				{
					return;
				}
				if (!this.gc.serverPlayer && !agent.localPlayer)
				{
					return;
				}
			}
			// Killer robots and butler bots smash closed doors with 300 damage, above both
			// thresholds used here.
			if (agent.killerRobot || agent.butlerBot)
			{
				if (!this.open)
				{
					this.DamagedObject(agent, 300f);
				}
			}
			if (this.fire != null && !this.fire.destroying)
			{
				this.fire.OnTriggerEnter2D(agent.agentCollider);
			}
			else if (!agent.bouncy)
			{
				// Only AI or out-of-control agents that are pathing or fighting trigger the
				// automatic opening and knocking below.
				if (agent.pathing > 0 || agent.inCombat)
				{
					if (agent.isPlayer == 0 || agent.outOfControl)
					{
						if (this.doorCooldown <= 0f && !this.open && !this.locked)
						{
							bool flag = true;
							// Outsiders are kept out of NoEntry doors unless the door has been
							// cleared, or they are doing a job, enraged, rioting or zombified.
							// Such an outsider still passes when the door lies directly ahead of
							// them.
							if (this.doorType == "DoorNoEntry" && this.startingChunk != agent.startingChunk && agent.brain.Goals[0].goalName != "DoJob" && !this.noEntryCleared && !agent.enraged && !agent.objectMult.rioter && !agent.zombified)
							{
								flag = false;
								if (this.DoorIsInFrontOfAgent(agent))
								{
									flag = true;
								}
							}
							// Patrolling agents pass only when returning to their position, and
							// rigged doors let through only agents answering the door or fleeing
							// danger.
							if (agent.brain.Goals[0].goalName == "Patrol" && !agent.runBackToPosition && !agent.goBackToPosition)
							{
								flag = false;
							}
							if (this.hasDetonator && !agent.answeringDoor && agent.mostRecentGoal != "FleeDanger")
							{
								flag = false;
							}
							if (flag)
							{
								this.OpenDoor(agent);
								this.doorCooldown = 0.25f;
								// Opening cancels any knock noise at this door's helper so that no
								// one comes to answer it.
								foreach (KeyValuePair<int, Noise> keyValuePair in this.gc.noiseDic)
								{
									Noise value = keyValuePair.Value;
									if (value.type == "DoorHelper" && value.tr.position == this.doorHelper.tr.position)
									{
										value.timeLeft = 0f;
									}
								}
							}
							return;
						}
					}
					if ((agent.isPlayer == 0 || agent.outOfControl) && this.doorCooldown <= 0f && !this.open && this.locked)
					{
						bool flag2 = false;
						// On a locked door, agents with the same owner and chunk pass when the
						// prison wall is down. Otherwise they pass as non-prisoners when there is
						// no prison or the tag is 4, or as this cell's fleeing prisoners. Outside
						// prisons, an agent within 0.08 of a DoorHelper also passes.
						if (this.owner == agent.ownerID && this.startingChunk == agent.startingChunk && this.prisonWallDown)
						{
							flag2 = true;
						}
						else
						{
							if (this.owner == agent.ownerID && this.startingChunk == agent.startingChunk && ((agent.prisoner == 0 && this.prisonObject == 0) || (agent.prisoner == 0 && this.graphUpdateScene.setTag == 4) || (this.prisonObject != 0 && this.prisonObject == agent.prisoner && agent.mostRecentGoal == "FleeDanger")))
							{
								flag2 = true;
							}
							if (!flag2 && this.prisonObject == 0)
							{
								int num = Physics2D.OverlapCircleNonAlloc(agent.tr.position, 0.08f, this.hitsAlloc);
								for (int i = 0; i < num; i++)
								{
									Collider2D collider2D = this.hitsAlloc[i];
									if (collider2D.CompareTag("DoorHelper"))
									{
										flag2 = true;
									}
								}
							}
						}
						if (this.hasDetonator && !agent.answeringDoor && agent.mostRecentGoal != "FleeDanger")
						{
							flag2 = false;
						}
						if (this.doorType == "DoorAutomatic" || this.doorType == "DoorPanicRoom")
						{
							flag2 = false;
						}
						if (flag2)
						{
							this.OpenDoor(agent);
							this.doorCooldown = 0.25f;
							foreach (KeyValuePair<int, Noise> keyValuePair2 in this.gc.noiseDic)
							{
								Noise value2 = keyValuePair2.Value;
								if (value2.type == "DoorHelper" && value2.tr.position == this.doorHelper.tr.position)
								{
									value2.timeLeft = 0f;
								}
							}
						}
						else if (agent.prisoner == 0 && this.prisonDoor == 0 && this.doorType != "DoorAutomatic" && this.doorType != "DoorPanicRoom" && agent.jobCode != jobType.LockpickDoor)
						{
							agent.justKnocked = 0.2f;
							this.KnockOnDoor(agent);
							if (agent.blockedByDoor == null)
							{
								agent.pathing = 0;
								agent.movement.PathStop();
								agent.blockedByDoorTime = 0.01f;
								agent.blockedByDoor = this;
								agent.isBlockedByDoor = true;
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Gives a walking agent that stays in contact another attempt once the cooldown has expired.
	/// </summary>
	public override void ObjectCollideStay(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollideStay(collidingObject, isTrigger);
		if (collidingObject.CompareTag("Agent") && this.doorCooldown <= 0f)
		{
			Agent agent = (Agent)collidingObject;
			if (agent.walking)
			{
				this.ObjectCollide(agent, false);
			}
		}
	}

	/// <summary>
	/// Hides the hitbox mesh at once. The 0.02 s wait has nothing after it.
	/// </summary>
	private IEnumerator OpenDoorAnim()
	{
		this.objectHitbox.GetComponent<MeshRenderer>().enabled = false;
		yield return new WaitForSeconds(0.02f);
		yield break;
	}

	private IEnumerator CloseDoorAnim()
	{
		this.objectHitbox.GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds(0.02f);
		yield break;
	}

	/// <summary>
	/// Any hit on a rigged door sets the detonator off. Otherwise a single hit at or above
	/// damageThreshold destroys the door.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (this.hasDetonator)
		{
			this.DoorDetonatorExplode();
		}
		else if (damageAmount >= (float)this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	/// <summary>
	/// destroyingDoor keeps Unlock from changing the sprite or name. Prisoners are freed before
	/// Unlock clears the lock, the tile is toggled as destroyed, and both helpers are pulled from
	/// every gc registry; RecycleAwake adds them back.
	/// </summary>
	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		this.destroyingDoor = true;
		bool flag = false;
		if (this.prisonDoor > 0)
		{
			flag = true;
		}
		if (this.locked && this.prisonObject > 0 && !this.prisonWallDown)
		{
			Door.freerAgent = this.lastHitByAgent;
			this.FreeFromPrison("Door");
		}
		if (this.hasDetonator)
		{
			this.DoorDetonatorExplode();
		}
		this.Unlock();
		this.gc.tileInfo.ToggleDoorAtPosition(this.tr.position.x, this.tr.position.y, true, true);
		TileData tileData = this.gc.tileInfo.GetTileData(this.tr.position);
		tileData.wallSide = wallSideType.None;
		// Same key rule as in OpenDoor, with flag captured before Unlock.
		if (this.wasLocked && !this.locked && ((this.prisonDoor > 0 && flag) || this.startingChunkRealDescription == "Hotel"))
		{
			this.DestroyKeyItem("Key");
		}
		this.gc.playfieldObjectDic.Remove(this.doorHelper.UID);
		this.gc.playfieldObjectDic.Remove(this.doorHelper2.UID);
		this.gc.objectRealList.Remove(this.doorHelper);
		this.gc.objectRealList.Remove(this.doorHelper2);
		this.gc.objectRealListActive.Remove(this.doorHelper);
		this.gc.objectRealListAnimator.Remove(this.doorHelper);
		this.gc.objectRealListUpdate.Remove(this.doorHelper);
		this.gc.objectRealListActive.Remove(this.doorHelper2);
		this.gc.objectRealListAnimator.Remove(this.doorHelper2);
		this.gc.objectRealListUpdate.Remove(this.doorHelper2);
		this.gc.objectRealListLateUpdate.Remove(this.doorHelper2);
		this.doorHelper.gameObject.SetActive(false);
		this.doorHelper2.gameObject.SetActive(false);
		this.lightObstacle.gameObject.SetActive(false);
		base.DestroyMe(damagerObject);
		if (this.gc.levelType == "Tutorial")
		{
			this.gc.tutorial.DestroyedDoor();
		}
	}

	/// <summary>
	/// After 0.2 s, counts the freed agents still alive and awards that many FreedPrisoner points.
	/// Each freed Gorilla unlocks the Gorilla agent on the server and in multiplayer.
	/// </summary>
	private IEnumerator FreePrisonerPointsIfNotDead(Agent myAgent, List<Agent> myFreedAgents)
	{
		yield return new WaitForSeconds(0.2f);
		int numFreedAgents = 0;
		for (int i = 0; i < myFreedAgents.Count; i++)
		{
			if (!myFreedAgents[i].dead)
			{
				numFreedAgents++;
			}
			if (myFreedAgents[i].agentName == "Gorilla" && this.gc.serverPlayer)
			{
				this.gc.unlocks.DoUnlock("Gorilla", "Agent");
				if (this.gc.multiplayerMode)
				{
					this.gc.playerAgent.objectMult.CallRpcUnlockAll("Gorilla", "Agent");
				}
			}
		}
		if (numFreedAgents > 0)
		{
			myAgent.skillPoints.AddPoints("FreedPrisoner", numFreedAgents);
		}
		yield break;
	}

	/// <summary>
	/// Counts the cooldown down while not paused. It can end slightly below zero, which every check
	/// accepts.
	/// </summary>
	public override void ObjectUpdate()
	{
		if (!this.doorPaused && this.doorCooldown > 0f)
		{
			this.doorCooldown -= Time.deltaTime;
		}
	}

	/// <summary>
	/// Consumes the static prison-break tally. The first door to run its late update after a break
	/// does the work, and the freed list is copied because it is cleared right after the coroutine
	/// starts.
	/// </summary>
	public override void ObjectLateUpdate()
	{
		base.ObjectLateUpdate();
		if (Door.freedPrisoners > 0)
		{
			if (Door.freerAgent != null && Door.playerFreed)
			{
				List<Agent> list = new List<Agent>();
				for (int i = 0; i < Door.freerAgent.freedAgents.Count; i++)
				{
					list.Add(Door.freerAgent.freedAgents[i]);
				}
				base.StartCoroutine(this.FreePrisonerPointsIfNotDead(Door.freerAgent, list));
			}
			Door.freedPrisoners = 0;
			if (Door.freerAgent != null)
			{
				Door.freerAgent.freedAgents.Clear();
			}
		}
	}

	/// <summary>
	/// Each synced property writes its field through SetSyncVar with its own dirty bit: single bits
	/// from 1048576 (bit 20) up to 1073741824 (bit 30), in field order.
	/// </summary>
	public bool Networklocked
	{
		get
		{
			return this.locked;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.locked, 1048576u);
		}
	}

	public bool NetworkwasLocked
	{
		get
		{
			return this.wasLocked;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.wasLocked, 2097152u);
		}
	}

	public bool Networkopen
	{
		get
		{
			return this.open;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.open, 4194304u);
		}
	}

	public bool NetworkplacedDetonatorInitial
	{
		get
		{
			return this.placedDetonatorInitial;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.placedDetonatorInitial, 8388608u);
		}
	}

	/// <summary>
	/// doorType is the only synced string. WaitForDetails polls it on peers without authority.
	/// </summary>
	public string NetworkdoorType
	{
		get
		{
			return this.doorType;
		}
		set
		{
			base.SetSyncVar<string>(value, ref this.doorType, 16777216u);
		}
	}

	public bool NetworkhasDetonator
	{
		get
		{
			return this.hasDetonator;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.hasDetonator, 33554432u);
		}
	}

	public bool NetworkdoMakeHard
	{
		get
		{
			return this.doMakeHard;
		}
		set
		{
			base.SetSyncVar<bool>(value, ref this.doMakeHard, 67108864u);
		}
	}

	public Vector3 NetworkdoorHelperPosition
	{
		get
		{
			return this.doorHelperPosition;
		}
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.doorHelperPosition, 134217728u);
		}
	}

	public Vector3 NetworkdoorHelper2Position
	{
		get
		{
			return this.doorHelper2Position;
		}
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.doorHelper2Position, 268435456u);
		}
	}

	public Vector3 NetworkdoorHelperScale
	{
		get
		{
			return this.doorHelperScale;
		}
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.doorHelperScale, 536870912u);
		}
	}

	public Vector3 NetworkdoorHelper2Scale
	{
		get
		{
			return this.doorHelper2Scale;
		}
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.doorHelper2Scale, 1073741824u);
		}
	}

	/// <summary>
	/// Either writes all eleven fields in a fixed order, or writes the dirty mask once before the
	/// first dirty field, then that field and any others. If nothing is dirty, the mask alone is
	/// written. The order must match OnDeserialize exactly.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(this.locked);
			writer.Write(this.wasLocked);
			writer.Write(this.open);
			writer.Write(this.placedDetonatorInitial);
			writer.Write(this.doorType);
			writer.Write(this.hasDetonator);
			writer.Write(this.doMakeHard);
			writer.Write(this.doorHelperPosition);
			writer.Write(this.doorHelper2Position);
			writer.Write(this.doorHelperScale);
			writer.Write(this.doorHelper2Scale);
			return true;
		}
		bool flag2 = false;
		if ((base.syncVarDirtyBits & 1048576u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.locked);
		}
		if ((base.syncVarDirtyBits & 2097152u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.wasLocked);
		}
		if ((base.syncVarDirtyBits & 4194304u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.open);
		}
		if ((base.syncVarDirtyBits & 8388608u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.placedDetonatorInitial);
		}
		if ((base.syncVarDirtyBits & 16777216u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doorType);
		}
		if ((base.syncVarDirtyBits & 33554432u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.hasDetonator);
		}
		if ((base.syncVarDirtyBits & 67108864u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doMakeHard);
		}
		if ((base.syncVarDirtyBits & 134217728u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doorHelperPosition);
		}
		if ((base.syncVarDirtyBits & 268435456u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doorHelper2Position);
		}
		if ((base.syncVarDirtyBits & 536870912u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doorHelperScale);
		}
		if ((base.syncVarDirtyBits & 1073741824u) != 0u)
		{
			if (!flag2)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag2 = true;
			}
			writer.Write(this.doorHelper2Scale);
		}
		if (!flag2)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag2 || flag;
	}

	/// <summary>
	/// Reads in the same order OnSerialize writes. The initial state has every field
	/// unconditionally; later updates have a packed mask and only the flagged fields.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.locked = reader.ReadBoolean();
			this.wasLocked = reader.ReadBoolean();
			this.open = reader.ReadBoolean();
			this.placedDetonatorInitial = reader.ReadBoolean();
			this.doorType = reader.ReadString();
			this.hasDetonator = reader.ReadBoolean();
			this.doMakeHard = reader.ReadBoolean();
			this.doorHelperPosition = reader.ReadVector3();
			this.doorHelper2Position = reader.ReadVector3();
			this.doorHelperScale = reader.ReadVector3();
			this.doorHelper2Scale = reader.ReadVector3();
			return;
		}
		// The highest flag is bit 30, so the mask stays positive as an int.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.locked = reader.ReadBoolean();
		}
		if ((num & 2097152) != 0)
		{
			this.wasLocked = reader.ReadBoolean();
		}
		if ((num & 4194304) != 0)
		{
			this.open = reader.ReadBoolean();
		}
		if ((num & 8388608) != 0)
		{
			this.placedDetonatorInitial = reader.ReadBoolean();
		}
		if ((num & 16777216) != 0)
		{
			this.doorType = reader.ReadString();
		}
		if ((num & 33554432) != 0)
		{
			this.hasDetonator = reader.ReadBoolean();
		}
		if ((num & 67108864) != 0)
		{
			this.doMakeHard = reader.ReadBoolean();
		}
		if ((num & 134217728) != 0)
		{
			this.doorHelperPosition = reader.ReadVector3();
		}
		if ((num & 268435456) != 0)
		{
			this.doorHelper2Position = reader.ReadVector3();
		}
		if ((num & 536870912) != 0)
		{
			this.doorHelperScale = reader.ReadVector3();
		}
		if ((num & 1073741824) != 0)
		{
			this.doorHelper2Scale = reader.ReadVector3();
		}
	}

	/// <summary>
	/// Located in Start2 by child name on peers without authority. Its position and scale are
	/// synced through the doorHelper SyncVars.
	/// </summary>
	public ObjectReal doorHelper;

	public ObjectReal doorHelper2;

	[SyncVar]
	public bool locked;

	/// <summary>
	/// Set by Lock and PlaceDetonatorInitial and only cleared by RevertAllVars; key, tag and naming
	/// rules use it.
	/// </summary>
	[SyncVar]
	public bool wasLocked;

	[SyncVar]
	public bool open;

	public bool outsideDoor;

	[SyncVar]
	public bool placedDetonatorInitial;

	public Agent distributedKey;

	/// <summary>
	/// Non-zero marks a prison door, which changes graph tags, re-imprisons on close and uses up
	/// keys.
	/// </summary>
	public int prisonDoor;

	public bool prisonWallDown;

	public bool doorPaused;

	/// <summary>
	/// Set when a player or a scripted call opens the door; afterwards AI outsiders may pass a
	/// NoEntry door.
	/// </summary>
	public bool noEntryCleared;

	public bool openAfterLoad;

	public bool canComeIn;

	public GameObject lightObstacle;

	public Vector3 lightObstacleOriginalPosition;

	[SyncVar]
	public string doorType;

	/// <summary>
	/// Static and shared by all doors: the agent credited with the latest prison break, set just
	/// before FreeFromPrison.
	/// </summary>
	public static Agent freerAgent;

	public static bool playerFreed;

	public bool openingOwnCheck;

	public Agent doorDetonatorAgent;

	[SyncVar]
	public bool hasDetonator;

	public bool hasLightObstacle;

	/// <summary>
	/// Static count of prisoners freed since the last ObjectLateUpdate consumed it.
	/// </summary>
	public static int freedPrisoners;

	public bool boughtKeyInChunk;

	private bool doorMustBeHard;

	private bool usedTutorialKey;

	[SyncVar]
	public bool doMakeHard;

	[SyncVar]
	public Vector3 doorHelperPosition;

	[SyncVar]
	public Vector3 doorHelper2Position;

	[SyncVar]
	public Vector3 doorHelperScale;

	[SyncVar]
	public Vector3 doorHelper2Scale;

	/// <summary>
	/// Seconds before the door may be toggled again. Values at or below zero allow it, and -1 is
	/// the reset value.
	/// </summary>
	public float doorCooldown = -1f;

	private Collider2D[] hitsAlloc;

	private bool destroyingDoor;

	private bool interactingImmediate;

	/// <summary>
	/// Static lookup tables from button labels and action names to switch cases. Each is built on
	/// first use and shared by all doors.
	/// </summary>
	private static Dictionary<string, int> buttonSwitchMap;

	private static Dictionary<string, int> actionSwitchMap;

	private void UNetVersion()
	{
	}
}
