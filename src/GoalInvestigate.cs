/*
 * Drives an agent through an investigation state machine kept in agent.investigation. The states
 * are: travel to investigatePosition (1), a fixed number of wander-and-pause search legs around it
 * (2), a walk back to startingPosition (3), and removal from the level (4). Activate queues
 * subgoals for whatever state the agent is already in. Process runs those subgoals each tick, then
 * checks distances and conditions to move to the next state and queue the next subgoals. States 5
 * and 6, set elsewhere, send the agent straight home.
 */
using UnityEngine;

[System.Serializable]
public class GoalInvestigate : Goal 
{
    /// <summary>
    /// Set true whenever a search leg is queued; nothing in this class reads it.
    /// </summary>
    public bool onSearch;
    /// <summary>
    /// Search legs still to run in state 2. Each queued leg decrements it, so the default of 3
    /// gives three legs before the agent heads home.
    /// </summary>
    public int numSearches = 3;

    public GoalInvestigate()
    {
        goalName = "Investigate";
        goalCode = goalType.Investigate;
        baseGoal = true;
    }

    public override void Activate()
    {
        base.Activate();
        
        // State 1 queues the full approach in order: path to the spot, face it, then pause for a
        // random time.
        if (agent.investigation == 1)
        {
            //Create subgoals based on type of investigation.
            //First, get to the spot where you knew of the investigation.
            GoalPathTo gPathTo = new GoalPathTo();
            gPathTo.pathToPosition = investigatePosition;
            brain.AddSubgoal(this, gPathTo);

            GoalRotateToPosition gRotateTo = new GoalRotateToPosition();
            gRotateTo.pos = investigatePosition;
            brain.AddSubgoal(this, gRotateTo);

            //Then take a short pause.
            GoalPause gPause = new GoalPause();
            gPause.pauseTime = Random.Range(0.5f, 1.5f);
            brain.AddSubgoal(this, gPause);
        }
        else if(agent.investigation == 2)
        {
            // Reactivating in state 2 or 3 only queues a path back to startingPosition.
            GoalPathTo gPathTo = new GoalPathTo();
            gPathTo.pathToPosition = agent.startingPosition;
            brain.AddSubgoal(this, gPathTo);
        }
        else if (agent.investigation == 3)
        {
            //Then go back to starting position.
            GoalPathTo gPathTo = new GoalPathTo();
            gPathTo.pathToPosition = agent.startingPosition;
            brain.AddSubgoal(this, gPathTo);
        }

        agent.SetTraversable("AttackFlee");
    }

