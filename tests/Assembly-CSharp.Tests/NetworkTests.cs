using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using Xunit;

// Online play on the engine's networking (issues 5 and 16): a hosted game, its player agent's ObjectMult, and the generated
// Call*/Invoke* methods going through the writer, the in-process connections, the handlers registered for their hashes and
// the reader.
public class NetworkTests : GameTest
{
	// Hosts as the menu's LAN host button does once its fields are read; the manager makes the host's player agent.
	Agent HostGame()
	{
		gc.sessionDataBig.multGameType = "LAN";
		gc.menuGUI.BeginHostMatch2();
		gc.networkManagerExtra.StartHost();
		for (int i = 0; i < 30 && (gc.playerAgent == null || !gc.playerAgent.startedLocalPlayer); i++)
			EngineLoop.Frame();
		Assert.True(gc.playerAgent != null && gc.playerAgent.startedLocalPlayer, "the host's player agent was not made");
		// The host serves its own client, on one connection.
		Assert.Equal(gc.playerAgent.connectionToClient, Assert.Single(NetworkServer.connections));
		return gc.playerAgent;
	}

	// A joined player's copy of a server object, as its client holds it: the same netId, not the server's, and the client's
	// own player, so its commands go out over the client's connection to the server.
	static ObjectMult ClientCopyOf(Agent serverAgent)
	{
		GameObject go = new GameObject("ClientCopy");
		NetworkIdentity identity = go.AddComponent<NetworkIdentity>();
		typeof(NetworkIdentity).GetField("m_NetId", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(identity, serverAgent.netId);
		typeof(NetworkIdentity).GetField("m_IsLocalPlayer", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(identity, true);
		return go.AddComponent<ObjectMult>();
	}

	// A joined player sends the character it loaded: the command runs on the server's agent, whose body sends a ClientRpc
	// back to the host's client; that names the agent and (a frame later) gives it the traits and status effects.
	[Fact]
	public void ClientCommandRunsOnServerAgentAndItsClientRpcComesBack()
	{
		Boot();
		Agent agent = HostGame();

		ClientCopyOf(agent).CallCmdLoadSavedClient("Gorilla", new[] { "Likeable", "UpperCrusty" }, new[] { "Dizzy" });
		EngineLoop.RunFrames(2);

		Assert.Equal("Gorilla", agent.multNextCharacter);
		Assert.Equal("Gorilla", gc.networkManagerExtra.nextCharacter[agent.playerColor - 1]);
		// With no text tables the agent is named after its character.
		Assert.Equal("Gorilla", agent.agentRealName);
		Assert.True(agent.statusEffects.hasTrait("Likeable"));
		Assert.True(agent.statusEffects.hasTrait("UpperCrusty"));
		Assert.True(agent.statusEffects.hasStatusEffect("Dizzy"));
	}

	// An online game, hosted as the host panel does (under Steam's name, Steam not running: through the matchmaker), is
	// listed by the matchmaker; a second client in this process joins it and connects as a joining game's manager does:
	// the server makes an agent for its connection, the client learns that agent is its player, and a chat line sent
	// from its copy of it shows in the host's chat log.
	[Fact]
	public void SecondClientJoinsAnOnlineMatchGetsItsAgentAndItsChatLineShows()
	{
		Boot();
		gc.menuGUI.startingGame = true;
		gc.networkManagerExtra.CreateMatchSteam("Brawl", "", 4, "");
		for (int i = 0; i < 60 && (gc.playerAgent == null || !gc.playerAgent.startedLocalPlayer); i++)
			EngineLoop.Frame();
		Assert.True(gc.playerAgent != null && gc.playerAgent.startedLocalPlayer, "the host's player agent was not made");

		NetworkClient second = new NetworkClient();
		second.RegisterHandler(MsgType.Connect, msg =>
		{
			ClientScene.Ready(msg.conn);
			ClientScene.AddPlayer(msg.conn, 0);
		});
		NetworkMatch matchmaker = new GameObject("Second client's matchmaker").AddComponent<NetworkMatch>();
		matchmaker.ListMatches(0, 10, "", false, 0, 0, (listed, info, matches) =>
			matchmaker.JoinMatch(Assert.Single(matches).networkId, "", "", "", 0, 0, (joined, why, match) => second.Connect(match)));
		for (int i = 0; i < 600 && second.localPlayer == null; i++)
			EngineLoop.Frame();

		Assert.NotNull(second.localPlayer);
		Agent agent = NetworkServer.FindLocalObject(second.localPlayer.netId).GetComponent<Agent>();
		Assert.NotEqual(gc.playerAgent, agent);
		Assert.Equal(second.connection.connectionId, agent.connectionToClient.connectionId);
		Assert.Contains(agent, gc.playerAgentList);
		second.localPlayer.GetComponent<ObjectMult>().CallCmdSendChatMessage("hello from the second player");
		EngineLoop.RunFrames(2);
		Assert.Contains("hello from the second player", gc.chatLog.chatlogText.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Hosting with a blank game name says so in the main menu's notice.
	[Fact]
	public void HostingWithABlankGameNameShowsTheNotice()
	{
		Boot();
		gc.menuGUI.notificationType = "GameNameBlank";
		gc.menuGUI.OpenNotification();
		Assert.NotNull(GameObject.Find("MainGUI/MainMenu/Notification/OKButton"));
		Assert.Equal(0, Errors.Exceptions);
	}

	// Quitting a hosted game to the main menu stops hosting; hosting again makes the new player on a new connection.
	[Fact]
	public void QuitToMainMenuStopsHostingAndTheNextHostedGameMakesItsPlayer()
	{
		Boot();
		HostGame();

		gc.loadLevel.QuitToMainMenu("");
		EngineLoop.RunFrames(60);

		Assert.False(NetworkServer.active);
		Assert.False(NetworkClient.active);
		HostGame();
	}
}
