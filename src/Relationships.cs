/*
 * Keeps an agent's standing toward every other agent and changes it in response to what the agent
 * sees, hears and is told. Each pair's state is a Relationship object reachable three ways:
 * RelList for iteration, RelDic by the other agent's UID, and RelList2 by its agentID, which Awake
 * pre-fills so index lookups work before setup. SetupRelationshipList builds this agent's entries,
 * SetupRelationshipList2 builds the mirror entries in other agents, and SetupRelationshipOriginal
 * applies per-pair starting rules. Hate and strike changes then funnel into DetermineRel, which
 * turns the numbers into a relation type, while LastSaw, OwnCheck and the protection methods
 * decide when those changes happen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Relationships : MonoBehaviour
{
	/// <summary>
	/// Set in Awake from GameController.gameController. Nearly every method reads global lists and
	/// level settings through it, so none of them can run before Awake.
	/// </summary>
	private GameController gc;

	/// <summary>
	/// The Agent on the same GameObject whose view this component holds. Several methods declare a
	/// local named agent, and inside those methods this.agent still means the owner.
	/// </summary>
	private Agent agent;

	/// <summary>
	/// Keyed by the other agent's UID. Dictionary.Add throws on a repeated key, which is why
	/// SetupRelationshipList scans RelList for an existing entry before adding, and why the copy
	/// methods clear this dictionary before refilling it.
	/// </summary>
	public Dictionary<int, Relationship> RelDic = new Dictionary<int, Relationship>();

	/// <summary>
	/// Holds only the relationships actually set up, so the linear scans in SetRel, SetRelInitial
	/// and the pre-load path of GetRel see only real entries.
	/// </summary>
	public List<Relationship> RelList = new List<Relationship>();

	/// <summary>
	/// Indexed by the other agent's agentID for constant-time lookups. Slots for agents never set
	/// up hold blank Relationship objects, so reading one returns placeholder values instead of
	/// throwing. AddToRelList2 grows the list when an ID lies past its end.
	/// </summary>
	public List<Relationship> RelList2 = new List<Relationship>();

	/// <summary>
	/// Agents currently held with a Hostile code. Within this component, CopyRelationships and
	/// RestoreBackupRelationships keep it in step whenever they change a code.
	/// </summary>
	public List<Agent> hateList = new List<Agent>();

	/// <summary>
	/// Aligned agents. The copy methods add or remove an agent here and in alignedLoyalList
	/// together.
	/// </summary>
	public List<Agent> alignedList = new List<Agent>();

	/// <summary>
	/// Loyal agents, maintained the same way as alignedList.
	/// </summary>
	public List<Agent> loyalList = new List<Agent>();

	/// <summary>
	/// Union of aligned and loyal agents. GetTeamSize counts allies from this list alone.
	/// </summary>
	public List<Agent> alignedLoyalList = new List<Agent>();

	/// <summary>
	/// Set only while ResetAllRelationships runs. DetermineRel checks it to keep strike dialogue
	/// silent while every relation is being rewritten.
	/// </summary>
	public bool resettingAllRelationships;

	/// <summary>
	/// True for one frame at the start of joinPartyDelay. SetupRelationshipOriginal treats an agent
	/// with this set as already in a party.
	/// </summary>
	public bool joiningParty;

	/// <summary>
	/// When set, LastSaw tests sight with a 360-degree check and reuses the other agent's stored
	/// result instead of running the normal vision test.
	/// </summary>
	public bool lastSawGoalSpecial;

	/// <summary>
	/// Team size cached by GetTeamSize. It is returned unchanged while the in-battle timer is still
	/// running.
	/// </summary>
	public int curTeamSize;

	/// <summary>
	/// Seconds until an in-battle team count is recomputed. GetTeamSize sets it to 0.4 and
	/// UpdateRelationships counts it down by frame time.
	/// </summary>
	public float timeSinceLastTeamSizeCheck;

	/// <summary>
	/// Cycles 0 to 3 across ProtectOwnedLight calls, so the trespassing noise spawns on one call in
	/// four. It is shared by every target this agent warns.
	/// </summary>
	private int protectOwnedNoiseNum;

	/// <summary>
	/// Lets UpdateRelationships read the default goal once, after loading, instead of comparing
	/// strings every frame.
	/// </summary>
	private bool checkedDefaultGoal;

	/// <summary>
	/// Cached result of that one check. When true, the agent's interests grow each frame.
	/// </summary>
	private bool defaultGoalCuriousObject;

	/// <summary>
	/// Puts the component back into the state Awake leaves it in: all collections emptied, RelList2
	/// re-filled with placeholders, and counters and cached flags zeroed. gc, agent, joiningParty
	/// and resettingAllRelationships keep their values.
	/// </summary>
	public void RevertAllVars()
	{
		RelList.Clear();
		RelDic.Clear();
		RelList2.Clear();
		// Clear removed the placeholders too, so they are rebuilt here. Without them, any
		// RelList2[agentID] read would throw ArgumentOutOfRangeException.
		for (int i = 0; i < 1200; i++)
		{
			RelList2.Add(new Relationship());
		}
		hateList.Clear();
		loyalList.Clear();
		alignedList.Clear();
		alignedLoyalList.Clear();
		lastSawGoalSpecial = false;
		curTeamSize = 0;
		timeSinceLastTeamSizeCheck = 0f;
		protectOwnedNoiseNum = 0;
		checkedDefaultGoal = false;
		defaultGoalCuriousObject = false;
	}

	/// <summary>
	/// Caches the shared GameController and this object's Agent, then pre-sizes RelList2. The
	/// relationships themselves are built later by SetupRelationshipList.
	/// </summary>
	private void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
		// The 1200 blank entries make agentID indexes 0 to 1199 valid at once. Higher IDs rely on
		// AddToRelList2 to extend the list.
		for (int i = 0; i < 1200; i++)
		{
			RelList2.Add(new Relationship());
		}
	}

	private void Start()
	{
	}

	/// <summary>
	/// Chooses which placed objects the agent will be curious about and which patrol point it
	/// starts from. Each accepted ObjectReal becomes an Interest, and each point on the agent's
	/// route becomes a PatrolPointInterest. An owner whose default goal is CuriousObject but who
	/// ends up with no interests is switched to a wandering goal.
	/// </summary>
	public void SetupInterests()
	{
		// One roll per call, shared by every object. When it comes out false, agents from a chunk
		// whose size is not Normal drop objects farther than 10.24 units away.
		bool flag = gc.percentChance(50);
		foreach (ObjectReal objectReal in gc.objectRealList)
		{
			bool flag2 = false;
			// In HomeBase the ownership tests are skipped and only objects sharing the agent's
			// nonzero extraVar qualify. Two zeros never match.
			if (gc.levelType == "HomeBase")
			{
				if (objectReal.extraVar == agent.extraVar && objectReal.extraVar != 0)
				{
					flag2 = true;
				}
			}
			else
			{
				// Outside HomeBase, an object qualifies only if it is not flagged noInterest and
				// its prisonObject equals the agent's prisoner value. Wall objects count only for
				// agents whose prisoner value is nonzero.
				if (!objectReal.noInterest && agent.prisoner == objectReal.prisonObject && (!objectReal.objectWall || agent.prisoner != 0))
				{
					TileData tileData = gc.tileInfo.GetTileData(agent.tr.position);
					TileData tileData2 = gc.tileInfo.GetTileData(objectReal.tr.position);
					// For an object owned by someone else, interest requires the agent to stand on
					// a tile of that same owner, with both coming from the same starting chunk.
					// The exception is an object on an unowned tile while an owner-less agent
					// stands on an owned tile.
					if (objectReal.owner > 0 && objectReal.owner != agent.ownerID)
					{
						if (!(tileData2.owner == 0 && tileData.owner > 0 && agent.ownerID == 0) && tileData.owner == objectReal.owner && objectReal.startingChunk == agent.startingChunk)
						{
							flag2 = true;
						}
					}
					else
					{
						// Unowned or own objects are refused when any of these holds: own object
						// from another chunk; unowned object while the agent has an owner; unowned
						// object while the agent stands on an owned tile; object on an unowned
						// tile while an owner-less agent stands on an owned one. Example: an
						// owner-less agent on an owned tile and an object with owner 0 trip the
						// third clause, so there is no interest.
						bool notInterested = (objectReal.owner > 0 && objectReal.owner == agent.ownerID && agent.startingChunk != objectReal.startingChunk) || (objectReal.owner == 0 && agent.ownerID > 0) || (objectReal.owner == 0 && tileData.owner > 0) || (tileData2.owner == 0 && tileData.owner > 0 && agent.ownerID == 0);
						if (!notInterested && objectReal.startingChunk == agent.startingChunk)
						{
							flag2 = true;
						}
					}
				}
				// Outdoor objects are dropped for agents with a property-protection mode and
				// during the Lockdown, Riot, HarmAtIntervals and Ooze feelings.
				if (flag2 && !gc.tileInfo.IsIndoors(objectReal.tr.position))
				{
					if (agent.objectMult.modProtectsProperty != 0 || gc.levelFeeling == "Lockdown" || gc.levelFeeling == "Riot" || gc.levelFeeling == "HarmAtIntervals" || gc.levelFeeling == "Ooze")
					{
						flag2 = false;
					}
				}
				// Applies the distance limit from the roll above. With flag false, an agent from a
				// non-Normal chunk drops an object 12 units away and keeps one 8 units away.
				if (flag2 && agent.startingChunkReal != null && !flag && agent.startingChunkReal.chunkSize != "Normal" && Vector2.Distance(objectReal.tr.position, agent.tr.position) > 10.24f)
				{
					flag2 = false;
				}
			}
			if (!flag2)
			{
				continue;
			}
			// New interests start at their maximum of 50. IncrementInterests only refills values
			// that something else has lowered.
			Interest interest = new Interest();
			interest.interestValue = 50f;
			interest.interestValueMax = 50f;
			interest.playfieldObject = objectReal;
			interest.playfieldObjectID = objectReal.objectRealID;
			agent.interests.Add(interest);
		}
		// The nearest-point search runs only while curPatrolPoint is still -1. The first point on
		// the agent's route sets it, so later outer iterations skip, and the inner loop registers
		// each route point exactly once.
		foreach (PatrolPoint patrolPoint in gc.patrolPointList)
		{
			if (agent.patrolNum != patrolPoint.patrolNum || !agent.startingChunk.Equals(patrolPoint.startingChunk) || agent.curPatrolPoint != -1)
			{
				continue;
			}
			float num2 = 999999f;
			PatrolPoint patrolPoint2 = null;
			// Every point sharing patrolNum and startingChunk becomes an interest and raises
			// totalPatrolPoints. The loop also tracks the closest point, starting from a distance
			// of 999999.
			foreach (PatrolPoint patrolPoint3 in gc.patrolPointList)
			{
				if (!agent.patrolNum.Equals(patrolPoint3.patrolNum) || !agent.startingChunk.Equals(patrolPoint3.startingChunk))
				{
					continue;
				}
				PatrolPointInterest patrolPointInterest = new PatrolPointInterest();
				patrolPointInterest.patrolPoint = patrolPoint3;
				agent.patrolPointInterests.Add(patrolPointInterest);
				agent.totalPatrolPoints++;
				if (Vector2.Distance(agent.tr.position, patrolPoint3.tr.position) < num2)
				{
					num2 = Vector2.Distance(agent.tr.position, patrolPoint3.tr.position);
					patrolPoint2 = patrolPoint3;
				}
			}
			agent.curPatrolPoint = patrolPoint2.pointNum;
		}
		// Fallback for owners left with nothing to look at: agents that start indoors wander their
		// property, and the rest wander freely.
		if (agent.interests.Count == 0 && agent.defaultGoal == "CuriousObject" && agent.ownerID > 0)
		{
			if (gc.tileInfo.IsIndoors(agent.startingPosition))
			{
				agent.SetDefaultGoal("WanderInOwnedProperty");
			}
			else
			{
				agent.SetDefaultGoal("Wander");
			}
		}
	}

	/// <summary>
	/// Raises each interest and patrol interest below its maximum by the frame's delta time, about
	/// one point per second. There is no clamp, so a value can pass its maximum by up to one
	/// frame's worth: 49.99 plus a 0.02 frame gives 50.01. UpdateRelationships calls this only for
	/// agents whose default goal was CuriousObject.
	/// </summary>
	public void IncrementInterests()
	{
		List<Interest> interests = agent.interests;
		for (int i = 0; i < interests.Count; i++)
		{
			Interest interest = agent.interests[i];
			if (interest.interestValue < interest.interestValueMax)
			{
				interest.interestValue += Time.deltaTime;
			}
		}
		List<PatrolPointInterest> patrolPointInterests = agent.patrolPointInterests;
		for (int j = 0; j < patrolPointInterests.Count; j++)
		{
			PatrolPointInterest patrolPointInterest = agent.patrolPointInterests[j];
			if (patrolPointInterest.interestValue < patrolPointInterest.interestValueMax)
			{
				patrolPointInterest.interestValue += Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Stores newRel at myAgent.agentID, first growing RelList2 with placeholders if the ID is past
	/// its end. Example: with Count 1200 and agentID 1203, num is 1203 - 1200 + 1 = 4, giving Count
	/// 1204 and a valid index 1203. IDs below 1200 go straight to the assignment.
	/// </summary>
	public void AddToRelList2(Agent myAgent, Relationship newRel)
	{
		if (myAgent.agentID >= 1200 && myAgent.agentID >= RelList2.Count)
		{
			int num = myAgent.agentID - RelList2.Count + 1;
			for (int i = 0; i < num; i++)
			{
				RelList2.Add(new Relationship());
			}
		}
		RelList2[myAgent.agentID] = newRel;
	}

	/// <summary>
	/// Creates this agent's entry toward every agent in agentListWithBackups that has none yet,
	/// skipping itself. Each entry is registered in RelList, RelDic, RelList2 and
	/// objectMult.SetRel. Calling it again adds entries only for newly listed agents. The reverse
	/// entries are built by SetupRelationshipList2.
	/// </summary>
	public void SetupRelationshipList()
	{
		for (int i = 0; i < gc.agentListWithBackups.Count; i++)
		{
			if (gc.agentListWithBackups[i].agentID == agent.agentID)
			{
				continue;
			}
			// A linear duplicate check. It keeps a second call from reaching RelDic.Add with a UID
			// already present, which would throw.
			bool flag = true;
			for (int j = 0; j < RelList.Count; j++)
			{
				if (RelList[j].agent == gc.agentListWithBackups[i])
				{
					flag = false;
					break;
				}
			}
			if (!flag)
			{
				continue;
			}
			Relationship relationship = new Relationship();
			relationship.agent = gc.agentListWithBackups[i];
			relationship.thisAgent = agent;
			RelDic.Add(relationship.agent.UID, relationship);
			RelList.Add(relationship);
			AddToRelList2(relationship.agent, relationship);
			// The player-colour rules apply only after loading and when this is not the server
			// player. Otherwise, including every pre-load call, the entry starts Neutral. If both
			// sides are coloured the entry is Aligned; with one coloured side, the uncoloured
			// agent's relPlayerN setting for that colour is converted with GetRelFromInt.
			if (gc.loadComplete && !gc.serverPlayer && (agent.playerColor != 0 || relationship.agent.playerColor != 0))
			{
				if (agent.playerColor != 0 && relationship.agent.playerColor != 0)
				{
					relationship.SetRelType("Aligned");
					relationship.SetInitialRelType("Aligned");
					relationship.relHate = 0f;
				}
				else
				{
					Agent obj = agent;
					Agent agent2 = relationship.agent;
					if (relationship.agent.playerColor != 0)
					{
						obj = relationship.agent;
						agent2 = agent;
					}
					// Colours 2, 3 and 4 each read their own field. For any other colour no
					// SetRelType happens here, and the type recorded as initial is whatever the
					// fresh Relationship holds.
					if (obj.playerColor == 2)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer2));
					}
					if (obj.playerColor == 3)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer3));
					}
					if (obj.playerColor == 4)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer4));
					}
					relationship.SetInitialRelType(relationship.relType);
					// A Hateful start gets hate 5 because DetermineRel treats 5 or more as the
					// Hateful threshold. Any other type starts at 0.
					if (relationship.relType == "Hateful")
					{
						relationship.relHate = 5f;
					}
					else
					{
						relationship.relHate = 0f;
					}
				}
			}
			else
			{
				relationship.SetRelType("Neutral");
				relationship.SetInitialRelType("Neutral");
				relationship.relHate = 0f;
			}
			// objectMult receives every new pair's type, whichever branch chose it.
			agent.objectMult.SetRel(relationship.agent, relationship.relType);
		}
	}

	/// <summary>
	/// Mirror of SetupRelationshipList. For each agent in RelList that holds no entry toward this
	/// agent, it builds that entry inside the other agent's component, applying the colour rules
	/// from the other side. It iterates RelList, so it must run after SetupRelationshipList.
	/// </summary>
	public void SetupRelationshipList2()
	{
		foreach (Relationship item in RelList)
		{
			if (item.agent == agent)
			{
				continue;
			}
			// Scans the other agent's list, not this one, so a pair already linked in that
			// direction is not duplicated.
			bool flag = true;
			for (int i = 0; i < item.agent.relationships.RelList.Count; i++)
			{
				if (item.agent.relationships.RelList[i].agent == agent)
				{
					flag = false;
					break;
				}
			}
			if (!flag)
			{
				continue;
			}
			Relationship relationship = new Relationship();
			relationship.agent = agent;
			relationship.thisAgent = item.agent;
			// The same decision as in SetupRelationshipList, with thisAgent now the other agent.
			// The uncoloured side's relPlayerN setting still supplies the type, so a coloured
			// player and an uncoloured NPC give the NPC's setting for the NPC's entry.
			if (gc.loadComplete && !gc.serverPlayer && (agent.playerColor != 0 || relationship.thisAgent.playerColor != 0))
			{
				if (agent.playerColor != 0 && relationship.thisAgent.playerColor != 0)
				{
					relationship.SetRelType("Aligned");
					relationship.SetInitialRelType("Aligned");
					relationship.relHate = 0f;
				}
				else
				{
					Agent obj = agent;
					Agent agent2 = relationship.thisAgent;
					if (relationship.thisAgent.playerColor != 0)
					{
						obj = relationship.thisAgent;
						agent2 = agent;
					}
					if (obj.playerColor == 2)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer2));
					}
					if (obj.playerColor == 3)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer3));
					}
					if (obj.playerColor == 4)
					{
						relationship.SetRelType(agent2.objectMult.GetRelFromInt(agent2.objectMultExtra.relPlayer4));
					}
					relationship.SetInitialRelType(relationship.relType);
					if (relationship.relType == "Hateful")
					{
						relationship.relHate = 5f;
					}
					else
					{
						relationship.relHate = 0f;
					}
				}
			}
			else
			{
				relationship.SetRelType("Neutral");
				relationship.SetInitialRelType("Neutral");
				relationship.relHate = 0f;
			}
			// Each of the four registrations has its own try. If one fails, for example on a
			// repeated UID in RelDic, the failure is logged and the remaining registrations still
			// run.
			try
			{
				item.agent.relationships.RelList.Add(relationship);
			}
			catch
			{
				Debug.LogError("Error adding relationship: " + agent + " - " + item.agent);
			}
			try
			{
				item.agent.relationships.AddToRelList2(agent, relationship);
			}
			catch
			{
				Debug.LogError("Error adding relationship 2: " + agent + " - " + item.agent);
			}
			try
			{
				item.agent.relationships.RelDic.Add(agent.UID, relationship);
			}
			catch
			{
				Debug.LogError("Error adding relationship 3: " + agent + " - " + item.agent);
			}
			try
			{
				item.agent.objectMult.SetRel(agent, relationship.relType);
			}
			catch
			{
				Debug.LogError("Error adding relationship 4: " + agent + " - " + item.agent);
			}
		}
	}

	/// <summary>
	/// Makes every agent view this one afresh. Each entry pointing at this agent is replaced, in
	/// all three stores, with a new Neutral entry with hate 0. This agent's own view of that agent
	/// is set to Neutral and 0 through SetRel and SetRelHate, which act only on the server and only
	/// while this agent is alive and outside HomeBase.
	/// </summary>
	public void ResetAllRelationships()
	{
		// Stays raised for the whole loop so DetermineRel, reached through SetRelHate, stays
		// silent.
		resettingAllRelationships = true;
		for (int i = 0; i < gc.agentListWithBackups.Count; i++)
		{
			Agent agent = gc.agentListWithBackups[i];
			for (int j = 0; j < agent.relationships.RelList.Count; j++)
			{
				Relationship relationship = agent.relationships.RelList[j];
				if (!(relationship.agent == this.agent))
				{
					continue;
				}
				// The old entry is removed before the new one is added, so RelDic.Add never meets
				// the same UID.
				agent.relationships.RelList.Remove(relationship);
				agent.relationships.RelDic.Remove(relationship.agent.UID);
				Relationship relationship2 = new Relationship();
				relationship2.agent = this.agent;
				relationship2.thisAgent = agent;
				relationship2.SetRelType("Neutral");
				relationship2.SetInitialRelType("Neutral");
				relationship2.relHate = 0f;
				agent.relationships.RelList.Add(relationship2);
				agent.relationships.AddToRelList2(this.agent, relationship2);
				agent.relationships.RelDic.Add(this.agent.UID, relationship2);
				agent.objectMult.SetRel(this.agent, relationship2.relType);
				// This is the reverse direction: this agent's own entry toward that agent.
				SetRel(agent, "Neutral");
				SetRelHate(agent, 0);
			}
		}
		resettingAllRelationships = false;
	}

	/// <summary>
	/// Makes this agent take over otherAgent's relationships. A player first saves its current
	/// entries into a backup agent. RelList and RelDic are then rebuilt from otherAgent's entries,
	/// except that a player keeps its saved entries toward players and employed agents. Finally,
	/// every other agent's view of this agent is overwritten with its view of otherAgent.
	/// otherAgent's RelList is read unconditionally later, so otherAgent must not be null.
	/// </summary>
	public void CopyRelationships(Agent otherAgent)
	{
		Agent agent = null;
		// The myBackupAgent of otherAgent is the save target used when isPlayer is 0.
		if (otherAgent != null)
		{
			agent = otherAgent.myBackupAgent;
		}
		// Only players save their entries. In single-player the backup slot is chosen by isPlayer;
		// in multiplayer it is chosen by playerColor.
		if (this.agent.isPlayer > 0)
		{
			if (!gc.multiplayerMode)
			{
				if (this.agent.isPlayer == 0)
				{
					agent.relationships.RelList.Clear();
					agent.relationships.RelDic.Clear();
					// The backup receives the same Relationship objects, not clones, so both
					// agents hold shared references until RelList is rebuilt below.
					foreach (Relationship rel in RelList)
					{
						agent.relationships.RelList.Add(rel);
						agent.relationships.RelList2[rel.agent.agentID] = rel;
						agent.relationships.RelDic.Add(rel.agent.UID, rel);
					}
				}
				else if (this.agent.isPlayer == 1)
				{
					gc.backupAgent1.relationships.RelList.Clear();
					gc.backupAgent1.relationships.RelDic.Clear();
					foreach (Relationship rel2 in RelList)
					{
						gc.backupAgent1.relationships.RelList.Add(rel2);
						gc.backupAgent1.relationships.RelList2[rel2.agent.agentID] = rel2;
						gc.backupAgent1.relationships.RelDic.Add(rel2.agent.UID, rel2);
					}
				}
				else if (this.agent.isPlayer == 2)
				{
					gc.backupAgent2.relationships.RelList.Clear();
					gc.backupAgent2.relationships.RelDic.Clear();
					foreach (Relationship rel3 in RelList)
					{
						gc.backupAgent2.relationships.RelList.Add(rel3);
						gc.backupAgent2.relationships.RelList2[rel3.agent.agentID] = rel3;
						gc.backupAgent2.relationships.RelDic.Add(rel3.agent.UID, rel3);
					}
				}
				else if (this.agent.isPlayer == 3)
				{
					gc.backupAgent3.relationships.RelList.Clear();
					gc.backupAgent3.relationships.RelDic.Clear();
					foreach (Relationship rel4 in RelList)
					{
						gc.backupAgent3.relationships.RelList.Add(rel4);
						gc.backupAgent3.relationships.RelList2[rel4.agent.agentID] = rel4;
						gc.backupAgent3.relationships.RelDic.Add(rel4.agent.UID, rel4);
					}
				}
				else if (this.agent.isPlayer == 4)
				{
					gc.backupAgent4.relationships.RelList.Clear();
					gc.backupAgent4.relationships.RelDic.Clear();
					foreach (Relationship rel5 in RelList)
					{
						gc.backupAgent4.relationships.RelList.Add(rel5);
						gc.backupAgent4.relationships.RelList2[rel5.agent.agentID] = rel5;
						gc.backupAgent4.relationships.RelDic.Add(rel5.agent.UID, rel5);
					}
				}
			}
			else if (this.agent.isPlayer == 0)
			{
				agent.relationships.RelList.Clear();
				agent.relationships.RelDic.Clear();
				foreach (Relationship rel6 in RelList)
				{
					agent.relationships.RelList.Add(rel6);
					agent.relationships.RelList2[rel6.agent.agentID] = rel6;
					agent.relationships.RelDic.Add(rel6.agent.UID, rel6);
				}
			}
			else if (this.agent.playerColor == 1)
			{
				gc.backupAgent1.relationships.RelList.Clear();
				gc.backupAgent1.relationships.RelDic.Clear();
				foreach (Relationship rel7 in RelList)
				{
					gc.backupAgent1.relationships.RelList.Add(rel7);
					gc.backupAgent1.relationships.RelList2[rel7.agent.agentID] = rel7;
					gc.backupAgent1.relationships.RelDic.Add(rel7.agent.UID, rel7);
				}
			}
			else if (this.agent.playerColor == 2)
			{
				gc.backupAgent2.relationships.RelList.Clear();
				gc.backupAgent2.relationships.RelDic.Clear();
				foreach (Relationship rel8 in RelList)
				{
					gc.backupAgent2.relationships.RelList.Add(rel8);
					gc.backupAgent2.relationships.RelList2[rel8.agent.agentID] = rel8;
					gc.backupAgent2.relationships.RelDic.Add(rel8.agent.UID, rel8);
				}
			}
			else if (this.agent.playerColor == 3)
			{
				gc.backupAgent3.relationships.RelList.Clear();
				gc.backupAgent3.relationships.RelDic.Clear();
				foreach (Relationship rel9 in RelList)
				{
					gc.backupAgent3.relationships.RelList.Add(rel9);
					gc.backupAgent3.relationships.RelList2[rel9.agent.agentID] = rel9;
					gc.backupAgent3.relationships.RelDic.Add(rel9.agent.UID, rel9);
				}
			}
			else if (this.agent.playerColor == 4)
			{
				gc.backupAgent4.relationships.RelList.Clear();
				gc.backupAgent4.relationships.RelDic.Clear();
				foreach (Relationship rel10 in RelList)
				{
					gc.backupAgent4.relationships.RelList.Add(rel10);
					gc.backupAgent4.relationships.RelList2[rel10.agent.agentID] = rel10;
					gc.backupAgent4.relationships.RelDic.Add(rel10.agent.UID, rel10);
				}
			}
		}
		// RelList2 is not cleared. Each slot is overwritten as the adopted entries arrive, and
		// slots for agents that otherAgent has no entry for keep their old contents.
		RelList.Clear();
		RelDic.Clear();
		bool flag = false;
		// Decided by the GameObject name. On an object whose name contains Backup, the adopted
		// entries keep otherAgent as their holder; on any other object they are re-pointed to this
		// agent. The objects are shared with otherAgent's list, so the re-pointing is visible
		// there too.
		if (base.name.Contains("Backup"))
		{
			flag = true;
		}
		foreach (Relationship rel11 in otherAgent.relationships.RelList)
		{
			if (flag)
			{
				rel11.thisAgent = otherAgent;
			}
			else
			{
				rel11.thisAgent = this.agent;
			}
			RelList.Add(rel11);
			RelList2[rel11.agent.agentID] = rel11;
			RelDic.Add(rel11.agent.UID, rel11);
			// The adopted entry stays unless this agent is a player and the entry concerns someone
			// else who is a player or has an employer. Those entries are swapped for the ones
			// saved above. Example: a player taking over an NPC keeps the NPC's view of a
			// shopkeeper but restores its own view of player 2.
			if (this.agent.isPlayer <= 0 || this.agent == rel11.agent || (rel11.agent.isPlayer == 0 && rel11.agent.employer == null))
			{
				continue;
			}
			RelList.Remove(rel11);
			RelDic.Remove(rel11.agent.UID);
			if (!gc.multiplayerMode)
			{
				if (this.agent.isPlayer == 0)
				{
					// The saved RelDic must hold an entry for that UID, or the indexer throws
					// KeyNotFoundException.
					RelList.Add(agent.relationships.RelDic[rel11.agent.UID]);
					RelList2[rel11.agent.agentID] = agent.relationships.RelDic[rel11.agent.UID];
					RelDic.Add(rel11.agent.UID, agent.relationships.RelDic[rel11.agent.UID]);
				}
				else if (this.agent.isPlayer == 1)
				{
					RelList.Add(gc.backupAgent1.relationships.RelDic[rel11.agent.UID]);
					RelList2[rel11.agent.agentID] = gc.backupAgent1.relationships.RelDic[rel11.agent.UID];
					RelDic.Add(rel11.agent.UID, gc.backupAgent1.relationships.RelDic[rel11.agent.UID]);
				}
				else if (this.agent.isPlayer == 2)
				{
					RelList.Add(gc.backupAgent2.relationships.RelDic[rel11.agent.UID]);
					RelList2[rel11.agent.agentID] = gc.backupAgent2.relationships.RelDic[rel11.agent.UID];
					RelDic.Add(rel11.agent.UID, gc.backupAgent2.relationships.RelDic[rel11.agent.UID]);
				}
				else if (this.agent.isPlayer == 3)
				{
					RelList.Add(gc.backupAgent3.relationships.RelDic[rel11.agent.UID]);
					RelList2[rel11.agent.agentID] = gc.backupAgent3.relationships.RelDic[rel11.agent.UID];
					RelDic.Add(rel11.agent.UID, gc.backupAgent3.relationships.RelDic[rel11.agent.UID]);
				}
				else if (this.agent.isPlayer == 4)
				{
					RelList.Add(gc.backupAgent4.relationships.RelDic[rel11.agent.UID]);
					RelList2[rel11.agent.agentID] = gc.backupAgent4.relationships.RelDic[rel11.agent.UID];
					RelDic.Add(rel11.agent.UID, gc.backupAgent4.relationships.RelDic[rel11.agent.UID]);
				}
			}
			else if (this.agent.isPlayer == 0)
			{
				RelList.Add(agent.relationships.RelDic[rel11.agent.UID]);
				RelList2[rel11.agent.agentID] = agent.relationships.RelDic[rel11.agent.UID];
				RelDic.Add(rel11.agent.UID, agent.relationships.RelDic[rel11.agent.UID]);
			}
			else if (this.agent.playerColor == 1)
			{
				RelList.Add(gc.backupAgent1.relationships.RelDic[rel11.agent.UID]);
				RelList2[rel11.agent.agentID] = gc.backupAgent1.relationships.RelDic[rel11.agent.UID];
				RelDic.Add(rel11.agent.UID, gc.backupAgent1.relationships.RelDic[rel11.agent.UID]);
			}
			else if (this.agent.playerColor == 2)
			{
				RelList.Add(gc.backupAgent2.relationships.RelDic[rel11.agent.UID]);
				RelList2[rel11.agent.agentID] = gc.backupAgent2.relationships.RelDic[rel11.agent.UID];
				RelDic.Add(rel11.agent.UID, gc.backupAgent2.relationships.RelDic[rel11.agent.UID]);
			}
			else if (this.agent.playerColor == 3)
			{
				RelList.Add(gc.backupAgent3.relationships.RelDic[rel11.agent.UID]);
				RelList2[rel11.agent.agentID] = gc.backupAgent3.relationships.RelDic[rel11.agent.UID];
				RelDic.Add(rel11.agent.UID, gc.backupAgent3.relationships.RelDic[rel11.agent.UID]);
			}
			else if (this.agent.playerColor == 4)
			{
				RelList.Add(gc.backupAgent4.relationships.RelDic[rel11.agent.UID]);
				RelList2[rel11.agent.agentID] = gc.backupAgent4.relationships.RelDic[rel11.agent.UID];
				RelDic.Add(rel11.agent.UID, gc.backupAgent4.relationships.RelDic[rel11.agent.UID]);
			}
		}
		// Second pass. For each agent it decides whether that agent's view of this one should now
		// equal its view of otherAgent. A player gets this from everyone except its own followers
		// and other players. A non-player gets it only from unemployed non-players. Players and
		// employed agents instead become mutually hateful with it at hate 5, unless this agent is
		// one of the backups or that agent has finished the level.
		foreach (Agent item in gc.agentListWithBackups)
		{
			bool flag2 = true;
			if (this.agent.isPlayer > 0)
			{
				if (item.employer == this.agent || item.isPlayer > 0)
				{
					flag2 = false;
				}
				else
				{
					flag2 = true;
				}
			}
			else if (item.isPlayer == 0 && !item.hasEmployer)
			{
				flag2 = true;
			}
			else
			{
				flag2 = false;
				if (this.agent != gc.backupAgent1 && this.agent != gc.backupAgent2 && this.agent != gc.backupAgent3 && this.agent != gc.backupAgent4 && this.agent != agent && !item.finishedLevel && !item.finishedLevelImmediate)
				{
					this.agent.relationships.SetRel(item, "Hateful");
					this.agent.relationships.AddRelHate(item, 5);
					item.relationships.SetRel(this.agent, "Hateful");
					item.relationships.AddRelHate(this.agent, 5);
				}
			}
			if (item == this.agent || item == otherAgent)
			{
				continue;
			}
			// Backups, otherAgent's own backup and quest rescue targets keep their view untouched.
			if (flag2 && item != gc.backupAgent1 && item != gc.backupAgent2 && item != gc.backupAgent3 && item != gc.backupAgent4 && item != agent && item.rescueForQuest == null)
			{
				// Both lookups use the RelDic indexer, so the agent must already hold entries
				// toward this agent and toward otherAgent.
				Relationship oldRel = item.relationships.RelDic[this.agent.UID];
				Relationship relationship3 = item.relationships.RelDic[otherAgent.UID];
				// After the type changes, the agent's hate, aligned and loyal lists are brought in
				// line with the new code. This agent is added where the code matches and it is
				// missing, and removed where the code no longer matches. Aligned and loyal changes
				// also add or remove it in alignedLoyalList.
				item.objectMult.SetRel(this.agent, relationship3.relType);
				oldRel.relType = relationship3.relType;
				oldRel.relTypeCode = relationship3.relTypeCode;
				if (oldRel.relTypeCode == relStatus.Hostile)
				{
					if (!item.relationships.hateList.Contains(this.agent))
					{
						item.relationships.hateList.Add(this.agent);
					}
				}
				else if (item.relationships.hateList.Contains(this.agent))
				{
					item.relationships.hateList.Remove(this.agent);
				}
				if (oldRel.relTypeCode == relStatus.Aligned)
				{
					if (!item.relationships.alignedList.Contains(this.agent))
					{
						item.relationships.alignedList.Add(this.agent);
						item.relationships.alignedLoyalList.Add(this.agent);
					}
				}
				else if (item.relationships.alignedList.Contains(this.agent))
				{
					item.relationships.alignedList.Remove(this.agent);
					item.relationships.alignedLoyalList.Remove(this.agent);
				}
				if (oldRel.relTypeCode == relStatus.Loyal)
				{
					if (!item.relationships.loyalList.Contains(this.agent))
					{
						item.relationships.loyalList.Add(this.agent);
						item.relationships.alignedLoyalList.Add(this.agent);
					}
				}
				else if (item.relationships.loyalList.Contains(this.agent))
				{
					item.relationships.loyalList.Remove(this.agent);
					item.relationships.alignedLoyalList.Remove(this.agent);
				}
				// The rest of the pair state is copied field by field: initial type, rage backups,
				// hate, strikes, last sighting, sight caches, hit and damage counts, and the
				// said-or-done flags all match otherAgent's entry afterward.
				oldRel.initialRelType = relationship3.initialRelType;
				oldRel.initialRelTypeCode = relationship3.initialRelTypeCode;
				oldRel.relBeforeRage = relationship3.relBeforeRage;
				oldRel.relBeforeRageCode = relationship3.relBeforeRageCode;
				oldRel.relHate = relationship3.relHate;
				oldRel.relHateBeforeRage = relationship3.relHateBeforeRage;
				oldRel.relBeforeRageOtherAgent = relationship3.relBeforeRageOtherAgent;
				oldRel.relBeforeRageOtherAgentCode = relationship3.relBeforeRageOtherAgentCode;
				oldRel.relStrikes = relationship3.relStrikes;
				oldRel.lastSawPosition = relationship3.lastSawPosition;
				oldRel.lastSawAngle = relationship3.lastSawAngle;
				oldRel.annoyedCountdown = relationship3.annoyedCountdown;
				oldRel.distance = relationship3.distance;
				oldRel.hasLOS = relationship3.hasLOS;
				oldRel.hasLOS360 = relationship3.hasLOS360;
				oldRel.checkedLOS = relationship3.checkedLOS;
				oldRel.checkedLOS360 = relationship3.checkedLOS360;
				oldRel.didLOS360Check = relationship3.didLOS360Check;
				oldRel.LOS360CheckResult = relationship3.LOS360CheckResult;
				oldRel.didDeadBodySearch = relationship3.didDeadBodySearch;
				oldRel.sawProjectileWeapon = relationship3.sawProjectileWeapon;
				oldRel.saidStrike1 = relationship3.saidStrike1;
				oldRel.saidStrike2 = relationship3.saidStrike2;
				oldRel.didAnger = relationship3.didAnger;
				oldRel.didHostile = relationship3.didHostile;
				oldRel.sawUnderBox = relationship3.sawUnderBox;
				oldRel.sawBecomeHidden = relationship3.sawBecomeHidden;
				oldRel.secretHate = relationship3.secretHate;
				oldRel.hitNumberOfTimes = relationship3.hitNumberOfTimes;
				oldRel.hitNumberOfTimesInCombat = relationship3.hitNumberOfTimesInCombat;
				oldRel.damageDone = relationship3.damageDone;
				oldRel.canBeSetBack = relationship3.canBeSetBack;
				oldRel.toldJoke = relationship3.toldJoke;
			}
		}
	}

	/// <summary>
	/// Reverses CopyRelationships. RelList and RelDic are reloaded from the backup agent, chosen
	/// the same way as when saving. Then each other non-player, non-follower agent's view of this
	/// one is copied from its view of that backup. Entries are shared references, not copies.
	/// </summary>
	public void RestoreBackupRelationships(Agent otherAgent)
	{
		Agent agent = null;
		if (otherAgent != null)
		{
			agent = otherAgent.myBackupAgent;
		}
		// As in CopyRelationships, RelList2 slots are overwritten one by one rather than cleared.
		RelList.Clear();
		RelDic.Clear();
		// Single-player picks the backup by isPlayer; multiplayer picks it by playerColor.
		if (!gc.multiplayerMode)
		{
			if (this.agent.isPlayer == 0)
			{
				foreach (Relationship rel in agent.relationships.RelList)
				{
					RelList.Add(rel);
					RelList2[rel.agent.agentID] = rel;
					RelDic.Add(rel.agent.UID, rel);
				}
			}
			else if (this.agent.isPlayer == 1)
			{
				foreach (Relationship rel2 in gc.backupAgent1.relationships.RelList)
				{
					RelList.Add(rel2);
					RelList2[rel2.agent.agentID] = rel2;
					RelDic.Add(rel2.agent.UID, rel2);
				}
			}
			else if (this.agent.isPlayer == 2)
			{
				foreach (Relationship rel3 in gc.backupAgent2.relationships.RelList)
				{
					RelList.Add(rel3);
					RelList2[rel3.agent.agentID] = rel3;
					RelDic.Add(rel3.agent.UID, rel3);
				}
			}
			else if (this.agent.isPlayer == 3)
			{
				foreach (Relationship rel4 in gc.backupAgent3.relationships.RelList)
				{
					RelList.Add(rel4);
					RelList2[rel4.agent.agentID] = rel4;
					RelDic.Add(rel4.agent.UID, rel4);
				}
			}
			else if (this.agent.isPlayer == 4)
			{
				foreach (Relationship rel5 in gc.backupAgent4.relationships.RelList)
				{
					RelList.Add(rel5);
					RelList2[rel5.agent.agentID] = rel5;
					RelDic.Add(rel5.agent.UID, rel5);
				}
			}
		}
		else if (this.agent.isPlayer == 0)
		{
			foreach (Relationship rel6 in agent.relationships.RelList)
			{
				RelList.Add(rel6);
				RelList2[rel6.agent.agentID] = rel6;
				RelDic.Add(rel6.agent.UID, rel6);
			}
		}
		else if (this.agent.playerColor == 1)
		{
			foreach (Relationship rel7 in gc.backupAgent1.relationships.RelList)
			{
				RelList.Add(rel7);
				RelList2[rel7.agent.agentID] = rel7;
				RelDic.Add(rel7.agent.UID, rel7);
			}
		}
		else if (this.agent.playerColor == 2)
		{
			foreach (Relationship rel8 in gc.backupAgent2.relationships.RelList)
			{
				RelList.Add(rel8);
				RelList2[rel8.agent.agentID] = rel8;
				RelDic.Add(rel8.agent.UID, rel8);
			}
		}
		else if (this.agent.playerColor == 3)
		{
			foreach (Relationship rel9 in gc.backupAgent3.relationships.RelList)
			{
				RelList.Add(rel9);
				RelList2[rel9.agent.agentID] = rel9;
				RelDic.Add(rel9.agent.UID, rel9);
			}
		}
		else if (this.agent.playerColor == 4)
		{
			foreach (Relationship rel10 in gc.backupAgent4.relationships.RelList)
			{
				RelList.Add(rel10);
				RelList2[rel10.agent.agentID] = rel10;
				RelDic.Add(rel10.agent.UID, rel10);
			}
		}
		foreach (Agent item in gc.agentListWithBackups)
		{
			// Skipped here: this agent, otherAgent, every backup, this agent's own employees,
			// players and quest rescue targets. Only the agents left have their view replaced.
			if (item == this.agent || item == otherAgent || item == gc.backupAgent1 || item == gc.backupAgent2 || item == gc.backupAgent3 || item == gc.backupAgent4 || item == agent || !(item.employer != this.agent) || item.isPlayer != 0 || item.rescueForQuest != null)
			{
				continue;
			}
			Relationship relationship = item.relationships.RelDic[this.agent.UID];
			Relationship relationship2;
			// In single-player, isPlayer 0 reads the local backup, 1 reads backupAgent1, and any
			// other value reads backupAgent2. Multiplayer selects by playerColor, with any colour
			// other than 0 to 3 reading backupAgent4.
			if (!gc.multiplayerMode)
			{
				if (this.agent.isPlayer == 0)
				{
					relationship2 = item.relationships.RelDic[agent.UID];
				}
				else if (this.agent.isPlayer == 1)
				{
					relationship2 = item.relationships.RelDic[gc.backupAgent1.UID];
				}
				else
				{
					relationship2 = item.relationships.RelDic[gc.backupAgent2.UID];
				}
			}
			else if (this.agent.playerColor == 0)
			{
				relationship2 = item.relationships.RelDic[agent.UID];
			}
			else if (this.agent.playerColor == 1)
			{
				relationship2 = item.relationships.RelDic[gc.backupAgent1.UID];
			}
			else if (this.agent.playerColor == 2)
			{
				relationship2 = item.relationships.RelDic[gc.backupAgent2.UID];
			}
			else if (this.agent.playerColor == 3)
			{
				relationship2 = item.relationships.RelDic[gc.backupAgent3.UID];
			}
			else
			{
				relationship2 = item.relationships.RelDic[gc.backupAgent4.UID];
			}
			// The same list upkeep and field copy as in CopyRelationships, with the backup's entry
			// as the source.
			item.objectMult.SetRel(this.agent, relationship2.relType);
			relationship.relType = relationship2.relType;
			relationship.relTypeCode = relationship2.relTypeCode;
			if (relationship.relTypeCode == relStatus.Hostile)
			{
				if (!item.relationships.hateList.Contains(this.agent))
				{
					item.relationships.hateList.Add(this.agent);
				}
			}
			else if (item.relationships.hateList.Contains(this.agent))
			{
				item.relationships.hateList.Remove(this.agent);
			}
			if (relationship.relTypeCode == relStatus.Aligned)
			{
				if (!item.relationships.alignedList.Contains(this.agent))
				{
					item.relationships.alignedList.Add(this.agent);
					item.relationships.alignedLoyalList.Add(this.agent);
				}
			}
			else if (item.relationships.alignedList.Contains(this.agent))
			{
				item.relationships.alignedList.Remove(this.agent);
				item.relationships.alignedLoyalList.Remove(this.agent);
			}
			if (relationship.relTypeCode == relStatus.Loyal)
			{
				if (!item.relationships.loyalList.Contains(this.agent))
				{
					item.relationships.loyalList.Add(this.agent);
					item.relationships.alignedLoyalList.Add(this.agent);
				}
			}
			else if (item.relationships.loyalList.Contains(this.agent))
			{
				item.relationships.loyalList.Remove(this.agent);
				item.relationships.alignedLoyalList.Remove(this.agent);
			}
			relationship.initialRelType = relationship2.initialRelType;
			relationship.initialRelTypeCode = relationship2.initialRelTypeCode;
			relationship.relBeforeRage = relationship2.relBeforeRage;
			relationship.relBeforeRageCode = relationship2.relBeforeRageCode;
			relationship.relHate = relationship2.relHate;
			relationship.relHateBeforeRage = relationship2.relHateBeforeRage;
			relationship.relBeforeRageOtherAgent = relationship2.relBeforeRageOtherAgent;
			relationship.relBeforeRageOtherAgentCode = relationship2.relBeforeRageOtherAgentCode;
			relationship.relStrikes = relationship2.relStrikes;
			relationship.lastSawPosition = relationship2.lastSawPosition;
			relationship.lastSawAngle = relationship2.lastSawAngle;
			relationship.annoyedCountdown = relationship2.annoyedCountdown;
			relationship.distance = relationship2.distance;
			relationship.hasLOS = relationship2.hasLOS;
			relationship.hasLOS360 = relationship2.hasLOS360;
			relationship.checkedLOS = relationship2.checkedLOS;
			relationship.checkedLOS360 = relationship2.checkedLOS360;
			relationship.didLOS360Check = relationship2.didLOS360Check;
			relationship.LOS360CheckResult = relationship2.LOS360CheckResult;
			relationship.didDeadBodySearch = relationship2.didDeadBodySearch;
			relationship.sawProjectileWeapon = relationship2.sawProjectileWeapon;
			relationship.saidStrike1 = relationship2.saidStrike1;
			relationship.saidStrike2 = relationship2.saidStrike2;
			relationship.didAnger = relationship2.didAnger;
			relationship.didHostile = relationship2.didHostile;
			relationship.sawUnderBox = relationship2.sawUnderBox;
			relationship.sawBecomeHidden = relationship2.sawBecomeHidden;
			relationship.secretHate = relationship2.secretHate;
			relationship.hitNumberOfTimes = relationship2.hitNumberOfTimes;
			relationship.hitNumberOfTimesInCombat = relationship2.hitNumberOfTimesInCombat;
			relationship.damageDone = relationship2.damageDone;
			relationship.canBeSetBack = relationship2.canBeSetBack;
			relationship.toldJoke = relationship2.toldJoke;
		}
	}

	/// <summary>
	/// Makes this agent take over otherAgent's place in the level: ownership, starting chunk,
	/// sector and position, default goal, patrol data, interest lists, guilt flags and health, then
	/// its looks through CopyLooks. Several values are written through their Network-prefixed
	/// members rather than the plain fields.
	/// </summary>
	public void CopyImportantStats(Agent otherAgent)
	{
		agent.ownerID = otherAgent.ownerID;
		agent.prisonEscape = otherAgent.prisonEscape;
		agent.NetworkstartingChunk = otherAgent.startingChunk;
		agent.startingChunkReal = otherAgent.startingChunkReal;
		agent.hasStartingChunkReal = otherAgent.hasStartingChunkReal;
		agent.NetworkstartingChunkRealDescription = otherAgent.startingChunkRealDescription;
		agent.NetworkstartingSector = otherAgent.startingSector;
		agent.NetworkstartingPosition = otherAgent.startingPosition;
		agent.startingAngle = otherAgent.startingAngle;
		agent.spawnedInChunk = otherAgent.spawnedInChunk;
		agent.defaultGoal = otherAgent.defaultGoal;
		agent.defaultGoalCode = otherAgent.defaultGoalCode;
		agent.patrolNum = otherAgent.patrolNum;
		agent.totalPatrolPoints = otherAgent.totalPatrolPoints;
		// The interest lists are assigned, not copied, so both agents share the same List objects
		// and each sees the other's changes.
		agent.interests = otherAgent.interests;
		agent.patrolPointInterests = otherAgent.patrolPointInterests;
		agent.curPatrolPoint = otherAgent.curPatrolPoint;
		agent.startingDir = otherAgent.startingDir;
		agent.sitAndListenToJoke = otherAgent.sitAndListenToJoke;
		agent.objectMult.NetworkmustBeGuilty = otherAgent.objectMult.mustBeGuilty;
		agent.objectMult.NetworkmustBeInnocent = otherAgent.objectMult.mustBeInnocent;
		agent.objectMult.Networkrioter = otherAgent.objectMult.rioter;
		CopyLooks(otherAgent);
		agent.agentHitboxScript.hasSetup = true;
		// Health is copied last. For a local player the health bar is then told to start changing
		// so the display catches up.
		agent.health = otherAgent.health;
		if (agent.isPlayer > 0 && agent.localPlayer)
		{
			agent.healthBar.StartChange();
		}
	}

	/// <summary>
	/// Copies appearance: colour names and colours, hair and facial-hair types, head-piece rules,
	/// default head armour, the active state of both facial-hair objects, and the original name.
	/// The three refresh calls come after every field is written, so they work from the copied
	/// values.
	/// </summary>
	public void CopyLooks(Agent otherAgent)
	{
		agent.agentHitboxScript.skinColorName = otherAgent.agentHitboxScript.skinColorName;
		agent.agentHitboxScript.hairColorName = otherAgent.agentHitboxScript.hairColorName;
		agent.agentHitboxScript.facialHairColorName = otherAgent.agentHitboxScript.facialHairColorName;
		agent.agentHitboxScript.skinColor = otherAgent.agentHitboxScript.skinColor;
		agent.agentHitboxScript.hairColor = otherAgent.agentHitboxScript.hairColor;
		agent.agentHitboxScript.facialHairColor = otherAgent.agentHitboxScript.facialHairColor;
		agent.agentHitboxScript.bodyColor = otherAgent.agentHitboxScript.bodyColor;
		agent.agentHitboxScript.legsColor = otherAgent.agentHitboxScript.legsColor;
		agent.agentHitboxScript.hairType = otherAgent.agentHitboxScript.hairType;
		agent.agentHitboxScript.facialHairType = otherAgent.agentHitboxScript.facialHairType;
		agent.agentHitboxScript.headPieceType = otherAgent.agentHitboxScript.headPieceType;
		agent.agentHitboxScript.canHaveFacialHair = otherAgent.agentHitboxScript.canHaveFacialHair;
		agent.agentHitboxScript.cantShowHairUnderHeadPiece = otherAgent.agentHitboxScript.cantShowHairUnderHeadPiece;
		agent.inventory.defaultArmorHead = otherAgent.inventory.defaultArmorHead;
		agent.agentHitboxScript.facialHair.gameObject.SetActive(otherAgent.agentHitboxScript.facialHair.gameObject.activeSelf);
		agent.agentHitboxScript.facialHairWB.gameObject.SetActive(otherAgent.agentHitboxScript.facialHairWB.gameObject.activeSelf);
		agent.agentOriginalName = otherAgent.agentOriginalName;
		agent.agentHitboxScript.SetupBodyStrings();
		agent.agentHitboxScript.MustRefresh();
		agent.agentHitboxScript.UpdateAnim();
		agent.melee.realArm2.enabled = true;
	}

	/// <summary>
	/// Copies otherAgent's special inventory slot by slot when both agents have one.
	/// CreateInventory runs first if this agent's inventory was never built, so InvItemList has
	/// slots to write into. The copy runs to otherAgent's count, so this list must be at least as
	/// long. The items themselves are shared references.
	/// </summary>
	public void CopySpecialInvDatabase(Agent otherAgent)
	{
		if (agent.specialInvDatabase != null && otherAgent.specialInvDatabase != null)
		{
			if (!agent.specialInvDatabase.createdInventory)
			{
				agent.specialInvDatabase.CreateInventory();
			}
			for (int i = 0; i < otherAgent.specialInvDatabase.InvItemList.Count; i++)
			{
				agent.specialInvDatabase.InvItemList[i] = otherAgent.specialInvDatabase.InvItemList[i];
			}
			agent.specialInvDatabase.filledSpecialInv = true;
		}
	}

	/// <summary>
	/// Convenience form for a change not marked as coming from the server, so it takes effect only
	/// on the server player.
	/// </summary>
	public void SetRel(Agent otherAgent, string newRel)
	{
		SetRel(otherAgent, newRel, false);
	}

	/// <summary>
	/// Changes this agent's relation toward otherAgent. Besides setting the type, it records a
	/// one-time Hostiled stat, may record an Angered stat, marks walls dirty and drops secret hate
	/// on a new Hateful, and cancels a job that hatred of a player voids. The comparisons use the
	/// old relType, so they must run before SetRelType.
	/// </summary>
	public void SetRel(Agent otherAgent, string newRel, bool cameFromServer)
	{
		// Clients ignore the call unless the caller says the change came from the server.
		if (!(gc.serverPlayer || cameFromServer))
		{
			return;
		}
		foreach (Relationship rel in RelList)
		{
			if (!(rel.agent == otherAgent))
			{
				continue;
			}
			// Two zombies (zombified or named Zombie) cannot become Hateful toward each other; the
			// whole call returns.
			if (newRel == "Hateful" && (agent.zombified || agent.agentName == "Zombie") && (otherAgent.zombified || otherAgent.agentName == "Zombie"))
			{
				return;
			}
			agent.objectMult.SetRel(otherAgent, newRel);
			// Counts Hostiled once per pair, only when a living agent newly turns Hateful toward a
			// player after loading. didHostile prevents a repeat.
			if (otherAgent.isPlayer > 0 && newRel == "Hateful" && rel.relType != newRel && gc.loadComplete && !rel.didHostile && !agent.dead)
			{
				gc.stats.AddToStat(otherAgent, "Hostiled", 1);
				rel.didHostile = true;
			}
			// Angered counts when a player draws Hateful or Annoyed, either as a change or when
			// the initial type already was that value. AddToAngerStat still limits it to once per
			// pair.
			if (otherAgent.isPlayer > 0 && (newRel == "Hateful" || newRel == "Annoyed") && (rel.relType != newRel || rel.initialRelType == newRel) && gc.loadComplete && !rel.didAnger && !agent.enraged)
			{
				AddToAngerStat(otherAgent, rel);
			}
			// Only a switch into Hateful marks the walls dirty and reveals any secret hate.
			if (newRel == "Hateful" && rel.relType != newRel)
			{
				gc.tileInfo.DirtyWalls();
				rel.secretHate = false;
			}
			rel.SetRelType(newRel);
			CancelJob(otherAgent, newRel);
		}
	}

	/// <summary>
	/// Sets both the current and initial type, without the server gate, stats or job checks.
	/// LeaveParty later reverts to the initial type, so relations set this way survive a party.
	/// </summary>
	public void SetRelInitial(Agent otherAgent, string newRel)
	{
		foreach (Relationship rel in RelList)
		{
			if (rel.agent == otherAgent)
			{
				agent.objectMult.SetRel(otherAgent, newRel);
				rel.SetRelType(newRel);
				rel.SetInitialRelType(newRel);
			}
		}
	}

	/// <summary>
	/// Only flags the entry. LastSaw turns the flag into open hate the next time the agent sees
	/// otherAgent while the entry is Neutral, Annoyed, Friendly or Loyal.
	/// </summary>
	public void SetSecretHate(Agent otherAgent)
	{
		foreach (Relationship rel in RelList)
		{
			if (rel.agent == otherAgent)
			{
				rel.secretHate = true;
			}
		}
	}

	/// <summary>
	/// Runs once per pair (didAnger) and only for a living agent and a local player. It counts
	/// Angered, and if this NPC's chunk has a final quest with a type, it marks that quest as
	/// angered for the player's isPlayer slot. Knocked-out agents don't mark the quest.
	/// </summary>
	public void AddToAngerStat(Agent otherAgent, Relationship rel)
	{
		if (!agent.dead && !rel.didAnger && otherAgent.localPlayer)
		{
			rel.didAnger = true;
			gc.stats.AddToStat(otherAgent, "Angered", 1);
			if (agent.startingChunkReal != null && agent.startingChunkReal.finalQuest != null && agent.isPlayer == 0 && otherAgent.isPlayer != 0 && !agent.knockedOut && agent.startingChunkReal.finalQuest.questType != string.Empty)
			{
				agent.startingChunkReal.finalQuest.angeredOnQuest[otherAgent.isPlayer] = true;
			}
		}
	}

	/// <summary>
	/// Server-only. Sets the current and initial type toward every other agent, cancels jobs as
	/// SetRel would, and mirrors the change into objectMult. A dead agent changes nothing.
	/// </summary>
	public void SetAllRel(string newRel)
	{
		if (!gc.serverPlayer)
		{
			return;
		}
		foreach (Relationship rel in RelList)
		{
			if (!(rel.agent == agent) && !agent.dead)
			{
				rel.SetRelType(newRel);
				rel.SetInitialRelType(newRel);
				CancelJob(rel.agent, newRel);
				agent.objectMult.SetRel(rel.agent, newRel);
			}
		}
	}

	/// <summary>
	/// The other direction: every related agent's entry toward this agent gets the type, and that
	/// agent's own job is cancelled.
	/// </summary>
	public void SetAllRel2(string newRel)
	{
		if (!gc.serverPlayer)
		{
			return;
		}
		foreach (Relationship rel in RelList)
		{
			if (!(rel.agent == agent) && !agent.dead)
			{
				foreach (Relationship rel2 in rel.agent.relationships.RelList)
				{
					if (rel2.agent == agent)
					{
						rel.agent.objectMult.SetRel(agent, newRel);
						rel2.SetRelType(newRel);
						rel2.SetInitialRelType(newRel);
						rel.agent.relationships.CancelJob(agent, newRel);
					}
				}
			}
		}
	}

	/// <summary>
	/// Before loading it searches RelList and returns null for an agent without an entry. After
	/// loading it indexes RelList2 by agentID: it returns null for itself or a null agent, and the
	/// placeholder's type for an agent never set up. If the index throws, it logs and falls back to
	/// the search.
	/// </summary>
	public string GetRel(Agent otherAgent)
	{
		if (!gc.loadComplete)
		{
			for (int i = 0; i < RelList.Count; i++)
			{
				if (RelList[i].agent == otherAgent)
				{
					return RelList[i].relType;
				}
			}
		}
		else if (otherAgent != null)
		{
			if (agent.UID != otherAgent.UID)
			{
				try
				{
					return RelList2[otherAgent.agentID].relType;
				}
				catch
				{
					Debug.LogError("GetRel Error: " + agent + " - " + otherAgent);
					for (int j = 0; j < RelList.Count; j++)
					{
						if (RelList[j].agent == otherAgent)
						{
							return RelList[j].relType;
						}
					}
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Same lookup as GetRel but returns the code, or Neutral when nothing is found. After loading,
	/// a null otherAgent throws inside the try and ends in the logged fallback search.
	/// </summary>
	public relStatus GetRelCode(Agent otherAgent)
	{
		if (!gc.loadComplete)
		{
			for (int i = 0; i < RelList.Count; i++)
			{
				if (RelList[i].agent == otherAgent)
				{
					return RelList[i].relTypeCode;
				}
			}
		}
		else
		{
			try
			{
				if (agent.UID != otherAgent.UID)
				{
					return RelList2[otherAgent.agentID].relTypeCode;
				}
			}
			catch
			{
				Debug.LogError("GetRelCode Error: " + agent + " - " + otherAgent);
				for (int j = 0; j < RelList.Count; j++)
				{
					if (RelList[j].agent == otherAgent)
					{
						return RelList[j].relTypeCode;
					}
				}
			}
		}
		return relStatus.Neutral;
	}

	/// <summary>
	/// Indexes RelList2 regardless of load state. An out-of-range ID or a null agent is logged and
	/// answered by a RelList search, which returns null when it finds nothing.
	/// </summary>
	public Relationship GetRelationship(Agent otherAgent)
	{
		try
		{
			return RelList2[otherAgent.agentID];
		}
		catch
		{
			Debug.LogError("GetRelationship Error: " + agent + " - " + otherAgent);
			for (int i = 0; i < RelList.Count; i++)
			{
				if (RelList[i].agent == otherAgent)
				{
					return RelList[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Sets hate toward otherAgent and re-derives the type, except while this agent is dead or in
	/// HomeBase. Once hate is 5 or more it can only be raised: with hate 5, a call with 0 is
	/// ignored (5 &lt; 5 and 0 &gt;= 5 are both false), while with hate 3 the same call applies.
	/// </summary>
	public void SetRelHate(Agent otherAgent, int newHate)
	{
		if (agent.dead || gc.levelType.Equals("HomeBase"))
		{
			return;
		}
		Relationship relationship = RelList2[otherAgent.agentID];
		if (relationship.relHate < 5f || (float)newHate >= relationship.relHate)
		{
			// The log fires only for a player target whose hate was still 0.
			if (otherAgent.isPlayer != 0 && gc.loadComplete && relationship.relHate == 0f)
			{
				Debug.Log("SETRELHATE: " + agent + " - " + otherAgent);
			}
			relationship.relHate = newHate;
			DetermineRel(otherAgent, relationship);
		}
	}

	/// <summary>
	/// Adds hate toward otherAgent and re-derives the type, except when dead, in Tutorial or in
	/// HomeBase. If either side is Loyal the increment drops to a third by integer division, so 5
	/// becomes 1. A player adds nothing toward someone whose code toward that player isn't Hostile.
	/// </summary>
	public void AddRelHate(Agent otherAgent, int addedHate)
	{
		if (!agent.dead && !gc.levelType.Equals("Tutorial") && !gc.levelType.Equals("HomeBase"))
		{
			Relationship relationship = RelList2[otherAgent.agentID];
			if (otherAgent.isPlayer != 0 && gc.loadComplete && relationship.relHate == 0f)
			{
				Debug.Log("ADDRELHATE: " + agent + " - " + otherAgent);
			}
			int num = addedHate;
			Relationship relationship2 = otherAgent.relationships.RelList2[agent.agentID];
			if (relationship.relTypeCode == relStatus.Loyal || relationship2.relTypeCode == relStatus.Loyal)
			{
				num /= 3;
			}
			if (relationship2.relTypeCode != relStatus.Hostile && agent.isPlayer > 0)
			{
				num = 0;
			}
			relationship.relHate += num;
			DetermineRel(otherAgent, relationship);
		}
	}

	/// <summary>
	/// Writes hate directly, so unlike SetRelHate it can lower a value already at 5 or more. Each
	/// entry is then re-derived. A dead agent skips every entry.
	/// </summary>
	public void SetAllRelHate(int newHate)
	{
		foreach (Relationship rel in RelList)
		{
			if (!(rel.agent == agent) && !agent.dead)
			{
				rel.relHate = newHate;
				DetermineRel(rel.agent, rel);
			}
		}
	}

	/// <summary>
	/// Same as SetAllRelHate, but on every related agent's entry toward this agent, each re-derived
	/// by its holder.
	/// </summary>
	public void SetAllRelHate2(int newHate)
	{
		foreach (Relationship rel in RelList)
		{
			if (!(rel.agent == agent) && !agent.dead)
			{
				foreach (Relationship rel2 in rel.agent.relationships.RelList)
				{
					if (rel2.agent == agent)
					{
						rel2.relHate = newHate;
						rel.agent.relationships.DetermineRel(agent, rel2);
					}
				}
			}
		}
	}

	/// <summary>
	/// Sets the strike count and re-derives the type. A count of zero also clears both said-strike
	/// flags, so the warnings can be spoken again after new strikes. Example: SetStrikes(x, 2) on a
	/// Neutral entry makes DetermineRel switch it to Annoyed.
	/// </summary>
	public void SetStrikes(Agent otherAgent, int newStrikes)
	{
		if (!agent.dead)
		{
			Relationship relationship = RelList2[otherAgent.agentID];
			relationship.relStrikes = newStrikes;
			if (newStrikes == 0)
			{
				relationship.saidStrike1 = false;
				relationship.saidStrike2 = false;
			}
			DetermineRel(otherAgent, relationship);
		}
	}

	/// <summary>
	/// Adds strikes and re-derives the type. Loyal halves them by integer division, so a single
	/// strike against a Loyal entry adds 0. In Tutorial nothing is added once the count is at least
	/// 1. DetermineRel runs even when nothing was added.
	/// </summary>
	public void AddStrikes(Agent otherAgent, int numStrikes)
	{
		if (!agent.dead)
		{
			Relationship relationship = RelList2[otherAgent.agentID];
			int num = numStrikes;
			if (relationship.relTypeCode == relStatus.Loyal)
			{
				num /= 2;
			}
			if (!gc.levelType.Equals("Tutorial") || !((float)relationship.relStrikes >= 1f))
			{
				relationship.relStrikes += num;
			}
			DetermineRel(otherAgent, relationship);
		}
	}

	/// <summary>
	/// A direct index with no fallback; an ID outside RelList2 throws.
	/// </summary>
	public float GetRelHate(Agent otherAgent)
	{
		return RelList2[otherAgent.agentID].relHate;
	}

	public float GetStrikes(Agent otherAgent)
	{
		return RelList2[otherAgent.agentID].relStrikes;
	}

	/// <summary>
	/// True when either agent gives, ends or is the rescue target of a quest.
	/// SetupRelationshipOriginal uses it to exempt quest agents from starting hostility.
	/// </summary>
	public bool QuestInvolvement(Agent otherAgent)
	{
		if (agent.questGiverQuest != null || agent.questEnderQuest != null || agent.rescueForQuest != null || otherAgent.questGiverQuest != null || otherAgent.questEnderQuest != null || otherAgent.rescueForQuest != null)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Applies the starting rules for one ordered pair. Rules run top to bottom and many write both
	/// directions, so a later rule can overwrite an earlier one. Most hostile rules pair
	/// SetRelInitial Hateful with hate 5, so DetermineRel keeps the entry Hateful.
	/// </summary>
	public void SetupRelationshipOriginal(Agent otherAgent)
	{
		if (gc.levelType.Equals("HomeBase"))
		{
			return;
		}
		// Any two players or coloured agents are Aligned both ways, and no other rule applies.
		if ((agent.isPlayer > 0 || agent.playerColor != 0) && (otherAgent.isPlayer > 0 || otherAgent.playerColor != 0))
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
			return;
		}
		// Party rule. It applies when this agent belongs to a party (employed, joining or a
		// player), the other is employed or is another player who isn't its employer, and neither
		// already views the other as Aligned. Their tie then follows the party bond and the method
		// returns early.
		if (agent.employer != null || agent.relationships.joiningParty || agent.isPlayer != 0)
		{
			if (otherAgent.employer != null || (otherAgent.isPlayer != 0 && otherAgent != agent.employer))
			{
				if (agent.relationships.GetRel(otherAgent) != "Aligned" && otherAgent.relationships.GetRel(agent) != "Aligned")
				{
					// Toward a player: mutual Loyal if this agent already rates it Loyal, mutual
					// Submissive if Submissive. Any other value leaves the relation as it is, and
					// the method still returns.
					if (otherAgent.isPlayer != 0)
					{
						if (agent.relationships.GetRel(otherAgent) == "Aligned" || agent.relationships.GetRel(otherAgent) == "Loyal")
						{
							agent.relationships.SetRelHate(otherAgent, 0);
							otherAgent.relationships.SetRelHate(agent, 0);
							agent.relationships.SetRel(otherAgent, "Loyal");
							otherAgent.relationships.SetRel(agent, "Loyal");
						}
						else if (agent.relationships.GetRel(otherAgent) == "Submissive")
						{
							agent.relationships.SetRelHate(otherAgent, 0);
							otherAgent.relationships.SetRelHate(agent, 0);
							agent.relationships.SetRel(otherAgent, "Submissive");
							otherAgent.relationships.SetRel(agent, "Submissive");
						}
						return;
					}
					// Toward an employed agent: copies how that agent stands with its employer.
					// Submissive stays Submissive, and Loyal or Aligned becomes mutual Loyal; then
					// the method returns.
					if (otherAgent.employer != null)
					{
						if (otherAgent.relationships.GetRel(otherAgent.employer) == "Submissive")
						{
							agent.relationships.SetRelHate(otherAgent, 0);
							otherAgent.relationships.SetRelHate(agent, 0);
							agent.relationships.SetRel(otherAgent, "Submissive");
							otherAgent.relationships.SetRel(agent, "Submissive");
						}
						if (otherAgent.relationships.GetRel(otherAgent.employer) == "Loyal")
						{
							agent.relationships.SetRelHate(otherAgent, 0);
							otherAgent.relationships.SetRelHate(agent, 0);
							agent.relationships.SetRel(otherAgent, "Loyal");
							otherAgent.relationships.SetRel(agent, "Loyal");
						}
						if (otherAgent.relationships.GetRel(otherAgent.employer) == "Aligned")
						{
							agent.relationships.SetRelHate(otherAgent, 0);
							otherAgent.relationships.SetRelHate(agent, 0);
							agent.relationships.SetRel(otherAgent, "Loyal");
							otherAgent.relationships.SetRel(agent, "Loyal");
						}
						return;
					}
				}
			}
		}
		// Two strikes make DetermineRel switch a Neutral entry to Annoyed. A Bartender therefore
		// starts annoyed with Gorilla, ShapeShifter, WerewolfB, Unlikeable or Naked agents, unless
		// they are Likeable, transforming, flagged notReadyToEnterLevel, or in a quest.
		if (agent.agentName.Equals("Bartender") && (otherAgent.agentName.Equals("Gorilla") || otherAgent.agentName.Equals("ShapeShifter") || otherAgent.agentName.Equals("WerewolfB") || otherAgent.statusEffects.hasTrait("Unlikeable") || otherAgent.statusEffects.hasTrait("Naked")) && !otherAgent.statusEffects.hasTrait("Likeable") && !otherAgent.transforming && !otherAgent.objectMultExtra.notReadyToEnterLevel && !QuestInvolvement(otherAgent))
		{
			SetStrikes(otherAgent, 2);
		}
		// Cop rules. Other Cops are Aligned both ways. In Lockdown every non-enforcer player
		// becomes mutually Hateful with hate 5. Cop2, CopBot and enforcer Custom agents are
		// allied. An UpperCruster gets one-way Loyal from NPC cops.
		if (agent.agentName.Equals("Cop"))
		{
			if (otherAgent.agentName.Equals("Cop"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (gc.levelFeeling == "Lockdown" && otherAgent.isPlayer != 0 && !otherAgent.enforcer)
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
			else if (otherAgent.agentName.Equals("Cop2"))
			{
				// Cop to Cop2 is Aligned only for an NPC cop that cannot move between levels;
				// otherwise both sides are Friendly.
				if (agent.isPlayer == 0 && !agent.canGoBetweenLevels)
				{
					SetRelInitial(otherAgent, "Aligned");
					otherAgent.relationships.SetRelInitial(agent, "Aligned");
				}
				else
				{
					SetRelInitial(otherAgent, "Friendly");
					otherAgent.relationships.SetRelInitial(agent, "Friendly");
				}
			}
			else if (otherAgent.agentName.Equals("CopBot") && agent.isPlayer == 0)
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.enforcer && otherAgent.agentName.Equals("Custom"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.agentName.Equals("UpperCruster") && agent.isPlayer == 0)
			{
				SetRelInitial(otherAgent, "Loyal");
			}
		}
		if (agent.agentName.Equals("Cop2"))
		{
			if (otherAgent.agentName.Equals("Cop2"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.agentName.Equals("Cop"))
			{
				if (otherAgent.isPlayer == 0 && !otherAgent.canGoBetweenLevels)
				{
					SetRelInitial(otherAgent, "Aligned");
					otherAgent.relationships.SetRelInitial(agent, "Aligned");
				}
				else
				{
					SetRelInitial(otherAgent, "Friendly");
					otherAgent.relationships.SetRelInitial(agent, "Friendly");
				}
			}
			else if (gc.levelFeeling == "Lockdown" && otherAgent.isPlayer != 0 && !otherAgent.enforcer)
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
			else if (otherAgent.agentName.Equals("CopBot"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.enforcer && otherAgent.agentName.Equals("Custom"))
			{
				SetRelInitial(otherAgent, "Friendly");
				otherAgent.relationships.SetRelInitial(agent, "Friendly");
			}
			else if (otherAgent.agentName.Equals("UpperCruster") && agent.isPlayer == 0)
			{
				SetRelInitial(otherAgent, "Loyal");
			}
			else if (otherAgent.agentName.Equals("Mayor"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
		}
		if (agent.agentName.Equals("CopBot"))
		{
			if (otherAgent.agentName.Equals("Cop2"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.agentName.Equals("Cop") && otherAgent.isPlayer == 0 && !otherAgent.canGoBetweenLevels)
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.agentName.Equals("CopBot"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (gc.levelFeeling == "Lockdown" && otherAgent.isPlayer != 0 && !otherAgent.enforcer)
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
			else if (otherAgent.agentName.Equals("UpperCruster") && agent.isPlayer == 0)
			{
				SetRelInitial(otherAgent, "Loyal");
			}
			else if (otherAgent.agentName.Equals("Mayor"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
		}
		if (agent.agentName.Equals("Firefighter") && otherAgent.agentName.Equals("Firefighter"))
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
		}
		// The same two-strike start as the Bartender, applied by Shopkeepers and by owners in a
		// Mall chunk.
		if (agent.agentName.Equals("Shopkeeper") || (agent.startingChunkRealDescription.Equals("Mall") && agent.ownerID != 0))
		{
			if ((otherAgent.agentName.Equals("Gorilla") || otherAgent.agentName.Equals("ShapeShifter") || otherAgent.agentName.Equals("WerewolfB") || otherAgent.statusEffects.hasTrait("Unlikeable") || otherAgent.statusEffects.hasTrait("Naked")) && !otherAgent.statusEffects.hasTrait("Likeable") && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetStrikes(otherAgent, 2);
			}
		}
		if (agent.agentName.Equals("OfficeDrone") && agent.ownerID != 0 && (otherAgent.agentName.Equals("Gorilla") || otherAgent.agentName.Equals("ShapeShifter") || otherAgent.agentName.Equals("WerewolfB") || otherAgent.statusEffects.hasTrait("Unlikeable") || otherAgent.statusEffects.hasTrait("Naked")) && !otherAgent.statusEffects.hasTrait("Likeable") && !otherAgent.transforming && !otherAgent.objectMultExtra.notReadyToEnterLevel && !QuestInvolvement(otherAgent))
		{
			SetStrikes(otherAgent, 2);
		}
		// Clerks apply it only to agents with a different ownerID, and not in a DeportationCenter
		// chunk.
		if (agent.agentName.Equals("Clerk") && agent.ownerID != otherAgent.ownerID && (otherAgent.agentName.Equals("Gorilla") || otherAgent.agentName.Equals("ShapeShifter") || otherAgent.agentName.Equals("WerewolfB") || otherAgent.statusEffects.hasTrait("Unlikeable") || otherAgent.statusEffects.hasTrait("Naked")) && !agent.startingChunkRealDescription.Equals("DeportationCenter") && !otherAgent.statusEffects.hasTrait("Likeable") && !otherAgent.transforming && !otherAgent.objectMultExtra.notReadyToEnterLevel && !QuestInvolvement(otherAgent))
		{
			SetStrikes(otherAgent, 2);
		}
		// Scientist and Gorilla (or holders of the matching hate traits) start mutually Hateful
		// with hate 5, unless transforming or in a quest.
		if (agent.agentName.Equals("Scientist"))
		{
			if ((otherAgent.agentName.Equals("Gorilla") || otherAgent.statusEffects.hasTrait("HatesScientist")) && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		if (agent.agentName.Equals("Gorilla"))
		{
			if (otherAgent.agentName.Equals("Gorilla"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			if ((otherAgent.agentName.Equals("Scientist") || otherAgent.statusEffects.hasTrait("HatesGorilla")) && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		if (agent.agentName.Equals("Vampire") && otherAgent.agentName.Equals("WerewolfB") && !otherAgent.transforming && !QuestInvolvement(otherAgent))
		{
			SetRelInitial(otherAgent, "Hateful");
			otherAgent.relationships.SetRelInitial(agent, "Hateful");
			SetRelHate(otherAgent, 5);
			otherAgent.relationships.SetRelHate(agent, 5);
		}
		if (agent.agentName.Equals("WerewolfB") && otherAgent.agentName.Equals("Vampire") && !otherAgent.transforming && !QuestInvolvement(otherAgent))
		{
			SetRelInitial(otherAgent, "Hateful");
			otherAgent.relationships.SetRelInitial(agent, "Hateful");
			SetRelHate(otherAgent, 5);
			otherAgent.relationships.SetRelHate(agent, 5);
		}
		// Slaves from the same nonzero starting chunk are allied; chunk 0 never matches here.
		if (agent.agentName.Equals("Slave") && otherAgent.agentName.Equals("Slave") && otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0)
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
		}
		// A Slave wearing a SlaveHelmet is Submissive to the Slavemaster of its chunk, who sees it
		// as Aligned. On the server, the master is also recorded once in slaveOwners. Without the
		// helmet no rule applies. The next block is the same rule from the master's side.
		if (agent.agentName.Equals("Slave") && otherAgent.agentName.Equals("Slavemaster") && otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0)
		{
			bool flag = false;
			if (agent.inventory.equippedArmorHead != null && agent.inventory.equippedArmorHead.invItemName.Equals("SlaveHelmet"))
			{
				flag = true;
			}
			if (flag)
			{
				SetRelInitial(otherAgent, "Submissive");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
				if (!agent.slaveOwners.Contains(otherAgent) && gc.serverPlayer)
				{
					agent.slaveOwners.Add(otherAgent);
				}
			}
		}
		if (agent.agentName.Equals("Slavemaster") && otherAgent.agentName.Equals("Slave") && otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0)
		{
			bool flag2 = false;
			if (otherAgent.inventory.equippedArmorHead != null && otherAgent.inventory.equippedArmorHead.invItemName.Equals("SlaveHelmet"))
			{
				flag2 = true;
			}
			if (flag2)
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Submissive");
				if (!otherAgent.slaveOwners.Contains(agent) && gc.serverPlayer)
				{
					otherAgent.slaveOwners.Add(agent);
				}
			}
		}
		// Gangbanger and GangbangerB are each allied within their own name, and each is mutually
		// Hateful with the other name or with holders of the HatesCrepes or HatesBlahds trait.
		if (agent.agentName.Equals("Gangbanger"))
		{
			if (otherAgent.agentName.Equals("Gangbanger"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if ((otherAgent.agentName.Equals("GangbangerB") || otherAgent.statusEffects.hasTrait("HatesCrepes")) && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		if (agent.agentName.Equals("GangbangerB"))
		{
			if (otherAgent.agentName.Equals("GangbangerB"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if ((otherAgent.agentName.Equals("Gangbanger") || otherAgent.statusEffects.hasTrait("HatesBlahds")) && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		if (agent.agentName.Equals("Mafia") && otherAgent.agentName.Equals("Mafia"))
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
		}
		// Bouncers from the same nonzero chunk: an agent with the same nonzero owner gets mutual
		// Aligned. A bouncer with ownerID 99 is one-way Aligned toward any owned agent. Otherwise
		// a non-prisoner is Friendly both ways if the bouncer stands outdoors.
		if (agent.agentName.Equals("Bouncer") && otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0)
		{
			if (otherAgent.ownerID == agent.ownerID && otherAgent.ownerID != 0)
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (agent.ownerID == 99 && otherAgent.ownerID != 0)
			{
				SetRelInitial(otherAgent, "Aligned");
			}
			else if (otherAgent.prisoner == 0 && !gc.tileInfo.IsIndoors(agent.tr.position))
			{
				SetRelInitial(otherAgent, "Friendly");
				otherAgent.relationships.SetRelInitial(agent, "Friendly");
			}
		}
		if (agent.agentName.Equals("Guard"))
		{
			if (otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0 && otherAgent.ownerID == agent.ownerID && otherAgent.ownerID != 0)
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.startingChunk == agent.startingChunk && agent.startingChunk != 0 && agent.ownerID == 99 && otherAgent.ownerID != 0)
			{
				SetRelInitial(otherAgent, "Aligned");
			}
		}
		// Robots and players start mutually Hateful with hate 5.
		if (agent.agentName.Equals("Robot") && otherAgent.isPlayer > 0)
		{
			SetRelInitial(otherAgent, "Hateful");
			otherAgent.relationships.SetRelInitial(agent, "Hateful");
			SetRelHate(otherAgent, 5);
			otherAgent.relationships.SetRelHate(agent, 5);
		}
		// Cannibals are allied with each other and hate players one way at hate 5. In a war zone
		// they also hate any agent that isn't an object agent.
		if (agent.agentName.Equals("Cannibal"))
		{
			if (otherAgent.agentName.Equals("Cannibal"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			else if (otherAgent.isPlayer > 0 || (agent.warZoneAgent && !otherAgent.objectAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				SetRelHate(otherAgent, 5);
			}
		}
		if (agent.agentName.Equals("Soldier"))
		{
			if (otherAgent.agentName.Equals("Soldier"))
			{
				SetRelInitial(otherAgent, "Aligned");
				otherAgent.relationships.SetRelInitial(agent, "Aligned");
			}
			if (otherAgent.agentName.Equals("Cannibal") && !otherAgent.statusEffects.hasTrait("Likeable") && !otherAgent.transforming && !QuestInvolvement(otherAgent))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		// ShapeShifter, Alien or Naked agents and enforcers start mutually Hateful, unless
		// Likeable, transforming or in a quest. The rule needs this agent to be the local player
		// or the enforcer to be uncoloured.
		if ((agent.agentName.Equals("ShapeShifter") || agent.agentName.Equals("Alien") || agent.statusEffects.hasTrait("Naked")) && otherAgent.enforcer && !agent.statusEffects.hasTrait("Likeable") && !agent.transforming && (agent.localPlayer || otherAgent.playerColor == 0) && !QuestInvolvement(otherAgent))
		{
			SetRelInitial(otherAgent, "Hateful");
			otherAgent.relationships.SetRelInitial(agent, "Hateful");
			SetRelHate(otherAgent, 5);
			otherAgent.relationships.SetRelHate(agent, 5);
		}
		// A Hologram is mutually Hateful, at hate 25, with any NPC that is not Aligned, Loyal or
		// Submissive toward at least one player. Hate 25 is well above the threshold of 5.
		if (agent.agentName.Equals("Hologram") && otherAgent.isPlayer == 0)
		{
			bool flag3 = true;
			List<Agent> list = gc.playerAgentList;
			for (int i = 0; i < list.Count; i++)
			{
				Agent key = list[i];
				string rel = otherAgent.relationships.GetRel(key);
				if (rel == "Aligned" || rel == "Loyal" || rel == "Submissive")
				{
					flag3 = false;
				}
			}
			if (flag3)
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 25);
				otherAgent.relationships.SetRelHate(agent, 25);
			}
		}
		// An object agent is allied with agents sharing its object's nonzero owner, unless the
		// object is burning.
		if (agent.agentName.Equals("ObjectAgent") && agent.assignedObjectReal != null && agent.assignedObjectReal.owner == otherAgent.ownerID && otherAgent.ownerID != 0 && !agent.assignedObjectReal.objectMultObject.onFire)
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
		}
		// Co-owners from the same nonzero chunk or sector, neither zombified and not already
		// Hateful, become mutually Aligned. The other co-owner then inherits this agent's stance
		// toward each player it has no opinion of (empty string or Neutral): Aligned is copied as
		// Aligned, and Hateful softens to Annoyed.
		if (agent.ownerID == otherAgent.ownerID && otherAgent.ownerID > 0 && !agent.zombified && !otherAgent.zombified && ((agent.startingChunk == otherAgent.startingChunk && agent.startingChunk != 0) || (agent.startingSector == otherAgent.startingSector && agent.startingSector != 0)) && GetRel(otherAgent) != "Hateful")
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
			List<Agent> list2 = gc.playerAgentList;
			for (int j = 0; j < list2.Count; j++)
			{
				Agent agent2 = list2[j];
				string rel2 = otherAgent.relationships.GetRel(agent2);
				if (!(rel2 == string.Empty) && !(rel2 == "Neutral"))
				{
					continue;
				}
				if (GetRel(agent2) == "Aligned" || GetRel(agent2) == "Hateful")
				{
					if (GetRel(agent2) == "Aligned")
					{
						otherAgent.relationships.SetRelInitial(agent2, "Aligned");
					}
					if (GetRel(agent2) == "Hateful")
					{
						otherAgent.relationships.SetRelInitial(agent2, "Annoyed");
					}
				}
			}
		}
		if (agent.arenaBattler && otherAgent.arenaBattler)
		{
			SetRelInitial(otherAgent, "Aligned");
			otherAgent.relationships.SetRelInitial(agent, "Aligned");
		}
		if (agent.statusEffects.hasTrait("GenericAgentsAligned") && otherAgent.agentName == "Hobo")
		{
			otherAgent.relationships.SetRelInitial(agent, "Loyal");
		}
		// Only the first matching case applies. Likeable makes a still-Neutral entry Friendly,
		// except for agents with property-protection mode 1 that may leave their post. Otherwise
		// Unlikeable adds one strike. Otherwise a shop-type owner gives a Suspicious agent two
		// strikes.
		if (GetRel(otherAgent) == "Neutral" && (agent.objectMult.modProtectsProperty != 1 || agent.dontLeavePost) && otherAgent.statusEffects.hasTrait("Likeable"))
		{
			SetRelInitial(otherAgent, "Friendly");
		}
		else if (GetRel(otherAgent) == "Neutral" && otherAgent.statusEffects.hasTrait("Unlikeable"))
		{
			SetStrikes(otherAgent, 1);
		}
		else if ((agent.agentName.Equals("Shopkeeper") || agent.agentName.Equals("Bartender") || agent.agentName.Equals("OfficeDrone") || agent.agentName.Equals("Clerk") || (agent.startingChunkRealDescription.Equals("Mall") && agent.ownerID != 0)) && !agent.startingChunkRealDescription.Equals("DeportationCenter") && GetRel(otherAgent) == "Neutral" && otherAgent.statusEffects.hasTrait("Suspicious") && agent.ownerID > 0)
		{
			SetStrikes(otherAgent, 2);
		}
		// Bounty hunters hold secret hate toward players, which LastSaw reveals once they are
		// within weapon range.
		if (otherAgent.bountyHunter && (agent.isPlayer > 0 || agent.playerColor != 0))
		{
			otherAgent.relationships.SetSecretHate(agent);
		}
		// Rioters turn players they hold as Neutral, Annoyed or Friendly into mutual Hateful at
		// hate 5. Slave rioters are exempt, as are Hobo rioters toward a player with the
		// GenericAgentsAligned status effect.
		if (agent.objectMult.rioter && otherAgent.isPlayer != 0)
		{
			string rel4 = agent.relationships.GetRel(otherAgent);
			if (!(otherAgent == agent) && (rel4 == "Neutral" || rel4 == "Annoyed" || rel4 == "Friendly") && !(agent.agentName == "Slave") && (!otherAgent.statusEffects.hasStatusEffect("GenericAgentsAligned") || !(agent.agentName == "Hobo")))
			{
				SetRelInitial(otherAgent, "Hateful");
				otherAgent.relationships.SetRelInitial(agent, "Hateful");
				SetRelHate(otherAgent, 5);
				otherAgent.relationships.SetRelHate(agent, 5);
			}
		}
		// A player with RandomPeopleSecretHate gives each NPC a choice stored on the NPC: a stored
		// yes means secret hate, a stored no blocks it, and with nothing stored a 10% roll
		// decides. Only a yes is stored, so an NPC that fails the roll rolls again on the next
		// call. Quest agents, allies, ghosts, gang members, enforcers, arena fighters and the
		// listed names are excluded.
		if (agent.statusEffects.hasTrait("RandomPeopleSecretHate") && gc.levelType == "Normal" && (agent.isPlayer > 0 || agent.playerColor != 0))
		{
			bool flag7 = false;
			if (otherAgent.choseSecretHate && otherAgent.hasSecretHate)
			{
				flag7 = true;
			}
			else if (otherAgent.choseSecretHate && !otherAgent.hasSecretHate)
			{
				flag7 = false;
			}
			else if (!otherAgent.choseSecretHate && gc.percentChance(10))
			{
				flag7 = true;
			}
			if (flag7 && otherAgent.isPlayer == 0 && otherAgent.questGiverQuest == null && otherAgent.questEnderQuest == null && otherAgent.rescueForQuest == null && otherAgent.relationships.GetRel(agent) != "Aligned" && otherAgent.relationships.GetRel(agent) != "Loyal" && otherAgent.relationships.GetRel(agent) != "Friendly" && !otherAgent.ghost && otherAgent.gang == 0 && otherAgent.agentName != "UpperCruster" && otherAgent.agentName != "ButlerBot" && otherAgent.agentName != "CopBot" && otherAgent.agentName != "Alien" && !otherAgent.enforcer && !otherAgent.arenaBattler && (agent.agentName != "Slavemaster" || (otherAgent.agentName != "Slavemaster" && !otherAgent.statusEffects.hasSpecialAbility("Enslave") && otherAgent.agentName != "Slave")))
			{
				otherAgent.relationships.SetSecretHate(agent);
				otherAgent.choseSecretHate = true;
				otherAgent.hasSecretHate = true;
			}
		}
		// Zombie-trait rules in a Normal level, skipping object agents. An NPC zombie and an
		// already zombified agent become Neutral with hate 0. An NPC zombie and a living
		// non-zombie treat each other according to that agent's reaction. In every other case
		// SetupZombieReaction chooses and stores the reaction.
		if (agent.statusEffects.hasTrait("EveryoneHatesZombie") && gc.levelType == "Normal" && !otherAgent.objectAgent)
		{
			if (agent.isPlayer == 0 && otherAgent.zombified)
			{
				agent.relationships.SetRelInitial(otherAgent, "Neutral");
				otherAgent.relationships.SetRelInitial(agent, "Neutral");
				agent.relationships.SetRelHate(otherAgent, 0);
				otherAgent.relationships.SetRelHate(agent, 0);
			}
			else if (agent.isPlayer == 0 && !otherAgent.zombified && otherAgent.agentName != "Zombie")
			{
				string text = "DontCare";
				if (otherAgent.zombieReaction == "Scared")
				{
					text = "Scared";
				}
				else if (otherAgent.zombieReaction == "Hateful")
				{
					text = "Hateful";
				}
				else if (otherAgent.zombieReaction == string.Empty || otherAgent.zombieReaction == null)
				{
					// With no stored reaction, 80% become Scared and 20% Hateful. In this branch
					// the result is not written back to zombieReaction.
					text = ((!gc.percentChance(80)) ? "Hateful" : "Scared");
				}
				// Ghosts, inhuman agents and rescue targets (outside the Zombies feeling) stay
				// Neutral both ways. The zombie hates everyone else at 25, and they hate back at 5
				// only when their reaction is Hateful.
				if (otherAgent.ghost || otherAgent.inhuman || (otherAgent.rescueForQuest != null && gc.levelFeeling != "Zombies"))
				{
					agent.relationships.SetRelInitial(otherAgent, "Neutral");
					otherAgent.relationships.SetRelInitial(agent, "Neutral");
				}
				else
				{
					agent.relationships.SetRelInitial(otherAgent, "Hateful");
					agent.relationships.SetRelHate(otherAgent, 25);
					if (text == "Hateful")
					{
						otherAgent.relationships.SetRelInitial(agent, "Hateful");
						otherAgent.relationships.SetRelHate(agent, 5);
					}
					else
					{
						otherAgent.relationships.SetRelInitial(agent, "Neutral");
					}
				}
			}
			else
			{
				string text2 = "DontCare";
				if (otherAgent.zombieReaction == "Scared")
				{
					text2 = "Scared";
				}
				else if (otherAgent.zombieReaction == "Hateful")
				{
					text2 = "Hateful";
				}
				else if (otherAgent.zombieReaction == string.Empty || otherAgent.zombieReaction == null)
				{
					// With nothing stored, an agent that is a quest kill target becomes Hateful;
					// others become Scared 80% of the time.
					text2 = ((!gc.percentChance(80) || otherAgent.killForQuest != null) ? "Hateful" : "Scared");
				}
				if (text2 == "Hateful" || text2 == "Scared")
				{
					SetupZombieReaction(text2, otherAgent);
				}
			}
		}
		// EveryoneHatesYou challenge: in Normal levels, every NPC that has no quest role, isn't
		// Aligned or Loyal toward the player, and isn't zombified or a ghost hates the player at
		// hate 5. The hatred is one-way.
		if (gc.challenges.Contains("EveryoneHatesYou") && gc.levelType == "Normal" && (agent.isPlayer > 0 || agent.playerColor != 0) && otherAgent.isPlayer == 0 && otherAgent.questGiverQuest == null && otherAgent.questEnderQuest == null && otherAgent.rescueForQuest == null && otherAgent.relationships.GetRel(agent) != "Aligned" && otherAgent.relationships.GetRel(agent) != "Loyal" && !otherAgent.zombified && !otherAgent.ghost)
		{
			otherAgent.relationships.SetRelInitial(agent, "Hateful");
			otherAgent.relationships.SetRelHate(agent, 5);
		}
	}

	/// <summary>
	/// Stores the chosen reaction on otherAgent, provided otherAgent is a living human NPC without
	/// a quest role or friendly tie and this agent has the EveryoneHatesZombie trait. A Hateful
	/// reaction toward a player zombie becomes secret hate, which LastSaw reveals later; toward an
	/// NPC zombie it becomes open hate at 5. Scared only records the reaction.
	/// </summary>
	public void SetupZombieReaction(string zombieReaction, Agent otherAgent)
	{
		if (otherAgent.isPlayer == 0 && otherAgent.questGiverQuest == null && otherAgent.questEnderQuest == null && otherAgent.rescueForQuest == null && otherAgent.relationships.GetRel(agent) != "Aligned" && otherAgent.relationships.GetRel(agent) != "Loyal" && otherAgent.relationships.GetRel(agent) != "Friendly" && !otherAgent.ghost && !otherAgent.inhuman && !otherAgent.zombified && otherAgent.agentName != "Zombie" && agent.statusEffects.hasTrait("EveryoneHatesZombie"))
		{
			if (zombieReaction == "Hateful")
			{
				otherAgent.zombieReaction = "Hateful";
				if (agent.isPlayer != 0)
				{
					otherAgent.relationships.SetSecretHate(agent);
					otherAgent.choseSecretHate = true;
					otherAgent.hasSecretHate = true;
				}
				else
				{
					otherAgent.relationships.SetRelInitial(agent, "Hateful");
					otherAgent.relationships.SetRelHate(agent, 5);
				}
			}
			else
			{
				otherAgent.zombieReaction = "Scared";
			}
		}
	}

	/// <summary>
	/// Turns the entry's strike count and hate into a relation type. Strikes are handled first: 3
	/// or more add 5 hate, 1 speaks the first warning once, and 2 makes the entry Annoyed and may
	/// speak the second. Then the type read on entry picks a hate rule. Both stages use relTypeCode
	/// as read at the start, so a change made in the strike stage does not switch the hate rule.
	/// </summary>
	public void DetermineRel(Agent otherAgent, Relationship myRel)
	{
		relStatus relTypeCode = myRel.relTypeCode;
		float num = myRel.relHate;
		float num2 = myRel.relStrikes;
		if (relTypeCode == relStatus.Neutral || relTypeCode == relStatus.Friendly || relTypeCode == relStatus.Annoyed)
		{
			// Example: a Neutral entry with 3 strikes and hate 0 reaches hate 5 here, and the
			// Neutral case below then makes it Hateful.
			if (num2 >= 3f)
			{
				myRel.relHate += 5f;
				num = myRel.relHate;
			}
			else if (num2 == 1f && !myRel.saidStrike1)
			{
				myRel.saidStrike1 = true;
				// The spoken warning and the turn toward otherAgent need loading to be done, an
				// NPC speaker, neither agent just spawned or setting up, no battle goal, and not
				// an object agent. saidStrike1 is set even when these fail, so the warning stays
				// skipped until SetStrikes(0) clears it.
				if (gc.loadComplete && agent.isPlayer == 0 && !otherAgent.justSpawned && !agent.justSpawned && !agent.objectAgent && !otherAgent.settingRelsLate && agent.mostRecentGoalCode != goalType.Battle)
				{
					if (!agent.SomeoneSaying("Strike1") && !agent.currentlySettingUpStats && !otherAgent.currentlySettingUpStats && !resettingAllRelationships)
					{
						agent.SayDialogue("Strike1");
						gc.audioHandler.Play(agent, "AgentAnnoyed");
					}
					agent.movement.RotateToObject(otherAgent.go);
					if (agent.stateIndicator != null)
					{
						if (agent.stateIndicator.curAnim == "SearchStatic")
						{
							gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
						}
						else if (agent.stateIndicator.curAnim == "Search")
						{
							agent.stateIndicator.setSearchToNoAnim = true;
						}
					}
				}
			}
			else if (num2 == 2f)
			{
				// Two strikes force Annoyed through SetRel, which itself acts only on the server.
				if (relTypeCode != relStatus.Annoyed)
				{
					SetRel(otherAgent, "Annoyed");
				}
				// The second warning requires annoyedCountdown to be exactly 10, the value
				// StopMugging and the cop-bot path reset it to. Once the countdown has been
				// lowered, the warning is not spoken.
				if (gc.loadComplete && myRel.annoyedCountdown == 10f && !myRel.saidStrike2)
				{
					myRel.saidStrike2 = true;
					if (agent.isPlayer == 0 && !otherAgent.justSpawned && !agent.justSpawned && !agent.objectAgent && !otherAgent.settingRelsLate && agent.mostRecentGoalCode != goalType.Battle)
					{
						if (!agent.SomeoneSaying("Strike2") && !agent.SomeoneSaying("Strike2Owner") && !agent.SomeoneSaying("AnnoyedGetOut") && !agent.currentlySettingUpStats && !otherAgent.currentlySettingUpStats && !resettingAllRelationships && !agent.objectMultExtra.hidden)
						{
							if (agent.ownerID > 0 && !agent.hasFled)
							{
								agent.SayDialogue("Strike2Owner");
							}
							else
							{
								agent.SayDialogue("Strike2");
							}
							gc.audioHandler.Play(agent, "AgentAnnoyed");
						}
						agent.movement.RotateToObject(otherAgent.go);
						agent.cantSleep = true;
						if (agent.stateIndicator != null)
						{
							if (agent.stateIndicator.curAnim == "SearchStatic")
							{
								gc.spawnerMain.SpawnStateIndicator(agent, "NoAnim");
							}
							else if (agent.stateIndicator.curAnim == "Search")
							{
								agent.stateIndicator.setSearchToNoAnim = true;
							}
						}
					}
				}
			}
		}
		// Hate rules by starting type. Neutral and Friendly go Friendly below 0, Annoyed above 0,
		// and Hateful at 5 or more; hate of exactly 0 changes nothing. Example: Neutral with hate
		// 3 becomes Annoyed.
		switch (relTypeCode)
		{
		case relStatus.Neutral:
			if (num < 0f)
			{
				SetRel(otherAgent, "Friendly");
			}
			else if (num >= 5f)
			{
				SetRel(otherAgent, "Hateful");
			}
			else if (num > 0f)
			{
				SetRel(otherAgent, "Annoyed");
			}
			break;
		case relStatus.Friendly:
			if (num < 0f)
			{
				SetRel(otherAgent, "Friendly");
			}
			else if (num >= 5f)
			{
				SetRel(otherAgent, "Hateful");
			}
			else if (num > 0f)
			{
				SetRel(otherAgent, "Annoyed");
			}
			break;
		case relStatus.Submissive:
			break;
		// Annoyed falls back to Neutral below 0 or rises to Hateful at 5 or more. An Annoyed entry
		// with no strikes gets one through SetStrikes. That re-enters DetermineRel once, and the
		// new count of 1 stops further recursion.
		case relStatus.Annoyed:
			if (num < 0f)
			{
				SetRel(otherAgent, "Neutral");
			}
			else if (num >= 5f)
			{
				SetRel(otherAgent, "Hateful");
			}
			if (num2 < 1f)
			{
				SetStrikes(otherAgent, 1);
			}
			break;
		case relStatus.Hostile:
		case relStatus.Aligned:
			break;
		// Loyal ignores hate until it reaches 5. Submissive, Hostile and Aligned codes ignore hate
		// here entirely.
		case relStatus.Loyal:
			if (num >= 5f)
			{
				SetRel(otherAgent, "Hateful");
			}
			break;
		}
	}

	/// <summary>
	/// Ends a job when relType is Hateful, otherAgent is a player, and this agent either has a job
	/// or is employed by that player. It clears both job levels, stops following and leaves
	/// employment if that player was the target, resets traversability, and runs LeaveParty.
	/// </summary>
	public void CancelJob(Agent otherAgent, string relType)
	{
		if ((!(agent.job != string.Empty) && !(agent.employer == otherAgent)) || otherAgent.isPlayer <= 0 || !(relType == "Hateful"))
		{
			return;
		}
		agent.job = string.Empty;
		agent.jobCode = jobType.None;
		agent.jobBig = string.Empty;
		agent.jobBigCode = jobType.None;
		if (agent.following == otherAgent)
		{
			agent.SetFollowing(null);
		}
		if (agent.employer == otherAgent)
		{
			agent.SetEmployer(null);
		}
		agent.SetTraversable(string.Empty);
		LeaveParty(agent);
	}

	/// <summary>
	/// Hires this agent as otherAgent's follower after a one-frame delay, then sets relations by
	/// joinType and aligns them with the rest of the party. joiningParty is true only during the
	/// first frame. If otherAgent is a coloured agent not yet in the level, the coroutine waits
	/// frame by frame.
	/// </summary>
	public IEnumerator joinPartyDelay(Agent otherAgent, string joinType)
	{
		joiningParty = true;
		yield return null;
		joiningParty = false;
		if (otherAgent.playerColor != 0 && otherAgent.objectMultExtra.notReadyToEnterLevel)
		{
			while (otherAgent.objectMultExtra.notReadyToEnterLevel)
			{
				yield return null;
			}
		}
		// The Follow job, following, employer, traversability and former employer are all set
		// before JoinParty, which reads the employer when deciding the new ties.
		agent.job = "Follow";
		agent.jobCode = jobType.Follow;
		agent.SetFollowing(otherAgent);
		agent.SetEmployer(otherAgent);
		agent.SetTraversable(string.Empty);
		agent.SetFormerEmployer(otherAgent);
		JoinParty(otherAgent, joinType);
		// HireAsProtection makes the hireling Loyal unless it is already Aligned, and restarts its
		// kill count.
		if (joinType == "HireAsProtection")
		{
			if (agent.relationships.GetRel(otherAgent) != "Aligned")
			{
				agent.relationships.SetRel(otherAgent, "Loyal");
			}
			agent.killsForEmployer = 0;
		}
		else if (joinType == "HireUnofficially")
		{
			otherAgent.GetComponent<Relationships>().SetRel(agent, "Aligned");
			agent.relationships.SetRel(otherAgent, "Aligned");
		}
		else if (joinType == "GetZombie")
		{
			// GetZombie makes the hireling and otherAgent mutually Aligned, and does the same
			// between the hireling and every player and employed agent in agentList.
			otherAgent.GetComponent<Relationships>().SetRel(agent, "Aligned");
			agent.relationships.SetRel(otherAgent, "Aligned");
			for (int i = 0; i < gc.agentList.Count; i++)
			{
				Agent agent = gc.agentList[i];
				if (!(agent == otherAgent) && !(agent == this.agent) && (agent.isPlayer != 0 || agent.employer != null))
				{
					this.agent.relationships.SetRel(agent, "Aligned");
					agent.relationships.SetRel(this.agent, "Aligned");
				}
			}
		}
		else if (joinType == "GetSlave")
		{
			// GetSlave makes the hireling Submissive to the new owner unless it is already
			// Aligned, Neutral toward other players, mutually Loyal with slaves of the same owner,
			// and Neutral with nearby agents who see it and were Hateful.
			if (agent.relationships.GetRel(otherAgent) != "Aligned")
			{
				agent.relationships.SetRel(otherAgent, "Submissive");
			}
			List<Agent> list = gc.playerAgentList;
			for (int j = 0; j < list.Count; j++)
			{
				Agent agent2 = list[j];
				if (agent2 != otherAgent)
				{
					agent.relationships.SetRel(agent2, "Neutral");
				}
			}
			for (int k = 0; k < gc.agentList.Count; k++)
			{
				Agent agent3 = gc.agentList[k];
				if (agent3.slaveOwners.Contains(otherAgent) && agent3 != agent)
				{
					agent.relationships.SetRel(agent3, "Loyal");
					agent3.relationships.SetRel(agent, "Loyal");
					continue;
				}
				// Within reach means closer than the watcher's LOSRange divided by this agent's
				// hardToSeeFromDistance: a range of 10 and a factor of 2 allow 5 units. The
				// watcher's entry must also record line of sight.
				if (Vector2.Distance(agent3.tr.position, agent.tr.position) < agent3.LOSRange / agent.hardToSeeFromDistance && agent3 != agent && agent3.relationships.RelDic[agent.UID].hasLOS && agent3.relationships.GetRel(agent) == "Hateful")
				{
					agent.relationships.SetRel(agent3, "Neutral");
					agent3.relationships.SetRel(agent, "Neutral");
				}
			}
			// Owners are replaced, not added to, so the slave belongs only to otherAgent.
			agent.slaveOwners.Clear();
			agent.slaveOwners.Add(otherAgent);
			agent.canGoBetweenLevels = true;
			agent.gc.playerAgent.objectMult.ChangeSlaveOwners(agent);
			agent.SetGettingArrestedByAgent(null);
		}
		// Party harmony with every other party member (an employed agent, or a player that isn't
		// this agent's employer) where neither side is already Aligned. A Submissive hireling
		// becomes Submissive to them; otherwise their tie to otherAgent decides, with Loyal or
		// Aligned giving mutual Loyal. Nothing happens unless this agent is Aligned, Loyal or
		// Submissive to otherAgent.
		for (int l = 0; l < gc.agentList.Count; l++)
		{
			Agent agent4 = gc.agentList[l];
			if (agent4 != agent && agent4 != otherAgent && (agent4.employer != null || (agent4.isPlayer != 0 && agent4 != agent.employer)) && agent.relationships.GetRel(agent4) != "Aligned" && agent4.relationships.GetRel(agent) != "Aligned" && (agent.relationships.GetRel(otherAgent) == "Aligned" || agent.relationships.GetRel(otherAgent) == "Loyal" || agent.relationships.GetRel(otherAgent) == "Submissive"))
			{
				if (agent.relationships.GetRel(otherAgent) == "Submissive")
				{
					agent.relationships.SetRelHate(agent4, 0);
					agent4.relationships.SetRelHate(agent, 0);
					agent.relationships.SetRel(agent4, "Submissive");
					agent4.relationships.SetRel(agent, "Submissive");
				}
				else if (agent4.relationships.GetRel(otherAgent) == "Loyal")
				{
					agent.relationships.SetRelHate(agent4, 0);
					agent4.relationships.SetRelHate(agent, 0);
					agent.relationships.SetRel(agent4, "Loyal");
					agent4.relationships.SetRel(agent, "Loyal");
				}
				else if (agent4.relationships.GetRel(otherAgent) == "Aligned")
				{
					agent.relationships.SetRelHate(agent4, 0);
					agent4.relationships.SetRelHate(agent, 0);
					agent.relationships.SetRel(agent4, "Loyal");
					agent4.relationships.SetRel(agent, "Loyal");
				}
			}
		}
		// Slaves whose only owner is this agent now follow it.
		for (int m = 0; m < gc.agentList.Count; m++)
		{
			Agent agent5 = gc.agentList[m];
			if (agent5.slaveOwners.Contains(agent) && agent5.slaveOwners.Count == 1)
			{
				agent5.SetFollowing(agent);
			}
		}
	}

	public void JoinParty(Agent interactingAgent)
	{
		JoinParty(interactingAgent, string.Empty);
	}

	/// <summary>
	/// Applies party membership. Unless this agent was carried over from the previous level less
	/// than 5 seconds after loading, it gets half endurance (the plus form when the employer has
	/// FollowersExtraHealth), its endurance is recomputed, and, except for slaves, its health is
	/// refilled to healthMax. It inherits AboveTheLaw, and then its ties to everyone are adjusted
	/// from the employer's ties.
	/// </summary>
	public void JoinParty(Agent interactingAgent, string joinType)
	{
		if (agent.npcFromPreviousLevel <= 0 || !(gc.timeSinceLoad < 5f))
		{
			agent.settingNewHealth = true;
			if (interactingAgent != null)
			{
				if (interactingAgent.statusEffects.hasTrait("FollowersExtraHealth"))
				{
					agent.halfEndurancePlus = true;
				}
				else
				{
					agent.halfEndurance = true;
				}
			}
			else
			{
				agent.halfEndurance = true;
			}
			agent.SetEndurance(agent.enduranceStatMod);
			if (joinType != "GetSlave")
			{
				agent.StartCoroutine(agent.SetHealthDelay(agent.healthMax));
			}
		}
		if (interactingAgent != null && interactingAgent.aboveTheLaw)
		{
			agent.statusEffects.AddStatusEffect("AboveTheLaw");
		}
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			// Agents already Hateful or Aligned in either direction are left alone.
			if (this.agent.relationships.GetRel(agent) == "Hateful" || agent.relationships.GetRel(this.agent) == "Hateful" || this.agent.relationships.GetRel(agent) == "Aligned" || agent.relationships.GetRel(this.agent) == "Aligned")
			{
				continue;
			}
			// A quest giver that joins drops any annoyance in either direction.
			if (this.agent.questGiverQuest != null && (this.agent.relationships.GetRel(agent) == "Annoyed" || agent.relationships.GetRel(this.agent) == "Annoyed"))
			{
				this.agent.relationships.SetRel(agent, "Neutral");
				agent.relationships.SetRel(this.agent, "Neutral");
			}
			// Friends of the employer become mutual friends of the hireling.
			if (agent.relationships.GetRel(interactingAgent) == "Friendly")
			{
				this.agent.relationships.SetRel(agent, "Friendly");
				agent.relationships.SetRel(this.agent, "Friendly");
			}
			// The loyalty spread below needs the hireling to be Aligned or Loyal to the employer.
			if (this.agent.relationships.GetRel(interactingAgent) != "Aligned" && this.agent.relationships.GetRel(interactingAgent) != "Loyal")
			{
				continue;
			}
			// Agents Loyal or Aligned to the employer become mutually Loyal with the hireling if
			// either of them works for it, otherwise mutually Friendly.
			if (agent.relationships.GetRel(interactingAgent) == "Loyal")
			{
				if (agent.employer == interactingAgent || this.agent.employer == interactingAgent)
				{
					this.agent.relationships.SetRel(agent, "Loyal");
					agent.relationships.SetRel(this.agent, "Loyal");
				}
				else
				{
					this.agent.relationships.SetRel(agent, "Friendly");
					agent.relationships.SetRel(this.agent, "Friendly");
				}
			}
			if (agent.relationships.GetRel(interactingAgent) == "Aligned")
			{
				if (agent.employer == interactingAgent || this.agent.employer == interactingAgent)
				{
					this.agent.relationships.SetRel(agent, "Loyal");
					agent.relationships.SetRel(this.agent, "Loyal");
				}
				else
				{
					this.agent.relationships.SetRel(agent, "Friendly");
					agent.relationships.SetRel(this.agent, "Friendly");
				}
			}
		}
	}

	/// <summary>
	/// Undoes party membership: the endurance flags are cleared and endurance recomputed, the
	/// health bar refreshed, and AboveTheLaw removed. Every Loyal or Submissive tie reverts to each
	/// side's initial type. If this side's initial type was Annoyed or Hateful, both sides go
	/// Neutral instead.
	/// </summary>
	public void LeaveParty(Agent interactingAgent)
	{
		agent.halfEndurance = false;
		agent.halfEndurancePlus = false;
		agent.SetEndurance(agent.enduranceStatMod);
		if (agent.agentHealthBar != null)
		{
			agent.agentHealthBar.ChangeHealth();
		}
		if (agent.aboveTheLaw)
		{
			agent.statusEffects.RemoveStatusEffect("AboveTheLaw");
		}
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (this.agent.relationships.GetRel(agent) == "Loyal" || this.agent.relationships.GetRel(agent) == "Submissive")
			{
				string initialRelType = this.agent.relationships.GetRelationship(agent).initialRelType;
				string initialRelType2 = agent.relationships.GetRelationship(this.agent).initialRelType;
				if (initialRelType != "Annoyed" && initialRelType != "Hateful")
				{
					this.agent.relationships.SetRel(agent, initialRelType);
					agent.relationships.SetRel(this.agent, initialRelType2);
				}
				else
				{
					this.agent.relationships.SetRel(agent, "Neutral");
					agent.relationships.SetRel(this.agent, "Neutral");
				}
			}
		}
	}

	public void LeavePartyAfterSeconds(float mySeconds)
	{
		StartCoroutine(LeavePartyAfterSeconds2(mySeconds));
	}

	/// <summary>
	/// Waits two frames, then until the employer is gone or within 4 units, then mySeconds, then
	/// until the agent's current goal is Follow. Only then does it drop the job, employer and
	/// following. It does not call LeaveParty, so party relations and endurance stay as they were.
	/// </summary>
	private IEnumerator LeavePartyAfterSeconds2(float mySeconds)
	{
		yield return null;
		yield return null;
		if (agent.employer != null)
		{
			while (agent.employer != null && Vector2.Distance(agent.tr.position, agent.employer.tr.position) > 4f)
			{
				yield return null;
			}
		}
		yield return new WaitForSeconds(mySeconds);
		while (agent.mostRecentGoalCode != goalType.Follow)
		{
			yield return null;
		}
		agent.job = string.Empty;
		agent.jobCode = jobType.None;
		agent.jobBig = string.Empty;
		agent.jobBigCode = jobType.None;
		agent.SetFollowing(null);
		agent.SetEmployer(null);
		agent.SetTraversable(string.Empty);
		agent.killsForEmployer = 0;
	}

	/// <summary>
	/// Puts the matching entry into arrayToFill[0] and stops. With no match the array keeps
	/// whatever it held. The array needs at least one slot.
	/// </summary>
	public void GetRelationship2(Agent otherAgent, Relationship[] arrayToFill)
	{
		for (int i = 0; i < RelList.Count; i++)
		{
			if (RelList[i].agent == otherAgent)
			{
				arrayToFill[0] = RelList[i];
				break;
			}
		}
	}

	/// <summary>
	/// Updates, per observation, what this agent knows about otherAgent: whether it can see it now,
	/// where it was last seen, and the reactions sight triggers (ally defence, corpse search,
	/// trespass, secret hate). It also drives warning and mugging for protectors. When the call
	/// runs to the end without confirming sight, hasLOS and hasLOS360 are cleared.
	/// </summary>
	public void LastSaw(Agent otherAgent)
	{
		// Agents with an inactive brain are ignored unless they are dead or frozen.
		if (!otherAgent.brain.active && !otherAgent.dead && !otherAgent.frozen)
		{
			return;
		}
		// Across prison lines, only a player sharing the agent's prisoner value is tracked.
		if (otherAgent.prisoner != 0 || agent.prisoner != 0)
		{
			if (!(otherAgent.prisoner == agent.prisoner && otherAgent.isPlayer > 0))
			{
				return;
			}
		}
		bool flag = false;
		Relationship relationship = RelList2[otherAgent.agentID];
		// A corpse matters only if it was Aligned and hasn't been searched yet.
		if (otherAgent.dead)
		{
			if (relationship.didDeadBodySearch || relationship.relTypeCode != relStatus.Aligned)
			{
				return;
			}
		}
		// The stored 360 result lasts for one call; clearing it here stops a stale answer from
		// being reused by the other agent.
		relationship.didLOS360Check = false;
		relationship.LOS360CheckResult = false;
		bool flag2 = false;
		// An agent under a box stays hidden unless it was already spotted or it is walking inside
		// this agent's nonzero owned area.
		if (otherAgent.underBox && !relationship.sawUnderBox)
		{
			if (!otherAgent.walking || otherAgent.curOwnerTile != agent.ownerID || agent.ownerID == 0)
			{
				flag2 = true;
			}
		}
		// Invisible agents are tracked only after this agent saw them go hidden.
		if (!otherAgent.invisible || relationship.sawBecomeHidden)
		{
			if (!otherAgent.ghost && !flag2 && agent.movement.InVisionBoundsAgent(otherAgent))
			{
				bool outsideOwnArea = (otherAgent.curOwnerTile != agent.ownerID && agent.ownerID != 99) || otherAgent.curChunk != agent.startingChunk;
				// Skip test: looking is skipped only when every condition holds. A full check is
				// forced by any of these: a Hostile entry, an Annoyed entry in this agent's own
				// area, otherAgent being the one this agent follows, fights, flights or employment
				// seen by an active agent, property protection in its own area, fresh Aligned
				// corpses or just-hit allies, interval tick 9, a frozen, arrested or bitten
				// target, hateration, or any player target.
				bool noNeedToLook = relationship.relTypeCode != relStatus.Hostile
					&& (relationship.relTypeCode != relStatus.Annoyed || outsideOwnArea)
					&& agent.followingNum != otherAgent.agentID
					&& (!agent.agentActive || (otherAgent.mostRecentGoalCode != goalType.Battle && otherAgent.mostRecentGoalCode != goalType.Flee && !otherAgent.hasEmployer) || agent.mostRecentGoalCode == goalType.Battle || (otherAgent.curOwnerTile != agent.ownerID && agent.ownerID != 99 && otherAgent.curChunk != agent.startingChunk))
					&& (agent.objectMult.modProtectsProperty == 0 || outsideOwnArea)
					&& ((relationship.relTypeCode != relStatus.Aligned && relationship.relTypeCode != relStatus.Loyal) || ((!otherAgent.dead || otherAgent.bodyVanished || !(otherAgent.deadTime < 8f)) && !otherAgent.hasJustHitByAgent))
					&& agent.losCheckAtIntervalsTime != 9 && !otherAgent.frozen && !agent.haterated && !otherAgent.hasGettingArrestedByAgent && !otherAgent.hasGettingBitByAgent && otherAgent.isPlayer == 0;
				// Second skip: both agents stood still since the last AI update, walls aren't
				// marked dirty, previousActiveState is set, and this agent isn't dead, haterated
				// or following otherAgent. When either skip applies no sight is confirmed, so
				// hasLOS is cleared at the end.
				bool nothingChanged = agent.notMovedSinceLastAIUpdate && otherAgent.notMovedSinceLastAIUpdate && !gc.tileInfo.wallsDirtied && agent.previousActiveState && !agent.haterated && !agent.dead && agent.followingNum != otherAgent.agentID;
				if (!noNeedToLook && !nothingChanged)
				{
					// distance is stored even when sight fails. AlignmentCheck later reads it for
					// other agents.
					relationship.distance = Vector2.Distance(agent.curPosition, otherAgent.curPosition);
					if (relationship.distance < agent.LOSRange / otherAgent.hardToSeeFromDistance)
					{
						if (lastSawGoalSpecial)
						{
							bool flag3 = false;
							Relationship relationship2 = otherAgent.relationships.RelList2[agent.agentID];
							// Reuses a 360 result that the other agent already stored toward this
							// one. Only without such a result is HasLOSAgent360 run, with its
							// answer stored here.
							if (relationship2.didLOS360Check && relationship2.LOS360CheckResult)
							{
								flag3 = true;
							}
							else if (relationship2.didLOS360Check && !relationship2.LOS360CheckResult)
							{
								flag3 = false;
							}
							else if (agent.movement.HasLOSAgent360(otherAgent))
							{
								flag3 = true;
								relationship.didLOS360Check = true;
								relationship.LOS360CheckResult = true;
							}
							else
							{
								relationship.didLOS360Check = true;
								relationship.LOS360CheckResult = false;
							}
							if (flag3)
							{
								flag = true;
								relationship.hasLOS = true;
								relationship.hasLOS360 = true;
							}
						}
						else if (agent.movement.HasLOSAgent(otherAgent))
						{
							flag = true;
							relationship.hasLOS = true;
							relationship.hasLOS360 = false;
							// Hateration takes effect on first sight of a living non-object agent:
							// mutual Hateful with hate 5, after which the flag is cleared.
							if (agent.haterated && !otherAgent.dead && !otherAgent.objectAgent)
							{
								SetRel(otherAgent, "Hateful");
								SetRelHate(otherAgent, 5);
								otherAgent.relationships.SetRel(agent, "Hateful");
								otherAgent.relationships.SetRelHate(agent, 5);
								agent.haterated = false;
							}
							// Remembers seeing through a box. A box-dweller caught in this agent's
							// owned area while the agent is hostile, or annoyed and following,
							// stays visible from then on.
							if ((relationship.relTypeCode == relStatus.Hostile || (relationship.relTypeCode == relStatus.Annoyed && agent.mostRecentGoalCode == goalType.Follow)) && otherAgent.curOwnerTile == agent.ownerID && agent.ownerID != 0 && otherAgent.underBox)
							{
								relationship.sawUnderBox = true;
							}
							// Being seen while hidden means the agent keeps tracking otherAgent
							// through later invisibility.
							if (otherAgent.objectMultExtra.hidden)
							{
								relationship.sawBecomeHidden = true;
							}
							// On interval tick 9 the agent collects the agents it saw.
							if (agent.losCheckAtIntervalsTime == 9)
							{
								agent.losCheckAtIntervalsList.Add(otherAgent);
							}
						}
						// Object agents are seen only by hostile watchers. Fire-carrying ones
						// count when a burning wall is in four-direction view or the object is in
						// normal sight; others count only if they block view or are doors.
						if (otherAgent.objectAgent)
						{
							if (otherAgent.hasObjectAgentFire)
							{
								if (relationship.relTypeCode == relStatus.Hostile && otherAgent.hasWallFire)
								{
									if (agent.movement.HasLOSPosition360FourDirection(otherAgent.tr.position))
									{
										flag = true;
										relationship.hasLOS = true;
										relationship.hasLOS360 = false;
									}
								}
								else if (relationship.relTypeCode == relStatus.Hostile && agent.movement.HasLOSObject(otherAgent, "Normal"))
								{
									flag = true;
									relationship.hasLOS = true;
									relationship.hasLOS360 = false;
								}
							}
							else if (relationship.relTypeCode == relStatus.Hostile && (otherAgent.assignedObjectReal.blocksView || otherAgent.assignedObjectReal.objectName.Equals("Door")) && agent.movement.HasLOSObject(otherAgent, "Normal"))
							{
								flag = true;
								relationship.hasLOS = true;
								relationship.hasLOS360 = false;
							}
						}
						if (flag)
						{
							relationship.lastSawPosition = otherAgent.curPosition;
							relationship.lastSawAngle = otherAgent.curAngle;
							// Rioters, zombies and war-zone agents skip ally defence, corpse
							// search and trespass checks.
							if (!agent.objectMult.rioter && !agent.zombified && !agent.warZoneAgent)
							{
								AlignmentCheck(otherAgent, relationship, false);
								DeadBodyCheck(otherAgent, relationship);
								// Trespass applies under protection mode 1, or for a living agent
								// standing on a prison tile of another chunk outside a panic room.
								// A panic room counts too while this agent is following.
								if (!otherAgent.dead && (agent.objectMult.modProtectsProperty == 1 || (otherAgent.curTileData.prison > 0 && (!otherAgent.curTileData.panicRoom || agent.mostRecentGoalCode == goalType.Follow) && otherAgent.startingChunk != agent.startingChunk)))
								{
									ProtectOwned(otherAgent, relationship);
								}
							}
							// Secret hate becomes open hate on sight for Neutral, Annoyed,
							// Friendly or Loyal entries. A bounty hunter waits until it is within
							// 5.12 units with a projectile weapon, or 2.56 without one.
							if (relationship.secretHate && (relationship.relTypeCode == relStatus.Neutral || relationship.relTypeCode == relStatus.Annoyed || relationship.relTypeCode == relStatus.Friendly || relationship.relTypeCode == relStatus.Loyal))
							{
								bool flag4 = true;
								if (agent.bountyHunter)
								{
									if (agent.bountyHunterProjectileWeapon && relationship.distance > 5.12f)
									{
										flag4 = false;
									}
									else if (!agent.bountyHunterProjectileWeapon && relationship.distance > 2.56f)
									{
										flag4 = false;
									}
								}
								if (flag4)
								{
									relationship.secretHate = false;
									agent.relationships.SetRel(otherAgent, "Hateful");
									agent.relationships.SetRelHate(otherAgent, 5);
									agent.objectMult.NetworkmustBeGuilty = true;
									if (agent.bountyHunter)
									{
										agent.inventory.ChooseWeapon();
									}
								}
							}
						}
					}
				}
			}
		}
		// Warn-before-attack protectors: protection mode 2, gang leaders who aren't mayor and
		// haven't mugged, cop bots, and mayor guards when the target is within 3 units of the
		// mayor. They act when they saw the target on this call, are following, or are answering a
		// door. Dead, invisible and ghost targets are excluded.
		if ((agent.objectMult.modProtectsProperty == 2 || (agent.gangLeader && !agent.isMayor && !agent.hasMugged) || agent.copBot || (agent.guardingMayor && otherAgent.distanceFromMayor < 3f)) && !otherAgent.dead && !otherAgent.invisible && !otherAgent.ghost)
		{
			if (flag || agent.brain.Goals[0].goalCode == goalType.Follow || agent.answeringDoor)
			{
				ProtectOwnedLight(otherAgent, relationship);
			}
		}
		else if (agent.objectMult.modProtectsProperty == 0 && !otherAgent.dead && !otherAgent.invisible && !otherAgent.ghost && relationship.relTypeCode == relStatus.Annoyed && relationship.relStrikes > 1)
		{
			// Non-protectors also warn targets they hold as Annoyed with more than one strike.
			if (flag || agent.brain.Goals[0].goalCode == goalType.Follow || agent.answeringDoor)
			{
				ProtectOwnedLight(otherAgent, relationship);
			}
		}
		else if (agent.justWarnedID == otherAgent.agentID)
		{
			// Otherwise, if this agent last warned otherAgent, its warning line is cleared while
			// still showing, and the warning record is reset to -1.
			if (agent.talkText != null)
			{
				if (agent.gangLeader)
				{
					if (agent.talkText.myText.text == gc.nameDB.GetName(agent.agentName + "_Mug", "Dialogue") || agent.talkText.myText.text == gc.nameDB.GetName("NA_Mug", "Dialogue"))
					{
						agent.Say(string.Empty);
					}
				}
				else if (agent.copBot)
				{
					if (agent.talkText.myText.text == gc.nameDB.GetName("CopBot_Mug", "Dialogue"))
					{
						agent.Say(string.Empty);
					}
				}
				else if (agent.talkText.myText.text == gc.nameDB.GetName(agent.agentName + "_AnnoyedGetOut", "Dialogue") || agent.talkText.myText.text == gc.nameDB.GetName("NA_AnnoyedGetOut", "Dialogue"))
				{
					agent.Say(string.Empty);
				}
			}
			agent.justWarnedID = -1;
		}
		if (!flag)
		{
			relationship.hasLOS = false;
			relationship.hasLOS360 = false;
		}
	}

	/// <summary>
	/// Single-call form: looks up the entry, clears its 360 cache, and runs the check without the
	/// extra sight test.
	/// </summary>
	public void AlignmentCheck(Agent otherAgent)
	{
		Relationship relationship = RelList2[otherAgent.agentID];
		relationship.didLOS360Check = false;
		relationship.LOS360CheckResult = false;
		AlignmentCheck(otherAgent, relationship, false);
	}

	/// <summary>
	/// Spreads hate when this agent watches otherAgent in a telling state: battling, fleeing, a
	/// player, a fresh corpse, frozen, being arrested or being bitten. If otherAgent is an ally,
	/// this agent turns on nearby agents locked in hostility with it. If otherAgent is hostile,
	/// this agent turns on nearby allies of otherAgent. Each target gets hate 5 through SetRelHate.
	/// </summary>
	public void AlignmentCheck(Agent otherAgent, Relationship myRelationship, bool needsLOSCheck)
	{
		// Calm NPCs give nothing to react to, so the check ends here.
		if (otherAgent.mostRecentGoalCode != goalType.Battle && otherAgent.mostRecentGoalCode != goalType.Flee && otherAgent.isPlayer == 0 && !(otherAgent.dead && otherAgent.deadTime < 8f) && !otherAgent.frozen && !otherAgent.hasGettingArrestedByAgent && !otherAgent.hasGettingBitByAgent)
		{
			return;
		}
		if (!(agent != otherAgent))
		{
			return;
		}
		// Corpses count only for 8 seconds and only until the body vanishes.
		if (otherAgent.dead && (otherAgent.bodyVanished || !(otherAgent.deadTime < 8f)))
		{
			return;
		}
		relStatus relTypeCode = myRelationship.relTypeCode;
		// Ally means Aligned or Loyal, or Submissive when otherAgent is a player.
		if (relTypeCode == relStatus.Aligned || relTypeCode == relStatus.Loyal || (relTypeCode == relStatus.Submissive && otherAgent.isPlayer != 0))
		{
			bool flag = true;
			// With needsLOSCheck the 360 test must also pass. If the other agent already stored a
			// 360 result toward this one, flag stays false and nothing is spread.
			if (needsLOSCheck)
			{
				flag = false;
				Relationship relationship = otherAgent.relationships.RelList2[agent.agentID];
				if (!relationship.didLOS360Check)
				{
					if (agent.movement.HasLOSObject360(otherAgent))
					{
						flag = true;
						myRelationship.didLOS360Check = true;
						myRelationship.LOS360CheckResult = true;
					}
					else
					{
						myRelationship.didLOS360Check = true;
						myRelationship.LOS360CheckResult = false;
					}
				}
			}
			if (!flag)
			{
				return;
			}
			// Candidates are active-brain agents within LOSRange divided by their
			// hardToSeeFromDistance. The agent list and ID list are read in parallel by index.
			List<Agent> list = gc.activeBrainAgentList;
			List<int> list2 = gc.activeBrainAgentListIDs;
			for (int i = 0; i < gc.activeBrainAgentList.Count; i++)
			{
				if (list2[i] == agent.agentID || !(Vector2.Distance(agent.curPosition, list[i].curPosition) <= agent.LOSRange / list[i].hardToSeeFromDistance))
				{
					continue;
				}
				Agent agent2 = list[i];
				// A burning object agent in range ends the whole check for every candidate.
				if (agent2.objectAgent && (agent2.hasObjectAgentFire || agent2.assignedObjectReal.objectMultObject.onFire))
				{
					return;
				}
				Relationship relationship2 = RelList2[agent2.agentID];
				if (relationship2.relTypeCode == relStatus.Hostile || agent == agent2 || otherAgent == agent2)
				{
					continue;
				}
				// A slave-owned quest rescue target doesn't defend allies.
				if (agent.slaveOwners.Count > 0 && agent.rescueForQuest != null)
				{
					continue;
				}
				// Hostility must exist between the candidate and the ally in either direction, or
				// the ally must be Submissive to the candidate while enslaved by a player.
				relStatus relTypeCode2 = agent2.relationships.RelList2[otherAgent.agentID].relTypeCode;
				relStatus relTypeCode3 = otherAgent.relationships.RelList2[agent2.agentID].relTypeCode;
				if (relTypeCode3 != relStatus.Hostile && relTypeCode2 != relStatus.Hostile && (relTypeCode3 != relStatus.Submissive || !otherAgent.enslavedByPlayer))
				{
					continue;
				}
				// Final filters: within range by the stored distance, in view, not invisible or a
				// ghost, not in a sanctioned duel (challengedToFight 2) with the ally, deadTime
				// below 8, and full 360 sight. A Loyal enforcer won't turn on aboveTheLaw or
				// upperCrusty agents, and an enforcer acts only if the ally counts as innocent to
				// it.
				if (relationship2.distance <= agent.LOSRange / agent2.hardToSeeFromDistance && agent.movement.InVisionBoundsAgent(agent2) && !agent2.invisible && !agent2.ghost
					&& (otherAgent.challengedToFightAgentID != agent2.UID || otherAgent.challengedToFight != 2)
					&& (agent2.challengedToFightAgentID != otherAgent.UID || agent2.challengedToFight != 2)
					&& agent2.deadTime < 8f
					&& (relTypeCode != relStatus.Loyal || (!agent2.aboveTheLaw && !agent2.upperCrusty) || !agent.enforcer)
					&& (!agent.enforcer || otherAgent.statusEffects.IsInnocent(agent))
					&& agent.movement.HasLOSObject360(agent2))
				{
					SetRelHate(agent2, 5);
				}
			}
		}
		else if (relTypeCode == relStatus.Hostile)
		{
			// Hostile case, using the same range and sight rules.
			bool flag2 = true;
			if (needsLOSCheck)
			{
				flag2 = false;
				Relationship relationship3 = otherAgent.relationships.RelList2[agent.agentID];
				if (!relationship3.didLOS360Check)
				{
					if (agent.movement.HasLOSObject360(otherAgent))
					{
						flag2 = true;
						myRelationship.didLOS360Check = true;
						myRelationship.LOS360CheckResult = true;
					}
					else
					{
						myRelationship.didLOS360Check = true;
						myRelationship.LOS360CheckResult = false;
					}
				}
			}
			if (!flag2)
			{
				return;
			}
			List<Agent> list3 = gc.activeBrainAgentList;
			List<int> list4 = gc.activeBrainAgentListIDs;
			for (int j = 0; j < list3.Count; j++)
			{
				if (list4[j] == agent.agentID || !(Vector2.Distance(agent.curPosition, list3[j].curPosition) <= agent.LOSRange / list3[j].hardToSeeFromDistance))
				{
					continue;
				}
				Agent agent3 = list3[j];
				Relationship relationship4 = RelList2[agent3.agentID];
				if (relationship4.relTypeCode == relStatus.Hostile || agent == agent3 || otherAgent == agent3)
				{
					continue;
				}
				if (agent3.slaveOwners.Count > 0 && agent3.rescueForQuest != null)
				{
					continue;
				}
				// Two players are not set against each other through this path.
				if (otherAgent.isPlayer != 0 && agent3.isPlayer != 0)
				{
					continue;
				}
				relStatus relTypeCode4 = agent3.relationships.RelList2[otherAgent.agentID].relTypeCode;
				relStatus relTypeCode5 = otherAgent.relationships.RelList2[agent3.agentID].relTypeCode;
				// Same side means one employs the other, or both are NPCs.
				bool sameSide = agent3.employer == otherAgent || otherAgent.employer == agent3 || (otherAgent.isPlayer == 0 && agent3.isPlayer == 0);
				// A candidate counts as otherAgent's ally if it is Aligned toward otherAgent, or
				// if otherAgent is Aligned or Loyal toward it while they are on the same side and
				// it isn't Submissive to otherAgent.
				if (!((relTypeCode5 == relStatus.Aligned && relTypeCode4 != relStatus.Submissive && sameSide) || relTypeCode4 == relStatus.Aligned || (relTypeCode5 == relStatus.Loyal && relTypeCode4 != relStatus.Submissive && sameSide)))
				{
					continue;
				}
				if (relationship4.distance <= agent.LOSRange / agent3.hardToSeeFromDistance && agent.movement.InVisionBoundsAgent(agent3) && !agent3.invisible && !agent3.ghost
					&& (otherAgent.challengedToFightAgentID != agent3.UID || otherAgent.challengedToFight != 2)
					&& (agent3.challengedToFightAgentID != otherAgent.UID || agent3.challengedToFight != 2)
					&& agent3.deadTime < 8f
					&& agent.movement.HasLOSObject360(agent3))
				{
					SetRelHate(agent3, 5);
				}
			}
		}
	}

	/// <summary>
	/// Reacts to seeing the corpse of an Aligned agent killed by someone this agent isn't Aligned
	/// with. Within 7.4 units it marks the body searched, raises a noise pointing at the killer,
	/// has nearby allies of both raise their own noise, and reports the killing through
	/// gc.OwnCheck.
	/// </summary>
	public void DeadBodyCheck(Agent otherAgent, Relationship myRelationship)
	{
		// Skips itself, living agents, vanished bodies, sleep knock-outs and secret kills.
		if (!(agent != otherAgent) || !otherAgent.dead || otherAgent.bodyVanished || otherAgent.sleepKnockedOut || otherAgent.hasSecretKiller)
		{
			return;
		}
		// Callers without an entry pass null; the entry is then loaded and its 360 cache cleared.
		if (myRelationship == null)
		{
			myRelationship = RelList2[otherAgent.agentID];
			myRelationship.didLOS360Check = false;
			myRelationship.LOS360CheckResult = false;
		}
		relStatus relTypeCode = myRelationship.relTypeCode;
		// Runs only once per body, only with a known killer other than this agent, and not after a
		// sanctioned duel between killer and victim.
		if (relTypeCode != relStatus.Aligned || myRelationship.didDeadBodySearch || !(otherAgent.killedByAgent != null) || !(agent != otherAgent.killedByAgent) || (otherAgent.challengedToFightAgentID == otherAgent.killedByAgent.UID && otherAgent.challengedToFight == 2) || (otherAgent.killedByAgent.challengedToFightAgentID == otherAgent.UID && otherAgent.killedByAgent.challengedToFight == 2))
		{
			return;
		}
		Relationship relationship = RelList2[otherAgent.killedByAgent.agentID];
		if (relationship != null && relationship.relTypeCode != relStatus.Aligned && Vector2.Distance(agent.curPosition, otherAgent.curPosition) < 7.4f)
		{
			myRelationship.didDeadBodySearch = true;
			gc.spawnerMain.SpawnNoise(otherAgent.curPosition, 3f, null, null, otherAgent.killedByAgent, false, agent);
			List<Agent> list = gc.activeBrainAgentList;
			// Each nearby agent Aligned with both this agent and the dead one that hasn't searched
			// yet gets a noise raised on its behalf. That agent is not marked as searched here.
			for (int i = 0; i < list.Count; i++)
			{
				Agent trueAgent = list[i];
				if (!(trueAgent != agent) || !(trueAgent != otherAgent) || !(Vector2.Distance(trueAgent.curPosition, agent.curPosition) < 7.4f))
				{
					continue;
				}
				Relationship relationship2 = trueAgent.relationships.RelList2[agent.agentID];
				Relationship relationship3 = trueAgent.relationships.RelList2[otherAgent.agentID];
				if (relationship2 == null || relationship3 == null)
				{
					Debug.LogError(trueAgent + " - " + relationship2 + "(" + agent + ") - " + relationship3 + "(" + otherAgent + ")");
				}
				else if (!(relationship2.relTypeCode != relStatus.Aligned) && relationship3.relTypeCode == relStatus.Aligned && !relationship3.didDeadBodySearch)
				{
					gc.spawnerMain.SpawnNoise(otherAgent.curPosition, 3f, null, null, otherAgent.killedByAgent, false, trueAgent);
				}
			}
			// Within 8 seconds of death the killer is blamed; after that the report uses
			// gc.dummyAgent.
			if (otherAgent.deadTime < 8f)
			{
				gc.OwnCheck(otherAgent.killedByAgent, otherAgent.gameObject, "Agent", 0);
			}
			else
			{
				gc.OwnCheck(gc.dummyAgent, otherAgent.gameObject, "Agent", 0);
			}
		}
	}

	/// <summary>
	/// Handles this agent hurting hurtAgent. Every active agent that is Aligned with hurtAgent, is
	/// not Aligned with this agent and has it in sight turns Hateful toward this agent with hate 5,
	/// and so does hurtAgent. Returns true if any witness reacted. Ghostly or invisible attackers
	/// and sanctioned duels cause nothing.
	/// </summary>
	public bool HurtFriendCheck(Agent hurtAgent)
	{
		bool flag = false;
		if (!agent.ghost && !agent.invisible && (agent.challengedToFightAgentID != hurtAgent.UID || agent.challengedToFight != 2) && (hurtAgent.challengedToFightAgentID != agent.UID || hurtAgent.challengedToFight != 2))
		{
			List<Agent> list = gc.activeBrainAgentList;
			for (int i = 0; i < list.Count; i++)
			{
				Agent agent = list[i];
				if (!(agent != this.agent) || !(agent != hurtAgent) || agent.relationships.GetRelCode(hurtAgent) != relStatus.Aligned)
				{
					continue;
				}
				Relationship relationship = agent.relationships.RelList2[this.agent.agentID];
				if (relationship.relTypeCode != relStatus.Aligned && relationship.hasLOS)
				{
					agent.relationships.SetRel(this.agent, "Hateful");
					agent.relationships.SetRelHate(this.agent, 5);
					hurtAgent.relationships.SetRel(this.agent, "Hateful");
					hurtAgent.relationships.SetRelHate(this.agent, 5);
					flag = true;
				}
			}
		}
		return flag;
	}

	/// <summary>
	/// Battle appeal: teamSize × relHate × 2·health × (1 + 4·modToughness) ÷ (dist × 2.5 ×
	/// otherTeamSize). Example: team 2, hate 5, health 50, toughness 0, distance 4 and one opponent
	/// give 2·5·100·1 ÷ 10 = 100. A distance of 0 makes the divisor 0.
	/// </summary>
	public float AssessBattle(Agent otherAgent, int teamSize, int otherTeamSize, float dist, float relHate, Relationship rel)
	{
		float num = agent.health * 2f;
		return teamSize * relHate * num * (1 + agent.modToughness * 4) / (dist * 100f / 40f * otherTeamSize);
	}

	/// <summary>
	/// Flee pressure: scary factor × otherTeamSize × relHate × missing health (clamped to 1–1000) ×
	/// (1 − modToughness/4) ÷ (dist × 2.5 × teamSize × weapon factor). Example: 60 health missing,
	/// two opponents, hate 5, distance 4, alone and no modifiers give 2·5·60 ÷ 10 = 60.
	/// </summary>
	public float AssessFlee(Agent otherAgent, int teamSize, int otherTeamSize, float dist, float relHate, Relationship rel)
	{
		float num = Mathf.Clamp(agent.healthMax - agent.health, 1f, 1000f);
		float num2 = 1f;
		// Having seen a projectile weapon while holding none halves the divisor and so doubles the
		// result. equippedWeapon is read only when sawProjectileWeapon is true.
		if (rel.sawProjectileWeapon && agent.inventory.equippedWeapon.itemType != "WeaponProjectile")
		{
			num2 = 0.5f;
		}
		float num3 = 1f;
		// A scary opponent multiplies the result by 2.5.
		if (otherAgent.scary)
		{
			num3 = 2.5f;
		}
		return num3 * otherTeamSize * relHate * num * (1 - agent.modToughness / 4) / (dist * 100f / 40f * teamSize * num2);
	}

	/// <summary>
	/// Counts this agent plus allies from alignedLoyalList that are alive, not ghosts or object
	/// agents, share its prisoner value, and stand strictly within 10 units on both axes. In battle
	/// only battling NPCs count, and the result is cached for 0.4 seconds. Outside battle it is
	/// recounted on every call and the timer restarted.
	/// </summary>
	public int GetTeamSize(bool inBattle)
	{
		if (timeSinceLastTeamSizeCheck <= 0f || !inBattle)
		{
			timeSinceLastTeamSizeCheck = 0.4f;
			int num = 1;
			int num2 = 1;
			Agent agent = null;
			for (int i = 0; i < alignedLoyalList.Count; i++)
			{
				agent = alignedLoyalList[i];
				// Inactive-brain NPCs and agents without goals are skipped. Players are exempt
				// from the active-brain and battle-goal tests.
				if (agent.brain.Goals.Count <= 0 || (!agent.brain.active && agent.isPlayer <= 0) || agent.agentID == this.agent.agentID || agent.dead || agent.ghost || agent.objectAgent || (inBattle && agent.mostRecentGoalCode != goalType.Battle && agent.isPlayer <= 0) || this.agent.prisoner != agent.prisoner || !(this.agent.curPosX > agent.curPosX - 10f) || !(this.agent.curPosX < agent.curPosX + 10f) || !(this.agent.curPosY > agent.curPosY - 10f) || !(this.agent.curPosY < agent.curPosY + 10f))
				{
					continue;
				}
				// Only one player ally adds to the size. num2 starts at 1, so the first player
				// brings it to 2 and counts, and later players don't. Example: two NPC allies and
				// three player allies give 1 + 2 + 1 = 4.
				if (agent.isPlayer != 0)
				{
					num2++;
					if (num2 <= 2)
					{
						num++;
					}
				}
				else
				{
					num++;
				}
			}
			curTeamSize = num;
			return num;
		}
		return curTeamSize;
	}

	/// <summary>
	/// Chance that otherAgent is the threat, from both team sizes: their side scores 1.5 per
	/// member, this side 1 plus 1.5 per member. Example: 1 versus 2 gives 3 ÷ (3 + 2.5) = 54 after
	/// truncation, which is then passed through otherAgent.DetermineLuck.
	/// </summary>
	public int FindThreat(Agent otherAgent, bool doingCalculation)
	{
		float num = 0f;
		float num2 = 1f;
		int teamSize = GetTeamSize(inBattle: false);
		int teamSize2 = otherAgent.relationships.GetTeamSize(inBattle: false);
		num2 += (float)teamSize * 1.5f;
		num += (float)teamSize2 * 1.5f;
		float num3 = num + num2;
		int num4 = (int)(num / num3 * 100f);
		return otherAgent.DetermineLuck(num4, "FindThreat", doingCalculation);
	}

	/// <summary>
	/// Base agreement chance by relation: Aligned 100, Loyal 70, Friendly 50, anything else 0,
	/// adjusted by otherAgent.DetermineLuck.
	/// </summary>
	public int FindAskPercentage(Agent otherAgent, bool doingCalculation)
	{
		float num = 0f;
		relStatus relCode = GetRelCode(otherAgent);
		switch (relCode)
		{
		case relStatus.Aligned:
			num = 100f;
			break;
		case relStatus.Friendly:
			num = 50f;
			break;
		case relStatus.Loyal:
			num = 70f;
			break;
		}
		int num2 = (int)num;
		return otherAgent.DetermineLuck(num2, "FindAskPercentage", doingCalculation);
	}

	/// <summary>
	/// Hard trespass response: hate 5 toward an agent this one holds in none of the Aligned, Loyal,
	/// Friendly, Submissive or Hostile codes. The agent must stand on a non-wall tile of this
	/// agent's owner in its chunk (ownerID 99 matching any nonzero owner), or anywhere when
	/// levelShape is 2. Object agents, NPC enforcers and firefighters, and holders of a
	/// PropertyDeed are exempt.
	/// </summary>
	public void ProtectOwned(Agent otherAgent, Relationship myRelationship)
	{
		relStatus relTypeCode = myRelationship.relTypeCode;
		TileData curTileData = otherAgent.curTileData;
		if (relTypeCode != relStatus.Aligned && relTypeCode != relStatus.Loyal && relTypeCode != relStatus.Friendly && relTypeCode != relStatus.Submissive && relTypeCode != relStatus.Hostile && (((curTileData.owner == agent.ownerID || (agent.ownerID == 99 && curTileData.owner != 0)) && curTileData.chunkID == agent.startingChunk) || gc.levelShape == 2) && !otherAgent.objectAgent && (!otherAgent.enforcer || otherAgent.isPlayer != 0) && (!otherAgent.firefighter || otherAgent.isPlayer != 0) && !otherAgent.inventory.HasItem("PropertyDeed") && curTileData.wallSide == wallSideType.None)
		{
			SetRelHate(otherAgent, 5);
		}
	}

	/// <summary>
	/// Warn-then-act response for owners, mugging gang leaders, accosting cop bots and mayor
	/// guards. While the target qualifies, an owner makes it Annoyed with 2 strikes, a gang marks
	/// it for mugging, and a cop bot accosts it. Its countdown drops by 0.1 per call as warnings
	/// are spoken, and at 0 the agent attacks with hate 5. A warning this agent gave is cleared
	/// once the target no longer qualifies.
	/// </summary>
	public void ProtectOwnedLight(Agent otherAgent, Relationship myRelationship)
	{
		relStatus relTypeCode = myRelationship.relTypeCode;
		TileData curTileData = otherAgent.curTileData;
		bool flag = false;
		// A gang leader busy mugging someone else ignores other targets.
		if (agent.gangLeader && agent.doingMugging != -1 && otherAgent.agentID != agent.doingMugging)
		{
			return;
		}
		// A free cop bot accosts only targets its security beams flag; a busy one deals only with
		// its own target.
		if (agent.copBot)
		{
			if (agent.doingMugging == -1 && otherAgent.copBotAccosting == -1)
			{
				if (!agent.agentSecurityBeams.CheckAccost(otherAgent))
				{
					return;
				}
			}
			else if (otherAgent.copBotAccosting != agent.agentID)
			{
				return;
			}
		}
		// The target qualifies when it is Neutral (or Annoyed before any mugging) and inside this
		// agent's owned chunk area, or anywhere on levelShape 2. A gang leader can also target a
		// player on unowned ground or one already mugged by its gang; cop bots and mayor guards
		// can target anyone. In every case this agent has no employer, the target isn't an object
		// agent, NPC enforcer or NPC firefighter, and it was measured at a positive distance
		// unless this agent is following.
		bool canWarn = (relTypeCode == relStatus.Neutral || (relTypeCode == relStatus.Annoyed && !agent.hasMugged))
			&& ((agent.ownerID != 0 && (((curTileData.owner == agent.ownerID || (agent.ownerID == 99 && curTileData.owner != 0)) && curTileData.chunkID == agent.startingChunk) || gc.levelShape == 2)) || (agent.gangLeader && otherAgent.isPlayer != 0 && (curTileData.owner == 0 || otherAgent.gangMugging == agent.gang)) || agent.copBot || agent.guardingMayor)
			&& !agent.hasEmployer && !otherAgent.objectAgent
			&& (!otherAgent.enforcer || otherAgent.isPlayer != 0)
			&& (!otherAgent.firefighter || otherAgent.isPlayer != 0)
			&& (agent.brain.Goals[0].goalCode == goalType.Follow || myRelationship.distance > 0f);
		if (!canWarn)
		{
			flag = true;
		}
		else
		{
			bool flag2 = true;
			bool flag3 = false;
			bool flag4 = false;
			if (agent.guardingMayor && otherAgent.inventory.equippedArmor != null && otherAgent.inventory.equippedArmor.invItemName == "MayorBadge")
			{
				flag4 = true;
			}
			// Exemptions: a PropertyDeed spares a target from owners, and a MayorBadge spares it
			// from mayor guards. Gang leaders spare targets who can't speak English, were in
			// combat recently, or have a protector.
			if (((!otherAgent.inventory.HasItem("PropertyDeed") && !agent.gangLeader && !agent.copBot && !agent.guardingMayor) || agent.gangLeader || agent.copBot || (agent.guardingMayor && !flag4)) && (!agent.gangLeader || !otherAgent.statusEffects.hasTrait("CantSpeakEnglish")) && (!agent.gangLeader || !otherAgent.inCombatRecently) && (!agent.gangLeader || !otherAgent.hasProtector))
			{
				if (!agent.gangLeader && !agent.copBot && !agent.guardingMayor)
				{
					if (relTypeCode != relStatus.Annoyed)
					{
						SetRel(otherAgent, "Annoyed");
					}
					if (myRelationship.relStrikes != 2)
					{
						myRelationship.relStrikes = 2;
					}
					gc.spawnerMain.SpawnDanger(agent, "Targeted", "AnnoyedAgent", otherAgent);
				}
				else if (agent.gangLeader)
				{
					// A gang leader flags every player as being mugged by its gang and pulls its
					// gang members into following it. If any member is busy interacting, both the
					// dialogue and the attack are disabled.
					if (!agent.guardingMayor)
					{
						for (int i = 0; i < gc.playerAgentList.Count; i++)
						{
							gc.playerAgentList[i].gangMugging = agent.gang;
						}
						for (int j = 0; j < agent.gangMembers.Count; j++)
						{
							Agent agent2 = agent.gangMembers[j];
							agent2.objectMult.SetGangMugging();
							if (agent2.gang == agent.gang)
							{
								if (agent2.agentID != agent.agentID)
								{
									agent2.SetFollowing(agent);
								}
								if (agent2.someoneInteracting)
								{
									flag2 = false;
									flag3 = true;
								}
								agent2.objectMult.NetworkmustBeGuilty = true;
							}
						}
					}
				}
				else if (agent.copBot)
				{
					agent.objectMult.SetCopBotAccosting();
				}
				if (flag2)
				{
					// At 0.1 per call, a countdown of 10 takes about a hundred calls to reach 0
					// and trigger the attack.
					if (myRelationship.annoyedCountdown > 0f)
					{
						myRelationship.annoyedCountdown -= 0.1f;
					}
					if (agent.listeningToAgentsJoke == null && agent.mostRecentGoalCode != goalType.DoNothing)
					{
						if (agent.gangLeader)
						{
							if (!agent.SomeoneSaying("Mug") && myRelationship.annoyedCountdown > 0f)
							{
								agent.SayDialogue("Mug");
							}
						}
						else if (agent.copBot)
						{
							if (myRelationship.annoyedCountdown > 0f)
							{
								if (agent.agentSecurityBeams.securityType == "Normal")
								{
									agent.SayDialogue("Mug");
								}
								else if (agent.agentSecurityBeams.securityType == "ID")
								{
									agent.SayDialogue("MugID");
								}
								else if (agent.agentSecurityBeams.securityType == "Weapons")
								{
									agent.SayDialogue("MugWeapons");
								}
							}
						}
						else if (agent.guardingMayor)
						{
							if (!agent.SomeoneSaying("MugMayor") && myRelationship.annoyedCountdown > 0f)
							{
								agent.SayDialogue("MugMayor");
							}
						}
						else if (!agent.SomeoneSaying("AnnoyedGetOut"))
						{
							agent.SayDialogue("AnnoyedGetOut");
						}
					}
				}
				agent.cantSleep = true;
				// The noise spawns on calls where the counter is 0. The counter runs 0, 1, 2, 3
				// and then back to 0, so calls 1, 5, 9 and so on spawn it.
				if (protectOwnedNoiseNum == 0)
				{
					gc.spawnerMain.SpawnNoise(otherAgent.curPosLateUpdate, 1f, null, "Trespassing", otherAgent);
					protectOwnedNoiseNum++;
				}
				else
				{
					protectOwnedNoiseNum++;
					if (protectOwnedNoiseNum == 4)
					{
						protectOwnedNoiseNum = 0;
					}
				}
				// Among several targets, the nearest one seen so far becomes canWarn; only that
				// target can be mugged, accosted or attacked.
				if (myRelationship.distance < agent.canWarnBestDist)
				{
					agent.canWarnBestDist = myRelationship.distance;
					agent.canWarn = otherAgent;
					if (agent.gangLeader)
					{
						agent.doingMugging = otherAgent.agentID;
					}
					else if (agent.copBot)
					{
						agent.doingMugging = otherAgent.agentID;
						agent.agentSecurityBeams.DoAccost(otherAgent);
					}
					agent.justWarnedID = otherAgent.agentID;
					if (myRelationship.annoyedCountdown <= 0f && agent.listeningToAgentsJoke == null)
					{
						bool flag5 = true;
						// A gang leader seeing an enforcer backs off, says CopsNearby once (the -5
						// marker stops repeats), and doesn't attack.
						if (agent.gangLeader)
						{
							if (EnforcerCheck() != null)
							{
								flag5 = false;
								if (myRelationship.annoyedCountdown != -5f)
								{
									agent.SayDialogue("CopsNearby");
									myRelationship.annoyedCountdown = -5f;
								}
							}
							if (flag3)
							{
								flag5 = false;
							}
						}
						else if (agent.copBot && agent.someoneInteracting)
						{
							flag5 = false;
						}
						// On attack the target gets hate 5. For gangs, every member also hates the
						// target, all are marked as having mugged, and the mugging flags are
						// cleared. Cop bots instead release the target and reset the countdown to
						// 10.
						if (flag5)
						{
							agent.Say(string.Empty);
							SetRelHate(otherAgent, 5);
							if (agent.gangLeader)
							{
								for (int k = 0; k < agent.gangMembers.Count; k++)
								{
									if (agent.gangMembers[k] != agent)
									{
										agent.gangMembers[k].relationships.SetRelHate(otherAgent, 5);
									}
									agent.gangMembers[k].hasMugged = true;
								}
								for (int l = 0; l < agent.gc.playerAgentList.Count; l++)
								{
									agent.gc.playerAgentList[l].gangMugging = 0;
								}
								agent.objectMult.SetGangMuggingOff();
								agent.doingMugging = -1;
								if (myRelationship.hasLOS360)
								{
									agent.SetJustHitByAgent(otherAgent);
								}
							}
							else if (agent.copBot)
							{
								otherAgent.copBotAccosting = -1;
								myRelationship.annoyedCountdown = 10f;
								agent.objectMult.SetCopBotAccostingOff();
								agent.doingMugging = -1;
							}
							else
							{
								agent.SetJustHitByAgent(otherAgent);
							}
						}
					}
				}
			}
			else
			{
				flag = true;
			}
		}
		// Clears the speech bubble only if it still shows this agent's warning line.
		if (flag && agent.justWarnedID == otherAgent.agentID)
		{
			if (agent.talkText != null)
			{
				if (agent.gangLeader)
				{
					if (agent.talkText.myText.text == gc.nameDB.GetName(agent.agentName + "_Mug", "Dialogue") || agent.talkText.myText.text == gc.nameDB.GetName("NA_Mug", "Dialogue"))
					{
						agent.Say(string.Empty);
					}
				}
				else if (agent.copBot)
				{
					if (agent.talkText.myText.text == gc.nameDB.GetName("CopBot_Mug", "Dialogue"))
					{
						agent.Say(string.Empty);
					}
				}
				else if (agent.guardingMayor)
				{
					if (agent.talkText.myText.text == gc.nameDB.GetName("NA_MugMayor", "Dialogue"))
					{
						agent.Say(string.Empty);
					}
				}
				else if (agent.talkText.myText.text == gc.nameDB.GetName(agent.agentName + "_AnnoyedGetOut", "Dialogue") || agent.talkText.myText.text == gc.nameDB.GetName("NA_AnnoyedGetOut", "Dialogue"))
				{
					agent.Say(string.Empty);
				}
			}
			agent.justWarnedID = -1;
		}
	}

	/// <summary>
	/// Releases every agent this cop bot is accosting: each accost marker goes back to -1, each
	/// countdown back to 10, and the bot's mugging state is cleared.
	/// </summary>
	public void StopMugging()
	{
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (agent.copBotAccosting == this.agent.agentID)
			{
				agent.copBotAccosting = -1;
				Relationship relationship = GetRelationship(agent);
				relationship.annoyedCountdown = 10f;
				this.agent.objectMult.SetCopBotAccostingOff();
				this.agent.doingMugging = -1;
			}
		}
	}

	/// <summary>
	/// Handles an offence at a position rather than on an object. It applies when this agent has a
	/// nonzero ownerID equal to myOwner (or 99) and the same starting chunk, or is an enforcer and
	/// the offender is not above the law. Aligned and Loyal offenders are ignored. Direct sight
	/// confirms the offence; otherwise a fresh noise at the spot lets the agent hear it.
	/// </summary>
	public void OwnCheckPosition(Agent otherAgent, Vector2 myPosition, int myOwner, int myStartingChunk, int strikes)
	{
		if (!((agent.ownerID != 0 && (agent.ownerID == myOwner || agent.ownerID == 99) && agent.startingChunk == myStartingChunk) || (agent.enforcer && !otherAgent.aboveTheLaw && !otherAgent.upperCrusty)))
		{
			return;
		}
		if (GetRel(otherAgent) == "Aligned" || GetRel(otherAgent) == "Loyal")
		{
			return;
		}
		bool flag = false;
		bool flag2 = false;
		if (otherAgent.invisible || otherAgent.ghost)
		{
			flag2 = true;
		}
		if (agent.movement.HasLOSObjectNormal(otherAgent) && !flag2 && agent.movement.InVisionBoundsAgent(otherAgent) && agent.movement.InVisionBoundsPos(myPosition))
		{
			flag = true;
		}
		Noise noise = null;
		List<Noise> list = gc.noiseList;
		for (int i = 0; i < list.Count; i++)
		{
			noise = gc.noiseList[i];
			// A noise is heard if this agent is within its radius, if it came from a bullet and
			// the offender is within 10.8 units, or if the offender is within 0.96 units of the
			// noise and this agent is within the noise radius of the offender.
			if (!(Vector2.Distance(agent.curPosition, noise.curPosition) < noise.noiseDistance) && (!noise.bulletMadeNoise || !(Vector2.Distance(agent.curPosition, otherAgent.curPosition) < 10.8f)) && (!(Vector2.Distance(agent.curPosition, otherAgent.curPosLateUpdate) < noise.noiseDistance) || !(Vector2.Distance(otherAgent.curPosition, noise.curPosition) < 0.96f)))
			{
				continue;
			}
			// Only a noise within 0.512 units of the spot and with timeTotal 0 is taken; the first
			// such noise ends the search.
			if (!(Vector2.Distance(myPosition, noise.curPosition) < 0.512f) || noise.timeTotal != 0f)
			{
				continue;
			}
			// Hearing plus 360 sight of both offender and spot counts as seeing. An enforcer who
			// only hears raises gc.EnforcerAlert. Other agents attach a NoiseCrime and restart the
			// noise so it gets investigated, with bullet noises moved onto the offender.
			if (agent.movement.HasLOSObject360(otherAgent) && !flag2 && agent.movement.HasLOSPosition360(myPosition) && agent.movement.InVisionBoundsAgent(otherAgent) && !agent.statusEffects.hasStatusEffect("HearingBlocked"))
			{
				flag = true;
			}
			else if (agent.enforcer)
			{
				gc.EnforcerAlert(otherAgent, noise.noiseDistance, noise.curPosition, strikes);
			}
			else
			{
				noise.timeLeft = 5f;
				NoiseCrime noiseCrime = new NoiseCrime();
				noiseCrime.criminal = otherAgent;
				if (otherAgent != null)
				{
					noiseCrime.hasCriminal = true;
				}
				noiseCrime.victim = agent;
				if (gc.levelType == "Tutorial")
				{
					noiseCrime.strikes = 1;
				}
				else
				{
					noiseCrime.strikes = strikes;
				}
				noise.noiseCrimes.Add(noiseCrime);
				noise.state = 0;
				noise.initialPause = noise.standardInitialPause;
				if (noise.bulletMadeNoise)
				{
					noise.curPosition = otherAgent.curPosLateUpdate;
				}
				if (strikes == 0)
				{
					agent.cantSleep = true;
				}
			}
			break;
		}
		if (!flag)
		{
			return;
		}
		// Enforcers act only on Neutral or Annoyed offenders who aren't enforcers themselves.
		bool flag3 = true;
		if (agent.enforcer)
		{
			string rel = GetRel(otherAgent);
			if ((rel != "Neutral" && rel != "Annoyed") || otherAgent.enforcer)
			{
				flag3 = false;
			}
		}
		if (!flag3)
		{
			return;
		}
		// Strikes 0 means immediate hate 5 rather than leniency. A positive count adds strikes
		// instead, and a negative count does nothing.
		if (strikes == 0)
		{
			SetRelHate(otherAgent, 5);
		}
		else if (strikes > 0)
		{
			AddStrikes(otherAgent, strikes);
		}
	}

	/// <summary>
	/// Central response to a damaging or trespassing act by otherAgent. tagType says what was hit:
	/// 1 an object, 2 an object's child sprite (a grandchild when extraSprite is set), 3 an item, 4
	/// a wall tile or fire, 5 an agent, 6 an agent's grandchild. ownCheckType then selects one of
	/// three modes: Agent for harm to someone this agent is Aligned with, Door for entering, and
	/// anything else for property damage. flag records whether the act is checked at all.
	/// </summary>
	public void OwnCheck(Agent otherAgent, GameObject affectedGameObject, int tagType, string ownCheckType, bool extraSprite, int strikes, Fire fire)
	{
		bool flag = true;
		int owner = 0;
		int chunkID = 0;
		ObjectReal objectReal = null;
		Item item = null;
		Agent affectedAgent = null;
		bool followThroughDoor = false;
		bool flag1 = false;
		bool flag2 = false;
		bool flag3 = false;
		bool flag4 = false;
		bool flag5 = false;
		bool flag6 = false;
		switch (tagType)
		{
		case 1:
			flag1 = true;
			break;
		case 2:
			flag2 = true;
			break;
		case 3:
			flag3 = true;
			break;
		case 4:
			flag4 = true;
			break;
		case 5:
			flag5 = true;
			break;
		case 6:
			flag6 = true;
			break;
		}
		if (flag2 || flag1)
		{
			if (flag2)
			{
				if (extraSprite)
				{
					objectReal = affectedGameObject.transform.parent.transform.parent.GetComponent<ObjectReal>();
				}
				else
				{
					objectReal = affectedGameObject.transform.parent.GetComponent<ObjectReal>();
				}
			}
			else
			{
				objectReal = affectedGameObject.GetComponent<ObjectReal>();
			}
			// Ownership and chunk come from the object. Prison objects other than doors, windows,
			// security cameras and laser emitters are exempt.
			owner = objectReal.owner;
			chunkID = objectReal.startingChunk;
			if (objectReal.prisonObject > 0 && !objectReal.objectName.Equals("Door") && !objectReal.objectName.Equals("Window") && !objectReal.objectName.Equals("SecurityCam") && !objectReal.objectName.Equals("LaserEmitter"))
			{
				flag = false;
			}
			if (objectReal.noOwnCheck)
			{
				flag = false;
			}
			// Opening a door is not an offence for anyone this agent holds as Aligned, Loyal,
			// Friendly or Submissive.
			if (objectReal.objectName.Equals("Door") && ((Door)(object)objectReal).openingOwnCheck)
			{
				relStatus relTypeCode = RelList2[otherAgent.agentID].relTypeCode;
				if (relTypeCode == relStatus.Aligned || relTypeCode == relStatus.Loyal || relTypeCode == relStatus.Friendly || relTypeCode == relStatus.Submissive)
				{
					flag = false;
				}
			}
			// Breaking an already truly destroyed window carries 0 strikes.
			if (objectReal.objectName.Equals("Window") && ownCheckType != "AgentBody" && ((Window)(object)objectReal).reallyDestroyedWindow)
			{
				strikes = 0;
			}
			// Several cases set strikes to 0: quest objects, protection mode 1, and objects marked
			// for no strikes. Zero does not spare the offender, because a witnessed act with 0
			// strikes sets hate to 5.
			if (objectReal.destroyForQuest != null || objectReal.useForQuest != null || agent.objectMult.modProtectsProperty == 1)
			{
				strikes = 0;
			}
			else if (objectReal.noStrikesIfDestroyed && objectReal.destroying && ownCheckType != "AgentBody")
			{
				strikes = 0;
			}
			else if (objectReal.noStrikesIfHit && ownCheckType != "AgentBody")
			{
				strikes = 0;
			}
			else if (!objectReal.strikeOnHit && !objectReal.destroying && strikes != 0 && !(objectReal == otherAgent.hoistingObject) && !objectReal.tempCanOwnCheck)
			{
				// Objects that don't strike on hit are ignored unless they are being destroyed,
				// hoisted by the offender or temporarily checkable, or the call already carries 0
				// strikes.
				flag = false;
			}
			if (otherAgent.statusEffects.hasTrait("NoOwnCheckOnBreak") && ownCheckType != "Operating")
			{
				flag = false;
			}
			// An unemployed agent follows someone who offends through a door, if it notices.
			if (objectReal.objectName.Equals("Door") && ownCheckType != "AgentBody" && !agent.hasEmployer)
			{
				followThroughDoor = true;
			}
		}
		else if (flag3)
		{
			item = affectedGameObject.GetComponent<Item>();
			owner = item.startingOwner;
			chunkID = item.startingChunk;
			if (item.prisonObject > 0)
			{
				flag = false;
			}
		}
		else if (flag4)
		{
			// Fire offences use the burning wall's owner and chunk; other wall hits use the tile
			// under the object.
			if (ownCheckType.Equals("Fire"))
			{
				owner = fire.wallOwner;
				chunkID = fire.wallStartingChunk;
			}
			else
			{
				TileData tileData = gc.tileInfo.GetTileData(affectedGameObject.transform.position);
				owner = tileData.owner;
				chunkID = tileData.chunkID;
			}
			if (agent.objectMult.modProtectsProperty == 1)
			{
				strikes = 0;
			}
			if (otherAgent.statusEffects.hasTrait("NoOwnCheckOnBreak"))
			{
				flag = false;
			}
		}
		else if (flag5)
		{
			// Owner and chunk stay 0 for agent targets.
			affectedAgent = affectedGameObject.GetComponent<Agent>();
		}
		else if (flag6)
		{
			affectedAgent = affectedGameObject.transform.parent.transform.parent.GetComponent<Agent>();
		}
		if (!flag)
		{
			return;
		}
		if (ownCheckType == "Agent")
		{
			bool flag8 = false;
			bool flag9 = false;
			if (otherAgent.invisible || otherAgent.ghost)
			{
				flag9 = true;
			}
			// Agent mode covers only harm to someone this agent is Aligned with. It sees the act
			// directly, or hears a noise within 7.4 units of itself and 0.512 of the victim. A
			// noise heard but not seen gets a NoiseCrime, with its radius set to 7.4 and its
			// volume to 1. Seeing the act means hate 5 toward the offender. Unlike the other
			// modes, every matching noise is processed.
			if (RelList2[affectedAgent.agentID].relTypeCode == relStatus.Aligned)
			{
				if (agent.movement.HasLOSObjectNormal(otherAgent) && !flag9 && agent.movement.InVisionBoundsAgent(otherAgent))
				{
					flag8 = true;
				}
				Noise noise = null;
				Vector2 curPosition = affectedGameObject.transform.position;
				List<Noise> list = gc.noiseList;
				for (int i = 0; i < list.Count; i++)
				{
					noise = gc.noiseList[i];
					if (Vector2.Distance(agent.curPosition, noise.curPosition) < 7.4f && Vector2.Distance(curPosition, noise.curPosition) < 0.512f)
					{
						if (agent.movement.HasLOSObject360(otherAgent) && !flag9 && agent.movement.HasLOSPosition360(curPosition) && agent.movement.InVisionBoundsAgent(otherAgent) && !agent.statusEffects.hasStatusEffect("HearingBlocked"))
						{
							flag8 = true;
						}
						else
						{
							noise.timeLeft = 5f;
							NoiseCrime noiseCrime = new NoiseCrime();
							noiseCrime.criminal = otherAgent;
							if (otherAgent != null)
							{
								noiseCrime.hasCriminal = true;
							}
							noiseCrime.victim = agent;
							noiseCrime.playfieldObject = affectedAgent;
							noise.noiseCrimes.Add(noiseCrime);
							noise.noiseDistance = 7.4f;
							noise.volume = 1f;
							noise.initialPause = noise.standardInitialPause;
							if (strikes == 0)
							{
								agent.cantSleep = true;
							}
						}
					}
				}
				if (flag8)
				{
					SetRelHate(otherAgent, 5);
				}
			}
		}
		else if (!ownCheckType.Equals("Door"))
		{
			// Property mode applies when this agent owns the damaged property (owner match or 99,
			// same chunk, or any chunk when ownerID exceeds 1000), or is an enforcer and the
			// offender isn't above the law, or is an enforcer and the owner is 888. In every case
			// the offender must not be Aligned or Loyal.
			relStatus relTypeCode2 = RelList2[otherAgent.agentID].relTypeCode;
			if (((agent.ownerID != 0 && (agent.ownerID == owner || agent.ownerID == 99) && (agent.startingChunk == chunkID || agent.ownerID > 1000)) || (agent.enforcer && !otherAgent.aboveTheLaw && !otherAgent.upperCrusty) || (agent.enforcer && owner == 888)) && relTypeCode2 != relStatus.Aligned && relTypeCode2 != relStatus.Loyal)
			{
				bool flag10 = false;
				bool flag11 = false;
				if (otherAgent.invisible || otherAgent.ghost)
				{
					flag11 = true;
				}
				Vector2 curPosition2 = affectedGameObject.transform.position;
				// For fire, an enforcer must see both the offender and the wall helper; without
				// that it ignores the fire entirely.
				if (ownCheckType == "Fire")
				{
					if (fire.ownCheckWallHelper != null && agent.movement.HasLOSObjectNormal(otherAgent) && !flag11 && agent.movement.HasLOSPositionNormal(fire.ownCheckWallHelper.position) && agent.movement.InVisionBoundsAgent(otherAgent))
					{
						flag10 = true;
					}
					if (agent.enforcer && !flag10)
					{
						return;
					}
				}
				if (agent.movement.HasLOSObjectNormal(otherAgent) && !flag11 && agent.movement.InVisionBoundsAgent(otherAgent) && agent.movement.InVisionBoundsPos(curPosition2))
				{
					flag10 = true;
				}
				// Damage to a door counts as seen whenever the offender itself is in sight.
				if (agent.movement.HasLOSObjectNormal(otherAgent) && !flag11 && agent.movement.InVisionBoundsAgent(otherAgent))
				{
					ObjectReal affectedObject = affectedGameObject.GetComponent<ObjectReal>();
					if (affectedObject != null && affectedObject.objectName == "Door")
					{
						flag10 = true;
					}
				}
				Noise noise2 = null;
				List<Noise> list2 = gc.noiseList;
				for (int j = 0; j < list2.Count; j++)
				{
					noise2 = gc.noiseList[j];
					// The same hearing test as in OwnCheckPosition.
					if (!(Vector2.Distance(agent.curPosition, noise2.curPosition) < noise2.noiseDistance) && (!noise2.bulletMadeNoise || !(Vector2.Distance(agent.curPosition, otherAgent.curPosition) < 10.8f)) && (!(Vector2.Distance(agent.curPosition, otherAgent.curPosition) < noise2.noiseDistance) || !(Vector2.Distance(otherAgent.curPosition, noise2.curPosition) < 0.96f)))
					{
						continue;
					}
					// The noise must be fresh (timeTotal 0) and near the damage: within 0.512
					// units normally, 2.048 for a volume-3 noise from an Explosion, and 0.768 for
					// wall tiles. For Security any distance qualifies.
					if ((!(Vector2.Distance(curPosition2, noise2.curPosition) < 0.512f) && !(ownCheckType == "Explosion" && noise2.volume == 3f && Vector2.Distance(curPosition2, noise2.curPosition) < 2.048f) && (!flag4 || !(Vector2.Distance(curPosition2, noise2.curPosition) < 0.768f)) && !(ownCheckType == "Security")) || noise2.timeTotal != 0f)
					{
						continue;
					}
					if (agent.movement.HasLOSObject360(otherAgent) && !flag11 && agent.movement.HasLOSPosition360(curPosition2) && agent.movement.InVisionBoundsAgent(otherAgent) && !agent.statusEffects.hasStatusEffect("HearingBlocked"))
					{
						flag10 = true;
					}
					else
					{
						bool flag12 = false;
						// An enforcer guarding a PowerBox or ATMMachine handles the noise like an
						// owner instead of raising an alert.
						if (agent.enforcer && agent.guardingSomething && objectReal != null && (objectReal.objectName.Equals("PowerBox") || objectReal.objectName.Equals("ATMMachine")))
						{
							flag12 = true;
						}
						if (agent.enforcer && !flag12)
						{
							gc.EnforcerAlert(otherAgent, noise2.noiseDistance, noise2.curPosition, strikes);
						}
						else
						{
							noise2.timeLeft = 5f;
							NoiseCrime noiseCrime2 = new NoiseCrime();
							noiseCrime2.criminal = otherAgent;
							if (otherAgent != null)
							{
								noiseCrime2.hasCriminal = true;
							}
							noiseCrime2.victim = agent;
							noiseCrime2.playfieldObject = objectReal;
							if (gc.levelType == "Tutorial")
							{
								noiseCrime2.strikes = 1;
							}
							else
							{
								noiseCrime2.strikes = strikes;
							}
							noise2.noiseCrimes.Add(noiseCrime2);
							noise2.state = 0;
							noise2.initialPause = noise2.standardInitialPause;
							if (noise2.bulletMadeNoise)
							{
								noise2.curPosition = otherAgent.curPosLateUpdate;
							}
							if (strikes == 0)
							{
								agent.cantSleep = true;
							}
							// Harm to a body gives 2 strikes when the offender is alive. Whoever
							// just hit the offender, or else its opponent, is named as second
							// culprit, excluding this agent, invisible agents and dummies.
							if (ownCheckType == "AgentBody")
							{
								if (strikes > 0 && !otherAgent.dead)
								{
									noiseCrime2.strikes = 2;
								}
								if (otherAgent.hasJustHitByAgent && otherAgent.justHitByAgent != agent && !otherAgent.justHitByAgent.invisible && !otherAgent.justHitByAgent.isDummy)
								{
									noiseCrime2.criminal2 = otherAgent.justHitByAgent;
									noiseCrime2.hasCriminal2 = true;
								}
								if (noiseCrime2.criminal2 == null && otherAgent.opponent != null && otherAgent.opponent != agent && !otherAgent.opponent.invisible)
								{
									noiseCrime2.criminal2 = otherAgent.opponent;
									noiseCrime2.hasCriminal2 = true;
								}
							}
						}
					}
					// After a matched noise, a door offender is followed for a while, unless it is
					// invisible, or this agent didn't see it and has HearingBlocked.
					if (followThroughDoor && !otherAgent.statusEffects.hasStatusEffect("Invisible") && (flag10 || !agent.statusEffects.hasStatusEffect("HearingBlocked")))
					{
						agent.job = "Follow";
						agent.jobCode = jobType.Follow;
						agent.SetFollowing(otherAgent);
						StartCoroutine(StopFollowing("Door"));
						if (agent.brain.Goals[0].goalCode != goalType.Battle && agent.brain.Goals[0].goalCode != goalType.Flee)
						{
							gc.spawnerMain.SpawnStateIndicator(agent, "Search");
						}
					}
					break;
				}
				// The same enforcer filter as in OwnCheckPosition applies. Body harm then gives 2
				// strikes to the offender and to the agent that just hit it, or else its opponent.
				// Otherwise strikes 0 means hate 5, and positive strikes are added.
				if (flag10)
				{
					bool flag13 = true;
					if (agent.enforcer)
					{
						if ((relTypeCode2 != relStatus.Neutral && relTypeCode2 != relStatus.Annoyed) || otherAgent.enforcer)
						{
							flag13 = false;
						}
					}
					if (!flag13)
					{
						return;
					}
					if (ownCheckType == "AgentBody")
					{
						if (strikes > 0 && !otherAgent.dead)
						{
							SetStrikes(otherAgent, 2);
						}
						bool flag14 = false;
						if (otherAgent.hasJustHitByAgent && otherAgent.justHitByAgent != agent && !otherAgent.justHitByAgent.invisible && !otherAgent.justHitByAgent.isDummy)
						{
							SetStrikes(otherAgent.justHitByAgent, 2);
							flag14 = true;
						}
						if (!flag14 && otherAgent.opponent != null && otherAgent.opponent != agent && !otherAgent.opponent.invisible)
						{
							SetStrikes(otherAgent.opponent, 2);
						}
					}
					else if (strikes == 0)
					{
						SetRelHate(otherAgent, 5);
					}
					else if (strikes > 0)
					{
						AddStrikes(otherAgent, strikes);
					}
				}
			}
		}
		else
		{
			// Door mode casts objectReal to Door, so tagType must be 1 or 2. It acts only for an
			// owner of the door's chunk, when the door isn't open to visitors, the offender isn't
			// Friendly, Aligned, Loyal or Submissive, and its hate is under 5. The door must also
			// matter: protection mode 1, extraVar 2, or a prison door of another chunk. Agents
			// with HearingBlocked ignore it.
			relStatus relTypeCode3 = RelList2[otherAgent.agentID].relTypeCode;
			Door door = (Door)(object)objectReal;
			if (agent.ownerID == 0 || (agent.ownerID != owner && agent.ownerID != 99) || agent.startingChunk != chunkID || door.canComeIn || relTypeCode3 == relStatus.Friendly || relTypeCode3 == relStatus.Aligned || relTypeCode3 == relStatus.Loyal || !(GetRelHate(otherAgent) < 5f) || relTypeCode3 == relStatus.Submissive || (agent.objectMult.modProtectsProperty != 1 && objectReal.extraVar != 2 && (objectReal.prisonObject <= 0 || otherAgent.startingChunk == agent.startingChunk)) || agent.statusEffects.hasStatusEffect("HearingBlocked"))
			{
				return;
			}
			// A guarding agent reacts within 1.92 units of the door or on sight, hating the
			// intruder and following it if it follows no one yet. Other agents need normal sight.
			if (agent.mostRecentGoalCode == goalType.Guard)
			{
				bool flag15 = false;
				if (otherAgent.invisible || otherAgent.ghost)
				{
					flag15 = true;
				}
				if (Vector2.Distance(agent.curPosition, affectedGameObject.transform.position) < 1.92f || agent.movement.HasLOSAgent(otherAgent))
				{
					if (!flag15)
					{
						SetRelHate(otherAgent, 5);
						if (agent.following == null)
						{
							agent.job = "Follow";
							agent.jobCode = jobType.Follow;
							agent.SetFollowing(otherAgent);
							StartCoroutine(StopFollowing("Door"));
						}
					}
				}
			}
			else
			{
				bool flag16 = false;
				if (otherAgent.invisible || otherAgent.ghost)
				{
					flag16 = true;
				}
				if (agent.movement.HasLOSObject(otherAgent, "Normal") && !flag16 && agent.movement.InVisionBoundsAgent(otherAgent))
				{
					SetRelHate(otherAgent, 5);
				}
			}
		}
	}

	/// <summary>
	/// Coroutine that ends a temporary follow. Door: up to eight half-second waits, about 4
	/// seconds, ending sooner if the target is lost or turns invisible. Hack: checks every frame
	/// while the target is operating, someone is interacting with this agent, or the target is an
	/// NPC; seeing the target then adds hate 5 and ends the follow. Any other type ends after one
	/// half-second wait.
	/// </summary>
	public IEnumerator StopFollowing(string followType)
	{
		agent.doorFollow = true;
		int myTime = 0;
		bool gettingHacked = false;
		if (followType.Equals("Hack"))
		{
			gettingHacked = true;
		}
		// doorFollow doubles as the stop flag; anything that clears it ends the loop after the
		// current step.
		while (true)
		{
			if (agent.following == null)
			{
				agent.doorFollow = false;
			}
			else if (followType.Equals("Hack"))
			{
				if (agent.following.isOperating || agent.interactingAgent != null || agent.following.isPlayer == 0)
				{
					gettingHacked = true;
					if (agent.movement.HasLOSAgent(agent.following))
					{
						agent.relationships.AddRelHate(agent.following, 5);
						gettingHacked = false;
					}
				}
				else
				{
					gettingHacked = false;
				}
				yield return null;
			}
			else if (agent.following.invisible)
			{
				agent.doorFollow = false;
			}
			else
			{
				yield return new WaitForSeconds(0.5f);
			}
			myTime++;
			if (!agent.doorFollow)
			{
				break;
			}
			if (followType.Equals("Door") && myTime < 8)
			{
				continue;
			}
			if (followType.Equals("Hack") && gettingHacked)
			{
				continue;
			}
			break;
		}
		// Afterwards following and doorFollow are cleared, and a Follow job is dropped.
		agent.SetFollowing(null);
		agent.doorFollow = false;
		if (agent.job == "Follow")
		{
			agent.job = string.Empty;
			agent.jobCode = jobType.None;
		}
	}

	/// <summary>
	/// Finds the nearest enforcer this agent can see: in view, within LOSRange divided by its
	/// hardToSeeFromDistance, in 360 sight, alive, and not invisible or a ghost. Returns null for
	/// agents that are enforcers themselves and for agents that see none.
	/// </summary>
	public Agent EnforcerCheck()
	{
		float num = 1000000f;
		Agent result = null;
		List<Agent> list = gc.activeBrainAgentList;
		for (int i = 0; i < list.Count; i++)
		{
			if (!gc.activeBrainAgentList[i].enforcer)
			{
				continue;
			}
			Agent agent = gc.activeBrainAgentList[i];
			if (agent.agentID != this.agent.agentID && !this.agent.enforcer && !agent.invisible && !agent.ghost && !agent.dead && this.agent.movement.InVisionBoundsAgent(agent))
			{
				float num2 = Vector2.Distance(this.agent.curPosition, agent.curPosition);
				if (num2 <= this.agent.LOSRange / agent.hardToSeeFromDistance && num2 < num && this.agent.movement.HasLOSObject360(agent))
				{
					num = num2;
					result = agent;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Enforcer reaction to a reported offence. Sight counts when noiseDist is 0 and the criminal
	/// is in normal view, or when both criminal and noise (or a zero noise position) are within
	/// noiseDist of this agent and the criminal is in 360 sight. Only owner-less criminals without
	/// a PropertyDeed, held Neutral or Annoyed and not enforcers, are punished: one strike whatever
	/// numStrikes is, or hate 5 when numStrikes is 0.
	/// </summary>
	public void EnforcerAlert(Agent criminal, float noiseDist, Vector2 noisePos, int numStrikes)
	{
		if (criminal.aboveTheLaw || criminal.upperCrusty)
		{
			return;
		}
		bool flag = false;
		if (noiseDist == 0f && agent.movement.InVisionBoundsAgent(criminal) && agent.movement.HasLOSObjectNormal(criminal))
		{
			flag = true;
		}
		if (!flag && !criminal.invisible && !criminal.ghost && agent.movement.InVisionBoundsAgent(criminal))
		{
			float num = Vector2.Distance(criminal.curPosition, agent.curPosition);
			float num2 = Vector2.Distance(noisePos, agent.curPosition);
			if (num < noiseDist && (num2 < noiseDist || noisePos == Vector2.zero) && agent.movement.HasLOSObject360(criminal))
			{
				flag = true;
			}
		}
		if (flag)
		{
			relStatus relCode = agent.relationships.GetRelCode(criminal);
			if (criminal.ownerID == 0 && !criminal.inventory.HasItem("PropertyDeed") && (relCode == relStatus.Neutral || relCode == relStatus.Annoyed) && !criminal.enforcer)
			{
				if (numStrikes != 0)
				{
					AddStrikes(criminal, 1);
				}
				else
				{
					agent.relationships.SetRelHate(criminal, 5);
				}
			}
		}
	}

	/// <summary>
	/// Per-frame upkeep: reads the default goal once after loading, grows interests for
	/// CuriousObject agents, and counts down the team-size timer toward the next recount.
	/// </summary>
	public void UpdateRelationships()
	{
		if (!checkedDefaultGoal && gc.loadComplete)
		{
			if (agent.defaultGoal == "CuriousObject")
			{
				defaultGoalCuriousObject = true;
			}
			checkedDefaultGoal = true;
		}
		if (defaultGoalCuriousObject)
		{
			IncrementInterests();
		}
		if (timeSinceLastTeamSizeCheck > 0f)
		{
			timeSinceLastTeamSizeCheck -= Time.deltaTime;
		}
	}
}
