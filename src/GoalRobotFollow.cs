using UnityEngine;

[System.Serializable]
public class GoalRobotFollow : Goal
{
	public GoalRobotFollow()
	{
		goalName = "RobotFollow";
	}
}
