using UnityEngine;

[System.Serializable]
public class GoalIceSkate : Goal
{
	public GoalIceSkate()
	{
		goalName = "IceSkate";
	}
}
