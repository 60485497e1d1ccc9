using UnityEngine;

/// <summary>
/// Returns the agent to its seat (its starting position) and sits it there through GoalSitReal.
/// </summary>
[System.Serializable]
public class GoalSit : Goal
{
	public GoalSit()
	{
		goalName = "Sit";
		goalCode = goalType.Sit;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		if (agent.runBackToPosition || agent.goBackToPosition)
		{
			agent.SetTraversable("IgnoreFireSpewer");
		}
		else
		{
			agent.SetTraversable("Normal");
		}
		if (Vector2.Distance(agent.tr.position, agent.startingPosition) > 0.2f)
		{
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = agent.startingPosition;
			brain.AddSubgoal(this, gPathTo);
		}
		GoalSitReal gSitReal = new GoalSitReal();
		brain.AddSubgoal(this, gSitReal);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (agent.pathing == AgentPathing.off && Vector2.Distance(agent.tr.position, agent.startingPosition) <= 0.72f)
		{
			agent.SetRunBackToPosition(false);
			agent.goBackToPosition = false;
		}
		// GoalSitReal completes when a lockdown ends; sitting starts over so the agent resettles.
		if (SubGoals.Count == 0)
		{
			SetGoalState("Completed");
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
