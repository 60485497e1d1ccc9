/*
 * Drives a single projectile or beam shot of any kind, reusing the same instance from shot to
 * shot. OnEnable, or FakeSetActive when active pooling is on, clears all per-shot state.
 * SetupBullet then picks damage, speed and sprite from bulletType, so bulletType must be set
 * before it runs. FixedUpdate moves the shot through travelForward, and LateUpdateBullet culls far
 * shots, times out streams and drives the ghost blaster beam. Stream types (fire, water, leaf
 * blower, research gun, extinguisher) raycast ahead for a point where their particles stop;
 * DestroyMe handles the last explosion, spill or particle detach once.
 */
using System;
using System.Collections;
using Rewired;
using tk2dRuntime.TileMap;
using UnityEngine;

public class Bullet : PlayfieldObject
{
	/// <summary>
	/// Shooter; RayHit credits hits to it, and a null agent disables distance culling and aim-based
	/// raycasts.
	/// </summary>
	public Agent agent;

	/// <summary>
	/// Object the shot came from; the particle raycast ignores it, and fire shots cache their
	/// stopping point on it.
	/// </summary>
	public ObjectReal objectReal;

	public Collider2D cameFromCollider;

	/// <summary>
	/// Key in gc.bulletDic, taken from gc.bulletCount on each registration.
	/// </summary>
	public int bulletID;

	public int bulletNetID;

	public int belongsToUID;

	public int damage;

	public int damageMod;

	public int speed;

	public float timeSinceLaunch;

	/// <summary>
	/// Ghost blaster damage timer; OnEnable starts it at 100 so the first frame already passes the
	/// 0.05s threshold and damages at once.
	/// </summary>
	public float timeToDamage;

	/// <summary>
	/// Aim-sync timer; starting at 100 makes the first multiplayer aim point go out on the first
	/// frame.
	/// </summary>
	public float timeToSendAimPoint;

	public string cameFromWeapon;

	public InvItem gun;

	/// <summary>
	/// Scale restored on the particle object after it is moved under the shared effects nest.
	/// </summary>
	public float myParticleScale;

	public bool doingFakeHit;

	/// <summary>
	/// Set once FakeDestroyMe has hidden the shot; BulletHitEffect and DestroyMe's particle detach
	/// skip it.
	/// </summary>
	public bool fakeDestroyed;

	public bool playedBulletHitEffect;

	/// <summary>
	/// Forces a rocket to explode in DestroyMe even when its owner is remote.
	/// </summary>
	public bool mustExplode;

	public bool explosionFromNonLocalPlayer;

	public bool silenced;

	/// <summary>
	/// Guard so DestroyMe's body runs only once per shot, even if several paths call it in the same
	/// frame.
	/// </summary>
	public bool destroying;

	public bool needsOnTriggerStay;

	public int moreAccuracy;

	/// <summary>
	/// Keeps a rocket from spawning a second explosion.
	/// </summary>
	private bool exploding;

	private string substance;

	public GameObject particles;

	/// <summary>
	/// Set when travelForward has stopped stream particles near their stopping point, so that
	/// happens once.
	/// </summary>
	public bool fireParticlesStopped;

	public string statusEffect;

	/// <summary>
	/// Child used as a movable probe: placed at a local offset and read back in world space to get
	/// a direction or point.
	/// </summary>
	public Transform dirHelper;

	public Movement movement;

	public TileInfo tileInfo;

	public BulletHitbox bulletHitboxScript;

	public BulletCollider bulletCollider;

	public BoxCollider2D bulletHitbox;

	public CircleCollider2D bulletHitboxColliderReal;

	public CircleCollider2D bulletColliderReal;

	private tk2dSprite bulletSprite;

	private MeshRenderer meshRenderer;

	private Transform bulletSpriteTr;

	/// <summary>
	/// Reused raycast buffer; RaycastNonAlloc fills at most 20 entries, so hits past the 20th are
	/// not seen.
	/// </summary>
	private RaycastHit2D[] hitsAlloc;

	/// <summary>
	/// Sprite IDs cached once in RealAwake so SetupBullet can swap sprites without a name lookup.
	/// </summary>
	private int normalBulletSpriteID;

	private int clearBulletSpriteID;

	private int tranquilizerSpriteID;

	private int rocketSpriteID;

	private int taserBulletID;

	private int shrinkerID;

	private int freezeRayID;

	private int zombieSpitID;

	/// <summary>
	/// Lets RealAwake run its setup once, whether Unity's Awake or another caller gets there first.
	/// </summary>
	private bool awoken;

	/// <summary>
	/// True during the one-frame activation from TempAwake; OnEnable returns early so nothing is
	/// registered or reset.
	/// </summary>
	private bool doTempAwake;

	/// <summary>
	/// Layers the stopping-point raycasts test.
	/// </summary>
	public LayerMask myLayerMask;

	/// <summary>
	/// Point where stream particles stop; Vector3.zero on an objectReal means no cached point yet.
	/// </summary>
	public Vector3 particleStoppingPoint;

	/// <summary>
	/// Distance to the nearest blocker from the last stopping-point search, or 13.44 when nothing
	/// blocked the ray.
	/// </summary>
	public float stoppingPointDistance;

	/// <summary>
	/// Nearest blocking object from the last search; null for walls, for no hit, or when canHit
	/// ruled the hit out.
	/// </summary>
	public PlayfieldObject stoppingPointObject;

	/// <summary>
	/// Handle kept so DestroyMe can stop the FloorChecks loop.
	/// </summary>
	private Coroutine floorCheckCoroutine;

	/// <summary>
	/// Guards the one-time particle stop and detach shared by LateUpdateBullet, DestroyMe and
	/// FakeDestroyMe.
	/// </summary>
	public bool bulletFireStopped;

	protected override void Awake()
	{
		if (!awoken)
		{
			RealAwake();
		}
	}

