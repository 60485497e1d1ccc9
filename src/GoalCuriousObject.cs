using UnityEngine;

/// <summary>
/// Goes to look at an object the agent is curious about (its interest): walks to the object's
/// observe spot, faces it and looks for a while. The interest then drops to nothing and grows
/// back over time, so the agent moves on to other objects.
/// </summary>
[System.Serializable]
public class GoalCuriousObject : Goal
{
	public Interest interest;
	public PlayfieldObject playfieldObject;

	public GoalCuriousObject()
	{
		goalName = "CuriousObject";
		goalCode = goalType.CuriousObject;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		agent.interest = interest;
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = gc.tileInfo.FindCuriousObjectLocation(playfieldObject);
		brain.AddSubgoal(this, gPathTo);
		GoalRotateToObject gRotate = new GoalRotateToObject();
		gRotate.playfieldObject = playfieldObject;
		brain.AddSubgoal(this, gRotate);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(2f, 4f);
		brain.AddSubgoal(this, gPause);
	}

	public override void Process()
	{
		base.Process();
		if (playfieldObject == null)
		{
			FinishLooking();
			return;
		}
		brain.ProcessSubgoals(this);
		// An object that cannot be reached is given up like one that was looked at.
		if (goalStateCode == goalStatus.Failed || SubGoals.Count == 0)
		{
			FinishLooking();
		}
	}

	void FinishLooking()
	{
		brain.RemoveAllSubgoals(this);
		if (interest != null)
		{
			interest.interestValue = 0f;
		}
		if (agent.interest == interest)
		{
			agent.interest = null;
		}
		SetGoalState("Completed");
	}

	public override void Terminate()
	{
		base.Terminate();
		// agent.interest is kept when the look is cut short, so the agent comes back to it.
		brain.RemoveAllSubgoals(this);
	}
}
