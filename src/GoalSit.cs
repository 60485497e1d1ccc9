using UnityEngine;

[System.Serializable]
public class GoalSit : Goal
{
	public GoalSit()
	{
		goalName = "Sit";
	}
}