	/// <summary>
	/// Finds the child parts (sprite, hitbox, collider, dirHelper) that the rest of the class uses
	/// without null checks.
	/// </summary>
	public void RealAwake()
	{
		if (awoken)
		{
			return;
		}
		base.Awake();
		awoken = true;
		movement = GetComponent<Movement>();
		hitsAlloc = new RaycastHit2D[20];
		dirHelper = tr.Find("DirHelper").transform;
		objectName = "Bullet";
		playfieldObjectType = "Bullet";
		playfieldObjectBullet = this;
		isBullet = true;
		tileInfo = gc.scriptObject.GetComponent<TileInfo>();
		bulletSprite = transform.GetChild(0).GetComponent<tk2dSprite>();
		bulletSpriteTr = bulletSprite.transform;
		meshRenderer = bulletSprite.GetComponent<MeshRenderer>();
		bulletHitboxScript = bulletSprite.GetComponent<BulletHitbox>();
		bulletCollider = tr.Find("BulletCollider").GetComponent<BulletCollider>();
		bulletHitboxColliderReal = bulletHitboxScript.GetComponent<CircleCollider2D>();
		bulletColliderReal = bulletCollider.GetComponent<CircleCollider2D>();
		// Scaled-down mode shrinks every bullet to 0.66 on x and y.
		if (gc.scaledDown)
		{
			base.transform.localScale = new Vector3(0.66f, 0.66f, 1f);
		}
		// With active pooling the colliders start off; FakeSetActive turns them on for each shot
		// and DestroyMe turns them off.
		if (gc.activePooling)
		{
			bulletHitboxColliderReal.enabled = false;
			bulletColliderReal.enabled = false;
		}
		bulletSprite = tr.GetChild(0).GetComponent<tk2dSprite>();
		// Fire bullets lose their LightTemp2 child once loading is done and lighting is anything
		// but "Full".
		if (gc.lightingType != "Full" && gc.loadComplete && base.name.Contains("Fire"))
		{
			tr.Find("LightTemp2").gameObject.SetActive(value: false);
		}
		// lightTemp is only assigned when the child exists, so FakeDestroyMe checks it for null.
		if ((bool)tr.Find("LightTemp2"))
		{
			lightTemp = tr.Find("LightTemp2").GetComponent<LightTemp>();
		}
		TempAwake();
		normalBulletSpriteID = bulletSprite.GetSpriteIdByName("Bullet");
		clearBulletSpriteID = bulletSprite.GetSpriteIdByName("Clear");
		tranquilizerSpriteID = bulletSprite.GetSpriteIdByName("TranquilizerDart");
		rocketSpriteID = bulletSprite.GetSpriteIdByName("Rocket");
		taserBulletID = bulletSprite.GetSpriteIdByName("TaserBullet");
		shrinkerID = bulletSprite.GetSpriteIdByName("ShrinkerBullet");
		freezeRayID = bulletSprite.GetSpriteIdByName("FreezeRayBullet");
		zombieSpitID = bulletSprite.GetSpriteIdByName("ZombieSpitBullet");
	}

	/// <summary>
	/// Before loading completes, activates the object for one frame and lets TempAwake2 deactivate
	/// it. doTempAwake is set before SetActive because Unity calls OnEnable during SetActive(true),
	/// and OnEnable must already see the flag.
	/// </summary>
	public void TempAwake()
	{
		if (!gc.loadComplete)
		{
			doTempAwake = true;
			go.SetActive(value: true);
			StartCoroutine(TempAwake2());
		}
	}

	private IEnumerator TempAwake2()
	{
		yield return null;
		go.SetActive(value: false);
		doTempAwake = false;
	}

	private void OnEnable()
	{
		// Skips registration and reset during the TempAwake frame.
		if (doTempAwake)
		{
			return;
		}
		// Without pooling, each enable registers the shot under a fresh ID from the post-increment
		// of gc.bulletCount, so the dictionary Add gets a new key; with pooling FakeSetActive does
		// this instead.
		if (!gc.activePooling)
		{
			bulletHitboxColliderReal.enabled = true;
			bulletColliderReal.enabled = true;
			bulletID = gc.bulletCount++;
			gc.bulletDic.Add(bulletID, this);
			gc.bulletList.Add(this);
		}
		// Clears every per-shot field so a reused instance carries nothing over from its last
		// shot; bulletType goes back to None until the caller sets it.
		bulletHitboxScript.objectList.Clear();
		agent = null;
		objectReal = null;
		cameFromCollider = null;
		bulletNetID = -1;
		belongsToUID = 0;
		damage = 0;
		damageMod = 0;
		speed = 0;
		bulletType = bulletStatus.None;
		exploding = false;
		timeSinceLaunch = 0f;
		bulletFireStopped = false;
		cameFromWeapon = string.Empty;
		gun = null;
		// 100 puts both timers past their thresholds (0.05s and 0.1s), so the ghost blaster
		// damages and syncs on its first frame.
		timeToDamage = 100f;
		timeToSendAimPoint = 100f;
		fireParticlesStopped = false;
		statusEffect = string.Empty;
		particleStoppingPoint = Vector3.zero;
		myParticleScale = 1f;
		doingFakeHit = false;
		fakeDestroyed = false;
		playedBulletHitEffect = false;
		mustExplode = false;
		explosionFromNonLocalPlayer = false;
		rogueVisionSeen = false;
		rogueVisionInvisible = false;
		silenced = false;
		destroying = false;
		needsOnTriggerStay = false;
		moreAccuracy = 0;
	}

	private void OnDisable()
	{
	}

	private void Start()
	{
	}

	/// <summary>
	/// Pooled counterpart of activation: turns the colliders on, registers under a new ID, then
	/// calls OnEnable by hand because Unity does not, since the object never left the active state.
	/// </summary>
	public override void FakeSetActive()
	{
		base.FakeSetActive();
		bulletHitboxColliderReal.enabled = true;
		bulletColliderReal.enabled = true;
		bulletID = gc.bulletCount++;
		gc.bulletDic.Add(bulletID, this);
		gc.bulletList.Add(this);
		OnEnable();
	}

	public override void FakeSetInactive()
	{
		base.FakeSetInactive();
		OnDisable();
	}

