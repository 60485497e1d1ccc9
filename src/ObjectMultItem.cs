using UnityEngine;
using Pathfinding;
using UnityEngine.Networking;

/// <summary>
/// The server tells everyone how to handle an item that has multiple copies for each player
/// </summary>

[NetworkSettings (channel = 4, sendInterval = 0.1f)]
public class ObjectMultItem : NetworkBehaviour {

	GameController gc;
	PlayfieldObject playfieldObject;
	Item item;

	void Awake () {
		gc = GameController.gameController;
		playfieldObject = GetComponent<PlayfieldObject> ();
		item = GetComponent<Item>();
	}

	[ClientRpc]
	public void RpcFallInHole ()
	{
		// The host has already run FallInHole on its own copy, so only remote copies act here.
		// They pass null, so no causer is given on the client side.
		if (!gc.serverPlayer) {
			item.FallInHole (null);
		}
	}
}
