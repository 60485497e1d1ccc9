/*
 * Runs an agent's per-frame and physics-step behaviour for a Unity character. AgentUpdate ticks
 * timers, syncs names and walking state in multiplayer, applies ooze damage, expires holograms,
 * keeps ghosts inside the level and near their co-op partner, and, for player 1, refreshes the
 * "use with item" glow flags on world objects. Objects queued by SetCheckUseWithItemsAgain are
 * consumed and cleared in that same glow pass. AgentFixedUpdate switches high-speed wall-break
 * detection on or off and picks one movement mode. DontHitAlignedCheck returns false when a hit on
 * another agent should be suppressed because of traits and the relationship codes held by each
 * side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class Agent : PlayfieldObject
{
	public void SetOverHole(bool isOver)
	{
		if (isOver)
		{
			overHole = true;
		}
		else
		{
			overHole = false;
		}
	}

	/// <summary>
	/// Returns true when this agent may hit otherAgent. The own-kind test runs first, so certain
	/// big-quest agents can still be blocked by it before their always-true shortcut applies.
	/// </summary>
	public bool DontHitAlignedCheck(Agent otherAgent)
	{
		bool result = true;
		bool selfDontHitAligned = statusEffects.hasTrait("DontHitAligned");
		bool otherDontHitAligned = otherAgent.statusEffects.hasTrait("DontHitAligned");
		relStatus relCode = relationships.GetRelCode(otherAgent);
		relStatus relCode2 = otherAgent.relationships.GetRelCode(this);
		// Agents with the same name, where either has DontHitOwnKind and the target is alive, are
		// blocked if both are players. They are also blocked if the target is not a quest kill
		// target and neither side is Hostile toward the other; a side that is a player ignores its
		// own hostility here.
		if (agentName == otherAgent.agentName && !otherAgent.dead && (statusEffects.hasTrait("DontHitOwnKind") || otherAgent.statusEffects.hasTrait("DontHitOwnKind")) && ((otherAgent.killForQuest == null && (relCode != relStatus.Hostile || isPlayer != 0) && (relCode2 != relStatus.Hostile || otherAgent.isPlayer != 0)) || (isPlayer != 0 && otherAgent.isPlayer != 0)))
		{
			return false;
		}
		// These big-quest agents skip every aligned-trait rule below.
		if (isBigQuestObject && (bigQuestType == "Gangbanger" || bigQuestType == "GangbangerB" || bigQuestType == "Vampire" || bigQuestType == "Assassin"))
		{
			return true;
		}
		if ((selfDontHitAligned || otherDontHitAligned) && !otherAgent.dead)
		{
			// Two zombified agents never hit each other when either side has the trait.
			if (zombified && otherAgent.zombified)
			{
				result = false;
			}
			else if ((relCode == relStatus.Aligned || relCode == relStatus.Loyal || relCode == relStatus.Submissive || (isPlayer != 0 && otherAgent.isPlayer != 0)) && otherAgent.killForQuest == null && relCode2 != relStatus.Hostile)
			{
				result = false;
			}
			else if ((relCode2 == relStatus.Aligned || relCode2 == relStatus.Loyal || relCode2 == relStatus.Submissive || (isPlayer != 0 && otherAgent.isPlayer != 0)) && otherAgent.killForQuest == null && relCode != relStatus.Hostile)
			{
				result = false;
			}
		}
		// A hired agent without the trait still inherits its employer's DontHitAligned. This rule
		// only uses this agent's relationship code and only runs while the result is still true.
		if (employer != null && result && (relCode == relStatus.Aligned || relCode == relStatus.Loyal || relCode == relStatus.Submissive || (isPlayer != 0 && otherAgent.isPlayer != 0)) && employer.statusEffects.hasTrait("DontHitAligned") && otherAgent.killForQuest == null && relCode2 != relStatus.Hostile)
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Queues an object for the next glow pass. If no inventory change forces a full scan, player
	/// 1's AgentUpdate scans only the queued objects and then empties the list.
	/// </summary>
	public void SetCheckUseWithItemsAgain(ObjectReal myObjectReal)
	{
		objectRealCheckList.Add(myObjectReal);
	}

	/// <summary>
	/// Destruction happens 1.5 seconds of scaled game time later, via DestroyLate2.
	/// </summary>
	public void DestroyLate()
	{
		StartCoroutine(DestroyLate2());
	}

	private IEnumerator DestroyLate2()
	{
		yield return new WaitForSeconds(1.5f);
		DestroyMe();
	}

	/// <summary>
	/// Holds the flag true for one second. A second start while running does not extend the window,
	/// because the first coroutine still clears the flag one second after it began.
	/// </summary>
	private IEnumerator RecentlyAddedStatusEffect()
	{
		recentlyAddedStatusEffect = true;
		yield return new WaitForSeconds(1f);
		recentlyAddedStatusEffect = false;
	}

	public void AgentUpdate()
	{
		if (gc.multiplayerMode)
		{
			if (isPlayer > 0)
			{
				// A player with the placeholder name is renamed once its unique number is known.
				if (playerUniqueNum != 0 && base.name == "PlayerrX")
				{
					base.name = "Playerr" + playerUniqueNum;
				}
			}
			else if (!gc.serverPlayer)
			{
				if (playerColor != 0 && base.name == "PlayerrX")
				{
					if (!gc.playerAgentList.Contains(this))
					{
						gc.playerAgentList.Add(this);
					}
					// A client that sees a colored placeholder agent adds it to the player list
					// once and marks it with isPlayer 99. On the next frame it therefore takes the
					// player branch above.
					isPlayer = 99;
					StartCoroutine(WaitToGetNewClientInfo());
				}
				else if (base.name == "PlayerrX")
				{
					base.name = agentName + " (" + objectNetID + ")";
				}
			}
			// The server writes the synced field only when it differs, so the network setter does
			// not fire every frame.
			if (gc.serverPlayer && multWalking != walking)
			{
				NetworkmultWalking = walking;
			}
			// Agents this client does not drive copy the synced value back: player-colored agents
			// always, and all others when the client is not controlling them.
			if (!gc.serverPlayer && !localPlayer && (playerColor != 0 || !gc.clientControlling))
			{
				walking = multWalking;
			}
		}
		timeSinceSpawn += Time.deltaTime;
		// Countdowns stop once they reach zero or below. Because pause uses >= 0, it finishes
		// slightly negative. For example, 0.5 seconds at a delta of 0.016 lasts 32 frames and ends
		// at -0.012.
		if (pause >= 0f)
		{
			pause -= Time.deltaTime;
		}
		if (recentlyKnockedBack > 0f)
		{
			recentlyKnockedBack -= Time.deltaTime;
		}
		if (cantShowHealthBar > 0f)
		{
			cantShowHealthBar -= Time.deltaTime;
		}
		if (investigatingCrime)
		{
			crimeInvestigationTime += Time.deltaTime;
		}
		if (justKnocked > 0f)
		{
			justKnocked -= Time.deltaTime;
		}
		if (butlerBot && gc.serverPlayer)
		{
			timeSinceCleaned += Time.deltaTime;
			// After 20 seconds the server spawns a replacement butler bot and destroys this one.
			// The flag keeps a second spawn from happening before destruction completes.
			if (timeSinceCleaned > 20f && !spawnedAnotherButlerBot)
			{
				gc.spawnerMain.SpawnButlerBot();
				spawnedAnotherButlerBot = true;
				SpawnParticleEffect("Spawn", tr.position);
				gc.audioHandler.Play(this, "SpawnOnClients");
				DestroyMe();
			}
		}
		if (objectMultExtraVars.secretWerewolf && !dead && !transforming)
		{
			List<Agent> playerAgents = gc.playerAgentList;
			for (int i = 0; i < playerAgents.Count; i++)
			{
				Agent watcher = playerAgents[i];
				if (watcher.statusEffects.hasTrait("WerewolfAwareness") && watcher.localPlayer && !watcher.dead && !watcher.ghost)
				{
					// The timer advances once per qualifying local watcher, so two watchers make
					// it run twice as fast.
					timeSinceWerewolfAlert += Time.deltaTime;
					float distance = Vector2.Distance(watcher.curPosition, curPosition);
					// The alert interval is distance/3, clamped to 0.5–5 seconds. An agent 6 units
					// away alerts every 2 seconds, and one 1 unit away every 0.5 seconds. Because
					// of the 9-unit cutoff, the longest real interval is just under 3 seconds.
					if (distance < 9f && timeSinceWerewolfAlert >= Mathf.Clamp(distance / 3f, 0.5f, 5f))
					{
						gc.spawnerMain.SpawnStateIndicator(watcher, "WerewolfAwareness");
						timeSinceWerewolfAlert = 0f;
					}
				}
			}
		}
		if (curTileData.spillOoze)
		{
			// Ooze is processed by the server for NPCs and locally for the player who owns the
			// agent, so damage is counted once.
			if (!ghost && !disappeared && !preventStatusEffects && !jumped && (isPlayer == 0 || localPlayer) && (gc.serverPlayer || localPlayer))
			{
				oozeTime += Time.deltaTime;
				if (isPlayer == 0 && gc.serverPlayer)
				{
					tempRun = true;
					// A server NPC runs while on ooze. It also retreats indoors if it has no
					// starting chunk or its starting position is outdoors.
					if (startingChunk == 0 || !gc.tileInfo.IsIndoors(startingPosition, false))
					{
						RetreatIndoors();
					}
				}
				// Each full second on ooze costs 3 health, or 1 under the LowHealth challenge. The
				// last-hit references are cleared first so the death is credited to Nature.
				if (oozeTime > 1f)
				{
					lastHitByAgent = null;
					justHitByAgent2 = null;
					deathMethod = "Ooze";
					deathKiller = "Nature";
					if (gc.challenges.Contains("LowHealth"))
					{
						statusEffects.ChangeHealth(-1f);
					}
					else
					{
						statusEffects.ChangeHealth(-3f);
					}
					gc.audioHandler.Play(this, "WithdrawalDamage");
					oozeTime = 0f;
				}
			}
		}
		else
		{
			// An agent that retreated keeps running until it is indoors.
			if (retreatedIndoors)
			{
				if (gc.tileInfo.IsIndoors(curPosition, false))
				{
					tempRun = false;
				}
				else
				{
					tempRun = true;
				}
			}
			// This runs after the indoor check, so an agent that has just left ooze stops running
			// that frame even if it is still outdoors.
			if (oozeTime > 0f)
			{
				tempRun = false;
			}
			oozeTime = 0f;
		}
		if (inCombatRecentlyTime > 0f)
		{
			inCombatRecentlyTime -= Time.deltaTime;
			if (inCombatRecentlyTime <= 0f)
			{
				inCombatRecently = false;
			}
		}
		// When the timer runs out, the server kills the hologram without a corpse: it disappears
		// and plays a spawn effect instead.
		if (hologram && gc.serverPlayer)
		{
			hologramTime -= Time.deltaTime;
			if (hologramTime <= 0f && !dead)
			{
				Networkdead = true;
				statusEffects.Disappear();
				if (gc.multiplayerMode)
				{
					objectMult.Disappear();
				}
				SpawnParticleEffect("Spawn", tr.position);
				gc.audioHandler.Play(this, "Spawn");
			}
		}
		if (ghost)
		{
			// Ghosts are clamped to the range 0 to levelSizePixels on both axes.
			if (tr.position.x < 0f)
			{
				tr.position = new Vector3(0f, tr.position.y, tr.position.z);
			}
			else if (tr.position.x > gc.loadLevel.levelSizePixels)
			{
				tr.position = new Vector3(gc.loadLevel.levelSizePixels, tr.position.y, tr.position.z);
			}
			if (tr.position.y < 0f)
			{
				tr.position = new Vector3(tr.position.x, 0f, tr.position.z);
			}
			else if (tr.position.y > gc.loadLevel.levelSizePixels)
			{
				tr.position = new Vector3(tr.position.x, gc.loadLevel.levelSizePixels, tr.position.z);
			}
		}
		if (isPlayer > 0 && gc.coopMode && ghost)
		{
			Agent otherPlayer = null;
			if (isPlayer == 1)
			{
				otherPlayer = gc.playerAgent2;
			}
			else if (isPlayer == 2)
			{
				otherPlayer = gc.playerAgent;
			}
			// A ghost more than 13.44 units from the other co-op player is pulled back to them,
			// unless either of them has already finished the level.
			if (Vector2.Distance((Vector2)tr.position, (Vector2)otherPlayer.tr.position) > 13.44f && !finishedLevel && !otherPlayer.finishedLevel)
			{
				TeleportToOtherPlayer();
			}
		}
		if (isPlayer == 1 && !gc.objectGlowDisabled)
		{
			// On the first run, the inventory snapshots are seeded and a full glow scan is forced.
			if (prevItemList.Count == 0)
			{
				for (int j = 0; j < inventory.InvItemList.Count; j++)
				{
					prevItemList.Add(inventory.InvItemList[j]);
				}
				checkUseWithItemsAgain = true;
				if (gc.coopMode || gc.fourPlayerMode)
				{
					for (int k = 0; k < gc.playerAgent2.inventory.InvItemList.Count; k++)
					{
						prevItemList2.Add(gc.playerAgent2.inventory.InvItemList[k]);
					}
					checkUseWithItemsAgain = true;
					if (gc.fourPlayerMode)
					{
						for (int l = 0; l < gc.playerAgent3.inventory.InvItemList.Count; l++)
						{
							prevItemList3.Add(gc.playerAgent3.inventory.InvItemList[l]);
						}
						checkUseWithItemsAgain = true;
						for (int m = 0; m < gc.playerAgent4.inventory.InvItemList.Count; m++)
						{
							prevItemList4.Add(gc.playerAgent4.inventory.InvItemList[m]);
						}
						checkUseWithItemsAgain = true;
					}
				}
			}
			// Slots are compared by item name, so changing which item sits in a slot triggers a
			// rescan, but quantity changes of the same item do not.
			for (int n = 0; n < inventory.InvItemList.Count; n++)
			{
				if (inventory.InvItemList[n].invItemName != prevItemList[n].invItemName)
				{
					checkUseWithItemsAgain = true;
				}
			}
			if (gc.coopMode || gc.fourPlayerMode)
			{
				for (int slot = 0; slot < inventory.InvItemList.Count; slot++)
				{
					if (gc.playerAgent2.inventory.InvItemList[slot].invItemName != prevItemList2[slot].invItemName)
					{
						checkUseWithItemsAgain = true;
					}
					if (!gc.fourPlayerMode)
					{
						continue;
					}
					if (gc.playerAgent3.inventory.InvItemList[slot].invItemName != prevItemList3[slot].invItemName)
					{
						checkUseWithItemsAgain = true;
					}
					if (gc.playerAgent4.inventory.InvItemList[slot].invItemName != prevItemList4[slot].invItemName)
					{
						checkUseWithItemsAgain = true;
					}
				}
			}
			// On clients, a set glowDirty also forces a full scan.
			if (gc.multiplayerMode && !gc.serverPlayer && glowDirty)
			{
				checkUseWithItemsAgain = true;
			}
			bool checkListOnly = false;
			// If nothing else requested a scan but objects are queued, only those queued objects
			// are scanned.
			if (!checkUseWithItemsAgain && objectRealCheckList.Count != 0)
			{
				checkUseWithItemsAgain = true;
				checkListOnly = true;
			}
			if (checkUseWithItemsAgain)
			{
				List<ObjectReal> objectsToCheck = gc.objectRealList;
				int objectCount = objectsToCheck.Count;
				if (checkListOnly)
				{
					objectsToCheck = objectRealCheckList;
					objectCount = objectRealCheckList.Count;
				}
				List<InvItem> items = inventory.InvItemList;
				int itemCount = items.Count;
				for (int objectIndex = 0; objectIndex < objectCount; objectIndex++)
				{
					ObjectReal objectReal = objectsToCheck[objectIndex];
					// Objects without a sprite, or that are destroyed, burning or in use, are
					// skipped and keep their previous flags.
					if (objectReal.objectSprite == null || objectReal.destroyed || objectReal.fire != null || objectReal.interactingAgent != null)
					{
						continue;
					}
					// Index 0 holds player 1's flags. Index 1 holds the combined flags of every
					// other co-op player.
					objectReal.objectSprite.useWithItem[0] = false;
					objectReal.objectSprite.useWithItemB[0] = false;
					objectReal.objectSprite.useWithItem[1] = false;
					objectReal.objectSprite.useWithItemB[1] = false;
					bool hasUsableItem = false;
					bool hasSpecialItem = false;
					bool isDoor = false;
					bool isSafe = false;
					if (objectReal.objectName == "Door")
					{
						isDoor = true;
					}
					else if (objectReal.objectName == "Safe")
					{
						isSafe = true;
					}
					// For ordinary objects the scan stops at the first usable item. Doors and
					// safes keep scanning until a key or a safe combination appears. For example,
					// a door with a usable crowbar and then a key gets both the plain flag and the
					// B flag.
					for (int itemIndex = 0; itemIndex < itemCount; itemIndex++)
					{
						InvItem invItem = items[itemIndex];
						if (!objectReal.playerHasUsableItem(invItem))
						{
							continue;
						}
						objectReal.objectSprite.useWithItem[0] = true;
						hasUsableItem = true;
						if (isDoor)
						{
							if (invItem.isKey)
							{
								objectReal.objectSprite.useWithItemB[0] = true;
								hasSpecialItem = true;
								break;
							}
						}
						else if (isSafe)
						{
							if (invItem.isSafeCombination)
							{
								objectReal.objectSprite.useWithItemB[0] = true;
								hasSpecialItem = true;
								break;
							}
						}
						else
						{
							break;
						}
					}
					if (gc.coopMode || gc.fourPlayerMode)
					{
						// Player 1 is skipped here because slot 0 already covers their items.
						for (int playerIndex = 0; playerIndex < gc.playerAgentList.Count; playerIndex++)
						{
							Agent coopPlayer = gc.playerAgentList[playerIndex];
							if (coopPlayer.isPlayer == 1)
							{
								continue;
							}
							List<InvItem> otherItems = coopPlayer.inventory.InvItemList;
							int otherItemCount = otherItems.Count;
							for (int otherItemIndex = 0; otherItemIndex < otherItemCount; otherItemIndex++)
							{
								InvItem otherItem = otherItems[otherItemIndex];
								if (!objectReal.playerHasUsableItem(otherItem))
								{
									continue;
								}
								objectReal.objectSprite.useWithItem[1] = true;
								hasUsableItem = true;
								if (isDoor)
								{
									if (otherItem.isKey)
									{
										objectReal.objectSprite.useWithItemB[1] = true;
										hasSpecialItem = true;
										break;
									}
								}
								else if (isSafe)
								{
									if (otherItem.isSafeCombination)
									{
										objectReal.objectSprite.useWithItemB[1] = true;
										hasSpecialItem = true;
										break;
									}
								}
								else
								{
									break;
								}
							}
						}
					}
					// These booleans are shared across all players, so a player's glow shader is
					// turned Off only when no player has a usable item.
					if (!hasUsableItem && !hasSpecialItem && (objectReal.objectSprite.curShader[0] == "UseWithItem" || objectReal.objectSprite.curShader[0] == "UseWithItemB"))
					{
						objectReal.objectSprite.mustRefreshColor = true;
						objectReal.objectSprite.curShader[0] = "Off";
						objectReal.objectSprite.RefreshRenderer();
					}
					if (gc.coopMode || gc.fourPlayerMode)
					{
						if (!hasUsableItem && !hasSpecialItem && (objectReal.objectSprite.curShader[1] == "UseWithItem" || objectReal.objectSprite.curShader[1] == "UseWithItemB"))
						{
							objectReal.objectSprite.mustRefreshColor = true;
							objectReal.objectSprite.curShader[1] = "Off";
							objectReal.objectSprite.RefreshRenderer();
						}
						if (gc.fourPlayerMode)
						{
							if (!hasUsableItem && !hasSpecialItem && (objectReal.objectSprite.curShader[2] == "UseWithItem" || objectReal.objectSprite.curShader[2] == "UseWithItemB"))
							{
								objectReal.objectSprite.mustRefreshColor = true;
								objectReal.objectSprite.curShader[2] = "Off";
								objectReal.objectSprite.RefreshRenderer();
							}
							if (!hasUsableItem && !hasSpecialItem && (objectReal.objectSprite.curShader[3] == "UseWithItem" || objectReal.objectSprite.curShader[3] == "UseWithItemB"))
							{
								objectReal.objectSprite.mustRefreshColor = true;
								objectReal.objectSprite.curShader[3] = "Off";
								objectReal.objectSprite.RefreshRenderer();
							}
						}
					}
				}
			}
			// After the pass, the queue and the flags are cleared and the inventories are
			// re-snapshotted, ready for next frame's comparison.
			if (objectRealCheckList.Count != 0)
			{
				objectRealCheckList.Clear();
			}
			checkUseWithItemsAgain = false;
			glowDirty = false;
			prevItemList.Clear();
			for (int itemSlot = 0; itemSlot < inventory.InvItemList.Count; itemSlot++)
			{
				prevItemList.Add(inventory.InvItemList[itemSlot]);
			}
			if (gc.coopMode || gc.fourPlayerMode)
			{
				prevItemList2.Clear();
				for (int itemSlot2 = 0; itemSlot2 < gc.playerAgent2.inventory.InvItemList.Count; itemSlot2++)
				{
					prevItemList2.Add(gc.playerAgent2.inventory.InvItemList[itemSlot2]);
				}
				if (gc.fourPlayerMode)
				{
					prevItemList3.Clear();
					for (int itemSlot3 = 0; itemSlot3 < gc.playerAgent3.inventory.InvItemList.Count; itemSlot3++)
					{
						prevItemList3.Add(gc.playerAgent3.inventory.InvItemList[itemSlot3]);
					}
					prevItemList4.Clear();
					for (int itemSlot4 = 0; itemSlot4 < gc.playerAgent4.inventory.InvItemList.Count; itemSlot4++)
					{
						prevItemList4.Add(gc.playerAgent4.inventory.InvItemList[itemSlot4]);
					}
				}
			}
		}
		if (objectAgent)
		{
			// On the server, an object agent follows its object while the object moves.
			if (gc.serverPlayer && assignedObjectReal != null && assignedObjectReal.movingObject)
			{
				tr.position = assignedObjectReal.tr.position;
			}
			// Until the object is on fire, network IDs are re-linked every frame. The server
			// publishes both IDs, and a client resolves the object locally and links it back to
			// this agent.
			if (gc.multiplayerMode && !hasObjectAgentFire)
			{
				if (gc.serverPlayer)
				{
					assignedObjectReal.NetworkobjectAgentID = objectNetID;
					NetworkassignedObjectRealID = assignedObjectReal.objectNetID;
				}
				else
				{
					GameObject assignedObject = ClientScene.FindLocalObject(assignedObjectRealID);
					if (assignedObject != null)
					{
						assignedObjectReal = assignedObject.GetComponent<ObjectReal>();
						assignedObjectReal.objectAgent = this;
						assignedObjectReal.hasObjectAgent = true;
					}
				}
			}
		}
		if (gc.multiplayerMode && ((gc.serverPlayer && !localPlayer && isPlayer != 0) || (!gc.serverPlayer && !localPlayer && (!gc.clientControlling || isPlayer != 0))))
		{
			// Agents driven by another machine take their rotation from the byte-encoded
			// syncAngle.
			rb.rotation = movement.FindRotationFromByte(syncAngle);
		}
		if (jumped)
		{
			agentSpriteAnimator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
			agentSpriteAnimator.enabled = true;
			agentSpriteAnimator.Play("AgentSpriteJump");
		}
		else if (underWater && !depthMask.activeSelf && !jumped)
		{
			agentHitboxScript.EnterWater();
		}
		else if (!underWater && depthMask.activeSelf && !jumped)
		{
			agentHitboxScript.ExitWater();
		}
		// Once a dead body slows to 4 or below, it stops hitting items, and the hit list is
		// emptied.
		if (dead && agentHitboxScript.dontHitItems && rb.velocity.magnitude <= 4f)
		{
			agentHitboxScript.objectList.Clear();
			agentHitboxScript.dontHitItems = false;
		}
		// This runs once: if no attacker is set, the dummy agent is used as the default.
		if (!setInitialJustHitByAgent)
		{
			if (justHitByAgent == null && gc.dummyAgent != null)
			{
				justHitByAgent = gc.dummyAgent;
			}
			setInitialJustHitByAgent = true;
		}
		if (combat.specialAttackTime > 0f)
		{
			statusEffects.HeldSpecialAbility();
		}
	}

	public void AgentFixedUpdate()
	{
		// Physics runs only while the brain is active, or during the first second after death.
		if (brain.active || (dead && deadTime < 1f))
		{
			if (!ghost && (bouncy || chargingForward))
			{
				float magnitude = rb.velocity.magnitude;
				// The break threshold is 17 minus breakSpeedModifier; a modifier of 2 gives 15.
				// The detector raycasts if any of the last three speeds exceeded it.
				if (magnitude > 17 - wallDestroyDetector.breakSpeedModifier || wallDestroyDetector.previousMagnitude > 17 - wallDestroyDetector.breakSpeedModifier || wallDestroyDetector.previousPreviousMagnitude > 17 - wallDestroyDetector.breakSpeedModifier)
				{
					wallDestroyDetector.RaycastCollisions();
				}
				wallDestroyDetector.previousPreviousPosition = previousPosition;
				wallDestroyDetector.previousPosition = tr.position;
				bool handledFastMovement = false;
				// Fast movement uses the fixed value 17, not the modified one. Layer 10 together
				// with the detector colliders and continuous collision lets the agent break walls.
				// If wallsStop is set, the agent is put back on layer 20 instead.
				if (magnitude > 17f || chargingForward)
				{
					if (!melee.specialLunge)
					{
						if (!wallDestroyDetector.wallsStop)
						{
							go.layer = 10;
							wallDestroyDetectorCollider.enabled = true;
							wallDestroyDetector.rb.simulated = true;
							wallDestroyDetector.mySmallerDetectorCollider.enabled = true;
							if ((gc.serverPlayer && !localPlayer && isPlayer != 0 && recentlyKnockedBack > 0f) || (!gc.serverPlayer && !localPlayer && recentlyKnockedBack > 0f))
							{
								agentCollider.enabled = true;
							}
							rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
						}
						else
						{
							go.layer = 20;
							wallDestroyDetector.DisableIfPossible();
							StartCoroutine(wallDestroyDetector.RevertWallDestroyDetector());
						}
						handledFastMovement = true;
					}
				}
				// When the agent is no longer fast, it returns to layer 20 once; after that the
				// layer check fails.
				if (!handledFastMovement && (wallDestroyDetector.wallsStop || go.layer == 10))
				{
					wallDestroyDetector.wallsStop = false;
					go.layer = 20;
					wallDestroyDetector.DisableIfPossible();
					StartCoroutine(wallDestroyDetector.RevertWallDestroyDetector());
				}
			}
			// Only one movement mode runs per step. Dizziness comes first and is applied by the
			// server or by a client that has lost control.
			if (dizzy && !dead && !frozen && !hasGettingArrestedByAgent && !hasGettingBitByAgent && (gc.serverPlayer || clientOutOfControl))
			{
				movement.DizzyMovement();
			}
			else if (isPlayer > 0 && !dead && localPlayer)
			{
				movement.PlayerMovement();
			}
			else if (isPlayer == 0 && gc.serverPlayer && chargingForward)
			{
				// Force is applied along the direction stored on the previous step, then the
				// direction is updated from the current facing. The charge therefore lags one
				// physics step behind rotation.
				float angle = tr.eulerAngles.z - 90f;
				Vector3 direction = Quaternion.AngleAxis(angle, Vector3.forward) * Vector3.up;
				rb.AddForce(chargeDirection * 54f);
				chargeDirection = direction.normalized;
			}
		}
	}
}
