using UnityEngine;

[System.Serializable]
public class GoalPause : Goal
{
	public GoalPause()
	{
		goalName = "Pause";
	}
}
