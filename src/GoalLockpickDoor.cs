/*
 * Queues a fixed sequence: walk to agent.assignedPos, face agent.assignedObject, then run
 * GoalLockpickDoorReal. Process advances these subgoals each tick and passes a failed one to
 * brain.ReactivateIfFailed.
 */
using UnityEngine;

[System.Serializable]
public class GoalLockpickDoor : Goal 
{
    public Agent workingForAgent;

    public GoalLockpickDoor()
    {
        goalName = "LockpickDoor";
    }

    public override void Activate()
    {
        base.Activate();

        // The subgoals are added in execution order, so the lockpick step comes only after
        // arriving and turning.
        GoalPathTo gPathTo = new GoalPathTo();
        gPathTo.pathToPosition = agent.assignedPos;
        brain.AddSubgoal(this, gPathTo);

        GoalRotateToObject gRotate = new GoalRotateToObject();
        gRotate.playfieldObject = agent.assignedObject;
        brain.AddSubgoal(this, gRotate);

        GoalLockpickDoorReal gReal = new GoalLockpickDoorReal();
        brain.AddSubgoal(this, gReal);
    }

    public override void Process()
    {
        base.Process();

        brain.ProcessSubgoals(this);
        brain.ReactivateIfFailed(this);
    }

    public override void Terminate()
    {
        base.Terminate();
        brain.RemoveAllSubgoals(this);
    }
}
