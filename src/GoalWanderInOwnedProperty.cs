using UnityEngine;

/// <summary>
/// Wanders around the agent's starting position, also onto ground its owner holds (its home or
/// shop), pausing between walks.
/// </summary>
[System.Serializable]
public class GoalWanderInOwnedProperty : Goal
{
	public GoalWanderInOwnedProperty()
	{
		goalName = "WanderInOwnedProperty";
		goalCode = goalType.WanderInOwnedProperty;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		AddWanderLeg();
	}

	void AddWanderLeg()
	{
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = gc.tileInfo.FindWanderLocation(agent, true);
		brain.AddSubgoal(this, gPathTo);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(1f, 3f);
		brain.AddSubgoal(this, gPause);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0)
		{
			AddWanderLeg();
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
