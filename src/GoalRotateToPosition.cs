using UnityEngine;

[System.Serializable]
public class GoalRotateToPosition : Goal
{
	public GoalRotateToPosition()
	{
		goalName = "RotateToPosition";
	}
}
