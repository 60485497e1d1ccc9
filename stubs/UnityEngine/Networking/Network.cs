// Stand-in for the engine's older networking (UnityEngine.Network, NetworkPlayer): only this machine's
// addresses. There is no transport: a connection attempt fails and no external address is learnt.
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace UnityEngine
{
	public class Network
	{
		// This machine, as a network player.
		public static NetworkPlayer player
		{
			get { return new NetworkPlayer(LocalAddress()); }
		}

		// Would connect to a server through the old transport, which is not here.
		public static void Connect(string IP)
		{
			Debug.Log("Network.Connect: cannot connect to " + IP + " (no network transport)");
		}

		public static void Disconnect()
		{
		}

		// The first IPv4 address of an interface that is up, other than loopback.
		private static string LocalAddress()
		{
			try
			{
				foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
				{
					if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
						continue;
					foreach (UnicastIPAddressInformation info in ni.GetIPProperties().UnicastAddresses)
						if (info.Address.AddressFamily == AddressFamily.InterNetwork)
							return info.Address.ToString();
				}
			}
			catch (NetworkInformationException)
			{
			}
			return "127.0.0.1";
		}
	}

	public struct NetworkPlayer
	{
		private readonly string m_IpAddress;

		internal NetworkPlayer(string ipAddress)
		{
			m_IpAddress = ipAddress;
		}

		public string ipAddress
		{
			get { return m_IpAddress; }
		}

		// The address seen from outside is learnt from a facilitator server; none is reachable.
		public string externalIP
		{
			get { return "UNASSIGNED_SYSTEM_ADDRESS"; }
		}
	}
}
