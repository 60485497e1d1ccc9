/*
 * Builds and runs a laser tripwire between two emitters. On the server, the original emitter steps
 * outward in its facing direction until it meets a blocking tile, spawns a partner facing back at
 * it, and stretches a Laser object between them. SetVars runs on wake, SetupLaserEmitterLate runs
 * once level setup has begun, and SetupAfterLoadComplete picks a security type and switches the
 * beam on. Tripping the beam, tampering with a wrench or dealing heavy damage shuts it off, and
 * the security type decides whether an explosion, alarm or trap follows. Six synced fields let
 * clients rebuild the pair's links from network IDs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class LaserEmitter : ObjectReal
{
	/// <summary>
	/// Called from both Awake and RecycleAwake, so a pooled instance gets the same defaults as a
	/// fresh one, and FindTraps is restarted each time.
	/// </summary>
	public void SetVars()
	{
		this.faceAwayFromWalls = true;
		this.shiftTowardWalls = true;
		this.noInterest = true;
		this.collidersDontDisappear = true;
		if (this.gc.levelType == "Tutorial")
		{
			this.spawnChanceSpecial = false;
		}
		else
		{
			this.spawnChanceSpecial = true;
		}
		// A single hit of at least 5 damage destroys the emitter (see DamagedObject).
		this.NetworkdamageThreshold = 5;
		base.StartCoroutine(this.FindTraps());
		this.customShadow = true;
		this.customShadowLate = true;
		this.NetworkcantMakeFollowersAttack = true;
		this.electronic = true;
		this.NetworkfireProof = true;
	}

	/// <summary>
	/// Clears every link, ID and saved value so a recycled instance keeps nothing from its last
	/// pairing; emittingLaser returns to true, matching its field initializer.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.NetworkemittingLaser = true;
		this.laser = null;
		this.otherLaserEmitter = null;
		this.originalLaserEmitter = null;
		this.NetworksecurityType = string.Empty;
		this.NetworkisOtherEmitter = false;
		this.stepCount = 0;
		this.NetworklaserID = NetworkInstanceId.Invalid;
		this.NetworkotherLaserEmitterID = NetworkInstanceId.Invalid;
		this.NetworkoriginalLaserEmitterID = NetworkInstanceId.Invalid;
		this.savedDamagerObject = null;
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	protected override void Start()
	{
		base.Start();
		// Pair setup needs the level's blockers in place, so it runs in a coroutine that first
		// waits for the level setup flag.
		base.StartCoroutine(this.SetupLaserEmitterLate());
	}

	/// <summary>
	/// On the server, the original builds the pair; in multiplayer, the partner publishes both
	/// emitter IDs on itself and on the original. On a client, the synced IDs are turned into local
	/// references in both directions, and the laser is linked to the emitter or emitter2 slot
	/// depending on which end this is.
	/// </summary>
	private IEnumerator SetupLaserEmitterLate()
	{
		while (!this.gc.loadLevel.startedSetupMore)
		{
			yield return null;
		}
		if (this.gc.serverPlayer)
		{
			if (!this.isOtherEmitter)
			{
				this.SetupLaserEmitter();
			}
			else if (this.gc.multiplayerMode)
			{
				// The partner's own ID is stored as otherLaserEmitterID and copied to the
				// original, so both ends carry the same pair of IDs.
				this.NetworkotherLaserEmitterID = this.objectNetID;
				this.NetworkoriginalLaserEmitterID = this.originalLaserEmitter.GetComponent<NetworkIdentity>().netId;
				this.originalLaserEmitter.NetworkotherLaserEmitterID = this.otherLaserEmitterID;
				this.originalLaserEmitter.NetworkoriginalLaserEmitterID = this.originalLaserEmitterID;
			}
			this.SetupPos();
		}
		else
		{
			GameObject gameObject = null;
			if (!this.isOtherEmitter)
			{
				this.originalLaserEmitter = this;
				gameObject = null;
				// If the partner has not spawned on this client yet, this returns null. The link
				// is then completed later by the partner's own coroutine, which assigns
				// originalLaserEmitter.otherLaserEmitter.
				gameObject = ClientScene.FindLocalObject(this.otherLaserEmitterID);
				if (gameObject != null)
				{
					this.otherLaserEmitter = gameObject.GetComponent<LaserEmitter>();
					this.otherLaserEmitter.originalLaserEmitter = this;
				}
			}
			else
			{
				this.otherLaserEmitter = this;
				gameObject = null;
				gameObject = ClientScene.FindLocalObject(this.originalLaserEmitterID);
				if (gameObject != null)
				{
					this.originalLaserEmitter = gameObject.GetComponent<LaserEmitter>();
					this.originalLaserEmitter.otherLaserEmitter = this;
				}
			}
			gameObject = null;
			// If the laser object is not found locally, laser stays null on this client.
			gameObject = ClientScene.FindLocalObject(this.laserID);
			if (gameObject != null)
			{
				this.laser = gameObject.GetComponent<Laser>();
				if (!this.isOtherEmitter)
				{
					this.laser.laserEmitter = this;
				}
				else
				{
					this.laser.laserEmitter2 = this;
				}
			}
			// A client positions the emitter and sets its sprite only when it received no starting
			// sprite; SetupPosDelay waits for loadCompleteEarly before doing so.
			if (this.startingObjectSprite == string.Empty || this.startingObjectSprite == null)
			{
				base.StartCoroutine(this.SetupPosDelay());
			}
		}
		yield break;
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
		this.ShowObjectButtons();
	}

	/// <summary>
	/// A far interaction offers only Deactivate. Up close, an agent holding a Wrench gets the
	/// wrench option unless the emitter has started flashing, in which case no button is added. An
	/// agent without a Wrench only speaks a line.
	/// </summary>
	public override void DetermineButtons()
	{
		base.DetermineButtons();
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.buttons.Add("Deactivate");
			return;
		}
		if (this.interactingAgent.inventory.HasItem("Wrench"))
		{
			if (!this.startedFlashing)
			{
				this.buttons.Add("UseWrenchToDeactivate");
				// The extra text reads, for example, " (90) -30" when the agent holds 90 wrench
				// uses; the 30 matches the amount UseWrenchToDeactivate subtracts.
				this.buttonsExtra.Add(string.Concat(new object[]
				{
					" (",
					this.interactingAgent.inventory.FindItem("Wrench").invItemCount,
					") -30"
				}));
				return;
			}
		}
		else
		{
			this.interactingAgent.SayDialogue("CantOperateLaserEmitter");
		}
	}

	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		if (buttonText == "Deactivate")
		{
			// Far deactivation disables the emitter at once, with no timed operation and no wrench
			// cost.
			this.MakeNonFunctional(this.interactingAgent);
			return;
		}
		if (buttonText == "UseWrenchToDeactivate")
		{
			// Starts a 2-second timed tampering operation; when it completes, FinishedOperating
			// calls UseWrenchToDeactivate.
			base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.inventory.FindItem("Wrench"), 2f, true, "Tampering"));
			return;
		}
		// Any other button simply ends the interaction.
		this.StopInteraction();
	}

	/// <summary>
	/// Handles actions that clients relay to the server. noMoreObjectActions suppresses handling
	/// for a single call and is always cleared afterwards.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!this.noMoreObjectActions)
		{
			if (myAction == "UseWrenchToDeactivate")
			{
				this.UseWrenchToDeactivate();
			}
			else if (myAction == "TripLaser")
			{
				this.TripLaser(causerAgent, false);
			}
		}
		this.noMoreObjectActions = false;
	}

	public override void FinishedOperating()
	{
		if (this.operatingItem.invItemName == "Wrench")
		{
			this.UseWrenchToDeactivate();
			this.StopInteraction();
		}
	}

	/// <summary>
	/// On the server, this disables the pair, charges 30 wrench uses and awards skill points. On a
	/// client, it flags the emitter unusable locally for immediate feedback, then relays the action
	/// so the server runs the server branch through ObjectAction.
	/// </summary>
	public void UseWrenchToDeactivate()
	{
		if (this.gc.serverPlayer)
		{
			this.MakeNonFunctional(this.interactingAgent);
			this.interactingAgent.inventory.SubtractFromItemCount(this.interactingAgent.inventory.FindItem("Wrench"), 30);
			this.interactingAgent.skillPoints.AddPoints("TamperLaserEmitterPoints");
			this.gc.playerAgent.SetCheckUseWithItemsAgain(this);
			return;
		}
		this.Networkfunctional = false;
		this.Networkinteractable = false;
		this.Networkhackable = false;
		this.gc.playerAgent.SetCheckUseWithItemsAgain(this);
		this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "UseWrenchToDeactivate", string.Empty, 0f, NetworkInstanceId.Invalid);
	}

	/// <summary>
	/// Either end can be disabled. The laser is always switched off through the original end,
	/// because LaserOff acts only there, and the opposite end is made non-interactable too. The
	/// functional check keeps the light from being destroyed twice.
	/// </summary>
	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.Networkinteractable = false;
			this.Networkhackable = false;
			this.DestroyLightReal();
		}
		if (!this.isOtherEmitter)
		{
			this.LaserOff();
			this.otherLaserEmitter.Networkinteractable = false;
			this.otherLaserEmitter.Networkhackable = false;
			return;
		}
		this.originalLaserEmitter.LaserOff();
		this.originalLaserEmitter.Networkinteractable = false;
		this.originalLaserEmitter.Networkhackable = false;
	}

	/// <summary>
	/// Runs on both ends, but only the server's original acts. Noise becomes a candidate when a
	/// non-player agent with the same owner started in this chunk or in the same nonzero sector.
	/// Explosive becomes a candidate for beams shorter than 6 steps. An extraVar of 1 forces
	/// MetalDetector. The result is copied to the partner before the laser is spawned.
	/// </summary>
	public void SetupAfterLoadComplete()
	{
		if (!this.isOtherEmitter && this.gc.serverPlayer)
		{
			List<string> list = new List<string>();
			if (this.gc.levelType != "Tutorial")
			{
				for (int i = 0; i < this.gc.agentList.Count; i++)
				{
					if (this.gc.agentList[i].isPlayer == 0 && (this.gc.agentList[i].startingChunk == this.startingChunk || (this.gc.agentList[i].startingSector == this.startingSector && this.startingSector != 0)) && this.gc.agentList[i].ownerID == this.owner)
					{
						list.Add("Noise");
						break;
					}
				}
			}
			// stepCount is the number of steps SetupLaserEmitter walked to the blocker; a wall
			// reached on step 4 qualifies for Explosive, while one reached on step 8 does not.
			if (this.stepCount < 6)
			{
				list.Add("Explosive");
			}
			if (this.extraVar == 1)
			{
				this.NetworksecurityType = "MetalDetector";
			}
			// A random pick happens only when no type is set yet. In the tutorial with a long
			// beam, the list is empty, so securityType stays empty and LaserOn applies no color or
			// danger marker.
			if ((this.securityType == string.Empty || this.securityType == null) && list.Count > 0)
			{
				// The integer overload of Random.Range excludes its maximum, so the index runs
				// from 0 to Count-1.
				this.NetworksecurityType = list[UnityEngine.Random.Range(0, list.Count)];
			}
			this.otherLaserEmitter.NetworksecurityType = this.securityType;
			if (this.gc.serverPlayer)
			{
				this.LaserOn();
			}
		}
	}

	private IEnumerator SetupPosDelay()
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		this.SetupPos();
		yield break;
	}

	/// <summary>
	/// An east-facing emitter moves 0.12 toward negative x and a west-facing one 0.12 toward
	/// positive x; north and south keep their position. Each direction gets its own sprite, and any
	/// other direction value changes nothing.
	/// </summary>
	public void SetupPos()
	{
		if (this.direction == "E")
		{
			this.tr.position = new Vector3(this.tr.position.x - 0.12f, this.tr.position.y, this.tr.position.z);
			this.SetObjectSprite("LaserEmitterE");
			return;
		}
		if (this.direction == "W")
		{
			this.tr.position = new Vector3(this.tr.position.x + 0.12f, this.tr.position.y, this.tr.position.z);
			this.SetObjectSprite("LaserEmitterW");
			return;
		}
		if (this.direction == "N")
		{
			this.tr.position = new Vector3(this.tr.position.x, this.tr.position.y, this.tr.position.z);
			this.SetObjectSprite("LaserEmitterN");
			return;
		}
		if (this.direction == "S")
		{
			this.tr.position = new Vector3(this.tr.position.x, this.tr.position.y, this.tr.position.z);
			this.SetObjectSprite("LaserEmitterS");
		}
	}

	/// <summary>
	/// Probes points 0.64 apart along the facing direction for up to 100 steps until
	/// IsOverlappingBlocker returns an object. On that first hit, it spawns the partner one step
	/// back from the blocker, copies this emitter's colliders to it, and records the beam's center
	/// and length. If no blocker is found within the limit, no partner exists and LaserOn later
	/// does nothing.
	/// </summary>
	public void SetupLaserEmitter()
	{
		bool flag = false;
		while (!flag && this.stepCount < 100)
		{
			this.stepCount++;
			Vector2 vector = Vector2.zero;
			if (this.direction == "E")
			{
				vector = new Vector2(this.tr.position.x + (float)this.stepCount * 0.64f, this.tr.position.y);
			}
			else if (this.direction == "W")
			{
				vector = new Vector2(this.tr.position.x - (float)this.stepCount * 0.64f, this.tr.position.y);
			}
			else if (this.direction == "N")
			{
				// North-facing probes sit an extra 0.08 higher than the other directions.
				vector = new Vector2(this.tr.position.x, this.tr.position.y + (float)this.stepCount * 0.64f + 0.08f);
			}
			else if (this.direction == "S")
			{
				vector = new Vector2(this.tr.position.x, this.tr.position.y - (float)this.stepCount * 0.64f);
			}
			GameObject gameObject = this.gc.tileInfo.IsOverlappingBlocker(vector);
			if (gameObject != null && this.gc.serverPlayer)
			{
				flag = true;
				Vector2 vector2 = Vector2.zero;
				GameObject prefabReal = this.gr.objectPrefabDic["LaserEmitter"];
				if (this.direction == "E")
				{
					// Example: facing E from x = 1.0 with the blocker found at step 3 (probe at
					// 2.92), the partner is placed at 1.0 + 2 × 0.64 + 0.24 = 2.52.
					vector2 = new Vector2(this.tr.position.x + (float)(this.stepCount - 1) * 0.64f + 0.24f, this.tr.position.y);
				}
				else if (this.direction == "W")
				{
					vector2 = new Vector2(this.tr.position.x - (float)(this.stepCount - 1) * 0.64f - 0.24f, this.tr.position.y);
				}
				else if (this.direction == "N")
				{
					vector2 = new Vector2(this.tr.position.x, this.tr.position.y + (float)(this.stepCount - 1) * 0.64f + 0.08f);
				}
				else if (this.direction == "S")
				{
					vector2 = new Vector2(this.tr.position.x, this.tr.position.y - (float)(this.stepCount - 1) * 0.64f - 0.08f);
				}
				Vector3 position = new Vector3(vector2.x, vector2.y, -0.7f);
				GameObject gameObject2 = null;
				if (this.gc.objectPools)
				{
					gameObject2 = this.gc.poolsScene.SpawnObjectReal("LaserEmitter", prefabReal, position);
				}
				else
				{
					gameObject2 = UnityEngine.Object.Instantiate<GameObject>(prefabReal, position, Quaternion.Euler(0f, 0f, 0f));
				}
				ObjectReal component = gameObject2.GetComponent<ObjectReal>();
				gameObject2.name = "LaserEmitter (" + component.UID + ")";
				component.NetworkobjectName = "LaserEmitter";
				component.Networkowner = this.owner;
				component.NetworkstartingChunk = this.startingChunk;
				component.NetworkstartingPosition = component.transform.position;
				component.transform.parent = this.gc.objectRealsNest.transform;
				component.extraVar = this.extraVar;
				// Replaces the -0.7 depth with one derived from y, z = -2 + y / 1000; for example,
				// y = 5 gives z = -1.995, so higher objects get a slightly larger z.
				component.transform.position = new Vector3(component.transform.position.x, component.transform.position.y, -2f + component.transform.position.y * 100f / 100000f);
				component.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -0.000001f);
				// The partner gets the same collider size and offset as this emitter, on both the
				// root and the first child.
				BoxCollider2D component2 = base.GetComponent<BoxCollider2D>();
				BoxCollider2D component3 = base.transform.GetChild(0).GetComponent<BoxCollider2D>();
				BoxCollider2D component4 = component.GetComponent<BoxCollider2D>();
				BoxCollider2D component5 = component.transform.GetChild(0).GetComponent<BoxCollider2D>();
				component4.size = component2.size;
				component4.offset = component2.offset;
				component5.size = component3.size;
				component5.offset = component3.offset;
				if (this.direction == "N")
				{
					// The center lies halfway between this emitter and the probe, shifted back by
					// 0.64 along the beam axis, and the length along that axis is the distance to
					// the partner. Example for S from y = 10 at step 3: center y = (10 + 8.08 +
					// 0.64) / 2 = 9.36, partner at 8.64, length 1.36.
					this.laserPosition = new Vector3((this.tr.position.x + vector.x) / 2f, (this.tr.position.y + vector.y - 0.64f) / 2f, this.tr.position.z + 0.002f);
					this.laserScale = new Vector3(component.tr.localScale.x, Vector2.Distance(this.tr.position, vector2), component.tr.localScale.z);
				}
				if (this.direction == "S")
				{
					this.laserPosition = new Vector3((this.tr.position.x + vector.x) / 2f, (this.tr.position.y + vector.y + 0.64f) / 2f, this.tr.position.z - 0.001f);
					this.laserScale = new Vector3(component.tr.localScale.x, Vector2.Distance(this.tr.position, vector2), component.tr.localScale.z);
				}
				else if (this.direction == "E")
				{
					// For east and west, the center's x is taken from the partner position rather
					// than the probe.
					this.laserPosition = new Vector3((this.tr.position.x + vector2.x) / 2f, (this.tr.position.y + vector.y) / 2f, this.tr.position.z - 0.002f);
					this.laserScale = new Vector3(Vector2.Distance(this.tr.position, vector2), component.tr.localScale.y, component.tr.localScale.z);
				}
				else if (this.direction == "W")
				{
					this.laserPosition = new Vector3((this.tr.position.x + vector2.x) / 2f, (this.tr.position.y + vector.y) / 2f, this.tr.position.z - 0.002f);
					this.laserScale = new Vector3(Vector2.Distance(this.tr.position, vector2), component.tr.localScale.y, component.tr.localScale.z);
				}
				// Both links and the isOtherEmitter flag are set before Spawn, so the partner's
				// SetupLaserEmitterLate already sees itself as the partner.
				this.otherLaserEmitter = component.GetComponent<LaserEmitter>();
				this.otherLaserEmitter.originalLaserEmitter = this;
				this.otherLaserEmitter.NetworkisOtherEmitter = true;
				if (this.direction == "N")
				{
					// The partner faces back toward this emitter, so its sprite and SetupPos shift
					// mirror this one.
					this.otherLaserEmitter.Networkdirection = "S";
				}
				else if (this.direction == "S")
				{
					this.otherLaserEmitter.Networkdirection = "N";
				}
				else if (this.direction == "E")
				{
					this.otherLaserEmitter.Networkdirection = "W";
				}
				else if (this.direction == "W")
				{
					this.otherLaserEmitter.Networkdirection = "E";
				}
				if (this.gc.multiplayerMode && this.gc.serverPlayer)
				{
					NetworkServer.Spawn(this.otherLaserEmitter.gameObject);
				}
				// The partner stores this emitter's root collider and hitbox as its starting
				// collider values.
				this.otherLaserEmitter.NetworkstartingBoxColliderSize = component2.size;
				this.otherLaserEmitter.NetworkstartingBoxColliderOffset = component2.offset;
				this.otherLaserEmitter.NetworkstartingSpriteBoxColliderSize = this.objectHitbox.size;
				this.otherLaserEmitter.NetworkstartingSpriteBoxColliderOffset = this.objectHitbox.offset;
			}
		}
	}

	public void ToggleLaser()
	{
		if (this.emittingLaser)
		{
			this.LaserOff();
			return;
		}
		this.LaserOn();
	}

	/// <summary>
	/// Only the original end spawns the laser, and only once a partner exists. The laser is placed
	/// at laserPosition and scaled to laserScale, both from SetupLaserEmitter, and it refers to
	/// both ends. Vertical beams rotate the light sprite by 90 degrees. The security type sets the
	/// color, the pathfinding tag and whether a major danger marker is spawned.
	/// </summary>
	public void LaserOn()
	{
		if (!this.isOtherEmitter && this.otherLaserEmitter != null)
		{
			this.NetworkemittingLaser = true;
			GameObject prefabReal = this.gr.objectPrefabDic["Laser"];
			GameObject gameObject = null;
			if (this.gc.objectPools)
			{
				gameObject = this.gc.poolsScene.SpawnObjectReal("Laser", prefabReal, this.laserPosition);
			}
			else
			{
				gameObject = UnityEngine.Object.Instantiate<GameObject>(prefabReal, this.laserPosition, Quaternion.Euler(0f, 0f, 0f));
			}
			ObjectReal component = gameObject.GetComponent<ObjectReal>();
			gameObject.name = "Laser (" + component.UID + ")";
			component.NetworkobjectName = "Laser";
			component.Networkowner = this.owner;
			component.NetworkstartingChunk = this.startingChunk;
			component.NetworkstartingPosition = component.transform.position;
			this.gc.spawnerMain.SetLighting(component);
			component.transform.parent = this.gc.objectRealsNest.transform;
			component.tr.localScale = this.laserScale;
			this.laser = component.GetComponent<Laser>();
			this.laser.NetworklaserScale = this.laserScale;
			this.laser.laserEmitter = this;
			this.laser.laserEmitter2 = this.otherLaserEmitter;
			if (this.direction == "N" || this.direction == "S")
			{
				this.laser.lightSprite.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
				this.laser.lightSprite.transform.localScale = new Vector3(1f, 0.4f, 1f);
			}
			else
			{
				this.laser.lightSprite.transform.localEulerAngles = Vector3.zero;
				this.laser.lightSprite.transform.localScale = new Vector3(1f, 0.4f, 1f);
			}
			if (this.securityType == "Explosive")
			{
				this.laser.NetworklaserColor = Color.red;
				this.laser.SetColor();
				// The setTag value goes to the pathfinding graph update for the laser's area:
				// Explosive and Trap use 3, Noise uses 6 and MetalDetector uses 0.
				this.laser.GetComponent<GraphUpdateScene>().setTag = 3;
				this.gc.spawnerMain.SpawnDanger(this.laser, "Major", "Varied");
			}
			else if (this.securityType == "Trap")
			{
				this.laser.NetworklaserColor = Color.blue;
				this.laser.SetColor();
				this.laser.GetComponent<GraphUpdateScene>().setTag = 3;
				this.gc.spawnerMain.SpawnDanger(this.laser, "Major", "Varied");
			}
			else if (this.securityType == "Noise")
			{
				this.laser.NetworklaserColor = Color.yellow;
				this.laser.SetColor();
				this.laser.GetComponent<GraphUpdateScene>().setTag = 6;
				this.gc.spawnerMain.SpawnDanger(this.laser, "Major", "Varied");
			}
			else if (this.securityType == "MetalDetector")
			{
				this.laser.NetworklaserColor = Color.blue;
				this.laser.SetColor();
				this.laser.GetComponent<GraphUpdateScene>().setTag = 0;
			}
			// The laser is network-spawned only after all its fields are set, so clients receive
			// the final values.
			if (this.gc.multiplayerMode && this.gc.serverPlayer)
			{
				NetworkServer.Spawn(this.laser.gameObject);
			}
		}
	}

	/// <summary>
	/// Acts only on the original end while a laser exists. It clears the emitting flag on both ends
	/// and destroys the laser, which is why a call on the partner must be routed to the original.
	/// </summary>
	public void LaserOff()
	{
		if (!this.isOtherEmitter && this.laser != null)
		{
			this.NetworkemittingLaser = false;
			// Guards against the partner already having been destroyed.
			if (this.otherLaserEmitter != null && this.otherLaserEmitter.gameObject != null)
			{
				this.otherLaserEmitter.NetworkemittingLaser = false;
			}
			this.laser.DestroyMe();
		}
	}

	/// <summary>
	/// Overload for an ordinary trip, with destroyingLaser false.
	/// </summary>
	public void TripLaser(Agent myAgent, bool thrownItem)
	{
		this.TripLaser(myAgent, thrownItem, false);
	}

	/// <summary>
	/// Returns at once when not emitting, so a beam trips at most once until it is switched on
	/// again. On the server, a MetalDetector beam stays on unless it is being destroyed, and it
	/// raises an alarm only for qualifying agents; every other type shuts off and then applies its
	/// outcome. A client reports the trip to the server instead.
	/// </summary>
	public void TripLaser(Agent myAgent, bool thrownItem, bool destroyingLaser)
	{
		if (!this.emittingLaser)
		{
			return;
		}
		if (this.gc.serverPlayer)
		{
			if (this.securityType == "MetalDetector")
			{
				if (destroyingLaser)
				{
					this.gc.audioHandler.Play(this.laser, "TripLaser");
					this.gc.spawnerMain.SpawnNoise(this.laser.tr.position, 4f, this, "Alarm", myAgent);
					if (myAgent != null)
					{
						this.gc.OwnCheck(myAgent, this.laser.gameObject, "Security", 0);
					}
					this.NetworkemittingLaser = false;
					this.otherLaserEmitter.NetworkemittingLaser = false;
					this.laser.DestroyMe();
					this.graphUpdateScene.Apply();
				}
				// Alarms only when all of the following hold: the agent carries weapons, is a
				// non-local player or the trip came from a thrown item; the agent has another
				// owner that is not 99, or started in a different chunk; the chunk is an Arena,
				// the agent is not an enforcer, or the agent is a player; and this is the original
				// end.
				if (myAgent != null && (myAgent.inventory.HasWeapons() || (!myAgent.localPlayer && myAgent.isPlayer != 0) || thrownItem) && ((myAgent.ownerID != this.owner && myAgent.ownerID != 99) || myAgent.startingChunk != this.startingChunk) && (this.startingChunkRealDescription == "Arena" || !myAgent.enforcer || myAgent.isPlayer != 0) && !this.isOtherEmitter)
				{
					this.gc.audioHandler.Play(this.laser, "TripLaser");
					this.gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
					this.gc.spawnerMain.SpawnStateIndicator(this.otherLaserEmitter, "HighVolume");
					this.gc.spawnerMain.SpawnNoise(this.laser.tr.position, 4f, this, "Alarm", myAgent);
					this.gc.OwnCheck(myAgent, this.laser.gameObject, "Security", 0);
				}
			}
			else
			{
				// The beam is removed before the outcome, and the graph update is reapplied so
				// paths reflect the missing laser.
				if (!this.isOtherEmitter)
				{
					this.gc.audioHandler.Play(this.laser, "TripLaser");
					this.NetworkemittingLaser = false;
					this.otherLaserEmitter.NetworkemittingLaser = false;
					this.laser.DestroyMe();
					this.graphUpdateScene.Apply();
				}
				if (this.securityType == "Explosive" && !this.isOtherEmitter)
				{
					if (this.gc.serverPlayer)
					{
						// Destroys both ends. The TripLaser calls made from each DestroyMe return
						// immediately, because emittingLaser was just cleared.
						this.otherLaserEmitter.DestroyMe();
					}
					this.DestroyMe();
				}
				else if (this.securityType == "Trap" && !this.isOtherEmitter)
				{
					// TrapOperate receives the tripping agent.
					this.TrapOperate(myAgent);
				}
				else if (this.securityType == "Noise" && !this.isOtherEmitter)
				{
					this.gc.spawnerMain.SpawnStateIndicator(this, "HighVolume");
					this.gc.spawnerMain.SpawnStateIndicator(this.otherLaserEmitter, "HighVolume");
					this.gc.spawnerMain.SpawnNoise(this.laser.tr.position, 4f, this, "Alarm", myAgent);
					if (myAgent != null)
					{
						this.gc.OwnCheck(myAgent, this.laser.gameObject, "Security", 0);
					}
				}
			}
		}
		else if (myAgent != null)
		{
			if (this.securityType == "MetalDetector")
			{
				// A client reports a metal detector trip only when its agent carries weapons.
				if (myAgent.inventory.HasWeapons())
				{
					myAgent.objectMult.ObjectAction(this.objectNetID, "TripLaser");
				}
			}
			else
			{
				// The flag is cleared locally right away, so further contacts before the server
				// replies do not send more actions.
				this.NetworkemittingLaser = false;
				myAgent.objectMult.ObjectAction(this.objectNetID, "TripLaser");
			}
		}
	}

	/// <summary>
	/// Only a single hit of at least damageThreshold destroys the emitter; smaller hits reach only
	/// the base handling. The damager is kept so DestroyMe3 can credit the explosion to it.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= this.damageThreshold)
		{
			this.savedDamagerObject = damagerObject;
			this.DestroyMe();
		}
	}

	/// <summary>
	/// Trips the beam through the original end with destroyingLaser set, so even a MetalDetector
	/// beam shuts off and sounds an alarm. When no original is linked, as on the server's original,
	/// the emitter trips itself.
	/// </summary>
	public override void DestroyMe()
	{
		if (this.originalLaserEmitter != null)
		{
			this.originalLaserEmitter.TripLaser(this.lastHitByAgent, false, true);
		}
		else
		{
			this.TripLaser(this.lastHitByAgent, false, true);
		}
		base.DestroyMe();
	}

	/// <summary>
	/// The server spawns the explosion at this emitter. savedDamagerObject is null unless
	/// DamagedObject set it since the last RevertAllVars.
	/// </summary>
	public override void DestroyMe3()
	{
		if (this.securityType == "Explosive" && this.gc.serverPlayer)
		{
			this.gc.spawnerMain.SpawnExplosion(this.savedDamagerObject, this.tr.position, "Normal", false, -1, false, this.FindMustSpawnExplosionOnClients(this.savedDamagerObject));
		}
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// Each of the six synced fields has a setter that goes through SetSyncVar with its own dirty
	/// bit, from 1&lt;&lt;20 for emittingLaser up to 1&lt;&lt;25 for originalLaserEmitterID.
	/// Writing the field directly does not mark it dirty.
	/// </summary>
	public bool NetworkemittingLaser
	{
		get
		{
			return this.emittingLaser;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.emittingLaser, 1048576U);
		}
	}

	public string NetworksecurityType
	{
		get
		{
			return this.securityType;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.securityType, 2097152U);
		}
	}

	public bool NetworkisOtherEmitter
	{
		get
		{
			return this.isOtherEmitter;
		}
		[param: In]
		set
		{
			base.SetSyncVar<bool>(value, ref this.isOtherEmitter, 4194304U);
		}
	}

	public NetworkInstanceId NetworklaserID
	{
		get
		{
			return this.laserID;
		}
		[param: In]
		set
		{
			base.SetSyncVar<UnityEngine.Networking.NetworkInstanceId>(value, ref this.laserID, 8388608U);
		}
	}

	public NetworkInstanceId NetworkotherLaserEmitterID
	{
		get
		{
			return this.otherLaserEmitterID;
		}
		[param: In]
		set
		{
			base.SetSyncVar<UnityEngine.Networking.NetworkInstanceId>(value, ref this.otherLaserEmitterID, 16777216U);
		}
	}

	public NetworkInstanceId NetworkoriginalLaserEmitterID
	{
		get
		{
			return this.originalLaserEmitterID;
		}
		[param: In]
		set
		{
			base.SetSyncVar<UnityEngine.Networking.NetworkInstanceId>(value, ref this.originalLaserEmitterID, 33554432U);
		}
	}

	/// <summary>
	/// A full sync writes all six fields in a fixed order. Otherwise, the dirty mask is written
	/// once, before the first dirty field, and each dirty field follows in bit order; if only
	/// securityType changed, the output is the mask followed by the string.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(this.emittingLaser);
			writer.Write(this.securityType);
			writer.Write(this.isOtherEmitter);
			writer.Write(this.laserID);
			writer.Write(this.otherLaserEmitterID);
			writer.Write(this.originalLaserEmitterID);
			return true;
		}
		bool flag = false;
		if ((base.syncVarDirtyBits & 1048576U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.emittingLaser);
		}
		if ((base.syncVarDirtyBits & 2097152U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.securityType);
		}
		if ((base.syncVarDirtyBits & 4194304U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.isOtherEmitter);
		}
		if ((base.syncVarDirtyBits & 8388608U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.laserID);
		}
		if ((base.syncVarDirtyBits & 16777216U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.otherLaserEmitterID);
		}
		if ((base.syncVarDirtyBits & 33554432U) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.originalLaserEmitterID);
		}
		// The mask is written even when nothing is dirty, so OnDeserialize can always read one.
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag || result;
	}

	/// <summary>
	/// Must read fields in exactly the order and under the same bits that OnSerialize writes them.
	/// Values are assigned to the fields directly.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.emittingLaser = reader.ReadBoolean();
			this.securityType = reader.ReadString();
			this.isOtherEmitter = reader.ReadBoolean();
			this.laserID = reader.ReadNetworkId();
			this.otherLaserEmitterID = reader.ReadNetworkId();
			this.originalLaserEmitterID = reader.ReadNetworkId();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.emittingLaser = reader.ReadBoolean();
		}
		if ((num & 2097152) != 0)
		{
			this.securityType = reader.ReadString();
		}
		if ((num & 4194304) != 0)
		{
			this.isOtherEmitter = reader.ReadBoolean();
		}
		if ((num & 8388608) != 0)
		{
			this.laserID = reader.ReadNetworkId();
		}
		if ((num & 16777216) != 0)
		{
			this.otherLaserEmitterID = reader.ReadNetworkId();
		}
		if ((num & 33554432) != 0)
		{
			this.originalLaserEmitterID = reader.ReadNetworkId();
		}
	}

	/// <summary>
	/// The spawned beam. On the server it is set by LaserOn on the original end; on clients it is
	/// resolved from laserID.
	/// </summary>
	public Laser laser;

	/// <summary>
	/// The partner emitter. On a client, the partner end points this field at itself.
	/// </summary>
	public LaserEmitter otherLaserEmitter;

	/// <summary>
	/// The original emitter. On a client, the original end points this field at itself; on the
	/// server, only the partner has it set.
	/// </summary>
	public LaserEmitter originalLaserEmitter;

	/// <summary>
	/// One of Explosive, Trap, Noise, MetalDetector or empty. It is chosen by the server's original
	/// end and copied to the partner.
	/// </summary>
	[SyncVar]
	public string securityType;

	/// <summary>
	/// True only for a partner spawned by SetupLaserEmitter.
	/// </summary>
	[SyncVar]
	public bool isOtherEmitter;

	[SyncVar]
	public bool emittingLaser = true;

	/// <summary>
	/// Steps walked toward the blocker, capped at 100. SetupLaserEmitter continues from the current
	/// value, and RevertAllVars resets it to 0.
	/// </summary>
	private int stepCount;

	/// <summary>
	/// Beam center and scale, computed by SetupLaserEmitter on the server's original end and used
	/// by LaserOn.
	/// </summary>
	private Vector3 laserPosition;

	private Vector3 laserScale;

	/// <summary>
	/// Network IDs that let clients rebuild the laser and pair references in SetupLaserEmitterLate.
	/// </summary>
	[SyncVar]
	public NetworkInstanceId laserID;

	[SyncVar]
	public NetworkInstanceId otherLaserEmitterID;

	[SyncVar]
	public NetworkInstanceId originalLaserEmitterID;

	/// <summary>
	/// The object that dealt the destroying hit, used as the explosion's source in DestroyMe3.
	/// </summary>
	private PlayfieldObject savedDamagerObject;
}
