/*
 * Lets a networked object pick its observers from a list. The first rebuild uses the base
 * behaviour; later rebuilds add every connection in playersObserving, and any connection passes
 * the observer check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(NetworkIdentity))]
public class NetworkVisibility2 : NetworkBehaviour
{
	private GameController gc;

	public NetworkIdentity networkIdentity;

	public List<NetworkConnection> playersObserving = new List<NetworkConnection>();

	private void Awake()
	{
		gc = GameController.gameController;
		networkIdentity = GetComponent<NetworkIdentity>();
	}

	public override bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initial)
	{
		if (initial)
		{
			return base.OnRebuildObservers(observers, initial);
		}
		foreach (NetworkConnection item in playersObserving)
		{
			observers.Add(item);
		}
		// Returning true tells UNET that this component has supplied the observer set itself.
		return true;
	}

	public override bool OnCheckObserver(NetworkConnection newObserver)
	{
		return true;
	}
}
