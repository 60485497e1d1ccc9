using UnityEngine;

/// <summary>
/// Walks up to an object. Objects are mostly solid, so the walk ends beside it (within 0.8 of its
/// centre) rather than on it.
/// </summary>
[System.Serializable]
public class GoalPathToObject : Goal
{
	public PlayfieldObject pathToObject;

	public GoalPathToObject()
	{
		goalName = "PathToObject";
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetFinalDestPosition(pathToObject.tr.position);
		agent.SetFinalDestObject(pathToObject);
		agent.pathing = AgentPathing.on;
	}

	public override void Process()
	{
		base.Process();
		if (pathToObject == null)
		{
			SetGoalState("Failed");
			return;
		}
		agent.SetFinalDestPosition(pathToObject.tr.position);
		agent.SetFinalDestObject(pathToObject);
		if (agent.pathing != AgentPathing.nowhere)
		{
			agent.pathing = AgentPathing.on;
		}
		if (Vector2.Distance(agent.tr.position, pathToObject.tr.position) <= 0.8f)
		{
			SetGoalState("Completed");
		}
		else if (agent.pathing == AgentPathing.nowhere)
		{
			SetGoalState("Failed");
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		agent.pathing = AgentPathing.off;
		agent.movement.PathStop();
	}
}
