/*
 * Walks the agent toward the spot where it last saw pathToAgent, read from the relationship entry
 * indexed by agentID. Process refreshes the destination each frame, completes within 0.96 units,
 * and fails when pathing becomes 2. It removes itself from the parent goal as soon as line of
 * sight returns.
 */
using UnityEngine;

[System.Serializable]
public class GoalPathToLastSawAgent : Goal {

	public Agent pathToAgent;
	Relationship rel;
	public GoalPathToLastSawAgent(){
		goalName = "PathToLastSawAgent";
	}

	public override void Activate ()
	{
		base.Activate ();
		rel = agent.relationships.RelList2[pathToAgent.agentID];
		agent.SetFinalDestPosition(rel.lastSawPosition);
		agent.pathing = 1;
		
	}



	public override void Process ()
	{
		base.Process ();
		try
		{
			agent.SetFinalDestPosition(rel.lastSawPosition);
		}
		catch
		{
			rel.lastSawPosition = pathToAgent.tr.position;
			agent.SetFinalDestPosition(rel.lastSawPosition);	
		}

		// A pathing value of 2 is left alone so the failure check below can see it, and any other
		// value is reset to 1.
		if(agent.pathing != 2)
		{
			agent.pathing = 1;
		}
		if(Vector2.Distance(agent.tr.position, rel.lastSawPosition) <= 0.96f)
		{
			SetGoalState("Completed");
		}
		else if(agent.pathing == 2)
		{
			SetGoalState("Failed");
		}
		if(agent.pathing == 1)
		{
			if(rel.HasLOS(string.Empty))
			{
				brain.TerminateSubgoalType(parentGoal, "PathToLastSawAgent");
				brain.RemoveSubgoalType(parentGoal, "PathToLastSawAgent");
				
			}
		}
	}

	public override void Terminate ()
	{
		base.Terminate ();
		// Whichever way the goal ends, resetting pathing and stopping the path leave the agent
		// halted.
		agent.pathing = 0;
		agent.movement.PathStop();
	}
}
