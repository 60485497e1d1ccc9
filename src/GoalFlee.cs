using UnityEngine;

/// <summary>
/// Runs from fleeingAgent: picks a spot farther from the pursuer (at least 6 away and farther than
/// the agent already is), runs there, and picks the next while the flight goes on. The agent
/// stays in flee combat, so it still hits back when cornered.
/// </summary>
[System.Serializable]
public class GoalFlee : Goal
{
	public Agent fleeingAgent;
	Vector3 fleeDest;

	public GoalFlee()
	{
		goalName = "Flee";
		goalCode = goalType.Flee;
	}

	public override void Activate()
	{
		base.Activate();
		agent.inFleeCombat = true;
		agent.SetOpponent(fleeingAgent);
		agent.SetTraversable("AttackFlee");
		// Others nearby hear the agent running off, unless a flee noise was just suppressed.
		if (!agent.fleeDontMakeNoise && gc.serverPlayer)
		{
			gc.spawnerMain.SpawnNoise(agent.tr.position, 1f, agent, "Flee", fleeingAgent);
		}
		AddFleeLeg();
	}

	void AddFleeLeg()
	{
		fleeDest = gc.tileInfo.FindFleeAgentLocation(agent, fleeingAgent);
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = fleeDest;
		brain.AddSubgoal(this, gPathTo);
	}

	public override void Process()
	{
		base.Process();
		if (fleeingAgent == null || fleeingAgent.dead)
		{
			SetGoalState("Completed");
			return;
		}
		// Kept set on every pass, as combat code may clear it.
		agent.inFleeCombat = true;
		agent.SetOpponent(fleeingAgent);
		agent.combat.CombatCheck();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode != goalStatus.Active)
		{
			return;
		}
		if (SubGoals.Count == 0)
		{
			AddFleeLeg();
		}
		else if (Vector2.Distance(fleeingAgent.curPosition, fleeDest) < Vector2.Distance(agent.curPosition, fleeDest) && Vector2.Distance(fleeingAgent.curPosition, fleeDest) < 3f)
		{
			// The pursuer got between the agent and where it runs to: run somewhere else.
			brain.RemoveAllSubgoals(this);
			AddFleeLeg();
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.inFleeCombat = false;
		agent.SetOpponent(null);
		agent.SetTraversable("Normal");
	}
}
