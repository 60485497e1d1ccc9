using UnityEngine;

/// <summary>
/// Swims from spot to spot in the agent's own pool (the wander picker keeps a swimmer in its
/// water), resting a moment between.
/// </summary>
[System.Serializable]
public class GoalSwim : Goal
{
	public GoalSwim()
	{
		goalName = "Swim";
		goalCode = goalType.Swim;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		// The swim rule of SetTraversable lets the agent path through water.
		agent.SetTraversable("Normal");
		AddSwimLeg();
	}

	void AddSwimLeg()
	{
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = gc.tileInfo.FindWanderLocation(agent, false);
		brain.AddSubgoal(this, gPathTo);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(0.5f, 2f);
		brain.AddSubgoal(this, gPause);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0)
		{
			AddSwimLeg();
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
