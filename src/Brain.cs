using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds an agent's goals. Goals[0] is the goal being pursued (BrainUpdate replaces it when it
/// arbitrates); each goal may hold subgoals, which run one at a time, first added first.
/// </summary>
public class Brain : MonoBehaviour
{
	GameController gc;
	Agent agent;

	public List<Goal> Goals = new List<Goal>();
	/// <summary>
	/// Set only through Agent.SetBrainActive, which keeps the controller's active lists in step.
	/// </summary>
	public bool active;

	void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
	}

	/// <summary>
	/// Clears the goals of a recycled agent. The active flag goes back to false, as the level's
	/// active-brain lists it was registered in are emptied when the level is left.
	/// </summary>
	public void RevertAllVars()
	{
		if (Goals.Count > 0)
		{
			RemoveAllSubgoals(Goals[0]);
		}
		Goals.Clear();
		active = false;
	}

	public void RecycleStart()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
	}

	/// <summary>
	/// Queues a subgoal after the parent's other subgoals. It is activated when it comes first and
	/// is processed.
	/// </summary>
	public void AddSubgoal(Goal parentGoal, Goal subGoal)
	{
		subGoal.agent = parentGoal.agent != null ? parentGoal.agent : agent;
		subGoal.brain = this;
		subGoal.gc = parentGoal.gc != null ? parentGoal.gc : gc;
		subGoal.parentGoal = parentGoal;
		parentGoal.SubGoals.Add(subGoal);
	}

	/// <summary>
	/// Processes the first subgoal. A completed subgoal is terminated and removed so the next one
	/// starts on the following call; a failed one marks the parent failed (ReactivateIfFailed then
	/// starts the parent over). Running out of subgoals does not complete the parent: each goal
	/// decides its own completion.
	/// </summary>
	public void ProcessSubgoals(Goal goal)
	{
		List<Goal> subGoals = goal.SubGoals;
		while (subGoals.Count > 0 && subGoals[0].goalStateCode == goalStatus.Completed)
		{
			Goal doneGoal = subGoals[0];
			subGoals.RemoveAt(0);
			doneGoal.Terminate();
		}
		if (subGoals.Count == 0)
		{
			return;
		}
		Goal subGoal = subGoals[0];
		if (subGoal.goalStateCode != goalStatus.Failed)
		{
			subGoal.Process();
		}
		if (subGoal.goalStateCode == goalStatus.Failed)
		{
			goal.goalStateCode = goalStatus.Failed;
		}
		else if (subGoal.goalStateCode == goalStatus.Completed && subGoals.Contains(subGoal))
		{
			subGoals.Remove(subGoal);
			subGoal.Terminate();
		}
	}

	/// <summary>
	/// A failed goal drops its subgoals and becomes inactive, so its next Process activates it
	/// again and it queues fresh subgoals.
	/// </summary>
	public void ReactivateIfFailed(Goal goal)
	{
		if (goal.goalStateCode == goalStatus.Failed)
		{
			RemoveAllSubgoals(goal);
			goal.goalStateCode = goalStatus.Inactive;
		}
	}

	/// <summary>
	/// Terminates the subgoals with this name that have been activated. They stay in the list
	/// until RemoveSubgoalType.
	/// </summary>
	public void TerminateSubgoalType(Goal goal, string goalName)
	{
		if (goal == null)
		{
			return;
		}
		List<Goal> subGoals = goal.SubGoals;
		for (int i = 0; i < subGoals.Count; i++)
		{
			Goal subGoal = subGoals[i];
			if (subGoal.goalName == goalName && subGoal.goalStateCode != goalStatus.Inactive)
			{
				subGoal.Terminate();
			}
		}
	}

	public void RemoveSubgoalType(Goal goal, string goalName)
	{
		if (goal == null)
		{
			return;
		}
		goal.SubGoals.RemoveAll(subGoal => subGoal.goalName == goalName);
	}

	/// <summary>
	/// Terminates every subgoal that was activated (each takes its own subgoals down with it) and
	/// empties the list.
	/// </summary>
	public void RemoveAllSubgoals(Goal goal)
	{
		if (goal == null)
		{
			return;
		}
		List<Goal> subGoals = new List<Goal>(goal.SubGoals);
		goal.SubGoals.Clear();
		for (int i = 0; i < subGoals.Count; i++)
		{
			Goal subGoal = subGoals[i];
			if (subGoal.goalStateCode != goalStatus.Inactive)
			{
				subGoal.Terminate();
			}
			RemoveAllSubgoals(subGoal);
		}
	}
}
