using UnityEngine;

/// <summary>
/// Stands still. As a subgoal it holds the agent at its post after the path there (it never
/// completes, so the parent goal keeps the agent in place until it is replaced).
/// </summary>
[System.Serializable]
public class GoalIdle : Goal
{
	public GoalIdle()
	{
		goalName = "Idle";
		goalCode = goalType.Idle;
	}

	public override void Activate()
	{
		base.Activate();
		agent.pathing = AgentPathing.off;
		agent.movement.PathStop();
	}

	public override void Process()
	{
		base.Process();
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
