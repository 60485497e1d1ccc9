using UnityEngine;

[System.Serializable]
public class GoalDance : Goal
{
	public GoalDance()
	{
		goalName = "Dance";
	}
}
