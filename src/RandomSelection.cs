using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted random tables by name. CreateRandomList makes a table, CreateRandomElement adds a
/// weighted entry to it, and RandomSelect picks one entry with odds in proportion to the weights.
/// An entry that names another table of the same category is resolved by picking again from that
/// table, so upper tables ("ItemTier1", "MoneyTier") pick among lower ones.
/// randomListTable holds the tables by name and category; randomListTableStatic holds them by
/// name alone, for callers that only read which names a table holds.
/// </summary>
public class RandomSelection : MonoBehaviour
{
	public GameController gc;

	public Dictionary<string, RandomList> randomListTable = new Dictionary<string, RandomList>();
	public Dictionary<string, RandomList> randomListTableStatic = new Dictionary<string, RandomList>();

	// Shared weights of the three tiers in the upper item tables: tier 1 is common, tier 3 rare.
	public int tier1Standard = 10;
	public int tier2Standard = 4;
	public int tier3Standard = 1;

	public bool loadedRandomness;
	public bool loadedRandomnessEarly;
	public bool setupRandomness;

	// Deepest chain of tables one pick may follow before the name is taken as it is.
	private const int maxDepth = 10;

	public RandomList CreateRandomList(string listName, string listCategory, string listType)
	{
		RandomList myList = new RandomList();
		myList.rName = listName;
		myList.rCategory = listCategory;
		myList.rType = listType;
		randomListTable[TableKey(listName, listCategory)] = myList;
		randomListTableStatic[listName] = myList;
		return myList;
	}

	public RandomElement CreateRandomElement(RandomList myList, string elementName, int elementChance)
	{
		RandomElement element = new RandomElement();
		element.rName = elementName;
		element.rChance = elementChance;
		myList.elementList.Add(element);
		return element;
	}

	/// <summary>
	/// Throws KeyNotFoundException when no table of that name and category exists; callers that
	/// pass names that may not be tables catch it and use the name itself.
	/// </summary>
	public string RandomSelect(string listName, string listCategory)
	{
		if (!setupRandomness)
		{
			SetupRandomness();
		}
		RandomList myList = randomListTable[TableKey(listName, listCategory)];
		string pick = PickFrom(myList);
		int depth = 0;
		RandomList nextList;
		while (depth < maxDepth && pick != listName && randomListTable.TryGetValue(TableKey(pick, listCategory), out nextList))
		{
			listName = pick;
			pick = PickFrom(nextList);
			depth++;
		}
		return pick;
	}

	private string PickFrom(RandomList myList)
	{
		int total = 0;
		for (int i = 0; i < myList.elementList.Count; i++)
		{
			if (myList.elementList[i].rChance > 0)
			{
				total += myList.elementList[i].rChance;
			}
		}
		if (total <= 0)
		{
			throw new KeyNotFoundException("Random list " + myList.rName + " (" + myList.rCategory + ") has nothing to pick");
		}
		int roll = Random.Range(0, total);
		for (int i = 0; i < myList.elementList.Count; i++)
		{
			RandomElement element = myList.elementList[i];
			if (element.rChance <= 0)
			{
				continue;
			}
			if (roll < element.rChance)
			{
				return element.rName;
			}
			roll -= element.rChance;
		}
		return myList.elementList[myList.elementList.Count - 1].rName;
	}

	private static string TableKey(string listName, string listCategory)
	{
		return listCategory + "/" + listName;
	}

	/// <summary>
	/// Builds every table once per level: the item tables of RandomItems and the level tables
	/// below. LoadLevel calls it when it starts a level; the flags then tell the waiting menus.
	/// </summary>
	public void SetupRandomness()
	{
		gc = GameController.gameController;
		setupRandomness = true;
		loadedRandomnessEarly = true;
		new RandomItems().fillItems();
		AddTileTables();
		AddOtherTables();
		AddHairTables();
		AddScenarioTables();
		AddAgentTables();
		AddWeaponTables();
		loadedRandomness = true;
	}

	private RandomList List(string listName, string listCategory, string listType, params object[] nameWeightPairs)
	{
		RandomList myList = CreateRandomList(listName, listCategory, listType);
		for (int i = 0; i + 1 < nameWeightPairs.Length; i += 2)
		{
			CreateRandomElement(myList, (string)nameWeightPairs[i], (int)nameWeightPairs[i + 1]);
		}
		return myList;
	}

