using UnityEngine;

[System.Serializable]
public class GoalFollow : Goal
{
	public GoalFollow()
	{
		goalName = "Follow";
	}
}
