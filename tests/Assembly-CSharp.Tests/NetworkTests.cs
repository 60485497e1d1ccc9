using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using Xunit;

// Online play on the engine's networking: a game hosted from the host panel, a second client joining
// it (the Player's second client), and the generated Call*/Invoke* methods going through the writer, the in-process
// connections, the handlers registered for their hashes and the reader.
public class NetworkTests : GameTest
{
	const string Host = "MainGUI/MainMenu/MultiplayerHost/ScrollView/Content/";

	// New Game, Multiplayer, Host Online Game: the host panel with the game's name typed in (none if blank), then its
	// Start Game.
	void PressHost(string gameName)
	{
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/MultiplayerMenuButton");
		Click("MainGUI/MainMenu/MultiplayerMenu/ScrollView/Content/MultiplayerHostButton");
		if (gameName != "")
		{
			Click(Host + "HostNameButton/HostNameField");
			Do("type:" + gameName);
		}
		Click(Host + "StartHostMatchButton");
	}

	// Hosted (under Steam's name, Steam not running: through the matchmaker): the host's player agent is made, and the
	// host serves its own client, on one connection.
	Agent HostGame()
	{
		PressHost("Brawl");
		RunUntil(() => gc.playerAgent != null && gc.playerAgent.startedLocalPlayer, 300);
		Assert.True(gc.playerAgent != null && gc.playerAgent.startedLocalPlayer, "the host's player agent was not made");
		Assert.Equal(gc.playerAgent.connectionToClient, Assert.Single(NetworkServer.connections));
		return gc.playerAgent;
	}

	// The hosted game is listed by the matchmaker; the second client joins it and connects as a joining game's manager
	// does: the server makes an agent for its connection, named and dressed as the client says on joining, and a chat
	// line the second client sends (a Command, which the server passes on to every client by a ClientRpc) shows in the
	// host's chat log under its name.
	[Fact]
	public void SecondClientJoinsAnOnlineMatchAsItsPlayerAndItsChatLineShows()
	{
		Boot();
		Agent host = HostGame();

		Do("client:join:Alice:Soldier", 120);

		Assert.Equal(2, NetworkServer.connections.Count);
		NetworkConnection joined = NetworkServer.connections.First(c => c != host.connectionToClient);
		Agent agent = gc.playerAgentList.Find(a => a != host);
		Assert.NotNull(agent);
		Assert.Equal(joined.connectionId, agent.connectionToClient.connectionId);
		Assert.Equal("Alice", agent.playerUniqueID);
		Assert.Equal("Soldier", agent.agentName);
		Assert.Contains("Alice </color><color=yellow>E_MultMsg_JoinedGame", gc.chatLog.chatlogText.text);
		Do("client:say:hello", 10);
		Assert.Contains("Alice</color> hello", gc.chatLog.chatlogText.text);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Off Steam (as the builds without it play), a game hosted with a password is listed by the matchmaker under a name
	// that every game browsing matches reads: the listing says that a password is asked for, but does not hold it.
	[Fact]
	public void APasswordProtectedMatchListingDoesNotHoldThePassword()
	{
		Boot();
		gc.sessionDataBig.usingSteam = false;
		Click("MainGUI/MainMenu/StartNewGame");
		Click("MainGUI/MainMenu/GameStartMenu/ScrollView/Content/MultiplayerMenuButton");
		Click("MainGUI/MainMenu/MultiplayerMenu/ScrollView/Content/MultiplayerHostButton");
		Click(Host + "HostNameButton/HostNameField");
		Do("type:Brawl");
		Click(Host + "HostPlayerNameButton/HostPlayerNameField");
		Do("type:Ann");
		Click(Host + "HostPasswordButton/HostPasswordField");
		Do("type:secret");
		Click(Host + "StartHostMatchButton");
		RunUntil(() => gc.playerAgent != null && gc.playerAgent.startedLocalPlayer, 300);

		List<MatchInfoSnapshot> listed = null;
		gc.networkManagerExtra.GetComponent<NetworkMatch>().ListMatches(0, 10, "", false, 0, 0, (ok, info, found) => listed = found);
		RunUntil(() => listed != null, 10);
		string[] nameParts = Assert.Single(listed).name.Split('^');
		Assert.Equal("Brawl", nameParts[0]);
		Assert.NotEqual(string.Empty, nameParts[3]);
		Assert.DoesNotContain("secret", nameParts);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Start Game with the name left blank says so in the main menu's notice, and nothing is hosted.
	[Fact]
	public void HostingWithABlankGameNameShowsTheNotice()
	{
		Boot();
		PressHost("");

		Assert.Equal(gc.nameDB.GetName("GameNameBlank", "Interface"), GameObject.Find("MainGUI/MainMenu/Notification/Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(NetworkServer.active);
		Assert.Equal(0, Errors.Exceptions);
	}

	// Quitting a hosted game to the main menu stops hosting; hosting again makes the new player on a new connection.
	[Fact]
	public void QuitToMainMenuStopsHostingAndTheNextHostedGameMakesItsPlayer()
	{
		Boot();
		HostGame();
		Click("CharacterSelectMenu/Player1/AcceptButton");
		RunUntil(() => !gc.mainGUI.openedCharacterSelect && gc.loadCompleteReally, 600);

		QuitToMainMenu();

		Assert.False(NetworkServer.active);
		Assert.False(NetworkClient.active);
		HostGame();
	}
}
