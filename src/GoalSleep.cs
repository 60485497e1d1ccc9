using UnityEngine;

[System.Serializable]
public class GoalSleep : Goal
{
	public GoalSleep()
	{
		goalName = "Sleep";
	}
}
