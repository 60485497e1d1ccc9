/*
 * Holds a per-agent pair of countdown timers that drive timed NPC tasks. UpdateGoalDetails lowers
 * each positive timer by the frame time. Each task method is called every tick: it starts its
 * action when goalTimer2 reaches zero and finishes it when goalTimer does. Setting a timer to 9999
 * parks it, and a negative timer is never counted back up.
 */
using UnityEngine;
using UnityEngine.Networking;

public class GoalDetails : MonoBehaviour
{
	GameController gc;
	Agent agent;

	public float goalTimer;
	public float goalTimer2;

	/// <summary>
	/// Needs an Agent on the same GameObject.
	/// </summary>
	void Awake()
	{
		gc = GameController.gameController;
		agent = GetComponent<Agent>();
	}

	void Start()
	{

	}

	/// <summary>
	/// Every second this says a line and spawns a distracting noise of radius 3. goalTimer is not
	/// reset here, so once it expires the employer check runs on every call. The employer is kept
	/// only when the agent is Aligned or Submissive to them.
	/// </summary>
	public void RuckusReal()
	{
		if (goalTimer2 <= 0f)
		{
			agent.SayDialogue("Ruckus_1");
			Noise noise = gc.spawnerMain.SpawnNoise(agent.tr.position, 3f, null, null, agent);
			noise.distraction = true;
			goalTimer2 = 1f;
		}
		if (goalTimer <= 0f)
		{
			agent.Say(string.Empty);
			bool removeEmployer = true;
			if (agent.employer != null)
			{
				if (agent.relationships.GetRel(agent.employer) == "Aligned" || agent.relationships.GetRel(agent.employer) == "Submissive")
				{
					removeEmployer = false;
				}
			}
			if (removeEmployer)
			{
				agent.SetEmployer(null);
				agent.SetTraversable(string.Empty);
				agent.SetFollowing(null);
			}
		}
	}

	/// <summary>
	/// The joke sets goalTimer to 2.5 and parks goalTimer2. 2.5 s later the listeners laugh and
	/// goalTimer2 is set to 5, so a new joke follows every 7.5 s.
	/// </summary>
	public void JokeReal()
	{
		if (goalTimer2 <= 0f)
		{
			gc.audioHandler.Play(agent, "AgentJoke");
			int sayID = gc.Choose(1, 2, 3, 4, 5);
			agent.SayDialogue(true, "Joke_" + sayID.ToString());
			goalTimer = 2.5f;
			goalTimer2 = 9999f;
		}
		if (goalTimer <= 0f)
		{
			bool soundTimer = false;
			for (int i = 0; i < gc.agentList.Count; i++)
			{
				Agent listener = gc.agentList[i];
				// Only idle NPCs in the teller's starting chunk whose default goal is listening to
				// jokes, and who can hear, laugh; the laugh sound plays once per punchline.
				if (listener.defaultGoalCode == goalType.ListenToJokeNPC && listener.startingChunk == agent.startingChunk && listener.pathing == 0 && listener.isPlayer == 0 && !listener.dizzy && !listener.frozen && listener.brain.active && !listener.statusEffects.hasStatusEffect("HearingBlocked"))
				{
					// Laugh
					int sayID = gc.Choose(1, 2, 3, 4);
					listener.SayDialogue("Laugh_" + sayID.ToString());
					if (!soundTimer)
					{
						gc.audioHandler.Play(listener, "AgentLaugh");
						soundTimer = true;
					}
				}
			}
			goalTimer = 9999f;
			goalTimer2 = 5f;
		}
	}