	// Variant offsets added to the plain tile of a material: most tiles use the plain piece, a few
	// use one of its worn or cracked variants further along the sheet row.
	private void AddTileTables()
	{
		List("WallTiles", "RandomFloorsWalls", "Tile", "0", 20, "16", 2, "17", 1);
		List("FloorTiles", "RandomFloorsWalls", "Tile", "0", 20, "16", 2, "17", 2, "18", 1);
		List("HoleTiles", "RandomFloorsWalls", "Tile", "0", 10, "16", 1, "17", 1);
		List("WaterTiles", "RandomFloorsWalls", "Tile", "0", 12, "16", 2, "17", 1);
		List("IceTiles", "RandomFloorsWalls", "Tile", "0", 12, "16", 1);
		List("FloorTilesIndustrial", "RandomFloorsWalls", "Tile", "0", 10, "1", 2, "2", 2, "3", 1);
		List("FloorTilesWealthy", "RandomFloorsWalls", "Tile", "0", 10, "1", 3, "2", 1);
	}

	// Numbers and yes/no rolls read with int.Parse or compared by callers. For the item chances, 0
	// means the extra item is given.
	private void AddOtherTables()
	{
		List("AgentSecondItemChance", "Others", "Number", "0", 1, "1", 2);
		List("AgentSecondItemChanceLower", "Others", "Number", "0", 1, "1", 5);
		List("AgentThirdItemChance", "Others", "Number", "0", 1, "1", 4);
		List("ObjectSecondItemChance", "Others", "Number", "0", 1, "1", 2);
		List("ObjectThirdItemChance", "Others", "Number", "0", 1, "1", 5);
		// Uses left on an NPC's melee weapon, out of the 200 a new one has.
		List("AgentMeleeDurability", "Others", "Number", "50", 2, "100", 3, "150", 2, "200", 1);
		// Tenths of a full clip that an NPC's gun starts with.
		List("AgentProjectileBullets", "Others", "Number", "3", 2, "5", 3, "7", 2, "10", 1);

		// Traps and security that only sometimes appear, more often at higher difficulty.
		string[] specialObjects = new string[] { "SwitchFloor", "FireSpewer", "Turret", "LaserEmitter", "SecurityCam" };
		for (int difficulty = 0; difficulty <= 5; difficulty++)
		{
			int yes = 1 + difficulty;
			foreach (string objectName in specialObjects)
			{
				List(objectName + "SpawnChance" + difficulty, "Others", "YesNo", "Yes", yes, "No", 6 - difficulty / 2);
			}
			List("DoorIsHard" + difficulty, "Others", "YesNo", "Yes", difficulty, "No", 8 - difficulty);
		}
	}

	private void AddHairTables()
	{
		List("ShortStyles", "HairTypes", "Hair", "Normal", 4, "NormalHigh", 3, "Military", 3, "SpikyShort", 3, "Balding", 2, "Bald", 2, "Cutoff", 2, "Wave", 2, "Suave", 2, "PuffyShort", 2, "Sidewinder", 1, "Curtains", 1);
		List("LongStyles", "HairTypes", "Hair", "BangsLong", 2, "BangsMedium", 2, "FlatLong", 2, "MessyLong", 2, "PuffyLong", 2, "Ponytail", 2, "Leia", 1, "Afro", 2, "Pompadour", 1, "Mohawk", 1, "Spiky", 1);
		List("AllStyles", "HairTypes", "Hair", "ShortStyles", 3, "LongStyles", 2);
		List("NormalColors", "HairTypes", "Color", "Brown", 5, "Black", 5, "Blonde", 3, "Orange", 2, "Grey", 2, "Red", 1);
		List("NormalColorsNoGrey", "HairTypes", "Color", "Brown", 5, "Black", 5, "Blonde", 3, "Orange", 2, "Red", 1);
		List("WildColors", "HairTypes", "Color", "Green", 1, "Purple", 1, "Pink", 1, "Blue", 1, "White", 1);
		List("SkinColors", "HairTypes", "Color", "SuperPaleSkin", 1, "PaleSkin", 3, "WhiteSkin", 3, "PinkSkin", 2, "GoldSkin", 2, "MixedSkin", 2, "LightBlackSkin", 2, "BlackSkin", 2);
		List("FacialHairTypes", "HairTypes", "Hair", "None", 12, "Mustache", 2, "MustacheCircus", 1, "MustacheRedneck", 1, "Beard", 2);
		// Head coverings that take the place of hair.
		List("NotHairStyles", "HairTypes", "Hair", "SlavemasterMask", 1, "AssassinMask", 1, "Hoodie", 1, "GorillaHead", 1, "RobotHead", 1, "CopBotHead", 1, "ButlerBotHead", 1, "WerewolfHead", 1, "AlienHead", 1);
		// Styles too big to draw in full under a head piece.
		List("CantShowUnderHeadPiece", "HairTypes", "Hair", "Afro", 1, "Mohawk", 1, "Pompadour", 1, "PuffyLong", 1, "Leia", 1, "Spiky", 1, "MessyLong", 1);
	}

