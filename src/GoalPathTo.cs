/*
 * Moves the agent to pathToPosition by handing it to the agent as its final destination and
 * keeping pathing on. The goal completes within 0.72 of the target and fails when pathing reports
 * nowhere. Terminate stops the path and switches pathing off.
 */
using UnityEngine;

[System.Serializable]
public class GoalPathTo : Goal
{
    public GoalPathTo()
    {
        goalName = "PathTo";
    }

    public override void Activate()
    {
        base.Activate();

        agent.SetFinalDestPosition(pathToPosition);
        // Clears any object target so movement follows the position alone.
        agent.SetFinalDestObject(null);

        agent.pathing = AgentPathing.on;
    }

    public override void Process()
    {
        base.Process();



        // Pathing is forced back on each tick unless it has turned to nowhere, which this goal
        // treats as failure.
        if (agent.pathing != AgentPathing.nowhere)
        {
            agent.pathing = AgentPathing.on;
		}

		// Arrival is checked before failure, so being within 0.72 completes the goal even when
		// pathing is nowhere.
		if (Vector2.Distance (agent.tr.position, pathToPosition) <= 0.72f) 
		{
			SetGoalState ("Completed");

            // A wanderFarDest reached on the way is reset to zero along with the arrival.
            if(agent.wanderFarDest != Vector3.zero && Vector2.Distance(agent.tr.position, agent.wanderFarDest) <= 0.72f)
            {
                agent.wanderFarDest = Vector3.zero;
            }
        }
        else if (agent.pathing == AgentPathing.nowhere)
        {
            SetGoalState("Failed");
        }
    }

    public override void Terminate()
    {
        base.Terminate();

        agent.pathing = AgentPathing.off;

        agent.movement.PathStop();

        // Ending any path, by completion or failure, clears investigatingCrime.
        agent.investigatingCrime = false;
    }
}
