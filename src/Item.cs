/*
 * Runs a pickable or throwable floor item, or a piece of wreckage, from spawn or pool reuse
 * through pickup, throwing, collisions, hazards, water, holes and destruction, on both the server
 * and client peers. Awake caches the sprite, hitbox and collider hierarchy. OnEnable or
 * FakeSetActive registers the object in the shared gc lists, and FakeStart rebuilds client-side
 * state from the synced fields. UpdateItem and ItemLateUpdate keep the physics layer, pathfinding
 * penalty, lighting, timers and tile reactions (ice, water, incinerator, holes) in step with the
 * body's speed and position. Contacts go through OnCollisionEnter2D, then TouchMe, Damage,
 * SpecialDamage or Explode, and the item ends in DestroyMe, which runs the DestroyMe2 cleanup
 * coroutine before base.DestroyMe.
 */
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding;
using System;
using UnityEngine.Networking;
using Rewired;

/// <summary>
/// One class covers both real items (tag "Item") and wreckage (any other tag); isRealItem and
/// isWreckage choose which paths in the update and collision code apply.
/// </summary>
public class Item : PlayfieldObject
{
	/// <summary>
	/// When false, collisions with the owner's colliders are switched off; SetCanHitOwner switches
	/// them back on at the first contact or once the item settles.
	/// </summary>
	public bool canHitOwner = true;
	public Movement movement;
	/// <summary>
	/// Reset to -50 on every server-side OnEnable.
	/// </summary>
	public float pause = -50f;

	/// <summary>
	/// Item type name, synced to clients; ThrowAsWeapon, Explode and ActionsAfterDrop switch on it,
	/// and FakeStart copies it into the client's InvItem.
	/// </summary>
	[SyncVar]
	public string itemName;
	/// <summary>
	/// Blocks Interact while true; change it through SetCantPickUp so the four useWithItemB flags
	/// follow it.
	/// </summary>
	[SyncVar]
	public bool cantPickUp;
	/// <summary>
	/// Copied into invItemCount when a client builds its InvItem in FakeStart.
	/// </summary>
	[SyncVar]
	public int itemCount;
	/// <summary>
	/// When set, becomes the single contents entry of the client-side InvItem.
	/// </summary>
	[SyncVar]
	public string firstContents;
	/// <summary>
	/// While true, OnCollisionEnter2D ignores hits and clients play the jump animation; UpdateItem
	/// clears it once speed falls to 0.5 or less.
	/// </summary>
	[SyncVar]
	public bool justSpilled;
	/// <summary>
	/// Mirrors objectSprite.dangerous so clients see it; TouchMe does nothing unless it is set.
	/// </summary>
	[SyncVar]
	public bool dangerous;
	/// <summary>
	/// Mirrors objectSprite.flashingRepeatedly for clients; Damage also treats it as "armed" for
	/// incendiary hits.
	/// </summary>
	[SyncVar]
	public bool flashingRepeatedly;
	/// <summary>
	/// The server sets it in UpdateItem when a thrown item passes speed 4, and clears it when the
	/// item slows to 4 or less; clients use the synced value in place of their own speed checks.
	/// </summary>
	[SyncVar]
	public bool airborne;
	/// <summary>
	/// Clients turn this into the owner reference in FakeStart through ClientScene.FindLocalObject.
	/// </summary>
	[SyncVar]
	public NetworkInstanceId ownerID;
	/// <summary>
	/// Used by clients only for TossItem, whose sprite comes from the object sprite collection.
	/// </summary>
	[SyncVar]
	public string spriteName;
	/// <summary>
	/// Set by ActionsAfterDrop for Boombox so that clients running FakeStart replay the drop
	/// actions.
	/// </summary>
	[SyncVar]
	public bool clientActionsAfterDrop;

	/// <summary>
	/// Key into gc.itemDic, taken from the incrementing gc.itemCount on each registration.
	/// </summary>
	public int itemID;
	public int belongsToUID;

	public Agent owner;
	/// <summary>
	/// Cleared together with throwerReal when a thrown item settles; UpdateItem spins the sprite
	/// only while layer 19 is set and throwerReal is non-null.
	/// </summary>
	public Agent thrower;
	public Agent throwerReal;
	/// <summary>
	/// Held for two seconds by HitCauserCoroutine.
	/// </summary>
	public Agent hitCauser;
	public PlayfieldObject source;
	/// <summary>
	/// Non-zero makes Interact run gc.OwnCheck on the picking agent.
	/// </summary>
	public int startingOwner;
	public bool fellInHole;
	public int throwDamage;
	public int throwDamageMod;
	/// <summary>
	/// DestroyInSecond skips DestroyMe while this is true.
	/// </summary>
	public bool destroying;
	public int prisonObject;
	/// <summary>
	/// Inventory data for the item; clients build it in FakeStart, and most methods here read it
	/// without a null check.
	/// </summary>
	public InvItem invItem;
	/// <summary>
	/// Set by Interact before DestroyMe so that DestroyMe2 skips the flash, the quest-loss and
	/// key-respawn logic, and RechargeItem2 stops.
	/// </summary>
	public bool pickingUp;
	/// <summary>
	/// True while the danger volume's pathfinding penalty is applied; UpdateItem toggles it at
	/// speed 0.5.
	/// </summary>
	public bool dangerPenalty;
	public bool beingThrown;
	/// <summary>
	/// Penalty written into the danger volume when resting: 0 for thrown grenades and 100000 for a
	/// dropped TimeBomb.
	/// </summary>
	public int dangerPenaltyAmount;
	public bool underwater;
	/// <summary>
	/// Set by UpdateItem's settle branch and cleared at the end of ItemLateUpdate; EnterWater picks
	/// the falling-in animation from it.
	/// </summary>
	public bool wasAirborne;
	/// <summary>
	/// Last position for which tile data was looked up, so UpdateItem queries the tile map only
	/// when the item moves.
	/// </summary>
	public Vector2 previousPosTileDataCheck;
	public bool canCleanUp;

	public tk2dSprite itemImage;
	public tk2dSprite itemImageReal;
	public tk2dSprite shadowImage;
	public Transform itemImageRealTransform;
	public Renderer shadowRenderer;
	public MeshRenderer itemMeshRenderer;
	public ItemHitbox itemHitbox;
	public CircleCollider2D itemCollider;
	public CircleCollider2D itemHitboxCollider;
	public Collider2D myCollider2D;

	public Transform spriteTr;
	public Transform spriteRealTr;
	public float originalShadowPos;
	public Transform shadowTr;
	public GameObject shadowGO;

	public Explosion containerExplosion;

	public string wallType;

	public Animator animator;

	public ParticleEffect attachedParticleEffect;

	public bool otherDamageMode;

	public bool turnedIntoWreckage2;

	//item object stuff:
	public ObjectReal itemObject;
	public bool overHole;
	public bool destroyedForReal;
	public Transform itemHelperTr;

	/// <summary>
	/// Collision sounds for slow-layer hits wait until this passes 0.1 seconds.
	/// </summary>
	public float timeSinceSpawn;
	public Tube cameFromTube;

	public GameObject depthMask;
	public bool onIce;
	public bool isRealItem;
	public bool isGiblet;
	public bool isFactoryItem;
	public bool hasItemObject;

	public TileData curTileData;
	/// <summary>
	/// Tile 0.2 units below the item; water here but not there marks the southern edge of water in
	/// ItemLateUpdate.
	/// </summary>
	public TileData curTileDataLower;
	public bool hasLightTemp;
	public ItemHitboxStay itemHitboxStay;
	public int timeInWall;

	/// <summary>
	/// Last alpha written by SetLightBrightness, so the light colour is rewritten only when the
	/// value changes.
	/// </summary>
	private int oldLightAlpha;
	bool cantExitWater;

	public virtual void UseItem()
	{
	}

	public void DropItem()
	{

	}

	public void EquipItem()
	{

	}

	/// <summary>
	/// Caches the child hierarchy: child 0 holds the item sprite, hitbox and trigger collider, and
	/// its own child 0 holds the real item sprite; the Shadow and DepthMask children are found by
	/// name.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		// The tag is the only thing that decides item versus wreckage here.
		if(CompareTag("Item"))
			isItem = true;
		else
			isWreckage = true;

		itemImage = base.transform.GetChild(0).GetComponent<tk2dSprite>();
		itemImageReal = base.transform.GetChild(0).transform.GetChild(0).GetComponent<tk2dSprite>();
		itemImageRealTransform = itemImageReal.GetComponent<Transform>();
		itemHitbox = base.transform.GetChild(0).GetComponent<ItemHitbox>();
		itemHitboxStay = itemHitbox.GetComponent<ItemHitboxStay>();
		movement = base.GetComponent<Movement>();
		itemCollider = base.GetComponent<CircleCollider2D>();

		// Clients keep the physics collider off; UpdateItem turns it on only while the item moves
		// or is airborne.
		if(!gc.serverPlayer)
			itemCollider.enabled = false;

		animator = itemImage.GetComponent<Animator>();
		itemHitboxCollider = base.transform.GetChild(0).GetComponent<CircleCollider2D>();
		myCollider2D = base.GetComponent<Collider2D>();

		depthMask = itemImage.transform.Find("DepthMask").gameObject;

		if(isRealItem)
			itemHelperTr = tr.Find("ItemHelper").transform;

		spriteTr = spr.transform;
		spriteRealTr = spr.transform.GetChild(0).transform;
		shadowTr = spr.transform.Find("Shadow").transform;
		shadowGO = spr.transform.Find("Shadow").gameObject;
		shadowImage = shadowGO.GetComponent<tk2dSprite>();

		// Any exception from this lookup is swallowed and the field stays unset.
		try
		{
			itemMeshRenderer = itemHitbox.GetComponent<MeshRenderer>();
		}
		catch{}

		shadowRenderer = shadowGO.GetComponent<Renderer>();
		originalShadowPos = shadowTr.localPosition.y;
		playfieldObjectType = "Item";
		objectMultItem = GetComponent<ObjectMultItem>();

		playfieldObjectItem = this;
		animator.enabled = false;

