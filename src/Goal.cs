using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The base of every goal. A goal starts inactive; its first Process activates it (Activate queues
/// its subgoals and sets it up), each later Process works towards it, and Terminate undoes what it
/// set when it is replaced or removed. The brain's Goals[0] is the goal pursued; subgoals are run by
/// Brain.ProcessSubgoals. A plain Goal (goalCode None) is the placeholder the brain holds before
/// arbitration picks a real one.
/// </summary>
[System.Serializable]
public class Goal
{
	public GameController gc;
	public Agent agent;
	public Brain brain;
	public Goal parentGoal;
	public List<Goal> SubGoals = new List<Goal>();
	public string goalName = string.Empty;
	public goalType goalCode;
	public goalStatus goalStateCode;
	/// <summary>
	/// Marks the goals an agent falls back to from its default goal (Investigate, Joke, ...).
	/// </summary>
	public bool baseGoal;
	public Vector3 pathToPosition;
	public Vector3 investigatePosition;
	public Vector3 searchPosition;

	public virtual void Activate()
	{
		goalStateCode = goalStatus.Active;
	}

	public virtual void Process()
	{
		if (goalStateCode == goalStatus.Inactive)
		{
			Activate();
		}
	}

	public virtual void Terminate()
	{
	}

	/// <summary>
	/// "Inactive", "Active", "Completed" or "Failed"; other names leave the state as it is.
	/// </summary>
	public void SetGoalState(string state)
	{
		switch (state)
		{
			case "Inactive":
				goalStateCode = goalStatus.Inactive;
				break;
			case "Active":
				goalStateCode = goalStatus.Active;
				break;
			case "Completed":
				goalStateCode = goalStatus.Completed;
				break;
			case "Failed":
				goalStateCode = goalStatus.Failed;
				break;
		}
	}
}
