using UnityEngine;

[System.Serializable]
public class GoalWanderInOwnedProperty : Goal
{
	public GoalWanderInOwnedProperty()
	{
		goalName = "WanderInOwnedProperty";
	}
}
