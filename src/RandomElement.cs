/// <summary>
/// One entry of a RandomList: the name a pick answers with and its weight, the chance given to
/// CreateRandomElement (an entry is picked with odds in proportion to it).
/// </summary>
public class RandomElement
{
	public string rName;
	public int rChance;
}
