/*
 * Keeps an NPC at its starting spot listening to a joke-telling agent from the same starting
 * chunk. Activate queues a path home followed by a sit or idle subgoal, records the current angle,
 * and finds the teller. Process runs the subgoals, turns the agent back to its starting angle once
 * pathing is 0, and changes its default goal when the teller dies. Terminate clears the subgoals
 * and the teller reference.
 */
using UnityEngine;

[System.Serializable]
public class GoalListenToJokeNPC : Goal {

	public GoalListenToJokeNPC(){
		goalName = "ListenToJokeNPC";
		goalCode = goalType.ListenToJokeNPC;
	}

	public override void Activate ()
	{
		base.Activate ();
		baseGoal = true;
		if(agent.runBackToPosition || agent.goBackToPosition)
		{
			agent.SetTraversable("IgnoreFireSpewer");
		}
		else
		{
			agent.SetTraversable("Normal");
		}
		// Within 0.2 units the agent counts as already home, so no path is queued and only a
		// sitting listener gets a subgoal.
		if(Vector2.Distance(agent.tr.position, agent.startingPosition) > 0.2f)
		{
			GoalPathTo goalPathTo = new GoalPathTo();
			goalPathTo.pathToPosition = agent.startingPosition;
			brain.AddSubgoal(this, goalPathTo);
			if(agent.sitAndListenToJoke)
			{
				GoalSitReal sitting = new GoalSitReal();
				brain.AddSubgoal(this, sitting);
			}
			else
			{
				GoalIdle idle = new GoalIdle();
				brain.AddSubgoal(this, idle);
			}
		}
		else
		{
			if(agent.sitAndListenToJoke)
			{
				GoalSitReal sitting = new GoalSitReal();
				brain.AddSubgoal(this, sitting);
			}
		}
		// Process compares startingAngle against curAngle, which starts at the agent's current z
		// rotation.
		agent.needsCurAngle = true;
		agent.curAngle = agent.tr.eulerAngles.z;
		// Only the first agent in the list that shares the starting chunk and has Joke as its
		// default goal becomes the teller.
		for(int i = 0; i < gc.agentList.Count; i++)
		{
			Agent someAgent = gc.agentList[i];
			if(someAgent.startingChunk == agent.startingChunk)
			{
				if(someAgent.defaultGoalCode == goalType.Joke)
				{
					agent.listeningToAgentsJokeNPC = someAgent;
					if(someAgent.dead)
					{
						agent.SetDefaultGoal("WanderFar");
					}
					break;
				}
			}
		}
	}

	public override void Process ()
	{
		base.Process ();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if(agent.pathing == 0)
		{
			agent.agentActive = false;
			if(agent.startingAngle != agent.curAngle)
			{
				// Seated listeners keep their rotation, and only standing ones are turned back.
				if(!agent.sitAndListenToJoke)
				{
					agent.movement.RotateToAngleTransform(agent.startingAngle);
				}
			}
		}
		// When the teller dies, sitting listeners switch to Sit and standing ones switch to
		// WanderFar.
		if(agent.listeningToAgentsJokeNPC.dead)
		{
			if(agent.sitAndListenToJoke)
			{
				agent.SetDefaultGoal("Sit");
			}
			else
			{
				agent.SetDefaultGoal("WanderFar");
			}
		}
	}

	public override void Terminate ()
	{
		base.Terminate ();
		brain.RemoveAllSubgoals(this);
		agent.needsCurAngle = false;
		agent.listeningToAgentsJokeNPC = null;
	}
}
