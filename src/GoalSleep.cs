/*
 * Sends the agent back to its starting position and sleeps it there. The path leg is queued only
 * when the agent is more than 0.2 away, and GoalSleepReal always follows it.
 */
using UnityEngine;

/// <summary>
/// Returns the agent to its bed (its starting position) and puts it to sleep there through
/// GoalSleepReal.
/// </summary>
[System.Serializable]
public class GoalSleep : Goal
{
	public GoalSleep()
	{
		goalName = "Sleep";
		goalCode = goalType.Sleep;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		// A return trip ordered through runBackToPosition or goBackToPosition paths with
		// IgnoreFireSpewer rather than Normal.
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
		GoalSleepReal gSleepReal = new GoalSleepReal();
		brain.AddSubgoal(this, gSleepReal);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		// Standing within 0.72 of the start with pathing off ends any return order. The goal never
		// completes by itself.
		if (agent.pathing == AgentPathing.off && Vector2.Distance(agent.tr.position, agent.startingPosition) <= 0.72f)
		{
			agent.SetRunBackToPosition(false);
			agent.goBackToPosition = false;
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
