/*
 * Picks and runs one special scenario per level, a "level feeling", stored as a string in the
 * shared GameController's levelFeeling. GetLevelFeeling draws a name from the LevelFeelings random
 * table and rejects it against challenges, level theme and player characters.
 * DoesNextLevelHaveFeeling predicts which level numbers get a feeling. StartLevelFeelings does the
 * one-time setup, such as spawning agents, locking doors or removing outdoor agents.
 * StartAfterNotification waits for startFeeling and then starts the ongoing effects, such as
 * repeating bomb drops, ooze growth, war-zone waves and status-effect rotation, most of them only
 * on the server player.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 282

/// <summary>
/// Component that holds the feeling logic; it keeps no state beyond a few flags, and every
/// level-wide value is read from or written to gc.
/// </summary>
public class LevelFeelings : MonoBehaviour
{
	/// <summary>
	/// Caches gc before anything else, because StartAfterNotification and every other method read
	/// it; the awoken flag means only one waiting coroutine is armed at a time.
	/// </summary>
	private void Awake()
	{
		this.gc = GameController.gameController;
		if (!this.awoken)
		{
			this.awoken = true;
			base.StartCoroutine(this.StartAfterNotification());
		}
		// Needs a scene object named FloorCover that carries a tk2dSprite; both fade coroutines
		// tint it.
		this.floorCover = GameObject.Find("FloorCover").GetComponent<tk2dSprite>();
	}

	/// <summary>
	/// Re-arms the waiting coroutine without re-reading gc or floorCover, so Awake must have run
	/// earlier on this component.
	/// </summary>
	public void RealAwakeB()
	{
		if (!this.awoken)
		{
			this.awoken = true;
			base.StartCoroutine(this.StartAfterNotification());
		}
	}

	/// <summary>
	/// Polls once per frame until startFeeling is set, then starts the ongoing part of the current
	/// feeling exactly once.
	/// </summary>
	private IEnumerator StartAfterNotification()
	{
		while (!this.startFeeling)
		{
			yield return null;
		}
		// Clears awoken so a later Awake or RealAwakeB can arm a fresh wait for the next level.
		this.awoken = false;
		// HarmAtIntervals and FindBombs only start the shared clock counting down and run on every
		// peer; the other branches run only on the server player, and feelings not listed here get
		// no ongoing effect.
		if (this.gc.levelFeeling == "HarmAtIntervals")
		{
			this.gc.clock.countingDown = true;
		}
		else if (this.gc.levelFeeling == "DropBombs" && this.gc.serverPlayer)
		{
			// Calls DropBomb by name for the first time after 2 seconds, then every 5 seconds.
			base.InvokeRepeating("DropBomb", 2f, 5f);
		}
		else if (this.gc.levelFeeling == "FindBombs")
		{
			this.gc.clock.countingDown = true;
		}
		else if (this.gc.levelFeeling == "Ooze" && this.gc.serverPlayer)
		{
			base.StartCoroutine(this.Ooze());
		}
		else if (this.gc.levelFeeling == "WarZone" && this.gc.serverPlayer)
		{
			base.StartCoroutine(this.WarZone());
		}
		else if (this.gc.levelFeeling == "StatusEffectChange" && this.gc.serverPlayer)
		{
			base.StartCoroutine(this.StatusEffectChange());
		}

		UnityEngine.Debug.Log(this.gc.levelFeeling);
		yield break;
	}

	/// <summary>
	/// Returns a feeling name, or an empty string when the level gets none.
	/// </summary>
	public string GetLevelFeeling()
	{
		// The "Alpha E3" version always gets PlanetOfApes, and theme 5 never gets a feeling; both
		// cases skip the random draw.
		if (this.gc.version == "Alpha E3")
		{
			return "PlanetOfApes";
		}
		if (this.gc.levelTheme == 5)
		{
			return string.Empty;
		}
		string text = string.Empty;
		bool flag = false;
		int num = 0;
		// Each pass draws one name and starts by accepting it; any later rule can reject it. After
		// 200 rejected passes the method gives up.
		while (!flag && num < 200)
		{
			text = this.gc.rnd.RandomSelect("LevelFeelings", "Scenarios");
			flag = true;
			// A challenge named "NoD_" plus the feeling's name turns that feeling off.
			if (this.gc.challenges.Contains("NoD_" + text))
			{
				flag = false;
			}
			// During HalloweenWeek, endless levels 2 and 3 are forced to Zombies while fewer than
			// two such overrides have happened, or always in a daily run. The counter goes up on
			// every pass that takes this branch, including passes that a later rule rejects. The
			// NoD_ test above has already looked at the drawn name, so NoD_Zombies does not block
			// this override.
			if (this.gc.SpecialDate("HalloweenWeek") && (this.gc.sessionDataBig.specialLevelFeeling < 2 || this.gc.sessionDataBig.dailyRun) && (this.gc.sessionDataBig.curLevelEndless == 2 || this.gc.sessionDataBig.curLevelEndless == 3))
			{
				text = "Zombies";
				this.gc.sessionDataBig.specialLevelFeeling++;
			}
			// Theme 0 never gets FindBombs unless LevelFeelingsEveryLevel is on.
			if (this.gc.levelTheme == 0 && !this.gc.challenges.Contains("LevelFeelingsEveryLevel") && text == "FindBombs")
			{
				flag = false;
			}
			// Theme 2 excludes HarmAtIntervals and Lockdown.
			if (this.gc.levelTheme == 2 && (text == "HarmAtIntervals" || text == "Lockdown"))
			{
				flag = false;
			}
			// Time-limit challenges exclude the two feelings that start the clock countdown in
			// StartAfterNotification.
			if ((this.gc.challenges.Contains("TimeLimit") || this.gc.challenges.Contains("TimeLimit2") || this.gc.challenges.Contains("TimeLimitQuestsGiveMoreTime")) && (text == "FindBombs" || text == "HarmAtIntervals"))
			{
				flag = false;
			}
			if (this.gc.challenges.Contains("ZombieMutator") && text == "Zombies")
			{
				flag = false;
			}
			if (this.gc.challenges.Contains("Sandbox") && text == "FindBombs")
			{
				flag = false;
			}
			// WarZone spawns Cannibal opponents, so it is rejected when any player is a Cannibal.
			// On a multiplayer server it is also rejected when the queued nextCharacter string
			// contains Cannibal.
			if (text == "WarZone")
			{
				for (int i = 0; i < this.gc.playerAgentList.Count; i++)
				{
					Agent agent = this.gc.playerAgentList[i];
					if (agent.agentName == "Cannibal")
					{
						flag = false;
					}
				}
				if (this.gc.multiplayerMode && this.gc.serverPlayer && this.gc.networkManagerExtra.nextCharacter.Contains("Cannibal"))
				{
					flag = false;
				}
			}
			// Lockdown is rejected for any Cop or enforcer player, and for a queued Cop character
			// on a multiplayer server.
			if (text == "Lockdown")
			{
				for (int j = 0; j < this.gc.playerAgentList.Count; j++)
				{
					Agent agent2 = this.gc.playerAgentList[j];
					if (agent2.agentName == "Cop" || agent2.enforcer)
					{
						flag = false;
					}
				}
				if (this.gc.multiplayerMode && this.gc.serverPlayer && this.gc.networkManagerExtra.nextCharacter.Contains("Cop"))
				{
					flag = false;
				}
			}
			// When newCraig is set, the result depends on curLevelEndless: 2 or 3 gives Killer, 5
			// or 6 gives HarmAtIntervals, 8 or 9 gives FindBombs, and other levels keep the drawn
			// name. flag is then forced true, so every earlier rejection is overridden and the
			// loop ends after its first pass.
			if (this.gc.audioHandler.newCraig)
			{
				if (this.gc.sessionDataBig.curLevelEndless == 2 || this.gc.sessionDataBig.curLevelEndless == 3)
				{
					text = "Killer";
				}
				else if (this.gc.sessionDataBig.curLevelEndless == 5 || this.gc.sessionDataBig.curLevelEndless == 6)
				{
					text = "HarmAtIntervals";
				}
				else if (this.gc.sessionDataBig.curLevelEndless == 8 || this.gc.sessionDataBig.curLevelEndless == 9)
				{
					text = "FindBombs";
				}
				flag = true;
			}
			num++;
		}
		// Covers the case where all 200 draws were rejected.
		if (!flag)
		{
			text = string.Empty;
		}
		return text;
	}

	/// <summary>
	/// Counts challenges whose name contains "NoD_" anywhere and compares that count with the
	/// number of entries in the LevelFeelings table. For example, 12 table entries and 12 such
	/// challenges gives true. Only the counts are compared, not which names match.
	/// </summary>
	public bool CanceledAllLevelFeelings()
	{
		int num = 0;
		for (int i = 0; i < this.gc.challenges.Count; i++)
		{
			if (this.gc.challenges[i].Contains("NoD_"))
			{
				num++;
			}
		}
		return num == this.gc.rnd.randomListTableStatic["LevelFeelings"].elementList.Count;
	}

	/// <summary>
	/// num is the level being asked about and num2 is the level before it. alreadyNextLevel says
	/// whether the session counters already point at that level.
	/// </summary>
	public bool DoesNextLevelHaveFeeling(bool alreadyNextLevel)
	{
		int num = 0;
		int num2 = 0;
		if (!alreadyNextLevel)
		{
			if (this.gc.challenges.Contains("Endless") || this.gc.challenges.Contains("Sandbox"))
			{
				// Endless and Sandbox runs count with curLevelEndless; normal runs count with
				// curLevel.
				num = this.gc.sessionDataBig.curLevelEndless + 1;
				num2 = this.gc.sessionDataBig.curLevelEndless;
			}
			else
			{
				num = this.gc.sessionDataBig.curLevel + 1;
				num2 = this.gc.sessionDataBig.curLevel;
			}
		}
		else if (this.gc.challenges.Contains("Endless") || this.gc.challenges.Contains("Sandbox"))
		{
			num = this.gc.sessionDataBig.curLevelEndless;
			num2 = this.gc.sessionDataBig.curLevelEndless - 1;
		}
		else
		{
			num = this.gc.sessionDataBig.curLevel;
			num2 = this.gc.sessionDataBig.curLevel - 1;
		}
		// LevelFeelingsEveryLevel makes every level qualify, whichever counter applies.
		if (this.gc.challenges.Contains("LevelFeelingsEveryLevel"))
		{
			return true;
		}
		if (this.gc.challenges.Contains("Endless") || this.gc.challenges.Contains("Sandbox"))
		{
			if (this.gc.challenges.Contains("QuickGame") || this.gc.loadLevel.quickGame)
			{
				// Endless and Sandbox test num: every 4th level in a quick game, otherwise every
				// 3rd. For example, curLevelEndless 5 without alreadyNextLevel gives num 6, and 6
				// % 3 is 0, so the result is true.
				return num % 4 == 0;
			}
			return num % 3 == 0;
		}
		else
		{
			if (this.gc.challenges.Contains("QuickGame") || this.gc.loadLevel.quickGame)
			{
				return num2 == 4 || num2 == 8;
			}
			// Normal runs test num2. Values 2, 5, 8, 11 and 14 mean levels 3, 6, 9, 12 and 15, the
			// same levels that StartLevelFeelings uses.
			return num2 == 2 || num2 == 5 || num2 == 8 || num2 == 11 || num2 == 14;
		}
	}

	/// <summary>
	/// Chooses a feeling if this level qualifies, then does the setup for whatever gc.levelFeeling
	/// holds. That setup also runs when the feeling was set before this call.
	/// </summary>
	public void StartLevelFeelings()
	{
		// The NoLevelFeelings challenge, or a NoD_ entry for every table feeling, stops all setup.
		if (this.gc.challenges.Contains("NoLevelFeelings") || this.CanceledAllLevelFeelings())
		{
			return;
		}
		if (this.gc.challenges.Contains("QuickGame") || this.gc.loadLevel.quickGame)
		{
			// Quick games qualify on normal levels 4, 8 and 10, or on endless and sandbox levels
			// divisible by 4, or on every level with LevelFeelingsEveryLevel. These tests read
			// sessionDataBig.challenges rather than gc.challenges.
			if ((!this.gc.sessionDataBig.challenges.Contains("Endless") && (this.gc.sessionDataBig.curLevel == 4 || this.gc.sessionDataBig.curLevel == 8 || this.gc.sessionDataBig.curLevel == 10)) || ((this.gc.sessionDataBig.challenges.Contains("Endless") || this.gc.sessionDataBig.challenges.Contains("Sandbox")) && this.gc.sessionDataBig.curLevelEndless % 4 == 0) || this.gc.sessionDataBig.challenges.Contains("LevelFeelingsEveryLevel"))
			{
				// A feeling that is already set is kept. Otherwise a queued
				// sessionData.nextLevelFeeling is used first and then cleared so it applies only
				// once; a fresh draw is made only when nothing is queued.
				if (this.gc.levelFeeling == string.Empty || this.gc.levelFeeling == null)
				{
					if (this.gc.sessionData.nextLevelFeeling != string.Empty && this.gc.sessionData.nextLevelFeeling != null)
					{
						this.gc.levelFeeling = this.gc.sessionData.nextLevelFeeling;
						this.gc.sessionData.nextLevelFeeling = string.Empty;
					}
					else
					{
						this.gc.levelFeeling = this.GetLevelFeeling();
					}
				}
			}
		}
		else if (this.gc.sessionDataBig.curLevel == 3 || this.gc.sessionDataBig.curLevel == 6 || this.gc.sessionDataBig.curLevel == 9 || this.gc.sessionDataBig.curLevel == 12 || this.gc.sessionDataBig.curLevel == 15 || ((this.gc.sessionDataBig.challenges.Contains("Endless") || this.gc.sessionDataBig.challenges.Contains("Sandbox")) && this.gc.sessionDataBig.curLevel % 3 == 0) || this.gc.sessionDataBig.challenges.Contains("LevelFeelingsEveryLevel"))
		{
			if (this.gc.levelFeeling == string.Empty || this.gc.levelFeeling == null)
			{
				if (this.gc.sessionData.nextLevelFeeling != string.Empty && this.gc.sessionData.nextLevelFeeling != null)
				{
					this.gc.levelFeeling = this.gc.sessionData.nextLevelFeeling;
					this.gc.sessionData.nextLevelFeeling = string.Empty;
				}
				else
				{
					this.gc.levelFeeling = this.GetLevelFeeling();
				}
			}
		}
		// Lockdown removes non-enforcer agents that stand outdoors, turns up property protection
		// and vigilance on owned agents, and locks every outside door.
		if (this.gc.levelFeeling == "Lockdown")
		{
			this.RemoveOutdoorAgents("Lockdown");
			for (int i = 0; i < this.gc.agentList.Count; i++)
			{
				Agent agent = this.gc.agentList[i];
				// Only agents with an owner are changed. Property protection 0 becomes 2, and
				// vigilance 1 becomes 2.
				if (agent.ownerID > 0)
				{
					if (agent.objectMult.modProtectsProperty == 0)
					{
						agent.objectMult.NetworkmodProtectsProperty = 2;
					}
					if (agent.modVigilant == 1)
					{
						agent.modVigilant = 2;
					}
					for (int j = 0; j < this.gc.agentList.Count; j++)
					{
						Agent agent2 = this.gc.agentList[j];
						string rel = agent.relationships.GetRel(agent2);
						// An owned agent becomes Friendly toward ownerless agents standing indoors
						// that share its startingChunk, but only from Neutral or Annoyed, so
						// hostile relations stay. The ownerID check keeps the agent from matching
						// itself.
						if (agent.startingChunk == agent2.startingChunk && this.gc.tileInfo.IsIndoors(agent2.tr.position) && agent2.ownerID == 0)
						{
							if (rel == "Neutral" || rel == "Annoyed")
							{
								agent.relationships.SetRel(agent2, "Friendly");
							}
						}
					}
				}
			}
			for (int k = 0; k < this.gc.objectRealList.Count; k++)
			{
				ObjectReal objectReal = this.gc.objectRealList[k];
				if (objectReal.objectName == "Door")
				{
					// The cast relies on every object named "Door" being a Door.
					Door door = (Door)objectReal;
					if (door.outsideDoor)
					{
						door.Lock();
					}
				}
			}
		}
		else if (this.gc.levelFeeling == "Riot")
		{
			this.Riot();
		}
		else if (this.gc.levelFeeling == "Zombies")
		{
			// Random.Range with int bounds excludes the upper bound, so 25 to 35 zombies spawn.
			int num = UnityEngine.Random.Range(25, 36);
			for (int l = 0; l < num; l++)
			{
				Vector2 vector = Vector2.zero;
				int num2 = 0;
				// Tries up to 200 random spots for one that is nonzero and at least 20 units from
				// the local player. If none qualifies, the last spot tried is used anyway.
				do
				{
					vector = this.gc.tileInfo.FindRandLocationGeneral();
					if (vector != Vector2.zero && Vector2.Distance(vector, this.gc.playerAgent.tr.position) >= 20f)
					{
						break;
					}
					num2++;
				}
				while (num2 < 200);
				string agentName = "Zombie";
				Agent agent3 = this.gc.spawnerMain.SpawnAgent(vector, null, agentName);
				agent3.movement.RotateToAngleTransform(UnityEngine.Random.Range(0, 360));
				agent3.lowerItemChance = true;
				// Removing nonQuestObjectMarker from spawned zombies is done the same way in Riot.
				UnityEngine.Object.Destroy(agent3.nonQuestObjectMarker);
			}
		}
		else if (this.gc.levelFeeling == "Killer")
		{
			// One Robot is spawned. It must be at least 40 units from the player, relaxed to 20
			// after 100 tries, with 200 tries at most.
			Vector2 vector2 = Vector2.zero;
			int num3 = 0;
			int num4 = 40;
			do
			{
				vector2 = this.gc.tileInfo.FindRandLocationGeneral();
				num3++;
				if (num3 > 100)
				{
					num4 = 20;
				}
				if (vector2 != Vector2.zero && Vector2.Distance(vector2, this.gc.playerAgent.tr.position) >= (float)num4)
				{
					break;
				}
			}
			while (num3 < 200);
			string agentName2 = "Robot";
			this.gc.spawnerMain.SpawnAgent(vector2, null, agentName2);
		}
		else
		{
			if (this.gc.levelFeeling == "PlanetOfApes")
			{
				// Re-rolls skin, hair and facial hair for every agent in agentList.
				for (int num5 = 0; num5 < this.gc.agentList.Count; num5++)
				{
					Agent agent4 = this.gc.agentList[num5];
					agent4.agentHitboxScript.chooseSkinColor(agent4.agentName);
					agent4.agentHitboxScript.chooseHairType(agent4.agentName);
					agent4.agentHitboxScript.chooseHairColor(agent4.agentName, false);
					agent4.agentHitboxScript.chooseFacialHairType(agent4.agentName);
				}
				// A giant Gorilla with 1000 health and speed 0 is placed at this fixed map
				// position, idles there, and hates every player at level 5, as every player hates
				// it.
				Vector2 position = new Vector2(47.41f, 59.1f);
				Agent agent5 = this.gc.spawnerMain.SpawnAgent(position, null, "Gorilla");
				agent5.movement.RotateToAngleTransform(270f);
				agent5.statusEffects.AddTrait("ActualGiant");
				agent5.statusEffects.AddStatusEffect("Giant");
				agent5.healthMax = 1000f;
				agent5.health = 1000f;
				agent5.SetSpeed(0);
				agent5.SetDefaultGoal("Idle");
				for (int num6 = 0; num6 < this.gc.playerAgentList.Count; num6++)
				{
					agent5.relationships.SetRelHate(this.gc.playerAgentList[num6], 5);
					this.gc.playerAgentList[num6].relationships.SetRelHate(agent5, 5);
				}
			}
			else if (this.gc.levelFeeling == "Bounty")
			{
				// Target count is 12 times levelSizeModifier, cut to an int; for example, a
				// modifier of 1.5 gives 18.
				int num7 = (int)(12f * this.gc.loadLevel.levelSizeModifier);
				List<Agent> list = new List<Agent>();
				for (int num8 = 0; num8 < this.gc.agentList.Count; num8++)
				{
					Agent agent6 = this.gc.agentList[num8];
					// Candidates are non-player agents with no full quest role and no property
					// protection of 1, standing outside prison tiles, not ghosts, gang members,
					// enforcers or arena battlers, and not of the listed names.
					if (agent6.isPlayer == 0 && !agent6.QuestInvolvementFull() && agent6.objectMult.modProtectsProperty != 1 && this.gc.tileInfo.GetTileData(agent6.tr.position).prison == 0 && !agent6.ghost && agent6.gang == 0 && agent6.agentName != "UpperCruster" && agent6.agentName != "ButlerBot" && agent6.agentName != "CopBot" && agent6.agentName != "Alien" && !agent6.enforcer && !agent6.arenaBattler && (agent6.agentName != "Slavemaster" || (agent6.agentName != "Slavemaster" && !agent6.statusEffects.hasSpecialAbility("Enslave") && agent6.agentName != "Slave")))
					{
						// Agents already hostile to any player are left out.
						bool flag = true;
						for (int num9 = 0; num9 < this.gc.playerAgentList.Count; num9++)
						{
							Agent otherAgent = this.gc.playerAgentList[num9];
							relStatus relCode = agent6.relationships.GetRelCode(otherAgent);
							if (relCode == relStatus.Hostile)
							{
								flag = false;
							}
						}
						if (flag)
						{
							list.Add(agent6);
						}
					}
				}
				// The count is clamped to the candidate list, so the list is never empty when the
				// loop below draws from it.
				if (list.Count < num7)
				{
					num7 = list.Count;
				}
				for (int num10 = 0; num10 < num7; num10++)
				{
					// Picks without replacement, because each chosen agent is removed from the
					// list.
					Agent agent7 = list[UnityEngine.Random.Range(0, list.Count)];
					agent7.bountyHunter = true;
					list.Remove(agent7);
					agent7.inventory.DontPlayPickupSounds(true);
					// The random weapon goes into the inventory silently, but the fist stays
					// equipped, so the weapon is not shown. The projectile flag records what kind
					// of weapon was given.
					InvItem invItem = agent7.inventory.AddRandWeapon();
					agent7.inventory.EquipWeapon(agent7.inventory.fist);
					agent7.inventory.DontPlayPickupSounds(false);
					if (invItem.itemType == "WeaponProjectile")
					{
						agent7.bountyHunterProjectileWeapon = true;
					}
					for (int num11 = 0; num11 < this.gc.playerAgentList.Count; num11++)
					{
						// Secret hate is set toward each player.
						agent7.relationships.SetSecretHate(this.gc.playerAgentList[num11]);
					}
				}
			}
			else if (this.gc.levelFeeling == "HarmAtIntervals")
			{
				// Radiation pulses harm agents standing outdoors, so outdoor non-players are
				// removed up front.
				this.RemoveOutdoorAgents("HarmAtIntervals");
			}
			else
			{
				if (this.gc.levelFeeling == "DropBombs")
				{
					return;
				}
				if (this.gc.levelFeeling == "FindBombs")
				{
					// FindBombs runs as the level's single quest.
					this.gc.quests.oneQuest = "FindBombs";
				}
				else if (this.gc.levelFeeling == "Mines")
				{
					// Places 50 to 59 mines scaled by levelSizeModifier; for example, a roll of 55
					// with a modifier of 1.2 gives 66 mines.
					int num12 = (int)((float)UnityEngine.Random.Range(50, 60) * this.gc.loadLevel.levelSizeModifier);
					for (int num13 = 0; num13 < num12; num13++)
					{
						Vector2 vector3 = Vector2.zero;
						int num14 = 0;
						do
						{
							// First pass: up to 100 tries with the 1f argument, for a nonzero spot
							// at least 5 units from the player.
							vector3 = this.gc.tileInfo.FindRandLocationGeneral(1f);
							num14++;
							if (vector3 != Vector2.zero && Vector2.Distance(vector3, this.gc.playerAgent.tr.position) >= 5f)
							{
								break;
							}
						}
						while (num14 < 100);
						num14 = 0;
						// Only a zero result triggers a second pass of up to 50 tries without the
						// argument. A spot that is nonzero but close to the player is kept as it
						// is.
						if (vector3 == Vector2.zero)
						{
							do
							{
								vector3 = this.gc.tileInfo.FindRandLocationGeneral();
								num14++;
								if (vector3 != Vector2.zero && Vector2.Distance(vector3, this.gc.playerAgent.tr.position) >= 5f)
								{
									break;
								}
							}
							while (num14 < 50);
						}
						ObjectReal objectReal2 = this.gc.spawnerMain.spawnObjectReal(vector3, null, "Mine");
					}
				}
				else if (this.gc.levelFeeling == "WarZone")
				{
					this.RemoveOutdoorAgents("WarZone");
				}
			}
		}
	}

	/// <summary>
	/// Destroys every non-player agent standing outdoors; under Lockdown, enforcers are kept. An
	/// agent that stays loses each interest whose object is outdoors.
	/// </summary>
	public void RemoveOutdoorAgents(string removalType)
	{
		List<Agent> list = new List<Agent>();
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			Agent agent = this.gc.agentList[i];
			if (agent.isPlayer == 0)
			{
				bool flag = true;
				if (this.gc.tileInfo.IsIndoors(agent.tr.position))
				{
					flag = false;
				}
				if (removalType == "Lockdown" && agent.enforcer)
				{
					flag = false;
				}
				if (flag)
				{
					list.Add(agent);
				}
				else
				{
					bool flag2 = false;
					// After each removal the foreach is abandoned with break and the scan starts
					// over, so the enumeration never goes on past a change to interests. The loop
					// ends after a full scan that removes nothing.
					while (!flag2)
					{
						flag2 = true;
						foreach (Interest interest in agent.interests)
						{
							if (!this.gc.tileInfo.IsIndoors(interest.playfieldObject.tr.position))
							{
								agent.interests.Remove(interest);
								flag2 = false;
								break;
							}
						}
					}
				}
			}
		}
		// Destroys one agent per pass: it is taken out of the list and then destroyed. An empty
		// list ends the loop after a single pass that does nothing.
		do
		{
			foreach (Agent agent2 in list)
			{
				list.Remove(agent2);
				agent2.DestroyMe();
				break;
			}
		}
		while (list.Count > 0);
	}

	/// <summary>
	/// Spawns 30 to 40 rioters, using the same 200-try placement as the zombies, at least 20 units
	/// from the player.
	/// </summary>
	public void Riot()
	{
		int num = UnityEngine.Random.Range(30, 41);
		for (int i = 0; i < num; i++)
		{
			Vector2 vector = Vector2.zero;
			int num2 = 0;
			do
			{
				vector = this.gc.tileInfo.FindRandLocationGeneral();
				if (vector != Vector2.zero && Vector2.Distance(vector, this.gc.playerAgent.tr.position) >= 20f)
				{
					break;
				}
				num2++;
			}
			while (num2 < 200);
			string text = string.Empty;
			// Draws again from the SlumsAgent table until the result is neither empty nor
			// OfficeDrone.
			do
			{
				text = this.gc.rnd.RandomSelect("SlumsAgent", "Agents");
			}
			while (text == string.Empty || text == "OfficeDrone");
			Agent agent = this.gc.spawnerMain.SpawnAgent(vector, null, text);
			agent.movement.RotateToAngleTransform(UnityEngine.Random.Range(0, 360));
			agent.lowerItemChance = true;
			agent.objectMult.Networkrioter = true;
			UnityEngine.Object.Destroy(agent.nonQuestObjectMarker);
		}
		// The relationship pass in Riot2 runs 0.1 seconds later, on the agentList as it stands
		// then.
		base.Invoke("Riot2", 0.1f);
	}

	public void Riot2()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			Agent agent = this.gc.agentList[i];
			// Ownerless, non-player, non-enforcer agents standing outdoors become rioters.
			if (agent.ownerID == 0 && agent.isPlayer == 0 && !this.gc.tileInfo.IsIndoors(agent.tr.position) && !agent.enforcer)
			{
				for (int j = 0; j < this.gc.agentList.Count; j++)
				{
					Agent agent2 = this.gc.agentList[j];
					string rel = agent.relationships.GetRel(agent2);
					// Neutral, Annoyed or Friendly relations toward other agents become Hateful
					// with hate 5. Slaves change nothing, and Hobos skip targets that have
					// GenericAgentsAligned.
					if (agent2 != agent && (rel == "Neutral" || rel == "Annoyed" || rel == "Friendly"))
					{
						if (agent.agentName != "Slave")
						{
							if (!agent2.statusEffects.hasStatusEffect("GenericAgentsAligned") || !(agent.agentName == "Hobo"))
							{
								agent.relationships.SetRel(agent2, "Hateful");
								agent.relationships.SetRelHate(agent2, 5);
							}
						}
					}
				}
				agent.objectMult.Networkrioter = true;
				UnityEngine.Object.Destroy(agent.nonQuestObjectMarker);
			}
			// Every outdoor agent, players included, is set to always run.
			if (!this.gc.tileInfo.IsIndoors(agent.tr.position))
			{
				agent.alwaysRun = true;
			}
		}
	}

	/// <summary>
	/// Sends event 0 through the local player's network object, then plays the pulse here.
	/// </summary>
	public void HarmAtInterval()
	{
		this.gc.playerAgent.objectMult.LevelFeelingEvent(0);
		base.StartCoroutine(this.HarmAtIntervalEffect());
	}

	/// <summary>
	/// Each fixed step adds 40 to fadeAmount until it reaches 255; that takes 7 steps, with 280
	/// clamped to 255. Damage is dealt once at the peak, then the fade falls by 6 per step, about
	/// 43 steps, and the coroutine ends when it reaches 0.
	/// </summary>
	public IEnumerator HarmAtIntervalEffect()
	{
		float fadeAmount = 0f;
		byte alpha = 0;
		byte white = 0;
		// Sorting order -5 is used here; the status-change pulse uses 0.
		this.floorCover.GetComponent<tk2dSprite>().SortingOrder = -5;
		this.gc.audioHandler.Play(this.gc.playerAgent, "RadiationBlast");
		int count = 0;
		for (;;)
		{
			if (count == 0)
			{
				fadeAmount += 40f;
				if (fadeAmount >= 255f)
				{
					fadeAmount = 255f;
					count++;
					for (int i = 0; i < this.gc.agentList.Count; i++)
					{
						Agent agent = this.gc.agentList[i];
						// Hits agents standing outdoors that are still in the level and visible,
						// or hidden players. Remote players are skipped, so each peer damages only
						// its own local player.
						if (!this.gc.tileInfo.IsIndoors(agent.tr.position, false) && !agent.finishedLevel && !agent.reachedExit && !agent.objectAgent && !agent.ghost && (!agent.objectMultExtra.hidden || agent.isPlayer != 0) && (!this.gc.mainGUI.questNotification.gameIsOver || !agent.disappeared) && (agent.isPlayer == 0 || agent.localPlayer))
						{
							agent.deathMethod = "RadiationBlast";
							agent.deathKiller = "Nature";
							// Each pulse removes 20 health, with death cause RadiationBlast and
							// killer Nature.
							agent.statusEffects.ChangeHealth(-20f);
						}
					}
				}
			}
			else if (count == 1)
			{
				fadeAmount -= 6f;
				if (fadeAmount < 0f)
				{
					fadeAmount = 0f;
				}
			}
			else
			{
				count++;
			}
			// At the peak the floor cover reaches alpha 170 (255 / 1.5), the ambient sky turns
			// pure green (0, 255, 0), and ambient intensity reaches 3.55.
			alpha = (byte)(fadeAmount / 1.5f);
			white = (byte)fadeAmount;
			this.floorCover.color = new Color32(9, byte.MaxValue, 33, alpha);
			RenderSettings.ambientSkyColor = new Color32((byte)(255 - white), byte.MaxValue, (byte)(255 - white), byte.MaxValue);
			RenderSettings.ambientIntensity = 1f + fadeAmount / 100f;
			yield return new WaitForFixedUpdate();
			if (fadeAmount == 0f)
			{
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Chooses one random player who is alive or fake-dead, not a ghost and not finished. If there
	/// is none, no bomb falls.
	/// </summary>
	public void DropBomb()
	{
		Agent agent = null;
		bool flag = true;
		List<Agent> list = new List<Agent>();
		for (int i = 0; i < this.gc.playerAgentList.Count; i++)
		{
			if (!this.gc.playerAgentList[i].dead || this.gc.playerAgentList[i].fakeDead)
			{
				if (!this.gc.playerAgentList[i].ghost && !this.gc.playerAgentList[i].finishedLevel)
				{
					list.Add(this.gc.playerAgentList[i]);
				}
			}
		}
		if (list.Count > 0)
		{
			int index = UnityEngine.Random.Range(0, list.Count);
			agent = list[index];
			flag = false;
		}
		if (!flag)
		{
			// Lands the bomb 0.32 to 3.84 units from the chosen player. The drop coroutine runs on
			// this component.
			Vector3 targetLocation = this.gc.tileInfo.FindLocationNearLocation(agent.tr.position, agent, 0.32f, 3.84f, false, false);
			BombFalling bombFalling = this.gc.spawnerMain.SpawnBombFalling(targetLocation, "Normal");
			base.StartCoroutine(bombFalling.DropBomb());
		}
	}

	/// <summary>
	/// Needs at least one entry in the local player's myQuests. Each of its three targets that is
	/// non-null and still holds a BigBomb explodes.
	/// </summary>
	public void FindBombsExplode()
	{
		if (this.gc.playerAgent.myQuests[0].questTarget1 != null && this.gc.playerAgent.myQuests[0].questTarget1.objectInvDatabase.HasItem("BigBomb"))
		{
			this.gc.spawnerMain.SpawnExplosion(this.gc.playerAgent.myQuests[0].questTarget1, this.gc.playerAgent.myQuests[0].questTarget1.tr.position, "Ridiculous");
		}
		if (this.gc.playerAgent.myQuests[0].questTarget2 != null && this.gc.playerAgent.myQuests[0].questTarget2.objectInvDatabase.HasItem("BigBomb"))
		{
			this.gc.spawnerMain.SpawnExplosion(this.gc.playerAgent.myQuests[0].questTarget2, this.gc.playerAgent.myQuests[0].questTarget2.tr.position, "Ridiculous");
		}
		if (this.gc.playerAgent.myQuests[0].questTarget3 != null && this.gc.playerAgent.myQuests[0].questTarget3.objectInvDatabase.HasItem("BigBomb"))
		{
			this.gc.spawnerMain.SpawnExplosion(this.gc.playerAgent.myQuests[0].questTarget3, this.gc.playerAgent.myQuests[0].questTarget3.tr.position, "Ridiculous");
		}
		this.PlayGiantBombAnimation();
		this.gc.playerAgent.objectMult.SpawnScreenEffect("GiantExplosion");
	}

	/// <summary>
	/// Sets giantBombsExploded, plays the giant fade, stops every sound and sets stopThreeDSounds;
	/// nothing in this class clears the flag again.
	/// </summary>
	public void PlayGiantBombAnimation()
	{
		this.giantBombsExploded = true;
		this.gc.mainGUI.fader2.GetComponent<Fader>().GiantExplosionFade();
		this.gc.audioHandler.StopAllSounds();
		this.gc.stopThreeDSounds = true;
	}

	private IEnumerator Ooze()
	{
		// The ooze starts 1.28 units below startingPoint and is registered as the first edge
		// before it spills, the liquid tilemap is rebuilt and the explosion plays.
		Vector2 positionOfOoze = new Vector2(this.gc.startingPoint.tr.position.x, this.gc.startingPoint.tr.position.y - 1.28f);
		OozeEdge edge = new OozeEdge();
		edge.oozeEdgePosition = positionOfOoze;
		this.gc.tileInfo.oozeEdges.Add(edge);
		this.gc.tileInfo.SpillOoze(positionOfOoze);
		this.gc.tileInfo.tilemapLiquid.Build();
		this.gc.spawnerMain.SpawnExplosion(null, new Vector3(positionOfOoze.x, positionOfOoze.y, 0f), "Ooze", false, -1, false, false);
		yield return new WaitForSeconds(1f);
		// Expands the ooze forever. The wait is a random 0.35 to 0.75 seconds minus 0.02 per edge,
		// clamped to at least 0.1. For example, 10 edges and a roll of 0.6 give 0.4 seconds; 33 or
		// more edges always give 0.1.
		for (;;)
		{
			this.gc.tileInfo.ExpandOoze();
			float time = UnityEngine.Random.Range(0.35f, 0.75f);
			time -= this.gc.tileInfo.oozeEdges.Count * 0.02f;
			time = Mathf.Clamp(time, 0.1f, 10f);
			yield return new WaitForSeconds(time);
		}
	}

	private IEnumerator WarZone()
	{
		int numberOfRespawns = 0;
		int lastGoldOrGreenManhole = 0;
		// Manholes are collected once, so manholes added later are not used.
		List<Manhole> manholes = new List<Manhole>();
		for (int startingManholeIndex = 0; startingManholeIndex < this.gc.objectRealList.Count; startingManholeIndex++)
		{
			if (this.gc.objectRealList[startingManholeIndex].objectName == "Manhole")
			{
				manholes.Add(this.gc.objectRealList[startingManholeIndex].GetComponent<Manhole>());
			}
		}
		int numOfGreenZombies = 0;
		int numOfRedZombies = 0;
		int numInRedTeam = 0;
		int distantGreenZombie = 0;
		int distantRedZombie = 0;
		int newGangSize = 0;
		bool onlyGreen = false;
		string agentToSpawn2 = string.Empty;
		// Soldier spawn points are 0.64 units below elevatorDown: centered, 0.64 to the left and
		// 0.64 to the right. The point below elevatorUp is used for proximity counts only.
		Vector3 forwardorfartherLocation2 = new Vector3(this.gc.elevatorDown.tr.position.x, this.gc.elevatorDown.tr.position.y - 0.64f, this.gc.elevatorDown.tr.position.z);
		Vector3 rightLocation2 = new Vector3(this.gc.elevatorDown.tr.position.x - 0.64f, this.gc.elevatorDown.tr.position.y - 0.64f, this.gc.elevatorDown.tr.position.z);
		Vector3 leftLocation2 = new Vector3(this.gc.elevatorDown.tr.position.x + 0.64f, this.gc.elevatorDown.tr.position.y - 0.64f, this.gc.elevatorDown.tr.position.z);
		Vector3 forwardorfartherLocation3 = new Vector3(this.gc.elevatorUp.tr.position.x, this.gc.elevatorUp.tr.position.y - 0.64f, this.gc.elevatorUp.tr.position.z);
		for (;;)
		{
			numOfRedZombies = 0;
			numOfGreenZombies = 0;
			lastGoldOrGreenManhole = 0;
			numInRedTeam = 0;
			distantRedZombie = 0;
			distantGreenZombie = 0;
			onlyGreen = false;
			for (int l = 0; l < this.gc.quests.mainQuestList.Count; l++)
			{
				Quest quest = this.gc.quests.mainQuestList[l];
				if (quest.questGiver == null && quest.questStatus != "Done" && quest.questStatus != "Failed")
				{
					onlyGreen = true;
				}
			}
			onlyGreen = true;
			// Counts alive war-zone Soldiers and Cannibals. Soldiers within 14 units of the
			// elevatorUp point and Cannibals within 14 units of the spawn point are counted
			// separately.
			for (int k = 0; k < this.gc.agentList.Count; k++)
			{
				Agent warZoneMember = this.gc.agentList[k];
				if (warZoneMember.agentName == "Soldier" && !warZoneMember.dead && warZoneMember.warZoneAgent)
				{
					numOfRedZombies++;
					if (UnityEngine.Vector2.Distance(warZoneMember.curPosition, forwardorfartherLocation3) < 14f)
					{
						distantRedZombie++;
					}
				}
				else if (warZoneMember.agentName == "Cannibal" && !warZoneMember.dead && warZoneMember.warZoneAgent)
				{
					numOfGreenZombies++;
					if (UnityEngine.Vector2.Distance(warZoneMember.curPosition, forwardorfartherLocation2) < 14f)
					{
						distantGreenZombie++;
					}
				}
				// lastGoldOrGreenManhole counts dead agents lying outdoors that did not fall in a
				// hole or disappear.
				if (warZoneMember.dead && !warZoneMember.fellInHole && !warZoneMember.disappeared && !this.gc.tileInfo.IsIndoors(warZoneMember.curPosition, false))
				{
					lastGoldOrGreenManhole++;
				}
			}
			for (int m = 0; m < this.gc.itemList.Count; m++)
			{
				Item item = this.gc.itemList[m];
				// numInRedTeam counts outdoor loose items older than 3 seconds that can be cleaned
				// up, are not quest items, and are not keys or safe combinations.
				if (item.timeSinceSpawn > 3f && !item.fellInHole && !item.pickingUp && !item.destroyedForReal && !item.invItem.questItem && item.invItem.invItemName != "Key" && item.invItem.invItemName != "SafeCombination" && !this.gc.tileInfo.IsIndoors(item.curPosition, false) && item.canCleanUp)
				{
					numInRedTeam++;
				}
			}
			// ButlerBots are spawned as bodies or items pile up. The threshold is 10 times
			// (numberOfRespawns + 1); at tier 0 the item count must be above 10 rather than at
			// least 10.
			if (((lastGoldOrGreenManhole >= 10 || numInRedTeam > 10) && numberOfRespawns == 0) || (((lastGoldOrGreenManhole >= 20 || numInRedTeam >= 20) && numberOfRespawns == 1) || (((lastGoldOrGreenManhole >= 30 || numInRedTeam >= 30) && numberOfRespawns == 2) || ((lastGoldOrGreenManhole >= 40 || numInRedTeam >= 40) && numberOfRespawns == 3))))
			{
				// The first trigger spawns two bots and moves numberOfRespawns from 0 to 2, so the
				// next trigger needs 30, then 40, and after four bots none follow.
				if (numberOfRespawns == 0)
				{
					this.gc.spawnerMain.SpawnButlerBot();
					numberOfRespawns++;
				}
				this.gc.spawnerMain.SpawnButlerBot();
				numberOfRespawns++;
			}
			// Each wave has 1 to 3 agents per side. There is no wave while 2 or more Soldiers are
			// near elevatorUp or 2 or more Cannibals are near the spawn point.
			newGangSize = UnityEngine.Random.Range(1, 4);
			if (distantRedZombie >= 2 || distantGreenZombie >= 2)
			{
				newGangSize = 0;
			}
			int peopleToSpawnGold = newGangSize;
			int peopleToSpawnRed = newGangSize;
			if (newGangSize != 0)
			{
				// When one side leads by more than 8, the trailing side gets a full wave of 3. For
				// example, 15 Cannibals against 5 Soldiers gives 3 Soldiers.
				if (numOfGreenZombies > numOfRedZombies && Mathf.Abs(numOfGreenZombies - numOfRedZombies) > 8)
				{
					peopleToSpawnGold = 3;
				}
				if (numOfRedZombies > numOfGreenZombies && Mathf.Abs(numOfRedZombies - numOfGreenZombies) > 8)
				{
					peopleToSpawnRed = 3;
				}
			}
			agentToSpawn2 = string.Empty;
			// With onlyGreen set on each pass, Soldiers spawn whenever fewer than 20 are alive.
			if (onlyGreen || numOfGreenZombies > 0)
			{
				agentToSpawn2 = "Soldier";
				if (numOfRedZombies < 20)
				{
					// Each wave forms a new gang number, and all members are linked to one another
					// through gangMembers.
					Agent.gangCount++;
					for (int j = 0; j < peopleToSpawnGold; j++)
					{
						// Members 0, 1 and 2 use the center, right and left points below
						// elevatorDown.
						Vector3 location2 = forwardorfartherLocation2;
						if (j == 0)
						{
							location2 = forwardorfartherLocation2;
						}
						if (j == 1)
						{
							location2 = rightLocation2;
						}
						if (j == 2)
						{
							location2 = leftLocation2;
						}
						Agent agent2 = this.gc.spawnerMain.SpawnAgent(location2, null, agentToSpawn2, "WarZoneHero", null);
						agent2.warZoneAgent = true;
						agent2.losCheckAtIntervals = false;
						agent2.SetDefaultGoal("WanderFar");
						agent2.gang = Agent.gangCount;
						for (int i = 0; i < this.gc.agentList.Count; i++)
						{
							if (this.gc.agentList[i].gang == agent2.gang)
							{
								this.gc.agentList[i].gangMembers.Add(agent2);
								if (!agent2.gangMembers.Contains(this.gc.agentList[i]))
								{
									agent2.gangMembers.Add(this.gc.agentList[i]);
								}
							}
						}
						agent2.inventory.DontPlayPickupSounds(true);
						agent2.inventory.AddRandWeapon();
						agent2.inventory.DontPlayPickupSounds(false);
						agent2.brainUpdate.activeNextUpdate = true;
					}
				}
			}
			// The Cannibal wave is spawned one frame after the Soldier wave.
			yield return null;
			if (onlyGreen && numOfGreenZombies < 20)
			{
				string agentName = "Cannibal";
				Agent.gangCount++;
				for (int i = 0; i < peopleToSpawnRed; i++)
				{
					Vector3 location = forwardorfartherLocation3;
					// Needs at least one Manhole; each Cannibal comes out of a randomly picked
					// one.
					Manhole manholePosition = manholes[UnityEngine.Random.Range(0, manholes.Count)];
					location = manholePosition.curPosition;
					Agent agent = this.gc.spawnerMain.SpawnAgent(location, null, agentName, "WarZoneOpponent", null);
					agent.warZoneAgent = true;
					agent.losCheckAtIntervals = false;
					agent.objectMult.Networkrioter = true;
					agent.noEnforcerAlert = true;
					agent.SetDefaultGoal("WanderFar");
					agent.gang = Agent.gangCount;
					for (int j = 0; j < this.gc.agentList.Count; j++)
					{
						if (this.gc.agentList[j].gang == agent.gang)
						{
							this.gc.agentList[j].gangMembers.Add(agent);
							if (!agent.gangMembers.Contains(this.gc.agentList[j]))
							{
								agent.gangMembers.Add(this.gc.agentList[j]);
							}
						}
					}
					agent.inventory.DontPlayPickupSounds(true);
					agent.inventory.AddRandWeapon();
					agent.inventory.DontPlayPickupSounds(false);
					agent.brainUpdate.activeNextUpdate = true;
					Vector2 targetLocation4 = Vector2.zero;
					// The jump goes 3 units along an axis or 1.5 units on both axes diagonally, in
					// one of eight directions picked at random.
					switch (UnityEngine.Random.Range(0, 8))
					{
					case 0:
						targetLocation4 = new Vector2(manholePosition.curPosition.x + 3f, manholePosition.curPosition.y);
						break;
					case 1:
						targetLocation4 = new Vector2(manholePosition.curPosition.x - 3f, manholePosition.curPosition.y);
						break;
					case 2:
						targetLocation4 = new Vector2(manholePosition.curPosition.x, manholePosition.curPosition.y + 3f);
						break;
					case 3:
						targetLocation4 = new Vector2(manholePosition.curPosition.x, manholePosition.curPosition.y - 3f);
						break;
					case 4:
						targetLocation4 = new Vector2(manholePosition.curPosition.x + 1.5f, manholePosition.curPosition.y + 1.5f);
						break;
					case 5:
						targetLocation4 = new Vector2(manholePosition.curPosition.x - 1.5f, manholePosition.curPosition.y - 1.5f);
						break;
					case 6:
						targetLocation4 = new Vector2(manholePosition.curPosition.x + 1.5f, manholePosition.curPosition.y - 1.5f);
						break;
					case 7:
						targetLocation4 = new Vector2(manholePosition.curPosition.x - 1.5f, manholePosition.curPosition.y + 1.5f);
						break;
					}
					agent.jumpDirection = targetLocation4 - manholePosition.curPosition;
					agent.jumpSpeed = 8f;
					agent.pathing = 1;
					agent.Jump();
				}
			}
			// Random.Range with int bounds gives 4 or 5, so waves come 4 or 5 seconds apart.
			yield return new WaitForSeconds((float)UnityEngine.Random.Range(4, 6));
		}
	}

	/// <summary>
	/// Every 10 seconds, broadcasts event 1, plays the magenta pulse, and gives each eligible agent
	/// a random 10-second status effect.
	/// </summary>
	private IEnumerator StatusEffectChange()
	{
		for (;;)
		{
			this.gc.playerAgent.objectMult.LevelFeelingEvent(1);
			base.StartCoroutine(this.StatusEffectChangeEffect());
			for (int i = 0; i < this.gc.agentList.Count; i++)
			{
				Agent agent = this.gc.agentList[i];
				// Skips agents that are dead, ghosts, gone, teleporting, finished, in a hole,
				// object agents, or hidden non-players.
				if (!agent.dead && !agent.ghost && !agent.disappeared && !agent.teleporting && !agent.finishedLevel && !agent.reachedExit && !agent.fellInHole && !agent.objectAgent && ((!agent.objectMultExtra.hidden || agent.isPlayer != 0)))
				{
					string text = string.Empty;
					if (agent.isPlayer == 0)
					{
						// NPCs draw from 18 effects that include Paralyzed, Frozen and Shrunk. The
						// draw repeats until it differs from the agent's previous effect, so no
						// agent gets the same effect twice in a row.
						do
						{
							text = this.gc.Choose<string>("Slow", "Fast", new string[]
							{
								"Strength",
								"Weak",
								"Paralyzed",
								"Accurate",
								"RegenerateHealth",
								"Confused",
								"Shrunk",
								"AlwaysCrit",
								"Invincible",
								"Invisible",
								"Resurrection",
								"Dizzy",
								"BadVision",
								"ElectroTouch",
								"HearingBlocked",
								"Frozen"
							});
						}
						while (text == agent.previousStatusEffectChange);
					}
					else
					{
						// Players draw from a separate pool of 17 effects that includes
						// IncreaseAllStats, Giant and KillerThrower, with the same no-repeat rule.
						do
						{
							text = this.gc.Choose<string>("Slow", "Fast", new string[]
							{
								"Strength",
								"Weak",
								"Accurate",
								"RegenerateHealth",
								"IncreaseAllStats",
								"DecreaseAllStats",
								"Confused",
								"Giant",
								"AlwaysCrit",
								"Invincible",
								"Invisible",
								"Resurrection",
								"Dizzy",
								"ElectroTouch",
								"KillerThrower"
							});
						}
						while (text == agent.previousStatusEffectChange);
					}
					agent.statusEffects.AddStatusEffect(text, 10);
					agent.previousStatusEffectChange = text;
				}
			}
			yield return new WaitForSeconds(10f);
		}
	}

	/// <summary>
	/// Uses the same fade timing as HarmAtIntervalEffect but deals no damage. At the peak the floor
	/// cover is magenta and the ambient sky is (255, 0, 255).
	/// </summary>
	public IEnumerator StatusEffectChangeEffect()
	{
		float fadeAmount = 0f;
		byte alpha = 0;
		byte white = 0;
		this.floorCover.GetComponent<tk2dSprite>().SortingOrder = 0;
		this.gc.audioHandler.Play(this.gc.playerAgent, "RadiationBlast");
		int count = 0;
		for (;;)
		{
			if (count == 0)
			{
				fadeAmount += 40f;
				if (fadeAmount >= 255f)
				{
					fadeAmount = 255f;
					count++;
				}
			}
			else if (count == 1)
			{
				fadeAmount -= 6f;
				if (fadeAmount < 0f)
				{
					fadeAmount = 0f;
				}
			}
			else
			{
				count++;
			}
			alpha = (byte)(fadeAmount / 1.5f);
			white = (byte)fadeAmount;
			this.floorCover.color = new Color32(byte.MaxValue, 0, byte.MaxValue, alpha);
			RenderSettings.ambientSkyColor = new Color32(byte.MaxValue, (byte)(255 - white), byte.MaxValue, byte.MaxValue);
			RenderSettings.ambientIntensity = 1f + fadeAmount / 100f;
			yield return new WaitForFixedUpdate();
			if (fadeAmount == 0f)
			{
				break;
			}
		}
		yield break;
	}

	/// <summary>
	/// Clears the current feeling here and, in multiplayer, sends the end-of-feeling RPC through
	/// the local player.
	/// </summary>
	public void EndLevelFeeling()
	{
		this.gc.levelFeeling = string.Empty;
		if (this.gc.multiplayerMode)
		{
			this.gc.playerAgent.objectMult.CallRpcEndLevelFeeling();
		}
	}

	/// <summary>
	/// Set in Awake and read by every other method.
	/// </summary>
	private GameController gc;

	/// <summary>
	/// Set outside this class; StartAfterNotification waits until it is true.
	/// </summary>
	public bool startFeeling;

	/// <summary>
	/// True while a StartAfterNotification wait is armed; it stops a second coroutine from
	/// starting.
	/// </summary>
	public bool awoken;

	public tk2dSprite floorCover;

	public bool giantBombsExploded;
}
