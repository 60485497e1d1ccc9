/*
 * Runs arena fights in its chunk; in deportation and confiscation centre chunks it only records a
 * trigger type. After the synced state reaches FightSignedUp, an entering agent causes the arena
 * door to close, arena-floor walls to change layer and local laser emitters to switch off. The
 * server then makes the chunk's battlers and the entrant hate each other and starts a coroutine
 * that waits for one side to fall. The outcome is left in triggerState as NeedToPayOut, Cheated or
 * NoPayout, and triggerCount holds the number of opponents. Both fields reach clients through the
 * dirty-bit serialization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Networking;

public class EventTriggerFloor : ObjectReal
{
	[SyncVar]
	public string triggerState;

	[SyncVar]
	public int triggerCount;

	public string triggerType;

	public Agent triggerAgent;

	public bool canEnter;

	public bool canExit;

	public bool wallsBroken;

	public List<Agent> agentsOnEventTrigger = new List<Agent>();

	/// <summary>
	/// Only the server writes the initial state; clients get it by sync. canEnter is turned on
	/// here, but canExit is not.
	/// </summary>
	public void SetVars()
	{
		notRealObject = true;
		Networkinteractable = false;
		mouseable = false;
		bulletsCanPass = true;
		meleeCanPass = true;
		noInterest = true;
		noShadow = true;
		GetComponent<BoxCollider2D>().size = new Vector2(0.64f, 0.64f);
		objectSprite.GetComponent<BoxCollider2D>().size = new Vector2(0.4f, 0.52f);
		hasLateUpdate = true;
		canEnter = true;
		if (gc.serverPlayer)
		{
			NetworktriggerState = "Initial";
		}
		powerBoxShutDown = true;
		importantToClient = true;
	}

	public override void RevertAllVars()
	{
		base.RevertAllVars();
		// Stops any running ArenaCoroutine and clears the fight state, so a recycled trigger
		// starts fresh.
		StopAllCoroutines();
		agentsOnEventTrigger = new List<Agent>();
		NetworktriggerState = string.Empty;
		NetworktriggerCount = 0;
		triggerType = string.Empty;
		triggerAgent = null;
		canEnter = false;
		canExit = false;
		wallsBroken = false;
	}

	protected override void Awake()
	{
		base.Awake();
		SetVars();
	}

	public override void RecycleAwake()
	{
		base.RecycleAwake();
		SetVars();
	}

	protected override void Start()
	{
		base.Start();
		if (startingChunkRealDescription == "Arena")
		{
			triggerType = "ArenaEnter";
			// If the synced state already reads FightStarted once loading completes, clients apply
			// the wall change again.
			if (!gc.serverPlayer)
			{
				StartCoroutine(SetArenaWallsInitialState());
			}
		}
		else if (startingChunkRealDescription == "DeportationCenter")
		{
			triggerType = "DeportationCenter";
		}
		else if (startingChunkRealDescription == "ConfiscationCenter")
		{
			triggerType = "ConfiscationCenter";
			MinimapDisplay();
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (canEnter && other.CompareTag("Agent"))
		{
			Agent component = other.GetComponent<Agent>();
			agentsOnEventTrigger.Add(component);
			DoTriggerEnter(component);
		}
	}

	private void OnTriggerExit2D(Collider2D other)
	{
		if (canExit && other.CompareTag("Agent"))
		{
			Agent component = other.GetComponent<Agent>();
			agentsOnEventTrigger.Remove(component);
			DoTriggerExit(component);
		}
	}

	public void DoTriggerEnter(Agent myAgent)
	{
		if (triggerType == "ArenaEnter" && functional)
		{
			ArenaEnter(myAgent);
		}
	}

	public void DoTriggerExit(Agent myAgent)
	{
	}

	public override void MakeNonFunctional(PlayfieldObject damagerObject)
	{
		base.MakeNonFunctional(damagerObject);
		if (functional)
		{
			Networkfunctional = false;
		}
	}

	/// <summary>
	/// Scans every object for the first Door in this chunk that stands on an arena-floor tile, and
	/// returns null if there is none.
	/// </summary>
	public Door FindArenaDoor()
	{
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			if (gc.objectRealList[i].objectName == "Door")
			{
				Door door = (Door)gc.objectRealList[i];
				if (!(door.startingChunkReal != startingChunkReal))
				{
					TileData tileData = gc.tileInfo.GetTileData(door.tr.position);
					if (tileData.arenaFloor)
					{
						return door;
					}
				}
			}
		}
		return null;
	}

	public void ArenaEnter(Agent myAgent)
	{
		// Goes on only when triggerState is FightSignedUp. Clearing both flags makes the trigger
		// ignore further entries for the rest of the fight.
		if (!(triggerState != "FightSignedUp"))
		{
			canEnter = false;
			canExit = false;
			Door door = null;
			door = FindArenaDoor();
			door.CloseDoor(myAgent);
			SetArenaWallsHard();
			for (int i = 0; i < gc.objectRealList.Count; i++)
			{
				ObjectReal objectReal = gc.objectRealList[i];
				// Laser emitters in this chunk that are not marked isOtherEmitter are turned off,
				// on every machine that runs this.
				if (objectReal.objectName == "LaserEmitter" && objectReal.startingChunk == startingChunk && !((LaserEmitter)objectReal).isOtherEmitter)
				{
					((LaserEmitter)objectReal).LaserOff();
				}
			}
			if (gc.serverPlayer)
			{
				// The server broadcasts the wall change. ObjectAction applies it only on
				// non-server machines, because the server has already done it.
				myAgent.objectMult.ObjectAction(objectNetID, "SetArenaWallsHard");
				List<Agent> list = new List<Agent>();
				List<Agent> list2 = new List<Agent>();
				// Battlers in this chunk become opponents with hate 5 both ways and will not flee,
				// while battlers elsewhere are only flagged as fighting. Non-battlers on arena
				// floor form the player team, and the entrant is added to it if missing.
				for (int j = 0; j < gc.agentList.Count; j++)
				{
					Agent agent = gc.agentList[j];
					if (agent.arenaBattler)
					{
						if (agent.startingChunkReal == startingChunkReal)
						{
							agent.relationships.SetRel(myAgent, "Hateful");
							agent.relationships.SetRelHate(myAgent, 5);
							myAgent.relationships.SetRel(agent, "Hateful");
							myAgent.relationships.SetRelHate(agent, 5);
							agent.wontFlee = true;
							list.Add(agent);
						}
						agent.arenaFighting = true;
					}
					else if (agent.curTileData.arenaFloor)
					{
						list2.Add(agent);
						agent.arenaFighting = true;
					}
				}
				if (!list2.Contains(myAgent))
				{
					list2.Add(myAgent);
				}
				gc.spawnerMain.SpawnNoise(tr.position, 1f, myAgent, "Normal", myAgent);
				NetworktriggerState = "FightStarted";
				NetworktriggerCount = list.Count;
				StartCoroutine(ArenaCoroutine(myAgent, list, list2, door));
			}
			else
			{
				// A client forwards the entry, and ObjectAction runs ArenaEnter again with the
				// same agent.
				myAgent.objectMult.ObjectAction(objectNetID, "ArenaEnter");
			}
		}
	}

	private IEnumerator ArenaCoroutine(Agent myAgent, List<Agent> arenaAgentList, List<Agent> playerTeamList, Door myDoor)
	{
		bool allDead = false;
		bool playerTeamDead = false;
		int testCount = 0;
		float timeToCheer = 0f;
		// Polls once per frame. An opponent counts as out when dead or zombified, a team member
		// only when dead. An empty opponent list ends the loop on the first pass.
		do
		{
			allDead = true;
			playerTeamDead = true;
			for (int i = 0; i < arenaAgentList.Count; i++)
			{
				if (!arenaAgentList[i].dead && !arenaAgentList[i].zombified)
				{
					allDead = false;
					break;
				}
			}
			for (int num = 0; num < playerTeamList.Count; num++)
			{
				if (!playerTeamList[num].dead)
				{
					playerTeamDead = false;
					break;
				}
			}
			testCount++;
			// On the 20th frame the player team is rebuilt from the non-battlers standing on arena
			// floor at that moment.
			if (testCount == 20)
			{
				playerTeamList.Clear();
				for (int k = 0; k < gc.agentList.Count; k++)
				{
					Agent agent = gc.agentList[k];
					if (agent.curTileData.arenaFloor && !agent.arenaBattler)
					{
						playerTeamList.Add(agent);
						agent.arenaFighting = true;
					}
				}
			}
			timeToCheer -= Time.deltaTime;
			if (timeToCheer <= 0f)
			{
				// Integer Random.Range excludes its maximum, so cheers come every 3, 4 or 5
				// seconds. Each cheer is one of four lines from a random unowned onlooker that is
				// idle or reacting to noise.
				timeToCheer = UnityEngine.Random.Range(3, 6);
				List<Agent> list = new List<Agent>();
				for (int l = 0; l < gc.agentList.Count; l++)
				{
					Agent agent2 = gc.agentList[l];
					if (agent2.startingChunk == startingChunk && agent2.ownerID == 0 && (agent2.mostRecentGoalCode == goalType.NoiseReact || agent2.mostRecentGoalCode == goalType.Idle))
					{
						list.Add(agent2);
					}
				}
				if (list.Count > 0)
				{
					Agent agent3 = list[UnityEngine.Random.Range(0, list.Count)];
					int num2 = gc.Choose(1, 2, 3, 4);
					agent3.SayDialogue("CheerFight_" + num2);
				}
			}
			yield return null;
		}
		while (!allDead && !playerTeamDead);
		// After 0.3 s the door opens and the walls go back everywhere, and onlookers who were
		// neutral to the entrant become friendly.
		yield return new WaitForSeconds(0.3f);
		myDoor.OpenDoor(myAgent);
		SetArenaWallsNormal();
		myAgent.objectMult.ObjectAction(objectNetID, "SetArenaWallsNormal");
		for (int m = 0; m < gc.agentList.Count; m++)
		{
			Agent agent4 = gc.agentList[m];
			if (agent4.startingChunk == startingChunk && agent4.ownerID == 0 && (agent4.mostRecentGoalCode == goalType.NoiseReact || agent4.mostRecentGoalCode == goalType.Idle))
			{
				int num3 = gc.Choose(1, 2, 3, 4);
				agent4.SayDialogue("CheerFightOver_" + num3);
				if (agent4.relationships.GetRelCode(myAgent) == relStatus.Neutral)
				{
					agent4.relationships.SetRel(myAgent, "Friendly");
				}
			}
		}
		for (int n = 0; n < arenaAgentList.Count; n++)
		{
			arenaAgentList[n].arenaFighting = false;
			arenaAgentList[n].wallDestroyDetector.DisableIfPossible();
		}
		for (int num4 = 0; num4 < playerTeamList.Count; num4++)
		{
			playerTeamList[num4].arenaFighting = false;
			playerTeamList[num4].wallDestroyDetector.DisableIfPossible();
		}
		// All opponents out with the walls intact pays out. Otherwise a player team larger than
		// one, or broken walls, counts as cheating, so a win with one helper on the floor is
		// Cheated. Anything else means no payout, and surviving opponents reset their hostile
		// relations to neutral.
		if (allDead && !wallsBroken)
		{
			NetworktriggerState = "NeedToPayOut";
			yield break;
		}
		if (playerTeamList.Count > 1 || wallsBroken)
		{
			NetworktriggerState = "Cheated";
			yield break;
		}
		NetworktriggerState = "NoPayout";
		for (int num5 = 0; num5 < arenaAgentList.Count; num5++)
		{
			if (arenaAgentList[num5].dead)
			{
				continue;
			}
			for (int num6 = 0; num6 < gc.agentList.Count; num6++)
			{
				Agent agent5 = gc.agentList[num6];
				if (arenaAgentList[num5].relationships.GetRelCode(agent5) == relStatus.Hostile)
				{
					arenaAgentList[num5].relationships.SetRel(agent5, "Neutral");
					arenaAgentList[num5].relationships.SetRelHate(agent5, 0);
					agent5.relationships.SetRel(arenaAgentList[num5], "Neutral");
					agent5.relationships.SetRelHate(arenaAgentList[num5], 0);
				}
			}
		}
	}

	private IEnumerator SetArenaWallsInitialState()
	{
		while (!gc.loadComplete)
		{
			yield return null;
		}
		if (triggerState == "FightStarted")
		{
			SetArenaWallsHard();
		}
	}

	public void SetArenaWallsHard()
	{
		for (int num = 0; num < gc.wallsList.Count; num++)
		{
			// Moves every layer-21 wall standing on arena floor to layer 9.
			if (gc.wallsList[num].layer == 21 && gc.tileInfo.GetTileData(gc.wallsList[num].transform.position).arenaFloor)
			{
				gc.wallsList[num].layer = 9;
			}
		}
	}

	public void SetArenaWallsNormal()
	{
		for (int num = 0; num < gc.wallsList.Count; num++)
		{
			// Only walls whose names contain Glass return to layer 21. Any other arena wall moved
			// to layer 9 stays there.
			if (gc.wallsList[num].layer == 9 && gc.tileInfo.GetTileData(gc.wallsList[num].transform.position).arenaFloor && gc.wallsList[num].name.Contains("Glass"))
			{
				gc.wallsList[num].layer = 21;
			}
		}
	}

	public override void ObjectAction(string myAction, string extraString, float extraFloat, Agent causerAgent, PlayfieldObject extraObject)
	{
		base.ObjectAction(myAction, extraString, extraFloat, causerAgent, extraObject);
		// The action is skipped when the flag is already set after the base call, and the flag is
		// reset in every case.
		if (noMoreObjectActions)
		{
			noMoreObjectActions = false;
			return;
		}
		switch (myAction)
		{
		case "ArenaEnter":
			ArenaEnter(causerAgent);
			break;
		case "SetArenaWallsHard":
			if (!gc.serverPlayer)
			{
				SetArenaWallsHard();
			}
			break;
		case "SetArenaWallsNormal":
			if (!gc.serverPlayer)
			{
				SetArenaWallsNormal();
			}
			break;
		}
		noMoreObjectActions = false;
	}

	private void UNetVersion()
	{
	}

	public string NetworktriggerState
	{
		get
		{
			return triggerState;
		}
		[param: In]
		set
		{
			// Dirty bit 0x100000 marks triggerState for the next delta, and triggerCount uses
			// 0x200000.
			SetSyncVar(value, ref triggerState, 1048576u);
		}
	}

	public int NetworktriggerCount
	{
		get
		{
			return triggerCount;
		}
		[param: In]
		set
		{
			SetSyncVar(value, ref triggerCount, 2097152u);
		}
	}

	public override bool OnSerialize(NetworkWriter writer, bool forceAll)
	{
		bool flag = default(bool);
		bool result = base.OnSerialize(writer, forceAll);
		// A full send writes both fields with no mask. A delta writes the mask once and then each
		// field whose bit is set, in this order, or only the mask when neither changed.
		// OnDeserialize must read in the same order.
		if (forceAll)
		{
			writer.Write(triggerState);
			writer.WritePackedUInt32((uint)triggerCount);
			return true;
		}
		flag = false;
		if ((base.syncVarDirtyBits & 0x100000) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.Write(triggerState);
		}
		if ((base.syncVarDirtyBits & 0x200000) != 0)
		{
			if (!flag)
			{
				writer.WritePackedUInt32(base.syncVarDirtyBits);
				flag = true;
			}
			writer.WritePackedUInt32((uint)triggerCount);
		}
		if (!flag)
		{
			writer.WritePackedUInt32(base.syncVarDirtyBits);
		}
		return flag || result;
	}

	public override void OnDeserialize(NetworkReader reader, bool initialState)
	{
		base.OnDeserialize(reader, initialState);
		if (initialState)
		{
			triggerState = reader.ReadString();
			triggerCount = (int)reader.ReadPackedUInt32();
			return;
		}
		int num = (int)reader.ReadPackedUInt32();
		if ((num & 0x100000) != 0)
		{
			triggerState = reader.ReadString();
		}
		if ((num & 0x200000) != 0)
		{
			triggerCount = (int)reader.ReadPackedUInt32();
		}
	}
}
