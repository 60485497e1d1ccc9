using UnityEngine;
using UnityEngine.Networking;

public class NetworkTransformMod : NetworkBehaviour {
	public float sendInterval = 0.1f;
}
