using UnityEngine;

[System.Serializable]
public class GoalWalkToExit : Goal
{
	public GoalWalkToExit()
	{
		goalName = "WalkToExit";
	}
}
