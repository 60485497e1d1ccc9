using UnityEngine;

/// <summary>
/// Keeps the agent at its post: walks back to its starting position when moved off it, then
/// stands there facing its starting angle.
/// </summary>
[System.Serializable]
public class GoalGuard : Goal
{
	public GoalGuard()
	{
		goalName = "Guard";
		goalCode = goalType.Guard;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		// An agent sent back after a fight or a noise may walk past fire spewers to get home.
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
		GoalIdle gIdle = new GoalIdle();
		brain.AddSubgoal(this, gIdle);
		agent.needsCurAngle = true;
		agent.curAngle = agent.tr.eulerAngles.z;
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (agent.pathing == AgentPathing.off)
		{
			// Back at the post: the agent may sleep until something happens, facing its post's
			// direction.
			agent.agentActive = false;
			if (agent.startingAngle != agent.curAngle)
			{
				agent.movement.RotateToAngleTransform(agent.startingAngle);
			}
			if (Vector2.Distance(agent.tr.position, agent.startingPosition) <= 0.72f)
			{
				agent.SetRunBackToPosition(false);
				agent.goBackToPosition = false;
			}
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.needsCurAngle = false;
	}
}
