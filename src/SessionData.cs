/*
 * Carries a roster of agents, which are players and their followers, from one level to the next
 * and restores them into the new level's agents. Store snapshots one agent into a numbered slot
 * across about a hundred parallel arrays and also stores that agent's followers into higher slots.
 * Later the Retrieve methods write the snapshot back onto whichever agent now answers to that slot
 * number. There are separate passes for seeds, stats, inventory and status effects. The inventory
 * and status-effect passes null their lists once they finish. The Clear methods reset slots
 * between runs or drop follower slots, and RealAwake must run once before any of this because it
 * allocates every array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All the per-agent arrays share one slot index with 30 slots. Slots up to 5 are treated as player
/// slots: only these accumulate EndStats and copy seeds and shared lists. Slots 6 and up hold
/// followers and are the only ones ClearNPCData frees.
/// </summary>
public class SessionData : MonoBehaviour
{
	/// <summary>
	/// This is the single live instance. It is set by RealAwake, and Awake destroys any other copy
	/// once it is set.
	/// </summary>
	public static SessionData sessionData;

	/// <summary>
	/// Set by every Store call on a slot up to 5, including the early return when EndStats is
	/// missing. A reader can therefore only learn that Store ran, not that it succeeded.
	/// </summary>
	public bool gotData;

	/* ------------------------- SEEDS -------------------------- */

	public string randomSeedLetter;
	/// <summary>
	/// Copied from the level loader by Store and written back to it by RetrieveSeeds, so the next
	/// level is generated from the stored seed pair.
	/// </summary>
	public int randomSeedNum;

	/* ------ ------ ------ ------ ------ STATS ------ ------ */

	public string gameCode;

	/// <summary>
	/// Store sets the flag to true, ClearNormalData sets it to false, and ClearNPCData frees only
	/// the follower slots whose flag is set.
	/// </summary>
	public bool[] filled;		// If this index in the array is being used

	/// <summary>
	/// agentName is the name used to rebuild the agent. When the NewCharacterEveryLevel challenge
	/// is on, it can hold the next character rather than the current one, while previousAgentName
	/// always keeps the stored agent's own name.
	/// </summary>
	public string[] agentName;
	public string[] agentOriginalName;

	public string[] gender;
	public string[] firstName;
	public string[] lastName;

	public float[] health;
	public float[] healthMax;

	public bool[] ghost;
	public bool[] zombified;
	public bool[] loud;
	public bool[] shapeShifter;
	public bool[] inhuman;
	public bool[] enforcer;
	public bool[] shirtless;
	public bool[] pantsless;
	public bool[] scary;
	public bool[] confused;
	public bool[] upperCrusty;
	public bool[] enslavedByPlayer;
	public bool[] mutinous;
	public bool[] feelingLucky;
	public bool[] feelingUnlucky;
	public float[] hardToSeeFromDistance;
	public float[] timeSinceLastTookDrugs;

	public int[] enduranceStatDefault;
	public int[] enduranceStatMod;

	public int[] speedMax;
	public int[] speedStatDefault;
	public int[] speedStatMod;

	public int[] strength;
	public int[] strengthMax;
	public int[] strengthStatDefault;
	public int[] strengthStatMod;

	public int[] accuracyStatDefault;
	public int[] accuracyStatMod;

	public int[] critChance;

	/// <summary>
	/// Stores the employer's player number, taken from playerColor in multiplayer and from isPlayer
	/// otherwise. RetrieveStats3 maps 1 to 4 back onto playerAgent to playerAgent4; 0, the cleared
	/// value, restores no employer.
	/// </summary>
	public int[] employerNum;
	public int[] debtAmount;
	public int[] investment;

	public int[] levelsGained;

	public string[] deathMethod;
	public string[] deathMethodItem;
	public string[] deathMethodObject;
	public string[] deathKiller;
	public string[] previousAgentName;

	public int[] modMeleeSkill;
	public int[] modGunSkill;
	public int[] modToughness;
	public int[] modVigilant;

	/// <summary>
	/// Filled by Store and set back to null by RetrieveStatusEffects3 or RetrieveInventory3 once
	/// that slot has been restored. A second retrieve of the same slot therefore finds null and
	/// logs an error.
	/// </summary>
	public List<StatusEffect>[] statusEffectList;
	public List<Trait>[] traitList;

	public List<InvItem>[] invItemList;

	public InvItem[] equippedWeapon;
	public InvItem[] equippedSpecialAbility;
	public InvItem[] equippedArmor;
	public InvItem[] equippedArmorHead;
	public InvItem[] defaultArmorHead;

	public int[] skillPoints;
	public int[] skillLevel;
	public int[] drankAlcoholicBeverages;
	public int[] usedOnlyFists;

	public string[] bigQuest;
	public string[] bigQuestStatusGame;
	public string[] bigQuestStatusTheme;
	public int[] bigQuestCountGame;
	public int[] bigQuestCountTheme;
	public List<string> bigQuestsCompleted;
	public int gangbangersKilled;
	public int gravestonesDestroyed;
	public float stockPrice;
	public float currentStockPrice;

	public Color32[] skinColor;
	public string[] skinColorName;
	public Color32[] hairColor;
	public string[] hairColorName;
	public Color32[] facialHairColor;
	public string[] facialHairColorName;
	public Color32[] bodyColor;
	public Color32[] legsColor;
	public Color32[] eyesColor;
	public string[] bodyType;
	public string[] bodyColorName;
	public string[] legsColorName;
	public string[] hairType;
	public string[] facialHairType;
	public string[] headPieceType;
	public bool[] canHaveFacialHair;
	public bool[] cantShowHairUnderHeadPiece;

	public SaveCharacterData[] customCharacterData;

	/// <summary>
	/// Holds run totals for each slot. Store adds to them with each level's numbers instead of
	/// overwriting them. A null entry marks a slot that has no totals, and ClearData skips such
	/// slots.
	/// </summary>
	public EndStats[] endStats;

	public List<string> syringesIdentified;
	public List<SyringeReference> syringeReferences;
	public List<string> syringeColorsAvailable;

	public List<string> questItemsGiven;

	public List<int> usedChunks;

	/// <summary>
	/// Replaced wholesale from the game controller's random-list tables on each player Store.
	/// </summary>
	public Dictionary<string, RandomList> randomListTable;
	public Dictionary<string, RandomList> randomListTableStatic;

	/// <summary>
	/// Has one entry per player, and only ClearData touches it here.
	/// </summary>
	public bool[] fourPlayerActive;

	public List<string> availableAgentsNewCharacterEveryLevel;
	public string nextLevelFeeling;
	/// <summary>
	/// -1 is the starting value, set again by RealAwake and ClearData.
	/// </summary>
	public int levelTheme = -1;
	public bool charactersExceed;

	public bool didCanalHoles;
	public int continues;

	/// <summary>
	/// A second copy created after the singleton exists destroys its own GameObject, which keeps a
	/// single roster across scene loads. The first copy survives only because RealAwake later marks
	/// it DontDestroyOnLoad.
	/// </summary>
	void Awake()
	{
		if (sessionData != null && sessionData != this)
		{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Does nothing once a singleton exists, so calling it again cannot wipe stored data. The first
	/// call makes this object persistent, registers it and allocates every array.
	/// </summary>
	public void RealAwake()
	{
		if (sessionData == null)
		{
			DontDestroyOnLoad(gameObject);
			sessionData = this;

			// Each per-agent array has 30 entries, which bounds every slot number. Store follower
			// slots run up to 25, and each Clear loop runs to 29.
			filled = new bool[30];

			agentName = new string[30];
			agentOriginalName = new string[30];
			gender = new string[30];
			firstName = new string[30];
			lastName = new string[30];

			health = new float[30];
			healthMax = new float[30];

			ghost = new bool[30];

			zombified = new bool[30];
			loud = new bool[30];
			shapeShifter = new bool[30];
			inhuman = new bool[30];
			enforcer = new bool[30];
			shirtless = new bool[30];
			pantsless = new bool[30];
			scary = new bool[30];
			feelingLucky = new bool[30];
			feelingUnlucky = new bool[30];
			confused = new bool[30];
			upperCrusty = new bool[30];
			enslavedByPlayer = new bool[30];
			mutinous = new bool[30];
			timeSinceLastTookDrugs = new float[30];
			hardToSeeFromDistance = new float[30];


			enduranceStatDefault = new int[30];
			enduranceStatMod = new int[30];

			speedMax = new int[30];
			speedStatDefault = new int[30];
			speedStatMod = new int[30];

			strength = new int[30];
			strengthMax = new int[30];
			strengthStatDefault = new int[30];
			strengthStatMod = new int[30];

			accuracyStatDefault = new int[30];
			accuracyStatMod = new int[30];

			critChance = new int[30];

			employerNum = new int[30];
			debtAmount = new int[30];
			investment = new int[30];

			levelsGained = new int[30];

			deathMethod = new string[30];
			deathMethodItem = new string[30];
			deathMethodObject = new string[30];
			deathKiller = new string[30];
			previousAgentName = new string[30];

			modMeleeSkill = new int[30];
			modGunSkill = new int[30];
			modToughness = new int[30];
			modVigilant = new int[30];

			statusEffectList = new List<StatusEffect>[30];
			traitList = new List<Trait>[30];

			invItemList = new List<InvItem>[30];

			equippedWeapon = new InvItem[30];
			equippedSpecialAbility = new InvItem[30];
			equippedArmor = new InvItem[30];
			equippedArmorHead = new InvItem[30];
			defaultArmorHead = new InvItem[30];

			skillLevel = new int[30];

			// Skill level starts at 1 rather than 0; ClearDataIndividual restores the same
			// default.
			for (int i = 0; i < 30; i++)
			{
				skillLevel[i] = 1;
			}

			skillPoints = new int[30];
			drankAlcoholicBeverages = new int[30];
			usedOnlyFists = new int[30];

			bigQuest = new string[30];
			bigQuestStatusGame = new string[30];
			bigQuestStatusTheme = new string[30];
			bigQuestCountGame = new int[30];
			bigQuestCountTheme = new int[30];

			skinColor = new Color32[30];
			skinColorName = new string[30];
			hairColor = new Color32[30];
			hairColorName = new string[30];
			facialHairColor = new Color32[30];
			facialHairColorName = new string[30];
			bodyColor = new Color32[30];
			legsColor = new Color32[30];
			eyesColor = new Color32[30];
			bodyType = new string[30];
			bodyColorName = new string[30];
			legsColorName = new string[30];
			hairType = new string[30];
			facialHairType = new string[30];
			headPieceType = new string[30];
			canHaveFacialHair = new bool[30];
			cantShowHairUnderHeadPiece = new bool[30];

			customCharacterData = new SaveCharacterData[30];

			endStats = new EndStats[30];

			// Slot 0 is left without an EndStats object, so Store on slot 0 takes the logged early
			// return unless something else fills it. ClearData and ClearDataIndividual skip it.
			for (int i = 1; i < 30; i++)
			{
				endStats[i] = new EndStats();
			}

			// Sized for four players, unlike the 30-slot arrays.
			fourPlayerActive = new bool[4];

			usedChunks = new List<int>();

			randomListTable = new Dictionary<string, RandomList>();
			randomListTableStatic = new Dictionary<string, RandomList>();

			availableAgentsNewCharacterEveryLevel = new List<string>();

			// These are the starting run values; ClearData resets the same fields to the same
			// numbers.
			continues = 3;
			levelTheme = -1;
			stockPrice = 1;
			currentStockPrice = 1;
		}
	}

	void Start()
	{

	}

	/// <summary>
	/// Snapshots one agent into slot playerNum. The agent is the player matching that number, or
	/// npcAgent when none matches. For player slots it also adds up the level stats and recursively
	/// stores living followers. With isLevelEnd true, the stored items are detached from the
	/// current level's objects, and items marked to be destroyed at level end are destroyed after
	/// copying.
	/// </summary>
	public void Store(int playerNum, Agent npcAgent, bool isLevelEnd)		// isLevelEnd - when this next data is used is when all data is assigned somewhere besides the levelstats screen
	{
		Debug.Log("SessionData Store: " + playerNum + " - " + npcAgent);

		GameController gc = GameController.gameController;

		Agent myAgent = null;

		// In multiplayer, a positive slot number matches playerColor; otherwise it matches
		// isPlayer. The same lookup is repeated in every Retrieve coroutine, so slot numbers must
		// mean the same thing on both sides.
		if (gc.multiplayerMode && playerNum > 0)
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList[i].playerColor == playerNum)
				{
					myAgent = gc.playerAgentList[i];
					break;
				}
			}
		}
		else
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList[i].isPlayer == playerNum)
				{
					myAgent = gc.playerAgentList[i];
					break;
				}
			}
		}

		// No player matched this number, which is the follower case, so the caller's agent is
		// stored instead. If npcAgent is also null, the field reads below fail.
		if (myAgent == null)
		{
			myAgent = npcAgent;
		}

		// Applies only to player slots. If their EndStats is missing, nothing is stored and the
		// slot is not marked filled.
		if (endStats[playerNum] == null && playerNum <= 5)
		{
			Debug.LogError("Couldn't store data for player " + playerNum);
			gotData = true;
			return;
		}

		if (playerNum <= 5)
		{
			gotData = true;

			randomSeedLetter = gc.loadLevel.randomSeedLetter;
			randomSeedNum = gc.loadLevel.randomSeedNum;

			// Adds rather than assigns, so run totals grow across levels. For example, 4 kills
			// already stored plus 3 this level gives 7. The gun and melee flags can only turn on.
			endStats[playerNum].killed += gc.stats.killed[playerNum];
			endStats[playerNum].knockedOut += gc.stats.knockedOut[playerNum];
			endStats[playerNum].indirectlyKilled += gc.stats.indirectlyKilled[playerNum];
			endStats[playerNum].innocentsKilled += gc.stats.innocentsKilled[playerNum];
			endStats[playerNum].angered += gc.stats.angered[playerNum];
			endStats[playerNum].damageTaken += gc.stats.damageTaken[playerNum];
			endStats[playerNum].timeTaken += gc.stats.timeTaken[playerNum];
			endStats[playerNum].destruction += gc.stats.destruction[playerNum];
			endStats[playerNum].stoleItems += gc.stats.stoleItems[playerNum];
			endStats[playerNum].treasuresFound += gc.stats.treasuresFound[playerNum];
			endStats[playerNum].moneyFound += gc.stats.moneyFound[playerNum];
			endStats[playerNum].moneySpent += gc.stats.moneySpent[playerNum];
			endStats[playerNum].itemsUsed += gc.stats.itemsUsed[playerNum];
			if (gc.stats.gunsUsed[playerNum])
			{
				endStats[playerNum].gunsUsed = true;
			}
			if (gc.stats.meleeUsed[playerNum])
			{
				endStats[playerNum].meleeUsed = true;
			}

			// These lists and tables are shared by the whole session. Each player Store replaces
			// them with the game controller's current ones, and RetrieveStats3 assigns them back.
			syringesIdentified = gc.syringesIdentified;
			syringeReferences = gc.syringeReferences;
			syringeColorsAvailable = gc.syringeColorsAvailable;
			questItemsGiven = gc.quests.questItemsGiven;

			randomListTable = gc.rnd.randomListTable;
			randomListTableStatic = gc.rnd.randomListTableStatic;

			// Each player gets five follower slots: 6–10 for slot 0, 1 or 5, then 11–15, 16–20 and
			// 21–25 for players 2, 3 and 4. Slots never overlap because the loop stops after five
			// followers.
			int nextEmptySlotAgent = 6;

			if (playerNum == 2)
			{
				nextEmptySlotAgent = 11;
			}
			if (playerNum == 3)
			{
				nextEmptySlotAgent = 16;
			}
			if (playerNum == 4)
			{
				nextEmptySlotAgent = 21;
			}

			int agentSavedNum = 0;

			for (int i = 0; i < gc.agentList.Count; i++)
			{
				Agent agent = gc.agentList[i];

				// An agent counts as properly dead only when it is dead and not faking it. A
				// fake-dead follower is still carried to the next level.
				bool dieProperly = false;

				if (agent.dead && !agent.fakeDead)
				{
					dieProperly = true;
				}

				// The follower must be employed by this player, still alive in that sense, and
				// allowed to travel between levels.
				if (agent != myAgent && agent.employer == myAgent && !dieProperly && agent.canGoBetweenLevels)
				{
					// The recursive call uses a slot of 6 or more, so it skips the player-only
					// block. Followers never store their own followers or add to run totals.
					gc.sessionData.Store(nextEmptySlotAgent, agent, isLevelEnd);
					agentSavedNum += 1;
					nextEmptySlotAgent += 1;

					// At most 5 followers are stored per player on each call.
					if (agentSavedNum == 5)
					{
						break;
					}
				}
			}
		}

		filled[playerNum] = true;

		// With the NewCharacterEveryLevel challenge, slot 0 style agents and non-level-end stores
		// keep their own name. At level end in multiplayer, players instead get the next character
		// chosen for their color.
		if (gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			if (myAgent.isPlayer == 0 && myAgent.playerColor == 0)
			{
				agentName[playerNum] = myAgent.agentName;
			}
			else if (gc.multiplayerMode && isLevelEnd)
			{
				if (myAgent.playerColor == 1)
				{
					agentName[playerNum] = gc.playerAgent.objectMult.setNewChar1;
				}
				else if (myAgent.playerColor == 2)
				{
					agentName[playerNum] = gc.playerAgent.objectMult.setNewChar2;
				}
				else if (myAgent.playerColor == 3)
				{
					agentName[playerNum] = gc.playerAgent.objectMult.setNewChar3;
				}
				else if (myAgent.playerColor == 4)
				{
					agentName[playerNum] = gc.playerAgent.objectMult.setNewChar4;
				}

				// Only the server records the chosen characters for the network code. It also
				// takes that character out of the pool of agents still available, so it is not
				// offered twice.
				if (gc.serverPlayer)
				{
					if (myAgent.playerColor == 1)
					{
						gc.networkManagerExtra.nextCharacter[0] = gc.playerAgent.objectMult.setNewChar1;
					}
					else if (myAgent.playerColor == 2)
					{
						gc.networkManagerExtra.nextCharacter[1] = gc.playerAgent.objectMult.setNewChar2;
					}
					else if (myAgent.playerColor == 3)
					{
						gc.networkManagerExtra.nextCharacter[2] = gc.playerAgent.objectMult.setNewChar3;
					}
					else if (myAgent.playerColor == 4)
					{
						gc.networkManagerExtra.nextCharacter[3] = gc.playerAgent.objectMult.setNewChar4;
					}

					availableAgentsNewCharacterEveryLevel.Remove(agentName[playerNum]);
				}
			}
			else
			{
				agentName[playerNum] = myAgent.agentName;
			}
		}
		else
		{
			agentName[playerNum] = myAgent.agentName;
		}

		agentOriginalName[playerNum] = myAgent.agentOriginalName;

		gender[playerNum] = myAgent.gender;
		firstName[playerNum] = myAgent.firstName;
		lastName[playerNum] = myAgent.lastName;

		ghost[playerNum] = myAgent.ghost;
		zombified[playerNum] = myAgent.zombified;
		loud[playerNum] = myAgent.loud;
		shapeShifter[playerNum] = myAgent.shapeShifter;
		inhuman[playerNum] = myAgent.inhuman;
		enforcer[playerNum] = myAgent.enforcer;
		shirtless[playerNum] = myAgent.shirtless;
		pantsless[playerNum] = myAgent.pantsless;
		scary[playerNum] = myAgent.scary;
		// Failures reading these two flags are swallowed. The remaining fields are still stored.
		try
		{
			feelingLucky[playerNum] = myAgent.feelingLucky;
			feelingUnlucky[playerNum] = myAgent.feelingUnlucky;
		}
		catch { }
		confused[playerNum] = myAgent.confused;
		upperCrusty[playerNum] = myAgent.upperCrusty;
		enslavedByPlayer[playerNum] = myAgent.enslavedByPlayer;
		mutinous[playerNum] = myAgent.mutinous;
		hardToSeeFromDistance[playerNum] = myAgent.hardToSeeFromDistance;
		timeSinceLastTookDrugs[playerNum] = myAgent.timeSinceLastTookDrugs;

		// A dead player, an agent already flagged ghost, or any agent with health at or below zero
		// is stored as a ghost with zero health. For example, a follower left at -3 health is
		// stored with health 0 and ghost set to true. This also writes 0 back onto the live agent.
		if ((myAgent.dead && (myAgent.isPlayer > 0 || myAgent.playerColor != 0)) || (myAgent.ghost || myAgent.health <= 0))
		{
			ghost[playerNum] = true;
			myAgent.health = 0;
		}

		health[playerNum] = myAgent.health;
		healthMax[playerNum] = myAgent.healthMax;

		enduranceStatDefault[playerNum] = myAgent.enduranceStatDefault;
		enduranceStatMod[playerNum] = myAgent.enduranceStatMod;

		speedMax[playerNum] = myAgent.speedMax;
		speedStatDefault[playerNum] = myAgent.speedStatDefault;
		speedStatMod[playerNum] = myAgent.speedStatMod;

		strength[playerNum] = myAgent.strength;
		strengthMax[playerNum] = myAgent.strengthMax;
		strengthStatDefault[playerNum] = myAgent.strengthStatDefault;
		strengthStatMod[playerNum] = myAgent.strengthStatMod;

		accuracyStatDefault[playerNum] = myAgent.accuracyStatDefault;
		accuracyStatMod[playerNum] = myAgent.accuracyStatMod;

		deathMethod[playerNum] = myAgent.deathMethod;
		deathMethodItem[playerNum] = myAgent.deathMethodItem;
		deathMethodObject[playerNum] = myAgent.deathMethodObject;
		deathKiller[playerNum] = myAgent.deathKiller;
		// Records the name this agent had when stored. RetrieveInventory3 uses it to find items
		// that only that character could keep.
		previousAgentName[playerNum] = myAgent.agentName;

		try
		{
			bigQuest[playerNum] = myAgent.bigQuest;
		}
		catch { }

		modMeleeSkill[playerNum] = myAgent.modMeleeSkill;
		modGunSkill[playerNum] = myAgent.modGunSkill;
		modToughness[playerNum] = myAgent.modToughness;
		modVigilant[playerNum] = myAgent.modVigilant;

		// With no employer, the previous value in the slot is left as it was; only ClearNormalData
		// resets it to 0.
		if (myAgent.employer != null)
		{
			if (gc.multiplayerMode)
			{
				employerNum[playerNum] = myAgent.employer.playerColor;
			}
			else
			{
				employerNum[playerNum] = myAgent.employer.isPlayer;
			}
		}

		statusEffectList[playerNum] = myAgent.statusEffects.StatusEffectList;
		traitList[playerNum] = myAgent.statusEffects.TraitList;

		// At level end, each stored item drops its links to the agent, database, interface and
		// world object of the level being left. RetrieveInventory3 relinks the items to the new
		// agent.
		if (isLevelEnd)
		{
			foreach(InvItem curItem in myAgent.inventory.InvItemList)
			{
				curItem.agent = null;
				curItem.database = null;
				curItem.invInterface = null;
				curItem.objectReal = null;
			}
			// This still holds the value from an earlier Store of this slot, because the current
			// agent's default head armor is assigned only further down.
			if (defaultArmorHead[playerNum] != null)
			{
				defaultArmorHead[playerNum].agent = null;
				defaultArmorHead[playerNum].database = null;
				defaultArmorHead[playerNum].invInterface = null;
				defaultArmorHead[playerNum].objectReal = null;
			}
		}

		invItemList[playerNum] = myAgent.inventory.InvItemList;

		equippedWeapon[playerNum] = myAgent.inventory.equippedWeapon;
		equippedSpecialAbility[playerNum] = myAgent.inventory.equippedSpecialAbility;
		equippedArmor[playerNum] = myAgent.inventory.equippedArmor;
		equippedArmorHead[playerNum] = myAgent.inventory.equippedArmorHead;
		defaultArmorHead[playerNum] = myAgent.inventory.defaultArmorHead;

		skinColor[playerNum] = myAgent.agentHitboxScript.skinColor;
		skinColorName[playerNum] = myAgent.agentHitboxScript.skinColorName;
		hairColor[playerNum] = myAgent.agentHitboxScript.hairColor;
		hairColorName[playerNum] = myAgent.agentHitboxScript.hairColorName;
		facialHairColor[playerNum] = myAgent.agentHitboxScript.facialHairColor;
		facialHairColorName[playerNum] = myAgent.agentHitboxScript.facialHairColorName;
		bodyColor[playerNum] = myAgent.agentHitboxScript.bodyColor;
		legsColor[playerNum] = myAgent.agentHitboxScript.legsColor;
		eyesColor[playerNum] = myAgent.agentHitboxScript.eyesColor;

		// Body type and the body and legs color names come from the custom character data, and
		// only for the "Custom" agent. Other agents keep whatever those slots held before.
		if (myAgent.agentName == "Custom")
		{
			bodyType[playerNum] = myAgent.customCharacterData.bodyType;
			bodyColorName[playerNum] = myAgent.customCharacterData.bodyColorName;
			legsColorName[playerNum] = myAgent.customCharacterData.legsColorName;
		}

		hairType[playerNum] = myAgent.agentHitboxScript.hairType;
		facialHairType[playerNum] = myAgent.agentHitboxScript.facialHairType;
		headPieceType[playerNum] = myAgent.agentHitboxScript.headPieceType;
		canHaveFacialHair[playerNum] = myAgent.agentHitboxScript.canHaveFacialHair;
		cantShowHairUnderHeadPiece[playerNum] = myAgent.agentHitboxScript.cantShowHairUnderHeadPiece;

		customCharacterData[playerNum] = myAgent.customCharacterData;

		// Iterates over a copy of the stored list, so the loop keeps working if DestroyItem
		// removes entries from the inventory list.
		if (isLevelEnd)
		{
			foreach(InvItem curItem in new List<InvItem>(invItemList[playerNum]))
			{
				if (curItem.destroyAtLevelEnd)
				{
					myAgent.inventory.DestroyItem(curItem);
				}
			}

			gc = null;
		}
	}

	/// <summary>
	/// Puts the stored seed pair back on the level loader, so that level generation repeats from
	/// the stored seeds.
	/// </summary>
	public void RetrieveSeeds()
	{
		GameController gc = GameController.gameController;
		gc.loadLevel.randomSeedLetter = randomSeedLetter;
		gc.loadLevel.randomSeedNum = randomSeedNum;
		gc = null;
	}

	/// <summary>
	/// Starts a coroutine rather than restoring at once, because the target agent may not exist yet
	/// in the new level.
	/// </summary>
	public void RetrieveStats(int playerNum, Agent npcAgent)
	{
		StartCoroutine(RetrieveStats2(playerNum, npcAgent));
	}

	public IEnumerator RetrieveStats2(int playerNum, Agent npcAgent)
	{
		GameController gc = GameController.gameController;

		Agent myAgent = null;

		// Retries once per frame until a player with this number appears or npcAgent is given.
		// With neither present, the coroutine keeps waiting.
		do
		{
			if (gc.multiplayerMode && playerNum > 0)
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].playerColor == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].isPlayer == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}

			if (myAgent == null)
			{
				myAgent = npcAgent;
			}

			if (myAgent == null)
			{
				yield return null;
			}
		} while (myAgent == null);

		RetrieveStats3(myAgent, playerNum, npcAgent);
	}

	/// <summary>
	/// Writes the stored identity, health, stats, employer and appearance back onto myAgent, then
	/// restores the session-wide syringe and quest lists. Under the NewCharacterEveryLevel
	/// challenge, player agents keep the stats and looks of their new character and take only
	/// health and some identity fields from the slot.
	/// </summary>
	public void RetrieveStats3(Agent myAgent, int playerNum, Agent npcAgent)
	{
		Debug.Log("RetrieveStats3: " + myAgent + " - " + playerNum + " - " + npcAgent);

		GameController gc = GameController.gameController;

		if (gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			// A player's new character keeps its own name in single player. In multiplayer it
			// takes the name chosen at level end; either way, its body strings are rebuilt.
			if (myAgent.isPlayer > 0 || myAgent.playerColor > 0)
			{
				if (gc.multiplayerMode)
				{
					myAgent.NetworkagentName = agentName[playerNum];
					myAgent.agentRealName = gc.nameDB.GetName(agentName[playerNum], "Agent");
				}

				myAgent.agentHitboxScript.SetupBodyStrings();
			}
			else
			{
				myAgent.NetworkagentName = agentName[playerNum];

				if (myAgent.agentName != "Custom")
				{
					myAgent.agentRealName = gc.nameDB.GetName(agentName[playerNum], "Agent");
				}
			}
		}
		else
		{
			myAgent.NetworkagentName = agentName[playerNum];

			if (myAgent.agentName != "Custom")
			{
				myAgent.agentRealName = gc.nameDB.GetName(agentName[playerNum], "Agent");
			}
		}

		myAgent.agentOriginalName = agentOriginalName[playerNum];

		if (myAgent.agentName == "Zombie")
		{
			myAgent.agentHitboxScript.SetupBodyStrings();
		}

		myAgent.gender = gender[playerNum];
		myAgent.firstName = firstName[playerNum];
		myAgent.lastName = lastName[playerNum];

		// Health and levels gained are restored for every agent, even when the stats below are
		// skipped.
		myAgent.health = health[playerNum];
		myAgent.skillPoints.levelsGained = levelsGained[playerNum];

		// A full restore happens when the challenge is off, or for agents that are neither a
		// player nor a colored player, such as followers.
		if (gc.challenges.Contains("NewCharacterEveryLevel") == false || (myAgent.isPlayer == 0 && myAgent.playerColor == 0))
		{
			myAgent.healthMax = healthMax[playerNum];

			myAgent.enduranceStatDefault = enduranceStatDefault[playerNum];
			myAgent.enduranceStatMod = enduranceStatMod[playerNum];

			myAgent.speedMax = speedMax[playerNum];
			myAgent.speedStatDefault = speedStatDefault[playerNum];
			myAgent.speedStatMod = speedStatMod[playerNum];

			myAgent.strength = strength[playerNum];
			myAgent.strengthMax = strengthMax[playerNum];
			myAgent.strengthStatDefault = strengthStatDefault[playerNum];
			myAgent.strengthStatMod = strengthStatMod[playerNum];

			myAgent.accuracyStatDefault = accuracyStatDefault[playerNum];
			myAgent.accuracyStatMod = accuracyStatMod[playerNum];

			myAgent.deathMethod = deathMethod[playerNum];
			myAgent.deathMethodItem = deathMethodItem[playerNum];
			myAgent.deathMethodObject = deathMethodObject[playerNum];
			myAgent.deathKiller = deathKiller[playerNum];

			try
			{
				myAgent.bigQuest = bigQuest[playerNum];
			}
			catch { }

			myAgent.modMeleeSkill = modMeleeSkill[playerNum];
			myAgent.modGunSkill = modGunSkill[playerNum];
			myAgent.modToughness = modToughness[playerNum];
			myAgent.modVigilant = modVigilant[playerNum];
		}
		else
		{
			// A new character carries over its current health but not its maximum, so health is
			// capped. For example, stored health 80 with a new maximum of 60 becomes 60.
			if (myAgent.health > myAgent.healthMax)
			{
				myAgent.health = myAgent.healthMax;
			}
		}

		// Only 1 to 4 name an employer. Any other value, including the cleared 0, leaves the
		// agent's employer unchanged.
		if (employerNum[playerNum] == 1)
		{
			myAgent.SetEmployer(gc.playerAgent);
		}
		else if (employerNum[playerNum] == 2)
		{
			myAgent.SetEmployer(gc.playerAgent2);
		}
		else if (employerNum[playerNum] == 3)
		{
			myAgent.SetEmployer(gc.playerAgent3);
		}
		else if (employerNum[playerNum] == 4)
		{
			myAgent.SetEmployer(gc.playerAgent4);
		}

		// Appearance is restored under the same rule as the stats above. A new character under the
		// challenge keeps its own looks.
		if (gc.challenges.Contains("NewCharacterEveryLevel") == false || (myAgent.isPlayer == 0 && myAgent.playerColor == 0))
		{
			myAgent.agentHitboxScript.skinColor = skinColor[playerNum];
			myAgent.agentHitboxScript.skinColorName = skinColorName[playerNum];
			myAgent.agentHitboxScript.hairColor = hairColor[playerNum];
			myAgent.agentHitboxScript.hairColorName = hairColorName[playerNum];
			myAgent.agentHitboxScript.facialHairColor = facialHairColor[playerNum];
			myAgent.agentHitboxScript.facialHairColorName = facialHairColorName[playerNum];
			myAgent.agentHitboxScript.bodyColor = bodyColor[playerNum];
			myAgent.agentHitboxScript.legsColor = legsColor[playerNum];
			myAgent.agentHitboxScript.eyesColor = eyesColor[playerNum];

			myAgent.agentHitboxScript.hairType = hairType[playerNum];
			myAgent.agentHitboxScript.facialHairType = facialHairType[playerNum];
			myAgent.agentHitboxScript.headPieceType = headPieceType[playerNum];
			myAgent.agentHitboxScript.canHaveFacialHair = canHaveFacialHair[playerNum];
			myAgent.agentHitboxScript.cantShowHairUnderHeadPiece = cantShowHairUnderHeadPiece[playerNum];

			if (gc.serverPlayer && gc.multiplayerMode && myAgent.agentName == "Custom") // sync custom character colors to all clients when entering new level via newCharacterEveryLevel
			{
				myAgent.objectMultExtra.NetworkbodyColor = bodyColorName[playerNum];
				myAgent.objectMultExtra.NetworkbodyType = bodyType[playerNum];
				myAgent.objectMultExtra.NetworklegsColor = legsColorName[playerNum];
				myAgent.objectMult.NetworkhairColor = hairColorName[playerNum];
				myAgent.objectMult.NetworkskinColor = skinColorName[playerNum];
			}
		}

		// Applied under every rule. Agents with custom data get their body strings rebuilt from
		// it.
		myAgent.customCharacterData = customCharacterData[playerNum];

		if (myAgent.customCharacterData != null)
		{
			myAgent.agentHitboxScript.SetupBodyStrings();
		}

		// The hitbox setup is marked done after restoring, whatever branch ran.
		myAgent.agentHitboxScript.hasSetup = true;

		gc.syringesIdentified = syringesIdentified;
		gc.syringeReferences = syringeReferences;
		gc.syringeColorsAvailable = syringeColorsAvailable;
		gc.quests.questItemsGiven = questItemsGiven;

		gc = null;
	}

	/// <summary>
	/// Starts a coroutine, so the inventory is restored on a later frame than the call.
	/// </summary>
	public void RetrieveInventory(int playerNum, Agent npcAgent)
	{
		StartCoroutine(RetrieveInventory2(playerNum, npcAgent));
	}

	IEnumerator RetrieveInventory2(int playerNum, Agent npcAgent)
	{
		// Waits at least one frame, then until the main player agent exists, before looking up the
		// target agent.
		yield return null;

		GameController gc = GameController.gameController;

		Agent myAgent = null;

		while (GameController.gameController.playerAgent == null)
		{
			yield return null;
		}

		do
		{
			if (gc.multiplayerMode && playerNum > 0)
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].playerColor == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].isPlayer == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}

			if (myAgent == null)
			{
				myAgent = npcAgent;
			}

			if (myAgent == null)
			{
				yield return null;
			}
		} while (myAgent == null);

		RetrieveInventory3(myAgent, playerNum, npcAgent);
	}

	/// <summary>
	/// Replaces myAgent's inventory with the stored list and relinks each item to this agent. It
	/// re-equips the stored weapon and armor, gives back the special ability, sets the default head
	/// armor and recharges items. Each step has its own try block, so a failure only logs and the
	/// later steps still run.
	/// </summary>
	public void RetrieveInventory3(Agent myAgent, int playerNum, Agent npcAgent)
	{
		Debug.Log("RetrieveInventory3: " + myAgent + " - " + playerNum + " - " + npcAgent);

		GameController gc = GameController.gameController;

		// Under the challenge, items granted to the new character are set aside first, because
		// swapping in the stored list would otherwise lose them.
		List<InvItem> givenExtraItemsNewCharacterEveryLevel = new List<InvItem>();

		try
		{
			if (myAgent.gc.challenges.Contains("NewCharacterEveryLevel"))
			{
				foreach(InvItem curItem in myAgent.inventory.InvItemList)
				{
					if (curItem.justAddedForNewCharacterEveryLevel)
					{
						givenExtraItemsNewCharacterEveryLevel.Add(curItem);
					}
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 1");
		}

		// Clear inventory and adjust to stored inventory

		try
		{
			// The stored list object itself becomes the agent's inventory list, and the agent's
			// old list is cleared first.
			if (invItemList[playerNum] != null)
			{
				myAgent.inventory.InvItemList.Clear();

				myAgent.inventory.InvItemList = invItemList[playerNum];
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 2 - " + myAgent.inventory + " - " + invItemList);
		}

		try
		{
			if (myAgent.gc.challenges.Contains("NewCharacterEveryLevel"))
			{
				bool removed = false;
				int exitcode = 0;
				// Removes one item that only the previous character may hold, then restarts the
				// scan, because a foreach cannot continue after its list changes. The loop is
				// capped at 20 passes, so at most 20 such items are removed.
				do
				{
					exitcode += 1;	// Emergency exit code

					removed = false;

					foreach(InvItem curItem in myAgent.inventory.InvItemList)
					{
						if (curItem.CharacterExclusiveSpecificCharacter(previousAgentName[playerNum]))
						{
							myAgent.inventory.DestroyItem(curItem);

							removed = true;
							break;
						}
					}
				}
				while (removed && exitcode < 20);

				foreach(InvItem curItem in givenExtraItemsNewCharacterEveryLevel)
				{
					// With a full inventory, the first item that the previous character could drop
					// is dropped at the start position to make room. If every item is undroppable,
					// the item is added anyway.
					if (myAgent.inventory.hasEmptySlot() == false)
					{
						foreach(InvItem inv in myAgent.inventory.InvItemList)
						{
							if (inv.CantDrop(previousAgentName[playerNum]) == false)
							{
								Item droppedItem = myAgent.inventory.DropItem(inv);
								myAgent.inventory.DropItemAtStart(droppedItem);
								break;
							}
						}
					}

					myAgent.inventory.AddItem(curItem);

					curItem.justAddedForNewCharacterEveryLevel = false;
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 3");
		}

		try
		{
			// A missing stored list ends the restore here. The equip, ability and recharge steps
			// do not run.
			if (invItemList[playerNum] == null)
			{
				Debug.LogError("Couldn't retrieve inventory for player " + playerNum);
				return;
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 4");
		}

		try
		{
			foreach (InvItem invItem in invItemList[playerNum])
			{
				invItem.agent = myAgent;
				invItem.database = myAgent.inventory;
				invItem.invInterface = myAgent.mainGUI.invInterface;

				// The item named "Money" becomes the inventory's money reference; if several
				// match, the last one wins.
				if (invItem.invItemName == "Money")
				{
					myAgent.inventory.money = invItem;
				}
			}

			// Freeing the slot means a second retrieve of the same slot takes the logged early
			// return above.
			invItemList[playerNum] = null;
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 5");
		}

		try
		{
			// The stored reference only serves as a key. The item actually equipped is the one in
			// the restored inventory with the same name and count, and nothing is equipped if none
			// matches.
			if (equippedWeapon[playerNum] != null && equippedWeapon[playerNum].invItemName != null)
			{
				InvItem eItem = myAgent.inventory.FindItemWithCount(equippedWeapon[playerNum].invItemName, equippedWeapon[playerNum].invItemCount);

				if (eItem != null)
				{
					eItem.equipped = false;
					myAgent.inventory.EquipWeapon(eItem, false);
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 6");
		}

		try
		{
			if (gc.challenges.Contains("NewCharacterEveryLevel") == false || (myAgent.isPlayer == 0 && myAgent.playerColor == 0))
			{
				// The special ability is given by name rather than found in the inventory. Under
				// the challenge, players keep the new character's ability.
				if (equippedSpecialAbility[playerNum] != null && equippedSpecialAbility[playerNum].invItemName != null)
				{
					equippedSpecialAbility[playerNum].equipped = false;
					myAgent.statusEffects.GiveSpecialAbility(equippedSpecialAbility[playerNum].invItemName);

					if (myAgent.isPlayer > 0 && myAgent.localPlayer)
					{
						myAgent.inventory.buffDisplay.AddSpecialAbility();
					}
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 7");
		}

		try
		{
			if (equippedArmor[playerNum] != null && equippedArmor[playerNum].invItemName != null)
			{
				InvItem eItem = myAgent.inventory.FindItemWithCount(equippedArmor[playerNum].invItemName, equippedArmor[playerNum].invItemCount);

				if (eItem != null)
				{
					eItem.equipped = false;
					myAgent.inventory.EquipArmor(eItem, false);
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 8");
		}

		try
		{
			if (equippedArmorHead[playerNum] != null && equippedArmorHead[playerNum].invItemName != null)
			{
				InvItem eItem = myAgent.inventory.FindItemWithCount(equippedArmorHead[playerNum].invItemName, equippedArmorHead[playerNum].invItemCount);

				if (eItem != null)
				{
					eItem.equipped = false;

					// Under the challenge, a player's stored head armor is re-equipped only if it
					// is not a permanent head piece.
					if (gc.challenges.Contains("NewCharacterEveryLevel") == false || ((myAgent.isPlayer == 0 && myAgent.playerColor == 0) || equippedArmorHead[playerNum].permanentHeadPiece == false))
					{
						myAgent.inventory.EquipArmorHead(eItem, false);
					}
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 9");
		}

		try
		{
			if (gc.challenges.Contains("NewCharacterEveryLevel") == false || (myAgent.isPlayer == 0 && myAgent.playerColor == 0))
			{
				if (defaultArmorHead[playerNum] != null && defaultArmorHead[playerNum].invItemName != null)
				{
					myAgent.inventory.defaultArmorHead = defaultArmorHead[playerNum];
					myAgent.agentHitboxScript.prevDir = "XX";
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 10");
		}

		try
		{
			// A player who is a Slavemaster or who has the Enslave ability gets the remote's count
			// set to 3 each time the inventory is restored.
			if (myAgent.agentName == "Slavemaster" || myAgent.statusEffects.hasSpecialAbility("Enslave"))
			{
				if (myAgent.isPlayer != 0)
				{
					InvItem invItem = myAgent.inventory.FindItem("SlaveHelmetRemote");

					if (invItem != null)
					{
						invItem.invItemCount = 3;
					}
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 11");
		}

		try
		{
			myAgent.inventory.RechargeItemsFully();
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVEINVENTORY 12");
		}

		gc = null;
	}

	/// <summary>
	/// Starts a coroutine that finds the target agent, as the other Retrieve methods do.
	/// </summary>
	public void RetrieveStatusEffects(int playerNum, Agent npcAgent)
	{
		StartCoroutine(RetrieveStatusEffects2(playerNum, npcAgent));
	}

	public IEnumerator RetrieveStatusEffects2(int playerNum, Agent npcAgent)
	{
		GameController gc = GameController.gameController;

		Agent myAgent = null;

		do
		{
			if (gc.multiplayerMode && playerNum > 0)
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].playerColor == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].isPlayer == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}

			if (myAgent == null)
			{
				myAgent = npcAgent;
			}

			if (myAgent == null)
			{
				yield return null;
			}
		} while (myAgent == null);

		RetrieveStatusEffects3(myAgent, playerNum, npcAgent);
	}

	/// <summary>
	/// Swaps in the stored status effects and traits and filters them. It adds back traits granted
	/// to a new character and restarts the update coroutines. It then schedules
	/// RetrieveStatusEffects4 for the flags and display, and frees the slot's lists.
	/// </summary>
	public void RetrieveStatusEffects3(Agent myAgent, int playerNum, Agent npcAgent)
	{
		Debug.Log("RetrieveStatusEffects3: " + myAgent + " - " + playerNum + " - " + npcAgent);

		// Give trait to new agent
		List<Trait> givenExtraStatusEffectsTraitsNewCharacterEveryLevel = new List<Trait>();

		// Traits granted to the new character are held aside before the lists are replaced, and
		// are appended again after filtering.
		if (myAgent.gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			foreach(Trait curTrait in myAgent.statusEffects.TraitList)
			{
				if (curTrait.justAddedForNewCharacterEveryLevel)
				{
					givenExtraStatusEffectsTraitsNewCharacterEveryLevel.Add(curTrait);
				}
			}
		}

		myAgent.statusEffects.StatusEffectList = statusEffectList[playerNum];
		myAgent.statusEffects.TraitList = traitList[playerNum];

		if (statusEffectList[playerNum] == null)
		{
			Debug.LogError("Couldn't retrieve status effects for player " + playerNum);
			return;
		}

		bool removed;

		// Each pass removes at most one status effect, along with any trait of the same name, and
		// at most one trait. It then breaks out of that foreach, because the list just changed.
		// The loop ends after a pass that removes nothing.
		do
		{
			removed = false;

			foreach(StatusEffect curStatusEffect in statusEffectList[playerNum])
			{
				// An effect survives only if it is kept between levels and its current time is not
				// zero.
				if (curStatusEffect.keepBetweenLevels == false || curStatusEffect.curTime == 0)
				{
					statusEffectList[playerNum].Remove(curStatusEffect);

					// For agents that are not the local player, the same entry is also removed
					// from the agent's own lists.
					if (myAgent.localPlayer == false)
					{
						myAgent.statusEffects.StatusEffectList.Remove(curStatusEffect);
					}

					removed = true;

					foreach(Trait curTrait in traitList[playerNum])
					{
						if (curTrait.traitName == curStatusEffect.statusEffectName)
						{
							traitList[playerNum].Remove(curTrait);

							if (myAgent.localPlayer == false)
							{
								myAgent.statusEffects.TraitList.Remove(curTrait);
							}
							break;
						}
					}

					break;
				}
			}

			// Under the challenge, a player keeps only the traits gained during play. Traits that
			// came with the previous character are dropped.
			foreach(Trait curTrait in traitList[playerNum])
			{
				if (myAgent.gc.challenges.Contains("NewCharacterEveryLevel"))
				{
					if (myAgent.isPlayer != 0 || myAgent.playerColor != 0)
					{
						if (!curTrait.addedInGame)
						{
							traitList[playerNum].Remove(curTrait);

							if (myAgent.localPlayer == false)
							{
								myAgent.statusEffects.TraitList.Remove(curTrait);
							}
							removed = true;

							break;
						}
					}
				}
			}
		}
		while (removed);

		if (myAgent.gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			foreach(Trait curTrait in givenExtraStatusEffectsTraitsNewCharacterEveryLevel)
			{
				traitList[playerNum].Add(curTrait);
				curTrait.justAddedForNewCharacterEveryLevel = false;
			}
		}

		// Only traits that need updates get a coroutine. Every remaining status effect is
		// restarted on the agent.
		foreach(Trait curTrait in traitList[playerNum])
		{
			if (curTrait.requiresUpdates)
			{
				myAgent.statusEffects.StartCoroutine(myAgent.statusEffects.UpdateTrait(curTrait));
			}
		}

		foreach(StatusEffect curStatusEffect in statusEffectList[playerNum])
		{
			myAgent.StartCoroutine(myAgent.statusEffects.UpdateStatusEffect(curStatusEffect, true));
		}

		// Starts the follow-up before the slot lists are set to null. The follow-up reads the
		// agent's lists and the flag arrays, not these two slots.
		StartCoroutine(RetrieveStatusEffects4(playerNum, npcAgent));

		statusEffectList[playerNum] = null;
		traitList[playerNum] = null;
	}

	/// <summary>
	/// Runs at least one frame later and waits for the main player agent. It then restores the
	/// flags, spawns what the traits require, sets up ghosts, the sprite scale and the display, and
	/// finally marks the agent as fully restored.
	/// </summary>
	IEnumerator RetrieveStatusEffects4(int playerNum, Agent npcAgent)
	{
		yield return null;

		GameController gc = GameController.gameController;

		Debug.Log("RetrieveStatusEffects4: " + playerNum + " - " + npcAgent + " - " + gc.playerAgent);

		while (gc.playerAgent == null)
		{
			yield return null;
		}

		Agent myAgent = null;

		try
		{
			if (gc.multiplayerMode && playerNum > 0)
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].playerColor == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}
			else
			{
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					if (gc.playerAgentList[i].isPlayer == playerNum)
					{
						myAgent = gc.playerAgentList[i];
						break;
					}
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 1");
		}

		if (myAgent == null)
		{
			myAgent = npcAgent;
		}

		try
		{
			// The ghost flag is always restored, even for a new character under the challenge.
			myAgent.ghost = ghost[playerNum];

			if (gc.challenges.Contains("NewCharacterEveryLevel") == false || (myAgent.isPlayer == 0 && myAgent.playerColor == 0))
			{
				myAgent.zombified = zombified[playerNum];
				myAgent.loud = loud[playerNum];
				myAgent.shapeShifter = shapeShifter[playerNum];
				myAgent.inhuman = inhuman[playerNum];
				myAgent.enforcer = enforcer[playerNum];
				myAgent.shirtless = shirtless[playerNum];
				myAgent.pantsless = pantsless[playerNum];
				myAgent.timeSinceLastTookDrugs = timeSinceLastTookDrugs[playerNum];
				try
				{
					myAgent.upperCrusty = upperCrusty[playerNum];
				}
				catch { }
			}
			else
			{
				// A new character takes the stored value only when it has an UpperCrusty trait
				// that was gained during play.
				try
				{
					bool foundTrait = false;

					for (int i = 0; i < myAgent.statusEffects.TraitList.Count; i++)
					{
						Trait curTrait = myAgent.statusEffects.TraitList[i];

						if (curTrait.traitName == "UpperCrusty" && curTrait.addedInGame)
						{
							foundTrait = true;
						}
					}

					if (foundTrait)
					{
						myAgent.upperCrusty = upperCrusty[playerNum];
					}
				}
				catch { }
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 2");
		}

		try
		{
			myAgent.confused = confused[playerNum];
			myAgent.enslavedByPlayer = enslavedByPlayer[playerNum];
			myAgent.mutinous = mutinous[playerNum];
			myAgent.hardToSeeFromDistance = hardToSeeFromDistance[playerNum];
			myAgent.scary = scary[playerNum];
			myAgent.feelingLucky = feelingLucky[playerNum];
			myAgent.feelingUnlucky = feelingUnlucky[playerNum];
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 3");
		}

		try
		{
			// Only the server spawns the danger for an agent with this trait.
			if (myAgent.statusEffects.hasTrait("EveryoneHatesZombie") && gc.serverPlayer)
			{
				gc.spawnerMain.SpawnDanger(myAgent, "MajorMinor", "Huge");
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 4");
		}

		try
		{
			// The ghost respawn is deferred until the level has finished loading.
			if (myAgent.ghost)
			{
				StartCoroutine(RespawnAsGhostWhenPossible(myAgent));
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 5");
		}

		try
		{
			// The sprite is scaled to about two-thirds in x and y; z keeps its current value.
			if (myAgent.statusEffects.hasTrait("Diminutive"))
			{
				myAgent.agentSpriteTransform.localScale = new Vector3(0.666666f, 0.666666f, myAgent.agentSpriteTransform.localScale.z);
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 6");
		}

		try
		{
			if (myAgent.isPlayer > 0 || myAgent.playerColor != 0)
			{
				if (myAgent.localPlayer)
				{
					foreach(Trait curTrait in myAgent.statusEffects.TraitList)
					{
						// Display pieces are added only for the local player, and only for items
						// not already shown. Traits are shown only if gained in play and not also
						// active as a status effect, and the Ghost effect is never shown.
						if (!myAgent.statusEffects.hasStatusEffect(curTrait.traitName) && curTrait.addedInGame && !myAgent.statusEffects.myStatusEffectDisplay.HasPiece(curTrait.traitName))
						{
							myAgent.statusEffects.myTraitDisplay.AddDisplayPiece(null, curTrait);
						}
					}
					foreach(StatusEffect curStatusEffect in myAgent.statusEffects.StatusEffectList)
					{
						if (curStatusEffect.statusEffectName != "Ghost")
						{
							if (!myAgent.statusEffects.myStatusEffectDisplay.HasPiece(curStatusEffect.statusEffectName))
							{
								myAgent.statusEffects.myStatusEffectDisplay.AddDisplayPiece(curStatusEffect, null);
							}
						}
					}
					myAgent.statusEffects.myStatusEffectDisplay.RefreshStatusEffectText();
					myAgent.statusEffects.myTraitDisplay.RefreshStatusEffectText();
				}

				// Debt gets one stage worse each time a player is restored: InDebt becomes
				// InDebt2, and InDebt2 becomes InDebt3. InDebt3 stays as it is.
				if (myAgent.statusEffects.hasStatusEffect("InDebt"))
				{
					myAgent.statusEffects.RemoveStatusEffect("InDebt");
					myAgent.statusEffects.AddStatusEffect("InDebt2");
				}
				else if (myAgent.statusEffects.hasStatusEffect("InDebt2"))
				{
					myAgent.statusEffects.RemoveStatusEffect("InDebt2");
					myAgent.statusEffects.AddStatusEffect("InDebt3");
				}
			}
		}
		catch
		{
			Debug.LogError("FAILED RETRIEVESTATUSEFFECTS 7");
		}

		Debug.Log("RetrievedAllData: " + myAgent + " - " + myAgent.playerUniqueID);

		// This flag is set even if some steps above failed and only logged an error.
		myAgent.retrievedAllData = true;

		// On a client restoring its own first player, the saved client data loads after everything
		// else. The restoring flag is cleared, so it happens once.
		if (gc.clientRestoringCharacter && myAgent.isPlayer == 1 && myAgent.localPlayer && gc.serverPlayer == false)
		{
			myAgent.objectMult.LoadSavedClient();
			gc.clientRestoringCharacter = false;
		}
	}

	IEnumerator RespawnAsGhostWhenPossible(Agent myAgent)
	{
		while (myAgent.gc.loadComplete == false)
		{
			yield return null;
		}

		myAgent.statusEffects.RespawnAsGhost(true, true);
	}

	public void FinalRetrieve()
	{
	}

	/// <summary>
	/// Zeroes debt and investment in all 30 slots. Each slot is wrapped in its own try, so a
	/// failure only skips that slot.
	/// </summary>
	public void ClearDebtAndInvestments()
	{
		for (int i = 0; i < 30; i++)
		{
			try
			{
				debtAmount[i] = 0;
				investment[i] = 0;
			}
			catch { }
		}
	}

	/// <summary>
	/// Resets every slot that has EndStats, then the run-wide lists, continues, theme and stock
	/// prices. It also resets the game controller's level theme and type. After this,
	/// ClearDataIndividual has reset each player's totals and names.
	/// </summary>
	public void ClearData()
	{
		Debug.Log("CLEAR DATA");

		GameController gc = GameController.gameController;

		for (int i = 0; i < 30; i++)
		{
			if (endStats[i] != null)
			{
				ClearDataIndividual(i);
			}
		}

		// Clear other stuff
		for (int i = 0; i < 4; i++)
		{
			fourPlayerActive[i] = false;
		}
		syringesIdentified.Clear();
		syringeReferences.Clear();
		syringeColorsAvailable.Clear();
		questItemsGiven.Clear();
		availableAgentsNewCharacterEveryLevel.Clear();
		continues = 3;

		levelTheme = -1;
		stockPrice = 1f;
		currentStockPrice = 1f;
		gc.levelTheme = 0;
		gc.levelType = "Normal";

		gameCode = string.Empty;
	}

	/// <summary>
	/// Zeroes one slot's run totals, skill and quest data and names, then clears the rest through
	/// ClearNormalData. The slot must have EndStats, or the first line fails.
	/// </summary>
	public void ClearDataIndividual(int i)
	{
		endStats[i].killed = 0;
		endStats[i].knockedOut = 0;
		endStats[i].indirectlyKilled = 0;
		endStats[i].innocentsKilled = 0;
		endStats[i].angered = 0;
		endStats[i].damageTaken = 0;
		endStats[i].timeTaken = 0;
		endStats[i].destruction = 0;
		endStats[i].stoleItems = 0;
		endStats[i].treasuresFound = 0;
		endStats[i].moneyFound = 0;
		endStats[i].moneySpent = 0;
		endStats[i].itemsUsed = 0;
		endStats[i].gunsUsed = false;
		endStats[i].meleeUsed = false;
		skillLevel[i] = 1;
		skillPoints[i] = 0;
		drankAlcoholicBeverages[i] = 0;
		usedOnlyFists[i] = 0;
		// These counters are run-wide, not per slot, so they are zeroed again for each slot
		// cleared.
		gangbangersKilled = 0;
		gravestonesDestroyed = 0;

		critChance[i] = 0;
		debtAmount[i] = 0;
		try
		{
			investment[i] = 0;//total clear
		}
		catch { }
		levelsGained[i] = 0;
		deathMethod[i] = string.Empty;
		deathMethodItem[i] = string.Empty;
		deathMethodObject[i] = string.Empty;
		deathKiller[i] = string.Empty;
		agentOriginalName[i] = string.Empty;
		previousAgentName[i] = string.Empty;
		agentName[i] = string.Empty;

		ClearNormalData(i);
	}

	/// <summary>
	/// Frees follower slots only, from 6 to 29, and only those marked filled. Setting EndStats to
	/// null makes ClearData skip them afterward.
	/// </summary>
	public void ClearNPCData()
	{
		for (int i = 6; i < 30; i++)
		{
			if (filled[i])
			{
				filled[i] = false;
				agentName[i] = string.Empty;
				agentOriginalName[i] = string.Empty;
				gender[i] = string.Empty;
				firstName[i] = string.Empty;
				lastName[i] = string.Empty;

				ClearNormalData(i);

				endStats[i] = null;
			}
		}
	}

	/// <summary>
	/// Resets the per-agent fields shared by player and follower slots and marks the slot unused.
	/// </summary>
	public void ClearNormalData(int i)
	{
		filled[i] = false;
		health[i] = 0f;
		healthMax[i] = 0f;
		ghost[i] = false;
		zombified[i] = false;
		loud[i] = false;
		shapeShifter[i] = false;
		inhuman[i] = false;
		enforcer[i] = false;
		shirtless[i] = false;
		pantsless[i] = false;
		scary[i] = false;
		feelingLucky[i] = false;
		feelingUnlucky[i] = false;
		confused[i] = false;
		upperCrusty[i] = false;
		enslavedByPlayer[i] = false;
		mutinous[i] = false;
		// The default here is 1, not 0, unlike the other numeric fields.
		hardToSeeFromDistance[i] = 1f;
		timeSinceLastTookDrugs[i] = 0f;
		enduranceStatDefault[i] = 0;
		enduranceStatMod[i] = 0;
		speedMax[i] = 0;
		speedStatDefault[i] = 0;
		speedStatMod[i] = 0;
		strength[i] = 0;
		strengthMax[i] = 0;
		strengthStatDefault[i] = 0;
		strengthStatMod[i] = 0;
		accuracyStatDefault[i] = 0;
		accuracyStatMod[i] = 0;
		critChance[i] = 0;
		employerNum[i] = 0;
		debtAmount[i] = 0;
		levelsGained[i] = 0;
		deathMethod[i] = string.Empty;
		deathMethodItem[i] = string.Empty;
		deathMethodObject[i] = string.Empty;
		deathKiller[i] = string.Empty;
		agentOriginalName[i] = string.Empty;
		previousAgentName[i] = string.Empty;

		if (i > 0)
		{
			try
			{
				bigQuest[i - 1] = string.Empty;
				bigQuestStatusGame[i - 1] = string.Empty;
				bigQuestStatusTheme[i - 1] = string.Empty;
				bigQuestCountGame[i - 1] = 0;
				bigQuestCountTheme[i - 1] = 0;
			}
			catch
			{
				Debug.LogError("Error Clearing BigQuests");
			}

			try
			{
				debtAmount[i - 1] = 0;
			}
			catch {}
		}

		modMeleeSkill[i] = 0;
		modGunSkill[i] = 0;
		modToughness[i] = 0;
		modVigilant[i] = 0;

		// The stored lists are emptied in place rather than replaced. The equipment and custom
		// data references are dropped.
		if (statusEffectList[i] != null)
		{
			statusEffectList[i].Clear();
		}
		if (traitList[i] != null)
		{
			traitList[i].Clear();
		}

		if (invItemList[i] != null)
		{
			invItemList[i].Clear();
		}
		equippedWeapon[i] = null;
		equippedSpecialAbility[i] = null;
		equippedArmor[i] = null;
		equippedArmorHead[i] = null;
		defaultArmorHead[i] = null;

		bodyColor[i] = Color.white;
		legsColor[i] = Color.white;
		eyesColor[i] = Color.white;
		bodyType[i] = string.Empty;
		bodyColorName[i] = string.Empty;
		legsColorName[i] = string.Empty;
		
		cantShowHairUnderHeadPiece[i] = false;

		customCharacterData[i] = null;
	}
}
