/// <summary>
/// A named want of an agent, made by Agent.AddDesire.
/// </summary>
[System.Serializable]
public class Desire
{
	public string desireName;
}
