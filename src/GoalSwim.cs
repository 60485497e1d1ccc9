using UnityEngine;

[System.Serializable]
public class GoalSwim : Goal
{
	public GoalSwim()
	{
		goalName = "Swim";
	}
}
