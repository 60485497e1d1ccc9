using UnityEngine;

/// <summary>
/// Carries out the job a hired (or ordered) agent was given by workingForAgent:
/// Follow keeps near the employer, GoHere walks to assignedPos and stays there, Ruckus makes a
/// racket at assignedPos for a while, LockpickDoor opens assignedObject through GoalLockpickDoor,
/// HackSomething walks up to assignedObject (or assignedAgent) and hacks it, and Attack hunts
/// assignedAgent down and turns on it so the battle takes over. A finished job leaves the agent
/// following its employer, or without a job once the employer has let it go.
/// </summary>
[System.Serializable]
public class GoalDoJob : Goal
{
	public Agent workingForAgent;
	public string curJob = string.Empty;
	public jobType curJobCode;
	public Vector3 assignedPos;
	public Agent assignedAgent;
	public ObjectReal assignedObject;

	/// <summary>
	/// How long a ruckus goes on, in seconds.
	/// </summary>
	float ruckusTime = 10f;
	bool startedWork;

	public GoalDoJob()
	{
		goalName = "DoJob";
		goalCode = goalType.DoJob;
	}

	public override void Activate()
	{
		base.Activate();
		startedWork = false;
		agent.SetTraversable("Normal");
		switch (curJobCode)
		{
			case jobType.Follow:
				{
					GoalFollow gFollow = new GoalFollow();
					gFollow.followingAgent = agent.hasFollowing ? agent.following : workingForAgent;
					brain.AddSubgoal(this, gFollow);
				}
				break;
			case jobType.GoHere:
				{
					GoalPathTo gPathTo = new GoalPathTo();
					gPathTo.pathToPosition = assignedPos;
					brain.AddSubgoal(this, gPathTo);
					GoalIdle gIdle = new GoalIdle();
					brain.AddSubgoal(this, gIdle);
				}
				break;
			case jobType.Ruckus:
				{
					GoalPathTo gPathTo = new GoalPathTo();
					gPathTo.pathToPosition = assignedPos;
					brain.AddSubgoal(this, gPathTo);
					GoalIdle gIdle = new GoalIdle();
					brain.AddSubgoal(this, gIdle);
				}
				break;
			case jobType.LockpickDoor:
				{
					GoalLockpickDoor gLockpick = new GoalLockpickDoor();
					gLockpick.workingForAgent = workingForAgent;
					brain.AddSubgoal(this, gLockpick);
				}
				break;
			case jobType.HackSomething:
				if (assignedObject != null)
				{
					GoalPathToObject gPathToObject = new GoalPathToObject();
					gPathToObject.pathToObject = assignedObject;
					brain.AddSubgoal(this, gPathToObject);
					GoalRotateToObject gRotate = new GoalRotateToObject();
					gRotate.playfieldObject = assignedObject;
					brain.AddSubgoal(this, gRotate);
				}
				else if (assignedAgent != null)
				{
					GoalPathToAgent gPathToAgent = new GoalPathToAgent();
					gPathToAgent.pathToAgent = assignedAgent;
					brain.AddSubgoal(this, gPathToAgent);
					GoalRotateToObject gRotate = new GoalRotateToObject();
					gRotate.playfieldObject = assignedAgent;
					brain.AddSubgoal(this, gRotate);
				}
				GoalIdle gIdleHack = new GoalIdle();
				brain.AddSubgoal(this, gIdleHack);
				break;
			case jobType.Attack:
				agent.SetTraversable("AttackFlee");
				if (assignedAgent != null)
				{
					GoalPathToAgent gPathToAgent = new GoalPathToAgent();
					gPathToAgent.pathToAgent = assignedAgent;
					brain.AddSubgoal(this, gPathToAgent);
				}
				break;
		}
	}

