using UnityEngine;

/// <summary>
/// Chosen while the agent cannot act (tripped, dizzy, electrocuted, being arrested, joining a
/// party): it walks nowhere until the state passes and arbitration picks another goal.
/// </summary>
[System.Serializable]
public class GoalDoNothing : Goal
{
	public GoalDoNothing()
	{
		goalName = "DoNothing";
		goalCode = goalType.DoNothing;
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
	}

	public override void Terminate()
	{
		base.Terminate();
	}
}
