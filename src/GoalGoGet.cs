using UnityEngine;

[System.Serializable]
public class GoalGoGet : Goal
{
	public GoalGoGet()
	{
		goalName = "GoGet";
	}
}
