// Stand-in for the NAT Traversal package's NetworkManager: matches are made and joined through the engine's
// matchmaker as they are; there is no facilitator, punch-through or port forwarding here.
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.Networking.Types;

namespace NATTraversal
{
	public class NetworkManager : UnityEngine.Networking.NetworkManager
	{
		/// <summary>Matches go through the engine's matchmaker (the only way offered here).</summary>
		public bool useUnityMatchmaking = true;
		/// <summary>This machine's address as seen from outside: unknown without a facilitator.</summary>
		public string externalIP = string.Empty;
		public string externalIPv6 = string.Empty;
		/// <summary>The host's address on its own network, found when it starts hosting.</summary>
		public string hostInternalIP = string.Empty;

		NATHelper helper;

		public NATHelper natHelper
		{
			get
			{
				if (helper == null)
				{
					helper = GetComponent<NATHelper>();
					if (helper == null)
					{
						helper = gameObject.AddComponent<NATHelper>();
					}
				}
				return helper;
			}
		}

		// With Unity matchmaking the matchmaker is there from the start, so matches can be listed
		// before any is hosted or joined.
		void Start()
		{
			if (useUnityMatchmaking)
			{
				EnsureMatchMaker();
			}
		}

		/// <summary>Registers a handler for a message type on this manager's client.</summary>
		public void RegisterHandlerClient(short msgType, NetworkMessageDelegate handler)
		{
			client.RegisterHandler(msgType, handler);
		}

		/// <summary>Called with the id the facilitator gave (0: not connected).</summary>
		public virtual void OnDoneConnectingToFacilitator(ulong guid)
		{
		}

		void EnsureMatchMaker()
		{
			if (matchMaker == null)
			{
				matchMaker = gameObject.AddComponent<NetworkMatch>();
			}
		}

		/// <summary>Creates a match through the matchmaker; the callback gets its answer.</summary>
		public void StartHostAll(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, int eloScore, int requestDomain, NetworkMatch.DataResponseDelegate<MatchInfo> callback)
		{
			hostInternalIP = LocalAddress(AddressFamily.InterNetwork);
			EnsureMatchMaker();
			matchMaker.CreateMatch(matchName, matchSize, matchAdvertise, matchPassword, externalIP, hostInternalIP, eloScore, requestDomain, callback);
		}

		/// <summary>Joins a listed match through the matchmaker.</summary>
		public void StartClientAll(MatchInfoSnapshot match, NetworkMatch.DataResponseDelegate<MatchInfo> callback, string matchPassword, int eloScore, int requestDomain, bool directConnectOnly)
		{
			EnsureMatchMaker();
			matchMaker.JoinMatch(match.networkId, matchPassword, externalIP, LocalAddress(AddressFamily.InterNetwork), eloScore, requestDomain, callback);
		}

		/// <summary>Joins a match known by its id (and its host's addresses) through the matchmaker.</summary>
		public void StartClientAll(string hostExternalIP, string hostInternalIP, ulong hostGUID, NetworkID matchID, string hostExternalIPv6, string hostInternalIPv6, NetworkMatch.DataResponseDelegate<MatchInfo> callback, string matchPassword, int eloScore, int requestDomain, bool directConnectOnly)
		{
			EnsureMatchMaker();
			matchMaker.JoinMatch(matchID, matchPassword, externalIP, LocalAddress(AddressFamily.InterNetwork), eloScore, requestDomain, callback);
		}

		/// <summary>This machine's IPv6 address on its own network, or empty when it has none.</summary>
		public string getLocalIPv6()
		{
			return LocalAddress(AddressFamily.InterNetworkV6);
		}

		static string LocalAddress(AddressFamily family)
		{
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				if (ni.OperationalStatus != OperationalStatus.Up || ni.NetworkInterfaceType == NetworkInterfaceType.Loopback)
				{
					continue;
				}
				foreach (UnicastIPAddressInformation ua in ni.GetIPProperties().UnicastAddresses)
				{
					IPAddress a = ua.Address;
					if (a.AddressFamily == family && !IPAddress.IsLoopback(a) && !a.IsIPv6LinkLocal)
					{
						return a.ToString();
					}
				}
			}
			return string.Empty;
		}
	}

	/// <summary>The punch-through and port-forwarding helper. Nothing of the kind is ever started here.</summary>
	public class NATHelper : MonoBehaviour
	{
		/// <summary>The id the facilitator gave this peer: 0, as none is reached here.</summary>
		public ulong guid;

		public void StopListeningForPunchthrough()
		{
		}

		public void StopPunchingThrough()
		{
		}

		public void stopPortForwarding()
		{
		}
	}
}
