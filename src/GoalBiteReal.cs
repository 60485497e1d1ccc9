/*
 * Starts one bite against agent.bitingTarget, which need not be the same object as GoalBite's own
 * field, then waits for it to end. Either way the goal completes and the previous default goal is
 * restored.
 */
using UnityEngine;

[System.Serializable]
public class GoalBiteReal : Goal
{
	bool currentlyBiting = false;

	public GoalBiteReal ()
	{
		goalName = "BiteReal";
	}

	public override void Activate ()
	{
		base.Activate ();
		agent.goalDetails.goalTimer = 10;
	}

	public override void Process ()
	{
		base.Process ();
		agent.movement.RotateToAgent (agent.bitingTarget);
		if (!currentlyBiting) {
			// Skips biting if the target is already being bitten or has moved beyond 0.8.
			if (agent.bitingTarget.hasGettingBitByAgent || Vector2.Distance (agent.tr.position, agent.bitingTarget.tr.position) > 0.8f) {
				brain.RemoveAllSubgoals (this);
				SetGoalState ("Completed");
				agent.SetDefaultGoal (agent.previousDefaultGoal);
			} else {
				agent.statusEffects.StartBiting (agent.bitingTarget);
				agent.StartCoroutine (agent.statusEffects.Bite (agent.bitingTarget));
				// Keeps later calls from starting the coroutine again.
				currentlyBiting = true;
                agent.movement.PathStop();
			}
		} else if (currentlyBiting && !agent.hasBitingAgent) {
			brain.RemoveAllSubgoals (this);
			SetGoalState ("Completed");
			agent.SetDefaultGoal (agent.previousDefaultGoal);
		}
	}

	public override void Terminate ()
	{
		base.Terminate ();
	}
}
