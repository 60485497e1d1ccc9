using UnityEngine;

[System.Serializable]
public class GoalCuriousObject : Goal
{
	public GoalCuriousObject()
	{
		goalName = "CuriousObject";
	}
}
