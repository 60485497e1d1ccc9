using UnityEngine;

/// <summary>
/// Leaves the floor: walks to myObject (the exit, or the starting point for one being escorted
/// out) and vanishes there as players do at the exit. An escorted agent waits whenever its escort
/// (its employer) falls more than 4 behind.
/// </summary>
[System.Serializable]
public class GoalWalkToExit : Goal
{
	public ObjectReal myObject;
	public bool escorting;
	public Vector3 myFinalDestPosition;

	public GoalWalkToExit()
	{
		goalName = "WalkToExit";
		goalCode = goalType.WalkToExit;
	}

	public override void Activate()
	{
		base.Activate();
		// Agents on their way out walk the narrow mask SetTraversable gives WalkToExit.
		agent.SetTraversable("Normal");
		if (myFinalDestPosition == Vector3.zero && myObject != null)
		{
			myFinalDestPosition = myObject.tr.position;
		}
		AddPathToExit();
	}

	void AddPathToExit()
	{
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = myFinalDestPosition;
		brain.AddSubgoal(this, gPathTo);
	}

	bool WaitForEscort()
	{
		if (!escorting || agent.employer == null || agent.employer.dead)
		{
			return false;
		}
		return Vector2.Distance(agent.tr.position, agent.employer.tr.position) > 4f;
	}

	public override void Process()
	{
		base.Process();
		if (WaitForEscort())
		{
			if (SubGoals.Count > 0)
			{
				brain.RemoveAllSubgoals(this);
			}
			agent.pathing = AgentPathing.off;
			agent.movement.PathStop();
			return;
		}
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0)
		{
			AddPathToExit();
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && Vector2.Distance(agent.tr.position, myFinalDestPosition) <= 0.72f)
		{
			brain.RemoveAllSubgoals(this);
			ExitLevel();
			SetGoalState("Completed");
		}
	}

	void ExitLevel()
	{
		agent.SpawnParticleEffect("Spawn", agent.tr.position);
		gc.audioHandler.Play(agent, "SpawnOnClients");
		agent.GetComponent<CircleCollider2D>().enabled = false;
		agent.statusEffects.Disappear();
		agent.objectMult.Disappear();
		if (gc.serverPlayer && agent.danger != null)
		{
			agent.danger.DestroyLate();
		}
		agent.wantsToExit = false;
		// Marked so its removal leaves no corpse.
		agent.fakeDead = true;
		agent.DestroyLate();
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
