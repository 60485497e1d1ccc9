using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Walks to the agent's current patrol point and pauses there, then sets the next point of its
/// route (the next pointNum, or the previous one on a reversed patrol, wrapping round) and
/// completes, so arbitration sends it on to that point.
/// </summary>
[System.Serializable]
public class GoalPatrol : Goal
{
	public PatrolPoint patrolPoint;
	public PatrolPointInterest patrolPointInterest;

	public GoalPatrol()
	{
		goalName = "Patrol";
		goalCode = goalType.Patrol;
		baseGoal = true;
	}

	public override void Activate()
	{
		base.Activate();
		if (agent.runBackToPosition || agent.goBackToPosition)
		{
			agent.SetTraversable("IgnoreFireSpewer");
		}
		else
		{
			agent.SetTraversable("Normal");
		}
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = patrolPoint.tr.position;
		brain.AddSubgoal(this, gPathTo);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(0.5f, 1.5f);
		brain.AddSubgoal(this, gPause);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode == goalStatus.Active && SubGoals.Count == 0)
		{
			// Reached the point: back on the route, so any return trip is over.
			agent.SetRunBackToPosition(false);
			agent.goBackToPosition = false;
			if (patrolPointInterest != null)
			{
				patrolPointInterest.interestValue = 0f;
			}
			agent.curPatrolPoint = NextPatrolPoint();
			SetGoalState("Completed");
		}
	}

	/// <summary>
	/// The pointNum that follows the current one on the agent's route.
	/// </summary>
	int NextPatrolPoint()
	{
		int cur = patrolPoint.pointNum;
		List<PatrolPointInterest> points = agent.patrolPointInterests;
		bool found = false;
		int best = 0;
		int wrap = 0;
		bool foundWrap = false;
		for (int i = 0; i < points.Count; i++)
		{
			if (points[i].patrolPoint == null)
			{
				continue;
			}
			int num = points[i].patrolPoint.pointNum;
			if (!agent.reversePatrol)
			{
				if (num > cur && (!found || num < best))
				{
					best = num;
					found = true;
				}
				if (!foundWrap || num < wrap)
				{
					wrap = num;
					foundWrap = true;
				}
			}
			else
			{
				if (num < cur && (!found || num > best))
				{
					best = num;
					found = true;
				}
				if (!foundWrap || num > wrap)
				{
					wrap = num;
					foundWrap = true;
				}
			}
		}
		if (found)
		{
			return best;
		}
		if (foundWrap)
		{
			return wrap;
		}
		return cur;
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
	}
}
