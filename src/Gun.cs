/*
 * Drives an agent's ranged attacks and the held-gun visual. Each frame GunUpdate reads input for
 * local players, then calls CheckAttack. CheckAttack checks UI state, cooldown and pause, then
 * calls Shoot or a throw. Shoot picks its behaviour by the weapon's name and calls spawnBullet,
 * SetWeaponCooldown and SubtractBullets in that order; cooldownCut carries a cooldown reduction
 * from spawnBullet into SetWeaponCooldown, so that order matters. ShowGun and HideGun switch the
 * gun and arm renderers and set or clear visibleTime and visibleGun, which GunUpdate counts down.
 * GunLateUpdate calls AimGun each frame while the gun is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public partial class Gun : MonoBehaviour {
	public Bullet bulletPrefab;
	/// <summary>
	/// Cached in Awake from GameController.gameController and used for all shared game services
	/// below.
	/// </summary>
	private GameController gc;
	public Agent agent;
	public Transform tr;
	public GameObject go;
	public Movement movement;
	public MeshRenderer meshRenderer;
	public MeshRenderer meshRendererArm1;
	public MeshRenderer meshRendererArm2;
	public tk2dSprite gunSprite;
	public tk2dSprite arm1Sprite;
	public tk2dSprite arm2Sprite;
	public Renderer gunSpriteRenderer;
	public Renderer arm1SpriteRenderer;
	public Renderer arm2SpriteRenderer;
	public Material gunOff;
	public Material arm1Off;
	public Material arm2Off;
	public Material gunLightUp;
	public Material arm1LightUp;
	public Material arm2LightUp;
	public Transform arm1Tr;
	public Transform arm2Tr;
	public MainGUI mainGUI;
	public WorldSpaceGUI worldSpaceGUI;
	public Animator gunAnim;
	public Animator gunContainerAnim;
	public Transform gunContainerTr;
	public Transform gunContainer2Tr;
	public Movement gunContainerMovement;
	public GameObject thrownItemTarget;
	public Transform thrownItemTargetTr;
	public Movement thrownItemTargetMovement;
	/// <summary>
	/// Seconds the gun stays shown. ShowGun sets it to 4, GunUpdate subtracts Time.deltaTime, and
	/// HideGun sets it back to zero.
	/// </summary>
	public float visibleTime;
	/// <summary>
	/// Weapon that was equipped when ShowGun ran; GunUpdate hides the gun as soon as the equipped
	/// weapon is a different item.
	/// </summary>
	public InvItem visibleGun;
	/// <summary>
	/// While true, an attack press in GunUpdate skips the melee CheckAttack call; GunUpdate clears
	/// it after any attack press.
	/// </summary>
	public bool justSwitchedWeapon;
	/// <summary>
	/// Set on a fresh attack press with a rapid-fire weapon; while it stays true, holding the key
	/// keeps firing through the heldFire path. Release or a special-ability press clears it.
	/// </summary>
	public bool holdingAttack;
	/// <summary>
	/// GunUpdate adds frame time to it until it reaches 5 seconds; RevertAllVars resets it to zero.
	/// </summary>
	public float timeSinceLastExtendedFire;
	/// <summary>
	/// AimGun sets this to 1 while a fleeing agent is in gun range and can see; GunUpdate decays
	/// it. While it is above zero a fleeing agent's gun is not turned back toward its body
	/// rotation.
	/// </summary>
	public float fleeingAndCanFire;
	public bool stopHoldAttack;
	public Vector3 holdAttackAimPoint;
	/// <summary>
	/// Extra degrees added to an NPC bullet on the non-authoritative branch of spawnBullet; zero
	/// means no extra turn and no AutoAim call.
	/// </summary>
	public int clientNPCAngle;
	/// <summary>
	/// Blocks attacks in GunUpdate. GunLateUpdate clears it at the end of the same frame, so it
	/// lasts for one Update/LateUpdate pair.
	/// </summary>
	public bool dontAttackOneFrame;
	/// <summary>
	/// Becomes true after the first Shoot call; Shoot uses it to choose between the two
	/// oil-container push animations.
	/// </summary>
	public bool firstShotCompleted;
	/// <summary>
	/// True only in the frame of a fresh attack press; GunUpdate resets it to false at the start of
	/// every call.
	/// </summary>
	public bool pressedFire;
	/// <summary>
	/// True while rapid fire continues from a held key; spawnBullet adds random spread only in that
	/// state.
	/// </summary>
	public bool heldFire;
	/// <summary>
	/// Set by Shoot when a shot animation starts and cleared by stopShootAnim.
	/// </summary>
	public bool shootAnimPlaying;
	/// <summary>
	/// When non-empty, spawnBullet takes each bullet's network id from this list by pellet index
	/// instead of using its bulletNetID argument, so a shotgun shot needs three entries.
	/// </summary>
	public List<int> bulletNetIDList = new List<int>();
	/// <summary>
	/// Seconds of cooldown reduction collected by spawnBullet from accuracy bonuses on non-rapid
	/// weapons. SetWeaponCooldown subtracts it from the new cooldown and resets it to zero.
	/// </summary>
	private float cooldownCut;

	/// <summary>
	/// Returns the per-use firing state to its defaults and hides the gun. bulletNetIDList gets a
	/// new empty list instead of clearing the old one.
	/// </summary>
	public void RevertAllVars()
	{
		visibleTime = 0;
		visibleGun = null;
		justSwitchedWeapon = false;
		holdingAttack = false;
		timeSinceLastExtendedFire = 0;
		fleeingAndCanFire = 0;
		bulletNetIDList = new List<int>();

		stopHoldAttack = false;
		holdAttackAimPoint = Vector3.zero;
		clientNPCAngle = 0;
		dontAttackOneFrame = false;
		firstShotCompleted = false;
		pressedFire = false;
		heldFire = false;

		shootAnimPlaying = false;

		HideGun();
	}

	/// <summary>
	/// Finds every component through a fixed hierarchy. The Agent is five parents up, the gun and
	/// arm sprites are children 0, 1 and 2, and the gun container is two levels up. Changing that
	/// prefab layout breaks these lookups.
	/// </summary>
	private void Awake()
	{
		gc = GameController.gameController;
		agent = transform.parent.parent.parent.parent.parent.GetComponent<Agent>();
		mainGUI = agent.mainGUI;
		worldSpaceGUI = agent.worldSpaceGUI;
		tr = transform;
		go = gameObject;
		movement = GetComponent<Movement>();
		gunAnim = GetComponent<Animator>();
		// Child order matters: index 0 must be the gun sprite and indexes 1 and 2 the two arms,
		// for both renderers and sprites.
		meshRenderer = tr.GetChild(0).GetComponent<MeshRenderer>();
		meshRendererArm1 = tr.GetChild(1).GetComponent<MeshRenderer>();
		meshRendererArm2 = tr.GetChild(2).GetComponent<MeshRenderer>();
		gunSprite = tr.GetChild(0).GetComponent<tk2dSprite>();
		arm1Sprite = tr.GetChild(1).GetComponent<tk2dSprite>();
		arm2Sprite = tr.GetChild(2).GetComponent<tk2dSprite>();
		gunSpriteRenderer = gunSprite.GetComponent<Renderer>();
		arm1SpriteRenderer = arm1Sprite.GetComponent<Renderer>();
		arm2SpriteRenderer = arm2Sprite.GetComponent<Renderer>();
		arm1Tr = arm1Sprite.transform;
		arm2Tr = arm2Sprite.transform;
		// The grandparent transform is the rotating gun container; AimGun rotates and flips it and
		// Shoot plays the shot animations on its Animator.
		gunContainerAnim = tr.parent.parent.GetComponent<Animator>();
		gunContainerTr = tr.parent.parent;
		gunContainer2Tr = tr.parent;
		gunContainerMovement = tr.parent.parent.GetComponent<Movement>();
	}

	private void Start()
	{
		mainGUI = agent.mainGUI;
		worldSpaceGUI = agent.worldSpaceGUI;
		// Both held-gun arms take the agent's skin colour, to match the body arms that ShowGun
		// makes invisible.
		arm1Sprite.color = agent.agentHitboxScript.skinColor;
		arm2Sprite.color = agent.agentHitboxScript.skinColor;
		HideGun();

		// The first Gun to run Start builds the shared materials on spawnerMain and sets the flag;
		// every later Gun only copies the references. The "Off" materials are the agent and item
		// materials themselves, so their shader is set in place, and both arm "Off" slots refer to
		// the same material. The light-up versions are Instantiate copies that use lightUpShader.
		if (!gc.spawnerMain.setGunMaterials)
		{
			gc.spawnerMain.setGunMaterials = true;
			gc.spawnerMain.gunArm1Off = gc.spawnerMain.agentsMaterial;
			gc.spawnerMain.gunArm2Off = gc.spawnerMain.agentsMaterial;
			gc.spawnerMain.gunOff = gc.spawnerMain.itemsMaterial;
			gc.spawnerMain.gunArm1Off.shader = agent.defaultShader;
			gc.spawnerMain.gunArm2Off.shader = agent.defaultShader;
			gc.spawnerMain.gunOff.shader = agent.defaultShader;
			gc.spawnerMain.gunArm1LightUp = Instantiate(gc.spawnerMain.gunArm1Off);
			gc.spawnerMain.gunArm1LightUp.shader = gc.lightUpShader;
			gc.spawnerMain.gunArm2LightUp = Instantiate(gc.spawnerMain.gunArm2Off);
			gc.spawnerMain.gunArm2LightUp.shader = gc.lightUpShader;
			gc.spawnerMain.gunLightUp = Instantiate(gc.spawnerMain.gunOff);
			gc.spawnerMain.gunLightUp.shader = gc.lightUpShader;
		}

		arm1Off = gc.spawnerMain.gunArm1Off;
		arm2Off = gc.spawnerMain.gunArm2Off;
		gunOff = gc.spawnerMain.gunOff;
		arm1LightUp = gc.spawnerMain.gunArm1LightUp;
		arm2LightUp = gc.spawnerMain.gunArm2LightUp;
		gunLightUp = gc.spawnerMain.gunLightUp;

		// Only keyboard agents get the thrown-item target marker. For other agents it stays null,
		// and GunUpdate checks for null before using it.
		if (agent.controllerTypeSpecific == "Keyboard")
		{
			thrownItemTarget = agent.worldSpaceGUI.transform.Find("Scaler").Find("ThrownItemTarget").gameObject;
			thrownItemTargetTr = thrownItemTarget.transform;
			thrownItemTargetMovement = thrownItemTarget.GetComponent<Movement>();
		}
	}

	/// <summary>
	/// Overload that passes -1 as the network id, so the spawner gets no id from the caller unless
	/// bulletNetIDList is filled.
	/// </summary>
	private Bullet spawnBullet(bulletStatus bulletType, InvItem myWeapon, bool specialAbility)
	{
		return spawnBullet(bulletType, myWeapon, -1, specialAbility);
	}

	/// <summary>
	/// Spawns one bullet, or three pellets for a shotgun, at the gun's position. It aims them by
	/// control case (local player, replicated agent, authoritative NPC), applies accuracy spread or
	/// misses, sends the shot to other players through objectMult, and returns the last bullet it
	/// spawned.
	/// </summary>
	public Bullet spawnBullet(bulletStatus bulletType, InvItem myWeapon, int bulletNetID, bool specialAbility)
	{
		int bulletCount = 1;
		if (bulletType == bulletStatus.Shotgun)
			bulletCount = 3;

		Bullet bullet = null;
		PlayfieldObject aimTarget = null;
		bool npcHitsTarget = false;
		bool accuracyRolled = false;
		bool sendShotgunBullets = false;
		// 999 means "not rolled yet". Spread, miss angle and hit roll are each rolled once per
		// call, and every shotgun pellet reuses the result.
		float npcMissAngle = 999f;
		float playerSpreadAngle = 999f;
		int accuracy = agent.accuracyStatMod;

		// Withdrawal lowers accuracy by 2, floored at zero; for example an accuracyStatMod of 1
		// becomes 0.
		if (agent.statusEffects.hasTrait("Withdrawal"))
		{
			accuracy -= 2;
			if (accuracy < 0)
				accuracy = 0;
		}

		// ResearchGun shots use accuracy 4 whatever the agent's stats or traits.
		if (bulletType == bulletStatus.ResearchGun)
			accuracy = 4;

		List<Bullet> shotgunBullets = new List<Bullet>();

		for (int index = 0; index < bulletCount; index++)
		{
			if (bulletNetIDList.Count > 0)
				bullet = gc.spawnerMain.SpawnBullet(tr.position, bulletType, (PlayfieldObject)agent, bulletNetIDList[index]);
			else
				bullet = gc.spawnerMain.SpawnBullet(tr.position, bulletType, (PlayfieldObject)agent, bulletNetID);

			bullet.gun = myWeapon;
			int accuracyBonus = 0;

			// An AccuracyMod adds one to accuracy. For non-rapid weapons it also cuts the agent's
			// current cooldown by 0.1 and records the cut. Because this runs once per pellet, a
			// shotgun with the mod adds 0.3 to cooldownCut.
			if (myWeapon != null)
			{
				if (myWeapon.contents.Contains("AccuracyMod"))
				{
					accuracyBonus++;
					bullet.moreAccuracy++;

					if (!myWeapon.rapidFire)
					{
						agent.weaponCooldown -= 0.1f;
						cooldownCut += 0.1f;
						// The clamp keeps weaponCooldown at 0.09 or more here; SetWeaponCooldown
						// later sets the final value.
						agent.weaponCooldown = Mathf.Clamp(agent.weaponCooldown, 0.09f, 100f);
					}
				}

				if (agent.statusEffects.hasTrait("Accurate"))
				{
					accuracyBonus += 2;
					bullet.moreAccuracy += 2;

					if (!myWeapon.rapidFire)
					{
						agent.weaponCooldown -= 0.2f;
						cooldownCut += 0.2f;
						agent.weaponCooldown = Mathf.Clamp(agent.weaponCooldown, 0.09f, 100f);
					}
				}
			}

			// Local player in control: the sprite containers are reset to no rotation, then the
			// bullet is aimed at the mouse, at the current target, or along the gamepad stick, in
			// that order of preference.
			if (agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer)
			{
				agent.agentSpriteContainer.rotation = Quaternion.identity;
				agent.agentSpriteTransform.rotation = Quaternion.identity;

				if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
					bullet.movement.RotateToMouseTr(agent.agentCamera.actualCamera);
				else if (agent.target.AttackTowardTarget())
					bullet.tr.rotation = Quaternion.Euler(0f, 0f, agent.target.transform.eulerAngles.z);
				else
					bullet.tr.rotation = Quaternion.Euler(0f, 0f, FindWeaponAngleGamepad() - 90f);

				// Auto-aim is rolled once per call with a (accuracy + 1 + bonus) * 25 percent
				// chance; for example accuracy 1 with no bonus gives 50. Only pellet 0 can lock a
				// target, and later pellets reuse aimTarget. ResearchGun shots and the "Off"
				// setting skip the roll.
				if (!accuracyRolled && gc.sessionDataBig.autoAim != "Off" && bulletType != bulletStatus.ResearchGun)
				{
					int autoAimChance = (accuracy + 1 + accuracyBonus) * 25;

					if (gc.percentChance(autoAimChance) && index == 0)
						aimTarget = agent.movement.FindAimTarget();

					accuracyRolled = true;
				}

				if (aimTarget != null)
					bullet.movement.AutoAim(agent, aimTarget, bullet);

				// The first shot of a press is steady; spread applies only to rapid-fire shots
				// fired by holding the key.
				bool steadyShot = true;

				if (agent.inventory.equippedWeapon.rapidFire && heldFire)
					steadyShot = false;

				if (!steadyShot)
				{
					if (playerSpreadAngle == 999f)
					{
						// Spread depends on accuracy plus bonus: 0 or less gives ±20 degrees, 1
						// gives ±10, 2 gives ±5, 3 or more gives none. The integer Random.Range
						// overload is used, so the result is a whole number of degrees.
						if (accuracy + accuracyBonus <= 0)
							playerSpreadAngle = UnityEngine.Random.Range(-20, 20);
						else if (accuracy + accuracyBonus == 1)
							playerSpreadAngle = UnityEngine.Random.Range(-10, 10);
						else if (accuracy + accuracyBonus == 2)
							playerSpreadAngle = UnityEngine.Random.Range(-5, 5);
						else
							playerSpreadAngle = 0f;
					}

					bullet.movement.RotateToAngleTransform(bullet.transform.eulerAngles.z + playerSpreadAngle);

					// A single bullet is sent to other players at once with its spread angle.
					// Shotgun pellets are collected and sent in one batched message after the
					// loop.
					if (bulletType != bulletStatus.Shotgun)
						agent.objectMult.MultAttackProjectile(aimTarget, bullet, specialAbility, (int)playerSpreadAngle);
					else
						sendShotgunBullets = true;
				}
				else if (bulletType != bulletStatus.Shotgun)
					agent.objectMult.MultAttackProjectile(aimTarget, bullet, specialAbility, 0);
				else
					sendShotgunBullets = true;
			}
			else if (agent.isPlayer > 0 && !agent.outOfControl && !agent.localPlayer || !gc.serverPlayer && !agent.localPlayer)
			{
				if (agent.melee.attackObject != null)
				{
					if (agent.isPlayer > 0)
						bullet.movement.AutoAim(agent, agent.melee.attackObject, bullet);
					else
					{
						bullet.movement.RotateToObjectOffsetTr(agent.melee.attackObject.go);

						// A non-zero clientNPCAngle re-aims the bullet with AutoAim and then turns
						// it by that many degrees.
						if (clientNPCAngle != 0)
						{
							bullet.movement.AutoAim(agent, agent.melee.attackObject, bullet);
							bullet.movement.RotateToAngleTransform(bullet.transform.eulerAngles.z + clientNPCAngle);
						}
					}
				}
				else if (bulletType == bulletStatus.Shotgun)
					bullet.movement.RotateToPositionOffsetTr((Vector3)agent.melee.attackPositionList[index]);
				else
					bullet.movement.RotateToPositionOffsetTr(agent.melee.attackPosition);
			}
			else
			{
				// All other cases, such as agents the server controls or local players that are
				// out of control, aim at the opponent if there is one, and otherwise along the
				// agent's own facing.
				if (agent.opponent != null)
				{
					bullet.movement.RotateToObjectOffsetTr(agent.opponent.go);

					// Shooting at a player with HardToShoot lowers this shot's accuracy bonus by
					// 2.
					if (agent.opponent.isPlayer > 0 && agent.opponent.statusEffects.hasTrait("HardToShoot"))
						accuracyBonus -= 2;
				}
				else
					bullet.movement.RotateToAngleTransform(agent.tr.eulerAngles.z);

				if (!accuracyRolled)
				{
					// Hit roll: (accuracy + 1 + bonus) is clamped to 1..10 and multiplied by 25.
					// For example, accuracy 2 with bonus -2 gives a 25 percent chance. Only pellet
					// 0 can win the roll. An accuracy of exactly 90 also counts as a hit, and an
					// accuracy of -90 never sets the flag.
					if (gc.percentChance(Mathf.Clamp(accuracy + 1 + accuracyBonus, 1, 10) * 25) && index == 0 || accuracy == 90)
					{
						if (accuracy != -90)
							npcHitsTarget = true;
					}

					accuracyRolled = true;
				}

				if (npcHitsTarget)
				{
					// On a hit the opponent becomes the aim target sent over the network; the
					// bullet keeps the aim set earlier from RotateToObjectOffsetTr.
					aimTarget = agent.opponent;

					if (bulletType != bulletStatus.Shotgun)
						agent.objectMult.MultAttackProjectile(aimTarget, bullet, specialAbility, 0);
					else
						sendShotgunBullets = true;
				}
				else
				{
					// The miss offset is rolled once, between 10 and 20 degrees on a random side.
					// AutoAim toward the opponent runs only before that roll, so only the first
					// pellet is re-aimed by it.
					if (npcMissAngle == 999f)
					{
						if (agent.opponent != null)
							bullet.movement.AutoAim(agent, agent.opponent, bullet);

						if (gc.percentChance(50))
							npcMissAngle = UnityEngine.Random.Range(-10, -20);
						else
							npcMissAngle = UnityEngine.Random.Range(10, 20);
					}

					bullet.movement.RotateToAngleTransform(bullet.transform.eulerAngles.z + npcMissAngle);

					if (bulletType != bulletStatus.Shotgun)
						agent.objectMult.MultAttackProjectile(agent.opponent, bullet, specialAbility, (int)npcMissAngle);
					else
						sendShotgunBullets = true;
				}
			}

			// Shotgun fan: pellet 0 gets up to ±2 degrees, pellet 1 is turned 2 to 4 degrees one
			// way and pellet 2 the same amount the other way, all measured from the aim set above.
			if (bulletType == bulletStatus.Shotgun)
			{
				float shotgunAngle = bullet.tr.eulerAngles.z;

				if (index == 0)
					shotgunAngle += UnityEngine.Random.Range(-2, 2);
				else if (index == 1)
					shotgunAngle += UnityEngine.Random.Range(-4, -2);
				else if (index == 2)
					shotgunAngle += UnityEngine.Random.Range(2, 4);

				bullet.movement.RotateToAngleTransform(shotgunAngle);
				shotgunBullets.Add(bullet);
			}

			// Each bullet starts 0.32 units ahead along its aim instead of at the gun's pivot.
			bullet.movement.MoveForwardTransform(0.32f);
		}

		// The batched message goes out only if a branch above set sendShotgunBullets, which the
		// replicated branch never does, so replicated shotgun shots are not sent back out.
		if (bulletType == bulletStatus.Shotgun && sendShotgunBullets)
			agent.objectMult.MultAttackProjectileMore(aimTarget, shotgunBullets, specialAbility);

		// For agents scaled below 1, a point 0.16 units ahead of the last bullet is tested against
		// walls. On overlap, the bullet, or every shotgun pellet, collides with that wall at once.
		if (agent.agentSpriteTransform.localScale.x < 1f)
		{
			bullet.dirHelper.localPosition = new Vector3(0f, 0.16f, 0f);
			GameObject wall = gc.tileInfo.IsOverlapping((Vector2)bullet.dirHelper.position, "Wall");

			if (wall != null)
			{
				if (shotgunBullets.Count > 0)
				{
					foreach (Bullet shotgunBullet in shotgunBullets)
						shotgunBullet.bulletCollider.CollideWithWall(wall.GetComponent<BoxCollider2D>());
				}
				else
				{
					bullet.bulletCollider.myBullet = bullet;
					bullet.bulletCollider.CollideWithWall(wall.GetComponent<BoxCollider2D>());
				}
			}
		}

		// For a shotgun this is the third pellet.
		return bullet;
	}

	/// <summary>
	/// Spends ammo after a shot. Rechargeable weapons start a recharge and spend nothing. The
	/// InfiniteAmmo challenge skips spending for all weapons except WaterPistol, and
	/// InfiniteAmmoNormalWeapons skips it for weapons outside both NonStandardWeapons categories.
	/// </summary>
	public void SubtractBullets(int numBullets, InvItem myWeapon)
	{
		if (myWeapon.rechargeAmount > 0)
		{
			agent.inventory.RechargeItem(myWeapon, true);
			return;
		}

		if (gc.challenges.Contains("InfiniteAmmo") && myWeapon.invItemName != "WaterPistol")
			return;

		if (gc.challenges.Contains("InfiniteAmmoNormalWeapons") && !myWeapon.Categories.Contains("NonStandardWeapons") && !myWeapon.Categories.Contains("NonStandardWeapons2"))
			return;

		// Local players' inventory slots are marked dirty before the count changes, so the UI
		// shows the new count.
		if (agent.isPlayer != 0 && agent.localPlayer)
			gc.mainGUI.invInterface.DirtySlots();

		myWeapon.invItemCount -= numBullets;

		// At zero or below: show and play the out-of-ammo feedback, pick another weapon, and pass
		// the empty weapon to SpecificWeaponsOut. The tutorial is also notified.
		if (myWeapon.invItemCount <= 0)
		{
			gc.spawnerMain.SpawnStatusText((PlayfieldObject)agent, "OutOfAmmo", myWeapon.invItemRealName);

			// A non-server client also sends the status text over the network for player agents.
			if (!gc.serverPlayer && agent.isPlayer > 0)
				agent.objectMultPlayfield.SpawnStatusText("OutOfAmmo", myWeapon.invItemRealName, agent.objectNetID);

			gc.audioHandler.Play((PlayfieldObject)agent, "AmmoOut");
			agent.inventory.ChooseWeapon();
			agent.inventory.SpecificWeaponsOut(myWeapon);

			if (gc.levelType == "Tutorial")
				gc.tutorial.OutOfBullets();
		}
	}

	/// <summary>
	/// Sets the final cooldown after a shot. For non-rapid weapons accuracy changes it: 0 or less
	/// adds 0.2, 1 adds 0.1, 3 subtracts 0.1, any other value adds nothing. Then cooldownCut is
	/// subtracted with a 0.09 floor and reset, and a last clamp to 0.05..100 applies. Example: a
	/// pistol's 0.09 at accuracy 0 becomes 0.29; with an AccuracyMod cut of 0.1 it ends at 0.19.
	/// </summary>
	public void SetWeaponCooldown(float cooldownTime)
	{
		if (!agent.inventory.equippedWeapon.rapidFire)
		{
			if (agent.accuracyStatMod <= 0)
				cooldownTime += 0.2f;
			else if (agent.accuracyStatMod == 1)
				cooldownTime += 0.1f;
			else if (agent.accuracyStatMod == 3)
				cooldownTime -= 0.1f;
		}

		if (cooldownCut > 0f)
			cooldownTime = Mathf.Clamp(cooldownTime - cooldownCut, 0.09f, 100f);

		cooldownCut = 0f;
		cooldownTime = Mathf.Clamp(cooldownTime, 0.05f, 100f);
		agent.weaponCooldown = cooldownTime;
	}

	/// <summary>
	/// Maps the 8-way direction name for an angle to the gun animator's "Dir" value. SE is 1, and
	/// the values rise counter-clockwise to S at 8; any other string gives 0.
	/// </summary>
	public int GetAimAngleString(float myAngle)
	{
		switch (movement.FindAngle8Dir(myAngle))
		{
			case "S":
				return 8;
			case "SE":
				return 1;
			case "E":
				return 2;
			case "NE":
				return 3;
			case "N":
				return 4;
			case "NW":
				return 5;
			case "W":
				return 6;
			case "SW":
				return 7;
			default:
				return 0;
		}
	}

	/// <summary>
	/// Called from GunLateUpdate while the gun is visible. It rotates the gun container by control
	/// case, sets the animator's "Dir", flips the container when it points left, and shrinks it for
	/// diminutive agents.
	/// </summary>
	public void AimGun()
	{
		InvItem equippedWeapon = agent.inventory.equippedWeapon;
		// Read before any rotation in this call, so the flip test, the rigidbody rotation and
		// RotateToAngle all use the container's angle from the previous frame.
		float containerAngle = gunContainerTr.eulerAngles.z;

		if (agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer)
		{
			agent.agentSpriteContainer.rotation = Quaternion.identity;
			agent.agentSpriteTransform.rotation = Quaternion.identity;

			if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode)
				gunContainerMovement.RotateToMouseTr(agent.agentCamera.actualCamera);
			else if (agent.target.AttackTowardTarget())
			{
				gunContainerTr.rotation = Quaternion.Euler(0f, 0f, agent.target.tr.eulerAngles.z);
				agent.rb.rotation = containerAngle + 90f;
				agent.agentSpriteContainer.rotation = Quaternion.identity;
				agent.agentSpriteTransform.rotation = Quaternion.identity;
			}
			else
				gunContainerTr.rotation = Quaternion.Euler(0f, 0f, agent.tr.eulerAngles.z - 90f);

			// Example: a gun at 300 degrees gives 390, which wraps to 30 before the direction
			// lookup.
			float aimAngle = tr.eulerAngles.z + 90f;

			if (aimAngle >= 360f)
				aimAngle -= 360f;

			int aimDir = GetAimAngleString(aimAngle);

			if (!agent.disappeared)
				gunAnim.SetInteger("Dir", aimDir);

			gunContainerTr.rotation = Quaternion.Euler(0f, 0f, aimAngle);
			agent.movement.RotateToAngle(containerAngle);
		}
		else if (agent.isPlayer > 0 && !agent.outOfControl && !agent.localPlayer)
		{
			if (!agent.dead)
			{
				// Remote players: the gun turns toward the angle decoded from the replicated
				// influenceAngle byte. The Slerp factor of 15 × deltaTime covers about a quarter
				// of the gap per frame at 60 fps.
				Quaternion influenceRotation = Quaternion.Euler(0f, 0f, movement.FindAngleFromDirReverse(movement.FindAngleFromByte(agent.influenceAngle)));
				gunContainerTr.rotation = Quaternion.Slerp(gunContainerTr.rotation, influenceRotation, Time.deltaTime * 15f);
			}

			int aimDir = GetAimAngleString(tr.eulerAngles.z);

			if (!agent.disappeared)
				gunAnim.SetInteger("Dir", aimDir);
		}
		else if (equippedWeapon.invItemCount <= 0)
		{
			gc.audioHandler.Play((PlayfieldObject)agent, "AmmoOut");
			agent.inventory.ChooseWeapon();
		}
		else
		{
			if (!agent.dead)
			{
				if (agent.mostRecentGoalCode == goalType.Flee)
				{
					// A fleeing agent aims at its opponent, or on a client at the melee attack
					// object, while it is in range and can see. Once fleeingAndCanFire has
					// decayed, the gun turns back toward the body rotation.
					if (agent.combat.inGunRange && agent.combat.canSee)
					{
						fleeingAndCanFire = 1f;

						if (agent.hasOpponent)
							gunContainerMovement.RotateToObjectTr(agent.opponent.gameObject);
						else if (agent.melee.attackObject != null && !gc.serverPlayer)
							gunContainerMovement.RotateToObjectTr(agent.melee.attackObject);
					}
					else if (fleeingAndCanFire <= 0f)
						gunContainerTr.rotation = Quaternion.Slerp(gunContainerTr.rotation, agent.tr.rotation, Time.deltaTime * 15f);
				}
				else if (agent.hasOpponent)
				{
					if (agent.relationships.GetRelationship(agent.opponent).hasLOS360)
					{
						// With line of sight in any direction, the angle to the opponent comes
						// from Atan2 of the normalised offset; for example, an opponent straight
						// above gives 90 degrees.
						Vector3 toOpponent = (Vector3)(agent.opponent.curPosition - agent.curPosition);
						toOpponent.Normalize();
						float opponentAngle = Mathf.Atan2(toOpponent.y, toOpponent.x) * Mathf.Rad2Deg;
						gunContainerTr.rotation = Quaternion.Slerp(gunContainerTr.rotation, Quaternion.Euler(0f, 0f, opponentAngle), Time.deltaTime * 15f);
					}
					else
						gunContainerTr.rotation = Quaternion.Slerp(gunContainerTr.rotation, agent.tr.rotation, Time.deltaTime * 15f);
				}
				else
					gunContainerTr.rotation = Quaternion.Slerp(gunContainerTr.rotation, agent.tr.rotation, Time.deltaTime * 15f);
			}

			int aimDir = GetAimAngleString(tr.eulerAngles.z);
			gunAnim.SetInteger("Dir", aimDir);
		}

		// Between 91 and 271 degrees the container is mirrored on its Y axis.
		if (containerAngle > 91f && containerAngle < 271f)
			gunContainerTr.localScale = new Vector3(1f, -1f, 1f);
		else
			gunContainerTr.localScale = Vector3.one;

		// This narrow scale band picks out diminutive agents, whose gun container is then scaled
		// by melee.diminutiveScale on top of the flip.
		if (agent.agentSpriteTransform.localScale.x > 0.65f && agent.agentSpriteTransform.localScale.x < 0.67f)
		{
			Vector3 containerScale = gunContainerTr.localScale;
			gunContainerTr.localScale = new Vector3(containerScale.x * agent.melee.diminutiveScale.x, containerScale.y * agent.melee.diminutiveScale.y, 1f);
		}
	}

	/// <summary>
	/// Overload with no network id; it passes -1 down to spawnBullet.
	/// </summary>
	public void Shoot(bool specialAbility)
	{
		Shoot(specialAbility, -1);
	}

	/// <summary>
	/// Fires the equipped weapon, or the special ability when asked. It checks ammo, runs the case
	/// for the weapon's name, and then applies knockback, the shot animation and stats. Most cases
	/// follow one pattern: spawn the bullet, spawn danger, set the cooldown, spend ammo, make
	/// server-side noise unless silenced, bump the screen, then sound, light and vibration.
	/// </summary>
	public void Shoot(bool specialAbility, int bulletNetID)
	{
		InvItem weapon;

		if (specialAbility)
			weapon = agent.inventory.equippedSpecialAbility;
		else
			weapon = agent.inventory.equippedWeapon;

		bool hasAmmo = false;

		// Agents not controlled by a player just skip the shot when empty; players also hear the
		// empty sound and switch weapons.
		if (weapon.invItemCount > 0)
			hasAmmo = true;
		else if (agent.isPlayer > 0)
		{
			gc.audioHandler.Play((PlayfieldObject)agent, "AmmoOut");
			agent.inventory.ChooseWeapon();
			Debug.Log("Out of Ammo");
		}

		if (hasAmmo)
		{
			ShowGun();
			Bullet bullet = null;

			switch (weapon.invItemName)
			{
				case "Pistol":
					// SetWeaponCooldown must come after spawnBullet so that it uses the
					// cooldownCut that spawnBullet collected.
					bullet = spawnBullet(bulletStatus.Normal, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.09f);
					SubtractBullets(1, weapon);

					// Noise is spawned only by the server and only for unsilenced weapons.
					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "PistolFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;

				case "Shotgun":
					// For the shotgun, spawnBullet returns the third pellet, and the silenced flag
					// below is set on that pellet.
					bullet = spawnBullet(bulletStatus.Shotgun, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 20, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "ShotgunFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.2f);
					break;

				case "MachineGun":
					bullet = spawnBullet(bulletStatus.Normal, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.09f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "MachineGunFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;

				case "Flamethrower":
				{
					Bullet fireBullet = spawnBullet(bulletStatus.Fire, weapon, bulletNetID, false);
					bullet = fireBullet;
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.05f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					// Continuous-fire weapons stop any ending sound and start the firing sound
					// only if neither firing nor loop is already playing. The agent's StartedFire
					// coroutine then takes this bullet.
					if (gc.audioHandler.IsPlaying(agent, "FlamethrowerEnd"))
						gc.audioHandler.Stop(agent, "FlamethrowerEnd");

					if (!gc.audioHandler.IsPlaying(agent, "FlamethrowerFire") && !gc.audioHandler.IsPlaying(agent, "FlamethrowerLoop"))
						gc.audioHandler.Play((PlayfieldObject)agent, "FlamethrowerFire");

					agent.StartCoroutine(agent.StartedFire(fireBullet));
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "FireExtinguisher":
				{
					Bullet extinguisherBullet = spawnBullet(bulletStatus.FireExtinguisher, weapon, bulletNetID, false);
					bullet = extinguisherBullet;
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.05f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					if (gc.audioHandler.IsPlaying(agent, "FireExtinguisherEnd"))
						gc.audioHandler.Stop(agent, "FireExtinguisherEnd");

					if (!gc.audioHandler.IsPlaying(agent, "FireExtinguisherFire") && !gc.audioHandler.IsPlaying(agent, "FireExtinguisherLoop"))
						gc.audioHandler.Play((PlayfieldObject)agent, "FireExtinguisherFire");

					agent.StartCoroutine(agent.StartedFire(extinguisherBullet));
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "GhostBlaster":
				{
					Bullet ghostBullet = null;

					// GhostBlaster reuses this agent's live ghost bullet from gc.bulletList by
					// resetting its launch timer, and spawns a new one only when none is found.
					// The local bullet stays null, so knockback is skipped for this weapon.
					for (int i = 0; i < gc.bulletList.Count; i++)
					{
						if (gc.bulletList[i].bulletType == bulletStatus.GhostBlaster && gc.bulletList[i].agent == agent)
						{
							gc.bulletList[i].timeSinceLaunch = 0f;
							ghostBullet = gc.bulletList[i];
							break;
						}
					}

					if (ghostBullet == null)
						ghostBullet = spawnBullet(bulletStatus.GhostBlaster, weapon, bulletNetID, false);

					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.05f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					if (gc.audioHandler.IsPlaying(agent, "GhostGibberEnd"))
						gc.audioHandler.Stop(agent, "GhostGibberEnd");

					if (!gc.audioHandler.IsPlaying(agent, "GhostGibberFire") && !gc.audioHandler.IsPlaying(agent, "GhostGibberLoop"))
						gc.audioHandler.Play((PlayfieldObject)agent, "GhostGibberFire");

					agent.StartCoroutine(agent.StartedFire(ghostBullet));
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "RocketLauncher":
					bullet = spawnBullet(bulletStatus.Rocket, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnLightTemp(tr.position, null, "GunFlash");
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 30, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "RocketLauncherFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.25f, 0.2f);
					break;

				case "RocketLauncherInf":
					// Unlike RocketLauncher, this case spawns no danger, ignores any Silencer for
					// the sound and has no vibration.
					bullet = spawnBullet(bulletStatus.Rocket, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnLightTemp(tr.position, null, "GunFlash");
					SetWeaponCooldown(2.2f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 30, agent);

					gc.alienFX.FireGun(agent);
					gc.audioHandler.Play((PlayfieldObject)agent, "RocketLauncherFire");
					break;

				case "Taser":
					// For a local player, or an NPC on the server, a count above 1 makes the shot
					// fail: a local player hears the fail sound, and the method returns before the
					// animation and firstShotCompleted.
					if (weapon.invItemCount > 1 && (agent.localPlayer || gc.serverPlayer && agent.isPlayer == 0))
					{
						if (agent.localPlayer)
							gc.audioHandler.Play((PlayfieldObject)agent, "TaserFireFail");

						return;
					}

					bullet = spawnBullet(bulletStatus.Taser, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					gc.audioHandler.Play((PlayfieldObject)agent, "TaserFire");
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;

				case "TranquilizerGun":
					// No danger or noise is spawned for tranquilizer shots.
					bullet = spawnBullet(bulletStatus.Tranquilizer, weapon, bulletNetID, false);
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					gc.audioHandler.Play((PlayfieldObject)agent, "TranquilizerFire");
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;

				case "ShrinkRay":
					bullet = spawnBullet(bulletStatus.Shrink, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 20, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "ShrinkRayFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.2f);
					break;

				case "FreezeRay":
					bullet = spawnBullet(bulletStatus.FreezeRay, weapon, bulletNetID, false);
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.39f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 20, agent);

					if (weapon.contents.Contains("Silencer"))
					{
						gc.audioHandler.Play((PlayfieldObject)agent, "SilencedGun");
						bullet.silenced = true;
					}
					else
						gc.audioHandler.Play((PlayfieldObject)agent, "FreezeRayFire");

					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.15f, 0.2f);
					break;

				case "WaterPistol":
				{
					Bullet waterBullet = spawnBullet(bulletStatus.WaterPistol, weapon, bulletNetID, false);
					bullet = waterBullet;
					// The bullet's status effect is the weapon's first content entry, so contents
					// must not be empty here.
					waterBullet.statusEffect = weapon.contents[0];
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.09f);
					SubtractBullets(1, weapon);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					gc.audioHandler.Play((PlayfieldObject)agent, "WaterPistolFire");
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "LeafBlower":
				{
					Bullet leafBullet = spawnBullet(bulletStatus.LeafBlower, weapon, bulletNetID, false);
					bullet = leafBullet;
					bullet.needsOnTriggerStay = true;
					gc.spawnerMain.SpawnDanger((PlayfieldObject)agent, "Minor", "Huge");
					SetWeaponCooldown(0.05f);
					SubtractBullets(1, weapon);

					if (!weapon.contents.Contains("Silencer") && gc.serverPlayer)
						gc.spawnerMain.SpawnNoise(agent.tr.position, 2f, (PlayfieldObject)null, (string)null, agent);

					if (agent.isPlayer > 0 && agent.localPlayer)
						gc.ScreenBump(2f, 10, agent);

					if (gc.audioHandler.IsPlaying(agent, "LeafBlowerEnd"))
						gc.audioHandler.Stop(agent, "LeafBlowerEnd");

					if (!gc.audioHandler.IsPlaying(agent, "LeafBlowerFire") && !gc.audioHandler.IsPlaying(agent, "LeafBlowerLoop"))
						gc.audioHandler.Play((PlayfieldObject)agent, "LeafBlowerFire");

					agent.StartCoroutine(agent.StartedFire(leafBullet));
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "ResearchGun":
				{
					// ResearchGun shots spend no ammo and spawn no danger or noise, and they reuse
					// the leaf-blower sounds.
					Bullet researchBullet = spawnBullet(bulletStatus.ResearchGun, weapon, bulletNetID, false);
					bullet = researchBullet;
					bullet.needsOnTriggerStay = true;
					SetWeaponCooldown(0.05f);

					if (gc.audioHandler.IsPlaying(agent, "LeafBlowerEnd"))
						gc.audioHandler.Stop(agent, "LeafBlowerEnd");

					if (!gc.audioHandler.IsPlaying(agent, "LeafBlowerFire") && !gc.audioHandler.IsPlaying(agent, "LeafBlowerLoop"))
						gc.audioHandler.Play((PlayfieldObject)agent, "LeafBlowerFire");

					agent.StartCoroutine(agent.StartedFire(researchBullet));
					gc.alienFX.FireGun(agent);
					gc.playerControl.Vibrate(agent.isPlayer, 0.1f, 0.075f);
					break;
				}

				case "OilContainer":
					// The oil container spawns no bullet here, so the knockback block below is
					// skipped for it.
					weapon.UseItem();
					SetWeaponCooldown(0.05f);
					break;
			}

			// Recoil needs a knockback value and a bullet, plus either KnockbackMore or a value of
			// 30 or more. Either KnockbackLess trait cancels it. The push direction is the
			// bullet's angle plus 270 degrees.
			if (weapon.gunKnockback != 0 && bullet != null)
			{
				if ((agent.statusEffects.hasTrait("KnockbackMore") || weapon.gunKnockback >= 30) &&
					!agent.statusEffects.hasTrait("KnockbackLess") && !agent.statusEffects.hasTrait("KnockbackLess2"))
				{
					Quaternion knockbackRotation = default(Quaternion);
					knockbackRotation.eulerAngles = new Vector3(bullet.tr.eulerAngles.x, bullet.tr.eulerAngles.y, bullet.tr.eulerAngles.z + 270f);
					agent.movement.KnockBackBullet(knockbackRotation, weapon.gunKnockback, true, (PlayfieldObject)null);
				}
			}

			// Restarts the container's current state at time zero first, so fast repeated shots
			// restart the animation instead of continuing it.
			gunContainerAnim.Play(string.Empty, -1, 0f);

			if (weapon.invItemName == "OilContainer")
			{
				if (!firstShotCompleted)
					gunContainerAnim.Play("Item-Push");
				else
					gunContainerAnim.Play("Item-Push-2");
			}
			else
				gunContainerAnim.Play("Gun-Shoot", -1, 0f);

			shootAnimPlaying = true;

			// GunKnockback adds a fixed push of 300 on every shot, separate from the weapon recoil
			// above.
			if (agent.statusEffects.hasTrait("GunKnockback"))
				agent.movement.KnockBack(go, 300f, null);

			if (agent.isPlayer > 0 && agent.localPlayer)
				gc.stats.AddToStat(agent, "GunsUsed", true);
		}

		// Set even when the shot failed for lack of ammo; only the Taser's early return skips it.
		if (!firstShotCompleted)
			firstShotCompleted = true;
	}

	public void stopShootAnim()
	{
		shootAnimPlaying = false;
	}

	/// <summary>
	/// Shows the gun sprite and gun arms, makes the body's own arms fully transparent, and sets the
	/// gun sprite by the equipped weapon's name. This starts a 4-second visibility window that
	/// GunUpdate counts down.
	/// </summary>
	public void ShowGun()
	{
		meshRenderer.enabled = true;
		meshRendererArm1.enabled = true;
		meshRendererArm2.enabled = true;
		gunAnim.enabled = true;
		gunContainerAnim.enabled = true;

		Color32 armColor = agent.agentHitboxScript.arm1.color;
		agent.agentHitboxScript.arm1.color = new Color32(armColor.r, armColor.g, armColor.b, 0);
		armColor = agent.agentHitboxScript.arm2.color;
		agent.agentHitboxScript.arm2.color = new Color32(armColor.r, armColor.g, armColor.b, 0);

		// The sprite id is looked up by invItemName, so each weapon needs a sprite of the same
		// name in the collection.
		gunSprite.SetSprite(gunSprite.GetSpriteIdByName(agent.inventory.equippedWeapon.invItemName));
		visibleTime = 4f;
		visibleGun = agent.inventory.equippedWeapon;
	}

	/// <summary>
	/// Turns off the gun and gun arms, makes the body arms opaque again, and clears the visibility
	/// state.
	/// </summary>
	public void HideGun()
	{
		meshRenderer.enabled = false;
		meshRendererArm1.enabled = false;
		meshRendererArm2.enabled = false;
		gunAnim.enabled = false;
		gunContainerAnim.enabled = false;

		Color32 armColor = agent.agentHitboxScript.arm1.color;
		agent.agentHitboxScript.arm1.color = new Color32(armColor.r, armColor.g, armColor.b, 255);
		armColor = agent.agentHitboxScript.arm2.color;
		agent.agentHitboxScript.arm2.color = new Color32(armColor.r, armColor.g, armColor.b, 255);

		visibleTime = 0f;
		visibleGun = null;

		// Player agents that can move take the gun container's angle as body rotation, so they
		// keep facing where they last aimed.
		if (agent.isPlayer > 0 && gc.loadComplete && !agent.outOfControl && !agent.frozen && !agent.underBox)
			agent.tr.rotation = Quaternion.Euler(0f, 0f, gunContainerTr.eulerAngles.z);
	}

	/// <summary>
	/// Returns the aim angle from the gamepad stick, or the agent's facing when the stick is near
	/// centre. The player index isPlayer - 1 means isPlayer must be 1 or more.
	/// </summary>
	public float FindWeaponAngleGamepad()
	{
		float deadZone = 0.19f;
		float axisX = gc.playerControl.heldAxisX[agent.isPlayer - 1];
		float axisY = gc.playerControl.heldAxisY[agent.isPlayer - 1];
		Vector2 stick = new Vector2(axisX, axisY);

		// Radial dead zone of 0.19, with the rest rescaled to 0..1; for example a raw length of
		// 0.595 becomes (0.595 - 0.19) / 0.81 = 0.5.
		if (stick.magnitude < deadZone)
			stick = Vector2.zero;
		else
			stick = stick.normalized * ((stick.magnitude - deadZone) / (1f - deadZone));

		// Atan2(x, y) measures clockwise from straight up. Negating it and adding 90 gives degrees
		// from +x: stick right (1, 0) gives 0 and stick up (0, 1) gives 90.
		float stickAngle = Mathf.Atan2(stick.x, stick.y);

		// This test uses the rescaled length, so the raw length must reach about 0.344 (0.19 +
		// 0.19 × 0.81) before the stick angle is used.
		if (stick.magnitude >= deadZone)
			return -stickAngle * Mathf.Rad2Deg + 90f;

		return agent.tr.eulerAngles.z;
	}

	/// <summary>
	/// Waits 0.3 seconds, then runs a normal (non-special) attack check.
	/// </summary>
	public IEnumerator CheckAttackDelay()
	{
		yield return new WaitForSeconds(0.3f);
		CheckAttack(false);
	}

	/// <summary>
	/// Attacks with the equipped weapon or special ability if nothing blocks it. For local players,
	/// a keyboard pointer over the GUI, open panels, a thrown or dragged item, or operating blocks
	/// the attack. Every agent also needs a weapon, to be alive, a cooldown at or below zero, no
	/// menu (unless multiplayer), no unfrozen pause and no visible melee weapon.
	/// </summary>
	public void CheckAttack(bool specialAbility = false)
	{
		bool canAttack = true;
		InvItem weapon;

		if (specialAbility)
			weapon = agent.inventory.equippedSpecialAbility;
		else
			weapon = agent.inventory.equippedWeapon;

		if (agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer)
		{
			bool pointerFree = !mainGUI.overInterface && !worldSpaceGUI.overInterface || agent.controllerType != "Keyboard";
			bool interfaceFree = !mainGUI.showingTarget && !worldSpaceGUI.openedObjectButtons && !worldSpaceGUI.preventClicks &&
				!mainGUI.showingInterface && !mainGUI.preventClicks && mainGUI.invInterface.thrownItem == null &&
				mainGUI.invInterface.draggedInvItem == null && !agent.isOperating;

			if (!pointerFree || !interfaceFree)
				canAttack = false;
		}

		if (canAttack && weapon != null && !agent.dead && agent.weaponCooldown <= 0f &&
			(!gc.mainGUI.menuGUI.onMenu || gc.multiplayerMode) &&
			!(Time.timeScale == 0f && gc.freezeFrame == -1f) && !agent.melee.meshRendererMelee.enabled)
		{
			// Projectile weapons shoot and thrown weapons are thrown; either one ends limited
			// invisibility. Other item types pass through to ExitBox only.
			if (weapon.itemType == "WeaponProjectile")
			{
				Shoot(specialAbility);
				agent.statusEffects.RemoveInvisibleLimited();
			}
			else if (weapon.itemType == "WeaponThrown")
			{
				agent.inventory.ThrowWeapon(true, specialAbility, 0f, string.Empty);
				agent.statusEffects.RemoveInvisibleLimited();
			}

			agent.statusEffects.ExitBox(false);
		}
	}

	/// <summary>
	/// Throws the item picked in the inventory interface when no GUI, cooldown, pause, menu or
	/// melee state blocks it. Non-stackable items and weapons are thrown whole and destroyed from
	/// the inventory; stackable items are thrown with the flag set true.
	/// </summary>
	public void ThrowItem()
	{
		if (mainGUI.invInterface.thrownItem != null && !mainGUI.overInterface && !worldSpaceGUI.overInterface && !mainGUI.showingTarget &&
			!worldSpaceGUI.openedObjectButtons && !worldSpaceGUI.preventClicks && !mainGUI.showingInterface && !mainGUI.preventClicks &&
			!agent.dead && agent.weaponCooldown <= 0f &&
			(!gc.mainGUI.menuGUI.onMenu || gc.multiplayerMode) &&
			!(Time.timeScale == 0f && gc.freezeFrame == -1f) && !agent.melee.meshRendererMelee.enabled && !agent.isOperating)
		{
			InvItem thrownItem = mainGUI.invInterface.thrownItem;

			if (!thrownItem.stackable && !thrownItem.stackableContents || thrownItem.itemType == "WeaponProjectile" || thrownItem.itemType == "WeaponMelee")
			{
				agent.inventory.ThrowItem(thrownItem, false);
				agent.inventory.DestroyItem(thrownItem);
			}
			else
				agent.inventory.ThrowItem(thrownItem, true);

			// justThrewItem stops GunUpdate from starting hold-fire until the attack key is
			// released.
			mainGUI.invInterface.justThrewItem = true;
		}
	}

	/// <summary>
	/// Uses the current target for the combine action picked in the GUI. It returns silently unless
	/// target mode is on and nothing blocks it, and plays CantDo when there is no target, when the
	/// combine fails, or when a target with no object has a cursor background that is not green.
	/// </summary>
	public void TargetObject()
	{
		if (!mainGUI.showingTarget || mainGUI.overInterface || worldSpaceGUI.overInterface || worldSpaceGUI.openedObjectButtons ||
			worldSpaceGUI.preventClicks || mainGUI.showingInterface || mainGUI.preventClicks || agent.dead || agent.weaponCooldown > 0f ||
			gc.mainGUI.menuGUI.onMenu || Time.timeScale == 0f && gc.freezeFrame == -1f || agent.melee.meshRendererMelee.enabled || agent.isOperating)
			return;

		if (agent.target == null)
		{
			gc.audioHandler.Play((PlayfieldObject)agent, "CantDo");
			return;
		}

		if (agent.target.playfieldObject != null)
		{
			if (mainGUI.targetObject != null)
			{
				if (!mainGUI.targetObject.TargetObject(agent.target.playfieldObject, "Combine"))
					gc.audioHandler.Play((PlayfieldObject)agent, "CantDo");
			}
			else if (mainGUI.targetItem != null)
			{
				if (!mainGUI.targetItem.TargetObject(agent.target.playfieldObject, "Combine"))
					gc.audioHandler.Play((PlayfieldObject)agent, "CantDo");
			}
		}
		else if (agent.mainGUI.invInterface.cursorTextBackgroundImage2.color != (Color)agent.mainGUI.invInterface.backgroundColorGreen)
			gc.audioHandler.Play((PlayfieldObject)agent, "CantDo");
	}

	/// <summary>
	/// Per-frame input and timer step, in this order: read local input, update the throw marker,
	/// dispatch attacks, count down the cooldown, show or hide the gun, handle gamepad targeting,
	/// then advance the timers.
	/// </summary>
	public void GunUpdate()
	{
		bool attackPressed = false;
		bool specialPressed = false;
		pressedFire = false;
		heldFire = false;

		if (agent.isPlayer > 0 && agent.localPlayer)
		{
			if (gc.playerControl.keyCheck(buttonType.Attack, agent) && !agent.ghost)
			{
				attackPressed = true;
				holdingAttack = false;
				pressedFire = true;

				// Hold-fire is armed only for rapid-fire weapons, and only when no item is being
				// thrown and none was just thrown.
				if (agent.inventory.equippedWeapon.rapidFire && mainGUI.invInterface.thrownItem == null && !mainGUI.invInterface.justThrewItem)
					holdingAttack = true;
			}
			else if (gc.playerControl.releasedAttack[agent.isPlayer - 1])
			{
				holdingAttack = false;
				mainGUI.invInterface.justThrewItem = false;
			}
			else if (agent.inventory.equippedWeapon != null && agent.inventory.equippedWeapon.rapidFire && holdingAttack && !mainGUI.showingTarget && gc.playerControl.keyCheckHeld(buttonType.Attack, agent))
			{
				heldFire = true;
				attackPressed = true;
			}

			// A special ability that counts as a weapon fires on its own key and cancels
			// hold-fire.
			if (agent.agentInvDatabase.equippedSpecialAbility != null && agent.agentInvDatabase.equippedSpecialAbility.isWeapon && gc.playerControl.keyCheck(buttonType.SpecialAbility, agent) && !agent.ghost)
			{
				attackPressed = true;
				holdingAttack = false;
				specialPressed = true;
			}

			if (thrownItemTarget != null)
			{
				if (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown && !agent.mainGUI.showingTarget && agent.controllerType == "Keyboard" && !agent.dead && !gc.cinematic)
				{
					// The marker appears only when the mouse is farther away than the throw
					// distance. It is then placed at exactly that distance toward the mouse, and
					// its rotation is reset to zero.
					if (!agent.mainGUI.showingInterface && agent.inventory.equippedWeapon.throwDistance < Vector2.Distance(agent.tr.position, mainGUI.agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint(Input.mousePosition)))
					{
						thrownItemTarget.SetActive(true);
						thrownItemTargetTr.position = agent.tr.position;
						thrownItemTargetMovement.RotateToMouseTr(mainGUI.agent.agentCamera.actualCamera);
						thrownItemTargetMovement.MoveForwardTransform(agent.inventory.equippedWeapon.throwDistance);
						thrownItemTargetTr.eulerAngles = Vector3.zero;
					}
					else if (thrownItemTarget.activeSelf)
						thrownItemTarget.SetActive(false);
				}
				else if (thrownItemTarget.activeSelf)
					thrownItemTarget.SetActive(false);
			}
		}

		// Clears the attack even for the special-ability path; GunLateUpdate resets the flag later
		// in the frame.
		if (dontAttackOneFrame)
			attackPressed = false;

		if (attackPressed)
		{
			if (!specialPressed)
			{
				// The gun check runs first, then the melee check unless a weapon switch just
				// happened. For the special ability, the melee check also needs CanSpecialAttack
				// to return a value.
				CheckAttack(false);

				if (!justSwitchedWeapon)
					agent.melee.CheckAttack(false);
			}
			else
			{
				CheckAttack(true);

				if (!justSwitchedWeapon && agent.statusEffects.CanSpecialAttack(true) != null)
					agent.melee.CheckAttack(true);
			}

			justSwitchedWeapon = false;

			if (mainGUI.invInterface.thrownItem != null)
				ThrowItem();

			if (agent.target != null)
				TargetObject();
		}

		// This is the only place the cooldown counts down, and it can drop slightly below zero;
		// CheckAttack accepts zero or less.
		if (agent.weaponCooldown > 0f)
			agent.weaponCooldown -= Time.deltaTime;

		// Agents not under player control keep a thrown weapon visible while their latest goal is
		// Battle.
		if ((agent.isPlayer == 0 || agent.outOfControl) &&
			visibleGun == null && !agent.dead && agent.inventory.equippedWeapon != null &&
			agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown && agent.mostRecentGoalCode == goalType.Battle)
			ShowGun();

		if (visibleTime > 0f)
		{
			visibleTime -= Time.deltaTime;

			// The gun hides when its timer runs out or the weapon changes. Agents not under player
			// control also hide it whenever their goal is not Battle, Flee or RobotFollow.
			if (visibleTime <= 0f || agent.inventory.equippedWeapon != visibleGun ||
				(agent.isPlayer == 0 || agent.outOfControl) &&
				agent.mostRecentGoalCode != goalType.Battle && agent.mostRecentGoalCode != goalType.Flee && agent.mostRecentGoalCode != goalType.RobotFollow)
				HideGun();
		}

		// Non-keyboard controllers aim the GUI's target-anywhere cursor at the target each frame,
		// passing whether attack was pressed.
		if (agent.target != null && agent.controllerType != "Keyboard")
			mainGUI.invInterface.TargetAnywhere((Vector2)agent.target.tr.position, attackPressed);

		if (!agent.ghost && agent.controllerType != "Keyboard" && !mainGUI.showingInterface)
		{
			// On non-keyboard controllers, Interact also throws the selected item and uses the
			// target, unless an inventory or object-button panel was just closed.
			if (mainGUI.invInterface.thrownItem != null && gc.playerControl.keyCheck(buttonType.Interact, agent))
				ThrowItem();

			if (agent.target != null && !agent.mainGUI.showingInterface && gc.playerControl.keyCheck(buttonType.Interact, agent) && !agent.mainGUI.justClosedInventory && !agent.worldSpaceGUI.justClosedObjectButtons)
			{
				TargetObject();
				mainGUI.invInterface.TargetAnywhere((Vector2)agent.target.tr.position, true);
			}
		}

		// Capped at 5, so the timer stops counting once it reaches that.
		if (timeSinceLastExtendedFire < 5f)
			timeSinceLastExtendedFire += Time.deltaTime;

		if (fleeingAndCanFire > 0f)
			fleeingAndCanFire -= Time.deltaTime;
	}

	/// <summary>
	/// Disables this component once the agent is dead. Otherwise it aims only while the brain is
	/// active, the gun is visible and the game is not paused.
	/// </summary>
	public void GunLateUpdate()
	{
		if (agent.dead)
			enabled = false;
		else if (agent.brain.active && meshRenderer.enabled && Time.timeScale != 0f)
		{
			AimGun();
			Vector3 gunAngles = tr.eulerAngles;
			Vector3 gunPosition = tr.position;

			// Gun angles from 22.5 to 157.5 degrees put the gun 0.0001 above the agent sprite's z;
			// all other angles put it 0.0001 below, which decides which of the two draws in front.
			if (gunAngles.z >= 22.5f && gunAngles.z < 157.5f)
				tr.position = new Vector3(gunPosition.x, gunPosition.y, agent.objectSprite.tr.position.z + 0.0001f);
			else
				tr.position = new Vector3(gunPosition.x, gunPosition.y, agent.objectSprite.tr.position.z - 0.0001f);
		}

		// Cleared every LateUpdate, even for dead agents, so a dontAttackOneFrame request never
		// lasts past the current frame.
		dontAttackOneFrame = false;
	}
}
