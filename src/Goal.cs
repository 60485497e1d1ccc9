using UnityEngine;
using System.Collections.Generic;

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
	public bool baseGoal;
	public Vector3 pathToPosition;
	public Vector3 investigatePosition;
	public Vector3 searchPosition;

	public virtual void Activate() { }
	public virtual void Process() { }
	public virtual void Terminate() { }
	public void SetGoalState(string state) { }
}
