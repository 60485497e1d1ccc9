using UnityEngine;

/// <summary>
/// Skates from spot to spot on the ice near the agent's starting position (the wander picker keeps
/// an ice skater on ice), without stopping between.
/// </summary>
[System.Serializable]
public class GoalIceSkate : Goal
{
	public GoalIceSkate()
	{
		goalName = "IceSkate";
		goalCode = goalType.IceSkate;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		AddSkateLeg();
	}

	void AddSkateLeg()
	{
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = gc.tileInfo.FindWanderLocation(agent, false);
		brain.AddSubgoal(this, gPathTo);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0)
		{
			AddSkateLeg();
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
