using UnityEngine;

[System.Serializable]
public class GoalUseObject : Goal
{
	public GoalUseObject()
	{
		goalName = "UseObject";
	}
}
