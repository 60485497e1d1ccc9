/*
 * Goal in which the agent faces its cannibalizing target. If the target is within 0.8 units and
 * not already being bitten, it starts the cannibalize coroutine once. When the biting ends, the
 * goal completes and restores the previous default goal.
 */
using UnityEngine;

[System.Serializable]
public class GoalCannibalizeReal : Goal
{
	bool currentlyCannibalizing;
	public GoalCannibalizeReal()
	{
		goalName = "CannibalizeReal";
	}

	public override void Activate()
	{
		base.Activate();
		agent.goalDetails.goalTimer = 10f;
	}

	public override void Process()
	{
		base.Process();
		agent.movement.RotateToAgent(agent.cannibalizingTarget);
		// currentlyCannibalizing lets the start branch run only once per goal instance; after
		// that, only the completion check below matters.
		if (!currentlyCannibalizing)
		{
			// Failed because the agent being bit is not alive, or too far away
			if (agent.cannibalizingTarget.hasGettingBitByAgent || Vector2.Distance(agent.tr.position, agent.cannibalizingTarget.tr.position) > 0.8f)
			{
				brain.RemoveAllSubgoals(this);
				SetGoalState("Completed");
				agent.SetDefaultGoal(agent.previousDefaultGoal);
			}
			// Start cannibalizing
			else
			{
				agent.statusEffects.StartCannibalizing(agent.cannibalizingTarget);
				agent.StartCoroutine(agent.statusEffects.Cannibalize(agent.cannibalizingTarget));
				currentlyCannibalizing = true;
				// Stop for a few seconds
				agent.movement.PathStop();
			}
		}
		// Once done cannibalizing
		if (currentlyCannibalizing && !agent.hasBitingAgent)
		{
			brain.RemoveAllSubgoals(this);
			SetGoalState("Completed");
			agent.SetDefaultGoal(agent.previousDefaultGoal);
		}
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
