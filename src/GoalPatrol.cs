using UnityEngine;

[System.Serializable]
public class GoalPatrol : Goal
{
	public GoalPatrol()
	{
		goalName = "Patrol";
	}
}
