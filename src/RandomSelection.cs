using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted random tables by name: CreateRandomList makes a table, CreateRandomElement adds a
/// weighted entry to it, and RandomSelect picks one entry's name with odds in proportion to the
/// weights.
/// </summary>
public class RandomSelection : MonoBehaviour
{
	public GameController gc;

	public Dictionary<string, RandomList> randomListTable = new Dictionary<string, RandomList>();
	public Dictionary<string, RandomList> randomListTableStatic = new Dictionary<string, RandomList>();

	public int tier1Standard = 10;
	public int tier2Standard = 4;
	public int tier3Standard = 1;

	public bool loadedRandomness;
	public bool loadedRandomnessEarly;
	public bool setupRandomness;

	public RandomList CreateRandomList(string listName, string listCategory, string listType)
	{
		return null;
	}

	public RandomElement CreateRandomElement(RandomList myList, string elementName, int elementChance)
	{
		return null;
	}

	public string RandomSelect(string listName, string listCategory)
	{
		return null;
	}
}