    public override void Process()
    {
        base.Process();

        // Subgoals run first, and a failed one is handled before any transition is judged this
        // tick.
        brain.ProcessSubgoals(this);
        brain.ReactivateIfFailed(this);

        if (agent.pathing == AgentPathing.on && agent.investigation == 1)
        {
            //If going to investigate, once reached, start searching the area.
            float dist = Vector2.Distance(agent.tr.position, investigatePosition);
            // Within 1 unit counts as arrived. The approach path is dropped and the state becomes
            // 2. searchPosition is set to the current spot, so the distance check below is zero
            // and the first search leg is queued in this same tick.
            if(dist <= 1.0f)
            {
                brain.TerminateSubgoalType(this, "PathTo");
                brain.RemoveSubgoalType(this, "PathTo");
                agent.investigation = 2;

                searchPosition = agent.tr.position;
            }

            //If you're going to investigate a lockdown zone
            if (gc.lockdown && agent.investigation == 1 &&
                gc.tileInfo.DifferentLockdownZones(gc.tileInfo.GetTileData(agent.finalDestPosition), agent.curTileData))
            {
                brain.TerminateSubgoalType(this, "PathTo");
                brain.RemoveSubgoalType(this, "PathTo");
                agent.investigation = 2;

                searchPosition = agent.tr.position;
            }
        }

        bool startedSearch = false;

        if (agent.investigation == 2)
        {
            //If searching
            if(Vector2.Distance(agent.tr.position, searchPosition) <= 0.64f || searchPosition == Vector3.zero)
            {
                if (numSearches > 0)
                {
                    //Search
                    Vector3 pathToLoc = gc.tileInfo.FindWanderLocation(agent, false, investigatePosition);
                    GoalPathTo gTo = new GoalPathTo();
                    gTo.pathToPosition = pathToLoc;
                    brain.AddSubgoal(this, gTo);

                    GoalPause gPause = new GoalPause();
                    gPause.pauseTime = Random.Range(0.5f, 0.8f);
                    brain.AddSubgoal(this, gPause);

                    // The next leg starts once the agent is within 0.64 of this point.
                    searchPosition = pathToLoc;

                    //Search more
                    numSearches--;
                    onSearch = true;
                    // This flag stops the return branch below from firing in the tick a leg was
                    // queued. With numSearches 3, legs are queued at counts 3, 2 and 1; the count
                    // then reads 0, and the return condition holds from the next tick on.
                    startedSearch = true;
                }
            }
        }

        if (!startedSearch && (agent.investigation == 2 && numSearches == 0 ||
            agent.investigation == 5 || agent.investigation == 6))
        {
            // Only state 6 clears queued PathTo subgoals before heading home; state 5 keeps them.
            if (agent.investigation == 6)
            {
                brain.TerminateSubgoalType(this, "PathTo");
                brain.RemoveSubgoalType(this, "PathTo");
            }

            agent.investigation = 3;

            // Cop bots take WanderFar as their default goal instead of walking back to
            // startingPosition.
            if (agent.copBot)
            {
                agent.SetDefaultGoal("WanderFar");
            }
            else
            {
                //createGoal
                GoalPathTo gTo = new GoalPathTo();
                gTo.pathToPosition = agent.startingPosition;
                brain.AddSubgoal(this, gTo);
            }
        }

        if (agent.investigationTarget != null)
        {
            if(agent.investigation == 1 || agent.investigation == 2)
            {
                //If you're heading towards or searching a target that has since died, move towards returning home.
                if (agent.investigationTarget.dead &&
                    agent.relationships.RelList2[agent.investigationTarget.agentID].HasLOS() &&
                    agent.movement.InVisionBoundsAgent(agent.investigationTarget))
                {
                    brain.TerminateSubgoalType(this, "PathTo");
                    brain.RemoveSubgoalType(this, "PathTo");
                    agent.investigation = 3;

                    if (agent.copBot)
                    {
                        agent.SetDefaultGoal("WanderFar");
                    }
                    else
                    {
                        //createGoal
                        GoalPathTo gTo = new GoalPathTo();
                        gTo.pathToPosition = agent.startingPosition;
                        brain.AddSubgoal(this, gTo);
                    }
                }
            }
        }

        TileData searchSpot = gc.tileInfo.GetTileData(searchPosition);

        // Completion needs state 3 and a position within 0.64 of startingPosition. Setting state 4
        // first keeps this block from running again.
        if (agent.investigation == 3 && Vector2.Distance(agent.tr.position, agent.startingPosition) <= 0.64f)
        {
            //Completed
            //Disappear and remove here.
            agent.investigation = 4;
            SetGoalState("Completed");

            //Spawn particle effect
            agent.SpawnParticleEffect("Spawn", agent.tr.position);
            gc.audioHandler.Play(agent, "SpawnOnClients");

            //Disable collider
            agent.GetComponent<CircleCollider2D>().enabled = false;

            //Make statuseffects visuals disappear
            agent.statusEffects.Disappear();
            agent.objectMult.Disappear();

            // The danger object is destroyed only when gc.serverPlayer is set.
            if(gc.serverPlayer && agent.danger != null)
            {
                agent.danger.DestroyLate();
            }

			//The agent you were protecting no longer has a protector
			if (agent.protectingAgent != null) 
			{
				agent.protectingAgent.hasProtector = false;
			}

			//So you don't destroy corpse when deactivated
            agent.fakeDead = true;


            agent.DestroyLate();
        }
    }

    public override void Terminate()
    {
        base.Terminate();

        // Runs a direction change on the pathfinder before the queued subgoals are cleared.
        agent.pathfindingAI.DoMustChangeDirection();

        brain.RemoveAllSubgoals(this);
    }
}
