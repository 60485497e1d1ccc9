using UnityEngine;

[System.Serializable]
public class GoalIdle : Goal
{
	public GoalIdle()
	{
		goalName = "Idle";
	}
}
