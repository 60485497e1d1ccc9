using UnityEngine;

[System.Serializable]
public class GoalGuard : Goal
{
	public GoalGuard()
	{
		goalName = "Guard";
	}
}
