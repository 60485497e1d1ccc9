// Stand-in for UnityEngine.Networking.NetworkConnection and the host's two in-process connections.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkConnection
	{
		public int hostId = -1;
		public int connectionId = -1;
		internal bool isReady;
		internal bool isConnected;

		private readonly List<PlayerController> m_PlayerControllers = new List<PlayerController>();
		private readonly HashSet<NetworkInstanceId> m_ClientOwnedObjects = new HashSet<NetworkInstanceId>();

		// The player objects this connection owns, by playerControllerId.
		public List<PlayerController> playerControllers
		{
			get { return m_PlayerControllers; }
		}

		// The ids of the objects this client has authority over.
		public HashSet<NetworkInstanceId> clientOwnedObjects
		{
			get { return m_ClientOwnedObjects; }
		}

		// Frames the message the writer holds and hands it to the other end.
		internal bool SendWriter(NetworkWriter writer, int channelId)
		{
			if (!isConnected)
			{
				Debug.LogError("NetworkConnection: send on a connection that is not connected: " + this);
				return false;
			}
			writer.FinishMessage();
			byte[] bytes = writer.ToArray();
			Deliver(bytes, channelId);
			return true;
		}

		internal bool Send(short msgType, MessageBase msg)
		{
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(msgType);
			msg.Serialize(writer);
			return SendWriter(writer, 0);
		}

		// Where the bytes go: overridden by the in-process connections.
		internal virtual void Deliver(byte[] bytes, int channelId)
		{
			Debug.LogError("NetworkConnection: no transport to send on: " + this);
		}

		internal PlayerController GetPlayerController(short playerControllerId)
		{
			foreach (PlayerController pc in m_PlayerControllers)
				if (pc.playerControllerId == playerControllerId)
					return pc;
			return null;
		}

		internal void SetPlayerController(PlayerController player)
		{
			PlayerController old = GetPlayerController(player.playerControllerId);
			if (old != null)
				m_PlayerControllers.Remove(old);
			m_PlayerControllers.Add(player);
		}

		public virtual void Disconnect()
		{
			if (!isConnected)
				return;
			isConnected = false;
			isReady = false;
			OnDisconnected();
		}

		internal virtual void OnDisconnected()
		{
		}

		// Reads every framed message in the bytes and hands each to the handler for its type.
		internal void HandleBytes(byte[] bytes, int channelId, Dictionary<short, NetworkMessageDelegate> handlers)
		{
			int offset = 0;
			while (offset + 4 <= bytes.Length)
			{
				NetworkReader header = new NetworkReader(bytes, offset, 4);
				ushort size = header.ReadUInt16();
				short msgType = header.ReadInt16();
				NetworkMessage msg = new NetworkMessage();
				msg.msgType = msgType;
				msg.conn = this;
				msg.channelId = channelId;
				msg.reader = new NetworkReader(bytes, offset + 4, size);
				offset += 4 + size;
				NetworkMessageDelegate handler;
				if (handlers.TryGetValue(msgType, out handler))
				{
					// A failing handler is logged; the sender's code goes on, as it would across a network.
					try
					{
						handler(msg);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				else
					Debug.LogError("Unknown message ID " + msgType + " connId:" + connectionId);
			}
		}

		public override string ToString()
		{
			return string.Format("hostId: {0} connectionId: {1} isReady: {2} channel count: {3}", hostId, connectionId, isReady, isConnected ? 1 : 0);
		}
	}

	// The host's server-side connection to its own local client.
	public class ULocalConnectionToClient : NetworkConnection
	{
		internal NetworkClient m_LocalClient;

		internal ULocalConnectionToClient(NetworkClient localClient)
		{
			m_LocalClient = localClient;
			hostId = -1;
			connectionId = 0;
			isConnected = true;
		}

		internal override void Deliver(byte[] bytes, int channelId)
		{
			m_LocalClient.PostMessage(bytes, channelId);
		}

		// The server closes the connection: the local client learns of it (its Disconnect handler runs).
		internal override void OnDisconnected()
		{
			NetworkServer.RemoveConnection(this);
			m_LocalClient.ServerClosedConnection();
		}
	}

	// The host's client-side connection to its own server.
	public class ULocalConnectionToServer : NetworkConnection
	{
		internal ULocalConnectionToClient m_ServerSide;

		internal ULocalConnectionToServer()
		{
			hostId = -1;
			connectionId = 0;
			isConnected = true;
		}

		internal override void Deliver(byte[] bytes, int channelId)
		{
			NetworkServer.HandleBytes(m_ServerSide, bytes, channelId);
		}

		// The client leaves: the server drops its side of the pair.
		internal override void OnDisconnected()
		{
			if (m_ServerSide != null && m_ServerSide.isConnected)
			{
				m_ServerSide.isConnected = false;
				m_ServerSide.isReady = false;
				NetworkServer.RemoveConnection(m_ServerSide);
			}
		}
	}

	// The client's end of a connection to the server of this process that is not the host's own client (a second
	// client): what it sends reaches the server through the writer and reader, handled at its next network update.
	public class URemoteConnectionToServer : NetworkConnection
	{
		internal NetworkClient m_Client;
		internal URemoteConnectionToClient m_ServerSide;

		internal URemoteConnectionToServer(NetworkClient client)
		{
			m_Client = client;
			isConnected = true;
		}

		internal override void Deliver(byte[] bytes, int channelId)
		{
			NetworkServer.PostFromClient(m_ServerSide, bytes, channelId);
		}

		// The client leaves: the server learns of it at its next update.
		internal override void OnDisconnected()
		{
			NetworkServer.PostFromClient(m_ServerSide, null, 0);
		}
	}

	// The server's end of a second client's connection: what it sends waits in that client for its next update.
	public class URemoteConnectionToClient : NetworkConnection
	{
		internal URemoteConnectionToServer m_ClientSide;

		internal URemoteConnectionToClient(URemoteConnectionToServer clientSide, int id)
		{
			m_ClientSide = clientSide;
			hostId = NetworkServer.serverHostId;
			connectionId = id;
			clientSide.hostId = hostId;
			clientSide.connectionId = id;
			isConnected = true;
		}

		internal override void Deliver(byte[] bytes, int channelId)
		{
			m_ClientSide.m_Client.PostMessage(bytes, channelId);
		}

		// The server closes the connection: the client learns of it (its Disconnect handler runs).
		internal override void OnDisconnected()
		{
			NetworkServer.RemoveConnection(this);
			m_ClientSide.m_Client.ServerClosedConnection();
		}
	}

	// A player object of a connection.
	public class PlayerController
	{
		internal short playerControllerId = -1;
		internal NetworkIdentity unetView;
		public GameObject gameObject;

		internal PlayerController(GameObject go, short playerControllerId)
		{
			gameObject = go;
			unetView = go.GetComponent<NetworkIdentity>();
			this.playerControllerId = playerControllerId;
		}
	}
}
