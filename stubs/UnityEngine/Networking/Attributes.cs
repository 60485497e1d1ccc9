// Stand-in for the UNET attributes that mark synchronised fields, commands, RPCs and network settings.
using System;

namespace UnityEngine.Networking
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SyncVarAttribute : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class CommandAttribute : Attribute
	{
		public int channel = 0;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientRpcAttribute : Attribute
	{
		public int channel = 0;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class TargetRpcAttribute : Attribute
	{
		public int channel = 0;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ClientAttribute : Attribute
	{
	}

	// The channel and the interval at which a NetworkBehaviour's state is sent; read by
	// NetworkBehaviour.GetNetworkChannel and GetNetworkSendInterval.
	[AttributeUsage(AttributeTargets.Class)]
	public class NetworkSettingsAttribute : Attribute
	{
		public int channel = 0;
		public float sendInterval = 0.1f;
	}
}
