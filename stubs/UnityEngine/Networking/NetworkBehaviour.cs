// Stand-in for UnityEngine.Networking.NetworkBehaviour: a script on a networked object, with SyncVar dirty
// bits, state serialization and the dispatch tables of commands and RPCs.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		public delegate void CmdDelegate(NetworkBehaviour obj, NetworkReader reader);

		private enum InvokeKind
		{
			Command,
			ClientRpc
		}

		private sealed class Invoker
		{
			public InvokeKind kind;
			public Type invokeClass;
			public CmdDelegate invokeFunction;
		}

		// Handlers by message hash, registered by the generated static constructors.
		private static readonly Dictionary<int, Invoker> s_CmdHandlerDelegates = new Dictionary<int, Invoker>();

		[NonSerialized] private uint m_SyncVarDirtyBits;
		[NonSerialized] private float m_LastSendTime;
		[NonSerialized] private NetworkIdentity m_MyView;

		private NetworkIdentity myView
		{
			get
			{
				if (m_MyView == null)
					m_MyView = GetComponent<NetworkIdentity>();
				return m_MyView;
			}
		}

		public bool isServer
		{
			get { return myView != null && myView.isServer; }
		}

		public bool isClient
		{
			get { return myView != null && myView.isClient; }
		}

		public bool isLocalPlayer
		{
			get { return myView != null && myView.isLocalPlayer; }
		}

		private bool hasAuthority
		{
			get { return myView != null && myView.hasAuthority; }
		}

		public NetworkInstanceId netId
		{
			get { return myView == null ? new NetworkInstanceId(0) : myView.netId; }
		}

		public NetworkConnection connectionToClient
		{
			get { return myView == null ? null : myView.connectionToClient; }
		}

		// ---- SyncVars ----

		protected uint syncVarDirtyBits
		{
			get { return m_SyncVarDirtyBits; }
		}

		protected void SetSyncVar<T>(T value, ref T fieldValue, uint dirtyBit)
		{
			bool changed;
			if (value == null)
				changed = fieldValue != null;
			else
				changed = !value.Equals(fieldValue);
			if (changed)
			{
				SetDirtyBit(dirtyBit);
				fieldValue = value;
			}
		}

		internal void SetDirtyBit(uint dirtyBit)
		{
			m_SyncVarDirtyBits |= dirtyBit;
		}

		internal void ClearAllDirtyBits()
		{
			m_LastSendTime = Time.time;
			m_SyncVarDirtyBits = 0u;
		}

		// Whether the state is due to be sent: something changed and the send interval has passed.
		internal bool IsDirtyForSend()
		{
			return m_SyncVarDirtyBits != 0u && Time.time - m_LastSendTime >= GetNetworkSendInterval();
		}

		public virtual bool OnSerialize(NetworkWriter writer, bool initialState)
		{
			return false;
		}

		public virtual void OnDeserialize(NetworkReader reader, bool initialState)
		{
		}

		// ---- Settings ----

		public virtual int GetNetworkChannel()
		{
			NetworkSettingsAttribute settings = (NetworkSettingsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NetworkSettingsAttribute), true);
			return settings == null ? 0 : settings.channel;
		}

		public virtual float GetNetworkSendInterval()
		{
			NetworkSettingsAttribute settings = (NetworkSettingsAttribute)Attribute.GetCustomAttribute(GetType(), typeof(NetworkSettingsAttribute), true);
			return settings == null ? 0.1f : settings.sendInterval;
		}

		// ---- Callbacks ----

		public virtual void OnStartLocalPlayer()
		{
		}

		// Fills the set of connections that see this object; false leaves it to the default.
		public virtual bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initialize)
		{
			return false;
		}

		// Whether a connection that has just become ready sees this object.
		public virtual bool OnCheckObserver(NetworkConnection conn)
		{
			return true;
		}

		// ---- Commands and RPCs ----

		protected static void RegisterCommandDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
		{
			RegisterDelegate(InvokeKind.Command, invokeClass, cmdHash, func);
		}

		protected static void RegisterRpcDelegate(Type invokeClass, int cmdHash, CmdDelegate func)
		{
			RegisterDelegate(InvokeKind.ClientRpc, invokeClass, cmdHash, func);
		}

		private static void RegisterDelegate(InvokeKind kind, Type invokeClass, int cmdHash, CmdDelegate func)
		{
			if (s_CmdHandlerDelegates.ContainsKey(cmdHash))
				return;
			Invoker inv = new Invoker();
			inv.kind = kind;
			inv.invokeClass = invokeClass;
			inv.invokeFunction = func;
			s_CmdHandlerDelegates[cmdHash] = inv;
		}

		// Runs the handler registered for the hash on the behaviour of this object that is of the
		// registering class; the reader stands at the call's arguments.
		internal static bool InvokeHandler(NetworkIdentity identity, bool command, int cmdHash, NetworkReader reader)
		{
			Invoker inv;
			if (!s_CmdHandlerDelegates.ContainsKey(cmdHash))
			{
				// The generated static constructors register the handlers; make sure those of this
				// object's scripts have run.
				foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours)
					RuntimeHelpers.RunClassConstructor(behaviour.GetType().TypeHandle);
			}
			if (!s_CmdHandlerDelegates.TryGetValue(cmdHash, out inv) || inv.kind != (command ? InvokeKind.Command : InvokeKind.ClientRpc))
			{
				Debug.LogError((command ? "Found no receiver for incoming Command [" : "Found no receiver for incoming RPC [") + cmdHash + "] on " + identity.gameObject + ", the server and client should have the same NetworkBehaviour instances [netId=" + identity.netId + "].");
				return false;
			}
			foreach (NetworkBehaviour behaviour in identity.NetworkBehaviours)
			{
				if (inv.invokeClass.IsInstanceOfType(behaviour))
				{
					inv.invokeFunction(behaviour, reader);
					return true;
				}
			}
			Debug.LogError("Found no behaviour of class " + inv.invokeClass + " on " + identity.gameObject + " for message [" + cmdHash + "]");
			return false;
		}

		// The command goes to the server over the connection of the client that holds this object: the host's own
		// client, or a second client's copy of the object.
		protected void SendCommandInternal(NetworkWriter writer, int channelId, string cmdName)
		{
			if (!isLocalPlayer && !hasAuthority)
			{
				Debug.LogWarning("Trying to send command for object without authority: " + cmdName);
				return;
			}
			NetworkConnection conn = myView.connectionToServer ?? ClientScene.readyConnection;
			if (conn == null)
			{
				Debug.LogError("Send command attempted with no client running: " + cmdName);
				return;
			}
			conn.SendWriter(writer, channelId);
		}

		// The name of the command or RPC a hash stands for (its generated handler is named Invoke + kind + name).
		internal static string GetCmdHashHandlerName(int cmdHash)
		{
			Invoker inv;
			if (!s_CmdHandlerDelegates.TryGetValue(cmdHash, out inv))
				return cmdHash.ToString();
			string name = inv.invokeFunction.Method.Name;
			return name.StartsWith("InvokeCmd") || name.StartsWith("InvokeRpc") ? name.Substring(9) : name;
		}

		protected void SendRPCInternal(NetworkWriter writer, int channelId, string rpcName)
		{
			if (!isServer)
			{
				Debug.LogWarning("ClientRpc call on un-spawned object: " + rpcName);
				return;
			}
			writer.FinishMessage();
			myView.SendToObservers(writer, channelId);
		}

		protected void SendTargetRPCInternal(NetworkConnection conn, NetworkWriter writer, int channelId, string rpcName)
		{
			if (!isServer)
			{
				Debug.LogWarning("TargetRpc call on un-spawned object: " + rpcName);
				return;
			}
			if (conn == null)
			{
				Debug.LogError("TargetRpc " + rpcName + " sent to no connection");
				return;
			}
			conn.SendWriter(writer, channelId);
		}
	}
}
