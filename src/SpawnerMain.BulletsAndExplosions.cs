/*
 * Creates bullets, explosions and fires for the spawner. SpawnBullet picks a prefab for the bullet
 * type and links the bullet to the agent or object that fired it. It sizes the bullet from that
 * shooter's sprite scale, calls SetupBullet, and then attaches a particle trail by a type-specific
 * recipe. Last, it applies RogueVision visibility. The shorter SpawnExplosion and SpawnFire
 * overloads only fill in default arguments and forward to their full forms, so all defaults for a
 * call path are set in one visible place.
 */
using UnityEngine;
using Rewired;

public partial class SpawnerMain : MonoBehaviour
{
	/// <summary>
	/// Steps run in a fixed order. First the prefab is spawned and the type and network id are
	/// stored. Then the owner fields and scale are set, SetupBullet runs, the trail is built, and
	/// visibility is applied last, once the particles and lights exist.
	/// </summary>
	public Bullet SpawnBullet(Vector3 bulletPos, bulletStatus bulletType, PlayfieldObject myPlayfieldObject, int bulletNetID)
	{
		Bullet tempBullet = null;

		switch (bulletType)
		{
			// Dart uses the tranquilizer prefab too. Any type without a case here, Fireball for
			// one, spawns from the generic bulletPrefab.
			case bulletStatus.Normal:tempBullet = bulletNormalPrefab.Spawn(bulletPos);break;
			case bulletStatus.Shotgun:tempBullet = bulletShotgunPrefab.Spawn(bulletPos);break;
			case bulletStatus.Water:tempBullet = bulletWaterPrefab.Spawn(bulletPos);break;
			case bulletStatus.FireExtinguisher:tempBullet = bulletFireExtinguisherPrefab.Spawn(bulletPos);break;
			case bulletStatus.LeafBlower:tempBullet = bulletLeafBlowerPrefab.Spawn(bulletPos);break;
			case bulletStatus.ResearchGun:tempBullet = bulletResearchGunPrefab.Spawn(bulletPos);break;
			case bulletStatus.Fire:tempBullet = bulletFirePrefab.Spawn(bulletPos);break;
			case bulletStatus.Taser:tempBullet = bulletTaserPrefab.Spawn(bulletPos);break;
			case bulletStatus.WaterPistol:tempBullet = bulletWaterPistolPrefab.Spawn(bulletPos);break;
			case bulletStatus.FreezeRay:tempBullet = bulletFreezeRayPrefab.Spawn(bulletPos);break;
			case bulletStatus.Shrink:tempBullet = bulletShrinkPrefab.Spawn(bulletPos);break;
			case bulletStatus.ZombieSpit:tempBullet = bulletZombieSpitPrefab.Spawn(bulletPos);break;
			case bulletStatus.Rocket:tempBullet = bulletRocketPrefab.Spawn(bulletPos);break;
			case bulletStatus.Tranquilizer: tempBullet = bulletTranquilizerPrefab.Spawn(bulletPos); break;
			case bulletStatus.Dart: tempBullet = bulletTranquilizerPrefab.Spawn(bulletPos); break;
			case bulletStatus.GhostBlaster: tempBullet = bulletGhostBlasterPrefab.Spawn(bulletPos); break;
			default: tempBullet = bulletPrefab.Spawn(bulletPos); break;
		}

		tempBullet.bulletType = bulletType;
		// Puts the sprite at unit scale before any branch changes it; the LeafBlower branch later
		// multiplies this value by 6.
		tempBullet.spr.transform.localScale = Vector3.one;
		tempBullet.bulletNetID = bulletNetID;
		Agent tempAgent = null;
		ObjectReal tempReal = null;
		bool playfieldIsAgent = false;
		bool playfieldIsReal = false;
		bool hasBigScaling = false;

		if (myPlayfieldObject != null)
		{
			if (myPlayfieldObject.playfieldObjectType == "Agent")
			{
				playfieldIsAgent = true;
				tempAgent = myPlayfieldObject.playfieldObjectAgent;
				tempBullet.agent = tempAgent;
				tempBullet.cameFromCollider = tempAgent.agentHitbox;
				// The test is strict on both sides, so only x between 0.65 and 0.67 counts as big
				// scaling. For x = 0.66 the bullet gets scale one; for x = 0.5 the bullet copies
				// the sprite scale and becomes 0.5.
				if (tempAgent.agentSpriteTransform.localScale.x > 0.65f && tempAgent.agentSpriteTransform.localScale.x < 0.67f)
				{
					hasBigScaling = true;
				}

				if (hasBigScaling)
				{
					tempBullet.tr.localScale = Vector3.one;
				}
				else
				{
					tempBullet.tr.localScale = tempAgent.agentSpriteTransform.localScale;
				}
				
				if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					// The doubling applies only at x exactly 1 or with big scaling. At x = 1 or x
					// = 0.66 the bullet ends at scale 2. At x = 0.5 it stays 0.5.
					if (tempAgent.agentSpriteTransform.localScale.x == 1f || hasBigScaling)
					{
						tempBullet.tr.localScale *= 2f;
					}
				}
				// Reads the equipped weapon's name, so an agent shooter must have an equipped
				// weapon at this point.
				tempBullet.cameFromWeapon = tempAgent.inventory.equippedWeapon.invItemName;
			}
			else if (myPlayfieldObject.playfieldObjectType == "ObjectReal")
			{
				playfieldIsReal = true;
				tempReal = myPlayfieldObject.playfieldObjectReal;
				tempBullet.objectReal = tempReal;
				tempBullet.cameFromCollider = tempReal.objectHitbox;
				// For a non-agent shooter the object's own name stands in as the weapon, and an
				// agent is linked only when the object reports it has one.
				tempBullet.cameFromWeapon = myPlayfieldObject.objectName;
				if (tempReal.hasObjectAgent)
				{
					tempBullet.agent = tempReal.objectAgent;
				}
			}
		}