	private void AddScenarioTables()
	{
		// Chunk difficulty by level difficulty (0 to 10): easy chunks early, harder ones later.
		for (int level = 0; level <= 10; level++)
		{
			int d1 = Mathf.Max(0, 10 - level * 2);
			int d2 = Mathf.Max(1, 6 - Mathf.Abs(level - 3));
			int d3 = Mathf.Max(0, level - 2);
			int d4 = Mathf.Max(0, level - 5);
			int d5 = Mathf.Max(0, level - 7);
			List("ScenarioDifficultyLevel" + level, "Scenarios", "Difficulty",
				"ScenarioDifficulty1", d1, "ScenarioDifficulty2", d2, "ScenarioDifficulty3", d3, "ScenarioDifficulty4", d4, "ScenarioDifficulty5", d5);
			// Chunks that give a quest lean one step harder for each quest level.
			for (int quest = 1; quest <= 3; quest++)
			{
				List("ScenarioDifficultyLevel" + level + "Quest_" + quest, "Scenarios", "Difficulty",
					"ScenarioDifficulty1", Mathf.Max(0, d1 - quest * 2), "ScenarioDifficulty2", d2, "ScenarioDifficulty3", d3 + quest, "ScenarioDifficulty4", d4 + quest / 2, "ScenarioDifficulty5", d5);
			}
		}
		List("LevelFeelings", "Scenarios", "Feeling", "HarmAtIntervals", 2, "FindBombs", 2, "Lockdown", 2, "Ooze", 2, "WarZone", 2, "Riot", 2, "Killer", 2, "DropBombs", 2, "Zombies", 1, "StatusEffectChange", 2, "Mines", 2, "Bounty", 2, "PlanetOfApes", 1);
		List("FumigatingHideout", "Scenarios", "YesNo", "Yes", 1, "No", 2);
	}

