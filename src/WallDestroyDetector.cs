/*
 * Decides whether a wall tile or object touched by a fast-moving, charging or scale-3 agent is
 * destroyed or stops the agent. Contacts come from this trigger, from the sibling
 * WallDestroyDetector2 trigger, and from RaycastCollisions, which casts from the agent back toward
 * agent.knockBackFrom; all of them go through collided. For walls, collided keeps the peak body
 * speed of the two latest frames with a trigger contact, so a raycast hit can use a speed from
 * before the impact slowed the agent. When the agent is stopped, DisableIfPossible switches the
 * detector off and RevertWallDestroyDetector clears the speed history two frames later;
 * RevertAllVars resets everything for reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public partial class WallDestroyDetector: MonoBehaviour
{
	public GameController gc;
	public Agent agent;
	public Rigidbody2D rb;
	/// <summary>
	/// Set once a solid wall or object halts the agent or the fifth counted wall breaks; of the
	/// methods here only RevertAllVars clears it.
	/// </summary>
	public bool wallsStop;
	/// <summary>
	/// Counts only walls broken while the speed beats the threshold; reaching five stops the agent.
	/// </summary>
	public int numWallsBroken;
	/// <summary>
	/// Either 0 or 8, set by SetBreakModifier and subtracted from every speed threshold, so 17
	/// becomes 9 and 22 becomes 14.
	/// </summary>
	public int breakSpeedModifier;
	/// <summary>
	/// Objects already damaged in this run, so overlapping trigger and raycast contacts damage an
	/// object once until RevertAllVars clears the list.
	/// </summary>
	public List<ObjectReal> destroyedObjects = new List<ObjectReal>();

	/// <summary>
	/// Overwritten with agent.knockBackFrom by each RaycastCollisions call and used as the far end
	/// of the cast.
	/// </summary>
	public Vector3 previousPosition;
	public Vector3 previousPreviousPosition;
	/// <summary>
	/// Highest body speed seen in the latest frame with a trigger wall contact; -1 means no sample
	/// yet.
	/// </summary>
	public float previousMagnitude;
	/// <summary>
	/// The sample from the frame before that, also -1 when empty; raycast wall contacts prefer it.
	/// </summary>
	public float previousPreviousMagnitude;
	/// <summary>
	/// Reused buffer of ten hits so the cast allocates nothing; hits past the tenth are not
	/// reported.
	/// </summary>
	RaycastHit2D[] hitsAlloc;
	public CircleCollider2D circleCollider;
	/// <summary>
	/// Time.frameCount of the frame in which the speed samples were last shifted.
	/// </summary>
	public int curFrameCount;
	/// <summary>
	/// Collider of the sibling WallDestroyDetector2; RevertWallDestroyDetector disables it.
	/// </summary>
	public CircleCollider2D mySmallerDetectorCollider;
	public LayerMask myLayerMask;

	/// <summary>
	/// Restores the state Awake sets up, with -1 again marking both speed samples as empty.
	/// </summary>
	public void RevertAllVars()
	{
		wallsStop = false;
		numWallsBroken = 0;
		breakSpeedModifier = 0;
		previousPosition = Vector3.zero;
		previousPreviousPosition = Vector3.zero;
		previousMagnitude = -1;
		previousPreviousMagnitude = -1;
		curFrameCount = 0;
		destroyedObjects.Clear();
	}

	/// <summary>
	/// Expects to be a child of the Agent with a sibling named WallDestroyDetector2 carrying a
	/// CircleCollider2D; if Find returns null, the GetComponent call throws.
	/// </summary>
	void Awake()
	{
		gc = GameController.gameController;
		agent = transform.parent.GetComponent<Agent>();
		rb = GetComponent<Rigidbody2D>();
		hitsAlloc = new RaycastHit2D[10];
		circleCollider = GetComponent<CircleCollider2D>();
		previousMagnitude = -1;
		previousPreviousMagnitude = -1;
		mySmallerDetectorCollider = transform.parent.transform.Find("WallDestroyDetector2").GetComponent<CircleCollider2D>();
	}

	/// <summary>
	/// Casts from the agent's current position toward knockBackFrom over exactly the distance
	/// between them, so walls passed over between physics steps during a knockback are still
	/// reported. Each Wall or ObjectReal hit goes to collided with isRaycast true; other tags are
	/// ignored.
	/// </summary>
	public void RaycastCollisions()
	{
		bool colliderFound = false;
		previousPosition = agent.knockBackFrom;
		Vector2 dir = previousPosition - agent.tr.position;
		int hitCount = Physics2D.RaycastNonAlloc(agent.tr.position, dir.normalized, hitsAlloc, Vector2.Distance(previousPosition, agent.tr.position), myLayerMask);
		for (int i = 0; i < hitCount; i++)
		{
			RaycastHit2D hit = hitsAlloc[i];
			if (hit.collider.CompareTag("Wall"))
			{
				collided(hit.collider, true, false);
				colliderFound = true;
			}
			else if (hit.collider.CompareTag("ObjectReal"))
			{
				collided(hit.collider, true, false);
				colliderFound = true;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		collided(other, false, false);
	}

	/// <summary>
	/// At sprite scale 3 only walls are re-reported while overlapping, so objects are handled on
	/// entry alone.
	/// </summary>
	void OnTriggerStay2D(Collider2D other)
	{
		if (agent.agentSpriteTransform.localScale.x != 3 || other.CompareTag("Wall"))
		{
			collided(other, false, false);
		}
	}

	/// <summary>
	/// Resets to 0 and sets 8 only when speed exceeds 9, the agent was knocked by an agent, and the
	/// last hitter is a player with MoreKnockingThroughWalls. Example: at speed 12 with the trait,
	/// a Wood wall needs 12 &gt; 17 - 8 = 9, so it can break.
	/// </summary>
	public void SetBreakModifier(float magnitude)
	{
		breakSpeedModifier = 0;
		if (magnitude > 9 && agent.knockedByObject != null && agent.lastHitByAgent != null)
		{
			if (agent.knockedByObject.isAgent && agent.lastHitByAgent.isPlayer > 0)
			{
				if (agent.lastHitByAgent.statusEffects.hasTrait("MoreKnockingThroughWalls"))
				{
					breakSpeedModifier = 8;
				}
			}
		}
	}

	/// <summary>
	/// isRaycast marks calls from RaycastCollisions, and isSmallerDetector marks calls from
	/// WallDestroyDetector2. A wall is only destroyed for those sources or while the agent is at
	/// scale 3 or charging, so this detector's own trigger otherwise only records speed and decides
	/// stopping.
	/// </summary>
	public void collided(Collider2D other, bool isRaycast, bool isSmallerDetector)
	{
		// Together the two checks skip every player agent that is not the local player, on server
		// and client alike, so each machine handles only its own player.
		if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
		{
			return;
		}
		if (!gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
		{
			return;
		}

		// Nothing happens before loading completes or while the agent is a ghost.
		if (gc.loadComplete && !agent.ghost)
		{
			if (other.CompareTag("Wall"))
			{
				float mag = agent.rb.velocity.magnitude;
				// For a raycast with both samples set, mag ends up as the larger of the two.
				// Example: samples 20 and 10 with current speed 5 give 20.
				if (isRaycast && previousPreviousMagnitude != -1)
				{
					mag = previousPreviousMagnitude;
				}
				if (isRaycast && previousMagnitude != -1 && previousMagnitude > mag)
				{
					mag = previousMagnitude;
				}
				else if (!isRaycast)
				{
					// Trigger contacts update the history instead: several contacts in one frame
					// keep that frame's peak, and the first contact of a new frame shifts the old
					// peak into previousPreviousMagnitude.
					if (Time.frameCount == curFrameCount)
					{
						if (mag > previousMagnitude)
						{
							previousMagnitude = mag;
						}
					}
					else
					{
						curFrameCount = Time.frameCount;
						previousPreviousMagnitude = previousMagnitude;
						previousMagnitude = mag;
					}
				}
				SetBreakModifier(mag);
				// On a client, non-player agents stop here unless recentlyKnockedBack is above
				// 1.6; the speed history above has already been updated.
				if (!gc.serverPlayer && agent.isPlayer == 0 && agent.recentlyKnockedBack <= 1.6f)
				{
					return;
				}
				// A wall is only considered when the speed beats 17 minus the modifier, or the
				// agent is at scale 3 or charging.
				if ((mag) > (17 - breakSpeedModifier) || agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward)
				{
					Vector3 wallPos = other.transform.position;
					TileData tileData = gc.tileInfo.GetTileData(wallPos);

					// Breaks in two cases. In the first, the speed beats the material threshold
					// (22 for Normal, 17 for Wood or Glass, each minus the modifier), the tile is
					// not part of a 2x2 block of walls, and the agent and justHitByAgent are not
					// both players. In the second, the agent is at scale 3 and the wall is neither
					// Steel nor Border, or it is charging and the wall is not Border and not Steel
					// without superSpecialAbility.
					if ((((tileData.wallMaterial == wallMaterialType.Normal && mag > (22 - breakSpeedModifier)) || (tileData.wallMaterial == wallMaterialType.Wood && mag > (17 - breakSpeedModifier)) || (tileData.wallMaterial == wallMaterialType.Glass && mag > (17 - breakSpeedModifier))) && !(gc.tileInfo.WallExist(tileData.posX + 1, tileData.posY) && gc.tileInfo.WallExist(tileData.posX, tileData.posY + 1) && gc.tileInfo.WallExist(tileData.posX + 1, tileData.posY + 1) || gc.tileInfo.WallExist(tileData.posX + 1, tileData.posY) && gc.tileInfo.WallExist(tileData.posX, tileData.posY - 1) && gc.tileInfo.WallExist(tileData.posX + 1, tileData.posY - 1) || gc.tileInfo.WallExist(tileData.posX - 1, tileData.posY) && gc.tileInfo.WallExist(tileData.posX, tileData.posY + 1) && gc.tileInfo.WallExist(tileData.posX - 1, tileData.posY + 1) || gc.tileInfo.WallExist(tileData.posX - 1, tileData.posY) && gc.tileInfo.WallExist(tileData.posX, tileData.posY - 1) && gc.tileInfo.WallExist(tileData.posX - 1, tileData.posY - 1) || (agent.isPlayer > 0 && agent.justHitByAgent.isPlayer > 0))) || !((agent.agentSpriteTransform.localScale.x != 3 || tileData.wallMaterial == wallMaterialType.Steel || tileData.wallMaterial == wallMaterialType.Border) && (!agent.chargingForward || tileData.wallMaterial == wallMaterialType.Steel && !agent.superSpecialAbility || tileData.wallMaterial == wallMaterialType.Border)))
					{
						if (isRaycast || agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward || isSmallerDetector)
						{
							GameObject otherWall = other.gameObject;
							Door.freerAgent = agent.lastHitByAgent;
							gc.tileInfo.DestroyWallTileAtPosition(wallPos.x, wallPos.y, true, agent.lastHitByAgent);

							gc.audioHandler.Play(agent, "WallDestroy");

							if (tileData.wallMaterial == wallMaterialType.Glass)
							{
								gc.audioHandler.Play(agent, "WindowDamage");
							}

							// Moves the broken wall's object to layer 1 and applies its
							// GraphUpdateScene so the pathfinding graph is refreshed there.
							otherWall.layer = 1;
							otherWall.GetComponent<Pathfinding.GraphUpdateScene>().Apply();

							// Only the server spawns the noise.
							if (gc.serverPlayer)
							{
								gc.spawnerMain.SpawnNoise(wallPos, 1, null, null, agent);
							}
							if (agent.isPlayer > 0)
							{
								gc.stats.AddToStat(agent, "Destruction", 1);
							}

							// Charging or scale-3 breaks use the Normal attribution and a lighter
							// shake. Knockback breaks use AgentBody, a stronger shake, and also
							// credit the player who knocked the agent with a Destruction stat.
							if (agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward)
							{
								gc.OwnCheck(agent, otherWall, "Normal", 0);
								gc.ScreenShake(0.25f, 80, Vector2.zero, agent);
							}
							else
							{
								gc.OwnCheck(agent, otherWall, "AgentBody", 1);
								gc.ScreenShake(0.25f, 160, Vector2.zero, agent);

								if (agent.knockedByObject != null)
								{
									if (agent.knockedByObject.playfieldObjectType == "Agent" && agent.lastHitByAgent != null)
									{
										if (agent.lastHitByAgent.isPlayer > 0)
										{
											gc.stats.AddToStat(agent.lastHitByAgent, "Destruction", 1);
										}
									}
								}
							}

							// Breaks at scale 3 or while charging below the speed threshold are
							// not counted toward the stop.
							if (mag > (17 - breakSpeedModifier))
							{
								numWallsBroken++;
							}
							//So this is preventing players from walking through walls
							if (numWallsBroken == 5)
							{
								// On the fifth counted break the agent goes to layer 20, the
								// detector is switched off, and the speed history is cleared two
								// frames later.
								wallsStop = true;
								agent.go.layer = 20;
								DisableIfPossible();
								StartCoroutine(RevertWallDestroyDetector());
							}
						}
					}
					else if (agent.agentSpriteTransform.localScale.x != 3 || tileData.wallMaterial == wallMaterialType.Steel && !agent.superSpecialAbility)
					{
						// Reached when a wall did not break and the agent is not at scale 3, or
						// the wall is Steel without superSpecialAbility. The helper transform is
						// moved to sample the tiles at local x -0.72 and 0.48, and it stays at
						// 0.48 unless charging moves it again.
						agent.agentHelperTr.localPosition = new Vector3(-0.72f, 0, 0);
						TileData tileData2 = gc.tileInfo.GetTileData(agent.agentHelperTr.position);
						agent.agentHelperTr.localPosition = new Vector3(0.48f, 0, 0);
						TileData tileData3 = gc.tileInfo.GetTileData(agent.agentHelperTr.position);

						//this is what happens if you hit a difficult to destroy wall

						if (((tileData2.wallMaterial != wallMaterialType.Steel || agent.superSpecialAbility) && tileData2.wallMaterial != wallMaterialType.Border) || (tileData3.wallMaterial == wallMaterialType.Steel && !agent.superSpecialAbility || tileData3.wallMaterial == wallMaterialType.Border))
						{
							// The agent stops unless the tile at -0.72 is solid (Border, or Steel
							// without superSpecialAbility) while the tile at 0.48 is not; in that
							// single case nothing happens.
							wallsStop = true;
							agent.go.layer = 20;
							DisableIfPossible();
							StartCoroutine(RevertWallDestroyDetector());
							// A charging agent is halted. Without superSpecialAbility, it is also
							// knocked back from the helper at local x 0.32 with force mag * 30 and
							// trips; speed 20 gives 600.
							if (agent.chargingForward)
							{
								agent.movement.StopChargingForward();
								agent.agentHelperTr.localPosition = new Vector3(0.32f, 0, 0);
								if (!agent.superSpecialAbility)
								{
									agent.movement.KnockBackCharge(agent.agentHelperTr.gameObject, mag * 30, null);
									agent.Trip();
								}
								gc.audioHandler.Play(agent, "ChargeIntoSolidWall");
								gc.spawnerMain.SpawnNoise(agent.tr.position, 1, null, null, agent);
								gc.ScreenShake(0.25f, 120, Vector2.zero, agent);

							}
							return;
						}
					}
				}
			}
			else if (other.CompareTag("ObjectReal") || other.CompareTag("ObjectRealSprite"))
			{
				// Objects use only the current body speed; the wall speed history is neither read
				// nor updated here.
				float mag = agent.rb.velocity.magnitude;
				SetBreakModifier(mag);
				ObjectReal obj = other.GetComponent<ObjectReal>();

				// A sprite collider stands for its ObjectReal, which is two parents up for an
				// ExtraSprite or is linked through ObjectSprite otherwise. Sprites count only when
				// that object has chargeSpecialDestroy.
				if (other.CompareTag("ObjectRealSprite"))
				{
					if (other.name.Contains("ExtraSprite"))
					{
						obj = other.transform.parent.transform.parent.GetComponent<ObjectReal>();
					}
					else
					{
						obj = other.GetComponent<ObjectSprite>().objectReal;
					}

					if (!obj.chargeSpecialDestroy)
					{
						return;
					}
				}

				// Solid objects are Hard doors, cantBeDestroyed objects, and non-window objects
				// with damageThreshold over 30 that do not accumulate damage. A Laser is tripped
				// on every contact and stays destructible.
				bool objectDestructible = true;
				if (obj.objectName == "Door")
				{
					Door doorRef = (Door)obj;
					if (doorRef.doorType == "Hard")
					{
						objectDestructible = false;
					}
				}
				else if (obj.objectName == "Laser")
				{
					Laser laserRef = (Laser)obj;
					laserRef.TripLaser(agent.myCollider2D);
				}
				else if (obj.cantBeDestroyed)
				{
					objectDestructible = false;
				}
				else if (obj.damageThreshold > 30 && obj.damageAccumulates == false && obj.objectName != "Window")
				{
					objectDestructible = false;
				}

				// Floor objects are always breakable and get ObjectCollide first, unless the agent
				// is already on layer 20.
				if (obj.OnFloor && agent.go.layer != 20)
				{
					objectDestructible = true;
					obj.ObjectCollide(agent, true);
				}

				if (!gc.serverPlayer && agent.isPlayer == 0 && agent.recentlyKnockedBack <= 1.6f)
				{
					return;
				}

				if ((mag > (17 - breakSpeedModifier) || agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward) && objectDestructible)
				{
					// Unlike walls, contacts from WallDestroyDetector2 are not enough here; only
					// raycast hits, scale 3 or charging damage the object.
					if (isRaycast || agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward)
					{
						if (!destroyedObjects.Contains(obj))
						{
							destroyedObjects.Add(obj);
							if (obj.damageOnTouch)
							{
								agent.Damage(obj);
							}
							// Damage is credited to the agent when it is charging or at scale 3;
							// otherwise it goes to whoever last hit it, falling back to the agent.
							if (agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward)
							{
								obj.Damage(agent);
							}
							else
							{
								if (agent.lastHitByAgent != null)
								{
									obj.Damage(agent.lastHitByAgent);
								}
								else
								{
									obj.Damage(agent);
								}
							}
							if (obj.destroying || obj.justDamaged)
							{
								if (agent.agentSpriteTransform.localScale.x == 3 || agent.chargingForward)
								{
									gc.ScreenShake(0.25f, 80, Vector2.zero, agent);
								}
								else
								{
									gc.ScreenShake(0.25f, 160, Vector2.zero, agent);
								}
							}
							if (gc.serverPlayer && !obj.noDamageNoise)
							{
								gc.spawnerMain.SpawnNoise(obj.FindDamageNoisePos(obj.tr.position), obj.noiseHitVol, null, null, agent);
							}

							// Attribution compares the live rigidBody2D speed, not mag, with the
							// same threshold.
							if (agent.rigidBody2D.velocity.magnitude > (17 - breakSpeedModifier))
							{
								gc.OwnCheck(agent, other.gameObject, "AgentBody", 1);
							}
							else
							{
								gc.OwnCheck(agent, other.gameObject, "Normal", 0);
							}
						}
					}
				}
				else if (!objectDestructible && agent.agentSpriteTransform.localScale.x != 3)
				{
					// A solid object stops an agent that is not at scale 3 without any tile test,
					// with the same charge knockback as a solid wall.
					agent.agentHelperTr.localPosition = new Vector3(-0.72f, 0, 0);
					TileData tileData2 = gc.tileInfo.GetTileData(agent.agentHelperTr.position);
					agent.agentHelperTr.localPosition = new Vector3(0.48f, 0, 0);
					TileData tileData3 = gc.tileInfo.GetTileData(agent.agentHelperTr.position);

					wallsStop = true;
					agent.go.layer = 20;
					DisableIfPossible();
					StartCoroutine(RevertWallDestroyDetector());
					if (agent.chargingForward)
					{
						agent.movement.StopChargingForward();
						agent.agentHelperTr.localPosition = new Vector3(0.32f, 0, 0);
						if (!agent.superSpecialAbility)
						{
							agent.movement.KnockBackCharge(agent.agentHelperTr.gameObject, mag * 30, null);
							agent.Trip();
						}
						gc.audioHandler.Play(agent, "ChargeIntoSolidWall");
						gc.spawnerMain.SpawnNoise(agent.tr.position, 1, null, null, agent);
						gc.ScreenShake(0.25f, 120, Vector2.zero, agent);

					}
				}
			}
			else if (other.CompareTag("Hole"))
			{
				// A hole is never destroyed; it only stops a charging agent, and not on a
				// conveyor-belt tile.
				if (!gc.tileInfo.GetTileData(other.transform.position).conveyorBelt)
				{
					if (agent.chargingForward)
					{
						agent.go.layer = 20;
						DisableIfPossible();
						StartCoroutine(RevertWallDestroyDetector());
						agent.movement.StopChargingForward();
					}
				}
			}
		}
	}

	/// <summary>
	/// Reverses DisableIfPossible unconditionally.
	/// </summary>
	public void EnableIfPossible()
	{
		circleCollider.enabled = true;
		rb.simulated = true;
		agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Continuous;
	}

	/// <summary>
	/// Does nothing while charging or when the sprite scale is above 1, so those agents keep
	/// breaking through. Bouncy or arena-fighting agents keep continuous collision detection.
	/// </summary>
	public void DisableIfPossible()
	{
		if (!agent.chargingForward)
		{
			if (agent.agentSpriteTransform.localScale.x <= 1)
			{
				circleCollider.enabled = false;
				rb.simulated = false;
				rb.Sleep();
				if (!agent.bouncy && !agent.arenaFighting)
				{
					agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
				}
			}
		}
	}

	/// <summary>
	/// Waits two frames, then empties the speed history and disables the smaller detector's
	/// collider; this detector stays as DisableIfPossible left it.
	/// </summary>
	public IEnumerator RevertWallDestroyDetector()
	{
		yield return null;
		yield return null;
		previousMagnitude = -1;
		previousPreviousMagnitude = -1;
		mySmallerDetectorCollider.enabled = false;
	}
}
