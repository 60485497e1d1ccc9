using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// The agent's status effects (timed, shown on the HUD), traits (lasting) and special ability.
/// Every status effect also puts a trait of the same name on the agent while it lasts, so code
/// that asks hasTrait("Giant") sees effects and bought traits alike; the HUD hides such traits
/// while the effect of the same name is active.
/// </summary>
public partial class StatusEffects : MonoBehaviour
{
	public Agent agent;
	public GameController gc;
	public List<StatusEffect> StatusEffectList = new List<StatusEffect>();
	public List<Trait> TraitList = new List<Trait>();
	public StatusEffectDisplay myStatusEffectDisplay;
	public StatusEffectDisplay myTraitDisplay;
	/// <summary>
	/// Set by a caller around one ChangeHealth so the Invincible effect does not block that loss.
	/// </summary>
	public bool ignoreInvincible;
	/// <summary>
	/// True for a few seconds after a revive, so targeting skips the agent meanwhile.
	/// </summary>
	public bool justRevived;
	public bool makingJoke;
	/// <summary>
	/// True for a moment after possessing someone, so the same press does not depossess at once.
	/// </summary>
	public bool recentlyPossessed;
	/// <summary>
	/// What the next special melee attack aims at; the agent itself when there is no target.
	/// </summary>
	public PlayfieldObject specialAttackAimObject;

	/// <summary>
	/// Scaled seconds gathered toward the next one-second status effect tick.
	/// </summary>
	float tickTimer;
	/// <summary>
	/// Seconds counted in the Withdrawal and low-health regeneration cycles.
	/// </summary>
	int withdrawalTicks;

	/// <summary>
	/// 9999 is the duration the game shows as infinite.
	/// </summary>
	public const int infiniteTimeValue = 9999;

