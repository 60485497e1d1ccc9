using UnityEngine;

/// <summary>
/// A killer robot's hunt: keeps walking at its target (the nearest player, or a nearer hologram)
/// and punches it whenever it is in reach.
/// </summary>
[System.Serializable]
public class GoalRobotFollow : Goal
{
	public Agent followingAgent;

	public GoalRobotFollow()
	{
		goalName = "RobotFollow";
		goalCode = goalType.RobotFollow;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("AttackFlee");
		agent.SetOpponent(followingAgent);
		agent.SetFinalDestPosition(followingAgent.curPosition);
		agent.SetFinalDestObject(followingAgent);
		agent.pathing = AgentPathing.on;
	}

	public override void Process()
	{
		base.Process();
		if (followingAgent == null || followingAgent.dead || followingAgent.ghost || followingAgent.disappeared)
		{
			agent.pathing = AgentPathing.off;
			agent.movement.PathStop();
			return;
		}
		agent.SetOpponent(followingAgent);
		agent.SetFinalDestPosition(followingAgent.curPosition);
		agent.SetFinalDestObject(followingAgent);
		// A target out of the robot's reach is tried again: the hunt never gives up.
		agent.pathing = AgentPathing.on;
		if (Vector2.Distance(agent.tr.position, followingAgent.tr.position) <= 0.8f && agent.movement.HasLOSPositionNormal(followingAgent.tr.position))
		{
			agent.movement.RotateToAgent(followingAgent);
			if (agent.weaponCooldown <= 0f)
			{
				agent.melee.Attack(followingAgent);
			}
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		agent.pathing = AgentPathing.off;
		agent.movement.PathStop();
		agent.SetOpponent(null);
	}
}
