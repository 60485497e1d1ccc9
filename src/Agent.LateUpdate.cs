using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Profiling;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using Pathfinding;

public partial class Agent : PlayfieldObject {


    public void AgentLateUpdate () {
		curPosLateUpdate = (Vector2)tr.position;
		overWall = false;
		if (brain.active || dead) { //don't run LateUpdate stuff if brain is disabled and agent is not dead
			if (brainUpdate.slowAIWait == 0 || agentActive == true) {
                // Tile data is looked up again only after the position has changed.
                if (curPosLateUpdate != previousPosTileDataCheck) {
                    previousPosTileDataCheck = curPosLateUpdate;
					curTileData = gc.tileInfo.GetTileDataAndNearWater (this);
					curChunk = curTileData.chunkID;
					curOwnerTile = curTileData.owner;
                }
			}
		}
		if (objectAgent) {
			return;
		}
		if (hasLight == true) {
			if (onCamera == true) {
				SetLightBrightness ();
			}
		}
		bool waterNeedsAltering = true;
		if (ghost == true) {
			if (isPlayer != 0) {
				waterNeedsAltering = false;
			}
		}
		if (nearWater == false && underWater == false) {
			waterNeedsAltering = false;
		}
		if (gc.multiplayerMode == true) {
			// In multiplayer, only the side that simulates an agent moves it out of water. That is
			// the server for its own agents and the owning client for its player.
			if (gc.serverPlayer == true && isPlayer != 0 && localPlayer == false && combat.clientBattle == false) {
				waterNeedsAltering = false;
			}
			if (gc.serverPlayer == false && localPlayer == false && combat.clientBattle == false) {
				waterNeedsAltering = false;
			}
			if (brain.active == false) { //brainless agents will never need to alter their position
				waterNeedsAltering = false;
			}
		}

		// Dead agents, and remote agents on a client that are not mid-jump or in a client battle,
		// only mirror the water state from the tile. They are never pushed out of water here.
		if (dead == true || (gc.serverPlayer == false && localPlayer == false && jumped == false && combat.clientBattle == false)) {
			if (curTileData.water == true && underWater == false) {
				if (ghost == false || isPlayer == 0) {
					agentHitboxScript.EnterWater ();
				}
				SetOverHole (true);
			} else if (curTileData.water == false && underWater == true) {
				if (ghost == false || isPlayer == 0) {
					agentHitboxScript.ExitWater ();
				}
				SetOverHole (false);
			}
		} else {
			if (waterNeedsAltering == true) {
				// The three probes sit 0.32 from the current position: one lower in y, one lower
				// in x, one higher in x. The order of the branches below decides which side wins
				// when several tiles qualify.
				TileData tileBelow = gc.tileInfo.GetTileData (new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y - 0.32f, 0));
				TileData tileAbove = gc.tileInfo.GetTileData (new Vector3 (curPosLateUpdate.x - 0.32f, curPosLateUpdate.y, 0));
				TileData tileBelow2 = gc.tileInfo.GetTileData (new Vector3 (curPosLateUpdate.x + 0.32f, curPosLateUpdate.y, 0));
				// When already in water, the first probe is redone 0.48 lower. Each branch moves
				// the character toward a dry tile, by teleport on the landing frame and by jumping
				// otherwise.
				if (underWater == true && jumped == false && tripped == false) {
					tileBelow = gc.tileInfo.GetTileData (new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y - 0.48f, 0));
					if (tileBelow.water == false) { //being in the tile below the water tile is okay
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y + 0.32f);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (curTileData.water == false) {
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y - 0.32f);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (tileAbove.water == false) { //being in the tile to the right is okay
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x + 0.32f, curPosLateUpdate.y);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (tileBelow2.water == false) { //being in the tile to the left is okay
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x - 0.32f, curPosLateUpdate.y);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					}
				} else if (jumped == false && tripped == false) {
					if (tileBelow.water == true) {
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y + 0.32f);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (curTileData.water == true) {
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x, curPosLateUpdate.y - 0.32f);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (tileAbove.water == true) {
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x + 0.32f, curPosLateUpdate.y);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					} else if (tileBelow2.water == true) {
						if (justLanded == true) { //teleport us away from the water to keep us higher up
							curPosLateUpdate = new Vector3 (curPosLateUpdate.x - 0.32f, curPosLateUpdate.y);
							tr.position = curPosLateUpdate;
						} else {
							Jump ();
						}
					}
				}
			}
		}

		if (underWater == true && dead == false && ghost == false && objectAgent == false && hologram == false && brain.active == true && curTileData.waterReal != null) {

			// Syringe contents apply once per missing effect. After one is added, every syringe in
			// this water is identified.
			foreach (string s in curTileData.waterReal.syringeContents) {
				//check first if we have a status effect
				bool alreadyHasStatusEffect = false;
				foreach (StatusEffect i in statusEffects.StatusEffectList) {
					if (i.statusEffectName == s) {
						alreadyHasStatusEffect = true;
					}
				}
				//check if we are preventing status effects from happening, like holograms
				if (preventStatusEffects == true) {
					alreadyHasStatusEffect = true;
				}

				if (alreadyHasStatusEffect == false) {
					statusEffects.AddStatusEffectSpecial (s, null, this);
					//Reveal syringes as we walk through their water
					if (curTileData.waterReal != null) {
						for (int i = 0; i < curTileData.waterReal.syringeContents.Count; i++) {
							statusEffects.IdentifySyringe (curTileData.waterReal.syringeContents [i]);
						}
					}
				}

			}

			foreach (string s in curTileData.waterReal.effectContents) {
				//check first if we have a status effect
				bool alreadyHasStatusEffect = false;
				foreach (StatusEffect i in statusEffects.StatusEffectList) {
					if (i.statusEffectName == s) {
						alreadyHasStatusEffect = true;
					}
				}
				//check if we are preventing status effects from happening, like holograms
				if (preventStatusEffects == true) {
					alreadyHasStatusEffect = true;
				}
				//check if we recently added this status effect, so that we don't add it over and over unnecessarily on the client
				if (recentlyAddedStatusEffect == true) {
					alreadyHasStatusEffect = true;
				}

				if (alreadyHasStatusEffect == false) {
					// For a remote player the server sends the effect by RPC and does not add it
					// locally.
					if (gc.multiplayer && gc.serverPlayer && playerColor != 0 && localPlayer == false) { //tell the client
						objectMult.CallRpcAddStatusEffectSpecial (s, objectNetID, true, NetworkInstanceId.Invalid, false);
						StartCoroutine(RecentlyAddedStatusEffect());
					} else {
						statusEffects.AddStatusEffectSpecial (s, null, this);
					}

				}

			}
		}

		if (curTileData != null) {
			if (curTileData.water == true) {
				SetOverHole (true);
			}
			if (curTileData.dangerousToWalk == true || curTileData.hole == true || curTileData.conveyorBelt == true || curTileData.incinerator == true || curTileData.futureHole == true) {
				overDanger = true;
			} else {
				overDanger = false;
			}
			// Physics is switched only on a change of state, so SetPhysics runs once per entry or
			// exit. Ghosts always leave ice physics.
			if (curTileData.ice == true && onIce == false && ghost == false) { //going in to ice
				onIce = true;
				movement.SetPhysics ("Ice");
			} else if (curTileData.ice == false || ghost == true) { //coming out of ice
				if (onIce == true) {
					onIce = false;
					movement.SetPhysics ("Normal");
				}
			}

			// Cleared after the water and wall checks, so the teleport branches above act only on
			// the frame a landing is reported. Later frames jump instead.
			justLanded = false;
			if (gc.debugMode == false || isPlayer == 0) {
				if (gc.serverPlayer == true || localPlayer == true) {
					if (gc.serverPlayer == false || isPlayer == 0 || localPlayer == true) {
						// The tile test runs while colliders are on. LockdownWall tiles are
						// checked even when they are off, since such a wall can rise around a
						// character already standing in it.
						if (brainUpdate.collidersEnabled == true || curTileData.wallMaterial == wallMaterialType.LockdownWall) { //LockdownWalls come up WHILE we're in them, so we must check for them anyways
							if (curTileData.wallMaterial != wallMaterialType.None && curTileData.destroyedWall == false) {
								if (curTileData.wallMaterial == wallMaterialType.Normal || curTileData.wallMaterial == wallMaterialType.Border || curTileData.wallMaterial == wallMaterialType.Wood || curTileData.wallMaterial == wallMaterialType.Steel || curTileData.wallMaterial == wallMaterialType.Glass || curTileData.wallMaterial == wallMaterialType.LockdownWall) {
									bool broken = false;
									// Row 0 has no row below it, and reading posY - 1 there would
									// index outside tileArray.
									if (curTileData.posY != 0) { //can't be 0
										if (gc.tileInfo.tileArray [curTileData.posX, curTileData.posY - 1].destroyedWindow == true) {
											broken = true;
										}
									}
									if (broken == false) {
										overWall = true;
										if (ghost == false) { //ghosts can walk through walls
											// A LockdownWall counts toward the stuck timer only
											// once it has just gone up.
											if (curTileData.wallMaterial != wallMaterialType.LockdownWall || curTileData.lockdownWallJustWentUp == true) { //LockdownWalls aren't back up yet, so don't do this logic yet
												timeInWall += 1;
												// With time stopped the counter still grows, but no
												// rescue teleport is made.
												if (Time.timeScale != 0) {
													// The threshold is in frames and scales with time
													// speed: 5 frames at timeScale 1, 10 at 0.5. A zero
													// landing position means none has been recorded yet,
													// so no teleport happens then.
													if (timeInWall >= (5/ Time.timeScale) && mostRecentLandPosLight2 != Vector3.zero) { //sometimes we can get stuck in a wall, this gets us out of it
														tr.position = mostRecentLandPosLight2;
														curPosLateUpdate = mostRecentLandPosLight2;
													}
												}
											}
										}
									}

								} else {
									timeInWall = 0;
								}
							} else {
								timeInWall = 0;
							}
						}
					}
				}
			}
		}

		if (objectAgent == false) {
			if (onCamera == true || mostRecentGoalCode == goalType.Battle) {
				// Only rotated sprites are reset, which avoids transform writes in the usual case.
				if (agentSpriteContainer.rotation != Quaternion.identity) {
					agentSpriteContainer.rotation = Quaternion.identity;
					agentSpriteTransform.rotation = Quaternion.identity;
					agentItemColliderTr.rotation = Quaternion.identity;
					if (gc.consoleVersion == false) {
						agentMouseBox.tr.rotation = Quaternion.identity;
					}
					if (isPlayer > 0) {
						interactionHelper.tr.rotation = Quaternion.identity;
					}
				}
			}
		}
		// Recorded after any teleport above, so the stored position matches the one actually set.
		previousPositionTick = curPosLateUpdate;

		if (objectAgent == false && onCamera == true) {
			try {
				float xOff = 0;
				float yOff = 0;
				// Shaking adds up to ±0.04 on each axis to the sprite only. The character's own
				// position is not changed.
				if (objectMult.chargingSpecialLunge == true || objectMult.gettingBitByAgent != null || aboutToCombust == true || electrocuted == true) {
					if (dead == false && zombified == false && frozen == false && hasGettingArrestedByAgent == false && Time.timeScale != 0f) {
						xOff = UnityEngine.Random.Range (-0.04f, 0.04f);
						yOff = UnityEngine.Random.Range (-0.04f, 0.04f);
					}
				}
				// Depth is -2 plus (y - 0.08) / 1000, so lower characters draw closer to the
				// camera; at y = 10.08 the z is -1.99. The y term lifts scaled sprites:
				// localScale.x / 3 - 0.33333 is about 0 at scale 1 and 0.2 at scale 1.6.
				Vector3 spritePosition = new Vector3 (curPosLateUpdate.x + xOff, curPosLateUpdate.y + 0.08f + yOff + ((agentSpriteTransform.localScale.x / 3f) - 0.33333f), -2f + (curPosLateUpdate.y - 0.08f) * 100 / 100000);
				agentSpriteContainer.position = spritePosition;
				if (gc.consoleVersion == false) {
					Vector3 spriteContainerScale = agentSpriteTransform.localScale;
					// Above scale 1 the mouse box follows the sprite's lift and scale. Otherwise
					// it keeps the plain offset and unit scale.
					if (spriteContainerScale.x > 1) {
						agentMouseBox.tr.position = new Vector3 (curPosLateUpdate.x + xOff, curPosLateUpdate.y + 0.08f + yOff + ((agentSpriteTransform.localScale.x / 3f) - 0.33333f), agentMouseBox.tr.position.z);
						agentMouseBox.tr.localScale = agentSpriteTransform.localScale;
					} else {
						agentMouseBox.tr.position = new Vector3 (curPosLateUpdate.x + xOff, curPosLateUpdate.y + 0.08f + yOff, agentMouseBox.tr.position.z);
						agentMouseBox.tr.localScale = Vector3.one;
					}
				}
			} catch {
			}
		}

		if (objectAgent == false) {
			if (onCamera == true || gc.multiplayerMode == true) {
				if (gc.loadComplete == true && dead == false) {
					if (brain.active == true || gc.serverPlayer == false) {
						SetImageAngle ();
					}
				}
			}
		}

		// The server writes the network IDs only when a target changes, and an empty target is
		// sent as NetworkInstanceId.Invalid. The previous* fields must be updated alongside, or
		// the write repeats every frame.
		if (gc.multiplayerMode == true) {
			if (gc.serverPlayer == true && isPlayer == 0) {
				if (opponent != previousOpponent) {
					// The opponent is tracked through SetPreviousOpponent, while employer and
					// following assign their previous field directly.
					SetPreviousOpponent (opponent);
					if (opponent == null) {
						objectMult.NetworkopponentID = NetworkInstanceId.Invalid;
					} else {
						objectMult.NetworkopponentID = opponent.objectNetID;
					}
				}
				if (employer != previousEmployer) {
					previousEmployer = employer;
					if (employer == null) {
						objectMult.NetworkemployerID = NetworkInstanceId.Invalid;
					} else {
						objectMult.NetworkemployerID = employer.objectNetID;
					}
				}
				if (following != previousFollowing) {
					previousFollowing = following;
					if (following == null) {
						objectMult.NetworkfollowingID = NetworkInstanceId.Invalid;
					} else {
						objectMult.NetworkfollowingID = following.objectNetID;
					}
				}
			}
		}
	}
}
