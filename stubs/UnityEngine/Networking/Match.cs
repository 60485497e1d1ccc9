// Stand-in for UnityEngine.Networking.Match: the online matchmaker. There is no matchmaking service here:
// no match exists, so listing finds none and creating, joining or destroying one fails.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking.Types;

namespace UnityEngine.Networking.Match
{
	public class NetworkMatch : MonoBehaviour
	{
		public delegate void BasicResponseDelegate(bool success, string extendedInfo);

		public delegate void DataResponseDelegate<T>(bool success, string extendedInfo, T responseData);

		public Coroutine CreateMatch(string matchName, uint matchSize, bool matchAdvertise, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForMatch, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			return StartCoroutine(Answer(() => callback(false, "Matchmaking service unavailable", null)));
		}

		public Coroutine JoinMatch(NetworkID netId, string matchPassword, string publicClientAddress, string privateClientAddress, int eloScoreForClient, int requestDomain, DataResponseDelegate<MatchInfo> callback)
		{
			return StartCoroutine(Answer(() => callback(false, "No such match: " + netId, null)));
		}

		public Coroutine ListMatches(int startPageNumber, int resultPageSize, string matchNameFilter, bool filterOutPrivateMatchesFromResults, int eloScoreTarget, int requestDomain, DataResponseDelegate<List<MatchInfoSnapshot>> callback)
		{
			return StartCoroutine(Answer(() => callback(true, string.Empty, new List<MatchInfoSnapshot>())));
		}

		public Coroutine DestroyMatch(NetworkID netId, int requestDomain, BasicResponseDelegate callback)
		{
			return StartCoroutine(Answer(() => callback(false, "No such match: " + netId)));
		}

		// The answer comes on the next frame, as a reply from the service would.
		private IEnumerator Answer(System.Action reply)
		{
			yield return null;
			reply();
		}
	}

	// A match this client created or joined.
	public class MatchInfo
	{
		public NetworkID networkId { get; private set; }
		public NetworkAccessToken accessToken { get; private set; }
	}

	// A match in the matchmaker's list.
	public class MatchInfoSnapshot
	{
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
