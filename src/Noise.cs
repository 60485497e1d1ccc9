/*
 * A pooled noise in the world. Enabling it resets its fields and registers it with the game
 * controller. SetupNoise sets a hearing distance from volume, and on the server it spawns
 * "WindowHelper" noises at nearby windows or picks the agent that should answer a door or window
 * helper noise. It then starts OwnCheck, which turns pending NoiseCrime records into hate or
 * strikes once a victim sees the criminal. UpdateNoise counts the noise's life down and destroys
 * it. Path callbacks count finished paths and return the noise to state 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using Pathfinding;

/// <summary>
/// A pending crime that OwnCheck resolves. Nothing is checked unless hasCriminal is true, and
/// hasCriminal2 adds a second criminal.
/// </summary>
[System.Serializable]
public class NoiseCrime
{
	public Agent criminal;

	public Agent criminal2;

	public Agent victim;

	public PlayfieldObject playfieldObject;

	/// <summary>
	/// Zero means the victim sets hate 5 toward the criminal; a positive value is applied as
	/// strikes instead.
	/// </summary>
	public int strikes;

	public bool hasCriminal;

	public bool hasCriminal2;
}

public class Noise : PlayfieldObject
{
	public int noiseID;

	public List<NoiseCrime> noiseCrimes = new List<NoiseCrime>();

	public float standardInitialPause;

	public float initialPause;

	public List<Agent> agentsHeard = new List<Agent>();

	public float timeTotal;

	public float timeLeft;

	public float volume;

	/// <summary>
	/// 0 during the initial pause and 1 after it; UpdateNoise checks the noise's life only in state
	/// 1.
	/// </summary>
	public int state;

	public float noiseDistance;

	public string type;

	public string type2;

	public bool distraction;

	public Window closestWindow;

	public int numAgentsHeard;

	public int numPathsMade;

	public Movement movement;

	public PlayfieldObject playfieldObject;

	public Vector3 playfieldObjectPos;

	public Agent searchAgentSource;

	public bool dontAttract;

	public Agent targetAgent;

	public bool bulletMadeNoise;

	public Agent doorHelperAgent;

	public Agent windowHelperAgent;

	public Agent agent;

	public ObjectReal objectReal;

	public Item item;

	public Noise outsideWindowNoise;

	public Vector3 outsideWindowNoisePos;

	/// <summary>
	/// Ends the OwnCheck loop; it is set when no crimes are left and by DestroyMe.
	/// </summary>
	public bool stopInvoke;

	private List<WindowHelper> windowHelpers = new List<WindowHelper>();

	public TileData curTileData;

	public Seeker seeker;

	public Path path;

	/// <summary>
	/// Guard so the setup in RealAwake runs once even if it is called before Unity's Awake.
	/// </summary>
	private bool awoken;

	private bool doTempAwake;

	protected override void Awake()
	{
		if (!awoken)
		{
			RealAwake();
		}
	}

	public void RealAwake()
	{
		if (!awoken)
		{
			base.Awake();
			awoken = true;
			seeker = GetComponent<Seeker>();
			movement = GetComponent<Movement>();
			standardInitialPause = 0.18f;
			playfieldObjectNoise = this;
			isNoise = true;
			TempAwake();
		}
	}

	/// <summary>
	/// Before loading completes, turns the object on for one frame and then off again. doTempAwake
	/// makes OnEnable skip its reset and registration during that frame.
	/// </summary>
	public void TempAwake()
	{
		if (!gc.loadComplete)
		{
			doTempAwake = true;
			go.SetActive(true);
			StartCoroutine(TempAwake2());
		}
	}

	private IEnumerator TempAwake2()
	{
		yield return null;
		go.SetActive(false);
		doTempAwake = false;
	}

	private void OnEnable()
	{
		if (doTempAwake)
		{
			return;
		}
		// Without pooling, each enable takes a fresh ID and registers; with pooling, FakeSetActive
		// registers before it calls OnEnable.
		if (!gc.activePooling)
		{
			noiseID = gc.noiseCount++;
			gc.noiseDic.Add(noiseID, this);
			gc.noiseList.Add(this);
		}
		timeTotal = 0f;
		timeLeft = 1.1f;
		initialPause = standardInitialPause;
		volume = 1f;
		type = string.Empty;
		type2 = string.Empty;
		distraction = false;
		state = 0;
		closestWindow = null;
		playfieldObject = null;
		searchAgentSource = null;
		playfieldObjectPos = Vector3.zero;
		dontAttract = false;
		targetAgent = null;
		bulletMadeNoise = false;
		doorHelperAgent = null;
		windowHelperAgent = null;
		agent = null;
		objectReal = null;
		item = null;
		outsideWindowNoise = null;
		outsideWindowNoisePos = Vector3.zero;
		stopInvoke = false;
		if (gc.showDebugInfo)
		{
			GetComponent<MeshRenderer>().enabled = true;
			GetComponent<tk2dSprite>().enabled = true;
		}
		path = null;
		numAgentsHeard = 0;
		numPathsMade = 0;
		noiseCrimes.Clear();
		agentsHeard.Clear();
	}

	private void OnDisable()
	{
	}

	public override void FakeSetActive()
	{
		base.FakeSetActive();
		noiseID = gc.noiseCount++;
		gc.noiseDic.Add(noiseID, this);
		gc.noiseList.Add(this);
		OnEnable();
	}

	public override void FakeSetInactive()
	{
		base.FakeSetInactive();
		OnDisable();
	}

	private void Start()
	{
		tr = base.transform;
	}

	/// <summary>
	/// Failed paths count too. Once numPathsMade reaches numAgentsHeard, state returns to 0, which
	/// removes the noise from UpdateNoise's life check unless initialPause is still non-negative.
	/// </summary>
	public void OnPathComplete(Path p)
	{
		if (!p.error)
		{
			path = p;
			Debug.Log("FOUND PATH");
			numPathsMade++;
		}
		else
		{
			Debug.Log("NO PATH");
			numPathsMade++;
		}
		if (numPathsMade == numAgentsHeard)
		{
			state = 0;
		}
	}

	public void SetupNoise()
	{
		// Maps volume to a hearing distance by exact float match; for example, 1 gives 7.4 and 4
		// gives 24. Any other volume leaves noiseDistance unchanged.
		curTileData = gc.tileInfo.GetTileData(curPosition);
		if (volume == 0f)
		{
			noiseDistance = 1.28f;
		}
		else if (volume == 0.2f)
		{
			noiseDistance = 1.92f;
		}
		else if (volume == 0.5f)
		{
			noiseDistance = 1.92f;
		}
		else if (volume == 1f)
		{
			noiseDistance = 7.4f;
		}
		else if (volume == 2f)
		{
			noiseDistance = 10.8f;
		}
		else if (volume == 3f)
		{
			noiseDistance = 10.8f;
		}
		else if (volume == 4f)
		{
			noiseDistance = 24f;
		}
		// Clients stop here. Window spawning, agent selection and OwnCheck run only on the server
		// player.
		if (!gc.serverPlayer)
		{
			return;
		}
		// For ordinary noises not made at a Door, collects active windows within noiseDistance
		// whose helper lies farther from the noise than the window itself. closestWindow becomes
		// the nearest of these.
		if (type != "WindowHelper" && type != "DoorHelper")
		{
			bool flag = true;
			if (playfieldObject != null && playfieldObject.objectName == "Door")
			{
				flag = false;
			}
			if (flag)
			{
				float num = 100000f;
				closestWindow = null;
				windowHelpers.Clear();
				List<Window> list = gc.windowList;
				int i = 0;
				Window window;
				for (int count = list.Count; i < count; i++)
				{
					window = list[i];
					if (window.activeObject)
					{
						float num2 = Vector2.Distance(tr.position, window.tr.position);
						if (num2 <= noiseDistance && window.windowHelper.go != null)
						{
							float num3 = Vector2.Distance(tr.position, window.windowHelper.tr.position);
							if (num2 < num3)
							{
								windowHelpers.Add(window.windowHelper);
								if (num2 < num)
								{
									num = num2;
									closestWindow = window;
								}
							}
						}
					}
				}
				// Jokes spawn no window noises. Windows with a non-zero prisonObject are skipped.
				// Every spawned noise links back to this one, and only the closest window's noise
				// also records closestWindow.
				if (type != "Joke")
				{
					Noise noise = null;
					if (closestWindow != null && closestWindow.prisonObject == 0 && gc.serverPlayer)
					{
						noise = gc.spawnerMain.SpawnNoise(closestWindow.windowHelper.tr.position, volume, closestWindow.windowHelper, "WindowHelper");
						noise.outsideWindowNoise = this;
						noise.outsideWindowNoisePos = tr.position;
						noise.closestWindow = closestWindow;
					}
					for (int j = 0; j < windowHelpers.Count; j++)
					{
						WindowHelper windowHelper = windowHelpers[j];
						if (windowHelper.window != closestWindow && windowHelper.window.prisonObject == 0 && gc.serverPlayer)
						{
							noise = gc.spawnerMain.SpawnNoise(windowHelper.tr.position, volume, windowHelper, "WindowHelper");
							noise.outsideWindowNoise = this;
							noise.outsideWindowNoisePos = tr.position;
						}
					}
				}
			}
		}
		// Picks a live agent in the door's chunk whose ownerID owns the door and who is not on a
		// Void floor. A quest giver or ender wins at once; otherwise the nearest one is taken,
		// though during Lockdown only a quest agent can be picked.
		if (type == "DoorHelper")
		{
			float num4 = 100000f;
			DoorHelper doorHelper = (DoorHelper)playfieldObject;
			Door door = doorHelper.door;
			Agent agent = null;
			List<Agent> activeBrainAgentList = gc.activeBrainAgentList;
			int k = 0;
			for (int count = activeBrainAgentList.Count; k < count; k++)
			{
				agent = activeBrainAgentList[k];
				if (agent.startingChunk != door.startingChunk || door.owner != agent.ownerID || agent.dead || agent.curTileData.floorMaterial == Floors.Void)
				{
					continue;
				}
				float num5 = Vector2.Distance(agent.tr.position, door.tr.position);
				if (agent.questGiverQuest != null || agent.questEnderQuest != null)
				{
					doorHelperAgent = agent;
					break;
				}
				if (num5 < num4 && gc.levelFeeling != "Lockdown")
				{
					doorHelperAgent = agent;
					num4 = num5;
				}
			}
		}
		// Picks the nearest live agent in the window's chunk who matches its owner and prisoner
		// flag and stands nearer the helper than the window. It skips agents who already have
		// hasWindow, and sleeping agents when a RapOnWindow is quieter than 3.
		if (type == "WindowHelper")
		{
			float num6 = 100000f;
			WindowHelper windowHelper2 = (WindowHelper)playfieldObject;
			Window window2 = windowHelper2.window;
			bool flag2 = false;
			Agent agent2 = null;
			List<Agent> activeBrainAgentList2 = gc.activeBrainAgentList;
			int l = 0;
			for (int count2 = activeBrainAgentList2.Count; l < count2; l++)
			{
				agent2 = activeBrainAgentList2[l];
				if (agent2.startingChunk != window2.startingChunk || window2.owner != agent2.ownerID || window2.prisonObject != agent2.prisoner || (agent2.sleeping && volume < 3f && type2 == "RapOnWindow") || agent2.dead || agent2.curTileData.floorMaterial == Floors.Void)
				{
					continue;
				}
				float num7 = Vector2.Distance(agent2.tr.position, window2.tr.position);
				float num8 = Vector2.Distance(agent2.tr.position, windowHelper2.tr.position);
				if (!(num7 < num6) || !(num8 < num7))
				{
					continue;
				}
				if (agent2.hasWindow)
				{
					continue;
				}
				flag2 = true;
				windowHelperAgent = agent2;
				num6 = num7;
			}
			// Sets hasWindow on the chosen agent for 0.5 s, so other window noises in that time
			// pass them over.
			if (flag2)
			{
				windowHelperAgent.hasWindow = true;
				StartCoroutine(HasWindowFalse(windowHelperAgent));
			}
		}
		StartCoroutine(OwnCheck());
	}

	private IEnumerator HasWindowFalse(Agent myAgent)
	{
		yield return new WaitForSeconds(0.5f);
		myAgent.hasWindow = false;
	}

	/// <summary>
	/// Checks the records every 0.1 s. A record resolves when the victim has line of sight to a
	/// criminal and that criminal is within vision bounds: a pair gets SetStrikes, a single
	/// criminal gets AddStrikes. The loop breaks after each such removal, and the remaining records
	/// are checked on the next tick. Single-criminal records are also dropped when the victim is
	/// dead or has no transform. With no records at all, the loop keeps polling until stopInvoke is
	/// set.
	/// </summary>
	public IEnumerator OwnCheck()
	{
		while (!stopInvoke)
		{
			for (int i = 0; i < noiseCrimes.Count; i++)
			{
				NoiseCrime noiseCrime = noiseCrimes[i];
				if (noiseCrime.hasCriminal)
				{
					if (noiseCrime.hasCriminal2)
					{
						if ((noiseCrime.victim.relationships.RelList2[noiseCrime.criminal.agentID].HasLOS(string.Empty) && noiseCrime.victim.movement.InVisionBoundsAgent(noiseCrime.criminal)) || (noiseCrime.victim.relationships.RelList2[noiseCrime.criminal2.agentID].HasLOS(string.Empty) && noiseCrime.victim.movement.InVisionBoundsAgent(noiseCrime.criminal2)))
						{
							if (noiseCrime.strikes == 0)
							{
								noiseCrime.victim.relationships.SetRelHate(noiseCrime.criminal, 5);
								noiseCrime.victim.relationships.SetRelHate(noiseCrime.criminal2, 5);
							}
							else if (noiseCrime.strikes > 0)
							{
								noiseCrime.victim.relationships.SetStrikes(noiseCrime.criminal, noiseCrime.strikes);
								noiseCrime.victim.relationships.SetStrikes(noiseCrime.criminal2, noiseCrime.strikes);
							}
							noiseCrimes.Remove(noiseCrime);
							if (noiseCrimes.Count == 0)
							{
								stopInvoke = true;
							}
							break;
						}
					}
					else
					{
						if (noiseCrime.victim.relationships.RelList2[noiseCrime.criminal.agentID].HasLOS(string.Empty) && noiseCrime.victim.movement.InVisionBoundsAgent(noiseCrime.criminal))
						{
							if (noiseCrime.strikes == 0)
							{
								noiseCrime.victim.relationships.SetRelHate(noiseCrime.criminal, 5);
							}
							else if (noiseCrime.strikes > 0)
							{
								noiseCrime.victim.relationships.AddStrikes(noiseCrime.criminal, noiseCrime.strikes);
							}
							noiseCrimes.Remove(noiseCrime);
							if (noiseCrimes.Count == 0)
							{
								stopInvoke = true;
							}
							break;
						}
						if (noiseCrime.victim.dead || noiseCrime.victim.tr == null)
						{
							noiseCrimes.Remove(noiseCrime);
							if (noiseCrimes.Count == 0)
							{
								stopInvoke = true;
							}
						}
					}
				}
				if (stopInvoke)
				{
					break;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	public override void DestroyMe()
	{
		stopInvoke = true;
		base.DestroyMe();
	}

	/// <summary>
	/// Advances both timers by Time.deltaTime. In state 1, timeLeft goes back to 1 while a victim's
	/// top goal is NoiseReact for this noise, or DoJob with a follower. Otherwise it drops to 0
	/// unless an earlier record kept the noise alive. With no records, the noise is destroyed about
	/// 1.1 s after it was enabled.
	/// </summary>
	public void UpdateNoise()
	{
		timeTotal += Time.deltaTime;
		timeLeft -= Time.deltaTime;
		if (state == 1)
		{
			bool flag = false;
			for (int i = 0; i < noiseCrimes.Count; i++)
			{
				NoiseCrime noiseCrime = noiseCrimes[i];
				if (noiseCrime.victim.dead || noiseCrime.victim.brain.Goals.Count <= 0)
				{
					continue;
				}
				if (noiseCrime.victim.brain.Goals[0].goalCode == goalType.NoiseReact)
				{
					GoalNoiseReact goalNoiseReact = (GoalNoiseReact)noiseCrime.victim.brain.Goals[0];
					if (goalNoiseReact.noise == this)
					{
						timeLeft = 1f;
						flag = true;
					}
				}
				else if (noiseCrime.victim.brain.Goals[0].goalCode == goalType.DoJob)
				{
					if (noiseCrime.victim.hasFollowing)
					{
						timeLeft = 1f;
					}
					flag = true;
				}
				else if (!flag)
				{
					timeLeft = 0f;
				}
			}
			if (timeLeft <= 0f)
			{
				DestroyMe();
			}
		}
		// The 0.18 s initial pause runs out before the noise enters state 1.
		if (initialPause >= 0f && state == 0)
		{
			initialPause -= Time.deltaTime;
			if (initialPause <= 0f)
			{
				state = 1;
			}
		}
	}
}
