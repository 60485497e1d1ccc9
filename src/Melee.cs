/*
 * Runs an agent's melee swings and throws and keeps the held-weapon sprites in step with what the
 * agent has equipped. An attack request stores its target, goes through CheckAttack's input,
 * cooldown and item-type checks, and then Attack(bool) picks the item, calls ShowMelee to turn on
 * the swing renderers, aims the container, lunges the agent and sets the hitbox and animation for
 * that weapon. MeleeLateUpdate runs after the agent's sprites update and handles depth ordering
 * and the held-item sprites for both hands, and HideMelee turns the swing visuals back off. Public
 * flags such as attackAnimPlaying, canAttackAgain, throwing and refreshWeapon carry state between
 * these calls. Awake must resolve the hierarchy references before Start or any attack uses them.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using UnityEngine.Networking;
using UnityEngine.AI;
using UnityEngine.Rendering;
using tk2dRuntime.TileMap;

/// <summary>
/// Sits five transforms below its Agent and two below the animated melee container. Every renderer,
/// sprite and transform it needs is found by fixed child and parent positions in Awake, so moving
/// objects in the prefab breaks those lookups.
/// </summary>
public class Melee : PlayfieldObject {
	public int defaultDamage = 10;
	public string meleeType;
	public InvItem invItem;
	public Agent agent;
	public bool canDamage;
	public PlayfieldObject attackObject;
	public int meleeState = 0;
	public BoxCollider2D boxCollider2D;
	public Movement movement;
	public MeshRenderer meshRendererMelee;
	public MeshRenderer meshRendererMeleeH;
	public MeshRenderer meshRendererArm1;
	public MeshRenderer meshRendererArm2;
	public tk2dSprite meleeSprite;
	public tk2dSprite arm1Sprite;
	public tk2dSprite arm2Sprite;

	public Renderer meleeSpriteRenderer;
	public Renderer arm1SpriteRenderer;
	public Renderer arm2SpriteRenderer;
	public Renderer realArm1;
	public Renderer realArm2;

	public Material meleeOff;
	public Material arm1Off;
	public Material arm2Off;
	public Material meleeLightUp;
	public Material arm1LightUp;
	public Material arm2LightUp;
	public Transform meleeTr;
	public Transform arm1Tr;
	public Transform arm2Tr;
	public Animator meleeContainerAnim;
	public Transform meleeContainerTr;
	public Transform meleeContainer2Tr;
	public Movement meleeContainerMovement;
	/// <summary>
	/// Set to 100 by ShowMelee and to 0 by HideMelee and RevertAllVars.
	/// </summary>
	public float visibleTime = 0f;
	/// <summary>
	/// The item whose sprite the current swing shows; null once the melee is hidden.
	/// </summary>
	public InvItem visibleMelee;
	public MeleeHitbox meleeHitbox;
	/// <summary>
	/// Aim point for remote or client-side agents when attackObject is null; Attack and Throw
	/// rotate the container toward it.
	/// </summary>
	public Vector3 attackPosition;
	public List<Vector2> attackPositionList;
	/// <summary>
	/// Applied to the melee container at the start of every Attack. Awake and RevertAllVars both
	/// reset it to 1.3.
	/// </summary>
	public Vector3 meleeScale;
	/// <summary>
	/// Scale given to the off-hand held sprite for thrown weapons other than TossItem, which uses
	/// Vector3.one instead.
	/// </summary>
	public Vector3 heldItemScale;
	/// <summary>
	/// Extra factor for agents whose sprite x-scale is between 0.65 and 0.67. It multiplies the
	/// container scale and the held-item scale.
	/// </summary>
	public Vector3 diminutiveScale;

	/// <summary>
	/// Gate that CheckAttack reads through agent.melee. Attack and Throw clear it, and Start and
	/// RevertAllVars set it again.
	/// </summary>
	public bool canAttackAgain = true;
	/// <summary>
	/// Set by CheckAttack when a request arrives while attackAnimPlaying is true, so the request is
	/// queued and does not restart the swing.
	/// </summary>
	public bool didAttackAgain = false;
	/// <summary>
	/// Records whether the queued follow-up attack was a special-ability attack.
	/// </summary>
	public bool didAttackAgainSpecial = false;
	public bool canMove = true;
	/// <summary>
	/// True from Throw until HideMelee. ShowMelee reads it to skip the "Clear" sprite path and the
	/// weapon sprite for throws.
	/// </summary>
	public bool throwing = false;
	public bool depletedDuringThisAttack = false;
	public bool successfullyBackstabbed = false;
	public bool successfullySleepKilled = false;
	/// <summary>
	/// Set during Attack when the backstab checks pass. It swaps trail weapons to the knife
	/// animation, and HideMelee and RevertAllVars clear it.
	/// </summary>
	public bool mustDoBackstab = false;

	public GameObject particles;
	public GameObject hitParticles;
	public Transform hitParticlesTr;
	public bool twoHandSwing = false;
	public bool fakeHitAgent;
	/// <summary>
	/// RevertAllVars replaces this list and recentFakeHitObjectTimers together.
	/// </summary>
	public List<GameObject> recentFakeHitObjects = new List<GameObject>();
	public List<float> recentFakeHitObjectTimers = new List<float>();

	public Transform meleeHelperTr;

	/// <summary>
	/// When true, Attack uses the charge rotation and 400-unit lunges and slows the animation.
	/// CheckAttack then accepts non-melee items, and ShowMelee hides thrown or projectile sprites.
	/// </summary>
	public bool specialLunge = false;
	/// <summary>
	/// Set by ShowMelee. While it is true, CheckAttack queues requests and MeleeLateUpdate stops
	/// drawing the idle held weapon.
	/// </summary>
	public bool attackAnimPlaying = false;
	/// <summary>
	/// Set by ShowMelee so the next MeleeLateUpdate runs its held-item block even for the fist.
	/// That pass clears it at its end.
	/// </summary>
	public bool refreshWeapon = false;

	/// <summary>
	/// Gives attackPositionList a value before any RevertAllVars call replaces it.
	/// </summary>
	public Melee (){
		attackPositionList = new List<Vector2> ();
	}

	/// <summary>
	/// Returns the component to its idle state by clearing every attack flag and target and
	/// restoring the default scales. It needs agent and the arm sprites already resolved by Awake,
	/// because it recolours the arms and hides the renderers.
	/// </summary>
	public void RevertAllVars (){
		canDamage = false;

		attackObject = null;
		attackPosition = Vector3.zero;
		attackPositionList = new List<Vector2> ();
		meleeState = 0;
		visibleTime = 0f;
		visibleMelee = null;

		canAttackAgain = true;
		didAttackAgain = false;
		didAttackAgainSpecial = false;
		canMove = true;
		throwing = false;
		depletedDuringThisAttack = false;
		successfullyBackstabbed = false;
		successfullySleepKilled = false;
		mustDoBackstab = false;
		twoHandSwing = false;

		heldItemScale = new Vector3 (0.7f, 0.7f, 1);
		diminutiveScale = new Vector3 (1.5f, 1.5f, 1f);
		meleeScale = new Vector3 (1.3f, 1.3f, 1);
		fakeHitAgent = false;

		recentFakeHitObjects = new List<GameObject> ();
		recentFakeHitObjectTimers = new List<float> ();

		// The arm sprites take the agent's skin colour, so they match the body arms they stand in
		// for during a swing.
		arm1Sprite.color = agent.agentHitboxScript.skinColor;
		arm2Sprite.color = agent.agentHitboxScript.skinColor;
		specialLunge = false;
		attackAnimPlaying = false;
		refreshWeapon = false;
		// HideMelee also re-enables the body arms, disables the animator and may change the
		// agent's collision mode.
		HideMelee ();
		agent.agentHitboxScript.heldItem.GetComponent<Renderer> ().enabled = false;
		agent.agentHitboxScript.heldItem2.GetComponent<Renderer> ().enabled = false;
	}
	/// <summary>
	/// Resolves every reference by position in the hierarchy. Missing children or parents throw
	/// here and leave later methods without their references.
	/// </summary>
	protected override void Awake () {
		base.Awake();
		// The owning Agent is exactly five parents up.
		agent = transform.parent.transform.parent.transform.parent.transform.parent.transform.parent.GetComponent<Agent>();
		movement = GetComponent<Movement> ();
		boxCollider2D = GetComponentInChildren<BoxCollider2D> ();
		// Child 0 is arm1 and child 1 is arm2. The weapon sprite is child 0 of arm1, and the "H"
		// renderer is the weapon sprite's own first child.
		meshRendererArm1 = transform.GetChild (0).GetComponent<MeshRenderer> ();
		meshRendererArm2 = transform.GetChild (1).GetComponent<MeshRenderer> ();
		// The agent's visible body arms come from the AgentHitbox on the agent's first grandchild.
		// They are hidden while the swing arms are shown.
		realArm1 = agent.transform.GetChild (0).GetChild (0).GetComponent<AgentHitbox> ().arm1.GetComponent<Renderer> ();
		realArm2 = agent.transform.GetChild (0).GetChild (0).GetComponent<AgentHitbox> ().arm2.GetComponent<Renderer> ();
		meshRendererMelee = meshRendererArm1.transform.GetChild (0).GetComponent<MeshRenderer> ();
		meshRendererMeleeH = meshRendererMelee.transform.GetChild (0).GetComponent<MeshRenderer> ();
		arm1Sprite = transform.GetChild (0).GetComponent<tk2dSprite> ();
		arm2Sprite = transform.GetChild (1).GetComponent<tk2dSprite> ();
		meleeSprite = arm1Sprite.transform.GetChild (0).GetComponent<tk2dSprite> ();
		arm1SpriteRenderer = arm1Sprite.GetComponent<Renderer> ();
		arm2SpriteRenderer = arm2Sprite.GetComponent<Renderer> ();
		meleeSpriteRenderer = meleeSprite.GetComponent<Renderer> ();
		meleeTr = meleeSprite.transform;
		arm1Tr = arm1Sprite.transform;
		arm2Tr = arm2Sprite.transform;
		// The Animator, Movement and helper all belong to the container two parents up, which is
		// the transform that gets rotated to aim each attack.
		meleeContainerAnim = transform.parent.transform.parent.GetComponent<Animator>();
		meleeContainerTr = transform.parent.transform.parent.transform;
		meleeContainer2Tr = transform.parent.transform;
		meleeContainerMovement = transform.parent.transform.parent.GetComponent<Movement>();
		meleeHelperTr = transform.parent.transform.parent.transform.GetChild (0).transform;
		meleeHitbox = GetComponentInChildren<MeleeHitbox> ();
		// The child named HitParticles must exist under arm1, or the .gameObject access throws.
		hitParticles = arm1Sprite.transform.Find("HitParticles").gameObject;
		hitParticlesTr = hitParticles.transform;
		heldItemScale = new Vector3 (0.7f, 0.7f, 1);
		diminutiveScale = new Vector3 (1.5f, 1.5f, 1f);
		meleeScale = new Vector3 (1.3f, 1.3f, 1);
		NetworkobjectName = "Melee";
		playfieldObjectType = "Melee";
		// The container animator stays off until ShowMelee enables it, and HideMelee turns it off
		// again.
		meleeContainerAnim.enabled = false;
		// Registers this object as the PlayfieldObject's melee so code working through the base
		// type can tell it is a melee object.
		playfieldObjectMelee = this;
		isMelee = true;
	}

	/// <summary>
	/// Runs after Awake, so agent is set and its GUI references can be copied for CheckAttack.
	/// </summary>
	void Start(){
		canAttackAgain = true;
		mainGUI = agent.mainGUI;
		worldSpaceGUI = agent.worldSpaceGUI;
		arm1Sprite.color = agent.agentHitboxScript.skinColor;
		arm2Sprite.color = agent.agentHitboxScript.skinColor;
		HideMelee ();
		agent.agentHitboxScript.heldItem.GetComponent<Renderer> ().enabled = false;
		agent.agentHitboxScript.heldItem2.GetComponent<Renderer> ().enabled = false;
		canMove = true;
		// Only the first Melee to start sets up the shared materials on gc.spawnerMain, and the
		// setMeleeMaterials flag stops later instances from repeating it. The Off entries are the
		// same Material objects as agentsMaterial and itemsMaterial, so setting their shader
		// changes those materials as well. The LightUp entries are Instantiate copies, so only the
		// copies get lightUpShader.
		if(!gc.spawnerMain.setMeleeMaterials){
			gc.spawnerMain.setMeleeMaterials = true;
			gc.spawnerMain.meleeArm1Off = gc.spawnerMain.agentsMaterial;
			gc.spawnerMain.meleeArm2Off = gc.spawnerMain.agentsMaterial;
			gc.spawnerMain.meleeOff = gc.spawnerMain.itemsMaterial;
			gc.spawnerMain.meleeArm1Off.shader = agent.defaultShader;
			gc.spawnerMain.meleeArm2Off.shader = agent.defaultShader;
			gc.spawnerMain.meleeOff.shader = agent.defaultShader;
			gc.spawnerMain.meleeArm1LightUp = Instantiate(gc.spawnerMain.meleeArm1Off) as Material;
			gc.spawnerMain.meleeArm1LightUp.shader = gc.lightUpShader;
			gc.spawnerMain.meleeArm2LightUp = Instantiate(gc.spawnerMain.meleeArm2Off) as Material;
			gc.spawnerMain.meleeArm2LightUp.shader = gc.lightUpShader;
			gc.spawnerMain.meleeLightUp = Instantiate(gc.spawnerMain.meleeOff) as Material;
			gc.spawnerMain.meleeLightUp.shader = gc.lightUpShader;
		}
		// Every instance caches the same shared materials.
		arm1Off = gc.spawnerMain.meleeArm1Off;
		arm2Off = gc.spawnerMain.meleeArm2Off;
		meleeOff = gc.spawnerMain.meleeOff;
		arm1LightUp = gc.spawnerMain.meleeArm1LightUp;
		arm2LightUp = gc.spawnerMain.meleeArm2LightUp;
		meleeLightUp = gc.spawnerMain.meleeLightUp;
	}

	/// <summary>
	/// CheckAttack refuses to attack while agent.weaponCooldown is above 0. Most weapons pass 1
	/// here, and the Duster passes 0.
	/// </summary>
	public void SetWeaponCooldown (float cooldownTime){
		//Just set the Agent's weaponCooldown
		agent.weaponCooldown = cooldownTime;
	}

	/// <summary>
	/// The target is stored before the checks run. With a non-melee item and no specialLunge,
	/// CheckAttack does nothing and the stored target is only kept.
	/// </summary>
	public void Attack (PlayfieldObject myAttackObject){
		attackObject = myAttackObject;
		CheckAttack (false);
	}

	public void AttackSpecial (PlayfieldObject myAttackObject){
		attackObject = myAttackObject;
		CheckAttack (true);
	}

	/// <summary>
	/// A plain throw, with no last-item flag and no specific item.
	/// </summary>
	public void Throw (){
		Throw (false, null);
	}

	/// <summary>
	/// throwing is set before ShowMelee. With a thrown weapon, ShowMelee then skips the "Clear"
	/// sprite and lands in its fist path, which hides the weapon sprite, so only the arms animate.
	/// </summary>
	public void Throw (bool noMoreLeft, InvItem myItem){
		throwing = true;
		ShowMelee (false);
		canAttackAgain = false;
		didAttackAgain = false;
		// A visible gun is hidden so it does not show alongside the throwing arm.
		if(agent.gun.visibleGun != null){
			agent.gun.HideGun ();
		}
		realArm2.enabled = false;
		// Three aiming cases: a local player in control aims by input, a remote player or a
		// non-server copy aims at the stored target, and any other agent aims at agent.opponent.
		if(agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer){
			agent.agentSpriteContainer.rotation = Quaternion.identity;
			agent.agentSpriteTransform.rotation = Quaternion.identity;
			// With keyboard and no trackpad the throw follows the mouse. Otherwise it uses the
			// target's rotation plus 90 degrees, or the gamepad angle when AttackTowardTarget is
			// false.
			if(agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode){
				//Throw toward the mouse
				meleeContainerMovement.RotateToMouseTrOffset(agent.agentCamera.actualCamera);
			}else{
				if(agent.mainGUI.invInterface.thrownItem == null){
					//Throw toward Target
					if (agent.target.AttackTowardTarget ()) {
						meleeContainerTr.rotation = Quaternion.Euler (0, 0, agent.target.transform.eulerAngles.z + 90);
					} else {
						meleeContainerTr.rotation = Quaternion.Euler (0, 0, agent.gun.FindWeaponAngleGamepad());
					}
				}else{
					//Throw toward Thrown Item
					meleeContainerMovement.RotateToObjectTr(agent.target.gameObject);
					agent.mainGUI.invInterface.HideThrownItem ();
				}
			}
			// The local player passes a null target. Afterwards the agent's body turns to the
			// container's final angle.
			agent.objectMult.ThrowItem (null, noMoreLeft, myItem);
			agent.movement.RotateToAngle (meleeContainerTr.eulerAngles.z);
		}else if(agent.isPlayer > 0 && !agent.outOfControl && !agent.localPlayer || !gc.serverPlayer && !agent.localPlayer){
			if(attackObject != null){
				meleeContainerMovement.RotateToObjectTr(attackObject.gameObject);
				agent.tr.eulerAngles = meleeContainerTr.eulerAngles;
			}else{
				meleeContainerMovement.RotateToPositionTr(attackPosition);
				agent.tr.eulerAngles = meleeContainerTr.eulerAngles;
			}
		}else{
			agent.agentSpriteContainer.rotation = Quaternion.identity;
			agent.agentSpriteTransform.rotation = Quaternion.identity;
			meleeContainerMovement.RotateToObjectTr (agent.opponent.gameObject);
			movement.RotateToObjectTr (agent.opponent.gameObject);
			agent.objectMult.ThrowItem (agent.opponent, noMoreLeft, myItem);
		}
		// Throws share the punch clip at speed 5, restarted from time 0, with a 1-second cooldown.
		SetWeaponCooldown (1);
		meleeContainerAnim.speed = 5;
		meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
		gc.audioHandler.Play (agent, "ThrowItem");
		agent.statusEffects.ExitBox (false);
		agent.statusEffects.RemoveInvisibleLimited ();
	}

	/// <summary>
	/// Runs one swing in stages: pick the item, show it, aim, set the lunge distances, check for a
	/// backstab, apply per-weapon settings, then apply the trail and speed modifiers. Most stages
	/// are wrapped in try/catch and only log, so a failing stage does not stop the ones after it.
	/// </summary>
	public void Attack (bool specialAbility){
		bool showMelee = false;
		InvItem weaponToAttackWith = null;

		try{
			agent.statusEffects.ExitBox(false);
		}catch{
			Debug.LogError ("Attack Error 1 " + agent);
		}
		// specialLunge is read once here, and that snapshot decides the charge behaviour for the
		// rest of the swing.
		bool usingSpecialAbilityToCharge = false;
		if(specialLunge){
			usingSpecialAbilityToCharge = true;
		}
		try{
			
			if(specialAbility){
				weaponToAttackWith = agent.inventory.equippedSpecialAbility;
			}else{
				weaponToAttackWith = agent.inventory.equippedWeapon;
			}
		}catch{
			Debug.LogError ("Attack Error 2 " + agent + " - " + agent.inventory);
		}

		// A missing item falls back to the fist. For normal attacks the fist also becomes the
		// equipped weapon.
		if(weaponToAttackWith == null){
			Debug.LogError ("Attack Error 3 " + agent);
			weaponToAttackWith = agent.inventory.fist;
			if(!specialAbility){
				agent.inventory.equippedWeapon = weaponToAttackWith;
			}
		}
		// A swing happens when the item has a count, is a special ability, or is the fist. For
		// example, a player's melee item with invItemCount 0 only triggers ChooseWeapon and no
		// swing. For a non-player it does nothing at all.
		if (weaponToAttackWith.invItemCount > 0 || specialAbility || (weaponToAttackWith.invItemName == "Fist")) {
			showMelee = true;
		}else if(agent.isPlayer > 0){
			agent.inventory.ChooseWeapon ();
			Debug.Log ("Melee Broken");
		}

		if (showMelee) {
			try{
				ShowMelee (specialAbility);
			}catch{
				Debug.LogError ("Attack Error 4 " + agent + " - " + specialAbility);
			}
			// invItem remembers which item swung. MeleeLateUpdate compares it with the
			// special-ability slot.
			if(specialAbility){
				invItem = agent.inventory.equippedSpecialAbility;
			}else{
				invItem = agent.inventory.equippedWeapon;
			}
			canAttackAgain = false;
			didAttackAgain = false;

			// aimObject is only filled in the local-player branch, so the backstab check below
			// only applies to local players.
			PlayfieldObject aimObject = null;
			if(agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer){
				try{
					agent.agentSpriteContainer.rotation = Quaternion.identity;
					agent.agentSpriteTransform.rotation = Quaternion.identity;
					aimObject = agent.movement.FindAimTarget();
					// A special attack prefers statusEffects.specialAttackAimObject, unless that
					// object is the agent itself.
					if(specialAbility && agent.statusEffects.specialAttackAimObject != agent){
						aimObject = agent.statusEffects.specialAttackAimObject;
					}
					if (agent.controllerType == "Keyboard" && !gc.sessionDataBig.trackpadMode) {
						//Attack toward my cursor
						if(aimObject != null){
							meleeContainerMovement.RotateToObjectTr(aimObject.gameObject);
						}else{
							meleeContainerMovement.RotateToMouseTrOffset(agent.agentCamera.actualCamera);
						}
					} else {
						if(agent.target.AttackTowardTarget ()){
							//Attack toward my target
							if(aimObject != null){
								meleeContainerMovement.RotateToObjectTr(aimObject.gameObject);
							}else{
								meleeContainerTr.rotation = Quaternion.Euler (0, 0, agent.target.transform.eulerAngles.z + 90);
							}
						}else{
							if(aimObject != null){
								meleeContainerMovement.RotateToObjectTr(aimObject.gameObject);
							}else{
								meleeContainerTr.rotation = Quaternion.Euler (0, 0, agent.gun.FindWeaponAngleGamepad());
							}
						}
					}

					// The chosen aim object is reported through agent.objectMult, and then the
					// body is turned to match the swing direction.
					agent.objectMult.MultAttackMelee(aimObject, specialAbility);
					agent.tr.eulerAngles = meleeContainerTr.eulerAngles;

				}catch{
					Debug.LogError ("Attack Error 5 " + agent + " - " + specialAbility + " - " + agent.agentCamera);
				}
			}else if(agent.isPlayer > 0 && !agent.outOfControl && !agent.localPlayer || !gc.serverPlayer && !agent.localPlayer){
				try{
					if (attackObject != null) {
						meleeContainerMovement.RotateToObjectTr (attackObject.gameObject);
						agent.tr.eulerAngles = meleeContainerTr.eulerAngles;
					} else {
						meleeContainerMovement.RotateToPositionTr (attackPosition);
						agent.tr.eulerAngles = meleeContainerTr.eulerAngles;
					}
					// These copies only report the attack onward when combat.clientMelee is set.
					if(agent.combat.clientMelee){
						agent.objectMult.MultAttackMelee(attackObject, specialAbility);
					}
				}catch{
					Debug.LogError ("Attack Error 6 " + agent + " - " + specialAbility + " - " + agent.agentCamera);
				}
			}else{
				// AI agents with no attackObject are not rotated or reported. When charging, both
				// the container and the body turn to combat.chargingAngle.
				try{
					if(attackObject != null){
						if(usingSpecialAbilityToCharge){
							meleeContainerMovement.RotateToAngleTransform(agent.combat.chargingAngle);
							agent.movement.RotateToAngleTransform(agent.combat.chargingAngle);
						}else{
							meleeContainerMovement.RotateToObjectTr(attackObject.gameObject);
						}
						agent.objectMult.MultAttackMelee(attackObject, specialAbility);
					}
				}catch{
					Debug.LogError ("Attack Error 7 " + agent + " - " + specialAbility + " - " + agent.agentCamera);
				}
			}
			// Default distances feed KnockForward in the weapon switch. Charging sets three of
			// them to 400, while LongLunge scales the same three by 1.5, for example 40 to 60 and
			// 80 to 120. lungeForwardStrong stays at 20 in both cases. Paralyzed is checked last,
			// so it zeroes all four either way.
			float lungeForwardStrong = 20;
			float lungeForward = 20;
			float lungeForwardForwards = 40;
			float lungeForwardWay = 80;
			try{
				if(usingSpecialAbilityToCharge){
					lungeForward = 400;
					lungeForwardForwards = 400;
					lungeForwardWay = 400;
				}else if(agent.statusEffects.hasTrait("LongLunge")){
					lungeForward *= 1.5f;
					lungeForwardForwards *= 1.5f;
					lungeForwardWay *= 1.5f;
				}
				if(agent.statusEffects.hasTrait("Paralyzed")){
					lungeForward = 0;
					lungeForwardForwards = 0;
					lungeForwardWay = 0;
					lungeForwardStrong = 0;
				}
				// The container scale is reset every swing. An agent sprite x-scale of 0.66 falls
				// inside the 0.65–0.67 window, which gives 1.3 × 1.5 = 1.95.
				meleeContainerTr.localScale = meleeScale;
				if(agent.agentSpriteTransform.localScale.x > 0.65f && agent.agentSpriteTransform.localScale.x < 0.67f){
					meleeContainerTr.localScale = new Vector3(meleeContainerTr.localScale.x * diminutiveScale.x, meleeContainerTr.localScale.y * diminutiveScale.y, 1);
				}
			}catch{
				Debug.LogError ("Attack Error 8 " + agent + " - " + specialAbility);
			}
			//Check for Backstab, if Player
			if(agent.isPlayer != 0 && agent.localPlayer && aimObject != null && aimObject.playfieldObjectAgent != null){
				Agent foundAgent = aimObject.playfieldObjectAgent;
				if(agent.statusEffects.hasTrait("Backstabber")){
					if(foundAgent.mostRecentGoalCode != goalType.Battle && foundAgent.mostRecentGoalCode != goalType.Flee || foundAgent.frozen){
						if(!foundAgent.movement.HasLOSObjectBehind(agent) && !foundAgent.sleeping && !foundAgent.dead){
							foundAgent.agentHelperTr.localPosition = new Vector3(-0.64f, 0, 0);
							if(gc.tileInfo.IsOverlapping(foundAgent.agentHelperTr.position, "Wall") == false){
								foundAgent.agentHelperTr.localPosition = Vector3.zero;
								mustDoBackstab = true;
							}
						}				
					}
				}
			}
			// Trail weapons play no clip inside the switch. The clip is chosen after the switch,
			// depending on mustDoBackstab.
			bool showWeaponTrail = false;
			try{
				switch (weaponToAttackWith.invItemName) {
				// The fist uses a 0.16 square hitbox. Werewolf and FleshFeast agents claw unless
				// charging, which hides arm1 and shrinks the hitbox to 0.08. killerRobot agents
				// lunge lungeForwardWay (80), and everyone else lunges 40.
				case "Fist":
					bool useChest = true;
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					if(agent.agentName == "WerewolfB" || agent.statusEffects.hasTrait("FleshFeast")){
						//Werewolf Punches the same, it's just his fist is sharp
						agent.inventory.fist.hitSoundType = "WerewolfSlash";
						if(!usingSpecialAbilityToCharge){
							if(agent.agentName == "WerewolfB"){
								meleeContainerAnim.Play("Melee-SwingClawBig", -1, 0f);
							}else if(agent.statusEffects.hasTrait("FleshFeast")){
								meleeContainerAnim.Play("Melee-SwingClawMed", -1, 0f);
							}
							realArm1.enabled = false;
							useChest = false;
							meleeHitbox.boxColliderDefaultSizeX = 0.08f;
							meleeHitbox.boxColliderDefaultSizeY = 0.08f;
							meleeHitbox.boxColliderDefaultOffsetX = 0;
							meleeHitbox.boxColliderDefaultOffsetY = 0;
						}else{
							meleeContainerAnim.Play("Melee-PunchBig", -1, 0f);
							meleeHitbox.boxColliderDefaultSizeX = 0.16f;
							meleeHitbox.boxColliderDefaultSizeY = 0.16f;
							meleeHitbox.boxColliderDefaultOffsetX = 0;
							meleeHitbox.boxColliderDefaultOffsetY = 0;
						}
					}else{
						meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
						meleeHitbox.boxColliderDefaultSizeX = 0.16f;
						meleeHitbox.boxColliderDefaultSizeY = 0.16f;
						meleeHitbox.boxColliderDefaultOffsetX = 0;
						meleeHitbox.boxColliderDefaultOffsetY = 0;
					}
					if(agent.killerRobot){
						agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					}else{
						agent.movement.KnockForward (agent.tr.rotation, lungeForwardForwards, true);
					}
					canMove = false;
					// An equipped special ability with its own melee texture takes the other arm,
					// so the random arm choice is skipped.
					if(agent.inventory.equippedSpecialAbility != null && agent.inventory.equippedSpecialAbility.specialMeleeTexture){
						//Has specialTexture SpecialAbility
						realArm1.enabled = false;
						useChest = false;
					}
					if(useChest){
						// Random.Range with integer bounds 0 and 2 returns 0 or 1, so each body
						// arm is hidden half the time.
						if(Random.Range(0, 2) == 0){
							//2-handed
							realArm1.enabled = false;
						}else{
							realArm2.enabled = false;
						}
					}
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponFist");
					}
					// Hit particles for small punches sit at the arm origin.
					hitParticlesTr.localPosition = Vector3.zero;
					break;
				// The hankie and the glove lunge only lungeForwardStrong (20), and handcuffs lunge
				// 40. All three use the punch clip and hide body arm2.
				case "ChloroformHankie":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.16f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardStrong, true);
					canMove = false;
					realArm2.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponSmall");
					}
					hitParticlesTr.localPosition = Vector3.zero;
					break;
				case "Handcuffs":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.16f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardForwards, true);
					canMove = false;
					realArm2.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponSmall");
					}
					hitParticlesTr.localPosition = Vector3.zero;
					break;
				case "StealingGlove":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.16f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardStrong, true);
					canMove = false;
					realArm2.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponSmall");
					}
					hitParticlesTr.localPosition = Vector3.zero;
					break;
				// Large two-handed weapons share one setup: a 0.16 × 0.36 hitbox offset down by
				// 0.03, an 80-unit lunge, both body arms hidden, and a trail swing.
				case "Axe":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				case "BaseballBat":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				// The blowtorch plays its own short swing with no lunge, no trail and no swing
				// sound, and it leaves canMove unchanged.
				case "Blowtorch":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					meleeContainerAnim.Play ("Melee-SwingShort", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.24f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					break;
				// The chainsaw does not lunge and plays its sound even while charging.
				case "Chainsaw":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					gc.audioHandler.Play(agent, "ChainsawSwing");
					hitParticlesTr.localPosition = new Vector3(0, 0.3f, 0);
					break;
				case "Crowbar":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				// The duster has no cooldown and a zero-size hitbox, and it plays its own clip at
				// half the punch speed.
				case "Duster":
					SetWeaponCooldown(0);
					meleeContainerAnim.speed = 2;
					meleeContainerAnim.Play ("Melee-Dust", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0;
					meleeHitbox.boxColliderDefaultSizeY = 0;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					canMove = false;
					realArm1.enabled = false;
					break;
			case "FlamingSword":
				SetWeaponCooldown(1f);
				meleeContainerAnim.speed = 4;
				showWeaponTrail = true;
				meleeHitbox.boxColliderDefaultSizeX = 0.16f;
				meleeHitbox.boxColliderDefaultSizeY = 0.36f;
				meleeHitbox.boxColliderDefaultOffsetX = 0;
				meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
				agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
				canMove = false;
				realArm1.enabled = false;
				realArm2.enabled = false;
				twoHandSwing = true;
				if(!usingSpecialAbilityToCharge){
					gc.audioHandler.Play(agent, "SwingWeaponLarge");
				}
				break;
			case "FlamingHook":
				break;
				case "Jackhammer":
					break;
				// The knife uses its own clip and puts the hit particles 0.3 along x, the same
				// spot a backstab uses.
				case "Knife":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					meleeContainerAnim.Play ("Melee-Knife", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.02f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardForwards, true);
					canMove = false;
					realArm1.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponSmall");
					}
					hitParticlesTr.localPosition = new Vector3(0.3f, 0, 0);
					break;
				case "KnockerMelee":
					
					break;
				case "PlasmaSword":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				// The baton swings with a trail at speed 5 but hides only body arm1, so
				// twoHandSwing stays false.
				case "PoliceBaton":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				case "Shovel":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				case "Sledgehammer":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				case "Sword":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 4;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.36f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.03f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true);
					canMove = false;
					realArm1.enabled = false;
					realArm2.enabled = false;
					twoHandSwing = true;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				// The wrench has a slightly shorter hitbox (0.32), offset down by 0.04, and hides
				// only arm1.
				case "Wrench":
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					showWeaponTrail = true;
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.32f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = -0.04f;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardWay, true); 
					canMove = false;
					realArm1.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponLarge");
					}
					break;
				// Any item name not listed here gets the punch setup with a 40-unit lunge.
				default:
					SetWeaponCooldown(1f);
					meleeContainerAnim.speed = 5;
					meleeContainerAnim.Play ("Melee-Punch", -1, 0f);
					meleeHitbox.boxColliderDefaultSizeX = 0.16f;
					meleeHitbox.boxColliderDefaultSizeY = 0.16f;
					meleeHitbox.boxColliderDefaultOffsetX = 0;
					meleeHitbox.boxColliderDefaultOffsetY = 0;
					agent.movement.KnockForward (agent.tr.rotation, lungeForwardForwards, true);
					canMove = false;
					realArm1.enabled = false;
					if(!usingSpecialAbilityToCharge){
						gc.audioHandler.Play(agent, "SwingWeaponFist");
					}
					hitParticlesTr.localPosition = Vector3.zero;
					break;
				}
			}catch{
				Debug.LogError ("Attack Error 9 " + agent + " - " + weaponToAttackWith.invItemName);
			}
			// A backstab with a trail weapon plays the knife clip and spawns no trail. Otherwise a
			// MeleeTrail effect is spawned and parented to the hitbox so it follows the swing.
			if(showWeaponTrail){
				if(mustDoBackstab){
					meleeContainerAnim.Play ("Melee-Knife", -1, 0f);
					hitParticlesTr.localPosition = new Vector3(0.3f, 0, 0);
				}else{
					meleeContainerAnim.Play ("Melee-SwingShort", -1, 0f);
					particles = gc.spawnerMain.SpawnParticleEffect("MeleeTrail", meleeHitbox.tr.position, 0);
					particles.transform.SetParent(meleeHitbox.tr);
					particles.transform.localPosition = new Vector3(-0.12f, 0.12f, 0);
					hitParticlesTr.localPosition = new Vector3(0f, 0.3f, 0);
				}
			}
			// MeleeMobility undoes the canMove = false that the weapon cases set.
			if(agent.statusEffects.hasTrait("MeleeMobility")){
				canMove = true;
			}
			//Rescale Weapon Trail
			if(particles != null){
				float xScale = agent.spr.transform.localScale.x;
				particles.transform.localScale = new Vector3(xScale, xScale, xScale);
			}
			nonLethal = weaponToAttackWith.nonLethal;
			
			// Charging takes priority over FastMelee. A sword at speed 4 runs at 3.2 when charging
			// and at 5 with FastMelee.
			if(usingSpecialAbilityToCharge){
				meleeContainerAnim.speed *= 0.8f;
			}else if(agent.statusEffects.hasTrait("FastMelee")){
				meleeContainerAnim.speed *= 1.25f;
			}
			//Stats
			if(agent.isPlayer > 0 && agent.localPlayer && weaponToAttackWith.invItemName != "Fist"){
				gc.stats.AddToStat (agent, "MeleeUsed", true);
			}
		}
	}

	//Display Melee Renderers
	public void ShowMelee (bool specialAbility){
		InvItem myWeapon = null;
		meleeHitbox.objectList.Clear ();
		if(specialAbility){
			myWeapon = agent.inventory.equippedSpecialAbility;
		}else{
			myWeapon = agent.inventory.equippedWeapon;
		}
		refreshWeapon = true;
		attackAnimPlaying = true;
		meshRendererMelee.enabled = true;
		meshRendererArm1.enabled = true;
		meshRendererArm2.enabled = true;
		meleeContainerAnim.enabled = true;
		// For normal attacks the idle held-item sprite is turned off while the swing sprite is
		// visible.
		if(!specialAbility){
			agent.agentHitboxScript.heldItem.GetComponent<Renderer> ().enabled = false;
		}
		if(myWeapon.weaponCode != weaponType.WeaponMelee && !throwing){
			//If weapon isn't a melee weapon
			meleeSprite.SetSprite (meleeSprite.GetSpriteIdByName ("Clear"));
			meleeSprite.transform.localScale = new Vector3(1, 1, 1);
		} else {
			if (myWeapon.specialMeleeTexture) {
				//If weapon has texture for being specialAbility
				meleeSprite.SetSprite (meleeSprite.GetSpriteIdByName (myWeapon.invItemName + "Melee"));
				meshRendererArm1.enabled = false;
				meshRendererArm2.enabled = false;
				meleeSprite.transform.localScale = new Vector3 (1.5f, 1.5f, 1);
			} else {
				if (myWeapon.invItemName != "Fist" && !throwing) {
					//If item is there
					if(!specialLunge || (myWeapon.itemType != "WeaponThrown" && myWeapon.itemType != "WeaponProjectile")){
						meleeSprite.SetSprite (meleeSprite.GetSpriteIdByName (myWeapon.invItemName));
						meleeSprite.transform.localScale = new Vector3(1, 1, 1);
					}else{
						meshRendererMelee.enabled = false;
						meshRendererMeleeH.enabled = false;
						meleeSprite.transform.localScale = new Vector3(1, 1, 1);
					}
				} else {
					//If Fist
					meshRendererMelee.enabled = false;
					meshRendererMeleeH.enabled = false;
					meleeSprite.transform.localScale = new Vector3(1, 1, 1);
				}
			}
		}

		visibleTime = 100;
		visibleMelee = myWeapon;
	}

	//Hide Melee Renderers
	public void HideMelee (){
		meshRendererMelee.enabled = false;
		meshRendererMeleeH.enabled = false;
		meshRendererArm1.enabled = false;
		meshRendererArm2.enabled = false;
		realArm1.enabled = true;
		realArm2.enabled = true;
		twoHandSwing = false;
		visibleTime = 0;
		visibleMelee = null;
		throwing = false;
		mustDoBackstab = false;
		meleeContainerAnim.enabled = false;
		if(!agent.bouncy && !agent.arenaFighting){
			agent.rb.collisionDetectionMode = CollisionDetectionMode2D.Discrete;
		}
	}

	//Check weapon type and call Attack if allowed
	public void CheckAttack (bool specialAbility){
		bool isAble = true;
		InvItem weaponToCheck = null;
		if(specialAbility){
			weaponToCheck = agent.inventory.equippedSpecialAbility;
		}else{
			weaponToCheck = agent.inventory.equippedWeapon;
		}

		//Preventing attacking through menuGUI

		if (agent.isPlayer > 0 && !agent.outOfControl && agent.localPlayer) {
			// Pointing over an interface only blocks keyboard players who are not in a
			// specialLunge. Every other open GUI state, a dragged or thrown item, operating, and a
			// HomeBase level block all local players.
			if ((!mainGUI.overInterface && !worldSpaceGUI.overInterface || specialLunge || agent.controllerType != "Keyboard") && !mainGUI.showingTarget && !worldSpaceGUI.openedObjectButtons && !worldSpaceGUI.preventClicks && !mainGUI.showingInterface && !mainGUI.preventClicks && mainGUI.invInterface.thrownItem == null && mainGUI.invInterface.draggedInvItem == null && !agent.isOperating && gc.levelType != "HomeBase") {
				
			}else{
				isAble = false;
			}
		}
		
		//Check to see if the attack can occur depending on its code
		if (isAble && weaponToCheck != null && !agent.dead && agent.weaponCooldown <= 0 && agent.melee.canAttackAgain) {
			if(!gc.mainGUI.menuGUI.onMenu || gc.multiplayerMode){
				if(Time.timeScale != 0 || gc.freezeFrame != -1){
					// This check covers every player agent, including remote ones that skipped the
					// GUI checks above.
					if(agent.isPlayer > 0 && agent.mainGUI.showingTarget){
						//Nothing
					}else{
						if (weaponToCheck.itemType == "WeaponMelee" || specialLunge) {
							// A request during a playing swing is only queued through
							// didAttackAgain, so the running animation is not restarted.
							if (attackAnimPlaying) {
								//Do a cool attack right after this one
								didAttackAgain = true;
								didAttackAgainSpecial = specialAbility;
							} else {
								//Start the melee attack
								agent.melee.Attack(specialAbility);
							}
						}
					}
				}
			}
		}
	}

	//Runs every LateUpdate
	//Show the Melee attack after the Agent updates their Sprites
	public void MeleeLateUpdate(){
		// A dead agent's melee component is disabled, so these updates stop, and its whole-body
		// held-item renderer is hidden.
		if(agent.dead){
			//Disable the Melee once the agent is dead, so it doesn't blink after yielding
			this.enabled = false;
			agent.agentHitboxScript.heldItemWBRenderer.enabled = false;
			return;
		}
		// Updates only happen while the agent's brain is active, or before the level has fully
		// loaded.
		if(agent.brain.active || !gc.loadCompleteReally){
			bool attackRotated = false;
			// Skipped while holding the fist unless ShowMelee has just asked for a refresh.
			if(agent.inventory.equippedWeapon != agent.inventory.fist || refreshWeapon){
				Vector3 weaponRot = meleeContainerTr.eulerAngles;
				Vector3 weaponPos = meleeContainerTr.position;
				// Facing angles from 22.5 up to 202.5 put the container 0.0001 above the body
				// sprite's z, and all other angles put it 0.0001 below. For example, 90 degrees
				// gives +0.0001 and 270 gives −0.0001.
				if(weaponRot.z >= 22.5f && weaponRot.z < 202.5f){
					meleeContainerTr.position = new Vector3(weaponPos.x, weaponPos.y, agent.objectSprite.tr.position.z + 0.0001f);
				}else{
					meleeContainerTr.position = new Vector3(meleeContainerTr.position.x, meleeContainerTr.position.y, agent.objectSprite.tr.position.z - 0.0001f);
				}
				attackRotated = true;
				// The off-hand held sprite shows a thrown weapon while it is idle, or any
				// non-melee weapon during specialLunge.
				if((agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown && !attackAnimPlaying && !throwing) || (agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponMelee && specialLunge)){
					if(!specialLunge){
						realArm1.enabled = true;
					}else{
						if(agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponThrown){
							//Only make the other arm false if the weapon isn't thrown
							//Only weapons that aren't thrown can be specific for it, or else the igure will have 3 arms
							realArm2.enabled = false;
						}
					}
					// During specialLunge a non-thrown item's held sprite is hidden.
					if(specialLunge && agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponThrown){
						agent.agentHitboxScript.heldItem2Renderer.enabled = false;
					}else{
						agent.agentHitboxScript.heldItem2Renderer.enabled = true;
					}
					// TossItem draws from the object sprite set at full scale. Other items use the
					// item set at heldItemScale (0.7).
					if(agent.inventory.equippedWeapon.invItemName == "TossItem"){
						agent.agentHitboxScript.heldItem2Renderer.sharedMaterial = gc.spawnerMain.objectRealsMaterial;
						agent.agentHitboxScript.heldItem2.scale = Vector3.one;
					}else{
						agent.agentHitboxScript.heldItem2Renderer.sharedMaterial = gc.spawnerMain.itemsMaterial;
						agent.agentHitboxScript.heldItem2.scale = heldItemScale;
					}
					try{
						if(agent.inventory.equippedWeapon.invItemName == "TossItem"){
							agent.agentHitboxScript.heldItem2.SetSprite(gc.spawnerMain.objectSprites, agent.inventory.equippedWeapon.spriteName);
						}else{
							agent.agentHitboxScript.heldItem2.SetSprite(gc.spawnerMain.itemSprites, agent.inventory.equippedWeapon.spriteName);
						}
					}catch{
						Debug.LogError("Couldn't SetSprite for " + agent.inventory.equippedWeapon.spriteName);
					}
				}else{
					agent.agentHitboxScript.heldItem2Renderer.enabled = false;
				}
				// The main held sprite shows a melee weapon while idle or during a throw, or a
				// projectile weapon while no gun is visible.
				if((agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponMelee && (!attackAnimPlaying || throwing)) || (agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile && agent.gun.visibleGun == null)){
					if(agent.inventory.equippedWeapon.invItemName != "Fist"){
						agent.agentHitboxScript.heldItemRenderer.enabled = true;
						if(agent.agentHitboxScript.wholeBodyMode == 1 && !agent.dead){
							agent.agentHitboxScript.heldItemWBRenderer.enabled = true;
						}
						// Special-texture items use the "Melee" sprite and hide body arm1. Plain
						// items keep arm1 visible.
						if(agent.inventory.equippedWeapon.specialMeleeTexture){
							agent.agentHitboxScript.heldItem.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedWeapon.invItemName + "Melee"));
							if(agent.agentHitboxScript.wholeBodyMode == 1 && !agent.dead){
								agent.agentHitboxScript.heldItemWB.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedWeapon.invItemName + "Melee"));
							}
							realArm1.enabled = false;
						}else{
							agent.agentHitboxScript.heldItem.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedWeapon.invItemName));
							if(agent.agentHitboxScript.wholeBodyMode == 1){
								agent.agentHitboxScript.heldItemWB.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedWeapon.invItemName));
							}
							realArm1.enabled = true;
						}
						Transform heldItemObjectRealsTr = agent.agentHitboxScript.heldItemTR;
						// Projectile offsets are Pistol (0.12, 0.02), MachineGun (0.08, 0.02), and
						// (0.16, 0.08) for anything else. For SW and W facings x is mirrored, the
						// angle is 65 and x-scale is −1. For example, a pistol facing W sits at
						// (−0.12, −0.02).
						if(agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile){
							float xOff, yOff;
							switch(agent.inventory.equippedWeapon.invItemName){
							case "Pistol":
								xOff = 0.12f;
								yOff = 0.02f;
								break;
							case "MachineGun":
								xOff = 0.08f;
								yOff = 0.02f;
								break;
							default:
								xOff = 0.16f;
								yOff = 0.08f;
								break;
							}
							if(agent.playerDir == "SW" || agent.playerDir == "W"){
								heldItemObjectRealsTr.localPosition = new Vector3(-xOff, -yOff, arm1Tr.localPosition.z + 0.00005f);
								heldItemObjectRealsTr.localEulerAngles = new Vector3(0, 0, 65);
								heldItemObjectRealsTr.localScale = new Vector3(-1, 1, 1);
							}else{
								heldItemObjectRealsTr.localPosition = new Vector3(xOff, -yOff, arm1Tr.localPosition.z + 0.00005f);
								heldItemObjectRealsTr.localEulerAngles = new Vector3(0, 0, 295);
								heldItemObjectRealsTr.localScale = new Vector3(1, 1, 1);
							}
						}else{
							// Melee items are kept upright in world space, 0.00005 in z past arm1.
							heldItemObjectRealsTr.eulerAngles = new Vector3(0, 0, 0);
							if(agent.inventory.equippedWeapon.specialMeleeTexture){
								heldItemObjectRealsTr.localPosition = new Vector3(0f, 0f, arm1Tr.localPosition.z + 0.00005f);
								heldItemObjectRealsTr.localScale = new Vector3(1.5f, 1.5f, 1);
							}else{
								Vector3 arm1Pos = arm1Tr.localPosition;
								heldItemObjectRealsTr.localPosition = new Vector3(0.12f, 0.08f, arm1Pos.z + 0.00005f);
								heldItemObjectRealsTr.localPosition = new Vector3(0f, 0.16f, arm1Pos.z + 0.00005f);
								heldItemObjectRealsTr.localScale = new Vector3(1, 1, 1);
							}
						}
						// In the diminutive case the held item is scaled by 1.5, and
						// non-projectile items are raised 0.08.
						if(agent.agentSpriteTransform.localScale.x > 0.65f && agent.agentSpriteTransform.localScale.x < 0.67f){
							heldItemObjectRealsTr.localScale = new Vector3(heldItemObjectRealsTr.localScale.x * diminutiveScale.x, heldItemObjectRealsTr.localScale.y * diminutiveScale.y, 1);
							if(agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponProjectile){
								heldItemObjectRealsTr.localPosition = new Vector3(heldItemObjectRealsTr.localPosition.x, heldItemObjectRealsTr.localPosition.y + 0.08f, heldItemObjectRealsTr.localPosition.z);
							}
						}
					}else{
						agent.agentHitboxScript.heldItemRenderer.enabled = false;
						realArm1.enabled = true;
					}
				}else{
					// Hides the held sprite when the last swing used an item other than the
					// special ability, and when the equipped weapon is a projectile.
					if(invItem != agent.inventory.equippedSpecialAbility && invItem != null){
						agent.agentHitboxScript.heldItemRenderer.enabled = false;
					}
					if(agent.inventory.equippedWeapon != null && agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponProjectile){
						agent.agentHitboxScript.heldItemRenderer.enabled = false;
					}
				}
				
			}
			// Handles the special-ability hand. The depth ordering is repeated here if the weapon
			// block did not run this frame.
			if(agent.inventory.equippedSpecialAbility != null){
				if(!attackRotated){
					Vector3 weaponRot = meleeContainerTr.eulerAngles;
					Vector3 weaponPos = meleeContainerTr.position;
					if(weaponRot.z >= 22.5f && weaponRot.z < 202.5f){
						meleeContainerTr.position = new Vector3(weaponPos.x, weaponPos.y, agent.objectSprite.tr.position.z + 0.0001f);
					}else{
						meleeContainerTr.position = new Vector3(meleeContainerTr.position.x, meleeContainerTr.position.y, agent.objectSprite.tr.position.z - 0.0001f);
					}
				}
				// A thrown weapon occupies the off hand, with TossItem raised to 0.32 and other
				// items at 0.16. The main held sprite is hidden.
				if(agent.inventory.equippedWeapon.weaponCode == weaponType.WeaponThrown){
					Transform heldItemObjectRealsTr = agent.agentHitboxScript.heldItem2TR;
					heldItemObjectRealsTr.localPosition = new Vector3(0.12f, 0.08f, arm2Tr.localPosition.z + 0.00005f);
					if(agent.inventory.equippedWeapon.invItemName == "TossItem"){
						heldItemObjectRealsTr.localPosition = new Vector3(0f, 0.32f, arm2Tr.localPosition.z + 0.00005f);
					}else{
						heldItemObjectRealsTr.localPosition = new Vector3(0f, 0.16f, arm2Tr.localPosition.z + 0.00005f);
					}
					heldItemObjectRealsTr.localScale = new Vector3(1, 1, 1);
					if(agent.agentSpriteTransform.localScale.x > 0.65f && agent.agentSpriteTransform.localScale.x < 0.67f){
						heldItemObjectRealsTr.localScale = new Vector3(diminutiveScale.x, diminutiveScale.y, 1);
					}
					agent.agentHitboxScript.heldItemRenderer.enabled = false;
				}else if(agent.inventory.equippedSpecialAbility.specialMeleeTexture){
					if(agent.inventory.equippedSpecialAbility.weaponCode == weaponType.WeaponMelee){
						// && binds first: the ability shows when no swing is playing, when the
						// last swing used another item without a two-hand swing, or when throwing.
						// It also needs either a non-projectile weapon or no visible gun.
						if(!attackAnimPlaying || (invItem != agent.inventory.equippedSpecialAbility && !twoHandSwing || throwing)){
							if((agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponProjectile || agent.gun.visibleGun == null)){
								//Attack successful using SpecialAbility with special texture
								agent.agentHitboxScript.heldItem2Renderer.enabled = true;
								if(agent.inventory.equippedSpecialAbility.specialMeleeTexture){
									if(agent.inventory.equippedWeapon.weaponCode != weaponType.WeaponThrown){
										agent.agentHitboxScript.heldItem2.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedSpecialAbility.invItemName + "Melee"));
										realArm2.enabled = false;
									}
								}else{
									agent.agentHitboxScript.heldItem2.SetSprite(meleeSprite.GetSpriteIdByName(agent.inventory.equippedSpecialAbility.invItemName));
									realArm2.enabled = true;
								}
								Transform heldItemObjectRealsTr = agent.agentHitboxScript.heldItem2TR;
								heldItemObjectRealsTr.eulerAngles = Vector3.zero;
								if(agent.inventory.equippedSpecialAbility.specialMeleeTexture){
									heldItemObjectRealsTr.localPosition = new Vector3(0f, 0f, arm2Tr.localPosition.z + 0.00005f);
									heldItemObjectRealsTr.localScale = new Vector3(1.5f, 1.5f, 1);
								}else{
									Vector3 arm2Pos = arm2Tr.localPosition;
									heldItemObjectRealsTr.localPosition = new Vector3(0.12f, 0.08f, arm2Pos.z + 0.00005f);
									heldItemObjectRealsTr.localPosition = new Vector3(0f, 0.16f, arm2Pos.z + 0.00005f);
									heldItemObjectRealsTr.localScale = new Vector3(1, 1, 1);
								}
							}else{
								agent.agentHitboxScript.heldItem2Renderer.enabled = false;
								realArm2.enabled = false;
							}
						}else{
							agent.agentHitboxScript.heldItem2Renderer.enabled = false;
							realArm2.enabled = false;
						}
					}else{
						agent.agentHitboxScript.heldItem2Renderer.enabled = false;
						realArm2.enabled = false;
					}
				}
			}
			// Cleared so that a fist-holding agent only re-enters the weapon block after the next
			// ShowMelee call.
			refreshWeapon = false;
		}
	}

	private void UNetVersion () {
	}

	/// <summary>
	/// Adds no fields of its own and returns the base PlayfieldObject serialization result.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll) {
		bool result = base.OnSerialize(writer, forceAll);
		return result;
	}

	/// <summary>
	/// Reads only what the base PlayfieldObject wrote.
	/// </summary>
	public override void OnDeserialize(NetworkReader reader, bool initialState) {
		base.OnDeserialize(reader, initialState);
	}
}
