/*
 * Drives an agent to eat cannibalizingTarget with the same subgoal scheme as biting: an optional
 * path subgoal, then GoalCannibalizeReal. Process runs the subgoals, reactivates on failure, and
 * drops the path once close with line of sight, turning toward the target. Terminate clears the
 * subgoals, restores the previous default goal and clears needsCurAngle.
 */
using UnityEngine;

[System.Serializable]
public class GoalCannibalize : Goal
{
	public Agent cannibalizingTarget;

	public GoalCannibalize ()
	{
		goalName = "Cannibalize";
		goalCode = goalType.Cannibalize;
	}

	public override void Activate ()
	{
		base.Activate ();
		agent.SetTraversable ("AttackFlee");
		// Same 0.64 threshold as biting: nearer targets get no path, only the eating subgoal.
		if (Vector2.Distance (agent.tr.position, cannibalizingTarget.curPosition) > 0.64f) {
			GoalPathToAgent goalPath = new GoalPathToAgent();
			goalPath.pathToAgent = cannibalizingTarget;
			brain.AddSubgoal (this, goalPath);
		}
		GoalCannibalizeReal goalCannibalizeReal = new GoalCannibalizeReal ();
		brain.AddSubgoal (this, goalCannibalizeReal);
        agent.needsCurAngle = true;
		agent.curAngle = agent.tr.eulerAngles.z;
	}

	public override void Process ()
	{
		base.Process ();
		brain.ProcessSubgoals (this);
		brain.ReactivateIfFailed (this);
		Vector3 toAgent = agent.tr.position;
		Vector3 toCannibalizeAgent = cannibalizingTarget.tr.position;
		// Only disappearance ends this goal early; unlike biting, a dead target does not.
		if (cannibalizingTarget.disappeared) {
			agent.SetDefaultGoal (agent.previousDefaultGoal);
		}
		if (agent.pathing == 1) {
			float distance = Vector2.Distance (agent.tr.position, cannibalizingTarget.tr.position);
			// Example: a target 0.7 away still gets a path at activation, since 0.7 exceeds 0.64,
			// but the path is dropped here once within 0.8.
			if (distance <= 0.8f && agent.movement.HasLOSPositionNormal (cannibalizingTarget.tr.position)) {
				brain.TerminateSubgoalType (this, "PathToAgent");
				brain.RemoveSubgoalType (this, "PathToAgent");
				agent.movement.RotateToAgent (cannibalizingTarget);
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
