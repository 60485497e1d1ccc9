/// <summary>
/// Seven relationship states; Neutral is 0, so an unset value reads Neutral.
/// </summary>
public enum relStatus
{
	Neutral,
	Aligned,
	Loyal,
	Friendly,
	Annoyed,
	Hostile,
	Submissive,
}