		// Under pooling the object stays physically inert until FakeSetActive turns the colliders
		// back on.
		if(gc.activePooling)
		{
			animator.enabled = false;
			itemCollider.enabled = false;

			itemHitboxCollider.enabled = false;
			rb.simulated = false;
			rb.isKinematic = true;
			objectSprite.GetComponent<Rigidbody2D>().simulated = false;
			objectSprite.GetComponent<Rigidbody2D>().isKinematic = false;
		}
	}

	/// <summary>
	/// Pickup: tries to add invItem to the agent's inventory, applies stealing and treasure
	/// scoring, then destroys this floor copy.
	/// </summary>
	public override void Interact(Agent agent)
	{
		base.Interact(agent);

		if(!cantPickUp && invItem.itemType != "NonItem")
		{
			bool needToSendAddItem = false;
			bool projectInventoryFull = false;

			// A non-local player on this peer means another machine owns that player's real
			// inventory.
			if(agent.isPlayer != 0 && !agent.localPlayer)
			{
				needToSendAddItem = true;
			}

			// Called as a trial; a false result means there is no empty slot on this peer's copy
			// of the inventory.
			if(agent.inventory.AddItemAtEmptySlot(invItem, true, false) == false)
			{
				projectInventoryFull = true;
			}

			// A full local inventory leaves the item on the floor and releases the interaction
			// lock so it can be tried again.
			if(projectInventoryFull && !needToSendAddItem)
			{
				agent.inventory.PlayerFullResponse(agent);
				interactingAgent = null;
				someoneInteracting = false;
			}
			else
			{
				// When the server's copy is full for a remote player, the add is forwarded through
				// objectMult so that player's own peer can decide.
				if(projectInventoryFull)
				{
					if(needToSendAddItem)
					{
						//inventory full on the server's copy, let the client's player add it
						agent.objectMult.AddItem(invItem, 0);
					}
				}

				invItem.agent = agent;
				invItem.database = agent.inventory;

				//only do this for the server player
				if(gc.serverPlayer)
				{
					invItem.ShowPickingUpText(agent);
				}

				// Zeroes the interact-button hold time of the local player who interacted;
				// isPlayer is 1-based.
				if(interactingAgent.localPlayer)
				{
					gc.playerControl.pressedInteractTime[interactingAgent.isPlayer - 1] = 0;
				}

				// treasureVal 1 marks an item that has already been scored; CanSteal false wipes
				// any reward.
				if(!invItem.CanSteal(agent))
				{
					invItem.stealable = false;
					invItem.treasureVal = 0;
				}
				else
				{
					// Example: treasureVal 5 on a non-quest item awards 5 FindTreasure points,
					// removes 5 from the remaining treasure value, then drops the value to 1 so a
					// later pickup scores nothing.
					if(invItem.treasureVal > 1)
					{
						if(!invItem.questItem)
						{
							agent.skillPoints.AddPoints("FindTreasure", invItem.treasureVal);
							agent.skillPoints.RemoveTreasureVal(invItem.treasureVal);
						}

						invItem.treasureVal = 1;//alreadyCountedVal
						invItem.stealable = false;
						gc.stats.AddToStat(agent, "StoleItems", 1);
					}
					else if(invItem.stealable && invItem.treasureVal == 0)
					{
						invItem.stealable = false;

						if(!invItem.questItem)
						{
							if(invItem.StealFromInnocent(agent))
							{
								agent.skillPoints.AddPoints("StealPointsNegative", 1);
							}
							else
							{
								agent.skillPoints.AddPoints("StealPoints", 1);
							}
						}

						gc.stats.AddToStat(agent, "StoleItems", 1);
					}
				}

				// Must be set before DestroyMe so DestroyMe2 treats this as a pickup rather than a
				// loss.
				pickingUp = true;

				if(startingOwner != 0)
				{
					gc.OwnCheck(agent, go, "Normal", 0);
				}

				DestroyMe();

				gc.audioHandler.Play(agent, "SelectItem");
			}
		}
	}

	/// <summary>
	/// Registers the object and, on the server, resets all per-use state because pooled objects are
	/// reused.
	/// </summary>
	void	OnEnable()
	{
		// Without pooling, registration happens on every peer here; with pooling, FakeSetActive or
		// the last branch below does it.
		if(!gc.activePooling)
		{
			itemID = gc.itemCount++;

			if(CompareTag("Item"))
			{
				gc.itemDic.Add(itemID, this);
				gc.itemList.Add(this);

				itemCollider.enabled = true;
				itemHitboxCollider.enabled = true;
				isRealItem = true;
				fakeActive = true;
			}
			else
			{
				gc.wreckageList.Add(this);
			}
		}

		curPosition = (Vector2)tr.position;

		if(gc.serverPlayer)
		{
			// Any exception from the reparent is swallowed.
			try
			{
				//if we're reenabling the item, then move it back under itemsnest
				transform.parent = gc.itemsNest.transform;
			}
			catch{}

			// Clears a pathfinding penalty a previous use may have left; when danger is unset the
			// exception is swallowed.
			try
			{
				danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
				danger.GetComponent<GraphUpdateScene>().Apply();
				gc.tileInfo.RefreshPenalties(danger.tr.position);
			}
			catch{}

			if(!gc.activePooling)
			{
				itemCollider.enabled = true;

				if(objectSprite.itemHitbox != null)
					objectSprite.itemHitbox.enabled = true;
			}

			// Everything below returns the object to spawn defaults, including isRealItem and
			// isWreckage, which this branch sets to false after the registration block above.
			fire = null;
			burnt = false;
			animator.enabled = false;

			belongsToUID = 0;

			owner = null;
			thrower = null;
			throwerReal = null;
			source = null;

			startingOwner = 0;
			timer = -1;
			cantPickUp = false;
			functional = true;
			fellInHole = false;

			overHole = false;

			itemCount = 0;
			throwDamage = 0;
			throwDamageMod = 0;

			pause = -50f;

			destroying = false;
			prisonObject = 0;

			invItem = null;
			canHitOwner = true;

			interactable = true;

			pickingUp = false;

			justSpilled = false;
			airborne = false;
			wasAirborne = false;
			beingThrown = false;
			dangerPenalty = false;
			
			otherDamageMode = false;

			containerExplosion = null;
			interactingAgent = null;
			someoneInteracting = false;
			makeObjectsHaveColliders = false;

			important = false;

			rb.isKinematic = false;

			itemHitbox.item = this;
			hazardType = string.Empty;

			mouseable = true;
			overHole = false;

			itemObject = null;
			hasItemObject = false;
			
			destroyedForReal = false;
			rogueVisionSeen = false;
			rogueVisionInvisible = false;
			cameFromTube = null;
			onIce = false;
			isRealItem = false;
			isGiblet = false;
			isWreckage = false;
			isFactoryItem = false;
			rb.drag = 5;
			danger = null;
			hasDanger = false;
			turnedIntoWreckage2 = false;
			canCleanUp = false;

			timeInWall = 0;
		}
		else if(!gc.activePooling)
		{
			if(CompareTag("Item"))
			{
				isRealItem = true;
			}
		}
		else if((gc.loadComplete) || !gc.debugMode)
		{
			itemID = gc.itemCount++;

			if(CompareTag("Item"))
			{
				gc.itemDic.Add(itemID, this);
				gc.itemList.Add(this);

				itemCollider.enabled = true;
				itemHitboxCollider.enabled = true;
				isRealItem = true;
				fakeActive = true;
			}
			else
			{
				gc.wreckageList.Add(this);
			}
		}
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// Pool activation path: registers the object under a new itemID, turns colliders and shadow
	/// back on, then runs OnEnable.
	/// </summary>
	public override void FakeSetActive()
	{
		base.FakeSetActive();
		itemID = gc.itemCount++;

		if(CompareTag("Item"))
		{
			gc.itemDic.Add(itemID, this);
			gc.itemList.Add(this);
		}
		else
		{
			gc.wreckageList.Add(this);
		}

		itemCollider.enabled = true;
		itemHitboxCollider.enabled = true;

		shadowRenderer.enabled = true;
		OnEnable();
	}
	
	/// <summary>
	/// Mirrors FakeSetActive for deactivation.
	/// </summary>
	public override void FakeSetInactive()
	{
		base.FakeSetInactive();
		OnDisable();
	}

	/// <summary>
	/// Only clients run FakeStart from here.
	/// </summary>
	private void	Start()
	{
		if(!gc.serverPlayer)
			FakeStart();
	}

	/// <summary>
	/// Builds local state from the synced fields: network id, lighting, and on clients a fresh
	/// InvItem, its sprite, its animation, the owner reference and the pickup glow.
	/// </summary>
	public void	FakeStart()
	{
		if(gc.multiplayerMode && CompareTag ("Item"))
			objectNetID = GetComponent<NetworkIdentity>().netId;

		//lighting
		if(!hasLightTemp)
		{
			gc.spawnerMain.SetLighting(this);
		}

		if(lightTemp != null)
		{
			hasLightTemp = true;
		}

		// BearTrapPark gets a double-size light; any other lit item is reset to scale 1 because
		// the object may be reused.
		if(itemName == "BearTrapPark" && hasLightTemp)
		{
			lightTemp.tr.localScale = new Vector3(2, 2, 1);
		}
		else if(hasLightTemp)
		{
			lightTemp.tr.localScale = Vector3.one;
		}

		if(!CompareTag("Wreckage"))
		{
			if(!gc.serverPlayer)
			{
				// Clients receive only names and counts, so the InvItem is rebuilt and
				// SetupDetails fills in the rest.
				invItem = new InvItem();
				invItem.invItemName = itemName;
				invItem.invItemCount = itemCount;

				if(firstContents != string.Empty && firstContents != null)
				{
					invItem.contents.Add(firstContents);
				}

				invItem.SetupDetails(false);

				if(invItem.invItemName == "TossItem")
				{
					invItem.spriteName = spriteName;
					itemImageReal.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.objectRealsMaterial;
					itemImageReal.SetSprite(gc.spawnerMain.objectSprites, invItem.spriteName);
				}
				else
				{
					gc.spawnerMain.SpawnItemSprite(invItem, itemImageReal, this);
				}

				itemImage.transform.localPosition = Vector3.zero;

				// Spilled items on dry ground play the jump; underwater items float from a random
				// phase so neighbours don't bob together; anything else sits at the rest offset.
				if(justSpilled && CompareTag("Item") && !underwater)
				{
					animator.enabled = true;
					animator.Play("ItemJump 1", -1, 0f);
				}
				else if(underwater)
				{
					animator.enabled = true;
					animator.Play("ItemFloat", 0, UnityEngine.Random.Range(0f, 1f));
				}
				else
				{
					animator.enabled = false;
					itemImageRealTransform.localPosition = Vector3.zero;
				}

				// -1 marks an InvItem that is not in any inventory slot.
				invItem.slotNum = -1;

				if(dangerous && invItem.dontFlash == false)
				{
					objectSprite.dangerous = true;
				}

				if(flashingRepeatedly)
				{
					objectSprite.flashingRepeatedly = true;
				}

				if(ownerID != NetworkInstanceId.Invalid)
				{
					GameObject ownerGO = ClientScene.FindLocalObject(ownerID);

					if(ownerGO != null)
					{
						owner = ownerGO.GetComponent<Agent>();
					}
				}

				if(owner != null)
				{
					// A freshly dropped or thrown item ignores its owner's body and item colliders
					// until SetCanHitOwner turns them back on.
					Physics2D.IgnoreCollision(GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), owner.GetComponent<CircleCollider2D>().GetComponent<Collider2D>());
					Physics2D.IgnoreCollision(GetComponent<CircleCollider2D>().GetComponent<Collider2D>(), owner.tr.Find("AgentItemCollider").GetComponent<BoxCollider2D>().GetComponent<Collider2D>());
				}

				if(clientActionsAfterDrop)
				{
					ActionsAfterDrop();
				}

				// Passing false turns the pickup glow flags back on.
				if(!cantPickUp)
				{
					SetCantPickUp(false);
				}
			}

			if(CompareTag("Item"))
			{
				// Counts above 1 drain toward 1 through RechargeItem.
				if(gc.serverPlayer && invItem != null && invItem.rechargeAmount > 0 && invItem.invItemCount > 1)
				{
					RechargeItem();
				}

				if(invItem.noShadow)
				{
					shadowTr.GetComponent<MeshRenderer>().enabled = false;
				}
				else
				{
					shadowTr.GetComponent<MeshRenderer>().enabled = true;
				}
				
				if(invItem.itemType == "NonItem")
				{
					SetCantPickUp(true);
				}
				
				// Money and weapons are added to the global lists after a delay; see
				// DetermineIfOnList.
				if(invItem.invItemName == "Money" || invItem.isWeapon)
				{
					StartCoroutine(DetermineIfOnList());
				}

				// Items the local view should not see have their sprite, shadow and lights hidden.
				if(!RogueVisionCheck())
				{
					rogueVisionSeen = false;
					rogueVisionInvisible = true;
					itemImageReal.GetComponent<MeshRenderer>().enabled = false;
					shadowTr.GetComponent<MeshRenderer>().enabled = false;

					if(lightTemp != null)
						lightTemp.GetComponent<MeshRenderer>().enabled = false;

					if(lightReal != null)
						lightReal.gameObject.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// After two seconds, adds a still-active item to gc.weaponList or gc.moneyList, skipping
	/// anything spilled by a player agent.
	/// </summary>
	public System.Collections.IEnumerator	DetermineIfOnList()
	{
		yield return new WaitForSeconds(2);

		if(go.activeSelf && !fellInHole)
		{
			//make sure it's not spilled by a player and then picked up quickly, as it would add it to the list.
			bool goodToAddToList = true;

			if(source != null)
			{
				if(source.isAgent && source.playfieldObjectAgent.isPlayer != 0)
					goodToAddToList = false;
			}

			if(goodToAddToList)
			{
				// A weapon is listed only if it is a real weapon with a count above 0 and can be
				// picked up.
				if(invItem.isWeapon && !invItem.Categories.Contains("NotRealWeapons") && invItem.invItemCount > 0 && !cantPickUp)
				{
					gc.weaponList.Add(this);
				}
				else if(invItem.invItemName == "Money")
				{
					gc.moneyList.Add(this);
				}
			}
		}
	}

	/// <summary>
	/// Turns collisions between this item and its owner's body and item colliders back on once;
	/// later calls do nothing while canHitOwner stays true.
	/// </summary>
	public void	SetCanHitOwner()
	{
		if(!canHitOwner)
		{
			if(owner != null)
			{
				Physics2D.IgnoreCollision (myCollider2D, owner.myCollider2D, false);
				Physics2D.IgnoreCollision (myCollider2D, owner.agentItemCollider, false);
			}
			
			canHitOwner = true;
		}
	}

	/// <summary>
	/// Any contact first restores owner hits, then only moving items that were not just spilled act
	/// on what they touched.
	/// </summary>
	void	OnCollisionEnter2D(Collision2D other)
	{
		SetCanHitOwner();

		Vector2 speed = rb.velocity;

		if(speed.magnitude > 0.001f && !justSpilled && isRealItem)
		{
			Noise noise = null;

			if(gc.serverPlayer)
			{
				// Layer 19 is the thrown layer set in UpdateItem; thrown hits make a noise with a
				// first argument of 1 instead of 0.
				if(go.layer == 19)
				{
					noise = gc.spawnerMain.SpawnNoise(tr.position, 1f, null, null, thrower);

					if(isRealItem)
					{
						if(!other.collider.CompareTag("AgentItemCollider") || !invItem.noSoundOnAgentHit)
						{
							gc.audioHandler.Play(this, "ItemHitItem");
						}
					}
				}
				else
				{
					noise = gc.spawnerMain.SpawnNoise(tr.position, 0f, null, null, thrower);

					if(isRealItem)
					{
						// Slow-layer hits make a sound only above speed 4 and after 0.1 seconds of
						// life, so spawning against something stays silent.
						if(rb.velocity.magnitude > 4f)
						{
							if(!other.collider.CompareTag("AgentItemCollider") || !invItem.noSoundOnAgentHit)
							{
								if(timeSinceSpawn > 0.1f)
								{
									gc.audioHandler.Play(this, "ItemHitItem");
								}
							}
						}
					}
				}
			}

			// Hit rules for agent bodies: the server handles non-player agents and its local
			// players, and clients handle only their own local player.
			if(other.collider.CompareTag("Agent"))
			{
				Agent agent = other.collider.GetComponent<Agent>();

				//ignore Agents that belong to other players (only relevant to server player)
				if(gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer)
				{
					return;
				}

				//ignore Agents that AREN'T the local player
				if(!gc.serverPlayer && !agent.localPlayer)
				{
					return;
				}

				// Trait holders, jumping agents and dead agents don't set off floor hazards.
				if(!agent.statusEffects.hasTrait("DontTriggerFloorHazards") && agent.jumped == false && !agent.dead)
				{
					TouchMe(agent);
				}
			}
			else if(other.collider.CompareTag("ObjectReal") || other.collider.CompareTag("MovingObjectItemCollider"))
			{
				ObjectReal objectReal = null;

				if(gc.serverPlayer)
				{
					if(other.collider.CompareTag("ObjectReal"))
					{
						objectReal = other.collider.GetComponent<ObjectReal>();
					}
					else
					{
						objectReal = other.collider.transform.parent.GetComponent<ObjectReal>();
					}

					if(noise != null)
					{
						// Moves the noise to the object's damage point.
						noise.transform.position = objectReal.FindDamageNoisePos(objectReal.tr.position);
					}
					
					if(!objectReal.notRealObject)
					{
						// Solid objects and windows react; anything else that bullets can pass
						// through is ignored.
						if(!objectReal.bulletsCanPass || objectReal.objectName == "Window")
						{
							TouchMe(objectReal);
	
							// Only a thrown item damages the object, shakes the thrower's screen
							// when it breaks, and records ownership.
							if(go.layer == 19)
							{
								objectReal.Damage(this);

								if(objectReal.destroying || objectReal.justDamaged)
								{
									gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", objectReal.tr.position, tr.eulerAngles.z);
	
									if(thrower != null)
									{
										if(thrower.isPlayer > 0 && thrower.localPlayer)
										{
											gc.ScreenShake(0.2f, 80, Vector2.zero, thrower);
											gc.FreezeFrames(1);
										}
									}
								}
	
								//shatter
								if(!objectReal.bulletsCanPass)
								{
									Damage(objectReal);
								}

								if(thrower != null)
								{
									gc.OwnCheck(thrower, other.gameObject, "Normal", 1);
								}
							}
						}
					}
				}
			}
			else if(other.collider.CompareTag("AgentItemCollider"))
			{
				Agent agent = other.collider.transform.parent.GetComponent<Agent>();

				//ignore Agents that belong to other players (only relevant to server player)
				if(gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer)
				{
					return;
				}

				//ignore Agents that AREN'T the local player
				if(!gc.serverPlayer && !agent.localPlayer)
				{
					return;
				}

				if(!agent.ghost)
				{
					if(invItem.itemType != "NonItem")
					{
						// With a thrower, DontHitAlignedCheck returning false lets the item knock
						// an ally back without touching or damaging them.
						bool attackSomeoneAligned = true;
						
						if(thrower != null)
						{
							attackSomeoneAligned = thrower.DontHitAlignedCheck(agent);
						}
						
						if(!agent.dead)
						{
							if(attackSomeoneAligned)
								TouchMe(agent);
						}

						if(!agent.dead)
						{
							if(attackSomeoneAligned)
								agent.Damage(this);

							if(isRealItem && !invItem.noSoundOnAgentHit)
								gc.audioHandler.Play(this, "MeleeHitAgentSmall");

							// A KillerThrower hit destroys the item: an explosive explodes, and
							// anything else bursts into particles.
							if(thrower != null)
							{
								if(attackSomeoneAligned && thrower.statusEffects.hasStatusEffect("KillerThrower"))
								{
									if(!Explode())
									{
										gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
										DestroyMeFromClient();
									}
								}
							}

							// An item carrying an object knocks agents back with 12, others with
							// 6.
							if(!agent.disappeared)
							{
								if(itemObject != null)
								{
									agent.movement.KnockBackItem(go, 12f, this);
								}
								else
								{
									agent.movement.KnockBackItem(go, 6f, this);
								}

								gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
							}
						}
						else
						{
							//dead bodies can still be knocked back
							if(!agent.disappeared)
							{
								// Example: a corpse hit at speed 8 gets (8/4)*50 = 100; speed 16
								// would give 200, clamped to 150.
								agent.movement.KnockBack(go, Mathf.Clamp((rb.velocity.magnitude / 4) * 50, 0, 150), agent);
							}
						}
						
						// The hit agent's or owner's local player gets a stronger shake and two
						// freeze frames on a kill, one frame otherwise.
						if(owner != null)
						{
							if(agent.justDied)
							{
								if(agent.isPlayer > 0 && agent.localPlayer || owner.isPlayer > 0 && owner.localPlayer)
								{
									gc.ScreenShake(0.25f, 160, Vector2.zero, thrower);
									gc.FreezeFrames(2);
								}
							}
							else
							{
								if(agent.isPlayer > 0 && agent.localPlayer || owner.isPlayer > 0 && owner.localPlayer)
								{
									gc.ScreenShake(0.2f, 80, Vector2.zero, thrower);
									gc.FreezeFrames(1);
								}
							}
						}

						// Damaging the item itself runs SpecialDamage, which breaks rocks,
						// shurikens and similar items on impact.
						if(attackSomeoneAligned)
							Damage(agent);

						// Non-player agents hit by someone else's throw gain one strike against
						// the thrower; in the tutorial, a thrown rock triggers the tutorial
						// reaction instead.
						if(!agent.dontHate && agent != thrower && thrower != null)
						{
							if(agent.isPlayer == 0)
							{
								if(gc.levelType == "Tutorial")
								{
									if(itemName == "Rock")
									{
										gc.tutorial.RockedResistanceLeader(agent);
									}
								}
								else
								{
									agent.relationships.AddStrikes (thrower, 1);
								}
							}
						}

						agent.dontHate = false;
					}
				}
			}
			else if(other.collider.CompareTag("Wall"))
			{
				if(!gc.serverPlayer)
				{
					return;
				}

				//destroy things that bullets should not bounce off of
				if(go.layer == 19)
				{
					Damage(null);
				}

				if(rb.velocity.magnitude > 4f)
				{
					gc.audioHandler.Play(this, "ItemHitItem");
				}
			}
		}
	}
	
	/// <summary>
	/// Forwards to the two-argument overload as a non-client call.
	/// </summary>
	public override void Damage(PlayfieldObject damagerObject)
	{
		Damage (damagerObject, false);
	}

	/// <summary>
	/// After the base damage, items flagged for it run their special effect, and armed incendiary
	/// items explode when hit by an explosion, fire or bullet.
	/// </summary>
	public override void Damage(PlayfieldObject damagerObject, bool fromClient)
	{
		base.Damage(damagerObject, fromClient);

		if(invItem.specialDamage)
		{
			SpecialDamage(damagerObject);
		}

		if(invItem.incendiaryDamage)
		{
			if(damagerObject != null)
			{
				if(dangerous || objectSprite.flashingRepeatedly)
				{
					if(damagerObject.CompareTag("Explosion") ||
						damagerObject.CompareTag("Fire") ||
						damagerObject.CompareTag("Bullet"))
					{
						IncendiaryDamage(damagerObject);
					}
				}
			}
		}
	}

	/// <summary>
	/// Arms an item that was just thrown: clears its glow, then sets per-name hazard flags, timers
	/// and pathfinding danger volumes, and copies the sprite flags into the synced fields for
	/// clients.
	/// </summary>
	public void ThrowAsWeapon()
	{
		objectSprite.useWithItemB[0] = false;
		objectSprite.useWithItemB[1] = false;
		objectSprite.useWithItemB[2] = false;
		objectSprite.useWithItemB[3] = false;

		switch(itemName)
		{
			//trap:
			case "BearTrap":
				interactable = false;
				SetCantPickUp(true);
				objectSprite.dangerous = true;
				break;

			case "Grenade":
				// Grenades go off after 1 second when UpdateItem counts the timer down to 0; a
				// penalty of 0 with avoidInCombat off keeps the danger volume from repelling
				// fighters.
				timer = 1f;
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				dangerPenaltyAmount = 0;
				danger.avoidInCombat = false;
				objectSprite.flashingRepeatedly = true;
				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;

			case "GrenadeEMP":
				timer = 1f;
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				dangerPenaltyAmount = 0;
				danger.avoidInCombat = false;
				objectSprite.flashingRepeatedly = true;
				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;

			case "GrenadeKnocker":
				timer = 1f;
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				dangerPenaltyAmount = 0;
				danger.avoidInCombat = false;
				objectSprite.flashingRepeatedly = true;
				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;

			case "GrenadeDizzy":
				timer = 1f;
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				dangerPenaltyAmount = 0;
				danger.avoidInCombat = false;
				objectSprite.flashingRepeatedly = true;
				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;

			// Land mines have no timer; they are set off through TouchMe or incendiary damage.
			case "LandMine":
				interactable = false;
				SetCantPickUp(true);
				objectSprite.dangerous = true;
				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;

			case "BananaPeel":
				interactable = false;
				SetCantPickUp(true);
				objectSprite.dangerous = true;
				break;

			case "ParalyzerTrap":
				interactable = false;
				SetCantPickUp(true);
				objectSprite.dangerous = true;
				break;

			case "Rock":
				break;

			case "MolotovCocktail":
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				break;

			case "Shuriken":
				break;

			case "StickyMine":
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				break;

			case "TripMine":
				interactable = false;
				SetCantPickUp(true);
				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Large");
				hasDanger = true;
				break;

			case "TossItem":
				interactable = false;
				SetCantPickUp(true);
				break;
		}
		
		// These copies let clients rebuild the flags in FakeStart.
		if(objectSprite.dangerous)
		{
			dangerous = true;
		}
		
		if(objectSprite.flashingRepeatedly)
		{
			flashingRepeatedly = true;
		}
	}

	/// <summary>
	/// Item-specific effects when something damages this item; many cases end in
	/// DestroyMeFromClient so the server hears about a client-side break.
	/// </summary>
	public void SpecialDamage(PlayfieldObject damagerObject)
	{
		// Drugs or a syringe hitting an air conditioner become gas, and hitting a water pump
		// poison the pump plus its lake or each lake in its list.
		if(invItem.invItemName == "Syringe" || (invItem.itemType == "Consumable" && invItem.Categories.Contains("Drugs")))
		{
			if (damagerObject != null)
			{
				if(damagerObject.objectName == "AirConditioner")
				{
					AirConditioner airConditioner = (AirConditioner)damagerObject;
					airConditioner.CreateGas(invItem);

					gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
					DestroyMeFromClient();
				}
				else if(damagerObject.objectName == "WaterPump")
				{
					WaterPump waterPump = (WaterPump)damagerObject;
					waterPump.SpreadPoisonStart(invItem, false);

					if(waterPump.lake != null)
					{
						waterPump.lake.SpreadPoisonStart(invItem, false);
					}
					else if(waterPump.lakeList.Count > 0)
					{
						for(int i = 0; i < waterPump.lakeList.Count; i++)
						{
							waterPump.lakeList[i].SpreadPoisonStart(invItem, false);
						}
					}

					gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
					DestroyMeFromClient();
				}
			}
		}

		switch(invItem.invItemName)
		{
			case "BananaPeel":
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						// A peel trips only awake, living agents, and only when neither the peel
						// nor the agent is underwater.
						if(!agent.dead && !agent.sleeping && !underwater && !agent.underWater)
						{
							agent.Trip(this);
							gc.audioHandler.Play(agent, "Slip");

							gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
							DestroyMeFromClient();
						}
					}
				}
				break;

			case "BearTrap":
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						// Traps also catch an agent killed by the same hit, through justDied.
						if(!agent.dead || agent.justDied)
						{
							invItem.addStatusEffect(agent, owner);

							gc.audioHandler.Play(this, "BearTrapSnap");
							gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
							DestroyMeFromClient();
						}
					}
				}
				break;
			
			case "BearTrapPark":
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						if(!agent.dead || agent.justDied)
						{
							invItem.addStatusEffect(agent, owner);

							gc.audioHandler.Play(this, "BearTrapSnap");
							gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);
							DestroyMeFromClient();
						}
					}
				}
				break;

			case "Boombox":
				// Only a playing boombox breaks here (ActionsAfterDrop makes it non-pickable);
				// setting functional false also ends BoomboxPlay.
				if(cantPickUp)
				{
					functional = false;
					
					animator.enabled = false;
	
					if(stateIndicator != null)
						stateIndicator.StateIndicatorOff();

					itemImage.SetSprite(itemImage.GetSpriteIdByName("BoomboxBroken"));

					// Removes every noise whose source is named Boombox, not only noises from this
					// item.
					for(int i = 0; i < gc.noiseList.Count; i++)
					{
						if(gc.noiseList[i].playfieldObject != null)
						{
							if(gc.noiseList[i].playfieldObject.objectName == "Boombox")
							{
								gc.noiseList[i].DestroyMe();
							}
						}
					}

					StopItemAudio();
				}
				break;

			case "Flask":
				break;

			case "LandMine":
				if(damagerObject != null)
				{
					// A mine goes off here only while airborne and hit by an agent.
					if(airborne && damagerObject.playfieldObjectType == "Agent")
					{
						Explode();
					}
				}
				break;

			case "ParalyzerTrap":
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						if(!agent.dead || agent.justDied)
						{
							invItem.addStatusEffect(agent, owner);

							gc.audioHandler.Play(this, "Paralyzer");
							gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);

							if(owner != null)
							{
								// The owner gains 5 hate only if the trapped agent can see them.
								if(agent.movement.HasLOSAgent360(owner))
								{
									agent.relationships.AddRelHate(owner, 5);
								}
							}

							DestroyMeFromClient();
						}
					}
				}
				break;

			case "RagePoison":
				break;

			case "ResurrectionShampoo":
				break;

			case "Rock":
				//or it could have just hit a wall
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);

						if(agent.inhuman)
						{
							gc.spawnerMain.SpawnParticleEffect("BloodHitYellow", agent.tr.position, tr.eulerAngles.z);
						}
						else
						{
							gc.spawnerMain.SpawnParticleEffect("BloodHit", agent.tr.position, tr.eulerAngles.z);
						}

						DestroyMeFromClient();
					}
				}
				break;

			case "Shuriken":
				if(damagerObject != null)
				{
					if(damagerObject.CompareTag("Agent"))
					{
						Agent agent = (Agent)damagerObject;

						gc.audioHandler.Play(agent, "MeleeHitAgentCutSmall");

						gc.spawnerMain.SpawnParticleEffect("ObjectDestroyed", tr.position, tr.eulerAngles.z);

						if(agent.inhuman)
						{
							gc.spawnerMain.SpawnParticleEffect("BloodHitYellow", agent.tr.position, tr.eulerAngles.z);
						}
						else
						{
							gc.spawnerMain.SpawnParticleEffect("BloodHit", agent.tr.position, tr.eulerAngles.z);
						}

						DestroyMeFromClient();
					}
				}
				break;

			case "Syringe":
				break;

			case "TossItem":
			{
				// A toss item ignores hits from other items; any other damager, including null
				// from walls or UpdateItem, breaks it.
				bool ignoreDamager = true;

				if(damagerObject != null && damagerObject.CompareTag("Item"))
				{
					ignoreDamager = false;
				}

				if(ignoreDamager)
				{
					if(itemObject != null)
					{
						if(damagerObject != null && damagerObject.CompareTag("Agent"))
						{ 
							Agent agent = (Agent)damagerObject;

							if(itemObject.itemObjectStatusEffect != string.Empty && itemObject.itemObjectStatusEffect != null)
							{
								agent.statusEffects.AddStatusEffect(itemObject.itemObjectStatusEffect, thrower);
							}

							// The DizzyB roll happens only when the 20% roll fails, so it lands
							// about 0.8 × 5% = 4% of the time.
							if(gc.percentChance(20))
							{
								agent.statusEffects.AddStatusEffect("Dizzy");
							}
							else if(gc.percentChance(5))
							{
								agent.statusEffects.AddStatusEffect("DizzyB");
							}
						}

						// The carried object breaks at the item's position and ownership is
						// checked against the item's owner.
						itemObject.tr.position = tr.position;
						itemObject.DestroyMe(owner);
						gc.OwnCheck(owner, itemObject.go, "Normal", 1);

						itemObject = null;
						hasItemObject = false;
					}

					gc.spawnerMain.SpawnNoise(tr.position, 1f, this, null);

					DestroyMeFromClient();
				}
				break;
			}

			case "Whiskey":
				break;
		}
	}

	/// <summary>
	/// Stops looping audio on all clients; only Boombox has any.
	/// </summary>
	public void StopItemAudio()
	{
		if(invItem != null)
		{
			switch(invItem.invItemName)
			{
				case "Boombox":
					gc.audioHandler.StopOnClients(this, "Boombox");
					break;
			}
		}
	}
	
	/// <summary>
	/// Explosive items blow up when hit by fire, explosions or bullets; Explode keys on itemName
	/// and returns false for names without a case.
	/// </summary>
	public void IncendiaryDamage(PlayfieldObject damagerObject)
	{
		switch(invItem.invItemName)
		{
			case "Grenade":
				Explode();
				break;

			case "GrenadeEMP":
				Explode();
				break;

			case "GrenadeKnocker":
				Explode();
				break;

			case "GrenadeDizzy":
				Explode();
				break;

			case "SlaveHelmet":
				Explode();
				break;

			case "LandMine":
				Explode();
				break;
		}
	}

	/// <summary>
	/// Called by UpdateItem when the timer reaches 0.
	/// </summary>
	public void TimeRunOut()
	{
		switch(invItem.invItemName)
		{
			case "Grenade":
				Explode();
				break;

			case "GrenadeEMP":
				Explode();
				break;

			case "GrenadeKnocker":
				Explode();
				break;

			case "GrenadeDizzy":
				Explode();
				break;

			case "TimeBomb":
				Explode();
				break;
		}
	}

	/// <summary>
	/// Spawns the explosion for this item type, credits it to the owner and destroys the item;
	/// returns false with no effect for other names.
	/// </summary>
	public bool Explode()
	{
		switch(itemName)
		{
			case "Grenade":
				Explosion explosion = gc.spawnerMain.SpawnExplosion(this, tr.position, "Normal", false, -1, false, true);
				explosion.agent = owner;

				DestroyMeFromClient();
				return true;

			case "GrenadeEMP":
				Explosion explosionEMP = gc.spawnerMain.SpawnExplosion(this, tr.position, "EMP", false, -1, false, true);
				explosionEMP.agent = owner;

				DestroyMeFromClient();
				return true;

			case "GrenadeKnocker":
				Explosion explosionKnocker = gc.spawnerMain.SpawnExplosion(this, tr.position, "Knocker", false, -1, false, true);
				explosionKnocker.agent = owner;

				DestroyMeFromClient();
				return true;

			case "GrenadeDizzy":
				Explosion explosionDizzy = gc.spawnerMain.SpawnExplosion(this, tr.position, "Dizzy", false, -1, false, true);
				explosionDizzy.agent = owner;

				DestroyMeFromClient();
				return true;

			// TimeBomb is the only timed case with a "Huge" explosion, and it records this item as
			// realSource.
			case "TimeBomb":
				Explosion explosionTime = gc.spawnerMain.SpawnExplosion(this, tr.position, "Huge", false, -1, false, true);
				explosionTime.agent = owner;

				explosionTime.realSource = this;

				DestroyMeFromClient();
				return true;

			case "LandMine":
				Explosion explosionLand = null;

				// The last SpawnExplosion argument differs between server and client for land
				// mines.
				if(gc.serverPlayer)
				{
					explosionLand = gc.spawnerMain.SpawnExplosion(this, tr.position, "Normal", false, -1, false, true);
				}
				else
				{
					explosionLand = gc.spawnerMain.SpawnExplosion(this, tr.position, "Normal", false, -1, false, false);
				}

				explosionLand.agent = owner;
				explosionLand.realSource = this;

				DestroyMeFromClient();
				return true;
		}

		return false;
	}

	/// <summary>
	/// Records the agent who caused a hit for two seconds; a later call with another agent is not
	/// cleared by this earlier one. Example: A at t=0 and B at t=1 leaves B set at t=2 and clears B
	/// at t=3.
	/// </summary>
	public IEnumerator	HitCauserCoroutine(Agent causerAgent)
	{
		hitCauser = causerAgent;

		yield return new WaitForSeconds(2);

		if(hitCauser == causerAgent)
			hitCauser = null;
	}

	/// <summary>
	/// Keeps cantPickUp and the four useWithItemB glow flags together; when gc.objectGlowDisabled
	/// is set, unlocking leaves the flags off.
	/// </summary>
	public void	SetCantPickUp(bool type)
	{
		cantPickUp = type;

		if(type)
		{
			//turn off useWithItem
			objectSprite.useWithItemB[0] = false;
			objectSprite.useWithItemB[1] = false;
			objectSprite.useWithItemB[2] = false;
			objectSprite.useWithItemB[3] = false;
		}
		else
		{
			if(!gc.objectGlowDisabled)
			{
				//turn back on useWithItem
				objectSprite.useWithItemB[0] = true;
				objectSprite.useWithItemB[1] = true;
				objectSprite.useWithItemB[2] = true;
				objectSprite.useWithItemB[3] = true;
			}
		}
	}

	/// <summary>
	/// While functional, spawns a distraction noise of radius 3 once per second.
	/// </summary>
	public IEnumerator BoomboxPlay()
	{
		float noiseTimer = 1f;

		while(functional)
		{
			noiseTimer -= Time.deltaTime;

			if(noiseTimer <= 0f)
			{
				Noise noise = gc.spawnerMain.SpawnNoise(tr.position, 3f, this, null);
				noise.distraction = true;
				noiseTimer = 1f;
			}

			yield return null;
		}
	}

	/// <summary>
	/// Contact handler for armed hazards; does nothing unless dangerous is set or gc.cinematic is
	/// on.
	/// </summary>
	public void TouchMe(PlayfieldObject playfieldObject)
	{
		if(dangerous)
		{
			if(!gc.cinematic)
			{
				switch(invItem.invItemName)
				{
					case "BananaPeel":
						// Peels and traps trigger only when resting and non-pickable, which
						// ThrowAsWeapon sets when they are deployed.
						if(!airborne && cantPickUp)
						{
							if(playfieldObject.playfieldObjectType == "Agent" || playfieldObject.playfieldObjectType == "Item")
							{
								Damage(playfieldObject);
							}
						}
						break;

					case "BearTrap":
						if(!airborne && cantPickUp)
						{
							if(playfieldObject.playfieldObjectType == "Agent")
							{
								// The agent is damaged first, then Damage on this item runs
								// SpecialDamage, which applies the status effect and destroys the
								// trap.
								playfieldObject.Damage(this);
								Damage(playfieldObject);
							}
						}
						break;

					case "BearTrapPark":
						if(!airborne && cantPickUp)
						{
							if(playfieldObject.playfieldObjectType == "Agent")
							{
								playfieldObject.Damage(this);
								Damage(playfieldObject);
							}
						}
						break;
					
					// Mines skip the cantPickUp check and go off for both agents and items.
					case "LandMine":
						if(!airborne)
						{
							if(playfieldObject.playfieldObjectType == "Agent" || playfieldObject.playfieldObjectType == "Item")
							{
								Explode();
							}
						}
						break;
					
					case "ParalyzerTrap":
						if(!airborne && cantPickUp)
						{
							if(playfieldObject.playfieldObjectType == "Agent")
							{
								playfieldObject.Damage(this);
								Damage(playfieldObject);
							}
						}
						break;
				}
			}
		}
	}

	/// <summary>
	/// On a client, asks the server by network id to destroy its copy, then destroys the local copy
	/// as well.
	/// </summary>
	public void DestroyMeFromClient()
	{
		if(!gc.serverPlayer)
		{
			Debug.Log("CmdDestroyItemFromClient " + this);
			gc.playerAgent.objectMult.CallCmdDestroyItemFromClient(objectNetID);
		}

		DestroyMe();
	}

	/// <summary>
	/// Zeroes velocity, then starts the cleanup coroutine only while the object is active, since
	/// Unity cannot start coroutines on an inactive object.
	/// </summary>
	public override void DestroyMe()
	{
		rb.velocity = Vector2.zero;

		if(go.activeSelf)
		{
			StartCoroutine("DestroyMe2");
		}
	}

	/// <summary>
	/// Cleanup before pooling: stops effects, briefly flashes items lost rather than picked up,
	/// updates quests, respawns keys, and clears hitbox lists and hazard flags.
	/// </summary>
	public IEnumerator	DestroyMe2()
	{
		SetupDestroyStuff(true);

		animator.enabled = false;
		itemImageRealTransform.localPosition = Vector3.zero;
		StopItemAudio();

		if(stateIndicator != null)
			stateIndicator.StateIndicatorOff();

		itemHitbox.transform.localScale = Vector3.one;

		// The 0.05-second flash plays only for real items that were destroyed, not picked up or
		// dropped into a hole.
		if(!pickingUp && !fellInHole && CompareTag("Wreckage") == false)
		{
			objectSprite.Flash();
			yield return new WaitForSeconds(0.05f);
		}

		// For each main quest targeting this item's name, the quest fails unless some player still
		// holds an item with that name.
		if(invItem.questItem && gc.serverPlayer)
		{
			foreach(Quest quest in gc.quests.mainQuestList)
			{
				if(invItem.invItemName == quest.questTargetName1)
				{
					bool makeQuestItemMissingMessage = true;

					for(int i = 0; i < gc.playerAgentList.Count; i++)
					{
						if(gc.playerAgentList[i].inventory.FindItem(invItem.invItemName) != null)
						{
							makeQuestItemMissingMessage = false;
						}
					}

					// Bomb-finding quests never fail here; a lost or destroyed bomb counts against
					// its owning player's index, or index 0 when no player owns it.
					if(quest.questType == "FindBombs")
					{
						if(makeQuestItemMissingMessage || !pickingUp)
						{
							bool blew = false;
							if(owner != null && owner.isPlayer > 0)
							{
								quest.itemsDestroyed[owner.isPlayer - 1]++;
								blew = true;
							}

							if(!blew)
							{
								quest.itemsDestroyed[0]++;
							}
						}

						makeQuestItemMissingMessage = false;
					}

					if(makeQuestItemMissingMessage)
					{
						gc.quests.SetQuestProgress(quest, "Failed", "FailLostItem");
						gc.quests.StartCoroutine(gc.quests.QuestUpdateBig(quest, "Failed"));
					}
				}
			}
		}

		// Keys, key cards and safe combinations are never lost: a copy spawns next to the closest
		// living, non-ghost player, or the first player when none qualifies.
		if(gc.serverPlayer && !pickingUp && !destroyedForReal && gc.loadComplete)
		{
			//keys can't be lost, so they come back near the closest living player
			if(invItem.invItemName == "Key" || invItem.invItemName == "KeyCard" || invItem.invItemName == "SafeCombination")
			{
				float minDistance = 1000000f;
				Agent correctlocationAgent = gc.playerAgent;

				for(int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if(Vector2.Distance(gc.playerAgentList[i].tr.position, tr.position) < minDistance && !gc.playerAgentList[i].dead && !gc.playerAgentList[i].ghost)
					{
						correctlocationAgent = gc.playerAgentList[i];
						minDistance = Vector2.Distance(correctlocationAgent.tr.position, tr.position);
					}
				}

				Item newItem = gc.spawnerMain.SpawnItem(gc.tileInfo.FindLocationNearLocation(correctlocationAgent.tr.position, correctlocationAgent, 0.32f, 0.96f, true, false), invItem);
				newItem.SetCantPickUp(false);

				gc.spawnerMain.SpawnParticleEffect("Spawn", newItem.tr.position, 0f);
				gc.audioHandler.Play(newItem, "Spawn");
			}
		}

		// Removes the entry added by ThrowAsWeapon or ActionsAfterDrop.
		if(makeObjectsHaveColliders)
		{
			gc.objectModifyEnvironmentList.Remove(this);
		}

		itemImage.GetComponent<Renderer>().sharedMaterial = gc.spawnerMain.itemsMaterial;

		if(itemHitbox != null)
		{
			itemHitbox.objectList.Clear();
		}

		if(itemHitboxStay != null)
		{
			itemHitboxStay.objectList.Clear();
		}

		flashingRepeatedly = false;
		dangerous = false;

		base.DestroyMe();
	}

	/// <summary>
	/// Shared by DestroyMe2 and FallInHole: dims the light to alpha 96, disables both colliders and
	/// ends any attached particles and fire; FallInHole passes false so forces can still move the
	/// body.
	/// </summary>
	public void SetupDestroyStuff(bool makeKinematic)
	{
		if(hasLightTemp)
		{
			Color32 tempColor = (Color32)lightTemp.fancyLight.Color;
			lightTemp.fancyLight.Color = new Color32(tempColor.r, tempColor.g, tempColor.b, 96);
		}

		itemCollider.enabled = false;
		objectSprite.itemHitbox.enabled = false;
		
		rb.isKinematic = makeKinematic;

		if(attachedParticleEffect != null)
		{
			attachedParticleEffect.GetComponent<ParticleSystem>().Stop();
		}

		if(fire != null)
		{
			if(!fire.destroying)
			{
				// The fire is moved under the fires container before ending, so it isn't carried
				// along when this object is pooled.
				fire.tr.SetParent(gc.firesNest.transform);
				fire.timeLeft = 0;
				fire.DestroyMe();
			}
		}
	}

	/// <summary>
	/// Destroys the item one second later unless destruction has already started.
	/// </summary>
	public IEnumerator	DestroyInSecond()
	{
		yield return new WaitForSeconds(1);

		if(!destroying)
			DestroyMe();
	}

	/// <summary>
	/// Sets the light's alpha starting from 96, lowering it near other lit items, dead bodies and
	/// ambient lights; the cheap box tests against 3.2 or 12 units run before exact distances.
	/// </summary>
	private void SetLightBrightness()
	{
		if(onCamera)
		{
			Color32 myColor = (Color32)lightTemp.fancyLight.Color;
			myColor = new Color32(myColor.r, myColor.g, myColor.b, 96);

			int tempAlpha = myColor.a;

			//lower the brightness if another item light is close enough to me
			List<Item> tempItems = gc.itemList;
			for(int i = 0; i < tempItems.Count; i++)
			{
				Item tempItem = tempItems[i];

				if(tempItem.itemID != itemID)
				{
					// An on-camera item closer than 1.28 brings the alpha down to clamp(96/1.2,
					// 20, 100) = 80.
					if(tempItem.onCamera
						&& curPosition.x - 3.2f < tempItem.curPosition.x 
						&& curPosition.x + 3.2f > tempItem.curPosition.x
						&& curPosition.y - 3.2f < tempItem.curPosition.y
						&& curPosition.y + 3.2f > tempItem.curPosition.y
						&& Vector2.Distance(curPosition, tempItem.curPosition) < 1.28f)
					{
						tempAlpha = (int)(Mathf.Clamp(myColor.a / 1.2f, 20f, 100f));
						myColor = (Color32)lightTemp.fancyLight.Color;
					}
				}
			}

			//check dead agents close by
			List<Agent> tempAgents = gc.activeBrainAgentList;
			for(int i = 0; i < tempAgents.Count; i++)
			{
				Agent tempAgent = tempAgents[i];

				if(tempAgent.dead && tempAgent.onCamera
				   && curPosition.x - 3.2f < tempAgent.curPosX 
				   && curPosition.x + 3.2f > tempAgent.curPosX
				   && curPosition.y - 3.2f < tempAgent.curPosY
				   && curPosition.y + 3.2f > tempAgent.curPosY)
				{
					float distanceBetweenAgents = Vector2.Distance(curPosition, tempAgent.curPosLateUpdate);

					if(distanceBetweenAgents < 2f)
					{
						// Distance is measured to a point 0.28 below the body. Example: 0.5 units
						// gives 50, |50 - 100| = 50, so an alpha of 96 becomes 46 (never under
						// 20).
						Vector2 closestPointOnAgent = new Vector3(tempAgent.curPosX, tempAgent.curPosY - 0.28f);
						
						float distanceBetweenBodyAndItem = Vector2.Distance(curPosition, closestPointOnAgent);

						if(hasLightTemp)
						{
							myColor = (Color32)lightTemp.fancyLight.Color;
						}

						float distance = Mathf.Clamp(distanceBetweenBodyAndItem * 100, 20f, 100f);

						distance = Mathf.Clamp(tempAlpha - Mathf.Abs(distance - 100f), 20f, 100f);
						tempAlpha = (int)distance;

						if(hasLightTemp)
						{
							myColor = (Color32)lightTemp.fancyLight.Color;
						}
					}
				}
			}

			//check ambient lights close by
			List<LightReal> tempLightReals = gc.lightRealsAmbientList;
			for(int i = 0; i < tempLightReals.Count; i++)
			{
				LightReal tempLightReal = tempLightReals[i];

				if(curPosition.x - 12f < tempLightReal.curPosX
				   && curPosition.x + 12f > tempLightReal.curPosX
				   && curPosition.y - 12f < tempLightReal.curPosY
				   && curPosition.y + 12f > tempLightReal.curPosY)
				{
					float distanceToLight = Vector2.Distance(curPosition, tempLightReal.curPosition);

					if(distanceToLight < 12f)
					{
						float lightAlpha = 0f;

						// Lights scaled 6 fade over 2.4 units, others over 4.8. Example with an
						// unscaled light 1 unit away: 20, |20 - 96| = 76, so 96 becomes 20; at 4.8
						// units or more there is no reduction.
						if(tempLightReal.tr.localScale.x == 6f)
						{
							lightAlpha = Mathf.Clamp(distanceToLight / 2.5f * 100f, 0f, 96f);
						}
						else
						{
							lightAlpha = Mathf.Clamp(distanceToLight / 5f * 100f, 0f, 96f);
						}

						lightAlpha = Mathf.Clamp(tempAlpha - Mathf.Abs(lightAlpha - 96f), 0f, 96f);
						tempAlpha = (int)lightAlpha;
					}
				}
			}

			// The light is rewritten, with alphaChanged flagged, only when the alpha differs from
			// the last one applied.
			if(oldLightAlpha != tempAlpha)
			{
				lightTemp.fancyLight.alphaChanged = true;
				oldLightAlpha = tempAlpha;
				lightTemp.fancyLight.Color = new Color32(myColor.r, myColor.g, myColor.b, (byte)tempAlpha);
			}
		}
	}

	/// <summary>
	/// Starts draining invItemCount toward 1.
	/// </summary>
	public void RechargeItem()
	{
		StartCoroutine(RechargeItem2());
	}

	/// <summary>
	/// Removes one from the count per second, marking the inventory slots dirty first, until it
	/// reaches 1 or the item is picked up or destroyed. Example: a count of 4 reaches 1 after three
	/// seconds.
	/// </summary>
	private IEnumerator RechargeItem2()
	{
		do
		{
			if(invItem.invItemCount > 1)
			{
				yield return new WaitForSeconds(1);

				if(invItem.invItemCount > 1 && pickingUp == false && destroyedForReal == false)
				{
					gc.mainGUI.invInterface.DirtySlots();
					invItem.invItemCount -= 1;
				}
			}
		}
		while(invItem.invItemCount > 1 && (pickingUp == false && destroyedForReal == false));
	}

	/// <summary>
	/// Drops the item into a hole: the server tells clients, nudges the body inward, plays the fall
	/// animation and spills important contents of a carried object.
	/// </summary>
	public void FallInHole(Hole myHole)
	{
		if(gc.multiplayerMode)
		{
			if(gc.serverPlayer)
			{
				objectMultItem.CallRpcFallInHole();
			}
		}

		// fellInHole stops the timer in UpdateItem, skips the destroy flash and keeps
		// DetermineIfOnList from listing the item.
		fellInHole = true;
		
		if(gc.serverPlayer)
		{
			StartCoroutine(TemporarilyStopBeforeFalling(myHole));
		}
		
		SetupDestroyStuff(false);
		animator.enabled = true;
		animator.Play("ItemFall", 0, 0f);

		//important contents of a dropped object shouldn't be lost
		if(itemObject != null && gc.serverPlayer && itemObject.objectInvDatabase != null)
		{
			for(int i1 = 0; i1 < itemObject.objectInvDatabase.InvItemList.Count; i1++)
			{
				InvItem tempInvItem = itemObject.objectInvDatabase.InvItemList[i1];

				if(tempInvItem.invItemName == "Key" || tempInvItem.invItemName == "KeyCard" || tempInvItem.invItemName == "SafeCombination" || tempInvItem.questItem)
				{
					gc.spawnerMain.SpillItem(tr.position, tempInvItem);
				}
			}
		}
		
		// Non-pickable items get the smaller fall sound.
		if(cantPickUp)
		{
			gc.audioHandler.Play(this, "ItemFallInHoleSmall");
		}
		else
		{
			gc.audioHandler.Play(this, "ItemFallInHole");
		}
	}
	
	/// <summary>
	/// Halts the body for one frame with drag 100, restores its drag, then pushes it inward from
	/// whichever edge band it sits in: down with 200 from the top, up with 20 from the bottom,
	/// sideways with 50.
	/// </summary>
	public IEnumerator TemporarilyStopBeforeFalling(PlayfieldObject myHole)
	{
		float realDrag = rb.drag;
		rb.drag = 100;

		yield return null;

		rb.drag = realDrag;

		Vector2 targetPos = new Vector2(0, 0);
		
		// Example: a hole 0.64 tall centred at y 0 gives a top threshold of 0.32 - 0.16 = 0.16, so
		// an item at y 0.2 is pushed down.
		if(tr.position.y > myHole.tr.position.y + (myHole.GetComponent<BoxCollider2D>().size.y / 2 - 0.16f))
		{
			targetPos -= (Vector2)Vector3.up;
			rb.AddForce(targetPos.normalized * 200);
		}
		else if(tr.position.y < myHole.tr.position.y - (myHole.GetComponent<BoxCollider2D>().size.y / 2 - 0.16f))
		{
			targetPos += (Vector2)Vector3.up;

			rb.AddForce(targetPos.normalized * 20);
		}
		else if(tr.position.x > myHole.tr.position.x + (myHole.GetComponent<BoxCollider2D>().size.x / 2 - 0.32f))
		{
			targetPos -= (Vector2)Vector3.right;

			rb.AddForce(targetPos.normalized * 50);
		}
		else if(tr.position.x < myHole.tr.position.x - (myHole.GetComponent<BoxCollider2D>().size.x / 2 - 0.32f))
		{
			targetPos += (Vector2)Vector3.right;

			rb.AddForce(targetPos.normalized * 50);
		}
	}

	/// <summary>
	/// Runs when a Boombox or TimeBomb is dropped; other names only have their sprite flags copied
	/// to the synced fields.
	/// </summary>
	public void ActionsAfterDrop()
	{
		switch(itemName)
		{
			case "Boombox":
				// Boombox playback runs on every peer; only the server locks pickup and makes
				// noise.
				clientActionsAfterDrop = true;
				
				gc.audioHandler.Play(this, "Boombox");
				
				gc.spawnerMain.SpawnStateIndicator(this, "MusicNotes");
				
				animator.enabled = true;
	
				if(gc.serverPlayer)
				{
					SetCantPickUp(true);
					StartCoroutine(BoomboxPlay());
				}
				break;
				
			case "TimeBomb":

				// Ten-second fuse; the clock display starts at 10, and the method named
				// TimeCountdown is invoked once per second.
				timer = 10;

				SetCantPickUp(true);

				danger = gc.spawnerMain.SpawnDanger(this, "Major", "Huge");
				hasDanger = true;

				dangerPenaltyAmount = 100000;

				objectSprite.flashingRepeatedly = true;

				timeCountdownClock = (int)timer;
				InvokeRepeating("TimeCountdown", 0.01f, 1f);

				makeObjectsHaveColliders = true;
				gc.objectModifyEnvironmentList.Add(this);
				break;
		}
		
		if(objectSprite.dangerous)
		{
			dangerous = true;
		}
		
		if(objectSprite.flashingRepeatedly)
		{
			flashingRepeatedly = true;
		}
	}

	/// <summary>
	/// Per-frame update: refreshes tile data on movement and picks one motion branch
	/// (carried-object break, wreckage freeze, settle or airborne), then handles the danger
	/// penalty, light, fuse timer and sprite and shadow placement.
	/// </summary>
	public void UpdateItem()
	{
		if(!gc.loadComplete)
			return;

		curPosition = (Vector2)tr.position;

		if(curPosition != previousPosTileDataCheck)
		{
			previousPosTileDataCheck = curPosition;

			curTileData = gc.tileInfo.GetTileData(curPosition);
			curTileDataLower = gc.tileInfo.GetTileData(new Vector3(curPosition.x, curPosition.y - 0.2f));
		}

		itemImage.transform.rotation = Quaternion.identity;

		float speed = rb.velocity.magnitude;

		if(hasItemObject)
		{
			// An item carrying an object breaks it through SpecialDamage(null) once the server
			// sees it slow to speed 8, or at once on clients, unless it is over a hole.
			if((gc.serverPlayer && speed <= 8f && !overHole) || (!gc.serverPlayer && !overHole))
			{
				SpecialDamage(null);
			}
		}
		else if(speed <= 0 &&
			isWreckage == true &&
			go.isStatic == false &&
			turnedIntoWreckage2 == false && !underwater)
		{
			// Motionless wreckage becomes a flat wreckage2 sprite with the same image and burnt
			// tint, and this object is dropped from the registries and recycled.
			GameObject tempGO = ObjectPoolExtensions.Spawn(gc.spawnerMain.wreckage2Prefab, itemImageReal.transform.position, tr.rotation);
			tk2dSprite wreckage2Sprite = tempGO.GetComponent<tk2dSprite>();

			wreckage2Sprite.SetSprite(itemImageReal.spriteId);
			tempGO.transform.parent = gc.wreckageNest.transform;

			gc.wreckageList2.Add(tempGO);

			if(burnt)
			{
				wreckage2Sprite.color = gc.burntColor;
			}

			gc.playfieldObjectDic.Remove(UID);

			gc.wreckageList.Remove(this);

			turnedIntoWreckage2 = true;

			ObjectPoolExtensions.Recycle(this.go);
		}
		else if((gc.serverPlayer && speed <= 4f) || (!gc.serverPlayer && !airborne))
		{
			//if we left an airborne mode, get the layer back reset
			if(airborne)
			{
				airborne = false;
			}

			wasAirborne = true;

			beingThrown = false;

			//you want a thrown item to maintain its layer until it stops moving
			if((isRealItem && go.layer != 18) || (isWreckage && go.layer != 16))
			{
				if(isRealItem)
				{
					if(isFactoryItem)
					{
						go.layer = 21;
					}
					else
					{
						go.layer = 18;
					}

					if(!cantPickUp)
					{
						SetCantPickUp(false);
					}
				}
				else if(isWreckage)
					go.layer = 16;

				SetCanHitOwner();

				thrower = null;
				throwerReal = null;

				itemHitbox.objectList.Clear();
				rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
			}

			// At 0.5 or below the item counts as resting: the spill source is cleared, and
			// wreckage and client copies turn their physics collider off.
			if(speed <= 0.5f)
			{
				source = null;

				if(justSpilled)
				{
					justSpilled = false;
				}

				if(isRealItem == false)
				{
					if(itemCollider.enabled == true)
					{
						itemCollider.enabled = false;
						itemHitboxCollider.enabled = false;
					}
				}

				if(!gc.serverPlayer)
				{
					itemCollider.enabled = false;
				}
			}
			else
			{
				if(!gc.serverPlayer)
				{
					itemCollider.enabled = true;
				}
			}
		}
		else if((gc.serverPlayer && speed > 4f && beingThrown) || (!gc.serverPlayer && airborne))
		{
			if(airborne == false)
			{
				airborne = true;
			}

			//just check it only changes the object once
			if(go.layer != 19)
			{
				go.layer = 19;

				rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
			}

			if(!gc.serverPlayer)
			{
				itemCollider.enabled = true;
			}
		}

		//handle danger volumes
		if(speed < 0.5f && dangerPenalty == false && hasDanger == true)
		{
			danger.GetComponent<GraphUpdateScene>().penaltyDelta = dangerPenaltyAmount;
			danger.GetComponent<GraphUpdateScene>().Apply();
			dangerPenalty = true;
		}
		else if(speed >= 0.5f && dangerPenalty == true && hasDanger == true)
		{
			danger.GetComponent<GraphUpdateScene>().penaltyDelta = 0;
			danger.GetComponent<GraphUpdateScene>().Apply();
			gc.tileInfo.RefreshPenalties(danger.tr.position);
			dangerPenalty = false;
		}

		if(isRealItem)
		{
			if(hasLightTemp)
			{
				bool updateLights = false;

				// Lights update only within 13.44 units of some player.
				if(Vector2.Distance(curPosition, gc.playerAgent.curPosLateUpdate) < 13.44f)
				{
					updateLights = true;
				}

				if(gc.coopMode || gc.fourPlayerMode)
				{   
					if(!updateLights)
					{
						if(Vector2.Distance(curPosition, gc.playerAgent2.curPosLateUpdate) < 13.44f)
						{
							updateLights = true;
						}
						
						if(gc.fourPlayerMode)
						{
							if(Vector2.Distance(curPosition, gc.playerAgent3.curPosLateUpdate) < 13.44f)
							{
								updateLights = true;
							}
							
							if(Vector2.Distance(curPosition, gc.playerAgent4.curPosLateUpdate) < 13.44f)
							{
								updateLights = true;
							}
						}
					}
				}

				//make sure we are in range of a player first
				if(updateLights)
				{
					SetLightBrightness();
				}
			}

			if(recentlyKnockedBack > 0)
			{
				recentlyKnockedBack -= Time.deltaTime;
			}
		}

		//timed explosives
		if(timer > 0 && !fellInHole && !gc.cinematic)
		{
			timer -= Time.deltaTime;

			if(timer <= 0f)
			{
				TimeRunOut();
			}
		}

		timeSinceSpawn += Time.deltaTime;
		
		if(go.layer == 19 && throwerReal != null)
		{
			// A thrown item spins each frame by speed × 20 degrees plus 270.
			spriteTr.rotation = Quaternion.Euler(0, 0, spriteTr.eulerAngles.z + (speed * 20) + 270);
		}
		else
		{
			spriteTr.rotation = Quaternion.Euler(0, 0, 0);
		}

		shadowTr.rotation = Quaternion.Euler(0, 0, 0);
		// The shadow stays unrotated below the item, offset by shadowOffset × 0.04.
		shadowTr.position = new Vector3(curPosition.x, curPosition.y + originalShadowPos + (invItem.shadowOffset * 0.04f), tr.position.z);
	}

	/// <summary>
	/// Entry without the southern-edge float.
	/// </summary>
	public void EnterWater()
	{
		EnterWater(false);
	}

	/// <summary>
	/// Marks the item underwater, picks a fall-in or float animation, hides the shadow and enables
	/// the depth mask; a deployed banana peel is disarmed and becomes pickable again.
	/// </summary>
	public void EnterWater(bool comingFromSouth)
	{
		underwater = true;

		if(wasAirborne && comingFromSouth == false)
		{
			animator.enabled = true;
			animator.Play("ItemFallInWater", -1, 0f);
			shadowGO.SetActive(false);
			depthMask.SetActive(true);
		}
		else
		{
			animator.enabled = true;

			if(comingFromSouth)
			{
				// From the south the float starts at phase 0; otherwise from a random phase.
				animator.Play("ItemFloat", -1, 0f);
			}
			else
			{
				animator.Play("ItemFloat", 0, UnityEngine.Random.Range(0f, 1f));
			}

			shadowGO.SetActive(false);
			depthMask.SetActive(true);
		}

		gc.audioHandler.Play(this, "JumpIntoWater");

		switch(itemName)
		{
			case "BananaPeel":
				if(!interactable)
				{
					objectSprite.useWithItemB[0] = true;
					objectSprite.useWithItemB[1] = true;
					objectSprite.useWithItemB[2] = true;
					objectSprite.useWithItemB[3] = true;
					interactable = true;
					SetCantPickUp(false);
					objectSprite.dangerous = false;
					dangerous = false;
				}
				break;
		}
	}

	/// <summary>
	/// Holds cantExitWater true for 0.1 seconds.
	/// </summary>
	private IEnumerator CantExitWater()
	{
		cantExitWater = true;

		yield return new WaitForSeconds(0.1f);

		cantExitWater = false;
	}

	//called from update, so no coroutine
	public void ExitWater()
	{
		// Puts the real sprite back at its rest offset, which the float animation had moved.
		underwater = false;

		animator.enabled = false;
		itemImageRealTransform.localPosition = Vector3.zero;
		shadowGO.SetActive(true);
		depthMask.SetActive(false);
	}

	/// <summary>
	/// Moves the item by myAmount, then again on the next frame. Example: 0.2 moves it 0.4 in
	/// total.
	/// </summary>
	private IEnumerator ModifyYInWater(float myAmount)
	{
		tr.position = new Vector3(tr.position.x, tr.position.y + myAmount, tr.position.z);

		yield return null;

		tr.position = new Vector3(tr.position.x, tr.position.y + myAmount, tr.position.z);
	}

	/// <summary>
	/// Sets onCamera and reports whether the item is inside any player's view, checking players 2
	/// to 4 only in co-op or four-player modes, and player 4 only outside three-player sessions.
	/// </summary>
	public bool ItemOnCamera()
	{
		if((!gc.coopMode && !gc.fourPlayerMode) || gc.splitScreen)
		{
			// Single-player and split-screen use a world-space box: the camera within 13 units
			// horizontally and 8 vertically.
			float viewX = 13f;
			float viewY = 8f;

			Vector2 cameraPos = gc.playerAgent.agentCamera.curPosition;

			if(cameraPos.x > curPosition.x - viewX && cameraPos.x < curPosition.x + viewX
				&& cameraPos.y > curPosition.y - viewY && cameraPos.y < curPosition.y + viewY)
			{
				onCamera = true;
				return true;
			}
			else if(gc.coopMode || gc.fourPlayerMode)
			{
				cameraPos = gc.playerAgent2.agentCamera.curPosition;

				if(cameraPos.x > curPosition.x - viewX && cameraPos.x < curPosition.x + viewX
					&& cameraPos.y > curPosition.y - viewY && cameraPos.y < curPosition.y + viewY)
				{
					onCamera = true;
					return true;
				}
				else if(gc.fourPlayerMode)
				{
					cameraPos = gc.playerAgent3.agentCamera.curPosition;
					
					if(cameraPos.x > curPosition.x - viewX && cameraPos.x < curPosition.x + viewX
					   && cameraPos.y > curPosition.y - viewY && cameraPos.y < curPosition.y + viewY)
					{
						onCamera = true;
						return true;
					}
					else if(!gc.sessionDataBig.threePlayer)
					{
						cameraPos = gc.playerAgent4.agentCamera.curPosition;
						
						if(cameraPos.x > curPosition.x - viewX && cameraPos.x < curPosition.x + viewX
						   && cameraPos.y > curPosition.y - viewY && cameraPos.y < curPosition.y + viewY)
						{
							onCamera = true;
							return true;
						}
					}
				}
			}
		}
		else
		{
			// Shared-screen co-op tests the viewport with a 0.1 margin on each side.
			Vector2 screenPoint = gc.playerAgent.agentCamera.originalCamera.WorldToViewportPoint(curPosition);
			
			if((screenPoint.x > -0.1f) && (screenPoint.x < 1.1f) && (screenPoint.y > -0.1f) && (screenPoint.y < 1.1f))
			{
				onCamera = true;
				return true;
			}
			else if(gc.coopMode || gc.fourPlayerMode)
			{
				screenPoint = gc.playerAgent2.agentCamera.originalCamera.WorldToViewportPoint(curPosition);

				if((screenPoint.x > -0.1f) && (screenPoint.x < 1.1f) && (screenPoint.y > -0.1f) && (screenPoint.y < 1.1f))
				{
					onCamera = true;
					return true;
				}
				else if(gc.fourPlayerMode)
				{
					screenPoint = gc.playerAgent3.agentCamera.originalCamera.WorldToViewportPoint(curPosition);
					
					if((screenPoint.x > -0.1f) && (screenPoint.x < 1.1f) && (screenPoint.y > -0.1f) && (screenPoint.y < 1.1f))
					{
						onCamera = true;
						return true;
					}
					else if(!gc.sessionDataBig.threePlayer)
					{
						screenPoint = gc.playerAgent4.agentCamera.originalCamera.WorldToViewportPoint(curPosition);
						
						if((screenPoint.x > -0.1f) && (screenPoint.x < 1.1f) && (screenPoint.y > -0.1f) && (screenPoint.y < 1.1f))
						{
							onCamera = true;
							return true;
						}
					}
				}
			}
		}

		onCamera = false;

		return false;
	}

	/// <summary>
	/// Reacts to the tile under the item (ice physics, incinerator, water entry and exit, holes for
	/// wreckage); the else-if chain allows one reaction per call, and an airborne item only leaves
	/// water. It then sets the draw depth.
	/// </summary>
	public void ItemLateUpdate()
	{
		if(airborne)
		{
			if(underwater)
			{
				ExitWater();
			}
		}
		else if(curTileData.ice && !onIce)
		{
			onIce = true;
			movement.SetPhysics("Ice");
		}
		else if(!curTileData.ice && onIce)
		{
			onIce = false;
			movement.SetPhysics("Normal");
		}
		else if(curTileData.incinerator)
		{
			//run this only on the server
			if(gc.serverPlayer && pickingUp == false && destroyedForReal == false)
			{
				if(invItem.invItemName == "Key" || invItem.invItemName == "KeyCard" || invItem.invItemName == "SafeCombination" || invItem.questItem)
				{
					//move it near the closest living player
					float minDistance = 1000000f;
					Agent correctlocationAgent = gc.playerAgent;

					for(int i = 0; i < gc.playerAgentList.Count; i++)
					{
						if(Vector2.Distance(gc.playerAgentList[i].tr.position, curPosition) < minDistance && !gc.playerAgentList[i].dead && !gc.playerAgentList[i].ghost)
						{
							correctlocationAgent = gc.playerAgentList[i];
							minDistance = Vector2.Distance(correctlocationAgent.tr.position, curPosition);
						}
					}

					tr.position = gc.tileInfo.FindLocationNearLocation(correctlocationAgent.tr.position, correctlocationAgent, 0.32f, 0.96f, true, false);
					curPosition = tr.position;

					curTileData = gc.tileInfo.GetTileData(curPosition);
					rb.velocity = Vector2.zero;

					SetCantPickUp(false);

					gc.spawnerMain.SpawnParticleEffect("Spawn", curPosition, 0);
					gc.audioHandler.Play(this, "Spawn");
				}
			}
		}
		else if(underwater && curTileData.water && !curTileDataLower.water)
		{
			//transition to the other side
			ExitWater();
			StartCoroutine(ModifyYInWater(-0.2f));
		}
		else if(!underwater && curTileData.water && !curTileDataLower.water)
		{
			EnterWater(true);
			StartCoroutine(ModifyYInWater(0.2f));
		}
		else if(curTileData.water && !underwater)
		{
			EnterWater();
		}
		else if(!curTileData.water && underwater)
		{
			ExitWater();
		}
		else if(isWreckage)
		{
			// Wreckage on a hole or conveyor belt is destroyed.
			if(curTileData.hole || curTileData.conveyorBelt)
			{
				DestroyMe();
			}
		}

		if(!isWreckage || isGiblet)
		{
			Vector3 itemImagePos = Vector3.zero;
			float modifierY = 1f;

			if(airborne)
			{
				// Depth follows y at 1/1000 per unit. Example: resting at y 10 gives -2 + 10.16 ×
				// 0.001 = -1.98984.
				itemImagePos = new Vector3(curPosition.x, curPosition.y + 0.08f, -2f + (curPosition.y - 1.28f) * 100 / 100000);
			}
			else if(underwater)
			{
				itemImagePos = new Vector3(curPosition.x, curPosition.y + 0.08f, -2f + (curPosition.y - (0.08f * modifierY)) * 100 / 100000);
			}
			else
			{
				itemImagePos = new Vector3(curPosition.x, curPosition.y + 0.08f, -2f + (curPosition.y + (0.16f * modifierY)) * 100 / 100000);
			}

			itemImage.transform.position = itemImagePos;
		}

		wasAirborne = false;
	}

	/// <summary>
	/// Setters of the synced fields call SetSyncVar with a distinct single-bit mask so the change
	/// is marked dirty and sent to clients; assign through them on the server.
	/// </summary>
	public bool Networkairborne
	{
		get
		{
			return this.airborne;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.airborne, 262144U);
		}
	}

	public string NetworkfirstContents
	{
		get
		{
			return this.firstContents;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.firstContents, 16384U);
		}
	}

	public int NetworkitemCount
	{
		get
		{
			return this.itemCount;
		}
		[param: In]
		set
		{
			base.SetSyncVar<int>(value, ref this.itemCount, 8192U);
		}
	}

	public string NetworkitemName
	{
		get
		{
			return this.itemName;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.itemName, 2048U);
		}
	}

	public bool NetworkjustSpilled
	{
		get
		{
			return this.justSpilled;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.justSpilled, 32768U);
		}
	}

	/// <summary>
	/// Clients turn this id into the owner reference in FakeStart.
	/// </summary>
	public NetworkInstanceId NetworkownerID
	{
		get
		{
			return this.ownerID;
		}
		[param: In]
		set
		{
			base.SetSyncVar<NetworkInstanceId>(value, ref this.ownerID, 524288U);
		}
	}

	public string NetworkspriteName
	{
		get
		{
			return this.spriteName;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.spriteName, 1048576U);
		}
	}
}
