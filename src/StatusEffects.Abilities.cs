/*
 * Keeps one special ability per agent as the equipped InvItem and turns presses, holds and
 * releases (from a player or the AI) into that ability's act, with a recharge counted down each
 * frame afterwards. Instant abilities act on the nearest fitting target found by
 * FindAbilityTarget. Charged ones wind up while held and go off on release. Timed acts such as
 * biting, eating, arresting, enslaving and joking run as coroutines on the server or in single
 * player; a client sends the request through objectMult.SpecialAbility and the server sends start
 * and stop messages back. Possession and the werewolf, supercop and zombie changes swap the
 * agent's name, stats and body, and the possessor's own name, health and set-aside traits are kept
 * in fields so Depossess can put them back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The special ability (an InvItem in equippedSpecialAbility whose count is the seconds left to
/// recharge; 0 is ready), the acts it leads to, and the transformations.
/// </summary>
public partial class StatusEffects : MonoBehaviour
{
	/// <summary>
	/// Seconds the ability button has been held since the press that started a charge.
	/// </summary>
	float specialAbilityHeldTime;
	/// <summary>
	/// A charged ability (lunge, charge, spit) is being wound up.
	/// </summary>
	bool chargingSpecialAbility;
	/// <summary>
	/// Scaled seconds gathered toward the next recharge step.
	/// </summary>
	float rechargeTimer;
	/// <summary>
	/// What the ability would act on right now, shown by the indicator above it.
	/// </summary>
	PlayfieldObject specialAbilityTarget;
	/// <summary>
	/// Set online while the server says the agent may not turn invisible (it is being watched).
	/// </summary>
	bool cantGoInvisible;
	/// <summary>
	/// Seconds gathered toward the next check in InvisibleWatchCheck. It goes back to 0 at each
	/// check, so checks come about every half second.
	/// </summary>
	float invisibleWatchTimer;
	/// <summary>
	/// The body a shapeshifter is in, kept hidden until it is left.
	/// </summary>
	Agent possessedAgent;
	/// <summary>
	/// The shapeshifter's own agent name, saved by Possess or PossessClientLight. Depossess puts
	/// back the name, health and maximum health only while this is non-null, then clears it.
	/// </summary>
	string possessorAgentName;
	/// <summary>
	/// The shapeshifter's health when it entered the body. Depossess brings it back, capped at
	/// possessorHealthMax: 40 saved with a maximum of 50 returns 40. Damage taken inside the body
	/// is not counted against it.
	/// </summary>
	float possessorHealth;
	/// <summary>
	/// The shapeshifter's own maximum health, saved at possession and restored by Depossess.
	/// </summary>
	float possessorHealthMax;
	/// <summary>
	/// Traits removed when entering a body and added again by Depossess. The list is cleared before
	/// each possession and after each restore, so no trait is added twice.
	/// </summary>
	List<string> traitsSetAsideWhilePossessing = new List<string>();
	/// <summary>
	/// The agent being knocked about, carried or worked on by a timed ability (arrest, enslave).
	/// </summary>
	Agent actingOnAgent;

	/// <summary>
	/// Resets the ability state to its defaults. possessorHealth and possessorHealthMax are left as
	/// they are, but they are read only while possessorAgentName is set, and that is cleared here.
	/// </summary>
	void RevertAbilityVars()
	{
		specialAbilityHeldTime = 0f;
		chargingSpecialAbility = false;
		rechargeTimer = 0f;
		specialAbilityTarget = null;
		cantGoInvisible = false;
		invisibleWatchTimer = 0f;
		possessedAgent = null;
		possessorAgentName = null;
		traitsSetAsideWhilePossessing.Clear();
		actingOnAgent = null;
	}

	#region Giving and using the ability

	/// <summary>
	/// Builds a new ability item, ready and equipped, and puts it in place of any ability the agent
	/// had before. A null or empty name, or an agent with no inventory, leaves everything
	/// unchanged.
	/// </summary>
	public void GiveSpecialAbility(string abilityName)
	{
		if (abilityName == null || abilityName == string.Empty || agent.inventory == null)
		{
			return;
		}
		InvItem ability = new InvItem();
		ability.invItemName = abilityName;
		ability.agent = agent;
		if (agent.mainGUI != null)
		{
			ability.invInterface = agent.mainGUI.invInterface;
		}
		ability.ItemSetup(false);
		// Abilities start ready; a count above 0 is the seconds left to recharge.
		ability.invItemCount = 0;
		ability.equipped = true;
		agent.inventory.equippedSpecialAbility = ability;
		agent.specialAbility = abilityName;
		if (abilityName == "WerewolfLunge" || abilityName == "Lunge" || abilityName == "Charge" || abilityName == "ZombieSpit")
		{
			// For the four charged attacks, specialAbilityAttack is true only for AI agents
			// (isPlayer 0) and false for players. Every other ability leaves the field as it was.
			agent.specialAbilityAttack = agent.isPlayer == 0;
		}
		// Only a local human player gets the HUD slot. The slot is given its agent before
		// RealStartB runs.
		if (agent.isPlayer > 0 && agent.localPlayer && agent.inventory.buffDisplay != null)
		{
			agent.inventory.buffDisplay.AddSpecialAbility();
			if (agent.inventory.buffDisplay.specialAbilitySlot != null)
			{
				agent.inventory.buffDisplay.specialAbilitySlot.agent = agent;
				agent.inventory.buffDisplay.specialAbilitySlot.RealStartB();
			}
		}
		// A player's own machine hands the ability to the server too.
		if (gc.multiplayerMode && !gc.serverPlayer && agent.localPlayer && !agent.isDummy)
		{
			agent.objectMult.CallCmdAddSpecialAbility(abilityName);
		}
	}

	/// <summary>
	/// Compares the exact name of the equipped ability. Returns false when there is no inventory or
	/// no ability.
	/// </summary>
	public bool hasSpecialAbility(string abilityName)
	{
		if (agent.inventory == null || agent.inventory.equippedSpecialAbility == null)
		{
			return false;
		}
		return agent.inventory.equippedSpecialAbility.invItemName == abilityName;
	}

	InvItem Ability()
	{
		if (agent.inventory == null)
		{
			return null;
		}
		return agent.inventory.equippedSpecialAbility;
	}

	/// <summary>
	/// True only when the count has reached 0, none of the listed blocking states holds and the
	/// level has finished loading. Pressing, special swings and the target indicator all check it.
	/// </summary>
	bool AbilityReady()
	{
		InvItem ability = Ability();
		return ability != null && ability.invItemCount <= 0 && !agent.dead && !agent.ghost && !agent.disappeared && !agent.teleporting && !agent.knockedOut && !agent.frozen && !agent.electrocuted && !agent.fellInHole && !agent.hasGettingArrestedByAgent && !agent.hasGettingBitByAgent && gc.loadComplete;
	}

	/// <summary>
	/// Starts the recharge: the ability cannot be used for that many seconds.
	/// </summary>
	void StartRecharge(int seconds)
	{
		InvItem ability = Ability();
		if (ability == null)
		{
			return;
		}
		// The QuickGame challenge or the Recharged trait halves the wait with integer division and
		// a floor of 1: 5 becomes 2, 3 becomes 1, and 1 becomes 0, which is then raised to 1.
		if (gc.challenges.Contains("QuickGame") || hasTrait("Recharged"))
		{
			seconds = Mathf.Max(1, seconds / 2);
		}
		ability.invItemCount = seconds;
		// Clearing the timer means the first step down comes a full second after the start instead
		// of early from a leftover fraction.
		rechargeTimer = 0f;
		if (agent.isPlayer > 0 && agent.localPlayer && agent.inventory.buffDisplay != null && agent.inventory.buffDisplay.specialAbilitySlot != null)
		{
			agent.inventory.buffDisplay.specialAbilitySlot.MakeNotUsable();
		}
	}

	/// <summary>
	/// Base recharge seconds for each ability. Any name not listed (Bite, Cannibalize, Handcuffs,
	/// Enslave, InvisibleLimitedItem, the weapon-like ones) gets 5.
	/// </summary>
	static int RechargeTime(string abilityName)
	{
		switch (abilityName)
		{
			case "Lunge":
			case "WerewolfLunge":
			case "ZombieSpit":
				return 3;
			case "Toss":
				return 2;
			case "Joke":
			case "Possess":
				return 10;
			case "WerewolfTransform":
				return 20;
			default:
				return 5;
		}
	}

	/// <summary>
	/// Makes the ability ready at once and drops any charge in progress. Only the local fields are
	/// touched; the networked charge flags and prepare sounds that CancelCharging handles are left
	/// as they are.
	/// </summary>
	public void RechargeSpecialAbilityImmediate()
	{
		InvItem ability = Ability();
		if (ability != null)
		{
			ability.invItemCount = 0;
		}
		rechargeTimer = 0f;
		chargingSpecialAbility = false;
		specialAbilityHeldTime = 0f;
	}

	/// <summary>
	/// The button was pressed (a player) or the AI decided to use the ability.
	/// </summary>
	public void PressedSpecialAbility()
	{
		InvItem ability = Ability();
		// Nothing happens in the HomeBase level or while the agent is operating.
		if (ability == null || gc.levelType == "HomeBase" || agent.isOperating)
		{
			return;
		}
		string abilityName = ability.invItemName;
		// Weapon-like abilities (chloroform, the stealing glove) are swung by the attack code.
		if (ability.isWeapon)
		{
			return;
		}
		if (abilityName == "Laptop")
		{
			UseLaptop(ability);
			return;
		}
		// While in a body, the Possess button means leave it. recentlyPossessed blocks this for
		// half a second after entering.
		if (agent.possessing && abilityName == "Possess")
		{
			if (!recentlyPossessed)
			{
				StartDepossessFromButton();
			}
			return;
		}
		// In werewolf form the transform button does nothing.
		if (hasStatusEffect("WerewolfEffect") && abilityName == "WerewolfTransform")
		{
			return;
		}
		if (!AbilityReady())
		{
			// The "CantDo" sound plays only for a local player whose ability is still recharging
			// and who is not charging. Other reasons for not being ready stay silent.
			if (agent.isPlayer > 0 && agent.localPlayer && !chargingSpecialAbility && ability.invItemCount > 0)
			{
				gc.audioHandler.Play(agent, "CantDo");
			}
			return;
		}
		// Using any ability first takes the agent out of the cardboard box, leaving the box item
		// in the inventory.
		ExitBox(false);
		switch (abilityName)
		{
			case "Lunge":
			case "WerewolfLunge":
				// Charged abilities only start winding up here. HeldSpecialAbility adds the held
				// time and ReleasedSpecialAbility makes them go off, which is also when their
				// recharge starts.
				chargingSpecialAbility = true;
				specialAbilityHeldTime = 0f;
				agent.objectMult.chargingSpecialLunge = true;
				gc.audioHandler.Play(agent, "LungePrepare");
				break;
			case "Charge":
				chargingSpecialAbility = true;
				specialAbilityHeldTime = 0f;
				agent.objectMult.chargingSpecialCharge = true;
				gc.audioHandler.Play(agent, "ChargePrepare");
				break;
			case "ZombieSpit":
				chargingSpecialAbility = true;
				specialAbilityHeldTime = 0f;
				gc.audioHandler.Play(agent, "ZombieSpitCharge");
				break;
			case "Bite":
				// The target may be null when nothing fits or the cast fails. Each Use method then
				// returns without doing anything.
				UseBite(FindAbilityTarget(abilityName) as Agent);
				break;
			case "Cannibalize":
				UseCannibalize(FindAbilityTarget(abilityName) as Agent);
				break;
			case "Handcuffs":
				UseArrest(FindAbilityTarget(abilityName) as Agent);
				break;
			case "Enslave":
				UseEnslave(FindAbilityTarget(abilityName) as Agent);
				break;
			case "Possess":
				UsePossess(FindAbilityTarget(abilityName) as Agent);
				break;
			case "Toss":
				UseToss(FindAbilityTarget(abilityName) as ObjectReal);
				break;
			case "Joke":
				// makingJoke stops a second joke from overlapping. The host runs Joke itself. A
				// client sets the flag here and clears it after the same two seconds the listeners
				// wait. The recharge starts on both paths.
				if (!makingJoke)
				{
					if (gc.serverPlayer || !gc.multiplayerMode)
					{
						StartCoroutine(Joke());
					}
					else
					{
						makingJoke = true;
						agent.objectMult.SpecialAbility("Joke", null);
						StartCoroutine(ClearMakingJokeLater());
					}
					StartRecharge(RechargeTime(abilityName));
				}
				break;
			case "InvisibleLimitedItem":
				// Starts only when the agent is not already invisible and not being watched. No
				// recharge starts here; RemoveInvisibleLimited starts it when the effect ends.
				if (!agent.invisible && !cantGoInvisible)
				{
					if (gc.serverPlayer || !gc.multiplayerMode)
					{
						StartInvisibleLimited();
					}
					else
					{
						// A client asks the server and also starts the effect on its own machine.
						agent.objectMult.SpecialAbility("InvisibleLimited", null);
						StartInvisibleLimited();
					}
				}
				else if (cantGoInvisible)
				{
					gc.audioHandler.Play(agent, "CantDo");
				}
				break;
			case "WerewolfTransform":
				if (!agent.transforming)
				{
					// Both paths start the change here. The host sends "WerewolfTransform" and a
					// client sends "WerewolfTransformStart". The recharge begins only when the
					// agent turns back.
					if (gc.serverPlayer || !gc.multiplayerMode)
					{
						WerewolfTransformStart();
						agent.objectMult.SpecialAbility("WerewolfTransform", null);
					}
					else
					{
						WerewolfTransformStart();
						agent.objectMult.SpecialAbility("WerewolfTransformStart", null);
					}
				}
				break;
			case "TutorialAbility":
				// The tutorial ability only reports its use, shows text and plays a sound before
				// recharging.
				gc.tutorial.UsedSpecialAbility();
				CreateBuffText("TutorialAbility");
				gc.audioHandler.Play(agent, "Recharge");
				StartRecharge(RechargeTime(abilityName));
				break;
		}
	}

	/// <summary>
	/// Called every frame the button stays down (or the AI keeps charging).
	/// </summary>
	public void HeldSpecialAbility()
	{
		// Does nothing unless PressedSpecialAbility started a charge.
		if (!chargingSpecialAbility)
		{
			return;
		}
		// Being killed, knocked out or frozen mid-charge calls the charge off with no attack and
		// no recharge.
		if (agent.dead || agent.knockedOut || agent.frozen)
		{
			CancelCharging();
			return;
		}
		specialAbilityHeldTime += Time.deltaTime;
		// The AI lets go once fully wound up.
		if (agent.isPlayer == 0 && specialAbilityHeldTime >= 0.8f)
		{
			// Through this path the AI always lets go at 0.8 seconds, and ReleasedSpecialAbility
			// counts any AI release as wound up.
			ReleasedSpecialAbility();
		}
	}

	/// <summary>
	/// The button was let go (or the AI stopped). A charged ability goes off if it was held long
	/// enough, and is called off otherwise.
	/// </summary>
	public void ReleasedSpecialAbility()
	{
		if (!chargingSpecialAbility)
		{
			return;
		}
		InvItem ability = Ability();
		// A player must hold for at least 0.2 seconds. A 0.1 second tap fires nothing, starts no
		// recharge, and leaves the ability ready.
		bool wound = specialAbilityHeldTime >= 0.2f || agent.isPlayer == 0;
		// The charge is ended before the checks, so the flags and prepare sounds stop whether the
		// ability fires or not.
		CancelCharging();
		if (ability == null || !wound || agent.dead || agent.ghost)
		{
			return;
		}
		switch (ability.invItemName)
		{
			case "Lunge":
			case "WerewolfLunge":
				agent.melee.specialLunge = true;
				// An AI with an opponent attacks it directly. Otherwise the aim object is set to
				// the agent itself and CheckAttack(true) runs.
				if (agent.isPlayer == 0 && agent.opponent != null)
				{
					agent.melee.AttackSpecial(agent.opponent);
				}
				else
				{
					specialAttackAimObject = agent;
					agent.melee.CheckAttack(true);
				}
				StartRecharge(RechargeTime(ability.invItemName));
				break;
			case "Charge":
				agent.movement.StartChargingForward();
				gc.audioHandler.Play(agent, "ChargeLaunch");
				StartRecharge(RechargeTime(ability.invItemName));
				break;
			case "ZombieSpit":
				// The spit is fired as a ZombieSpit bullet from the agent's gun.
				agent.gun.spawnBullet(bulletStatus.ZombieSpit, null, -1, true);
				gc.audioHandler.Play(agent, "ZombieSpitFire");
				StartRecharge(RechargeTime(ability.invItemName));
				break;
		}
	}

	/// <summary>
	/// Clears both the local and the networked charge flags and stops all three prepare sounds,
	/// whichever one was playing.
	/// </summary>
	void CancelCharging()
	{
		chargingSpecialAbility = false;
		specialAbilityHeldTime = 0f;
		agent.objectMult.chargingSpecialLunge = false;
		agent.objectMult.chargingSpecialCharge = false;
		gc.audioHandler.Stop(agent, "LungePrepare");
		gc.audioHandler.Stop(agent, "ChargePrepare");
		gc.audioHandler.Stop(agent, "ZombieSpitCharge");
	}

	/// <summary>
	/// For weapon-like abilities swung by the attack button: the object the special swing aims at
	/// (the agent itself when there is nothing in reach), or null when it cannot be used now.
	/// fromAttackButton marks a check made as the button goes down.
	/// </summary>
	public PlayfieldObject CanSpecialAttack(bool fromAttackButton)
	{
		InvItem ability = Ability();
		// Only abilities whose item type is "WeaponMelee" take part, and only when AbilityReady
		// holds.
		if (ability == null || ability.itemType != "WeaponMelee" || !AbilityReady())
		{
			return null;
		}
		// No special swing while operating or while another attack animation is still playing.
		if (agent.isOperating || agent.melee.attackAnimPlaying)
		{
			return null;
		}
		PlayfieldObject target = FindAbilityTarget(ability.invItemName);
		if (target == null)
		{
			target = agent;
		}
		specialAttackAimObject = target;
		// A check made with fromAttackButton false only reports the target and starts no wait.
		if (fromAttackButton && ability.invItemName != "ChloroformHankie")
		{
			// The chloroform sets its own wait when it lands; the others wait from the swing.
			StartRecharge(RechargeTime(ability.invItemName));
		}
		return target;
	}

	/// <summary>
	/// Shows or hides the targeting display for the laptop item. It runs only for a local player.
	/// </summary>
	void UseLaptop(InvItem laptop)
	{
		if (!agent.localPlayer)
		{
			return;
		}
		if (agent.mainGUI.showingTarget && agent.mainGUI.targetItem == laptop)
		{
			agent.mainGUI.invInterface.HideTarget();
		}
		else
		{
			agent.mainGUI.invInterface.ShowTarget(laptop);
		}
	}

	/// <summary>
	/// Per frame: counts the recharge down, and for a local player shows what the ability would
	/// act on.
	/// </summary>
	void SpecialAbilityUpdate()
	{
		InvItem ability = Ability();
		if (ability == null)
		{
			return;
		}
		// The countdown runs only while the game is not paused, the agent is alive and loading is
		// done. With frames of 0.3 seconds, the timer reaches 1.2 on the fourth frame; 1 is taken
		// off, leaving 0.2, and the count drops from 3 to 2.
		if (ability.invItemCount > 0 && Time.timeScale != 0f && !agent.dead && gc.loadComplete)
		{
			rechargeTimer += Time.deltaTime;
			if (rechargeTimer >= 1f)
			{
				rechargeTimer -= 1f;
				ability.invItemCount--;
				// The count is held at 0. Reaching it gives a local player the "Recharged" text
				// and sound.
				if (ability.invItemCount <= 0)
				{
					ability.invItemCount = 0;
					if (agent.isPlayer > 0 && agent.localPlayer)
					{
						CreateBuffText("Recharged", agent.objectNetID);
						gc.audioHandler.Play(agent, "Recharge");
					}
				}
			}
		}
		// The watch check runs only for the limited invisibility ability and only where the agent
		// is simulated (server or single player).
		if (ability.invItemName == "InvisibleLimitedItem" && !agent.dead && gc.loadComplete && (gc.serverPlayer || !gc.multiplayerMode))
		{
			InvisibleWatchCheck();
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.specialAbilityIndicator != null)
		{
			PlayfieldObject target = null;
			// No target is shown while the ability is not ready or while possessing. An indicator
			// still pointing at something is reverted.
			if (AbilityReady() && !agent.possessing)
			{
				target = FindAbilityTarget(ability.invItemName);
			}
			specialAbilityTarget = target;
			if (target != null)
			{
				string extraInfo = string.Empty;
				if (ability.invItemName == "Handcuffs" && target.isAgent)
				{
					// For handcuffs, the indicator also shows Innocent or Guilty, based on the
					// target's IsInnocent test toward this agent.
					extraInfo = ((Agent)target).statusEffects.IsInnocent(agent) ? "Innocent" : "Guilty";
				}
				agent.specialAbilityIndicator.ShowIndicator(target, IndicatorType(ability.invItemName), extraInfo);
			}
			else if (agent.specialAbilityIndicator.playfieldObject != null)
			{
				agent.specialAbilityIndicator.Revert();
			}
		}
	}

	/// <summary>
	/// Maps two ability names to their indicator names. Every other name is passed through
	/// unchanged.
	/// </summary>
	static string IndicatorType(string abilityName)
	{
		switch (abilityName)
		{
			case "ChloroformHankie":
				return "Chloroform";
			case "StealingGlove":
				return "Steal";
			default:
				return abilityName;
		}
	}

	/// <summary>
	/// The nearest thing in reach the ability can act on, or null.
	/// </summary>
	PlayfieldObject FindAbilityTarget(string abilityName)
	{
		// Reach is 0.8 by default and 1.28 for Possess. Cannibalize looks only at dead agents, and
		// Toss searches objects instead. Any name not listed returns null, so charged abilities
		// and Joke never get a target.
		float range = 0.8f;
		bool wantsDead = false;
		switch (abilityName)
		{
			case "Bite":
			case "Handcuffs":
			case "Enslave":
			case "ChloroformHankie":
			case "StealingGlove":
				break;
			case "Possess":
				range = 1.28f;
				break;
			case "Cannibalize":
				wantsDead = true;
				break;
			case "Toss":
				return FindTossTarget(range);
			default:
				return null;
		}
		Agent best = null;
		// bestDistance starts at the reach and shrinks to each accepted agent's distance, so the
		// nearest agent passing every test wins. Agents at 0.5 and 0.3 give the one at 0.3. One at
		// 0.9 never qualifies with a reach of 0.8. At equal distance, the later agent in the list
		// wins.
		float bestDistance = range;
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent other = gc.agentList[i];
			// Comparing dead with wantsDead keeps only bodies for Cannibalize and only living
			// agents for every other ability.
			if (other == agent || other.objectAgent || other.ghost || other.disappeared || other.fellInHole || other.teleporting || other.hologram || other.dead != wantsDead)
			{
				continue;
			}
			if (other.hasGettingBitByAgent || other.hasGettingArrestedByAgent || other.inhuman || other.objectMultExtra.hidden)
			{
				continue;
			}
			float distance = Vector2.Distance(agent.curPosition, other.curPosition);
			if (distance > bestDistance)
			{
				continue;
			}
			// The per-ability rules and then line of sight are checked only for agents already
			// within the current best distance.
			if (!CanActOn(abilityName, other))
			{
				continue;
			}
			if (!agent.movement.HasLOSObject360(other))
			{
				continue;
			}
			best = other;
			bestDistance = distance;
		}
		return best;
	}

	/// <summary>
	/// Rules for each ability. With pvp on, players can be bitten, chloroformed, robbed or
	/// handcuffed. Any other name returns false.
	/// </summary>
	bool CanActOn(string abilityName, Agent other)
	{
		switch (abilityName)
		{
			case "Cannibalize":
				return !other.cantCannibalize && !other.bodyVanished && !other.resurrect;
			case "Handcuffs":
				return !other.arrested && !other.knockedOut && (other.isPlayer == 0 || gc.pvp) && !other.statusEffects.hasStatusEffect("Invincible");
			case "Enslave":
				// Enslave takes only non-players with no owners who are not zombified and do not
				// hold Enslave themselves.
				return other.slaveOwners.Count == 0 && other.isPlayer == 0 && !other.zombified && !other.statusEffects.hasSpecialAbility("Enslave");
			case "Possess":
				// Possess excludes players, zombies, shapeshifters, and any agent already
				// possessed once, since wasPossessed2 stays set after Possess.
				return other.isPlayer == 0 && !other.zombified && !other.wasPossessed2 && other.agentName != "ShapeShifter";
			case "Bite":
			case "ChloroformHankie":
			case "StealingGlove":
				return other.isPlayer == 0 || gc.pvp;
		}
		return false;
	}

	/// <summary>
	/// Returns the nearest pick-uppable object strictly inside the reach that is not destroyed,
	/// being destroyed or in use. No line of sight is checked, and at equal distance the earlier
	/// object wins.
	/// </summary>
	ObjectReal FindTossTarget(float range)
	{
		ObjectReal best = null;
		float bestDistance = range;
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (!objectReal.pickUppable || objectReal.destroyed || objectReal.destroying || objectReal.interactingAgent != null)
			{
				continue;
			}
			float distance = Vector2.Distance(agent.curPosition, objectReal.curPosition);
			if (distance < bestDistance)
			{
				best = objectReal;
				bestDistance = distance;
			}
		}
		return best;
	}

	#endregion

	#region Biting and cannibalizing

	/// <summary>
	/// Refuses while the agent is already biting. The host runs Bite and sends "StartBiting". A
	/// client links the pair on its own machine and asks the server with "Bite".
	/// </summary>
	void UseBite(Agent target)
	{
		if (target == null || agent.bitingAgent != null)
		{
			return;
		}
		StartBiting(target);
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			StartCoroutine(Bite(target));
			agent.objectMult.SpecialAbility("StartBiting", target);
		}
		else
		{
			agent.objectMult.SpecialAbility("Bite", target);
		}
	}

	/// <summary>
	/// Links biter and victim both ways, stops the biter's path and turns it toward the victim. It
	/// also ends limited invisibility, which starts that ability's recharge.
	/// </summary>
	public void StartBiting(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			return;
		}
		agent.SetBitingAgent(otherAgent);
		otherAgent.SetGettingBitByAgent(agent);
		agent.movement.PathStop();
		agent.movement.RotateToAgent(otherAgent);
		RemoveInvisibleLimited();
	}

	/// <summary>
	/// Drinks from otherAgent for up to three seconds: every half second it loses health and the
	/// biter gains it back. Runs where the biter is run.
	/// </summary>
	public IEnumerator Bite(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			yield break;
		}
		// The recharge (5 seconds) starts as the bite begins, not when it ends.
		StartRecharge(RechargeTime("Bite"));
		float timeBiting = 0f;
		while (timeBiting < 3f)
		{
			yield return new WaitForSeconds(0.5f);
			timeBiting += 0.5f;
			// Each half-second tick first checks that the link still holds, both agents are alive,
			// the victim has not disappeared and they are within 1.28. Six full ticks drain up to
			// 30 health.
			if (agent.bitingAgent != otherAgent || agent.dead || otherAgent.dead || otherAgent.disappeared || Vector2.Distance(agent.curPosition, otherAgent.curPosition) > 1.28f)
			{
				break;
			}
			gc.audioHandler.Play(agent, "BloodSuck");
			otherAgent.deathMethod = "Bite";
			otherAgent.deathKiller = agent.agentName;
			otherAgent.SetJustHitByAgent(agent);
			otherAgent.justHitByAgent2 = agent;
			otherAgent.lastHitByAgent = agent;
			otherAgent.statusEffects.ChangeHealth(-5f);
			if (hasTrait("BloodRestoresHealth") || agent.agentName == "Vampire")
			{
				// Healing is capped at the missing health: at 98 of 100, the biter gains 2 instead
				// of 5.
				ChangeHealth(Mathf.Min(5f, agent.healthMax - agent.health));
			}
			if (otherAgent.isPlayer == 0 && gc.serverPlayer)
			{
				// An AI victim turns hateful, but only when decided on the server.
				otherAgent.relationships.SetRel(agent, "Hateful");
			}
		}
		// The links are cleared whether the bite ran its course or was broken, and the server
		// sends the stop to other machines.
		StopBiting(otherAgent);
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			agent.objectMult.SpecialAbility("StopBiting", otherAgent);
		}
	}

	public void StopBiting(Agent otherAgent)
	{
		// A link is cleared only if it still points at this pair (or null was passed), so a newer
		// bite by or on either agent is left alone.
		if (agent.bitingAgent == otherAgent || otherAgent == null)
		{
			agent.SetBitingAgent(null);
		}
		if (otherAgent != null && otherAgent.objectMult.gettingBitByAgent == agent)
		{
			otherAgent.SetGettingBitByAgent(null);
		}
	}

	/// <summary>
	/// Unlike biting, a client only links the pair and sends "Cannibalize"; the coroutine runs on
	/// the server.
	/// </summary>
	void UseCannibalize(Agent target)
	{
		if (target == null || agent.bitingAgent != null)
		{
			return;
		}
		StartCannibalizing(target);
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			StartCoroutine(Cannibalize(target));
		}
		else
		{
			agent.objectMult.SpecialAbility("Cannibalize", target);
		}
	}

	public void StartCannibalizing(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			return;
		}
		agent.SetBitingAgent(otherAgent);
		otherAgent.SetGettingBitByAgent(agent);
		agent.movement.PathStop();
		agent.movement.RotateToAgent(otherAgent);
		RemoveInvisibleLimited();
	}

	/// <summary>
	/// Eats a dead body for two and a half seconds; if not stopped, the eater gains health and
	/// the body is gone.
	/// </summary>
	public IEnumerator Cannibalize(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			yield break;
		}
		StartRecharge(RechargeTime("Cannibalize"));
		float timeEating = 0f;
		bool finished = true;
		while (timeEating < 2.5f)
		{
			yield return new WaitForSeconds(0.5f);
			timeEating += 0.5f;
			// finished stays true only if all five half-second ticks pass with the body still
			// dead, nearby and linked. Any break leaves the body uneaten.
			if (agent.bitingAgent != otherAgent || agent.dead || !otherAgent.dead || otherAgent.disappeared || Vector2.Distance(agent.curPosition, otherAgent.curPosition) > 1.28f)
			{
				finished = false;
				break;
			}
			gc.audioHandler.Play(agent, "BiteCannibal");
			gc.spawnerMain.SpawnNoise(agent.tr.position, 0.5f, null, null, agent);
		}
		if (finished)
		{
			gc.audioHandler.Play(agent, "CannibalFinish");
			float healthGain = 20f;
			if (hasTrait("CannibalizeRestoresHealth"))
			{
				healthGain = 40f;
			}
			ChangeHealth(Mathf.Min(healthGain, agent.healthMax - agent.health));
			// The health text shows the full gain even when the gain was capped: at 90 of 100, a
			// gain of 20 heals 10 but still shows +20.
			gc.spawnerMain.SpawnStatusText(agent, "HealthUp", "+" + (int)healthGain);
		}
		StopCannibalizing(otherAgent, finished);
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			// Clients are told whether the body was eaten, so they know whether it bursts.
			agent.objectMult.SpecialAbility(finished ? "StopCannibalizing" : "StopCannibalizingNoGibs", otherAgent);
		}
	}

	/// <summary>
	/// Ends the eating; with gibs the body is eaten up and bursts.
	/// </summary>
	public void StopCannibalizing(Agent otherAgent, bool gibs)
	{
		if (agent.bitingAgent == otherAgent || otherAgent == null)
		{
			agent.SetBitingAgent(null);
		}
		if (otherAgent == null)
		{
			return;
		}
		if (otherAgent.objectMult.gettingBitByAgent == agent)
		{
			otherAgent.SetGettingBitByAgent(null);
		}
		// An eaten body is marked cantCannibalize, so CanActOn rejects it from then on.
		if (gibs)
		{
			otherAgent.cantCannibalize = true;
			otherAgent.statusEffects.NormalGib();
		}
	}

	#endregion

	#region Arrest, enslave, joke, toss

	void UseArrest(Agent target)
	{
		// arrestingAgent is shared by arresting and enslaving, so either one blocks the other.
		// Both machines run Arrest; the host sends "StartArrest" and a client sends "Arrest".
		if (target == null || agent.arrestingAgent != null)
		{
			return;
		}
		StartArrest(target);
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			StartCoroutine(Arrest());
			agent.objectMult.SpecialAbility("StartArrest", target);
		}
		else
		{
			agent.objectMult.SpecialAbility("Arrest", target);
			StartCoroutine(Arrest());
		}
	}

	/// <summary>
	/// Links both agents, makes the arrester the target's interacting agent, stops the arrester's
	/// path and ends limited invisibility.
	/// </summary>
	public void StartArrest(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			return;
		}
		agent.SetArrestingAgent(otherAgent);
		otherAgent.SetGettingArrestedByAgent(agent);
		otherAgent.interactingAgent = agent;
		agent.movement.PathStop();
		RemoveInvisibleLimited();
	}

	/// <summary>
	/// Holds the one being arrested for two seconds. A player fills the operating bar, whose end
	/// makes the arrest; others finish here where they are run.
	/// </summary>
	public IEnumerator Arrest()
	{
		yield return StartCoroutine(HoldTarget("Arresting"));
	}

	/// <summary>
	/// Works like UseArrest, with enslaving messages.
	/// </summary>
	void UseEnslave(Agent target)
	{
		if (target == null || agent.arrestingAgent != null)
		{
			return;
		}
		StartEnslave(target);
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			StartCoroutine(Enslave());
			agent.objectMult.SpecialAbility("StartEnslave", target);
		}
		else
		{
			agent.objectMult.SpecialAbility("Enslave", target);
			StartCoroutine(Enslave());
		}
	}

	public void StartEnslave(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			return;
		}
		agent.SetArrestingAgent(otherAgent);
		otherAgent.SetGettingArrestedByAgent(agent);
		otherAgent.interactingAgent = agent;
		agent.movement.PathStop();
		RemoveInvisibleLimited();
	}

	public IEnumerator Enslave()
	{
		yield return StartCoroutine(HoldTarget("Enslaving"));
	}

	/// <summary>
	/// Shared by arresting and enslaving; both recharge for 5 seconds. There are three cases. A
	/// local player fills the target's two-second Operating bar. A remote player on the server, or
	/// any agent on a client, stops here. An AI run by the server is held frame by frame.
	/// </summary>
	IEnumerator HoldTarget(string barType)
	{
		Agent target = agent.arrestingAgent;
		if (target == null)
		{
			yield break;
		}
		StartRecharge(RechargeTime(barType == "Arresting" ? "Handcuffs" : "Enslave"));
		if (agent.isPlayer > 0 && agent.localPlayer)
		{
			// The bar ends in FinishedOperating (done) or in the cancel of the arrest or enslaving.
			yield return target.StartCoroutine(target.Operating(agent, null, 2f, false, barType));
			yield break;
		}
		if (agent.isPlayer > 0 || !gc.serverPlayer)
		{
			// A remote player's own machine fills the bar and reports the end.
			yield break;
		}
		// The target records who is operating on it and the bar type before FinishedOperating is
		// called at the end.
		target.operatingAgent = agent;
		target.operatingBarType = barType;
		float timeHeld = 0f;
		while (timeHeld < 2f)
		{
			yield return null;
			timeHeld += Time.deltaTime;
			// Breaking off cancels the act only if the target still names this agent as its
			// arrester.
			if (agent.arrestingAgent != target || agent.dead || agent.knockedOut || target.dead || Vector2.Distance(agent.curPosition, target.curPosition) > 1.28f)
			{
				if (target.gettingArrestedByAgent == agent)
				{
					if (barType == "Arresting")
					{
						target.agentInteractions.CancelArrest(target);
					}
					else
					{
						target.agentInteractions.CancelEnslave(target);
					}
				}
				yield break;
			}
		}
		// Two seconds held without a break completes the arrest or enslaving.
		target.agentInteractions.FinishedOperating(target);
	}

	/// <summary>
	/// Tells a joke: the agents nearby stop to listen, and most laugh (and warm to the teller).
	/// </summary>
	public IEnumerator Joke()
	{
		makingJoke = true;
		agent.movement.PathStop();
		gc.audioHandler.Play(agent, "AgentJoke");
		if (gc.serverPlayer)
		{
			// The joke is heard around: those who hear it come over to listen.
			gc.spawnerMain.SpawnNoise(agent.tr.position, 1f, agent, "Joke", agent);
		}
		List<Agent> listeners = new List<Agent>();
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent other = gc.agentList[i];
			// Listeners are non-player, living, non-ghost, human, non-object agents that are not
			// hostile, are within 4.48, see the teller and can understand them.
			if (other != agent && other.isPlayer == 0 && !other.dead && !other.ghost && !other.inhuman && !other.objectAgent && other.relationships.GetRelCode(agent) != relStatus.Hostile && Vector2.Distance(agent.curPosition, other.curPosition) < 4.48f && other.movement.HasLOSObject360(agent) && other.CanUnderstandEachOther(agent, true))
			{
				other.listeningToAgentsJoke = agent;
				listeners.Add(other);
			}
		}
		yield return new WaitForSeconds(2f);
		for (int i = 0; i < listeners.Count; i++)
		{
			Agent listener = listeners[i];
			// A listener who died, or whose listening was cleared or taken by another teller, gets
			// nothing.
			if (listener.dead || listener.listeningToAgentsJoke != agent)
			{
				continue;
			}
			listener.listeningToAgentsJoke = null;
			Relationship relationship = listener.relationships.GetRelationship(agent);
			if (relationship == null)
			{
				continue;
			}
			// Only the first joke told to a listener can win them over; later ones just amuse.
			bool firstJoke = relationship.toldJoke == 0;
			relationship.toldJoke++;
			// Each listener laughs with an 85% chance if the teller is Likeable and 70% otherwise.
			// Only a neutral listener hearing a first joke, decided on the server, becomes
			// friendly.
			if (gc.percentChance(hasTrait("Likeable") ? 85 : 70))
			{
				gc.audioHandler.Play(listener, "AgentLaugh");
				if (firstJoke && gc.serverPlayer && listener.relationships.GetRelCode(agent) == relStatus.Neutral)
				{
					listener.relationships.SetRel(agent, "Friendly");
				}
			}
		}
		makingJoke = false;
	}

	/// <summary>
	/// Clears the client's joke flag after the same two seconds the joke lasts on the host.
	/// </summary>
	IEnumerator ClearMakingJokeLater()
	{
		yield return new WaitForSeconds(2f);
		makingJoke = false;
	}

	/// <summary>
	/// Refuses while something is already lifted. The object is lifted locally, "Toss" is sent in
	/// any multiplayer game, and a 2-second recharge starts.
	/// </summary>
	void UseToss(ObjectReal target)
	{
		if (target == null || agent.hoistingObject != null)
		{
			return;
		}
		Toss(target);
		if (gc.multiplayerMode)
		{
			agent.objectMult.SpecialAbility("Toss", target);
		}
		StartRecharge(RechargeTime("Toss"));
	}

	/// <summary>
	/// Lifts the object overhead, ready to be thrown as the TossItem weapon.
	/// </summary>
	public void Toss(ObjectReal myObject)
	{
		// Hides the object's sprite, collider and hitbox, shows its sprite as the agent's second
		// held item, and marks the walls dirty. Then it makes sure the agent has a single TossItem
		// and equips it.
		if (myObject == null || agent.hoistingObject != null)
		{
			return;
		}
		agent.hoistingObject = myObject;
		agent.isHoisting = true;
		myObject.objectSprite.meshRenderer.enabled = false;
		if (myObject.objectCollider != null)
		{
			myObject.objectCollider.enabled = false;
		}
		if (myObject.objectSprite.objectHitbox != null)
		{
			myObject.objectSprite.objectHitbox.enabled = false;
		}
		agent.agentHitboxScript.heldItem2Renderer.sharedMaterial = gc.spawnerMain.objectRealsMaterial;
		agent.agentHitboxScript.heldItem2.SetSprite(gc.spawnerMain.objectSprites, myObject.objectName);
		gc.tileInfo.DirtyWalls();
		if (agent.inventory != null)
		{
			InvItem tossItem = agent.inventory.FindItem("TossItem");
			if (tossItem == null)
			{
				tossItem = agent.inventory.AddItem("TossItem", 1);
			}
			if (tossItem != null)
			{
				agent.inventory.EquipWeapon(tossItem, false);
			}
		}
	}

	#endregion

	#region Hiding and invisibility

	/// <summary>
	/// Hides in a bush (or, with null, in whatever the agent is standing in).
	/// </summary>
	public void BecomeHidden(ObjectReal hiddenInObject)
	{
		// Dead agents and ghosts cannot hide.
		if (agent.dead || agent.ghost)
		{
			return;
		}
		agent.hiddenInObject = hiddenInObject;
		agent.objectMultExtra.Networkhidden = true;
		agent.SetInvisible(true);
		if (hiddenInObject != null)
		{
			// The agent snaps to the object's x and y but keeps its own z.
			agent.tr.position = new Vector3(hiddenInObject.tr.position.x, hiddenInObject.tr.position.y, agent.tr.position.z);
		}
		// Only an AI's light is turned off.
		if (agent.lightReal != null && agent.isPlayer == 0)
		{
			agent.lightReal.gameObject.SetActive(false);
		}
		agent.rb.velocity = Vector2.zero;
		agent.movement.PathStop();
		gc.audioHandler.Play(agent, "GoInvisible");
		gc.tileInfo.DirtyWalls();
		// The network message goes out only when hiding in an object, not for a null hiding place.
		if (hiddenInObject != null)
		{
			agent.objectMult.BecomeHidden();
		}
	}

	public void BecomeNotHidden()
	{
		// Hiding counts whether it came from the networked flag or from an object, and only then
		// is the change sent on.
		bool wasHidden = agent.objectMultExtra.hidden || agent.hiddenInObject != null;
		if (wasHidden)
		{
			agent.objectMultExtra.Networkhidden = false;
		}
		agent.hiddenInObject = null;
		// The agent stays invisible while any of the three invisibility effects remains.
		if (!hasStatusEffect("Invisible") && !hasStatusEffect("InvisiblePermanent") && !hasStatusEffect("InvisibleLimited"))
		{
			agent.SetInvisible(false);
		}
		// The light comes back unless the agent has disappeared.
		if (agent.lightReal != null && !agent.disappeared)
		{
			agent.lightReal.gameObject.SetActive(true);
		}
		gc.tileInfo.DirtyWalls();
		if (wasHidden)
		{
			agent.objectMult.BecomeNotHidden();
		}
	}

	/// <summary>
	/// The assassin's limited invisibility: it lasts until the agent attacks or is hit.
	/// </summary>
	public void StartInvisibleLimited()
	{
		if (agent.invisible || agent.dead || cantGoInvisible)
		{
			return;
		}
		// Refused while the agent is already invisible, dead or watched.
		AddStatusEffect("InvisibleLimited", false, null, NetworkInstanceId.Invalid, true, -1);
		agent.countdownToInvisible = 0;
	}

	/// <summary>
	/// Ends the effect and starts a 5-second recharge, but only when the effect was on and this
	/// agent holds the item. Starting a bite, an eating, an arrest or an enslaving calls it.
	/// </summary>
	public void RemoveInvisibleLimited()
	{
		if (hasStatusEffect("InvisibleLimited"))
		{
			RemoveStatusEffect("InvisibleLimited", false);
			if (hasSpecialAbility("InvisibleLimitedItem"))
			{
				StartRecharge(RechargeTime("InvisibleLimitedItem"));
			}
		}
	}

	/// <summary>
	/// Set by the watch check, or by the server's message on a player's own machine.
	/// </summary>
	public void CanGoInvisible()
	{
		cantGoInvisible = false;
	}

	/// <summary>
	/// Someone is watching: limited invisibility cannot start.
	/// </summary>
	public void CantGoInvisible()
	{
		cantGoInvisible = true;
	}

	/// <summary>
	/// Where the agent is run, checks twice a second whether anyone has it in sight, which keeps
	/// limited invisibility from starting; a remote player is told of each change.
	/// </summary>
	void InvisibleWatchCheck()
	{
		invisibleWatchTimer += Time.deltaTime;
		if (invisibleWatchTimer < 0.5f)
		{
			return;
		}
		invisibleWatchTimer = 0f;
		bool watched = false;
		// An invisible agent never counts as watched, so the block lifts once the agent is
		// invisible.
		if (!agent.invisible)
		{
			for (int i = 0; i < gc.agentList.Count; i++)
			{
				Agent other = gc.agentList[i];
				if (other == agent || other.dead || other.ghost || other.objectAgent || other.isPlayer != 0 || other.disappeared)
				{
					continue;
				}
				Relationship relationship = other.relationships.GetRelationship(agent);
				// Watched means some living, non-player agent has line of sight on this agent and
				// is closer than its LOSRange divided by hardToSeeFromDistance. A range of 10 with
				// a divisor of 2 means within 5.
				if (relationship != null && relationship.hasLOS && Vector2.Distance(other.curPosition, agent.curPosition) < other.LOSRange / agent.hardToSeeFromDistance)
				{
					watched = true;
					break;
				}
			}
		}
		// Only changes are acted on, so each change sends one message.
		if (watched == cantGoInvisible)
		{
			return;
		}
		if (watched)
		{
			CantGoInvisible();
		}
		else
		{
			CanGoInvisible();
		}
		// The server passes the change to a remote player's own machine.
		if (gc.multiplayerMode && gc.serverPlayer && agent.isPlayer != 0 && !agent.localPlayer)
		{
			agent.objectMult.SpecialAbility(watched ? "CantGoInvisible" : "CanGoInvisible", null);
		}
	}

	#endregion

	#region The cardboard box

	/// <summary>
	/// Entering is refused when already in the box or dead.
	/// </summary>
	public void EnterBox()
	{
		if (agent.underBox || agent.dead)
		{
			return;
		}
		agent.underBox = true;
		agent.objectSprite.agentColorDirty = true;
		agent.agentHitboxScript.UpdateAnim();
		gc.tileInfo.DirtyWalls();
		// The change is sent only from a local player's machine, or from the server for an AI.
		if (gc.multiplayerMode && (agent.localPlayer || (gc.serverPlayer && agent.isPlayer == 0)))
		{
			agent.objectMult.EnterBox();
		}
	}

	/// <summary>
	/// Leaves the box. A box that was dropped with the action stays in the inventory.
	/// </summary>
	public void ExitBox(bool boxDestroyed)
	{
		if (!agent.underBox)
		{
			return;
		}
		agent.underBox = false;
		agent.objectSprite.agentColorDirty = true;
		agent.agentHitboxScript.UpdateAnim();
		gc.tileInfo.DirtyWalls();
		// The CardboardBox item is destroyed only when boxDestroyed is true.
		if (boxDestroyed && agent.inventory != null)
		{
			InvItem box = agent.inventory.FindItem("CardboardBox");
			if (box != null)
			{
				agent.inventory.DestroyItem(box);
			}
		}
		if (gc.multiplayerMode && (agent.localPlayer || (gc.serverPlayer && agent.isPlayer == 0)))
		{
			agent.objectMult.ExitBox();
		}
	}

	/// <summary>
	/// Comes out of the box to deal with something (talking, trading); the box comes off for good.
	/// </summary>
	public void TempExitBox()
	{
		// Same as ExitBox(false): the box item stays in the inventory.
		ExitBox(false);
	}

	#endregion

	#region Possession

	void UsePossess(Agent target)
	{
		// Refused while already in a body. A client asks the server with "PossessStart".
		if (target == null || agent.possessing)
		{
			return;
		}
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			PossessStart(target);
		}
		else
		{
			agent.objectMult.SpecialAbility("PossessStart", target);
		}
	}

	/// <summary>
	/// Starts taking over otherAgent's body; the jump happens a moment later.
	/// </summary>
	public void PossessStart(Agent otherAgent)
	{
		if (otherAgent == null || otherAgent.dead || otherAgent.inhuman || agent.possessing || agent.dead)
		{
			// A refusal is reported: the server tells a remote player's machine, and a local
			// player hears it at once. A refused AI gets no reply.
			if (gc.multiplayerMode && gc.serverPlayer && !agent.localPlayer)
			{
				agent.objectMult.SpecialAbility("CantPossess", null);
			}
			else if (agent.localPlayer)
			{
				CantPossess();
			}
			return;
		}
		agent.transforming = true;
		gc.audioHandler.Play(agent, "Possess");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		// The 10-second recharge starts when the take-over begins.
		StartRecharge(RechargeTime("Possess"));
		StartCoroutine(PossessStart2(otherAgent));
	}

	IEnumerator PossessStart2(Agent otherAgent)
	{
		yield return new WaitForSeconds(0.3f);
		// transforming is cleared after 0.3 seconds even if death stops the take-over.
		agent.transforming = false;
		if (otherAgent.dead || agent.dead)
		{
			yield break;
		}
		Possess(otherAgent);
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			// The body's name goes along as the extra string, which PossessClientLight uses on
			// machines that do not know the body.
			agent.objectMult.SpecialAbility("Possess", otherAgent, otherAgent.agentName);
		}
	}

	public void Possess(Agent otherAgent)
	{
		if (otherAgent == null || agent.possessing)
		{
			return;
		}
		// The shapeshifter's own name and health are saved before they are overwritten from the
		// body.
		possessedAgent = otherAgent;
		possessorAgentName = agent.agentName;
		possessorHealth = agent.health;
		possessorHealthMax = agent.healthMax;
		// The shapeshifter's own small, bare body is set aside while in another.
		traitsSetAsideWhilePossessing.Clear();
		if (hasTrait("Diminutive"))
		{
			traitsSetAsideWhilePossessing.Add("Diminutive");
			RemoveTraitLocal("Diminutive");
		}
		if (hasTrait("Naked"))
		{
			traitsSetAsideWhilePossessing.Add("Naked");
			RemoveTraitLocal("Naked");
		}
		// The backup agent copies the shapeshifter's current looks so Depossess can copy them
		// back.
		Agent backupAgent = PlayerBackupAgent();
		if (backupAgent != null)
		{
			backupAgent.relationships.CopyLooks(agent);
			otherAgent.myBackupAgent = backupAgent;
		}
		agent.possessing = true;
		agent.wasPossessing = false;
		// The shapeshifter moves onto the body and takes its name, maximum health, relationships
		// and key stats. Its scale goes to 1 now that Diminutive is set aside.
		agent.tr.position = new Vector3(otherAgent.tr.position.x, otherAgent.tr.position.y, agent.tr.position.z);
		agent.NetworkagentName = otherAgent.agentName;
		agent.agentRealName = otherAgent.agentRealName;
		agent.healthMax = otherAgent.healthMax;
		agent.relationships.CopyRelationships(otherAgent);
		agent.relationships.CopyImportantStats(otherAgent);
		agent.agentSpriteTransform.localScale = new Vector3(1f, 1f, agent.agentSpriteTransform.localScale.z);

		otherAgent.wasPossessed = true;
		otherAgent.wasPossessed2 = true;
		// The body disappears, and on the server an AI body's brain is switched off until it is
		// let go.
		otherAgent.statusEffects.Disappear(true);
		if (gc.serverPlayer && otherAgent.isPlayer == 0)
		{
			otherAgent.SetBrainActive(false);
		}

		// A local player gets a single Depossessor item.
		if (agent.inventory != null && agent.isPlayer > 0 && agent.localPlayer && !agent.inventory.HasItem("Depossessor"))
		{
			agent.inventory.AddItem("Depossessor", 1);
		}
		gc.audioHandler.Play(agent, "Possess");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		// Blocks leaving the body by button for half a second.
		recentlyPossessed = true;
		StartCoroutine(EndRecentlyPossessed());
		gc.tileInfo.DirtyWalls();
	}

	IEnumerator EndRecentlyPossessed()
	{
		yield return new WaitForSeconds(0.5f);
		recentlyPossessed = false;
	}

	/// <summary>
	/// Online, when the possessed body is not known on this machine: the shapeshifter still takes
	/// on the body's kind (named in extraString).
	/// </summary>
	public void PossessClientLight(string extraString)
	{
		// Unlike Possess, this hides no body, keeps possessedAgent null, sets aside only
		// Diminutive, and takes the kind's name without copying relationships or health.
		if (agent.possessing)
		{
			return;
		}
		possessedAgent = null;
		possessorAgentName = agent.agentName;
		possessorHealth = agent.health;
		possessorHealthMax = agent.healthMax;
		traitsSetAsideWhilePossessing.Clear();
		if (hasTrait("Diminutive"))
		{
			traitsSetAsideWhilePossessing.Add("Diminutive");
			RemoveTraitLocal("Diminutive");
		}
		agent.possessing = true;
		if (extraString != null && extraString != string.Empty)
		{
			agent.NetworkagentName = extraString;
			agent.agentRealName = gc.nameDB.GetName(extraString, "Agent");
		}
		agent.agentSpriteTransform.localScale = new Vector3(1f, 1f, agent.agentSpriteTransform.localScale.z);
		gc.audioHandler.Play(agent, "Possess");
		recentlyPossessed = true;
		StartCoroutine(EndRecentlyPossessed());
	}

	Agent PlayerBackupAgent()
	{
		// The backup slot is the player colour online and the player number offline. Anything
		// outside 1 to 4 gives null.
		int slot = gc.multiplayerMode ? agent.playerColor : agent.isPlayer;
		switch (slot)
		{
			case 1:
				return gc.backupAgent1;
			case 2:
				return gc.backupAgent2;
			case 3:
				return gc.backupAgent3;
			case 4:
				return gc.backupAgent4;
		}
		return null;
	}

	void StartDepossessFromButton()
	{
		// The Depossessor found here may be null; Depossess then looks for it again.
		InvItem depossessor = agent.inventory.FindItem("Depossessor");
		if (gc.serverPlayer || !gc.multiplayerMode)
		{
			DepossessStart(depossessor, false);
			agent.objectMult.SpecialAbility("Depossess", null);
		}
		else
		{
			agent.objectMult.SpecialAbility("DepossessStart", null);
		}
	}

	public void DepossessStart(InvItem item)
	{
		DepossessStart(item, false);
	}

	/// <summary>
	/// Leaves the possessed body where it is run (server or single player), bringing the body back
	/// to life (or dead, when it died with the shapeshifter in it).
	/// </summary>
	public void DepossessStart(InvItem item, bool dead)
	{
		if (!agent.possessing)
		{
			return;
		}
		// The body, the shapeshifter's current health and its last attacker are captured before
		// Depossess restores the shapeshifter's own values.
		Agent body = possessedAgent;
		float bodyHealth = agent.health;
		Agent killer = agent.justHitByAgent2;
		Depossess(item, dead);
		if (body != null && gc.serverPlayer && body.isPlayer == 0)
		{
			if (dead)
			{
				body.justHitByAgent2 = killer;
				body.lastHitByAgent = killer;
				// A body left dead loses 200 health, with the last attacker credited.
				body.statusEffects.ChangeHealth(-200f);
			}
			else
			{
				// Otherwise the body gets the health the shapeshifter had inside it, clamped from
				// 1 to its maximum: 0.4 becomes 1, and 150 with a maximum of 100 becomes 100. Its
				// brain then restarts.
				body.health = Mathf.Clamp(bodyHealth, 1f, body.healthMax);
				body.SetBrainActive(true);
			}
		}
	}

	public void Depossess(InvItem item, bool dead)
	{
		if (!agent.possessing)
		{
			return;
		}
		Agent body = possessedAgent;
		Vector3 position = agent.tr.position;
		agent.possessing = false;
		agent.wasPossessing = true;
		possessedAgent = null;

		if (body != null)
		{
			// The body comes back where the shapeshifter stood, keeping its own z, and the
			// shapeshifter's saved relationships are restored from it.
			body.tr.position = new Vector3(position.x, position.y, body.tr.position.z);
			body.formerPossessor = agent;
			body.statusEffects.Reappear();
			agent.relationships.RestoreBackupRelationships(body);
		}
		Agent backupAgent = PlayerBackupAgent();
		if (backupAgent != null)
		{
			agent.relationships.CopyLooks(backupAgent);
		}
		if (possessorAgentName != null)
		{
			agent.NetworkagentName = possessorAgentName;
			agent.agentRealName = gc.nameDB.GetName(possessorAgentName, "Agent");
			agent.healthMax = possessorHealthMax;
			agent.health = Mathf.Min(possessorHealth, possessorHealthMax);
		}
		possessorAgentName = null;
		// Traits set aside at possession are added back, and the list is cleared.
		for (int i = 0; i < traitsSetAsideWhilePossessing.Count; i++)
		{
			AddTraitLocal(traitsSetAsideWhilePossessing[i], false);
		}
		traitsSetAsideWhilePossessing.Clear();

		// The given Depossessor item, or any found by name, is removed.
		if (agent.inventory != null)
		{
			if (item == null)
			{
				item = agent.inventory.FindItem("Depossessor");
			}
			if (item != null)
			{
				agent.inventory.DestroyItem(item);
			}
		}
		// The shapeshifter hops out beside the body.
		agent.tr.position = new Vector3(position.x + 0.32f, position.y, agent.tr.position.z);
		gc.audioHandler.Play(agent, "Depossess");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
		gc.tileInfo.DirtyWalls();
		// Leaving starts the 10-second recharge again.
		StartRecharge(RechargeTime("Possess"));
	}

	/// <summary>
	/// The server turned a possession down.
	/// </summary>
	public void CantPossess()
	{
		// Clears transforming and resets the count to 0, undoing the recharge PossessStart began.
		agent.transforming = false;
		gc.audioHandler.Play(agent, "CantDo");
		InvItem ability = Ability();
		if (ability != null)
		{
			ability.invItemCount = 0;
		}
	}

	#endregion

	#region Transformations

	/// <summary>
	/// A werewolf begins to turn; the change itself comes a moment later.
	/// </summary>
	public void WerewolfTransformStart()
	{
		// Refused while already changing, dead, or already a beast.
		if (agent.transforming || agent.dead || agent.agentName == "WerewolfB")
		{
			return;
		}
		agent.transforming = true;
		agent.movement.PathStop();
		gc.audioHandler.Play(agent, "WerewolfTransform");
		// The change makes a noise at the agent's position and finishes a second later.
		gc.spawnerMain.SpawnNoise(agent.tr.position, 1f, null, null, agent);
		StartCoroutine(WerewolfTransformLater());
	}

	IEnumerator WerewolfTransformLater()
	{
		yield return new WaitForSeconds(1f);
		if (!agent.dead && agent.agentName != "WerewolfB")
		{
			WerewolfTransform();
			if (gc.multiplayerMode && gc.serverPlayer)
			{
				agent.objectMult.SpecialAbility("WerewolfTransform", null);
			}
		}
		// transforming is cleared after the wait even when death stopped the change.
		agent.transforming = false;
	}

	public void WerewolfTransform()
	{
		if (agent.agentName == "WerewolfB")
		{
			agent.transforming = false;
			return;
		}
		// The health fraction carries over to the new stats: 30 of 60 is 0.5, so a beast maximum
		// of 120 gives 60, with at least 1. A maximum of 0 counts as a fraction of 1.
		float healthFraction = agent.healthMax > 0f ? agent.health / agent.healthMax : 1f;
		agent.transforming = true;
		agent.NetworkagentName = "WerewolfB";
		agent.SetupAgentStats("Werewolf");
		agent.health = Mathf.Max(1f, agent.healthMax * healthFraction);
		if (agent.isPlayer > 0)
		{
			// Only players get WerewolfEffect, which makes the transform button do nothing while
			// it lasts.
			AddStatusEffect("WerewolfEffect", false, null, NetworkInstanceId.Invalid, true, -1);
		}
		RefreshBody();
		gc.audioHandler.Play(agent, "WerewolfTransform");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		agent.transforming = false;
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
	}

	/// <summary>
	/// Does nothing unless the agent is in beast form.
	/// </summary>
	public void WerewolfTransformBackStart(bool dead)
	{
		if (agent.agentName != "WerewolfB")
		{
			return;
		}
		WerewolfTransformBack(dead);
	}

	/// <summary>
	/// Turns back into a person; dead marks a werewolf that died in beast form.
	/// </summary>
	public void WerewolfTransformBack(bool dead)
	{
		if (agent.agentName != "WerewolfB")
		{
			return;
		}
		float healthFraction = agent.healthMax > 0f ? agent.health / agent.healthMax : 1f;
		agent.transforming = true;
		// The beast traits listed here and the two effects are removed before the person's stats
		// are set up again.
		string[] beastTraits = new string[] { "Bloodlust", "LongLunge", "CantInteract", "CantSpeakEnglish", "Unlikeable", "CantUseWeapons2", "KnockbackLess2", "KnockWeapons" };
		for (int i = 0; i < beastTraits.Length; i++)
		{
			RemoveTraitLocal(beastTraits[i]);
		}
		RemoveStatusEffect("ResistDamageLarge", false, NetworkInstanceId.Invalid);
		RemoveStatusEffect("WerewolfEffect", false, NetworkInstanceId.Invalid);
		agent.NetworkagentName = "Werewolf";
		agent.SetupAgentStats("Werewolf");
		// A werewolf that died in beast form keeps the health SetupAgentStats left instead of the
		// carried-over fraction.
		if (!dead)
		{
			agent.health = Mathf.Max(1f, agent.healthMax * healthFraction);
		}
		RefreshBody();
		gc.audioHandler.Play(agent, "WerewolfTransformBack");
		agent.transforming = false;
		// Turning back starts the 20-second transform recharge.
		StartRecharge(RechargeTime("WerewolfTransform"));
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
	}

	/// <summary>
	/// A cop promoted to supercop: the badge takes a moment to pin on.
	/// </summary>
	public void SupercopTransformStart()
	{
		// Refused while changing or already a supercop.
		if (agent.transforming || agent.agentName == "Cop2")
		{
			return;
		}
		agent.transforming = true;
		StartCoroutine(SupercopTransformLater());
	}

	IEnumerator SupercopTransformLater()
	{
		// After half a second the change goes ahead, and the server sends it to other machines.
		yield return new WaitForSeconds(0.5f);
		SupercopTransform();
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			agent.objectMult.SpecialAbility("SupercopTransform", null);
		}
	}

	/// <summary>
	/// Sets the name to "Cop2", loads the supercop stats and redraws the body with a spawn effect
	/// and sound.
	/// </summary>
	public void SupercopTransform()
	{
		if (agent.agentName == "Cop2")
		{
			agent.transforming = false;
			return;
		}
		agent.transforming = true;
		agent.NetworkagentName = "Cop2";
		agent.SetupAgentStats("Supercop");
		RefreshBody();
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		gc.audioHandler.Play(agent, "Spawn");
		agent.transforming = false;
	}

	/// <summary>
	/// A zombie player moves its spirit into another zombie (one it made): the new body is taken
	/// over and the old one drops.
	/// </summary>
	public void ZombieSwitchStart(Agent otherAgent)
	{
		// Only a living, zombified agent can be switched into.
		if (otherAgent == null || otherAgent.dead || !otherAgent.zombified)
		{
			return;
		}
		ZombieSwitch(otherAgent);
		if (gc.multiplayerMode && gc.serverPlayer)
		{
			agent.objectMult.SpecialAbility("ZombieSwitch", otherAgent);
		}
	}

	public void ZombieSwitch(Agent otherAgent)
	{
		if (otherAgent == null)
		{
			return;
		}
		// The two agents swap positions (each keeping its own z) and health, and the player's
		// agent copies the other's looks. The player keeps its own agent object, and the other
		// ends up where the player stood.
		Vector3 oldPosition = agent.tr.position;
		Vector3 newPosition = otherAgent.tr.position;
		agent.tr.position = new Vector3(newPosition.x, newPosition.y, agent.tr.position.z);
		otherAgent.tr.position = new Vector3(oldPosition.x, oldPosition.y, otherAgent.tr.position.z);
		float otherHealth = otherAgent.health;
		otherAgent.health = agent.health;
		agent.health = otherHealth;
		agent.relationships.CopyLooks(otherAgent);
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}
		gc.audioHandler.Play(agent, "AgentReviveZombie");
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		// The body left behind collapses.
		if (gc.serverPlayer && otherAgent.isPlayer == 0)
		{
			// On the server, an AI agent in the old spot loses 200 health, marked as a zombie
			// death.
			otherAgent.deathMethod = "Zombie";
			otherAgent.statusEffects.ChangeHealth(-200f);
		}
	}

	/// <summary>
	/// Puts the agent in giant form (triple size, breaking walls as it walks) without the sound,
	/// text or timing of the Giant effect.
	/// </summary>
	public void BecomeGiantLight()
	{
		// Triple scale, with the wall-breaking detector switched on at a radius of 0.64.
		agent.agentSpriteTransform.localScale = new Vector3(3f, 3f, agent.agentSpriteTransform.localScale.z);
		agent.wallDestroyDetectorCollider.enabled = true;
		agent.wallDestroyDetector.rb.simulated = true;
		agent.wallDestroyDetector.circleCollider.radius = 0.64f;
	}

	/// <summary>
	/// Sets the detector radius back to 0.96, but keeps the detector on while the agent is charging
	/// forward.
	/// </summary>
	void BecomeNormalSize()
	{
		SetBodyScale();
		agent.wallDestroyDetector.circleCollider.radius = 0.96f;
		if (!agent.chargingForward)
		{
			agent.wallDestroyDetectorCollider.enabled = false;
			agent.wallDestroyDetector.rb.simulated = false;
		}
	}

	/// <summary>
	/// The sprite scale the agent's size effects add up to.
	/// </summary>
	void SetBodyScale()
	{
		// Giant takes priority over Shrunk, and Shrunk over Diminutive. Object agents keep their
		// scale.
		if (agent.objectAgent)
		{
			return;
		}
		float scale = 1f;
		if (hasStatusEffect("Giant"))
		{
			scale = 3f;
		}
		else if (hasStatusEffect("Shrunk"))
		{
			scale = 0.333333f;
		}
		else if (hasTrait("Diminutive"))
		{
			scale = 0.666666f;
		}
		agent.agentSpriteTransform.localScale = new Vector3(scale, scale, agent.agentSpriteTransform.localScale.z);
	}

	/// <summary>
	/// Rebuilds the body sprites and animation and marks the colour for refresh after a change of
	/// name or stats.
	/// </summary>
	void RefreshBody()
	{
		agent.agentHitboxScript.SetupBodyStrings();
		agent.agentHitboxScript.MustRefresh();
		agent.agentHitboxScript.UpdateAnim();
		agent.objectSprite.agentColorDirty = true;
	}

	#endregion
}
