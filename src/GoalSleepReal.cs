using UnityEngine;

//A goal for an agent to return to their starting location, and sleep there

[System.Serializable]
public class GoalSleepReal : Goal
{
    public GoalSleepReal()
    {
        goalName = "SleepReal";
    }

    /// <summary>
    /// Unlike GoalSitReal, this snaps to startingPosition however far the agent has been moved.
    /// </summary>
    public override void Activate()
    {
        base.Activate();

        //Override the agent LOS (AKA, we shouldn't be able to see anybody since we're asleep)
        agent.LOSRange = 0;
        agent.LOSCone = 0;

        //Spawn a sleep indictator
        gc.spawnerMain.SpawnStateIndicator(agent, "Sleep");

        //Update the current sprite angle
        agent.needsCurAngle = true;
        agent.curAngle = agent.tr.eulerAngles.z;

        //Return to the starting position
        agent.tr.position = agent.startingPosition;
        agent.rb.velocity = Vector2.zero;
    }

    /// <summary>
    /// Networksleeping is set on every tick, not only once in Activate.
    /// </summary>
    public override void Process()
    {
        base.Process();

        //If we are not pathing, rotate towards the correct direction
        if (agent.pathing == 0)
        {
            if (agent.startingAngle != agent.curAngle)
            {
                //Turn off the agent script to stop them from trying to move
                agent.movement.RotateToAngleTransform(agent.startingAngle);
                agent.agentActive = false;
            }
        }

        //Update Sleep Sync Var
        agent.Networksleeping = true;
    }

    /// <summary>
    /// LOS comes back as the fixed 13.44 range and 96 cone rather than values saved in Activate, so
    /// an agent with a different LOS before sleeping ends up with these.
    /// </summary>
    public override void Terminate()
    {
        base.Terminate();

        //Restore agent LOS
        agent.LOSRange = 13.44f;
        agent.LOSCone = 96;

        //Update Sleep Sync Var
        agent.Networksleeping = false;

        agent.needsCurAngle = false;
    }
}