		// Runs after the owner, collider and scale fields are assigned and before any particle
		// trail is attached.
		tempBullet.SetupBullet();

		if (bulletType == bulletStatus.Fire)
		{
			GameObject bulletTrail = null;
			
			// The trail is found in three steps. First a child named P_Flamethrower is looked up;
			// a missing child makes Find return null and the .gameObject access throws. Next comes
			// the bullet's existing particles object, which is reparented. As a last resort a new
			// effect is spawned at the bullet's rotation. Every path puts the trail 0.16 up along
			// the bullet's local y axis.
			try
			{
				bulletTrail = tempBullet.tr.Find("P_Flamethrower").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("Flamethrower", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}

			// This matches the tempAgent != null checks in the other branches, because tempAgent
			// is set only when playfieldIsAgent is set.
			if (playfieldIsAgent)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				// The trail copies the shooter's sprite scale when it is not 1 and not big
				// scaling, so x = 0.5 gives (0.5, 0.5, 0.5). Otherwise a BigBullets shooter gets a
				// trail of 2. In every other case the trail keeps the scale it already had.
				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
				
				// Records the trail's final x scale on the bullet.
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;
			}

			tempBullet.particles = bulletTrail;

			// Called after particles is assigned, so it runs with the trail in place.
			tempBullet.FloorChecks();

			// Binds the trail's ParticleEffect to this bullet and starts it playing. Setting
			// particleEffectGetsDeattached marks the trail on the bullet as one to be detached.
			ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
			bullParticleEffect.hasAttachedToObject = true;
			bullParticleEffect.attachedToObject = tempBullet;
			bullParticleEffect.attachedToObjectTr = tempBullet.tr;
			bullParticleEffect.ps.Play();
			tempBullet.particleEffectGetsDeattached = true;
			// Enables the light renderer only when the bullet has that light. A missing light
			// throws here, and the exception is ignored.
			try
			{
				tempBullet.lightTemp.fancyLightRenderer.enabled = true;
			}
			catch
			{
			}
		}
		else if (bulletType == bulletStatus.Water)
		{
			GameObject bulletTrail = null;
			
			// Same three-step lookup as the fire trail, using the P_WaterSpray child or a new
			// WaterSpray effect.
			try
			{
				bulletTrail = tempBullet.tr.Find("P_WaterSpray").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("WaterSpray", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}

			// The scale rules are the same as for the fire trail: shooter sprite scale, else 2 for
			// BigBullets, else unchanged.
			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
				
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;
			}

			tempBullet.particles = bulletTrail;
			
			tempBullet.FloorChecks();

			ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
			bullParticleEffect.hasAttachedToObject = true;
			bullParticleEffect.attachedToObject = tempBullet;
			bullParticleEffect.attachedToObjectTr = tempBullet.tr;
			bullParticleEffect.ps.Play();
			tempBullet.particleEffectGetsDeattached = true;
		}
		else if (bulletType == bulletStatus.FireExtinguisher)
		{
			GameObject bulletTrail = null;
			
			// Same three-step lookup, using the P_FireExtinguisher child or a new FireExtinguisher
			// effect.
			try
			{
				bulletTrail = tempBullet.tr.Find("P_FireExtinguisher").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("FireExtinguisher", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}

			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
				
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;
			}

			tempBullet.particles = bulletTrail;

			tempBullet.FloorChecks();

			ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
			bullParticleEffect.hasAttachedToObject = true;
			bullParticleEffect.attachedToObject = tempBullet;
			bullParticleEffect.attachedToObjectTr = tempBullet.tr;
			bullParticleEffect.ps.Play();
			tempBullet.particleEffectGetsDeattached = true;
		}
		else if (bulletType == bulletStatus.Fireball)
		{
			// Fireball always spawns a new Flamethrower effect rather than looking for a child.
			// This branch does not bind a ParticleEffect or call Play on it.
			GameObject bulletTrail = SpawnParticleEffect("Flamethrower", bulletPos, tempBullet.tr.eulerAngles.z);
			bulletTrail.transform.SetParent(tempBullet.tr);
			bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);

			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
				
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;
			}
			
			tempBullet.particles = bulletTrail;
			
			tempBullet.FloorChecks();
		}
		else if (bulletType == bulletStatus.LeafBlower)
		{
			GameObject bulletTrail = null;
			try
			{
				// Same three-step lookup, using the P_LeafBlower child or a new LeafBlower effect.
				bulletTrail = tempBullet.tr.Find("P_LeafBlower").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("LeafBlower", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}

			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;
				// Resetting to one first means the final scale is 1, the sprite scale, or 2 before
				// the multiplier.
				bulletTrail.transform.localScale = Vector3.one;

				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
				//Leaf blower is scaled up
				tempBullet.spr.transform.localScale *= 6f;
				// Applied only when the shooter is an agent. With x = 1 and BigBullets the trail
				// goes from 2 to 6; without the trait it goes from 1 to 3. The sprite becomes 6
				// times its unit scale.
				bulletTrail.transform.localScale *= 3f;
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;

			}

			tempBullet.particles = bulletTrail;

			ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
			bullParticleEffect.hasAttachedToObject = true;
			bullParticleEffect.attachedToObject = tempBullet;
			bullParticleEffect.attachedToObjectTr = tempBullet.tr;
			bullParticleEffect.ps.Play();
			tempBullet.particleEffectGetsDeattached = true;
		}
		else if (bulletType == bulletStatus.ResearchGun)
		{
			GameObject bulletTrail = null;
			try
			{
				// Same three-step lookup, using the P_ResearchGun child or a new ResearchGun
				// effect.
				bulletTrail = tempBullet.tr.Find("P_ResearchGun").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("ResearchGun", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}

			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				// This branch has no BigBullets case, so only a shooter sprite scale other than 1,
				// without big scaling, changes the trail.
				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				
				tempBullet.myParticleScale = bulletTrail.transform.localScale.x;
			}

			tempBullet.particles = bulletTrail;

			tempBullet.FloorChecks();
			ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
			bullParticleEffect.hasAttachedToObject = true;
			bullParticleEffect.attachedToObject = tempBullet;
			bullParticleEffect.attachedToObjectTr = tempBullet.tr;
			bullParticleEffect.ps.Play();
			tempBullet.particleEffectGetsDeattached = true;
		}
		else if (bulletType == bulletStatus.GhostBlaster)
		{
			GameObject bulletTrail = null;

			
			try
			{
				// Only two steps here: the P_BulletTrailGhostBlaster child, or else a new effect
				// parented to the bullet. The existing particles object is not tried.
				bulletTrail = tempBullet.tr.Find("P_BulletTrailGhostBlaster").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			}
			catch
			{
				bulletTrail = SpawnParticleEffect("BulletTrailGhostBlaster", bulletPos, tempBullet.tr.eulerAngles.z);
				bulletTrail.transform.SetParent(tempBullet.tr);
			}
			
			bulletTrail.transform.localPosition = new Vector3(0f, 0.16f, 0f);
			// Fixed local rotation and unit scales override any scale set from the shooter earlier
			// in the method, including the BigBullets doubling of the bullet transform.
			bulletTrail.transform.localRotation = Quaternion.Euler(270f, 90f, 0f);
			bulletTrail.transform.localScale = Vector3.one;
			tempBullet.tr.localScale = Vector3.one;
			tempBullet.myParticleScale = 1f;
			// Emission rate 0 and shape length 0 stop the trail from emitting. The shape module
			// writes through to the particle system, so assigning the local copy takes effect.
			bulletTrail.GetComponent<ParticleSystem>().emissionRate = 0f;
			var shape = bulletTrail.GetComponent<ParticleSystem>().shape;
			shape.length = 0f;
			tempBullet.particles = bulletTrail;
		}
		else
		{
			GameObject bulletTrail = null;
			try
			{
				// Default trail for Normal, Shotgun and every other type not handled above. It
				// sits 0.32 behind the bullet's local origin, where the other types use 0.16
				// ahead.
				bulletTrail = tempBullet.tr.Find("P_BulletTrail").gameObject;
				bulletTrail.transform.localPosition = new Vector3(0f, -0.32f, 0f);
			}
			catch
			{
				try
				{
					bulletTrail = tempBullet.particles;
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, -0.32f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
				catch
				{
					bulletTrail = SpawnParticleEffect("BulletTrail", bulletPos, tempBullet.tr.eulerAngles.z);
					bulletTrail.transform.SetParent(tempBullet.tr);
					bulletTrail.transform.localPosition = new Vector3(0f, -0.32f, 0f);
					bulletTrail.transform.localEulerAngles = Vector3.zero;
				}
			}


			// Types other than Normal and Shotgun are reparented and positioned again, then bound
			// and played. This path does not set particleEffectGetsDeattached, and a missing light
			// is ignored silently.
			if (bulletType != bulletStatus.Normal && bulletType != bulletStatus.Shotgun)
			{
				bulletTrail.transform.SetParent(tempBullet.tr);
				bulletTrail.transform.localPosition = new Vector3(0f, -0.32f, 0f);
				tempBullet.particles = bulletTrail;

				ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
				bullParticleEffect.hasAttachedToObject = true;
				bullParticleEffect.attachedToObject = tempBullet;
				bullParticleEffect.attachedToObjectTr = tempBullet.tr;
				bullParticleEffect.ps.Play();

				try
				{
					tempBullet.lightTemp.fancyLightRenderer.enabled = true;
				}
				catch
				{

				}
			}
			else
			{
				// Normal and Shotgun mark the trail as detachable and set bulletChanges on the
				// fancy light. When the light is missing, an error naming the bullet is logged.
				tempBullet.particles = bulletTrail;
				ParticleEffect bullParticleEffect = tempBullet.particles.GetComponent<ParticleEffect>();
				bullParticleEffect.hasAttachedToObject = true;
				bullParticleEffect.attachedToObject = tempBullet;
				bullParticleEffect.attachedToObjectTr = tempBullet.tr;
				bullParticleEffect.ps.Play();
				tempBullet.particleEffectGetsDeattached = true;

				try
				{
					tempBullet.lightTemp.fancyLightRenderer.enabled = true;
					tempBullet.lightTemp.fancyLight.bulletChanges = true;
				}
				catch
				{
					Debug.LogError("Bullet has no LightTemp: " + tempBullet);
				}
				
			}
			
			// The scale rules are applied after the effect has already started playing.
			if (tempAgent != null)
			{
				float currentScale = tempAgent.spr.transform.localScale.x;

				if (currentScale != 1f && !hasBigScaling)
				{
					bulletTrail.transform.localScale = new Vector3(currentScale, currentScale, currentScale);
				}
				else if (tempAgent.statusEffects.hasTrait("BigBullets"))
				{
					bulletTrail.transform.localScale = new Vector3(2f, 2f, 2f);
				}
			}

			tempBullet.particles = bulletTrail;
		}

		// Runs only while the RogueVision challenge is active and the bullet has an agent. The
		// bullet's sprite, fancy light child, real light and particles are shown or hidden
		// together to match the agent's rogueVisionInvisible flag.
		if (gc.challenges.Contains("RogueVision") && tempBullet.agent != null)
		{
			if (!tempBullet.agent.rogueVisionInvisible)
			{
				tempBullet.spr.GetComponent<MeshRenderer>().enabled = true;
				if (tempBullet.lightTemp != null)
				{
					// Looks up LightFancy by name. A light without that child would throw here,
					// because there is no try block.
					tempBullet.lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = true;
				}
				if (tempBullet.lightReal != null)
				{
					tempBullet.lightReal.gameObject.SetActive(true);
				}
				if (tempBullet.particles != null)
				{
					tempBullet.particles.gameObject.SetActive(true);
				}
			}
			else
			{
				tempBullet.spr.GetComponent<MeshRenderer>().enabled = false;
				if (tempBullet.lightTemp != null)
				{
					tempBullet.lightTemp.tr.Find("LightFancy").GetComponent<MeshRenderer>().enabled = false;
				}
				if (tempBullet.lightReal != null)
				{
					tempBullet.lightReal.gameObject.SetActive(false);
				}
				if (tempBullet.particles != null)
				{
					tempBullet.particles.gameObject.SetActive(false);
				}
			}
		}

		return tempBullet;
	}

	public Explosion SpawnExplosion(PlayfieldObject sourceObject, Vector3 explosionPos, string explosionType)
	{
		// The short overloads default to no immediate hit, network id -1, no multiplayer hit and
		// no forced client spawn.
		return SpawnExplosion(sourceObject, explosionPos, explosionType, false, -1, false, false);
	}

	public Explosion SpawnExplosion(PlayfieldObject sourceObject, Vector3 explosionPos, string explosionType, bool immediateHit)
	{
		return SpawnExplosion(sourceObject, explosionPos, explosionType, immediateHit, -1, false, false);
	}

	public Explosion SpawnExplosion(PlayfieldObject sourceObject, Vector3 explosionPos, string explosionType, bool immediateHit, bool hitMultPlayer)
	{
		return SpawnExplosion(sourceObject, explosionPos, explosionType, immediateHit, -1, hitMultPlayer, false);
	}

	public Explosion SpawnExplosion(PlayfieldObject sourceObject, Vector3 explosionPos, string explosionType, bool immediateHit, int explosionNetID, bool hitMultPlayer)
	{
		return SpawnExplosion(sourceObject, explosionPos, explosionType, immediateHit, explosionNetID, hitMultPlayer, false);
	}

	/// <summary>
	/// Every explosion goes through this overload.
	/// </summary>
	public Explosion SpawnExplosion(PlayfieldObject sourceObject, Vector3 explosionPos, string explosionType, bool immediateHit, int explosionNetID, bool hitMultPlayer, bool mustSpawnOnClients)
	{
		// Keeps the x and y of the requested position and fixes z at -0.8, whatever z the caller
		// passed.
		Vector3 pos = new Vector3(explosionPos.x, explosionPos.y, -0.8f);
		Explosion sp = explosionPrefab.Spawn(pos);
		sp.explosionType = explosionType;
		sp.immediateHit = immediateHit;
		sp.tr.parent = explosionTransform;
		// The explosion's agent comes from FindSourceAgent rather than from sourceObject directly.
		sp.agent = FindSourceAgent(sourceObject);
		sp.explosionNetID = explosionNetID;
		sp.mustSpawnOnClients = mustSpawnOnClients;

		// This only ever sets the flag to true; a false argument leaves mustHitOnServer as it was.
		if (hitMultPlayer)
		{
			sp.mustHitOnServer = true;
		}

		gc.alienFX.ExplosionHit(null);
		// Shake strength 0.5 and 40 are applied around the explosion's position. The shake is
		// triggered before SetupExplosion runs.
		gc.ScreenShake(0.5f, 40f, sp.tr.position, null);
		// Called last, so it sees every field assigned above.
		sp.SetupExplosion();
		
		return sp;
	}

	public Fire SpawnFire(PlayfieldObject sourceObject, GameObject burningObject)
	{
		// Burning an object passes noObject false with a zero position. The position-only
		// overloads pass a null object with noObject true.
		return SpawnFire(sourceObject, burningObject, Vector3.zero, false, false, -1, false, false);
	}

	public Fire SpawnFire(PlayfieldObject sourceObject, Vector3 firePos)
	{
		return SpawnFire(sourceObject, null, firePos, true, false, -1, false, false);
	}

	public Fire SpawnFire(PlayfieldObject sourceObject, Vector3 firePos, bool oilFire)
	{
		return SpawnFire(sourceObject, null, firePos, true, false, -1, oilFire, false);
	}

	public Fire SpawnFire(PlayfieldObject sourceObject, Vector3 firePos, bool oilFire, bool neverGoOut)
	{
		return SpawnFire(sourceObject, null, firePos, true, false, -1, oilFire, neverGoOut);
	}

	public Fire SpawnFire(PlayfieldObject sourceObject, GameObject burningObject, Vector3 firePos, bool noObject)
	{
		return SpawnFire(sourceObject, burningObject, firePos, noObject, false, -1, false, false);
	}

	/// <summary>
	/// Every overload passes -1 as the network id, and all but this one pass false for
	/// spawnOnClients. The oil-fire and never-go-out flags stay false unless given.
	/// </summary>
	public Fire SpawnFire(PlayfieldObject sourceObject, GameObject burningObject, Vector3 firePos, bool noObject, bool spawnOnClients)
	{
		return SpawnFire(sourceObject, burningObject, firePos, noObject, spawnOnClients, -1, false, false);
	}
}
