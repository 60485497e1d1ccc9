// Stand-in for UnityEngine.Networking.NetworkClient: a client's link to a server. The host's local client
// links to the server in process; there is no transport to reach another machine.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
	public class NetworkClient
	{
		private static readonly List<NetworkClient> s_Clients = new List<NetworkClient>();
		private static bool s_IsActive;

		private readonly Dictionary<short, NetworkMessageDelegate> m_Handlers = new Dictionary<short, NetworkMessageDelegate>();
		private NetworkConnection m_Connection;
		private bool m_Connected;
		private bool m_ConnectFailed;

		// Messages from the in-process server wait here for the next network update, as they
		// would on their way over a network.
		private readonly Queue<KeyValuePair<byte[], int>> m_Incoming = new Queue<KeyValuePair<byte[], int>>();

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

		internal NetworkConnection connection
		{
			get { return m_Connection; }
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

		// A connection to another machine: there is no transport here, so the attempt fails and
		// the Disconnect handler runs at the next network update.
		internal void Connect(string serverIp, int serverPort)
		{
			RegisterSystemHandlers();
			m_Connection = new NetworkConnection();
			m_Connection.hostId = 0;
			m_Connection.connectionId = 1;
			m_Connected = false;
			m_ConnectFailed = true;
			s_IsActive = true;
			Debug.Log("NetworkClient: cannot connect to " + serverIp + ":" + serverPort + " (no network transport)");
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
		}

		public void Shutdown()
		{
			s_Clients.Remove(this);
			if (s_Clients.Count == 0)
				s_IsActive = false;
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

		// Each frame: the waiting messages are handled and a failed connection attempt is reported.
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
			}
		}
	}
}
