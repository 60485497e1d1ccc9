using UnityEngine;

[System.Serializable]
public class GoalDoJob : Goal
{
	public GoalDoJob()
	{
		goalName = "DoJob";
	}
}
