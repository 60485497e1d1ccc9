using UnityEngine;

[System.Serializable]
public class GoalWanderFar : Goal
{
	public GoalWanderFar()
	{
		goalName = "WanderFar";
	}
}
