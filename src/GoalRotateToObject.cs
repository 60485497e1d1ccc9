using UnityEngine;

[System.Serializable]
public class GoalRotateToObject : Goal
{
	public GoalRotateToObject()
	{
		goalName = "RotateToObject";
	}
}
