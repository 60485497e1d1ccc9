// Stand-in for UnityEngine.Networking.NetworkServer: the host's server, in process. It spawns objects (giving
// netIds), keeps the connections (the host's own local client, and second clients that connect to its port in this
// process), handles commands and sends RPCs and state. A second client's messages wait for the next network update.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;

namespace UnityEngine.Networking
{
	public sealed class NetworkServer
	{
		private static bool s_Active;
		private static int s_ServerHostId = -1;
		private static uint s_NextNetworkId = 1;
		private static readonly List<NetworkConnection> s_Connections = new List<NetworkConnection>();
		private static readonly Dictionary<short, NetworkMessageDelegate> s_Handlers = new Dictionary<short, NetworkMessageDelegate>();
		private static readonly Dictionary<NetworkInstanceId, NetworkIdentity> s_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private static int s_ListenPort = -1;
		private static int s_NextConnectionId = 1;

		// What second clients sent (no bytes: the client left), and their connects, waiting for the next update.
		private sealed class Incoming
		{
			public URemoteConnectionToClient conn;
			public byte[] bytes;
			public int channelId;
			public bool connect;
		}

		private static readonly Queue<Incoming> s_Incoming = new Queue<Incoming>();

		private NetworkServer()
		{
		}

		public static bool active
		{
			get { return s_Active; }
		}

		public static int serverHostId
		{
			get { return s_ServerHostId; }
		}

		public static ReadOnlyCollection<NetworkConnection> connections
		{
			get { return s_Connections.AsReadOnly(); }
		}

		// ---- Starting and stopping ----

		// Starts the server. Nothing can reach it from outside this process: the host's own
		// client connects to it in process.
		public static bool Listen(int serverPort)
		{
			if (!s_Active)
			{
				s_Active = true;
				s_ServerHostId = 0;
				s_ListenPort = serverPort;
				s_Handlers.Clear();
				RegisterHandler(MsgType.Command, OnCommandMessage);
				RegisterHandler(MsgType.Ready, OnClientReadyMessage);
				RegisterHandler(MsgType.LocalPlayerTransform, OnLocalPlayerTransform);
			}
			return true;
		}

		public static bool Listen(MatchInfo matchInfo, int listenPort)
		{
			return Listen(listenPort);
		}

		public static void Shutdown()
		{
			if (!s_Active)
				return;
			foreach (NetworkConnection conn in s_Connections)
			{
				conn.isConnected = false;
				conn.isReady = false;
				// A second client learns that the server has gone.
				URemoteConnectionToClient remote = conn as URemoteConnectionToClient;
				if (remote != null)
					remote.m_ClientSide.m_Client.ServerClosedConnection();
			}
			s_Connections.Clear();
			s_Incoming.Clear();
			s_ListenPort = -1;
			foreach (NetworkIdentity uv in s_Objects.Values)
				if (uv != null)
					uv.ClearServerState();
			s_Objects.Clear();
			s_Handlers.Clear();
			s_ServerHostId = -1;
			s_Active = false;
		}

		public static void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			s_Handlers[msgType] = handler;
		}

		// ---- Connections ----

		// The host's local client connects: the server side of the pair joins the connections and
		// the Connect handler runs for it.
		internal static void AddLocalClient(ULocalConnectionToClient conn)
		{
			s_Connections.Add(conn);
			InvokeHandler(MsgType.Connect, conn);
		}

		// Whether a client that connects to this port in this process reaches this server.
		internal static bool ListensOn(int port)
		{
			return s_Active && s_ListenPort == port;
		}

		// A second client connects: its connection joins at the next update, when the Connect handler runs for it.
		internal static void AcceptRemoteClient(URemoteConnectionToServer clientSide)
		{
			URemoteConnectionToClient conn = new URemoteConnectionToClient(clientSide, s_NextConnectionId++);
			clientSide.m_ServerSide = conn;
			Incoming connect = new Incoming();
			connect.conn = conn;
			connect.connect = true;
			s_Incoming.Enqueue(connect);
		}

		// What a second client sent (no bytes: it left); handled at the next update.
		internal static void PostFromClient(URemoteConnectionToClient conn, byte[] bytes, int channelId)
		{
			if (!s_Active)
				return;
			Incoming item = new Incoming();
			item.conn = conn;
			item.bytes = bytes;
			item.channelId = channelId;
			s_Incoming.Enqueue(item);
		}