	public void LockpickDoorReal()
	{
		if (goalTimer2 <= 0f)
		{
			// Operating starts only within 0.92 units of assignedPos. Until then goalTimer2 stays
			// at or below zero, and this is checked again on each call.
			if (Vector2.Distance(agent.curPosition, agent.assignedPos) <= 0.92f)
			{
				agent.gc.audioHandler.Play(agent, "Operating");
				agent.isOperating = true;
				goalTimer = 2f;
				goalTimer2 = 9999f;
			}
		}
		if (agent.assignedObject != null)
		{
			gc.spawnerMain.SpawnNoise(agent.assignedObject.tr.position, 0.5f, null, null, agent);
			gc.OwnCheck(agent, agent.assignedObject.go, "Operating");
		}
		if (goalTimer <= 0f)
		{
			if (agent.assignedObject != null)
			{
				// Lockpick door
				if (agent.assignedObject.objectName == "Door")
				{
					Door door = (Door)agent.assignedObject;
					if (door.locked && !door.open)
					{
						door.Unlock();
						door.OpenDoor(agent);
					}
				// Cut window
				}
				else if (agent.assignedObject.objectName == "Window")
				{
					Window window = (Window)agent.assignedObject;
					window.FinishWindowCutter(agent);
				}
				// Stop operating
				agent.isOperating = false;
				gc.audioHandler.StopOnClients(agent, "Operating");
			}
			bool removeEmployer = true;
			if (agent.employer != null)
			{
				if (agent.relationships.GetRel(agent.employer) == "Aligned" || agent.relationships.GetRel(agent.employer) == "Submissive")
				{
					removeEmployer = false;
				}
			}
			if (removeEmployer)
			{
				agent.SetEmployer(null);
				agent.SetTraversable(string.Empty);
				agent.SetFollowing(null);
				agent.objectMultExtraVars.cantDoMoreTasks = false;
			}
			else
			{
				// The agent stays hired: it returns to following, and cantDoMoreTasks is set.
				agent.job = "Follow";
				agent.jobCode = jobType.Follow;
				agent.StartCoroutine(agent.ChangeJobBig());
				agent.objectMultExtraVars.cantDoMoreTasks = true;
			}
			goalTimer = 9999f;
			goalTimer2 = 5f;
		}
	}

	public void HackSomethingReal()
	{
		// Start operating
		if (goalTimer2 <= 0f)
		{
			agent.gc.audioHandler.Play(agent, "Operating");
			agent.isOperating = true;
			goalTimer = 2f;
			goalTimer2 = 9999f;
		}
		if (agent.assignedObject != null)
		{
			gc.spawnerMain.SpawnNoise(agent.tr.position, 0.5f, null, null, agent);
			gc.OwnCheck(agent, agent.assignedObject.go, "Operating");
		}
		else if (agent.assignedAgent != null)
		{
			gc.spawnerMain.SpawnNoise(agent.tr.position, 0.5f, null, null, agent);
			if (agent.assignedAgent.agentName == "Slave")
			{
				Agent otherAgent = agent.assignedAgent;
				otherAgent.StartCoroutine(otherAgent.agentInteractions.OwnCheckSlaveOwners(otherAgent, agent));
			}
		}
		if (goalTimer <= 0f)
		{
			// goodHack is false while the employer is interacting with something, which leaves
			// goalTimer at or below zero so the hack is tried again on the next call. A value of
			// -9999 marks a finished hack; UpdateGoalDetails never raises it, so the hack is not
			// repeated.
			bool goodHack = true;
			if (agent.assignedObject != null || agent.assignedAgent != null)
			{
				if (agent.employer != null)
				{
					if (agent.employer.interactionHelper != null && agent.employer.interactionHelper.interactionObject != null)
					{
						goodHack = false;
					}
					if (goodHack && goalTimer != -9999f)
					{
						// A local employer gets the interaction directly; otherwise it is sent as
						// an RPC through the employer's objectMult.
						if (agent.employer.localPlayer)
						{
							if (agent.assignedObject != null)
							{
								agent.assignedObject.hiredHackerHacking = true;
								agent.assignedObject.TempNoOperating();
								agent.assignedObject.InteractFar(agent.employer);
								agent.assignedObject.FinishedOperating();
							}
							else
							{
								agent.assignedAgent.hiredHackerHacking = true;
								agent.assignedAgent.FinishedOperating();
								agent.assignedAgent.InteractFar(agent.employer);
								agent.assignedAgent.DetermineButtons();
								agent.assignedAgent.ShowObjectButtons();
							}
						}
						else
						{
							if (agent.assignedObject != null)
							{
								agent.employer.objectMult.CallRpcInteractFar(agent.assignedObject.objectNetID);
							}
							else
							{
								agent.employer.objectMult.CallRpcInteractFar(agent.assignedAgent.objectNetID);
							}
						}
						goalTimer = -9999f;
					}
				}
				// Stop operating
				agent.isOperating = false;
				gc.audioHandler.StopOnClients(agent, "Operating");
			}
		}
	}

	public void UpdateGoalDetails()
	{
		// Only positive timers are lowered, so a timer may end slightly below zero, and values
		// like -9999 stay as they were set.
		if (goalTimer > 0f)
		{
			goalTimer -= Time.deltaTime;
		}
		if (goalTimer2 > 0f)
		{
			goalTimer2 -= Time.deltaTime;
		}
	}
}
