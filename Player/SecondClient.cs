// The Player's second client: a second player's game joining the hosted one in this process, as its network side
// (see stubs/UnityEngine/Networking/NetworkClient.cs: this process holds the host's world only, so the joined game's
// own code does not run; its client holds copies of what it is shown and writes to the log what it sees).
//   client:join              joins the first match the matchmaker lists (an online game)
//   client:join:ADDRESS:PORT joins a LAN game
//   client:join:NAME:CHARACTER[:ADDRESS:PORT]  the same, as a player of that name who picks that character (with none
//                            given, the name the game makes when none is typed, and the character select's first character)
//   client:move:DX,DY        moves its player; its NetworkTransform sends the move to the server
//   client:attack            its player attacks (the command the game sends for a melee attack)
//   client:say:TEXT          sends a chat line
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

static class SecondClient
{
	static NetworkClient client;
	static NetworkMatch matchmaker;

	public static void Do(string arg)
	{
		int colon = arg.IndexOf(':');
		string verb = colon < 0 ? arg : arg.Substring(0, colon);
		string rest = colon < 0 ? "" : arg.Substring(colon + 1);
		if (verb == "join")
		{
			Join(rest);
			return;
		}
		NetworkIdentity player = client == null ? null : client.localPlayer;
		if (player == null)
			throw new Program.CommandException("the second client has no player (client:join first)");
		switch (verb)
		{
			case "move":
				string[] d = rest.Split(',');
				float dx, dy;
				if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
					throw new Program.CommandException("client:move needs DX,DY");
				player.transform.position += new Vector3(dx, dy, 0f);
				break;
			case "attack":
				// As the game aims a melee attack: a point ten units ahead of the player, the way it faces.
				float angle = player.transform.eulerAngles.z * Mathf.Deg2Rad;
				Vector2 aim = (Vector2)player.transform.position + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * 10f;
				player.GetComponent<ObjectMult>().CallCmdAttackMeleePos(aim, false);
				break;
			case "say":
				player.GetComponent<ObjectMult>().CallCmdSendChatMessage(rest);
				break;
			default:
				throw new Program.CommandException("unknown client command " + verb + " (join, move:DX,DY, attack, say:Text)");
		}
		EngineLoop.Frame();
	}

	// Connects as the joining game's manager does; once connected it is ready and asks for its player. Then it sends what
	// the joined game's own code sends: its player's identity (Agent.OnStartLocalPlayer), that it joined (Agent.StartReal),
	// and the character picked in its first character select (CharacterSelect.AcceptChoice, ObjectMult.CharacterSelected).
	static void Join(string rest)
	{
		if (client != null && client.isConnected)
			throw new Program.CommandException("the second client is connected already");
		string[] parts = rest == "" ? new string[0] : rest.Split(':');
		int port;
		int named = parts.Length >= 2 && int.TryParse(parts[parts.Length - 1], out port) ? parts.Length - 2 : parts.Length;
		if (named > 2)
			throw new Program.CommandException("client:join:NAME:CHARACTER:ADDRESS:PORT needs a port");
		client = new NetworkClient();
		client.RegisterHandler(MsgType.Connect, msg =>
		{
			ClientScene.Ready(msg.conn);
			ClientScene.AddPlayer(msg.conn, 0);
		});
		client.RegisterHandler(MsgType.Disconnect, msg => Console.WriteLine("[player] the second client is disconnected"));
		if (named < parts.Length)
			client.Connect(parts[named], int.Parse(parts[named + 1]));
		else
		{
			if (matchmaker == null)
			{
				GameObject go = new GameObject("Second client's matchmaker");
				UnityEngine.Object.DontDestroyOnLoad(go);
				matchmaker = go.AddComponent<NetworkMatch>();
			}
			List<MatchInfoSnapshot> matches = null;
			matchmaker.ListMatches(0, 10, "", false, 0, 0, (listed, info, found) => matches = found ?? new List<MatchInfoSnapshot>());
			RunUntil(() => matches != null);
			if (matches == null || matches.Count == 0)
				throw new Program.CommandException("the matchmaker lists no match");
			Console.WriteLine("[player] the second client joins match " + matches[0].name + " (" + matches[0].currentSize + "/" + matches[0].maxSize + ")");
			string why = null;
			matchmaker.JoinMatch(matches[0].networkId, "", "", "", 0, 0, (joined, info, match) =>
			{
				why = joined ? "" : info;
				if (joined)
					client.Connect(match);
			});
			RunUntil(() => why != null);
			if (why != "")
				throw new Program.CommandException("the second client could not join: " + why);
		}
		RunUntil(() => client.localPlayer != null || !client.isConnected);
		NetworkIdentity player = client.localPlayer;
		if (player == null)
			throw new Program.CommandException("the second client got no player");
		string playerName = named > 0 && parts[0] != "" ? parts[0] : "Playerr" + player.netId;
		string character = named > 1 && parts[1] != "" ? parts[1] : "Hobo";
		ObjectMult objectMult = player.GetComponent<ObjectMult>();
		player.GetComponent<Agent>().CallCmdTellServerMyIdentity(playerName, (int)player.netId.Value);
		objectMult.CallCmdSendChatAnnouncement("JoinedGame", playerName, "", 0);
		objectMult.CallCmdSendChatAnnouncement("SelectedCharacter", character, "", 0);
		objectMult.CallCmdCharacterSelectedInitial(character);
		EngineLoop.Frame();
	}

	// Frames until the matchmaker or the server answered, ten seconds at most.
	static void RunUntil(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++)
			EngineLoop.Frame();
	}
}