		// Handles what second clients sent since the last update (not what that sends in turn).
		private static void ProcessIncoming()
		{
			int count = s_Incoming.Count;
			for (int i = 0; i < count && s_Incoming.Count > 0 && s_Active; i++)
			{
				Incoming item = s_Incoming.Dequeue();
				if (item.connect)
				{
					s_Connections.Add(item.conn);
					Debug.Log("NetworkServer: client connection " + item.conn.connectionId + " connected");
					InvokeHandler(MsgType.Connect, item.conn);
				}
				else if (item.bytes != null)
				{
					if (item.conn.isConnected)
						item.conn.HandleBytes(item.bytes, item.channelId, s_Handlers);
				}
				else if (s_Connections.Contains(item.conn))
				{
					item.conn.isConnected = false;
					item.conn.isReady = false;
					RemoveConnection(item.conn);
					Debug.Log("NetworkServer: client connection " + item.conn.connectionId + " left");
					InvokeHandler(MsgType.Disconnect, item.conn);
				}
			}
		}

		internal static void RemoveConnection(NetworkConnection conn)
		{
			if (!s_Connections.Remove(conn))
				return;
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
				if (uv != null)
					uv.RemoveObserver(conn);
		}

		private static void InvokeHandler(short msgType, NetworkConnection conn)
		{
			NetworkMessageDelegate handler;
			if (!s_Handlers.TryGetValue(msgType, out handler))
				return;
			NetworkMessage msg = new NetworkMessage();
			msg.msgType = msgType;
			msg.conn = conn;
			msg.reader = new NetworkReader(new byte[0]);
			handler(msg);
		}

		// Messages arriving from a client.
		internal static void HandleBytes(NetworkConnection conn, byte[] bytes, int channelId)
		{
			if (!s_Active)
				return;
			conn.HandleBytes(bytes, channelId, s_Handlers);
		}

		private static void OnClientReadyMessage(NetworkMessage netMsg)
		{
			SetClientReady(netMsg.conn);
		}

		// The client is ready: it sees the spawned objects from now on.
		internal static void SetClientReady(NetworkConnection conn)
		{
			if (conn.isReady)
				return;
			conn.isReady = true;
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
				if (uv != null)
					uv.AddObserverIfAllowed(conn);
		}

		public static void SetAllClientsNotReady()
		{
			foreach (NetworkConnection conn in s_Connections.ToArray())
			{
				if (conn == null || !conn.isReady)
					continue;
				conn.isReady = false;
				foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
					if (uv != null)
						uv.RemoveObserver(conn);
				conn.Send(MsgType.NotReady, new EmptyMessage());
			}
		}

		// ---- Objects ----

		// Gives the object a netId (once) and shows it to the ready connections.
		public static void Spawn(GameObject obj)
		{
			if (!s_Active)
			{
				Debug.LogError("SpawnObject for " + obj + ", NetworkServer is not active. Cannot spawn objects without an active server.");
				return;
			}
			NetworkIdentity uv = obj == null ? null : obj.GetComponent<NetworkIdentity>();
			if (uv == null)
			{
				Debug.LogError("SpawnObject " + obj + " has no NetworkIdentity. Please add a NetworkIdentity to " + obj);
				return;
			}
			SpawnIdentity(uv);
		}

		private static void SpawnIdentity(NetworkIdentity uv)
		{
			NetworkIdentity known;
			if (uv.netId.IsEmpty() || !s_Objects.TryGetValue(uv.netId, out known) || !ReferenceEquals(known, uv))
			{
				uv.OnStartServer(new NetworkInstanceId(s_NextNetworkId++));
				s_Objects[uv.netId] = uv;
			}
			uv.RebuildObservers(true);
		}

		internal static void RemoveObject(NetworkIdentity uv)
		{
			NetworkIdentity known;
			if (!s_Objects.TryGetValue(uv.netId, out known) || !ReferenceEquals(known, uv))
				return;
			s_Objects.Remove(uv.netId);
			// Second clients that saw it let their copies go.
			foreach (NetworkConnection conn in uv.observers)
			{
				if (conn is URemoteConnectionToClient && conn.isConnected)
				{
					NetworkWriter writer = new NetworkWriter();
					writer.StartMessage(MsgType.ObjectDestroy);
					writer.Write(uv.netId);
					conn.SendWriter(writer, 0);
				}
			}
		}

		public static GameObject FindLocalObject(NetworkInstanceId netId)
		{
			NetworkIdentity uv;
			if (s_Objects.TryGetValue(netId, out uv) && uv != null)
				return uv.gameObject;
			return null;
		}

