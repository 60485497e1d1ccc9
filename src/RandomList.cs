using System.Collections.Generic;

/// <summary>
/// One weighted table of RandomSelection: the name it is kept under, its category and type as
/// given to CreateRandomList, and its entries in the order CreateRandomElement added them.
/// </summary>
public class RandomList
{
	public string rName;
	public string rCategory;
	public string rType;
	public List<RandomElement> elementList = new List<RandomElement>();
}
