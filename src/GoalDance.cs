/*
 * Activate queues a walk to the starting position only when the agent is more than 0.2 away, then
 * an idle. Process runs those subgoals, starts the dance whenever pathing is off and stops it once
 * the agent moves again, and Terminate drops the subgoals and ends any dance.
 */
using UnityEngine;

/// <summary>
/// Returns the agent to its spot (its starting position) and dances there.
/// </summary>
[System.Serializable]
public class GoalDance : Goal
{
	public GoalDance()
	{
		goalName = "Dance";
		goalCode = goalType.Dance;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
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
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (agent.pathing == AgentPathing.off)
		{
			// Dancing starts once the agent stands on its spot.
			agent.agentActive = false;
			if (!agent.dancing)
			{
				agent.Networkdancing = true;
			}
			// Within 0.72 of the spot the send-back flags are cleared, so a later Activate picks
			// the Normal traversal rule rather than IgnoreFireSpewer.
			if (Vector2.Distance(agent.tr.position, agent.startingPosition) <= 0.72f)
			{
				agent.SetRunBackToPosition(false);
				agent.goBackToPosition = false;
			}
		}
		else if (agent.dancing)
		{
			// Any walking, such as the path back to the spot, stops the dance.
			agent.Networkdancing = false;
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		if (agent.dancing)
		{
			agent.Networkdancing = false;
		}
	}
}
