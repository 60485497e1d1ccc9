/*
 * Chases pathToAgent, which must be assigned before Activate since it is dereferenced there. The
 * destination is refreshed every tick from the target's curPosition, so the agent follows a moving
 * target.
 */
using UnityEngine;

[System.Serializable]
public class GoalPathToAgent : Goal 
{
    public Agent pathToAgent;

	public GoalPathToAgent()
    {
        goalName = "PathToAgent";
    }

    public override void Activate()
    {
        base.Activate();

        agent.SetFinalDestPosition(pathToAgent.curPosition);
        agent.SetFinalDestObject(pathToAgent);

        agent.pathing = AgentPathing.on;
    }

    public override void Process()
    {
        base.Process();

        // Re-sets the destination each tick because the target may have moved since the last one.
        agent.SetFinalDestPosition(pathToAgent.curPosition);
        agent.SetFinalDestObject(pathToAgent);

        if (agent.pathing != AgentPathing.nowhere)
        {
            agent.pathing = AgentPathing.on;
        }

        // Arrival uses the target's transform position and a tighter 0.32 threshold than
        // GoalPathTo's 0.72. Arrival is checked before failure.
        if (Vector2.Distance(agent.tr.position, pathToAgent.tr.position) <= 0.32f)
        {
            SetGoalState("Completed");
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
    }
}
