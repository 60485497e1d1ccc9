/*
 * A wall-mounted, hackable, networked gun turret. The server places and rotates it against its
 * wall in Start. Then, on each ObjectUpdate while at least one camera is viewing it, it picks the
 * nearest visible agent that isOpponent accepts, turns toward that agent and fires every 0.3
 * seconds. The synced targets string is chosen through hacking buttons. A client forwards its
 * choice to the server as an object action, and the server reapplies relationships in
 * SetTargetRelationships. Server shots are replayed on clients through RpcFireGun, and targets and
 * initialTurretRotation travel through the sync-var serializer at the end of the class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class Turret : ObjectReal
{
	/// <summary>
	/// Holds the defaults shared by a fresh object and a recycled one, so both Awake and
	/// RecycleAwake call it. The turret starts aimed at non-owners. It cannot be used directly but
	/// can be hacked. It is eligible for special spawn chance only outside the tutorial.
	/// </summary>
	public void SetVars()
	{
		this.shiftTowardWalls = true;
		this.faceAwayFromWalls = true;
		this.shiftAmountEW = 0.2f;
		this.shiftAmountN = 0.36f;
		this.Networkinteractable = false;
		this.attachedToWall = true;
		this.Networkhackable = true;
		this.hazardType = "NoFlee";
		this.timeToNextStage = 3f;
		this.Networktargets = "NonOwners";
		// Any single hit of 15 or more damage destroys the turret, as checked in DamagedObject.
		base.NetworkdamageThreshold = 15;
		this.movement = base.GetComponent<Movement>();
		if (this.gc.levelType == "Tutorial")
		{
			this.spawnChanceSpecial = false;
		}
		else
		{
			this.spawnChanceSpecial = true;
		}
		this.electronic = true;
		this.aimAtObject = true;
		this.attractAutoAim = true;
		this.hasUpdate = true;
	}

	/// <summary>
	/// Clears per-use state before the object is reused: the target, shot timer, synced rotation,
	/// and the tracked agent and camera lists. It also stops running coroutines such as
	/// SetClientRotation.
	/// </summary>
	public override void RevertAllVars()
	{
		base.RevertAllVars();
		this.opponent = null;
		this.stage = 0;
		this.timeSinceLastBullet = 0f;
		this.NetworkinitialTurretRotation = 0f;
		this.agentsWhoObjectHates = new List<Agent>();
		this.agentsInView = new List<Agent>();
		this.camerasViewing = new List<int>();
		base.StopAllCoroutines();
	}

	protected override void Awake()
	{
		base.Awake();
		this.SetVars();
		this.movement = base.GetComponent<Movement>();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		this.SetVars();
	}

	/// <summary>
	/// A turret on dangerous floor, a conveyor or a hole removes itself before anything else runs.
	/// Otherwise the hitbox is resized and, on the server only, the turret is rotated and nudged
	/// according to its wall direction. Clients wait for the synced rotation instead.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		TileData tileData = this.gc.tileInfo.GetTileData(this.tr.position);
		if (tileData.dangerousToWalk || tileData.conveyorBelt || tileData.hole)
		{
			this.RemoveMe();
			return;
		}
		base.StartCoroutine(this.SpawnObjectAgentAtStart());
		this.objectHitbox.offset = new Vector2(0.16f, 0f);
		this.objectHitbox.size = new Vector2(0.8f, 0.8f);
		int num = 0;
		int num2 = 0;
		// Looks up the wall-tile grid coordinates just below the turret. num and num2 index
		// tileArray for the corner checks in the N and S cases.
		this.gc.tileInfo.tilemapWalls.GetTileAtPosition(new Vector2(this.tr.position.x, this.tr.position.y - 0.16f), out num, out num2);
		if (this.gc.serverPlayer)
		{
			// A null direction leaves rotation and position unchanged, but the resulting angle is
			// still synced.
			if (this.direction != null)
			{
				if (!(this.direction == "N"))
				{
					if (!(this.direction == "S"))
					{
						if (!(this.direction == "E"))
						{
							if (this.direction == "W")
							{
								// W faces 180 degrees and shifts 0.16 right. E faces 0 degrees and
								// shifts 0.16 left.
								this.tr.rotation = Quaternion.Euler(0f, 0f, 180f);
								this.tr.position = new Vector3(this.tr.position.x + 0.16f, this.tr.position.y, this.tr.position.z);
							}
						}
						else
						{
							this.tr.rotation = Quaternion.Euler(0f, 0f, 0f);
							this.tr.position = new Vector3(this.tr.position.x - 0.16f, this.tr.position.y, this.tr.position.z);
						}
					}
					else
					{
						// S faces 270 degrees. If the tile at num - 1 has a wall material other
						// than Normal, the turret turns to 315 and shifts left. Otherwise, if the
						// tile at num + 1 does, it turns to 225 and shifts right. Every S case
						// rises 0.14.
						this.tr.rotation = Quaternion.Euler(0f, 0f, 270f);
						if (this.gc.tileInfo.tileArray[num - 1, num2].wallMaterial != wallMaterialType.Normal)
						{
							this.tr.rotation = Quaternion.Euler(0f, 0f, 315f);
							this.tr.position = new Vector3(this.tr.position.x - 0.16f, this.tr.position.y + 0.14f, this.tr.position.z);
						}
						else if (this.gc.tileInfo.tileArray[num + 1, num2].wallMaterial != wallMaterialType.Normal)
						{
							this.tr.rotation = Quaternion.Euler(0f, 0f, 225f);
							this.tr.position = new Vector3(this.tr.position.x + 0.16f, this.tr.position.y + 0.14f, this.tr.position.z);
						}
						else
						{
							this.tr.position = new Vector3(this.tr.position.x, this.tr.position.y + 0.14f, this.tr.position.z);
						}
					}
				}
				else
				{
					// N mirrors the S case: 90 degrees by default, 45 with a non-Normal tile at
					// num - 1, 135 with one at num + 1. Every N case drops 0.16.
					this.tr.rotation = Quaternion.Euler(0f, 0f, 90f);
					if (this.gc.tileInfo.tileArray[num - 1, num2].wallMaterial != wallMaterialType.Normal)
					{
						this.tr.rotation = Quaternion.Euler(0f, 0f, 45f);
						this.tr.position = new Vector3(this.tr.position.x - 0.16f, this.tr.position.y - 0.16f, this.tr.position.z);
					}
					else if (this.gc.tileInfo.tileArray[num + 1, num2].wallMaterial != wallMaterialType.Normal)
					{
						this.tr.rotation = Quaternion.Euler(0f, 0f, 135f);
						this.tr.position = new Vector3(this.tr.position.x + 0.16f, this.tr.position.y - 0.16f, this.tr.position.z);
					}
					else
					{
						this.tr.position = new Vector3(this.tr.position.x, this.tr.position.y - 0.16f, this.tr.position.z);
					}
				}
			}
			// Publishing the final angle through the sync var lets clients reproduce it without
			// rerunning the wall checks.
			this.NetworkinitialTurretRotation = this.tr.eulerAngles.z;
			return;
		}
		// Clients skip placement and take the rotation from the server.
		base.StartCoroutine(this.SetClientRotation());
	}

	/// <summary>
	/// Polls once per frame until gc.loadCompleteEarly is set, then applies the synced
	/// initialTurretRotation about the z axis.
	/// </summary>
	private IEnumerator SetClientRotation()
	{
		while (!this.gc.loadCompleteEarly)
		{
			yield return null;
		}
		this.tr.rotation = Quaternion.Euler(0f, 0f, this.initialTurretRotation);
		yield break;
	}

	/// <summary>
	/// Trapping the turret also switches it on.
	/// </summary>
	public override void Trap(Agent myAgent)
	{
		base.Trap(myAgent);
		this.MakeFunctional();
	}

	public override void Interact(Agent agent)
	{
		base.Interact(agent);
	}

	/// <summary>
	/// Remote interaction runs a two-second hacking operation with the agent's current item.
	/// FinishedOperating then opens the target menu.
	/// </summary>
	public override void InteractFar(Agent agent)
	{
		base.InteractFar(agent);
		base.StartCoroutine(this.Operating(this.interactingAgent, this.interactingAgent.interactingUsingItem, 2f, false, "Hacking"));
	}

	/// <summary>
	/// Buttons are shown only when the operation came from a far interaction, as started in
	/// InteractFar.
	/// </summary>
	public override void FinishedOperating()
	{
		if (this.interactingAgent.interactionHelper.interactingFar)
		{
			this.ShowObjectButtons();
		}
	}

	/// <summary>
	/// Adds the three target buttons in a fixed order, each with a parallel buttonsExtra entry, so
	/// the two lists stay index-aligned. The entry is " *" for the current targets value and empty
	/// otherwise. For example, targets == "NonOwners" gives extras "", " *", "".
	/// </summary>
	public override void DetermineButtons()
	{
		base.DetermineButtons();
		this.buttons.Add("TurretAttackOwners");
		if (this.targets == "Owners")
		{
			this.buttonsExtra.Add(" *");
		}
		else
		{
			this.buttonsExtra.Add(string.Empty);
		}
		this.buttons.Add("TurretAttackNonOwners");
		if (this.targets == "NonOwners")
		{
			this.buttonsExtra.Add(" *");
		}
		else
		{
			this.buttonsExtra.Add(string.Empty);
		}
		this.buttons.Add("TurretAttackEveryone");
		if (this.targets == "Everyone")
		{
			this.buttonsExtra.Add(" *");
		}
		else
		{
			this.buttonsExtra.Add(string.Empty);
		}
	}

	/// <summary>
	/// Each target button writes the synced targets value. The server reapplies relationships at
	/// once. A client instead forwards the same action name through objectMult so that ObjectAction
	/// runs on the server. The menu refreshes in both cases, and a null or unrecognised text closes
	/// the interaction.
	/// </summary>
	public override void PressedButton(string buttonText, int buttonPrice)
	{
		base.PressedButton(buttonText, buttonPrice);
		string a = buttonText;
		if (a != null)
		{
			if (!(a == "TurretAttackEveryone"))
			{
				if (!(a == "TurretAttackAllies"))
				{
					if (!(a == "TurretAttackEnemies"))
					{
						if (!(a == "TurretAttackOwners"))
						{
							if (a == "TurretAttackNonOwners")
							{
								this.Networktargets = "NonOwners";
								if (this.gc.serverPlayer)
								{
									this.SetTargetRelationships();
								}
								else
								{
									this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "TurretAttackNonOwners");
								}
								this.RefreshButtons();
							}
							else
							{
								this.StopInteraction();
							}
						}
						else
						{
							this.Networktargets = "Owners";
							if (this.gc.serverPlayer)
							{
								this.SetTargetRelationships();
							}
							else
							{
								this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "TurretAttackOwners");
							}
							this.RefreshButtons();
						}
					}
					else
					{
						this.Networktargets = "Enemies";
						if (this.gc.serverPlayer)
						{
							this.SetTargetRelationships();
						}
						else
						{
							this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "TurretAttackEnemies");
						}
						this.RefreshButtons();
					}
				}
				else
				{
					this.Networktargets = "Allies";
					if (this.gc.serverPlayer)
					{
						this.SetTargetRelationships();
					}
					else
					{
						this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "TurretAttackAllies");
					}
					this.RefreshButtons();
				}
			}
			else
			{
				this.Networktargets = "Everyone";
				if (this.gc.serverPlayer)
				{
					this.SetTargetRelationships();
				}
				else
				{
					this.interactingAgent.objectMult.ObjectAction(this.objectNetID, "TurretAttackEveryone");
				}
				this.RefreshButtons();
			}
		}
		else
		{
			this.StopInteraction();
		}
	}

	/// <summary>
	/// Server-side receiver of a client's target choice: sets targets and recomputes relationships.
	/// The action is skipped when noMoreObjectActions is set, and that flag is reset to false
	/// afterwards so only this one call is affected.
	/// </summary>
	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		if (!this.noMoreObjectActions)
		{
			string a = myAction;
			if (a != null)
			{
				if (!(a == "TurretAttackEveryone"))
				{
					if (!(a == "TurretAttackAllies"))
					{
						if (!(a == "TurretAttackEnemies"))
						{
							if (!(a == "TurretAttackOwners"))
							{
								if (a == "TurretAttackNonOwners")
								{
									this.Networktargets = "NonOwners";
									this.SetTargetRelationships();
								}
							}
							else
							{
								this.Networktargets = "Owners";
								this.SetTargetRelationships();
							}
						}
						else
						{
							this.Networktargets = "Enemies";
							this.SetTargetRelationships();
						}
					}
					else
					{
						this.Networktargets = "Allies";
						this.SetTargetRelationships();
					}
				}
				else
				{
					this.Networktargets = "Everyone";
					this.SetTargetRelationships();
				}
			}
		}
		this.noMoreObjectActions = false;
	}

	/// <summary>
	/// Walks every agent. Agents the turret would now target (brain state ignored) get their hate
	/// and strikes toward its objectAgent cleared and a mutual Neutral relation. Non-targeted
	/// agents sharing the turret's owner ID become mutually Aligned. All other agents keep their
	/// relations.
	/// </summary>
	public void SetTargetRelationships()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			if (this.isOpponent(this.gc.agentList[i], false))
			{
				this.gc.agentList[i].relationships.SetRelHate(this.objectAgent, 0);
				this.gc.agentList[i].relationships.SetStrikes(this.objectAgent, 0);
				this.gc.agentList[i].relationships.SetRel(this.objectAgent, "Neutral");
				this.objectAgent.relationships.SetRel(this.gc.agentList[i], "Neutral");
			}
			else if (this.gc.agentList[i].ownerID == this.owner)
			{
				this.gc.agentList[i].relationships.SetRelHate(this.objectAgent, 0);
				this.gc.agentList[i].relationships.SetStrikes(this.objectAgent, 0);
				this.gc.agentList[i].relationships.SetRel(this.objectAgent, "Aligned");
				this.objectAgent.relationships.SetRel(this.gc.agentList[i], "Aligned");
			}
		}
	}

	public void ToggleFunctional()
	{
		if (this.functional)
		{
			this.MakeNonFunctional(null);
		}
		else
		{
			this.MakeFunctional();
		}
	}

	public void SwitchOn()
	{
	}

	public void SwitchOff()
	{
	}

	/// <summary>
	/// The synced flag changes only when it differs, so calling this on a working turret runs just
	/// the base logic.
	/// </summary>
	public override void MakeFunctional()
	{
		base.MakeFunctional();
		if (!this.functional)
		{
			this.Networkfunctional = true;
			this.SwitchOn();
		}
	}

	/// <summary>
	/// Switching off also removes the turret's light via DestroyLightReal.
	/// </summary>
	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (this.functional)
		{
			this.Networkfunctional = false;
			this.DestroyLightReal();
			this.SwitchOff();
		}
	}

	/// <summary>
	/// Sight is clear when no collider in myLayerMaskEfficient lies on the segment from the turret
	/// to the object. The turret's current facing plays no part.
	/// </summary>
	public bool HasLOSObject360(PlayfieldObject playfieldObject)
	{
		return !Physics2D.Linecast(this.tr.position, playfieldObject.tr.position, this.myLayerMaskEfficient);
	}

	/// <summary>
	/// Damage does not accumulate. Only a single hit at or above damageThreshold destroys the
	/// turret, so two hits of 14 leave it standing.
	/// </summary>
	public override void DamagedObject(PlayfieldObject damagerObject, float damageAmount)
	{
		base.DamagedObject(damagerObject, damageAmount);
		if (damageAmount >= (float)this.damageThreshold)
		{
			this.DestroyMe(damagerObject);
		}
	}

	/// <summary>
	/// Invisible, ghost and object agents, unowned prisoners (prisoner &gt; 0 with ownerID 0) and
	/// agents with InvisibleToCameras are never targets. brainMustBeActive additionally rejects
	/// agents whose brain is inactive.
	/// </summary>
	public bool isOpponent(Agent myAgent, bool brainMustBeActive)
	{
		if (!brainMustBeActive || myAgent.brain.active)
		{
			if (!myAgent.invisible && !myAgent.ghost && !myAgent.objectAgent)
			{
				if (myAgent.prisoner <= 0 || myAgent.ownerID != 0)
				{
					if (!myAgent.statusEffects.hasTrait("InvisibleToCameras"))
					{
						// An agent counts as an owner only if it shares the owner ID and also
						// shares either the starting chunk or a non-zero starting sector. Example:
						// owner 2, agent owner 2, different chunk, turret sector 0, so the agent
						// is targeted under NonOwners.
						if (this.targets == "NonOwners")
						{
							if (myAgent.ownerID != this.owner || (myAgent.startingChunk != this.startingChunk && (this.startingSector == 0 || myAgent.startingSector != this.startingSector)))
							{
								return true;
							}
						}
						else if (this.targets == "Owners")
						{
							// Among eligible agents, this test is the exact complement of the
							// NonOwners test.
							if (myAgent.ownerID == this.owner && (myAgent.startingChunk == this.startingChunk || (this.startingSector != 0 && myAgent.startingSector == this.startingSector)))
							{
								return true;
							}
						}
						else if (this.targets == "Everyone")
						{
							return true;
						}
					}
				}
			}
		}
		// Any other targets value, including Allies and Enemies, targets no one.
		return false;
	}

	/// <summary>
	/// Rebuilds agentsInView from scratch, keeping eligible agents in line of sight while the
	/// turret is functional and not destroyed. It then picks the nearest by straight-line distance
	/// as opponent. With an empty list, opponent stays null.
	/// </summary>
	public void FindOpponent()
	{
		this.agentsInView.Clear();
		if (this.functional && !this.destroyed)
		{
			this.opponent = null;
			for (int i = 0; i < this.gc.agentList.Count; i++)
			{
				bool flag = this.isOpponent(this.gc.agentList[i], true);
				if (flag && this.HasLOSObject360(this.gc.agentList[i]))
				{
					this.agentsInView.Add(this.gc.agentList[i]);
				}
			}
		}
		this.opponent = null;
		Agent agent = null;
		float num = 100000f;
		for (int j = 0; j < this.agentsInView.Count; j++)
		{
			// The strict comparison means a tie keeps the agent that comes earlier in
			// gc.agentList.
			float num2 = Vector2.Distance(this.tr.position, this.agentsInView[j].tr.position);
			if (num2 < num)
			{
				agent = this.agentsInView[j];
				num = num2;
			}
		}
		if (agent != null)
		{
			this.opponent = agent;
		}
	}

	/// <summary>
	/// Only clients act on this, because the server has already fired its own bullet.
	/// </summary>
	[ClientRpc]
	public void RpcFireGun(int bulletNetID, NetworkInstanceId opponentID)
	{
		if (!this.gc.serverPlayer)
		{
			this.FireGun(bulletNetID, opponentID);
		}
	}

	/// <summary>
	/// The server calls this with -1 and NetworkInstanceId.Invalid and uses its own opponent. A
	/// client resolves the opponent from the network ID sent in the RPC.
	/// </summary>
	public void FireGun(int bulletNetID, NetworkInstanceId opponentID)
	{
		if (!this.gc.serverPlayer)
		{
			this.opponent = ClientScene.FindLocalObject(opponentID).GetComponent<Agent>();
		}
		if (this.opponent != null)
		{
			// The bullet spawns at the turret, is rotated toward the opponent, and is moved 0.48
			// forward along that heading.
			Bullet bullet = this.gc.spawnerMain.SpawnBullet(this.tr.position, bulletStatus.Normal, this);
			bullet.movement.RotateToObjectOffsetTr(this.opponent.go);
			bullet.movement.MoveForwardTransform(0.48f);
			this.gc.audioHandler.Play(this, "MachineGunFire");
			if (this.gc.multiplayerMode)
			{
				if (this.gc.serverPlayer)
				{
					// In multiplayer the server picks a bullet ID from 0 to 9999 and sends it with
					// the opponent's ID, so clients tag their copy with the same ID. A client uses
					// the ID it received.
					bullet.bulletNetID = UnityEngine.Random.Range(0, 10000);
					opponentID = this.opponent.objectNetID;
					this.CallRpcFireGun(bullet.bulletNetID, opponentID);
					return;
				}
				bullet.bulletNetID = bulletNetID;
			}
		}
	}

	/// <summary>
	/// Server-only per-frame logic. Targets are searched only while camerasViewing is non-empty;
	/// otherwise the view list and opponent are cleared.
	/// </summary>
	public override void ObjectUpdate()
	{
		if (!this.destroyed && this.activeObject && this.gc.serverPlayer)
		{
			if (this.camerasViewing.Count > 0)
			{
				this.FindOpponent();
			}
			else
			{
				this.agentsInView.Clear();
				this.opponent = null;
			}
			if (this.opponent != null)
			{
				// The shot timer counts down only while an opponent is held.
				this.timeSinceLastBullet -= Time.deltaTime;
				Vector3 vector = this.opponent.tr.position - this.tr.position;
				vector.Normalize();
				// 57.29578 converts radians to degrees. For example, an opponent straight above
				// gives atan2(1, 0) = 1.5708 rad = 90 degrees. Slerp then turns a deltaTime * 15
				// fraction of the way per frame.
				float z = Mathf.Atan2(vector.y, vector.x) * 57.29578f;
				Quaternion b = Quaternion.Euler(0f, 0f, z);
				this.tr.rotation = Quaternion.Slerp(this.tr.rotation, b, Time.deltaTime * 15f);
				if (this.timeSinceLastBullet <= 0f)
				{
					// Resetting to 0.3 seconds gives a held target a little over three shots per
					// second.
					this.timeSinceLastBullet = 0.3f;
					this.FireGun(-1, NetworkInstanceId.Invalid);
					// The first shot at an agent makes every agent that is Aligned, Loyal or
					// Submissive toward it add 5 hate toward the turret. The list limits this to
					// once per opponent until RevertAllVars.
					if (!this.agentsWhoObjectHates.Contains(this.opponent))
					{
						this.agentsWhoObjectHates.Add(this.opponent);
						for (int i = 0; i < this.gc.agentList.Count; i++)
						{
							string rel = this.gc.agentList[i].relationships.GetRel(this.opponent);
							if (rel == "Aligned" || rel == "Loyal" || rel == "Submissive")
							{
								this.gc.agentList[i].relationships.AddRelHate(this.objectAgent, 5);
							}
						}
					}
				}
			}
		}
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// The setter marks dirty bit 1048576, the same mask OnSerialize and OnDeserialize test for
	/// targets.
	/// </summary>
	public string Networktargets
	{
		get
		{
			return this.targets;
		}
		[param: In]
		set
		{
			base.SetSyncVar<string>(value, ref this.targets, 1048576U);
		}
	}

	/// <summary>
	/// Bit 2097152 marks initialTurretRotation as dirty.
	/// </summary>
	public float NetworkinitialTurretRotation
	{
		get
		{
			return this.initialTurretRotation;
		}
		[param: In]
		set
		{
			base.SetSyncVar<float>(value, ref this.initialTurretRotation, 2097152U);
		}
	}

	/// <summary>
	/// Client-side dispatcher registered in the static constructor. It reads the packed bullet ID,
	/// then the opponent network ID, in the order CallRpcFireGun writes them.
	/// </summary>
	protected static void InvokeRpcRpcFireGun(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcFireGun called on server.");
			return;
		}
		((Turret)obj).RpcFireGun((int)reader.ReadPackedUInt32(), reader.ReadNetworkId());
	}

	/// <summary>
	/// Server-only. Writes two leading short values, the kRpcRpcFireGun id, this object's netId and
	/// then the arguments, and sends the message on channel 0.
	/// </summary>
	public void CallRpcFireGun(int bulletNetID, NetworkInstanceId opponentID)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFireGun called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)Turret.kRpcRpcFireGun);
		networkWriter.Write(base.GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)bulletNetID);
		networkWriter.Write(opponentID);
		this.SendRPCInternal(networkWriter, 0, "RpcFireGun");
	}

	/// <summary>
	/// Registers InvokeRpcRpcFireGun under kRpcRpcFireGun so incoming messages with that id reach
	/// this class.
	/// </summary>
	static Turret()
	{
		NetworkBehaviour.RegisterRpcDelegate(typeof(Turret), Turret.kRpcRpcFireGun, new NetworkBehaviour.CmdDelegate(Turret.InvokeRpcRpcFireGun));
		NetworkCRC.RegisterBehaviour("Turret", 0);
	}

	/// <summary>
	/// A full update writes both fields unconditionally. A delta update writes the dirty mask once
	/// before the first changed field, then each dirty field in bit order. If nothing changed, the
	/// mask is still written so OnDeserialize can always read it.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = base.OnSerialize(writer, forceAll);
		if (forceAll)
		{
			writer.Write(this.targets);
			writer.Write(this.initialTurretRotation);
			return true;
		}
		bool flag = false;
		if ((1048576U & base.syncVarDirtyBits) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.targets);
		}
		if ((2097152U & base.syncVarDirtyBits) != 0U)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(this.initialTurretRotation);
		}
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag || result;
	}

	/// <summary>
	/// Must read in OnSerialize's order: full state reads both fields, while delta state reads the
	/// mask, then only the flagged fields.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			this.targets = reader.ReadString();
			this.initialTurretRotation = reader.ReadSingle();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 1048576) != 0)
		{
			this.targets = reader.ReadString();
		}
		if ((num & 2097152) != 0)
		{
			this.initialTurretRotation = reader.ReadSingle();
		}
	}

	/// <summary>
	/// Target chosen by FindOpponent on the server, or resolved from the RPC on a client. Null when
	/// no one is targeted.
	/// </summary>
	public Agent opponent;

	/// <summary>
	/// Agents already shot at, so the allies' hate penalty is applied only once per agent.
	/// </summary>
	public List<Agent> agentsWhoObjectHates = new List<Agent>();

	public int stage;

	public float timeToNextStage;

	[SyncVar]
	public string targets;

	/// <summary>
	/// Seconds until the next shot.
	/// </summary>
	public float timeSinceLastBullet;

	public List<Agent> agentsInView = new List<Agent>();

	/// <summary>
	/// A non-empty list is what enables target searching in ObjectUpdate.
	/// </summary>
	public List<int> camerasViewing = new List<int>();

	[SyncVar]
	public float initialTurretRotation;

	/// <summary>
	/// Layers whose colliders block line of sight in HasLOSObject360.
	/// </summary>
	public LayerMask myLayerMaskEfficient;

	private Movement movement;

	/// <summary>
	/// RPC id shared by the registration, CallRpcFireGun and the dispatcher.
	/// </summary>
	private static int kRpcRpcFireGun = 1691583012;
}
