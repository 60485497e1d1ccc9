using System;
using System.Collections.Generic;

/// <summary>
/// One unlockable thing (item, trait, ability, agent, floor, challenge, big quest, loadout,
/// achievement...) with its state and prices. Saved in UnlockSaveData through BinaryFormatter, so
/// an Unlock read from an older save may lack lists added since (the callers check
/// recommendations for null). The static counts are per-type totals that Unlocks recounts when it
/// sorts the unlocks into the session's lists. The unlock menus sort them by the name shown;
/// character creation, unless set to sort by name, by the points they cost there (cost3).
/// </summary>
[Serializable]
public class Unlock : IComparable<Unlock>
{
	public static int extraCount;
	public static int homeBaseCount;
	public static int agentCount;
	public static int bigQuestCount;
	public static int challengeCount;
	public static int floorCount;
	public static int traitCount;
	public static int traitCountCharacterCreation;
	public static int abilityCount;
	public static int itemCount;
	public static int itemCountFree;
	public static int itemCountCharacterCreation;
	public static int loadoutCount;
	public static int achievementCount;

	public string unlockName;
	public string unlockType;

	/// <summary>
	/// The NameDB table that holds the display name (key unlockName, or unlockName + "Name" for
	/// floors) and the one that holds the description, following unlockType.
	/// </summary>
	public string unlockNameType;
	public string unlockDescriptionType;

	public bool unlocked;
	public bool nowAvailable;
	public bool notActive;
	public bool onlyInCharacterCreation;
	public bool freeItem;
	public bool notOnClient;

	/// <summary>
	/// cost is the price in nuggets to unlock; cost2 the price of a loadout; cost3 the points it
	/// takes in character creation.
	/// </summary>
	public int cost;
	public int cost2;
	public int cost3;

	public List<string> prerequisites = new List<string>();
	public List<string> cancellations = new List<string>();
	public List<string> recommendations = new List<string>();

	public int progressCount;
	public List<string> progressList = new List<string>();

	public Unlock(string myName, string myType, bool isUnlocked) : this(myName, myType, isUnlocked, 0, 0, 0)
	{
	}

	public Unlock(string myName, string myType, bool isUnlocked, int myCost, int myCost2, int myCost3)
	{
		unlockName = myName;
		unlockType = myType;
		unlocked = isUnlocked;
		cost = myCost;
		cost2 = myCost2;
		cost3 = myCost3;

		switch (unlockType)
		{
			case "Item":
			case "Ability":
			case "Loadout":
				unlockNameType = "Item";
				unlockDescriptionType = "Description";
				break;
			case "Trait":
				unlockNameType = "StatusEffect";
				unlockDescriptionType = "Description";
				break;
			case "Agent":
				unlockNameType = "Agent";
				unlockDescriptionType = "Description";
				break;
			case "Floor":
				unlockNameType = "Interface";
				unlockDescriptionType = "Interface";
				break;
			default:
				unlockNameType = "Unlock";
				unlockDescriptionType = "Unlock";
				break;
		}
	}

	public int CompareTo(Unlock other)
	{
		GameController gc = GameController.gameController;
		if (gc.mainGUI.openedCharacterCreation && !gc.mainGUI.characterCreationScript.sortByName && cost3 != other.cost3)
		{
			return cost3.CompareTo(other.cost3);
		}
		return string.Compare(gc.nameDB.GetName(unlockName, unlockNameType), gc.nameDB.GetName(other.unlockName, other.unlockNameType), StringComparison.CurrentCulture);
	}
}
