using UnityEngine;

[System.Serializable]
public class GoalFlee : Goal
{
	public GoalFlee()
	{
		goalName = "Flee";
	}
}
