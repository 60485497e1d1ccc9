// Stand-in for small UNET helpers: NetworkTransform, NetworkCRC, NetworkTransport, LogFilter, Utility.
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	// Keeps the sync settings of an object's transform. On the host server and client share the
	// object, so there is no position to send.
	public class NetworkTransform : NetworkBehaviour
	{
		public float sendInterval = 0.1f;
		public float interpolateMovement = 1f;

		public override float GetNetworkSendInterval()
		{
			return sendInterval;
		}
	}

	// The scripts and channels the server and clients check they share.
	public class NetworkCRC
	{
		private static readonly Dictionary<string, int> s_Scripts = new Dictionary<string, int>();

		public static void RegisterBehaviour(string name, int channel)
		{
			s_Scripts[name] = channel;
		}
	}

	public class NetworkTransport
	{
		private const byte ErrorOk = 0;
		private const byte ErrorWrongConnection = 2;

		// Round-trip time in milliseconds of a server connection; the host's in-process connection
		// takes no time.
		public static int GetCurrentRtt(int hostId, int connectionId, out byte error)
		{
			foreach (NetworkConnection conn in NetworkServer.connections)
			{
				if (conn != null && conn.connectionId == connectionId)
				{
					error = ErrorOk;
					return 0;
				}
			}
			error = ErrorWrongConnection;
			return 0;
		}
	}

	public class LogFilter
	{
		public static bool logDebug = false;
	}

	public class Utility
	{
		private static readonly Dictionary<NetworkID, NetworkAccessToken> s_DictTokens = new Dictionary<NetworkID, NetworkAccessToken>();

		public static void SetAccessTokenForNetwork(NetworkID netId, NetworkAccessToken accessToken)
		{
			s_DictTokens[netId] = accessToken;
		}
	}
}
