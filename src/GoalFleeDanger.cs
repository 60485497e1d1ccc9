using UnityEngine;

/// <summary>
/// Gets the agent out of a danger's reach: runs to a spot beyond it (an escaped prisoner runs far
/// from its prison), and once out of reach waits there facing it until arbitration moves on.
/// </summary>
[System.Serializable]
public class GoalFleeDanger : Goal
{
	public Danger danger;
	public Vector3 dangerPos;
	public string dangerType = string.Empty;
	public dangerStatus dangerTypeCode;

	public GoalFleeDanger()
	{
		goalName = "FleeDanger";
		goalCode = goalType.FleeDanger;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("AttackFlee");
		if (InReach())
		{
			AddFleeLeg();
		}
	}

	bool DangerActive()
	{
		return danger != null && !danger.destroying && !danger.destroyingLate;
	}

	/// <summary>
	/// Within the reach the flee spots are picked outside of: half the radius for a ReallyMinor
	/// danger, 10 for the others.
	/// </summary>
	bool InReach()
	{
		if (!DangerActive())
		{
			return false;
		}
		if (dangerTypeCode == dangerStatus.Prison)
		{
			return true;
		}
		float fleeRange = 10f;
		if (danger.dangerType == "ReallyMinor")
		{
			fleeRange = danger.dangerRadius / 2f;
		}
		return Vector2.Distance(agent.tr.position, danger.tr.position) < fleeRange;
	}

	void AddFleeLeg()
	{
		bool runFar = dangerTypeCode == dangerStatus.Prison;
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = gc.tileInfo.FindFleeDangerLocation(agent, danger, runFar);
		brain.AddSubgoal(this, gPathTo);
	}

	public override void Process()
	{
		base.Process();
		if (DangerActive())
		{
			dangerPos = danger.tr.position;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode != goalStatus.Active || SubGoals.Count > 0)
		{
			return;
		}
		if (InReach())
		{
			AddFleeLeg();
		}
		else if (dangerPos != Vector3.zero && (Vector2)dangerPos != (Vector2)agent.tr.position)
		{
			agent.movement.RotateToPosition(dangerPos);
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.SetTraversable("Normal");
	}
}
