/*
 * Sets up agents and world objects at spawn time, and rebuilds agents when they change type.
 * TransformAgent resets an existing agent step by step, and most of its steps sit in their own
 * try/catch so one failure is logged and the rest still run. ActionsAfterAgentSpawn adds
 * per-spawn-type effects, relationships and goals. SpawnEnforcer and SpawnButlerBot call
 * SpawnAgent and then configure the agents it returns. spawnObjectReal creates and registers world
 * objects, advancing the shared gc.objectRealCount counter.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class SpawnerMain : MonoBehaviour
{
	/// <summary>
	/// Rebuilds an existing agent as agentType; transformationType is passed on to SetupAgentStats
	/// and SetRelsLate2. Traits are stripped first unless the type is "Possessing" or
	/// "Transforming", in which case existing traits carry over into the new setup.
	/// </summary>
	public void TransformAgent(Agent myAgent, string agentType, string transformationType)
	{
		try
		{
			if (transformationType != "Possessing" && transformationType != "Transforming")
			{
				// Walks from the end and reads index i - 1, so the loop covers indices Count-1
				// down to 0 and stays valid if RemoveTrait shrinks TraitList; with 3 traits it
				// removes indices 2, 1, 0.
				for (int i = myAgent.statusEffects.TraitList.Count; i > 0; i--)
				{
					myAgent.statusEffects.RemoveTrait(myAgent.statusEffects.TraitList[i - 1].traitName);
				}
			}
		}
		catch
		{
			Debug.LogError(string.Concat(new object[] { "TransformAgent Error in RemoveTrait: ", myAgent, " - ", agentType, " - ", transformationType }));
		}
		myAgent.StartCoroutine(myAgent.JustSpawned());
		myAgent.agentName = agentType;
		// Only local player agents get custom character data.
		if (myAgent.isPlayer != 0 && myAgent.localPlayer)
		{
			try
			{
				// isPlayer 1 to 4 picks customData1 to customData4; if that slot is null or
				// isPlayer is outside 1 to 4, null is still assigned, which clears any earlier
				// customCharacterData.
				SaveCharacterData customData = null;
				if (this.gc.sessionDataBig.customData1 != null && myAgent.isPlayer == 1)
				{
					customData = this.gc.sessionDataBig.customData1;
				}
				else if (this.gc.sessionDataBig.customData2 != null && myAgent.isPlayer == 2)
				{
					customData = this.gc.sessionDataBig.customData2;
				}
				else if (this.gc.sessionDataBig.customData3 != null && myAgent.isPlayer == 3)
				{
					customData = this.gc.sessionDataBig.customData3;
				}
				else if (this.gc.sessionDataBig.customData4 != null && myAgent.isPlayer == 4)
				{
					customData = this.gc.sessionDataBig.customData4;
				}
				myAgent.customCharacterData = customData;
			}
			catch
			{
				Debug.LogError(string.Concat(new object[] { "TransformAgent SessionData Error: ", myAgent, " - ", agentType, " - ", transformationType }));
			}
		}
		myAgent.SetupAgentStats(transformationType);
		// prevDir is cleared before SetupFeatures rebuilds the hitbox features for the new type.
		myAgent.agentHitboxScript.prevDir = string.Empty;
		myAgent.agentHitboxScript.SetupFeatures();
		try
		{
			// The face refresh is a coroutine on the health bar, started only when both the bar
			// and nonClickableGUI are active.
			if (myAgent.isPlayer > 0 && myAgent.localPlayer && myAgent.healthBar.gameObject.activeSelf && this.gc.nonClickableGUI.gameObject.activeSelf)
			{
				myAgent.healthBar.StartCoroutine(myAgent.healthBar.SetupFaceAfterTick());
			}
		}
		catch
		{
			Debug.LogError(string.Concat(new object[] { "TransformAgent HealthBar Error: ", myAgent, " - ", agentType, " - ", transformationType }));
		}
		try
		{
			// A hair type listed in the "NotHairStyles" table forces white hair on both the hitbox
			// and objectMult; agents named "Custom" keep their colour. A missing table key throws
			// and is logged by the catch below.
			if (myAgent.localPlayer && myAgent.agentName != "Custom")
			{
				foreach (RandomElement element in this.gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
				{
					if (element.rName == myAgent.agentHitboxScript.hairType)
					{
						myAgent.agentHitboxScript.hairColor = AgentHitbox.white;
						myAgent.agentHitboxScript.hairColorName = "White";
						myAgent.objectMult.hairColor = "White";
						break;
					}
				}
			}
		}
		catch
		{
			Debug.LogError(string.Concat(new object[] { "TransformAgent HairColor Error: ", myAgent, " - ", agentType, " - ", transformationType }));
		}
		// Only the server player schedules the relationship setup, and it runs later as a
		// coroutine rather than inline.
		if (this.gc.serverPlayer)
		{
			base.StartCoroutine(this.SetRelsLate2(transformationType, myAgent));
		}
	}

	/// <summary>
	/// Applies spawn-source behaviour by matching spawnType; a null or unlisted type does nothing,
	/// and "WarZoneOpponent" matches but deliberately adds nothing. Most cases play the "Spawn"
	/// particle and sound and set effectsOnSpawn.
	/// </summary>
	private void ActionsAfterAgentSpawn(Agent myAgent, PlayfieldObject agentSource, Agent cameFromAgent, string spawnType)
	{
		if (spawnType != null)
		{
			switch (spawnType)
			{
			case "ButlerBot":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				break;
			case "CloneMachine":
				// The clone is hired by cameFromAgent and may follow it between levels.
				myAgent.agentInteractions.HireUnofficially(myAgent, cameFromAgent);
				myAgent.SayDialogue("CloneMachineAgent");
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.canGoBetweenLevels = true;
				myAgent.SetDefaultGoal("WanderFar");
				break;
			case "FriendPhone":
				myAgent.agentInteractions.HireUnofficially(myAgent, cameFromAgent);
				myAgent.SayDialogue("CloneMachineAgent");
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.canGoBetweenLevels = true;
				// Every agent whose opponent is cameFromAgent gets hate level 5 from the new
				// agent, so the summoned friend turns on the summoner's current enemies.
				for (int i = 0; i < this.gc.agentList.Count; i++)
				{
					Agent agent = this.gc.agentList[i];
					if (agent.opponent == cameFromAgent)
					{
						myAgent.relationships.SetRelHate(agent, 5);
					}
				}
				break;
			case "Gravestone":
			{
				// The risen agent hates whoever broke the gravestone unless that agent has
				// "NoOwnCheckOnBreak".
				if (cameFromAgent != null && !cameFromAgent.statusEffects.hasTrait("NoOwnCheckOnBreak"))
				{
					myAgent.relationships.SetRelHate(cameFromAgent, 5);
				}
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.SetDefaultGoal("Wander");
				// agentSource must be an ObjectReal; the cast throws otherwise, and a null source
				// fails on the owner read. The agent inherits the gravestone's owner and chunk
				// location.
				ObjectReal objectReal = (ObjectReal)agentSource;
				myAgent.ownerID = objectReal.owner;
				myAgent.startingChunk = objectReal.startingChunk;
				myAgent.startingChunkReal = objectReal.startingChunkReal;
				myAgent.hasStartingChunkReal = true;
				myAgent.startingSector = objectReal.startingSector;
				if (cameFromAgent != null)
				{
					myAgent.movement.RotateToObject(cameFromAgent);
				}
				myAgent.modLeashes = 1;
				// Every agent sharing myAgent's startingChunk is set Aligned in both directions.
				foreach (Agent agent in this.gc.agentList)
				{
					if (agent.startingChunk == myAgent.startingChunk)
					{
						agent.relationships.SetRelInitial(myAgent, "Aligned");
						myAgent.relationships.SetRelInitial(agent, "Aligned");
					}
				}
				break;
			}
			case "Hologram":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				break;
			case "Necronomicon":
				// Same as FriendPhone except there is no dialogue line.
				myAgent.agentInteractions.HireUnofficially(myAgent, cameFromAgent);
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.canGoBetweenLevels = true;
				for (int j = 0; j < this.gc.agentList.Count; j++)
				{
					Agent agent = this.gc.agentList[j];
					if (agent.opponent == cameFromAgent)
					{
						myAgent.relationships.SetRelHate(agent, 5);
					}
				}
				break;
			case "PoliceBox":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				break;
			case "InstallMalware":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				break;
			case "WarZoneHero":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				break;
			case "WarZoneOpponent":
				break;
			case "SatelliteDish":
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.canGoBetweenLevels = true;
				myAgent.SetDefaultGoal("WanderFar");
				break;
			// The shapeshifter flees, always runs, can change levels, carries money and hates each
			// player at level 5.
			case "SecretShapeshifter":
			{
				myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
				this.gc.audioHandler.Play(myAgent, "Spawn");
				myAgent.objectMultExtra.effectsOnSpawn = true;
				myAgent.canGoBetweenLevels = true;
				myAgent.mustFlee = true;
				myAgent.SetDefaultGoal("WanderFar");
				myAgent.alwaysRun = true;
				myAgent.StartCoroutine(myAgent.JustSpawnedNoHitbox());
				InvItem invItem = new InvItem();
				invItem.invItemName = "Money";
				// The int overload of Random.Range excludes the upper bound, so the count is 80 to
				// 100.
				invItem.invItemCount = UnityEngine.Random.Range(80, 101);
				invItem.ItemSetup(false);
				myAgent.inventory.AddItem(invItem);
				for (int k = 0; k < this.gc.playerAgentList.Count; k++)
				{
					myAgent.relationships.SetRelHate(this.gc.playerAgentList[k], 5);
				}
				break;
			}
			}
		}
	}

	/// <summary>
	/// Looks for an open tile 0.64 units below, above, right, then left of spawnedFromObject and
	/// takes the first whose wallMaterial is 0. For an object at (3.2, 6.4) it checks (3.2, 5.76)
	/// first. If all four are walls, position stays Vector3.zero.
	/// </summary>
	public void SpawnEnforcer(Agent criminal, Agent causerAgent, ObjectReal spawnedFromObject, string spawnType, Vector3 alternatePos)
	{
		Vector3 position = Vector3.zero;
		Vector3 position2 = new Vector3(spawnedFromObject.tr.position.x, spawnedFromObject.tr.position.y - 0.64f, spawnedFromObject.tr.position.z);
		Vector3 position3 = new Vector3(spawnedFromObject.tr.position.x, spawnedFromObject.tr.position.y + 0.64f, spawnedFromObject.tr.position.z);
		Vector3 position4 = new Vector3(spawnedFromObject.tr.position.x + 0.64f, spawnedFromObject.tr.position.y, spawnedFromObject.tr.position.z);
		Vector3 position5 = new Vector3(spawnedFromObject.tr.position.x - 0.64f, spawnedFromObject.tr.position.y, spawnedFromObject.tr.position.z);
		TileData tileData = this.gc.tileInfo.GetTileData(position2);
		TileData tileData2 = this.gc.tileInfo.GetTileData(position3);
		TileData tileData3 = this.gc.tileInfo.GetTileData(position4);
		TileData tileData4 = this.gc.tileInfo.GetTileData(position5);
		if (tileData.wallMaterial == 0)
		{
			position = position2;
		}
		else if (tileData2.wallMaterial == 0)
		{
			position = position3;
		}
		else if (tileData3.wallMaterial == 0)
		{
			position = position4;
		}
		else if (tileData4.wallMaterial == 0)
		{
			position = position5;
		}
		// "PoliceBox" spawns one Cop2 and "InstallMalware" four CopBots; any other type spawns one
		// agent with an empty name.
		string myAgentName = string.Empty;
		List<Agent> list = new List<Agent>();
		int num = 1;
		if (spawnType == "PoliceBox")
		{
			myAgentName = "Cop2";
		}
		else if (spawnType == "InstallMalware")
		{
			myAgentName = "CopBot";
			num = 4;
		}
		for (int i = 0; i < num; i++)
		{
			list.Add(this.gc.spawnerMain.SpawnAgent(position, spawnedFromObject, myAgentName, spawnType, causerAgent));
			if (spawnType == "InstallMalware")
			{
				// list[i] is the agent added in this same iteration, because the list grows by
				// exactly one per pass.
				list[i].agentSecurityBeams.securityType = "Laptop";
			}
		}
		// A hacked police box damages its own enforcers by 200 health, and the criminal and
		// protection setup below is skipped.
		bool hackedParameters = false;
		if (spawnedFromObject.objectName == "PoliceBox")
		{
			PoliceBox policeBox = (PoliceBox)spawnedFromObject;
			hackedParameters = policeBox.hackedParameters;
		}
		if (hackedParameters)
		{
			for (int j = 0; j < list.Count; j++)
			{
				list[j].statusEffects.ChangeHealth(-200f);
			}
		}
		else if (criminal != null)
		{
			// Enforcer 0 investigates the criminal's position; enforcer 1 investigates
			// alternatePos when it is non-zero; all others wander far. With four CopBots and
			// alternatePos zero, index 0 investigates and indices 1 to 3 wander. Every enforcer
			// gets the criminal as its investigationTarget.
			for (int k = 0; k < list.Count; k++)
			{
				list[k].investigationTarget = criminal;
				if (k == 0)
				{
					list[k].investigatePosition = criminal.tr.position;
					list[k].SetDefaultGoal("Investigate");
					list[k].investigation = 1;
				}
				else if (k == 1 && alternatePos != Vector3.zero)
				{
					list[k].investigatePosition = alternatePos;
					list[k].SetDefaultGoal("Investigate");
					list[k].investigation = 1;
				}
				else
				{
					list[k].investigatePosition = criminal.tr.position;
					list[k].SetDefaultGoal("WanderFar");
				}
				// Police box cops and the criminal hate each other at level 5.
				if (spawnType == "PoliceBox")
				{
					list[k].relationships.SetRelHate(criminal, 5);
					criminal.relationships.SetRelHate(list[k], 5);
				}
				if (spawnType == "InstallMalware")
				{
					list[k].alwaysActiveWanderFar = true;
					list[k].agentActive = true;
				}
				// The random weapon is added with pickup sounds muted, and sounds are re-enabled
				// afterwards.
				list[k].inventory.DontPlayPickupSounds(true);
				list[k].inventory.AddRandWeapon();
				list[k].inventory.DontPlayPickupSounds(false);
			}
		}
		else if (causerAgent != null && causerAgent.isPlayer != 0)
		{
			for (int l = 0; l < list.Count; l++)
			{
				list[l].relationships.StartCoroutine(list[l].relationships.joinPartyDelay(causerAgent, "HireAsProtection"));
				list[l].relationships.LeavePartyAfterSeconds(10f);
				list[l].protectingAgent = causerAgent;
				causerAgent.hasProtector = true;
				list[l].SetDefaultGoal("Investigate");
				list[l].investigation = 5;
				list[l].inventory.DontPlayPickupSounds(true);
				list[l].inventory.AddRandWeapon();
				list[l].inventory.DontPlayPickupSounds(false);
			}
		}
	}

	public void SpawnButlerBot()
	{
		// The bot spawns 0.64 units below elevatorDown, is tracked in butlerBotList and is marked
		// to think on its next brain update.
		Vector3 position = new Vector3(this.gc.elevatorDown.tr.position.x, this.gc.elevatorDown.tr.position.y - 0.64f, this.gc.elevatorDown.tr.position.z);
		Agent agent = this.SpawnAgent(position, null, "ButlerBot", "ButlerBot", null);
		this.gc.butlerBotList.Add(agent);
		agent.inventory.DontPlayPickupSounds(true);
		agent.inventory.AddRandWeapon();
		agent.inventory.DontPlayPickupSounds(false);
		agent.brainUpdate.activeNextUpdate = true;
	}

	/// <summary>
	/// Creates a world object of objectType from a pool or by instantiating its prefab; a key
	/// missing from objectPrefabDic throws. The spawn z is forced to 0, then recomputed below.
	/// </summary>
	public ObjectReal spawnObjectReal(Vector3 objectPos, PlayfieldObject objectSource, string objectType)
	{
		Vector3 position = new Vector3(objectPos.x, objectPos.y, 0f);
		GameObject gameObject = null;
		if (this.gc.objectPools)
		{
			gameObject = this.gc.poolsScene.SpawnObjectReal(objectType, this.gr.objectPrefabDic[objectType], position);
		}
		else
		{
			gameObject = UnityEngine.Object.Instantiate<GameObject>(this.gr.objectPrefabDic[objectType], position, Quaternion.Euler(0f, 0f, 0f));
		}
		ObjectReal component = gameObject.GetComponent<ObjectReal>();
		gameObject.name = objectType + " (" + component.UID + ")";
		component.objectName = objectType;
		component.startingChunk = 0;
		component.startingPosition = component.tr.position;
		component.startingChunkReal = null;
		component.hasStartingChunkReal = false;
		if (!component.movingObject)
		{
			component.gameObject.isStatic = true;
		}
		if (component.blocksView)
		{
			component.gameObject.layer = 8;
		}
		component.direction = "S";
		TileData tileData = this.gc.tileInfo.GetTileData(objectPos);
		component.startingChunk = tileData.chunkID;
		int objectRealCount;
		objectRealCount = this.gc.objectRealCount;
		// Post-increment: the object receives the current counter and the stored counter rises by
		// one, so a count of 7 gives ID 7 and leaves 8.
		component.objectRealID = objectRealCount++;
		this.gc.objectRealCount = objectRealCount;
		// z = -2 + y / 1000, so objects further up get a larger z; y = 10 gives -1.99. Floor
		// objects override this with a fixed -0.3 below.
		component.transform.position = new Vector3(component.transform.position.x, component.transform.position.y, -2f + component.transform.position.y * 100f / 100000f);
		if (component.OnFloor)
		{
			if (!component.onShadowLayer)
			{
				component.spr.GetComponent<Renderer>().sortingLayerName = "Floors";
			}
			component.transform.position = new Vector3(component.transform.position.x, component.transform.position.y, -0.3f);
		}
		// The first child is placed at local z -1E-06, just in front of the object along z.
		component.transform.GetChild(0).transform.localPosition = new Vector3(0f, 0f, -1E-06f);
		this.gc.tileInfo.DirtyWalls(1.5f);
		if (component.objectCollider != null)
		{
			// Starting collider and hitbox sizes and offsets are recorded when those colliders
			// exist.
			component.startingBoxColliderSize = component.objectCollider.size;
			component.startingBoxColliderOffset = component.objectCollider.offset;
		}
		if (component.objectHitbox != null)
		{
			component.startingSpriteBoxColliderSize = component.objectHitbox.size;
			component.startingSpriteBoxColliderOffset = component.objectHitbox.offset;
		}
		component.startingObjectSprite = component.objectName;
		// In multiplayer, the server network-spawns every object that is not simple. Once loading
		// is complete, each remote player's visibility is refreshed so the new object reaches
		// them.
		if (this.gc.multiplayerMode && this.gc.serverPlayer && !component.simpleObject)
		{
			NetworkServer.Spawn(gameObject);
			if (this.gc.loadCompleteReally)
			{
				for (int i = 0; i < this.gc.playerAgentList.Count; i++)
				{
					if (!this.gc.playerAgentList[i].localPlayer)
					{
						this.gc.playerAgentList[i].networkVisibilityPlayer.RefreshAll();
					}
				}
			}
		}
		return component;
	}

	/// <summary>
	/// Convenience overload that passes -1 as the final argument.
	/// </summary>
	public Bullet SpawnBullet(Vector3 bulletPos, bulletStatus bulletType, PlayfieldObject myPlayfieldObject)
	{
		return this.SpawnBullet(bulletPos, bulletType, myPlayfieldObject, -1);
	}
}
