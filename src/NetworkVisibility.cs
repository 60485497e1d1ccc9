using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Which player connections see this object. NetworkVisibilityPlayer fills playersObserving on
/// the host and rebuilds the observers; a player's own agent is seen through the shared list of
/// player connections instead.
/// </summary>
[RequireComponent(typeof(NetworkIdentity))]
public class NetworkVisibility : NetworkBehaviour
{
	private Agent agent;

	public NetworkIdentity networkIdentity;

	public List<NetworkConnection> playersObserving = new List<NetworkConnection>();

	public bool isPlayer;

	private void Awake()
	{
		networkIdentity = GetComponent<NetworkIdentity>();
		agent = GetComponent<Agent>();
	}

	private void Start()
	{
		RefreshIsPlayer();
	}

	// An agent becomes a player's after it wakes, so this is checked again on each rebuild.
	private void RefreshIsPlayer()
	{
		isPlayer = agent != null && agent.isPlayer > 0;
	}

	/// <summary>
	/// Only the first build uses the default observer set. Later rebuilds make the observers
	/// exactly playersObserving.
	/// </summary>
	public override bool OnRebuildObservers(HashSet<NetworkConnection> observers, bool initial)
	{
		RefreshIsPlayer();
		if (initial)
		{
			return base.OnRebuildObservers(observers, initial);
		}
		foreach (NetworkConnection item in playersObserving)
		{
			if (item != null)
			{
				observers.Add(item);
			}
		}
		return true;
	}

	public override bool OnCheckObserver(NetworkConnection newObserver)
	{
		return true;
	}
}