	void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
	}

	/// <summary>
	/// Clears what a pooled agent must not carry into its next life.
	/// </summary>
	public void RevertAllVars()
	{
		StopAllCoroutines();
		StatusEffectList = new List<StatusEffect>();
		TraitList = new List<Trait>();
		ignoreInvincible = false;
		justRevived = false;
		makingJoke = false;
		recentlyPossessed = false;
		specialAttackAimObject = null;
		tickTimer = 0f;
		withdrawalTicks = 0;
		RevertAbilityVars();
	}

	#region Traits

	public bool hasTrait(string traitName)
	{
		for (int i = 0; i < TraitList.Count; i++)
		{
			if (TraitList[i].traitName == traitName)
			{
				return true;
			}
		}
		return false;
	}

	Trait GetTrait(string traitName)
	{
		for (int i = 0; i < TraitList.Count; i++)
		{
			if (TraitList[i].traitName == traitName)
			{
				return TraitList[i];
			}
		}
		return null;
	}

	public void AddTrait(string traitName)
	{
		AddTrait(traitName, false);
	}

	/// <summary>
	/// isStarting marks a trait that belongs to the character itself, like the ones a class is
	/// built with: it is never counted as added in game, so the HUD does not list it.
	/// </summary>
	public void AddTrait(string traitName, bool isStarting)
	{
		if (AddTraitLocal(traitName, !isStarting && gc.loadComplete) != null && !hasStatusEffect(traitName) && gc.multiplayerMode)
		{
			agent.objectMult.AddTrait(traitName);
		}
	}

	/// <summary>
	/// Adds the trait on this machine only. Returns null when the agent already had it.
	/// </summary>
	Trait AddTraitLocal(string traitName, bool addedInGame)
	{
		if (traitName == null || traitName == string.Empty || hasTrait(traitName))
		{
			return null;
		}
		Trait trait = new Trait();
		trait.traitName = traitName;
		trait.addedInGame = addedInGame;
		trait.requiresUpdates = TraitRequiresUpdates(traitName);
		TraitList.Add(trait);
		SetupTrait(trait, true);
		if (trait.requiresUpdates)
		{
			StartCoroutine(UpdateTrait(trait));
		}
		if (trait.addedInGame && IsLocalPlayerHUD() && myTraitDisplay != null && !hasStatusEffect(traitName))
		{
			myTraitDisplay.AddDisplayPiece(null, trait);
			myTraitDisplay.RefreshStatusEffectText();
		}
		return trait;
	}

	public void RemoveTrait(string traitName)
	{
		bool wasStatusEffect = hasStatusEffect(traitName);
		if (RemoveTraitLocal(traitName) && !wasStatusEffect && gc.multiplayerMode)
		{
			agent.objectMult.RemoveTrait(traitName);
		}
	}

	bool RemoveTraitLocal(string traitName)
	{
		Trait trait = GetTrait(traitName);
		if (trait == null)
		{
			return false;
		}
		TraitList.Remove(trait);
		SetupTrait(trait, false);
		if (IsLocalPlayerHUD() && myTraitDisplay != null)
		{
			myTraitDisplay.RemoveDisplayPiece(null, trait);
			myTraitDisplay.RefreshStatusEffectText();
		}
		return true;
	}

	/// <summary>
	/// Used when a player is rebuilt as another character; nothing is sent online.
	/// </summary>
	public void RemoveAllTraits()
	{
		while (TraitList.Count > 0)
		{
			RemoveTraitLocal(TraitList[0].traitName);
		}
	}

	static bool TraitRequiresUpdates(string traitName)
	{
		return traitName == "RegenerateHealthWhenLow" || traitName == "Addict";
	}

	/// <summary>
	/// Turns on (or off) the agent flags a trait stands for. Most traits are only asked for by
	/// name and need nothing here.
	/// </summary>
	void SetupTrait(Trait trait, bool adding)
	{
		switch (trait.traitName)
		{
			case "Loud":
				agent.loud = adding;
				break;
			case "UpperCrusty":
				agent.upperCrusty = adding;
				break;
			case "Scary":
				agent.scary = adding;
				break;
			case "HardToSeeFromDistance":
				agent.hardToSeeFromDistance = adding ? 2f : 1f;
				break;
			case "Diminutive":
				if (!agent.objectAgent && !hasStatusEffect("Giant") && !hasStatusEffect("Shrunk"))
				{
					float scale = adding ? 0.666666f : 1f;
					agent.agentSpriteTransform.localScale = new Vector3(scale, scale, agent.agentSpriteTransform.localScale.z);
				}
				break;
			case "EveryoneHatesZombie":
				if (adding && gc.serverPlayer && gc.loadComplete && !agent.hasDangerMajorMinor)
				{
					agent.hasDangerMajorMinor = true;
					gc.spawnerMain.SpawnDanger(agent, "MajorMinor", "Huge");
				}
				break;
			case "Addict":
				if (!adding)
				{
					RemoveStatusEffect("Withdrawal", false);
				}
				break;
			case "FastWhenHealthLow":
				agent.FindSpeed();
				break;
		}
	}

	/// <summary>
	/// Runs once a second for as long as the trait is held, for the traits that act over time.
	/// </summary>
	public IEnumerator UpdateTrait(Trait myTrait)
	{
		while (TraitList.Contains(myTrait))
		{
			yield return new WaitForSeconds(1f);
			if (!TraitList.Contains(myTrait))
			{
				break;
			}
			if (!gc.loadComplete || agent.dead || agent.ghost || agent.disappeared || agent.finishedLevel || agent.teleporting)
			{
				continue;
			}
			// Each agent is run by one machine: the server for NPCs, the owner for players.
			if (!OwnsAgent())
			{
				continue;
			}
			switch (myTrait.traitName)
			{
				case "RegenerateHealthWhenLow":
					if (agent.health < agent.healthMax / 3f)
					{
						ChangeHealth(2f);
					}
					break;
				case "Addict":
					agent.timeSinceLastTookDrugs += 1f;
					if (agent.timeSinceLastTookDrugs >= 60f && !hasStatusEffect("Withdrawal") && !hasStatusEffect("FeelingGood"))
					{
						AddStatusEffect("Withdrawal");
					}
					break;
			}
		}
	}

	#endregion

	#region Status effects

	public bool hasStatusEffect(string statusEffectName)
	{
		for (int i = 0; i < StatusEffectList.Count; i++)
		{
			if (StatusEffectList[i].statusEffectName == statusEffectName)
			{
				return true;
			}
		}
		return false;
	}

	StatusEffect GetStatusEffect(string statusEffectName)
	{
		for (int i = 0; i < StatusEffectList.Count; i++)
		{
			if (StatusEffectList[i].statusEffectName == statusEffectName)
			{
				return StatusEffectList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The origin passed on when this machine itself applies a change to its own player, so the
	/// server takes it over; other changes start with no origin.
	/// </summary>
	NetworkInstanceId OwnOrigin()
	{
		if (gc.multiplayerMode && agent.localPlayer)
		{
			return agent.objectNetID;
		}
		return NetworkInstanceId.Invalid;
	}

	public void AddStatusEffect(string statusEffectName)
	{
		AddStatusEffect(statusEffectName, true, null, OwnOrigin(), false, -1);
	}

	public void AddStatusEffect(string statusEffectName, bool showText)
	{
		AddStatusEffect(statusEffectName, showText, null, OwnOrigin(), false, -1);
	}

	public void AddStatusEffect(string statusEffectName, int specificTime)
	{
		AddStatusEffect(statusEffectName, true, null, OwnOrigin(), false, specificTime);
	}

	public void AddStatusEffect(string statusEffectName, Agent causingAgent)
	{
		AddStatusEffect(statusEffectName, true, causingAgent, OwnOrigin(), false, -1);
	}

	public void AddStatusEffect(string statusEffectName, bool showText, Agent causingAgent)
	{
		AddStatusEffect(statusEffectName, showText, causingAgent, OwnOrigin(), false, -1);
	}

	public void AddStatusEffect(string statusEffectName, bool showText, bool dontPrevent)
	{
		AddStatusEffect(statusEffectName, showText, null, OwnOrigin(), dontPrevent, -1);
	}

	/// <summary>
	/// hitByAgent is recorded as the one who last hurt this agent (so a death from the effect is
	/// credited to it); causingAgent is kept on the effect.
	/// </summary>
	public void AddStatusEffect(string statusEffectName, Agent hitByAgent, Agent causingAgent)
	{
		SetHitBy(hitByAgent);
		AddStatusEffect(statusEffectName, true, causingAgent, OwnOrigin(), false, -1);
	}

	/// <summary>
	/// Adds (or renews) a status effect. cameFromClient is the player's ID when the change began on
	/// that player's machine; specificTime above 0 replaces the usual duration; dontPrevent lets
	/// the effect through agents that normally take none (holograms and the like).
	/// </summary>
	public void AddStatusEffect(string statusEffectName, bool showText, Agent causingAgent, NetworkInstanceId cameFromClient, bool dontPrevent, int specificTime)
	{
		if (statusEffectName == null || statusEffectName == string.Empty)
		{
			return;
		}
		if (!dontPrevent && (agent.preventStatusEffects || agent.objectAgent || agent.ghost || agent.dead || agent.hologram))
		{
			return;
		}

		// Online, tell the others first: the server passes it to every client, and a player's own
		// machine passes it to the server.
		if (gc.multiplayerMode && !agent.isDummy)
		{
			agent.objectMult.AddStatusEffect(statusEffectName, showText, causingAgent, cameFromClient, dontPrevent, specificTime);
		}

		// In the tutorial a dart in the Bouncer is a step, and one in the leader gets an answer.
		if (statusEffectName == "Tranquilized" && gc.levelType == "Tutorial")
		{
			gc.tutorial.TranquilizeTarget(agent);
			gc.tutorial.TranquilizedResistanceLeader(agent);
		}

		int newTime = specificTime;
		if (newTime <= 0)
		{
			newTime = GetStatusEffectTime(statusEffectName);
		}

		StatusEffect statusEffect = GetStatusEffect(statusEffectName);
		bool alreadyHad = statusEffect != null;
		if (!alreadyHad)
		{
			statusEffect = new StatusEffect();
			statusEffect.statusEffectName = statusEffectName;
			statusEffect.keepBetweenLevels = KeepsBetweenLevels(statusEffectName);
			statusEffect.dontRemoveOnDeath = DontRemoveOnDeath(statusEffectName);
			statusEffect.removeOnKnockout = RemoveOnKnockout(statusEffectName);
		}
		statusEffect.infiniteTime = newTime == infiniteTimeValue;
		statusEffect.startTime = newTime;
		// A renewed effect never gets shorter than what it has left.
		if (!alreadyHad || newTime > statusEffect.curTime || statusEffect.infiniteTime)
		{
			statusEffect.prevTime = statusEffect.curTime;
			statusEffect.curTime = newTime;
		}
		if (causingAgent != null)
		{
			statusEffect.causingAgent = causingAgent;
		}

		if (!alreadyHad)
		{
			StatusEffectList.Add(statusEffect);
			if (!hasTrait(statusEffectName))
			{
				AddTraitLocal(statusEffectName, true);
			}
			else if (IsLocalPlayerHUD() && myTraitDisplay != null)
			{
				// A lasting trait of the same name hides while the effect shows.
				myTraitDisplay.RefreshStatusEffectText();
			}
			SetupStatusEffect(statusEffect, true);
			if (IsLocalPlayerHUD() && myStatusEffectDisplay != null && statusEffectName != "Ghost")
			{
				myStatusEffectDisplay.AddDisplayPiece(statusEffect, null);
			}
		}
		else
		{
			statusEffect.onDisplay = false;
		}

		if (IsLocalPlayerHUD() && myStatusEffectDisplay != null)
		{
			myStatusEffectDisplay.RefreshStatusEffectText();
		}

		if (showText && !agent.disappeared && statusEffectName != "Ghost")
		{
			string textType = "Buff";
			if (IsBadStatusEffect(statusEffectName))
			{
				textType = "Debuff";
			}
			ShowStatusEffectText(textType, statusEffectName);
		}

		// Any good effect is a fix for an addict.
		if (hasTrait("Addict") && !IsBadStatusEffect(statusEffectName) && !statusEffect.infiniteTime)
		{
			agent.timeSinceLastTookDrugs = 0f;
			if (statusEffectName != "Withdrawal" && hasStatusEffect("Withdrawal"))
			{
				RemoveStatusEffect("Withdrawal", false);
			}
		}
		agent.previousStatusEffectChange = statusEffectName;
		if (agent.objectSprite != null)
		{
			agent.objectSprite.agentColorDirty = true;
		}
	}

	/// <summary>
	/// Adds an effect that came out of a syringe, water, gas, a dart or a thrown drink. Besides
	/// the plain status effects, these contents hold a few that act at once (full health, a shock)
	/// rather than last. hitByAgent is who gets the blame for harm, causingAgent is kept on the
	/// effect.
	/// </summary>
	public void AddStatusEffectSpecial(string statusEffectName, Agent hitByAgent, Agent causingAgent)
	{
		if (statusEffectName == null || statusEffectName == string.Empty || agent.preventStatusEffects || agent.dead || agent.ghost || agent.objectAgent)
		{
			return;
		}
		if (hitByAgent != null && hitByAgent != agent)
		{
			SetHitBy(hitByAgent);
		}
		switch (statusEffectName)
		{
			case "FullHealth":
				if (OwnsAgent())
				{
					ChangeHealth(agent.healthMax - agent.health);
				}
				ShowStatusEffectText("HealthUp", "FullHealth");
				gc.audioHandler.Play(agent, "Heal");
				break;
			case "Electrocuted":
				gc.audioHandler.Play(agent, "ElectroZap");
				AddStatusEffect(statusEffectName, true, causingAgent);
				if (OwnsAgent() && !hasStatusEffect("Invincible"))
				{
					agent.deathMethod = "Electrocuted";
					if (causingAgent != null && causingAgent != agent)
					{
						agent.deathKiller = causingAgent.agentName;
					}
					ChangeHealth(-10f);
				}
				break;
			case "KnockedOut":
				if (OwnsAgent() && !hasStatusEffect("Invincible") && !agent.inhuman)
				{
					agent.NetworkknockedOut = true;
					agent.healthBeforeKnockout = agent.health;
					agent.deathMethod = "KnockedOut";
					ChangeHealth(-200f);
				}
				break;
			case "ClearAllTraits":
				RemoveAllStatusEffects();
				break;
			default:
				AddStatusEffect(statusEffectName, true, causingAgent);
				break;
		}
	}

	/// <summary>
	/// Adds the effect after a short wait, so a drink takes hold once it is swallowed.
	/// </summary>
	public IEnumerator AddStatusEffectDelayed(string statusEffectName, Agent causingAgent)
	{
		yield return new WaitForSeconds(0.5f);
		if (!agent.dead && !agent.ghost)
		{
			AddStatusEffectSpecial(statusEffectName, causingAgent, causingAgent);
		}
	}

	void SetHitBy(Agent hitByAgent)
	{
		if (hitByAgent == null || hitByAgent == agent)
		{
			return;
		}
		agent.SetJustHitByAgent(hitByAgent);
		agent.justHitByAgent2 = hitByAgent;
		agent.lastHitByAgent = hitByAgent;
	}

	public void RemoveStatusEffect(string statusEffectName)
	{
		RemoveStatusEffect(statusEffectName, true, OwnOrigin());
	}

	public void RemoveStatusEffect(string statusEffectName, bool showText)
	{
		RemoveStatusEffect(statusEffectName, showText, OwnOrigin());
	}

	public void RemoveStatusEffect(string statusEffectName, bool showText, NetworkInstanceId cameFromClient)
	{
		StatusEffect statusEffect = GetStatusEffect(statusEffectName);
		if (statusEffect == null)
		{
			return;
		}
		if (gc.multiplayerMode)
		{
			agent.objectMult.RemoveStatusEffect(statusEffectName, showText, cameFromClient);
		}
		StatusEffectList.Remove(statusEffect);
		SetupStatusEffect(statusEffect, false);
		// The trait the effect brought goes with it; a character's own trait of that name stays.
		Trait trait = GetTrait(statusEffectName);
		if (trait != null && trait.addedInGame)
		{
			RemoveTraitLocal(statusEffectName);
		}
		if (IsLocalPlayerHUD())
		{
			if (myStatusEffectDisplay != null)
			{
				myStatusEffectDisplay.RemoveDisplayPiece(statusEffect, null);
				myStatusEffectDisplay.RefreshStatusEffectText();
			}
			if (myTraitDisplay != null)
			{
				myTraitDisplay.RefreshStatusEffectText();
			}
		}
		if (showText && !agent.dead && !agent.disappeared && statusEffectName != "Ghost")
		{
			ShowStatusEffectText("Debuff", statusEffectName);
			if (agent.isPlayer > 0 && agent.localPlayer)
			{
				gc.audioHandler.Play(agent, "LoseStatusEffect");
			}
		}
		if (agent.objectSprite != null)
		{
			agent.objectSprite.agentColorDirty = true;
		}
	}

	public void RemoveAllStatusEffects()
	{
		while (StatusEffectList.Count > 0)
		{
			RemoveStatusEffect(StatusEffectList[0].statusEffectName, false, NetworkInstanceId.Invalid);
		}
	}

	/// <summary>
	/// Run when a level is left: effects that do not carry over end here.
	/// </summary>
	public void RemoveAllStatusEffectsNotBetweenLevels()
	{
		for (int i = StatusEffectList.Count - 1; i >= 0; i--)
		{
			if (i < StatusEffectList.Count && !StatusEffectList[i].keepBetweenLevels)
			{
				RemoveStatusEffect(StatusEffectList[i].statusEffectName, false, NetworkInstanceId.Invalid);
			}
		}
	}

	void RemoveStatusEffectsOnDeath(bool knockedOut)
	{
		for (int i = StatusEffectList.Count - 1; i >= 0; i--)
		{
			if (i >= StatusEffectList.Count)
			{
				continue;
			}
			StatusEffect statusEffect = StatusEffectList[i];
			if ((!knockedOut && !statusEffect.dontRemoveOnDeath) || (knockedOut && statusEffect.removeOnKnockout))
			{
				RemoveStatusEffect(statusEffect.statusEffectName, false, NetworkInstanceId.Invalid);
			}
		}
	}

	/// <summary>
	/// How long an effect lasts on this agent, in seconds; 9999 means until removed.
	/// </summary>
	public int GetStatusEffectTime(string statusEffectName)
	{
		int time = BaseStatusEffectTime(statusEffectName);
		if (time == infiniteTimeValue)
		{
			return time;
		}
		bool bad = IsBadStatusEffect(statusEffectName);
		if (hasTrait("StatusEffectsLonger") && !bad)
		{
			time = (int)(time * 1.5f);
		}
		if (hasTrait("StatusEffectsShorter") && bad)
		{
			time = (int)(time * 0.5f);
		}
		if (time < 1)
		{
			time = 1;
		}
		return time;
	}

	static int BaseStatusEffectTime(string statusEffectName)
	{
		switch (statusEffectName)
		{
			case "InDebt":
			case "InDebt2":
			case "InDebt3":
			case "Resurrection":
			case "ExtraLife":
			case "Withdrawal":
			case "InvisiblePermanent":
			case "InvisibleLimited":
			case "AboveTheLaw":
			case "ResistDamageSmall":
			case "ResistDamageMed":
			case "StrengthSmall":
			case "ResistBullets":
			case "ResistBulletsSmall":
			case "ResistFire":
			case "ResistGas":
			case "ZombieSpirit":
			case "Ghost":
			case "FeelingLucky":
			case "FeelingUnlucky":
			case "Wanted":
				return infiniteTimeValue;
			case "Dizzy":
			case "DizzyB":
				return 4;
			case "Electrocuted":
				return 2;
			case "Paralyzed":
			case "Frozen":
			case "Tranquilized":
			case "Cyanide":
				return 10;
			case "Poisoned":
			case "Acid":
			case "Confused":
			case "Slow":
			case "Weak":
			case "HearingBlocked":
			case "BadVision":
			case "Hypnotized":
			case "Haterated":
			case "Invincible":
			case "Invisible":
			case "Giant":
			case "Shrunk":
			case "Enraged":
			case "RegenerateHealth":
				return 15;
			case "FeelingGood":
			case "NiceSmelling":
				return 60;
			default:
				return 30;
		}
	}

	/// <summary>
	/// Effects that harm or hamper the agent; they show as debuffs and some agents shrug them off.
	/// </summary>
	static bool IsBadStatusEffect(string statusEffectName)
	{
		switch (statusEffectName)
		{
			case "Poisoned":
			case "Acid":
			case "Drunk":
			case "Slow":
			case "Weak":
			case "Paralyzed":
			case "Confused":
			case "Dizzy":
			case "DizzyB":
			case "Frozen":
			case "Electrocuted":
			case "Tranquilized":
			case "Cyanide":
			case "HearingBlocked":
			case "BadVision":
			case "Shrunk":
			case "Withdrawal":
			case "DecreaseAllStats":
			case "Hypnotized":
			case "Haterated":
			case "InDebt":
			case "InDebt2":
			case "InDebt3":
			case "FeelingUnlucky":
			case "Wanted":
			case "ZombieSpirit":
			case "SteroidWithdrawal":
				return true;
			default:
				return false;
		}
	}

	static bool KeepsBetweenLevels(string statusEffectName)
	{
		switch (statusEffectName)
		{
			case "AboveTheLaw":
			case "Dizzy":
			case "DizzyB":
			case "Electrocuted":
			case "Frozen":
			case "Tranquilized":
			case "Paralyzed":
			case "InvisibleLimited":
			case "Hypnotized":
			case "Haterated":
			case "Wanted":
			case "ZombieSpirit":
			case "Ghost":
				return false;
			default:
				return true;
		}
	}

	static bool DontRemoveOnDeath(string statusEffectName)
	{
		switch (statusEffectName)
		{
			case "InDebt":
			case "InDebt2":
			case "InDebt3":
			case "Resurrection":
			case "ExtraLife":
			case "Withdrawal":
			case "ResistDamageSmall":
			case "ResistDamageMed":
			case "StrengthSmall":
			case "ResistBullets":
			case "ResistBulletsSmall":
			case "ResistFire":
			case "ResistGas":
			case "Ghost":
			case "FeelingLucky":
			case "FeelingUnlucky":
				return true;
			default:
				return false;
		}
	}

	static bool RemoveOnKnockout(string statusEffectName)
	{
		switch (statusEffectName)
		{
			case "Dizzy":
			case "DizzyB":
			case "Electrocuted":
			case "Frozen":
			case "Tranquilized":
			case "Paralyzed":
			case "Confused":
			case "Enraged":
			case "Hypnotized":
			case "Haterated":
			case "InvisibleLimited":
			case "Invisible":
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Set while an effect carried over from the last level is put back, so it makes no sound.
	/// </summary>
	bool setupQuietly;

	void PlayEffectSound(string clipName)
	{
		if (!setupQuietly)
		{
			gc.audioHandler.Play(agent, clipName);
		}
	}

	/// <summary>
	/// Sets (or clears) the agent state an effect stands for.
	/// </summary>
	void SetupStatusEffect(StatusEffect statusEffect, bool starting)
	{
		switch (statusEffect.statusEffectName)
		{
			case "Invisible":
			case "InvisiblePermanent":
			case "InvisibleLimited":
				if (starting)
				{
					agent.SetInvisible(true);
					PlayEffectSound("GoInvisible");
				}
				else if (!hasStatusEffect("Invisible") && !hasStatusEffect("InvisiblePermanent") && !hasStatusEffect("InvisibleLimited") && !agent.objectMultExtra.hidden)
				{
					agent.SetInvisible(false);
				}
				break;
			case "Enraged":
				agent.enraged = starting;
				break;
			case "Confused":
				agent.confused = starting;
				break;
			case "Dizzy":
			case "DizzyB":
				if (starting)
				{
					agent.dizzy = true;
					PlayEffectSound("Dizzy");
					gc.spawnerMain.SpawnStateIndicator(agent, "DizzyStars");
				}
				else if (!hasStatusEffect("Dizzy") && !hasStatusEffect("DizzyB"))
				{
					agent.dizzy = false;
					if (!agent.dead)
					{
						gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
					}
				}
				break;
			case "Electrocuted":
				agent.electrocuted = starting;
				break;
			case "Frozen":
				agent.frozen = starting;
				agent.objectSprite.frozen = starting;
				if (starting)
				{
					PlayEffectSound("Freeze");
					agent.movement.PathStop();
				}
				else
				{
					agent.objectSprite.SetRenderer("Off");
				}
				break;
			case "Shrunk":
				agent.shrunk = starting;
				if (starting)
				{
					PlayEffectSound("AgentShrink");
				}
				SetBodyScale();
				break;
			case "Giant":
				if (starting)
				{
					PlayEffectSound("AgentGiant1");
					BecomeGiantLight();
				}
				else
				{
					BecomeNormalSize();
				}
				break;
			case "AboveTheLaw":
				agent.aboveTheLaw = starting;
				break;
			case "Haterated":
				agent.haterated = starting;
				break;
			case "FeelingLucky":
				agent.feelingLucky = starting;
				break;
			case "FeelingUnlucky":
				agent.feelingUnlucky = starting;
				break;
			case "Tranquilized":
				if (starting)
				{
					agent.tranqTime = statusEffect.curTime;
				}
				else
				{
					agent.tranqTime = 0;
				}
				break;
			case "ZombieSpirit":
				if (starting && statusEffect.causingAgent != null)
				{
					agent.zombieSpiritAgent = statusEffect.causingAgent;
				}
				else if (!starting)
				{
					agent.zombieSpiritAgent = null;
				}
				break;
			case "Fast":
			case "Slow":
			case "Withdrawal":
				agent.FindSpeed();
				break;
			case "Paralyzed":
				if (starting)
				{
					agent.movement.PathStop();
				}
				agent.FindSpeed();
				break;
		}
		if (!agent.objectAgent && agent.objectSprite != null)
		{
			agent.objectSprite.agentColorDirty = true;
		}
	}

	/// <summary>
	/// Per-frame work: the once-a-second effect tick, the death and knockout timers, and the
	/// special ability's per-frame checks.
	/// </summary>
	public void StatusEffectsUpdate()
	{
		if (agent.dead)
		{
			UpdateDead();
		}
		if (Time.timeScale != 0f && gc.loadComplete)
		{
			tickTimer += Time.deltaTime;
			while (tickTimer >= 1f)
			{
				tickTimer -= 1f;
				StatusEffectsTick();
			}
		}
		SpecialAbilityUpdate();
	}

	/// <summary>
	/// One second passes for every effect: times count down, effects that act each second act,
	/// and those whose time is up end.
	/// </summary>
	void StatusEffectsTick()
	{
		if (agent.dead || agent.ghost || agent.disappeared || agent.finishedLevel || agent.teleporting)
		{
			return;
		}
		bool owns = OwnsAgent();
		List<StatusEffect> ended = null;
		for (int i = 0; i < StatusEffectList.Count; i++)
		{
			StatusEffect statusEffect = StatusEffectList[i];
			if (statusEffect.infiniteTime)
			{
				continue;
			}
			statusEffect.prevTime = statusEffect.curTime;
			statusEffect.curTime--;
			if (statusEffect.curTime < 0)
			{
				if (ended == null)
				{
					ended = new List<StatusEffect>();
				}
				ended.Add(statusEffect);
			}
		}
		if (owns)
		{
			StatusEffectsActEachSecond();
		}
		if (ended != null)
		{
			for (int i = 0; i < ended.Count; i++)
			{
				StatusEffect statusEffect = ended[i];
				if (!StatusEffectList.Contains(statusEffect))
				{
					continue;
				}
				// Effects end where the agent is run; online the others hear of it from there.
				if (owns || !gc.multiplayerMode)
				{
					RemoveStatusEffect(statusEffect.statusEffectName, true, OwnOrigin());
					StatusEffectRanOut(statusEffect);
				}
				else
				{
					statusEffect.curTime = 0;
				}
			}
		}
		if (IsLocalPlayerHUD() && myStatusEffectDisplay != null && StatusEffectList.Count > 0)
		{
			myStatusEffectDisplay.RefreshStatusEffectText();
		}
	}

	void StatusEffectsActEachSecond()
	{
		if (agent.dead)
		{
			return;
		}
		StatusEffect poisoned = GetStatusEffect("Poisoned");
		if (poisoned != null && !hasStatusEffect("Invincible") && !hasTrait("ResistGas"))
		{
			if (poisoned.causingAgent != null && poisoned.causingAgent != agent)
			{
				agent.justHitByAgent2 = poisoned.causingAgent;
				agent.lastHitByAgent = poisoned.causingAgent;
			}
			agent.deathMethod = "Poison";
			agent.deathKiller = poisoned.causingAgent != null && poisoned.causingAgent != agent ? poisoned.causingAgent.agentName : "Nature";
			ChangeHealth(gc.challenges.Contains("LowHealth") ? -1f : -3f);
			gc.audioHandler.Play(agent, "PoisonDamage");
		}
		StatusEffect acid = GetStatusEffect("Acid");
		if (acid != null && !hasStatusEffect("Invincible"))
		{
			agent.deathMethod = "Acid";
			agent.deathKiller = "Nature";
			ChangeHealth(-2f);
		}
		if (hasStatusEffect("RegenerateHealth") && agent.health < agent.healthMax)
		{
			ChangeHealth(Mathf.Min(3f, agent.healthMax - agent.health));
		}
		if (hasStatusEffect("Withdrawal"))
		{
			withdrawalTicks++;
			// Withdrawal hurts every five seconds but never kills.
			if (withdrawalTicks >= 5)
			{
				withdrawalTicks = 0;
				if (agent.health > 3f)
				{
					ChangeHealth(-3f);
					gc.audioHandler.Play(agent, "WithdrawalDamage");
				}
			}
		}
		else
		{
			withdrawalTicks = 0;
		}
	}

	/// <summary>
	/// What happens when an effect's time runs out, besides ending it.
	/// </summary>
	void StatusEffectRanOut(StatusEffect statusEffect)
	{
		switch (statusEffect.statusEffectName)
		{
			case "Cyanide":
				if (!agent.dead && !hasStatusEffect("Invincible"))
				{
					agent.deathMethod = "Cyanide";
					if (statusEffect.causingAgent != null && statusEffect.causingAgent != agent)
					{
						SetHitBy(statusEffect.causingAgent);
						agent.deathKiller = statusEffect.causingAgent.agentName;
					}
					else
					{
						agent.deathKiller = "Self";
					}
					ChangeHealth(-200f);
				}
				break;
			case "Tranquilized":
				if (!agent.dead && !hasStatusEffect("Invincible") && !agent.inhuman)
				{
					Agent tranqer = statusEffect.causingAgent != null ? statusEffect.causingAgent : agent.tranqer;
					if (tranqer != null && tranqer != agent)
					{
						SetHitBy(tranqer);
						agent.deathKiller = tranqer.agentName;
					}
					agent.NetworkknockedOut = true;
					agent.sleepKnockedOut = true;
					agent.healthBeforeKnockout = agent.health;
					agent.deathMethod = "Tranquilized";
					ChangeHealth(-200f);
				}
				break;
			case "Shrunk":
			case "Giant":
				if (!agent.dead)
				{
					gc.audioHandler.Play(agent, "AgentGiant1");
				}
				break;
			case "WerewolfEffect":
				// The beast form wears off.
				if (agent.agentName == "WerewolfB" && !agent.dead)
				{
					if (gc.serverPlayer || !gc.multiplayerMode)
					{
						WerewolfTransformBackStart(false);
						agent.objectMult.SpecialAbility("WerewolfTransformBack", null);
					}
					else
					{
						agent.objectMult.SpecialAbility("WerewolfTransformBackStart", null);
					}
				}
				break;
		}
	}

	/// <summary>
	/// Brings a status effect carried over from the last level back into force on this agent.
	/// continuing is true when the effect was already running before, so no text or sound plays.
	/// </summary>
	public IEnumerator UpdateStatusEffect(StatusEffect myStatusEffect, bool continuing)
	{
		// The agent's body and HUD are set up during its first frames.
		yield return null;
		while (!gc.loadComplete)
		{
			yield return null;
		}
		if (!StatusEffectList.Contains(myStatusEffect))
		{
			yield break;
		}
		if (!hasTrait(myStatusEffect.statusEffectName))
		{
			AddTraitLocal(myStatusEffect.statusEffectName, true);
		}
		myStatusEffect.onDisplay = false;
		if (!continuing)
		{
			ShowStatusEffectText(IsBadStatusEffect(myStatusEffect.statusEffectName) ? "Debuff" : "Buff", myStatusEffect.statusEffectName);
		}
		setupQuietly = continuing;
		SetupStatusEffect(myStatusEffect, true);
		setupQuietly = false;
	}

	#endregion

	#region Health

	public void ChangeHealth(float healthNum)
	{
		ChangeHealth(healthNum, null, OwnOrigin(), 0f, string.Empty, 0);
	}

	public void ChangeHealth(float healthNum, PlayfieldObject damagerObject)
	{
		ChangeHealth(healthNum, damagerObject, OwnOrigin(), 0f, string.Empty, 0);
	}

	/// <summary>
	/// Changes health by healthNum (negative is damage). A change coming from a client carries
	/// the health that client ended at (clientFinalHealthNum) and the name of what hurt it
	/// (damagerObjectName); extraVar is the client's backstab mark, which the damage it sent
	/// already includes. At 0 health the agent dies, or is knocked out when that was the aim.
	/// </summary>
	public void ChangeHealth(float healthNum, PlayfieldObject damagerObject, NetworkInstanceId cameFromClient, float clientFinalHealthNum, string damagerObjectName, byte extraVar)
	{
		if (agent.objectAgent)
		{
			return;
		}
		if (healthNum < 0f && agent.dead)
		{
			return;
		}
		if (healthNum < 0f && hasStatusEffect("Invincible") && !ignoreInvincible)
		{
			return;
		}
		if (healthNum < 0f && gc.levelType == "HomeBase")
		{
			return;
		}
		if (damagerObjectName == null)
		{
			damagerObjectName = string.Empty;
		}
		if (damagerObject == null && damagerObjectName != string.Empty && healthNum < 0f)
		{
			agent.deathMethod = damagerObjectName;
		}

		float previousHealth = agent.health;
		bool fromClient = cameFromClient != NetworkInstanceId.Invalid && gc.serverPlayer && !agent.localPlayer;
		if (fromClient && agent.isPlayer != 0)
		{
			// The player's own machine already worked the result out.
			agent.health = clientFinalHealthNum;
		}
		else
		{
			agent.health += healthNum;
		}
		float maxHealth = agent.healthMax;
		if (hasTrait("SuperchargeHealth"))
		{
			maxHealth = agent.healthMax * 2f;
		}
		if (agent.health > maxHealth && healthNum > 0f)
		{
			agent.health = Mathf.Max(previousHealth, maxHealth);
		}

		if (gc.multiplayerMode && !agent.isDummy)
		{
			agent.objectMult.ChangeHealth(healthNum, damagerObject, cameFromClient, agent.health);
		}

		if (healthNum < 0f)
		{
			if (agent.isPlayer > 0)
			{
				gc.stats.AddToStat(agent, "DamageTaken", (int)(-healthNum));
			}
			// The tutorial's step at the lasers waits for the player to get hurt.
			if (agent == gc.playerAgent && gc.levelType == "Tutorial")
			{
				gc.tutorial.LoseHealth();
			}
			if (damagerObject != null && damagerObject.isAgent && damagerObject != agent)
			{
				SetHitBy((Agent)damagerObject);
			}
		}
		if (agent.agentHealthBar != null)
		{
			agent.agentHealthBar.ChangeHealth();
		}
		if (agent.isPlayer > 0 && agent.localPlayer && agent.healthBar != null)
		{
			agent.healthBar.StartChange();
		}

		if (agent.health <= 0f && !agent.dead && (!agent.ghost || healthNum < 0f))
		{
			agent.health = 0f;
			if (agent.possessing)
			{
				// The body dies; the shapeshifter inside pops out.
				if (OwnsAgent())
				{
					if (gc.serverPlayer || !gc.multiplayerMode)
					{
						DepossessStart(null, true);
						agent.objectMult.SpecialAbility("DepossessDead", null);
					}
					else
					{
						agent.objectMult.SpecialAbility("DepossessStartDead", null);
					}
				}
				return;
			}
			if (agent.agentName == "WerewolfB" && agent.isPlayer > 0 && OwnsAgent())
			{
				if (gc.serverPlayer || !gc.multiplayerMode)
				{
					WerewolfTransformBackStart(true);
					agent.objectMult.SpecialAbility("WerewolfTransformBackDead", null);
				}
				else
				{
					agent.objectMult.SpecialAbility("WerewolfTransformBackStartDead", null);
				}
				agent.health = 0f;
			}
			if (agent.ghost)
			{
				GhostGib();
				if (gc.multiplayerMode)
				{
					agent.objectMult.Gib(2);
				}
				else if (agent.isPlayer > 0)
				{
					// A ghost was the last of that player; with nobody left standing the game
					// is over.
					bool playerLeft = false;
					for (int i = 0; i < gc.playerAgentList.Count; i++)
					{
						Agent playerAgent = gc.playerAgentList[i];
						if (playerAgent != agent && !playerAgent.dead && !playerAgent.ghost)
						{
							playerLeft = true;
						}
					}
					if (!playerLeft && !gc.mainGUI.questNotification.gameIsOver)
					{
						gc.playerAgent.objectMult.AllDead(agent.suicided);
					}
				}
			}
			else
			{
				SetupDeath(damagerObject);
			}
		}
	}

	/// <summary>
	/// The agent's health has run out: it dies, or is knocked out when the blow was meant to knock
	/// out (chloroform, arrest, tranquilizer, non-lethal weapons).
	/// </summary>
	void SetupDeath(PlayfieldObject damagerObject)
	{
		bool knockedOut = agent.knockedOut;
		if (!knockedOut && damagerObject != null)
		{
			if (damagerObject.nonLethal)
			{
				knockedOut = true;
			}
			else if (damagerObject.isMelee && damagerObject.playfieldObjectMelee.invItem != null && damagerObject.playfieldObjectMelee.invItem.nonLethal)
			{
				knockedOut = true;
			}
		}
		bool arrested = agent.arrested;
		if (knockedOut && !agent.knockedOut)
		{
			agent.NetworkknockedOut = true;
			agent.healthBeforeKnockout = 0f;
		}

		Agent killer = agent.justHitByAgent2;
		if (killer == null)
		{
			killer = agent.lastHitByAgent;
		}
		if (killer != null && (killer == gc.dummyAgent || killer == agent))
		{
			killer = null;
		}
		agent.killedByAgent = killer;
		if (killer != null && (agent.deathKiller == null || agent.deathKiller == string.Empty))
		{
			agent.deathKiller = killer.agentName;
		}
		if (agent.deathMethod == null || agent.deathMethod == string.Empty)
		{
			if (damagerObject != null)
			{
				agent.deathMethod = damagerObject.objectName;
			}
		}

		// Under the Zombify trait, hit by a zombie or marked by a zombie's spit, the dead rise
		// as zombies.
		if (!knockedOut && agent.isPlayer == 0 && !agent.inhuman && !agent.zombified)
		{
			if (hasStatusEffect("ZombieSpirit") && agent.zombieSpiritAgent != null)
			{
				agent.zombieWhenDead = true;
				agent.zombifiedByAgent = agent.zombieSpiritAgent;
			}
			else if (killer != null && (killer.statusEffects.hasTrait("Zombify") || killer.zombified))
			{
				agent.zombieWhenDead = true;
				agent.zombifiedByAgent = killer;
			}
		}

		// A Resurrection or ExtraLife effect brings a dead agent back after a while, and so does
		// the zombie curse.
		bool resurrect = false;
		if (!knockedOut && !agent.suicided && (hasStatusEffect("Resurrection") || hasStatusEffect("ExtraLife")))
		{
			resurrect = true;
		}
		if (!knockedOut && agent.zombieWhenDead && agent.isPlayer == 0 && !agent.inhuman && !agent.zombified)
		{
			resurrect = true;
		}
		bool owner = OwnsAgent();
		if (!owner)
		{
			// Killed here ahead of the word from where it is run, so that word is not acted on
			// twice.
			agent.killedOnClient = true;
		}

		agent.Networkdead = true;
		agent.resurrect = resurrect;
		// The tutorial answers the shopkeeper's or the Bouncer's death.
		if (!knockedOut && gc.levelType == "Tutorial")
		{
			gc.tutorial.KillAgent(agent);
		}
		agent.deadTime = 0f;
		agent.knockedOutTime = 0f;
		agent.deadFiveSeconds = false;
		agent.justDied = true;
		agent.justDied2 = true;
		StartCoroutine(JustDiedChange());
		StartCoroutine(EndJustHitByAgent());

		if (knockedOut)
		{
			if (!arrested && !gc.audioHandler.soundsPlaying.Contains("ChloroformAgent"))
			{
				gc.audioHandler.Play(agent, "AgentKnockOut");
			}
			if (!arrested)
			{
				gc.spawnerMain.SpawnStateIndicator(agent, agent.sleepKnockedOut ? "Sleep" : "DizzyStars");
			}
		}
		else
		{
			gc.audioHandler.Play(agent, "AgentDie");
			if (agent.isPlayer != 0)
			{
				gc.audioHandler.Play(agent, "PlayerDeath");
			}
		}
		if (agent.lightReal != null)
		{
			agent.lightReal.tr.localPosition = new Vector3(0f, -0.2f, 0f);
		}
		agent.Say(string.Empty, true);
		gc.audioHandler.StopSoundsOnDeath(agent);
		agent.bulletsCanPass = true;
		agent.gun.gunContainerTr.transform.Find("GunContainer2").transform.localPosition = Vector3.zero;
		agent.gun.HideGun();
		if (agent.gun.thrownItemTarget != null)
		{
			agent.gun.thrownItemTarget.SetActive(false);
		}
		agent.melee.meleeHitbox.SetDisabled();
		agent.agentItemColliderTr.gameObject.SetActive(false);
		agent.Networktripped = false;
		agent.jumped = false;
		agent.movement.StopChargingForward();
		agent.objectMult.chargingSpecialLunge = false;
		agent.objectMult.chargingSpecialCharge = false;
		if (gc.serverPlayer && agent.danger != null)
		{
			agent.danger.DestroyLate();
		}

		ExitBox(false);
		RemoveInvisibleLimited();
		if (agent.objectMultExtra.hidden)
		{
			BecomeNotHidden();
		}
		StopInteractionsDead();
		FreeSlavesOnDeath();
		RemoveStatusEffectsOnDeath(knockedOut);

		if (agent.isPlayer == 0 && gc.serverPlayer && owner)
		{
			if (agent.brain.Goals.Count > 0)
			{
				agent.brain.RemoveAllSubgoals(agent.brain.Goals[0]);
			}
			agent.brain.Goals.Clear();
			agent.inCombat = false;
			agent.inFleeCombat = false;
			agent.SetOpponent(null);
			if (!resurrect)
			{
				SpillItemsOnDeath();
			}
		}

		if (gc.multiplayerMode && !agent.isDummy)
		{
			agent.objectMult.SetupDeath(knockedOut, arrested, resurrect);
		}

		if (owner)
		{
			CountDeath(killer, knockedOut, arrested);
		}

		if (agent.isPlayer > 0)
		{
			PlayerDied(knockedOut, resurrect);
		}

		gc.tileInfo.DirtyWalls();
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent playerAgent = gc.playerAgentList[i];
			if (playerAgent.localPlayer && playerAgent.interactionHelper.isActiveAndEnabled)
			{
				playerAgent.interactionHelper.StartCoroutine(playerAgent.interactionHelper.RefreshMe());
			}
		}
	}

	/// <summary>
	/// Gives the killer its stats, skill points and kill rewards.
	/// </summary>
	void CountDeath(Agent killer, bool knockedOut, bool arrested)
	{
		if (killer == null || killer.isPlayer == 0 || agent.objectAgent)
		{
			return;
		}
		bool innocent = IsInnocent(killer);
		if (arrested)
		{
			killer.skillPoints.AddPoints(innocent ? "ArrestedPointsInnocent" : "ArrestedPoints");
			gc.stats.AddToStat(killer, "KnockedOut", 1);
		}
		else if (knockedOut)
		{
			killer.skillPoints.AddPoints(innocent ? "KnockOutPointsInnocent" : "KnockOutPoints");
			gc.stats.AddToStat(killer, "KnockedOut", 1);
		}
		else
		{
			if (agent.killerRobot || agent.agentName == "Robot")
			{
				killer.skillPoints.AddPoints("KilledRobot");
			}
			else
			{
				killer.skillPoints.AddPoints(innocent ? "KillPointsInnocent" : "KillPoints");
			}
			gc.stats.AddToStat(killer, "Killed", 1);
			if (innocent)
			{
				gc.stats.AddToStat(killer, "InnocentsKilled", 1);
			}
		}

		// Rewards that work on the killer's own machine; a remote killer gets its health by word
		// from the server.
		if (!knockedOut && gc.multiplayerMode && !killer.localPlayer)
		{
			if (gc.serverPlayer && killer.inventory.HasItem("KillProfiterHealth"))
			{
				killer.objectMult.CallRpcChangeHealthFromServer(10);
			}
		}
		else if (!knockedOut)
		{
			if (killer.inventory.HasItem("KillProfiter"))
			{
				killer.inventory.AddItemOrDrop("Money", 10);
			}
			if (killer.inventory.HasItem("KillProfiterHealth"))
			{
				killer.statusEffects.ActivateKillProfiterHealth();
			}
			if (killer.inventory.HasItem("KillProfiterAmmo"))
			{
				killer.statusEffects.ActivateKillProfiterAmmo();
			}
		}
		if (killer.statusEffects.hasTrait("Bloodlust"))
		{
			if (killer.localPlayer)
			{
				killer.statusEffects.ActivateBloodlust(knockedOut ? 8 : 10);
			}
			else if (gc.multiplayerMode && gc.serverPlayer)
			{
				killer.objectMult.SpecialAbility(knockedOut ? "Bloodlust2" : "Bloodlust", null);
			}
		}
	}

	/// <summary>
	/// A player has fallen: the HUD lets go and, unless someone can still bring them back, the
	/// player becomes a ghost beside the living ones or the game is over.
	/// </summary>
	void PlayerDied(bool knockedOut, bool resurrect)
	{
		if (agent.localPlayer)
		{
			agent.mainGUI.invInterface.HideTarget();
			agent.mainGUI.invInterface.PutDraggedItemBack();
			ReleasedSpecialAbility();
		}
		if (knockedOut || resurrect || gc.multiplayerMode)
		{
			// Online the server keeps watch over who is left.
			return;
		}
		bool otherPlayerAlive = false;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent playerAgent = gc.playerAgentList[i];
			if (playerAgent != agent && !playerAgent.dead && !playerAgent.ghost)
			{
				otherPlayerAlive = true;
			}
		}
		if (otherPlayerAlive && (gc.coopMode || gc.fourPlayerMode))
		{
			StartCoroutine(RespawnAsGhostLater());
		}
		else if (!otherPlayerAlive && !gc.mainGUI.questNotification.gameIsOver)
		{
			gc.playerAgent.objectMult.AllDead(agent.suicided);
		}
	}

	IEnumerator RespawnAsGhostLater()
	{
		yield return new WaitForSeconds(3f);
		if (agent.dead && !agent.resurrect && !agent.ghost)
		{
			RespawnAsGhost(false, false);
		}
	}

	/// <summary>
	/// Counts the time spent dead or knocked out; knocked out agents get up again and those with
	/// a resurrection come back.
	/// </summary>
	void UpdateDead()
	{
		agent.deadTime += Time.deltaTime;
		if (agent.deadTime >= 5f)
		{
			agent.deadFiveSeconds = true;
		}
		if (!OwnsAgent() || agent.fellInHole || agent.disappeared || agent.teleporting || agent.ghost)
		{
			return;
		}
		if (agent.knockedOut && !agent.arrested && (!agent.sleepKnockedOut || agent.isPlayer > 0))
		{
			agent.knockedOutTime += Time.deltaTime;
			// Players come round quicker than the people they knock out.
			float wakeTime = agent.isPlayer > 0 ? 15f : 60f;
			if (agent.knockedOutTime >= wakeTime && !agent.inhuman)
			{
				Resurrect(true);
				if (gc.multiplayerMode)
				{
					agent.objectMult.Resurrect();
				}
			}
		}
		else if (agent.resurrect && agent.deadTime >= 3f)
		{
			Resurrect(false);
			if (gc.multiplayerMode)
			{
				agent.objectMult.Resurrect();
			}
		}
	}

	#endregion

	#region Small helpers used by other parts

	/// <summary>
	/// On the host, a person who dies, is knocked out or arrested spills what it carries where it
	/// fell, as CmdSpillMultipleItems does for a client's: its money, its quest item, its keys, its
	/// weapons (bare fists are no item to drop).
	/// </summary>
	void SpillItemsOnDeath()
	{
		Vector2 position = agent.tr.position;
		if (agent.fellInHole)
		{
			position = gc.tileInfo.FindLocationNearLocation(agent.mostRecentLandPos2, null, 0.96f, 1.6f, false, false);
		}
		foreach (InvItem invItem in new List<InvItem>(agent.inventory.InvItemList))
		{
			if (invItem.invItemName != string.Empty && invItem.invItemName != null && invItem.invItemName != "Fist" && invItem.doSpill && !invItem.CantDrop(agent))
			{
				agent.inventory.DestroyItem(invItem);
				Item item = gc.spawnerMain.SpillItem(position, invItem);
				item.SetCantPickUp(false);
				item.source = agent;
			}
		}
	}

	/// <summary>
	/// True where this agent is run: the server for NPCs, a player's own machine for that player.
	/// </summary>
	bool OwnsAgent()
	{
		if (!gc.multiplayerMode)
		{
			return true;
		}
		if (agent.isPlayer != 0)
		{
			return agent.localPlayer;
		}
		return gc.serverPlayer;
	}

	bool IsLocalPlayerHUD()
	{
		return (agent.isPlayer > 0 || agent.playerColor != 0) && agent.localPlayer;
	}

	/// <summary>
	/// Marks a syringe's content as known to the players.
	/// </summary>
	public void IdentifySyringe(string statusEffectName)
	{
		if (statusEffectName == null || statusEffectName == string.Empty)
		{
			return;
		}
		if (agent.isPlayer == 0)
		{
			return;
		}
		if (!agent.localPlayer)
		{
			if (gc.multiplayerMode && gc.serverPlayer)
			{
				agent.objectMult.CallRpcIdentifySyringe(statusEffectName);
			}
			return;
		}
		if (!gc.syringesIdentified.Contains(statusEffectName))
		{
			gc.syringesIdentified.Add(statusEffectName);
			agent.mainGUI.invInterface.DirtySlots();
		}
	}

	/// <summary>
	/// Whether this agent counts as innocent in the eyes of otherAgent (a cop checks this before
	/// arresting or hitting, and points are docked for harming the innocent).
	/// </summary>
	public bool IsInnocent(Agent otherAgent)
	{
		if (agent.objectMult.mustBeGuilty)
		{
			return false;
		}
		if (agent.objectMult.mustBeInnocent)
		{
			return true;
		}
		if (hasStatusEffect("Wanted") || hasTrait("Wanted"))
		{
			return false;
		}
		if (otherAgent != null && otherAgent != agent)
		{
			relStatus rel = agent.relationships.GetRelCode(otherAgent);
			if (rel == relStatus.Hostile)
			{
				return false;
			}
			if (otherAgent.relationships.GetRelCode(agent) == relStatus.Hostile && agent.isPlayer == 0)
			{
				return false;
			}
		}
		if (agent.zombified || agent.killerRobot || agent.objectMultExtraVars.secretWerewolf)
		{
			return false;
		}
		if (agent.gang > 0 && agent.isPlayer == 0)
		{
			return false;
		}
		switch (agent.agentName)
		{
			case "Thief":
			case "Gangbanger":
			case "GangbangerB":
			case "Mobster":
			case "Crepe":
			case "Blahd":
			case "Cannibal":
			case "Vampire":
			case "Zombie":
			case "Werewolf":
			case "WerewolfB":
			case "Slavemaster":
			case "Assassin":
			case "DrugDealer":
			case "Goon":
				return false;
		}
		return true;
	}

	/// <summary>
	/// Floats the effect's name over the agent. Nothing is shown before the level has loaded.
	/// </summary>
	void ShowStatusEffectText(string textType, string statusEffectName)
	{
		if (!gc.loadComplete)
		{
			return;
		}
		gc.spawnerMain.SpawnStatusText(agent, textType, gc.nameDB.GetName(statusEffectName, "StatusEffect"));
	}

	/// <summary>
	/// Shows a buff line over the agent, for the agent's own player; cameFromClient keeps the
	/// text from going back to the machine it came from.
	/// </summary>
	public void CreateBuffText(string buffText)
	{
		CreateBuffText(buffText, NetworkInstanceId.Invalid);
	}

	public void CreateBuffText(string buffText, NetworkInstanceId cameFromClient)
	{
		gc.spawnerMain.SpawnStatusText(agent, "Buff", gc.nameDB.GetName(buffText, "StatusEffect"), cameFromClient);
	}

	/// <summary>
	/// Drug dealers in a losing fight shoot up one of the good drugs.
	/// </summary>
	public string ChooseRandomDrugDealerStatusEffect()
	{
		return gc.Choose("Fast", "Strength", new string[] { "Invincible", "RegenerateHealth", "Giant", "AlwaysCrit", "Accurate", "Enraged" });
	}

	/// <summary>
	/// A dart from a dart trap carries one bad effect, drawn at random.
	/// </summary>
	public void GiveRandomDartStatusEffect()
	{
		string statusEffectName = gc.Choose("Poisoned", "Slow", new string[] { "Weak", "Confused", "Dizzy", "Paralyzed", "Tranquilized" });
		AddStatusEffect(statusEffectName, true, null);
	}

	/// <summary>
	/// The Bloodlust trait: a kill (or knockout) feeds the agent's health.
	/// </summary>
	public void ActivateBloodlust(int healthAmount)
	{
		if (agent.dead || agent.ghost)
		{
			return;
		}
		float amount = Mathf.Min(healthAmount, agent.healthMax - agent.health);
		if (amount > 0f)
		{
			ChangeHealth(amount);
		}
		ShowStatusEffectText("HealthUp", "Bloodlust");
		gc.audioHandler.Play(agent, "Heal");
	}

	/// <summary>
	/// KillProfiterAmmo: each kill tops the equipped gun up by a quarter of its full load.
	/// </summary>
	public void ActivateKillProfiterAmmo()
	{
		InvItem weapon = agent.inventory.equippedWeapon;
		if (weapon == null || weapon.itemType != "WeaponProjectile" || weapon.maxAmmo <= 0)
		{
			return;
		}
		int amount = Mathf.Max(1, weapon.maxAmmo / 4);
		weapon.invItemCount = Mathf.Min(weapon.invItemCount + amount, weapon.maxAmmo);
		if (agent.localPlayer)
		{
			agent.mainGUI.invInterface.DirtySlots();
		}
		gc.spawnerMain.SpawnStatusText(agent, "ItemPickup", "+" + amount + " " + gc.nameDB.GetName(weapon.invItemName, "Item"));
	}

	/// <summary>
	/// KillProfiterHealth: each kill restores some health.
	/// </summary>
	public void ActivateKillProfiterHealth()
	{
		if (agent.dead || agent.ghost)
		{
			return;
		}
		float amount = Mathf.Min(10f, agent.healthMax - agent.health);
		if (amount > 0f)
		{
			ChangeHealth(amount);
			gc.spawnerMain.SpawnStatusText(agent, "HealthUp", "+" + (int)amount);
		}
	}

	#endregion
}
