/*
 * Walks the agent back to its starting position if it has drifted. Once no path is running, it
 * deactivates the agent, turns it to startingAngle and calls goalDetails.JokeReal every tick.
 */
using UnityEngine;

[System.Serializable]
public class GoalJoke : Goal 
{
	public GoalJoke()
    {
        goalName = "Joke";
        goalCode = goalType.Joke;
    }

    public override void Activate()
    {
        base.Activate();

        baseGoal = true;

        if (agent.runBackToPosition || agent.goBackToPosition)
        {
            // Agents flagged to run or go back to their position use the "IgnoreFireSpewer"
            // traversable setting; all others use "Normal".
            agent.SetTraversable("IgnoreFireSpewer");
        }
        else
        {
            agent.SetTraversable("Normal");
        }

		// Agents within 0.2 of home get no subgoals.
		if (Vector2.Distance(agent.tr.position, agent.startingPosition) > 0.2f) 
		{
			GoalPathTo gPathTo = new GoalPathTo();
			gPathTo.pathToPosition = agent.startingPosition;
			brain.AddSubgoal(this, gPathTo);

			GoalIdle gIdle = new GoalIdle();
			brain.AddSubgoal(this, gIdle);
        }



        // Stores the current rotation as curAngle so Process can compare it against startingAngle.
        agent.needsCurAngle = true;
        agent.curAngle = agent.tr.eulerAngles.z;

        agent.goalDetails.goalTimer = 0.0f;
        agent.goalDetails.goalTimer2 = 0.0f;
    }

    public override void Process()
    {
        base.Process();

        brain.ProcessSubgoals(this);
        brain.ReactivateIfFailed(this);

        // GoalPathTo.Terminate sets pathing to off, so this branch runs once the walk home has
        // ended.
        if (agent.pathing == AgentPathing.off)
        {
            agent.agentActive = false;
            if (agent.startingAngle != agent.curAngle)
            {
                agent.movement.RotateToAngleTransform(agent.startingAngle);
            }

            agent.goalDetails.JokeReal();
		}
    }

    public override void Terminate()
    {
        base.Terminate();



        brain.RemoveAllSubgoals(this);

        // Clears the flag set in Activate so the agent stops tracking curAngle.
        agent.needsCurAngle = false;
    }
}
