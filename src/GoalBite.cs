/*
 * Drives an agent to bite bitingTarget by stacking subgoals in its brain: Activate may queue a
 * path subgoal, then always queues GoalBiteReal. Process runs them each call, drops the path once
 * close with line of sight, and returns to the previous default goal if the target dies or
 * disappears.
 */
using UnityEngine;

[System.Serializable]
public class GoalBite : Goal
{
	public Agent bitingTarget;

	public GoalBite ()
	{
		goalName = "Bite";
		goalCode = goalType.Bite;
	}

	public override void Activate ()
	{
		base.Activate ();
		agent.SetTraversable ("AttackFlee");
		// The path subgoal is added only when farther than 0.64; when already that close, the bite
		// is the only subgoal.
		if (Vector2.Distance (agent.tr.position, bitingTarget.curPosition) > 0.64f) {
			GoalPathToAgent goalPath = new GoalPathToAgent();
			goalPath.pathToAgent = bitingTarget;
			brain.AddSubgoal (this, goalPath);
		}
		GoalBiteReal goalBiteReal = new GoalBiteReal ();
		brain.AddSubgoal (this, goalBiteReal);
		agent.needsCurAngle = true;
		// Seeds curAngle from the current z rotation; Terminate clears needsCurAngle again.
		agent.curAngle = agent.tr.eulerAngles.z;
	}

	public override void Process ()
	{
		base.Process ();
		brain.ProcessSubgoals (this);
		brain.ReactivateIfFailed (this);
		Vector3 toAgent = agent.tr.position;
		Vector3 toBiteAgent = bitingTarget.tr.position;
		if (bitingTarget.dead || bitingTarget.disappeared) {
			agent.SetDefaultGoal (agent.previousDefaultGoal);
		}
		if (agent.pathing == 1) {
			float distance = Vector2.Distance (agent.tr.position, bitingTarget.tr.position);
			// Example: a target 0.7 away at activation gets a path subgoal, since 0.7 exceeds
			// 0.64, and it is cut here once the agent is within 0.8 with line of sight.
			if (distance <= 0.8f && agent.movement.HasLOSPositionNormal (bitingTarget.tr.position)) {
				brain.TerminateSubgoalType (this, "PathToAgent");
				brain.RemoveSubgoalType (this, "PathToAgent");
				agent.movement.RotateToAgent (bitingTarget);
			}
		}
	}

	public override void Terminate ()
	{
		base.Terminate ();
		brain.RemoveAllSubgoals (this);
		agent.SetDefaultGoal (agent.previousDefaultGoal);
		agent.needsCurAngle = false;
	}
}
