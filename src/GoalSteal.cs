using UnityEngine;

[System.Serializable]
public class GoalSteal : Goal
{
	public GoalSteal()
	{
		goalName = "Steal";
	}
}
