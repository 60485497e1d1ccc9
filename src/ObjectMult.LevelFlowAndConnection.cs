/*
 * Runs the multiplayer side of level flow for one networked agent: leaving a level, readiness,
 * detecting that every player is dead, level switches, quitting, appearance sync and connection
 * keep-alive. Most features pair a host-side entry or a [Command], which a client reaches through
 * a CallCmd wrapper, with a [ClientRpc] or [TargetRpc] that fans the result out. Many Rpc bodies
 * skip the host (gc.serverPlayer), which has already done the matching step in the host-side
 * entry. Appearance strings travel through SetString locally, then CmdSetString on the server,
 * then RpcSetString on the other clients. Keep-alive shares the timeSinceLastPing array, indexed
 * by playerColor - 1: clients send CmdPingServer every 5 seconds to reset their slot, while
 * CheckTimeSinceLastPing2 counts the slot up and disconnects it once it passes timeLimitForPing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// The host ignores this. A client acts only if its first character-select choice has been
	/// accepted: it flags its local ObjectMult as doing the final check, posts the exit notice in
	/// chat and answers the server with CmdFinalCheckBeforSceneChange.
	/// </summary>
	[ClientRpc]
	public void RpcFinalCheckBeforSceneChange()
	{
		if (!this.gc.serverPlayer)
		{
			if (this.gc.mainGUI.characterSelectScript.choiceAccepted[0])
			{
				this.gc.playerAgent.objectMult.doingFinalCheckBeforeSceneChange = true;
				// The chat jumps to the newest line only when the scroll bar is hidden or sits at
				// value 0, so a player who has scrolled elsewhere is not pulled away by the
				// notice.
				bool scrollToBottom = true;
				if (this.gc.chatLog.scrollBar.value != 0f && this.gc.chatLog.scrollBarGo.activeSelf)
				{
					scrollToBottom = false;
				}
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "ChatCommand");
				this.gc.chatLog.AddChatlogText(this.gc.nameDB.GetName("MultMsg_ExitingLevel", "Interface"), scrollToBottom);
				if (!this.gc.serverPlayer)
				{
					// The reply goes through the local player's own ObjectMult, because a client
					// may only send commands from an object it has authority over.
					this.gc.playerAgent.objectMult.CallCmdFinalCheckBeforSceneChange();
				}
			}
		}
	}

	/// <summary>
	/// Runs on the server and sets the flag on the agent that owns this ObjectMult, which is the
	/// client that answered the final check.
	/// </summary>
	[Command]
	public void CmdFinalCheckBeforSceneChange()
	{
		this.agent.finalCheckBeforSceneChangeMult = true;
		UnityEngine.Debug.Log("FINALCHECK");
	}

	/// <summary>
	/// Clears the flag set in RpcFinalCheckBeforSceneChange. Unlike that Rpc, this has no host or
	/// acceptance check, so every receiver resets its local player.
	/// </summary>
	[ClientRpc]
	public void RpcCancelFinalCheckBeforeSceneChange()
	{
		this.gc.playerAgent.objectMult.doingFinalCheckBeforeSceneChange = false;
		UnityEngine.Debug.Log("CANCELFINALCHECK");
	}

	/// <summary>
	/// Only clients change level here; the host is excluded by the serverPlayer check.
	/// </summary>
	[ClientRpc]
	public void RpcLevelTransition()
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.levelTransition.ChangeLevel();
		}
	}

	/// <summary>
	/// On the server, starts a SpawnBigQuestMapMarker coroutine for every agent, real object and
	/// item currently in the game's lists, then tells clients through RpcPlayerReady. The
	/// coroutines belong to this component, so deactivating or destroying its GameObject stops
	/// them.
	/// </summary>
	[Command]
	public void CmdPlayerReady()
	{
		for (int i = 0; i < this.gc.agentList.Count; i++)
		{
			base.StartCoroutine(this.gc.agentList[i].SpawnBigQuestMapMarker());
		}
		for (int j = 0; j < this.gc.objectRealList.Count; j++)
		{
			base.StartCoroutine(this.gc.objectRealList[j].SpawnBigQuestMapMarker());
		}
		for (int k = 0; k < this.gc.itemList.Count; k++)
		{
			base.StartCoroutine(this.gc.itemList[k].SpawnBigQuestMapMarker());
		}
		this.CallRpcPlayerReady();
	}

	[ClientRpc]
	public void RpcPlayerReady()
	{
		// Only the copies of this object that do not represent the receiver's own local player
		// start PlayerReadyWait.
		if (!this.agent.localPlayer)
		{
			base.StartCoroutine(this.PlayerReadyWait());
		}
	}

	/// <summary>
	/// Marks the sending client's agent as ready for objects.
	/// </summary>
	[Command]
	public void CmdReadyForObjects()
	{
		this.agent.readyForObjects = true;
	}

	/// <summary>
	/// Sets the same flag as CmdReadyForObjects, but only after a 10-second delay.
	/// </summary>
	private IEnumerator ReadyForObjects2()
	{
		yield return new WaitForSeconds(10f);
		this.agent.readyForObjects = true;
		yield break;
	}

	/// <summary>
	/// The setupStats check makes this a one-time step on each receiver. A player whose stats are
	/// already set up skips StartReal, RealAwake and AwakenObjects, so a second call does nothing.
	/// </summary>
	[ClientRpc]
	public void RpcRealAwake()
	{
		UnityEngine.Debug.Log("RpcRealAwake");
		if (!this.gc.playerAgent.setupStats)
		{
			this.gc.playerAgent.StartReal();
			this.gc.RealAwake();
			this.gc.AwakenObjects();
		}
	}

	/// <summary>
	/// Has no effect outside multiplayer. The host broadcasts directly, while a client sends a
	/// command that the server turns into the same broadcast, so both paths end in
	/// RpcSwitchCameraAtExit on every receiver.
	/// </summary>
	public void SwitchCameraAtExit()
	{
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				this.CallRpcSwitchCameraAtExit();
			}
			else
			{
				this.CallCmdSwitchCameraAtExit();
			}
		}
	}

	[Command]
	public void CmdSwitchCameraAtExit()
	{
		this.CallRpcSwitchCameraAtExit();
	}

	[ClientRpc]
	public void RpcSwitchCameraAtExit()
	{
		// Each receiver switches only if its camera is following this ObjectMult's agent. It then
		// passes its own player agent to the exit point.
		if (this.gc.cameraScript.playerAgent == this.agent)
		{
			this.gc.exitPoint.SwitchCameraMult(this.gc.playerAgent);
		}
	}

	/// <summary>
	/// On the server, points this agent's networkVisibilityPlayer at the player agent whose
	/// playerColor matches. The loop does not stop early, so with duplicate colors the last match
	/// wins, and with no match the field is left unchanged.
	/// </summary>
	[Command]
	public void CmdSwitchCameraForNetworkVisibility(int myPlayerColor)
	{
		UnityEngine.Debug.Log("COMMAND SWITCH");
		for (int i = 0; i < this.gc.playerAgentList.Count; i++)
		{
			if (this.gc.playerAgentList[i].playerColor == myPlayerColor)
			{
				this.agent.networkVisibilityPlayer.agent = this.gc.playerAgentList[i];
				UnityEngine.Debug.Log("SWITCH: " + this.gc.playerAgentList[i]);
			}
		}
	}

	public void WaitForEveryoneToDie()
	{
		// Requires multiplayer, the host, this object's agent being the local player and no wait
		// already running. At most one WaitForEveryoneToDie2 loop therefore runs on this object.
		if (this.gc.multiplayerMode && this.gc.serverPlayer && this.agent.localPlayer && !this.waitingForEveryoneToDie)
		{
			this.waitingForEveryoneToDie = true;
			base.StartCoroutine(this.WaitForEveryoneToDie2());
		}
	}

	public IEnumerator WaitForEveryoneToDie2()
	{
		// Checks the player list every 0.1 seconds and exits the loop only when every listed
		// player is out and the list size agrees with the player count.
		bool everyoneDied;
		do
		{
			yield return new WaitForSeconds(0.1f);
			everyoneDied = true;
			for (int i = 0; i < this.gc.playerAgentList.Count; i++)
			{
				Agent curAgent = this.gc.playerAgentList[i];
				if (!(curAgent == null))
				{
					// A dead or ghost player still counts as alive while in a recoverable state:
					// knocked out, resurrecting, teleporting, fallen into a hole with health left,
					// or faking death (not by suicide) after finishing the level with health left.
					// Null entries are skipped.
					if (curAgent.dead || curAgent.ghost)
					{
						if (curAgent.knockedOut || curAgent.resurrect || curAgent.teleporting || (curAgent.fellInHole && curAgent.health > 0f) || (curAgent.fakeDead && !curAgent.suicided && (curAgent.finishedLevelImmediate || curAgent.finishedLevel) && curAgent.health > 0f))
						{
							everyoneDied = false;
						}
					}
					else
					{
						everyoneDied = false;
					}
				}
			}
			// A mismatch between spawned player agents and counted players also keeps the loop
			// going. For example, if FindNumPlayers reports 3 but only 2 player agents exist, the
			// loop keeps waiting even when both are dead.
			if (this.gc.playerAgentList.Count != this.gc.networkManagerExtra.FindNumPlayers())
			{
				everyoneDied = false;
			}
		}
		while (!everyoneDied);
		// No RpcAllDead is sent when the host's own player has suicided. In the branch that sends
		// it, the argument is therefore always false.
		if (!this.gc.playerAgent.suicided)
		{
			this.CallRpcAllDead(this.gc.playerAgent.suicided);
		}
		yield break;
	}

	/// <summary>
	/// Forwards to AllDead on each receiver, so the all-dead sequence runs in AllDead2 on every
	/// machine that gets the Rpc.
	/// </summary>
	[ClientRpc]
	public void RpcAllDead(bool suicided)
	{
		this.AllDead(suicided);
	}

	/// <summary>
	/// Also called directly by RpcSuicide, so the same AllDead2 coroutine serves both the networked
	/// path and the local path.
	/// </summary>
	public void AllDead(bool suicided)
	{
		base.StartCoroutine(this.AllDead2(suicided));
	}

	/// <summary>
	/// The demoOver check means repeated commands run only once. The first one marks the game as
	/// ended, applies stats-screen and exit unlocks for the sender's player number, then makes the
	/// host's own player suicide.
	/// </summary>
	[Command]
	public void CmdDemoOver()
	{
		if (!this.gc.menuGUI.demoOver)
		{
			this.gc.menuGUI.endedGame = true;
			this.gc.menuGUI.demoOver = true;
			this.gc.mainGUI.statsScreenScript.DoStatsScreenUnlocks(this.agent.isPlayer);
			this.gc.exitPoint.DoExitUnlocks();
			this.gc.playerAgent.Suicide();
		}
	}

	[ClientRpc]
	public void RpcSuicide(bool demoOver)
	{
		// Clients only. Exit unlocks run only when demoOver is true, character select is closed if
		// it was open, and this agent dies through SuicideMult before the all-dead sequence starts
		// with suicided set to true.
		if (!this.gc.serverPlayer)
		{
			this.gc.menuGUI.endedGame = true;
			if (demoOver)
			{
				this.gc.menuGUI.demoOver = true;
				this.gc.exitPoint.DoExitUnlocks();
			}
			this.gc.mainGUI.doingInitialCharacterSelect = false;
			if (this.gc.mainGUI.openedCharacterSelect)
			{
				this.gc.mainGUI.HideCharacterSelect();
			}
			this.agent.SuicideMult();
			this.AllDead(true);
		}
	}

	[ClientRpc]
	public void RpcFadeOut()
	{
		// Clients record that the level change came from the server, fade the music and close the
		// curtain.
		if (!this.gc.serverPlayer)
		{
			this.gc.clientLevelChange = true;
			this.gc.audioHandler.MusicFade();
			this.gc.mainGUI.fader.GetComponent<Fader>().CurtainsClose();
		}
	}

	/// <summary>
	/// NextLevel, ContinueGame and RestartGame follow one pattern. Only the multiplayer host marks
	/// its own player as exited and broadcasts, and clients then make the same loadLevel call. A
	/// non-host caller does nothing.
	/// </summary>
	public void NextLevel()
	{
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.gc.playerAgent.multExitedLevel = true;
			this.CallRpcNextLevel();
		}
	}

	[ClientRpc]
	public void RpcNextLevel()
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.loadLevel.NextLevel();
		}
	}

	public void ContinueGame()
	{
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.gc.playerAgent.multExitedLevel = true;
			this.CallRpcContinueGame();
		}
	}

	[ClientRpc]
	public void RpcContinueGame()
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.loadLevel.ContinueGame();
		}
	}

	/// <summary>
	/// Every receiver, the host included, marks the floor as complete.
	/// </summary>
	[ClientRpc]
	public void RpcFloorComplete()
	{
		this.gc.quests.floorComplete = true;
	}

	public void RestartGame(int myLevel)
	{
		if (this.gc.multiplayerMode && this.gc.serverPlayer)
		{
			this.gc.playerAgent.multExitedLevel = true;
			this.CallRpcRestartGame(myLevel);
		}
	}

	[ClientRpc]
	public void RpcRestartGame(int myLevel)
	{
		if (!this.gc.serverPlayer)
		{
			this.gc.loadLevel.RestartGame(myLevel);
		}
	}

	/// <summary>
	/// Only a multiplayer client sends the quit request; on the host this method does nothing.
	/// </summary>
	public void QuitToMainMenu()
	{
		if (this.gc.multiplayerMode && !this.gc.serverPlayer)
		{
			this.CallCmdQuitToMainMenu();
		}
	}

	/// <summary>
	/// On the server, the sender is marked as quitting and then disconnected, but only if its agent
	/// is in networkManagerExtra.agentList. The slot is playerColor - 1, so playerColor 3
	/// disconnects slot 2.
	/// </summary>
	[Command]
	public void CmdQuitToMainMenu()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"CmdQuitToMainMenu: ",
			this.agent,
			" - ",
			this.agent.playerUniqueID
		}));
		this.agent.clientQuitting = true;
		for (int i = 0; i < this.gc.networkManagerExtra.agentList.Count; i++)
		{
			if (this.gc.networkManagerExtra.agentList[i] == this.agent)
			{
				this.gc.networkManagerExtra.DisconnectReal(this.agent.playerColor - 1);
				break;
			}
		}
	}

	[ClientRpc]
	public void RpcQuitToMainMenu()
	{
	}

	/// <summary>
	/// Sets multExitedLevel on the sending client's agent, the same flag the host sets on its own
	/// player in NextLevel, ContinueGame and RestartGame.
	/// </summary>
	[Command]
	public void CmdExitLevel()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"CmdExitLevel: ",
			this.agent,
			" - ",
			this.agent.playerUniqueID
		}));
		this.agent.multExitedLevel = true;
	}

	/// <summary>
	/// Runs only on the multiplayer host with the NewCharacterEveryLevel challenge active. When the
	/// session pool is empty, it is refilled with every unlocked unlock of type "Agent".
	/// </summary>
	public void SetNewCharacterEveryLevel()
	{
		if (this.gc.multiplayerMode && this.gc.serverPlayer && this.gc.challenges.Contains("NewCharacterEveryLevel"))
		{
			if (this.gc.sessionData.availableAgentsNewCharacterEveryLevel.Count == 0)
			{
				foreach (Unlock unlock in this.gc.sessionDataBig.unlocks)
				{
					if (unlock.unlockType == "Agent" && unlock.unlocked)
					{
						this.gc.sessionData.availableAgentsNewCharacterEveryLevel.Add(unlock.unlockName);
					}
				}
			}
			// The candidates are the agents that are both unlocked and still in the pool. The four
			// picks are independent and drawn with replacement, so players can get the same
			// character. Random.Range with ints excludes the maximum, so with 5 candidates each
			// index is 0 to 4.
			List<string> list = new List<string>();
			foreach (Unlock unlock2 in this.gc.sessionDataBig.unlocks)
			{
				if (unlock2.unlockType == "Agent" && unlock2.unlocked && this.gc.sessionData.availableAgentsNewCharacterEveryLevel.Contains(unlock2.unlockName))
				{
					list.Add(unlock2.unlockName);
				}
			}
			this.setNewChar1 = list[UnityEngine.Random.Range(0, list.Count)];
			this.setNewChar2 = list[UnityEngine.Random.Range(0, list.Count)];
			this.setNewChar3 = list[UnityEngine.Random.Range(0, list.Count)];
			this.setNewChar4 = list[UnityEngine.Random.Range(0, list.Count)];
		}
	}

	/// <summary>
	/// The host ignores this because it picked the characters itself. A client defers storing them
	/// until its level has finished loading.
	/// </summary>
	[TargetRpc]
	public void TargetSetNewCharacterEveryLevel(NetworkConnection targetConnection, string player1Char, string player2Char, string player3Char, string player4Char)
	{
		if (this.gc.serverPlayer)
		{
			return;
		}
		base.StartCoroutine(this.WaitToSetNewCharacter(player1Char, player2Char, player3Char, player4Char));
	}

	private IEnumerator WaitToSetNewCharacter(string player1Char, string player2Char, string player3Char, string player4Char)
	{
		// Polls once per frame until gc.loadComplete is set, so the four names are written only
		// after loading completes.
		while (!this.gc.loadComplete)
		{
			yield return null;
		}
		this.setNewChar1 = player1Char;
		this.setNewChar2 = player2Char;
		this.setNewChar3 = player3Char;
		this.setNewChar4 = player4Char;
		yield break;
	}

	/// <summary>
	/// On the host, spawns an agent with this agent's agentName near its position, hires it
	/// unofficially for this agent and lets it follow between levels. A client sends
	/// CmdStartWithFollowers instead, which calls this same method on the server, where the host
	/// branch does the spawn.
	/// </summary>
	public void StartWithFollowers()
	{
		if (this.gc.multiplayerMode)
		{
			if (this.gc.serverPlayer)
			{
				Agent agent = this.gc.spawnerMain.SpawnAgent(this.gc.tileInfo.FindLocationNearLocation(this.agent.tr.position, this.agent, 0.32f, 0.96f, true, false), this.agent, this.agent.agentName, string.Empty, this.agent);
				agent.agentInteractions.HireUnofficially(agent, this.agent);
				agent.canGoBetweenLevels = true;
			}
			else
			{
				this.CallCmdStartWithFollowers();
			}
		}
	}

	[Command]
	public void CmdStartWithFollowers()
	{
		this.StartWithFollowers();
	}

	/// <summary>
	/// Packs the syringe references into two parallel arrays, where index i in both describes the
	/// same syringe, and sends them only to the requesting client through connectionToClient.
	/// </summary>
	[Command]
	public void CmdRetrieveSyringes()
	{
		string[] array = new string[this.gc.syringeReferences.Count];
		string[] array2 = new string[this.gc.syringeReferences.Count];
		for (int i = 0; i < this.gc.syringeReferences.Count; i++)
		{
			array[i] = this.gc.syringeReferences[i].myColor;
			array2[i] = this.gc.syringeReferences[i].myEffect;
		}
		this.CallTargetRetrieveSyringes(base.connectionToClient, array, array2);
	}

	/// <summary>
	/// The host returns at once because it already holds the list. A client appends one new
	/// reference per color entry and takes the effect at the same index, so the two arrays must
	/// have equal length. Existing entries are kept, not replaced.
	/// </summary>
	[TargetRpc]
	public void TargetRetrieveSyringes(NetworkConnection targetConnection, string[] colorArray, string[] effectArray)
	{
		if (this.gc.serverPlayer)
		{
			return;
		}
		for (int i = 0; i < colorArray.Length; i++)
		{
			SyringeReference syringeReference = new SyringeReference();
			syringeReference.myColor = colorArray[i];
			syringeReference.myEffect = effectArray[i];
			this.gc.syringeReferences.Add(syringeReference);
		}
	}

	[ClientRpc]
	public void RpcCantPressGameplayButtons(bool cantPress, string myType)
	{
		// Only the copy belonging to the receiver's local player acts. True hides the main GUI,
		// world-space GUI and inventory target and sets the button block for myType to 1, while
		// false sets it to 0. The player index is isPlayer - 1, so isPlayer 2 uses index 1.
		if (!this.agent.localPlayer)
		{
			return;
		}
		if (cantPress)
		{
			this.agent.mainGUI.HideEverything();
			this.agent.worldSpaceGUI.HideEverything();
			this.agent.mainGUI.invInterface.HideTarget();
			this.gc.playerControl.SetCantPressGameplayButtons(myType, 1, this.agent.isPlayer - 1);
		}
		else
		{
			this.gc.playerControl.SetCantPressGameplayButtons(myType, 0, this.agent.isPlayer - 1);
		}
	}

	/// <summary>
	/// Every receiver clears the normal session data stored for that player color.
	/// </summary>
	[ClientRpc]
	public void RpcClearPlayerData(int playerColor)
	{
		this.gc.sessionData.ClearNormalData(playerColor);
	}

	/// <summary>
	/// Maps codes to flags: 0 special lunge, 1 special charge, 2 tripped, 3 fell in hole, 4 knocked
	/// out. Any other code is ignored.
	/// </summary>
	public void SetBool(byte boolType, bool setting)
	{
		switch (boolType)
		{
		case 0:
			this.chargingSpecialLunge = setting;
			break;
		case 1:
			this.chargingSpecialCharge = setting;
			break;
		case 2:
			this.agent.Networktripped = setting;
			break;
		case 3:
			this.agent.NetworkfellInHole = setting;
			// Only when fellInHole ends up false are the player identifier (players only), the
			// shadow and the light turned back on. Setting it to true hides nothing here.
			if (!this.agent.fellInHole)
			{
				if (this.agent.isPlayer > 0 && this.agent.playerIdentifier != null)
				{
					this.agent.playerIdentifier.SetActive(true);
				}
				this.agent.agentHitboxScript.shadowGO.SetActive(true);
				if (this.agent.lightReal != null)
				{
					this.agent.lightReal.gameObject.SetActive(true);
				}
			}
			break;
		case 4:
			this.agent.NetworkknockedOut = setting;
			break;
		}
	}

	/// <summary>
	/// Counts how many clients have the quest sheet open. CmdCloseQuestSheet decrements the count
	/// and never takes it below zero.
	/// </summary>
	[Command]
	public void CmdOpenQuestSheet()
	{
		this.gc.mainGUI.questSheetScript.clientsShowingQuestSheet++;
	}

	[Command]
	public void CmdCloseQuestSheet()
	{
		if (this.gc.mainGUI.questSheetScript.clientsShowingQuestSheet > 0)
		{
			this.gc.mainGUI.questSheetScript.clientsShowingQuestSheet--;
		}
	}

	/// <summary>
	/// Applies the flag on the server only. Unlike CmdSetString, it does not forward to the
	/// matching Rpc itself.
	/// </summary>
	[Command]
	public void CmdSetBool(byte boolType, bool setting)
	{
		this.SetBool(boolType, setting);
	}

	[ClientRpc]
	public void RpcSetBool(byte boolType, bool setting)
	{
		// The host and the owning local player are skipped, since both have already applied the
		// value.
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.SetBool(boolType, setting);
		}
	}

	/// <summary>
	/// Codes 0 to 10 each store one appearance or identity value, copy it into the hitbox and, for
	/// custom characters, into customCharacterData, then mark the sprite dirty and refresh the
	/// animation. Any other code only logs.
	/// </summary>
	public void SetString(byte stringType, string setting)
	{
		UnityEngine.Debug.Log("RpcSetString: " + stringType + " - " + setting);
		switch (stringType)
		{
		case 0:
			this.NetworkskinColor = setting;
			// Each case reads the value back from the synced field after writing it, so the hitbox
			// and the custom data copy the stored value.
			this.agent.agentHitboxScript.skinColorName = this.skinColor;
			if (this.agent.agentName == "Custom")
			{
				this.agent.customCharacterData.skinColorName = this.skinColor;
			}
			this.agent.agentHitboxScript.GetColorFromString(this.skinColor, "Skin");
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 1:
			this.NetworkhairColor = setting;
			this.agent.agentHitboxScript.hairColorName = this.hairColor;
			if (this.agent.agentName == "Custom")
			{
				this.agent.customCharacterData.hairColorName = this.hairColor;
			}
			// Hair color also drives facial hair. facialHairColor is copied only after
			// GetColorFromString has filled hairColor.
			this.agent.agentHitboxScript.facialHairColorName = this.hairColor;
			this.agent.agentHitboxScript.GetColorFromString(this.hairColor, "Hair");
			this.agent.agentHitboxScript.facialHairColor = this.agent.agentHitboxScript.hairColor;
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 2:
			this.NetworkhairType = setting;
			this.agent.agentHitboxScript.hairType = this.hairType;
			if (this.agent.agentName == "Custom")
			{
				this.agent.customCharacterData.hairType = this.hairType;
			}
			this.agent.agentHitboxScript.SetUsesNewHead();
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.objectSprite.spriteRendererDirty = true;
			this.agent.agentHitboxScript.SetCantShowHairUnderHeadPiece();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 3:
			this.NetworkfacialHairType = setting;
			this.agent.agentHitboxScript.facialHairType = this.facialHairType;
			if (this.agent.agentName == "Custom")
			{
				this.agent.customCharacterData.facialHair = this.facialHairType;
			}
			this.agent.objectSprite.spriteRendererDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			// The facial hair object is shown for every type except "None".
			if (this.facialHairType == "None")
			{
				this.agent.agentHitboxScript.facialHair.gameObject.SetActive(false);
			}
			else
			{
				this.agent.agentHitboxScript.facialHair.gameObject.SetActive(true);
			}
			break;
		case 4:
			this.objectMultExtra.NetworkbodyColor = setting;
			this.agent.customCharacterData.bodyColorName = this.objectMultExtra.bodyColor;
			this.agent.agentHitboxScript.GetColorFromString(this.objectMultExtra.bodyColor, "Body");
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 5:
			this.objectMultExtra.NetworkbodyType = setting;
			this.agent.customCharacterData.bodyType = this.objectMultExtra.bodyType;
			this.agent.agentHitboxScript.SetupBodyStrings();
			this.agent.objectSprite.spriteRendererDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 6:
			this.objectMultExtra.NetworklegsColor = setting;
			this.agent.customCharacterData.legsColorName = this.objectMultExtra.legsColor;
			this.agent.agentHitboxScript.GetColorFromString(this.objectMultExtra.legsColor, "Legs");
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 7:
			this.objectMultExtra.NetworkeyesType = setting;
			this.agent.customCharacterData.eyesType = this.objectMultExtra.eyesType;
			this.agent.agentHitboxScript.SetupBodyStrings();
			this.agent.objectSprite.spriteRendererDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 8:
			this.objectMultExtra.NetworkeyesColor = setting;
			this.agent.customCharacterData.eyesColorName = this.objectMultExtra.eyesColor;
			this.agent.agentHitboxScript.GetColorFromString(this.objectMultExtra.eyesColor, "Eyes");
			this.agent.objectSprite.agentColorDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 9:
			this.agent.objectMultExtra.NetworkstartingHeadPiece = setting;
			this.agent.customCharacterData.startingHeadPiece = this.objectMultExtra.startingHeadPiece;
			// Each time code 9 is applied, the starting head piece is added to the inventory.
			this.agent.inventory.AddStartingHeadPiece(this.objectMultExtra.startingHeadPiece);
			this.agent.objectSprite.spriteRendererDirty = true;
			this.agent.agentHitboxScript.MustRefresh();
			this.agent.agentHitboxScript.UpdateAnim();
			break;
		case 10:
			this.objectMultExtra.NetworkrealName = setting;
			this.agent.customCharacterData.characterName = this.objectMultExtra.realName;
			this.agent.agentRealName = this.objectMultExtra.realName;
			// A non-player, non-dummy agent copies the full custom data of the first player whose
			// character name matches the new real name. A real player instead records its equipped
			// special ability and adds any traits not yet listed, so its data is complete when
			// another agent copies it.
			if (this.agent.isPlayer == 0 && !this.agent.isDummy)
			{
				for (int i = 0; i < this.gc.playerAgentList.Count; i++)
				{
					if (this.gc.playerAgentList[i].customCharacterData.characterName == this.agent.customCharacterData.characterName)
					{
						this.SetCustomAgentData(this.gc.playerAgentList[i]);
						break;
					}
				}
			}
			else if (this.agent.isPlayer != 0 && !this.agent.isDummy)
			{
				if (this.agent.inventory.equippedSpecialAbility != null)
				{
					this.agent.customCharacterData.specialAbility = this.agent.inventory.equippedSpecialAbility.invItemName;
				}
				foreach (Trait trait in this.agent.statusEffects.TraitList)
				{
					if (!this.agent.customCharacterData.traits.Contains(trait.traitName))
					{
						this.agent.customCharacterData.traits.Add(trait.traitName);
					}
				}
			}
			break;
		}
	}

	/// <summary>
	/// Replaces this agent's custom data with the other agent's, then applies the stored strength,
	/// endurance, accuracy and speed. It gives the special ability only if the ability name is
	/// neither null nor empty, and adds each listed trait.
	/// </summary>
	public void SetCustomAgentData(Agent otherAgent)
	{
		this.agent.customCharacterData = otherAgent.customCharacterData;
		this.agent.agentRealName = this.agent.customCharacterData.characterName;
		this.agent.SetStrength(this.agent.customCharacterData.strength);
		this.agent.SetEndurance(this.agent.customCharacterData.endurance);
		this.agent.SetAccuracy(this.agent.customCharacterData.accuracy);
		this.agent.SetSpeed(this.agent.customCharacterData.speed);
		if (this.agent.customCharacterData.specialAbility != string.Empty && this.agent.customCharacterData.specialAbility != null)
		{
			this.agent.statusEffects.GiveSpecialAbility(this.agent.customCharacterData.specialAbility);
		}
		foreach (string traitName in this.agent.customCharacterData.traits)
		{
			this.agent.statusEffects.AddTrait(traitName);
		}
	}

	/// <summary>
	/// Applies the value on the server first, then broadcasts it. The receivers skip the host and
	/// the owner, which already hold it.
	/// </summary>
	[Command]
	public void CmdSetString(byte stringType, string setting)
	{
		this.SetString(stringType, setting);
		this.CallRpcSetString(stringType, setting);
	}

	[ClientRpc]
	public void RpcSetString(byte stringType, string setting)
	{
		if (!this.gc.serverPlayer && !this.agent.localPlayer)
		{
			this.SetString(stringType, setting);
		}
	}

	[ClientRpc]
	public void RpcDisconnectNotify(string playerUniqueID)
	{
		// The message is for one player: only the receiver whose own player has this unique ID
		// reacts.
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID)
		{
			UnityEngine.Debug.Log("RpcDisconnectNotify Called: " + playerUniqueID);
		}
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID && !this.gc.serverPlayer)
		{
			UnityEngine.Debug.Log("Disconnect Notification: " + playerUniqueID);
			// The client answers only if its quit reason is empty or "Disconnect". A player
			// leaving for any other reason lets the disconnect go ahead.
			if (this.gc.sessionDataBig.quitToMainMenuReason == string.Empty || this.gc.sessionDataBig.quitToMainMenuReason == "Disconnect")
			{
				UnityEngine.Debug.Log("Sending back Reconnect notification");
				this.CallCmdDontDisconnectMe(playerUniqueID);
			}
		}
	}

	/// <summary>
	/// Same logic as RpcDisconnectNotify, with different log text.
	/// </summary>
	[ClientRpc]
	public void RpcDisconnectNotify2(string playerUniqueID)
	{
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID)
		{
			UnityEngine.Debug.Log("RpcDisconnectNotify2 Called: " + playerUniqueID);
		}
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID && !this.gc.serverPlayer)
		{
			UnityEngine.Debug.Log("Disconnect Notification 2: " + playerUniqueID);
			if (this.gc.sessionDataBig.quitToMainMenuReason == string.Empty || this.gc.sessionDataBig.quitToMainMenuReason == "Disconnect")
			{
				UnityEngine.Debug.Log("Sending back Reconnect notification (2)");
				this.CallCmdDontDisconnectMe(playerUniqueID);
			}
		}
	}

	[Command]
	public void CmdDontDisconnectMe(string playerUniqueID)
	{
		UnityEngine.Debug.Log("Received DontDisconnect: " + playerUniqueID);
		// The ID is recorded only if the server is currently disconnecting it and has not already
		// recorded it, so the list holds no duplicates.
		if (this.gc.networkManagerExtra.disconnectingIDs.Contains(playerUniqueID) && !this.gc.networkManagerExtra.dontDisconnectIDs.Contains(playerUniqueID))
		{
			this.gc.networkManagerExtra.dontDisconnectIDs.Add(playerUniqueID);
		}
	}

	[ClientRpc]
	public void RpcSuccessfulReconnect(string playerUniqueID, int methodUsed)
	{
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID)
		{
			UnityEngine.Debug.Log(string.Concat(new object[]
			{
				"RpcSuccessfulReconnect Called: ",
				playerUniqueID,
				" - ",
				methodUsed
			}));
		}
		// Only the named client, and never the host, plays the chat sound and posts the notice
		// carrying the methodUsed code.
		if (this.gc.playerAgent.playerUniqueID == playerUniqueID && !this.gc.serverPlayer)
		{
			bool scrollToBottom = true;
			if (this.gc.chatLog.scrollBar.value != 0f && this.gc.chatLog.scrollBarGo.activeSelf)
			{
				scrollToBottom = false;
			}
			string text = this.GetChatPlayerColor(this.agent.playerColor);
			string text2 = string.Concat(new object[]
			{
				"<color=red>Code #",
				methodUsed,
				": If you see this message, does your game get 'weird' in any way?  Let Sam know in the feedback form.</color> "
			});
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "ChatMessage");
			this.gc.chatLog.AddChatlogText(text2, scrollToBottom);
		}
	}

	[ClientRpc]
	public void RpcServerQuit()
	{
		// Clients return to the main menu with the reason "ServerQuit"; the host ignores this.
		if (!this.gc.serverPlayer)
		{
			this.gc.loadLevel.QuitToMainMenu("ServerQuit");
		}
	}

	public void CheckTimeSinceLastPing()
	{
		UnityEngine.Debug.Log(string.Concat(new object[]
		{
			"CheckTimeSinceLastPing ",
			this.agent,
			" - ",
			this.agent.playerColor,
			" - ",
			this.agent.playerUniqueID
		}));
		// Resets this player's slot before starting the watchdog, so the countdown begins at zero.
		this.gc.networkManagerExtra.timeSinceLastPing[this.agent.playerColor - 1] = 0f;
		base.StartCoroutine(this.CheckTimeSinceLastPing2());
	}

	private IEnumerator CheckTimeSinceLastPing2()
	{
		int i = this.agent.playerColor - 1;
		// The timer runs while below timeLimitForPing and not negative. It grows only while the
		// level is loaded and no exit, restart or level switch is under way, so transitions pause
		// it. A negative value stops the loop without disconnecting.
		while (this.gc.networkManagerExtra.timeSinceLastPing[i] < this.timeLimitForPing && this.gc.networkManagerExtra.timeSinceLastPing[i] >= 0f)
		{
			if (this.gc.loadComplete && !this.gc.networkManagerExtra.waitingForClientsToExitLevel && !this.gc.loadLevel.restartingGame && !this.gc.loadLevel.switchingLevel)
			{
				this.gc.networkManagerExtra.timeSinceLastPing[i] += Time.deltaTime;
			}
			yield return null;
		}
		// A non-negative timer here means the limit was reached. For example, with a limit of 20,
		// a client whose pings stop for 20 seconds of counted time is disconnected.
		if (this.gc.networkManagerExtra.timeSinceLastPing[i] >= 0f)
		{
			// Indexing agentList with slot i can throw if the list is shorter than that; the catch
			// logs the same line without that entry.
			try
			{
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					this.agent,
					" - ",
					i,
					" - ",
					this.agent.playerUniqueID,
					" - ",
					this.agent.isPlayer,
					" - ",
					this.agent.playerColor,
					" - ",
					this.agent.localPlayer,
					" - ",
					this.gc.networkManagerExtra.agentList[i],
					" - Too long since last ping, disconnecting"
				}));
			}
			catch
			{
				UnityEngine.Debug.Log(string.Concat(new object[]
				{
					this.agent,
					" - ",
					i,
					" - ",
					this.agent.playerUniqueID,
					" - ",
					this.agent.isPlayer,
					" - ",
					this.agent.playerColor,
					" - ",
					this.agent.localPlayer,
					" -  - Too long since last ping, disconnecting"
				}));
			}
			// Only an agent that is not the host's own player, not player 1 and not local, and
			// whose GameObject name differs from the one tested, is flagged as quitting. The slot
			// is then disconnected for each agentList entry that equals this agent.
			if (this.agent != this.gc.playerAgent && this.agent.name != "Playerr" && this.agent.isPlayer != 1 && !this.agent.localPlayer)
			{
				this.agent.clientQuitting = true;
			}
			for (int j = 0; j < this.gc.networkManagerExtra.agentList.Count; j++)
			{
				if (this.agent == this.gc.networkManagerExtra.agentList[j])
				{
					this.gc.networkManagerExtra.DisconnectReal(i);
				}
			}
		}
		else
		{
			// A negative timer is normalized to -1 and the watchdog ends quietly.
			this.gc.networkManagerExtra.timeSinceLastPing[i] = -1f;
		}
		yield break;
	}

	[Command]
	public void CmdPingServer()
	{
		// Each ping resets the sender's slot to zero and sets the limit to 20 seconds of counted
		// time.
		this.gc.networkManagerExtra.timeSinceLastPing[this.agent.playerColor - 1] = 0f;
		this.timeLimitForPing = 20;
	}

	/// <summary>
	/// Starts an endless loop that lasts while this component's GameObject is active.
	/// </summary>
	public void PingServerRegularly()
	{
		base.StartCoroutine(this.PingServerRegularly2());
	}

	private IEnumerator PingServerRegularly2()
	{
		float myPingTime = 0f;
		for (;;)
		{
			// Time accumulates per frame and a ping is sent once it reaches 5 seconds, then it
			// restarts from zero. At 60 frames per second that is about one ping every 300 frames.
			myPingTime += Time.deltaTime;
			if (myPingTime >= 5f)
			{
				// Pings always go through the local player's ObjectMult, the object this client
				// has authority to send commands from.
				this.gc.playerAgent.objectMult.CallCmdPingServer();
				myPingTime = 0f;
			}
			yield return null;
		}
	}

	[ClientRpc]
	public void RpcStartEndingCinematic()
	{
		// Clients enable the ending component and start the cinematics for this ObjectMult's
		// agent.
		if (!this.gc.serverPlayer)
		{
			this.gc.ending.enabled = true;
			this.gc.ending.StartCinematics(this.agent);
		}
	}

	/// <summary>
	/// Each static field holds the id that its command or RPC writes into messages. The receiving
	/// side matches on that id, so it must identify the same method on both ends.
	/// </summary>
	private static int kTargetRpcTargetSetNewCharacterEveryLevel;
	private static int kTargetRpcTargetRetrieveSyringes;
	private static int kRpcRpcSwitchCameraAtExit;
	private static int kRpcRpcSuicide;
	private static int kRpcRpcSuccessfulReconnect;
	private static int kRpcRpcStartEndingCinematic;
	private static int kRpcRpcSetString;
	private static int kRpcRpcSetBool;
	private static int kRpcRpcServerQuit;
	private static int kRpcRpcRestartGame;
	private static int kRpcRpcRealAwake;
	private static int kRpcRpcQuitToMainMenu;
	private static int kRpcRpcPlayerReady;
	private static int kRpcRpcNextLevel;
	private static int kRpcRpcLevelTransition;
	private static int kRpcRpcFloorComplete;
	private static int kRpcRpcFinalCheckBeforSceneChange;
	private static int kRpcRpcFadeOut;
	private static int kRpcRpcDisconnectNotify2;
	private static int kRpcRpcDisconnectNotify;
	private static int kRpcRpcContinueGame;
	private static int kRpcRpcClearPlayerData;
	private static int kRpcRpcCantPressGameplayButtons;
	private static int kRpcRpcCancelFinalCheckBeforeSceneChange;
	private static int kRpcRpcAllDead;
	private static int kCmdCmdSwitchCameraForNetworkVisibility;
	private static int kCmdCmdSwitchCameraAtExit;
	private static int kCmdCmdStartWithFollowers;
	private static int kCmdCmdSetString;
	private static int kCmdCmdSetBool;
	private static int kCmdCmdRetrieveSyringes;
	private static int kCmdCmdReadyForObjects;
	private static int kCmdCmdQuitToMainMenu;
	private static int kCmdCmdPlayerReady;
	private static int kCmdCmdPingServer;
	private static int kCmdCmdOpenQuestSheet;
	private static int kCmdCmdFinalCheckBeforSceneChange;
	private static int kCmdCmdExitLevel;
	private static int kCmdCmdDontDisconnectMe;
	private static int kCmdCmdDemoOver;
	private static int kCmdCmdCloseQuestSheet;

	/// <summary>
	/// Every CallCmd wrapper follows this pattern. Without an active client it logs and stops. On a
	/// host it calls the command directly. Otherwise it writes the header, the command id, this
	/// object's netId and then the arguments in parameter order, and sends the message on channel
	/// 0.
	/// </summary>
	public void CallCmdCloseQuestSheet()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdCloseQuestSheet called on server.");
			return;
		}
		if (isServer)
		{
			CmdCloseQuestSheet();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdCloseQuestSheet);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdCloseQuestSheet");
	}

	public void CallCmdDemoOver()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDemoOver called on server.");
			return;
		}
		if (isServer)
		{
			CmdDemoOver();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdDemoOver);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdDemoOver");
	}

	public void CallCmdDontDisconnectMe(string playerUniqueID)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdDontDisconnectMe called on server.");
			return;
		}
		if (isServer)
		{
			CmdDontDisconnectMe(playerUniqueID);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdDontDisconnectMe);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The string comes after the netId, and the receiving side must read it in the same
		// position.
		networkWriter.Write(playerUniqueID);
		SendCommandInternal(networkWriter, 0, "CmdDontDisconnectMe");
	}

	public void CallCmdExitLevel()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdExitLevel called on server.");
			return;
		}
		if (isServer)
		{
			CmdExitLevel();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdExitLevel);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdExitLevel");
	}

	public void CallCmdFinalCheckBeforSceneChange()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdFinalCheckBeforSceneChange called on server.");
			return;
		}
		if (isServer)
		{
			CmdFinalCheckBeforSceneChange();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdFinalCheckBeforSceneChange);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdFinalCheckBeforSceneChange");
	}

	public void CallCmdOpenQuestSheet()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdOpenQuestSheet called on server.");
			return;
		}
		if (isServer)
		{
			CmdOpenQuestSheet();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdOpenQuestSheet);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdOpenQuestSheet");
	}

	public void CallCmdPingServer()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdPingServer called on server.");
			return;
		}
		if (isServer)
		{
			CmdPingServer();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdPingServer);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdPingServer");
	}

	public void CallCmdPlayerReady()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdPlayerReady called on server.");
			return;
		}
		if (isServer)
		{
			CmdPlayerReady();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdPlayerReady);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdPlayerReady");
	}

	public void CallCmdQuitToMainMenu()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdQuitToMainMenu called on server.");
			return;
		}
		if (isServer)
		{
			CmdQuitToMainMenu();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdQuitToMainMenu);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdQuitToMainMenu");
	}

	public void CallCmdReadyForObjects()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdReadyForObjects called on server.");
			return;
		}
		if (isServer)
		{
			CmdReadyForObjects();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdReadyForObjects);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdReadyForObjects");
	}

	public void CallCmdRetrieveSyringes()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdRetrieveSyringes called on server.");
			return;
		}
		if (isServer)
		{
			CmdRetrieveSyringes();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdRetrieveSyringes);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdRetrieveSyringes");
	}

	public void CallCmdSetBool(byte boolType, bool setting)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSetBool called on server.");
			return;
		}
		if (isServer)
		{
			CmdSetBool(boolType, setting);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdSetBool);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The byte code is widened to a packed uint and the bool follows it; the receiver reads
		// them back in that order.
		networkWriter.WritePackedUInt32((uint)boolType);
		networkWriter.Write(setting);
		SendCommandInternal(networkWriter, 0, "CmdSetBool");
	}

	public void CallCmdSetString(byte stringType, string setting)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSetString called on server.");
			return;
		}
		if (isServer)
		{
			CmdSetString(stringType, setting);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdSetString);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The code goes first as a packed uint and the string follows, matching CmdSetString's
		// parameter order.
		networkWriter.WritePackedUInt32((uint)stringType);
		networkWriter.Write(setting);
		SendCommandInternal(networkWriter, 0, "CmdSetString");
	}

	public void CallCmdStartWithFollowers()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdStartWithFollowers called on server.");
			return;
		}
		if (isServer)
		{
			CmdStartWithFollowers();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdStartWithFollowers);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdStartWithFollowers");
	}

	public void CallCmdSwitchCameraAtExit()
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSwitchCameraAtExit called on server.");
			return;
		}
		if (isServer)
		{
			CmdSwitchCameraAtExit();
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdSwitchCameraAtExit);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendCommandInternal(networkWriter, 0, "CmdSwitchCameraAtExit");
	}

	public void CallCmdSwitchCameraForNetworkVisibility(int myPlayerColor)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdSwitchCameraForNetworkVisibility called on server.");
			return;
		}
		if (isServer)
		{
			CmdSwitchCameraForNetworkVisibility(myPlayerColor);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdSwitchCameraForNetworkVisibility);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The player color is cast to uint and packed after the netId.
		networkWriter.WritePackedUInt32((uint)myPlayerColor);
		SendCommandInternal(networkWriter, 0, "CmdSwitchCameraForNetworkVisibility");
	}

	/// <summary>
	/// Every CallRpc wrapper works like this one. It is refused unless the server is active, and it
	/// has no direct-call branch, so the Rpc body runs only through the message sent with this
	/// RPC's id and netId.
	/// </summary>
	public void CallRpcCancelFinalCheckBeforeSceneChange()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcCancelFinalCheckBeforeSceneChange called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcCancelFinalCheckBeforeSceneChange);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcCancelFinalCheckBeforeSceneChange");
	}

	public void CallRpcFinalCheckBeforSceneChange()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcFinalCheckBeforSceneChange called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcFinalCheckBeforSceneChange);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcFinalCheckBeforSceneChange");
	}

	public void CallRpcLevelTransition()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcLevelTransition called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcLevelTransition);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcLevelTransition");
	}

	/// <summary>
	/// Reads the color array and then the effect array, in the order they were written, and passes
	/// the client's ready connection as the target. Without an active client it logs and stops.
	/// </summary>
	protected static void InvokeRpcTargetRetrieveSyringes(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetRetrieveSyringes called on server.");
			return;
		}
		((ObjectMult)obj).TargetRetrieveSyringes(ClientScene.readyConnection, Unity.GeneratedNetworkCode._ReadArrayString_None(reader), Unity.GeneratedNetworkCode._ReadArrayString_None(reader));
	}

	/// <summary>
	/// Reads the four character names in player order, 1 to 4, and passes the client's ready
	/// connection as the target. Without an active client it logs and stops.
	/// </summary>
	protected static void InvokeRpcTargetSetNewCharacterEveryLevel(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("TargetRPC TargetSetNewCharacterEveryLevel called on server.");
			return;
		}
		((ObjectMult)obj).TargetSetNewCharacterEveryLevel(ClientScene.readyConnection, reader.ReadString(), reader.ReadString(), reader.ReadString(), reader.ReadString());
	}
}
