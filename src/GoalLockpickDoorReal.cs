/*
 * Runs the lockpicking step through goalDetails each frame. The goal fails when the agent drifts
 * more than 0.92 units from assignedPos, and completes once goalTimer is zero or below. Both exits
 * stop the Operating sound and clear NetworkisOperating.
 */
using UnityEngine;

[System.Serializable]
public class GoalLockpickDoorReal : Goal {

	public GoalLockpickDoorReal(){
		goalName = "LockpickDoorReal";
	}

	public override void Activate ()
	{
		base.Activate ();
		agent.goalDetails.goalTimer = 0f;
		agent.goalDetails.goalTimer2 = 0f;
	}

	public override void Process ()
	{
		base.Process ();
		agent.goalDetails.LockpickDoorReal();
		if(Vector2.Distance(agent.curPosition, agent.assignedPos) > 0.92f)
		{
			gc.audioHandler.StopOnClients(agent, "Operating");
			agent.NetworkisOperating = false;
			SetGoalState("Failed");
		}
		else if(agent.goalDetails.goalTimer <= 0f)
		{
			SetGoalState("Completed");
		}
	}

	public override void Terminate ()
	{
		base.Terminate ();
		gc.audioHandler.StopOnClients(agent, "Operating");
		agent.NetworkisOperating = false;
	}
}
