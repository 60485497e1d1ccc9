/*
 * Turns an agent into a ready role: it applies that role's stats, traits, jobs, desires, starting
 * items, colours and goals, then restores saved state and sets up its behaviour. It first makes
 * sure the hitbox and inventory exist and resolves the agent's names. It then works out a local
 * `flag`. When that flag is true, a player character is being restored from session data, and the
 * per-role defaults and challenge items are skipped. The large switch on `agentName` applies the
 * role defaults. After it, shared post-processing fills health, restores stats and status effects
 * from `gc.sessionData` or `gc.sessionDataBig`, and applies endless-mode loadouts and multiplayer
 * start items. It ends by choosing default goals, loading dialogue strings and refreshing the
 * sprite. Most state is shared with the game controller `gc` and its session objects, which this
 * method both reads and changes, for example by consuming loadout queues and trimming the
 * new-character pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Networking;
using UnityEngine.UI;

public partial class Agent : PlayfieldObject
{
	/// <summary>
	/// `transformationType` is only read near the end of the method. An empty string allows the
	/// session-data restore and the endless-mode loadouts; any other value skips both, as does
	/// `wasPossessing`.
	/// </summary>
	public void SetupAgentStats(string transformationType)
	{
		// The hitbox is set up here only if it has not been already and the agent is not
		// invisible. The colour calls below (`GetColorFromString`, `legsColor`) work on this
		// hitbox.
		if (!agentHitboxScript.didSetup && !invisible)
		{
			agentHitboxScript.Start2();
		}
		// The inventory must exist before any `AddItemPlayerStart`, `HasItem` or `FindItem` call
		// further down.
		if (!inventory.createdInventory)
		{
			inventory.CreateInventory();
		}
		setupStats = true;
		// Custom characters skip the name lookup. Their `agentRealName` is taken from
		// `customCharacterData` inside the Custom case of the switch.
		if (agentName != "Custom")
		{
			agentRealName = gc.nameDB.GetName(agentName, "Agent");
		}
		// `firstCharacter` is written only when it is null or empty, so it keeps the first role
		// ever set up on this object. For Custom it takes the current value of `agentRealName`,
		// which at this point has not yet been replaced by the custom name from the switch.
		if (objectMult.firstCharacter == string.Empty || objectMult.firstCharacter == null)
		{
			if (agentName == "Custom")
			{
				objectMult.firstCharacter = agentRealName;
			}
			else
			{
				objectMult.firstCharacter = agentName;
			}
		}
		// The status-effect test coroutine runs only for players in debug mode, and only when they
		// are not possessing another body.
		if (isPlayer > 0 && gc.debugMode && !possessing)
		{
			StartCoroutine(TestStatusEffect());
		}
		// Only a fresh setup, not a transformation or a possession, sets `cantShowHealthBar`. The
		// other paths keep whatever value it already holds.
		if (!transforming && !possessing && !wasPossessing)
		{
			cantShowHealthBar = 1f;
		}
		// The eyes are reset to White before the role switch. The Custom, ShapeShifter and Zombie
		// cases override this afterwards.
		agentHitboxScript.GetColorFromString("White", "Eyes");
		// When `flag` ends up true, the agent is a restored character. In that case the challenge
		// starting items and the whole role switch are skipped, so the saved setup is not
		// overwritten.
		bool flag = false;
		if (gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			// The pool is filled only when it is empty. In a daily run every Agent unlock joins it
			// whether or not it is unlocked; otherwise only unlocked Agent entries are added.
			if (gc.sessionData.availableAgentsNewCharacterEveryLevel.Count == 0)
			{
				foreach (Unlock unlock in gc.sessionDataBig.unlocks)
				{
					if (gc.sessionDataBig.dailyRun)
					{
						if (unlock.unlockType == "Agent")
						{
							gc.sessionData.availableAgentsNewCharacterEveryLevel.Add(unlock.unlockName);
						}
					}
					else if (unlock.unlockType == "Agent" && unlock.unlocked)
					{
						gc.sessionData.availableAgentsNewCharacterEveryLevel.Add(unlock.unlockName);
					}
				}
			}
			// While no session data has been stored, the current role is removed from the pool so
			// a later draw cannot hand it out again.
			if (!gc.sessionData.gotData)
			{
				gc.sessionData.availableAgentsNewCharacterEveryLevel.Remove(agentName);
			}
		}
		// This block applies to a local player, to a server-side NPC carried over from the
		// previous level, or to any agent whose `playerColor` slot is marked filled in session
		// data.
		if ((isPlayer > 0 && localPlayer) || (gc.serverPlayer && npcFromPreviousLevel > 0) || gc.sessionData.filled[playerColor])
		{
			if (gc.sessionData.gotData || (gc.clientRestoringCharacter && this == gc.playerAgent))
			{
				// A transformation or possession never counts as a restore, so `flag` stays false
				// and the new form gets its role defaults.
				if (!transforming && !possessing && !wasPossessing)
				{
					flag = true;
					// In four-player mode, players are not treated as restored here, so they still
					// receive role defaults and challenge items.
					if (gc.fourPlayerMode && isPlayer > 0)
					{
						flag = false;
					}
					// Under NewCharacterEveryLevel, `flag` is always forced back to false for
					// players and coloured agents, so the (possibly new) role gets its defaults.
					// The random draw below happens only outside multiplayer.
					if (isPlayer > 0 || playerColor != 0)
					{
						if (gc.challenges.Contains("NewCharacterEveryLevel"))
						{
							if (!gc.multiplayerMode)
							{
								// The candidates are the Agent unlocks that are still in the pool,
								// filtered the same way as when the pool was filled: every entry
								// in a daily run, only unlocked ones otherwise.
								List<string> list = new List<string>();
								foreach (Unlock unlock2 in gc.sessionDataBig.unlocks)
								{
									if (gc.sessionDataBig.dailyRun)
									{
										if (unlock2.unlockType == "Agent" && gc.sessionData.availableAgentsNewCharacterEveryLevel.Contains(unlock2.unlockName))
										{
											list.Add(unlock2.unlockName);
										}
									}
									else if (unlock2.unlockType == "Agent" && unlock2.unlocked && gc.sessionData.availableAgentsNewCharacterEveryLevel.Contains(unlock2.unlockName))
									{
										list.Add(unlock2.unlockName);
									}
								}
								// `Random.Range` with int bounds excludes the maximum. A list of 5
								// candidates gives an index from 0 to 4. The list must hold at
								// least one role for this indexing to succeed.
								NetworkagentName = list[UnityEngine.Random.Range(0, list.Count)];
								// The display name is looked up again after the draw, because the
								// earlier lookup used the previous role.
								agentRealName = gc.nameDB.GetName(agentName, "Agent");
								// The drawn role is removed from the pool except for player 4 in a
								// three-player session running four-player mode. In that one case
								// it stays available.
								if (!gc.fourPlayerMode || !gc.sessionDataBig.threePlayer || isPlayer != 4)
								{
									gc.sessionData.availableAgentsNewCharacterEveryLevel.Remove(agentName);
								}
							}
							flag = false;
						}
					}
				}
			}
		}
		if (!flag)
		{
			// Challenge items are given only when no session data exists. `HasItem` prevents a
			// second copy if setup runs again on the same inventory.
			if (gc.challenges.Contains("Sandbox") && isPlayer != 0 && !inventory.HasItem("ItemTeleporter") && !gc.sessionData.gotData)
			{
				inventory.AddItemPlayerStart("ItemTeleporter");
			}
			// The Robot role is excluded from the RocketLaunchers challenge item.
			if (gc.challenges.Contains("RocketLaunchers") && isPlayer != 0 && agentName != "Robot" && !inventory.HasItem("RocketLauncher") && !gc.sessionData.gotData)
			{
				inventory.AddItemPlayerStart("RocketLauncher");
			}
		}
		if (gc.challenges.Contains("FullHealth"))
		{
			normalEndurance = true;
		}
		else
		{
			normalEndurance = false;
		}
		// `firefighter` is cleared before the switch because only the Firefighter case sets it
		// back to true. A role change therefore drops it.
		firefighter = false;
		if (!flag)
		{
			// Each case sets the four base stats through `SetStrength`, `SetEndurance`,
			// `SetAccuracy` and `SetSpeed`, usually the `mod*` combat modifiers, then traits,
			// jobs, desires, starting items, head piece and leg colour. An unknown name falls
			// through to `default` with all four stats at 0.
			switch (agentName)
			{
				case "Custom":
				agentRealName = customCharacterData.characterName;
				SetStrength(customCharacterData.strength);
				SetEndurance(customCharacterData.endurance);
				SetAccuracy(customCharacterData.accuracy);
				SetSpeed(customCharacterData.speed);
				// A custom special ability is granted only when the string is neither empty nor
				// null.
				if (customCharacterData.specialAbility != string.Empty && customCharacterData.specialAbility != null)
				{
					statusEffects.GiveSpecialAbility(customCharacterData.specialAbility);
				}
				foreach (string trait in customCharacterData.traits)
				{
					statusEffects.AddTrait(trait);
				}
				foreach (string text in customCharacterData.items)
				{
					inventory.AddItemPlayerStart(text, -1);
					// A player who is not possessing gets the SlaveHelmetRemote count set to 3
					// right after adding it. The Slavemaster case uses the same rule.
					if (text == "SlaveHelmetRemote" && isPlayer != 0 && !possessing)
					{
						InvItem invItem = inventory.FindItem("SlaveHelmetRemote");
						if (invItem != null)
						{
							invItem.invItemCount = 3;
						}
					}
				}
				agentHitboxScript.GetColorFromString(customCharacterData.bodyColorName, "Body");
				agentHitboxScript.GetColorFromString(customCharacterData.legsColorName, "Legs");
				agentHitboxScript.GetColorFromString(customCharacterData.eyesColorName, "Eyes");
				inventory.startingHeadPiece = customCharacterData.startingHeadPiece;
				agentHitboxScript.hairType = customCharacterData.hairType;
				agentHitboxScript.hairColorName = customCharacterData.hairColorName;
				agentHitboxScript.GetColorFromString(customCharacterData.hairColorName, "Hair");
				agentHitboxScript.skinColorName = customCharacterData.hairColorName;
				agentHitboxScript.GetColorFromString(customCharacterData.skinColorName, "Skin");
				// Facial hair copies the hair name and colour held at this point, so this must
				// stay after the hair colour call above it.
				agentHitboxScript.facialHairColorName = agentHitboxScript.hairColorName;
				agentHitboxScript.facialHairColor = agentHitboxScript.hairColor;
				if (!gc.serverPlayer && localPlayer)
				{
					objectMult.NetworkskinColor = "X";
				}
				// Custom characters call `SetUsesNewHead` again after the session restore near the
				// end of the method.
				agentHitboxScript.SetUsesNewHead();
				break;
				case "Actor":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.AddTrait("Likeable");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 1;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Ruckus", 5);
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Sex");
				break;
				case "Alien":
				SetStrength(0);
				SetEndurance(2);
				SetAccuracy(3);
				SetSpeed(1);
				statusEffects.AddTrait("CantSpeakEnglish");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Money");
				usesNewHead = true;
				preventsMindControl = true;
				cantChallengeToFight = true;
				cantCannibalize = true;
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "Artist":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.AddTrait("Likeable");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Ruckus", 5);
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Sex");
				inventory.AddItemPlayerStart("CigaretteLighter");
				inventory.AddItemPlayerStart("Cigarettes");
				break;
				case "Assassin":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(3);
				statusEffects.GiveSpecialAbility("InvisibleLimitedItem");
				statusEffects.AddTrait("Backstabber");
				statusEffects.AddTrait("SleepKiller");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				inventory.AddItemPlayerStart("Sword");
				inventory.AddItemPlayerStart("Shuriken", 10);
				inventory.AddItemPlayerStart("HearingBlocker");
				inventory.AddItemPlayerStart("QuickEscapeTeleporter");
				cantChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "Athlete":
				SetStrength(3);
				SetEndurance(3);
				SetAccuracy(0);
				SetSpeed(2);
				statusEffects.GiveSpecialAbility("Charge");
				statusEffects.AddTrait("DestructionXP");
				statusEffects.AddTrait("NoTechSkill");
				statusEffects.AddTrait("BadTrader");
				statusEffects.AddTrait("Loud");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("BaseballBat");
				inventory.AddItemPlayerStart("Steroids");
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(135, 135, 135, byte.MaxValue);
				break;
				case "Bartender":
				SetStrength(1);
				SetEndurance(2);
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("ServeDrinks");
				statusEffects.AddTrait("Likeable");
				statusEffects.AddTrait("MoreFollowers");
				statusEffects.AddTrait("IdentifyScience");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 2;
				AddDesire("Alcohol");
				AddDesire("Sex");
				inventory.AddItemPlayerStart("DrinkMixer");
				inventory.AddItemPlayerStart("Whiskey");
				inventory.AddItemPlayerStart("Beer");
				inventory.AddItemPlayerStart("Hypnotizer2", 3);
				inventory.AddItemPlayerStart("Haterator", 3);
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "Bouncer":
				SetStrength(2);
				// In the Tutorial level a Bouncer gets endurance 5 instead of 3. This case leaves
				// `modVigilant` untouched.
				if (gc.levelType == "Tutorial")
				{
					SetEndurance(5);
				}
				else
				{
					SetEndurance(3);
				}
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("KnockbackLess");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				dontLeavePost = true;
				AddJob("Bribe", 5);
				AddDesire("Weapons");
				inventory.AddItemPlayerStart("BaseballBat");
				// The Guard goal is set only when no default goal was already assigned, so a
				// pre-placed agent keeps its goal. Several other cases follow the same pattern.
				if (defaultGoal == string.Empty)
				{
					SetDefaultGoal("Guard");
				}
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(68, 0, 68, byte.MaxValue);
				break;
				case "Businessman":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(2);
				// The Addict trait goes to players and dummies. Outside HomeBase both qualify; in
				// HomeBase only a dummy does. For example, a non-dummy player in HomeBase gets no
				// Addict trait.
				if (gc.levelType != "HomeBase" || isDummy)
				{
					if (isPlayer != 0 || isDummy)
					{
						statusEffects.AddTrait("Addict");
					}
				}
				statusEffects.AddTrait("IdentifyScience");
				statusEffects.AddTrait("StatusEffectsLonger");
				statusEffects.AddTrait("CanBorrowMoney");
				statusEffects.AddTrait("GoodTrader");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddDesire("Sex");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Money", 300);
				inventory.AddItemPlayerStart("Cocaine");
				break;
				case "ButlerBot":
				SetStrength(0);
				SetEndurance(90);
				SetAccuracy(0);
				SetSpeed(3);
				statusEffects.AddTrait("KnockbackLess");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				moneyTier = 0;
				preventsMindControl = true;
				preventStatusEffects = true;
				butlerBot = true;
				Networkhackable = true;
				if (defaultGoal == string.Empty)
				{
					SetDefaultGoal("RobotClean");
				}
				AddDesire("Supplies");
				AddDesire("Technology");
				agentHitboxScript.legsColor = new Color32(64, 87, 111, byte.MaxValue);
				inhuman = true;
				usesNewHead = true;
				dontChangeRelationships = true;
				cantChallengeToFight = true;
				break;
				case "Cannibal":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(0);
				SetSpeed(1);
				statusEffects.GiveSpecialAbility("Cannibalize");
				statusEffects.AddTrait("CannibalizeRestoresHealth");
				statusEffects.AddTrait("Suspicious");
				statusEffects.AddTrait("NoFollowers");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 2;
				modVigilant = 2;
				inventory.AddItemPlayerStart("Axe");
				inventory.AddItemPlayerStart("BearTrap", 5);
				cantChallengeToFight = true;
				// Cannibals check line of sight at intervals, except war-zone agents and agents in
				// HomeBase.
				if (!warZoneAgent && gc.levelType != "HomeBase")
				{
					losCheckAtIntervals = true;
				}
				break;
				case "Caveman":
				SetStrength(2);
				SetEndurance(2);
				SetAccuracy(0);
				SetSpeed(2);
				statusEffects.AddTrait("StrongLunge");
				statusEffects.AddTrait("Dumb");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 2;
				modVigilant = 0;
				AddDesire("Food");
				break;
				case "Celebrity":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.AddTrait("Likeable");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Ruckus", 5);
				AddDesire("Drugs");
				AddDesire("Alcohol");
				AddDesire("Sex");
				break;
				case "Clerk":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(2);
				SetSpeed(1);
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Pistol");
				inventory.AddItemPlayerStart("Beer");
				inventory.AddItemPlayerStart("HamSandwich");
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				// Clerks get the special inventory database only when their starting chunk is a
				// MovieTheater.
				if (startingChunkRealDescription == "MovieTheater")
				{
					SetupSpecialInvDatabase();
				}
				break;
				case "Comedian":
				SetStrength(1);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.GiveSpecialAbility("Joke");
				statusEffects.AddTrait("KnockbackMore");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				inventory.AddItemPlayerStart("Cocaine");
				inventory.AddItemPlayerStart("BaconCheeseburger");
				inventory.AddItemPlayerStart("Whiskey");
				inventory.AddItemPlayerStart("Cigarettes");
				agentHitboxScript.legsColor = new Color32(27, 76, 133, byte.MaxValue);
				break;
				case "Cop":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				// Handcuffs are granted only to players and dummies. NPC cops still get the TheLaw
				// trait and `enforcer`.
				if (isPlayer != 0 || isDummy)
				{
					statusEffects.GiveSpecialAbility("Handcuffs");
				}
				enforcer = true;
				statusEffects.AddTrait("TheLaw");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 0;
				modLeashes = 1;
				AddJob("IgnoreCrimes", 5);
				AddDesire("Weapons");
				AddDesire("Supplies");
				inventory.AddItemPlayerStart("PoliceBaton");
				inventory.AddItemPlayerStart("Pistol");
				inventory.startingHeadPiece = "CopHat";
				canChallengeToFight = true;
				// The Wander goal is applied only to an unowned cop with no goal yet.
				if (defaultGoal == string.Empty && ownerID == 0)
				{
					SetDefaultGoal("Wander");
				}
				// The leg colour is chosen by `gc.chineseVersion`. Cop2 uses the same two colours.
				if (gc.chineseVersion)
				{
					agentHitboxScript.legsColor = new Color32(97, 18, 105, byte.MaxValue);
				}
				else
				{
					agentHitboxScript.legsColor = new Color32(18, 19, 105, byte.MaxValue);
				}
				break;
				case "Cop2":
				// During a transformation, Cop2 keeps the existing stats, traits, modifiers and
				// weapons. Only jobs, desires, hat, fight flag and colours are applied.
				if (!transforming)
				{
					SetStrength(2);
					SetEndurance(3);
					SetAccuracy(3);
					SetSpeed(2);
					if (isPlayer != 0 || isDummy)
					{
						statusEffects.GiveSpecialAbility("Handcuffs");
					}
					enforcer = true;
					statusEffects.AddTrait("TheLaw");
					modMeleeSkill = 2;
					modGunSkill = 2;
					modToughness = 1;
					modVigilant = 3;
				}
				AddJob("IgnoreCrimes", 5);
				AddDesire("Weapons");
				AddDesire("Supplies");
				if (!transforming)
				{
					inventory.AddItemPlayerStart("PoliceBaton");
					inventory.AddItemPlayerStart("Pistol");
				}
				inventory.startingHeadPiece = "Cop2Hat";
				canChallengeToFight = true;
				if (gc.chineseVersion)
				{
					agentHitboxScript.legsColor = new Color32(97, 18, 105, byte.MaxValue);
				}
				else
				{
					agentHitboxScript.legsColor = new Color32(18, 19, 105, byte.MaxValue);
				}
				break;
				case "CopBot":
				SetStrength(2);
				SetEndurance(0);
				SetAccuracy(3);
				SetSpeed(0);
				enforcer = true;
				statusEffects.AddTrait("TheLaw");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				moneyTier = 0;
				preventsMindControl = true;
				preventStatusEffects = true;
				copBot = true;
				Networkhackable = true;
				// Unlike most cases, CopBot always overwrites the default goal with Wander.
				SetDefaultGoal("Wander");
				AddDesire("Supplies");
				AddDesire("Technology");
				agentHitboxScript.legsColor = new Color32(64, 87, 111, byte.MaxValue);
				inhuman = true;
				usesNewHead = true;
				wontFlee = true;
				cantChallengeToFight = true;
				break;
				case "Cultist":
				SetStrength(0);
				SetEndurance(2);
				SetAccuracy(0);
				SetSpeed(2);
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				mustFlee = true;
				AddJob("Ruckus", 5);
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(74, 74, 74, byte.MaxValue);
				break;
				case "Doctor":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.GiveSpecialAbility("ChloroformHankie");
				statusEffects.AddTrait("CantUseWeapons");
				statusEffects.AddTrait("MedicalProfessional");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Heal", 5);
				AddDesire("Supplies");
				AddDesire("Technology");
				inventory.AddItemPlayerStart("TranquilizerGun");
				inventory.AddItemPlayerStart("FirstAidKit");
				inventory.AddItemPlayerStart("HearingBlocker", 3);
				inventory.startingHeadPiece = "DoctorHeadLamp";
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "DrugDealer":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(3);
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 0;
				statusEffects.AddTrait("IdentifyScience");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Cocaine");
				inventory.AddItemPlayerStart("Steroids");
				// Three separate calls add the Syringes instead of one call with a count.
				inventory.AddItemPlayerStart("Syringe");
				inventory.AddItemPlayerStart("Syringe");
				inventory.AddItemPlayerStart("Syringe");
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(37, 77, 142, byte.MaxValue);
				// Only the DrugDealer case sets `combat.canTakeDrugs`.
				combat.canTakeDrugs = true;
				break;
				case "Farmer":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Food");
				break;
				case "Firefighter":
				SetStrength(2);
				SetEndurance(2);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 1;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Supplies");
				inventory.startingHeadPiece = "FireHelmet";
				inventory.AddItemPlayerStart("FireExtinguisher");
				inventory.AddItemPlayerStart("FireproofSuit");
				firefighter = true;
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(111, 0, 0, byte.MaxValue);
				break;
				case "Gangbanger":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("HatesBlahds");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Weapons");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Knife");
				inventory.AddItemPlayerStart("Pistol");
				inventory.AddItemPlayerStart("FriendPhone", 2);
				inventory.AddItemPlayerStart("Boombox");
				inventory.startingHeadPiece = "HatBlue";
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(23, 57, 103, byte.MaxValue);
				break;
				case "GangbangerB":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("HatesCrepes");
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Weapons");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Knife");
				inventory.AddItemPlayerStart("Pistol");
				inventory.AddItemPlayerStart("FriendPhone", 2);
				inventory.AddItemPlayerStart("Boombox");
				inventory.startingHeadPiece = "HatRed";
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(103, 23, 23, byte.MaxValue);
				break;
				case "Ghost":
				SetStrength(2);
				SetEndurance(3);
				SetAccuracy(0);
				SetSpeed(0);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Weird");
				SetDefaultGoal("Wander");
				ghost = true;
				objectSprite.agentColorDirty = true;
				cantChallengeToFight = true;
				// The item-collider object is deactivated for the Ghost role.
				agentItemColliderTr.gameObject.SetActive(false);
				break;
				case "Gorilla":
				SetStrength(3);
				SetEndurance(3);
				SetAccuracy(0);
				SetSpeed(3);
				statusEffects.GiveSpecialAbility("Lunge");
				statusEffects.AddTrait("CantSpeakEnglish");
				statusEffects.AddTrait("Unlikeable");
				statusEffects.AddTrait("CantUseGuns");
				statusEffects.AddTrait("MoreFollowers");
				statusEffects.AddTrait("KnockbackLess");
				statusEffects.AddTrait("HatesScientist");
				statusEffects.AddTrait("BananaLover");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 2;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Money");
				inventory.AddItemPlayerStart("Banana", 2);
				SetupSpecialInvDatabase();
				cantChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(56, 56, 56, byte.MaxValue);
				usesNewHead = true;
				cantCannibalize = true;
				break;
				case "Guard":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 2;
				AddJob("Bribe", 5);
				AddDesire("Weapons");
				inventory.AddItemPlayerStart("Pistol");
				inventory.startingHeadPiece = "Sunglasses";
				if (defaultGoal == string.Empty)
				{
					SetDefaultGoal("Guard");
				}
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(54, 54, 54, byte.MaxValue);
				break;
				case "Hacker":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.GiveSpecialAbility("Laptop");
				statusEffects.AddTrait("TechExpert");
				statusEffects.AddTrait("KnockbackMore");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Hack", 5);
				inventory.AddItemPlayerStart("TimeBomb", 2);
				inventory.AddItemPlayerStart("HologramItem", 3);
				if (gc.version == "Alpha E3")
				{
					inventory.AddItemPlayerStart("BaseballBat");
					inventory.AddItemPlayerStart("Pistol");
				}
				inventory.startingHeadPiece = "HackerGlasses";
				agentHitboxScript.legsColor = new Color32(37, 77, 142, byte.MaxValue);
				break;
				case "Hobo":
				// The Tutorial Hobo gets zero stats and modifiers and only a leg colour, with no
				// traits, items, jobs or desires.
				if (gc.levelType == "Tutorial")
				{
					SetStrength(0);
					SetEndurance(0);
					SetAccuracy(0);
					SetSpeed(0);
					modMeleeSkill = 0;
					modGunSkill = 0;
					modToughness = 0;
					modVigilant = 0;
					agentHitboxScript.legsColor = new Color32(56, 50, 22, byte.MaxValue);
				}
				else
				{
					SetStrength(0);
					SetEndurance(1);
					SetAccuracy(1);
					SetSpeed(1);
					statusEffects.AddTrait("MoreSkillPoints2");
					statusEffects.AddTrait("MoreTraitChoices");
					statusEffects.AddTrait("IncreaseStatEvery2Levels");
					modMeleeSkill = 0;
					modGunSkill = 0;
					modToughness = 0;
					modVigilant = 0;
					AddJob("Ruckus", 5);
					AddDesire("Food");
					AddDesire("Drugs");
					AddDesire("Alcohol");
					inventory.AddItemPlayerStart("Whiskey");
					agentHitboxScript.legsColor = new Color32(56, 50, 22, byte.MaxValue);
					if (gc.levelType != "HomeBase")
					{
						losCheckAtIntervals = true;
					}
				}
				break;
				case "Hologram":
				hologram = true;
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(0);
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				preventsMindControl = true;
				preventStatusEffects = true;
				inhuman = true;
				cantChallengeToFight = true;
				break;
				case "Janitor":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(1);
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 1;
				AddJob("Recruit", 5);
				AddDesire("Supplies");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("LeafBlower");
				break;
				case "Judge":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(2);
				SetSpeed(1);
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddJob("IgnoreCrimes", 5);
				break;
				case "Lawyer":
				SetStrength(0);
				SetEndurance(3);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.AddTrait("GoodTrader");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("IgnoreCrimes", 5);
				break;
				case "Mafia":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(1);
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				inventory.startingHeadPiece = "Fedora";
				canChallengeToFight = true;
				agentHitboxScript.legsColor = new Color32(54, 54, 54, byte.MaxValue);
				break;
				case "Magician":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(2);
				SetSpeed(3);
				modMeleeSkill = 1;
				modGunSkill = 2;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Weird");
				break;
				case "Mayor":
				SetStrength(0);
				SetEndurance(3);
				SetAccuracy(0);
				SetSpeed(3);
				statusEffects.AddTrait("UpperCrusty");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				mustFlee = true;
				moneyTier = 11;
				inventory.AddItemPlayerStart("Whiskey");
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(74, 74, 74, byte.MaxValue);
				inventory.startingHeadPiece = "MayorHat";
				isMayor = true;
				break;
				case "Mortician":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(3);
				SetSpeed(1);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Weird");
				inventory.AddItemPlayerStart("Shovel");
				break;
				case "Musician":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Ruckus", 5);
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.startingHeadPiece = "Headphones";
				break;
				case "ObjectAgent":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(0);
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				objectAgent = true;
				cantChallengeToFight = true;
				break;
				case "OfficeDrone":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Pistol");
				inventory.AddItemPlayerStart("Beer");
				inventory.AddItemPlayerStart("HamSandwich");
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "Pastor":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				break;
				case "Pimp":
				SetStrength(1);
				SetEndurance(2);
				SetAccuracy(2);
				SetSpeed(1);
				statusEffects.AddTrait("FastLunge");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddJob("Purchase", 5);
				AddDesire("Sex");
				AddDesire("Weapons");
				AddDesire("Drugs");
				inventory.AddItemPlayerStart("Knife");
				inventory.AddItemPlayerStart("Codpiece");
				break;
				case "Politician":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddDesire("Sex");
				AddDesire("Drugs");
				inventory.AddItemPlayerStart("Cocaine");
				break;
				case "Prostitute":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(2);
				statusEffects.AddTrait("GoodTrader");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Proposition", 5);
				AddDesire("Sex");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Condom");
				inventory.AddItemPlayerStart("Cocaine");
				break;
				case "Reporter":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(2);
				SetSpeed(3);
				statusEffects.AddTrait("MoreFollowers");
				modMeleeSkill = 0;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 1;
				break;
				case "ResistanceLeader":
				SetStrength(0);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(2);
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				dontLeavePost = true;
				agentHitboxScript.legsColor = new Color32(68, 0, 68, byte.MaxValue);
				break;
				case "Robot":
				SetStrength(3);
				SetEndurance(90);
				SetAccuracy(90);
				SetSpeed(90);
				statusEffects.AddTrait("KnockbackLess");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 3;
				modVigilant = 0;
				preventsMindControl = true;
				preventStatusEffects = true;
				killerRobot = true;
				Networkhackable = true;
				if (defaultGoal == string.Empty)
				{
					SetDefaultGoal("RobotFollow");
				}
				AddDesire("Supplies");
				AddDesire("Technology");
				agentHitboxScript.legsColor = new Color32(22, 70, 83, byte.MaxValue);
				// `hasDangerMajorMinor` makes the server start the `SpawnDangerMajorMinorLate`
				// coroutine after the switch.
				hasDangerMajorMinor = true;
				// A light is spawned as a child of the robot's transform, rotated 270 degrees
				// about Z.
				GameObject obj = Object.Instantiate(gc.spawnerMain.lightRobotPrefab, tr.position, Quaternion.Euler(0f, 0f, 270f), tr);
				inhuman = true;
				usesNewHead = true;
				dontStopForDanger = true;
				cantChallengeToFight = true;
				// NPC robots are flagged `importantToClient`; player robots are not.
				if (isPlayer == 0)
				{
					importantToClient = true;
				}
				break;
				case "Scientist":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(1);
				statusEffects.AddTrait("TechExpert");
				statusEffects.AddTrait("IdentifyScience");
				statusEffects.AddTrait("HatesGorilla");
				statusEffects.AddTrait("KnockbackMore");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				AddDesire("Technology");
				AddDesire("Supplies");
				inventory.AddItemPlayerStart("ResearchGun");
				inventory.AddItemPlayerStart("LeafBlower");
				inventory.AddItemPlayerStart("ShrinkRay");
				inventory.AddItemPlayerStart("FreezeRay");
				inventory.AddItemPlayerStart("WaterPistol");
				inventory.AddItemPlayerStart("GhostBlaster");
				inventory.AddItemPlayerStart("Giantizer", 2);
				inventory.AddItemPlayerStart("RagePoison", 3);
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				break;
				case "ShapeShifter":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(3);
				statusEffects.GiveSpecialAbility("Possess");
				statusEffects.AddTrait("Naked", true);
				statusEffects.AddTrait("Diminutive", true);
				statusEffects.AddTrait("NoFollowers");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				shirtless = true;
				pantsless = true;
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				agentHitboxScript.GetColorFromString("Red", "Eyes");
				cantChallengeToFight = true;
				// The `shapeShifter` flag ensures the Depossessor is given only once per agent.
				// Dummies always get it.
				if (!shapeShifter || isDummy)
				{
					inventory.AddItemPlayerStart("Depossessor");
					shapeShifter = true;
				}
				break;
				case "Shopkeeper":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(3);
				SetSpeed(1);
				statusEffects.AddTrait("ArtOfTheDeal");
				statusEffects.AddTrait("GoodTrader");
				// In the Tutorial, Shopkeepers leave their modifiers at their prior values.
				if (gc.levelType != "Tutorial")
				{
					modMeleeSkill = 1;
					modGunSkill = 1;
					modToughness = 1;
					modVigilant = 1;
				}
				AddJob("Recruit", 5);
				AddDesire("Supplies");
				AddDesire("Technology");
				AddDesire("Weapons");
				inventory.AddItemPlayerStart("PortableSellOMatic");
				inventory.AddItemPlayerStart("Shotgun");
				inventory.AddItemPlayerStart("MiniFridge");
				inventory.AddItemPlayerStart("FreeItemVoucher");
				SetupSpecialInvDatabase();
				if (defaultGoal == string.Empty)
				{
					// When no goal is set, `gc.Choose` picks one of the two names.
					SetDefaultGoal(gc.Choose("Guard", "CuriousObject"));
				}
				agentHitboxScript.legsColor = new Color32(66, 58, 24, byte.MaxValue);
				break;
				case "Slave":
				SetStrength(2);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(2);
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				// `canGoBetweenLevels` is set by the Slave, Werewolf, WerewolfB and Zombie cases.
				canGoBetweenLevels = true;
				AddDesire("Food");
				inventory.startingHeadPiece = "SlaveHelmet";
				if (defaultGoal == string.Empty)
				{
					SetDefaultGoal("Guard");
				}
				agentHitboxScript.legsColor = new Color32(20, 68, 64, byte.MaxValue);
				break;
				case "Slavemaster":
				SetStrength(1);
				SetEndurance(1);
				SetAccuracy(2);
				SetSpeed(0);
				statusEffects.GiveSpecialAbility("Enslave");
				// RandomPeopleSecretHate is added only to a player or dummy that is not
				// possessing.
				if ((isPlayer != 0 || isDummy) && !possessing)
				{
					statusEffects.AddTrait("RandomPeopleSecretHate");
				}
				statusEffects.AddTrait("MoreFollowers");
				statusEffects.AddTrait("OperateSlowly");
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 1;
				modVigilant = 1;
				AddJob("Purchase", 5);
				AddDesire("Weapons");
				inventory.AddItemPlayerStart("Taser");
				inventory.AddItemPlayerStart("SlaveHelmetRemote");
				inventory.AddItemPlayerStart("Axe");
				canChallengeToFight = true;
				if (isPlayer != 0 && !possessing)
				{
					InvItem invItem2 = inventory.FindItem("SlaveHelmetRemote");
					if (invItem2 != null)
					{
						invItem2.invItemCount = 3;
					}
				}
				agentHitboxScript.legsColor = new Color32(54, 54, 54, byte.MaxValue);
				break;
				case "Soldier":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(3);
				SetSpeed(1);
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 2;
				modVigilant = 1;
				statusEffects.AddTrait("RegenerateHealthWhenLow");
				AddJob("Recruit", 5);
				AddDesire("Weapons");
				AddDesire("Supplies");
				canChallengeToFight = true;
				// A head piece is chosen only when none is already set. Players and dummies get
				// SoldierHelmet. NPCs draw from the table named "SoldierArmor" plus the scenario
				// difficulty; a result of "Empty" means no helmet, and any exception leaves the
				// field as it was.
				if (inventory.startingHeadPiece == string.Empty || inventory.startingHeadPiece == null)
				{
					if (isPlayer != 0 || isDummy)
					{
						inventory.startingHeadPiece = "SoldierHelmet";
					}
					else
					{
						try
						{
							string text2 = gc.rnd.RandomSelect("SoldierArmor" + gc.FindScenarioDifficulty(this), "AgentWeapons");
							if (text2 != "Empty")
							{
								inventory.startingHeadPiece = text2;
							}
						}
						catch
						{
						}
					}
				}
				inventory.AddItemPlayerStart("MachineGun");
				inventory.AddItemPlayerStart("Grenade", 5);
				inventory.AddItemPlayerStart("DoorDetonator", 3);
				inventory.AddItemPlayerStart("LandMine", 3);
				inventory.AddItemPlayerStart("KillProfiterAmmo", 1);
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(42, 66, 38, byte.MaxValue);
				break;
				case "Thief":
				SetStrength(1);
				SetEndurance(0);
				SetAccuracy(1);
				SetSpeed(3);
				statusEffects.GiveSpecialAbility("StealingGlove");
				statusEffects.AddTrait("HonorAmongThieves");
				statusEffects.AddTrait("Suspicious");
				statusEffects.AddTrait("HardToShoot");
				modMeleeSkill = 1;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddJob("Lockpick", 5);
				AddDesire("Supplies");
				inventory.AddItemPlayerStart("Crowbar");
				inventory.AddItemPlayerStart("Lockpick", 3);
				inventory.AddItemPlayerStart("SafeBuster", 3);
				inventory.AddItemPlayerStart("CardboardBox", 3);
				inventory.AddItemPlayerStart("WallBypasser", 5);
				inventory.AddItemPlayerStart("WindowCutter", 3);
				inventory.startingHeadPiece = "ThiefHat";
				agentHitboxScript.legsColor = new Color32(54, 54, 54, byte.MaxValue);
				SetupSpecialInvDatabase();
				break;
				case "UpperCruster":
				SetStrength(0);
				SetEndurance(2);
				SetAccuracy(0);
				SetSpeed(2);
				statusEffects.AddTrait("UpperCrusty");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				mustFlee = true;
				moneyTier = 11;
				AddJob("Ruckus", 5);
				AddDesire("Food");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Whiskey");
				SetupSpecialInvDatabase();
				agentHitboxScript.legsColor = new Color32(74, 74, 74, byte.MaxValue);
				break;
				case "Vampire":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(1);
				SetSpeed(3);
				statusEffects.GiveSpecialAbility("Bite");
				statusEffects.AddTrait("BloodRestoresHealth");
				statusEffects.AddTrait("InvisibleToCameras");
				statusEffects.AddTrait("WerewolfAwareness");
				modMeleeSkill = 1;
				modGunSkill = 2;
				modToughness = 1;
				modVigilant = 0;
				AddDesire("Weird");
				AddDesire("Sex");
				canChallengeToFight = true;
				inventory.AddItemPlayerStart("Cologne", 1);
				agentHitboxScript.legsColor = new Color32(54, 54, 54, byte.MaxValue);
				if (gc.levelType != "HomeBase")
				{
					losCheckAtIntervals = true;
				}
				break;
				case "Werewolf":
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(0);
				statusEffects.GiveSpecialAbility("WerewolfTransform");
				statusEffects.AddTrait("NoFollowers");
				statusEffects.AddTrait("BadTrader");
				statusEffects.AddTrait("KnockbackMore");
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 0;
				modVigilant = 0;
				canGoBetweenLevels = true;
				AddJob("Recruit", 5);
				AddDesire("Money");
				inventory.AddItemPlayerStart("HamSandwich", 1);
				agentHitboxScript.legsColor = new Color32(56, 56, 56, byte.MaxValue);
				usesNewHead = false;
				originalWerewolf = true;
				break;
				case "WerewolfB":
				SetStrength(5);
				// WerewolfB endurance depends on how the agent got here. An agent marked
				// `originalWerewolf` by the Werewolf case and lacking `superSpecialAbility` gets
				// 0; every other agent gets 4.
				if (originalWerewolf && !superSpecialAbility)
				{
					SetEndurance(0);
				}
				else
				{
					SetEndurance(4);
				}
				SetAccuracy(0);
				SetSpeed(7);
				statusEffects.GiveSpecialAbility("WerewolfLunge");
				// With `superSpecialAbility`, the WerewolfB form also gets the ResistDamageLarge
				// status effect.
				if (superSpecialAbility)
				{
					statusEffects.AddStatusEffect("ResistDamageLarge");
				}
				statusEffects.AddTrait("Bloodlust");
				statusEffects.AddTrait("LongLunge");
				statusEffects.AddTrait("CantInteract");
				statusEffects.AddTrait("CantSpeakEnglish");
				statusEffects.AddTrait("Unlikeable");
				statusEffects.AddTrait("CantUseWeapons2");
				statusEffects.AddTrait("KnockbackLess2");
				statusEffects.AddTrait("KnockWeapons");
				modMeleeSkill = 2;
				modGunSkill = 2;
				modToughness = 2;
				modVigilant = 0;
				canGoBetweenLevels = true;
				AddJob("Recruit", 5);
				AddDesire("Money");
				agentHitboxScript.legsColor = new Color32(108, 108, 108, byte.MaxValue);
				usesNewHead = true;
				wontFlee = true;
				break;
				case "Worker":
				SetStrength(2);
				SetEndurance(1);
				SetAccuracy(0);
				SetSpeed(1);
				modMeleeSkill = 1;
				modGunSkill = 1;
				modToughness = 0;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Supplies");
				AddDesire("Alcohol");
				inventory.AddItemPlayerStart("Wrench");
				inventory.AddItemPlayerStart("Saw");
				canChallengeToFight = true;
				// Workers pick a head piece the same way Soldiers do, using "WorkerArmor" plus the
				// difficulty. "Empty" or an exception leaves the head piece unset.
				if (inventory.startingHeadPiece == string.Empty || inventory.startingHeadPiece == null)
				{
					if (isPlayer != 0 || isDummy)
					{
						inventory.startingHeadPiece = "HardHat";
					}
					else
					{
						try
						{
							string text3 = gc.rnd.RandomSelect("WorkerArmor" + gc.FindScenarioDifficulty(this), "AgentWeapons");
							if (text3 != "Empty")
							{
								inventory.startingHeadPiece = text3;
							}
						}
						catch
						{
						}
					}
				}
				agentHitboxScript.legsColor = new Color32(26, 62, 120, byte.MaxValue);
				break;
				case "Wrestler":
				SetStrength(3);
				SetEndurance(3);
				SetAccuracy(0);
				SetSpeed(0);
				statusEffects.GiveSpecialAbility("Toss");
				statusEffects.AddTrait("NoTechSkill");
				statusEffects.AddTrait("KnockbackLess");
				statusEffects.AddTrait("Loud");
				modMeleeSkill = 2;
				modGunSkill = 0;
				modToughness = 2;
				modVigilant = 0;
				inventory.AddStartingArmor("CodPiece");
				inventory.AddItemPlayerStart("Steroids");
				agentHitboxScript.legsColor = new Color32(64, 64, 64, byte.MaxValue);
				shirtless = true;
				break;
				case "Zombie":
				SetStrength(2);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(0);
				statusEffects.GiveSpecialAbility("ZombieSpit");
				statusEffects.AddTrait("Zombify");
				statusEffects.AddTrait("FleshFeast");
				statusEffects.AddTrait("EveryoneHatesZombie");
				statusEffects.AddTrait("DontHitOwnKind");
				statusEffects.AddTrait("ZombieArmy");
				statusEffects.AddTrait("CantSpeakEnglish");
				statusEffects.AddTrait("CantUseGuns");
				// The pre-zombie name is kept unless it is empty, null or contains "Playerr", in
				// which case it becomes "Zombie". This works with the later rule that skips
				// copying `agentName` into `agentOriginalName` for zombies.
				if (agentOriginalName == string.Empty || agentOriginalName == null || agentOriginalName.Contains("Playerr"))
				{
					agentOriginalName = "Zombie";
				}
				objectSprite.agentColorDirty = true;
				canGoBetweenLevels = true;
				modMeleeSkill = 0;
				modGunSkill = 0;
				modToughness = 3;
				modVigilant = 0;
				AddJob("Recruit", 5);
				AddDesire("Weapons");
				AddDesire("Drugs");
				AddDesire("Alcohol");
				agentHitboxScript.GetColorFromString("Yellow", "Eyes");
				agentHitboxScript.legsColor = new Color32(56, 50, 22, byte.MaxValue);
				cantChallengeToFight = true;
				break;
				default:
				SetStrength(0);
				SetEndurance(0);
				SetAccuracy(0);
				SetSpeed(0);
				break;
			}
		}
		// Health is filled to `healthMax` as it stands after the role setup. Any later restore of
		// stats from session data happens after this line.
		health = healthMax;
		// Only the server spawns the delayed danger objects, and never for dummies.
		if (gc.serverPlayer && hasDangerMajorMinor && !isDummy)
		{
			StartCoroutine(SpawnDangerMajorMinorLate());
		}
		// On the server, an NPC or possessing agent in level theme 4 or higher, with no employer
		// and without UpperCrusty, gets that trait. This happens before loading finishes, or at
		// any time while possessing, if its role appears in the static UptownAgent table.
		if (gc.serverPlayer && (isPlayer == 0 || possessing) && !isDummy && gc.levelTheme >= 4 && !statusEffects.hasTrait("UpperCrusty") && (!gc.loadComplete || possessing) && employer == null)
		{
			// This is a linear scan that stops at the first entry whose `rName` matches the role.
			foreach (RandomElement randomElement in gc.rnd.randomListTableStatic["UptownAgent"].elementList)
			{
				if (randomElement.rName == agentName)
				{
					statusEffects.AddTrait("UpperCrusty");
					break;
				}
			}
		}
		// Zombies keep the `agentOriginalName` value set in their case. Every other role records
		// its current name here.
		if (agentName != "Zombie")
		{
			agentOriginalName = agentName;
		}
		// `bigQuest` is tied to the role only for real player characters: not Custom, not a
		// "Playerr" name, and not mid-possession or mid-transformation.
		if (agentName != "Custom" && !agentName.Contains("Playerr") && isPlayer != 0 && !possessing && !transforming)
		{
			bigQuest = agentName;
		}
		if (gc.levelFeeling == "PlanetOfApes" && isPlayer == 0 && !isDummy)
		{
			usesNewHead = true;
		}
		// The buff display is chosen from the GUI that belongs to the agent's player slot. If no
		// branch matches, `buffDisplay` keeps its previous value before `AddSpecialAbility` is
		// called on it.
		if (isPlayer > 0 && localPlayer && inventory.equippedSpecialAbility != null)
		{
			if (this == gc.playerAgent)
			{
				inventory.buffDisplay = gc.nonClickableGUI.GetComponentInChildren<BuffDisplay>();
			}
			else if ((gc.coopMode || gc.fourPlayerMode) && this == gc.playerAgent2)
			{
				inventory.buffDisplay = gc.nonClickableGUI2.GetComponentInChildren<BuffDisplay>();
			}
			else if (gc.fourPlayerMode && this == gc.playerAgent3)
			{
				inventory.buffDisplay = gc.nonClickableGUI3.GetComponentInChildren<BuffDisplay>();
			}
			else if (gc.fourPlayerMode && this == gc.playerAgent4)
			{
				inventory.buffDisplay = gc.nonClickableGUI4.GetComponentInChildren<BuffDisplay>();
			}
			inventory.buffDisplay.AddSpecialAbility();
		}
		// The starting head piece is equipped when nothing is on the head yet. An agent named
		// DummyAgent always gets it.
		if (inventory.startingHeadPiece != string.Empty && (inventory.equippedArmorHead == null || base.name == "DummyAgent"))
		{
			inventory.AddStartingHeadPiece(inventory.startingHeadPiece);
		}
		if (transformationType == string.Empty && !wasPossessing)
		{
			// Only the first matching branch runs, in this order: multiplayer colour slot, local
			// player with session data, carried-over NPC, then the initial stats for the player
			// slot. The last applies only when that slot's `hairType` entry is set. All of them
			// run after the role switch.
			if (gc.multiplayerMode && playerColor != 0 && (gc.sessionData.gotData || (gc.clientRestoringCharacter && this == gc.playerAgent)) && gc.sessionData.filled[playerColor])
			{
				gc.sessionData.RetrieveStats(playerColor, null);
				gc.sessionData.RetrieveStatusEffects(playerColor, null);
			}
			else if (isPlayer > 0 && gc.sessionData.gotData && localPlayer && (!gc.fourPlayerMode || gc.sessionData.fourPlayerActive[isPlayer - 1]))
			{
				gc.sessionData.RetrieveStats(isPlayer, null);
				gc.sessionData.RetrieveStatusEffects(isPlayer, null);
			}
			else if (npcFromPreviousLevel > 0 && !transforming && !possessing)
			{
				gc.sessionData.RetrieveStats(npcFromPreviousLevel, this);
				gc.sessionData.RetrieveStatusEffects(npcFromPreviousLevel, this);
			}
			else if (isPlayer == 1 && gc.sessionDataBig.hairType[1] != null && gc.sessionDataBig.hairType[1] != string.Empty)
			{
				gc.sessionDataBig.RetrieveInitialStats(isPlayer);
			}
			else if (isPlayer == 2 && gc.sessionDataBig.hairType[2] != null && gc.sessionDataBig.hairType[2] != string.Empty)
			{
				gc.sessionDataBig.RetrieveInitialStats(isPlayer);
			}
			else if (gc.fourPlayerMode)
			{
				if (isPlayer == 3 && gc.sessionDataBig.hairType[3] != null && gc.sessionDataBig.hairType[3] != string.Empty)
				{
					gc.sessionDataBig.RetrieveInitialStats(isPlayer);
				}
				else if (isPlayer == 4 && gc.sessionDataBig.hairType[4] != null && gc.sessionDataBig.hairType[4] != string.Empty)
				{
					gc.sessionDataBig.RetrieveInitialStats(isPlayer);
				}
			}
			// Endless-mode loadouts apply only from `curLevelEndless` 1 upward, and never to
			// agents whose name contains "Playerr".
			if (gc.sessionDataBig.curLevelEndless >= 1 && !agentName.Contains("Playerr"))
			{
				if (isPlayer == 1)
				{
					// Each queued item is skipped if the agent already holds it and it `CantDrop`.
					// If the agent holds it otherwise, `AddItem` is called with its `rewardCount`;
					// if not, the item is added as a starting item. For example, with [A, B]
					// queued and A held as undroppable, only B is added.
					for (int i = 0; i < gc.sessionDataBig.loadouts1.Count; i++)
					{
						bool flag2 = true;
						InvItem invItem3 = inventory.FindItem(gc.sessionDataBig.loadouts1[i]);
						if (invItem3 != null && invItem3.CantDrop(this))
						{
							flag2 = false;
						}
						if (flag2)
						{
							if (invItem3 != null)
							{
								inventory.AddItem(gc.sessionDataBig.loadouts1[i], invItem3.rewardCount);
							}
							else
							{
								inventory.AddItemPlayerStart(gc.sessionDataBig.loadouts1[i], -1);
							}
						}
					}
					// Every queued name is copied to `loadoutsForMachine1`, including skipped
					// ones. The queue is then cleared so the loadout is applied only once.
					for (int j = 0; j < gc.sessionDataBig.loadouts1.Count; j++)
					{
						gc.sessionDataBig.loadoutsForMachine1.Add(gc.sessionDataBig.loadouts1[j]);
					}
					gc.sessionDataBig.loadouts1.Clear();
				}
				if (isPlayer == 2)
				{
					// Player 2 uses the same skip, add and move-then-clear steps on `loadouts2`
					// and `loadoutsForMachine2`.
					for (int k = 0; k < gc.sessionDataBig.loadouts2.Count; k++)
					{
						bool flag3 = true;
						InvItem invItem4 = inventory.FindItem(gc.sessionDataBig.loadouts2[k]);
						if (invItem4 != null && invItem4.CantDrop(this))
						{
							flag3 = false;
						}
						if (flag3)
						{
							if (invItem4 != null)
							{
								inventory.AddItem(gc.sessionDataBig.loadouts2[k], invItem4.rewardCount);
							}
							else
							{
								inventory.AddItemPlayerStart(gc.sessionDataBig.loadouts2[k], -1);
							}
						}
					}
					for (int l = 0; l < gc.sessionDataBig.loadouts2.Count; l++)
					{
						gc.sessionDataBig.loadoutsForMachine2.Add(gc.sessionDataBig.loadouts2[l]);
					}
					gc.sessionDataBig.loadouts2.Clear();
				}
				if (gc.fourPlayerMode)
				{
					if (isPlayer == 3)
					{
						// Player 3 is handled only in four-player mode, with the same rules on
						// `loadouts3`.
						for (int m = 0; m < gc.sessionDataBig.loadouts3.Count; m++)
						{
							bool flag4 = true;
							InvItem invItem5 = inventory.FindItem(gc.sessionDataBig.loadouts3[m]);
							if (invItem5 != null && invItem5.CantDrop(this))
							{
								flag4 = false;
							}
							if (flag4)
							{
								if (invItem5 != null)
								{
									inventory.AddItem(gc.sessionDataBig.loadouts3[m], invItem5.rewardCount);
								}
								else
								{
									inventory.AddItemPlayerStart(gc.sessionDataBig.loadouts3[m], -1);
								}
							}
						}
						for (int n = 0; n < gc.sessionDataBig.loadouts3.Count; n++)
						{
							gc.sessionDataBig.loadoutsForMachine3.Add(gc.sessionDataBig.loadouts3[n]);
						}
						gc.sessionDataBig.loadouts3.Clear();
					}
					if (isPlayer == 4)
					{
						// Player 4 is handled only in four-player mode, with the same rules on
						// `loadouts4`.
						for (int num = 0; num < gc.sessionDataBig.loadouts4.Count; num++)
						{
							bool flag5 = true;
							InvItem invItem6 = inventory.FindItem(gc.sessionDataBig.loadouts4[num]);
							if (invItem6 != null && invItem6.CantDrop(this))
							{
								flag5 = false;
							}
							if (flag5)
							{
								if (invItem6 != null)
								{
									inventory.AddItem(gc.sessionDataBig.loadouts4[num], invItem6.rewardCount);
								}
								else
								{
									inventory.AddItemPlayerStart(gc.sessionDataBig.loadouts4[num], -1);
								}
							}
						}
						for (int num2 = 0; num2 < gc.sessionDataBig.loadouts4.Count; num2++)
						{
							gc.sessionDataBig.loadoutsForMachine4.Add(gc.sessionDataBig.loadouts4[num2]);
						}
						gc.sessionDataBig.loadouts4.Clear();
					}
				}
			}
		}
		if (agentName == "Custom")
		{
			agentHitboxScript.SetUsesNewHead();
		}
		// Fresh multiplayer players get test items and the start items held by `objectMult`.
		// Custom characters also get their start traits from it. This is skipped when session data
		// exists or during possession or transformation.
		if (gc.multiplayerMode && playerColor != 0 && !possessing && !wasPossessing && !transforming && !gc.sessionData.gotData)
		{
			inventory.AddAgentTestItems();
			objectMult.AddItemsPlayerStart();
			if (agentName == "Custom")
			{
				objectMult.AddTraitsPlayerStart();
			}
		}
		// A patroller reverses its route with a 50% chance, but only when no other agent in the
		// same starting chunk shares its positive `patrolNum`. For example, if two agents share
		// patrol 2 in one chunk, neither reverses.
		if (defaultGoal == "Patrol")
		{
			bool flag6 = true;
			for (int num3 = 0; num3 < gc.agentList.Count; num3++)
			{
				if (gc.agentList[num3].startingChunk == startingChunk && gc.agentList[num3].patrolNum > 0 && gc.agentList[num3].patrolNum == patrolNum && gc.agentList[num3].defaultGoal == "Patrol" && gc.agentList[num3] != this)
				{
					flag6 = false;
				}
			}
			if (gc.percentChance(50) && flag6)
			{
				reversePatrol = true;
			}
		}
		// Property protectors get a toughness modifier of at least 1.
		if (objectMult.modProtectsProperty > 0 && modToughness == 0)
		{
			modToughness = 1;
		}
		// Owned agents with zero vigilance are raised to 2, except Bouncers and Musicians.
		if (ownerID > 0 && modVigilant == 0 && agentName != "Bouncer" && agentName != "Musician")
		{
			modVigilant = 2;
		}
		// Owned agents and guards get `modLeashes` 1 unless they were carried over from the
		// previous level.
		if ((ownerID > 0 || defaultGoal == "Guard") && npcFromPreviousLevel == 0)
		{
			modLeashes = 1;
		}
		// This test reads `defaultGoal` before the fallback goals below fill it, so agents with no
		// goal yet also start `SetBedAndChair`.
		if (defaultGoal == string.Empty || defaultGoalCode == goalType.ListenToJokeNPC)
		{
			StartCoroutine(SetBedAndChair());
		}
		if (base.name.Contains("BackupAgent"))
		{
			SetupSpecialInvDatabase();
		}
		// Dummy and backup agents skip the fallback goals, arena check and dialogue lookups.
		if (base.name != "DummyAgent" && !base.name.Contains("BackupAgent"))
		{
			// Fallback goals are chosen in order. Owned agents get Guard or CuriousObject. Unowned
			// agents indoors get Idle or CuriousObject. Unowned agents on `levelShape` 0 get
			// WanderFar. Anything still without a goal gets Idle.
			if (defaultGoal == string.Empty && ownerID > 0)
			{
				SetDefaultGoal(gc.Choose("Guard", "CuriousObject"));
				if (startingChunkReal != null && startingChunkRealDescription == "Hideout")
				{
					SetDefaultGoal(gc.Choose("Guard", "CuriousObject"));
				}
			}
			else if (defaultGoal == string.Empty && ownerID == 0 && gc.tileInfo.IsIndoors(tr.position))
			{
				SetDefaultGoal(gc.Choose("Idle", "CuriousObject"));
			}
			else if (defaultGoal == string.Empty && ownerID == 0 && gc.levelShape == 0)
			{
				SetDefaultGoal("WanderFar");
			}
			else if (defaultGoal == string.Empty)
			{
				SetDefaultGoal("Idle");
			}
			curTileData = gc.tileInfo.GetTileData(tr.position);
			// Agents standing on an arena floor tile at setup become `arenaBattler`.
			if (curTileData.arenaFloor)
			{
				arenaBattler = true;
			}
			// The dialogue keys are formed as `agentName` plus a suffix, for example
			// "Cop_Strike1". `mugMayor` always uses the same fixed key.
			this.annoyedGetOut = this.gc.nameDB.GetName(this.agentName + "_AnnoyedGetOut", "Dialogue");
			this.strike1 = this.gc.nameDB.GetName(this.agentName + "_Strike1", "Dialogue");
			this.strike2 = this.gc.nameDB.GetName(this.agentName + "_Strike2", "Dialogue");
			this.strike2Owner = this.gc.nameDB.GetName(this.agentName + "_Strike2Owner", "Dialogue");
			this.mugMayor = this.gc.nameDB.GetName("NA_MugMayor", "Dialogue");
		}
		// The renderer is refreshed once, after all colour, head and ghost changes above.
		objectSprite.RefreshRenderer();
		// Only plain NPCs get a map marker: those with no player slot, no colour and not
		// zombified.
		if (isPlayer == 0 && playerColor == 0 && !zombified)
		{
			SpawnNewMapMarker();
		}
		// The health text is updated for local players, since `health` was reset above.
		if (isPlayer > 0 && localPlayer)
		{
			healthBar.UpdateHealthText();
		}
	}
}
