using UnityEngine;

[System.Serializable]
public class GoalDoNothing : Goal
{
	public GoalDoNothing()
	{
		goalName = "DoNothing";
	}
}
