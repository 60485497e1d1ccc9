/// <summary>
/// A relation as the number ObjectMultExtra.SetRelPlayer stores and ObjectMult.GetRelFromInt reads
/// back (0 Aligned, 1 Loyal, 2 Friendly, 3 Submissive, 4 Neutral, 5 Annoyed, 6 Hateful); the code
/// names only Neutral.
/// </summary>
public enum RelStates
{
	Neutral = 4,
}
