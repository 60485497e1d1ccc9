using UnityEngine;

/// <summary>
/// Uses an object the agent stands beside (an alarm button, say), handing it extraObject (for an
/// alarm button, the agent being reported), then completes.
/// </summary>
[System.Serializable]
public class GoalUseObject : Goal
{
	public ObjectReal objectReal;
	public PlayfieldObject extraObject;

	public GoalUseObject()
	{
		goalName = "UseObject";
	}

	public override void Activate()
	{
		base.Activate();
	}

	public override void Process()
	{
		base.Process();
		if (objectReal == null || objectReal.destroyed)
		{
			SetGoalState("Failed");
			return;
		}
		agent.movement.RotateToObject(objectReal);
		objectReal.NPCUseObject(agent, extraObject);
		SetGoalState("Completed");
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
