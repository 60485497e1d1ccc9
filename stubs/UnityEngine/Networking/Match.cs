// Stand-in for UnityEngine.Networking.Match: the online matchmaker. The matchmaking service is a server that is not
// rebuilt: the matches created in this process are kept here, listed, joined and destroyed; each points at the server
// of the manager that created it, which a joining client reaches in this process. Answers come on the next frame, as
// a reply from the service would.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Match
{
	public class NetworkMatch : MonoBehaviour
	{
		public delegate void BasicResponseDelegate(bool success, string extendedInfo);

		public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

		// A match made in this process.
		private sealed class Listing
		{
			public NetworkID id;
			public string name;
			public string password;
			public bool advertise;
			public uint size;
			public int currentSize;
			public string address;
			public int port;
		}

		private static readonly List<Listing> s_Matches = new List<Listing>();
		private static ulong s_NextMatchId = 1;

		// The match is hosted by the server of this object's manager, on its port; its creator is its first player.
		public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			NetworkManager manager = GetComponent<NetworkManager>();
			Listing match = new Listing();
			match.id = (NetworkID)s_NextMatchId++;
			match.name = matchName;
			match.password = matchPassword ?? string.Empty;
			match.advertise = matchAdvertise;
			match.size = matchSize;
			match.currentSize = 1;
			match.address = manager.networkAddress;
			match.port = manager.networkPort;
			s_Matches.Add(match);
			return StartCoroutine(Answer(() => callback(true, string.Empty, new MatchInfo(match.id, match.address, match.port))));
		}

		public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			Listing match = Find(netId);
			return StartCoroutine(Answer(() =>
			{
				if (match == null || !s_Matches.Contains(match))
					callback(false, "No such match: " + netId, null);
				else if (match.password != (matchPassword ?? string.Empty))
					callback(false, "Wrong password for the match", null);
				else if (match.currentSize >= match.size)
					callback(false, "The match is already full", null);
				else
				{
					match.currentSize++;
					callback(true, string.Empty, new MatchInfo(match.id, match.address, match.port));
				}
			}));
		}

		// The advertised matches whose name holds the filter, a page at a time.
		public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
		{
			List<MatchInfoSnapshot> found = new List<MatchInfoSnapshot>();
			int skip = startPageNumber * resultPageSize;
			foreach (Listing match in s_Matches)
			{
				if (!match.advertise || (matchNameFilter != null && !match.name.Contains(matchNameFilter)))
					continue;
				if (filterOutPrivateMatchesFromResults && match.password != string.Empty)
					continue;
				if (skip-- > 0)
					continue;
				if (found.Count < resultPageSize)
					found.Add(new MatchInfoSnapshot(match.id, match.name, match.password != string.Empty, match.currentSize, (int)match.size));
			}
			return StartCoroutine(Answer(() => callback(true, string.Empty, found)));
		}

		public Coroutine DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
		{
			Listing match = Find(netId);
			if (match != null)
				s_Matches.Remove(match);
			return StartCoroutine(Answer(() => callback(match != null, match != null ? string.Empty : "No such match: " + netId)));
		}

		// The engine's reset: the service forgets its matches.
		internal static void Reset()
		{
			s_Matches.Clear();
		}

		private static Listing Find(NetworkID netId)
		{
			foreach (Listing match in s_Matches)
				if (match.id == netId)
					return match;
			return null;
		}

		private IEnumerator Answer(System.Action reply)
		{
			yield return null;
			reply();
		}
	}

	// A match this client created or joined: where its server is.
	public class MatchInfo
	{
		internal MatchInfo(NetworkID networkId, string address, int port)
		{
			this.networkId = networkId;
			this.address = address;
			this.port = port;
			accessToken = new NetworkAccessToken();
		}

		public NetworkID networkId { get; private set; }
		public NetworkAccessToken accessToken { get; private set; }
		public string address { get; private set; }
		public int port { get; private set; }
	}

	// A match in the matchmaker's list.
	public class MatchInfoSnapshot
	{
		internal MatchInfoSnapshot(NetworkID networkId, string name, bool isPrivate, int currentSize, int maxSize)
		{
			this.networkId = networkId;
			this.name = name;
			this.isPrivate = isPrivate;
			this.currentSize = currentSize;
			this.maxSize = maxSize;
		}

		public NetworkID networkId { get; private set; }
		public string name { get; private set; }
		public bool isPrivate { get; private set; }
		public int currentSize { get; private set; }
		public int maxSize { get; private set; }
	}
}

namespace UnityEngine.Networking.Types
{
	public enum NetworkID : ulong
	{
		Invalid = ulong.MaxValue
	}

	// The access token the matchmaker gives for a match.
	public class NetworkAccessToken
	{
	}
}
