using UnityEngine;

[System.Serializable]
public class GoalInteract : Goal
{
	public GoalInteract()
	{
		goalName = "Interact";
	}
}
