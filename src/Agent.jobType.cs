global using jobType = Agent.jobType;

public partial class Agent
{
	/// <summary>
	/// The job a follower was given (jobCode, jobBigCode); None, the default, is no job. Named
	/// Agent.jobType in Agent and jobType elsewhere, hence the global alias above.
	/// </summary>
	public enum jobType
	{
		None,
		Attack,
		Follow,
		GoHere,
		HackSomething,
		LockpickDoor,
		Ruckus,
	}
}
