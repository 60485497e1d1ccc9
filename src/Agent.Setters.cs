/*
 * Holds the Agent members that set or update per-agent state, and keeps the related flags, shared
 * game-controller lists and timers in step with it. The relation setters keep each reference
 * paired with a bool that says whether it is set. Several methods hand delayed or expiring work to
 * coroutines: job changes, tattling memory, temporary running, clearing the employer and the
 * suicide retry. Other members handle brain activation, which keeps the controller's agent lists
 * in sync, camera visibility and light alpha, indoor retreat, and the pathfinding tag mask that
 * controls where the agent may path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class Agent : PlayfieldObject
{
	/// <summary>
	/// Resets the gun's extended-fire timer and waits 0.15 seconds. If the timer has grown past 0.1
	/// by then, or the agent has disappeared or is teleporting, the eight named fire and loop
	/// sounds on this agent are faded.
	/// </summary>
	public IEnumerator StartedFire(Bullet myBullet)
	{
		gun.timeSinceLastExtendedFire = 0f;
		yield return new WaitForSeconds(0.15f);
		if (gun.timeSinceLastExtendedFire > 0.1f || disappeared || teleporting)
		{
			gc.audioHandler.Fade(this, "FlamethrowerFire");
			gc.audioHandler.Fade(this, "FlamethrowerLoop");
			gc.audioHandler.Fade(this, "GhostGibberFire");
			gc.audioHandler.Fade(this, "GhostGibberLoop");
			gc.audioHandler.Fade(this, "LeafBlowerFire");
			gc.audioHandler.Fade(this, "LeafBlowerLoop");
			gc.audioHandler.Fade(this, "FireExtinguisherFire");
			gc.audioHandler.Fade(this, "FireExtinguisherLoop");
		}
		yield break;
	}

	/// <summary>
	/// Waits 0.3 seconds before storing the new job, then derives its enum code through GetJobCode.
	/// The default empty string ends up as None.
	/// </summary>
	public IEnumerator ChangeJobBig(string newJob = "")
	{
		yield return new WaitForSeconds(0.3f);
		jobBig = newJob;
		jobBigCode = GetJobCode(jobBig);
		yield break;
	}

	/// <summary>
	/// Maps exactly "Follow", "GoHere", "Ruckus" and "Attack" to their enum values with a
	/// case-sensitive match. Null, empty and any other string give None; for example, "attack"
	/// returns None.
	/// </summary>
	public Agent.jobType GetJobCode(string jobString)
	{
		Agent.jobType result = Agent.jobType.None;
		if (jobString != null)
		{
			if (!(jobString == string.Empty))
			{
				if (!(jobString == "Follow"))
				{
					if (!(jobString == "GoHere"))
					{
						if (!(jobString == "Ruckus"))
						{
							if (jobString == "Attack")
							{
								result = Agent.jobType.Attack;
							}
						}
						else
						{
							result = Agent.jobType.Ruckus;
						}
					}
					else
					{
						result = Agent.jobType.GoHere;
					}
				}
				else
				{
					result = Agent.jobType.Follow;
				}
			}
			else
			{
				result = Agent.jobType.None;
			}
		}
		return result;
	}

	/// <summary>
	/// Scans every real object, destroyed ones included, for the nearest AlarmButton whose
	/// noLockdown is false, then triggers its lockdown. The 99999 starting distance ignores buttons
	/// farther than that, and because the comparison is strict the first button found wins a tie.
	/// If no button qualifies, nothing happens.
	/// </summary>
	public void CauseLockdown()
	{
		float maxValue = 99999f;
		AlarmButton alarmButton = null;
		for (int i = 0; i < gc.objectRealListWithDestroyed.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealListWithDestroyed[i];
			if (objectReal.objectName == "AlarmButton" && objectReal != null)
			{
				// The cast relies on every object named "AlarmButton" being of that type; any
				// other type here throws.
				AlarmButton candidateButton = (AlarmButton)objectReal;
				float distance = Vector2.Distance(curPosition, objectReal.curPosition);
				if (distance < maxValue && !candidateButton.noLockdown)
				{
					alarmButton = candidateButton;
					maxValue = distance;
				}
			}
		}
		if (alarmButton != null)
		{
			alarmButton.DoLockdown();
		}
	}

	/// <summary>
	/// True when the agent fills at least one of the four quest roles: giver, ender, rescue target
	/// or kill target.
	/// </summary>
	public bool QuestInvolvementFull()
	{
		return questGiverQuest != null || questEnderQuest != null || rescueForQuest != null || killForQuest != null;
	}

	/// <summary>
	/// Knocks the agent down: leaves any box, sets the whole-body hitbox mode to 2, cancels a
	/// forward charge and sets the networked tripped flag, recording the item that caused it.
	/// </summary>
	public void Trip(Item causerObject = null)
	{
		statusEffects.ExitBox(false);
		agentHitboxScript.wholeBodyMode = 2;
		movement.StopChargingForward();
		Networktripped = true;
		wholeBody.damagerItem = causerObject;
		if (isPlayer > 0)
		{
			if (localPlayer)
			{
				// isPlayer counts from 1, so the button lock uses the zero-based player index. The
				// "Trip" key lets that same lock be lifted by name.
				gc.playerControl.SetCantPressGameplayButtons("Trip", 1, isPlayer - 1);
			}
		}
		else if (mostRecentGoal == "Battle")
		{
			// Non-players that were fighting remember it, so the battle state can be picked up
			// after the trip.
			battlingBeforeTrip = true;
		}
	}

	public void Jump()
	{
		// The jumped flag makes repeated calls no-ops until other code clears it, so the network
		// jump is sent only once.
		if (jumped)
		{
			return;
		}
		objectMult.Jump();
		statusEffects.ExitBox(false);
		movement.StopChargingForward();
		float jumpAngle = tr.rotation.z - 90f;
		Vector2 jumpDirection = Quaternion.AngleAxis(jumpAngle, Vector3.forward) * Vector3.up;
		jumped = true;
		agentHitboxScript.ExitWater();
	}

	/// <summary>
	/// Kills the player agent by its own hand. In multiplayer only the server acts: it announces
	/// the event, sends an RPC to each other player, flags them as suicided and then runs
	/// SuicideMult for itself. Offline, a living player (or one that finished the level
	/// immediately) is killed at once, and otherwise a retry coroutine is queued. In coop or
	/// four-player mode the loop afterwards does the same for players two to four.
	/// </summary>
	public void Suicide()
	{
		Debug.Log(string.Concat(new object[]
		{
			"Suicide ",
			gc.playerAgent.dead,
			" - ",
			gc.playerAgent.finishedLevelImmediate,
			" - ",
			gc.playerAgent.suicided
		}));
		if (gc.multiplayerMode)
		{
			if (!gc.serverPlayer)
			{
				return;
			}
			// This is the negation of the offline kill condition: a player who is already dead
			// without an immediate finish, or who has already suicided, is left alone.
			if ((gc.playerAgent.dead && !gc.playerAgent.finishedLevelImmediate) || gc.playerAgent.suicided)
			{
				return;
			}
			gc.playerAgent.objectMult.SendChatAnnouncement("Suicided", string.Empty, string.Empty);
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				if (gc.playerAgentList[i] != gc.playerAgent)
				{
					gc.playerAgentList[i].objectMult.CallRpcSuicide(gc.menuGUI.demoOver);
					// Finish and fake-dead flags are cleared so the death counts as a real death
					// rather than a level exit.
					gc.playerAgentList[i].finishedLevel = false;
					gc.playerAgentList[i].finishedLevelImmediate = false;
					gc.playerAgentList[i].fakeDead = false;
					gc.playerAgentList[i].suicided = true;
				}
			}
			this.SuicideMult();
			return;
		}
		else if ((!gc.playerAgent.dead || gc.playerAgent.finishedLevelImmediate) && !gc.playerAgent.suicided)
		{
			gc.playerAgent.finishedLevel = false;
			gc.playerAgent.finishedLevelImmediate = false;
			gc.playerAgent.fakeDead = false;
			gc.finishedLevel = false;
			gc.playerAgent.suicided = true;
			// Invincible is removed before the 200-point health drop below. The death method
			// records whether giant bombs had already gone off; ghosts keep their existing death
			// method.
			gc.playerAgent.statusEffects.RemoveStatusEffect("Invincible", false);
			if (!gc.playerAgent.ghost)
			{
				if (gc.levelFeelingsScript.giantBombsExploded)
				{
					gc.playerAgent.deathMethod = "GiantBomb";
					gc.playerAgent.deathKiller = "Self";
				}
				else
				{
					gc.playerAgent.deathMethod = "Suicide";
					gc.playerAgent.deathKiller = "Self";
				}
			}
			gc.playerAgent.statusEffects.ChangeHealth(-200f);
			gc.ScreenShake(0.5f, 40f, gc.playerAgent.tr.position, null);
			// The noise comes from this agent's position and names this agent as its source, while
			// the screen shake centres on the player agent.
			gc.spawnerMain.SpawnNoise(tr.position, 3f, null, null, this);
		}
		else if (!gc.playerAgent.suiciding)
		{
			// Deferred retry. The suiciding flag, set at the start of SuicideWhenPossible, stops a
			// second waiting coroutine from being queued.
			gc.playerAgent.StartCoroutine(gc.playerAgent.SuicideWhenPossible());
		}
		if (!gc.coopMode && !gc.fourPlayerMode)
		{
			return;
		}
		for (int j = 0; j < gc.playerAgentList.Count; j++)
		{
			Agent agent = gc.playerAgentList[j];
			Debug.Log(string.Concat(new object[]
			{
				"Suicide Coop: ",
				agent,
				" - ",
				agent.dead,
				" - ",
				agent.finishedLevelImmediate,
				" - ",
				agent.suicided,
				" - ",
				agent.isPlayer
			}));
			// Player one has already been handled above and then has suicided set, so in practice
			// this branch acts only on the other players, and the isPlayer > 1 guard inside makes
			// that explicit.
			if ((!agent.dead || agent.finishedLevelImmediate) && !agent.suicided)
			{
				agent.finishedLevel = false;
				agent.finishedLevelImmediate = false;
				agent.fakeDead = false;
				gc.finishedLevel = false;
				agent.suicided = true;
				if (agent.isPlayer > 1)
				{
					agent.statusEffects.RemoveStatusEffect("Invincible", false);
					if (!agent.ghost)
					{
						if (gc.levelFeelingsScript.giantBombsExploded)
						{
							agent.deathMethod = "GiantBomb";
							agent.deathKiller = "Self";
						}
						else
						{
							agent.deathMethod = "Suicide";
							agent.deathKiller = "Self";
						}
					}
					agent.statusEffects.ChangeHealth(-200f);
					this.gc.ScreenShake(0.5f, 40f, agent.tr.position, null);
					this.gc.spawnerMain.SpawnNoise(agent.tr.position, 3f, null, null, agent);
				}
			}
			else if (!agent.suiciding && agent.isPlayer > 1)
			{
				agent.StartCoroutine(agent.SuicideWhenPossible());
			}
		}
	}

	/// <summary>
	/// Networked counterpart that runs on each machine for its own player agent. It follows the
	/// offline kill steps, also clears resurrect, reports all-dead when running on the server, and
	/// schedules the death-notification fallback.
	/// </summary>
	public void SuicideMult()
	{
		Debug.Log(string.Concat(new object[]
		{
			"SuicideMult ",
			gc.playerAgent.suicided,
			" - ",
			gc.playerAgent.suiciding
		}));
		if (!gc.playerAgent.suicided)
		{
			gc.playerAgent.finishedLevel = false;
			gc.playerAgent.finishedLevelImmediate = false;
			gc.playerAgent.fakeDead = false;
			gc.finishedLevel = false;
			gc.playerAgent.suicided = true;
			gc.playerAgent.statusEffects.RemoveStatusEffect("Invincible", false);
			gc.playerAgent.resurrect = false;
			if (!gc.playerAgent.ghost)
			{
				if (gc.levelFeelingsScript.giantBombsExploded)
				{
					gc.playerAgent.deathMethod = "GiantBomb";
					gc.playerAgent.deathKiller = "Self";
				}
				else
				{
					gc.playerAgent.deathMethod = "Suicide";
					gc.playerAgent.deathKiller = "Self";
				}
			}
			gc.playerAgent.statusEffects.ChangeHealth(-200f);
			gc.ScreenShake(0.5f, 40f, gc.playerAgent.tr.position, null);
			gc.spawnerMain.SpawnNoise(tr.position, 3f, null, null, this);
			if (gc.serverPlayer)
			{
				objectMult.AllDead(true);
			}
			StartCoroutine(QuestNotificationFailSafe());
		}
		else if (!gc.playerAgent.suiciding)
		{
			gc.playerAgent.StartCoroutine(gc.playerAgent.SuicideWhenPossible());
		}
	}

	/// <summary>
	/// After three seconds, shows the quest notification's death screen if the game-over state has
	/// not been reached by then, so the death is still announced if nothing else ended the game.
	/// </summary>
	private IEnumerator QuestNotificationFailSafe()
	{
		yield return new WaitForSeconds(3f);
		if (!mainGUI.questNotification.gameIsOver)
		{
			StartCoroutine(gc.mainGUI.questNotification.Dead());
		}
		yield break;
	}

	/// <summary>
	/// Marks the agent as waiting, then polls once per frame until it is neither dead nor a ghost.
	/// It then retries Suicide unless the game is already over.
	/// </summary>
	private IEnumerator SuicideWhenPossible()
	{
		suiciding = true;
		while (dead || ghost)
		{
			yield return null;
		}
		if (!gc.mainGUI.questNotification.gameIsOver)
		{
			Suicide();
		}
		yield break;
	}

	/// <summary>
	/// Guarded by brain.active, so additions and removals happen in pairs. Activation puts the
	/// agent into the active-brain ID and agent lists, the last-saw list and, without duplicates,
	/// the fixed-update list, and it only does this when a GameObject exists. Deactivation removes
	/// the agent from the lists and clears line-of-sight flags on every relationship.
	/// </summary>
	public void SetBrainActive(bool isActive)
	{
		if (isActive)
		{
			if (!brain.active && go != null)
			{
				brain.active = true;
				gc.activeBrainAgentListIDs.Add(agentID);
				gc.activeBrainAgentList.Add(this);
				if (!gc.agentFixedUpdateList.Contains(this))
				{
					gc.agentFixedUpdateList.Add(this);
				}
				gc.lastSawAgentList.Add(this);
			}
		}
		else if (brain.active)
		{
			brain.active = false;
			gc.activeBrainAgentListIDs.Remove(agentID);
			gc.activeBrainAgentList.Remove(this);
			// A dead agent keeps its fixed updates until deadFiveSeconds is set, unless it is a
			// war-zone agent.
			if (!dead || deadFiveSeconds || warZoneAgent)
			{
				gc.agentFixedUpdateList.Remove(this);
			}
			// Dead agents stay in the last-saw list unless they teleported or fell in a hole, and
			// frozen agents are never removed here.
			if (!dead || teleporting || fellInHole)
			{
				if (!frozen)
				{
					gc.lastSawAgentList.Remove(this);
				}
			}
			List<Relationship> relList = relationships.RelList;
			for (int i = 0; i < relList.Count; i++)
			{
				relList[i].hasLOS = false;
				relList[i].hasLOS360 = false;
			}
		}
	}

	public void TattleOnAgent(Agent myAgent)
	{
		StartCoroutine(TattleOnAgent2(myAgent));
	}

	/// <summary>
	/// Remembers the tattled agent for 30 seconds, then keeps waiting frame by frame while a
	/// lockdown lasts, and only then forgets it.
	/// </summary>
	private IEnumerator TattleOnAgent2(Agent myAgent)
	{
		tattledOnAgents.Add(myAgent);
		yield return new WaitForSeconds(30f);
		while (gc.lockdown)
		{
			yield return null;
		}
		tattledOnAgents.Remove(myAgent);
		yield break;
	}

	/// <summary>
	/// The bool mirrors whether an opponent is set. A non-null opponent marks both agents as in
	/// combat recently.
	/// </summary>
	public void SetOpponent(Agent myOpponent)
	{
		if (myOpponent == null)
		{
			hasOpponent = false;
		}
		else
		{
			hasOpponent = true;
			SetInCombatRecently();
			myOpponent.SetInCombatRecently();
		}
		opponent = myOpponent;
	}

	/// <summary>
	/// Same pattern as the other setters: the has-flag tracks whether the reference is non-null.
	/// Assigning the field directly would leave the two out of step.
	/// </summary>
	public void SetPreviousOpponent(Agent myPreviousOpponent)
	{
		if (myPreviousOpponent == null)
		{
			hasPreviousOpponent = false;
		}
		else
		{
			hasPreviousOpponent = true;
		}
		previousOpponent = myPreviousOpponent;
	}

	public void SetEmployer(Agent myEmployer)
	{
		if (myEmployer == null)
		{
			hasEmployer = false;
		}
		else
		{
			hasEmployer = true;
		}
		employer = myEmployer;
	}

	public void SetEmployerNullLate()
	{
		StartCoroutine(SetEmployerNullLate2());
	}

	/// <summary>
	/// Clears the employer one frame later rather than during the current call.
	/// </summary>
	private IEnumerator SetEmployerNullLate2()
	{
		yield return null;
		SetEmployer(null);
		yield break;
	}

	public void SetPreviousEmployer(Agent myPreviousEmployer)
	{
		if (myPreviousEmployer == null)
		{
			hasPreviousEmployer = false;
		}
		else
		{
			hasPreviousEmployer = true;
		}
		previousEmployer = myPreviousEmployer;
	}

	public void SetFormerEmployer(Agent myFormerEmployer)
	{
		if (myFormerEmployer == null)
		{
			hasFormerEmployer = false;
		}
		else
		{
			hasFormerEmployer = true;
		}
		formerEmployer = myFormerEmployer;
	}

	/// <summary>
	/// Null is replaced by the game controller's dummy agent, so the stored reference is never
	/// null. The dummy, passed in directly or through a null, counts as "no hitter".
	/// </summary>
	public void SetJustHitByAgent(Agent myJustHitByAgent)
	{
		if (myJustHitByAgent == null)
		{
			hasJustHitByAgent = false;
			myJustHitByAgent = gc.dummyAgent;
		}
		else
		{
			if (myJustHitByAgent == gc.dummyAgent)
			{
				hasJustHitByAgent = false;
			}
			else
			{
				hasJustHitByAgent = true;
			}
		}
		justHitByAgent = myJustHitByAgent;
	}

	public void SetArrestingAgent(Agent myArrestingAgent)
	{
		if (myArrestingAgent == null)
		{
			hasArrestingAgent = false;
		}
		else
		{
			hasArrestingAgent = true;
		}
		arrestingAgent = myArrestingAgent;
	}

	public void SetBitingAgent(Agent myBitingAgent)
	{
		if (myBitingAgent == null)
		{
			hasBitingAgent = false;
		}
		else
		{
			hasBitingAgent = true;
		}
		bitingAgent = myBitingAgent;
	}

	/// <summary>
	/// Also turns the melee container animator on while an arrest is in progress and off when it
	/// ends.
	/// </summary>
	public void SetGettingArrestedByAgent(Agent myGettingArrestedByAgent)
	{
		if (myGettingArrestedByAgent == null)
		{
			hasGettingArrestedByAgent = false;
			melee.meleeContainerAnim.enabled = false;
		}
		else
		{
			hasGettingArrestedByAgent = true;
			melee.meleeContainerAnim.enabled = true;
		}
		gettingArrestedByAgent = myGettingArrestedByAgent;
	}

	public void SetGettingBitByAgent(Agent myGettingBitByAgent)
	{
		if (myGettingBitByAgent == null)
		{
			hasGettingBitByAgent = false;
		}
		else
		{
			hasGettingBitByAgent = true;
		}
		// This reference is kept on the multiplayer component rather than on the agent itself.
		objectMult.gettingBitByAgent = myGettingBitByAgent;
	}

	public void SetStealingFromAgent(Agent myStealingFromAgent)
	{
		if (myStealingFromAgent == null)
		{
			hasStealingFromAgent = false;
		}
		else
		{
			hasStealingFromAgent = true;
		}
		stealingFromAgent = myStealingFromAgent;
	}

	public void SetBitingTarget(Agent myBitingTarget)
	{
		if (myBitingTarget == null)
		{
			hasBitingTarget = false;
		}
		else
		{
			hasBitingTarget = true;
		}
		bitingTarget = myBitingTarget;
	}

	public void SetCannibalizingTarget(Agent myCannibalizingTarget)
	{
		if (myCannibalizingTarget == null)
		{
			hasCannibalizingTarget = false;
		}
		else
		{
			hasCannibalizingTarget = true;
		}
		cannibalizingTarget = myCannibalizingTarget;
	}

	public void SetGoGettingTarget(Item myGoGettingTarget)
	{
		if (myGoGettingTarget == null)
		{
			hasGoGettingTarget = false;
		}
		else
		{
			hasGoGettingTarget = true;
		}
		goGettingTarget = myGoGettingTarget;
	}

	public void SetFollowing(Agent myFollowing)
	{
		if (myFollowing == null)
		{
			hasFollowing = false;
			followingNum = 0;
		}
		else
		{
			hasFollowing = true;
			// The followed agent's ID is stored alongside the reference; it is 0 when nothing is
			// followed.
			followingNum = myFollowing.agentID;
		}
		following = myFollowing;
	}

	/// <summary>
	/// The timer starts only when running is switched on from off with a nonzero time; with a time
	/// of 0 it stays on until switched off. For example, calls of (true, 5) at t=0, (false, 0) at
	/// t=2 and (true, 5) at t=3 start two timers, and the first one turns running off at t=5.
	/// </summary>
	public void SetTempRun(bool isOn, float runTime)
	{
		if (runTime != 0f && !tempRun && isOn)
		{
			StartCoroutine(SetTempRun2(runTime));
		}
		tempRun = isOn;
	}

	private IEnumerator SetTempRun2(float runTime)
	{
		yield return new WaitForSeconds(runTime);
		tempRun = false;
		yield break;
	}

	/// <summary>
	/// Players always count as on camera. Inactive-brain agents that are alive, unfrozen and not
	/// possessed count as off camera on the server, and object agents always do. Otherwise the
	/// position is projected into each local player's camera viewport. The result is cached in
	/// onCamera, which SetLightBrightness reads.
	/// </summary>
	public bool AgentOnCamera()
	{
		if (isPlayer != 0)
		{
			onCamera = true;
			return true;
		}
		if ((!brain.active && !dead && !frozen && !wasPossessed2 && gc.serverPlayer) || objectAgent)
		{
			onCamera = false;
			return false;
		}
		Vector2 position = tr.position;
		Vector2 viewportPoint = gc.playerAgent.agentCamera.originalCamera.WorldToViewportPoint(position);
		// A viewport range of -0.1 to 1.1 allows a 10% margin beyond the screen edge, so (1.05,
		// 0.5) counts as visible and (1.2, 0.5) does not.
		if (viewportPoint.x > -0.1f && viewportPoint.x < 1.1f && viewportPoint.y > -0.1f && viewportPoint.y < 1.1f)
		{
			onCamera = true;
			return true;
		}
		if (gc.coopMode || gc.fourPlayerMode)
		{
			viewportPoint = gc.playerAgent2.agentCamera.originalCamera.WorldToViewportPoint(position);
			if (viewportPoint.x > -0.1f && viewportPoint.x < 1.1f && viewportPoint.y > -0.1f && viewportPoint.y < 1.1f)
			{
				onCamera = true;
				return true;
			}
			if (gc.fourPlayerMode)
			{
				viewportPoint = gc.playerAgent3.agentCamera.originalCamera.WorldToViewportPoint(position);
				if (viewportPoint.x > -0.1f && viewportPoint.x < 1.1f && viewportPoint.y > -0.1f && viewportPoint.y < 1.1f)
				{
					onCamera = true;
					return true;
				}
				// Player four's camera is checked only when the session is not three-player.
				if (!gc.sessionDataBig.threePlayer)
				{
					viewportPoint = gc.playerAgent4.agentCamera.originalCamera.WorldToViewportPoint(position);
					if (viewportPoint.x > -0.1f && viewportPoint.x < 1.1f && viewportPoint.y > -0.1f && viewportPoint.y < 1.1f)
					{
						onCamera = true;
						return true;
					}
				}
			}
		}
		onCamera = false;
		return false;
	}

	/// <summary>
	/// Tests a single player's camera and leaves onCamera unchanged. For isPlayer values 2 to 4 it
	/// uses that player's camera; otherwise it uses the first player agent's camera.
	/// </summary>
	public bool AgentOnCameraQuick(Agent playerAgent)
	{
		if ((!brain.active && !dead && !frozen && !wasPossessed2 && gc.serverPlayer) || objectAgent)
		{
			return false;
		}
		Vector2 position = tr.position;
		Vector2 viewportPoint = gc.playerAgent.agentCamera.originalCamera.WorldToViewportPoint(position);
		switch (playerAgent.isPlayer)
		{
		case 2:
			viewportPoint = playerAgent.agentCamera.originalCamera.WorldToViewportPoint(position);
			break;
		case 3:
			viewportPoint = playerAgent.agentCamera.originalCamera.WorldToViewportPoint(position);
			break;
		case 4:
			viewportPoint = playerAgent.agentCamera.originalCamera.WorldToViewportPoint(position);
			break;
		}
		return viewportPoint.x > -0.1f && viewportPoint.x < 1.1f && viewportPoint.y > -0.1f && viewportPoint.y < 1.1f;
	}

	public void OnCameraFirstTime()
	{
		onCameraOnce = true;
		StartCoroutine(OnCameraFirstTime2());
	}

	/// <summary>
	/// Lets the head, arms and legs animators update for exactly one frame whatever the renderer
	/// visibility, then switches them to full culling.
	/// </summary>
	private IEnumerator OnCameraFirstTime2()
	{
		agentHitboxScript.headAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		agentHitboxScript.armsAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		agentHitboxScript.legsAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		agentHitboxScript.legsAnim.cullingMode = AnimatorCullingMode.AlwaysAnimate;
		yield return null;
		agentHitboxScript.headAnim.cullingMode = AnimatorCullingMode.CullCompletely;
		agentHitboxScript.armsAnim.cullingMode = AnimatorCullingMode.CullCompletely;
		agentHitboxScript.legsAnim.cullingMode = AnimatorCullingMode.CullCompletely;
		agentHitboxScript.legsAnim.cullingMode = AnimatorCullingMode.CullCompletely;
		yield break;
	}

	/// <summary>
	/// Recomputes the alpha of this agent's own light, starting from 96. Nearby ambient lights and
	/// nearby visible agents lower it. The light is only written when the value differs from
	/// oldLightAlpha.
	/// </summary>
	public void SetLightBrightness()
	{
		if (!brain.active && !dead)
		{
			return;
		}
		if (isDummy || !onCamera)
		{
			return;
		}
		int lightAlpha = 96;
		Vector2 curPosLateUpdate = this.curPosLateUpdate;
		List<LightReal> lightRealsAmbientList = gc.lightRealsAmbientList;
		for (int i = 0; i < lightRealsAmbientList.Count; i++)
		{
			LightReal lightReal = lightRealsAmbientList[i];
			// A cheap same-chunk, 12-unit box test runs before the real distance check.
			if (lightReal.startingChunk == curTileData.chunkID && curPosX - 12f < lightReal.curPosX && curPosX + 12f > lightReal.curPosX && curPosY - 12f < lightReal.curPosY && curPosY + 12f > lightReal.curPosY)
			{
				float lightDistance = Vector2.Distance(curPosLateUpdate, lightReal.curPosition);
				if (lightDistance < 12f)
				{
					float alphaValue = 0f;
					if (lightReal.tr.localScale.x == 6f)
					{
						// Lights with x-scale 6 fade over a shorter range. For a normal light at
						// distance 2.5: 2.5/5*100 = 50, and 96 - |50 - 96| = 50, so the alpha
						// becomes 50. At distance 4.8 or more the ratio reaches 96 and the light
						// has no effect.
						alphaValue = Mathf.Clamp(lightDistance / 2.5f * 100f, 0f, 96f);
					}
					else
					{
						alphaValue = Mathf.Clamp(lightDistance / 5f * 100f, 0f, 96f);
					}
					alphaValue = Mathf.Clamp((float)lightAlpha - Mathf.Abs(alphaValue - 96f), 0f, 96f);
					lightAlpha = (int)alphaValue;
				}
			}
		}
		int nearbyAgentCount = 0;
		List<Agent> activeBrainAgentList = gc.activeBrainAgentList;
		for (int j = 0; j < activeBrainAgentList.Count; j++)
		{
			Agent agent = activeBrainAgentList[j];
			if (!agent.invisible && !agent.objectAgent && agentID != agent.agentID && agent.onCamera && curPosX - 3.2f < agent.curPosX && curPosX + 3.2f > agent.curPosX && curPosY - 3.2f < agent.curPosY && curPosY + 3.2f > agent.curPosY)
			{
				LightReal lightReal2 = agent.lightReal;
				float agentDistance = Vector2.Distance(curPosLateUpdate, agent.curPosLateUpdate);
				if (agentDistance < 2.56f)
				{
					nearbyAgentCount++;
					float alphaValue = 0f;
					float maxAlpha = (float)lightAlpha;
					alphaValue = Mathf.Clamp(agentDistance / 2f * 100f, 0f, maxAlpha);
					// Each nearby agent can dim the light by at most 6 times the running count.
					// For example, with an alpha of 96 and one agent 1 unit away: 1/2*100 = 50,
					// and 96 - 46 = 50, which is clamped to [90, 96] and gives 90.
					alphaValue = Mathf.Clamp((float)lightAlpha - Mathf.Abs(alphaValue - (float)lightAlpha), (float)(lightAlpha - nearbyAgentCount * 6), (float)lightAlpha);
					lightAlpha = (int)alphaValue;
				}
			}
		}
		if (isPlayer != 0 && localPlayer)
		{
			// The challenge is checked once per agent, after loading completes.
			if (!checkedRogueVision && gc.loadComplete)
			{
				if (gc.challenges.Contains("RogueVision") && gc.levelType != "HomeBase")
				{
					hasRogueVision = true;
				}
				checkedRogueVision = true;
			}
			if (hasRogueVision)
			{
				// Maps the alpha into the 0.175 to 0.25 range. For example, 96/255*0.75 is about
				// 0.28, which is clamped to 0.25.
				rogueLight.Color = new Color(rogueLight.Color.r, rogueLight.Color.g, rogueLight.Color.b, Mathf.Clamp((float)lightAlpha / 255f * 0.75f, 0.175f, 0.25f));
			}
		}
		if (oldLightAlpha != lightAlpha)
		{
			// The alphaChanged flag is set alongside the new color.
			lightReal.fancyLight.alphaChanged = true;
			oldLightAlpha = lightAlpha;
			Color32 color = lightReal.fancyLight.Color;
			lightReal.fancyLight.Color = new Color32(color.r, color.g, color.b, (byte)lightAlpha);
		}
	}

	/// <summary>
	/// The base class's handling runs first, then the interaction handler is told the operation
	/// finished.
	/// </summary>
	public override void FinishedOperating()
	{
		base.FinishedOperating();
		agentInteractions.FinishedOperating(this);
	}

	/// <summary>
	/// Finds an indoor place to retreat to, trying search modes 0 (owned agents only), then 1, 2
	/// and 3 until a non-zero position is found; a zero vector means nothing was found. If every
	/// mode fails, the agent wanders far. Otherwise it adopts the new chunk as home and wanders
	/// inside it.
	/// </summary>
	public void RetreatIndoors()
	{
		// Captures the starting position from before the search, for the hedge-maze check below.
		Vector3 myVector = this.startingPosition;
		bool foundOwnedChunk = false;
		if (ownerID != 0)
		{
			this.NetworkstartingPosition = gc.tileInfo.FindSafeIndoorChunk(this, 0);
			if (this.startingPosition != Vector2.zero)
			{
				foundOwnedChunk = true;
			}
		}
		if (!foundOwnedChunk)
		{
			this.NetworkstartingPosition = gc.tileInfo.FindSafeIndoorChunk(this, 1);
		}
		if (this.startingPosition == Vector2.zero)
		{
			this.NetworkstartingPosition = gc.tileInfo.FindSafeIndoorChunk(this, 2);
		}
		if (this.startingPosition == Vector2.zero)
		{
			this.NetworkstartingPosition = gc.tileInfo.FindSafeIndoorChunk(this, 3);
			if (this.startingPosition != Vector2.zero)
			{
				// Only success in the last-resort mode marks the retreat as desperate, which
				// widens the pathing mask in SetTraversable.
				this.retreatedDesperate = true;
			}
		}
		if (this.startingPosition == Vector2.zero)
		{
			SetDefaultGoal("WanderFar");
			this.retreatedIndoors = true;
		}
		else
		{
			this.NetworkstartingChunk = gc.tileInfo.GetTileData(this.startingPosition).chunkID;
			SetDefaultGoal("WanderInOwnedProperty");
			this.spawnedInChunk = true;
			this.retreatedIndoors = true;
			// An owner whose original start lay outdoors in a hedge maze gives up ownership;
			// pathing 2 is set if the agent is currently wandering in its property.
			if (ownerID != 0 && startingChunkRealDescription == "HedgeMaze" && !gc.tileInfo.IsIndoors(myVector, false))
			{
				ownerID = 0;
				if (mostRecentGoalCode == Agent.goalType.WanderInOwnedProperty)
				{
					pathing = 2;
				}
			}
			// Every agent in the same gang, this one included, is given the same home chunk and
			// position and the same goal.
			if (gang != 0)
			{
				for (int i = 0; i < gc.agentList.Count; i++)
				{
					Agent agent = gc.agentList[i];
					if (agent.gang == gang)
					{
						agent.NetworkstartingChunk = startingChunk;
						agent.NetworkstartingPosition = startingPosition;
						agent.SetDefaultGoal("WanderInOwnedProperty");
						agent.spawnedInChunk = true;
						agent.retreatedIndoors = true;
					}
				}
			}
		}
	}

	/// <summary>
	/// Switching off is overridden on HarmAtIntervals levels while the agent is outdoors.
	/// </summary>
	public void SetRunBackToPosition(bool runBack)
	{
		if (runBack)
		{
			runBackToPosition = true;
		}
		else if (gc.levelFeeling == "HarmAtIntervals")
		{
			if (!gc.tileInfo.IsIndoors(this.tr.position))
			{
				runBackToPosition = true;
			}
			else
			{
				this.runBackToPosition = false;
			}
		}
		else
		{
			runBackToPosition = false;
		}
	}

	/// <summary>
	/// Builds the bitmask of pathfinding tags the agent may cross and stores the mode in
	/// curTraversable. Each tagN local is one bit, covering bits 0 to 11. A null type or an unknown
	/// type gives a mask of 0.
	/// </summary>
	public void SetTraversable(string type)
	{
		int tag1 = 1;
		int tag2 = 2;
		int tag4 = 4;
		int tag8 = 8;
		int tag16 = 16;
		int tag32 = 32;
		int tag64 = 64;
		int tag128 = 128;
		int tag256 = 256;
		int tag512 = 512;
		int tag1024 = 1024;
		int tag2048 = 2048;
		int traversableTags = 0;
		// An empty type reuses the stored mode, or "Normal" if none is stored. This lets callers
		// recompute the mask after the agent's state changes.
		if (type == string.Empty && (curTraversable == string.Empty || curTraversable == null))
		{
			type = "Normal";
		}
		if (type == string.Empty)
		{
			type = curTraversable;
		}
		curTraversable = type;
		if (type != null)
		{
			switch (type)
			{
			case "Normal":
				if (mostRecentGoalCode == Agent.goalType.WalkToExit)
				{
					if (enforcer)
					{
						traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag32 | tag1024);
					}
					else
					{
						traversableTags = (tag1 | tag2 | tag4);
					}
				}
				else if (ownerID == 0 && employer == null && !zombified)
				{
					if (prisoner != 0 || spawnedInChunk || gc.levelType == "HomeBase" || curTileData.owner != 0)
					{
						if (firefighter || retreatedDesperate)
						{
							traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag32 | tag1024 | tag512);
						}
						else if (retreatedIndoors)
						{
							traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag1024 | tag512);
						}
						else if (defaultGoalCode == Agent.goalType.Swim)
						{
							traversableTags = (tag1 | tag2 | tag4 | tag1024 | tag512);
						}
						else
						{
							traversableTags = (tag1 | tag2 | tag4 | tag1024);
						}
					}
					else if (firefighter && mostRecentGoalCode == Agent.goalType.FindFire)
					{
						traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag32 | tag1024);
					}
					else if (defaultGoalCode == Agent.goalType.Swim)
					{
						traversableTags = (tag1 | tag2 | tag4 | tag512);
					}
					else
					{
						traversableTags = (tag1 | tag2 | tag4);
					}
				}
				else if (employer != null || (zombified && employer != null))
				{
					if (enforcer)
					{
						traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag32 | tag128 | tag512 | tag1024);
					}
					else
					{
						traversableTags = (tag1 | tag2 | tag4 | tag256 | tag128 | tag512 | tag1024);
					}
				}
				else if ((zombified && employer == null) || ghost)
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag128 | tag512 | tag1024 | tag2048);
				}
				else if (defaultGoalCode == Agent.goalType.Swim)
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag1024 | tag512);
				}
				else
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag1024);
				}
				break;
			case "IgnoreFireSpewer":
				if (ownerID == 0 && employer == null)
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag128 | tag512 | tag1024);
				}
				else
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag128 | tag512 | tag1024);
				}
				break;
			case "AttackFlee":
				traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag64 | tag128 | tag512 | tag1024);
				break;
			case "NoLasers":
				if (ownerID == 0 && employer == null)
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag8 | tag64 | tag128 | tag512 | tag1024 | tag2048);
				}
				else
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag32 | tag8 | tag64 | tag128 | tag512 | tag1024 | tag2048);
				}
				break;
			case "NoDoors":
				traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag64 | tag128 | tag512 | tag1024);
				break;
			case "AttackingDangerousObject":
				traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag64 | tag128 | tag512 | tag1024 | tag2048);
				break;
			case "TraverseAll":
				traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag8 | tag64 | tag128 | tag32 | tag512 | tag1024 | tag2048);
				break;
			case "AvoidFireSpewer":
				if (ownerID == 0 && employer == null)
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag8 | tag64 | tag512 | tag1024 | tag2048);
				}
				else
				{
					traversableTags = (tag1 | tag2 | tag4 | tag256 | tag16 | tag8 | tag64 | tag512 | tag1024 | tag2048);
				}
				break;
			}
		}
		// The mask goes through a TagMask's tagsChange field before being handed to the path
		// seeker.
		Pathfinding.TagMask tagMask = new Pathfinding.TagMask();
		tagMask.tagsChange = traversableTags;
		this.pathSeeker.traversableTags = tagMask.tagsChange;
	}

	public void EnableColliderIfPossible()
	{
		// On the server the collider is enabled for local players and all NPCs; on a client, only
		// for the local player.
		if ((gc.serverPlayer && (localPlayer || isPlayer == 0)) || (!gc.serverPlayer && localPlayer))
		{
			agentCollider.enabled = true;
		}
	}

	public void SetInvisible(bool isInvisible)
	{
		if (isInvisible)
		{
			invisible = true;
		}
		else
		{
			invisible = false;
		}
		// Object agents have no agent color to refresh; other agents get their sprite color marked
		// for refresh.
		if (!objectAgent)
		{
			objectSprite.agentColorDirty = true;
		}
	}

	public void SetRogueVisionInvisible(bool isInvisible)
	{
		if (isInvisible)
		{
			rogueVisionInvisible = true;
		}
		else
		{
			rogueVisionInvisible = false;
		}
		if (!objectAgent)
		{
			objectSprite.agentColorDirty = true;
		}
	}

	/// <summary>
	/// Starts or restarts a six-second in-combat window.
	/// </summary>
	public void SetInCombatRecently()
	{
		inCombatRecently = true;
		inCombatRecentlyTime = 6f;
	}
}
