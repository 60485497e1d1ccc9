using UnityEngine;

/// <summary>
/// A thief's pickpocketing: sneaks up to stealingFromAgent and lifts an item with its stealing
/// glove, then wanders off with the loot. Getting caught is settled by the relationship the glove
/// sets (the victim turns on the thief and the thief runs).
/// </summary>
[System.Serializable]
public class GoalSteal : Goal
{
	public Agent stealingFromAgent;
	bool attemptedSteal;

	public GoalSteal()
	{
		goalName = "Steal";
		goalCode = goalType.Steal;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("AttackFlee");
		GoalPathToAgent gPath = new GoalPathToAgent();
		gPath.pathToAgent = stealingFromAgent;
		brain.AddSubgoal(this, gPath);
	}

	public override void Process()
	{
		base.Process();
		if (stealingFromAgent == null || stealingFromAgent.dead || stealingFromAgent.disappeared)
		{
			GiveUp();
			return;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (attemptedSteal)
		{
			// Once the glove has been used, the thief makes off.
			if (agent.weaponCooldown <= 0f)
			{
				GiveUp();
			}
			return;
		}
		float dist = Vector2.Distance(agent.tr.position, stealingFromAgent.tr.position);
		if (dist <= 0.8f && agent.movement.HasLOSPositionNormal(stealingFromAgent.tr.position))
		{
			brain.TerminateSubgoalType(this, "PathToAgent");
			brain.RemoveSubgoalType(this, "PathToAgent");
			agent.movement.RotateToAgent(stealingFromAgent);
			agent.melee.AttackSpecial(stealingFromAgent);
			attemptedSteal = true;
		}
		else if (SubGoals.Count == 0)
		{
			GoalPathToAgent gPath = new GoalPathToAgent();
			gPath.pathToAgent = stealingFromAgent;
			brain.AddSubgoal(this, gPath);
		}
	}

	void GiveUp()
	{
		brain.RemoveAllSubgoals(this);
		SetGoalState("Completed");
		agent.SetDefaultGoal("WanderFar");
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.SetTraversable("Normal");
	}
}
