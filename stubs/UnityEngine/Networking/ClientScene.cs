// Stand-in for UnityEngine.Networking.ClientScene: the client's view of the networked objects, its ready
// state and its local players; runs the RPCs and state updates the server sends.
using System.Collections.Generic;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public class ClientScene
	{
		private static readonly List<PlayerController> s_LocalPlayers = new List<PlayerController>();
		private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private static NetworkConnection s_ReadyConnection;
		private static bool s_IsReady;

		public static List<PlayerController> localPlayers
		{
			get { return s_LocalPlayers; }
		}

		public static NetworkConnection readyConnection
		{
			get { return s_ReadyConnection; }
		}

		// Tells the server this client is ready to receive objects and messages. A second client's connection makes
		// that client ready (it keeps its own view; this one is the host's client's).
		public static bool Ready(NetworkConnection conn)
		{
			URemoteConnectionToServer remote = conn as URemoteConnectionToServer;
			if (remote != null)
			{
				if (remote.m_Client.m_Ready)
				{
					Debug.LogError("A connection has already been set as ready. There can only be one.");
					return false;
				}
				remote.m_Client.m_Ready = true;
				return conn.Send(MsgType.Ready, new EmptyMessage());
			}
			if (s_IsReady)
			{
				Debug.LogError("A connection has already been set as ready. There can only be one.");
				return false;
			}
			if (conn == null)
			{
				Debug.LogError("Ready() called with invalid connection object: conn=null");
				return false;
			}
			s_ReadyConnection = conn;
			s_IsReady = true;
			// The connection's own isReady flag is left untouched here, unlike UNET, which also
			// sets it to true when the connection becomes ready.
			conn.Send(MsgType.Ready, new EmptyMessage());
			return true;
		}

		// Asks the server for a player object over the connection, which becomes ready first if it is not.
		public static bool AddPlayer(NetworkConnection readyConn, short playerControllerId)
		{
			URemoteConnectionToServer remote = readyConn as URemoteConnectionToServer;
			if (remote == null)
			{
				if (readyConn != null && !s_IsReady)
					Ready(readyConn);
				return AddPlayer(playerControllerId);
			}
			if (!remote.m_Client.m_Ready)
				Ready(readyConn);
			if (remote.m_Client.localPlayer != null)
			{
				Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
				return false;
			}
			AddPlayerMessage msg = new AddPlayerMessage();
			msg.playerControllerId = playerControllerId;
			return readyConn.Send(MsgType.AddPlayer, msg);
		}

		// Asks the server for a player object.
		public static bool AddPlayer(short playerControllerId)
		{
			// A negative playerControllerId is not range-checked here and is sent on, unlike UNET,
			// which logs an error and returns false for it.
			if (s_ReadyConnection == null || !s_IsReady)
			{
				Debug.LogError("Must call AddPlayer() with a connection the first time to become ready.");
				return false;
			}
			foreach (PlayerController pc in s_LocalPlayers)
			{
				if (pc.playerControllerId == playerControllerId && pc.gameObject != null)
				{
					Debug.LogError("ClientScene::AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
					return false;
				}
			}
			AddPlayerMessage msg = new AddPlayerMessage();
			msg.playerControllerId = playerControllerId;
			s_ReadyConnection.Send(MsgType.AddPlayer, msg);
			return true;
		}

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(netId, out uv) && uv != null)
				return uv.gameObject;
			return null;
		}

		// Destroys every networked object the client knows.
		public static void DestroyAllClientObjects()
		{
			// Every object is destroyed here, including those placed in the scene; UNET
			// deactivates scene objects instead of destroying them.
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
			{
				if (uv != null)
				{
					uv.ClearClientState();
					Object.Destroy(uv.gameObject);
				}
			}
			s_Objects.Clear();
		}

		// ---- Called by the in-process server ----

		internal static void OnLocalObjectSpawn(NetworkIdentity uv, NetworkClient client)
		{
			s_Objects[uv.netId] = uv;
			if (!uv.isClient)
				uv.OnStartClient(client.connection);
		}

		internal static void AddLocalPlayer(NetworkIdentity uv, short playerControllerId)
		{
			for (int i = s_LocalPlayers.Count - 1; i >= 0; i--)
				if (s_LocalPlayers[i].playerControllerId == playerControllerId)
					s_LocalPlayers.RemoveAt(i);
			s_LocalPlayers.Add(new PlayerController(uv.gameObject, playerControllerId));
			uv.SetLocalPlayer(playerControllerId);
		}

		internal static void RemoveObject(NetworkIdentity uv)
		{
			NetworkIdentity known;
			if (s_Objects.TryGetValue(uv.netId, out known) && ReferenceEquals(known, uv))
				s_Objects.Remove(uv.netId);
		}

		internal static void HandleClientDisconnect(NetworkConnection conn)
		{
			if (s_ReadyConnection == conn)
			{
				s_IsReady = false;
				s_ReadyConnection = null;
				s_LocalPlayers.Clear();
			}
		}

		internal static void SetNotReady()
		{
			s_IsReady = false;
		}

		// ---- Message handlers ----

		internal static void OnRPCMessage(NetworkMessage netMsg)
		{
			int cmdHash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity uv;
			if (!s_Objects.TryGetValue(netId, out uv) || uv == null)
			{
				Debug.LogWarning("Did not find target for RPC message for " + netId);
				return;
			}
			NetworkBehaviour.InvokeHandler(uv, false, cmdHash, netMsg.reader);
		}

		internal static void OnUpdateVarsMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity uv;
			if (!s_Objects.TryGetValue(netId, out uv) || uv == null)
			{
				Debug.LogWarning("Did not find target for sync message for " + netId);
				return;
			}
			uv.HandleUpdateVars(netMsg.reader);
		}

		internal static void OnNotReadyMessage(NetworkMessage netMsg)
		{
			SetNotReady();
		}
	}
}
