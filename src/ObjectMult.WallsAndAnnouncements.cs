/*
 * Keeps walls, windows, spilled liquids, speech and chat announcements in step between the host
 * and the clients for one networked agent. Server-side code calls a CallRpc method, which packs
 * the arguments into a message and sends it. On each client the matching InvokeRpc handler reads
 * the arguments back in the same order and runs the Rpc method, which usually does nothing on the
 * host because the host already applied the change itself. Chat announcements start at
 * SendChatAnnouncement, and RpcSendChatAnnouncement turns a message key plus its arguments into
 * colored chat text, sometimes also changing shared state such as challenges, PvP or the elevator
 * level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Runs on the server. wallPos and objectPos are paired by index, so objectPos must be at least
	/// as long as wallPos or the loop throws. This passes true and this agent as the fourth and
	/// fifth arguments, where the client copy passes false and null.
	/// </summary>
	[Command]
	public void CmdDestroyWall(Vector2[] wallPos, Vector2[] objectPos, bool burntDown)
	{
		for (int i = 0; i < wallPos.Length; i++)
		{
			gc.tileInfo.DestroyWallTileAtPosition(wallPos[i].x, wallPos[i].y, objectPos[i], true, agent, burntDown);
		}
	}

	[ClientRpc]
	public void RpcDestroyWall(Vector2[] wallPos, Vector2[] objectPos, bool burntDown)
	{
		// The host player skips this, so only remote clients apply the wall changes here.
		if (!gc.serverPlayer)
		{
			for (int i = 0; i < wallPos.Length; i++)
			{
				gc.tileInfo.DestroyWallTileAtPosition(wallPos[i].x, wallPos[i].y, objectPos[i], false, null, burntDown);
			}
		}
	}

	[ClientRpc]
	public void RpcSpillLiquid(Vector2 pos, string liquidType)
	{
		if (!gc.serverPlayer)
		{
			gc.tileInfo.SpillLiquid(pos, liquidType, false);
		}
	}

	[ClientRpc]
	public void RpcSpillOoze(Vector2 pos)
	{
		if (!gc.serverPlayer)
		{
			gc.tileInfo.SpillOoze(pos);
		}
	}

	[ClientRpc]
	public void RpcAgentSpillOil(Vector2 pos)
	{
		if (!gc.serverPlayer)
		{
			gc.tileInfo.SpillLiquid(pos, "Oil", false);
			// The oil is spilled even when no OilContainer is found; only the ammo and sound steps
			// depend on the item.
			InvItem invItem = agent.inventory.FindItem("OilContainer");
			// With the InfiniteAmmo challenge the container is never drained and no pour sound
			// plays.
			if (invItem != null && !gc.challenges.Contains("InfiniteAmmo"))
			{
				// Each spill uses one unit of the container.
				agent.gun.SubtractBullets(1, invItem);
				if (agent.localPlayer)
				{
					gc.mainGUI.invInterface.DirtySlots();
				}
				gc.audioHandler.Play(agent, "PourOil");
				// Once the container is empty, only the local player's own machine switches to the
				// fist, so the equip change happens once.
				if (invItem.invItemCount <= 0 && agent.localPlayer)
				{
					agent.inventory.EquipWeapon(agent.inventory.fist);
				}
			}
		}
	}

	[ClientRpc]
	public void RpcDestroyWindow(int posX, int posY)
	{
		// Marks three vertically stacked tiles. For example, posX 10 and posY 5 marks (10,4),
		// (10,5) and (10,6). There is no serverPlayer check, so the host applies it too. Because
		// tileArray is indexed directly, posY must lie between 1 and the array height minus 2.
		gc.tileInfo.tileArray[posX, posY].destroyedWindow = true;
		gc.tileInfo.tileArray[posX, posY + 1].destroyedWindow = true;
		gc.tileInfo.tileArray[posX, posY - 1].destroyedWindow = true;
	}

	/// <summary>
	/// Maps a player color number 1 to 4 to a rich-text color name. Any other value, including 0,
	/// leaves the empty string, so the tag becomes "&lt;color=&gt;".
	/// </summary>
	public string GetChatPlayerColor(int myPlayerColor)
	{
		string text = string.Empty;
		switch (myPlayerColor)
		{
		case 1:
			text = "cyan";
			break;
		case 2:
			text = "lime";
			break;
		case 3:
			text = "magenta";
			break;
		case 4:
			text = "orange";
			break;
		}
		return text;
	}

	[ClientRpc]
	public void RpcSay(string myDialogue, bool importantText)
	{
		if (!gc.serverPlayer)
		{
			agent.Say(myDialogue, importantText);
		}
	}

	[ClientRpc]
	public void RpcSayDialogue(string type, bool importantText)
	{
		if (!gc.serverPlayer)
		{
			agent.SayDialogue(type, importantText);
		}
	}

	public void SendChatAnnouncement(string myMessage, string myMessage2, string myMessage3)
	{
		// Passes a count of 0. Counts only change the output for CompletedQuest, and only when
		// above 1.
		SendChatAnnouncement(myMessage, myMessage2, myMessage3, 0);
	}

	public void SendChatAnnouncement(string myMessage, string myMessage2, string myMessage3, int myMessage4)
	{
		// In single-player nothing is sent or shown.
		if (!gc.multiplayerMode)
		{
			return;
		}
		// The host sends the RPC directly. A client has to go through the command, because
		// CallRpcSendChatAnnouncement refuses to send when NetworkServer is not active.
		if (gc.serverPlayer)
		{
			CallRpcSendChatAnnouncement(myMessage, myMessage2, myMessage3, myMessage4);
		}
		else
		{
			CallCmdSendChatAnnouncement(myMessage, myMessage2, myMessage3, myMessage4);
		}
	}

	[Command]
	public void CmdSendChatAnnouncement(string myMessage, string myMessage2, string myMessage3, int myMessage4)
	{
		CallRpcSendChatAnnouncement(myMessage, myMessage2, myMessage3, myMessage4);
	}

	[ClientRpc]
	public void RpcSendChatAnnouncement(string myMessage, string myMessage2, string myMessage3, int myMessage4)
	{
		// Before the chat log UI exists, the announcement is only written to the debug log and
		// dropped, not queued.
		if (gc.chatLog.scrollBar == null || gc.chatLog.scrollBarGo == null)
		{
			Debug.Log("Too Early to send Chat Message " + myMessage);
			return;
		}
		// Passed to AddChatlogText as its second argument. It is false only when the scrollbar is
		// shown and not at value 0.
		bool flag = true;
		if (gc.chatLog.scrollBar.value != 0f && gc.chatLog.scrollBarGo.activeSelf)
		{
			flag = false;
		}
		// The name color normally comes from this agent. For LeftGame, KickedPlayer2,
		// BannedPlayer2 and RevivedAgent, myMessage3 holds a player color number as text instead.
		// int.Parse throws if that text is not a number.
		string chatPlayerColor = GetChatPlayerColor(agent.playerColor);
		if (myMessage == "LeftGame" || myMessage == "KickedPlayer2" || myMessage == "BannedPlayer2")
		{
			chatPlayerColor = GetChatPlayerColor(int.Parse(myMessage3));
		}
		else if (myMessage == "RevivedAgent")
		{
			chatPlayerColor = GetChatPlayerColor(int.Parse(myMessage3));
		}
		// Most cases play the ChatAnnouncement sound only when the announcing agent is not the
		// local player. The sender's own machine stays silent for its own announcement.
		string text = string.Empty;
		switch (myMessage)
		{
		case "DiedAgent":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_DiedAgent", "Interface") + "</color><color=white> " + myMessage2 + "</color><color=yellow> " + gc.nameDB.GetName("MultMsg_DiedAgent2", "Interface") + " </color><color=white>" + myMessage3 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "DiedPlayer":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_DiedPlayer", "Interface") + "</color><color=white> " + myMessage2 + "</color><color=yellow> " + gc.nameDB.GetName("MultMsg_DiedPlayer2", "Interface") + " </color><color=white>" + myMessage3 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "DiedOther":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_DiedOther", "Interface") + "</color><color=white> " + myMessage2 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "DiedSelf":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_DiedSelf", "Interface") + "</color><color=white> " + myMessage2 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "KnockedOutAgent":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KnockedOutAgent", "Interface") + "</color><color=white> " + myMessage2 + "</color><color=yellow> " + gc.nameDB.GetName("MultMsg_KnockedOutAgent2", "Interface") + " </color><color=white>" + myMessage3 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "KnockedOutPlayer":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KnockedOutPlayer", "Interface") + "</color><color=white> " + myMessage2 + "</color><color=yellow> " + gc.nameDB.GetName("MultMsg_KnockedOutPlayer2", "Interface") + " </color><color=white>" + myMessage3 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "KnockedOutOther":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KnockedOutOther", "Interface") + "</color><color=white> " + myMessage2 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "KnockedOutSelf":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KnockedOutSelf", "Interface") + "</color><color=white> " + myMessage2 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "Suicided":
			// No player name and no sound.
			text = "<color=yellow>* " + gc.nameDB.GetName("MultMsg_Suicided", "Interface") + "</color>";
			break;
		case "RevivedAgent":
			// Reverses the usual order: myMessage2 comes first, in the color parsed from
			// myMessage3, and this agent's id follows in white.
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_RevivedAgent", "Interface") + "</color><color=white> " + agent.playerUniqueID + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "AcceptedQuest":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_AcceptedQuest", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "Interface") + "\"</color>";
			break;
		case "CompletedQuest":
			// A Nugget reward uses the wording keyed MultMsg_CompletedQuest2Everyone; any other
			// item uses MultMsg_CompletedQuest2. The reward name is looked up in the Item
			// category.
			if (gc.multiplayerMode && myMessage3 == "Nugget")
			{
				text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_CompletedQuest", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "Interface") + "\"</color><color=yellow> " + gc.nameDB.GetName("MultMsg_CompletedQuest2Everyone", "Interface") + " </color><color=white>" + gc.nameDB.GetName(myMessage3, "Item") + "</color>";
				// The count is appended only above 1. For example, myMessage4 of 3 adds " (3)",
				// while 0 or 1 adds nothing.
				if (myMessage4 > 1)
				{
					string text2 = text;
					text = string.Concat(text2, " (", myMessage4, ")");
				}
			}
			else
			{
				text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_CompletedQuest", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "Interface") + "\"</color><color=yellow> " + gc.nameDB.GetName("MultMsg_CompletedQuest2", "Interface") + " </color><color=white>" + gc.nameDB.GetName(myMessage3, "Item") + "</color>";
				if (myMessage4 > 1)
				{
					string text2 = text;
					text = string.Concat(text2, " (", myMessage4, ")");
				}
			}
			break;
		case "FailedQuest":
			// Quest name and reason are both looked up from the Interface category, with no player
			// name and no sound.
			text = "<color=yellow>" + gc.nameDB.GetName("MultMsg_FailedQuest", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "Interface") + "\" - " + gc.nameDB.GetName(myMessage3, "Interface") + "</color>";
			break;
		case "AllQuestsComplete":
			text = "<color=yellow>* " + gc.nameDB.GetName("MultMsg_AllQuestsComplete", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "JoinedGame":
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_JoinedGame", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "LeftGame":
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_LeftGame", "Interface") + "</color>";
			// Unlike most cases, the sound plays even on the sender's machine.
			gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			// If the departing color is the local player's own color, this machine returns to the
			// main menu with "Disconnected", unless a restart is in progress.
			if (gc.playerAgent.playerColor == int.Parse(myMessage3))
			{
				Debug.Log("Disconnected, but not really?");
				if (!gc.loadLevel.restartingGame)
				{
					gc.loadLevel.QuitToMainMenu("Disconnected");
				}
			}
			break;
		case "SelectedCharacter":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_SelectedCharacter", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "Agent") + "\"</color>";
			// If the built text contains "E_" anywhere, it is rebuilt with the raw myMessage2
			// instead of the Agent lookup.
			if (text.Contains("E_"))
			{
				text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_SelectedCharacter", "Interface") + "</color><color=white> \"" + myMessage2 + "\"</color>";
			}
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "DeselectedCharacter":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_DeselectedCharacter", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			// Only the host clears exceededPoints and starts ExceedCheckLate, so that check runs
			// once, on the server.
			if (gc.serverPlayer)
			{
				if (agent.customCharacterData != null)
				{
					agent.customCharacterData.exceededPoints = false;
				}
				StartCoroutine(ExceedCheckLate());
			}
			break;
		case "WantsToGo":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_WantsToGo", "Interface") + "</color>";
			// An empty myMessage2 adds no floor suffix and leaves the elevator level unchanged.
			if (myMessage2 != string.Empty)
			{
				text = text + " (" + gc.nameDB.GetName(myMessage2 + "Name", "Interface") + ")";
				if (gc.serverPlayer)
				{
					// Only the host changes elevatorLevel. With QuickGame, Floor1 to Floor5 map to
					// 1, 3, 5, 7, 9; otherwise they map to 1, 4, 7, 10, 13. For example, Floor3
					// gives 5 in a quick game and 7 otherwise. Any other floor name leaves the
					// level as it was.
					bool flag2 = gc.challenges.Contains("QuickGame");
					switch (myMessage2)
					{
					case "Floor1":
						gc.sessionDataBig.elevatorLevel = 1;
						break;
					case "Floor2":
						if (flag2)
						{
							gc.sessionDataBig.elevatorLevel = 3;
						}
						else
						{
							gc.sessionDataBig.elevatorLevel = 4;
						}
						break;
					case "Floor3":
						if (flag2)
						{
							gc.sessionDataBig.elevatorLevel = 5;
						}
						else
						{
							gc.sessionDataBig.elevatorLevel = 7;
						}
						break;
					case "Floor4":
						if (flag2)
						{
							gc.sessionDataBig.elevatorLevel = 7;
						}
						else
						{
							gc.sessionDataBig.elevatorLevel = 10;
						}
						break;
					case "Floor5":
						if (flag2)
						{
							gc.sessionDataBig.elevatorLevel = 9;
						}
						else
						{
							gc.sessionDataBig.elevatorLevel = 13;
						}
						break;
					}
				}
			}
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "NeedsMoreTime":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_NeedsMoreTime", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "FinishedLevel":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_FinishedLevel", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "LevelUp":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_LevelUp", "Interface") + "</color><color=white> " + myMessage2 + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "ReadyForNextLevel":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_ReadyForNextLevel", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		case "ChoseTrait":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_ChoseTrait", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName(myMessage2, "StatusEffect") + "\" </color><color=yellow>" + gc.nameDB.GetName("MultMsg_ChoseTrait2", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			// The agent is taken out of the local player's pauseEndLevelCountdowns five seconds
			// after a trait is chosen.
			StartCoroutine(DoPauseLevelEndCountdowns());
			break;
		case "KickedPlayer":
			// On the kicked player's own machine no text is built, so the empty string is still
			// passed to the chat log.
			if (agent == gc.playerAgent)
			{
				gc.loadLevel.QuitToMainMenu("Kicked");
			}
			else
			{
				text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KickedPlayer", "Interface") + "</color>";
				if (agent != gc.playerAgent)
				{
					gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
				}
			}
			break;
		// The name comes from myMessage2 and the color number from myMessage3. The machine whose
		// player has that color quits to the menu unless restarting.
		case "KickedPlayer2":
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_KickedPlayer", "Interface") + "</color>";
			gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			if (gc.playerAgent.playerColor == int.Parse(myMessage3) && !gc.loadLevel.restartingGame)
			{
				gc.loadLevel.QuitToMainMenu("Disconnected");
			}
			break;
		// Same flow as KickedPlayer, but the kicked player's own machine quits with "Banned".
		case "BannedPlayer":
			if (agent == gc.playerAgent)
			{
				gc.loadLevel.QuitToMainMenu("Banned");
			}
			else
			{
				text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_BannedPlayer", "Interface") + "</color>";
				if (agent != gc.playerAgent)
				{
					gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
				}
			}
			break;
		case "BannedPlayer2":
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_BannedPlayer", "Interface") + "</color>";
			gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			if (gc.playerAgent.playerColor == int.Parse(myMessage3) && !gc.loadLevel.restartingGame)
			{
				gc.loadLevel.QuitToMainMenu("Disconnected");
			}
			break;
		case "ChangedPVPMode":
			text = "<color=yellow>* " + gc.nameDB.GetName("MultMsg_ChangedPVPMode", "Interface") + ": " + gc.nameDB.GetName(myMessage2, "Interface") + "</color>";
			// The host keeps its own pvp value. Clients set pvp to false only for exactly "Off";
			// any other value turns it on.
			if (!gc.serverPlayer)
			{
				if (myMessage2 == "Off")
				{
					gc.pvp = false;
				}
				else
				{
					gc.pvp = true;
				}
			}
			break;
		case "AddedChallenge":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_AddedChallenge", "Interface") + "</color><color=white> \"" + gc.unlocks.GetChallengeName(myMessage2) + "\"</color>";
			// Skips duplicates. challenges and originalChallenges are changed together, then
			// stored into sessionDataBig, and the daily-run text and other challenge menus are
			// refreshed.
			if (!gc.challenges.Contains(myMessage2))
			{
				gc.challenges.Add(myMessage2);
				gc.originalChallenges.Add(myMessage2);
				gc.sessionDataBig.challenges = gc.challenges;
				gc.sessionDataBig.originalChallenges = gc.originalChallenges;
				gc.SetDailyRunText();
				gc.mainGUI.scrollingMenuScript.UpdateOtherVisibleMenus("Challenges");
			}
			break;
		case "RemovedChallenge":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_RemovedChallenge", "Interface") + "</color><color=white> \"" + gc.unlocks.GetChallengeName(myMessage2) + "\"</color>";
			// Removing an absent challenge changes nothing but still shows the message.
			if (gc.challenges.Contains(myMessage2))
			{
				gc.challenges.Remove(myMessage2);
				gc.originalChallenges.Remove(myMessage2);
				gc.sessionDataBig.challenges = gc.challenges;
				gc.sessionDataBig.originalChallenges = gc.originalChallenges;
				gc.SetDailyRunText();
				gc.mainGUI.scrollingMenuScript.UpdateOtherVisibleMenus("Challenges");
			}
			break;
		case "ClearedAllChallenges":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_ClearedAllChallenges", "Interface") + "</color>";
			// Clears both lists without checks, then updates the session data and menus the same
			// way as add and remove.
			gc.challenges.Clear();
			gc.originalChallenges.Clear();
			gc.sessionDataBig.challenges = gc.challenges;
			gc.sessionDataBig.originalChallenges = gc.originalChallenges;
			gc.SetDailyRunText();
			gc.mainGUI.scrollingMenuScript.UpdateOtherVisibleMenus("Challenges");
			break;
		case "WaitingForTwitchVoteDisasters":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_WaitingForTwitchVoteDisasters", "Interface") + "</color>";
			// Adds this agent to the local player's ObjectMult list, not this one. The entry is
			// removed by DoPauseLevelEndCountdowns, which ChoseTrait and ChoseDisaster start.
			gc.playerAgent.objectMult.pauseEndLevelCountdowns.Add(agent);
			break;
		case "WaitingForTwitchVoteTraits":
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_WaitingForTwitchVoteTraits", "Interface") + "</color>";
			gc.playerAgent.objectMult.pauseEndLevelCountdowns.Add(agent);
			break;
		case "ChoseDisaster":
			// The disaster name key is built from myMessage2. For example, "X" looks up
			// "LevelFeelingX_Name".
			text = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_ChoseDisaster", "Interface") + "</color><color=white> \"" + gc.nameDB.GetName("LevelFeeling" + myMessage2 + "_Name", "Interface") + "\" </color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			StartCoroutine(DoPauseLevelEndCountdowns());
			break;
		case "WonGame":
			text = "<color=" + chatPlayerColor + ">" + myMessage2 + " </color><color=yellow>" + gc.nameDB.GetName("MultMsg_WonGame", "Interface") + "</color>";
			if (agent != gc.playerAgent)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "ChatAnnouncement");
			}
			break;
		default:
			// An unknown key is looked up as "MultMsg_" plus the key, with a trailing space and no
			// player name or sound.
			text = "<color=yellow>" + gc.nameDB.GetName("MultMsg_" + myMessage, "Interface") + "</color> ";
			break;
		}
		Debug.Log(text);
		// Every branch reaches here, including those that left text empty.
		gc.chatLog.AddChatlogText(text, flag);
	}

	/// <summary>
	/// Runs as a coroutine on this behaviour, so the removal never happens if this object is
	/// destroyed or deactivated within the five seconds.
	/// </summary>
	private IEnumerator DoPauseLevelEndCountdowns()
	{
		yield return new WaitForSeconds(5f);
		gc.playerAgent.objectMult.pauseEndLevelCountdowns.Remove(agent);
	}

	/// <summary>
	/// Unlike announcements, this has no early exit, so the chat log scrollbar objects must already
	/// exist. It prefixes the colored player id, always plays the message sound, and also shows the
	/// text above the agent through Say.
	/// </summary>
	public void ShowChatMessage(string myMessage)
	{
		bool flag = true;
		if (gc.chatLog.scrollBar.value != 0f && gc.chatLog.scrollBarGo.activeSelf)
		{
			flag = false;
		}
		string chatPlayerColor = GetChatPlayerColor(agent.playerColor);
		string myText = "<color=" + chatPlayerColor + ">" + agent.playerUniqueID + "</color> " + myMessage;
		gc.audioHandler.PlayMust(gc.playerAgent, "ChatMessage");
		gc.chatLog.AddChatlogText(myText, flag);
		agent.Say(myMessage);
	}

	/// <summary>
	/// Shows the text as given, with no player prefix and no speech above the agent.
	/// </summary>
	public void ShowChatMessagePersonal(string myMessage)
	{
		bool flag = true;
		if (gc.chatLog.scrollBar.value != 0f && gc.chatLog.scrollBarGo.activeSelf)
		{
			flag = false;
		}
		string myText = myMessage;
		gc.audioHandler.PlayMust(gc.playerAgent, "ChatMessage");
		gc.chatLog.AddChatlogText(myText, flag);
	}

	/// <summary>
	/// Per-call ids written into each outgoing message so the receiver can tell which RPC or
	/// command it carries.
	/// </summary>
	private static int kRpcRpcSpillOoze;
	private static int kRpcRpcSpillLiquid;
	private static int kRpcRpcSendChatAnnouncement;
	private static int kRpcRpcSayDialogue;
	private static int kRpcRpcSay;
	private static int kRpcRpcDestroyWindow;
	private static int kRpcRpcDestroyWall;
	private static int kCmdCmdSendChatAnnouncement;
	private static int kCmdCmdDestroyWall;

	/// <summary>
	/// Every CallRpc method follows this pattern: it refuses unless the server is running, then
	/// writes the shorts 0 and 2, the packed call id, this object's netId and the arguments. The
	/// matching InvokeRpc reads the arguments back in exactly this order, so the two must change
	/// together.
	/// </summary>
	public void CallRpcDestroyWall(Vector2[] wallPos, Vector2[] objectPos, bool burntDown)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDestroyWall called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyWall);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// Writes wallPos, then objectPos, then burntDown, matching the three reads in
		// InvokeRpcRpcDestroyWall.
		Unity.GeneratedNetworkCode._WriteArrayVector2_None(networkWriter, wallPos);
		Unity.GeneratedNetworkCode._WriteArrayVector2_None(networkWriter, objectPos);
		networkWriter.Write(burntDown);
		SendRPCInternal(networkWriter, 0, "RpcDestroyWall");
	}

	/// <summary>
	/// Refuses unless a client is active. On the host both sides are active, so it passes here, and
	/// RpcDestroyWall's serverPlayer check filters the host out instead.
	/// </summary>
	protected static void InvokeRpcRpcDestroyWall(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDestroyWall called on server.");
			return;
		}
		((ObjectMult)obj).RpcDestroyWall(Unity.GeneratedNetworkCode._ReadArrayVector2_None(reader), Unity.GeneratedNetworkCode._ReadArrayVector2_None(reader), reader.ReadBoolean());
	}

	public void CallRpcDestroyWindow(int posX, int posY)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcDestroyWindow called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcDestroyWindow);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The ints are cast to uint for packing and back to int on read, so any int value,
		// negative ones included, comes back unchanged.
		networkWriter.WritePackedUInt32((uint)posX);
		networkWriter.WritePackedUInt32((uint)posY);
		SendRPCInternal(networkWriter, 0, "RpcDestroyWindow");
	}

	protected static void InvokeRpcRpcDestroyWindow(NetworkBehaviour obj, NetworkReader reader)
	{
		// No serverPlayer filter follows, so the host also marks the windows when it receives
		// this.
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcDestroyWindow called on server.");
			return;
		}
		((ObjectMult)obj).RpcDestroyWindow((int)reader.ReadPackedUInt32(), (int)reader.ReadPackedUInt32());
	}

	/// <summary>
	/// Writes the dialogue string, then the flag, in the order RpcSay takes them.
	/// </summary>
	public void CallRpcSay(string myDialogue, bool importantText)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSay called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSay);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myDialogue);
		networkWriter.Write(importantText);
		SendRPCInternal(networkWriter, 0, "RpcSay");
	}

	/// <summary>
	/// Same layout as CallRpcSay, with a dialogue type key in place of the text.
	/// </summary>
	public void CallRpcSayDialogue(string type, bool importantText)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSayDialogue called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSayDialogue);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(type);
		networkWriter.Write(importantText);
		SendRPCInternal(networkWriter, 0, "RpcSayDialogue");
	}

	/// <summary>
	/// Three strings, then the count packed as a uint. Callers such as SendChatAnnouncement reach
	/// this only on the server.
	/// </summary>
	public void CallRpcSendChatAnnouncement(string myMessage, string myMessage2, string myMessage3, int myMessage4)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSendChatAnnouncement called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSendChatAnnouncement);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myMessage);
		networkWriter.Write(myMessage2);
		networkWriter.Write(myMessage3);
		networkWriter.WritePackedUInt32((uint)myMessage4);
		SendRPCInternal(networkWriter, 0, "RpcSendChatAnnouncement");
	}

	/// <summary>
	/// Position first, then liquid type, matching the reads in InvokeRpcRpcSpillLiquid.
	/// </summary>
	public void CallRpcSpillLiquid(Vector2 pos, string liquidType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSpillLiquid called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSpillLiquid);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(pos);
		networkWriter.Write(liquidType);
		SendRPCInternal(networkWriter, 0, "RpcSpillLiquid");
	}

	protected static void InvokeRpcRpcSpillLiquid(NetworkBehaviour obj, NetworkReader reader)
	{
		// After this check, RpcSpillLiquid itself skips the host, so only remote clients spill
		// with the last argument false.
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSpillLiquid called on server.");
			return;
		}
		((ObjectMult)obj).RpcSpillLiquid(reader.ReadVector2(), reader.ReadString());
	}

	/// <summary>
	/// Sends only the position; each remote client spills the ooze itself through RpcSpillOoze.
	/// </summary>
	public void CallRpcSpillOoze(Vector2 pos)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSpillOoze called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSpillOoze);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(pos);
		SendRPCInternal(networkWriter, 0, "RpcSpillOoze");
	}

	protected static void InvokeRpcRpcSpillOoze(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcSpillOoze called on server.");
			return;
		}
		((ObjectMult)obj).RpcSpillOoze(reader.ReadVector2());
	}

	/// <summary>
	/// Call id for the agent oil spill, written like the other ids above.
	/// </summary>
	private static int kRpcRpcAgentSpillOil;

	/// <summary>
	/// Sends only the position. Each client's RpcAgentSpillOil then reduces its own copy of this
	/// agent's oil container.
	/// </summary>
	public void CallRpcAgentSpillOil(Vector2 pos)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAgentSpillOil called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAgentSpillOil);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(pos);
		SendRPCInternal(networkWriter, 0, "RpcAgentSpillOil");
	}

	/// <summary>
	/// Reads the single Vector2 that CallRpcAgentSpillOil wrote and passes it to RpcAgentSpillOil.
	/// </summary>
	protected static void InvokeRpcRpcAgentSpillOil(NetworkBehaviour obj, NetworkReader reader)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("RPC RpcAgentSpillOil called on server.");
			return;
		}
		((ObjectMult)obj).RpcAgentSpillOil(reader.ReadVector2());
	}
}
