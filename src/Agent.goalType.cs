global using goalType = Agent.goalType;

public partial class Agent
{
	/// <summary>
	/// The kind of an agent's goal (mostRecentGoalCode, defaultGoalCode and the goals' goalCode).
	/// Named Agent.goalType in Agent and goalType elsewhere, hence the global alias above.
	/// </summary>
	public enum goalType
	{
		None,
		InitialGoal,
		Battle,
		Flee,
		FleeDanger,
		Tattle,
		Follow,
		Interact,
		WalkToExit,
		DoJob,
		NoiseReact,
		WaitForDangerEnd,
		Patrol,
		CuriousObject,
		Investigate,
		Wander,
		Sleep,
		DoNothing,
		RobotFollow,
		RobotClean,
		Idle,
		Cinematic,
		Guard,
		WanderInOwnedProperty,
		WanderFar,
		Dance,
		Joke,
		ListenToJokeNPC,
		Sit,
		Steal,
		IceSkate,
		Swim,
		Hide,
		FindFire,
		Bite,
		Cannibalize,
		GoGet,
	}
}
