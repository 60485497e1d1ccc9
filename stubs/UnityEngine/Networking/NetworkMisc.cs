// Stand-in for small UNET helpers: NetworkTransform, NetworkCRC, NetworkTransport, LogFilter, Utility.
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking
{
	// Sends its object's position and facing from the server to the clients that see it (on the host the server and
	// its own client share the object, which stays where it is). A client's player, which has the authority, is sent
	// the other way by its client (see NetworkClient).
	public class NetworkTransform : NetworkBehaviour
	{
		public float sendInterval = 0.1f;
		public float interpolateMovement = 1f;

		private Vector3 m_SentPosition;
		private float m_SentRotation;

		public override float GetNetworkSendInterval()
		{
			return sendInterval;
		}

		private void FixedUpdate()
		{
			if (isServer && (Vector3.Distance(transform.position, m_SentPosition) > 0.001f || Mathf.Abs(transform.eulerAngles.z - m_SentRotation) > 0.1f))
				SetDirtyBit(1u);
		}

		public override bool OnSerialize(NetworkWriter writer, bool initialState)
		{
			bool moved = initialState || (syncVarDirtyBits & 1u) != 0u;
			writer.Write(moved);
			if (moved)
			{
				m_SentPosition = transform.position;
				m_SentRotation = transform.eulerAngles.z;
				writer.Write(m_SentPosition);
				writer.Write(m_SentRotation);
			}
			return moved;
		}

		public override void OnDeserialize(NetworkReader reader, bool initialState)
		{
			if (!reader.ReadBoolean())
				return;
			Vector3 position = reader.ReadVector3();
			float rotation = reader.ReadSingle();
			if (!isServer && !isLocalPlayer)
			{
				transform.position = position;
				transform.eulerAngles = new Vector3(0f, 0f, rotation);
			}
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
