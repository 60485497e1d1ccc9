using UnityEngine;

[System.Serializable]
public class GoalPathToObject : Goal
{
	public GoalPathToObject()
	{
		goalName = "PathToObject";
	}
}
