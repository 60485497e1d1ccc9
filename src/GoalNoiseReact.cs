using UnityEngine;

/// <summary>
/// Goes to see what made a noise: shows the search indicator, walks to where the noise was, looks
/// towards it for a moment and completes. The agent is marked as having heard the noise so it
/// does not come back for it. A knock at the agent's own door makes it answer the door; a noise
/// from a crime against the agent makes it investigate the crime.
/// </summary>
[System.Serializable]
public class GoalNoiseReact : Goal
{
	public Noise noise;
	public Vector3 noisePosition;

	public GoalNoiseReact()
	{
		goalName = "NoiseReact";
		goalCode = goalType.NoiseReact;
	}

	public override void Activate()
	{
		base.Activate();
		agent.SetTraversable("Normal");
		if (noise != null)
		{
			if (!noise.agentsHeard.Contains(agent))
			{
				noise.agentsHeard.Add(agent);
			}
			if (noise.type == "DoorHelper" && noise.doorHelperAgent == agent)
			{
				agent.answeringDoor = true;
			}
			for (int i = 0; i < noise.noiseCrimes.Count; i++)
			{
				if (noise.noiseCrimes[i].victim == agent)
				{
					agent.investigatingCrime = true;
				}
			}
		}
		if (agent.isPlayer == 0)
		{
			gc.spawnerMain.SpawnStateIndicator(agent, "Search");
		}
		GoalPathTo gPathTo = new GoalPathTo();
		gPathTo.pathToPosition = noisePosition;
		brain.AddSubgoal(this, gPathTo);
		GoalRotateToPosition gRotate = new GoalRotateToPosition();
		gRotate.pos = noisePosition;
		brain.AddSubgoal(this, gRotate);
		GoalPause gPause = new GoalPause();
		gPause.pauseTime = Random.Range(1f, 2f);
		brain.AddSubgoal(this, gPause);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		// A noise source that cannot be reached is looked at from where the agent stands.
		if (goalStateCode == goalStatus.Failed)
		{
			brain.RemoveAllSubgoals(this);
			goalStateCode = goalStatus.Active;
			GoalRotateToPosition gRotate = new GoalRotateToPosition();
			gRotate.pos = noisePosition;
			brain.AddSubgoal(this, gRotate);
			GoalPause gPause = new GoalPause();
			gPause.pauseTime = Random.Range(1f, 2f);
			brain.AddSubgoal(this, gPause);
		}
		if (SubGoals.Count == 0)
		{
			SetGoalState("Completed");
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.answeringDoor = false;
	}
}
