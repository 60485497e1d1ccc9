/*
 * A floor hole that blocks live AI agents and makes other agents and slow items fall in. Awake and
 * Start cache the hole's position and collider, and open the hole if objectHoleType is set.
 * ObjectHoleAppear, also reached from ObjectAction, sizes the colliders, adds a danger marker,
 * tags the no-walk zone in the pathfinding graph and makes pathing agents replan. The trigger
 * callbacks send overlapping objects to EnterRange and ExitRange. A fallen agent is then handled
 * by the AgentFell coroutine 1.5 s later: players are hurt and returned to land, and NPCs are
 * killed and their key items respawned near a player.
 */
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;

public class Hole : PlayfieldObject
{
	protected override void Awake()
	{
		base.Awake();
		this.holePos = base.transform.position;
		this.boxCollider = base.GetComponent<BoxCollider2D>();
		try
		{
			// If the HoleNoWalkZone child is absent, the exception is swallowed and noWalkZone
			// stays null.
			this.noWalkZone = base.transform.Find("HoleNoWalkZone").GetComponent<BoxCollider2D>();
		}
		catch
		{
		}
		// Objects whose name contains "EdgeCollider" are kept at level end and are not registered
		// in gc.holeList; all others are registered.
		if (base.name.Contains("EdgeCollider"))
		{
			this.dontDestroyOnLevelEnd = true;
		}
		else
		{
			this.gc.holeList.Add(this);
		}
	}

	private void Start()
	{
		this.originalLocation = this.tr.position;
		this.curPosition = this.tr.position;
		this.tileInfo = this.gc.scriptObject.GetComponent<TileInfo>();
		this.NetworkobjectName = "Hole";
		// netId is read only in multiplayer; a missing NetworkIdentity is ignored and objectNetID
		// stays as it was.
		if (this.gc.multiplayerMode)
		{
			try
			{
				this.objectNetID = base.GetComponent<NetworkIdentity>().netId;
			}
			catch
			{
			}
		}
		if (this.objectHoleType != string.Empty && this.objectHoleType != null)
		{
			this.ObjectHoleAppear(this.objectHoleType);
		}
		// holePos is taken again here after Awake, so the blocking checks in EnterRange use the
		// position the hole has at Start.
		this.holePos = base.transform.position;
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// A true noMoreObjectActions skips the switch, and it is cleared at the end in every case,
		// so it only affects the current call.
		if (!this.noMoreObjectActions && myAction != null)
		{
			switch (myAction)
			{
				case "ObjectHoleAppearWell":
					this.ObjectHoleAppear("Well");
					break;
				case "ObjectHoleAppearManhole":
					this.ObjectHoleAppear("Manhole");
					break;
			}
		}
		this.noMoreObjectActions = false;
	}

	public void ObjectHoleAppear(string holeType)
	{
		// Run as a coroutine so the Manhole branch can pause while its trigger is off.
		base.StartCoroutine(this.ObjectHoleAppear2(holeType));
	}

