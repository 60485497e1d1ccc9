/*
 * Holds the agent's goal bookkeeping, stat-derived values, facing, interaction hooks, follower
 * counts, damage entry points and dialogue tables. Goal strings are stored together with their
 * goalType codes so the code can compare enums instead of strings. Endurance and speed stat mods
 * feed healthMax and speedMax. GetCurSpeed then scales speedMax per frame by the agent's movement
 * state, and SetImageAngle turns the weapon, melee or interaction angle into an eight-way
 * playerDir. LoadDialogue must run before any lines are picked: for each class it fills shared
 * lists in gc.sessionDataBig through RefreshDialogue.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public partial class Agent : PlayfieldObject {

	IEnumerator SetBedAndChair ()
	{
		yield return null;
	}

	/// <summary>
	/// Waits until the level has loaded and this agent's start has run, then asks the spawner for a
	/// danger. It does not check whether one already exists.
	/// </summary>
	IEnumerator SpawnDangerMajorMinorLate ()
	{
		while (!gc.loadComplete || !didStartReal) {
			yield return null;
		}
		gc.spawnerMain.SpawnDanger (this, "MajorMinor", "Huge");
	}

	/// <summary>
	/// Like SpawnDangerMajorMinorLate, but it always yields at least one frame, even when both
	/// flags are already set. After that wait it re-checks the agent's state, so no spawn happens
	/// if hasDangerMajorMinor was cleared or a danger was assigned in the meantime.
	/// </summary>
	public IEnumerator SpawnDangerMajorMinorLateMoreChecks ()
	{
		if (!gc.loadComplete || !didStartReal) {
			while (!gc.loadComplete || !didStartReal) {
				yield return null;
			}
		} else {
			yield return null;
		}
		if (hasDangerMajorMinor && danger == null) {
			gc.spawnerMain.SpawnDanger (this, "MajorMinor", "Huge");
		}
	}

	/// <summary>
	/// Sets the string and its cached goalType together so the two never disagree; callers should
	/// not assign defaultGoal directly.
	/// </summary>
	public void SetDefaultGoal (string myGoal)
	{
		defaultGoal = myGoal;
		defaultGoalCode = GetGoalCode (myGoal);
	}

	/// <summary>
	/// Only recomputes the code when the name changes, so repeated calls with the same goal skip
	/// the string switch.
	/// </summary>
	public void SetPreviousDefaultGoal (string myGoal)
	{
		if (previousDefaultGoal != myGoal) {
			previousDefaultGoal = myGoal;
			previousDefaultGoalCode = GetGoalCode (myGoal);
		}
	}

	/// <summary>
	/// Matching is exact and case-sensitive. The empty string, and any name not listed, both map to
	/// goalType.None, so a misspelled goal silently becomes None rather than failing.
	/// </summary>
	public goalType GetGoalCode (string myGoal)
	{
		switch (myGoal) {
		case "":
			return goalType.None;
		case "InitialGoal":
			return goalType.InitialGoal;
		case "Battle":
			return goalType.Battle;
		case "Flee":
			return goalType.Flee;
		case "FleeDanger":
			return goalType.FleeDanger;
		case "Tattle":
			return goalType.Tattle;
		case "Follow":
			return goalType.Follow;
		case "Interact":
			return goalType.Interact;
		case "WalkToExit":
			return goalType.WalkToExit;
		case "DoJob":
			return goalType.DoJob;
		case "NoiseReact":
			return goalType.NoiseReact;
		case "WaitForDangerEnd":
			return goalType.WaitForDangerEnd;
		case "Patrol":
			return goalType.Patrol;
		case "CuriousObject":
			return goalType.CuriousObject;
		case "Investigate":
			return goalType.Investigate;
		case "Wander":
			return goalType.Wander;
		case "Sleep":
			return goalType.Sleep;
		case "DoNothing":
			return goalType.DoNothing;
		case "RobotFollow":
			return goalType.RobotFollow;
		case "RobotClean":
			return goalType.RobotClean;
		case "Idle":
			return goalType.Idle;
		case "Cinematic":
			return goalType.Cinematic;
		case "Guard":
			return goalType.Guard;
		case "WanderInOwnedProperty":
			return goalType.WanderInOwnedProperty;
		case "WanderFar":
			return goalType.WanderFar;
		case "Dance":
			return goalType.Dance;
		case "Joke":
			return goalType.Joke;
		case "ListenToJokeNPC":
			return goalType.ListenToJokeNPC;
		case "Sit":
			return goalType.Sit;
		case "Steal":
			return goalType.Steal;
		case "IceSkate":
			return goalType.IceSkate;
		case "Swim":
			return goalType.Swim;
		case "Hide":
			return goalType.Hide;
		case "FindFire":
			return goalType.FindFire;
		case "Bite":
			return goalType.Bite;
		case "Cannibalize":
			return goalType.Cannibalize;
		case "GoGet":
			return goalType.GoGet;
		}
		return goalType.None;
	}

	/// <summary>
	/// Appends a new entry every time; adding the same desire twice gives two entries.
	/// </summary>
	public void AddDesire(string desireName)
	{
		Desire d=new Desire();
		d.desireName = desireName;
		Desires.Add(d);
	}

	/// <summary>
	/// Like AddDesire, this appends without checking for an existing job of the same name.
	/// </summary>
	public void AddJob (string jobName, int jobValue)
	{
		Job d=new Job();
		d.jobName = jobName;
		d.jobValue = jobValue;
		Jobs.Add(d);
	}

	/// <summary>
	/// Only stores the modifier; nothing derived from strength is recomputed here, unlike
	/// SetEndurance and SetSpeed.
	/// </summary>
	public void SetStrength (int strengthNum)
	{
		strengthStatMod = strengthNum;
	}

	/// <summary>
	/// Recomputes healthMax from the modifier, then divides it according to the agent's endurance
	/// flags and the active challenges, and finally clamps current health.
	/// </summary>
	public void SetEndurance (int enduranceNum)
	{
		enduranceStatMod = enduranceNum;
		// A modifier of exactly 90 bypasses the formula; otherwise each point adds 20 to a base of
		// 80, e.g. 2 gives 120.
		if (enduranceNum == 90)
			healthMax = 3000;
		else
			healthMax = (80 + (enduranceStatMod * 20));
		// The first branch covers NPCs that have none of the endurance flags, and also possessing
		// agents without normalEndurance, players included. Example: 120 becomes 40, and with
		// EveryoneHatesYou but not LowHealth it becomes Mathf.Round(40/3) = 13. Branch order
		// matters: halfEndurance is only checked when this branch fails.
		if ((isPlayer == 0 && !normalEndurance && !halfEndurance && !halfEndurancePlus) || (possessing && !normalEndurance)) {
			healthMax = Mathf.Round (healthMax / 3f);
			if (gc.challenges.Contains ("EveryoneHatesYou") && !gc.challenges.Contains ("LowHealth"))
				healthMax = Mathf.Round (healthMax / 3f);
		} else if (halfEndurance && !normalEndurance) {
			healthMax = Mathf.Round (healthMax / 2f);
			if (gc.challenges.Contains ("EveryoneHatesYou") && !gc.challenges.Contains ("LowHealth"))
				healthMax = Mathf.Round (healthMax / 2f);
		} else if (halfEndurancePlus && !normalEndurance) {
			healthMax = Mathf.Round (healthMax / 1.5f);
			if (gc.challenges.Contains ("EveryoneHatesYou") && !gc.challenges.Contains ("LowHealth"))
				healthMax = Mathf.Round (healthMax / 2f);
		}
		// LowHealth is applied after the flag divisions and stacks with them, e.g. 40 becomes 10.
		if (gc.challenges.Contains ("LowHealth")) {
			healthMax = Mathf.Round (healthMax / 4f);
		}
		// Clamps so that lowering endurance can't leave health above the new maximum; raising it
		// never raises health.
		if (health > healthMax)
			health = healthMax;
		// Only the local player's own health bar is refreshed. The change animation starts only
		// after load, so setup calls just update the text.
		if (isPlayer > 0 && localPlayer) {
			healthBar.UpdateHealthText ();
			if (gc.loadComplete) {
				healthBar.StartChange ();
			}
		}
		objectMult.ChangeHealthMax ();
	}

	/// <summary>
	/// Receives a health value from elsewhere and applies it only to non-local copies; the local
	/// player keeps its own health.
	/// </summary>
	public void ChangedHealth (float newVal)
	{ 
		if (!localPlayer) {
			health = newVal;
			if (agentHealthBar != null)
				agentHealthBar.ChangeHealth ();
		}
	}

	public void SetAccuracy (int accuracyNum)
	{
		accuracyStatMod = accuracyNum;
	}

	/// <summary>
	/// Unlike accuracy and strength, speed immediately recomputes speedMax.
	/// </summary>
	public void SetSpeed (int speedNum)
	{
		speedStatMod = speedNum;
		FindSpeed ();
	}

	/// <summary>
	/// Applies a new health value 0.3 seconds later, then clears settingNewHealth. The flag is only
	/// cleared here, after the wait, never before it.
	/// </summary>
	public IEnumerator SetHealthDelay (float newAmount)
	{
		yield return new WaitForSeconds (0.3f);
		health = newAmount;
		if (agentHealthBar != null)
			agentHealthBar.ChangeHealth ();
		settingNewHealth = false;
	}

	/// <summary>
	/// Builds speed from the stat modifier and then applies multipliers in sequence, so their order
	/// matters. Example: mod 3 gives 1750 + 750 = 2500, and Fast makes that 3750. The result is
	/// truncated to int and stored in speedMax.
	/// </summary>
	public int FindSpeed ()
	{
		float speedReal;
		// A modifier of exactly 90 bypasses the formula and gives 500.
		if (speedStatMod == 90)
			speedReal = 500;
		else
			speedReal = (1750 + (speedStatMod * 250));
		if (gc.scaledDown)
			speedReal *= 0.666f;
		if (statusEffects.hasStatusEffect ("Fast"))
			speedReal *= 1.5f;
		if (statusEffects.hasStatusEffect ("Slow"))
			speedReal /= 1.5f;
		if (statusEffects.hasStatusEffect ("Withdrawal"))
			speedReal /= 1.25f;
		// Below a quarter of healthMax, speed rises linearly as health drops. With healthMax 120,
		// maxChange is 30; at health 15 the ratio is 0.5, so 2500 gains (1 - 0.5) * 2500 * 1.5 =
		// 1875. A ghost at zero or less health gets no boost.
		if (statusEffects.hasTrait ("FastWhenHealthLow")) {
			if (!ghost || health > 0) {
				int maxChange = (int)(healthMax / 4);
				if (health <= maxChange) {
					float speedChange = health / maxChange;
					speedChange = (1 - speedChange) * speedReal * 1.5f;
					speedReal += speedChange;
				}
			}
		}
		// Paralysis is checked last so it overrides every earlier bonus.
		if (statusEffects.hasStatusEffect ("Paralyzed"))
			speedReal = 0;
		speedMax = (int)speedReal;
		return speedMax;
	}

	/// <summary>
	/// Converts speedMax to a per-frame scale (2500 becomes 25), then lets movement states override
	/// it. Only the first matching condition in the chain applies, so tripped wins over dizzy,
	/// dizzy over ice skating, and so on.
	/// </summary>
	public float GetCurSpeed ()
	{
		float curSpeed = speedMax * 0.01f;
		// specialWalkSpeed replaces the base only while the most recent goal is WanderFar and the
		// value is non-zero.
		if (specialWalkSpeed != 0 && mostRecentGoalCode == goalType.WanderFar)
			curSpeed = specialWalkSpeed * 0.01f;
		
		bool speed2 = false;
		if (isPlayer > 0 && isOperating && !interactionHelper.interactingFar) {
			speed2 = true;
		}
		if (tripped) {
			curSpeed = 0;
		} else if (tempDontMove && isPlayer == 0) {
			curSpeed = 0;
		} else if (tempDontMoveIncludingPlayer) {
			curSpeed = 0;
		} else if (electrocuted) {
			curSpeed = 0;
		} else if (dizzy) {
			curSpeed *= 0.1f;
		} else if (mostRecentGoalCode == goalType.IceSkate && curTileData.ice) {
			curSpeed = 7;
		} else if (hasBitingAgent || hasArrestingAgent) {
			curSpeed = 4;
		} else if (objectMult.chargingSpecialLunge) {
			curSpeed /= 2;
		} else if (objectMult.chargingSpecialCharge) {
			curSpeed = 0;
		} else if (underWater && !ghost) {
			curSpeed *= 0.6f;
		}
		return curSpeed;
	}

	/// <summary>
	/// A zombified agent with no employer, or any ghost, is always left free to move, whatever
	/// value is passed.
	/// </summary>
	public void SetTempDontMove (bool myType)
	{
		if ((zombified && employer == null) || ghost) {
			tempDontMove = false;
		} else {
			tempDontMove = myType;
		}
	}

	/// <summary>
	/// When interacting from afar, the passed time is replaced by 5, or 2 with a HackingTool. The
	/// trait multipliers then apply on top and can stack, e.g. 5 * 0.4 * 1.75 = 3.5.
	/// </summary>
	public float FindOperatingTime (PlayfieldObject operatingOnObject, float timeToUnlock)
	{
		if (interactionHelper.interactingFar) {
			timeToUnlock = 5;
			if (interactingUsingItem != null && interactingUsingItem.invItemName == "HackingTool")
				timeToUnlock = 2;
		}
		if (statusEffects.hasTrait ("OperateQuickly"))
			timeToUnlock *= 0.4f;
		if (statusEffects.hasTrait ("OperateSlowly"))
			timeToUnlock *= 1.75f;
		return timeToUnlock;
	}

	/// <summary>
	/// Has two paths. For remote agents in multiplayer, direction comes from state that is already
	/// visible: the melee swing, rotating toward the opponent, or the byte in influenceAngle.
	/// Otherwise the angle is picked locally from the weapon, melee, charge, interaction and arrest
	/// states. The chosen angle is turned into playerDir and, in multiplayer, into a 1 to 8 code.
	/// </summary>
	public void SetImageAngle ()
	{
		if (gc.multiplayerMode && ((gc.serverPlayer && !localPlayer && isPlayer > 0 && !enraged && !dizzy) || (!gc.serverPlayer && !localPlayer && (isPlayer != 0 || !gun.meshRenderer.enabled || !(mostRecentGoal == "Flee"))))) {
			if (melee.attackAnimPlaying)
				playerDir = movement.FindAngle8Dir (melee.meleeContainerTr.eulerAngles.z);
			else if (combat.clientBattle && opponent != null && combat.canSee) {
				// Rotating toward the opponent turns the whole transform, so the sprite, item
				// collider and mouse box are reset to identity to stay upright.
				movement.RotateToObject (opponent.go);
				playerDir = movement.FindAngle8Dir (tr.eulerAngles.z);
				agentSpriteContainer.rotation = Quaternion.identity;
				agentSpriteTransform.rotation = Quaternion.identity;
				agentItemColliderTr.rotation = Quaternion.identity;
				agentMouseBox.tr.rotation = Quaternion.identity;
			} else if (influenceAngle == 0)
				playerDir = movement.FindAngle8Dir (tr.eulerAngles.z);
			else
				playerDir = movement.FindAngleFromByte (influenceAngle);
		} else {
			float angToSet = 0;
			bool moveItems = false;
			bool hackDir = false;
            NetworkinfluenceAngle = 0;
			int goType = 0;
			//Agent is using a weapon and can see target or is a player
			if (gun.meshRenderer.enabled) {
				if (isPlayer > 0)
					goType = 1;
				else if (hasOpponent && relationships.GetRelationship (opponent).hasLOS360) {
					goType = 1;
                }
			}
			// A fleeing NPC that is showing its gun faces along the gun even without line of sight
			// to an opponent.
			if (isPlayer == 0 && !dead && gun.meshRenderer.enabled && mostRecentGoal == "Flee")
				goType = 1;
			
			if (melee.attackAnimPlaying)
				goType = 2;
			else if (objectMult.chargingSpecialLunge || objectMult.chargingSpecialCharge) {
				if (isPlayer != 0)
					goType = 3;
				else
					goType = 4;
			}
			if (goType == 0)
				angToSet = tr.eulerAngles.z;
			else if (goType == 1) {
				angToSet = gun.gunContainerTr.eulerAngles.z;
				moveItems = true;
			} else if (goType == 2) {
				angToSet = melee.meleeContainerTr.eulerAngles.z;
				moveItems = true;
			} else if (goType == 3) {
				PlayfieldObject aimTarget = movement.FindAimTarget ();
				// goType 3 only sets an angle for the local player, aiming by mouse on keyboard or
				// by target, aim target or stick angle otherwise. Other agents keep angToSet at 0.
				if (isPlayer > 0 && localPlayer) {
					if (controllerType == "Keyboard")
						melee.meleeContainerMovement.RotateToMouseTrOffset (agentCamera.actualCamera);
					else if (target.AttackTowardTarget ()) {
						if (aimTarget != null) {
							melee.meleeContainerMovement.RotateToObjectTr (aimTarget.gameObject);
						} else
							melee.meleeContainerTr.rotation = Quaternion.Euler (0, 0, target.tr.eulerAngles.z + 90);
					} else if (aimTarget != null) {
						melee.meleeContainerMovement.RotateToObjectTr (aimTarget.gameObject);
					} else
						melee.meleeContainerTr.rotation = Quaternion.Euler (0, 0, gun.FindWeaponAngleGamepad ());
					angToSet = melee.meleeContainerTr.eulerAngles.z;
					moveItems = true;
				}
			} else if (goType == 4) {
				angToSet = combat.chargingAngle;
				moveItems = true;
			}

			//If can interact with object...
			if (isPlayer > 0) {
				// For players, facing the interaction object and then the biting agent override
				// any weapon angle; if both apply, the biting agent wins because it runs second.
				if (interactionHelper.interactionObject != null && !interactionHelper.interactingFar && !objectMultExtra.hidden) {
					melee.meleeContainerMovement.RotateToObjectTr (interactionHelper.interactionObject);
					angToSet = melee.tr.eulerAngles.z;
					moveItems = true;
				}
				if (bitingAgent != null) {
					melee.meleeContainerMovement.RotateToObjectTr (bitingAgent.go);
					angToSet = melee.tr.eulerAngles.z;
					moveItems = true;
				}
			}
			// When being cuffed, the agent faces directly away from the arrester (melee angle plus
			// 180), and the body transform is turned to match.
			if (gettingArrestedByAgent != null && gettingArrestedByAgent.statusEffects.hasSpecialAbility ("Handcuffs")) {
				melee.meleeContainerMovement.RotateToObjectTr (gettingArrestedByAgent.go);
				melee.tr.eulerAngles += new Vector3 (0, 0, 180);
				angToSet = melee.tr.eulerAngles.z;
				moveItems = true;
				tr.eulerAngles = new Vector3 (tr.eulerAngles.x, tr.eulerAngles.y, angToSet);
			}
			if (!hackDir) {
				playerDir = movement.FindAngle8Dir (angToSet);
				if (gc.multiplayerMode) {
					// Directions N to NW are encoded as 1 to 8, clockwise. The value stays 0 when
					// no item angle is in use, which matches the 0 check the remote branch applies
					// to influenceAngle.
					if (moveItems) {
						switch (playerDir) {
						case "N":
							NetworkinfluenceAngle = 1;
							break;
						case "NE":
							NetworkinfluenceAngle = 2;
							break;
						case "E":
							NetworkinfluenceAngle = 3;
							break;
						case "SE":
							NetworkinfluenceAngle = 4;
							break;
						case "S":
							NetworkinfluenceAngle = 5;
							break;
						case "SW":
							NetworkinfluenceAngle = 6;
							break;
						case "W":
							NetworkinfluenceAngle = 7;
							break;
						case "NW":
							NetworkinfluenceAngle = 8;
							break;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Base interaction runs first so interactingAgent is set before the relationship checks that
	/// use it.
	/// </summary>
	public override void Interact (Agent otherAgent)
	{
		base.Interact (otherAgent);
		// An agent that is Annoyed with more than one strike refuses to talk. The exceptions are
		// when the interacting agent is mugging for this agent's gang, or when this agent is
		// already mugging that agent.
		if (relationships.GetRelCode (interactingAgent) == relStatus.Annoyed && relationships.GetStrikes (interactingAgent) > 1) {
			//Agent is mugging this one
			if (gang != interactingAgent.gangMugging || gang == 0) {
				if (doingMugging != interactingAgent.agentID) {
					TileData td = gc.tileInfo.GetTileData (otherAgent.tr.position);
					// The refusal line and sound are skipped when the other agent stands on a tile
					// owned by this agent's nonzero owner, but the interaction is still stopped.
					if (td.owner != ownerID || ownerID == 0) {
						SayDialogue ("AnnoyedWontTalk");
						gc.audioHandler.Play (this, "AgentAnnoyed");
					}
					StopInteraction ();
					return;
				}
			}
		}
		// Before buttons show, the other agent is taken out of any box and its limited
		// invisibility removed.
		otherAgent.statusEffects.TempExitBox ();
		otherAgent.statusEffects.RemoveInvisibleLimited ();
		ShowObjectButtons ();
		if (interactingAgent != null) {
			StartCoroutine (TemporarilyStop ());
		}
	}

	/// <summary>
	/// Base buttons are built first, then agentInteractions adds agent-specific ones into the same
	/// lists.
	/// </summary>
	public override void DetermineButtons ()
	{
		base.DetermineButtons ();
		agentInteractions.DetermineButtons (this, interactingAgent, buttons, buttonsExtra, buttonPrices);
	}

	/// <summary>
	/// A press without a price is treated as price 0.
	/// </summary>
	public override void PressedButton (string buttonText)
	{
		PressedButton (buttonText, 0);
	}

	public override void PressedButton (string buttonText, int buttonPrice)
	{
		base.PressedButton (buttonText, buttonPrice);
		agentInteractions.PressedButton (this, interactingAgent, buttonText, buttonPrice);
	}

	/// <summary>
	/// Holds the body nearly still for one frame by raising drag, then puts back the drag captured
	/// before the change.
	/// </summary>
	public IEnumerator TemporarilyStop ()
	{
		float originalDrag = rb.drag;
		rb.drag = 100f;
		yield return null;
		rb.drag = originalDrag;
	}

	public override bool UseItemOnObject (InvItem item, int slotNum, string combineType, string useOnType)
	{
		return agentInteractions.UseItemOnObject (this, interactingAgent, item, slotNum, combineType, useOnType);
	}

	/// <summary>
	/// Scans every agent each call; the cost grows with gc.agentList.
	/// </summary>
	public int FindNumFollowing (Agent myAgent)
	{
		int numFollowing = 0;
		for (int i = 0; i < gc.agentList.Count; i++) {
			Agent thisAgent = gc.agentList [i];
			if (thisAgent.following == myAgent)
				numFollowing += 1;
		}
		return numFollowing;
	}

	#region Multiple Agents

	/// <summary>
	/// Commandable only if curAgent is following otherAgent and its relationship to them is
	/// Aligned, Loyal or Submissive. CanCommandStandGuard uses the same rule.
	/// </summary>
	public bool CanCommandAttack (Agent curAgent, Agent otherAgent)
	{
		string rel = curAgent.relationships.GetRel (otherAgent);
		if (curAgent.following == otherAgent && (rel == "Aligned" || rel == "Loyal" || rel == "Submissive"))
			return true;
		return false;
	}

	public int FindNumFollowingCanAttack (Agent myAgent)
	{
		int numFollowing = 0;
		for (int i = 0; i < gc.agentList.Count; i++) {
			Agent thisAgent = gc.agentList [i];
			if (CanCommandAttack (thisAgent, myAgent))
				numFollowing += 1;
		}
		return numFollowing;
	}

	public bool CanCommandStandGuard (Agent curAgent, Agent otherAgent)
	{
		string rel = curAgent.relationships.GetRel (otherAgent);
		if (curAgent.following == otherAgent && (rel == "Aligned" || rel == "Loyal" || rel == "Submissive"))
			return true;
		return false;
	}

	public int FindNumFollowingCanStandGuard (Agent myAgent)
	{
		int numFollowing = 0;
		for (int i = 0; i < gc.agentList.Count; i++) {
			Agent thisAgent = gc.agentList [i];
			if (CanCommandStandGuard (thisAgent, myAgent))
				numFollowing += 1;
		}
		return numFollowing;
	}

	/// <summary>
	/// Counts agents employed by myAgent whose job is GoHere.
	/// </summary>
	public int FindNumFollowingCanFollow (Agent myAgent)
	{
		int numFollowing = 0;
		for (int i = 0; i < gc.agentList.Count; i++) {
			Agent thisAgent = gc.agentList [i];
			string rel = thisAgent.relationships.GetRel (myAgent);
			if (thisAgent.employer == myAgent && thisAgent.job == "GoHere")
				numFollowing += 1;
		}
		return numFollowing;
	}
	#endregion

	/// <summary>
	/// Reads the session debt for this player's slot (isPlayer - 1), so it must only be called on
	/// players with isPlayer of 1 or more. Only the first InDebt level found applies, e.g. 100 with
	/// InDebt2 gives 150.
	/// </summary>
	public int CalculateDebt ()
	{
		int debtNum = gc.sessionData.debtAmount [isPlayer - 1];
		if (statusEffects.hasStatusEffect ("InDebt")) {
			debtNum = (int)(debtNum * 1.25f);
		} else if (statusEffects.hasStatusEffect ("InDebt2")) {
			debtNum = (int)(debtNum * 1.5f);
		} else if (statusEffects.hasStatusEffect ("InDebt3")) {
			debtNum = (int)(debtNum * 1.75f);
		}
		return debtNum;
	}

	public override void Damage (PlayfieldObject damagerObject)
	{
		Damage (damagerObject, false);
	}

	/// <summary>
	/// Base damage handling runs first. The computed value is always stored in lastDamageVal but
	/// applied to health only off the HomeBase level, for calls not marked fromClient, and when it
	/// is not 9999.
	/// </summary>
	public override void Damage (PlayfieldObject damagerObject, bool fromClient)
	{
		base.Damage (damagerObject, fromClient);
		int damageVal = FindDamage (damagerObject, false, fromClient);
		lastDamageVal = damageVal;
		if (damageVal != 9999 && gc.levelType != "HomeBase" && !fromClient) {
			statusEffects.ChangeHealth (-damageVal, damagerObject);
		}
	}

	/// <summary>
	/// Builds one DialogueType for each of the 59 class names, indexes 0 to 58, and fills its nine
	/// line categories. Each call appends to gc.sessionDataBig.dialogueTypes, so calling it twice
	/// would give duplicate entries.
	/// </summary>
	public void LoadDialogue ()
	{
		for (int jobCounter = 0; jobCounter < 59; jobCounter++) {
			DialogueType newDialogueClass = new DialogueType ();
			// The entry is added before its className is set; that works because the list holds
			// the same object that is filled in below.
			gc.sessionDataBig.dialogueTypes.Add (newDialogueClass);

			switch (jobCounter) {
			case 0:
				newDialogueClass.className = "Actor";
				break;
			case 1:
				newDialogueClass.className = "Alien";
				break;
			case 2:
				newDialogueClass.className = "Artist";
				break;
			case 3:
				newDialogueClass.className = "Athlete";
				break;
			case 4:
				newDialogueClass.className = "Bartender";
				break;
			case 5:
				newDialogueClass.className = "Bouncer";
				break;
			case 6:
				newDialogueClass.className = "Businessman";
				break;
			case 7:
				newDialogueClass.className = "Cannibal";
				break;
			case 8:
				newDialogueClass.className = "Caveman";
				break;
			case 9:
				newDialogueClass.className = "Celebrity";
				break;
			case 10:
				newDialogueClass.className = "Cop";
				break;
			case 11:
				newDialogueClass.className = "Cop2";
				break;
			case 12:
				newDialogueClass.className = "Doctor";
				break;
			case 13:
				newDialogueClass.className = "DrugDealer";
				break;
			case 14:
				newDialogueClass.className = "Farmer";
				break;
			case 15:
				newDialogueClass.className = "Firefighter";
				break;
			case 16:
				newDialogueClass.className = "Gangbanger";
				break;
			case 17:
				newDialogueClass.className = "GangbangerB";
				break;
			case 18:
				newDialogueClass.className = "Ghost";
				break;
			case 19:
				newDialogueClass.className = "Gorilla";
				break;
			case 20:
				newDialogueClass.className = "Guard";
				break;
			case 21:
				newDialogueClass.className = "Hacker";
				break;
			case 22:
				newDialogueClass.className = "Hobo";
				break;
			case 23:
				newDialogueClass.className = "Janitor";
				break;
			case 24:
				newDialogueClass.className = "Judge";
				break;
			case 25:
				newDialogueClass.className = "Lawyer";
				break;
			case 26:
				newDialogueClass.className = "Magician";
				break;
			case 27:
				newDialogueClass.className = "Mortician";
				break;
			case 28:
				newDialogueClass.className = "Musician";
				break;
			case 29:
				newDialogueClass.className = "OfficeDrone";
				break;
			case 30:
				newDialogueClass.className = "Pastor";
				break;
			case 31:
				newDialogueClass.className = "Pimp";
				break;
			case 32:
				newDialogueClass.className = "Politician";
				break;
			case 33:
				newDialogueClass.className = "Prostitute";
				break;
			case 34:
				newDialogueClass.className = "Reporter";
				break;
			case 35:
				newDialogueClass.className = "Robot";
				break;
			case 36:
				newDialogueClass.className = "Scientist";
				break;
			case 37:
				newDialogueClass.className = "Shopkeeper";
				break;
			case 38:
				newDialogueClass.className = "Slave";
				break;
			case 39:
				newDialogueClass.className = "Slavemaster";
				break;
			case 40:
				newDialogueClass.className = "Soldier";
				break;
			case 41:
				newDialogueClass.className = "Thief";
				break;
			case 42:
				newDialogueClass.className = "Vampire";
				break;
			case 43:
				newDialogueClass.className = "Worker";
				break;
			case 44:
				newDialogueClass.className = "Zombie";
				break;
			case 45:
				newDialogueClass.className = "Wrestler";
				break;
			case 46:
				newDialogueClass.className = "ShapeShifter";
				break;
			case 47:
				newDialogueClass.className = "Assassin";
				break;
			case 48:
				newDialogueClass.className = "Comedian";
				break;
			case 49:
				newDialogueClass.className = "Werewolf";
				break;
			case 50:
				newDialogueClass.className = "WerewolfB";
				break;
			case 51:
				newDialogueClass.className = "ResistanceLeader";
				break;
			case 52:
				newDialogueClass.className = "UpperCruster";
				break;
			case 53:
				newDialogueClass.className = "Mafia";
				break;
			case 54:
				newDialogueClass.className = "Clerk";
				break;
			case 55:
				newDialogueClass.className = "ButlerBot";
				break;
			case 56:
				newDialogueClass.className = "CopBot";
				break;
			case 57:
				newDialogueClass.className = "Cultist";
				break;
			case 58:
				newDialogueClass.className = "Mayor";
				break;
			}

			RefreshDialogue (newDialogueClass, "StartBattle");
			RefreshDialogue (newDialogueClass, "FleeBattle");
			RefreshDialogue (newDialogueClass, "FleeDanger");
			RefreshDialogue (newDialogueClass, "Interact");
			RefreshDialogue (newDialogueClass, "InteractB");
			RefreshDialogue (newDialogueClass, "InteractC");
			RefreshDialogue (newDialogueClass, "InteractHB");
			RefreshDialogue (newDialogueClass, "NoiseReact");
			RefreshDialogue (newDialogueClass, "Idle");
		}
	}

	/// <summary>
	/// Fills the chosen list of the class with lookup keys built as class, category and index, for
	/// indexes 1 to 9. A lookup that returns E_NoDialog is dropped, so categories can have fewer
	/// than nine lines. An unknown category name fills a local list that is thrown away.
	/// </summary>
	public void RefreshDialogue (DialogueType myDialogueClass, string dialogueTypeName)
	{
		string curDialogue;
		List<string> curDialogueList = new List<string> ();
		switch (dialogueTypeName) {
		case "StartBattle":
			// These assignments take the class's own list, so the adds below change the stored
			// DialogueType directly.
			curDialogueList = myDialogueClass.dialogueStartBattle;
			break;
		case "FleeBattle":
			curDialogueList = myDialogueClass.dialogueFleeBattle;
			break;
		case "FleeDanger":
			curDialogueList = myDialogueClass.dialogueFleeDanger;
			break;
		case "Interact":
			curDialogueList = myDialogueClass.dialogueInteract;
			break;
		case "InteractB":
			curDialogueList = myDialogueClass.dialogueInteractB;
			break;
		case "InteractC":
			curDialogueList = myDialogueClass.dialogueInteractC;
			break;
		case "InteractHB":
			curDialogueList = myDialogueClass.dialogueInteractHB;
			break;
		case "NoiseReact":
			curDialogueList = myDialogueClass.dialogueNoiseReact;
			break;
		case "Idle":
			curDialogueList = myDialogueClass.dialogueIdle;
			break;
		}
		for (int i = 1; i < 10; i++) {
			curDialogue = gc.nameDB.GetName (myDialogueClass.className + "_" + dialogueTypeName + "_" + i, "Dialogue");
			if (curDialogue != "E_NoDialog")
				curDialogueList.Add (curDialogue);
		}
		// Fisher-Yates shuffle: Random.Range with ints excludes the upper bound, so r falls
		// between t and Count - 1 and every order is equally likely. It reshuffles the whole list,
		// including any lines that were already in it.
		for (int t = 0; t < curDialogueList.Count; t++) {
			string tmp = curDialogueList [t];
			int r = UnityEngine.Random.Range (t, curDialogueList.Count);
			curDialogueList [t] = curDialogueList [r];
			curDialogueList [r] = tmp;
		}
	}

	/// <summary>
	/// These overloads fill in false for playerSayToAll and importantText, so every call lands on
	/// the three-argument version.
	/// </summary>
	public string SayDialogue (string type)
	{
		return SayDialogue (false, type, false);
	}

	public string SayDialogue (bool playerSayToAll, string type)
	{
		return SayDialogue (playerSayToAll, type, false);
	}

	public string SayDialogue (string type, bool importantText)
	{
		return SayDialogue (false, type, importantText);
	}

}
