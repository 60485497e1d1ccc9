using UnityEngine;

/// <summary>
/// Turns the agent to face playfieldObject, then completes.
/// </summary>
[System.Serializable]
public class GoalRotateToObject : Goal
{
	public PlayfieldObject playfieldObject;

	public GoalRotateToObject()
	{
		goalName = "RotateToObject";
	}

	public override void Activate()
	{
		base.Activate();
	}

	public override void Process()
	{
		base.Process();
		agent.movement.RotateToObject(playfieldObject);
		SetGoalState("Completed");
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
