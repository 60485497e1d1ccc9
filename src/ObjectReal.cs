/*
 * Base behaviour for placed world objects. It registers each instance in shared lists on gc,
 * tracks damage toward a threshold, passes 2D collision callbacks to overridable hooks, and tears
 * objects down through a delayed destroy sequence that spills contents, spawns wreckage and
 * updates pathfinding tags. Awake and Start set up colliders, IDs, lists, shadows and shaders,
 * while RevertAllVars and the Recycle methods reset that setup and run it again when an instance
 * is reused from a pool. The Network* properties wrap the SyncVar fields so that writes on the
 * host set dirty bits, and OnSerialize and OnDeserialize must use the same field order and bit
 * layout. In many methods the server player acts and broadcasts, while a client forwards the
 * request through objectMult and sometimes applies a local result at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using Rewired;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The virtual hooks declared here (ObjectCollide, ObjectCollideStay, ObjectExit,
/// ObjectCollideWall, Trap, DamagedObject, DestroyMe3, ObjectUpdate and others) are empty in this
/// class, so object-specific behaviour comes from subclasses that override them.
/// </summary>
public class ObjectReal : PlayfieldObject
{
	/// <summary>
	/// Returns a pooled instance to its spawn defaults before reuse. The values match the field
	/// initializers at the end of the class (damageAccumulates and canSpill true, shift amounts 99,
	/// maxCount 999999, noiseHitVol 1), so a changed initializer must be changed here as well.
	/// SyncVars are reset through their Network setters, which marks the reset as dirty on the
	/// host.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.objectRealID = 0;
		this.chestID = 0;
		this.Networkdirection = string.Empty;
		this.NetworkstartingBoxColliderSize = Vector2.zero;
		this.NetworkstartingBoxColliderOffset = Vector2.zero;
		this.NetworkstartingSpriteBoxColliderSize = Vector2.zero;
		this.NetworkstartingSpriteBoxColliderOffset = Vector2.zero;
		this.NetworkstartingObjectSpritePosition = Vector3.zero;
		this.Networkdestroyed = false;
		this.NetworkcantMakeFollowersAttack = false;
		this.NetworkdamageThreshold = 0;
		this.NetworkdamageTotal = 0f;
		this.NetworkobjectAgentID = NetworkInstanceId.Invalid;
		this.NetworkdamageAccumulates = true;
		this.NetworkfireProof = false;
		this.NetworkstartingObjectSprite = string.Empty;
		this.NetworktrapSwitch = NetworkInstanceId.Invalid;
		this.NetworkprisonObject = 0;
		this.NetworknoLight = false;
		this.Networkowner = 0;
		this.NetworkusedObject = false;
		this.NetworkquestChest = false;
		this.fireDoesntDestroy = false;
		this.fireDoesntDamage = false;
		this.removeClientVersion = false;
		this.dontDestroyImmediateOnClient = false;
		this.damageImmediateOnClient = false;
		this.canStartFireInObject = false;
		this.setInitialActiveness = false;
		this.needsObjectCollideStay = false;
		this.hasUpdate = false;
		this.hasLateUpdate = false;
		this.beingAttacked = false;
		this.particleStoppingPoint = Vector3.zero;
		this.destroyedSimpleObject = false;
		this.objectWall = false;
		this.noDestroyEffects = false;
		this.movingObject = false;
		this.objectBeingThrown = false;
		this.electronic = false;
		this.canSpill = true;
		this.usable = false;
		this.plantable = false;
		this.destroyableForQuest = false;
		this.OnFloor = false;
		this.noInterest = false;
		this.noWreckage = false;
		this.noShadow = false;
		this.faceAwayFromWalls = false;
		this.faceAwayFromWallsFlipEW = false;
		this.shiftTowardWalls = false;
		this.shiftTowardWallsExclusive = false;
		this.fourDirection = false;
		// 99 marks a shift amount as unset; ShiftTowardWalls and ShiftTowardWallsExclusive replace
		// it with their defaults.
		this.shiftAmountN = 99f;
		this.shiftAmountS = 99f;
		this.shiftAmountEW = 99f;
		this.destroyIfBetweenWalls = false;
		this.needsHitBox = false;
		this.animates = false;
		this.maxCount = 999999;
		this.startedFlashing = false;
		this.chestType = string.Empty;
		this.lookedInChest = false;
		this.noBrokenSprite = false;
		this.noDestroySound = false;
		this.noDamageSound = false;
		this.noDamageNoise = false;
		this.specialDestroySound = string.Empty;
		this.specialDamageSound = string.Empty;
		this.specialDestroySoundAddition = string.Empty;
		this.allowedToSteal = false;
		this.attachedToWall = false;
		this.pickUppable = false;
		this.notInOriginalLocation = false;
		this.tossedBy = null;
		this.customShadow = false;
		this.customShadowLate = false;
		this.tookTreasure = false;
		this.spawnedShadow = false;
		this.activeObjectRogueVision = false;
		this.aimAtObject = false;
		this.attractAutoAim = false;
		this.objectSpriteNotActive = false;
		this.usingObjectColliderChild = false;
		this.alwaysVisibleRogueVision = false;
		this.dangerousAttackable = false;
		this.damageOnTouch = false;
		this.chargeSpecialDestroy = false;
		this.tempCanOwnCheck = false;
		this.simulatedRb = false;
		this.isMovieScreen = false;
		this.powerBoxShutDown = false;
		this.onShadowLayer = false;
		this.onPrisonEdge = false;
		this.breakForAthleteQuest = false;
		this.noMetallicSound = false;
		this.noOwnCheck = false;
		this.failedUseObject = false;
		this.wasSwitch = false;
		this.fireDamage = 0;
		this.destroying = false;
		this.justDamaged = false;
		this.collidersDontDisappear = false;
		this.collidersDontDisappearActiveObject = false;
		this.usedQuestObject = null;
		this.destroyForQuest = null;
		this.useForQuest = null;
		this.noStrikesIfDestroyed = false;
		this.noStrikesIfHit = false;
		this.cantBeDestroyed = false;
		this.strikeOnHit = false;
		this.chestMoneyTier = 0;
		this.noiseHitVol = 1;
		this.damagerExplosion = null;
		this.attachedParticleEffect = null;
		this.lastHitByAgent = null;
		this.animator = null;
		this.hasAnimator = false;
		this.tk2dAnimator = null;
		this.objectAgent = null;
		this.hasObjectAgent = false;
		this.activeObject = false;
		this.myParticleSystem = null;
		this.itemObjectStatusEffect = string.Empty;
		this.agentHiding = null;
		this.curTileData = null;
		this.objectType = string.Empty;
		this.colliderSize = string.Empty;
		this.objectRealRealName = string.Empty;
		this.objectRealRealName2 = string.Empty;
		this.extraSprites = new List<ObjectSprite>();
		this.mult_ID = 0;
		// Layer, tag and collider state are restored from the values captured in Awake. This
		// undoes changes such as the layer 1 that DestroyMe2 sets.
		this.go.layer = this.originalLayer;
		this.tag = this.originalTag;
		if (this.objectCollider != null)
		{
			this.objectCollider.size = this.originalBoxColliderSize;
			this.objectCollider.offset = this.originalBoxColliderOffset;
			this.objectCollider.enabled = this.originalBoxColliderActive;
		}
		if (this.objectHitbox != null)
		{
			this.objectHitbox.size = this.originalSpriteBoxColliderSize;
			this.objectHitbox.offset = this.originalSpriteBoxColliderOffset;
			this.objectHitbox.enabled = this.originalSpriteBoxColliderActive;
			this.objectHitbox.gameObject.layer = this.originalSpriteLayer;
			this.objectHitbox.tag = this.originalSpriteTag;
		}
		// Expects the ObjectMultObject component that Awake looked up to be present.
		this.objectMultObject.RevertAllVars();
		// Fresh lists drop collision debounce entries and trap links from the previous use, so
		// FindTraps has to run again before TrapOperate can fire anything.
		this.AgentCollisions = new List<Agent>();
		this.potentialTraps = new List<ObjectReal>();
		this.potentialTrapTypes = new List<string>();
		this.tr.localScale = Vector3.one;
	}

	protected override void Awake()
	{
		base.Awake();
		// IDs come from a shared counter. With gc.objectRealCount at 7, this object gets ID 7 and
		// the counter becomes 8.
		int num = this.gc.objectRealCount;
		this.gc.objectRealCount = num + 1;
		this.objectRealID = num;
		// The object joins both objectRealList and objectRealListWithDestroyed; RemoveMe and
		// RemoveMeLight take it out of both.
		this.gc.objectRealList.Add(this);
		this.gc.objectRealListWithDestroyed.Add(this);
		this.isObjectReal = true;
		this.objectCollider = base.GetComponent<BoxCollider2D>();
		// The hitbox is the BoxCollider2D on the first child. With no children GetChild throws,
		// the exception is swallowed and objectHitbox stays null, which also leaves hasHitbox
		// false.
		try
		{
			this.objectHitbox = base.transform.GetChild(0).GetComponent<BoxCollider2D>();
		}
		catch
		{
		}
		// These originals are captured once per component here and restored by RevertAllVars.
		// RecycleAwake does not capture them again.
		this.originalLayer = this.go.layer;
		this.originalTag = base.tag;
		if (this.objectCollider != null)
		{
			this.originalBoxColliderSize = this.objectCollider.size;
			this.originalBoxColliderOffset = this.objectCollider.offset;
			this.originalBoxColliderActive = this.objectCollider.enabled;
		}
		if (this.objectHitbox != null)
		{
			this.hasHitbox = true;
			try
			{
				this.objectMeshRenderer = this.objectHitbox.GetComponent<MeshRenderer>();
			}
			catch
			{
			}
			this.originalSpriteBoxColliderSize = this.objectHitbox.size;
			this.originalSpriteBoxColliderOffset = this.objectHitbox.offset;
			this.originalSpriteBoxColliderActive = this.objectHitbox.enabled;
			this.originalSpriteLayer = this.objectHitbox.gameObject.layer;
			this.originalSpriteTag = this.objectHitbox.tag;
		}
		this.objectMultObject = base.GetComponent<ObjectMultObject>();
		this.playfieldObjectReal = this;
		// curTileData is the tile under the spawn position; Start marks it as holding a solid
		// object.
		this.curTileData = this.gc.tileInfo.GetTileData(this.tr.position);
	}

	/// <summary>
	/// Repeats Awake's registration for a reused instance and draws a new objectRealID from the
	/// counter. It then resets the sprite and, for containers, the inventory.
	/// </summary>
	public override void RecycleAwake()
	{
		base.RecycleAwake();
		int num = this.gc.objectRealCount;
		this.gc.objectRealCount = num + 1;
		this.objectRealID = num;
		this.gc.objectRealList.Add(this);
		this.gc.objectRealListWithDestroyed.Add(this);
		this.curTileData = this.gc.tileInfo.GetTileData(this.tr.position);
		if (this.objectSprite != null)
		{
			this.objectSprite.RecycleAwake();
		}
		if (this.objectInvDatabase != null)
		{
			this.objectInvDatabase.RecycleAwake();
			this.objectInvDatabase.RecycleStart();
		}
	}

	/// <summary>
	/// Unity runs Start only once per component, so a recycled object runs it again here through a
	/// coroutine. An inactive GameObject cannot run coroutines, so it is skipped.
	/// </summary>
	public void RecycleStart()
	{
		if (this.go.activeSelf)
		{
			base.StartCoroutine(this.RecycleStart2());
		}
	}

	private IEnumerator RecycleStart2()
	{
		// The one-frame delay lets the remaining recycle steps finish before Start runs again.
		yield return null;
		this.Start();
		if (this.objectSprite != null)
		{
			this.objectSprite.RecycleStart();
		}
		yield break;
	}

	/// <summary>
	/// Records the spawn position and adds the object to the per-frame lists its flags request. It
	/// looks up display names through nameDB and, on clients, applies the starting state synced
	/// from the host. Any object with an InvDatabase gets the next chestID and is added to
	/// chestDic; Dictionary.Add throws if that key is already present.
	/// </summary>
	protected virtual void Start()
	{
		this.originalLocation = this.tr.position;
		this.curPosition = this.tr.position;
		if (this.gc.multiplayerMode && base.GetComponent<NetworkIdentity>() != null)
		{
			this.objectNetID = base.GetComponent<NetworkIdentity>().netId;
		}
		this.playfieldObjectType = "ObjectReal";
		this.mainGUI = this.gc.mainGUI;
		this.worldSpaceGUI = this.gc.worldSpaceGUI;
		// List membership is decided here from hasUpdate, animates and hasLateUpdate. Changing
		// those flags after Start does not move the object between lists.
		if (this.hasUpdate)
		{
			this.gc.objectRealListUpdate.Add(this);
		}
		if (this.animates)
		{
			this.gc.objectRealListAnimatedSprite.Add(this);
		}
		if (this.hasLateUpdate)
		{
			this.gc.objectRealListLateUpdate.Add(this);
		}
		this.animator = base.GetComponent<Animator>();
		if (this.animator != null)
		{
			this.hasAnimator = true;
			// The Animator starts disabled. PlayAnim enables it and StopAnim disables it again.
			this.animator.enabled = false;
			this.gc.objectRealListAnimator.Add(this);
		}
		if (this.objectSprite != null)
		{
			this.tk2dAnimator = this.objectSprite.GetComponent<tk2dSpriteAnimator>();
		}
		this.objectInvDatabase = base.GetComponent<InvDatabase>();
		if (this.objectInvDatabase != null)
		{
			int num = this.gc.chestCount;
			this.gc.chestCount = num + 1;
			this.chestID = num;
			this.gc.chestDic.Add(this.chestID, this);
			this.gc.chestList.Add(this);
		}
		this.objectRealRealName = this.gc.nameDB.GetName(this.objectName, "Object");
		// The two-line name is cleared; ChangeObjectRealName fills it in.
		this.objectRealRealName2 = null;
		this.description = this.gc.nameDB.GetName(this.objectName, "Description");
		this.destroyForQuest = null;
		this.useForQuest = null;
		if (!this.removeClientVersion)
		{
			this.gc.spawnerMain.SetLighting(this);
		}
		// Shader refresh and shadows are skipped for objects that are already destroyed when they
		// start, such as one a joining client receives with destroyed set.
		if (this.spr != null && !this.destroyed)
		{
			base.StartCoroutine(this.RefreshShaderAtStart());
		}
		if (this.spr != null && !this.OnFloor && !this.destroyed)
		{
			base.StartCoroutine(this.SpawnShadow());
		}
		// The tile is first marked solid. An OnFloor object standing on a hole, conveyor belt or
		// water tile is then removed outright. A notRealObject clears the solid flag and sets
		// notRealObject on the tile instead.
		this.curTileData.solidObject = true;
		if (this.OnFloor && (this.curTileData.hole || this.curTileData.conveyorBelt || this.curTileData.water))
		{
			this.RemoveMe();
		}
		if (this.notRealObject)
		{
			this.curTileData.solidObject = false;
			this.curTileData.notRealObject = true;
		}
		// Only the host records simple objects, by name and original position, in tileInfo.
		if (this.simpleObject && this.gc.serverPlayer)
		{
			this.gc.tileInfo.simpleObjects.Add(this.objectName);
			this.gc.tileInfo.simpleObjectPositions.Add(this.originalLocation);
		}
		// Client only: applies the collider and sprite layout the host sent in the starting*
		// SyncVars. A zero size means the prefab size is kept, while the offset is applied even
		// when it is zero. Example: size (0,0) with offset (0,0.1) leaves the size alone and moves
		// the offset to (0,0.1).
		if (!this.gc.serverPlayer)
		{
			if (this.objectCollider != null)
			{
				if (this.startingBoxColliderSize != Vector2.zero)
				{
					this.objectCollider.size = this.startingBoxColliderSize;
				}
				this.objectCollider.offset = this.startingBoxColliderOffset;
			}
			if (this.objectHitbox != null)
			{
				if (this.startingSpriteBoxColliderSize != Vector2.zero)
				{
					this.objectHitbox.size = this.startingSpriteBoxColliderSize;
				}
				this.objectHitbox.offset = this.startingSpriteBoxColliderOffset;
			}
			if (this.objectSprite != null)
			{
				this.objectSprite.tr.localPosition = this.startingObjectSpritePosition;
			}
			// An object that is already destroyed on the host has its extras removed one frame
			// later rather than immediately.
			if (this.destroyed)
			{
				base.StartCoroutine(this.DestroyObjectExtrasLate());
			}
			// startingObjectSprite is set by SetObjectSprite on the host, so this replays the last
			// sprite change for a client that joins afterwards.
			if (this.startingObjectSprite != string.Empty && this.startingObjectSprite != null && !this.destroyed && !this.simpleObject)
			{
				this.SetObjectSprite(this.startingObjectSprite);
			}
			// objectAgentID identifies the agent the host spawned for this object. The client
			// finds its local copy, links the two both ways and turns off that agent's collision
			// one frame later.
			if (this.objectAgentID != NetworkInstanceId.Invalid)
			{
				GameObject gameObject = ClientScene.FindLocalObject(this.objectAgentID);
				if (gameObject != null)
				{
					this.objectAgent = gameObject.GetComponent<Agent>();
					this.hasObjectAgent = true;
					base.StartCoroutine(this.SpawnObjectAgent2(this.objectAgent));
					this.objectAgent.assignedObjectReal = this;
				}
			}
			// Under the RogueVision challenge, objects the local player cannot see, or that are
			// destroyed, start with their lights off; doors, windows and shelves are exempt. The
			// lights may not exist yet, so each coroutine polls every frame until its light
			// appears.
			if (this.gc.challenges.Contains("RogueVision") && (!this.gc.playerAgent.movement.HasLOSObject360(this) || this.destroyed) && this.objectName != "Door" && this.objectName != "Window" && this.objectName != "Shelf")
			{
				base.StartCoroutine(this.TurnOffLightReal());
				base.StartCoroutine(this.TurnOffLightTemp());
			}
		}
		// curPosition is refreshed after the client-side adjustments above; ObjectRealOnCamera
		// tests this position.
		this.curPosition = this.tr.position;
		this.SpawnNewMapMarker();
	}

	/// <summary>
	/// Polls each frame until lightReal is assigned, then deactivates its GameObject.
	/// </summary>
	private IEnumerator TurnOffLightReal()
	{
		while (this.lightReal == null)
		{
			yield return null;
		}
		this.lightReal.gameObject.SetActive(false);
		yield break;
	}

	private IEnumerator TurnOffLightTemp()
	{
		while (this.lightTemp == null)
		{
			yield return null;
		}
		// Only the MeshRenderer on the child named LightFancy is disabled; the temporary light
		// object itself stays active.
		this.lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = false;
		yield break;
	}

	/// <summary>
	/// Runs DestroyObjectExtras after one frame. Start uses it for objects that arrive already
	/// destroyed.
	/// </summary>
	public IEnumerator DestroyObjectExtrasLate()
	{
		yield return null;
		this.DestroyObjectExtras();
		yield break;
	}

	/// <summary>
	/// Physics callbacks are ignored when usingObjectColliderChild is set. CollisionEnter,
	/// CollisionStay and CollisionExit are public and take isTrigger, which tells solid contacts
	/// apart from trigger overlaps.
	/// </summary>
	private void OnCollisionEnter2D(Collision2D other)
	{
		if (!this.usingObjectColliderChild)
		{
			this.CollisionEnter(other.collider, false);
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		// Trigger overlaps are also skipped while danger is set.
		if (this.danger == null && !this.usingObjectColliderChild)
		{
			this.CollisionEnter(other, true);
		}
	}

	/// <summary>
	/// Sorts the other collider by tag and passes the matching object to ObjectCollide or
	/// ObjectCollideWall. Agents are debounced: an agent stays in AgentCollisions for 0.05 seconds,
	/// so repeated contacts inside that window call ObjectCollide only once.
	/// </summary>
	public void CollisionEnter(Collider2D collider2D, bool isTrigger)
	{
		if (collider2D.CompareTag("Agent"))
		{
			Agent component = collider2D.GetComponent<Agent>();
			// In multiplayer each machine handles only its own side. The host ignores remote
			// players but still handles NPCs (isPlayer 0) and its own player. A client handles
			// only its local player.
			if (this.gc.multiplayerMode)
			{
				if (this.gc.serverPlayer && component.isPlayer != 0 && !component.localPlayer)
				{
					return;
				}
				if (!this.gc.serverPlayer && !component.localPlayer)
				{
					return;
				}
			}
			// Floor objects ignore agents that are jumping or have the DontTriggerFloorHazards
			// trait.
			if (!this.AgentCollisions.Contains(component) && (!this.OnFloor || (!component.statusEffects.hasTrait("DontTriggerFloorHazards") && !component.jumped)))
			{
				this.ObjectCollide(component, isTrigger);
				this.AgentCollisions.Add(component);
				base.StartCoroutine(this.AgentCollisionTimer(component));
				return;
			}
		}
		else if (collider2D.CompareTag("ItemImage"))
		{
			// Items are handled only by the host or in single-player. The ItemImage collider sits
			// on a child, so the Item is read from its parent.
			if (this.gc.multiplayerMode && !this.gc.serverPlayer)
			{
				return;
			}
			Item component2 = collider2D.transform.parent.GetComponent<Item>();
			this.ObjectCollide(component2, isTrigger);
			return;
		}
		else if (this.movingObject)
		{
			if (collider2D.CompareTag("Wall"))
			{
				this.ObjectCollideWall(collider2D.gameObject, isTrigger);
				return;
			}
			if (collider2D.CompareTag("ObjectRealSprite"))
			{
				ObjectReal component3;
				// Extra sprite colliders are nested one level deeper than the main sprite
				// collider, so their owning ObjectReal is two parents up instead of one.
				if (collider2D.name.Contains("ExtraSprite"))
				{
					component3 = collider2D.transform.parent.transform.parent.GetComponent<ObjectReal>();
				}
				else
				{
					component3 = collider2D.transform.parent.GetComponent<ObjectReal>();
				}
				if (this.gc.multiplayerMode && !this.gc.serverPlayer)
				{
					return;
				}
				// Contact with the object's own sprite collider is ignored.
				if (component3 != this)
				{
					this.ObjectCollide(component3, isTrigger);
				}
			}
		}
	}

	/// <summary>
	/// Removes the agent from the debounce list after 0.05 seconds, so its next contact counts
	/// again.
	/// </summary>
	private IEnumerator AgentCollisionTimer(Agent myAgent)
	{
		yield return new WaitForSeconds(0.05f);
		this.AgentCollisions.Remove(myAgent);
		yield break;
	}

	private void OnCollisionStay2D(Collision2D other)
	{
		// Stay events, like exit events, run only with needsObjectCollideStay. Unlike
		// CollisionEnter they have no multiplayer filter and no debounce.
		if (this.needsObjectCollideStay && !this.usingObjectColliderChild)
		{
			this.CollisionStay(other.collider, false);
		}
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (this.needsObjectCollideStay && this.danger == null && !this.usingObjectColliderChild)
		{
			this.CollisionStay(other, true);
		}
	}

	/// <summary>
	/// Only agents are forwarded, with the same floor-hazard exemption as CollisionEnter.
	/// </summary>
	public void CollisionStay(Collider2D collider2D, bool isTrigger)
	{
		if (collider2D.CompareTag("Agent"))
		{
			Agent component = collider2D.GetComponent<Agent>();
			if (!this.OnFloor || (!component.statusEffects.hasTrait("DontTriggerFloorHazards") && !component.jumped))
			{
				this.ObjectCollideStay(component, isTrigger);
			}
		}
	}

	private void OnCollisionExit2D(Collision2D other)
	{
		if (this.needsObjectCollideStay && !this.usingObjectColliderChild)
		{
			this.CollisionExit(other.collider, false);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (this.needsObjectCollideStay && this.danger == null && !this.usingObjectColliderChild)
		{
			this.CollisionExit(other, true);
		}
	}

	/// <summary>
	/// Only agents are forwarded to ObjectExit, under the same floor-hazard exemption.
	/// </summary>
	public void CollisionExit(Collider2D collider2D, bool isTrigger)
	{
		if (collider2D.CompareTag("Agent"))
		{
			Agent component = collider2D.GetComponent<Agent>();
			if (!this.OnFloor || (!component.statusEffects.hasTrait("DontTriggerFloorHazards") && !component.jumped))
			{
				this.ObjectExit(component, isTrigger);
			}
		}
	}

	/// <summary>
	/// Returns false: the base object accepts no item use.
	/// </summary>
	public override bool UseItemOnObject(InvItem item, int slotNum, string combineType, string useOnType)
	{
		return false;
	}

	/// <summary>
	/// Empty hook called from CollisionEnter for agents, items and other objects' sprites.
	/// </summary>
	public virtual void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
	}

	public virtual void ObjectCollideStay(PlayfieldObject collidingObject, bool isTrigger)
	{
	}

	public virtual void ObjectExit(PlayfieldObject collidingObject, bool isTrigger)
	{
	}

	/// <summary>
	/// Empty hook called from CollisionEnter when a movingObject touches a Wall.
	/// </summary>
	public virtual void ObjectCollideWall(GameObject collidingObject, bool isTrigger)
	{
	}

	/// <summary>
	/// Empty hook that TrapOperate calls on each selected trap.
	/// </summary>
	public virtual void Trap(Agent myAgent)
	{
	}

	/// <summary>
	/// Runs the base handler first, then handles four action names, setting noMoreObjectActions
	/// after each. These are the same names that MakeNonFunctional, MakeFunctional, LaptopHack and
	/// HackingToolHack send from clients through objectMult.ObjectAction.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (myAction != null)
		{
			if (myAction == "MakeNonFunctional")
			{
				this.MakeNonFunctional(null);
				this.noMoreObjectActions = true;
				return;
			}
			if (myAction == "MakeFunctional")
			{
				this.MakeFunctional();
				this.noMoreObjectActions = true;
				return;
			}
			if (myAction == "LaptopHack")
			{
				this.LaptopHack(causerAgent);
				this.noMoreObjectActions = true;
				return;
			}
			if (myAction != "HackingToolHack")
			{
				return;
			}
			this.HackingToolHack(causerAgent);
			this.noMoreObjectActions = true;
		}
	}

	/// <summary>
	/// On a client this only forwards the request and returns. On the host it starts HackOwnCheck
	/// and, with a 50 percent chance, makes the hack loud: a noise at the object, the Hack sound
	/// and particles, a HighVolume indicator and an ownership check against the hacking agent.
	/// </summary>
	public void LaptopHack(Agent agent)
	{
		if (!agent.gc.serverPlayer)
		{
			agent.objectMult.ObjectAction(this.objectNetID, "LaptopHack");
			return;
		}
		base.StartCoroutine(this.HackOwnCheck());
		if (agent.gc.percentChance(50))
		{
			this.gc.spawnerMain.SpawnNoise(base.tr.position, 1f, agent, "Normal", agent);
			this.gc.audioHandler.Play(this, "Hack");
			this.SpawnParticleEffect("Hack", base.tr.position);
			this.gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
			this.gc.OwnCheck(agent, this.go, "Normal", 0);
		}
	}

	/// <summary>
	/// Same request and host path as LaptopHack, without the random noise.
	/// </summary>
	public void HackingToolHack(Agent agent)
	{
		if (!agent.gc.serverPlayer)
		{
			agent.objectMult.ObjectAction(this.objectNetID, "HackingToolHack");
			return;
		}
		base.StartCoroutine(this.HackOwnCheck());
	}

	/// <summary>
	/// Keeps the interacting agent's InvDatabase in playerInvDatabase after the base interaction
	/// runs.
	/// </summary>
	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		this.playerInvDatabase = agent.GetComponent<InvDatabase>();
	}

	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		this.playerInvDatabase = agent.GetComponent<InvDatabase>();
	}

	/// <summary>
	/// A local hit, not one reported by a client.
	/// </summary>
	public override void Damage(PlayfieldObject damagerObject)
	{
		this.Damage(damagerObject, false);
	}

	/// <summary>
	/// Turns a hit into an amount with FindDamage; a result of 9999 ends the method here. With
	/// damageAccumulates, hits add up in damageTotal toward damageThreshold. Without it, each hit
	/// is judged on its own.
	/// </summary>
	public override void Damage(PlayfieldObject damagerObject, bool fromClient)
	{
		base.Damage(damagerObject, fromClient);
		int num = this.FindDamage(damagerObject, false, fromClient);
		if (num == 9999)
		{
			return;
		}
		// Simple objects are identified by position. The host sends the damage to clients as an
		// RPC, and a client sends it to the host as a command.
		if (this.simpleObject && this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				this.gc.playerAgent.objectMult.CallRpcDamageSimpleObject(this.tr.position, num);
			}
			else
			{
				this.gc.playerAgent.objectMult.CallCmdDamageSimpleObject(this.tr.position, num);
			}
		}
		// Hits with fromClient always take this branch, whatever damageAccumulates is.
		if (this.damageAccumulates || fromClient)
		{
			if (num > 0)
			{
				// The sprite flashes only for positive damage. Ghost blaster hits use their own
				// flash, and other hits flash only for accumulating objects.
				if (damagerObject.bulletType == bulletStatus.GhostBlaster)
				{
					this.objectSprite.Flash("GhostBlaster");
				}
				else if (this.damageAccumulates)
				{
					this.objectSprite.Flash();
				}
			}
			if (!fromClient)
			{
				// Host: adds the hit to the synced total and passes the new total, not the single
				// hit, to DamagedObject. Example: damageTotal 30 and a hit of 25 make 55, which
				// DamagedObject receives.
				if (this.gc.serverPlayer)
				{
					this.NetworkdamageTotal = this.damageTotal + (float)num;
					this.DamagedObject(damagerObject, this.damageTotal);
				}
				// A client hit by its own local player reports the amount to the host and predicts
				// destruction. With damageTotal 30, threshold 50 and a hit of 25, 25 + 30 = 55
				// reaches 50, so DestroyMe runs now unless dontDestroyImmediateOnClient is set.
				if (!this.gc.serverPlayer && this.lastHitByAgent != null && this.lastHitByAgent.localPlayer)
				{
					this.damageThisTick += num;
					this.lastHitByAgent.objectMult.CallCmdDamageObject(this.objectNetID, num);
					if (this.damageImmediateOnClient)
					{
						this.DamagedObject(damagerObject, (float)num);
					}
					if ((float)num + this.damageTotal >= (float)this.damageThreshold && !this.dontDestroyImmediateOnClient)
					{
						this.DestroyMe(damagerObject);
					}
				}
			}
		}
		else
		{
			// Non-accumulating host path: DamagedObject receives this single hit's amount.
			if (this.gc.serverPlayer)
			{
				this.DamagedObject(damagerObject, (float)num);
			}
			if (!this.gc.serverPlayer && this.lastHitByAgent != null && this.lastHitByAgent.localPlayer)
			{
				this.lastHitByAgent.objectMult.CallCmdDamageObject(this.objectNetID, num);
				if (this.damageImmediateOnClient)
				{
					this.DamagedObject(damagerObject, this.damageTotal);
				}
				// The single hit has to reach the threshold by itself. With threshold 50, a hit of
				// 40 destroys nothing however many hits came before. cantBeDestroyed also blocks
				// the local destroy here.
				if ((float)num >= (float)this.damageThreshold && !this.dontDestroyImmediateOnClient && !this.cantBeDestroyed)
				{
					this.DestroyMe();
				}
			}
		}
	}

	/// <summary>
	/// justDamaged stays true until the coroutine resumes on the next frame.
	/// </summary>
	public IEnumerator JustDamaged()
	{
		this.justDamaged = true;
		yield return null;
		this.justDamaged = false;
		yield break;
	}

	public virtual void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
	}

	/// <summary>
	/// The destroying flag turns repeated destroy requests into no-ops once DestroyMe2 has started.
	/// </summary>
	public override void DestroyMe()
	{
		if (this.destroying)
		{
			return;
		}
		this.DestroyMe(null);
	}

	public override void DestroyMe(PlayfieldObject damagerObject)
	{
		if (this.destroying)
		{
			return;
		}
		base.StartCoroutine(this.DestroyMe2(damagerObject));
	}

	/// <summary>
	/// Applies a normal Damage call rather than destroying directly, so destruction still depends
	/// on Damage's checks. The host also spawns a noise of volume noiseHitVol, and a known causer
	/// gets an ownership check and a screen shake.
	/// </summary>
	public void DestroyMeGeneric(PlayfieldObject damagerObject, Agent causerAgent = null)
	{
		this.Damage(damagerObject);
		if (this.gc.serverPlayer)
		{
			this.gc.spawnerMain.SpawnNoise(this.FindDamageNoisePos(this.tr.position), (float)this.noiseHitVol, null, "Normal", causerAgent);
		}
		if (causerAgent != null)
		{
			this.gc.OwnCheck(causerAgent, this.go, "Normal", 0);
			this.gc.ScreenShake(0.2f, 80f, Vector2.zero, causerAgent);
		}
	}

	/// <summary>
	/// Destroy sequence. It marks the object as destroying, stops animation, moves it to layer 1,
	/// updates pathfinding tags, gives quest credit and plays sounds. After 0.05 seconds it spills
	/// contents, spawns wreckage, records stats, stops particles and interaction, runs the
	/// DestroyMe3 hook and finally runs the base DestroyMe.
	/// </summary>
	public IEnumerator DestroyMe2(PlayfieldObject damagerObject)
	{
		// Set first, so that DestroyMe, SetObjectSprite, Say, SpawnShadow and TrapOperate treat
		// the object as gone from this point on.
		this.destroying = true;
		if (this.animator != null)
		{
			this.StopAnim();
		}
		this.objectSprite.Flash();
		this.go.layer = 1;
		// The graph update rewrites the pathfinding tag under the object. Outside doors that were
		// locked or are DoorNoEntry get tag 8, other doors and ordinary objects get tag 0, and
		// windows turn on modifyTag with tag 8.
		if (this.objectName == "Door")
		{
			Door component = (Door)this;
			if (component.wasLocked || component.doorType == "DoorNoEntry")
			{
				if (component.outsideDoor)
				{
					this.graphUpdateScene.setTag = 8;
				}
				else
				{
					this.graphUpdateScene.setTag = 0;
				}
			}
			else
			{
				this.graphUpdateScene.setTag = 0;
			}
		}
		else if (this.objectName == "Window")
		{
			this.graphUpdateScene.modifyTag = true;
			this.graphUpdateScene.setTag = 8;
		}
		else
		{
			this.graphUpdateScene.setTag = 0;
		}
		// The update is applied only when its bounds have a non-zero size.
		if (this.graphUpdateScene.GetBounds().size != Vector3.zero)
		{
			this.graphUpdateScene.Apply();
		}
		// Quest credit goes to the player who hit last. isPlayer is 1-based, so player 1
		// increments playerTally[0].
		if (this.destroyForQuest != null && this.gc.serverPlayer && this.lastHitByAgent != null && this.lastHitByAgent.isPlayer > 0)
		{
			this.destroyForQuest.playerTally[this.lastHitByAgent.isPlayer - 1]++;
		}
		// A special destroy sound replaces the default ObjectDestroy sound, and
		// specialDestroySoundAddition plays on top of whichever one was chosen. noDestroySound
		// only suppresses the default.
		if (this.specialDestroySound != string.Empty && this.specialDestroySound != null)
		{
			this.gc.audioHandler.Play(this, this.specialDestroySound);
		}
		else if (!this.noDestroySound)
		{
			this.gc.audioHandler.Play(this, "ObjectDestroy");
		}
		if (this.specialDestroySoundAddition != string.Empty && this.specialDestroySoundAddition != null)
		{
			this.gc.audioHandler.Play(this, this.specialDestroySoundAddition);
		}
		// The 0.05 second pause separates the flash and sound from the debris that follows.
		yield return new WaitForSeconds(0.05f);
		// Only the host spills container contents. Each spilled item can be picked up at once and
		// takes the container's chunk, sector and explosion; it inherits the owner only when the
		// item allows a starting owner.
		if (this.objectInvDatabase != null && this.canSpill && this.gc.serverPlayer)
		{
			foreach (InvItem invItem in this.objectInvDatabase.InvItemList)
			{
				if (invItem.invItemName != null && invItem.doSpill)
				{
					Item item = this.gc.spawnerMain.SpillItem(base.transform.position, invItem);
					item.SetCantPickUp(false);
					item.containerExplosion = this.damagerExplosion;
					item.NetworkstartingChunk = this.startingChunk;
					item.NetworkstartingSector = this.startingSector;
					if (invItem.canHaveStartingOwner)
					{
						item.startingOwner = this.owner;
					}
					item.source = this;
				}
			}
		}
		// Spawns five wreckage pieces whose sprites are a prefix followed by Wreckage1 to
		// Wreckage5. Hard, automatic and panic-room doors use the prefix DoorHard, DoorNoEntry
		// doors use DoorNoEntry, other doors use Door, and every other object uses its objectName.
		// Example: objectName X gives XWreckage1 through XWreckage5.
		if (!this.noWreckage && !this.notRealObject)
		{
			InvItem invItem2 = new InvItem();
			invItem2.invItemName = "Wreckage";
			invItem2.SetupDetails(false);
			string text;
			if (this.objectName == "Door")
			{
				Door door = (Door)this;
				if (door.doorType == "Hard" || door.doorType == "Automatic" || door.doorType == "PanicRoom")
				{
					text = "DoorHard";
				}
				else if (door.doorType == "DoorNoEntry")
				{
					text = "DoorNoEntry";
				}
				else
				{
					text = "Door";
				}
			}
			else
			{
				text = this.objectName;
			}
			// One InvItem is used for all five spawns, with its sprite reloaded before each.
			invItem2.LoadItemSprite(text + "Wreckage1");
			this.gc.spawnerMain.SpawnWreckage(this.tr.position, invItem2, this, damagerObject, false);
			invItem2.LoadItemSprite(text + "Wreckage2");
			this.gc.spawnerMain.SpawnWreckage(this.tr.position, invItem2, this, damagerObject, false);
			invItem2.LoadItemSprite(text + "Wreckage3");
			this.gc.spawnerMain.SpawnWreckage(this.tr.position, invItem2, this, damagerObject, false);
			invItem2.LoadItemSprite(text + "Wreckage4");
			this.gc.spawnerMain.SpawnWreckage(this.tr.position, invItem2, this, damagerObject, false);
			invItem2.LoadItemSprite(text + "Wreckage5");
			this.gc.spawnerMain.SpawnWreckage(this.tr.position, invItem2, this, damagerObject, false);
			this.gc.spawnerMain.SpawnParticleEffect("ObjectDestroyedSmoke", this.tr.position, 0f);
		}
		// The Destruction2 stat is credited only on the machine of the local player who hit last.
		if (!this.notRealObject && this.lastHitByAgent != null && this.lastHitByAgent.isPlayer > 0 && this.lastHitByAgent.localPlayer)
		{
			this.gc.stats.AddToStat(this.lastHitByAgent, "Destruction2", 1);
		}
		if (this.attachedParticleEffect != null)
		{
			ParticleSystem component2 = this.attachedParticleEffect.GetComponent<ParticleSystem>();
			ParticleSystem.EmissionModule emission = component2.emission;
			emission.enabled = false;
			if (!this.destroying && !this.destroyed)
			{
				this.objectMultObject.NetworkhasParticleEffect = false;
			}
		}
		// StopInteraction errors are ignored and DestroyMe3 errors are logged, so a failure in
		// either step does not stop base.DestroyMe from running.
		try
		{
			this.StopInteraction();
		}
		catch
		{
		}
		try
		{
			this.DestroyMe3();
		}
		catch
		{
			Debug.LogError("Error in DestroyMe3: " + this);
		}
		base.DestroyMe();
		yield break;
	}

	/// <summary>
	/// Hook for subclasses, called from DestroyMe2 just before the base destroy.
	/// </summary>
	public virtual void DestroyMe3()
	{
	}

	/// <summary>
	/// Starts one coroutine for each ObjectReal, this one included. type limits the kind of object
	/// affected; null means every kind except the CrushersOperate action. state selects On or Off,
	/// and null means toggle.
	/// </summary>
	public void SwitchLinkOperate(string type, string state, Agent myAgent)
	{
		for (int i = 0; i < this.gc.objectRealList.Count; i++)
		{
			ObjectReal otherObject = this.gc.objectRealList[i];
			base.StartCoroutine(this.SwitchLinkOperate2(type, state, myAgent, otherObject));
		}
	}

	private IEnumerator SwitchLinkOperate2(string type, string state, Agent myAgent, ObjectReal otherObject)
	{
		// After one frame, only objects in the same chunk, or in the same non-zero sector, are
		// affected; a shared sector 0 never links objects on its own.
		yield return null;
		if (otherObject.startingChunk == this.startingChunk || (otherObject.startingSector == this.startingSector && this.startingSector != 0))
		{
			if (otherObject.objectName == "Door" && (type == "Doors" || type == null))
			{
				Door door = (Door)otherObject;
				// Only doors that were locked respond. On locks and closes the door. Off disarms a
				// door with a placed detonator, or otherwise unlocks it, and then opens it.
				if (door.wasLocked)
				{
					if (state == null)
					{
						door.ToggleLock();
					}
					else if (state == "On")
					{
						door.Lock();
						door.CloseDoor(myAgent, true);
					}
					else if (state == "Off")
					{
						if (door.placedDetonatorInitial)
						{
							door.Disarm();
						}
						else
						{
							door.Unlock();
						}
						door.OpenDoor(myAgent, true);
					}
				}
			}
			if (otherObject.objectName == "SwitchFloor" && (type == "SwitchFloors" || type == null))
			{
				SwitchFloor switchFloor = (SwitchFloor)otherObject;
				switchFloor.SwitchOn(myAgent);
			}
			if (otherObject.objectName == "GasVent" && (type == "GasVents" || type == null))
			{
				GasVent gasVent = (GasVent)otherObject;
				gasVent.Operate(myAgent);
			}
			if (otherObject.objectName == "TrapDoor" && (type == "TrapDoors" || type == null))
			{
				// Trap doors and crushers send the action over the network through myAgent's
				// objectMult and also run it locally.
				TrapDoor trapDoor = (TrapDoor)otherObject;
				myAgent.objectMult.ObjectAction(trapDoor.objectNetID, "OpenTrapDoor");
				trapDoor.OpenTrapDoor(false, false, true);
			}
			// CrushersOperate has to be named explicitly. A null type does not make crushers
			// crush, although it does switch them through the Crushers block below.
			if (otherObject.objectName == "Crusher" && type == "CrushersOperate")
			{
				Crusher crusher = (Crusher)otherObject;
				myAgent.objectMult.ObjectAction(crusher.objectNetID, "Crush");
				crusher.Crush(this.interactingAgent);
			}
			if (otherObject.objectName == "LaserEmitter" && (type == "LaserEmitters" || type == null))
			{
				LaserEmitter laserEmitter = (LaserEmitter)otherObject;
				if (state == null)
				{
					laserEmitter.ToggleLaser();
				}
				else if (state == "On")
				{
					laserEmitter.LaserOn();
				}
				else if (state == "Off")
				{
					laserEmitter.LaserOff();
				}
			}
			if (otherObject.objectName == "FireSpewer" && (type == "FireSpewers" || type == null))
			{
				FireSpewer fireSpewer = (FireSpewer)otherObject;
				if (state == null)
				{
					fireSpewer.ToggleFunctional();
				}
				else if (state == "On")
				{
					fireSpewer.MakeFunctional();
				}
				else if (state == "Off")
				{
					fireSpewer.MakeNonFunctional(null);
				}
			}
			if (otherObject.objectName == "SecurityCam" && (type == "SecurityCams" || type == null))
			{
				SecurityCam securityCam = (SecurityCam)otherObject;
				if (state == null)
				{
					securityCam.ToggleFunctional();
				}
				else if (state == "On")
				{
					securityCam.MakeFunctional();
				}
				else if (state == "Off")
				{
					securityCam.MakeNonFunctional(null);
				}
			}
			if (otherObject.objectName == "Turret" && (type == "Turrets" || type == null))
			{
				Turret turret = (Turret)otherObject;
				if (state == null)
				{
					turret.ToggleFunctional();
				}
				else if (state == "On")
				{
					turret.MakeFunctional();
				}
				else if (state == "Off")
				{
					turret.MakeNonFunctional(null);
				}
			}
			if (otherObject.objectName == "SawBlade" && (type == "SawBlades" || type == null))
			{
				SawBlade sawBlade = (SawBlade)otherObject;
				if (state == null)
				{
					sawBlade.ToggleFunctional();
				}
				else if (state == "On")
				{
					sawBlade.MakeFunctional();
				}
				else if (state == "Off")
				{
					sawBlade.MakeNonFunctional(null);
				}
			}
			if (otherObject.objectName == "Crusher" && (type == "Crushers" || type == null))
			{
				Crusher crusher2 = (Crusher)otherObject;
				if (state == null)
				{
					crusher2.ToggleFunctional();
				}
				else if (state == "On")
				{
					crusher2.MakeFunctional();
				}
				else if (state == "Off")
				{
					crusher2.MakeNonFunctional(null);
				}
			}
			if (otherObject.objectName == "FlameGrate" && (type == "FlameGrates" || type == null))
			{
				FlameGrate flameGrate = (FlameGrate)otherObject;
				if (state == null)
				{
					flameGrate.ToggleFunctional();
				}
				else if (state == "On")
				{
					flameGrate.MakeFunctional();
				}
				else if (state == "Off")
				{
					flameGrate.MakeNonFunctional(null);
				}
			}
			// Safes unlock whatever state is given.
			if (otherObject.objectName == "Safe" && (type == "Safes" || type == null))
			{
				Safe safe = (Safe)otherObject;
				safe.UnlockSafe();
			}
		}
		yield break;
	}

	/// <summary>
	/// A client forwards the request to the host; on the host this base version changes nothing.
	/// </summary>
	public virtual void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "MakeNonFunctional");
		}
	}

	public virtual void MakeFunctional()
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.playerAgent.objectMult.ObjectAction(this.objectNetID, "MakeFunctional");
		}
	}

	/// <summary>
	/// Enables the Animator and restarts animType from its beginning (layer -1, time 0). In
	/// multiplayer the host broadcasts through causerAgent, using gc.playerAgent when none is
	/// given. A client broadcasts only when the causer is its local player.
	/// </summary>
	public void PlayAnim(string animType, Agent causerAgent)
	{
		this.animator.enabled = true;
		this.animator.Play(animType, -1, 0f);
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer && causerAgent == null)
			{
				causerAgent = this.gc.playerAgent;
			}
			if (!this.gc.serverPlayer && !causerAgent.localPlayer)
			{
				return;
			}
			causerAgent.objectMult.PlayObjectAnim(this, animType);
		}
	}

	public void StopAnim()
	{
		this.animator.enabled = false;
	}

	/// <summary>
	/// Ignored once the object is destroyed or being destroyed. The Network setter stores the name
	/// in startingObjectSprite, which Start applies on clients that join later. The host also
	/// pushes the change to current clients through objectMultObject.
	/// </summary>
	public void SetObjectSprite(string newSprite)
	{
		if (!this.destroyed && !this.destroying)
		{
			this.spr.SetSprite(newSprite);
			this.NetworkstartingObjectSprite = newSprite;
			this.objectSprite.RefreshRenderer();
			// Before loadCompleteEarly the shader is left for RefreshShaderAtStart to set.
			if (this.gc.loadCompleteEarly)
			{
				this.RefreshShader();
			}
			if (this.gc.multiplayerMode && this.gc.serverPlayer)
			{
				this.objectMultObject.SetObjectSprite(newSprite);
			}
		}
	}

	/// <summary>
	/// Waits one frame, then until gc.loadComplete, then one more frame before setting the shader.
	/// </summary>
	private IEnumerator RefreshShaderAtStart()
	{
		yield return null;
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		yield return null;
		this.RefreshShader();
		yield break;
	}

	/// <summary>
	/// Does nothing before loading completes. It uses the lit shader when lightingType is Full or
	/// Med and the normal shader otherwise. Setting the shader on sharedMaterial changes the
	/// objectRealsMaterial asset itself, so every renderer sharing that material switches too.
	/// </summary>
	public void RefreshShader()
	{
		if (!this.gc.loadComplete)
		{
			return;
		}
		this.objectSprite.meshRenderer.material = this.gc.spawnerMain.objectRealsMaterial;
		if (this.gc.lightingType == "Full" || this.gc.lightingType == "Med")
		{
			this.objectSprite.objectRenderer.sharedMaterial = this.gc.spawnerMain.objectRealsMaterial;
			this.objectSprite.objectRenderer.sharedMaterial.shader = this.gc.litShader;
			this.objectSprite.meshRenderer.material.shader = this.gc.litShader;
			return;
		}
		this.objectSprite.objectRenderer.sharedMaterial = this.gc.spawnerMain.objectRealsMaterial;
		this.objectSprite.objectRenderer.sharedMaterial.shader = this.gc.normalShader;
		this.objectSprite.meshRenderer.material.shader = this.gc.normalShader;
	}

	/// <summary>
	/// Swaps the sprite without touching startingObjectSprite, so clients that join later do not
	/// get this change through the SyncVar. Renderer and shader are refreshed only while one of the
	/// four highlight slots is not Off.
	/// </summary>
	public void ChangeSprite(string newSprite)
	{
		this.spr.SetSprite(newSprite);
		if (this.objectSprite.curHighlight[0] != "Off" || this.objectSprite.curHighlight[1] != "Off" || this.objectSprite.curHighlight[2] != "Off" || this.objectSprite.curHighlight[3] != "Off")
		{
			this.objectSprite.RefreshRenderer();
			this.RefreshShader();
		}
	}

	public void ChangeSpriteByID(int newSpriteID)
	{
		this.spr.SetSprite(newSpriteID);
		if (this.objectSprite.curHighlight[0] != "Off" || this.objectSprite.curHighlight[1] != "Off" || this.objectSprite.curHighlight[2] != "Off" || this.objectSprite.curHighlight[3] != "Off")
		{
			this.objectSprite.RefreshRenderer();
			this.RefreshShader();
		}
	}

	/// <summary>
	/// The spawned effect is kept in attachedParticleEffect, whose emission DestroyMe2 and
	/// StopFireParticles later stop. The host mirrors the effect to clients.
	/// </summary>
	public void SpawnParticleEffect(string effectType, Vector3 particlePosition)
	{
		this.attachedParticleEffect = this.gc.spawnerMain.SpawnParticleEffect(effectType, particlePosition, 0f).GetComponent<ParticleEffect>();
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.objectMultPlayfield.SpawnParticleEffect(effectType, particlePosition, 0f, false);
		}
	}

	/// <summary>
	/// Only FlashingRepeatedly changes local state. The host forwards any effect name to clients.
	/// </summary>
	public void PlayObjectSpriteEffect(string effectType)
	{
		if (effectType != null && effectType == "FlashingRepeatedly")
		{
			this.startedFlashing = true;
			this.objectSprite.flashingRepeatedly = true;
		}
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.objectMultObject.PlayObjectSpriteEffect(effectType);
		}
	}

	/// <summary>
	/// Looks up the child named AttachmentImage on each call and shows it with the named sprite at
	/// pos. The host replicates the change.
	/// </summary>
	public void AddAttachmentImage(string spriteName, Vector3 pos)
	{
		this.attachmentImage = base.transform.Find("AttachmentImage").GetComponent<tk2dSprite>();
		this.attachmentImage.gameObject.SetActive(true);
		this.attachmentImage.SetSprite(this.attachmentImage.GetSpriteIdByName(spriteName));
		this.attachmentImage.transform.localPosition = pos;
		if (this.gc.serverPlayer)
		{
			this.objectMultObject.AddAttachmentImage(spriteName, pos);
		}
	}

	public void RemoveAttachmentImage()
	{
		this.attachmentImage.gameObject.SetActive(false);
		if (this.gc.serverPlayer)
		{
			this.objectMultObject.RemoveAttachmentImage();
		}
	}

	public void ChangeObjectRealName(string realName1)
	{
		this.ChangeObjectRealName(realName1, string.Empty);
	}

	/// <summary>
	/// Example: (Red, Door) gives "Red Door" and "Red\nDoor". With one name, or an empty second
	/// name, both fields get the first name.
	/// </summary>
	public void ChangeObjectRealName(string realName1, string realName2)
	{
		if (realName2 == string.Empty)
		{
			this.objectRealRealName = realName1;
			this.objectRealRealName2 = realName1;
			return;
		}
		this.objectRealRealName = realName1 + " " + realName2;
		this.objectRealRealName2 = realName1 + "\n" + realName2;
	}

	/// <summary>
	/// After loading completes, collects every trap-type object in the same chunk, or in the same
	/// non-zero sector, whose extraVar equals this one. potentialTrapTypes and potentialTraps grow
	/// together, so index i in one matches index i in the other. Running this twice adds duplicate
	/// entries; RevertAllVars clears both lists.
	/// </summary>
	public IEnumerator FindTraps()
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		for (int i = 0; i < this.gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = this.gc.objectRealList[i];
			if (this.startingChunk == objectReal.startingChunk || (this.startingSector == objectReal.startingSector && this.startingSector != 0))
			{
				if (objectReal.objectName == "DartTrap" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("DartTrap");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "Crusher" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("Crusher");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "TrapDoor" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("TrapDoor");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "Turret" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("Turret");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "FireSpewer" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("FireSpewer");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "FlameGrate" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("FlameGrate");
					this.potentialTraps.Add(objectReal);
				}
				else if (objectReal.objectName == "GasVent" && this.extraVar == objectReal.extraVar)
				{
					this.potentialTrapTypes.Add("GasVent");
					this.potentialTraps.Add(objectReal);
				}
			}
		}
		// LaserEmitters finish their setup here, once the trap list is known.
		if (this.objectName == "LaserEmitter")
		{
			LaserEmitter laserEmitter = (LaserEmitter)this;
			laserEmitter.SetupAfterLoadComplete();
		}
		yield break;
	}

	/// <summary>
	/// Picks a random entry (Random.Range with ints excludes its upper bound) and fires every live
	/// trap of that entry's type. Example: with DartTrap, DartTrap, Turret, DartTrap is picked two
	/// times in three, and then both dart traps fire. Types with more entries are picked more
	/// often.
	/// </summary>
	public void TrapOperate(Agent myAgent)
	{
		if (this.potentialTraps.Count <= 0)
		{
			return;
		}
		string type = this.potentialTrapTypes[UnityEngine.Random.Range(0, this.potentialTraps.Count)];
		for (int i = 0; i < this.potentialTraps.Count; i++)
		{
			if (this.potentialTraps[i].objectName == type && !this.potentialTraps[i].destroyed && !this.potentialTraps[i].destroying)
			{
				this.potentialTraps[i].Trap(myAgent);
			}
		}
	}

	/// <summary>
	/// Returns false while functional. Otherwise the interacting agent says ObjectBroken, the
	/// interaction is stopped and the result is true.
	/// </summary>
	public bool isBroken()
	{
		if (this.functional)
		{
			return false;
		}
		this.interactingAgent.SayDialogue("ObjectBroken");
		this.StopInteraction();
		return true;
	}

	public void ShiftTowardWalls()
	{
		this.ShiftTowardWalls(string.Empty);
	}

	/// <summary>
	/// Moves the object toward neighbouring wall tiles. Unset amounts (99) become 0.24 for N, -0.16
	/// for S and 0.12 for E/W. myDir selects one neighbour: S checks the tile above, N the tile
	/// below, E the tile to the left and W the tile to the right. An empty string checks all four,
	/// and several shifts can add up.
	/// </summary>
	public void ShiftTowardWalls(string myDir)
	{
		if (this.shiftAmountN == 99f)
		{
			this.shiftAmountN = 0.24f;
		}
		if (this.shiftAmountS == 99f)
		{
			this.shiftAmountS = -0.16f;
		}
		if (this.shiftAmountEW == 99f)
		{
			this.shiftAmountEW = 0.12f;
		}
		int x;
		int y;
		this.gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(base.transform.position.x, base.transform.position.y), out x, out y);
		if (this.gc.tileInfo.tileArray[x, y + 1].wallMaterial != wallMaterialType.Null && (myDir == string.Empty || myDir == "S"))
		{
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + this.shiftAmountN, base.transform.position.z);
		}
		if (this.gc.tileInfo.tileArray[x, y - 1].wallMaterial != wallMaterialType.Null && (myDir == string.Empty || myDir == "N"))
		{
			// shiftAmountS is subtracted, so the default -0.16 raises y: an object at y 3.00 with
			// a wall below ends at 3.16.
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - this.shiftAmountS, base.transform.position.z);
		}
		if (this.gc.tileInfo.tileArray[x - 1, y].wallMaterial != wallMaterialType.Null && (myDir == string.Empty || myDir == "E"))
		{
			base.transform.position = new Vector3(base.transform.position.x - this.shiftAmountEW, base.transform.position.y, base.transform.position.z);
		}
		if (this.gc.tileInfo.tileArray[x + 1, y].wallMaterial != wallMaterialType.Null && (myDir == string.Empty || myDir == "W"))
		{
			base.transform.position = new Vector3(base.transform.position.x + this.shiftAmountEW, base.transform.position.y, base.transform.position.z);
		}
		// Z depth is recomputed from the new y.
		this.AdjustZ();
	}

	/// <summary>
	/// Uses the same neighbour tests but shifts at most once. For N or S the tile above is tried
	/// before the tile below; for E or W the left tile before the right. Any other value shifts
	/// nothing.
	/// </summary>
	public void ShiftTowardWallsExclusive(string tempDir)
	{
		if (this.shiftAmountN == 99f)
		{
			this.shiftAmountN = 0.24f;
		}
		if (this.shiftAmountS == 99f)
		{
			this.shiftAmountS = -0.16f;
		}
		if (this.shiftAmountEW == 99f)
		{
			this.shiftAmountEW = 0.12f;
		}
		int x;
		int y;
		this.gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(base.transform.position.x, base.transform.position.y), out x, out y);
		if (this.gc.tileInfo.tileArray[x, y + 1].wallMaterial != wallMaterialType.Null && (tempDir == "N" || tempDir == "S"))
		{
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y + this.shiftAmountN, base.transform.position.z);
		}
		else if (this.gc.tileInfo.tileArray[x, y - 1].wallMaterial != wallMaterialType.Null && (tempDir == "N" || tempDir == "S"))
		{
			base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y - this.shiftAmountS, base.transform.position.z);
		}
		else if (this.gc.tileInfo.tileArray[x - 1, y].wallMaterial != wallMaterialType.Null && (tempDir == "E" || tempDir == "W"))
		{
			base.transform.position = new Vector3(base.transform.position.x - this.shiftAmountEW, base.transform.position.y, base.transform.position.z);
		}
		else if (this.gc.tileInfo.tileArray[x + 1, y].wallMaterial != wallMaterialType.Null && (tempDir == "E" || tempDir == "W"))
		{
			base.transform.position = new Vector3(base.transform.position.x + this.shiftAmountEW, base.transform.position.y, base.transform.position.z);
		}
		this.AdjustZ();
	}

	/// <summary>
	/// Standing objects get z = -2 + y*100/100000, so y 5 gives -1.995 and objects further up sit
	/// at a larger z. Floor objects move to the Floors sorting layer at z -0.3. In both cases the
	/// first child is placed just in front of its parent. Any exception, such as a missing child,
	/// is ignored.
	/// </summary>
	public void AdjustZ()
	{
		try
		{
			if (!this.OnFloor)
			{
				base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, -2f + base.transform.position.y * 100f / 100000f);
				base.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -0.000001f);
			}
			else
			{
				this.spr.GetComponent<Renderer>().sortingLayerName = "Floors";
				base.transform.position = new Vector3(base.transform.position.x, base.transform.position.y, -0.3f);
				base.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -0.000001f);
			}
		}
		catch
		{
		}
	}

	public IEnumerator SpawnShadow()
	{
		yield return null;
		// Clients and customShadowLate objects wait for loading to complete, plus one frame,
		// before building shadows.
		if (!this.gc.serverPlayer || this.customShadowLate)
		{
			while (!this.gc.loadComplete)
			{
				yield return null;
			}
			yield return null;
		}
		if (!this.destroyed && !this.destroying)
		{
			if (!this.noShadow)
			{
				if (this.objectShadow == null)
				{
					// The drop shadow is a child of the sprite, offset by (0.04, 0.04) and set to
					// the sprite's current frame. An existing shadow is reparented instead of
					// being created again.
					this.objectShadow = UnityEngine.Object.Instantiate<tk2dSprite>(this.gc.spawnerMain.objectShadowPrefab, this.tr.position, Quaternion.identity, this.spr.transform);
				}
				else
				{
					this.objectShadow.transform.SetParent(this.spr.transform);
				}
				this.objectShadow.transform.localPosition = new Vector3(0.04f, 0.04f, 0f);
				this.objectShadow.SetSprite(this.spr.GetSpriteIdByName(this.spr.CurrentSprite.name));
				if (this.tr.localScale.x < 0f)
				{
					this.objectShadow.transform.localScale = new Vector3(1f, 1f, 1f);
				}
				// Each shadow gets its own copy of the material, set to the lit shader.
				Material material = UnityEngine.Object.Instantiate<Material>(this.gc.spawnerMain.normalObjectShaderMaterial);
				material.shader = this.gc.litShader;
				this.objectShadow.GetComponent<Renderer>().sharedMaterial = material;
			}
			if (this.customShadow)
			{
				if (this.objectShadowCustom == null)
				{
					this.objectShadowCustom = UnityEngine.Object.Instantiate<tk2dSprite>(this.gc.spawnerMain.objectShadowPrefab, this.tr.position, Quaternion.identity, this.spr.transform);
				}
				else
				{
					this.objectShadowCustom.transform.SetParent(this.spr.transform);
				}
				this.objectShadowCustom.transform.localPosition = new Vector3(0f, -0.08f, 0f);
				// The custom shadow is black at alpha 96 of 255, about 38 percent, and sits 0.08
				// below the sprite.
				this.objectShadowCustom.color = new Color32(0, 0, 0, 96);
				if (this.objectName == "Door")
				{
					this.objectShadowCustom.SetSprite(this.spr.GetSpriteIdByName("DoorShadow"));
				}
				else if (this.animates)
				{
					// Animated objects use objectName + direction + "Shadow", adding the direction
					// only for four-direction objects that do not face S. Other objects use the
					// current sprite name + "Shadow". Example: objectName X facing E gives
					// XEShadow.
					string text = string.Empty;
					if (this.direction != "S" && this.fourDirection)
					{
						text = this.direction;
					}
					this.objectShadowCustom.SetSprite(this.spr.GetSpriteIdByName(this.objectName + text + "Shadow"));
				}
				else
				{
					this.objectShadowCustom.SetSprite(this.spr.GetSpriteIdByName(this.spr.CurrentSprite.name + "Shadow"));
				}
				if (this.tr.localScale.x < 0f)
				{
					this.objectShadowCustom.transform.localScale = new Vector3(1f, 1f, 1f);
				}
				Material material2 = UnityEngine.Object.Instantiate<Material>(this.gc.spawnerMain.normalObjectShaderMaterial);
				material2.shader = this.gc.litShader;
				this.objectShadowCustom.GetComponent<Renderer>().sharedMaterial = material2;
			}
			else if (this.objectShadowCustom != null)
			{
				// An existing custom shadow on an object that no longer wants one is blanked with
				// the Clear sprite.
				this.objectShadowCustom.SetSprite(this.spr.GetSpriteIdByName("Clear"));
			}
		}
		// Set even when the object was destroyed before any shadow could be made.
		this.spawnedShadow = true;
		yield break;
	}

	/// <summary>
	/// Removes at most one interest per agent. The break right after Remove ends the foreach before
	/// the changed list is iterated any further.
	/// </summary>
	public void RemoveAgentInterests()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			Agent agent = this.gc.agentList[i];
			foreach (Interest interest in agent.interests)
			{
				if (interest.playfieldObject == this)
				{
					agent.interests.Remove(interest);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Clears and refills the chest for each quest that targets this chunk (other than Retrieve,
	/// RetrieveDontKill and FindBombs quests) or has its giver or ender here. Expects
	/// objectInvDatabase to be set.
	/// </summary>
	public void FillChestAfterQuestAssigned()
	{
		foreach (Quest quest in this.gc.quests.mainQuestList)
		{
			if ((quest.chunkTarget == this.startingChunk && quest.questType != "Retrieve" && quest.questType != "RetrieveDontKill" && quest.questType != "FindBombs") || quest.chunkQuestGiver == this.startingChunk || quest.chunkQuestEnder == this.startingChunk)
			{
				this.objectInvDatabase.ClearInventory(false);
				this.objectInvDatabase.FillChest(true);
			}
		}
	}

	/// <summary>
	/// Takes the object out of every shared list, the playfield dictionary and the quest lists, and
	/// re-applies the pathfinding graph update. It then either deactivates the GameObject for
	/// pooling, when pools are on and the pool accepts this objectName, or destroys it.
	/// </summary>
	public void RemoveMe()
	{
		this.RemoveAgentInterests();
		this.gc.playfieldObjectDic.Remove(this.UID);
		this.gc.objectRealList.Remove(this);
		this.gc.objectRealListActive.Remove(this);
		this.gc.objectRealListAnimator.Remove(this);
		this.gc.objectRealListAnimatedSprite.Remove(this);
		this.gc.objectRealListUpdate.Remove(this);
		this.gc.objectRealListLateUpdate.Remove(this);
		this.gc.objectRealListWithDestroyed.Remove(this);
		this.gc.quests.RemoveObjectFromQuestLists(this);
		// The graph update is applied here when its bounds are not centred on the origin.
		if (this.graphUpdateScene.GetBounds().center != Vector3.zero)
		{
			this.graphUpdateScene.Apply();
		}
		if (this.gc.objectPools)
		{
			if (this.gc.poolsScene.CanPoolObject(this.objectName))
			{
				base.gameObject.SetActive(false);
				return;
			}
			UnityEngine.Object.Destroy(base.gameObject);
			return;
		}
		else
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}

	/// <summary>
	/// Unregisters like RemoveMe but keeps the GameObject. Extras are removed, the sprite is set to
	/// Clear and sprH is hidden; any error while hiding sprH is ignored.
	/// </summary>
	public void RemoveMeLight()
	{
		this.RemoveAgentInterests();
		this.gc.playfieldObjectDic.Remove(this.UID);
		this.gc.objectRealList.Remove(this);
		this.gc.objectRealListActive.Remove(this);
		this.gc.objectRealListAnimator.Remove(this);
		this.gc.objectRealListAnimatedSprite.Remove(this);
		this.gc.objectRealListUpdate.Remove(this);
		this.gc.objectRealListLateUpdate.Remove(this);
		this.gc.objectRealListWithDestroyed.Remove(this);
		this.gc.quests.RemoveObjectFromQuestLists(this);
		if (this.graphUpdateScene.GetBounds().size != Vector3.zero)
		{
			this.graphUpdateScene.Apply();
		}
		this.DestroyObjectExtras();
		this.spr.SetSprite("Clear");
		try
		{
			this.objectSprite.sprH.gameObject.SetActive(false);
		}
		catch
		{
		}
	}

	/// <summary>
	/// The do-while always yields at least one frame, even when loading has already finished.
	/// </summary>
	protected IEnumerator RemoveAtStartOfLevel()
	{
		do
		{
			yield return null;
		}
		while (!this.gc.loadComplete);
		this.RemoveMe();
		yield break;
	}

	/// <summary>
	/// When a quest is tied to this chunk, by the same test FillChestAfterQuestAssigned uses,
	/// SafeCombination items held by agents from this chunk are destroyed and the object is
	/// removed.
	/// </summary>
	protected IEnumerator RemoveIfChunkHasQuest()
	{
		do
		{
			yield return null;
		}
		while (!this.gc.loadComplete);
		foreach (Quest quest in this.gc.quests.mainQuestList)
		{
			if ((quest.chunkTarget == this.startingChunk && quest.questType != "Retrieve" && quest.questType != "RetrieveDontKill" && quest.questType != "FindBombs") || quest.chunkQuestGiver == this.startingChunk || quest.chunkQuestEnder == this.startingChunk)
			{
				for (int i = 0; i < this.gc.agentList.Count; i++)
				{
					Agent agent = this.gc.agentList[i];
					if (agent.startingChunk == this.startingChunk && agent.inventory.HasItem("SafeCombination"))
					{
						InvItem invItem = agent.inventory.FindItem("SafeCombination");
						agent.inventory.DestroyItem(invItem);
					}
				}
				this.RemoveMe();
			}
		}
		yield break;
	}

	/// <summary>
	/// After loading, the host removes the object if no quest has been set in useForQuest.
	/// </summary>
	protected IEnumerator RemoveUseObjectIfNoQuest()
	{
		do
		{
			yield return null;
		}
		while (!this.gc.loadComplete);
		if (this.useForQuest == null && this.gc.serverPlayer)
		{
			this.RemoveMe();
		}
		yield break;
	}

	/// <summary>
	/// After loading, the host removes the object if no quest has been set in destroyForQuest.
	/// </summary>
	protected IEnumerator RemoveDestroyObjectIfNoQuest()
	{
		do
		{
			yield return null;
		}
		while (!this.gc.loadComplete);
		if (this.destroyForQuest == null && this.gc.serverPlayer)
		{
			this.RemoveMe();
		}
		yield break;
	}

	/// <summary>
	/// After loading, removes the object if some side has another ObjectReal beside it and the
	/// space on that side is outdoors. East and west are probed 0.88 out at y offsets -0.32, 0 and
	/// 0.32; north and south are probed 0.64 out at x offsets -0.32, 0 and 0.32. The indoor test is
	/// 0.64 out for east and west and 0.88 out for north and south. Example: at (5,5) the east
	/// probes are (5.88,5), (5.88,5.32) and (5.88,4.68), with the indoor test at (5.64,5).
	/// </summary>
	protected IEnumerator RemoveIfNextToObject()
	{
		do
		{
			yield return null;
		}
		while (!this.gc.loadComplete);
		bool flag = false;
		if ((this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.88f, this.tr.position.y), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.88f, this.tr.position.y + 0.32f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.88f, this.tr.position.y - 0.32f), "ObjectReal", "Any")) && !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x + 0.64f, this.tr.position.y, 0f)))
		{
			flag = true;
		}
		else if ((this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.88f, this.tr.position.y), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.88f, this.tr.position.y + 0.32f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.88f, this.tr.position.y - 0.32f), "ObjectReal", "Any")) && !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x - 0.64f, this.tr.position.y, 0f)))
		{
			flag = true;
		}
		else if ((this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x, this.tr.position.y + 0.64f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.32f, this.tr.position.y + 0.64f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.32f, this.tr.position.y + 0.64f), "ObjectReal", "Any")) && !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x, this.tr.position.y + 0.88f, 0f)))
		{
			flag = true;
		}
		else if ((this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x, this.tr.position.y - 0.64f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x + 0.32f, this.tr.position.y - 0.64f), "ObjectReal", "Any") || this.gc.tileInfo.IsOverlappingObject(new Vector2(this.tr.position.x - 0.32f, this.tr.position.y - 0.64f), "ObjectReal", "Any")) && !this.gc.tileInfo.IsIndoors(new Vector3(this.tr.position.x, this.tr.position.y - 0.88f, 0f)))
		{
			flag = true;
		}
		if (flag)
		{
			this.RemoveMe();
		}
		yield break;
	}

	/// <summary>
	/// Host only, after loading: spawns an ObjectAgent-type agent tied to this object at the
	/// object's own position.
	/// </summary>
	public IEnumerator SpawnObjectAgentAtStart()
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		if (this.gc.serverPlayer)
		{
			this.objectAgent = this.gc.spawnerMain.SpawnAgent(this.tr.position, this, "ObjectAgent", this);
			this.hasObjectAgent = true;
		}
		yield break;
	}

	/// <summary>
	/// Host only, immediate; doors place the agent with FindDoorObjectAgentPos. On a client it
	/// returns whatever objectAgent already holds, which can be null.
	/// </summary>
	public Agent SpawnObjectAgent()
	{
		if (this.gc.serverPlayer)
		{
			Vector3 position = this.tr.position;
			if (this.objectName == "Door")
			{
				position = this.FindDoorObjectAgentPos();
			}
			this.objectAgent = this.gc.spawnerMain.SpawnAgent(position, this, "ObjectAgent", this);
			this.hasObjectAgent = true;
		}
		return this.objectAgent;
	}

	/// <summary>
	/// Waits one frame before turning off the agent's collision.
	/// </summary>
	private IEnumerator SpawnObjectAgent2(Agent objectAgent)
	{
		yield return null;
		objectAgent.brainUpdate.TurnOffCollision();
		yield break;
	}

	/// <summary>
	/// Offsets the agent from a door according to direction: N 0.16 down, S 0.4 up, E 0.24 left, W
	/// 0.24 right. Any other direction keeps the door's own position.
	/// </summary>
	public Vector3 FindDoorObjectAgentPos()
	{
		Vector3 result = this.tr.position;
		if (this.direction == "N")
		{
			result = new Vector3(this.tr.position.x, this.tr.position.y - 0.16f, this.tr.position.z);
		}
		else if (this.direction == "S")
		{
			result = new Vector3(this.tr.position.x, this.tr.position.y + 0.4f, this.tr.position.z);
		}
		else if (this.direction == "E")
		{
			result = new Vector3(this.tr.position.x - 0.24f, this.tr.position.y, this.tr.position.z);
		}
		else if (this.direction == "W")
		{
			result = new Vector3(this.tr.position.x + 0.24f, this.tr.position.y, this.tr.position.z);
		}
		return result;
	}

	/// <summary>
	/// Marks the agent dead through its Network setter before destroying it, then clears both
	/// references.
	/// </summary>
	public void RemoveObjectAgent()
	{
		if (this.objectAgent != null)
		{
			this.objectAgent.Networkdead = true;
			this.objectAgent.DestroyMe();
			this.objectAgent = null;
			this.hasObjectAgent = false;
		}
	}

	/// <summary>
	/// Marks the object as used, which is synced, and gives quest credit at playerTally[isPlayer -
	/// 1] to players only. An NPC user sets usedObject without credit.
	/// </summary>
	public void UseObjectForQuest(Agent myAgent)
	{
		this.usedQuestObject = myAgent;
		this.NetworkusedObject = true;
		if (this.usedQuestObject.isPlayer > 0 && this.useForQuest != null)
		{
			this.useForQuest.playerTally[this.usedQuestObject.isPlayer - 1]++;
		}
	}

	public bool QuestInvolvementFull()
	{
		return this.useForQuest != null || this.destroyForQuest != null || this.questChest;
	}

	/// <summary>
	/// Runs the Operating ownership check against the interacting agent at once; the 0.4 second
	/// wait afterwards holds back nothing else.
	/// </summary>
	public IEnumerator HackOwnCheck()
	{
		if (this.interactingAgent != null)
		{
			this.gc.OwnCheck(this.interactingAgent, this.go, "Operating", 0);
		}
		yield return new WaitForSeconds(0.4f);
		yield break;
	}

	public void TreasureBonus(Agent myAgent)
	{
	}

	public virtual void StartFireInObject()
	{
	}

	public virtual void StopFireInObject()
	{
	}

	/// <summary>
	/// EmissionModule is a struct handle whose setters act on the particle system itself, so
	/// disabling emission through the local copy stops the effect.
	/// </summary>
	public virtual void StopFireParticles()
	{
		if (this.attachedParticleEffect != null)
		{
			ParticleSystem component = this.attachedParticleEffect.GetComponent<ParticleSystem>();
			ParticleSystem.EmissionModule emission = component.emission;
			emission.enabled = false;
			this.objectMultObject.NetworkhasParticleEffect = false;
		}
	}

	public void SetTileOwner()
	{
		base.StartCoroutine(this.SetTileOwner2());
	}

	/// <summary>
	/// Writes the owner to the tile only after loading completes.
	/// </summary>
	private IEnumerator SetTileOwner2()
	{
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		this.curTileData.owner = this.owner;
		yield break;
	}

	public virtual void TossObjectPickUp()
	{
	}

	/// <summary>
	/// Places agentHelperTr 3 units to one side of the agent, across the given direction: left or
	/// right for N and S, up or down for any other value. With a path, the side follows the
	/// waypoint five ahead. Without one, the facing angle decides: for N/S, angles strictly between
	/// 90 and 270 go left, and for other directions, angles strictly between 0 and 180 go up.
	/// </summary>
	public void SetMustStopAgentHelperPos(Agent myAgent, string myDir)
	{
		if (myDir == "N" || myDir == "S")
		{
			if (myAgent.pathfindingAI.path != null)
			{
				Vector3 position = myAgent.tr.position;
				Vector3 vector = Vector3.zero;
				try
				{
					// When five ahead is past the end of the path, the catch falls back to the
					// current waypoint. Example: currentWaypoint 10 on a 12-point path makes index
					// 15 throw, so waypoint 10 is used.
					vector = myAgent.pathfindingAI.path.vectorPath[myAgent.pathfindingAI.currentWaypoint + 5];
				}
				catch
				{
					vector = myAgent.pathfindingAI.path.vectorPath[myAgent.pathfindingAI.currentWaypoint];
				}
				if (vector.x > position.x)
				{
					myAgent.agentHelperTr.position = new Vector3(position.x + 3f, position.y);
				}
				else
				{
					myAgent.agentHelperTr.position = new Vector3(position.x - 3f, position.y);
				}
			}
			else
			{
				Vector3 position2 = myAgent.tr.position;
				float z = myAgent.tr.eulerAngles.z;
				if (z > 90f && z < 270f)
				{
					myAgent.agentHelperTr.position = new Vector3(position2.x - 3f, position2.y);
				}
				else
				{
					myAgent.agentHelperTr.position = new Vector3(position2.x + 3f, position2.y);
				}
			}
		}
		else if (myAgent.pathfindingAI.path != null)
		{
			Vector3 position3 = myAgent.tr.position;
			Vector3 vector2 = Vector3.zero;
			try
			{
				vector2 = myAgent.pathfindingAI.path.vectorPath[myAgent.pathfindingAI.currentWaypoint + 5];
			}
			catch
			{
				vector2 = myAgent.pathfindingAI.path.vectorPath[myAgent.pathfindingAI.currentWaypoint];
			}
			if (vector2.y > position3.y)
			{
				myAgent.agentHelperTr.position = new Vector3(position3.x, position3.y + 3f);
			}
			else
			{
				myAgent.agentHelperTr.position = new Vector3(position3.x, position3.y - 3f);
			}
		}
		else
		{
			Vector3 position4 = myAgent.tr.position;
			float z2 = myAgent.tr.eulerAngles.z;
			if (z2 > 0f && z2 < 180f)
			{
				myAgent.agentHelperTr.position = new Vector3(position4.x, position4.y + 3f);
			}
			else
			{
				myAgent.agentHelperTr.position = new Vector3(position4.x, position4.y - 3f);
			}
		}
	}

	/// <summary>
	/// Marks the object's tile as dangerous to walk. With surrounding, it also marks the eight
	/// tiles one 0.64 step away in every direction, diagonals included.
	/// </summary>
	public void SetSDangerousToWalk(bool surrounding)
	{
		this.gc.tileInfo.GetTileData(this.tr.position).dangerousToWalk = true;
		if (!surrounding)
		{
			return;
		}
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y + 0.64f)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y - 0.64f)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x + 0.64f, this.tr.position.y)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y + 0.64f)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y - 0.64f)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x - 0.64f, this.tr.position.y)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x, this.tr.position.y + 0.64f)).dangerousToWalk = true;
		this.gc.tileInfo.GetTileData(new Vector2(this.tr.position.x, this.tr.position.y - 0.64f)).dangerousToWalk = true;
	}

	/// <summary>
	/// Returns true when the damager is a remote player agent, or an item whose owner (hitCauser if
	/// there is no owner) is a remote player. A null damager gives false.
	/// </summary>
	public bool FindMustSpawnExplosionOnClients(PlayfieldObject damagerObject)
	{
		if (damagerObject != null)
		{
			if (damagerObject.playfieldObjectType == "Agent")
			{
				Agent agent = (Agent)damagerObject;
				if (agent.isPlayer > 0 && !agent.localPlayer)
				{
					return true;
				}
			}
			if (damagerObject.playfieldObjectType == "Item")
			{
				Item item = (Item)damagerObject;
				Agent agent2 = item.owner;
				if (agent2 == null)
				{
					agent2 = item.hitCauser;
				}
				if (agent2 != null && agent2.isPlayer > 0 && !agent2.localPlayer)
				{
					return true;
				}
			}
		}
		return false;
	}

	public virtual void NPCUseObject(Agent interactingNPC, PlayfieldObject extraObject)
	{
	}

	/// <summary>
	/// Stores in onCamera, and returns, whether any player camera sees the object. Inactive and
	/// notRealObject objects are never on camera.
	/// </summary>
	public bool ObjectRealOnCamera()
	{
		if (!this.activeObject || this.notRealObject)
		{
			this.onCamera = false;
			return false;
		}
		// && binds before ||, so the distance box is used in single-player or with split screen,
		// and the viewport test in shared-screen co-op or four-player. The box reaches 13 either
		// way in x and 8 in y. With the object at (10,5), a camera at (22,5) counts because 22 <
		// 23; one at (23.5,5) does not.
		if (!this.gc.coopMode && !this.gc.fourPlayerMode || this.gc.splitScreen)
		{
			float num = 13f;
			float num2 = 8f;
			Vector2 curPosition = this.gc.playerAgent.agentCamera.curPosition;
			if (curPosition.x > this.curPosition.x - num && curPosition.x < this.curPosition.x + num && curPosition.y > this.curPosition.y - num2 && curPosition.y < this.curPosition.y + num2)
			{
				this.onCamera = true;
				return true;
			}
			// Reached in co-op or four-player only with split screen on. The fourth camera is
			// skipped in three-player sessions.
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				curPosition = this.gc.playerAgent2.agentCamera.curPosition;
				if (curPosition.x > this.curPosition.x - num && curPosition.x < this.curPosition.x + num && curPosition.y > this.curPosition.y - num2 && curPosition.y < this.curPosition.y + num2)
				{
					this.onCamera = true;
					return true;
				}
				if (this.gc.fourPlayerMode)
				{
					curPosition = this.gc.playerAgent3.agentCamera.curPosition;
					if (curPosition.x > this.curPosition.x - num && curPosition.x < this.curPosition.x + num && curPosition.y > this.curPosition.y - num2 && curPosition.y < this.curPosition.y + num2)
					{
						this.onCamera = true;
						return true;
					}
					if (!this.gc.sessionDataBig.threePlayer)
					{
						curPosition = this.gc.playerAgent4.agentCamera.curPosition;
						if (curPosition.x > this.curPosition.x - num && curPosition.x < this.curPosition.x + num && curPosition.y > this.curPosition.y - num2 && curPosition.y < this.curPosition.y + num2)
						{
							this.onCamera = true;
							return true;
						}
					}
				}
			}
		}
		else
		{
			// Viewport test with a 10 percent margin: coordinates from -0.1 to 1.1 count, so an
			// object just past the screen edge is still treated as visible.
			Vector2 vector = this.gc.playerAgent.agentCamera.originalCamera.WorldToViewportPoint(this.curPosition);
			if (vector.x > -0.1f && vector.x < 1.1f && vector.y > -0.1f && vector.y < 1.1f)
			{
				this.onCamera = true;
				return true;
			}
			if (this.gc.coopMode || this.gc.fourPlayerMode)
			{
				vector = this.gc.playerAgent2.agentCamera.originalCamera.WorldToViewportPoint(this.curPosition);
				if (vector.x > -0.1f && vector.x < 1.1f && vector.y > -0.1f && vector.y < 1.1f)
				{
					this.onCamera = true;
					return true;
				}
				if (this.gc.fourPlayerMode)
				{
					vector = this.gc.playerAgent3.agentCamera.originalCamera.WorldToViewportPoint(this.curPosition);
					if (vector.x > -0.1f && vector.x < 1.1f && vector.y > -0.1f && vector.y < 1.1f)
					{
						this.onCamera = true;
						return true;
					}
					if (!this.gc.sessionDataBig.threePlayer)
					{
						vector = this.gc.playerAgent4.agentCamera.originalCamera.WorldToViewportPoint(this.curPosition);
						if (vector.x > -0.1f && vector.x < 1.1f && vector.y > -0.1f && vector.y < 1.1f)
						{
							this.onCamera = true;
							return true;
						}
					}
				}
			}
		}
		this.onCamera = false;
		return false;
	}

	/// <summary>
	/// Makes every active brain agent whose pathing is 1 recompute its path.
	/// </summary>
	public void ChangePathing()
	{
		List<Agent> list = this.gc.activeBrainAgentList;
		for (int i = 0; i < this.gc.activeBrainAgentList.Count; i++)
		{
			Agent agent = list[i];
			if (agent.pathing == 1)
			{
				agent.pathfindingAI.rePath = true;
			}
		}
	}

	/// <summary>
	/// Silent while the object is destroying or destroyed. The host also sends the dialogue key to
	/// clients.
	/// </summary>
	public void Say(string myMessage)
	{
		if (this.destroying || this.destroyed)
		{
			return;
		}
		this.gc.spawnerMain.SpawnTalkText(this, this.gc.nameDB.GetName(myMessage, "Dialogue"), false);
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.objectMultObject.CallRpcSayDialogueObject(myMessage, false);
		}
	}

	/// <summary>
	/// Shows the one-line name.
	/// </summary>
	public virtual void SetObjectNameDisplay(Agent myAgent)
	{
		myAgent.worldSpaceGUI.objectNameDisplayText.text = this.objectRealRealName;
	}

	public virtual void SimulateRb(bool isSimulated, bool changeStatus = false)
	{
	}

	public void SetLightBrightness()
	{
	}

	public virtual void ObjectUpdate()
	{
	}

	public virtual void ObjectLateUpdate()
	{
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// Each Network* property reads its field and writes through SetSyncVar with its own dirty bit,
	/// from 2048 for direction up to 1073741824 for questChest. These bits must match the ones
	/// tested in OnSerialize and OnDeserialize.
	/// </summary>
	public string Networkdirection
	{
		get
		{
			return this.direction;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.direction, 2048U);
		}
	}

	public Vector2 NetworkstartingBoxColliderSize
	{
		get
		{
			return this.startingBoxColliderSize;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.startingBoxColliderSize, 4096U);
		}
	}

	public Vector2 NetworkstartingBoxColliderOffset
	{
		get
		{
			return this.startingBoxColliderOffset;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.startingBoxColliderOffset, 8192U);
		}
	}

	public Vector2 NetworkstartingSpriteBoxColliderSize
	{
		get
		{
			return this.startingSpriteBoxColliderSize;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.startingSpriteBoxColliderSize, 16384U);
		}
	}

	public Vector2 NetworkstartingSpriteBoxColliderOffset
	{
		get
		{
			return this.startingSpriteBoxColliderOffset;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector2>(value, ref this.startingSpriteBoxColliderOffset, 32768U);
		}
	}

	public Vector3 NetworkstartingObjectSpritePosition
	{
		get
		{
			return this.startingObjectSpritePosition;
		}
		[param: In]
		set
		{
			base.SetSyncVar<Vector3>(value, ref this.startingObjectSpritePosition, 65536U);
		}
	}

	public bool Networkdestroyed
	{
		get
		{
			return this.destroyed;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.destroyed, 131072U);
		}
	}

	public bool NetworkcantMakeFollowersAttack
	{
		get
		{
			return this.cantMakeFollowersAttack;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.cantMakeFollowersAttack, 262144U);
		}
	}

	public int NetworkdamageThreshold
	{
		get
		{
			return this.damageThreshold;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.damageThreshold, 524288U);
		}
	}

	public float NetworkdamageTotal
	{
		get
		{
			return this.damageTotal;
		}
		[param: In]
		set
		{
			base.SetSyncVar<float>(value, ref this.damageTotal, 1048576U);
		}
	}

	public NetworkInstanceId NetworkobjectAgentID
	{
		get
		{
			return this.objectAgentID;
		}
		[param: In]
		set
		{
			base.SetSyncVar<NetworkInstanceId>(value, ref this.objectAgentID, 2097152U);
		}
	}

	public bool NetworkdamageAccumulates
	{
		get
		{
			return this.damageAccumulates;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.damageAccumulates, 4194304U);
		}
	}

	public bool NetworkfireProof
	{
		get
		{
			return this.fireProof;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.fireProof, 8388608U);
		}
	}

	public string NetworkstartingObjectSprite
	{
		get
		{
			return this.startingObjectSprite;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.startingObjectSprite, 16777216U);
		}
	}

	public NetworkInstanceId NetworktrapSwitch
	{
		get
		{
			return this.trapSwitch;
		}
		[param: In]
		set
		{
			base.SetSyncVar<NetworkInstanceId>(value, ref this.trapSwitch, 33554432U);
		}
	}

	public int NetworkprisonObject
	{
		get
		{
			return this.prisonObject;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.prisonObject, 67108864U);
		}
	}

	public bool NetworknoLight
	{
		get
		{
			return this.noLight;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.noLight, 134217728U);
		}
	}

	public int Networkowner
	{
		get
		{
			return this.owner;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.owner, 268435456U);
		}
	}

	public bool NetworkusedObject
	{
		get
		{
			return this.usedObject;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.usedObject, 536870912U);
		}
	}

	public bool NetworkquestChest
	{
		get
		{
			return this.questChest;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.questChest, 1073741824U);
		}
	}

	/// <summary>
	/// With forceAll, the base data is followed by all 20 SyncVars in a fixed order that
	/// OnDeserialize's initial-state branch reads back the same way. Otherwise the dirty mask is
	/// written once, before the first changed field, and changed fields follow in bit order.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(this.direction);
			writer.Write(this.startingBoxColliderSize);
			writer.Write(this.startingBoxColliderOffset);
			writer.Write(this.startingSpriteBoxColliderSize);
			writer.Write(this.startingSpriteBoxColliderOffset);
			writer.Write(this.startingObjectSpritePosition);
			writer.Write(this.destroyed);
			writer.Write(this.cantMakeFollowersAttack);
			// Ints travel as packed uints; a negative value survives the trip through the two
			// casts unchanged.
			writer.WritePackedUInt32((uint)this.damageThreshold);
			writer.Write(this.damageTotal);
			writer.Write(this.objectAgentID);
			writer.Write(this.damageAccumulates);
			writer.Write(this.fireProof);
			writer.Write(this.startingObjectSprite);
			writer.Write(this.trapSwitch);
			writer.WritePackedUInt32((uint)this.prisonObject);
			writer.Write(this.noLight);
			writer.WritePackedUInt32((uint)this.owner);
			writer.Write(this.usedObject);
			writer.Write(this.questChest);
			return true;
		}
		// flag becomes true once any field is written. Together with the base result it is the
		// return value reporting whether anything was written.
		bool flag = false;
		if ((base.syncVarDirtyBits & 2048U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.direction);
		}
		if ((base.syncVarDirtyBits & 4096U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingBoxColliderSize);
		}
		if ((base.syncVarDirtyBits & 8192U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingBoxColliderOffset);
		}
		if ((base.syncVarDirtyBits & 16384U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingSpriteBoxColliderSize);
		}
		if ((base.syncVarDirtyBits & 32768U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingSpriteBoxColliderOffset);
		}
		if ((base.syncVarDirtyBits & 65536U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingObjectSpritePosition);
		}
		if ((base.syncVarDirtyBits & 131072U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.destroyed);
		}
		if ((base.syncVarDirtyBits & 262144U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.cantMakeFollowersAttack);
		}
		if ((base.syncVarDirtyBits & 524288U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.damageThreshold);
		}
		if ((base.syncVarDirtyBits & 1048576U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.damageTotal);
		}
		if ((base.syncVarDirtyBits & 2097152U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.objectAgentID);
		}
		if ((base.syncVarDirtyBits & 4194304U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.damageAccumulates);
		}
		if ((base.syncVarDirtyBits & 8388608U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.fireProof);
		}
		if ((base.syncVarDirtyBits & 16777216U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.startingObjectSprite);
		}
		if ((base.syncVarDirtyBits & 33554432U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.trapSwitch);
		}
		if ((base.syncVarDirtyBits & 67108864U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.prisonObject);
		}
		if ((base.syncVarDirtyBits & 134217728U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.noLight);
		}
		if ((base.syncVarDirtyBits & 268435456U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)this.owner);
		}
		if ((base.syncVarDirtyBits & 536870912U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.usedObject);
		}
		if ((base.syncVarDirtyBits & 1073741824U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.questChest);
		}
		// With no field dirty the mask is still written, because OnDeserialize always reads one.
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag || result;
	}

	/// <summary>
	/// Mirrors OnSerialize. The initial state reads all 20 fields in order; an update reads the
	/// mask and then only the flagged fields, in ascending bit order. The read order and bits must
	/// change together with the writer's.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.direction = reader.ReadString();
			this.startingBoxColliderSize = reader.ReadVector2();
			this.startingBoxColliderOffset = reader.ReadVector2();
			this.startingSpriteBoxColliderSize = reader.ReadVector2();
			this.startingSpriteBoxColliderOffset = reader.ReadVector2();
			this.startingObjectSpritePosition = reader.ReadVector3();
			this.destroyed = reader.ReadBoolean();
			this.cantMakeFollowersAttack = reader.ReadBoolean();
			this.damageThreshold = (int)reader.ReadPackedUInt32();
			this.damageTotal = reader.ReadSingle();
			this.objectAgentID = reader.ReadNetworkId();
			this.damageAccumulates = reader.ReadBoolean();
			this.fireProof = reader.ReadBoolean();
			this.startingObjectSprite = reader.ReadString();
			this.trapSwitch = reader.ReadNetworkId();
			this.prisonObject = (int)reader.ReadPackedUInt32();
			this.noLight = reader.ReadBoolean();
			this.owner = (int)reader.ReadPackedUInt32();
			this.usedObject = reader.ReadBoolean();
			this.questChest = reader.ReadBoolean();
			return;
		}
		// Bits 2048 to 1073741824 (bits 11 to 30) belong to this class's 20 SyncVars. Bit 31 is
		// the only bit above them in the 32-bit mask.
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 2048) != 0)
		{
			this.direction = reader.ReadString();
		}
		if ((num & 4096) != 0)
		{
			this.startingBoxColliderSize = reader.ReadVector2();
		}
		if ((num & 8192) != 0)
		{
			this.startingBoxColliderOffset = reader.ReadVector2();
		}
		if ((num & 16384) != 0)
		{
			this.startingSpriteBoxColliderSize = reader.ReadVector2();
		}
		if ((num & 32768) != 0)
		{
			this.startingSpriteBoxColliderOffset = reader.ReadVector2();
		}
		if ((num & 65536) != 0)
		{
			this.startingObjectSpritePosition = reader.ReadVector3();
		}
		if ((num & 131072) != 0)
		{
			this.destroyed = reader.ReadBoolean();
		}
		if ((num & 262144) != 0)
		{
			this.cantMakeFollowersAttack = reader.ReadBoolean();
		}
		if ((num & 524288) != 0)
		{
			this.damageThreshold = (int)reader.ReadPackedUInt32();
		}
		if ((num & 1048576) != 0)
		{
			this.damageTotal = reader.ReadSingle();
		}
		if ((num & 2097152) != 0)
		{
			this.objectAgentID = reader.ReadNetworkId();
		}
		if ((num & 4194304) != 0)
		{
			this.damageAccumulates = reader.ReadBoolean();
		}
		if ((num & 8388608) != 0)
		{
			this.fireProof = reader.ReadBoolean();
		}
		if ((num & 16777216) != 0)
		{
			this.startingObjectSprite = reader.ReadString();
		}
		if ((num & 33554432) != 0)
		{
			this.trapSwitch = reader.ReadNetworkId();
		}
		if ((num & 67108864) != 0)
		{
			this.prisonObject = (int)reader.ReadPackedUInt32();
		}
		if ((num & 134217728) != 0)
		{
			this.noLight = reader.ReadBoolean();
		}
		if ((num & 268435456) != 0)
		{
			this.owner = (int)reader.ReadPackedUInt32();
		}
		if ((num & 536870912) != 0)
		{
			this.usedObject = reader.ReadBoolean();
		}
		if ((num & 1073741824) != 0)
		{
			this.questChest = reader.ReadBoolean();
		}
	}

	/// <summary>
	/// Taken from gc.objectRealCount on each Awake and RecycleAwake.
	/// </summary>
	public int objectRealID;

	/// <summary>
	/// Key in gc.chestDic. Start sets it only for objects with an InvDatabase, and other objects
	/// keep 0.
	/// </summary>
	public int chestID;

	/// <summary>
	/// Compared against N, S, E and W by FindDoorObjectAgentPos and SpawnShadow.
	/// </summary>
	[SyncVar]
	public string direction;

	/// <summary>
	/// Synced collider layout that clients apply in Start; a zero size there keeps the prefab size.
	/// </summary>
	[SyncVar]
	public Vector2 startingBoxColliderSize;

	[SyncVar]
	public Vector2 startingBoxColliderOffset;

	[SyncVar]
	public Vector2 startingSpriteBoxColliderSize;

	[SyncVar]
	public Vector2 startingSpriteBoxColliderOffset;

	[SyncVar]
	public Vector3 startingObjectSpritePosition;

	/// <summary>
	/// Synced. A client whose Start sees it true removes the object's extras and skips sprite and
	/// shadow setup.
	/// </summary>
	[SyncVar]
	public bool destroyed;

	[SyncVar]
	public bool cantMakeFollowersAttack;

	/// <summary>
	/// In Damage's client-side check it is compared with damageTotal plus the hit when damage
	/// accumulates, or with the hit alone otherwise.
	/// </summary>
	[SyncVar]
	public int damageThreshold;

	/// <summary>
	/// Running sum of hits, increased by the host in Damage.
	/// </summary>
	[SyncVar]
	public float damageTotal;

	/// <summary>
	/// When false, Damage judges each hit alone against damageThreshold.
	/// </summary>
	[SyncVar]
	public bool damageAccumulates = true;

	[SyncVar]
	public NetworkInstanceId objectAgentID;

	[SyncVar]
	public bool fireProof;

	/// <summary>
	/// Last name set through SetObjectSprite, replayed on clients in Start.
	/// </summary>
	[SyncVar]
	public string startingObjectSprite;

	[SyncVar]
	public NetworkInstanceId trapSwitch;

	[SyncVar]
	public int prisonObject;

	[SyncVar]
	public bool noLight;

	[SyncVar]
	public int owner;

	[SyncVar]
	public bool usedObject;

	[SyncVar]
	public bool questChest;

	/// <summary>
	/// The original* fields hold collider, layer and tag state captured in Awake and restored by
	/// RevertAllVars.
	/// </summary>
	public Vector2 originalBoxColliderSize;

	public Vector2 originalBoxColliderOffset;

	public bool originalBoxColliderActive;

	public bool originalSpriteBoxColliderActive;

	public Vector2 originalSpriteBoxColliderSize;

	public Vector2 originalSpriteBoxColliderOffset;

	public int originalLayer;

	public string originalTag;

	public int originalSpriteLayer;

	public string originalSpriteTag;

	public bool fireDoesntDestroy;

	public bool fireDoesntDamage;

	public bool removeClientVersion;

	public bool dontDestroyImmediateOnClient;

	public bool damageImmediateOnClient;

	public bool canStartFireInObject;

	public bool hasHitbox;

	public bool setInitialActiveness;

	public bool needsObjectCollideStay;

	public bool hasUpdate;

	public bool hasLateUpdate;

	public bool beingAttacked;

	public Vector3 particleStoppingPoint;

	public bool destroyedSimpleObject;

	public bool objectWall;

	public bool noDestroyEffects;

	public bool movingObject;

	public bool objectBeingThrown;

	public bool electronic;

	public bool canSpill = true;

	public bool usable;

	public bool plantable;

	public bool destroyableForQuest;

	public bool OnFloor;

	public bool noInterest;

	public bool noWreckage;

	public bool noShadow;

	public bool faceAwayFromWalls;

	public bool faceAwayFromWallsFlipEW;

	public bool shiftTowardWalls;

	public bool shiftTowardWallsExclusive;

	public bool fourDirection;

	/// <summary>
	/// 99 means unset and is replaced by a default on the first wall shift.
	/// </summary>
	public float shiftAmountN = 99f;

	public float shiftAmountS = 99f;

	public float shiftAmountEW = 99f;

	public bool destroyIfBetweenWalls;

	public bool needsHitBox;

	public bool animates;

	public int maxCount = 999999;

	public bool startedFlashing;

	public string chestType;

	public bool lookedInChest;

	public bool noBrokenSprite;

	public bool noDestroySound;

	public bool noDamageSound;

	public bool noDamageNoise;

	public string specialDestroySound;

	public string specialDamageSound;

	public string specialDestroySoundAddition;

	public bool allowedToSteal;

	public bool attachedToWall;

	public bool pickUppable;

	public bool notInOriginalLocation;

	public Agent tossedBy;

	public bool customShadow;

	public bool customShadowLate;

	public bool tookTreasure;

	public bool spawnedShadow;

	public bool activeObjectRogueVision;

	public bool aimAtObject;

	public bool attractAutoAim;

	public bool objectSpriteNotActive;

	public bool usingObjectColliderChild;

	public bool alwaysVisibleRogueVision;

	public bool dangerousAttackable;

	public bool damageOnTouch;

	public bool chargeSpecialDestroy;

	public bool tempCanOwnCheck;

	public bool simulatedRb;

	public bool isMovieScreen;

	public bool powerBoxShutDown;

	public bool onShadowLayer;

	public bool onPrisonEdge;

	public bool breakForAthleteQuest;

	public bool noMetallicSound;

	public bool noOwnCheck;

	public bool failedUseObject;

	public bool wasSwitch;

	public int fireDamage;

	/// <summary>
	/// Set when DestroyMe2 starts and cleared only by RevertAllVars; it stops a second destroy
	/// sequence.
	/// </summary>
	public bool destroying;

	public bool justDamaged;

	public bool collidersDontDisappear;

	public bool collidersDontDisappearActiveObject;

	public Agent usedQuestObject;

	public Quest destroyForQuest;

	public Quest useForQuest;

	public bool noStrikesIfDestroyed;

	public bool noStrikesIfHit;

	public bool cantBeDestroyed;

	public bool strikeOnHit;

	public int chestMoneyTier;

	/// <summary>
	/// Volume of the noise that DestroyMeGeneric spawns.
	/// </summary>
	public int noiseHitVol = 1;

	public Explosion damagerExplosion;

	/// <summary>
	/// Effect last spawned by SpawnParticleEffect.
	/// </summary>
	public ParticleEffect attachedParticleEffect;

	/// <summary>
	/// Damage uses it to decide whether a client reports a hit, and DestroyMe2 uses it for quest
	/// credit and stats.
	/// </summary>
	public Agent lastHitByAgent;

	public Animator animator;

	public bool hasAnimator;

	public tk2dSpriteAnimator tk2dAnimator;

	public tk2dSprite objectShadow;

	public tk2dSprite objectShadowCustom;

	public Agent objectAgent;

	public bool hasObjectAgent;

	public PlayfieldObject dangerHelper;

	public PlayfieldObject pathingHelper;

	public bool activeObject;

	public ParticleSystem myParticleSystem;

	public tk2dSprite attachmentImage;

	public Light2D.LightSprite lightSprite;

	public string itemObjectStatusEffect;

	public Agent agentHiding;

	/// <summary>
	/// Tile under the spawn position, looked up in Awake and RecycleAwake.
	/// </summary>
	public TileData curTileData;

	public string objectType;

	public string colliderSize;

	public string objectRealRealName;

	/// <summary>
	/// Two-line form of the name, set by ChangeObjectRealName; Start resets it to null.
	/// </summary>
	public string objectRealRealName2;

	public List<ObjectSprite> extraSprites = new List<ObjectSprite>();

	/// <summary>
	/// Agents that touched the object within the last 0.05 seconds; see CollisionEnter.
	/// </summary>
	private List<Agent> AgentCollisions = new List<Agent>();

	public int mult_ID;

	public BoxCollider2D objectCollider;

	public BoxCollider2D objectHitbox;

	public MeshRenderer objectMeshRenderer;

	/// <summary>
	/// Filled in step with potentialTrapTypes by FindTraps, so the same index refers to the same
	/// trap in both lists.
	/// </summary>
	public List<ObjectReal> potentialTraps = new List<ObjectReal>();

	public List<string> potentialTrapTypes = new List<string>();
}
