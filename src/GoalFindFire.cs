using UnityEngine;

[System.Serializable]
public class GoalFindFire : Goal
{
	public GoalFindFire()
	{
		goalName = "FindFire";
	}
}
