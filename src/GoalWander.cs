using UnityEngine;

/// <summary>
/// Wanders around the agent's starting position: walks to a spot out of its view, pauses, and
/// picks the next.
/// </summary>
[System.Serializable]
public class GoalWander : Goal
{
	public GoalWander()
	{
		goalName = "Wander";
		goalCode = goalType.Wander;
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
		gPathTo.pathToPosition = gc.tileInfo.FindWanderLocation(agent, false);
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