	public override void Process()
	{
		base.Process();
		if (goalStateCode != goalStatus.Active)
		{
			return;
		}
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		if (goalStateCode != goalStatus.Active)
		{
			return;
		}
		switch (curJobCode)
		{
			case jobType.Follow:
				if (SubGoals.Count == 0)
				{
					// The one to follow is gone.
					FinishJob();
				}
				break;
			case jobType.Ruckus:
				ProcessRuckus();
				break;
			case jobType.LockpickDoor:
				// GoalLockpickDoor has run out of steps once the door is done; GoalDetails has
				// then settled the employment.
				if (SubGoals.Count == 0 || (SubGoals[0].goalStateCode == goalStatus.Active && SubGoals[0].SubGoals.Count == 0))
				{
					FinishJob();
				}
				break;
			case jobType.HackSomething:
				ProcessHack();
				break;
			case jobType.Attack:
				ProcessAttack();
				break;
		}
	}

	bool AtWorkPlace()
	{
		return agent.pathing == AgentPathing.off && SubGoals.Count > 0 && SubGoals[0].goalName == "Idle";
	}

	void ProcessRuckus()
	{
		if (!startedWork)
		{
			if (AtWorkPlace())
			{
				startedWork = true;
				agent.goalDetails.goalTimer = ruckusTime;
				agent.goalDetails.goalTimer2 = 0f;
			}
			return;
		}
		agent.goalDetails.RuckusReal();
		if (agent.goalDetails.goalTimer <= 0f)
		{
			FinishJob();
		}
	}

	void ProcessHack()
	{
		if (assignedObject == null && assignedAgent == null)
		{
			FinishJob();
			return;
		}
		if (!startedWork)
		{
			if (AtWorkPlace())
			{
				startedWork = true;
				agent.goalDetails.goalTimer = 0f;
				agent.goalDetails.goalTimer2 = 0f;
				agent.goalDetails.HackSomethingReal();
			}
			return;
		}
		agent.goalDetails.HackSomethingReal();
		// Once operating has begun goalTimer2 holds 9999; the hack is over when goalTimer runs
		// out (it is left at -9999 after a successful hack).
		if (agent.goalDetails.goalTimer <= 0f)
		{
			agent.isOperating = false;
			FinishJob();
		}
	}

	void ProcessAttack()
	{
		if (assignedAgent == null || assignedAgent.dead || assignedAgent.disappeared)
		{
			FinishJob();
			return;
		}
		float dist = Vector2.Distance(agent.tr.position, assignedAgent.tr.position);
		if (dist < 13.44f && agent.movement.HasLOSAgent(assignedAgent))
		{
			// Turning on the target puts it on the hate list, so battle takes over from here.
			if (agent.relationships.GetRelCode(assignedAgent) != relStatus.Hostile)
			{
				agent.relationships.SetRel(assignedAgent, "Hateful");
				agent.relationships.SetRelHate(assignedAgent, 5);
			}
		}
		if (SubGoals.Count == 0)
		{
			GoalPathToAgent gPathToAgent = new GoalPathToAgent();
			gPathToAgent.pathToAgent = assignedAgent;
			brain.AddSubgoal(this, gPathToAgent);
		}
	}

	/// <summary>
	/// An agent still employed goes back to following its employer; one let go has no job left.
	/// </summary>
	void FinishJob()
	{
		brain.RemoveAllSubgoals(this);
		if (agent.employer != null && curJobCode != jobType.Follow)
		{
			agent.job = "Follow";
			agent.jobCode = jobType.Follow;
			agent.jobBig = string.Empty;
			agent.jobBigCode = jobType.None;
			if (!agent.hasFollowing)
			{
				agent.SetFollowing(agent.employer);
			}
		}
		else
		{
			agent.job = string.Empty;
			agent.jobCode = jobType.None;
			agent.jobBig = string.Empty;
			agent.jobBigCode = jobType.None;
		}
		if (curJobCode == jobType.HackSomething || curJobCode == jobType.Attack || curJobCode == jobType.LockpickDoor)
		{
			agent.assignedAgent = null;
			agent.assignedObject = null;
		}
		SetGoalState("Completed");
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		if (curJobCode == jobType.HackSomething && agent.isOperating)
		{
			gc.audioHandler.StopOnClients(agent, "Operating");
			agent.isOperating = false;
		}
	}
}
