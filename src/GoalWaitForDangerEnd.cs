using UnityEngine;

/// <summary>
/// Waits out a danger in the agent's home chunk (gas, fire indoors, bad music, flooding): steps
/// outside, away from it, and stands there until it is gone.
/// </summary>
[System.Serializable]
public class GoalWaitForDangerEnd : Goal
{
	public Danger danger;

	public GoalWaitForDangerEnd()
	{
		goalName = "WaitForDangerEnd";
		goalCode = goalType.WaitForDangerEnd;
	}

	bool DangerOver()
	{
		return danger == null || danger.destroying || danger.destroyingLate;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		if (!DangerOver())
		{
			Vector2 dangerSpot = danger.tr.position;
			// An outdoor spot 3 to 8 away from the danger; the picker hands back the danger's
			// own spot when it finds none, and then the agent waits where it is.
			Vector2 waitSpot = gc.tileInfo.FindLocationNearLocation(dangerSpot, agent, 3f, 8f, false, true);
			if (waitSpot != dangerSpot)
			{
				GoalPathTo gPathTo = new GoalPathTo();
				gPathTo.pathToPosition = waitSpot;
				brain.AddSubgoal(this, gPathTo);
			}
		}
		GoalIdle gIdle = new GoalIdle();
		brain.AddSubgoal(this, gIdle);
	}

	public override void Process()
	{
		base.Process();
		if (DangerOver())
		{
			SetGoalState("Completed");
			return;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (agent.pathing == AgentPathing.off && (Vector2)danger.tr.position != (Vector2)agent.tr.position)
		{
			agent.movement.RotateToPosition(danger.tr.position);
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
