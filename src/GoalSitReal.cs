using UnityEngine;

//A goal for an agent to return to their sitting location, and resume their sitting state

[System.Serializable]
public class GoalSitReal : Goal
{
    public GoalSitReal()
    {
        goalName = "SitReal";
    }

    /// <summary>
    /// Snaps back to the seat only within 0.64 units of startingPosition; farther away the agent is
    /// not moved and no sitting direction is set, though Process still turns it towards
    /// startingAngle.
    /// </summary>
    public override void Activate()
    {
        base.Activate();

        //Ensure we are at the sitting position (AKA, we haven't been moved by an object)
        if (Vector2.Distance(agent.startingPosition, agent.tr.position) < 0.64f)
        {
            //Update the current sprite angle
            agent.needsCurAngle = true;
            agent.curAngle = agent.tr.eulerAngles.z;

            //Return to the sitting position
            agent.tr.position = agent.startingPosition;
            agent.rb.velocity = Vector2.zero;

            // Only N, S, E and W map to 1 to 4; any other startingDir leaves NetworksittingDir
            // unchanged. Terminate writes 0 to turn the sprite off.
            if (agent.startingDir == "N")
            {
                agent.objectMultExtra.NetworksittingDir = 1;
            }
            else if (agent.startingDir == "S")
            {
                agent.objectMultExtra.NetworksittingDir = 2;
            }
            else if (agent.startingDir == "E")
            {
                agent.objectMultExtra.NetworksittingDir = 3;
            }
            else if (agent.startingDir == "W")
            {
                agent.objectMultExtra.NetworksittingDir = 4;
            }
        }
    }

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

        //Reset goal once the lockdown has ended
        if (gc.justEndedLockdown == true)
        {
            SetGoalState("Completed");
        }
    }

    public override void Terminate()
    {
        base.Terminate();

        if (agent.dead == false)
        {
            //Turn off the special sprite
            agent.objectMultExtra.NetworksittingDir = 0;
        }

        agent.needsCurAngle = false;
    }
}
