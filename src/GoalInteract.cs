/*
 * Holds the agent still and facing interactingAgent: activation stops its path, each Process stops
 * any walking restarted since, then turns the agent towards the other one.
 */
using UnityEngine;

/// <summary>
/// Holds the agent still while a player talks with it, facing the player.
/// </summary>
[System.Serializable]
public class GoalInteract : Goal
{
	public Agent interactingAgent;

	public GoalInteract()
	{
		goalName = "Interact";
		goalCode = goalType.Interact;
	}

	public override void Activate()
	{
		base.Activate();
		agent.pathing = AgentPathing.off;
		agent.movement.PathStop();
	}

	public override void Process()
	{
		base.Process();
		if (agent.pathing != AgentPathing.off)
		{
			agent.pathing = AgentPathing.off;
			agent.movement.PathStop();
		}
		// Turning is skipped when both share the same x and y, as there is then no direction to
		// face.
		if (interactingAgent != null && (Vector2)interactingAgent.tr.position != (Vector2)agent.tr.position)
		{
			agent.movement.RotateToPosition(interactingAgent.tr.position);
		}
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
