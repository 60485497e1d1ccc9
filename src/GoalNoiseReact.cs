using UnityEngine;

[System.Serializable]
public class GoalNoiseReact : Goal
{
	public GoalNoiseReact()
	{
		goalName = "NoiseReact";
	}
}