	/// <summary>
	/// Casts a ray of length 13.44 from the owner along its aim and returns the position of the
	/// nearest blocker's collider transform (not the exact hit point), or Vector2.zero when nothing
	/// blocks. It also sets stoppingPointDistance and stoppingPointObject. LateUpdateBullet uses it
	/// to size the ghost blaster beam and pick its damage target.
	/// </summary>
	public Vector2 FindStoppingPoint()
	{
		Vector2 direction = Vector2.zero;
		// Agents this machine doesn't steer: an out-of-control player aims at its opponent, a
		// remote player at its synced holdAttackAimPoint, an NPC on the server at its opponent,
		// and an NPC on a client at its melee attack object.
		if ((!agent.localPlayer || agent.outOfControl) && !agent.objectAgent)
		{
			if (agent.outOfControl && agent.isPlayer != 0)
			{
				direction = agent.opponent.tr.position - agent.tr.position;
			}
			else if (agent.isPlayer != 0)
			{
				direction = (Vector2)agent.gun.holdAttackAimPoint - (Vector2)agent.tr.position;
			}
			else if (gc.serverPlayer)
			{
				direction = agent.opponent.tr.position - agent.tr.position;
			}
			else
			{
				direction = agent.melee.attackObject.tr.position - agent.tr.position;
			}
		}
		else if (agent.controllerType == "Keyboard")
		{
			// Local keyboard players aim at the mouse in world space.
			direction = (Vector2)agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - (Vector2)agent.tr.position;
		}
		else if (agent.target.AttackTowardTarget())
		{
			direction = agent.target.tr.position - agent.tr.position;
		}
		else
		{
			// Gamepad aim with no target: rotates this transform to the weapon angle and reads
			// dirHelper, 0.32 ahead, to get a direction.
			tr.rotation = Quaternion.Euler(0f, 0f, agent.gun.FindWeaponAngleGamepad() - 90f);
			dirHelper.localPosition = new Vector3(0f, 0.32f, 0f);
			direction = dirHelper.position - agent.tr.position;
		}
		int hitCount = Physics2D.RaycastNonAlloc(agent.tr.position, direction.normalized, hitsAlloc, 13.44f, myLayerMask);
		// Each accepted hit must be nearer than the current best, so the blocker nearest the owner
		// wins; it starts at the full ray length.
		float closestDistance = 13.44f;
		Vector2 result = Vector2.zero;
		stoppingPointObject = null;
		Window hitWindow = null;
		for (int i = 0; i < hitCount; i++)
		{
			RaycastHit2D hit = hitsAlloc[i];
			bool canHit = true;
			// On the server, a remote player's beam still stops visually at what it hits but names
			// no object to damage.
			if (gc.serverPlayer && !agent.localPlayer && agent.isPlayer != 0)
			{
				canHit = false;
			}
			if (hit.collider.CompareTag("Wall"))
			{
				// Nearness is tested with the collider's centre, but the stored distance is the
				// ray's hit.distance.
				if (Vector2.Distance(agent.tr.position, hit.collider.transform.position) < closestDistance)
				{
					closestDistance = hit.distance;
					result = hit.collider.transform.position;
					stoppingPointObject = null;
				}
				continue;
			}
			if (hit.collider.CompareTag("ObjectRealSprite"))
			{
				bool blocks = true;
				ObjectReal hitObject = hit.collider.transform.parent.GetComponent<ObjectReal>();
				// ExtraSprite colliders sit one level deeper, so the ObjectReal is found on the
				// grandparent.
				if (hit.collider.name.Contains("ExtraSprite"))
				{
					hitObject = hit.collider.transform.parent.transform.parent.GetComponent<ObjectReal>();
				}
				else
				{
					hitObject = hit.collider.transform.parent.GetComponent<ObjectReal>();
				}
				if (!gc.serverPlayer && !agent.localPlayer)
				{
					canHit = false;
				}
				// Objects bullets pass through only block if they are windows: the ghost blaster
				// stops at any such window, and other types stop only at a window not yet hit,
				// which is remembered for the window handling after the loop.
				if (hitObject.bulletsCanPass)
				{
					blocks = false;
					if (hitObject.objectName == "Window")
					{
						if (bulletType == bulletStatus.GhostBlaster)
						{
							blocks = true;
						}
						else
						{
							Window window = (Window)hitObject;
							if (!window.hitWindowOnce)
							{
								hitWindow = window;
								blocks = true;
							}
						}
					}
				}
				if (blocks && Vector2.Distance(agent.tr.position, hit.collider.transform.position) < closestDistance)
				{
					closestDistance = hit.distance;
					result = hit.collider.transform.position;
					stoppingPointObject = hitObject;
				}
			}
			else
			{
				// Only agent sprites other than the owner's own sprite count.
				if (!hit.collider.CompareTag("AgentSprite") || !(hit.collider.gameObject != agent.agentSprite.gameObject))
				{
					continue;
				}
				Agent hitAgent = hit.collider.transform.parent.transform.parent.GetComponent<Agent>();
				// Every rule here applies only when the hit agent isn't local and isn't the owner;
				// they clear canHit for the owner and target pairs this machine is not meant to
				// damage, depending on server or client role and whether the owner is a player or
				// an NPC.
				if (gc.multiplayerMode)
				{
					if (gc.serverPlayer && agent.localPlayer && hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
					if (gc.serverPlayer && agent.isPlayer == 0 && hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
					if (!gc.serverPlayer && agent.isPlayer == 0 && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
					if (!gc.serverPlayer && agent.isPlayer > 0 && !agent.localPlayer && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
					if (!gc.serverPlayer && agent.localPlayer && hitAgent.isPlayer > 0 && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
					if (!gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer && hitAgent.isPlayer != 0 && !hitAgent.localPlayer && hitAgent != agent)
					{
						canHit = false;
					}
				}
				// Agents block unless bullets pass through them, but ghosts block anyway.
				if ((!hitAgent.bulletsCanPass || hitAgent.ghost) && Vector2.Distance(agent.tr.position, hit.collider.transform.position) < closestDistance)
				{
					closestDistance = hit.distance;
					result = hit.collider.transform.position;
					stoppingPointObject = hit.collider.transform.parent.transform.parent.GetComponent<PlayfieldObject>();
				}
			}
			// Applied after each hit: stoppingPointObject is cleared while the stopping position
			// and distance are kept.
			if (!canHit)
			{
				stoppingPointObject = null;
			}
		}
		// A fresh window that ended up as the nearest blocker is marked as hit and gets RayHit
		// once; after that it no longer blocks, since it lets bullets pass.
		if (hitWindow == stoppingPointObject && hitWindow != null)
		{
			hitWindow.hitWindowOnce = true;
			RayHit(hitWindow);
		}
		stoppingPointDistance = closestDistance;
		return result;
	}

	/// <summary>
	/// Stream version of FindStoppingPoint, used by SetupBullet. It tests only walls and object
	/// sprites, skips the objectReal that fired the shot, and returns Vector2.zero with a distance
	/// of 13.44 when there is no owner or nothing blocks.
	/// </summary>
	public Vector2 FindParticleStoppingPoint()
	{
		Vector2 direction = Vector2.zero;
		if ((bool)agent)
		{
			if ((!agent.localPlayer || agent.outOfControl) && !agent.objectAgent)
			{
				if (agent.outOfControl && agent.isPlayer != 0)
				{
					direction = agent.opponent.tr.position - agent.tr.position;
				}
				else if (agent.isPlayer != 0)
				{
					direction = (Vector2)agent.gun.holdAttackAimPoint - (Vector2)agent.tr.position;
				}
				else if (gc.serverPlayer)
				{
					direction = agent.opponent.tr.position - agent.tr.position;
				}
				else
				{
					// Unlike FindStoppingPoint, client-side NPCs here aim at holdAttackAimPoint.
					direction = (Vector2)agent.gun.holdAttackAimPoint - (Vector2)agent.tr.position;
				}
			}
			else if (agent.controllerType == "Keyboard")
			{
				direction = (Vector2)agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition) - (Vector2)agent.tr.position;
			}
			else
			{
				if (agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer)
				{
					if (agent.target.AttackTowardTarget())
					{
						direction = agent.target.tr.position - agent.tr.position;
					}
					else
					{
						tr.rotation = Quaternion.Euler(0f, 0f, agent.gun.FindWeaponAngleGamepad() - 90f);
						dirHelper.localPosition = new Vector3(0f, 0.32f, 0f);
						direction = dirHelper.position - agent.tr.position;
					}
				}
				// Object agents fire along their object's compass direction: the transform is
				// turned to N 0°, W 90°, S 180° or E 270°, read through dirHelper, then set back
				// to 0° so the bullet's own rotation is left as it was.
				if (agent.objectAgent)
				{
					string objectDirection = agent.assignedObjectReal.direction;
					switch (objectDirection)
					{
					case "N":
						tr.rotation = Quaternion.Euler(0f, 0f, 0f);
						break;
					case "S":
						tr.rotation = Quaternion.Euler(0f, 0f, 180f);
						break;
					case "E":
						tr.rotation = Quaternion.Euler(0f, 0f, 270f);
						break;
					case "W":
						tr.rotation = Quaternion.Euler(0f, 0f, 90f);
						break;
					}
					dirHelper.localPosition = new Vector3(0f, 0.32f, 0f);
					direction = dirHelper.position - tr.position;
					tr.rotation = Quaternion.Euler(0f, 0f, 0f);
				}
			}
		}
		int hitCount = 0;
		if ((bool)agent)
		{
			hitCount = Physics2D.RaycastNonAlloc(agent.tr.position, direction.normalized, hitsAlloc, 13.44f, myLayerMask);
		}
		float closestDistance = 13.44f;
		Vector2 result = Vector2.zero;
		stoppingPointObject = null;
		Window hitWindow = null;
		for (int i = 0; i < hitCount; i++)
		{
			RaycastHit2D hit = hitsAlloc[i];
			if (hit.collider.CompareTag("Wall"))
			{
				if (Vector2.Distance(agent.tr.position, hit.collider.transform.position) < closestDistance)
				{
					closestDistance = hit.distance;
					result = hit.collider.transform.position;
					stoppingPointObject = null;
				}
			}
			else if (hit.collider.CompareTag("ObjectRealSprite"))
			{
				bool blocks = true;
				ObjectReal hitObject = hit.collider.transform.parent.GetComponent<ObjectReal>();
				if (hit.collider.name.Contains("ExtraSprite"))
				{
					hitObject = hit.collider.transform.parent.transform.parent.GetComponent<ObjectReal>();
				}
				else
				{
					hitObject = hit.collider.transform.parent.GetComponent<ObjectReal>();
				}
				if (objectReal == hitObject)
				{
					blocks = false;
				}
				if (hitObject.bulletsCanPass)
				{
					blocks = false;
					if (hitObject.objectName == "Window")
					{
						// Leaf blower, extinguisher and research gun streams stop at every window
						// that lets bullets pass; other streams stop only at a window not yet hit.
						if (bulletType == bulletStatus.LeafBlower || bulletType == bulletStatus.FireExtinguisher || bulletType == bulletStatus.ResearchGun)
						{
							blocks = true;
						}
						else
						{
							Window window = (Window)hitObject;
							if (!window.hitWindowOnce)
							{
								hitWindow = window;
								blocks = true;
							}
						}
					}
				}
				if (blocks && Vector2.Distance(agent.tr.position, hit.collider.transform.position) < closestDistance)
				{
					closestDistance = hit.distance;
					result = hit.collider.transform.position;
					stoppingPointObject = hitObject;
				}
			}
		}
		if (hitWindow == stoppingPointObject && hitWindow != null)
		{
			hitWindow.hitWindowOnce = true;
			RayHit(hitWindow);
		}
		stoppingPointDistance = closestDistance;
		return result;
	}

	public void SetupBullet()
	{
		// Types without a case, None included, keep the damage 0 and speed 0 that OnEnable set.
		switch (bulletType)
		{
		case bulletStatus.Normal:
			meshRenderer.enabled = true;
			damage = 5;
			speed = 17;
			break;
		case bulletStatus.Shotgun:
			meshRenderer.enabled = true;
			damage = 5;
			speed = 17;
			break;
		case bulletStatus.Fire:
			damage = 2;
			speed = 10;
			// Fire from an object computes its stopping point once and stores it on that object,
			// so later shots reuse it; a zero vector there means nothing stored yet.
			if (objectReal != null)
			{
				if (objectReal.particleStoppingPoint != Vector3.zero)
				{
					particleStoppingPoint = objectReal.particleStoppingPoint;
				}
				else
				{
					objectReal.particleStoppingPoint = FindParticleStoppingPoint();
					particleStoppingPoint = objectReal.particleStoppingPoint;
				}
			}
			else
			{
				particleStoppingPoint = FindParticleStoppingPoint();
			}
			break;
		case bulletStatus.Fireball:
			bulletSprite.SetSprite(clearBulletSpriteID);
			damage = 10;
			speed = 10;
			break;
		case bulletStatus.FireExtinguisher:
			damage = 0;
			speed = 10;
			particleStoppingPoint = FindParticleStoppingPoint();
			break;
		case bulletStatus.GhostBlaster:
			// Speed 0 because the ghost blaster is placed and stretched each frame in
			// LateUpdateBullet, not moved by travelForward.
			bulletSprite.SetSprite(clearBulletSpriteID);
			damage = 2;
			speed = 0;
			break;
		case bulletStatus.Rocket:
			bulletSprite.SetSprite(rocketSpriteID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 10;
			break;
		case bulletStatus.Tranquilizer:
			bulletSprite.SetSprite(tranquilizerSpriteID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.Taser:
			bulletSprite.SetSprite(taserBulletID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.Dart:
			bulletSprite.SetSprite(tranquilizerSpriteID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.Shrink:
			bulletSprite.SetSprite(shrinkerID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 10;
			break;
		case bulletStatus.FreezeRay:
			bulletSprite.SetSprite(freezeRayID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 10;
			break;
		case bulletStatus.Water:
			damage = 0;
			speed = 10;
			// Water reuses a point already stored on its objectReal but does not store the one it
			// computes.
			if (objectReal != null)
			{
				if (objectReal.particleStoppingPoint != Vector3.zero)
				{
					particleStoppingPoint = objectReal.particleStoppingPoint;
				}
				else
				{
					particleStoppingPoint = FindParticleStoppingPoint();
				}
			}
			else
			{
				particleStoppingPoint = FindParticleStoppingPoint();
			}
			break;
		case bulletStatus.WaterPistol:
			bulletSprite.SetSprite(tranquilizerSpriteID);
			meshRenderer.enabled = true;
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.LeafBlower:
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.ResearchGun:
			damage = 0;
			speed = 17;
			break;
		case bulletStatus.ZombieSpit:
			bulletSprite.SetSprite(zombieSpitID);
			meshRenderer.enabled = true;
			damage = 10;
			speed = 17;
			break;
		}
	}

	/// <summary>
	/// Called each FixedUpdate: every listed type moves forward at its speed. The stream types also
	/// check whether they are within 1.28 of particleStoppingPoint; once they are, they stop
	/// emitting, reparent the particles to the shared effects nest so the particles can finish
	/// after the bullet is gone, restore the particle scale and destroy the bullet 0.075s later.
	/// </summary>
	private void travelForward()
	{
		switch (bulletType)
		{
		case bulletStatus.Normal:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Shotgun:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Fire:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt1 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt1 = true;
				}
				if (doIt1)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.Fireball:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt2 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt2 = true;
				}
				if (doIt2)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.FireExtinguisher:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt3 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt3 = true;
				}
				if (doIt3)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.Rocket:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Tranquilizer:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Taser:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Dart:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Shrink:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.FreezeRay:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.Water:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt4 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt4 = true;
				}
				if (doIt4)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.WaterPistol:
			movement.MoveForwardAtSpeed(speed);
			break;
		case bulletStatus.LeafBlower:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt6 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt6 = true;
				}
				if (doIt6)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.ResearchGun:
			movement.MoveForwardAtSpeed(speed);
			if (!fireParticlesStopped)
			{
				dirHelper.localPosition = new Vector3(0f, 0.64f, 0f);
				bool doIt5 = false;
				if (Vector2.Distance(tr.position, particleStoppingPoint) < 1.28f)
				{
					doIt5 = true;
				}
				if (doIt5)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(myParticleScale, myParticleScale, myParticleScale);
					fireParticlesStopped = true;
					StartCoroutine(StopBulletInTime(0.075f));
				}
			}
			break;
		case bulletStatus.ZombieSpit:
			movement.MoveForwardAtSpeed(speed);
			break;
		}
	}

	/// <summary>
	/// Short delay before DestroyMe, so particles emitted just before the stop can leave the
	/// bullet.
	/// </summary>
	private IEnumerator StopBulletInTime(float stopInTime)
	{
		yield return new WaitForSeconds(stopInTime);
		DestroyMe();
	}

	/// <summary>
	/// Plays hit particles and sound when the shot hits a wall or an object sprite; other hit
	/// objects produce nothing, and so do the stream types.
	/// </summary>
	public void BulletHitEffect(GameObject hitObject)
	{
		if (fakeDestroyed)
		{
			return;
		}
		GameObject hitEffect = null;
		if (hitObject.CompareTag("ObjectRealSprite") || hitObject.CompareTag("Wall"))
		{
			ObjectReal objectReal = null;
			if (hitObject.CompareTag("ObjectRealSprite"))
			{
				if (hitObject.name.Contains("ExtraSprite"))
				{
					objectReal = hitObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
				}
				else
				{
					objectReal = hitObject.GetComponent<ObjectSprite>().objectReal;
				}
			}
			if (bulletType == bulletStatus.Fire || bulletType == bulletStatus.Water || bulletType == bulletStatus.LeafBlower || bulletType == bulletStatus.ResearchGun || bulletType == bulletStatus.FireExtinguisher)
			{
				return;
			}
			// On objects, normal and shotgun bullets show particles only when the object is being
			// destroyed, was just damaged, or the hit is a fake hit. The sound is the silenced
			// sound, or a wall or indestructible sound while damage is still below the threshold
			// and doesn't accumulate, or else the object's special sound or the generic one.
			if (bulletType == bulletStatus.Normal || bulletType == bulletStatus.Shotgun)
			{
				if (hitObject.CompareTag("ObjectRealSprite"))
				{
					if (objectReal.destroying || objectReal.justDamaged || doingFakeHit)
					{
						hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHit", tr.position, tr.eulerAngles.z);
						playedBulletHitEffect = true;
					}
					if (silenced)
					{
						gc.audioHandler.Play(objectReal, "SilencedBulletHitObject");
					}
					else if (objectReal.damagedAmount < objectReal.damageThreshold && !objectReal.damageAccumulates)
					{
						if (objectReal.noMetallicSound)
						{
							gc.audioHandler.Play(objectReal, "BulletHitWall");
						}
						else
						{
							gc.audioHandler.Play(objectReal, "BulletHitIndestructibleObject");
						}
					}
					else if (!objectReal.noDamageSound)
					{
						if (objectReal.specialDamageSound != string.Empty && objectReal.specialDamageSound != null)
						{
							gc.audioHandler.Play(objectReal, objectReal.specialDamageSound);
						}
						else
						{
							gc.audioHandler.Play(objectReal, "BulletHitObject");
						}
					}
				}
				else
				{
					hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHit", tr.position, tr.eulerAngles.z);
					playedBulletHitEffect = true;
					if (silenced)
					{
						gc.audioHandler.Play(this, "SilencedBulletHitObject");
					}
					else
					{
						gc.audioHandler.Play(this, "BulletHitWall");
					}
				}
			}
			else if (bulletType == bulletStatus.Tranquilizer)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitTranquilizer", tr.position, tr.eulerAngles.z);
				gc.audioHandler.Play(this, "SilencedBulletHitObject");
			}
			else if (bulletType == bulletStatus.Taser)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitTaser", tr.position, tr.eulerAngles.z);
				if (silenced)
				{
					gc.audioHandler.Play(this, "SilencedBulletHitObject");
				}
				else
				{
					gc.audioHandler.Play(this, "BulletHitWall");
				}
			}
			else if (bulletType == bulletStatus.Dart)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitTranquilizer", tr.position, tr.eulerAngles.z);
				if (silenced)
				{
					gc.audioHandler.Play(this, "SilencedBulletHitObject");
				}
				else
				{
					gc.audioHandler.Play(this, "BulletHitWall");
				}
			}
			else if (bulletType == bulletStatus.Shrink)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitShrinkRay", tr.position, tr.eulerAngles.z);
				if (silenced)
				{
					gc.audioHandler.Play(this, "SilencedBulletHitObject");
				}
				else
				{
					gc.audioHandler.Play(this, "BulletHitWall");
				}
			}
			else if (bulletType == bulletStatus.FreezeRay)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitFreezeRay", tr.position, tr.eulerAngles.z);
				if (silenced)
				{
					gc.audioHandler.Play(this, "SilencedBulletHitObject");
				}
				else
				{
					gc.audioHandler.Play(this, "BulletHitWall");
				}
			}
			else if (bulletType == bulletStatus.WaterPistol)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitTranquilizer", tr.position, tr.eulerAngles.z);
				gc.audioHandler.Play(this, "SilencedBulletHitObject");
			}
			else if (bulletType == bulletStatus.ZombieSpit)
			{
				hitEffect = gc.spawnerMain.SpawnParticleEffect("BulletHitZombieSpit", tr.position, tr.eulerAngles.z);
				gc.audioHandler.Play(this, "BulletHitWall");
			}
		}
		// Hit effects follow the owner's sprite scale; for example a sprite scale of 0.5 gives a
		// 0.5 effect. Only at scale 1 does the BigBullets trait double it.
		if ((bool)hitEffect && (bool)agent)
		{
			float scale = 1f;
			if (!agent.objectAgent)
			{
				scale = agent.spr.transform.localScale.x;
			}
			if (scale != 1f)
			{
				hitEffect.transform.localScale = new Vector3(scale, scale, scale);
			}
			else if (agent.statusEffects.hasTrait("BigBullets"))
			{
				hitEffect.transform.localScale = new Vector3(2f, 2f, 2f);
			}
		}
	}

	public void FloorChecks()
	{
		floorCheckCoroutine = StartCoroutine(FloorChecks2());
	}

	/// <summary>
	/// Runs every frame while the bullet is fire or a fireball and stops once the type changes. An
	/// oil tile under it with no ground fire gets one fire at the tile's world position (tile index
	/// times 0.64); groundFire is set first, so later frames skip that tile.
	/// </summary>
	private IEnumerator FloorChecks2()
	{
		while (true)
		{
			if (bulletType != bulletStatus.Fire && bulletType != bulletStatus.Fireball)
			{
				break;
			}
			TileData tileData = gc.tileInfo.GetTileData(tr.position);
			if (tileData.spillOil && !tileData.groundFire)
			{
				tileData.groundFire = true;
				gc.spawnerMain.SpawnFire(this, new Vector3((float)tileData.posX * 0.64f, (float)tileData.posY * 0.64f, 0f), true);
			}
			yield return null;
		}
	}

	/// <summary>
	/// Shared end of every shot: the destroying flag makes repeat calls do nothing.
	/// </summary>
	public override void DestroyMe()
	{
		if (!destroying)
		{
			destroying = true;
			// With pooling the object stays active, so hiding the mesh and disabling the colliders
			// is what takes the shot out of play.
			if (gc.activePooling)
			{
				meshRenderer.enabled = false;
				bulletHitboxColliderReal.enabled = false;
				bulletColliderReal.enabled = false;
			}
			if (bulletType == bulletStatus.Rocket && !exploding)
			{
				bool doIt = true;
				// Without mustExplode, a rocket explodes here only when this machine controls its
				// owner: on the server not for remote players, and on a client only for the local
				// player. With no owner it always explodes.
				if ((bool)agent && !mustExplode)
				{
					if (gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
					{
						doIt = false;
					}
					else if (!gc.serverPlayer && !agent.localPlayer)
					{
						doIt = false;
					}
				}
				if (doIt)
				{
					exploding = true;
					Explosion explosion = gc.spawnerMain.SpawnExplosion(this, tr.position, "Normal", false, mustExplode);
					explosion.tr.eulerAngles = tr.eulerAngles;
					// Moves the explosion helper 0.32 back along the explosion's own up axis.
					explosion.explosionHelperTr.transform.Translate(Vector3.up * -0.32f, Space.Self);
					explosion.agent = agent;
					if (explosionFromNonLocalPlayer)
					{
						gc.playerAgent.objectMult.SpawnExplosion(explosion);
					}
				}
			}
			else if (bulletType == bulletStatus.Water)
			{
				// Spreads water from 0.16 behind the bullet along its facing.
				dirHelper.localPosition = new Vector3(0f, -0.16f, 0f);
				gc.tileInfo.ExpandLiquid(dirHelper.position, "Water", 0);
			}
			if (particles != null && !fakeDestroyed)
			{
				if (bulletType == bulletStatus.Fire || bulletType == bulletStatus.Water || bulletType == bulletStatus.LeafBlower || bulletType == bulletStatus.ResearchGun || bulletType == bulletStatus.FireExtinguisher)
				{
					// Detaches the stream particles the same way the timed stop does, unless that
					// already happened.
					if (!bulletFireStopped)
					{
						bulletFireStopped = true;
						particles.GetComponent<ParticleSystem>().Stop();
						float scale = myParticleScale;
						particles.transform.SetParent(gc.particleEffectsNest.transform);
						particles.transform.localScale = new Vector3(scale, scale, scale);
					}
				}
			}
			if (floorCheckCoroutine != null)
			{
				StopCoroutine(floorCheckCoroutine);
				floorCheckCoroutine = null;
			}
			// Resets the y stretch the ghost blaster applies, so a reused instance starts at scale
			// one.
			tr.localScale = Vector3.one;
			base.DestroyMe();
		}
	}

	/// <summary>
	/// Hides the shot at once and recycles its light and particle children, then finishes 3s later.
	/// The try blocks absorb missing children, for which Find or GetComponentInChildren return
	/// null.
	/// </summary>
	public void FakeDestroyMe()
	{
		if (particles != null && particleEffectGetsDeattached && !bulletFireStopped)
		{
			bulletFireStopped = true;
			particles.GetComponent<ParticleSystem>().Stop();
			float scale = myParticleScale;
			particles.transform.SetParent(gc.particleEffectsNest.transform);
			particles.transform.localScale = new Vector3(scale, scale, scale);
			if (lightTemp != null)
			{
				lightTemp.fancyLightRenderer.enabled = false;
			}
		}
		if (lightTemp != null)
		{
			lightTemp.fancyLightRenderer.enabled = false;
		}
		meshRenderer.enabled = false;
		try
		{
			tr.Find("LightTemp(Clone)").gameObject.Recycle();
		}
		catch
		{
		}
		try
		{
			tr.Find("LightTemp2(Clone)").gameObject.Recycle();
		}
		catch
		{
		}
		try
		{
			tr.GetComponentInChildren<ParticleEffect>().gameObject.Recycle();
		}
		catch
		{
		}
		// Unity can't start a coroutine on an inactive object, so the delayed finish is only
		// scheduled while active.
		if (go.activeSelf)
		{
			StartCoroutine(FakeDestroyMe2());
		}
	}

	private IEnumerator FakeDestroyMe2()
	{
		yield return new WaitForSeconds(3f);
		tr.localScale = Vector3.one;
		// Goes through tDestroyMe, skipping this class's DestroyMe and its explosion, spill and
		// particle handling.
		tDestroyMe();
	}

	/// <summary>
	/// Hides the sprite child after one second and then retires the shot through the base
	/// DestroyMe.
	/// </summary>
	public IEnumerator DestroyMeLate()
	{
		yield return new WaitForSeconds(1f);
		tk2dSprite bulletImage = tr.GetChild(0).GetComponent<tk2dSprite>();
		bulletImage.gameObject.SetActive(value: false);
		tDestroyMe();
	}

	private void FixedUpdate()
	{
		// With pooling only shots switched on by FakeSetActive move; without pooling every enabled
		// shot moves.
		if (fakeActive || !gc.activePooling)
		{
			travelForward();
		}
	}

	/// <summary>
	/// Only agents react. A ghost takes damage straight away; any other agent is knocked back with
	/// force 15, gains 5 hate toward the shooter (this.agent, since the local variable shadows the
	/// field) and records the shooter as its latest hitter.
	/// </summary>
	public void RayHit(PlayfieldObject myObject)
	{
		if (myObject.playfieldObjectType == "Agent")
		{
			Agent agent = (Agent)myObject;
			if (agent.ghost)
			{
				agent.Damage(this);
				return;
			}
			agent.movement.KnockBackBullet(go, 15f, false, this);
			agent.relationships.AddRelHate(this.agent, 5);
			agent.SetJustHitByAgent(this.agent);
			agent.justHitByAgent2 = this.agent;
			agent.lastHitByAgent = this.agent;
		}
	}

	/// <summary>
	/// Per-frame work after movement: culls far shots, sets sprite depth, times out streams and
	/// runs the ghost blaster beam. Nothing happens while the game is paused at time scale 0.
	/// </summary>
	public void LateUpdateBullet()
	{
		if (Time.timeScale == 0f)
		{
			return;
		}
		bool nearAgent = true;
		Vector2 bulletPos = tr.position;
		// With no owner the shot counts as near, so distance culling never removes it.
		if ((bool)agent && Vector2.Distance(agent.curPosition, bulletPos) > 13f)
		{
			nearAgent = false;
		}
		// A shot more than 13 units from its owner is destroyed once it is also more than 13 from
		// every camera in use: the main camera, both camera scripts in co-op, or all four in
		// four-player mode. Other split-screen modes never cull.
		if (!gc.splitScreen)
		{
			if (!nearAgent && Vector2.Distance(gc.cameraScript.containerTr.position, bulletPos) > 13f)
			{
				if (gc.activePooling)
				{
					bulletSprite.SetSprite(bulletSprite.GetSpriteIdByName("Clear"));
				}
				DestroyMe();
				return;
			}
		}
		else if (!nearAgent)
		{
			if (gc.coopMode)
			{
				if (Vector2.Distance(gc.cameraScriptS1.containerTr.position, bulletPos) > 13f && Vector2.Distance(gc.cameraScriptS2.containerTr.position, bulletPos) > 13f)
				{
					if (gc.activePooling)
					{
						bulletSprite.SetSprite(bulletSprite.GetSpriteIdByName("Clear"));
					}
					DestroyMe();
					return;
				}
			}
			else if (gc.fourPlayerMode && Vector2.Distance(gc.cameraScriptS1.containerTr.position, bulletPos) > 13f && Vector2.Distance(gc.cameraScriptS2.containerTr.position, bulletPos) > 13f && Vector2.Distance(gc.cameraScriptS3.containerTr.position, bulletPos) > 13f && Vector2.Distance(gc.cameraScriptS4.containerTr.position, bulletPos) > 13f)
			{
				if (gc.activePooling)
				{
					bulletSprite.SetSprite(bulletSprite.GetSpriteIdByName("Clear"));
				}
				DestroyMe();
				return;
			}
		}
		// Depth follows y so lower sprites draw in front: at y = 1.28 z is -2, and at y = 11.28 z
		// is -2 + 10 × 100 / 100000 = -1.99.
		Vector3 position = new Vector3(bulletPos.x, bulletPos.y, -2f + (bulletPos.y - 1.28f) * 100f / 100000f);
		bulletSpriteTr.position = position;
		timeSinceLaunch += Time.deltaTime;
		// Streams stop emitting at 0.35s and are destroyed at 0.4s (the research gun at 0.15s and
		// 0.2s); because of the else-if, destruction is checked only on frames after the stop
		// frame.
		if (bulletType == bulletStatus.Fire || bulletType == bulletStatus.Water || bulletType == bulletStatus.LeafBlower || bulletType == bulletStatus.ResearchGun || bulletType == bulletStatus.FireExtinguisher)
		{
			float destroyTime = 0.4f;
			float stopTime = 0.35f;
			if (bulletType == bulletStatus.ResearchGun)
			{
				destroyTime = 0.2f;
				stopTime = 0.15f;
			}
			if (timeSinceLaunch >= stopTime && !bulletFireStopped)
			{
				bulletFireStopped = true;
				if (particles != null)
				{
					particles.GetComponent<ParticleSystem>().Stop();
					float scale = myParticleScale;
					particles.transform.SetParent(gc.particleEffectsNest.transform);
					particles.transform.localScale = new Vector3(scale, scale, scale);
				}
			}
			else if (timeSinceLaunch >= destroyTime)
			{
				DestroyMe();
			}
		}
		else
		{
			if (bulletType != bulletStatus.GhostBlaster)
			{
				return;
			}
			// Ghost blaster beam: sits on the owner, aims the way FindStoppingPoint does, and any
			// exception ends the beam through the catch.
			try
			{
				tr.position = agent.tr.position;
				agent.gun.visibleTime = 4f;
				if (agent.localPlayer && !agent.outOfControl || agent.objectAgent)
				{
					if (agent.controllerType == "Keyboard")
					{
						movement.RotateToMouseTr(agent.agentCamera.actualCamera);
					}
					else if (agent.target.AttackTowardTarget())
					{
						tr.rotation = Quaternion.Euler(0f, 0f, agent.target.transform.eulerAngles.z);
					}
					else
					{
						tr.rotation = Quaternion.Euler(0f, 0f, agent.gun.FindWeaponAngleGamepad() - 90f);
					}
				}
				else if (agent.isPlayer != 0 && agent.outOfControl)
				{
					movement.RotateToPositionOffsetTr(agent.opponent.tr.position);
				}
				else if (agent.isPlayer != 0)
				{
					// Remote players' aim is eased toward the synced point at a rate of 15 ×
					// deltaTime per frame instead of snapping; 57.29578 converts radians to
					// degrees.
					Vector3 aimDirection = (Vector3)agent.gun.holdAttackAimPoint - tr.position;
					aimDirection.Normalize();
					float angle = Mathf.Atan2(aimDirection.y, aimDirection.x) * 57.29578f;
					Quaternion targetRotation = Quaternion.Euler(0f, 0f, angle - 90f);
					tr.rotation = Quaternion.Slerp(tr.rotation, targetRotation, Time.deltaTime * 15f);
				}
				else if (gc.serverPlayer)
				{
					movement.RotateToPositionOffsetTr(agent.opponent.tr.position);
				}
				else
				{
					movement.RotateToPositionOffsetTr(agent.melee.attackObject.tr.position);
				}
				Vector2 stoppingPoint = FindStoppingPoint();
				// The beam reaches to the blocker: with a distance of 6 it moves forward 3, takes
				// a y scale of 3, emits 900 particles and gets a shape length of 5.68.
				if (stoppingPoint != Vector2.zero)
				{
					movement.MoveForwardTransform(stoppingPointDistance / 2f);
					tr.localScale = new Vector3(tr.localScale.x, stoppingPointDistance / 2f, tr.localScale.z);
					particles.GetComponent<ParticleSystem>().emissionRate = stoppingPointDistance * 150f;
					ParticleSystem.ShapeModule shape = particles.GetComponent<ParticleSystem>().shape;
					shape.length = stoppingPointDistance - 0.32f;
				}
				else
				{
					// Nothing blocked, so the beam is re-aimed and set to the fixed full length.
					if (agent.localPlayer && !agent.outOfControl || agent.objectAgent)
					{
						if (agent.controllerType == "Keyboard")
						{
							movement.RotateToMouseTr(agent.agentCamera.actualCamera);
						}
						else if (agent.target.AttackTowardTarget())
						{
							tr.rotation = Quaternion.Euler(0f, 0f, agent.target.transform.eulerAngles.z);
						}
						else
						{
							tr.rotation = Quaternion.Euler(0f, 0f, agent.gun.FindWeaponAngleGamepad() - 90f);
						}
					}
					else if (agent.isPlayer != 0 && agent.outOfControl)
					{
						movement.RotateToPositionOffsetTr(agent.opponent.tr.position);
					}
					else if (agent.isPlayer != 0)
					{
						Vector3 aimDirection2 = (Vector3)agent.gun.holdAttackAimPoint - tr.position;
						aimDirection2.Normalize();
						float angle2 = Mathf.Atan2(aimDirection2.y, aimDirection2.x) * 57.29578f;
						Quaternion targetRotation2 = Quaternion.Euler(0f, 0f, angle2 - 90f);
						tr.rotation = Quaternion.Slerp(tr.rotation, targetRotation2, Time.deltaTime * 15f);
					}
					else if (gc.serverPlayer)
					{
						movement.RotateToPositionOffsetTr(agent.opponent.tr.position);
					}
					else
					{
						movement.RotateToPositionOffsetTr(agent.melee.attackObject.tr.position);
					}
					movement.MoveForwardTransform(6.72f);
					tr.localScale = new Vector3(tr.localScale.x, 6.72f, tr.localScale.z);
					particles.GetComponent<ParticleSystem>().emissionRate = 2015.9999f;
					ParticleSystem.ShapeModule shape2 = particles.GetComponent<ParticleSystem>().shape;
					shape2.length = 13.12f;
				}
				particles.transform.position = agent.tr.position;
				particles.transform.Translate(Vector3.forward * 0.32f, Space.Self);
				bool doDamage = false;
				timeToDamage += Time.deltaTime;
				// Damage fires at most every 0.05s, through RayHit on the current blocker.
				if (timeToDamage >= 0.05f)
				{
					doDamage = true;
					timeToDamage = 0f;
				}
				if (gc.multiplayerMode)
				{
					timeToSendAimPoint += Time.deltaTime;
					// Only the machine that steers the owner sends its aim point, at most every
					// 0.1s.
					if (timeToSendAimPoint >= 0.1f && (agent.isPlayer == 0 || agent.localPlayer) && (gc.serverPlayer || agent.isPlayer != 0))
					{
						Vector3 aimPoint = Vector3.zero;
						if (agent.controllerType == "Keyboard")
						{
							aimPoint = agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition);
						}
						else if (agent.target.AttackTowardTarget())
						{
							aimPoint = agent.target.tr.position;
						}
						else
						{
							tr.rotation = Quaternion.Euler(0f, 0f, agent.gun.FindWeaponAngleGamepad() - 90f);
							dirHelper.localPosition = new Vector3(0f, 0.32f, 0f);
							aimPoint = dirHelper.position;
						}
						agent.objectMult.SendHoldAttackAimPoint(aimPoint);
						timeToSendAimPoint = 0f;
					}
				}
				if ((bool)stoppingPointObject && doDamage)
				{
					RayHit(stoppingPointObject);
				}
				// The machine that steers the owner ends each beam instance once 0.1s have passed
				// and tells the network to stop the hold attack.
				if (timeSinceLaunch >= 0.1f && (agent.isPlayer == 0 || agent.localPlayer) && (gc.serverPlayer || agent.isPlayer != 0))
				{
					bulletFireStopped = true;
					agent.objectMult.StopHoldAttack();
					DestroyMe();
				}
				// The gun asked the beam to stop: fades both ghost sounds, clears the request and
				// destroys the shot.
				if (agent.gun.stopHoldAttack)
				{
					gc.audioHandler.Fade(agent, "GhostGibberFire");
					gc.audioHandler.Fade(agent, "GhostGibberLoop");
					agent.gun.stopHoldAttack = false;
					bulletFireStopped = true;
					timeSinceLaunch = 0f;
					timeToSendAimPoint = 0f;
					DestroyMe();
				}
			}
			catch
			{
				Debug.LogError("Ghost Gibber Error");
				DestroyMe();
			}
		}
	}

	/// <summary>
	/// Calls PlayfieldObject's DestroyMe directly, leaving out this class's once-only flag and its
	/// rocket, water and particle handling.
	/// </summary>
	private void tDestroyMe()
	{
		base.DestroyMe();
	}
}
