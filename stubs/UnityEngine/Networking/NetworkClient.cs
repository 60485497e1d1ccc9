// Stand-in for UnityEngine.Networking.NetworkClient: a client's link to a server. The host's local client links to
// the server in process. Another client (a second player's game) reaches a server that listens in this process on
// the port it connects to, through the writer and reader; there is no transport to reach another machine.
//
// This process holds one world, the host's: a second client keeps copies of the objects it is shown, inactive, on
// which none of the game's code runs (the joined game's own code is not in this process). It takes in their state
// (its copies' scripts read it, and their NetworkTransforms place them), names the RPCs it takes in, and sends
// commands from its copies and its player's moves. What it sees of the players is written to the log.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkClient
	{
		private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
		private static bool s_IsActive;
		private static readonly Dictionary<string, Type> s_ScriptTypes = new Dictionary<string, Type>();

		private readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
		private NetworkConnection m_Connection;
		private bool m_Connected;
		private bool m_ConnectFailed;

		// Messages from the server wait here for the next network update, as they would on their way over a network.
		private readonly Queue<KeyValuePair<byte[], int>> m_Incoming = new Queue<KeyValuePair<byte[], int>>();

		// A second client's own view: its copies (under an inactive root), the players among them, its own player.
		private GameObject m_Root;
		private readonly Dictionary<NetworkInstanceId, NetworkIdentity> m_Objects = new Dictionary<NetworkInstanceId, NetworkIdentity>();
		private readonly Dictionary<NetworkInstanceId, Vector3> m_PlayersSeenAt = new Dictionary<NetworkInstanceId, Vector3>();
		private NetworkIdentity m_LocalPlayer;
		private Vector3 m_LocalPlayerSentAt;
		internal bool m_Ready;

		public NetworkClient()
		{
			s_Clients.Add(this);
		}

		// True once a client has started to connect, until the last client shuts down.
		public static bool active
		{
			get { return s_IsActive; }
		}

		public bool isConnected
		{
			get { return m_Connected; }
		}

		public NetworkConnection connection
		{
			get { return m_Connection; }
		}

		// A second client's player: its copy of the object the server made for it.
		public NetworkIdentity localPlayer
		{
			get { return m_LocalPlayer; }
		}

		public void RegisterHandler(short msgType, NetworkMessageDelegate handler)
		{
			m_Handlers[msgType] = handler;
		}

		// Round-trip time to the server in milliseconds: nothing travels for the local client.
		public int GetRTT()
		{
			return 0;
		}

		// The host's own client: linked to the server in process. The server's Connect handler
		// runs at once, the client's at the next network update.
		internal void ConnectLocalServer()
		{
			RegisterSystemHandlers();
			ULocalConnectionToServer toServer = new ULocalConnectionToServer();
			ULocalConnectionToClient toClient = new ULocalConnectionToClient(this);
			toServer.m_ServerSide = toClient;
			m_Connection = toServer;
			m_Connected = true;
			s_IsActive = true;
			NetworkServer.AddLocalClient(toClient);
			PostInternalMessage(MsgType.Connect);
		}

		// A connection to a server: one that listens in this process on that port, at an address of this machine, is
		// reached (both ends' Connect handlers run at their next network update). Elsewhere there is no transport:
		// the attempt fails and the Disconnect handler runs at the next network update.
		public void Connect(string serverIp, int serverPort)
		{
			s_IsActive = true;
			if (NetworkServer.ListensOn(serverPort) && IsThisMachine(serverIp))
			{
				m_Handlers.TryAdd(MsgType.Rpc, OnRpcMessage);
				m_Handlers.TryAdd(MsgType.UpdateVars, OnUpdateVarsMessage);
				m_Handlers.TryAdd(MsgType.NotReady, OnNotReadyMessage);
				m_Handlers.TryAdd(MsgType.ObjectSpawn, OnObjectSpawnMessage);
				m_Handlers.TryAdd(MsgType.Owner, OnOwnerMessage);
				m_Handlers.TryAdd(MsgType.ObjectDestroy, OnObjectDestroyMessage);
				URemoteConnectionToServer toServer = new URemoteConnectionToServer(this);
				m_Connection = toServer;
				m_Connected = true;
				NetworkServer.AcceptRemoteClient(toServer);
				m_Root = new GameObject("NetworkClient " + toServer.connectionId + " objects");
				m_Root.SetActive(false);
				Object.DontDestroyOnLoad(m_Root);
				Debug.Log("NetworkClient: connected to " + serverIp + ":" + serverPort + " as client connection " + toServer.connectionId);
				PostInternalMessage(MsgType.Connect);
				return;
			}
			RegisterSystemHandlers();
			m_Connection = new NetworkConnection();
			m_Connection.hostId = 0;
			m_Connection.connectionId = 1;
			m_Connected = false;
			m_ConnectFailed = true;
			Debug.Log("NetworkClient: cannot connect to " + serverIp + ":" + serverPort + " (no network transport)");
		}

		// A joined match: its server, where the matchmaker said.
		public void Connect(Match.MatchInfo matchInfo)
		{
			Connect(matchInfo.address, matchInfo.port);
		}

		private static bool IsThisMachine(string address)
		{
			return address == "localhost" || address == "127.0.0.1" || address == Network.player.ipAddress;
		}

		private void RegisterSystemHandlers()
		{
			m_Handlers.TryAdd(MsgType.Rpc, ClientScene.OnRPCMessage);
			m_Handlers.TryAdd(MsgType.UpdateVars, ClientScene.OnUpdateVarsMessage);
			m_Handlers.TryAdd(MsgType.NotReady, ClientScene.OnNotReadyMessage);
		}

		public void Disconnect()
		{
			m_ConnectFailed = false;
			m_Incoming.Clear();
			if (m_Connection == null)
				return;
			ClientScene.HandleClientDisconnect(m_Connection);
			m_Connected = false;
			m_Connection.Disconnect();
			ClearCopies();
		}

		public void Shutdown()
		{
			s_Clients.Remove(this);
			if (s_Clients.Count == 0)
				s_IsActive = false;
			if (m_Root != null)
				Object.Destroy(m_Root);
		}

		// Every client leaves and the client's view of the objects is emptied.
		internal static void ShutdownAll()
		{
			foreach (NetworkClient client in s_Clients.ToArray())
			{
				client.Disconnect();
				client.Shutdown();
			}
			ClientScene.DestroyAllClientObjects();
		}

		// A message from the server; it is handled at the next network update.
		internal void PostMessage(byte[] bytes, int channelId)
		{
			m_Incoming.Enqueue(new KeyValuePair<byte[], int>(bytes, channelId));
		}

		private void PostInternalMessage(short msgType)
		{
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(msgType);
			writer.FinishMessage();
			PostMessage(writer.ToArray(), 0);
		}

		// The server closed the link: the client's Disconnect handler runs at the next update.
		internal void ServerClosedConnection()
		{
			if (!m_Connected)
				return;
			m_Connected = false;
			ClientScene.HandleClientDisconnect(m_Connection);
			if (m_Connection.isConnected)
				m_Connection.Disconnect();
			ClearCopies();
			PostInternalMessage(MsgType.Disconnect);
		}

		// Handles the messages that were waiting (not those they send in turn: they wait for the
		// next update).
		private void ProcessIncoming()
		{
			int count = m_Incoming.Count;
			for (int i = 0; i < count && m_Incoming.Count > 0; i++)
			{
				KeyValuePair<byte[], int> item = m_Incoming.Dequeue();
				if (m_Connection != null)
					m_Connection.HandleBytes(item.Key, item.Value, m_Handlers);
			}
		}

		private void InvokeHandler(short msgType)
		{
			NetworkMessageDelegate handler;
			if (!m_Handlers.TryGetValue(msgType, out handler))
				return;
			NetworkMessage msg = new NetworkMessage();
			msg.msgType = msgType;
			msg.conn = m_Connection;
			msg.reader = new NetworkReader(new byte[0]);
			handler(msg);
		}

		// Each frame: the waiting messages are handled, a failed connection attempt is reported and a second client's
		// player, if it was moved, is sent to the server.
		internal static void UpdateClients()
		{
			foreach (NetworkClient client in s_Clients.ToArray())
			{
				client.ProcessIncoming();
				if (client.m_ConnectFailed)
				{
					client.m_ConnectFailed = false;
					client.InvokeHandler(MsgType.Disconnect);
				}
				client.SendLocalPlayerTransform();
			}
		}

		// ---- A second client's view ----

		// The copy: an object of that name holding the same networked scripts, inactive so that none of them runs.
		private void OnObjectSpawnMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			string name = netMsg.reader.ReadString();
			bool playerObject = netMsg.reader.ReadBoolean();
			int count = (int)netMsg.reader.ReadPackedUInt32();
			string[] scripts = new string[count];
			for (int i = 0; i < count; i++)
				scripts[i] = netMsg.reader.ReadString();
			Vector3 position = netMsg.reader.ReadVector3();
			float rotation = netMsg.reader.ReadSingle();
			NetworkIdentity known;
			if (m_Objects.TryGetValue(netId, out known) && known != null)
				return;
			GameObject copy = new GameObject(name);
			copy.transform.SetParent(m_Root.transform, false);
			copy.transform.position = position;
			copy.transform.eulerAngles = new Vector3(0f, 0f, rotation);
			NetworkIdentity identity = copy.AddComponent<NetworkIdentity>();
			foreach (string script in scripts)
			{
				Type type = ScriptType(script);
				if (type == null)
					Debug.LogError("NetworkClient: no script " + script + " for " + name);
				else
					copy.AddComponent(type);
			}
			identity.SetClientCopy(netId, m_Connection);
			m_Objects[netId] = identity;
			if (playerObject)
			{
				m_PlayersSeenAt[netId] = position;
				Debug.Log(Prefix + "sees player " + name + " (netId " + netId + ") at " + position);
			}
		}

		private void OnOwnerMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			short playerControllerId = netMsg.reader.ReadInt16();
			NetworkIdentity copy;
			if (!m_Objects.TryGetValue(netId, out copy) || copy == null)
			{
				Debug.LogWarning("Owner message for an object not spawned [netId=" + netId + "]");
				return;
			}
			copy.SetLocalPlayerCopy(playerControllerId);
			m_LocalPlayer = copy;
			m_LocalPlayerSentAt = copy.transform.position;
			Debug.Log(Prefix + "its player is " + copy.name + " (netId " + netId + ")");
		}

		private void OnObjectDestroyMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity copy;
			if (m_Objects.TryGetValue(netId, out copy))
			{
				m_Objects.Remove(netId);
				m_PlayersSeenAt.Remove(netId);
				if (copy != null)
					Object.Destroy(copy.gameObject);
			}
		}

		// The RPC is named; its body belongs to the joined game's own code, which is not in this process.
		private void OnRpcMessage(NetworkMessage netMsg)
		{
			int cmdHash = (int)netMsg.reader.ReadPackedUInt32();
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity copy;
			if (!m_Objects.TryGetValue(netId, out copy) || copy == null)
			{
				Debug.LogWarning("Did not find target for RPC message for " + netId);
				return;
			}
			if (m_PlayersSeenAt.ContainsKey(netId))
				Debug.Log(Prefix + "took in " + NetworkBehaviour.GetCmdHashHandlerName(cmdHash) + " for " + copy.name);
		}

		// The copy's scripts read the state; a player that moved is written to the log.
		private void OnUpdateVarsMessage(NetworkMessage netMsg)
		{
			NetworkInstanceId netId = netMsg.reader.ReadNetworkId();
			NetworkIdentity copy;
			if (!m_Objects.TryGetValue(netId, out copy) || copy == null)
			{
				Debug.LogWarning("Did not find target for sync message for " + netId);
				return;
			}
			copy.HandleUpdateVars(netMsg.reader);
			Vector3 seenAt;
			Vector3 position = copy.transform.position;
			if (copy != m_LocalPlayer && m_PlayersSeenAt.TryGetValue(netId, out seenAt) && Vector3.Distance(seenAt, position) >= 0.5f)
			{
				m_PlayersSeenAt[netId] = position;
				Debug.Log(Prefix + "sees " + copy.name + " at " + position);
			}
		}

		// The server's scene changes: the copies go until this client is ready again.
		private void OnNotReadyMessage(NetworkMessage netMsg)
		{
			m_Ready = false;
			ClearCopies();
		}

		// The player's copy was moved: its NetworkTransform, which has the authority, sends it to the server.
		private void SendLocalPlayerTransform()
		{
			if (m_LocalPlayer == null || !m_Connected || m_LocalPlayer.GetComponent<NetworkTransform>() == null)
				return;
			Vector3 position = m_LocalPlayer.transform.position;
			if (position == m_LocalPlayerSentAt)
				return;
			m_LocalPlayerSentAt = position;
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(MsgType.LocalPlayerTransform);
			writer.Write(m_LocalPlayer.netId);
			writer.Write(position);
			writer.Write(m_LocalPlayer.transform.eulerAngles.z);
			m_Connection.SendWriter(writer, 1);
		}

		private void ClearCopies()
		{
			foreach (NetworkIdentity copy in m_Objects.Values)
				if (copy != null)
					Object.Destroy(copy.gameObject);
			m_Objects.Clear();
			m_PlayersSeenAt.Clear();
			m_LocalPlayer = null;
		}

		private string Prefix
		{
			get { return "NetworkClient (client connection " + m_Connection.connectionId + "): "; }
		}

		// A script named by its full name, in any assembly loaded (the game's among them).
		private static Type ScriptType(string fullName)
		{
			Type type;
			if (s_ScriptTypes.TryGetValue(fullName, out type))
				return type;
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				type = assembly.GetType(fullName);
				if (type != null)
					break;
			}
			s_ScriptTypes[fullName] = type;
			return type;
		}
	}
}
