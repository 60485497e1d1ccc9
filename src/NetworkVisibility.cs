using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class NetworkVisibility : NetworkBehaviour {
	public List<NetworkConnection> playersObserving = new List<NetworkConnection>();
	public bool isPlayer;
	public NetworkIdentity networkIdentity;
}
