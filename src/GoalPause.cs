using UnityEngine;

/// <summary>
/// Stands still for pauseTime seconds of game time, then completes.
/// </summary>
[System.Serializable]
public class GoalPause : Goal
{
	public float pauseTime;
	/// <summary>
	/// Goals are processed at the brain's pace, not every frame, so the pause is measured against
	/// the game clock.
	/// </summary>
	float endTime;

	public GoalPause()
	{
		goalName = "Pause";
	}

	public override void Activate()
	{
		base.Activate();
		endTime = Time.time + pauseTime;
		agent.pathing = AgentPathing.off;
		agent.movement.PathStop();
	}

	public override void Process()
	{
		base.Process();
		if (Time.time >= endTime)
		{
			SetGoalState("Completed");
		}
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
