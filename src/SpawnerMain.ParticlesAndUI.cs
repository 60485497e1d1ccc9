/*
 * Creates visual effects and overlays for the scene. A string key selects one of many particle
 * prefabs, or a UI animation state. The chosen prefab is spawned at a fixed depth, then given a
 * parent and a scale that follows the game controller's settings. It also decides whether a world
 * point is visible to any active player camera, and it gives a shorter overload for spawning
 * status text. Shared state is read from `gc`: the blood toggle, the scaled-down flag, the coop,
 * four-player and split-screen modes, and the player agents.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public partial class SpawnerMain : MonoBehaviour {

	/// <summary>
	/// Matches `effectType` against a fixed list of keys with plain string equality, so case and
	/// spelling must match exactly. It returns the spawned object, or null when the key is null,
	/// matches no branch, or names a blood effect while blood is off. Callers that use the result
	/// must check it for null.
	/// </summary>
	public GameObject SpawnParticleEffect (string effectType, Vector3 particleEffectPos, float angle, Transform myParent) {
		// Stays null unless a branch below spawns something, and that null is the value returned
		// for every skipped case.
		GameObject particleEffectToSpawn = null;
		if (effectType != null) {
			if (effectType == "AirParticles") {
				// The input z is thrown away. Every effect is placed at z = -8, whatever depth the
				// caller passes in; only x and y are kept.
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				// Spawned with no rotation, so `angle` has no effect for this key.
				particleEffectToSpawn = particleAirParticlesPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "BloodExplosion") {
				// Blood effects are spawned only when `gc.bloodEnabled` is set. Otherwise nothing
				// is spawned, the method returns null, and the parenting and scaling below are
				// skipped.
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodExplosionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
				}
			} else if (effectType == "BloodExplosionGhost") {
				// Unlike the other blood keys, this ghost variant does not check the blood toggle,
				// so it spawns even with blood off.
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBloodExplosionGhostPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "BloodHit") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					// The hit effects turn by `angle` degrees about the z axis. For example, an
					// angle of 90 turns the prefab a quarter turn counter-clockwise in the 2D
					// plane.
					particleEffectToSpawn = particleBloodHitPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodHitMed") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodHitMedPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodHitLarge") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodHitLargePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodHitYellow") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodHitYellowPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodHitYellowMed") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodHitYellowMedPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodHitYellowLarge") {
				if (gc.bloodEnabled) {
					Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
					particleEffectToSpawn = particleBloodHitYellowLargePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
				}
			} else if (effectType == "BloodTrail") {
				// The blood trail also skips the `gc.bloodEnabled` check and always spawns, unlike
				// the blood hit keys above.
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBloodTrailPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHit") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				// The bullet hit and bullet trail keys all use `angle`, so the caller can pass the
				// direction of the shot.
				particleEffectToSpawn = particleBulletHitPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHitTranquilizer") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletHitTranquilizerPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHitTaser") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletHitTaserPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHitShrinkRay") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletHitShrinkRayPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHitFreezeRay") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletHitFreezeRayPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletHitZombieSpit") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletHitZombieSpitPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrail") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailTranquilizer") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailTranquilizerPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailTaser") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailTaserPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailShrinkRay") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailShrinkRayPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailFreezeRay") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailFreezeRayPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailZombieSpit") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailZombieSpitPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailGhostBlaster") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailGhostBlasterPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "BulletTrailClear") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleBulletTrailClearPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "Electrocution") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleElectrocutionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "Explosion") {
				// The explosion keys use a zero rotation, so any `angle` passed in is ignored.
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ExplosionBig") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionBigPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ExplosionHuge") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionHugePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ExplosionRidiculous") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionRidiculousPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ExplosionEMP") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionEMPPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ExplosionDizzy") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleExplosionDizzyPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Fire") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleFirePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "FireBarrel") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleFireBarrelPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "FireExtinguisher") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleFireExtinguisherPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Flamethrower") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleFlamethrowerPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Gas") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleGasPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "LeafBlower") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleLeafBlowerPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ResearchGun") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleResearchGunPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "MeleeTrail") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				// Among the non-bullet keys, only MeleeTrail and Electrocution apply `angle`; the
				// rest below spawn unrotated.
				particleEffectToSpawn = particleMeleeTrailPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, angle));
			} else if (effectType == "MusicNotes") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleMusicNotesPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ObjectDestroyed") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleObjectDestroyedPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "ObjectDestroyedSmoke") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleObjectDestroyedSmokePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeamPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam2") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeam2Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam3") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeam3Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam4") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeam4Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam5") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeam5Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SecurityCamBeam6") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSecurityCamBeam6Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SlimeExplosion") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSlimeExplosionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "OozeExplosion") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleOozeExplosionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "WaterSpray") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleWaterSprayPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "WaterExplosion") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleWaterExplosionPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Smoke") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSmokePrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "SmokePuffs") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSmokePuffsPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Hack") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleHackPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Hack2") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleHack2Prefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "Spawn") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleSpawnPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			} else if (effectType == "WallDestroyed") {
				Vector3 spawnPos = new Vector3 (particleEffectPos.x, particleEffectPos.y, -8f);
				particleEffectToSpawn = particleWallDestroyedPrefab.Spawn (spawnPos, Quaternion.Euler (0f, 0f, 0f));
			}
		}
		// Parenting and scaling happen only when something was spawned, so a null result returns
		// without touching any transform.
		if (particleEffectToSpawn != null) {
			if (myParent == null) {
				// With no parent given, the effect is placed under the shared
				// `particleEffectTransform` container.
				particleEffectToSpawn.transform.parent = particleEffectTransform;
			} else {
				// With a parent, the effect follows that transform. The `ParticleEffect` component
				// is flagged with `hasParent` so it can tell it is attached, and the code expects
				// the prefab to carry that component.
				ParticleEffect pEffect = particleEffectToSpawn.GetComponent<ParticleEffect> ();
				pEffect.hasParent = true;
				particleEffectToSpawn.transform.parent = myParent;
			}
			// Local scale is reset after parenting. Assigning `transform.parent` keeps the world
			// scale by changing local scale, so without this reset the effect would take on a
			// scale that depends on the parent.
			particleEffectToSpawn.transform.localScale = Vector3.one;
			if (gc.scaledDown) {
				// In scaled-down mode x and y become 0.666 while z stays 1. For example, an effect
				// that is one unit wide becomes about two thirds of a unit wide.
				particleEffectToSpawn.transform.localScale = new Vector3 (0.666f, 0.666f, 1f);
			}
		}
		return particleEffectToSpawn;
	}

	/// <summary>
	/// Spawns a UI animation instance, sets its sprite and speed for known types, and plays the
	/// animator state named `animType`. `myMainGUI` is not used by the code here.
	/// </summary>
	public UIAnim SpawnUIAnim (string animType, Vector3 animPos, Sprite mySprite, MainGUI myMainGUI) {
		// The input z is replaced by 1, so only x and y come from `animPos`.
		Vector3 spawnPos = new Vector3 (animPos.x, animPos.y, 1f);
		UIAnim uiAnimToSpawn = uiAnimPrefab.Spawn (spawnPos);
		// The `hasSetParent` flag makes the instance join `UIAnimTransform` only the first time it
		// is seen. An instance that comes back already flagged keeps the parent it has.
		if (!uiAnimToSpawn.hasSetParent) {
			uiAnimToSpawn.tr.SetParent (UIAnimTransform);
			uiAnimToSpawn.hasSetParent = true;
		}
		if (animType != null) {
			if (animType == "UseItem") {
				// UseItem shows the sprite passed in and plays at four times normal speed.
				uiAnimToSpawn.image.sprite = mySprite;
				uiAnimToSpawn.animator.speed = 4f;
			} else if (animType == "EquipItem") {
				// EquipItem clears the sprite and plays at five times speed. Any other type leaves
				// the sprite and animator speed as they already were on the instance.
				uiAnimToSpawn.image.sprite = null;
				uiAnimToSpawn.animator.speed = 5f;
			}
		}
		// The animator state to play is the `animType` string itself, so every type used must
		// exist as a state name in the animator.
		uiAnimToSpawn.animator.Play (animType);
		return uiAnimToSpawn;
	}

	/// <summary>
	/// Returns true as soon as any active player's camera can see `pos`, and false if none can. Two
	/// different tests are used, chosen by the game mode.
	/// </summary>
	public bool PositionOnCamera (Vector2 pos) {
		// Single-player (neither coop nor four-player) or split-screen uses a fixed-size box
		// around each camera's position. Other multiplayer layouts use each camera's viewport
		// projection instead.
		if ((!gc.coopMode && !gc.fourPlayerMode) || gc.splitScreen) {
			// These are half-extents in world units. The point counts as visible when the camera
			// centre is strictly within 13 units of it horizontally and 8 vertically. For example,
			// a camera at (0,0) sees (12,7) but not (13,0), because 0 > 13 - 13 is false.
			float mainCamWidth = 13f;
			float mainCamHeight = 8f;
			Vector2 p1Cam = gc.playerAgent.agentCamera.curPosition;
			if (p1Cam.x > pos.x - mainCamWidth && p1Cam.x < pos.x + mainCamWidth && p1Cam.y > pos.y - mainCamHeight && p1Cam.y < pos.y + mainCamHeight) {
				return true;
			}
			// In this branch, coop or four-player can only be true when split-screen is on. Then
			// the second player's camera is checked with the same box.
			if (gc.coopMode || gc.fourPlayerMode) {
				Vector2 p2Cam = gc.playerAgent2.agentCamera.curPosition;
				if (p2Cam.x > pos.x - mainCamWidth && p2Cam.x < pos.x + mainCamWidth && p2Cam.y > pos.y - mainCamHeight && p2Cam.y < pos.y + mainCamHeight) {
					return true;
				}
				// Four-player mode adds the third camera. The fourth is checked only when the
				// session is not flagged `threePlayer`, since that agent is not in use then.
				if (gc.fourPlayerMode) {
					Vector2 p3Cam = gc.playerAgent3.agentCamera.curPosition;
					if (p3Cam.x > pos.x - mainCamWidth && p3Cam.x < pos.x + mainCamWidth && p3Cam.y > pos.y - mainCamHeight && p3Cam.y < pos.y + mainCamHeight) {
						return true;
					}
					if (!gc.sessionDataBig.threePlayer) {
						Vector2 p4Cam = gc.playerAgent4.agentCamera.curPosition;
						if (p4Cam.x > pos.x - mainCamWidth && p4Cam.x < pos.x + mainCamWidth && p4Cam.y > pos.y - mainCamHeight && p4Cam.y < pos.y + mainCamHeight) {
							return true;
						}
					}
				}
			}
		} else {
			// `WorldToViewportPoint` maps the visible area to 0..1 on each axis. A margin of 0.1
			// past each edge still counts as visible, so a point at x = 1.05 passes but one at x =
			// 1.1 does not, because the test is strict.
			Vector2 p1ViewPos = gc.playerAgent.agentCamera.originalCamera.WorldToViewportPoint(pos);
			if (p1ViewPos.x > -0.1f && p1ViewPos.x < 1.1f && p1ViewPos.y > -0.1f && p1ViewPos.y < 1.1f) {
				return true;
			}
			// The second camera is checked in coop or four-player mode. Four-player mode adds the
			// third camera, and the fourth unless `threePlayer` is set, matching the order used in
			// the box test above.
			if (gc.coopMode || gc.fourPlayerMode) {
				Vector2 p2ViewPos = gc.playerAgent2.agentCamera.originalCamera.WorldToViewportPoint(pos);
				if (p2ViewPos.x > -0.1f && p2ViewPos.x < 1.1f && p2ViewPos.y > -0.1f && p2ViewPos.y < 1.1f) {
					return true;
				}
				if (gc.fourPlayerMode) {
					Vector2 p3ViewPos = gc.playerAgent3.agentCamera.originalCamera.WorldToViewportPoint(pos);
					if (p3ViewPos.x > -0.1f && p3ViewPos.x < 1.1f && p3ViewPos.y > -0.1f && p3ViewPos.y < 1.1f) {
						return true;
					}
					if (!gc.sessionDataBig.threePlayer) {
						Vector2 p4ViewPos = gc.playerAgent4.agentCamera.originalCamera.WorldToViewportPoint(pos);
						if (p4ViewPos.x > -0.1f && p4ViewPos.x < 1.1f && p4ViewPos.y > -0.1f && p4ViewPos.y < 1.1f) {
							return true;
						}
					}
				}
			}
		}
		// Reached only when every checked camera has failed its test.
		return false;
	}

	/// <summary>
	/// Convenience overload for status text that carries no network identity. It passes
	/// `NetworkInstanceId.Invalid` to the overload that takes a network id and returns that call's
	/// result.
	/// </summary>
	public StatusText SpawnStatusText (PlayfieldObject myPlayfieldObject, string textType, string myText) {
		return SpawnStatusText (myPlayfieldObject, textType, myText, NetworkInstanceId.Invalid);
	}

}
