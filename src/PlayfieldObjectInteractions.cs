/*
 * Decides whether a pending targeting command can apply to a clicked object and returns true when
 * it can. When combineType is "Combine", it also carries out the action and hides the target
 * cursor. Any other combineType value only gets the yes/no answer, with no side effects. If the
 * acting object is tagged Agent, its commander's target type chooses which checks run against an
 * agent or ObjectReal target. Otherwise the acting object is treated as an altar that accepts dead
 * agents as offerings. Attack orders are spread to followers by scanning gc.agentList for agents
 * that the interactor can command.
 */
using UnityEngine;

public class PlayfieldObjectInteractions
{
	public bool TargetObject(PlayfieldObject playfieldObject, Agent interactingAgent, PlayfieldObject otherObject, string combineType)
	{
		if (playfieldObject.CompareTag("Agent"))
		{
			Agent agent = (Agent)playfieldObject;
			// Only these four target types are handled for an acting agent, and any other type
			// ends in false. LockpickDoor aimed at an agent also ends in false.
			if (agent.commander.target.targetType == "Attack" || agent.commander.target.targetType == "AllAttack" || agent.commander.target.targetType == "LockpickDoor" || agent.commander.target.targetType == "HackSomething")
			{
				if (otherObject != null && otherObject.CompareTag("Agent"))
				{
					Agent targetAgent = (Agent)otherObject;
					// The relationship entry must exist because the battle and flee assessments
					// below read it.
					if (agent != targetAgent && !targetAgent.invisible && !targetAgent.ghost && agent.relationships.RelDic.ContainsKey(targetAgent.UID))
					{
						Relationship relationship = agent.relationships.RelDic[targetAgent.UID];
						if (agent.commander.target.targetType == "HackSomething")
						{
							// An agent can be hacked only if it is alive and either has slave
							// owners or is a hackable killer robot or cop bot.
							if ((targetAgent.slaveOwners.Count > 0 || ((targetAgent.killerRobot || targetAgent.copBot) && targetAgent.hackable)) && !targetAgent.dead)
							{
								if (combineType == "Combine")
								{
									targetAgent.agentInteractions.HackSomething(agent, agent.commander, targetAgent);
									agent.agentInteractions.interactor.mainGUI.invInterface.HideTarget();
								}
								return true;
							}
						}
						else if (agent.commander.target.targetType != "LockpickDoor")
						{
							// For Attack or AllAttack, the target must be non-aligned, or the
							// agent must be submissive to its commander. The target must also be
							// free, alive, not zombified together with the agent, and in the same
							// lockdown zone.
							if ((agent.relationships.GetRelCode(targetAgent) != relStatus.Aligned || agent.relationships.GetRelCode(agent.commander) == relStatus.Submissive) && targetAgent.prisoner == 0 && !targetAgent.dead && agent != targetAgent && (!agent.zombified || !targetAgent.zombified) && !agent.gc.tileInfo.DifferentLockdownZones(targetAgent.curTileData, agent.curTileData))
							{
								if (combineType == "Combine")
								{
									for (int i = 0; i < agent.gc.agentList.Count; i++)
									{
										Agent follower = agent.gc.agentList[i];
										// A follower counts only if its employer or its commander
										// is the interactor and that leader can command it to
										// attack and be understood by it. If both routes fail, it
										// is skipped.
										if ((!(follower.employer != null) || !(follower.employer == agent.agentInteractions.interactor) || !follower.CanCommandAttack(follower, follower.employer) || !follower.CanUnderstandEachOther(follower.employer, false)) && (!(follower.commander != null) || !(follower.commander == agent.agentInteractions.interactor) || !follower.CanCommandAttack(follower, follower.commander) || !follower.CanUnderstandEachOther(follower.commander, false)))
										{
											continue;
										}
										// Without allAttack, only the agent itself acts. With
										// allAttack, every qualifying follower joins in.
										if (!agent.agentInteractions.allAttack && !(follower == agent))
										{
											continue;
										}
										int teamSize = follower.relationships.GetTeamSize(false);
										int targetTeamSize = targetAgent.relationships.GetTeamSize(false);
										// Own team size minus one is clamped to 1..100, so a team
										// of 1 or 2 counts as 1 and a team of 3 counts as 2. The
										// battle weight is 2f and the flee weight is 1f.
										float battleScore = follower.relationships.AssessBattle(targetAgent, Mathf.Clamp(teamSize - 1, 1, 100), targetTeamSize, 2f, 1f, relationship);
										float fleeScore = follower.relationships.AssessFlee(targetAgent, Mathf.Clamp(teamSize - 1, 1, 100), targetTeamSize, 1f, 1f, relationship);
										// Followers with slave owners and zombified followers
										// attack whatever the scores say. Any other follower
										// refuses unless its battle score beats its flee score.
										if (battleScore > fleeScore || follower.slaveOwners.Count > 0 || follower.zombified)
										{
											follower.agentInteractions.Attack(follower, agent.agentInteractions.interactor, targetAgent);
											agent.agentInteractions.interactor.mainGUI.invInterface.HideTarget();
										}
										else
										{
											follower.SayDialogue("WontAttack");
										}
									}
								}
								return true;
							}
						}
					}
				}
				else if (otherObject != null && otherObject.CompareTag("ObjectReal"))
				{
					ObjectReal objectReal = (ObjectReal)otherObject;
					bool isSubmissive = false;
					// Being submissive to the commander lifts the ownership restriction checked
					// below.
					if (agent.commander != null && agent.relationships.GetRelCode(agent.commander) == relStatus.Submissive)
					{
						isSubmissive = true;
					}
					// During a lockdown, objects in a different lockdown zone are rejected for
					// every target type.
					if (agent.gc.lockdown && agent.gc.tileInfo.GetTileData(objectReal.curPosition).lockdownZone != agent.curTileData.lockdownZone)
					{
						return false;
					}
					if (agent.commander.target.targetType == "LockpickDoor")
					{
						bool canLockpick = false;
						bool isWindow = false;
						// Windows always qualify, doors qualify only when locked, and all other
						// objects never do.
						if (objectReal.objectName == "Window")
						{
							canLockpick = true;
							isWindow = true;
						}
						else if (objectReal.objectName == "Door")
						{
							Door door = (Door)objectReal;
							if (door.locked)
							{
								canLockpick = true;
							}
						}
						// Ownership passes if the owner or the starting chunk differs, the agent's
						// ownerID is 0, or the agent is submissive. Prison objects qualify only on
						// the prison edge, and windows skip that test.
						if (canLockpick && (agent.ownerID != objectReal.owner || agent.startingChunk != objectReal.startingChunk || agent.ownerID == 0 || isSubmissive) && (objectReal.prisonObject == 0 || objectReal.onPrisonEdge || isWindow) && !objectReal.destroyed && !objectReal.destroying && !(objectReal.fire != null))
						{
							if (combineType == "Combine")
							{
								agent.agentInteractions.LockpickDoor(agent, agent.commander, objectReal);
								agent.agentInteractions.interactor.mainGUI.invInterface.HideTarget();
							}
							return true;
						}
					}
					else
					{
						if (agent.commander.target.targetType == "HackSomething")
						{
							// Hacking an object also needs it to be hackable, functional, and not
							// in use by anyone else.
							if ((agent.ownerID != objectReal.owner || agent.startingChunk != objectReal.startingChunk || agent.ownerID == 0 || isSubmissive) && objectReal.hackable && objectReal.functional && !objectReal.destroyed && !objectReal.destroying && !(objectReal.fire != null) && !objectReal.someoneInteracting)
							{
								if (combineType == "Combine")
								{
									agent.agentInteractions.HackSomething(agent, agent.commander, objectReal);
									agent.agentInteractions.interactor.mainGUI.invInterface.HideTarget();
								}
								return true;
							}
						}
						else if ((agent.ownerID != objectReal.owner || agent.startingChunk != objectReal.startingChunk || agent.ownerID == 0 || isSubmissive) && (objectReal.prisonObject == 0 || objectReal.onPrisonEdge) && !objectReal.destroyed && !objectReal.destroying && !(objectReal.fire != null) && !objectReal.notRealObject && !objectReal.OnFloor && objectReal.mouseable && !objectReal.cantBeDestroyed && !objectReal.cantMakeFollowersAttack && !objectReal.meleeCanPass)
						{
							// Attack targets must also be real, off the floor, mouseable and
							// destructible, and must allow followers to attack.
							if (combineType == "Combine")
							{
								// Only the server creates objectAgent, and only when it is absent,
								// before the attack orders go out.
								if (agent.gc.serverPlayer && objectReal.objectAgent == null)
								{
									objectReal.SpawnObjectAgent();
								}
								for (int j = 0; j < agent.gc.agentList.Count; j++)
								{
									Agent follower = agent.gc.agentList[j];
									if ((!(follower.employer != null) || !(follower.employer == agent.agentInteractions.interactor) || !follower.CanCommandAttack(follower, follower.employer) || !follower.CanUnderstandEachOther(follower.employer, false)) && (!(follower.commander != null) || !(follower.commander == agent.agentInteractions.interactor) || !follower.CanCommandAttack(follower, follower.commander) || !follower.CanUnderstandEachOther(follower.commander, false)))
									{
										continue;
									}
									if (!agent.agentInteractions.allAttack && !(follower == agent))
									{
										continue;
									}
									// Unlike agent targets, there is no battle or flee assessment
									// here, so every qualifying follower attacks the object.
									follower.agentInteractions.Attack(follower, agent.agentInteractions.interactor, objectReal);
									agent.agentInteractions.interactor.mainGUI.invInterface.HideTarget();
								}
							}
							return true;
						}
					}
				}
			}
		}
		else
		{
			// A caller that is not an agent is cast to ObjectReal and later to Altar, so only a
			// MakeOffering command issued through an altar can succeed.
			ObjectReal altarObject = (ObjectReal)playfieldObject;
			if (altarObject.commander != null && altarObject.commander.target.targetType == "MakeOffering" && otherObject != null && otherObject.CompareTag("Agent"))
			{
				Agent deadAgent = (Agent)otherObject;
				// The offering must be a dead agent not set to resurrect, lying indoors in the
				// altar's starting chunk.
				if (deadAgent.dead && !deadAgent.resurrect && deadAgent.curChunk == altarObject.startingChunk && deadAgent.gc.tileInfo.IsIndoors(deadAgent.tr.position))
				{
					if (combineType == "Combine")
					{
						Altar altar = (Altar)altarObject;
						altar.ChoseOffering(altarObject.commander, deadAgent);
						altarObject.commander.mainGUI.invInterface.HideTarget();
					}
					return true;
				}
				return false;
			}
		}
		// Every case that did not match a rule above ends here as not targetable.
		return false;
	}
}
