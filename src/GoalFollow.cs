using UnityEngine;

/// <summary>
/// Keeps the agent near followingAgent (its leader, employer, or the gang member it keeps up
/// with): walks towards the leader once more than 1.6 away and stops within 1, facing the leader
/// while it waits.
/// </summary>
[System.Serializable]
public class GoalFollow : Goal
{
	public Agent followingAgent;
	/// <summary>
	/// Within this distance the follower stops walking.
	/// </summary>
	float stopDistance = 1f;
	/// <summary>
	/// Beyond this distance the follower starts walking again.
	/// </summary>
	float startDistance = 1.6f;
	bool walkingToLeader;

	public GoalFollow()
	{
		goalName = "Follow";
		goalCode = goalType.Follow;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		walkingToLeader = false;
	}

	public override void Process()
	{
		base.Process();
		if (followingAgent == null || followingAgent.dead || followingAgent.disappeared)
		{
			StopWalking();
			SetGoalState("Completed");
			return;
		}
		float dist = Vector2.Distance(agent.tr.position, followingAgent.tr.position);
		if (walkingToLeader && agent.pathing == AgentPathing.nowhere)
		{
			// The leader cannot be reached now; wait and try again on a later pass.
			StopWalking();
		}
		else if (dist > startDistance || (walkingToLeader && dist > stopDistance))
		{
			agent.SetFinalDestPosition(followingAgent.curPosition);
			agent.SetFinalDestObject(followingAgent);
			agent.pathing = AgentPathing.on;
			walkingToLeader = true;
		}
		else
		{
			StopWalking();
			if (dist > 0f)
			{
				agent.movement.RotateToPosition(followingAgent.tr.position);
			}
		}
	}

	void StopWalking()
	{
		if (walkingToLeader || agent.pathing != AgentPathing.off)
		{
			agent.pathing = AgentPathing.off;
			agent.movement.PathStop();
		}
		walkingToLeader = false;
	}

	public override void Terminate()
	{
		base.Terminate();
		StopWalking();
	}
}
