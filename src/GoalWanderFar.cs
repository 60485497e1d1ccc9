using UnityEngine;

/// <summary>
/// Roams the whole level: walks to a far destination (wanderFarDest, kept on the agent so an
/// interrupted walk carries on), and picks another once there. A gang walks to its leader's
/// destination, and holds still while a member reacts to a noise (dontWalkGang).
/// </summary>
[System.Serializable]
public class GoalWanderFar : Goal
{
	public GoalWanderFar()
	{
		goalName = "WanderFar";
		goalCode = goalType.WanderFar;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		if (!agent.dontWalkGang)
		{
			AddWanderLeg();
		}
	}

	void AddWanderLeg()
	{
		if (agent.wanderFarDest == Vector3.zero)
		{
			ChooseDestination();
		}
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = agent.wanderFarDest;
		brain.AddSubgoal(this, gPathTo);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(0.5f, 2f);
		brain.AddSubgoal(this, gPause);
	}

	void ChooseDestination()
	{
		if (agent.gang != 0 && !agent.gangLeader)
		{
			for (int i = 0; i < agent.gangMembers.Count; i++)
			{
				Agent gangAgent = agent.gangMembers[i];
				if (gangAgent.gang == agent.gang && gangAgent.gangLeader && !gangAgent.dead && gangAgent.wanderFarDest != Vector3.zero)
				{
					agent.wanderFarDest = gangAgent.wanderFarDest;
					return;
				}
			}
		}
		agent.wanderFarDest = gc.tileInfo.FindRandLocation(agent);
		// A leader shares its destination so the gang walks together.
		if (agent.gang != 0 && agent.gangLeader)
		{
			for (int i = 0; i < agent.gangMembers.Count; i++)
			{
				Agent gangAgent = agent.gangMembers[i];
				if (gangAgent.gang == agent.gang && gangAgent != agent && !gangAgent.dead)
				{
					gangAgent.wanderFarDest = agent.wanderFarDest;
				}
			}
		}
	}

	public override void Process()
	{
		base.Process();
		if (agent.dontWalkGang && SubGoals.Count > 0)
		{
			brain.RemoveAllSubgoals(this);
		}
		brain.ProcessSubgoals(this);
		// An unreachable destination is dropped so that starting over picks a new one.
		if (goalStateCode == goalStatus.Failed)
		{
			agent.wanderFarDest = Vector3.zero;
		}
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0 && !agent.dontWalkGang)
		{
			AddWanderLeg();
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
