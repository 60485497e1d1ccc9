using UnityEngine;

//A goal for an agent to run to an alarm button and report a fleeing agent
using UnityEngine.Networking;

[System.Serializable]
public class GoalTattle : Goal
{
    public AlarmButton alarmButton;
    public Agent fleeingAgent;

    public GoalTattle()
    {
        goalName = "Tattle";
        goalCode = goalType.Tattle;
    }

    public override void Activate()
    {
        base.Activate();

        //Subgoal - Go to an object
        GoalPathToObject paObject = new GoalPathToObject();
        paObject.pathToObject = alarmButton;
        brain.AddSubgoal(this, paObject);

        //Subgoal - Use an object
        GoalUseObject useObject = new GoalUseObject();
        useObject.objectReal = alarmButton;
        useObject.extraObject = fleeingAgent;
        brain.AddSubgoal(this, useObject);
    }

    public override void Process()
    {
        ///Run subgoals, reactivate the goal if a subgoal fails
        base.Process();
        brain.ProcessSubgoals(this);
        brain.ReactivateIfFailed(this);

        //If the alarm button is used...
        if (alarmButton.switchOn == true)
        {
            // Checked on every tick after the subgoals run; a button already on, whoever pressed
            // it, completes the goal, and switchOn takes precedence over destroyed.
            SetGoalState("Completed");

            // With prisonObject not 0 the goal still completes, but nobody is reported.
            if (alarmButton.prisonObject == 0)
            {
                agent.TattleOnAgent(fleeingAgent);
            }
        }
        else if (alarmButton.destroyed == true)
        {
            SetGoalState("Failed");
        }
    }

    public override void Terminate()
    {
        base.Terminate();
        // Subgoals are cleared on completion and failure alike.
        brain.RemoveAllSubgoals(this);
    }
}
