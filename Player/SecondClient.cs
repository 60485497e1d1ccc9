// The Player's second client: a second player's game joining the hosted one in this process, as its network side
// (see stubs/UnityEngine/Networking/NetworkClient.cs: this process holds the host's world only, so the joined game's
// own code does not run; its client holds copies of what it is shown and writes to the log what it sees).
//   client:join              joins the first match the matchmaker lists (an online game)
//   client:join:ADDRESS:PORT joins a LAN game
//   client:move:DX,DY        moves its player; its NetworkTransform sends the move to the server
//   client:attack            its player attacks (the command the game sends for a melee attack)
//   client:say:TEXT          sends a chat line
using System;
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
		{
			Console.WriteLine("[player] the second client has no player (client:join first)");
			return;
		}
		switch (verb)
		{
			case "move":
				string[] d = rest.Split(',');
				float dx, dy;
				if (d.Length != 2 || !float.TryParse(d[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) || !float.TryParse(d[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy))
				{
					Console.WriteLine("[player] client:move needs DX,DY");
					return;
				}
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
				Console.WriteLine("[player] unknown client command " + verb + " (join, move:DX,DY, attack, say:Text)");
				return;
		}
		EngineLoop.Frame();
	}

	// Connects as the joining game's manager does; once connected it is ready and asks for its player.
	static void Join(string where)
	{
		if (client != null && client.isConnected)
		{
			Console.WriteLine("[player] the second client is connected already");
			return;
		}
		client = new NetworkClient();
		client.RegisterHandler(MsgType.Connect, msg =>
		{
			ClientScene.Ready(msg.conn);
			ClientScene.AddPlayer(msg.conn, 0);
		});
		client.RegisterHandler(MsgType.Disconnect, msg => Console.WriteLine("[player] the second client is disconnected"));
		if (where != "")
		{
			int colon = where.LastIndexOf(':');
			int port;
			if (colon < 0 || !int.TryParse(where.Substring(colon + 1), out port))
			{
				Console.WriteLine("[player] client:join:ADDRESS:PORT needs a port");
				return;
			}
			client.Connect(where.Substring(0, colon), port);
			EngineLoop.Frame();
			return;
		}
		if (matchmaker == null)
		{
			GameObject go = new GameObject("Second client's matchmaker");
			UnityEngine.Object.DontDestroyOnLoad(go);
			matchmaker = go.AddComponent<NetworkMatch>();
		}
		matchmaker.ListMatches(0, 10, "", false, 0, 0, (listed, info, matches) =>
		{
			if (!listed || matches.Count == 0)
			{
				Console.WriteLine("[player] the matchmaker lists no match");
				return;
			}
			Console.WriteLine("[player] the second client joins match " + matches[0].name + " (" + matches[0].currentSize + "/" + matches[0].maxSize + ")");
			matchmaker.JoinMatch(matches[0].networkId, "", "", "", 0, 0, (joined, why, match) =>
			{
				if (joined)
					client.Connect(match);
				else
					Console.WriteLine("[player] the second client could not join: " + why);
			});
		});
		EngineLoop.Frame();
	}
}
