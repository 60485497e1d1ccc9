/*
 * Agent teleport logic: deciding whether an agent may teleport, picking where to land, and running
 * the timed move. CanTeleport and CanTeleportToObject return "Yes" or a reason key, and may say
 * that key as dialogue. TeleportToObject, TeleportToObjective and TeleportToOtherPlayer pick a
 * target and call Teleport, using FindTeleportLocation or FindLocationNearLocation to find a
 * landing spot. TeleportMultiple then pulls co-op or four-player partners along. Teleport2 runs
 * the move itself: start effects, the position change, return effects and clearing input blocks,
 * with TeleportEndFailSafe resetting the teleport flags over the next frames. The short coroutines
 * at the end hold agent flags true for a fixed delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Pathfinding;

public partial class Agent : PlayfieldObject {
	
	/// <summary>
	/// Teleport2 runs in two timed halves: start effects at the old spot, a wait of about 0.5s, the
	/// move to pos, a wait of about 0.7s, then return effects and clearing the player's input
	/// blocks. It ends by starting TeleportEndFailSafe, which clears teleporting.
	/// </summary>
	IEnumerator Teleport2(Vector3 pos) {
		Debug.Log("Teleport");
		TeleportEffects(tr.position);
		// For networked or local multi-player players the code waits two frames, then waits 0.5 *
		// Time.timeScale. WaitForSeconds counts scaled time, so this stays near 0.5 real seconds.
		// For example, at timeScale 0.5 it waits 0.25 scaled seconds, which is 0.5 real seconds.
		if ((gc.coopMode || gc.fourPlayerMode || gc.multiplayerMode) && isPlayer > 0) {
			yield return null;
			yield return null;
			yield return new WaitForSeconds (0.5f * Time.timeScale);
		} else {
			yield return new WaitForSeconds (0.5f);
		}
		// The melee hitbox is switched off before tr.position changes, so it is not left active
		// across the jump.
		melee.meleeHitbox.SetDisabled ();
		tr.position = pos;
		if (gc.loadComplete) {
			if (gc.coopMode || gc.fourPlayerMode) {
				StartCoroutine (DisplayPlayerIndicator (3));
			}
		}
		// Unlike the first wait, this condition leaves out fourPlayerMode, so four-player players
		// take the plain 0.7s wait here.
		if ((gc.coopMode || gc.multiplayerMode) && isPlayer > 0) {
			yield return null;
			yield return null;
			yield return new WaitForSeconds (0.7f * Time.timeScale);
		} else {
			yield return new WaitForSeconds (0.7f);
		}
		TeleportReturnEffects(pos);
		if (isPlayer > 0 && localPlayer) {
			// Each call clears one named block reason for this player's slot by passing 0. The
			// slot is isPlayer - 1, so player 1 uses index 0. TeleportEndFailSafe repeats the same
			// list one frame later.
			gc.playerControl.SetCantPressGameplayButtons ("Teleport", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Trip", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Jump", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("FellInHole", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Charge", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Bite", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Frozen", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Electrocuted", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Dizzy", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("All", 0, isPlayer - 1);
		}
		StartCoroutine(TeleportEndFailSafe());
		// The minimap is hidden after 2s only if this agent has not started another teleport. For
		// player 2 this happens only when player one is dead or a ghost and is not teleporting.
		if (localPlayer) {
			if (isPlayer == 1 && !teleporting) {
				yield return new WaitForSeconds(2.0f);
				gc.mainGUI.HideMinimap(true);
			} else if (isPlayer == 2 && !teleporting) {
				if (gc.playerAgent.dead || gc.playerAgent.ghost) {
					if (!gc.playerAgent.teleporting) {
						yield return new WaitForSeconds(2.0f);
						gc.mainGUI.HideMinimap(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets justEndedTeleport for the first frame, clears teleporting after one frame, and drops
	/// justEndedTeleport one frame after that. The remaining frames only log the input-block state.
	/// </summary>
	IEnumerator TeleportEndFailSafe() {
		justEndedTeleport = true;
		melee.meleeHitbox.SetDisabled ();
		yield return null;
		if (isPlayer > 0 && localPlayer) {
			gc.playerControl.SetCantPressGameplayButtons ("Teleport", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Trip", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Jump", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("FellInHole", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Charge", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Bite", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Frozen", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Electrocuted", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("Dizzy", 0, isPlayer - 1);
			gc.playerControl.SetCantPressGameplayButtons ("All", 0, isPlayer - 1);
		}
		// teleporting is cleared only after a frame has passed and the input blocks are reset
		// again. For one more frame justEndedTeleport stays true while teleporting is already
		// false.
		teleporting = false;
		yield return null;
		justEndedTeleport = false;
		if (isPlayer > 0 && localPlayer) {
			Debug.Log ("Teleport End 1: " + this + gc.playerControl.cantPressGameplayButtonsP [isPlayer - 1] + gc.playerControl.cantPressGameplayButtons + " - " + teleporting + " - " + dead);
		}
		yield return null;
		if (isPlayer > 0 && localPlayer) {
			Debug.Log ("Teleport End 2: " + this + gc.playerControl.cantPressGameplayButtonsP [isPlayer - 1] + gc.playerControl.cantPressGameplayButtons + " - " + teleporting + " - " + dead);
		}
		yield return null;
		if (isPlayer > 0 && localPlayer) {
			Debug.Log ("Teleport End 3: " + this + gc.playerControl.cantPressGameplayButtonsP [isPlayer - 1] + gc.playerControl.cantPressGameplayButtons + " - " + teleporting + " - " + dead);
		}
	}
	
	/// <summary>
	/// Passing null makes the overload search the player list for a partner.
	/// </summary>
	public void TeleportToOtherPlayer() {
		TeleportToOtherPlayer (null);
	}
	
	/// <summary>
	/// Picks the partner. In co-op the pairing is fixed by isPlayer. In four-player or multiplayer
	/// mode it uses specificOtherAgent, else the first other player that is alive and not a ghost,
	/// else any other player. Nothing happens if no partner is found or playerIndicator is null.
	/// </summary>
	public void TeleportToOtherPlayer(Agent specificOtherAgent) {
		Agent otherAgent = null;
		if (gc.coopMode) {
			if (isPlayer == 1) {
				otherAgent = gc.playerAgent2;
			} else if (isPlayer == 2) {
				otherAgent = gc.playerAgent;
			}
		} else if (gc.fourPlayerMode || gc.multiplayerMode) {
			otherAgent = specificOtherAgent;
			if (otherAgent == null) {
				for (int i = 0; i < gc.playerAgentList.Count; i++) {
					Agent checkAgent = gc.playerAgentList [i];
					if (checkAgent != this && !checkAgent.dead && !checkAgent.ghost) {
						otherAgent = checkAgent;
						break;
					}
				}
				if (otherAgent == null) {
					for (int i = 0; i < gc.playerAgentList.Count; i++) {
						Agent checkAgent = gc.playerAgentList [i];
						if (checkAgent != this) {
							otherAgent = checkAgent;
							break;
						}
					}
				}
			}
		}
		if (playerIndicator != null && otherAgent != null) {
			// The indicator is parked 0.64 units above the current spot at z -9 before the agent
			// moves. The landing spot is 0.32 to 0.96 units from the partner.
			playerIndicator.tr.position = new Vector3 (tr.position.x, tr.position.y + 0.64f, -9);
			Teleport (gc.tileInfo.FindLocationNearLocation (otherAgent.tr.position, otherAgent, 0.32f, 0.96f, true, false), false, true);
			if (gc.loadComplete) {
				StartCoroutine (DisplayPlayerIndicator (3));
			}
		}
	}
	
	/// <summary>
	/// Returns "Yes" or a reason key, and later checks overwrite earlier ones. For example, a
	/// rescue block can be replaced by "CantTeleportHatefulClose" from the mugging check. When
	/// sayDialogue is true, each matching check speaks, so one call can say several lines.
	/// </summary>
	public string CanTeleport(bool sayDialogue) {
		string returnString = "Yes";
		int i;
		//Leaving ally rescue
		for (i = 0; i < gc.agentList.Count; i++) {
			// A follower blocks teleporting if this agent employs it, it is not doing DoJob, and
			// its rescue quest is neither Failed nor Done. Clients that are not the server player
			// read the objectMult.rescuingForQuest flag instead. The loop has no break, so
			// dialogue repeats once per matching follower.
			if (gc.agentList [i].rescueForQuest != null && gc.agentList [i].employer == this && gc.agentList [i].mostRecentGoalCode != goalType.DoJob) {
				if (gc.agentList [i].rescueForQuest.questStatus != "Failed" && gc.agentList [i].rescueForQuest.questStatus != "Done") {
					if (sayDialogue) {
						SayDialogue ("CantTeleportRescuing");
					}
					returnString = "CantTeleportRescuing";
				}
			} else if (!gc.serverPlayer && gc.agentList [i].objectMult.rescuingForQuest && gc.agentList [i].employer == this && gc.agentList [i].mostRecentGoalCode != goalType.DoJob) {
				if (sayDialogue) {
					SayDialogue ("CantTeleportRescuing");
				}
				returnString = "CantTeleportRescuing";
			}
		}
		// On a "Killer" level, killerFightingRobots stays true only if no live agent named "Robot"
		// remains, and only then does the level feeling stop blocking. For example, with one live
		// Robot the result is "CantTeleportDangerousLevel".
		bool killerFightingRobots = false;
		if (gc.levelFeeling == "Killer") {
			killerFightingRobots = true;
			for (int i2 = 0; i2 < gc.agentList.Count; i2++) {
				if (gc.agentList [i2].agentName == "Robot" && !gc.agentList [i2].dead) {
					killerFightingRobots = false;
				}
			}
		}
		//Dangerous signs
		if (returnString == "Yes") {
			// Ghosts skip every check in this block and go straight to the mugging and accosting
			// checks.
			if (!ghost) {
				//Hack 3
				if (bigQuest == "Hacker" && objectMultExtraVars.bigQuestObjectCount > 0) {
					if (sayDialogue) {
						SayDialogue ("CantTeleportDangerousLevel");
					}
					returnString = "CantTeleportDangerousLevel2";
				} else {
					// Any non-empty level feeling blocks teleporting. The exceptions are
					// "FindBombs" with no main quests left and the robot-free "Killer" case above.
					if (gc.levelFeeling != string.Empty && gc.levelFeeling != null && !(gc.levelFeeling == "FindBombs" && gc.quests.mainQuestList.Count == 0) && !killerFightingRobots) {
						if (sayDialogue) {
							SayDialogue ("CantTeleportDangerousLevel");
						}
						returnString = "CantTeleportDangerousLevel";
					} else if (tr == null) {
						// Clearing sayDialogue here also suppresses the CantDo sound at the end,
						// so a missing tr fails silently.
						returnString = "No";
						sayDialogue = false;
					} else if (gc.tileInfo.IsIndoors (tr.position, false)) {
						if (sayDialogue) {
							SayDialogue ("CantTeleportIndoors");
						}
						returnString = "CantTeleportIndoors";
					} else if (gc.lockdown) {
						if (sayDialogue) {
							SayDialogue ("CantTeleportLockdown");
						}
						returnString = "CantTeleportLockdown";
					} else if (gc.levelTheme == 5) {
						if (sayDialogue) {
							SayDialogue ("CantTeleportMayor");
						}
						returnString = "CantTeleportMayor";
					} else {
						//Near hostiles
						for (i = 0; i < gc.agentList.Count; i++) {
							if (gc.agentList[i].relationships.GetRel(this) == "Hateful" && !gc.agentList[i].dead) {
								if (Vector2.Distance(tr.position, gc.agentList[i].tr.position) < 10.24f || gc.levelType == "Tutorial") {
									if (gc.agentList[i].mostRecentGoal == "Battle" || gc.agentList[i].mostRecentGoal == "Flee" || gc.agentList[i].mostRecentGoal == "FleeDanger" || gc.agentList[i].mostRecentGoal == "Follow" || gc.agentList[i].mostRecentGoal == "DoJob" || gc.agentList[i].mostRecentGoal == "NoiseReact" || gc.agentList[i].mostRecentGoal == "WaitForDangerEnd" || gc.agentList[i].mostRecentGoal == "Investigate" || gc.agentList[i].mostRecentGoal == "Trip" || gc.agentList[i].mostRecentGoal == "RobotFollow" || gc.agentList[i].mostRecentGoal == "RobotClean") {
										
										if (sayDialogue) {
											SayDialogue ("CantTeleportHatefulClose");
										}
										returnString = "CantTeleportHatefulClose";
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		//Mugging/attacking citizen
		if (gangMugging != 0) {
			for (i = 0; i < gc.agentList.Count; i++) {
				Agent checkAgent = gc.agentList [i];
				if (checkAgent.gang == gangMugging && Vector2.Distance (checkAgent.curPosition, curPosition) < 13.44f) {
					if (sayDialogue) {
						SayDialogue ("CantTeleportHatefulClose");
					}
					returnString = "CantTeleportHatefulClose";
					break;
				}
			}
		} else if (copBotAccosting != -1) {
			for (i = 0; i < gc.agentList.Count; i++) {
				Agent checkAgent = gc.agentList [i];
				if (checkAgent.agentID == copBotAccosting && Vector2.Distance (checkAgent.curPosition, curPosition) < 13.44f) {
					if (sayDialogue) {
						SayDialogue ("CantTeleportHatefulClose");
					}
					returnString = "CantTeleportHatefulClose";
					break;
				}
			}
		}
		// The CantDo sound plays once, after every check has run.
		if (returnString != "Yes") {
			if (sayDialogue) {
				gc.audioHandler.Play (this, "CantDo");
			}
		}
		return returnString;
	}
	
	/// <summary>
	/// A null target counts as allowed. The agent itself, or any target closer than 7 units, is
	/// refused. A ghost agent target overrides both with "CantTeleportGhost", which plays only the
	/// CantDo sound and no dialogue.
	/// </summary>
	public string CanTeleportToObject(PlayfieldObject myObject, bool sayDialogue) {
		string returnString = "Yes";
		if (myObject == null) {
			return returnString;
		}
		if (myObject == this) {
			if (sayDialogue) {
				SayDialogue ("CantTeleportToSelf");
			}
			returnString = "CantTeleportToSelf";
		} else if (Vector2.Distance(myObject.tr.position, tr.position) < 7f) {
			if (sayDialogue) {
				SayDialogue ("CantTeleportTooCloseObject");
			}
			returnString = "CantTeleportTooCloseObject";
		}
		if (myObject.playfieldObjectType == "Agent" && myObject.playfieldObjectAgent.ghost) {
			returnString = "CantTeleportGhost";
		}
		if (returnString != "Yes") {
			if (sayDialogue) {
				gc.audioHandler.Play (this, "CantDo");
			}
		}
		return returnString;
	}
	
	/// <summary>
	/// Searches outward in rings of 0.32–3, 3–7, 7–11 and 11–15 units. A result equal to the
	/// input's x and y counts as no spot found and moves the search to the next ring. If every ring
	/// fails, the input's x and y come back.
	/// </summary>
	public Vector2 FindTeleportLocation(Vector3 myLocation) {
		Vector2 foundLocation = gc.tileInfo.FindLocationNearLocation(myLocation, null, 0.32f, 3f, true, true);
		if (foundLocation.x == myLocation.x && foundLocation.y == myLocation.y) {
			foundLocation = gc.tileInfo.FindLocationNearLocation(myLocation, null, 3f, 7f, true, true);
			if (foundLocation.x == myLocation.x && foundLocation.y == myLocation.y) {
				foundLocation = gc.tileInfo.FindLocationNearLocation(myLocation, null, 7f, 11f, true, true);
				if (foundLocation.x == myLocation.x && foundLocation.y == myLocation.y) {
					foundLocation = gc.tileInfo.FindLocationNearLocation(myLocation, null, 11f, 15f, true, true);
				}
			}
		}
		return foundLocation;
	}
	
	public void TeleportToObject(PlayfieldObject myObject) {
		// The caller's own CanTeleport runs first. In full-screen co-op the partner must also pass
		// CanTeleport, which may make the partner speak, because TeleportMultiple will move them
		// too.
		if (CanTeleport(true) == "Yes") {
			bool canTeleportOtherPlayer = true;
			if (gc.splitScreenMode == "Full" && gc.coopMode) {
				Agent otherAgent = gc.playerAgent2;
				if (isPlayer == 2) {
					otherAgent = gc.playerAgent;
				}
				if (otherAgent.CanTeleport(true) != "Yes") {
					canTeleportOtherPlayer = false;
				}
			}
			if (canTeleportOtherPlayer && CanTeleportToObject(myObject, true) == "Yes") {
				Vector2 teleportLocation = FindTeleportLocation(myObject.tr.position);
				// In the Tutorial a Generator target replaces the searched spot with a fixed
				// coordinate.
				if (gc.levelType == "Tutorial" && myObject.objectName == "Generator") {
					teleportLocation = new Vector2(47.3f, 66.2f);
				}
				Teleport(teleportLocation, true);
				if (gc.coopMode || gc.fourPlayerMode) {
					TeleportMultiple(teleportLocation);
				}
			}
		}
	}
	
	/// <summary>
	/// Order of attempts: a multiplayer ghost joins a distant player, then co-op or split
	/// four-player partners are joined, then the next open main quest, then the level exit. A "too
	/// close" result retries by recursion. teleportFailTries caps the retries at the main quest
	/// count, after which CantDo plays.
	/// </summary>
	public void TeleportToObjective() {
		if (gc.levelType == "HomeBase") {
			return;
		}
		if (CanTeleport(true) == "Yes") {
			bool teleported = false;
			Quest quest = null;
			Vector2 teleportLocation = Vector2.zero;
			Vector2 otherTeleportedLocation = Vector2.zero;
			//Go to near dead player
			if (gc.multiplayerMode && ghost) {
				Agent otherAgent = null;
				for (int i = 0; i < gc.playerAgentList.Count; i++) {
					Agent checkAgent = gc.playerAgentList [i];
					if (checkAgent != this && !checkAgent.dead && !checkAgent.ghost && Vector2.Distance (tr.position, checkAgent.tr.position) > 13.44f) {
						otherAgent = checkAgent;
						break;
					}
				}
				if (otherAgent == null) {
					for (int i = 0; i < gc.playerAgentList.Count; i++) {
						Agent checkAgent = gc.playerAgentList [i];
						if (checkAgent != this && Vector2.Distance (tr.position, checkAgent.tr.position) > 13.44f) {
							otherAgent = checkAgent;
							break;
						}
					}
				}
				if (otherAgent == null) {
					gc.audioHandler.Play (this, "CantDo");
					SayDialogue ("CantTeleportTooCloseObject");
					return;
				} else {
					if (otherAgent.teleporting) {
						otherTeleportedLocation = otherAgent.lastTeleportedLocation;
					} else {
						otherTeleportedLocation = otherAgent.tr.position;
					}
					if (Vector2.Distance (tr.position, otherTeleportedLocation) > 13.44f) {
						Teleport (gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, false), true);
						teleportFailTries = 0;
					} else {
						gc.audioHandler.Play (this, "CantDo");
						SayDialogue ("CantTeleportTooCloseObject");
					}
					return;
				}
			}
			//Go to other player
			if (gc.coopMode || (gc.fourPlayerMode && gc.splitScreenMode == "Split")) {
				Agent otherAgent = null;
				for (int i = 0; i < gc.playerAgentList.Count; i++) {
					otherAgent = gc.playerAgentList [i];
					if (otherAgent != this) {
						if (ghost) {
							if (otherAgent.teleporting) {
								otherTeleportedLocation = otherAgent.lastTeleportedLocation;
							} else {
								otherTeleportedLocation = otherAgent.tr.position;
							}
							if (Vector2.Distance (tr.position, otherTeleportedLocation) > 2) {
								Teleport (gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, false), true, true);
								teleportFailTries = 0;
							} else {
								gc.audioHandler.Play (this, "CantDo");
								SayDialogue ("CantTeleportTooCloseObject");
							}
							return;
						} else if ((!otherAgent.dead && !otherAgent.ghost) || otherAgent.teleporting) {
							if (otherAgent.teleporting) {
								if (otherAgent.lastTeleportedLocation != Vector2.zero) {
									otherTeleportedLocation = otherAgent.lastTeleportedLocation;
								} else {
									otherTeleportedLocation = otherAgent.tr.position;
								}
							} else {
								otherTeleportedLocation = otherAgent.tr.position;
							}
							if ((gc.splitScreen && gc.splitScreenMode == "FullAndSplit") || (gc.splitScreen && gc.coopMode && gc.splitScreenMode == "Split" && Vector2.Distance (tr.position, otherTeleportedLocation) > 13.44f) || (gc.splitScreen && gc.fourPlayerMode && gc.splitScreenMode == "Split" && Vector2.Distance (tr.position, otherTeleportedLocation) > 13.44f)) {
								Teleport (gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, otherAgent, 0.32f, 1.28f, true, false), true);
								teleportFailTries = 0;
								return;
							} else {
								if (gc.coopMode && gc.splitScreenMode == "Full" || (gc.fourPlayerMode && gc.splitScreenModeFourPlayer == "Full")) {
									if (otherAgent.CanTeleport (true) != "Yes") {
										return;
									}
								}
							}
						}
						// Every path through this loop either returns or resets this to zero, so
						// the quest and exit steps below start with otherTeleportedLocation at
						// zero.
						otherTeleportedLocation = Vector2.zero;
					}
				}
			}
			// objectivesOnly is true if any main quest without a quest giver is still open. Such a
			// quest disables the exit fallback and the optional-quest alternation.
			bool objectivesOnly = false;
			if (gc.coopMode || gc.fourPlayerMode) {
				playerIndicator.tr.position = new Vector3 (tr.position.x, tr.position.y + 0.64f, -9);
			}
			//Mission or Survival
			for (int i = 0; i < gc.quests.mainQuestList.Count; i++) {
				Quest checkQuest = gc.quests.mainQuestList [i];
				if (checkQuest.questGiver == null && checkQuest.questStatus != "Done" && checkQuest.questStatus != "Failed") {
					objectivesOnly = true;
				}
			}
			if (quest == null) {
				for (int i = 0; i < gc.quests.mainQuestList.Count; i++) {
					// Round-robin from teleportQuestNum, wrapping at the list end and checking
					// each entry once. For example, with 3 quests, teleportQuestNum 2 and quest 2
					// Done, it checks 2, wraps to 0, picks an open discovered quest 0 and leaves
					// teleportQuestNum at 1.
					Quest checkQuest = gc.quests.mainQuestList [teleportQuestNum];
					if (checkQuest.discovered && checkQuest.questStatus != "Done" && checkQuest.questStatus != "Failed") {
						quest = checkQuest;
						teleportQuestNum++;
						if (teleportQuestNum == gc.quests.mainQuestList.Count) {
							teleportQuestNum = 0;
						}
						break;
					}
					teleportQuestNum++;
					if (teleportQuestNum == gc.quests.mainQuestList.Count) {
						teleportQuestNum = 0;
					}
				}
			}
			// The "too close" threshold is teleportDist + 3: 10 units normally, or 14 for chunk
			// shape 6.
			float teleportDist = 7;
			if (quest != null && quest.chosenChunk != null) {
				//Objective list (Mission or Survival)
				if (quest.chosenChunk.shape == 6) {
					teleportDist = 11f;
				} else {
					teleportDist = 7f;
				}

				// Without objectivesOnly, calls alternate. When the flag is false the quest is
				// dropped and the exit is used, and the flag is set. On the next call the flag is
				// true, so the quest is kept and the flag is cleared.
				if (!objectivesOnly) {
					if (!teleportToOptionalQuest) {
						quest = null;
						teleportToOptionalQuest = true;
					} else {
						teleportToOptionalQuest = false;
					}
				}
				if (quest != null) {
					if (quest.questGiver != null) {
						//Quest Giver (Mission)
						if (quest.questStatus == "NotAccepted" || quest.questStatus == "Completed") {
							if (Vector2.Distance (quest.questGiver.tr.position, tr.position) < teleportDist + 3) {
								// Each retry advances teleportQuestNum through the selection
								// above, so the next call tries another quest. After
								// mainQuestList.Count retries the counter resets and CantDo plays.
								if (gc.quests.mainQuestList.Count > 0 && teleportFailTries < gc.quests.mainQuestList.Count) {
									teleportFailTries++;
									TeleportToObjective ();
									return;
								} else {
									teleportFailTries = 0;
									gc.audioHandler.Play (this, "CantDo");
									SayDialogue ("CantTeleportTooCloseObject");
									return;
								}
							} else {
								if (otherTeleportedLocation != Vector2.zero) {
									teleportLocation = gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, true);
								} else {
									// lastTeleportedQuest and lastTeleportedLocation are what
									// partners read while this agent is teleporting.
									lastTeleportedQuest = quest;
									lastTeleportedLocation = FindTeleportLocation (quest.questGiver.tr.position);
									teleportLocation = lastTeleportedLocation;
								}
								Teleport (teleportLocation, true);
								teleported = true;
							}
						} else {
							if (Vector2.Distance (quest.chosenChunk.transform.position, tr.position) < teleportDist + 3) {
								if (gc.quests.mainQuestList.Count > 0 && teleportFailTries < gc.quests.mainQuestList.Count) {
									teleportFailTries++;
									TeleportToObjective ();
									return;
								} else {
									teleportFailTries = 0;
									gc.audioHandler.Play (this, "CantDo");
									SayDialogue ("CantTeleportTooCloseObject");
									return;
								}
							} else {
								if (otherTeleportedLocation != Vector2.zero) {
									teleportLocation = gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, true);
								} else {
									lastTeleportedQuest = quest;
									lastTeleportedLocation = FindTeleportLocation(quest.chosenChunk.transform.position);
									teleportLocation = lastTeleportedLocation;
								}
								Teleport (teleportLocation, true);
								teleported = true;
							}
						}
					} else {
						//No Quest Giver (Mission or Survival)
						if (Vector2.Distance (quest.chosenChunk.transform.position, tr.position) < teleportDist + 3) {
							if (gc.quests.mainQuestList.Count > 0 && teleportFailTries < gc.quests.mainQuestList.Count) {
								teleportFailTries++;
								TeleportToObjective ();
								return;
							} else {
								teleportFailTries = 0;
								gc.audioHandler.Play (this, "CantDo");
								SayDialogue ("CantTeleportTooCloseObject");
								return;
							}
						} else {
							if (otherTeleportedLocation != Vector2.zero) {
								teleportLocation = gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, true);
							} else {
								lastTeleportedQuest = quest;
								lastTeleportedLocation = FindTeleportLocation(quest.chosenChunk.transform.position);
								teleportLocation = lastTeleportedLocation;
							}
							Teleport (teleportLocation, true);
							teleported = true;
						}
					}
				}
			}
			//ToLevelExit
			if (quest == null && !objectivesOnly && gc.levelType != "Tutorial" && gc.levelType != "HomeBase") {
				teleportDist = 3;
				if (Vector2.Distance (gc.exitPoint.tr.position, tr.position) < teleportDist + 3) {
					if (gc.quests.mainQuestList.Count > 0 && teleportFailTries < gc.quests.mainQuestList.Count) {
						teleportFailTries++;
						TeleportToObjective ();
						return;
					} else {
						teleportFailTries = 0;
						gc.audioHandler.Play (this, "CantDo");
						SayDialogue ("CantTeleportTooCloseObject");
						return;
					}
				} else {
					if (otherTeleportedLocation != Vector2.zero) {
						teleportLocation = gc.tileInfo.FindLocationNearLocation (otherTeleportedLocation, null, 0.32f, 1.28f, true, true);
					} else {
						lastTeleportedQuest = quest;
						lastTeleportedLocation = FindTeleportLocation(gc.exitPoint.tr.position);
						teleportLocation = lastTeleportedLocation;
					}
					Teleport (teleportLocation, true);
					teleported = true;
				}
			}
			// The retry count is reset once a non-recursive path is reached.
			teleportFailTries = 0;
			//Teleport BS
			if (gc.levelType == "Tutorial") {
				// In these Tutorial parts, any Generator more than 8 units away sends the agent to
				// the fixed Generator coordinate. Otherwise, in the Tutorial, CantDo plays.
				if (gc.tutorial.tutorialPart == "QuickTeleport" || gc.tutorial.tutorialPart == "CompleteMission") {
					for (int i = 0; i < gc.objectRealList.Count; i++) {
						if (gc.objectRealList [i].objectName == "Generator" && Vector2.Distance (tr.position, gc.objectRealList [i].tr.position) > 8) {
							quest = gc.quests.unchangingQuestList[0];
							Teleport (new Vector2 (47.3f, 66.2f));
							return;
						}
					}
				}
				gc.audioHandler.Play (this, "CantDo");
			} else {
				// Partners are pulled along only after a real teleport to a non-zero location.
				if (teleported) {
					if (gc.coopMode || gc.fourPlayerMode) {
						if (teleportLocation != Vector2.zero) {
							TeleportMultiple (teleportLocation);
						}
					}
				}
				if (!teleported) {
					gc.audioHandler.Play (this, "CantDo");
					SayDialogue ("CantTeleportNoDiscoveries");
				}
			}
		}
	}
	
	/// <summary>
	/// In co-op, the partner always follows in full-screen mode, but only as a ghost otherwise. In
	/// four-player mode, every other player follows when splitScreenModeFourPlayer is "Full",
	/// otherwise only ghosts. Each follower gets its own 0.32–1.28 unit landing search around
	/// myLocation.
	/// </summary>
	public void TeleportMultiple(Vector2 myLocation) {
		if (gc.coopMode) {
			if (isPlayer == 1 && gc.splitScreenMode == "Full") {
				gc.playerAgent2.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
			} else if (isPlayer == 2 && gc.splitScreenMode == "Full") {
				gc.playerAgent.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
			} else if (isPlayer == 1 && gc.playerAgent2.ghost) {
				gc.playerAgent2.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
			} else if (isPlayer == 2 && gc.playerAgent.ghost) {
				gc.playerAgent.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
			}
		} else if (gc.fourPlayerMode) {
			for (int i = 0; i < gc.playerAgentList.Count; i++) {
				Agent otherAgent = gc.playerAgentList [i];
				if (otherAgent != this) {
					if (gc.splitScreenModeFourPlayer == "Full") {
						otherAgent.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
					} else {
						if (otherAgent.ghost) {
							otherAgent.Teleport (gc.tileInfo.FindLocationNearLocation (myLocation, null, 0.32f, 1.28f, true, true), true);
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Points the round-robin at myQuest so the next TeleportToObjective checks it first. For a
	/// quest with a giver, setting teleportToOptionalQuest makes the alternation keep the quest
	/// rather than divert to the exit. A quest not in the list changes nothing.
	/// </summary>
	public void SetTeleportQuest(Quest myQuest) {
		for (int i = 0; i < gc.quests.mainQuestList.Count; i++) {
			if (myQuest == gc.quests.mainQuestList [i]) {
				teleportQuestNum = i;
				if (myQuest.questGiver != null) {
					teleportToOptionalQuest = true;
				}
			}
		}
	}
	
	public void ResetTeleportQuest() {
		teleportQuestNum = 0;
	}
	
	/// <summary>
	/// newTargetPosition is raised only when myPos differs from the stored previous position.
	/// Repeating the same position leaves the flag as it is.
	/// </summary>
	public void SetFinalDestPosition(Vector3 myPos) {
		hasFinalDestPosition = true;
		finalDestPosition = myPos;
		if (previousFinalDestPosition != myPos) {
			previousFinalDestPosition = finalDestPosition;
			newTargetPosition = true;
		}
	}
	
	/// <summary>
	/// A null object clears hasFinalDestObject but keeps previousFinalDestPosition.
	/// newTargetPosition is raised only when both x and y differ from the stored position, so a
	/// target moving along x alone does not raise it.
	/// </summary>
	public void SetFinalDestObject(PlayfieldObject myObject) {
		finalDestObject = myObject;
		if (myObject == null) {
			hasFinalDestObject = false;
		} else {
			hasFinalDestObject = true;
			if (previousFinalDestPosition.x != myObject.curPosition.x && previousFinalDestPosition.y != myObject.curPosition.y) {
				previousFinalDestPosition = myObject.curPosition;
				newTargetPosition = true;
			}
		}
	}
	
	/// <summary>
	/// Non-player agents in a war zone, in combat or with followers turn the modifier off, while
	/// players always keep it on. enabled is written only when it actually changes.
	/// </summary>
	public void SetSimpleSmoothModifier() {
		bool enableModifier = true;
		if (warZoneAgent || inCombat || hasFollowing) {
			enableModifier = false;
		}
		if (isPlayer != 0) {
			enableModifier = true;
		}
		if (enableModifier) {
			if (!simpleSmoothModifier.enabled) {
				simpleSmoothModifier.enabled = true;
			}
		} else {
			if (simpleSmoothModifier.enabled) {
				simpleSmoothModifier.enabled = false;
			}
		}
	}
	
	public void SetFleeDontMakeNoise() {
		StartCoroutine (SetFleeDontMakeNoise2 ());
	}
	
	/// <summary>
	/// fleeDontMakeNoise stays true for 0.2s. If calls overlap, the first coroutine to finish
	/// clears it: calls at 0.0 and 0.1 both end with the flag false at 0.2.
	/// </summary>
	IEnumerator SetFleeDontMakeNoise2() {
		fleeDontMakeNoise = true;
		yield return new WaitForSeconds(0.2f);
		fleeDontMakeNoise = false;
	}
	
	/// <summary>
	/// Waits 0.1s before starting DisplayPlayerIndicator(3).
	/// </summary>
	public IEnumerator JustTeleportedToOtherPlayer() {
		yield return new WaitForSeconds(0.1f);
		StartCoroutine(DisplayPlayerIndicator(3));
	}

	/// <summary>
	/// justSpawned is true for 0.2s after the coroutine starts.
	/// </summary>
	public IEnumerator JustSpawned() {
		justSpawned = true;
		yield return new WaitForSeconds (0.2f);
		justSpawned = false;
	}

	/// <summary>
	/// justSpawnedFourPlayer is true for 0.2s after the coroutine starts.
	/// </summary>
	public IEnumerator JustSpawnedFourPlayer() {
		justSpawnedFourPlayer = true;
		yield return new WaitForSeconds (0.2f);
		justSpawnedFourPlayer = false;
	}
	
	/// <summary>
	/// agentHitbox stays disabled for 0.3s, then is re-enabled regardless of its earlier state.
	/// </summary>
	public IEnumerator JustSpawnedNoHitbox() {
		agentHitbox.enabled = false;
		yield return new WaitForSeconds(0.3f);
		agentHitbox.enabled = true;
	}
}
