using UnityEngine;

[System.Serializable]
public class GoalRobotClean : Goal
{
	public GoalRobotClean()
	{
		goalName = "RobotClean";
	}
}
