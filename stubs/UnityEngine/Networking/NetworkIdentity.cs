// Stand-in for UnityEngine.Networking.NetworkIdentity: marks a networked object; holds its netId, its
// server/client/owner state and the connections that observe it.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine.Networking
{
	public sealed class NetworkIdentity : MonoBehaviour
	{
		private static readonly ReadOnlyCollection<NetworkConnection> s_NoObservers = new List<NetworkConnection>().AsReadOnly();

		[SerializeField] private bool m_LocalPlayerAuthority;

		[NonSerialized] private NetworkInstanceId m_NetId;
		[NonSerialized] private bool m_IsServer;
		[NonSerialized] private bool m_IsClient;
		[NonSerialized] private bool m_IsLocalPlayer;
		[NonSerialized] private bool m_HasAuthority;
		[NonSerialized] private short m_PlayerId;
		[NonSerialized] private bool m_HasPlayerId;
		[NonSerialized] private NetworkConnection m_ConnectionToClient;
		[NonSerialized] private NetworkConnection m_ConnectionToServer;
		[NonSerialized] private List<NetworkConnection> m_Observers;
		[NonSerialized] private NetworkBehaviour[] m_NetworkBehaviours;

		public NetworkInstanceId netId
		{
			get { return m_NetId; }
		}

		internal bool isServer
		{
			get { return m_IsServer && NetworkServer.active; }
		}

		internal bool isClient
		{
			get { return m_IsClient; }
		}

		internal bool isLocalPlayer
		{
			get { return m_IsLocalPlayer; }
		}

		internal bool hasAuthority
		{
			get { return m_HasAuthority; }
		}

		public bool localPlayerAuthority
		{
			get { return m_LocalPlayerAuthority; }
			set { m_LocalPlayerAuthority = value; }
		}

		internal short playerControllerId
		{
			get { return m_HasPlayerId ? m_PlayerId : (short)-1; }
		}

		internal NetworkConnection connectionToClient
		{
			get { return m_ConnectionToClient; }
		}

		internal NetworkConnection connectionToServer
		{
			get { return m_ConnectionToServer; }
		}

		// The connections that receive this object's RPCs and state.
		public ReadOnlyCollection<NetworkConnection> observers
		{
			get { return m_Observers == null ? s_NoObservers : m_Observers.AsReadOnly(); }
		}

		internal NetworkBehaviour[] NetworkBehaviours
		{
			get
			{
				if (m_NetworkBehaviours == null)
					m_NetworkBehaviours = GetComponents<NetworkBehaviour>();
				return m_NetworkBehaviours;
			}
		}

		// ---- Server side ----

		internal void OnStartServer(NetworkInstanceId netId)
		{
			m_NetId = netId;
			m_IsServer = true;
			m_NetworkBehaviours = null;
			if (!m_LocalPlayerAuthority)
				m_HasAuthority = true;
		}

		internal void SetConnectionToClient(NetworkConnection conn, short playerControllerId)
		{
			m_PlayerId = playerControllerId;
			m_HasPlayerId = true;
			m_ConnectionToClient = conn;
		}

		internal void ClearServerState()
		{
			m_IsServer = false;
			m_Observers = null;
		}

		// Works out again which connections see this object: the scripts may choose them
		// (OnRebuildObservers); otherwise the first build takes every ready connection and later
		// builds keep the set. The owner always sees its own object.
		public void RebuildObservers(bool initialize)
		{
			if (!isServer)
				return;
			HashSet<NetworkConnection> newObservers = new HashSet<NetworkConnection>();
			bool result = false;
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				result |= behaviour.OnRebuildObservers(newObservers, initialize);
			if (!result)
			{
				if (!initialize)
					return;
				foreach (NetworkConnection conn in NetworkServer.connections)
					if (conn != null && conn.isReady)
						newObservers.Add(conn);
			}
			if (m_ConnectionToClient != null && m_ConnectionToClient.isReady)
				newObservers.Add(m_ConnectionToClient);
			List<NetworkConnection> list = new List<NetworkConnection>();
			foreach (NetworkConnection conn in newObservers)
			{
				if (conn == null || !conn.isReady)
					continue;
				list.Add(conn);
				if (initialize || m_Observers == null || !m_Observers.Contains(conn))
					NetworkServer.ShowForConnection(this, conn);
			}
			m_Observers = list;
		}

		// Adds a connection that has just become ready, if the scripts let it see this object.
		internal void AddObserverIfAllowed(NetworkConnection conn)
		{
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				if (!behaviour.OnCheckObserver(conn))
					return;
			if (m_Observers == null)
				m_Observers = new List<NetworkConnection>();
			if (!m_Observers.Contains(conn))
			{
				m_Observers = new List<NetworkConnection>(m_Observers);
				m_Observers.Add(conn);
			}
			NetworkServer.ShowForConnection(this, conn);
		}

		internal void RemoveObserver(NetworkConnection conn)
		{
			if (m_Observers != null && m_Observers.Contains(conn))
			{
				m_Observers = new List<NetworkConnection>(m_Observers);
				m_Observers.Remove(conn);
			}
		}

		// Sends a finished message to every ready observer.
		internal void SendToObservers(NetworkWriter writer, int channelId)
		{
			if (m_Observers == null)
				return;
			foreach (NetworkConnection conn in m_Observers.ToArray())
				if (conn.isReady)
					conn.SendWriter(writer, channelId);
		}

		// Sends the changed SyncVars of the scripts to the observers and clears their dirty bits.
		internal void SendChangedState()
		{
			bool due = false;
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				if (behaviour.IsDirtyForSend())
					due = true;
			if (!due)
				return;
			NetworkWriter writer = new NetworkWriter();
			writer.StartMessage(MsgType.UpdateVars);
			writer.Write(m_NetId);
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				behaviour.OnSerialize(writer, false);
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				behaviour.ClearAllDirtyBits();
			SendToObservers(writer, 0);
		}

		// ---- Client side ----

		internal void OnStartClient(NetworkConnection connectionToServer)
		{
			m_IsClient = true;
			m_ConnectionToServer = connectionToServer;
		}

		internal void HandleUpdateVars(NetworkReader reader)
		{
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				behaviour.OnDeserialize(reader, false);
		}

		internal void SetLocalPlayer(short playerControllerId)
		{
			m_IsLocalPlayer = true;
			m_PlayerId = playerControllerId;
			m_HasPlayerId = true;
			if (m_LocalPlayerAuthority)
				m_HasAuthority = true;
			foreach (NetworkBehaviour behaviour in NetworkBehaviours)
				behaviour.OnStartLocalPlayer();
		}

		// A second client's copy of a spawned object: the server's netId, seen from that client.
		internal void SetClientCopy(NetworkInstanceId netId, NetworkConnection connectionToServer)
		{
			m_NetId = netId;
			OnStartClient(connectionToServer);
		}

		// The copy is that client's player: it has the authority over it (the joined game's own code, which would
		// start it as the local player, is not in this process).
		internal void SetLocalPlayerCopy(short playerControllerId)
		{
			m_IsLocalPlayer = true;
			m_HasAuthority = true;
			m_PlayerId = playerControllerId;
			m_HasPlayerId = true;
		}

		internal void ClearClientState()
		{
			m_IsClient = false;
			m_IsLocalPlayer = false;
			m_ConnectionToServer = null;
		}

		// A destroyed object leaves the server's and the client's tables.
		private void OnDestroy()
		{
			if (!m_NetId.IsEmpty())
			{
				NetworkServer.RemoveObject(this);
				ClientScene.RemoveObject(this);
			}
		}
	}
}