	// Who lives where: the agent groups that chunk spawners name, by part of town.
	private void AddAgentTables()
	{
		object[] slums = new object[] { "Hobo", 4, "Gangbanger", 3, "GangbangerB", 3, "Slave", 1, "Thief", 2, "DrugDealer", 1, "Worker", 2, "Prostitute", 1, "Musician", 1, "Cop", 1, "OfficeDrone", 1 };
		object[] downtown = new object[] { "OfficeDrone", 4, "Businessman", 2, "Worker", 2, "Hobo", 1, "Thief", 1, "Cop", 2, "Hacker", 1, "Doctor", 1, "Scientist", 1, "Reporter", 1, "Lawyer", 1 };
		object[] uptown = new object[] { "UpperCruster", 5, "Businessman", 2, "Celebrity", 1, "Athlete", 1, "Politician", 1, "Lawyer", 1, "Judge", 1, "Actor", 1, "Cop2", 1 };
		List("SlumsAgent", "Agents", "Agent", slums);
		List("DowntownAgent", "Agents", "Agent", downtown);
		List("SlumsAgent", "Basic", "Agent", slums);
		List("DowntownAgent", "Basic", "Agent", downtown);
		// Registered last, so the by-name table lists the uptown folk (made UpperCrusty on high floors).
		List("UptownAgent", "Agents", "Agent", uptown);
		List("UptownAgent", "Basic", "Agent", uptown);
		List("Hooligans", "Basic", "Agent", "Gangbanger", 3, "GangbangerB", 3, "Thief", 1);
		List("HideoutAgent", "Basic", "Agent", "Gangbanger", 3, "GangbangerB", 2, "Mafia", 1, "Thief", 1);
		List("HideoutAgentIndustrial", "Basic", "Agent", "Worker", 2, "Gangbanger", 2, "Slavemaster", 1);
		List("Guards", "Basic", "Agent", "Guard", 4, "Soldier", 1);
		List("Police", "Basic", "Agent", "Cop", 4, "CopBot", 1);
		List("Shopkeepers", "Basic", "Agent", "Shopkeeper", 3, "Clerk", 2, "Bartender", 1);

		// Objects, lights and floors that chunk spawners pick among.
		List("ChestGood", "Basic", "Object", "ChestBasic", 3, "Safe", 1);
		List("ImportantObject", "Basic", "Object", "ChestBasic", 2, "Safe", 1, "Computer", 1, "Television", 1);
		List("ImportantObjectNoChests", "Basic", "Object", "Computer", 2, "Television", 1, "Crate", 1, "Boombox", 1);
		List("StreetObject", "Basic", "Object", "TrashCan", 4, "FireHydrant", 2, "Bush", 3, "Lamp", 2);
		List("ShadyInteriorLight", "Basic", "Light", "DefaultLight", 3, "PurpleLight", 2, "RedLight", 1);
		List("ShadyInteriorLightLevel3", "Basic", "Light", "GreenLight", 3, "RedLight", 1);
		List("RandomRug", "Basic", "Floor", "PurpleRug", 1, "BlueRug", 1, "DarkBlueRug", 1, "GreenRug", 1, "RedRug", 1);
	}

