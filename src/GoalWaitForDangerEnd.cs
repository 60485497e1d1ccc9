using UnityEngine;

[System.Serializable]
public class GoalWaitForDangerEnd : Goal
{
	public GoalWaitForDangerEnd()
	{
		goalName = "WaitForDangerEnd";
	}
}
