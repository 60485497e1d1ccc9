using UnityEngine;

/// <summary>
/// A firefighter's run to a fire: heads for it until it is in sight and near, then turns on the
/// fire's stand-in agent so that its battle (with the extinguisher) puts the fire out.
/// </summary>
[System.Serializable]
public class GoalFindFire : Goal
{
	public Fire fire;

	public GoalFindFire()
	{
		goalName = "FindFire";
		goalCode = goalType.FindFire;
	}

	public override void Activate()
	{
		base.Activate();
		// The firefighter rule of SetTraversable opens the way into buildings.
		agent.SetTraversable("Normal");
		if (fire != null)
		{
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = fire.tr.position;
			brain.AddSubgoal(this, gPathTo);
		}
	}

	/// <summary>
	/// The agent standing for the fire: its own, or that of the object burning.
	/// </summary>
	Agent FireAgent()
	{
		if (fire.objectAgent != null)
		{
			return fire.objectAgent;
		}
		if (fire.objectReal != null)
		{
			return fire.objectReal.objectAgent;
		}
		return null;
	}

	public override void Process()
	{
		base.Process();
		if (fire == null || fire.destroying)
		{
			brain.RemoveAllSubgoals(this);
			SetGoalState("Completed");
			return;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		float dist = Vector2.Distance(agent.tr.position, fire.tr.position);
		if (dist <= 4f && agent.movement.HasLOSPositionNormal(fire.tr.position))
		{
			Agent fireAgent = FireAgent();
			if (fireAgent != null && agent.relationships.GetRelCode(fireAgent) != relStatus.Hostile)
			{
				agent.relationships.SetRel(fireAgent, "Hateful");
				agent.relationships.SetRelHate(fireAgent, 5);
			}
			brain.TerminateSubgoalType(this, "PathTo");
			brain.RemoveSubgoalType(this, "PathTo");
			agent.movement.RotateToPosition(fire.tr.position);
		}
		else if (SubGoals.Count == 0)
		{
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = fire.tr.position;
			brain.AddSubgoal(this, gPathTo);
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
