using UnityEngine;

[System.Serializable]
public class GoalFleeDanger : Goal
{
	public GoalFleeDanger()
	{
		goalName = "FleeDanger";
	}
}
