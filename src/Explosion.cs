/*
 * A short-lived blast object that damages, disables or affects whatever lies inside its circle,
 * then removes itself after two seconds. Each time it is enabled it clears its per-blast state and
 * adds itself to the controller's explosion list. The caller then sets explosionType, agent and
 * the hit flags and calls SetupExplosion, which picks damage, radius, effects, delayed noise and
 * sound by type, can hit everything in range at once, and lights oil tiles. Every hit, from
 * triggers or the immediate scan, goes through ExplosionHit. ExplosionHit handles each object
 * once, checks line of sight and, in multiplayer, either applies real effects or only flashes the
 * sprite. Wall hits set flags that PlaySoundAfterTick reads a few frames later to choose its
 * sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Explosion : PlayfieldObject
{
	/// <summary>
	/// base.Awake runs first, then the identifying fields are set so shared PlayfieldObject code
	/// can tell this object is an explosion.
	/// </summary>
	protected override void Awake()
	{

			base.Awake();
			this.playfieldObjectType = "Explosion";
			this.NetworkobjectName = "Explosion";
			this.playfieldObjectExplosion = this;
			this.isExplosion = true;

	}

	/// <summary>
	/// Runs on every enable, so each blast starts from the same state whatever a previous blast on
	/// this object left behind.
	/// </summary>
	private void OnEnable()
	{
		// timeLeft is the lifetime that Update counts down. canHit is the hit window that
		// FixedUpdate counts down; once it reaches zero, ExplosionHit ignores new contacts.
		this.timeLeft = 2f;
		this.canHit = 0.2f;
		this.gc.explosionList.Add(this);
		this.agent = null;
		this.explosionNetID = -1;
		this.explosionType = string.Empty;
		this.damage = 0;
		// objectList is the per-blast record of what has been hit; clearing it lets the same
		// objects be hit again by the next blast.
		this.objectList.Clear();
		// Child 0 must exist. It is moved to the blast centre to serve as the ray origin in
		// HasLOSExplosion and as a scratch transform when the rocket knockback point is computed.
		this.explosionHelperTr = base.tr.GetChild(0).transform;
		this.explosionHelperTr.position = new Vector3(this.tr.position.x, this.tr.position.y, this.tr.position.z);
		this.tileInfo = GameController.gameController.tileInfo;
		this.spawnedNoise = false;
		this.initialBreak = false;
		this.initialHitSteel = false;
		this.circleCollider2D = base.GetComponent<CircleCollider2D>();
		this.immediateHit = false;
		this.mustHitOnServer = false;
		// Re-enabled here because the Ridiculous case switches the collider off.
		this.circleCollider2D.enabled = true;
		this.mustSpawnOnClients = false;
		this.playedSound = false;
		this.realSource = null;
	}

	private void OnDisable()
	{
	}

	/// <summary>
	/// explosionType, agent, immediateHit, mustHitOnServer and mustSpawnOnClients must be set
	/// before this call, because every branch below reads them. A type missing from the table
	/// matches no case, which leaves damage at 0 and the collider radius unchanged.
	/// </summary>
	public void SetupExplosion()
	{
		// The host always forwards the blast to the network; a client forwards it only when the
		// blast is not meant to be resolved by the server.
		if (this.gc.serverPlayer || !this.mustHitOnServer)
		{
			this.gc.playerAgent.objectMult.SpawnExplosion(this);
		}
		string text = this.explosionType;
		if (text != null)
		{
			// The name-to-case table is static, so it is built on the first call and then shared
			// by all explosions.
			if (Explosion.explosionTypeIndices == null)
			{
				Dictionary<string, int> dictionary = new Dictionary<string, int>(10);
				dictionary.Add("Normal", 0);
				dictionary.Add("Big", 1);
				dictionary.Add("Huge", 2);
				dictionary.Add("Ridiculous", 3);
				dictionary.Add("EMP", 4);
				dictionary.Add("Knocker", 5);
				dictionary.Add("Dizzy", 6);
				dictionary.Add("Water", 7);
				dictionary.Add("Slime", 8);
				dictionary.Add("Ooze", 9);
				Explosion.explosionTypeIndices = dictionary;
			}
			int num;
			if (Explosion.explosionTypeIndices.TryGetValue(text, out num))
			{
				GameObject gameObject;
				switch (num)
				{
				// Normal: 30 damage, with a slightly larger radius in the Tutorial level (1.4)
				// than elsewhere (1.28).
				case 0:
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.damage = 30;
					if (this.gc.levelType == "Tutorial")
					{
						this.circleCollider2D.radius = 1.4f;
					}
					else
					{
						this.circleCollider2D.radius = 1.28f;
					}
					this.gc.spawnerMain.SpawnParticleEffect("Explosion", base.tr.position, 0f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					this.gc.FreezeFrames(1);
					break;
				// Big: 50 damage (30 in the Tutorial level), radius 1.92, and the effect scaled
				// 1.5 times.
				case 1:
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					if (this.gc.levelType == "Tutorial")
					{
						this.damage = 30;
					}
					else
					{
						this.damage = 50;
					}
					this.circleCollider2D.radius = 1.92f;
					gameObject = this.gc.spawnerMain.SpawnParticleEffect("Explosion", base.tr.position, 0f);
					gameObject.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					{
						// Slow motion is considered only in single player, and only when at least
						// one player agent stands within 13.44 units of the centre and the session
						// option is on.
						bool flag = false;
						if (!this.gc.multiplayerMode)
						{
							for (int i = 0; i < this.gc.playerAgentList.Count; i++)
							{
								if (Vector2.Distance(this.gc.playerAgentList[i].tr.position, base.tr.position) < 13.44f)
								{
									flag = true;
								}
							}
						}
						if (flag && this.gc.sessionDataBig.slowMotionCinematic)
						{
							this.gc.StartCoroutine(this.gc.SetSecondaryTimeScale(0.5f, 0.8f));
						}
						this.gc.FreezeFrames(2);
					}
					break;
				// Huge: 200 damage over radius 5.12, with a 0.3 secondary time scale instead of
				// Big's 0.5.
				case 2:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.damage = 200;
					this.circleCollider2D.radius = 5.12f;
					GameObject gameObject2 = this.gc.spawnerMain.SpawnParticleEffect("Explosion", base.tr.position, 0f);
					gameObject2.transform.localScale = new Vector3(2f, 2f, 2f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					bool flag2 = false;
					if (!this.gc.multiplayerMode)
					{
						for (int j = 0; j < this.gc.playerAgentList.Count; j++)
						{
							if (Vector2.Distance(this.gc.playerAgentList[j].tr.position, base.tr.position) < 13.44f)
							{
								flag2 = true;
							}
						}
					}
					if (flag2 && this.gc.sessionDataBig.slowMotionCinematic)
					{
						this.gc.StartCoroutine(this.gc.SetSecondaryTimeScale(0.3f, 0.8f));
					}
					this.gc.FreezeFrames(2);
					break;
				}
				// Ridiculous: the collider is disabled, so no trigger hits arrive and damage stays
				// 0. The slow-motion check skips the distance test used by Big and Huge, and no
				// freeze frames are requested.
				case 3:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.enabled = false;
					GameObject gameObject3 = this.gc.spawnerMain.SpawnParticleEffect("Explosion", base.tr.position, 0f);
					gameObject3.transform.localScale = new Vector3(15f, 15f, 15f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					if (this.gc.sessionDataBig.slowMotionCinematic)
					{
						this.gc.StartCoroutine(this.gc.SetSecondaryTimeScale(0.2f, 0.8f));
					}
					break;
				}
				// EMP leaves damage at 0, so its hits take the EMP branches in ExplosionHit rather
				// than the damage branches.
				case 4:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.radius = 1.92f;
					GameObject gameObject4 = this.gc.spawnerMain.SpawnParticleEffect("ExplosionEMP", base.tr.position, 0f);
					gameObject4.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					this.gc.FreezeFrames(1);
					break;
				}
				// Knocker only schedules noise. Sound, effect, radius and damage are all left as
				// OnEnable and the collider left them.
				case 5:
					base.StartCoroutine(this.SpawnNoiseLate());
					break;
				case 6:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.radius = 1.92f;
					GameObject gameObject5 = this.gc.spawnerMain.SpawnParticleEffect("ExplosionDizzy", base.tr.position, 0f);
					gameObject5.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
					this.gc.spawnerMain.SpawnLightTemp(base.tr.position, this, "Explosion");
					this.gc.FreezeFrames(1);
					break;
				}
				// Water and Slime spill their liquid 0.2 s later through SpillLiquidLate; Ooze has
				// no spill.
				case 7:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.radius = 1.28f;
					GameObject gameObject6 = this.gc.spawnerMain.SpawnParticleEffect("WaterExplosion", base.tr.position, 0f);
					base.StartCoroutine(this.SpillLiquidLate());
					break;
				}
				case 8:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.radius = 1.28f;
					GameObject gameObject7 = this.gc.spawnerMain.SpawnParticleEffect("SlimeExplosion", base.tr.position, 0f);
					base.StartCoroutine(this.SpillLiquidLate());
					break;
				}
				case 9:
				{
					base.StartCoroutine(this.SpawnNoiseLate());
					base.StartCoroutine(this.PlaySoundAfterTick());
					this.circleCollider2D.radius = 1.28f;
					GameObject gameObject8 = this.gc.spawnerMain.SpawnParticleEffect("OozeExplosion", base.tr.position, 0f);
					break;
				}
				}
			}
		}
		// Hits by distance right away instead of waiting for trigger callbacks, comparing against
		// the collider's current radius. For example, an agent 1.3 units away is missed at radius
		// 1.28. Agents flagged objectAgent are skipped, and objects need a transform and a hitbox
		// and must not be notRealObject. Because these hits go through ExplosionHit, later trigger
		// contacts with the same objects are ignored.
		if (this.immediateHit)
		{
			int i = 0;
			while (i < this.gc.agentList.Count)
			{
				if (Vector2.Distance(base.tr.position, this.gc.agentList[i].tr.position) <= this.circleCollider2D.radius && !this.gc.agentList[i].objectAgent)
				{
					this.ExplosionHit(this.gc.agentList[i].agentHitbox.gameObject, false);
				}
				i++;
			}
			int j = 0;
			while (j < this.gc.objectRealList.Count)
			{
				if (!this.gc.objectRealList[j].notRealObject && this.gc.objectRealList[j].tr != null && Vector2.Distance(base.tr.position, this.gc.objectRealList[j].tr.position) <= this.circleCollider2D.radius && this.gc.objectRealList[j].objectHitbox != null)
				{
					this.ExplosionHit(this.gc.objectRealList[j].objectHitbox.gameObject, false);
				}
				j++;
			}
		}
		// Runs for every type, but TileHit only acts for Normal, Big and Huge.
		this.TileHit();
	}

	/// <summary>
	/// Water spills on every peer. A Slime puddle is spawned only on the host, and Ooze does
	/// nothing here.
	/// </summary>
	private IEnumerator SpillLiquidLate()
	{
		yield return new WaitForSeconds(0.2f);
		if (this.explosionType == "Water")
		{
			this.gc.tileInfo.SpillLiquidLarge(this.tr.position, "Water", true, 0);
		}
		else if (this.explosionType == "Slime" && this.gc.serverPlayer)
		{
			this.gc.spawnerMain.spawnObjectReal(this.tr.position, this, "SlimePuddle");
		}
		yield break;
	}

	/// <summary>
	/// Spawns the noise at most once per blast, and only on the host. Strength depends on type:
	/// Huge 4, EMP and Dizzy 1, the liquid types 2, and every other type 3. Whichever comes first
	/// triggers it: a damaging object hit, a wall break, or SpawnNoiseLate after 0.1 s.
	/// </summary>
	public void SpawnNoiseIfNotSpawned()
	{
		if (!this.spawnedNoise && this.gc.serverPlayer)
		{
			if (this.explosionType == "Huge")
			{
				this.gc.spawnerMain.SpawnNoise(this.tr.position, 4f, null, null, this.agent);
			}
			else if (this.explosionType == "EMP" || this.explosionType == "Dizzy")
			{
				this.gc.spawnerMain.SpawnNoise(this.tr.position, 1f, null, null, this.agent);
			}
			else if (this.explosionType == "Water" || this.explosionType == "Slime" || this.explosionType == "Ooze")
			{
				this.gc.spawnerMain.SpawnNoise(this.tr.position, 2f, null, null, this.agent);
			}
			else
			{
				this.gc.spawnerMain.SpawnNoise(this.tr.position, 3f, null, null, this.agent);
			}
			this.spawnedNoise = true;
		}
	}

	/// <summary>
	/// Waits one frame for the liquid types and four frames for the others. Wall contacts in those
	/// frames can set initialBreak or initialHitSteel, which decide between the break, steel and
	/// plain sounds.
	/// </summary>
	public IEnumerator PlaySoundAfterTick()
	{
		yield return null;
		if (this.explosionType != "Water" && this.explosionType != "Slime" && this.explosionType != "Ooze")
		{
			yield return null;
			yield return null;
			yield return null;
		}
		if (this.explosionType == "EMP")
		{
			this.gc.audioHandler.Play(this, "ExplodeEMP");
		}
		else if (this.explosionType == "Dizzy")
		{
			this.gc.audioHandler.Play(this, "ExplodeDizzy");
		}
		else if (this.explosionType == "Water")
		{
			this.gc.audioHandler.Play(this, "ExplodeWater");
		}
		else if (this.explosionType == "Slime")
		{
			this.gc.audioHandler.Play(this, "ExplodeSlime");
		}
		else if (this.explosionType == "Ooze")
		{
			this.gc.audioHandler.Play(this, "ExplodeSlime");
		}
		else if (this.initialBreak && (this.explosionType != "Normal" || !this.playedSound))
		{
			if (this.explosionType == "Big")
			{
				this.gc.audioHandler.Play(this, "ExplodeBreakWallBig");
			}
			else if (this.explosionType == "Huge")
			{
				this.gc.audioHandler.Play(this, "ExplodeBreakWallHuge");
			}
			else if (this.explosionType == "Ridiculous")
			{
				this.gc.audioHandler.Play(this, "ExplodeBreakWallRidiculous");
			}
			else
			{
				this.gc.audioHandler.Play(this, "ExplodeBreakWall");
			}
		}
		else if (this.initialHitSteel && !this.initialBreak)
		{
			if (this.explosionType == "Big")
			{
				this.gc.audioHandler.Play(this, "ExplodeHitSteelBig");
			}
			else if (this.explosionType == "Huge")
			{
				this.gc.audioHandler.Play(this, "ExplodeHitSteelHuge");
			}
			else if (this.explosionType == "Ridiculous")
			{
				this.gc.audioHandler.Play(this, "ExplodeHitSteelRidiculous");
			}
			else
			{
				this.gc.audioHandler.Play(this, "ExplodeHitSteel");
			}
		}
		else if (!this.initialBreak && !this.initialHitSteel)
		{
			if (this.explosionType == "Big")
			{
				this.gc.audioHandler.Play(this, "ExplodeBig");
			}
			else if (this.explosionType == "Huge")
			{
				this.gc.audioHandler.Play(this, "ExplodeHuge");
			}
			else if (this.explosionType == "Ridiculous")
			{
				this.gc.audioHandler.Play(this, "ExplodeRidiculous");
			}
			else
			{
				this.gc.audioHandler.Play(this, "Explode");
			}
		}
		// Marks the sound as done so a later wall break for a Normal blast will not be treated as
		// unplayed.
		this.playedSound = true;
		yield break;
	}

	public IEnumerator SpawnNoiseLate()
	{
		yield return new WaitForSeconds(0.1f);
		this.SpawnNoiseIfNotSpawned();
		yield break;
	}

	/// <summary>
	/// Enter and Stay both report contacts; Stay repeats every physics step, but objectList makes
	/// each object count only once.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D other)
	{
		this.ExplosionHit(other.gameObject, false);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		this.ExplosionHit(other.gameObject, false);
	}

	/// <summary>
	/// Returns true when the target is nearer than the closest blocker along a ray of up to 13.44
	/// units from the centre. EMP always passes. Damaging blasts cast against myLayerMask, others
	/// against myLayerMaskOther.
	/// </summary>
	public bool HasLOSExplosion(GameObject otherGameObject)
	{
		if (this.explosionType == "EMP")
		{
			return true;
		}
		float num = 360f;
		Vector2 vector = otherGameObject.transform.position - this.explosionHelperTr.position;
		float num2 = Vector2.Angle(vector, this.explosionHelperTr.right);
		RaycastHit2D[] array;
		if (this.damage > 0)
		{
			array = Physics2D.RaycastAll(this.explosionHelperTr.position, vector.normalized, 13.44f, this.myLayerMask);
		}
		else
		{
			array = Physics2D.RaycastAll(this.explosionHelperTr.position, vector.normalized, 13.44f, this.myLayerMaskOther);
		}
		// With no blockers the limit stays huge, so any target reached by this check passes.
		float num3 = 1000000f;
		int i = 0;
		int num4 = array.Length;
		while (i < num4)
		{
			RaycastHit2D raycastHit2D = array[i];
			bool flag = false;
			if (this.explosionType == "Huge" && raycastHit2D.collider.name.Contains("Steel"))
			{
				flag = true;
			}
			if (raycastHit2D.collider.CompareTag("Wall"))
			{
				// Steel walls block unless the blast is Huge; when damage is 0, every wall blocks.
				// Other walls do not block damaging blasts, so things behind a breakable wall are
				// still hit. For example, a steel wall centred 2 units away blocks a target at 3
				// but not one at 1.5.
				if ((raycastHit2D.collider.name.Contains("Steel") && !flag) || this.damage == 0)
				{
					if (Vector2.Distance(this.explosionHelperTr.position, raycastHit2D.collider.transform.position) < num3)
					{
						num3 = Vector2.Distance(this.explosionHelperTr.position, raycastHit2D.collider.transform.position);
					}
				}
			}
			if (raycastHit2D.collider.CompareTag("ObjectReal"))
			{
				ObjectReal component = raycastHit2D.collider.GetComponent<ObjectReal>();
				bool flag2 = false;
				// Blocking objects: windows not yet hit once, Hard doors for any type except EMP,
				// Big, Huge and Ridiculous, and lockdown walls.
				if (component.objectName == "Window")
				{
					Window window = component as Window;
					if (!window.hitWindowOnce)
					{
						flag2 = true;
					}
				}
				if (component.objectName == "Door")
				{
					Door door = (Door)component;
					if (door.doorType == "Hard" && this.explosionType != "EMP" && this.explosionType != "Big" && this.explosionType != "Huge" && this.explosionType != "Ridiculous")
					{
						flag2 = true;
					}
					else
					{
						flag2 = false;
					}
				}
				if (component.objectName == "LockdownWall")
				{
					flag2 = true;
				}
				// The test uses the collider's centre distance, but the stored limit is the ray's
				// hit distance.
				if (flag2 && Vector2.Distance(this.explosionHelperTr.position, raycastHit2D.collider.transform.position) < num3)
				{
					num3 = raycastHit2D.distance;
				}
			}
			i++;
		}
		if (Vector2.Distance(otherGameObject.transform.position, this.explosionHelperTr.position) < num3)
		{
			return true;
		}
		return false;
	}

	public void FakeHit(GameObject hitObject)
	{
		if (hitObject.CompareTag("ObjectRealSprite"))
		{
			ObjectReal objectReal = null;
			if (hitObject.name.Contains("ExtraSprite"))
			{
				objectReal = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
			}
			else
			{
				objectReal = hitObject.GetComponent<ObjectSprite>().objectReal;
			}
			if (objectReal.damageAccumulates)
			{
				hitObject.GetComponent<ObjectSprite>().Flash();
			}
		}
		else if (hitObject.CompareTag("AgentSprite"))
		{
			hitObject.GetComponent<ObjectSprite>().Flash();
		}
	}

	/// <summary>
	/// The object is recorded before the multiplayer filters run, so an object filtered out here is
	/// not retried by later contacts of this blast.
	/// </summary>
	public void ExplosionHit(GameObject hitObject, bool fromClient)
	{
		if (this.objectList.Contains(hitObject))
		{
			return;
		}
		if (this.canHit <= 0f)
		{
			return;
		}
		this.objectList.Add(hitObject);
		bool flag = false;
		if (this.gc.multiplayerMode)
		{
			// On a client, a blast that must also spawn on clients affects only the local player's
			// own agent sprite; every other contact returns.
			if (!this.gc.serverPlayer && this.mustSpawnOnClients)
			{
				Agent agent = null;
				bool flag2 = false;
				if (hitObject.CompareTag("AgentSprite"))
				{
					agent = hitObject.GetComponent<ObjectSprite>().agent;
					if (agent.localPlayer)
					{
						flag2 = true;
					}
				}
				if (!flag2)
				{
					return;
				}
			}
			if (this.agent != null)
			{
				if (hitObject.CompareTag("AgentSprite"))
				{
					Agent agent2 = hitObject.GetComponent<ObjectSprite>().agent;
					// flag marks the one case where the host really hits: a blast owned by a
					// remote player reaching the host's own player.
					if (this.gc.serverPlayer && !this.agent.localPlayer && this.agent.isPlayer != 0 && agent2.localPlayer)
					{
						flag = true;
					}
				}
				// Otherwise the host only notes wall and steel contacts (for the sound choice) and
				// flashes, for blasts owned by a remote player that are not from a client report,
				// forced onto the server, or spawned on clients.
				if (this.gc.serverPlayer && !this.agent.localPlayer && this.agent.isPlayer != 0 && !fromClient && !this.mustHitOnServer && !flag && !this.mustSpawnOnClients)
				{
					if (hitObject.CompareTag("Wall"))
					{
						if (hitObject.name.Contains("Steel") && this.explosionType != "Huge")
						{
							this.initialHitSteel = true;
						}
						else
						{
							bool flag3 = this.HasLOSExplosion(hitObject);
							if (!hitObject.name.Contains("Steel") || this.explosionType == "Huge")
							{
								if (flag3)
								{
									this.initialBreak = true;
								}
							}
						}
					}
					this.FakeHit(hitObject);
					return;
				}
			}
		}
		if (hitObject.CompareTag("ObjectRealSprite"))
		{
			ObjectReal objectReal = null;
			if (hitObject.name.Contains("ExtraSprite"))
			{
				objectReal = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
			}
			else
			{
				objectReal = hitObject.GetComponent<ObjectSprite>().objectReal;
			}
			// A client viewing a blast owned by someone else only flashes objects unless the
			// server is meant to resolve it.
			if (this.agent != null && !this.gc.serverPlayer && !this.agent.localPlayer && !this.mustHitOnServer)
			{
				this.FakeHit(hitObject);
				return;
			}
			if (this.HasLOSExplosion(objectReal.go))
			{
				if (this.damage > 0)
				{
					if (!objectReal.notRealObject)
					{
						// The source is assigned before Damage is called, so the object can see
						// which blast hit it.
						objectReal.damagerExplosion = this;
						objectReal.Damage(this, fromClient);
						this.SpawnNoiseIfNotSpawned();
						if (this.agent != null && this.gc.serverPlayer)
						{
							this.gc.OwnCheck(this.agent, hitObject, "Explosion", 0);
						}
					}
				}
				else if (this.explosionType == "EMP")
				{
					if (objectReal.objectName == "Door")
					{
						Door door = (Door)objectReal;
						if (door.hasDetonator)
						{
							this.gc.audioHandler.Play(objectReal, "Hack");
							door.Disarm();
						}
					}
					if (objectReal.electronic && objectReal.functional)
					{
						this.gc.audioHandler.Play(objectReal, "Hack");
						this.gc.spawnerMain.SpawnParticleEffect("Hack", objectReal.tr.position, 0f);
						objectReal.MakeNonFunctional(this.agent);
					}
				}
				else if (this.explosionType == "Water" && objectReal.canStartFireInObject)
				{
					objectReal.StopFireInObject();
				}
				// A client that owns the blast reports the object hit to the server by network IDs
				// after the line-of-sight check, whatever the type.
				if (this.agent != null && !this.gc.serverPlayer && this.agent.localPlayer)
				{
					this.agent.objectMult.CallCmdExplosionHitObject(objectReal.objectNetID, this.explosionNetID);
				}
			}
		}
		else if (hitObject.CompareTag("ItemImage"))
		{
			Item item = hitObject.GetComponent<ObjectSprite>().item;
			if (this.agent != null && !this.gc.serverPlayer && !this.agent.localPlayer && !this.mustHitOnServer)
			{
				this.FakeHit(hitObject);
				return;
			}
			// Items marked justSpilled are skipped entirely.
			if (item != null && this.HasLOSExplosion(item.go) && !item.justSpilled)
			{
				if (this.damage > 0)
				{
					// An item whose containerExplosion is this blast takes no damage but is still
					// knocked back.
					if (item.containerExplosion != this)
					{
						item.Damage(this, fromClient);
					}
					if (!fromClient)
					{
						item.movement.KnockBack(base.gameObject, 300f, this);
					}
					if (item.justSpilled)
					{
						item.NetworkjustSpilled = false;
					}
					if (this.agent != null)
					{
						if (item.startingOwner != 0 && this.gc.serverPlayer)
						{
							this.gc.OwnCheck(this.agent, hitObject, "Explosion", 0);
						}
						// The blast owner becomes the item's thrower.
						item.thrower = this.agent;
					}
				}
				// The knockback point is found by turning the item to face the blast centre and
				// reading a helper placed 10 local units behind it, then restoring the rotation.
				// For example, with unit scale, a blast at (0,0) and an item at (1,0) give a 180°
				// angle and a point at (11,0).
				if (this.agent != null && !this.gc.serverPlayer && this.agent.localPlayer)
				{
					this.agent.objectMultPlayfield.TempDisableNetworkTransform(item);
					Quaternion rotation = item.tr.rotation;
					Vector3 normalized = this.tr.position - item.tr.position;
					normalized.Normalize();
					// 57.29578 converts the Atan2 result from radians to degrees.
					float num = Mathf.Atan2(normalized.y, normalized.x) * 57.29578f;
					item.tr.rotation = Quaternion.Euler(0f, 0f, num);
					item.itemHelperTr.localRotation = Quaternion.identity;
					item.itemHelperTr.localPosition = Vector3.zero;
					item.itemHelperTr.localPosition = new Vector3(-10f, 0f, 0f);
					Vector3 position = item.itemHelperTr.position;
					item.itemHelperTr.localPosition = Vector3.zero;
					item.tr.rotation = rotation;
					this.agent.objectMult.CallCmdExplosionHitObject2(item.objectNetID, this.explosionNetID, position, 300, item.tr.position);
				}
			}
		}
		else if (hitObject.CompareTag("AgentSprite"))
		{
			Agent agent3 = hitObject.GetComponent<ObjectSprite>().agent;
			// In the Tutorial level, blasts whose source is a Television ignore agents.
			if (this.gc.levelType == "Tutorial" && this.realSource != null)
			{
				if (this.realSource.objectName == "Television")
				{
					return;
				}
			}
			// The host flashes, but does not hit, remote players caught by an ownerless blast.
			if (this.gc.serverPlayer && this.agent == null && agent3.isPlayer > 0 && !agent3.localPlayer && !this.mustHitOnServer && !flag)
			{
				this.FakeHit(hitObject);
				return;
			}
			if (this.gc.multiplayerMode && this.agent != null)
			{
				// Unless forced onto the server or covered by flag, a remote player is only
				// flashed. On a client, a blast owned by an NPC or a remote player only flashes
				// anything but the local player.
				if (!this.mustHitOnServer && !flag)
				{
					if (this.gc.serverPlayer && this.agent.isPlayer > 0 && !this.agent.localPlayer && agent3.isPlayer > 0 && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
					if (this.gc.serverPlayer && this.agent.localPlayer && agent3.isPlayer > 0 && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
					if (this.gc.serverPlayer && this.agent.isPlayer == 0 && agent3.isPlayer > 0 && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
					if (!this.gc.serverPlayer && this.agent.isPlayer == 0 && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
					if (!this.gc.serverPlayer && this.agent.isPlayer > 0 && !this.agent.localPlayer && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
					if (!this.gc.serverPlayer && this.agent.localPlayer && agent3.isPlayer != 0 && !agent3.localPlayer)
					{
						this.FakeHit(hitObject);
						return;
					}
				}
				// This check applies even when forced: a client never really hits a remote player
				// with another remote player's blast.
				if (!this.gc.serverPlayer && this.agent.isPlayer != 0 && !this.agent.localPlayer && agent3.isPlayer != 0 && !agent3.localPlayer)
				{
					this.FakeHit(hitObject);
					return;
				}
			}
			// Ghost agents, and every agent during a cinematic, are not affected.
			if (this.HasLOSExplosion(agent3.go) && !agent3.ghost && !this.gc.cinematic)
			{
				// Only the four blast types do damage and knockback. Force is 150 either away from
				// the centre or along the stored rocket direction, which is then cleared so the
				// next hit uses the normal direction.
				if (this.damage > 0 && (this.explosionType == "Normal" || this.explosionType == "Big" || this.explosionType == "Huge" || this.explosionType == "Ridiculous"))
				{
					agent3.Damage(this, fromClient);
					if (agent3.hitByRocket == Vector3.zero)
					{
						if (!fromClient)
						{
							agent3.movement.KnockBack(base.gameObject, 150f, this);
						}
					}
					else
					{
						if (!fromClient)
						{
							agent3.movement.KnockBackRocket(agent3.hitByRocket, 150f, this);
						}
						agent3.hitByRocket = Vector3.zero;
					}
				}
				else if (this.explosionType == "Dizzy")
				{
					agent3.statusEffects.AddStatusEffect("Dizzy", this.agent, this.agent);
				}
				else if (this.explosionType == "Water")
				{
				}
				else if (this.explosionType == "Slime")
				{
					agent3.statusEffects.AddStatusEffect("Poisoned", this.agent, this.agent);
				}
				else if (this.explosionType == "EMP")
				{
					// Damage is set to 100 only for this call and then set back to 0. Later hits
					// by this blast therefore still take the non-damaging EMP path and cast
					// against myLayerMaskOther.
					if (agent3.killerRobot || agent3.copBot)
					{
						if (agent3.killerRobot)
						{
							agent3.statusEffects.AddStatusEffect("Paralyzed", true, true);
						}
						this.damage = 100;
						agent3.Damage(this, fromClient);
						this.damage = 0;
					}
					else if (agent3.slaveOwners.Count > 0 && this.gc.serverPlayer)
					{
						if (agent3 != null && this.agent != null && agent3.relationships.GetRel(this.agent) != "Aligned" && agent3.isPlayer == 0)
						{
							agent3.relationships.SetRel(this.agent, "Friendly");
						}
						foreach (Agent agent4 in agent3.slaveOwners)
						{
							if (agent4.movement.HasLOSObjectNormal(this.agent))
							{
								agent4.relationships.SetRel(this.agent, "Hateful");
								agent4.relationships.SetRelHate(this.agent, 5);
							}
							agent4.gc.spawnerMain.SpawnDanger(agent4, "Targeted", "Huge", agent3);
							agent4.relationships.SetRel(agent3, "Hateful");
							agent4.relationships.SetRelHate(agent3, 5);
							agent3.relationships.SetRel(agent4, "Neutral");
						}
						agent3.agentInteractions.FreeSlave(agent3);
						foreach (InvItem invItem in agent3.inventory.InvItemList)
						{
							if (invItem.invItemName == "SlaveHelmet")
							{
								agent3.inventory.DestroyItem(invItem);
								break;
							}
						}
						this.gc.audioHandler.Play(agent3, "Hack");
						this.gc.spawnerMain.SpawnParticleEffect("Hack", agent3.tr.position, 0f);
					}
				}
				// A client that owns the blast sends knockback for NPCs it hits. In the rocket
				// case, the helper is rotated to the stored euler angles and the point is read 10
				// local units along its up axis.
				if (this.agent != null && !this.gc.serverPlayer && this.agent.localPlayer && agent3.isPlayer == 0)
				{
					this.agent.objectMultPlayfield.TempDisableNetworkTransform(agent3);
					if (agent3.hitByRocket == Vector3.zero)
					{
						Quaternion rotation2 = agent3.tr.rotation;
						Vector3 normalized2 = this.tr.position - agent3.tr.position;
						normalized2.Normalize();
						float num2 = Mathf.Atan2(normalized2.y, normalized2.x) * 57.29578f;
						agent3.tr.rotation = Quaternion.Euler(0f, 0f, num2);
						agent3.agentHelperTr.localRotation = Quaternion.identity;
						agent3.agentHelperTr.localPosition = Vector3.zero;
						agent3.agentHelperTr.localPosition = new Vector3(-10f, 0f, 0f);
						Vector3 position2 = agent3.agentHelperTr.position;
						agent3.agentHelperTr.localPosition = Vector3.zero;
						agent3.tr.rotation = rotation2;
						this.agent.objectMult.CallCmdExplosionHitObject2(agent3.objectNetID, this.explosionNetID, position2, 150, agent3.tr.position);
					}
					else
					{
						Quaternion localRotation = this.explosionHelperTr.localRotation;
						this.explosionHelperTr.eulerAngles = agent3.hitByRocket;
						this.explosionHelperTr.localPosition = Vector3.zero;
						this.explosionHelperTr.localPosition = new Vector3(0f, 10f, 0f);
						Vector3 position3 = this.explosionHelperTr.position;
						this.explosionHelperTr.localPosition = Vector3.zero;
						this.explosionHelperTr.localRotation = localRotation;
						this.agent.objectMult.CallCmdExplosionHitObject2(agent3.objectNetID, this.explosionNetID, position3, 150, agent3.tr.position);
					}
				}
			}
		}
		else if (hitObject.CompareTag("Fire"))
		{
			Fire component = hitObject.GetComponent<Fire>();
			if (this.agent != null && !this.gc.serverPlayer && !this.agent.localPlayer && !this.mustHitOnServer)
			{
				this.FakeHit(hitObject);
				return;
			}
			// Fires are put out only by Water blasts that have line of sight.
			if (component != null && this.HasLOSExplosion(component.go) && this.explosionType == "Water")
			{
				component.DestroyMe();
			}
		}
		else if (hitObject.CompareTag("Wall"))
		{
			// Steel and break flags are set before the ownership check, so every peer can choose
			// the right sound even when it only flashes.
			bool flag4 = this.HasLOSExplosion(hitObject);
			if (hitObject.name.Contains("Steel") && this.explosionType != "Huge")
			{
				this.initialHitSteel = true;
			}
			else if (!hitObject.name.Contains("Steel") || this.explosionType == "Huge")
			{
				if (flag4)
				{
					this.initialBreak = true;
				}
			}
			if (this.agent != null && !this.gc.serverPlayer && !this.agent.localPlayer && !this.mustHitOnServer)
			{
				this.FakeHit(hitObject);
				return;
			}
			if (this.damage > 0)
			{
				if (hitObject.name.Contains("Steel") && this.explosionType != "Huge")
				{
					this.initialHitSteel = true;
				}
				else if (!hitObject.name.Contains("Steel") || this.explosionType == "Huge")
				{
					if (flag4)
					{
						this.initialBreak = true;
						// Door.freerAgent is set before the tile is destroyed. With
						// mustSpawnOnClients, the local player agent is credited instead of the
						// blast owner.
						Door.freerAgent = this.agent;
						if (!this.mustSpawnOnClients)
						{
							this.tileInfo.DestroyWallTileAtPosition(hitObject.transform.position.x, hitObject.transform.position.y, true, this.agent);
						}
						else
						{
							this.tileInfo.DestroyWallTileAtPosition(hitObject.transform.position.x, hitObject.transform.position.y, true, this.gc.playerAgent);
						}
						// Normal plays WallDestroy immediately and sets playedSound, so
						// PlaySoundAfterTick will not add a break sound.
						if (this.explosionType == "Normal")
						{
							this.gc.audioHandler.Play(this, "WallDestroy");
							if (hitObject.name.Contains("Glass"))
							{
								this.gc.audioHandler.Play(this, "WindowDamage");
							}
							this.playedSound = true;
						}
						// Moving the wall to layer 1 and re-applying the graph update lets
						// pathfinding treat the opening as passable. An extra noise of strength 1
						// is raised at the wall itself.
						hitObject.layer = 1;
						hitObject.GetComponent<Pathfinding.GraphUpdateScene>().Apply();
						this.gc.spawnerMain.SpawnNoise(hitObject.transform.position, 1f, null, null, this.agent);
						this.SpawnNoiseIfNotSpawned();
						if (this.agent != null)
						{
							this.gc.OwnCheck(this.agent, hitObject, "Explosion", 0);
							if (this.agent.isPlayer > 0 && this.agent.localPlayer)
							{
								this.gc.stats.AddToStat(this.agent, "Destruction", 1);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Checks a square of tiles around the blast tile, from pos-num up to pos+num-1 on each axis;
	/// Normal's 8 gives 16×16 tiles. Each tile index is scaled by 0.64 to a world point, and oil
	/// fire spreads on tiles where that point overlaps an explosion.
	/// </summary>
	public void TileHit()
	{
		TileData tileData = this.gc.tileInfo.GetTileData(this.tr.position);
		int num = 0;
		if (this.explosionType == "Normal")
		{
			num = 8;
		}
		else if (this.explosionType == "Big")
		{
			num = 12;
		}
		else if (this.explosionType == "Huge")
		{
			num = 32;
		}
		if (num > 0)
		{
			for (int i = tileData.posX - num; i < tileData.posX + num; i++)
			{
				for (int j = tileData.posY - num; j < tileData.posY + num; j++)
				{
					if (this.gc.tileInfo.IsOverlapping(new Vector2((float)i * 0.64f, (float)j * 0.64f), "Explosion"))
					{
						this.gc.tileInfo.FireSpreadOil(this.gc.tileInfo.GetTileData(new Vector3((float)i * 0.64f, (float)j * 0.64f, 0f)), this.agent);
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the blast once the two-second lifetime set in OnEnable runs out.
	/// </summary>
	private void Update()
	{
		this.timeLeft -= Time.deltaTime;
		if (this.timeLeft <= 0f)
		{
			this.DestroyMe();
		}
	}

	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime is the fixed step, so the 0.2 s hit window counts physics
	/// time.
	/// </summary>
	private void FixedUpdate()
	{
		if (this.canHit > 0f)
		{
			this.canHit -= Time.deltaTime;
		}
	}

	private void LateUpdate()
	{
		Vector3 position;
		// z is tied to y: -2 + y/1000, so for example y = 10 gives z = -1.99.
		position = new Vector3(this.tr.position.x, this.tr.position.y, -2f + this.tr.position.y * 100f / 100000f);
		this.tr.position = position;
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// The local flag starts false, so the result is whatever the base serializer reports; this
	/// class writes no state of its own.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool result = default(bool);
		bool result2 = base.OnSerialize(writer, forceAll);
		return result || result2;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}

	/// <summary>
	/// Owner of the blast, or null for an ownerless one; it decides most of the multiplayer hit
	/// rules.
	/// </summary>
	public Agent agent;

	public int explosionNetID;

	public string explosionType;

	/// <summary>
	/// Above 0 selects the damage paths and myLayerMask for line of sight; at 0 the type-specific
	/// effects apply.
	/// </summary>
	public int damage;

	public TileInfo tileInfo;

	private float timeLeft;

	private float canHit;

	private static Dictionary<string, int> explosionTypeIndices;

	public List<GameObject> objectList = new List<GameObject>();

	public Transform explosionHelperTr;

	public bool spawnedNoise;

	public CircleCollider2D circleCollider2D;

	public bool initialBreak;

	public bool initialHitSteel;

	public bool immediateHit;

	public bool mustHitOnServer;

	public bool mustSpawnOnClients;

	public bool playedSound;

	/// <summary>
	/// Read only by the Tutorial check that stops blasts from a Television hurting agents.
	/// </summary>
	public PlayfieldObject realSource;

	public AudioClip newClip;

	public LayerMask myLayerMask;

	public LayerMask myLayerMaskOther;
}
