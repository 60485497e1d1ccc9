/*
 * Turns the agent toward pos in a single Process call, then completes; Activate and Terminate add
 * nothing to the base goal.
 */
using UnityEngine;

/// <summary>
/// Turns the agent to face pos, then completes.
/// </summary>
[System.Serializable]
public class GoalRotateToPosition : Goal
{
	public Vector3 pos;

	public GoalRotateToPosition()
	{
		goalName = "RotateToPosition";
	}

	public override void Activate()
	{
		base.Activate();
	}

	public override void Process()
	{
		base.Process();
		// Only x and y are compared, so a pos on the agent's own spot skips the turn whatever its
		// z.
		if ((Vector2)pos != (Vector2)agent.tr.position)
		{
			agent.movement.RotateToPosition(pos);
		}
		SetGoalState("Completed");
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