		// A connection starts to see an object: for the host's local client that makes the object
		// a client object too.
		internal static void ShowForConnection(NetworkIdentity uv, NetworkConnection conn)
		{
			ULocalConnectionToClient local = conn as ULocalConnectionToClient;
			if (local != null)
			{
				ClientScene.OnLocalObjectSpawn(uv, local.m_LocalClient);
				return;
			}
			// A second client makes its copy from what the spawn message names: the object's netId, name, whether it is
			// a player's, its networked scripts (the prefab, as its asset id would name it) and where it is.
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(MsgType.ObjectSpawn);
			writer.Write(uv.netId);
			writer.Write(uv.gameObject.name);
			writer.Write(uv.connectionToClient != null);
			writer.WritePackedUInt32((uint)uv.NetworkBehaviours.Length);
			foreach (NetworkBehaviour behaviour in uv.NetworkBehaviours)
				writer.Write(behaviour.GetType().FullName);
			writer.Write(uv.transform.position);
			writer.Write(uv.transform.eulerAngles.z);
			conn.SendWriter(writer, 0);
		}

		// Makes the object the player of the connection: it is spawned, owned by the connection and,
		// for the host's own client, becomes the local player (OnStartLocalPlayer).
		public static bool AddPlayerForConnection(NetworkConnection conn, GameObject player, short playerControllerId)
		{
			NetworkIdentity uv = player == null ? null : player.GetComponent<NetworkIdentity>();
			if (uv == null)
			{
				Debug.LogError("AddPlayer: playerGameObject has no NetworkIdentity. Please add a NetworkIdentity to " + player);
				return false;
			}
			if (conn == null)
			{
				Debug.LogError("AddPlayer: no connection");
				return false;
			}
			PlayerController existing = conn.GetPlayerController(playerControllerId);
			if (existing != null && existing.gameObject != null)
			{
				Debug.LogError("AddPlayer: playerControllerId of " + playerControllerId + " already in use.");
				return false;
			}
			conn.SetPlayerController(new PlayerController(player, playerControllerId));
			uv.SetConnectionToClient(conn, playerControllerId);
			SetClientReady(conn);
			SpawnIdentity(uv);
			conn.clientOwnedObjects.Add(uv.netId);
			ULocalConnectionToClient local = conn as ULocalConnectionToClient;
			if (local != null)
				ClientScene.AddLocalPlayer(uv, playerControllerId);
			else
			{
				// A second client learns which of its copies is its player.
				Debug.Log("NetworkServer: client connection " + conn.connectionId + "'s player is " + player.name + " (netId " + uv.netId + ")");
				NetworkWriter writer = new NetworkWriter();
				writer.StartMessage(MsgType.Owner);
				writer.Write(uv.netId);
				writer.Write(playerControllerId);
				conn.SendWriter(writer, 0);
			}
			return true;
		}

		// Each frame: the changed state of every spawned object goes to its observers.
		internal static void Update()
		{
			if (!s_Active)
				return;
			ProcessIncoming();
			foreach (NetworkIdentity uv in new List<NetworkIdentity>(s_Objects.Values))
				if (uv != null)
					uv.SendChangedState();
		}

		// ---- System message handlers ----

		private static void OnCommandMessage(NetworkMessage netMsg)
		{
			int cmdHash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			GameObject cmdObject = FindLocalObject(netId);
			if (cmdObject == null)
			{
				Debug.LogWarning("Instance not found when handling Command message [netId=" + netId + "]");
				return;
			}
			// A second client commands only the objects it owns.
			if (netMsg.conn is URemoteConnectionToClient)
			{
				if (!netMsg.conn.clientOwnedObjects.Contains(netId))
				{
					Debug.LogWarning("Command for object without authority [netId=" + netId + "]");
					return;
				}
				Debug.Log("NetworkServer: client connection " + netMsg.conn.connectionId + ": " + NetworkBehaviour.GetCmdHashHandlerName(cmdHash) + " on " + cmdObject.name);
			}
			NetworkBehaviour.InvokeHandler(cmdObject.GetComponent<NetworkIdentity>(), true, cmdHash, netMsg.reader);
		}

		// A second client moved its player (its NetworkTransform has the authority): the server's object goes there.
		private static void OnLocalPlayerTransform(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			Vector3 position = netMsg.reader.ReadVector3();
			float rotation = netMsg.reader.ReadSingle();
			GameObject go = FindLocalObject(netId);
			if (go == null || !netMsg.conn.clientOwnedObjects.Contains(netId))
			{
				Debug.LogWarning("Transform for object without authority [netId=" + netId + "]");
				return;
			}
			go.transform.position = position;
			go.transform.eulerAngles = new Vector3(0f, 0f, rotation);
			Debug.Log("NetworkServer: client connection " + netMsg.conn.connectionId + " moved " + go.name + " to " + position);
		}
	}
}
