/*
 * Carries one player's chat and a set of world events between the host and clients over UNet. Most
 * entry points turn their arguments into small integers or network ids, such as relation names,
 * check types, animation names and effect names. They send these to the server as a [Command] or
 * to clients as a [ClientRpc], and the receiving side turns them back and calls into gc's
 * subsystems. Clients send commands, while the server applies changes and relays them, and most
 * RPC handlers skip the host or the owning player because those have already applied the change.
 * Objects travel as NetworkInstanceId and are found again with FindLocalObject; walls and lake
 * tiles travel as positions. The CallCmd and CallRpc senders at the end write each message in a
 * fixed field order, keyed by the static ids.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public partial class ObjectMult : NetworkBehaviour
{
	/// <summary>
	/// Turns a slash command into a chat-log line or an action on this machine only. The exact
	/// matches build text first. The prefix checks after the null block then run on any message, so
	/// '/kick 2' on a server goes to KickPlayerNum and then also to the name-based KickPlayer.
	/// </summary>
	public void ShowChatCommand(string myMessage)
	{
		// Colour of this object's own player, used only for the /me line.
		string playerColorString = GetChatPlayerColor(agent.playerColor);
		string messageToShow = string.Empty;
		if (myMessage != null)
		{
			if (myMessage == "Welcome")
			{
				if (gc.consoleVersion)
				{
					messageToShow = gc.nameDB.GetName("Chat_Welcome_Console", "Interface");
				}
				else
				{
					messageToShow = gc.nameDB.GetName("Chat_Welcome", "Interface");
				}
			}
			else if (myMessage == "/help")
			{
				// Five localized help lines joined by newlines, one for each command.
				messageToShow = string.Empty + gc.nameDB.GetName("Chat_HelpKick", "Interface") + "\n" + gc.nameDB.GetName("Chat_HelpBan", "Interface") + "\n" + gc.nameDB.GetName("Chat_HelpMe", "Interface") + "\n" + gc.nameDB.GetName("Chat_HelpWho", "Interface") + "\n" + gc.nameDB.GetName("Chat_HelpInvite", "Interface");
			}
			else if (myMessage == "/ping")
			{
				// Ping of the local player agent, not of this object's agent.
				messageToShow = gc.playerAgent.clientPing.ToString();
			}
			else if (myMessage == "/who")
			{
				// Lists every player, the local one included, one per line. Each entry is the
				// player's unique id in that player's colour, followed by the real name in
				// parentheses when it is set and is not the placeholder "E_".
				for (int j = 0; j < gc.playerAgentList.Count; j++)
				{
					string playerString = GetChatPlayerColor(gc.playerAgentList[j].playerColor);
					if (j > 0)
					{
						messageToShow += "\n";
					}
					string addString = messageToShow;
					messageToShow = addString + "<color=" + playerString + ">" + gc.playerAgentList[j].playerUniqueID + "</color>";
					if (gc.playerAgentList[j].agentRealName != "E_" && gc.playerAgentList[j].agentRealName != string.Empty && gc.playerAgentList[j].agentRealName != null)
					{
						messageToShow = messageToShow + " (" + gc.playerAgentList[j].agentRealName + ")";
					}
				}
			}
			else if (myMessage == "/invite")
			{
				// Opens the Steam invite overlay only in Steam internet sessions with Steam
				// initialised. No text is shown in either case.
				if (gc.sessionDataBig.usingSteam && gc.sessionDataBig.multGameType == "Internet")
				{
					if (SteamManager.Initialized)
					{
						Steamworks.SteamFriends.ActivateGameOverlay("LobbyInvite");
					}
				}
			}
			else if (myMessage == "/kick")
			{
				// Non-hosts get no text here. The host sees every other player listed as
				// "playerColor. uniqueID", and that number is what '/kick N' matches.
				if (gc.serverPlayer)
				{
					messageToShow += gc.nameDB.GetName("WhichPlayerKick", "Interface");
					bool foundOtherPlayer = false;
					for (int l = 0; l < gc.playerAgentList.Count; l++)
					{
						Agent tempAgent = gc.playerAgentList[l];
						// Skips the host's own agent. When the host is alone, foundOtherPlayer
						// stays false and the no-players line is added.
						if (tempAgent != agent.gc.playerAgent)
						{
							foundOtherPlayer = true;
							string otherPlayerString = GetChatPlayerColor(gc.playerAgentList[l].playerColor);
							// A newline goes before every entry except index 0. If a listed player
							// sits at index 0, that entry shares the header's line.
							if (l > 0)
							{
								messageToShow += "\n";
							}
							string addString = messageToShow;
							messageToShow = addString + "<color=" + otherPlayerString + ">" + gc.playerAgentList[l].playerColor + ". " + gc.playerAgentList[l].playerUniqueID + "</color>";
							if (gc.playerAgentList[l].agentRealName != "E_" && gc.playerAgentList[l].agentRealName != string.Empty && gc.playerAgentList[l].agentRealName != null)
							{
								messageToShow += " (" + gc.playerAgentList[l].agentRealName + ")";
							}
						}
					}
					if (!foundOtherPlayer)
					{
						messageToShow = messageToShow + "\n" + gc.nameDB.GetName("NoPlayersToKick", "Interface");
					}
				}
			}
			else if (myMessage == "/kick 1")
			{
				// '/kick N' kicks the non-host player whose playerColor is N. These exact matches
				// allow N from 1 to 4 only.
				KickPlayerNum(1, false);
			}
			else if (myMessage == "/kick 2")
			{
				KickPlayerNum(2, false);
			}
			else if (myMessage == "/kick 3")
			{
				KickPlayerNum(3, false);
			}
			else if (myMessage == "/kick 4")
			{
				KickPlayerNum(4, false);
			}
			else if (myMessage == "/ban")
			{
				// Same listing as /kick with ban wording; '/ban N' uses the numbers shown.
				if (gc.serverPlayer)
				{
					messageToShow += gc.nameDB.GetName("WhichPlayerBan", "Interface");
					bool foundOtherPlayer = false;
					for (int j = 0; j < gc.playerAgentList.Count; j++)
					{
						Agent tempAgent = gc.playerAgentList[j];
						if (tempAgent != agent.gc.playerAgent)
						{
							foundOtherPlayer = true;
							string otherPlayerString = GetChatPlayerColor(gc.playerAgentList[j].playerColor);
							if (j > 0)
							{
								messageToShow += "\n";
							}
							string addString = messageToShow;
							messageToShow = addString + "<color=" + otherPlayerString + ">" + gc.playerAgentList[j].playerColor + ". " + gc.playerAgentList[j].playerUniqueID + "</color>";
							if (gc.playerAgentList[j].agentRealName != "E_" && gc.playerAgentList[j].agentRealName != string.Empty && gc.playerAgentList[j].agentRealName != null)
							{
								messageToShow += " (" + gc.playerAgentList[j].agentRealName + ")";
							}
						}
					}
					if (!foundOtherPlayer)
					{
						messageToShow = messageToShow + "\n" + gc.nameDB.GetName("NoPlayersToBan", "Interface");
					}
				}
			}
			else if (myMessage == "/ban 1")
			{
				// Ban variant: KickPlayerNum also adds the player's unique id to the session ban
				// list.
				KickPlayerNum(1, true);
			}
			else if (myMessage == "/ban 2")
			{
				KickPlayerNum(2, true);
			}
			else if (myMessage == "/ban 3")
			{
				KickPlayerNum(3, true);
			}
			else if (myMessage == "/ban 4")
			{
				KickPlayerNum(4, true);
			}
		}

		// Runs after the exact matches. Precondition: myMessage is non-null, because Contains is
		// called on it.
		if (myMessage.Contains("/me "))
		{
			// Drops the first four characters, which are '/me ' when the message starts with it.
			// The rest is shown in yellow after the player's id.
			string myMessageSub = myMessage.Substring(4);
			messageToShow = "<color=" + playerColorString + ">" + agent.playerUniqueID + " </color><color=yellow>" + myMessageSub + "</color>";
		}
		else if (myMessage.Contains("/kick ") && gc.serverPlayer)
		{
			// Kick by name: KickPlayer picks a player whose unique id appears anywhere in the
			// text.
			KickPlayer(myMessage, false);
		}
		else if (myMessage.Contains("/ban ") && gc.serverPlayer)
		{
			KickPlayer(myMessage, true);
		}

		// An empty result, as with an unknown command, /invite or a kick, plays no sound and logs
		// nothing.
		if (messageToShow != string.Empty)
		{
			bool doChatlogIndicator = true;
			// Suppresses the new-message indicator when the log's scroll bar is visible and
			// scrolled away from 0.
			if (gc.chatLog.scrollBar.value != 0f && gc.chatLog.scrollBarGo.activeSelf)
			{
				doChatlogIndicator = false;
			}
			gc.audioHandler.PlayMust(gc.playerAgent, "ChatCommand");
			gc.chatLog.AddChatlogText(messageToShow, doChatlogIndicator);
		}
	}

	/// <summary>
	/// Entry point for text typed into chat. Slash messages go to ShowChatCommand and never leave
	/// this machine. Other text is shown here first and then sent on, so the sender sees it at
	/// once. The message needs at least one character, since its first character is read by index.
	/// </summary>
	public void SendChatMessage(string myMessage)
	{
		if (myMessage.ToCharArray()[0] == '/')
		{
			// Command message
			ShowChatCommand(myMessage);
		}
		else
		{
			// Removing angle brackets keeps typed text from forming rich-text tags, such as the
			// <color> tags the chat log uses.
			myMessage = myMessage.Replace("<", string.Empty);
			myMessage = myMessage.Replace(">", string.Empty);
			ShowChatMessage(myMessage);
			if (gc.multiplayerMode)
			{
				// The host broadcasts directly. A client goes through the server, whose
				// CmdSendChatMessage shows the message on the host and then broadcasts it. Both
				// paths use the local player's ObjectMult, so the RPC runs on the sender's object
				// on every machine.
				if (gc.serverPlayer)
				{
					gc.playerAgent.objectMult.CallRpcSendChatMessage(myMessage);
				}
				else
				{
					gc.playerAgent.objectMult.CallCmdSendChatMessage(myMessage);
				}
			}
		}
	}

	/// <summary>
	/// Runs on the server for a client's message: shows it in the host's log, then relays it to all
	/// clients.
	/// </summary>
	[Command]
	public void CmdSendChatMessage(string myMessage)
	{
		ShowChatMessage(myMessage);
		CallRpcSendChatMessage(myMessage);
	}

	/// <summary>
	/// Skips the host, which showed the message already. Also skips the sender, because the
	/// sender's object is localPlayer on its own machine and showed the message in SendChatMessage.
	/// </summary>
	[ClientRpc]
	public void RpcSendChatMessage(string myMessage)
	{
		if (!gc.serverPlayer && !agent.localPlayer)
		{
			ShowChatMessage(myMessage);
		}
	}

	/// <summary>
	/// Kicks or bans by name. The target is the last player in playerAgentList whose unique id
	/// appears anywhere in myMessage, ignoring case; for example, '/kick Bob' matches the id 'bob'.
	/// The host's own agent is never kicked, and no match does nothing.
	/// </summary>
	public void KickPlayer(string myMessage, bool isBanned)
	{
		Agent kickedAgent = null;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			if (myMessage.ToLower().Contains(gc.playerAgentList[i].playerUniqueID.ToLower()))
			{
				kickedAgent = gc.playerAgentList[i];
			}
		}
		if (kickedAgent != null && kickedAgent != gc.playerAgent)
		{
			// Flags the agent as quitting and records the reason, banned or kicked, before its
			// connection is dropped.
			kickedAgent.clientQuitting = true;
			if (isBanned)
			{
				// The ban list keeps each id only once.
				if (!gc.sessionDataBig.banList.Contains(kickedAgent.playerUniqueID))
				{
					gc.sessionDataBig.banList.Add(kickedAgent.playerUniqueID);
				}
				kickedAgent.clientBeingBanned = true;
			}
			else
			{
				kickedAgent.clientBeingKicked = true;
			}

			// Disconnects only an agent that networkManagerExtra tracks. The connection index is
			// playerColor - 1, so playerColor 2 closes index 1.
			for (int j = 0; j < gc.networkManagerExtra.agentList.Count; j++)
			{
				if (gc.networkManagerExtra.agentList[j] == kickedAgent)
				{
					gc.networkManagerExtra.DisconnectReal(kickedAgent.playerColor - 1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Kicks or bans by the number shown in the /kick and /ban lists. The target is the first agent
	/// other than the host whose playerColor equals myNum, and a number with no player does
	/// nothing. The rest matches KickPlayer step for step.
	/// </summary>
	public void KickPlayerNum(int myNum, bool isBanned)
	{
		Agent kickedAgent = null;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent tempAgent = gc.playerAgentList[i];
			if (tempAgent != agent.gc.playerAgent && tempAgent.playerColor == myNum)
			{
				kickedAgent = tempAgent;
				break;
			}
		}
		if (kickedAgent != null && kickedAgent != gc.playerAgent)
		{
			kickedAgent.clientQuitting = true;
			if (isBanned)
			{
				if (!gc.sessionDataBig.banList.Contains(kickedAgent.playerUniqueID))
				{
					gc.sessionDataBig.banList.Add(kickedAgent.playerUniqueID);
				}
				kickedAgent.clientBeingBanned = true;
			}
			else
			{
				kickedAgent.clientBeingKicked = true;
			}

			for (int j = 0; j < gc.networkManagerExtra.agentList.Count; j++)
			{
				if (gc.networkManagerExtra.agentList[j] == kickedAgent)
				{
					gc.networkManagerExtra.DisconnectReal(kickedAgent.playerColor - 1);
					break;
				}
			}
		}
	}

	/// <summary>
	/// Server-side sync of this agent's relation toward otherAgent. Runs only in multiplayer, on
	/// the server, for non-dummy agents, and sends only when newRel differs from the current
	/// relation.
	/// </summary>
	public void SetRel(Agent otherAgent, string newRel)
	{
		if (gc.multiplayerMode && gc.serverPlayer && !agent.isDummy)
		{
			// While loading, a relation involving any non-player (playerColor 0) is not sent
			// unless one side has an employer.
			if (!gc.loadComplete && (agent.playerColor == 0 || otherAgent.playerColor == 0) && agent.employer == null && otherAgent.employer == null)
			{
				return;
			}
			else if (agent.playerColor == 0 && otherAgent.playerColor == 0 && agent.employer == null && otherAgent.employer == null && !((agent.objectAgent || otherAgent.objectAgent) && !gc.loadLevel.recentlyStartedLevel))
			{
				return;
			}
			else
			{
				if (newRel != agent.relationships.GetRel(otherAgent))
				{
					// Encodes the name as 0–6 in GetRelFromInt's order. Null or an unrecognised
					// name stays 0, which clients decode as Aligned.
					int relTypeInt = 0;
					if (newRel != null)
					{
						if (newRel == "Aligned")
						{
							relTypeInt = 0;
						}
						else if (newRel == "Loyal")
						{
							relTypeInt = 1;
						}
						else if (newRel == "Friendly")
						{
							relTypeInt = 2;
						}
						else if (newRel == "Submissive")
						{
							relTypeInt = 3;
						}
						else if (newRel == "Neutral")
						{
							relTypeInt = 4;
						}
						else if (newRel == "Annoyed")
						{
							relTypeInt = 5;
						}
						else if (newRel == "Hateful")
						{
							relTypeInt = 6;
						}
					}
					// Players with playerColor above 1 also get the value through objectMultExtra;
					// for example, playerColor 3 gives SetRelPlayer(3, relTypeInt).
					if (otherAgent.playerColor > 1)
					{
						agent.objectMultExtra.SetRelPlayer(otherAgent.playerColor, relTypeInt);
					}
					// Clients find otherAgent by its network id.
					RpcSetRel(otherAgent.objectNetID, relTypeInt);
				}
			}
		}
	}

	/// <summary>
	/// Inverse of SetRel's encoding; any value outside 0–6 becomes Neutral.
	/// </summary>
	public string GetRelFromInt(int relType)
	{
		switch (relType)
		{
		case 0:
			return "Aligned";
		case 1:
			return "Loyal";
		case 2:
			return "Friendly";
		case 3:
			return "Submissive";
		case 4:
			return "Neutral";
		case 5:
			return "Annoyed";
		case 6:
			return "Hateful";
		default:
			return "Neutral";
		}
	}

	[ClientRpc]
	public void RpcSetRel(NetworkInstanceId otherAgentID, int relType)
	{
		// The host already holds the relation. Clients apply it once otherAgent exists locally.
		if (!gc.serverPlayer)
		{
			string newRel = GetRelFromInt(relType);
			StartCoroutine(SetRelWhenAgentSpawned(otherAgentID, newRel));
		}
	}

	/// <summary>
	/// Polls for otherAgent for up to about five seconds of summed frame time, since the RPC can
	/// arrive before that object has spawned on this client. The lookup runs before each yield, so
	/// even an immediate hit waits one frame. If nothing turns up in time, the change is dropped.
	/// </summary>
	private IEnumerator SetRelWhenAgentSpawned(NetworkInstanceId otherAgentID, string newRel)
	{
		float timeWaited = 0f;
		GameObject otherAgentGo = null;
		do
		{
			otherAgentGo = ClientScene.FindLocalObject(otherAgentID);
			timeWaited += Time.deltaTime;
			yield return null;
		}
		while (otherAgentGo == null && timeWaited < 5f);

		if (otherAgentGo != null)
		{
			Agent otherAgentLocal = otherAgentGo.GetComponent<Agent>();
			agent.relationships.SetRel(otherAgentLocal, newRel, true);
		}
	}

	/// <summary>
	/// Client helper: logs, then asks the server to run gc.OwnCheckPosition for this agent.
	/// </summary>
	public void OwnCheckPosition(Vector2 myPosition, int strikes)
	{
		Debug.Log("CmdOwnCheckPosition: " + myPosition + " - " + strikes);
		CmdOwnCheckPosition(myPosition, strikes);
	}

	[Command]
	public void CmdOwnCheckPosition(Vector2 myPosition, int strikes)
	{
		gc.OwnCheckPosition(agent, myPosition, strikes);
	}

	/// <summary>
	/// Client side of an ownership check. Encodes ownCheckType as 0–6, with null or unrecognised
	/// types giving 0 just like empty, and the fire as its fireNetID or -1. Then identifies the
	/// target by tag, using the playfield object's id for sprites. A target with none of these tags
	/// is sent as NetworkInstanceId.Invalid.
	/// </summary>
	public void OwnCheck(GameObject affectedGameObject, string ownCheckType, int strikes, Fire fire)
	{
		int ownCheckInt = 0;
		if (ownCheckType != null)
		{
			if (ownCheckType == string.Empty)
			{
				ownCheckInt = 0;
			}
			else if (ownCheckType == "AgentBody")
			{
				ownCheckInt = 1;
			}
			else if (ownCheckType == "Door")
			{
				ownCheckInt = 2;
			}
			else if (ownCheckType == "Fire")
			{
				ownCheckInt = 3;
			}
			else if (ownCheckType == "Explosion")
			{
				ownCheckInt = 4;
			}
			else if (ownCheckType == "Security")
			{
				ownCheckInt = 5;
			}
			else if (ownCheckType == "Agent")
			{
				ownCheckInt = 6;
			}
		}

		int fireNetID = -1;
		if (fire != null)
		{
			fireNetID = fire.fireNetID;
		}
		Debug.Log("CmdOwnCheck: " + affectedGameObject + " - " + ownCheckType + " - " + strikes + " - " + fireNetID);
		NetworkInstanceId affectedObjectID = NetworkInstanceId.Invalid;
		if (affectedGameObject.CompareTag("ObjectRealSprite"))
		{
			affectedObjectID = affectedGameObject.GetComponent<ObjectSprite>().playFieldObject.objectNetID;
		}
		else if (affectedGameObject.CompareTag("ObjectReal"))
		{
			affectedObjectID = affectedGameObject.GetComponent<ObjectReal>().objectNetID;
		}
		else if (affectedGameObject.CompareTag("Item"))
		{
			affectedObjectID = affectedGameObject.GetComponent<Item>().objectNetID;
		}
		else if (affectedGameObject.CompareTag("Wall"))
		{
			// Walls carry no network id, so the wall's position is sent instead and the server
			// finds the wall by overlap.
			CmdOwnCheckWall(affectedGameObject.transform.position, ownCheckInt, strikes, fireNetID);
			return;
		}
		else if (affectedGameObject.CompareTag("AgentSprite"))
		{
			affectedObjectID = affectedGameObject.GetComponent<ObjectSprite>().playFieldObject.objectNetID;
		}
		else if (affectedGameObject.CompareTag("Agent"))
		{
			affectedObjectID = affectedGameObject.GetComponent<Agent>().objectNetID;
		}
		CmdOwnCheck(affectedObjectID, ownCheckInt, strikes, fireNetID);
	}

	/// <summary>
	/// Resolves the id on the server. An Invalid or unknown id gives null, and CmdOwnCheck2 then
	/// does nothing.
	/// </summary>
	[Command]
	public void CmdOwnCheck(NetworkInstanceId affectedGameObjectID, int ownCheckNum, int strikes, int fireID)
	{
		GameObject affectedGameObject = NetworkServer.FindLocalObject(affectedGameObjectID);
		CmdOwnCheck2(affectedGameObject, ownCheckNum, strikes, fireID);
	}

	[Command]
	public void CmdOwnCheckWall(Vector2 wallPos, int ownCheckNum, int strikes, int fireID)
	{
		GameObject affectedGameObject = gc.tileInfo.IsOverlapping(wallPos, "Wall");
		CmdOwnCheck2(affectedGameObject, ownCheckNum, strikes, fireID);
	}

	/// <summary>
	/// Shared server step for CmdOwnCheck and CmdOwnCheckWall, called directly rather than sent.
	/// Finds the fire in gc.firesList by fireNetID, taking the first match, with -1 or no match
	/// leaving null. Turns ownCheckNum back into OwnCheck's strings, where unknown numbers give
	/// empty, and calls gc.OwnCheck with this agent.
	/// </summary>
	public void CmdOwnCheck2(GameObject affectedGameObject, int ownCheckNum, int strikes, int fireID)
	{
		Fire fire = null;
		if (fireID != -1)
		{
			for (int i = 0; i < gc.firesList.Count; i++)
			{
				if (gc.firesList[i].fireNetID == fireID)
				{
					fire = gc.firesList[i];
					break;
				}
			}
		}
		string ownCheckType = string.Empty;
		switch (ownCheckNum)
		{
		case 0:
			ownCheckType = string.Empty;
			break;
		case 1:
			ownCheckType = "AgentBody";
			break;
		case 2:
			ownCheckType = "Door";
			break;
		case 3:
			ownCheckType = "Fire";
			break;
		case 4:
			ownCheckType = "Explosion";
			break;
		case 5:
			ownCheckType = "Security";
			break;
		case 6:
			ownCheckType = "Agent";
			break;
		}
		if (affectedGameObject != null)
		{
			gc.OwnCheck(agent, affectedGameObject, ownCheckType, strikes, fire);
		}
	}

	/// <summary>
	/// Server resolves the agent and starts its OwnCheckSlaveOwners with this agent. The coroutine
	/// runs on this ObjectMult, so it stops if this object is deactivated or destroyed.
	/// </summary>
	[Command]
	public void CmdOwnCheckSlaveOwners(NetworkInstanceId slaveID)
	{
		GameObject slaveGo = NetworkServer.FindLocalObject(slaveID);
		if (slaveGo != null)
		{
			Agent slave = slaveGo.GetComponent<Agent>();
			StartCoroutine(slave.agentInteractions.OwnCheckSlaveOwners(slave, agent));
		}
	}

	/// <summary>
	/// Server side: clients set this agent's gang and write that gang into gangMugging on every
	/// player agent; the Off variant writes 0.
	/// </summary>
	public void SetGangMugging()
	{
		if (gc.multiplayerMode)
		{
			RpcSetGangMugging(agent.gang);
		}
	}

	[ClientRpc]
	public void RpcSetGangMugging(int myGang)
	{
		if (!gc.serverPlayer)
		{
			agent.gang = myGang;
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				gc.playerAgentList[i].gangMugging = myGang;
			}
		}
	}

	public void SetGangMuggingOff()
	{
		if (gc.multiplayerMode)
		{
			RpcSetGangMuggingOff();
		}
	}

	[ClientRpc]
	public void RpcSetGangMuggingOff()
	{
		if (!gc.serverPlayer)
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				gc.playerAgentList[i].gangMugging = 0;
			}
		}
	}

	/// <summary>
	/// Clients store this agent's agentID in copBotAccosting on every player agent; the Off variant
	/// writes -1.
	/// </summary>
	public void SetCopBotAccosting()
	{
		if (gc.multiplayerMode)
		{
			RpcSetCopBotAccosting();
		}
	}

	[ClientRpc]
	public void RpcSetCopBotAccosting()
	{
		if (!gc.serverPlayer)
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				gc.playerAgentList[i].copBotAccosting = agent.agentID;
			}
		}
	}

	public void SetCopBotAccostingOff()
	{
		if (gc.multiplayerMode)
		{
			RpcSetCopBotAccostingOff();
		}
	}

	[ClientRpc]
	public void RpcSetCopBotAccostingOff()
	{
		if (!gc.serverPlayer)
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				gc.playerAgentList[i].copBotAccosting = -1;
			}
		}
	}

	/// <summary>
	/// Client helper that forwards a noise to the server. The command takes a Vector2, so the z of
	/// noisePos is dropped.
	/// </summary>
	public void SpawnNoise(Vector3 noisePos, float noiseVolume, NetworkInstanceId sourceObjectID, string noiseType, NetworkInstanceId searchAgentSourceID, bool dontAttract, NetworkInstanceId targetAgentID)
	{
		Debug.Log("CmdSpawnNoise " + sourceObjectID + " - " + noiseType + " - " + searchAgentSourceID + " - " + targetAgentID);
		CmdSpawnNoise(noisePos, noiseVolume, sourceObjectID, noiseType, searchAgentSourceID, dontAttract, targetAgentID);
	}

	/// <summary>
	/// Resolves the three optional ids. Invalid or unknown ids become null references before the
	/// server spawns the noise.
	/// </summary>
	[Command]
	public void CmdSpawnNoise(Vector2 noisePos, float noiseVolume, NetworkInstanceId sourceObjectID, string noiseType, NetworkInstanceId searchAgentSourceID, bool dontAttract, NetworkInstanceId targetAgentID)
	{
		PlayfieldObject sourceObject = null;
		Agent searchAgentSource = null;
		Agent targetAgent = null;
		if (sourceObjectID != NetworkInstanceId.Invalid)
		{
			GameObject sourceObjectGo = NetworkServer.FindLocalObject(sourceObjectID);
			if (sourceObjectGo != null)
			{
				sourceObject = sourceObjectGo.GetComponent<PlayfieldObject>();
			}
		}
		if (searchAgentSourceID != NetworkInstanceId.Invalid)
		{
			GameObject searchAgentSourceGo = NetworkServer.FindLocalObject(searchAgentSourceID);
			if (searchAgentSourceGo != null)
			{
				searchAgentSource = searchAgentSourceGo.GetComponent<Agent>();
			}
		}
		if (targetAgentID != NetworkInstanceId.Invalid)
		{
			GameObject targetAgentGo = NetworkServer.FindLocalObject(targetAgentID);
			if (targetAgentGo != null)
			{
				targetAgent = targetAgentGo.GetComponent<Agent>();
			}
		}

		gc.spawnerMain.SpawnNoise(noisePos, noiseVolume, sourceObject, noiseType, searchAgentSource, dontAttract, targetAgent);
	}

	/// <summary>
	/// The server spawns agentType at spawnLocation. An unknown cameFromAgentID passes null as
	/// cameFromAgent.
	/// </summary>
	[Command]
	public void CmdSpawnAgent(Vector2 spawnLocation, NetworkInstanceId cameFromAgentID, string agentType, string spawnType)
	{
		Agent cameFromAgent = null;
		GameObject cameFromAgentGo = NetworkServer.FindLocalObject(cameFromAgentID);
		if (cameFromAgentGo != null)
		{
			cameFromAgent = cameFromAgentGo.GetComponent<Agent>();
		}
		gc.spawnerMain.SpawnAgent(spawnLocation, null, agentType, spawnType, cameFromAgent);
	}

	/// <summary>
	/// Encodes animType as 0 or 1, where anything else gives 0 (MachineOperate), and sends it: the
	/// host by RPC, a client by command. It does not play the animation on this machine.
	/// </summary>
	public void PlayObjectAnim(ObjectReal myObject, string animType)
	{
		int animTypeInt = 0;
		if (animType != null)
		{
			if (animType == "MachineOperate")
			{
				animTypeInt = 0;
			}
			else if (animType == "MachineGoingToExplode")
			{
				animTypeInt = 1;
			}
		}
		if (gc.multiplayerMode)
		{
			if (gc.serverPlayer)
			{
				RpcPlayObjectAnim(myObject.objectNetID, animTypeInt);
			}
			else
			{
				// CmdPlayObjectAnim plays the animation on the host only and does not relay it to
				// other clients.
				CmdPlayObjectAnim(myObject.objectNetID, animTypeInt);
			}
		}
	}

	/// <summary>
	/// Decodes PlayObjectAnim's numbers; any other value gives an empty string.
	/// </summary>
	private string GetAnimType(int animNum)
	{
		string result = string.Empty;
		switch (animNum)
		{
		case 0:
			result = "MachineOperate";
			break;
		case 1:
			result = "MachineGoingToExplode";
			break;
		}
		return result;
	}

	[Command]
	public void CmdPlayObjectAnim(NetworkInstanceId objectID, int animNum)
	{
		GameObject objectGo = NetworkServer.FindLocalObject(objectID);
		if (objectGo != null)
		{
			ObjectReal objectReal = objectGo.GetComponent<ObjectReal>();
			string animType = GetAnimType(animNum);
			objectReal.PlayAnim(animType, agent);
		}
	}

	[ClientRpc]
	public void RpcPlayObjectAnim(NetworkInstanceId objectID, int animNum)
	{
		// Skips the host and the machine where this agent is the local player.
		if (!gc.serverPlayer && !agent.localPlayer)
		{
			GameObject objectGo = ClientScene.FindLocalObject(objectID);
			if (objectGo != null)
			{
				ObjectReal objectReal = objectGo.GetComponent<ObjectReal>();
				string animType = GetAnimType(animNum);
				objectReal.PlayAnim(animType, agent);
			}
		}
	}

	/// <summary>
	/// Sends this agent's sprite flash to other machines without flashing here. The host uses an
	/// RPC; a client asks the server, which flashes on the host and relays.
	/// </summary>
	public void AgentFlash()
	{
		if (gc.multiplayerMode)
		{
			if (gc.serverPlayer)
			{
				RpcAgentFlash();
			}
			else
			{
				CmdAgentFlash();
			}
		}
	}

	[Command]
	public void CmdAgentFlash()
	{
		agent.objectSprite.Flash();
		RpcAgentFlash();
	}

	[ClientRpc]
	public void RpcAgentFlash()
	{
		if (!gc.serverPlayer && !agent.localPlayer)
		{
			agent.objectSprite.Flash();
		}
	}

	/// <summary>
	/// Encodes the effect as 1–3. Unknown or null gives 0, which RpcScreenEffect ignores, and
	/// nothing is sent in single player.
	/// </summary>
	public void SpawnScreenEffect(string effectName)
	{
		if (gc.multiplayerMode)
		{
			byte effectNameByte = 0;
			if (effectName != null)
			{
				if (effectName == "RadiationBlast")
				{
					effectNameByte = 1;
				}
				else if (effectName == "Blindenizer")
				{
					effectNameByte = 2;
				}
				else if (effectName == "GiantExplosion")
				{
					effectNameByte = 3;
				}
			}
			if (gc.serverPlayer)
			{
				RpcScreenEffect(effectNameByte);
			}
			else
			{
				CmdScreenEffect(effectNameByte);
			}
		}
	}

	[Command]
	public void CmdScreenEffect(byte effectNameByte)
	{
		// Relays a client's effect to every machine, the host included.
		RpcScreenEffect(effectNameByte);
	}

	[ClientRpc]
	public void RpcScreenEffect(byte effectNameByte)
	{
		// Only the machine where this agent is the local player skips the effect, so the host
		// plays effects that came from clients.
		if (!agent.localPlayer)
		{
			if (effectNameByte == 1)
			{
				gc.levelFeelingsScript.HarmAtInterval();
			}
			else if (effectNameByte == 2)
			{
				gc.mainGUI.fader.GetComponent<Fader>().FadeSplit();
			}
			else if (effectNameByte == 3)
			{
				gc.levelFeelingsScript.PlayGiantBombAnimation();
			}
		}
	}

	/// <summary>
	/// Server side: sends the lake's tile positions and colour to clients only; the host's tiles
	/// are not changed here. When the first entry in gc.watersList has poisonedWholeLevel set, a
	/// 'Clean' request is sent as 'Green'.
	/// </summary>
	public void ChangeLakeColor(Water myLake, string lakeColor)
	{
		if (gc.multiplayerMode)
		{
			Vector2[] changedLakeArray = new Vector2[myLake.waterTiles.Count];
			for (int i = 0; i < myLake.waterTiles.Count; i++)
			{
				changedLakeArray[i] = myLake.waterTiles[i];
			}
			if (gc.watersList[0].poisonedWholeLevel && lakeColor == "Clean")
			{
				lakeColor = "Green";
			}
			RpcChangeLakeColor(changedLakeArray, lakeColor);
		}
	}

	[ClientRpc]
	public void RpcChangeLakeColor(Vector2[] lakeArray, string lakeColor)
	{
		if (!gc.serverPlayer)
		{
			// Before loading completes, the change is deferred until gc.loadComplete.
			if (!gc.loadComplete)
			{
				StartCoroutine(ChangeLakeColorClientWait(lakeArray, lakeColor, false));
			}
			else
			{
				ChangeLakeColorClient(lakeArray, lakeColor);
			}
		}
	}

	/// <summary>
	/// Waits for gc.loadComplete, then one more frame when setAtStart is false (both calls here
	/// pass false), and then recolours.
	/// </summary>
	private IEnumerator ChangeLakeColorClientWait(Vector2[] changedLakeColorArray, string lakeColor, bool setAtStart)
	{
		while (!gc.loadComplete)
		{
			yield return null;
		}
		if (!setAtStart)
		{
			yield return null;
		}
		ChangeLakeColorClient(changedLakeColorArray, lakeColor);
	}

	/// <summary>
	/// Recolours by shifting tile indices in tilemapFloors4 between fixed ranges. 'Clean' maps
	/// 776–799 and 1284–1303 back to 688–711 and 1024–1043, so 780 becomes 692. 'Green' moves
	/// 688–711 (+112) and 776–799 (+24) into 800–823. Any other colour maps 688–711 to 776–799,
	/// 1024–1043 to 1284–1303, and 800–823 back to 776–799. Tiles outside these ranges stay as they
	/// are.
	/// </summary>
	public void ChangeLakeColorClient(Vector2[] lakeArray, string lakeColor)
	{
		for (int i = 0; i < lakeArray.Length; i++)
		{
			// Positions are truncated to int grid coordinates on layer 0.
			int tileFloor = gc.tileInfo.tilemapFloors4.GetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0);
			if (lakeColor == "Clean")
			{
				if (tileFloor >= 776 && tileFloor <= 799)
				{
					gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor - 88);
				}
				else if (tileFloor >= 1284 && tileFloor <= 1303)
				{
					gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor - 260);
				}
			}
			else if (lakeColor == "Green")
			{
				if (tileFloor >= 688 && tileFloor <= 711)
				{
					gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor + 112);
				}
				else if (tileFloor >= 776 && tileFloor <= 799)
				{
					gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor + 24);
				}
			}
			else if (tileFloor >= 688 && tileFloor <= 711)
			{
				gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor + 88);
			}
			else if (tileFloor >= 1024 && tileFloor <= 1043)
			{
				gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor + 260);
			}
			else if (tileFloor >= 800 && tileFloor <= 823)
			{
				gc.tileInfo.tilemapFloors4.SetTile((int)lakeArray[i].x, (int)lakeArray[i].y, 0, tileFloor - 24);
			}
		}
		// Build runs once after every tile is set, even when lakeArray is empty.
		gc.tileInfo.tilemapFloors4.Build();
	}

	// Applies a whole level's lake colours at once. Each byte pairs with the tile at the same index
	// and holds the colour class Water records: 0 clean water, 1 a coloured lake, 2 green (poisoned).
	// The tiles are grouped by class and each group goes through ChangeLakeColorClient.
	public void ChangeLakeColorClient2(Vector2[] lakeArray, byte[] lakeArrayByte)
	{
		List<Vector2> cleanTiles = new List<Vector2>();
		List<Vector2> coloredTiles = new List<Vector2>();
		List<Vector2> greenTiles = new List<Vector2>();
		// Stops at the end of the shorter array. Bytes other than 0–2 leave their tile unchanged.
		for (int i = 0; i < lakeArray.Length && i < lakeArrayByte.Length; i++)
		{
			if (lakeArrayByte[i] == 0)
			{
				cleanTiles.Add(lakeArray[i]);
			}
			else if (lakeArrayByte[i] == 1)
			{
				coloredTiles.Add(lakeArray[i]);
			}
			else if (lakeArrayByte[i] == 2)
			{
				greenTiles.Add(lakeArray[i]);
			}
		}
		ChangeLakeColorClient(cleanTiles.ToArray(), "Clean");
		// 'Colored' is neither 'Clean' nor 'Green', so it takes ChangeLakeColorClient's final
		// branch. The groups run in the order Clean, Colored, Green.
		ChangeLakeColorClient(coloredTiles.ToArray(), "Colored");
		ChangeLakeColorClient(greenTiles.ToArray(), "Green");
	}

	/// <summary>
	/// Server side: sends the level's recorded lake tiles and their colour bytes, two parallel
	/// lists in gc.tileInfo, to clients as arrays.
	/// </summary>
	public void ChangeLakeColor2()
	{
		if (gc.multiplayerMode)
		{
			Vector2[] changedLakeArray = new Vector2[gc.tileInfo.changedLakeColorTiles.Count];
			for (int j = 0; j < gc.tileInfo.changedLakeColorTiles.Count; j++)
			{
				changedLakeArray[j] = gc.tileInfo.changedLakeColorTiles[j];
			}
			byte[] array = new byte[gc.tileInfo.changedLakeColor.Count];
			for (int i = 0; i < gc.tileInfo.changedLakeColor.Count; i++)
			{
				array[i] = gc.tileInfo.changedLakeColor[i];
			}
			RpcChangeLakeColor2(changedLakeArray, array);
		}
	}

	[ClientRpc]
	public void RpcChangeLakeColor2(Vector2[] lakeArray, byte[] lakeArrayByte)
	{
		// Same loading guard as RpcChangeLakeColor, deferring through ChangeLakeColorClientWait2.
		if (!gc.serverPlayer)
		{
			if (!gc.loadComplete)
			{
				StartCoroutine(ChangeLakeColorClientWait2(lakeArray, lakeArrayByte, false));
			}
			else
			{
				ChangeLakeColorClient2(lakeArray, lakeArrayByte);
			}
		}
	}

	/// <summary>
	/// Per-method ids, written into each message right after the header so the receiver can tell
	/// which command or RPC the message carries.
	/// </summary>
	private static int kRpcRpcSetRel;
	private static int kRpcRpcSetGangMuggingOff;
	private static int kRpcRpcSetGangMugging;
	private static int kRpcRpcSetCopBotAccostingOff;
	private static int kRpcRpcSetCopBotAccosting;
	private static int kRpcRpcSendChatMessage;
	private static int kRpcRpcScreenEffect;
	private static int kRpcRpcPlayObjectAnim;
	private static int kRpcRpcChangeLakeColor2;
	private static int kRpcRpcChangeLakeColor;
	private static int kRpcRpcAgentFlash;
	private static int kCmdCmdSpawnNoise;
	private static int kCmdCmdSpawnAgent;
	private static int kCmdCmdSendChatMessage;
	private static int kCmdCmdScreenEffect;
	private static int kCmdCmdPlayObjectAnim;
	private static int kCmdCmdOwnCheckWall;
	private static int kCmdCmdOwnCheckSlaveOwners;
	private static int kCmdCmdOwnCheckPosition;
	private static int kCmdCmdOwnCheck;
	private static int kCmdCmdAgentFlash;

	/// <summary>
	/// Sends CmdScreenEffect to the server. Logs an error and stops when no client is active; on a
	/// host, calls the command directly. Otherwise writes two header shorts (the second, 5, marks a
	/// command, where the RPC senders write 2), then the method id, this object's netId and the
	/// argument, and sends on channel 0.
	/// </summary>
	public void CallCmdScreenEffect(byte effectNameByte)
	{
		if (!NetworkClient.active)
		{
			Debug.LogError("Command function CmdScreenEffect called on server.");
			return;
		}
		if (isServer)
		{
			CmdScreenEffect(effectNameByte);
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)5);
		networkWriter.WritePackedUInt32((uint)kCmdCmdScreenEffect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The byte travels as a packed uint.
		networkWriter.WritePackedUInt32((uint)effectNameByte);
		SendCommandInternal(networkWriter, 0, "CmdScreenEffect");
	}

	/// <summary>
	/// Each RPC sender below follows this shape. It refuses with an error when no server is active,
	/// then writes the header, the method id, this object's netId and each argument in order, and
	/// sends on channel 0. The receiver must read the fields in the same order.
	/// </summary>
	public void CallRpcAgentFlash()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcAgentFlash called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcAgentFlash);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcAgentFlash");
	}

	public void CallRpcChangeLakeColor(Vector2[] lakeArray, string lakeColor)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangeLakeColor called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangeLakeColor);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		// The Vector2 array goes first, then the colour string.
		Unity.GeneratedNetworkCode._WriteArrayVector2_None(networkWriter, lakeArray);
		networkWriter.Write(lakeColor);
		SendRPCInternal(networkWriter, 0, "RpcChangeLakeColor");
	}

	public void CallRpcChangeLakeColor2(Vector2[] lakeArray, byte[] lakeArrayByte)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcChangeLakeColor2 called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcChangeLakeColor2);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		Unity.GeneratedNetworkCode._WriteArrayVector2_None(networkWriter, lakeArray);
		// The colour bytes follow the positions as one full byte array.
		networkWriter.WriteBytesFull(lakeArrayByte);
		SendRPCInternal(networkWriter, 0, "RpcChangeLakeColor2");
	}

	public void CallRpcPlayObjectAnim(NetworkInstanceId objectID, int animNum)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcPlayObjectAnim called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcPlayObjectAnim);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(objectID);
		networkWriter.WritePackedUInt32((uint)animNum);
		SendRPCInternal(networkWriter, 0, "RpcPlayObjectAnim");
	}

	public void CallRpcScreenEffect(byte effectNameByte)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcScreenEffect called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcScreenEffect);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)effectNameByte);
		SendRPCInternal(networkWriter, 0, "RpcScreenEffect");
	}

	public void CallRpcSendChatMessage(string myMessage)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSendChatMessage called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSendChatMessage);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(myMessage);
		SendRPCInternal(networkWriter, 0, "RpcSendChatMessage");
	}

	public void CallRpcSetCopBotAccosting()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetCopBotAccosting called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCopBotAccosting);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetCopBotAccosting");
	}

	public void CallRpcSetCopBotAccostingOff()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetCopBotAccostingOff called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetCopBotAccostingOff);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetCopBotAccostingOff");
	}

	public void CallRpcSetGangMugging(int myGang)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetGangMugging called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetGangMugging);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.WritePackedUInt32((uint)myGang);
		SendRPCInternal(networkWriter, 0, "RpcSetGangMugging");
	}

	public void CallRpcSetGangMuggingOff()
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetGangMuggingOff called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetGangMuggingOff);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		SendRPCInternal(networkWriter, 0, "RpcSetGangMuggingOff");
	}

	public void CallRpcSetRel(NetworkInstanceId otherAgentID, int relType)
	{
		if (!NetworkServer.active)
		{
			Debug.LogError("RPC Function RpcSetRel called on client.");
			return;
		}
		NetworkWriter networkWriter = new NetworkWriter();
		networkWriter.Write((short)0);
		networkWriter.Write((short)2);
		networkWriter.WritePackedUInt32((uint)kRpcRpcSetRel);
		networkWriter.Write(GetComponent<NetworkIdentity>().netId);
		networkWriter.Write(otherAgentID);
		// relType, 0–6, travels as a packed uint.
		networkWriter.WritePackedUInt32((uint)relType);
		SendRPCInternal(networkWriter, 0, "RpcSetRel");
	}
}
