/*
 * Goal with no behavior of its own: Activate, Process and Terminate only call the base Goal
 * versions.
 */
using UnityEngine;

[System.Serializable]
public class GoalCinematic : Goal
{
	public GoalCinematic ()
	{
		goalName = "Cinematic";
		goalCode = goalType.Cinematic;
	}

	public override void Activate ()
	{
		base.Activate ();
	}

	public override void Process ()
	{
		base.Process ();
	}

	public override void Terminate ()
	{
		base.Terminate ();
	}
}