	// What each kind of NPC carries, by chunk difficulty 1 to 5. At difficulty 1 the first (weaker)
	// weapons are most likely; each step up moves weight to the later (stronger) ones.
	private void AddWeaponTables()
	{
		Dictionary<string, string[]> weapons = new Dictionary<string, string[]>();
		weapons["Actor"] = new string[] { "Empty", "Fist", "Knife" };
		weapons["Alien"] = new string[] { "Fist", "Taser", "ResearchGun" };
		weapons["Artist"] = new string[] { "Empty", "Fist", "Knife" };
		weapons["Assassin"] = new string[] { "Knife", "Sword", "Pistol", "SniperRifle" };
		weapons["Athlete"] = new string[] { "Fist", "BaseballBat" };
		weapons["Bartender"] = new string[] { "Fist", "BaseballBat", "Shotgun" };
		weapons["Bouncer"] = new string[] { "Fist", "BaseballBat", "Crowbar" };
		weapons["Businessman"] = new string[] { "Empty", "Fist", "Pistol" };
		weapons["ButlerBot"] = new string[] { "Fist", "Taser" };
		weapons["Cannibal"] = new string[] { "Fist", "Knife", "Axe" };
		weapons["Caveman"] = new string[] { "Fist", "Rock", "Axe" };
		weapons["Celebrity"] = new string[] { "Empty", "Fist" };
		weapons["Clerk"] = new string[] { "Fist", "PoliceBaton", "Pistol" };
		weapons["Comedian"] = new string[] { "Empty", "Fist" };
		weapons["Cop"] = new string[] { "PoliceBaton", "Pistol", "Shotgun" };
		weapons["Cop2"] = new string[] { "PoliceBaton", "Pistol", "MachineGun" };
		weapons["CopBot"] = new string[] { "Taser", "Pistol", "MachineGun" };
		weapons["Cultist"] = new string[] { "Fist", "Knife", "Sword" };
		weapons["Doctor"] = new string[] { "Empty", "Fist", "TranquilizerGun" };
		weapons["DrugDealer"] = new string[] { "Fist", "Knife", "Pistol" };
		weapons["Farmer"] = new string[] { "Fist", "Shovel", "Shotgun" };
		weapons["Firefighter"] = new string[] { "Axe", "FireExtinguisher" };
		weapons["Gangbanger"] = new string[] { "Fist", "Knife", "BaseballBat", "Pistol" };
		weapons["GangbangerB"] = new string[] { "Fist", "Knife", "Crowbar", "Pistol" };
		weapons["Ghost"] = new string[] { "Fist" };
		weapons["Gorilla"] = new string[] { "Fist" };
		weapons["Guard"] = new string[] { "PoliceBaton", "Pistol", "Shotgun", "MachineGun" };
		weapons["Hacker"] = new string[] { "Empty", "Fist", "Taser" };
		weapons["Hobo"] = new string[] { "Empty", "Fist", "Rock", "Knife" };
		weapons["Hologram"] = new string[] { "Fist" };
		weapons["Janitor"] = new string[] { "Fist", "Wrench" };
		weapons["Judge"] = new string[] { "Empty", "Fist" };
		weapons["Lawyer"] = new string[] { "Empty", "Fist" };
		weapons["Mafia"] = new string[] { "Knife", "BaseballBat", "Pistol", "MachineGun" };
		weapons["Magician"] = new string[] { "Empty", "Fist" };
		weapons["Mayor"] = new string[] { "Empty", "Fist" };
		weapons["Mortician"] = new string[] { "Fist", "Shovel" };
		weapons["Musician"] = new string[] { "Empty", "Fist" };
		weapons["ObjectAgent"] = new string[] { "Empty" };
		weapons["OfficeDrone"] = new string[] { "Empty", "Fist" };
		weapons["Pastor"] = new string[] { "Empty", "Fist" };
		weapons["Pimp"] = new string[] { "Fist", "Knife", "Pistol" };
		weapons["Politician"] = new string[] { "Empty", "Fist" };
		weapons["Prostitute"] = new string[] { "Empty", "Fist" };
		weapons["Reporter"] = new string[] { "Empty", "Fist" };
		weapons["ResistanceLeader"] = new string[] { "Pistol", "MachineGun" };
		weapons["Robot"] = new string[] { "Fist", "Taser" };
		weapons["Scientist"] = new string[] { "Empty", "Fist", "ResearchGun" };
		weapons["ShapeShifter"] = new string[] { "Fist" };
		weapons["Shopkeeper"] = new string[] { "Fist", "Shotgun" };
		weapons["Slave"] = new string[] { "Empty", "Fist" };
		weapons["Slavemaster"] = new string[] { "Fist", "Taser", "Pistol" };
		weapons["Soldier"] = new string[] { "Knife", "Pistol", "MachineGun", "RocketLauncher" };
		weapons["Thief"] = new string[] { "Fist", "Knife", "Crowbar" };
		weapons["UpperCruster"] = new string[] { "Empty", "Fist", "Pistol" };
		weapons["Vampire"] = new string[] { "Fist" };
		weapons["Werewolf"] = new string[] { "Fist" };
		weapons["WerewolfB"] = new string[] { "Fist" };
		weapons["Worker"] = new string[] { "Fist", "Wrench", "Shovel", "Sledgehammer" };
		weapons["Wrestler"] = new string[] { "Fist" };
		weapons["Zombie"] = new string[] { "Fist" };
		weapons["BountyHunter"] = new string[] { "Pistol", "Shotgun", "MachineGun", "SniperRifle" };

		foreach (KeyValuePair<string, string[]> pair in weapons)
		{
			string[] pool = pair.Value;
			for (int difficulty = 0; difficulty <= 5; difficulty++)
			{
				RandomList myList = CreateRandomList(pair.Key + "Weapon" + difficulty, "AgentWeapons", "Weapon");
				for (int i = 0; i < pool.Length; i++)
				{
					// Weight falls off for later weapons at low difficulty and rises at high.
					int weight = Mathf.Max(1, 4 + (difficulty - 1) * i - i * 2);
					CreateRandomElement(myList, pool[i], weight);
				}
			}
			// In a war zone everyone carries the strongest weapon of their set.
			List(pair.Key + "WeaponWarZone", "AgentWeapons", "Weapon", pool[pool.Length - 1], 1);
		}

		// Head pieces for soldiers and workers by difficulty ("Empty" is none): rarer early.
		for (int difficulty = 0; difficulty <= 5; difficulty++)
		{
			List("SoldierArmor" + difficulty, "AgentWeapons", "Armor", "Empty", Mathf.Max(0, 5 - difficulty), "SoldierHelmet", 1 + difficulty);
			List("WorkerArmor" + difficulty, "AgentWeapons", "Armor", "Empty", Mathf.Max(1, 5 - difficulty), "HardHat", 2);
		}
	}
}
