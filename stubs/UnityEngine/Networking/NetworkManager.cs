// Stand-in for UnityEngine.Networking.NetworkManager: starts and stops hosting in one process (server and
// local client at once), adds players, changes the online scene, and calls the game's overridable callbacks.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.NetworkSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine.Networking
{
	public class NetworkManager : MonoBehaviour
	{
		private static int s_LastUpdateFrame = -1;

		public string networkAddress = "localhost";
		public int networkPort = 7777;
		public bool dontDestroyOnLoad = true;
		public GameObject playerPrefab;
		public NetworkClient client;
		public NetworkMatch matchMaker;
		public bool isNetworkActive;
		public int matchPort = 443;

		private ConnectionConfig m_ConnectionConfig = new ConnectionConfig();
		private string m_NetworkSceneName = string.Empty;
		private string m_MatchHost = "mm.unet.unity3d.com";
		private bool m_MatchHttps = true;

		public ConnectionConfig connectionConfig
		{
			get { return m_ConnectionConfig; }
		}

		private void Awake()
		{
			if (dontDestroyOnLoad)
				DontDestroyOnLoad(gameObject);
		}

		// The network's frame: state changes go out and clients take in what happened.
		private void LateUpdate()
		{
			if (s_LastUpdateFrame == Time.frameCount)
				return;
			s_LastUpdateFrame = Time.frameCount;
			NetworkServer.Update();
			NetworkClient.UpdateClients();
		}

		// The engine's reset: the server stops, every client leaves, and the network's update runs
		// again from the first frame.
		internal static void ResetNetwork()
		{
			NetworkServer.Shutdown();
			NetworkClient.ShutdownAll();
			NetworkMatch.Reset();
			s_LastUpdateFrame = -1;
		}

		// ---- Starting ----

		public bool StartServer()
		{
			if (!NetworkServer.Listen(networkPort))
				return false;
			RegisterServerMessages();
			isNetworkActive = true;
			return true;
		}

		// Server and the local client in this process; the client connects at once.
		public NetworkClient StartHost()
		{
			if (!StartServer())
				return null;
			client = new NetworkClient();
			RegisterClientMessages(client);
			client.ConnectLocalServer();
			return client;
		}

		public NetworkClient StartHost(MatchInfo info)
		{
			return StartHost();
		}

		// A client of a server at networkAddress:networkPort: see NetworkClient (one in this process is reached).
		public NetworkClient StartClient()
		{
			client = new NetworkClient();
			RegisterClientMessages(client);
			isNetworkActive = true;
			client.Connect(networkAddress, networkPort);
			return client;
		}

		// A client of a joined match's server.
		public NetworkClient StartClient(MatchInfo info)
		{
			client = new NetworkClient();
			RegisterClientMessages(client);
			isNetworkActive = true;
			client.Connect(info);
			return client;
		}

		public bool IsClientConnected()
		{
			return client != null && client.isConnected;
		}

		private void RegisterServerMessages()
		{
			NetworkServer.RegisterHandler(MsgType.Connect, OnServerConnectInternal);
			NetworkServer.RegisterHandler(MsgType.Disconnect, OnServerDisconnectInternal);
			NetworkServer.RegisterHandler(MsgType.Ready, OnServerReadyMessageInternal);
			NetworkServer.RegisterHandler(MsgType.AddPlayer, OnServerAddPlayerMessageInternal);
		}

		private void RegisterClientMessages(NetworkClient c)
		{
			c.RegisterHandler(MsgType.Connect, OnClientConnectInternal);
			c.RegisterHandler(MsgType.Disconnect, OnClientDisconnectInternal);
			c.RegisterHandler(MsgType.NotReady, OnClientNotReadyMessageInternal);
		}

		// ---- Stopping ----

		public void StopHost()
		{
			OnStopHost();
			StopServer();
			StopClient();
		}

		public void StopServer()
		{
			if (!NetworkServer.active)
				return;
			OnStopServer();
			isNetworkActive = false;
			NetworkServer.Shutdown();
			StopMatchMaker();
		}

		public void StopClient()
		{
			OnStopClient();
			isNetworkActive = false;
			if (client != null)
			{
				client.Disconnect();
				client.Shutdown();
				client = null;
			}
			StopMatchMaker();
			ClientScene.DestroyAllClientObjects();
		}

		// Where the matchmaker would be asked; the address is kept (the matchmaker is in this process).
		public void SetMatchHost(string newHost, int port, bool https)
		{
			m_MatchHost = newHost;
			matchPort = port;
			m_MatchHttps = https;
		}

		public void StopMatchMaker()
		{
			if (matchMaker != null)
			{
				Destroy(matchMaker);
				matchMaker = null;
			}
		}

		// ---- Scenes ----

		// All clients stop being ready, the scene loads, then OnServerSceneChanged and (for the
		// host's own client) OnClientSceneChanged run.
		public void ServerChangeScene(string newSceneName)
		{
			if (string.IsNullOrEmpty(newSceneName))
			{
				Debug.LogError("ServerChangeScene empty scene name");
				return;
			}
			NetworkServer.SetAllClientsNotReady();
			m_NetworkSceneName = newSceneName;
			AsyncOperation loading = SceneManager.LoadSceneAsync(newSceneName);
			StartCoroutine(FinishLoadScene(loading));
		}

		private IEnumerator FinishLoadScene(AsyncOperation loading)
		{
			while (!loading.isDone)
				yield return null;
			// The clients take in what waited (the not-ready message) before the new scene starts.
			NetworkClient.UpdateClients();
			if (NetworkServer.active)
				OnServerSceneChanged(m_NetworkSceneName);
			if (IsClientConnected())
				OnClientSceneChanged(client.connection);
		}

		// ---- Message handlers ----

		private void OnServerConnectInternal(NetworkMessage netMsg)
		{
			OnServerConnect(netMsg.conn);
		}

		private void OnServerDisconnectInternal(NetworkMessage netMsg)
		{
			OnServerDisconnect(netMsg.conn);
		}

		private void OnServerReadyMessageInternal(NetworkMessage netMsg)
		{
			OnServerReady(netMsg.conn);
		}

		private void OnServerAddPlayerMessageInternal(NetworkMessage netMsg)
		{
			AddPlayerMessage msg = netMsg.ReadMessage<AddPlayerMessage>();
			OnServerAddPlayer(netMsg.conn, msg.playerControllerId);
		}

		private void OnClientConnectInternal(NetworkMessage netMsg)
		{
			OnClientConnect(netMsg.conn);
		}

		private void OnClientDisconnectInternal(NetworkMessage netMsg)
		{
			OnClientDisconnect(netMsg.conn);
		}

		private void OnClientNotReadyMessageInternal(NetworkMessage netMsg)
		{
			ClientScene.SetNotReady();
			OnClientNotReady(netMsg.conn);
		}

		// ---- Server callbacks ----

		public virtual void OnServerConnect(NetworkConnection conn)
		{
		}

		// The player objects of the connection go with it.
		public virtual void OnServerDisconnect(NetworkConnection conn)
		{
			foreach (PlayerController pc in conn.playerControllers)
				if (pc.gameObject != null)
					Destroy(pc.gameObject);
			conn.playerControllers.Clear();
		}

		public virtual void OnServerReady(NetworkConnection conn)
		{
			NetworkServer.SetClientReady(conn);
		}

		// Makes a player from playerPrefab for the connection.
		public virtual void OnServerAddPlayer(NetworkConnection conn, short playerControllerId)
		{
			if (playerPrefab == null)
			{
				Debug.LogError("The PlayerPrefab is empty on the NetworkManager. Please setup a PlayerPrefab object.");
				return;
			}
			if (playerPrefab.GetComponent<NetworkIdentity>() == null)
			{
				Debug.LogError("The PlayerPrefab does not have a NetworkIdentity. Please add a NetworkIdentity to the player prefab.");
				return;
			}
			GameObject player = (GameObject)Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
			NetworkServer.AddPlayerForConnection(conn, player, playerControllerId);
		}

		public virtual void OnServerSceneChanged(string sceneName)
		{
		}

		// ---- Client callbacks ----

		// The client becomes ready and asks for its player.
		public virtual void OnClientConnect(NetworkConnection conn)
		{
			ClientScene.Ready(conn);
			ClientScene.AddPlayer(0);
		}

		public virtual void OnClientDisconnect(NetworkConnection conn)
		{
			StopClient();
		}

		public virtual void OnClientNotReady(NetworkConnection conn)
		{
		}

		// Ready again in the new scene, and a player if there is none alive.
		public virtual void OnClientSceneChanged(NetworkConnection conn)
		{
			ClientScene.Ready(conn);
			bool addPlayer = ClientScene.localPlayers.Count == 0;
			bool foundPlayer = false;
			foreach (PlayerController pc in ClientScene.localPlayers)
			{
				if (pc.gameObject != null)
				{
					foundPlayer = true;
					break;
				}
			}
			if (!foundPlayer)
				addPlayer = true;
			if (addPlayer)
				ClientScene.AddPlayer(0);
		}

		// ---- Start/stop callbacks ----

		public virtual void OnStopHost()
		{
		}

		public virtual void OnStopServer()
		{
		}

		public virtual void OnStopClient()
		{
		}

		// ---- Matchmaker callbacks ----

		// A created match is hosted at once.
		public virtual void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
				StartHost(matchInfo);
		}

		public virtual void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
		{
		}

		// A joined match is connected to at once.
		public virtual void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
		{
			if (success)
				StartClient(matchInfo);
		}

		public virtual void OnDestroyMatch(bool success, string extendedInfo)
		{
		}
	}

	// Stand-in for the manager's on-screen controls: nothing is drawn; the flag is kept.
	public class NetworkManagerHUD : MonoBehaviour
	{
		public bool showGUI = true;
	}

	// Stand-in for the transport settings: the values are kept.
	[System.Serializable]
	public class ConnectionConfig
	{
		public ushort PacketSize = 1440;
		public byte NetworkDropThreshold = 5;
		public ushort MaxSentMessageQueueSize = 128;
	}
}
