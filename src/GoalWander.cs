using UnityEngine;

[System.Serializable]
public class GoalWander : Goal
{
	public GoalWander()
	{
		goalName = "Wander";
	}
}
