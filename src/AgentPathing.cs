/// <summary>
/// The values of Agent.pathing: off (0), on (1), and nowhere (2) when no path to the destination
/// could be found.
/// </summary>
public static class AgentPathing
{
	public const int off = 0;
	public const int on = 1;
	public const int nowhere = 2;
}
