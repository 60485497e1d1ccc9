/*
 * Runs on the server and keeps this player's client connection in the observer lists of the
 * objects, agents and items it should see. On a timed pass it compares the game's current lists
 * against the snapshot from the last pass. It adds the connection to or removes it from each
 * changed target's NetworkVisibility.playersObserving, then rebuilds those targets' observers. It
 * also collects the connections observing this agent into a static list shared by all instances,
 * pushes that list into the agent's own visibility when it changes, and rechecks doubtful
 * connections after a delay.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(CircleCollider2D))]
public class NetworkVisibilityPlayer : NetworkBehaviour
{
	private CircleCollider2D myCollider;

	[SerializeField]
	private int visRadius = 18;

	/// <summary>
	/// Measured in milliseconds, because it is compared with Time.time * 1000; the default of 1000
	/// gives one pass per second.
	/// </summary>
	[SerializeField]
	private float visUpdateInterval = 1000f;

	/// <summary>
	/// Time of the last pass in milliseconds, stamped at the end of each gated Update.
	/// </summary>
	private float visUpdateTime;

	/// <summary>
	/// Targets whose playersObserving was edited. RebuildChangedObjects empties it, and the same
	/// target may be queued more than once.
	/// </summary>
	private List<NetworkVisibility> changedObjects = new List<NetworkVisibility>();

	public Agent agent;

	public GameController gc;

	private List<NetworkVisibility2> changedObjects2 = new List<NetworkVisibility2>();

	public List<ObjectReal> currentObjects = new List<ObjectReal>();

	public List<Agent> currentAgents = new List<Agent>();

	public List<Item> currentItems = new List<Item>();

	public List<Agent> currentPlayerAgents = new List<Agent>();

	/// <summary>
	/// Static, so every player instance reads and edits the same list of connections seen observing
	/// player agents.
	/// </summary>
	public static List<NetworkConnection> primaryObserversList = new List<NetworkConnection>();

	/// <summary>
	/// Parallel to currentObjects: index k holds the UID of currentObjects[k], and the removal
	/// loops rely on that pairing.
	/// </summary>
	public List<int> currentObjectIDs = new List<int>();

	public List<int> currentAgentIDs = new List<int>();

	public List<int> currentItemIDs = new List<int>();

	public bool doRebuildPlayerAgents;

	public bool primaryObserversListDirty;

	/// <summary>
	/// The diff pass runs only while this is true and clears it. Awake and RefreshAll set it.
	/// </summary>
	public bool doRefresh;

	private bool checkingBadConnectionAgain;

	private void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
		myCollider = GetComponent<CircleCollider2D>();
		doRefresh = true;
	}

	/// <summary>
	/// Sets the flag on every player agent, so each one recomputes its diff on its next timed pass.
	/// </summary>
	public void RefreshAll()
	{
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			gc.playerAgentList[i].networkVisibilityPlayer.doRefresh = true;
		}
	}

	private void Update()
	{
		// Proceeds only on an active server that is the server player, after early loading, and
		// once the interval has passed. For example, with visUpdateTime at 5000 and an interval of
		// 1000, the next pass runs once Time.time exceeds 6 s.
		if (!NetworkServer.active || !gc.serverPlayer || !gc.loadCompleteEarly || !(Time.time * 1000f - visUpdateTime > visUpdateInterval))
		{
			return;
		}
		// The diff runs when agent is not the host's own player agent, or when the field no longer
		// matches this object's Agent component.
		if (agent != gc.playerAgent || agent != GetComponent<Agent>())
		{
			if (agent.readyForObjects && doRefresh)
			{
				doRefresh = false;
				// New snapshot of non-null objects and their UIDs, taken from the list that also
				// holds destroyed entries.
				List<ObjectReal> list = new List<ObjectReal>();
				List<int> list2 = new List<int>();
				for (int i = 0; i < gc.objectRealListWithDestroyed.Count; i++)
				{
					if (gc.objectRealListWithDestroyed[i] != null && agent.readyForObjects)
					{
						list.Add(gc.objectRealListWithDestroyed[i]);
						list2.Add(gc.objectRealListWithDestroyed[i].UID);
					}
				}
				// An object whose UID was not in the previous snapshot gains this client's
				// connection and is queued for a rebuild.
				for (int j = 0; j < list.Count; j++)
				{
					if (currentObjectIDs.Contains(list[j].UID))
					{
						continue;
					}
					NetworkVisibility networkVisibility = list[j].networkVisibility;
					if (networkVisibility != null && base.connectionToClient != null)
					{
						networkVisibility.playersObserving.Add(base.connectionToClient);
						changedObjects.Add(networkVisibility);
					}
				}
				// An entry from the previous snapshot whose UID is missing from the new one loses
				// the connection.
				for (int k = 0; k < currentObjects.Count; k++)
				{
					if (!list2.Contains(currentObjectIDs[k]) && currentObjects[k] != null)
					{
						NetworkVisibility networkVisibility2 = currentObjects[k].networkVisibility;
						if (networkVisibility2 != null && base.connectionToClient != null)
						{
							networkVisibility2.playersObserving.Remove(base.connectionToClient);
							changedObjects.Add(networkVisibility2);
						}
					}
				}
				List<Agent> list3 = new List<Agent>();
				List<int> list4 = new List<int>();
				// Agents flagged objectAgent are left out. Visibilities marked isPlayer are never
				// edited here, and a removal also requires playerColor 0.
				for (int l = 0; l < gc.agentList.Count; l++)
				{
					if (gc.agentList[l] != null && agent.readyForObjects && !gc.agentList[l].objectAgent)
					{
						list3.Add(gc.agentList[l]);
						list4.Add(gc.agentList[l].UID);
					}
				}
				for (int m = 0; m < list3.Count; m++)
				{
					if (currentAgentIDs.Contains(list4[m]))
					{
						continue;
					}
					NetworkVisibility networkVisibility3 = list3[m].networkVisibility;
					if (networkVisibility3 != null && base.connectionToClient != null && !networkVisibility3.isPlayer)
					{
						networkVisibility3.playersObserving.Add(base.connectionToClient);
						changedObjects.Add(networkVisibility3);
					}
				}
				for (int n = 0; n < currentAgents.Count; n++)
				{
					if (!list4.Contains(currentAgentIDs[n]) && currentAgents[n] != null && currentAgents[n].playerColor == 0)
					{
						NetworkVisibility networkVisibility4 = currentAgents[n].networkVisibility;
						if (networkVisibility4 != null && base.connectionToClient != null && !networkVisibility4.isPlayer)
						{
							networkVisibility4.playersObserving.Remove(base.connectionToClient);
							changedObjects.Add(networkVisibility4);
						}
					}
				}
				List<Item> list5 = new List<Item>();
				List<int> list6 = new List<int>();
				// Every entry of gc.itemList goes into the snapshot, with no null filter.
				for (int num = 0; num < gc.itemList.Count; num++)
				{
					list5.Add(gc.itemList[num]);
					list6.Add(gc.itemList[num].UID);
				}
				for (int num2 = 0; num2 < list5.Count; num2++)
				{
					if (!currentItemIDs.Contains(list6[num2]))
					{
						NetworkVisibility networkVisibility5 = list5[num2].networkVisibility;
						if (networkVisibility5 != null && base.connectionToClient != null)
						{
							networkVisibility5.playersObserving.Add(base.connectionToClient);
							changedObjects.Add(networkVisibility5);
						}
					}
				}
				for (int num3 = 0; num3 < currentItems.Count; num3++)
				{
					if (!list6.Contains(currentItemIDs[num3]) && currentItems[num3] != null)
					{
						NetworkVisibility networkVisibility6 = currentItems[num3].networkVisibility;
						if (networkVisibility6 != null && base.connectionToClient != null)
						{
							networkVisibility6.playersObserving.Remove(base.connectionToClient);
							changedObjects.Add(networkVisibility6);
						}
					}
				}
				// The new snapshots replace the old ones, so the next pass compares against this
				// one.
				currentObjects.Clear();
				currentObjects = list;
				currentObjectIDs.Clear();
				currentObjectIDs = list2;
				currentAgents.Clear();
				currentAgents = list3;
				currentAgentIDs.Clear();
				currentAgentIDs = list4;
				currentItems.Clear();
				currentItems = list5;
				currentItemIDs.Clear();
				currentItemIDs = list6;
				// Also flushes any changes queued by HasEntered and HasExited since the last pass.
				RebuildChangedObjects();
			}
		}
		// Any exception in this block is swallowed, and visUpdateTime is still stamped afterwards.
		try
		{
			if (agent.networkIdentity.observers.Count > 0)
			{
				NetworkVisibility networkVisibility7 = agent.networkVisibility;
				foreach (NetworkConnection observer in agent.networkIdentity.observers)
				{
					// A connection not seen before joins the shared list and forces a rebuild of
					// the player agent.
					if (!primaryObserversList.Contains(observer))
					{
						primaryObserversList.Add(observer);
						doRebuildPlayerAgents = true;
					}
					// A connection with null playerControllers leaves the shared list at once and
					// is rechecked later.
					if (observer.playerControllers == null)
					{
						Debug.Log("NetConnection Null");
						StartCoroutine(CheckBadConnectionAgain(networkVisibility7, observer));
						primaryObserversList.Remove(observer);
						doRebuildPlayerAgents = true;
					}
					else
					{
						// A connection with zero player controllers, or zero owned objects, stays
						// in the list for now; the one-second recheck decides whether it goes.
						bool flag = false;
						if (observer.playerControllers != null && observer.playerControllers.Count == 0)
						{
							flag = true;
						}
						if (!flag && observer.clientOwnedObjects != null && observer.clientOwnedObjects.Count == 0)
						{
							flag = true;
						}
						if (flag)
						{
							Debug.Log("PlayerController 0 on Connection");
							StartCoroutine(CheckBadConnectionAgain(networkVisibility7, observer));
						}
					}
				}
				// Fills the agent's playersObserving from the whole shared list, marks every
				// player dirty and rebuilds this agent's observers while the list is filled.
				if (doRebuildPlayerAgents)
				{
					Debug.Log("RebuildPlayerAgent " + base.name + " - " + primaryObserversList.Count);
					for (int num4 = 0; num4 < primaryObserversList.Count; num4++)
					{
						networkVisibility7.playersObserving.Add(primaryObserversList[num4]);
					}
					for (int num5 = 0; num5 < gc.playerAgentList.Count; num5++)
					{
						gc.playerAgentList[num5].networkVisibilityPlayer.primaryObserversListDirty = true;
					}
					networkVisibility7.networkIdentity.RebuildObservers(false);
				}
				doRebuildPlayerAgents = false;
				// Emptied straight after the rebuild, so the list only holds connections for the
				// span of that call.
				networkVisibility7.playersObserving.Clear();
				primaryObserversListDirty = false;
			}
		}
		catch
		{
		}
		visUpdateTime = Time.time * 1000f;
	}

	/// <summary>
	/// Runs one recheck per component at a time, and calls made while one is waiting end at once.
	/// After one second, if any observer of this agent has no controllers or no owned objects, the
	/// flagged netConnection leaves the shared list. Every player agent then rebuilds its observers
	/// from the remaining list. Errors are logged per observer.
	/// </summary>
	private IEnumerator CheckBadConnectionAgain(NetworkVisibility net2, NetworkConnection netConnection)
	{
		if (!checkingBadConnectionAgain)
		{
			checkingBadConnectionAgain = true;
			yield return new WaitForSeconds(1f);
			foreach (NetworkConnection observer in agent.networkIdentity.observers)
			{
				try
				{
					if (observer.playerControllers.Count == 0 || observer.clientOwnedObjects.Count == 0)
					{
						if (net2 != null && netConnection != null)
						{
							Debug.Log("Removed PlayerController 0 Connection");
							if (primaryObserversList.Contains(netConnection))
							{
								primaryObserversList.Remove(netConnection);
								foreach (Agent playerAgent in gc.playerAgentList)
								{
									for (int i = 0; i < primaryObserversList.Count; i++)
									{
										playerAgent.networkVisibility.playersObserving.Add(primaryObserversList[i]);
									}
									playerAgent.networkIdentity.RebuildObservers(false);
								}
							}
						}
					}
				}
				catch
				{
					Debug.LogError("CheckBadConnectionAgain Error - " + observer);
				}
			}
			checkingBadConnectionAgain = false;
		}
	}

	/// <summary>
	/// Rebuilds observers for each queued target, then empties the queue.
	/// </summary>
	private void RebuildChangedObjects()
	{
		foreach (NetworkVisibility changedObject in changedObjects)
		{
			changedObject.networkIdentity.RebuildObservers(false);
		}
		changedObjects.Clear();
	}

	/// <summary>
	/// Looks for NetworkVisibility on the collider's parent, so colliders without a parent are
	/// ignored. The change is only queued and takes effect at the next RebuildChangedObjects.
	/// </summary>
	public void HasEntered(Collider2D col)
	{
		if (!(col.transform.parent == null))
		{
			NetworkVisibility component = col.transform.parent.GetComponent<NetworkVisibility>();
			if (component != null && base.connectionToClient != null)
			{
				component.playersObserving.Add(base.connectionToClient);
				changedObjects.Add(component);
			}
		}
	}

	public void HasExited(Collider2D col)
	{
		if (!(col.transform.parent == null))
		{
			NetworkVisibility component = col.transform.parent.GetComponent<NetworkVisibility>();
			if (component != null && base.connectionToClient != null)
			{
				component.playersObserving.Remove(base.connectionToClient);
				changedObjects.Add(component);
			}
		}
	}

	/// <summary>
	/// Keeps the stored radius and the trigger collider's radius in step.
	/// </summary>
	public void SetVisualRadius(int radius)
	{
		visRadius = radius;
		myCollider.radius = radius;
	}

	/// <summary>
	/// Takes milliseconds, like visUpdateInterval.
	/// </summary>
	public void SetUpdateInterval(float interval)
	{
		visUpdateInterval = interval;
	}
}