	private System.Collections.IEnumerator ObjectHoleAppear2(string holeType)
	{
		base.gameObject.SetActive(true);
		// Well and Manhole share a 1.12 by 1.12 no-walk zone and a 0.32 by 0.16 trigger, and both
		// set smallHole. Any other holeType changes no sprite or collider but still gets the
		// danger and pathing steps below.
		if (holeType == "Well")
		{
			this.spr.SetSprite("WellHole");
			this.smallHole = true;
			this.noWalkZone.size = new Vector2(1.12f, 1.12f);
			this.noWalkZone.GetComponent<MeshRenderer>().enabled = true;
			this.noWalkZone.transform.localPosition = new Vector3(0f, 0f, 1f);
			base.GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.08f);
			base.GetComponent<BoxCollider2D>().size = new Vector2(0.32f, 0.16f);
		}
		else if (holeType == "Manhole")
		{
			this.spr.SetSprite("ManholeHole");
			this.smallHole = true;
			this.noWalkZone.size = new Vector2(1.12f, 1.12f);
			this.noWalkZone.GetComponent<MeshRenderer>().enabled = true;
			this.noWalkZone.transform.localPosition = new Vector3(0f, 0f, 1f);
			base.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
			base.GetComponent<BoxCollider2D>().size = new Vector2(0.32f, 0.16f);
			// The trigger is off for 0.1 s and then re-enabled, so objects already on the spot
			// produce fresh enter events when it returns.
			base.GetComponent<BoxCollider2D>().enabled = false;
			yield return new WaitForSeconds(0.1f);
			base.GetComponent<BoxCollider2D>().enabled = true;
		}
		this.gc.spawnerMain.SpawnDanger(this, "Hole", "HoleSize");
		// These fields are filled right after SpawnDanger, which relies on that call having given
		// this.danger a value.
		this.danger.playfieldObject = this;
		this.danger.dangerType = "Hole";
		this.danger.dangerTypeCode = dangerStatus.Hole;
		this.danger.dangerSize = "HoleSize";
		this.danger.dangerSizeCode = dangerSizeType.HoleSize;
		// Tag 1 is applied over the no-walk zone's area of the pathfinding graph. HoleJustOpened
		// then opens a 0.1 s window in which AI agents fall instead of being blocked.
		this.noWalkZone.GetComponent<GraphUpdateScene>().setTag = 1;
		this.noWalkZone.GetComponent<GraphUpdateScene>().Apply();
		base.StartCoroutine(this.HoleJustOpened());
		this.graphUpdateScene.Apply();
		this.ChangePathing();
		// Stored last and written straight to the field, not through NetworkobjectHoleType.
		this.objectHoleType = holeType;
	}

	public void ChangePathing()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			// Only agents whose pathing is 1 are told to replan around the changed graph.
			if (this.gc.agentList[i].pathing == 1)
			{
				this.gc.agentList[i].pathfindingAI.rePath = true;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		this.EnterRange(other.gameObject);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		// Stay repeats EnterRange on every physics step of overlap, so an item that slows down
		// later, or an agent whose state changes, is still caught.
		this.EnterRange(other.gameObject);
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		this.ExitRange(other.gameObject);
	}

	public void EnterRange(GameObject myObject)
	{
		// Nothing happens until the level has finished loading.
		if (this.gc.loadComplete)
		{
			if (myObject.CompareTag("Agent"))
			{
				Agent component = myObject.GetComponent<Agent>();
				if (this.gc.multiplayerMode)
				{
					// On the server, remote players are skipped while NPCs and local players are
					// handled; a client handles only its own local agent.
					if (this.gc.serverPlayer && component.isPlayer != 0 && !component.localPlayer)
					{
						return;
					}
					if (!this.gc.serverPlayer && !component.localPlayer)
					{
						return;
					}
				}
				// A live, non-bouncy NPC outside the just-opened window treats the hole as a wall.
				// If its x lies inside the hole's width less a 0.08 margin on each side, its y is
				// reset to last tick's y, and the same test on y resets x. Example: width 0.32
				// with holePos.x 5 gives the band 4.92 to 5.08, so an agent above the hole at x
				// 5.05 gets its y restored.
				if (component.isPlayer == 0 && !component.bouncy && !component.dead && !this.holeJustOpened)
				{
					Vector3 position = component.tr.position;
					if (position.y > this.holePos.y)
					{
						if (position.x > this.holePos.x - this.boxCollider.size.x / 2f + 0.08f)
						{
							if (position.x < this.holePos.x + this.boxCollider.size.x / 2f - 0.08f)
							{
								component.tr.position = new Vector3(position.x, component.previousPositionTick.y, position.z);
							}
						}
					}
					if (position.y < this.holePos.y)
					{
						if (position.x > this.holePos.x - this.boxCollider.size.x / 2f + 0.08f)
						{
							if (position.x < this.holePos.x + this.boxCollider.size.x / 2f - 0.08f)
							{
								component.tr.position = new Vector3(position.x, component.previousPositionTick.y, position.z);
							}
						}
					}
					if (position.x > this.holePos.x)
					{
						if (position.y > this.holePos.y - this.boxCollider.size.y / 2f + 0.08f)
						{
							if (position.y < this.holePos.y + this.boxCollider.size.y / 2f - 0.08f)
							{
								component.tr.position = new Vector3(component.previousPositionTick.x, position.y, position.z);
							}
						}
					}
					if (position.x < this.holePos.x)
					{
						if (position.y > this.holePos.y - this.boxCollider.size.y / 2f + 0.08f)
						{
							if (position.y < this.holePos.y + this.boxCollider.size.y / 2f - 0.08f)
							{
								component.tr.position = new Vector3(component.previousPositionTick.x, position.y, position.z);
							}
						}
					}
					return;
				}
				// From here the agent counts as over the hole, even if one of the returns below
				// stops the fall. Fast bouncy agents (speed 8 or more), ghosts, agents already
				// fallen or jumping, and agents scaled above 1 over a small hole are spared.
				component.SetOverHole(true);
				if (component.rb.velocity.magnitude >= 8f && component.bouncy)
				{
					return;
				}
				if (component.ghost || component.fellInHole || component.jumped)
				{
					return;
				}
				if (component.agentSpriteTransform.localScale.x > 1f && this.smallHole)
				{
					return;
				}
				if (component.isPlayer > 0 && component.localPlayer)
				{
					component.mainGUI.HideEverything();
				}
				// Living AI or out-of-control agents lose all AI: pathing stops and the brain is
				// switched off. Their subgoals are removed, and their goal list is cleared only on
				// the server.
				if (!component.dead && (component.isPlayer == 0 || component.outOfControl))
				{
					component.pathing = 0;
					component.movement.PathStop();
					component.SetBrainActive(false);
					component.brainUpdate.slowAIWait = 0;
					if (component.brain.Goals.Count > 0)
					{
						component.brain.RemoveAllSubgoals(component.brain.Goals[0]);
					}
					if (this.gc.serverPlayer)
					{
						component.brain.Goals.Clear();
					}
					component.inCombat = false;
					component.inFleeCombat = false;
				}
				component.statusEffects.RemoveStatusEffect("Frozen");
				component.statusEffects.RemoveStatusEffect("Dizzy");
				component.statusEffects.RemoveStatusEffect("DizzyB");
				// Incremented per fall; AgentFell decrements it after its 1.5 s wait.
				this.agentsInHole++;
				this.gc.audioHandler.Play(component, "FallInHole");
				component.Say(string.Empty);
				component.NetworkfellInHole = true;
				component.Networktripped = false;
				component.jumped = false;
				if (component.isPlayer > 0 && component.localPlayer)
				{
					this.gc.playerControl.SetCantPressGameplayButtons("FellInHole", 0, component.isPlayer - 1);
					component.mainGUI.invInterface.HideTarget();
				}
				// The body is hidden and made non-colliding, bullets and melee pass through it,
				// and fakeDead marks it as down until AgentFell runs.
				component.agentHitboxScript.wholeBodyMode = 0;
				component.GetComponent<CircleCollider2D>().enabled = false;
				component.statusEffects.Disappear();
				component.GetComponent<Rigidbody2D>().isKinematic = false;
				component.mainGUI.invInterface.PutDraggedItemBack();
				this.gc.spawnerMain.SpawnStateIndicator(component, "NoAnim");
				if ((this.gc.coopMode || this.gc.fourPlayerMode || this.gc.multiplayerMode) && component.isPlayer > 0 && component.playerIdentifier != null)
				{
					component.playerIdentifier.SetActive(false);
				}
				component.justDied = true;
				component.justDied2 = true;
				component.statusEffects.StartCoroutine(component.statusEffects.JustDiedChange());
				component.gun.gunContainerTr.transform.Find("GunContainer2").transform.localPosition = Vector3.zero;
				component.gun.HideGun();
				component.statusEffects.ExitBox(false);
				component.statusEffects.RemoveInvisibleLimited();
				component.melee.meleeHitbox.SetDisabled();
				component.bulletsCanPass = true;
				component.meleeCanPass = true;
				component.fakeDead = true;
				component.agentSprite.gameObject.SetActive(true);
				if (component.fire != null)
				{
					component.fire.DestroyMe();
				}
				component.objectMult.FellInHole();
				this.gc.audioHandler.Fade(component, "FlamethrowerFire");
				this.gc.audioHandler.Fade(component, "FlamethrowerLoop");
				this.gc.audioHandler.Fade(component, "GhostGibberFire");
				this.gc.audioHandler.Fade(component, "GhostGibberLoop");
				this.gc.audioHandler.Fade(component, "LeafBlowerFire");
				this.gc.audioHandler.Fade(component, "LeafBlowerLoop");
				this.gc.audioHandler.Fade(component, "FireExtinguisherFire");
				this.gc.audioHandler.Fade(component, "FireExtinguisherLoop");
				Vector2 pushDirection = new Vector2(0f, 0f);
				// A small hole snaps the agent 0.28 below its centre and stops it. Otherwise the
				// first matching edge zone, within 0.16 of an edge, sets the push: down 250 from
				// the top edge, up 20 from the bottom edge, or inward 50 from a side, each scaled
				// by sprite size. Example: a 0.64-high hole at y 0 pushes an agent at y 0.2 with
				// force (0, -250) at scale 1, while a central agent gets no force.
				if (this.smallHole)
				{
					component.tr.position = new Vector2(this.tr.position.x, this.tr.position.y - 0.28f);
					component.rb.velocity = Vector2.zero;
				}
				else if (component.tr.position.y > this.tr.position.y + (this.GetComponent<BoxCollider2D>().size.y / 2f - 0.16f))
				{
					pushDirection -= Vector2.up;
					component.rb.AddForce(pushDirection.normalized * 250f * component.agentSpriteTransform.localScale.x);
				}
				else if (component.tr.position.y < this.tr.position.y - (this.GetComponent<BoxCollider2D>().size.y / 2f - 0.16f))
				{
					pushDirection += Vector2.up;
					component.rb.AddForce(pushDirection.normalized * 20f * component.agentSpriteTransform.localScale.x);
				}
				else if (component.tr.position.x > this.tr.position.x + (this.GetComponent<BoxCollider2D>().size.x / 2f - 0.16f))
				{
					pushDirection -= Vector2.right;
					component.rb.AddForce(pushDirection.normalized * 50f * component.agentSpriteTransform.localScale.x);
				}
				else if (component.tr.position.x < this.tr.position.x - (this.GetComponent<BoxCollider2D>().size.x / 2f - 0.16f))
				{
					pushDirection += Vector2.right;
					component.rb.AddForce(pushDirection.normalized * 50f * component.agentSpriteTransform.localScale.x);
				}
				base.StartCoroutine(this.AgentFell(component));
			}
			else if (myObject.CompareTag("Item"))
			{
				Item component2 = myObject.GetComponent<Item>();
				// Items are handled only in single-player or by the server.
				if (this.gc.multiplayerMode && !this.gc.serverPlayer)
				{
					return;
				}
				component2.overHole = true;
				if (component2.fellInHole)
				{
					return;
				}
				// Items with hasItemObject fall at speeds up to 8, and any item falls at speeds up
				// to 4. Faster items stay overHole and are tested again on later stay events.
				if (component2.hasItemObject && component2.rb.velocity.magnitude <= 8f)
				{
					component2.FallInHole(this);
				}
				if (component2.rb.velocity.magnitude <= 4f)
				{
					component2.FallInHole(this);
				}
			}
		}
	}

	public void ExitRange(GameObject myObject)
	{
		if (myObject.CompareTag("Agent"))
		{
			Agent component = myObject.GetComponent<Agent>();
			// Exits of fallen agents are ignored; AgentFell clears their over-hole state itself.
			if (!component.fellInHole)
			{
				component.SetOverHole(false);
				// Prisoner status is re-read from the tile the agent leaves onto: that tile's
				// prison value, or 0 if its prison is opened.
				TileData tileData = this.gc.tileInfo.GetTileData(component.tr.position);
				if (!tileData.prisonOpened)
				{
					component.prisoner = tileData.prison;
				}
				else
				{
					component.prisoner = 0;
				}
			}
		}
		else if (myObject.CompareTag("Item"))
		{
			Item component2 = myObject.GetComponent<Item>();
			if (!component2.fellInHole)
			{
				component2.overHole = false;
			}
		}
	}

	public System.Collections.IEnumerator HoleJustOpened()
	{
		// During this 0.1 s window EnterRange lets AI agents fall instead of blocking them.
		this.holeJustOpened = true;
		yield return new WaitForSeconds(0.1f);
		this.holeJustOpened = false;
	}

	public System.Collections.IEnumerator AgentFell(Agent myAgent)
	{
		// An agent already at zero health that will resurrect takes no fall damage and gets no
		// spawn effect on return.
		bool aggressiveFall = true;
		if (myAgent.health <= 0f && myAgent.resurrect)
		{
			aggressiveFall = false;
		}
		yield return new WaitForSeconds(1.5f);
		this.agentsInHole--;
		if (myAgent.isPlayer > 0)
		{
			if (myAgent.health > 0f)
			{
				// Set only while alive, so fall damage that kills is recorded as falling, by the
				// agent itself.
				myAgent.deathMethod = "FellInHole";
				myAgent.deathKiller = "Self";
			}
			if (aggressiveFall)
			{
				// Players lose 15 health with the LowHealth challenge and 30 otherwise.
				if (this.gc.challenges.Contains("LowHealth"))
				{
					myAgent.statusEffects.ChangeHealth(-15f);
				}
				else
				{
					myAgent.statusEffects.ChangeHealth(-30f);
				}
			}
			myAgent.fakeDead = false;
			if (myAgent.ghost)
			{
				myAgent.SetOverHole(false);
				myAgent.NetworkfellInHole = false;
			}
			// Players are restored only if still alive and the game is not over.
			if (myAgent.health > 0f && !this.gc.mainGUI.questNotification.gameIsOver)
			{
				myAgent.bulletsCanPass = false;
				myAgent.meleeCanPass = false;
				myAgent.GetComponent<Rigidbody2D>().isKinematic = false;
				myAgent.EnableColliderIfPossible();
				myAgent.spr.GetComponent<BoxCollider2D>().enabled = true;
				myAgent.agentItemColliderTr.GetComponent<BoxCollider2D>().enabled = true;
				myAgent.agentMouseBox.GetComponent<BoxCollider2D>().enabled = true;
				myAgent.Networkdisappeared = false;
				myAgent.agentSprite.gameObject.SetActive(true);
				myAgent.agentHitboxScript.wholeBodyAnim.gameObject.SetActive(false);
				myAgent.agentHitboxScript.shadowGO.SetActive(true);
				if ((this.gc.coopMode || this.gc.fourPlayerMode || this.gc.multiplayerMode) && myAgent.isPlayer > 0 && myAgent.playerIdentifier != null)
				{
					myAgent.playerIdentifier.SetActive(true);
				}
				if (myAgent.lightReal != null)
				{
					myAgent.lightReal.gameObject.SetActive(true);
				}
				myAgent.gun.enabled = true;
				myAgent.melee.enabled = true;
				myAgent.Networkdead = false;
				myAgent.bodyVanished = false;
				myAgent.wholeBody.transform.Find("WholeBodyContainer").transform.localScale = Vector3.one;
				myAgent.SetOverHole(false);
				myAgent.NetworkfellInHole = false;
				// For a trap-door hole, open trap doors are closed. The server walks the switch
				// floor's traps, while clients close every open TrapDoor in objectRealList.
				if (this.trapDoor != null)
				{
					if (this.gc.serverPlayer)
					{
						for (int i = 0; i < this.trapDoor.switchFloor.myTraps.Count; i++)
						{
							TrapDoor trapDoor = (TrapDoor)this.trapDoor.switchFloor.myTraps[i];
							if (trapDoor.opened)
							{
								trapDoor.CloseTrapDoor();
							}
						}
					}
					else
					{
						for (int j = 0; j < this.gc.objectRealList.Count; j++)
						{
							if (this.gc.objectRealList[j].objectName == "TrapDoor")
							{
								TrapDoor trapDoor2 = (TrapDoor)this.gc.objectRealList[j];
								if (trapDoor2.opened)
								{
									trapDoor2.CloseTrapDoor();
								}
							}
						}
					}
				}
				// The player goes back to the last land position. If that spot is itself a hole
				// tile or overlaps a Hole, a spot 2 to 5 units from it is searched instead.
				if (this.gc.tileInfo.GetTileData(myAgent.mostRecentLandPos2).hole || this.gc.tileInfo.IsOverlapping(myAgent.mostRecentLandPos2, "Hole"))
				{
					myAgent.tr.position = this.gc.tileInfo.FindLocationNearLocation(myAgent.mostRecentLandPos2, myAgent, 2f, 5f, true, false);
				}
				else
				{
					myAgent.tr.position = myAgent.mostRecentLandPos2;
				}
				if (aggressiveFall)
				{
					this.gc.spawnerMain.SpawnParticleEffect("Spawn", myAgent.tr.position, 0f);
					this.gc.audioHandler.Play(myAgent, "Spawn");
				}
			}
		}
		else if (myAgent.go != null)
		{
			if (myAgent.health > 0f)
			{
				myAgent.deathMethod = "FellInHole";
				myAgent.deathKiller = "Self";
			}
			myAgent.justHitByAgent2 = myAgent.lastHitByAgent;
			if (myAgent.health > 0f)
			{
				myAgent.statusEffects.ChangeHealth(-200f);
			}
			myAgent.fakeDead = false;
			if (myAgent.butlerBot)
			{
				this.gc.butlerBotList.Remove(myAgent);
				this.gc.spawnerMain.SpawnButlerBot();
			}
			for (int k = 0; k < myAgent.inventory.InvItemList.Count; k++)
			{
				InvItem invItem = myAgent.inventory.InvItemList[k];
				// Key, KeyCard and SafeCombination items are respawned 0.32 to 0.96 units from the
				// living non-ghost player nearest the hole. If no player qualifies, gc.playerAgent
				// is used.
				if (invItem.invItemName == "Key" || invItem.invItemName == "KeyCard" || invItem.invItemName == "SafeCombination")
				{
					float closestDistance = 1000000f;
					Agent agent = this.gc.playerAgent;
					for (int l = 0; l < this.gc.playerAgentList.Count; l++)
					{
						if (Vector2.Distance(this.gc.playerAgentList[l].tr.position, this.tr.position) < closestDistance)
						{
							if (!this.gc.playerAgentList[l].dead)
							{
								if (!this.gc.playerAgentList[l].ghost)
								{
									agent = this.gc.playerAgentList[l];
									closestDistance = Vector2.Distance(agent.tr.position, this.tr.position);
								}
							}
						}
					}
					Item item = this.gc.spawnerMain.SpawnItem(this.gc.tileInfo.FindLocationNearLocation(agent.tr.position, agent, 0.32f, 0.96f, true, false), invItem);
					item.SetCantPickUp(false);
					this.gc.spawnerMain.SpawnParticleEffect("Spawn", item.tr.position, 0f);
					this.gc.audioHandler.Play(item, "Spawn");
				}
			}
		}
	}

	/// <summary>
	/// Cached from gc.scriptObject in Start; the code here uses gc.tileInfo instead.
	/// </summary>
	public TileInfo tileInfo;

	public PlayfieldObject playfieldObject;

	/// <summary>
	/// Number of agents currently falling; raised in EnterRange and lowered in AgentFell.
	/// </summary>
	public int agentsInHole;

	public BoxCollider2D noWalkZone;

	public BoxCollider2D boxCollider;

	public Vector3 holePos;

	/// <summary>
	/// True only for the 0.1 s after the hole opens.
	/// </summary>
	public bool holeJustOpened;

	/// <summary>
	/// Set for Well and Manhole holes. It snaps fallen agents to the centre and spares agents
	/// scaled above 1.
	/// </summary>
	public bool smallHole;

	/// <summary>
	/// When set, a player's return from this hole closes open trap doors.
	/// </summary>
	public TrapDoor trapDoor;

	/// <summary>
	/// Replicated hole type; a non-empty value reopens the hole in Start.
	/// </summary>
	[SyncVar]
	public string objectHoleType;

	public string NetworkobjectHoleType
	{
		get
		{
			return this.objectHoleType;
		}
		[param: In]
		set
		{
			// Writes go through SetSyncVar with dirty bit 2048 so the networking layer marks the
			// value for sending.
			base.SetSyncVar<string>(value, ref this.objectHoleType, 2048U);
		}
	}
}
