/*
 * Handles a player reaching the level exit, which registers itself as gc.exitPoint and is neither
 * interactable nor mouseable. Touching it calls TryToExit, which lets only living players leave
 * and only once the floor is allowed to end. On the final level it ends the run instead. Otherwise
 * it hides the player at the exit and passes control to FinishLevel, which branches on
 * single-player, coop, four-player and networked mode. Delayed coroutines then move the camera to
 * a player still in the level and show the stats screens. The waitingForEveryoneFourPlayer flag
 * and any running coroutines are reset in RevertAllVars when the object is recycled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class ExitPoint : ObjectReal
{
	/// <summary>
	/// Set when the four-player wait coroutine starts, so later finishers don't start a second one.
	/// Only RevertAllVars clears it.
	/// </summary>
	public bool waitingForEveryoneFourPlayer;

	public ExitPoint()
	{
	}

	/// <summary>
	/// Called from both Awake and RecycleAwake, so a pooled exit registers itself again and gets
	/// the same flags as a new one.
	/// </summary>
	public void SetVars()
	{
		Networkinteractable = false;
		mouseable = false;
		gc.exitPoint = this;
		GetComponent<BoxCollider2D>().enabled = false;
		notRealObject = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Stops any pending camera switch or four-player wait left over from the object's previous
		// use, before the flag is cleared.
		StopAllCoroutines();
		waitingForEveryoneFourPlayer = false;
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	public override void ObjectCollide(PlayfieldObject collidingObject, bool isTrigger)
	{
		base.ObjectCollide(collidingObject, isTrigger);
		if (collidingObject.CompareTag("Agent"))
		{
			TryToExit((Agent)collidingObject);
		}
	}

	/// <summary>
	/// The two challenge unlocks are given only when that challenge is active during the run.
	/// </summary>
	public void DoExitUnlocks()
	{
		gc.unlocks.DoUnlock("CompleteLevel5", "Extra");
		gc.unlocks.DoUnlock("Endless", "Challenge");
		if (gc.challenges.Contains("TimeLimit"))
		{
			gc.unlocks.DoUnlock("TimeLimit2", "Challenge");
		}
		if (gc.challenges.Contains("NoMelee"))
		{
			gc.unlocks.DoUnlock("RocketLaunchers", "Challenge");
		}
	}

	public bool DetermineIfCanExit()
	{
		// Debug modes and the Sandbox challenge skip the need for a completed floor.
		if (gc.quests.floorComplete || gc.debugMode || gc.debugControls || gc.challenges.Contains("Sandbox"))
		{
			return true;
		}
		return false;
	}

	public void TryToExit(Agent myAgent)
	{
		// Non-players (isPlayer 0) and dead players are ignored.
		if (myAgent.isPlayer > 0 && !myAgent.dead)
		{
			if (DetermineIfCanExit())
			{
				// Because && binds tighter than ||, these are three separate cases: level 15
				// without level6Ready, level 10 in QuickGame without level6Ready, or level 6 in
				// the free version.
				if (!gc.level6Ready && gc.sessionDataBig.curLevel == 15 || !gc.level6Ready && gc.challenges.Contains("QuickGame") && gc.sessionDataBig.curLevel == 10 || gc.freeVersion && gc.sessionDataBig.curLevel == 6)
				{
					// endedGame stops this from running twice. Endless and Sandbox runs go on to
					// the normal finish below.
					if (!gc.menuGUI.endedGame && !gc.challenges.Contains("Endless") && !gc.challenges.Contains("Sandbox"))
					{
						// Only the server marks the game ended and gives out unlocks, and only for
						// local players. A client sends a command instead.
						if (gc.serverPlayer)
						{
							gc.menuGUI.endedGame = true;
							gc.menuGUI.demoOver = true;
							for (int i = 0; i < gc.playerAgentList.Count; i++)
							{
								if (gc.playerAgentList[i].localPlayer)
								{
									gc.mainGUI.statsScreenScript.DoStatsScreenUnlocks(gc.playerAgentList[i].isPlayer);
								}
							}
							DoExitUnlocks();
							gc.playerAgent.Suicide();
						}
						else
						{
							gc.playerAgent.objectMult.CallCmdDemoOver();
						}
						// Returns on both server and client, so the normal level finish never runs
						// after the game has ended.
						return;
					}
				}
				if (!gc.menuGUI.endedGame)
				{
					myAgent.finishedLevelImmediate = true;
					// A player who is possessing another agent is depossessed first. The server
					// does it and relays it, while a client asks for it.
					if (myAgent.possessing)
					{
						if (gc.serverPlayer)
						{
							myAgent.statusEffects.DepossessStart(myAgent.inventory.FindItem("Depossessor"));
							myAgent.objectMult.SpecialAbility("Depossess");
						}
						else
						{
							myAgent.objectMult.SpecialAbility("DepossessStart");
						}
					}
					myAgent.mainGUI.HideEverything();
					myAgent.statusEffects.RechargeSpecialAbilityImmediate();
					myAgent.statusEffects.RemoveAllStatusEffectsNotBetweenLevels();
					myAgent.SpawnParticleEffect("Spawn", myAgent.tr.position);
					gc.audioHandler.Play(myAgent, "SpawnOnClients");
					if (!gc.multiplayerMode)
					{
						gc.minimap.SetPlayerMarkerInactiveLocal(myAgent.isPlayer);
						gc.minimapBig.SetPlayerMarkerInactiveLocal(myAgent.isPlayer);
					}
					// Moves the player onto the exit in x and y but keeps the player's own z.
					myAgent.tr.position = new Vector3(tr.position.x, tr.position.y, myAgent.tr.position.z);
					myAgent.GetComponent<CircleCollider2D>().enabled = false;
					myAgent.statusEffects.Disappear();
					myAgent.objectMult.Disappear();
					if (gc.serverPlayer && myAgent.danger != null)
					{
						myAgent.danger.DestroyLate();
					}
					myAgent.inventory.RechargeItemsFully();
					// fakeDead and stopTime keep the hidden player out of play while the other
					// players may still be in the level.
					myAgent.fakeDead = true;
					myAgent.stopTime = true;
					// Only the server changes the employees' state.
					if (gc.serverPlayer)
					{
						EmployeesExit(myAgent);
					}
					FinishLevel(myAgent);
				}
			}
			else
			{
				myAgent.SayDialogue("ElevatorWontGoUp");
			}
		}
	}

	/// <summary>
	/// Decides what happens after a player has vanished into the exit. Which branch runs depends on
	/// the gc mode flags.
	/// </summary>
	public void FinishLevel(Agent myAgent)
	{
		// Single player: the level ends at once. The tutorial restarts the game through
		// ExitTutorialDelayed, and any other level shows the stats screen.
		if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode)
		{
			myAgent.finishedLevel = true;
			myAgent.finishedLevelImmediate = true;
			gc.finishedLevelPlayer = myAgent;
			if (gc.levelType == "Tutorial")
			{
				StartCoroutine(ExitTutorialDelayed());
			}
			else
			{
				StartCoroutine(myAgent.mainGUI.ShowStatsScreenDelayed());
			}
		}
		else if (gc.coopMode)
		{
			if (myAgent.isPlayer == 1)
			{
				// Player 1 ends the level for both players when the partner is dead, a ghost or
				// already finished and is not teleporting or falling into a hole, or when an
				// ending is under way (endingState not 0). Otherwise the camera moves to the
				// partner after one second.
				if ((gc.playerAgent2.dead || gc.playerAgent2.ghost || gc.playerAgent2.finishedLevel) && (!gc.playerAgent2.teleporting && !gc.playerAgent2.fellInHole) || gc.ending.endingState != 0)
				{
					myAgent.finishedLevel = true;
					myAgent.finishedLevelImmediate = true;
					gc.finishedLevelPlayer = myAgent;
					// A ghost partner also vanishes at the exit, so that both stats screens can
					// open.
					if (gc.playerAgent2.ghost && gc.ending.endingState == 0)
					{
						gc.spawnerMain.SpawnParticleEffect("Spawn", gc.playerAgent2.tr.position);
						gc.audioHandler.Play(gc.playerAgent2, "Spawn");
						myAgent.tr.position = new Vector3(tr.position.x, tr.position.y, myAgent.tr.position.z);
						gc.playerAgent2.GetComponent<CircleCollider2D>().enabled = false;
						gc.playerAgent2.statusEffects.Disappear();
						myAgent.objectMult.Disappear();
						if (gc.serverPlayer && myAgent.danger != null)
						{
							myAgent.danger.DestroyLate();
						}
						gc.playerAgent2.stopTime = true;
					}
					StartCoroutine(myAgent.mainGUI.ShowStatsScreenDelayed());
					StartCoroutine(gc.playerAgent2.mainGUI.ShowStatsScreenDelayed());
				}
				else
				{
					StartCoroutine(SwitchCamera(myAgent));
				}
			}
			else if (myAgent.isPlayer == 2)
			{
				// Same as the player 1 branch, with the roles swapped.
				if ((gc.playerAgent.dead || gc.playerAgent.ghost || gc.playerAgent.finishedLevel) && (!gc.playerAgent.teleporting && !gc.playerAgent.fellInHole) || gc.ending.endingState != 0)
				{
					myAgent.finishedLevel = true;
					myAgent.finishedLevelImmediate = true;
					gc.finishedLevelPlayer = myAgent;
					if (gc.playerAgent.ghost && gc.ending.endingState == 0)
					{
						gc.spawnerMain.SpawnParticleEffect("Spawn", gc.playerAgent.tr.position);
						gc.audioHandler.Play(gc.playerAgent, "Spawn");
						myAgent.tr.position = new Vector3(tr.position.x, tr.position.y, myAgent.tr.position.z);
						gc.playerAgent.GetComponent<CircleCollider2D>().enabled = false;
						gc.playerAgent.statusEffects.Disappear();
						myAgent.objectMult.Disappear();
						if (gc.serverPlayer && myAgent.danger != null)
						{
							myAgent.danger.DestroyLate();
						}
						gc.playerAgent.stopTime = true;
					}
					StartCoroutine(myAgent.mainGUI.ShowStatsScreenDelayed());
					StartCoroutine(gc.playerAgent.mainGUI.ShowStatsScreenDelayed());
				}
				else
				{
					StartCoroutine(SwitchCamera(myAgent));
				}
			}
		}
		else if (gc.fourPlayerMode)
		{
			// Each four-player finisher gets a camera handoff, but the shared wait coroutine
			// starts only once.
			StartCoroutine(SwitchCameraFourPlayer(myAgent));
			if (!waitingForEveryoneFourPlayer)
			{
				StartCoroutine(FourPlayerWaitForEveryoneToFinishLevel());
			}
		}
		else if (gc.multiplayerMode)
		{
			myAgent.objectMult.FinishLevel();
			// The camera moves only if another player is still in the level.
			if (!checkAllAgentsHaveLeft(myAgent))
			{
				StartCoroutine(SwitchCamera(myAgent));
			}
		}
	}

	/// <summary>
	/// Checks every 0.1 s until each player is gone and at least one has finished. A player is gone
	/// if finished or inactive, and outside arcade mode also if dead without resurrect or a ghost.
	/// Teleporting and falling players never count as gone. The wait is skipped if an ending is
	/// under way.
	/// </summary>
	private IEnumerator FourPlayerWaitForEveryoneToFinishLevel()
	{
		if (gc.ending.endingState == 0)
		{
			waitingForEveryoneFourPlayer = true;
			bool everyoneLeft = false;
			bool mainPlayerLeft = false;
			bool whileBool = false;
			while (!whileBool)
			{
				everyoneLeft = true;
				mainPlayerLeft = false;
				foreach (Agent playerAgentNext in gc.playerAgentList)
				{
					if (playerAgentNext.finishedLevel)
					{
						mainPlayerLeft = true;
					}
					bool gone = playerAgentNext.finishedLevel || playerAgentNext.inactivePlayer;
					if (!gc.arcadeMode)
					{
						gone = gone || (playerAgentNext.dead && !playerAgentNext.resurrect) || playerAgentNext.ghost;
					}
					if (!gone || playerAgentNext.teleporting || playerAgentNext.fellInHole)
					{
						everyoneLeft = false;
					}
				}
				// The result is taken before this wait, so the loop ends one step after the
				// condition is first met.
				yield return new WaitForSeconds(0.1f);
				if (everyoneLeft && mainPlayerLeft)
				{
					whileBool = true;
				}
			}
		}
		// Marks every player as finished. Ghosts and knocked-out players vanish at the exit unless
		// an ending is under way, and only local ones are moved there.
		foreach (Agent player in gc.playerAgentList)
		{
			player.finishedLevel = true;
			player.finishedLevelImmediate = true;
			if (!player.ghost && !player.knockedOut)
			{
				continue;
			}
			if (gc.ending.endingState != 0)
			{
				continue;
			}
			gc.spawnerMain.SpawnParticleEffect("Spawn", player.tr.position);
			gc.audioHandler.Play(player, "Spawn");
			gc.spawnerMain.SpawnStateIndicator(player, "NoAnim");
			if (player.localPlayer)
			{
				player.tr.position = new Vector3(gc.exitPoint.tr.position.x, gc.exitPoint.tr.position.y, player.tr.position.z);
			}
			player.GetComponent<CircleCollider2D>().enabled = false;
			player.statusEffects.Disappear();
			if (gc.serverPlayer && player.danger != null)
			{
				player.danger.DestroyLate();
			}
			player.stopTime = true;
		}
		if (gc.arcadeMode)
		{
			gc.mainGUI.statsScreenScript.NextStep();
		}
		else
		{
			StartCoroutine(gc.playerAgent.mainGUI.ShowStatsScreenDelayed());
			StartCoroutine(gc.playerAgent2.mainGUI.ShowStatsScreenDelayed());
			StartCoroutine(gc.playerAgent3.mainGUI.ShowStatsScreenDelayed());
			// In three-player sessions there is no fourth stats screen to start.
			if (!gc.sessionDataBig.threePlayer)
			{
				StartCoroutine(gc.playerAgent4.mainGUI.ShowStatsScreenDelayed());
			}
		}
		yield break;
	}

	/// <summary>
	/// Returns true when every other player is dead without resurrect, a ghost, or finished, and is
	/// not teleporting or falling into a hole. For example, a ghost partner who is teleporting
	/// gives false.
	/// </summary>
	public bool checkAllAgentsHaveLeft(Agent myAgent)
	{
		bool result = true;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent agent = gc.playerAgentList[i];
			if (!(agent == myAgent))
			{
				if ((!agent.dead || agent.resurrect) && !agent.ghost && !agent.finishedLevel)
				{
					result = false;
				}
				else
				{
					if (!agent.teleporting && !agent.fellInHole)
					{
						continue;
					}
					result = false;
				}
			}
		}
		return result;
	}

	public void EmployeesExit(Agent myAgent)
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			// Picks the other agents whose employer is myAgent.
			if (!(agent == myAgent) && !(agent.employer != myAgent))
			{
				// Followers who can change levels are flagged to exit. The others say CantCome and
				// are released.
				if (agent.canGoBetweenLevels)
				{
					agent.wantsToExit = true;
				}
				else
				{
					agent.SayDialogue("CantCome");
					agent.agentInteractions.LetGo(agent, agent.employer);
				}
			}
		}
	}

	/// <summary>
	/// finishedLevelImmediate is set now and finishedLevel after one second. In local modes the
	/// camera goes to the first other player in the list, whatever that player's state.
	/// </summary>
	private IEnumerator SwitchCamera(Agent myAgent)
	{
		myAgent.finishedLevelImmediate = true;
		yield return new WaitForSeconds(1f);
		myAgent.finishedLevel = true;
		gc.finishedLevelPlayer = myAgent;
		if (!gc.multiplayerMode)
		{
			bool found = false;
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				Agent agent = gc.playerAgentList[i];
				if (!(agent == myAgent))
				{
					if (!found)
					{
						gc.cameraScript.playerAgent = agent;
						found = true;
					}
				}
			}
		}
		else
		{
			SwitchCameraMult(myAgent);
		}
		yield break;
	}

	/// <summary>
	/// Asks the arcade GUI for an agent to take the camera. If it returns null, the camera stays as
	/// it is.
	/// </summary>
	private IEnumerator SwitchCameraFourPlayer(Agent myAgent)
	{
		myAgent.finishedLevelImmediate = true;
		yield return new WaitForSeconds(1f);
		myAgent.finishedLevel = true;
		Agent newCameraAgent = myAgent.mainGUI.arcadeGUIScript.CanGiveCamera();
		if (newCameraAgent != null)
		{
			gc.cameraScript.playerAgent = newCameraAgent;
		}
		yield break;
	}

	/// <summary>
	/// Picks the first player who is not finished, alive or resurrecting, and not a ghost, and
	/// falls back to the local playerAgent if none is found. A client then sends the chosen agent's
	/// playerColor to the server.
	/// </summary>
	public void SwitchCameraMult(Agent myAgent)
	{
		bool found = false;
		if (!checkAllAgentsHaveLeft(myAgent))
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				Agent agent = gc.playerAgentList[i];
				if (!agent.finishedLevel && (!agent.dead || agent.resurrect) && !agent.ghost)
				{
					gc.cameraScript.playerAgent = agent;
					myAgent.objectMult.SwitchCameraAtExit();
					found = true;
					break;
				}
			}
		}
		if (!found)
		{
			gc.cameraScript.playerAgent = gc.playerAgent;
		}
		if (!gc.serverPlayer)
		{
			gc.playerAgent.objectMult.CallCmdSwitchCameraForNetworkVisibility(gc.cameraScript.playerAgent.playerColor);
		}
	}

	/// <summary>
	/// After one second, flags that the tutorial was just finished. The first completion is
	/// recorded and the unlock data saved only once, and then the game restarts.
	/// </summary>
	private IEnumerator ExitTutorialDelayed()
	{
		yield return new WaitForSeconds(1f);
		gc.sessionDataBig.justFinishedTutorial = true;
		if (!gc.playerAgent.gc.sessionDataBig.finishedTutorial)
		{
			gc.playerAgent.gc.sessionDataBig.finishedTutorial = true;
			gc.playerAgent.gc.unlocks.SaveUnlockData();
		}
		gc.playerAgent.gc.loadLevel.RestartGame(0);
		yield break;
	}

	private void UNetVersion()
	{
	}

	/// <summary>
	/// No fields of its own are synced, so base serialization is used as it is.
	/// </summary>
	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag;
		bool result = flag = base.OnSerialize(writer, forceAll);
		return result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
	}
}
