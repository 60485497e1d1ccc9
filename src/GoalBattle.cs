using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GoalBattle : Goal
{
	public Agent battlingAgent;
	public int numSearches = 3;
	public bool onSearch;
	public Relationship relationship;

	public int timeInCombat;
	public int takeDrugsThreshold;

	public GoalBattle()
	{
		goalName = "Battle";
		goalCode = goalType.Battle;
	}

	public override void Activate()
	{
		base.Activate();
		bool setTrav = false;
		string previousTrav = string.Empty;

		// RelList2 is indexed by agentID, so battlingAgent must be set before Activate runs.
		relationship = agent.relationships.RelList2[battlingAgent.agentID];
		// Fight!
		if (!setTrav)
		{
			agent.relationships.RelList2[battlingAgent.agentID].hasLOS360 = true;
			GoalCombatEngage goal = new GoalCombatEngage();
			goal.battlingAgent = battlingAgent;
			brain.AddSubgoal(this, goal);
		}

		agent.SetTraversable("AttackFlee");
		if (battlingAgent.objectAgent && battlingAgent.assignedObjectReal != null && battlingAgent.assignedObjectReal.dangerousAttackable)
		{
			agent.SetTraversable("AttackingDangerousObject");
		}

		// The integer Range excludes its upper bound, so drugs come after 5 to 15 Process calls.
		takeDrugsThreshold = UnityEngine.Random.Range(5, 16);
	}

	public override void Process()
	{
		base.Process();
		brain.ProcessSubgoals(this);
		brain.ReactivateIfFailed(this);
		// A search that ended, or saw the opponent again, leaves no subgoal: the fight starts over, its searches counted on.
		if (SubGoals.Count == 0)
		{
			SetGoalState("Inactive");
		}

		if (SubGoals.Count > 0)
		{
			// Sometimes the client battles against the host's AI
			// and doesn't end battling even when it should, so add this check
			bool clientStop = false;
			bool clientCheck = false;
			// clientCheck applies only when the opponent is a remote player.
			if (gc.multiplayerMode && agent.opponent != null && agent.opponent.isPlayer != 0 && !agent.opponent.localPlayer)
			{
				clientCheck = true;
				clientStop = false;
				if (agent.combat.clientSaysStop)
				{
					clientStop = true;
				}
			}

			// Make other enforcers join in on the fight
			if (gc.levelTheme == 4 && agent.enforcer)
			{
				if (agent.curTileData.lockdownZone == battlingAgent.curTileData.lockdownZone && !agent.curTileData.lockdownWall && !agent.curTileData.dangerousToWalk)
				{
					if (AlarmButton.lockdownTimer < 10f || !gc.lockdown)
					{
						agent.CauseLockdown();
					}
				}
			}

			// Take drugs (only if the agent is really losing and has had time to make the decision)
			if (agent.combat.canTakeDrugs)
			{
				timeInCombat++;
				if (!agent.combat.tookDrugs && timeInCombat > takeDrugsThreshold)
				{
					string drug = agent.statusEffects.ChooseRandomDrugDealerStatusEffect();
					agent.statusEffects.AddStatusEffect(drug);
					gc.spawnerMain.SpawnStatusText(agent, "UseItem", "Syringe");
					gc.audioHandler.Play(agent, "UseSyringe");
					agent.combat.tookDrugs = true;
				}
			}

			// Check if lost track of opponent
			if (Vector2.Distance(agent.tr.position, relationship.lastSawPosition) <= 0.64f && !relationship.HasLOS("360") && numSearches > 0 && !clientCheck || (clientCheck && clientStop != false))
			{
				if (onSearch)
				{
					onSearch = false;
					agent.combat.onSearch = false;
				}
				// Go to last seen location
				brain.TerminateSubgoalType(this, "CombatEngage");
				brain.RemoveSubgoalType(this, "CombatEngage");
				// Try to go to a location away from the agent
				Vector3 searchLocation;
				int checks = 0;
				int checks2 = 0;
				do
				{
					// The first search looks near the opponent; later ones wander.
					if (numSearches == 3)
					{
						searchLocation = gc.tileInfo.FindSearchLocation(agent, battlingAgent);
					}
					else
					{
						searchLocation = gc.tileInfo.FindWanderLocation(agent);
					}
					checks++;
				}
				while(Vector2.Distance(agent.tr.position, searchLocation) < 6f && checks < 10);
				// If can't find a good location, allow the agent to search for a step in Wander Location
				if (checks == 10)
				{
					do
					{
						searchLocation = gc.tileInfo.FindWanderLocation(agent);
						checks2++;
					}
					while(Vector2.Distance(agent.tr.position, searchLocation) < 6f && checks2 < 10);
				}
				GoalPathToLastSawAgent subGoal = new GoalPathToLastSawAgent();
				subGoal.pathToAgent = battlingAgent;
				brain.AddSubgoal(this, subGoal);
				relationship.lastSawPosition = searchLocation;
				// At zero searches, searching stops until a noise or sight resets the count to 3.
				numSearches--;
				onSearch = true;
				agent.combat.onSearch = true;
			}
			// Check if gain track of opponent
			if (!relationship.HasLOS("360"))
			{
				foreach (KeyValuePair<int, Noise> nv in gc.noiseDic)
				{
					Noise loopNoise = nv.Value;
					// Don't let movement noises attract agents
					if (loopNoise.state != 0)
					{
						continue;
					}
					// Don't let sounds that attract make agents attack difficult areas directly (sounds that lead them to the source agent are ok)
					if (loopNoise.searchAgentSource == battlingAgent && !loopNoise.dontAttract && loopNoise.type != "WindowHelper" && loopNoise.type != "DoorHelper")
					{
						bool canGotoNoise = true;
						if (gc.lockdown)
						{
							if (gc.tileInfo.DifferentLockdownZones(loopNoise.curTileData, agent.curTileData) || gc.tileInfo.DifferentLockdownZones(battlingAgent.curTileData, agent.curTileData))
							{
								canGotoNoise = false;
							}
						}
						// Hearing is capped at the agent's range: a noise reaching 10 is heard
						// within 7 by an agent with range 7.
						if (Vector2.Distance(agent.tr.position, loopNoise.tr.position) < Mathf.Clamp(loopNoise.noiseDistance, 0f, agent.hearingRange) && !agent.statusEffects.hasStatusEffect("HearingBlocked"))
						{
							if (canGotoNoise)
							{
								numSearches = 3;
								relationship.lastSawPosition = loopNoise.tr.position;
								break;
							}
						}
					}
				}
			}
			else
			{
				numSearches = 3;
				onSearch = false;
				agent.combat.onSearch = false;
				agent.combat.clientSaysStop = false;
			}
		}
	}

	public override void Terminate()
	{
		base.Terminate();
		brain.RemoveAllSubgoals(this);
		agent.combat.onSearch = false;
		agent.combat.clientSaysStop = false;
		agent.SetTraversable("Normal");
	}
}
