using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The level's missions, on the ScriptObject. When a level is set up (LoadLevel.SetupMore2, host
/// only) every chunk LoadLevel marked with giveQuest gets a quest made from what the chunk holds:
/// an agent to kill, a chest to take an item from, a machine to destroy or use, a prisoner or
/// slave to free... One more, optional quest is offered by a friendly agent elsewhere. The quests
/// are watched by a coroutine each: what the game reports on the targets (an agent dead or gone, an
/// object destroyed or used, a quest item in a player's hands, a prisoner out) moves them on, a
/// finished quest gives its reward item and the mission points, and once every quest of the level
/// is done or failed the floor is complete and the exit opens.
/// Also keeps the characters' big quests: the per-floor targets, the points the game reports
/// through AddBigQuestPoints and the floor, area and run checks the quest sheet and StatsScreen
/// ask.
/// The marker prefabs are set on the ScriptObject in the scene: a QuestMarker (with an Animator
/// and a tk2dSprite as first child), a QuestMarkerSmall (an Image with a Text child) and a
/// QuestMarkerText (a Canvas with a "QuestMarkerTextReal" Text child).
/// </summary>
public class Quests : MonoBehaviour
{
	private GameController gc;

	public GameObject questMarkerPrefab;
	public GameObject questMarkerSmallPrefab;
	public GameObject questMarkerTextPrefab;

	public QuestSheet questSheet;

	// mainQuestList holds the level's quests the players can still act on; a failed quest a
	// player drops leaves it. unchangingQuestList keeps every quest of the level in creation order,
	// so an index into it names the same quest on every machine.
	public List<Quest> mainQuestList = new List<Quest>();
	public List<Quest> unchangingQuestList = new List<Quest>();

	// Names of the quest items handed out this run (kept in SessionData) and this level.
	public List<string> questItemsGiven = new List<string>();
	public List<string> questRetrieveItemsGiven = new List<string>();

	// The quest types the level has, so one level does not repeat a type while others fit.
	public List<string> levelQuestTypes = new List<string>();
	public List<Coroutine> questCoroutineList = new List<Coroutine>();
	public List<PlayfieldObject> bigQuestObjectList = new List<PlayfieldObject>();
	public Quest twitchQuest;
	public bool settingUpQuests;
	public int questTriesMain;
	public int questTriesTotal = 4;
	public int numQuests;
	public int totalQuests = 4;
	public bool floorComplete;
	public bool secretWerewolfAssigned;
	public bool createdAssassinTargets;

	// A level feeling that replaces the level's quests with one of its own ("FindBombs").
	public string oneQuest = string.Empty;
	public bool determinedIfCanHaveBigQuests;
	public bool canHaveBigQuestsAllPlayers;

	// Objects that can be a Destroy target besides those flagged destroyableForQuest.
	private static readonly string[] destroyTargetNames = new string[] { "Generator", "Generator2", "PowerBox", "SatelliteDish", "Computer", "SecurityCam", "Turret", "LaserEmitter", "Television", "Jukebox", "SlotMachine", "Statue", "Fountain", "Refrigerator" };

	// Big quests counted toward a total over the floor, area and run (floor goal, area goal, run
	// goal, and the same in a quick game), as the quest sheet shows them.
	private static readonly string[] totalBigQuests = new string[] { "Cop", "Doctor", "Businessman", "Hobo" };
	private static readonly int[,] totalBigQuestGoals = new int[,] { { 10, 30, 150, 10, 20, 100 }, { 2, 6, 30, 2, 4, 20 }, { 2, 6, 30, 2, 4, 20 }, { 50, 150, 750, 50, 100, 500 } };

	private void Awake()
	{
		gc = GameController.gameController;
	}

	public void RealStart()
	{
		gc = GameController.gameController;
		questSheet = gc.mainGUI.questSheetScript;
	}

	//------------------------------------------------------------------------------------------
	// Setting up a level's quests

	/// <summary>
	/// Host only, once a level: makes the level's quests (see the class comment), puts them on the
	/// quest sheet and their markers on the targets, and starts watching them. A level without
	/// quests of its own is complete at once.
	/// </summary>
	public void SetupQuests()
	{
		gc = GameController.gameController;
		if (settingUpQuests || !gc.serverPlayer)
		{
			return;
		}
		settingUpQuests = true;
		questSheet = gc.mainGUI.questSheetScript;
		SetupBigQuests();
		if (gc.levelType == "Tutorial")
		{
			MakeTutorialQuest();
		}
		else if (gc.levelType != "HomeBase")
		{
			if (oneQuest == "FindBombs")
			{
				MakeFindBombsQuest();
			}
			else
			{
				MakeChunkQuests();
			}
			if (mainQuestList.Count < totalQuests)
			{
				MakeOptionalQuest();
			}
		}
		numQuests = mainQuestList.Count;
		// The chests of the quests' chunks are filled again now the quests are known; their
		// quest pays, so they hold less money.
		for (int i = 0; i < gc.chestList.Count; i++)
		{
			ObjectReal chest = gc.chestList[i];
			if (chest != null && !chest.questChest && chest.objectInvDatabase != null)
			{
				chest.FillChestAfterQuestAssigned();
			}
		}
		int slotNum = 0;
		for (int i = 0; i < unchangingQuestList.Count; i++)
		{
			Quest quest = unchangingQuestList[i];
			if (quest.questGiver == null)
			{
				// The level's own quests are taken on at once by the first player.
				quest.player = gc.playerAgent;
				SetQuestStatus(quest, "Accepted");
				quest.announcedStatus = "Accepted";
				if (!gc.playerAgent.myQuests.Contains(quest))
				{
					gc.playerAgent.myQuests.Add(quest);
				}
				if (slotNum < 3)
				{
					AssignQuestSlot(quest, slotNum);
					slotNum++;
				}
			}
			CreateQuestMarkers(quest);
			questCoroutineList.Add(StartCoroutine(QuestUpdate(quest)));
		}
		if (!HasOpenMainQuest())
		{
			// Nothing to do here: the exit is open from the start.
			floorComplete = true;
		}
		questCoroutineList.Add(StartCoroutine(BigQuestUpdate()));
	}

	private void MakeChunkQuests()
	{
		List<Chunk> questChunks = new List<Chunk>();
		for (int i = 0; i < gc.loadLevel.levelChunks.Count; i++)
		{
			Chunk chunk = gc.loadLevel.levelChunks[i];
			if (chunk != null && chunk.giveQuest > 0)
			{
				questChunks.Add(chunk);
			}
		}
		questChunks.Sort((a, b) => a.giveQuest.CompareTo(b.giveQuest));
		for (int i = 0; i < questChunks.Count && unchangingQuestList.Count < totalQuests - 1; i++)
		{
			Chunk chunk = questChunks[i];
			List<string> types = PossibleQuestTypes(chunk);
			// Types the level has already come last, so a level repeats a type only when the
			// chunk allows nothing else.
			List<string> order = new List<string>();
			List<string> repeats = new List<string>();
			while (types.Count > 0)
			{
				int pick = Random.Range(0, types.Count);
				if (levelQuestTypes.Contains(types[pick]))
				{
					repeats.Add(types[pick]);
				}
				else
				{
					order.Add(types[pick]);
				}
				types.RemoveAt(pick);
			}
			order.AddRange(repeats);
			for (int j = 0; j < order.Count; j++)
			{
				questTriesMain++;
				Quest quest = MakeChunkQuest(order[j], chunk);
				if (quest != null)
				{
					chunk.quested = true;
					chunk.finalQuest = quest;
					AddToLevel(quest);
					break;
				}
			}
		}
	}

	/// <summary>
	/// The quest types a chunk's agents and objects allow.
	/// </summary>
	private List<string> PossibleQuestTypes(Chunk chunk)
	{
		List<string> types = new List<string>();
		List<Agent> agents = ChunkAgents(chunk.chunkID);
		int freeAgents = 0;
		bool prisoner = false;
		bool slave = false;
		for (int i = 0; i < agents.Count; i++)
		{
			if (agents[i].prisoner > 0)
			{
				prisoner = true;
			}
			else if (agents[i].slaveOwners != null && agents[i].slaveOwners.Count > 0)
			{
				slave = true;
			}
			else
			{
				freeAgents++;
			}
		}
		if (freeAgents > 0)
		{
			types.Add("Kill");
			types.Add("KillAndRetrieve");
		}
		if (freeAgents > 1)
		{
			types.Add("KillAll");
		}
		if (prisoner)
		{
			types.Add("Rescue");
			types.Add("PrisonBreak");
		}
		if (slave)
		{
			types.Add("FreeSlave");
		}
		if (ChunkContainers(chunk.chunkID).Count > 0)
		{
			types.Add("Retrieve");
			if (freeAgents > 0)
			{
				types.Add("RetrieveDontKill");
			}
		}
		List<ObjectReal> destroyables = ChunkDestroyables(chunk.chunkID);
		if (destroyables.Count > 0)
		{
			types.Add("Destroy");
			for (int i = 0; i < destroyables.Count; i++)
			{
				if (destroyables[i].destroyableForQuest)
				{
					types.Add("DestroyAndRetrieve");
					break;
				}
			}
		}
		if (destroyables.Count > 1)
		{
			types.Add("DestroyAll");
		}
		List<ObjectReal> usables = ChunkObjects(chunk.chunkID, "SwitchBasic");
		if (usables.Count > 0)
		{
			types.Add("UseObject");
		}
		if (usables.Count > 1)
		{
			types.Add("UseAll");
		}
		if (ChunkObjects(chunk.chunkID, "WasteBasket").Count > 0)
		{
			types.Add("PlantItem");
		}
		return types;
	}

	/// <summary>
	/// Makes a quest of the given type in the chunk, or null when the chunk lacks what it needs.
	/// </summary>
	private Quest MakeChunkQuest(string questType, Chunk chunk)
	{
		Quest quest = NewQuest(questType, chunk);
		List<Agent> freeAgents = new List<Agent>();
		List<Agent> prisoners = new List<Agent>();
		List<Agent> slaves = new List<Agent>();
		foreach (Agent agent in ChunkAgents(chunk.chunkID))
		{
			if (agent.prisoner > 0)
			{
				prisoners.Add(agent);
			}
			else if (agent.slaveOwners != null && agent.slaveOwners.Count > 0)
			{
				slaves.Add(agent);
			}
			else
			{
				freeAgents.Add(agent);
			}
		}
		switch (questType)
		{
			case "Kill":
			{
				if (freeAgents.Count == 0)
				{
					return null;
				}
				Agent target = freeAgents[Random.Range(0, freeAgents.Count)];
				SetTargets(quest, new PlayfieldObject[] { target });
				target.killForQuest = quest;
				quest.questTargetName1 = target.agentName;
				break;
			}
			case "KillAll":
			{
				if (freeAgents.Count < 2)
				{
					return null;
				}
				Shuffle(freeAgents);
				int count = Mathf.Min(3, freeAgents.Count);
				PlayfieldObject[] targets = new PlayfieldObject[count];
				for (int i = 0; i < count; i++)
				{
					targets[i] = freeAgents[i];
					freeAgents[i].killForQuest = quest;
				}
				SetTargets(quest, targets);
				break;
			}
			case "KillAndRetrieve":
			{
				if (freeAgents.Count == 0)
				{
					return null;
				}
				Agent target = freeAgents[Random.Range(0, freeAgents.Count)];
				InvItem item = MakeQuestItem(quest);
				target.inventory.AddItem(item);
				target.objectMult.NetworkhasQuestItem = true;
				target.killForQuest = quest;
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			case "Retrieve":
			case "RetrieveDontKill":
			{
				List<ObjectReal> containers = ChunkContainers(chunk.chunkID);
				if (containers.Count == 0 || (questType == "RetrieveDontKill" && freeAgents.Count == 0))
				{
					return null;
				}
				ObjectReal container = containers[Random.Range(0, containers.Count)];
				InvItem item = MakeQuestItem(quest);
				container.objectInvDatabase.AddItem(item);
				container.NetworkquestChest = true;
				quest.targetObjectSprite = ObjectSpriteFor(container);
				SetTargets(quest, new PlayfieldObject[] { container });
				if (questType == "RetrieveDontKill")
				{
					// The chunk's people must live until the item is out.
					Agent guarded = freeAgents[Random.Range(0, freeAgents.Count)];
					quest.questTarget2 = guarded;
					quest.questTargetName2 = guarded.agentName;
				}
				break;
			}
			case "Destroy":
			{
				List<ObjectReal> destroyables = ChunkDestroyables(chunk.chunkID);
				if (destroyables.Count == 0)
				{
					return null;
				}
				ObjectReal target = destroyables[Random.Range(0, destroyables.Count)];
				MakeDestroyTarget(quest, target);
				quest.targetObjectSprite = ObjectSpriteFor(target);
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			case "DestroyAll":
			{
				List<ObjectReal> destroyables = ChunkDestroyables(chunk.chunkID);
				if (destroyables.Count < 2)
				{
					return null;
				}
				Shuffle(destroyables);
				int count = Mathf.Min(3, destroyables.Count);
				PlayfieldObject[] targets = new PlayfieldObject[count];
				for (int i = 0; i < count; i++)
				{
					targets[i] = destroyables[i];
					MakeDestroyTarget(quest, destroyables[i]);
				}
				quest.targetObjectSprite = ObjectSpriteFor(destroyables[0]);
				SetTargets(quest, targets);
				break;
			}
			case "DestroyAndRetrieve":
			{
				List<ObjectReal> crates = new List<ObjectReal>();
				foreach (ObjectReal objectReal in ChunkDestroyables(chunk.chunkID))
				{
					if (objectReal.destroyableForQuest && objectReal.objectInvDatabase != null)
					{
						crates.Add(objectReal);
					}
				}
				if (crates.Count == 0)
				{
					return null;
				}
				ObjectReal target = crates[Random.Range(0, crates.Count)];
				MakeDestroyTarget(quest, target);
				InvItem item = MakeQuestItem(quest);
				target.objectInvDatabase.AddItem(item);
				target.NetworkquestChest = true;
				quest.targetObjectSprite = ObjectSpriteFor(target);
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			case "UseObject":
			case "UseAll":
			{
				List<ObjectReal> usables = ChunkObjects(chunk.chunkID, "SwitchBasic");
				if (usables.Count == 0 || (questType == "UseAll" && usables.Count < 2))
				{
					return null;
				}
				Shuffle(usables);
				int count = questType == "UseAll" ? Mathf.Min(3, usables.Count) : 1;
				PlayfieldObject[] targets = new PlayfieldObject[count];
				for (int i = 0; i < count; i++)
				{
					targets[i] = usables[i];
					usables[i].useForQuest = quest;
				}
				quest.targetObjectSprite = ObjectSpriteFor(usables[0]);
				SetTargets(quest, targets);
				break;
			}
			case "PlantItem":
			{
				List<ObjectReal> baskets = ChunkObjects(chunk.chunkID, "WasteBasket");
				if (baskets.Count == 0)
				{
					return null;
				}
				ObjectReal target = baskets[Random.Range(0, baskets.Count)];
				target.useForQuest = quest;
				// The item to plant is carried in from the start.
				InvItem item = MakeQuestItem(quest);
				quest.startingItem1 = item;
				quest.targetItem = null;
				gc.playerAgent.inventory.AddItem(item);
				quest.targetObjectSprite = ObjectSpriteFor(target);
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			case "Rescue":
			{
				if (prisoners.Count == 0)
				{
					return null;
				}
				Agent target = prisoners[Random.Range(0, prisoners.Count)];
				target.rescueForQuest = quest;
				target.objectMult.NetworkrescuingForQuest = true;
				quest.extraVar = Random.Range(0, 2);
				quest.questTargetName1 = target.agentName;
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			case "PrisonBreak":
			{
				if (prisoners.Count == 0)
				{
					return null;
				}
				Shuffle(prisoners);
				int count = Mathf.Min(3, prisoners.Count);
				PlayfieldObject[] targets = new PlayfieldObject[count];
				for (int i = 0; i < count; i++)
				{
					targets[i] = prisoners[i];
				}
				SetTargets(quest, targets);
				break;
			}
			case "FreeSlave":
			{
				if (slaves.Count == 0)
				{
					return null;
				}
				Agent target = slaves[Random.Range(0, slaves.Count)];
				quest.questTargetName1 = target.agentName;
				SetTargets(quest, new PlayfieldObject[] { target });
				break;
			}
			default:
				return null;
		}
		return quest;
	}

	/// <summary>
	/// The level feeling FindBombs hides three bombs in containers around the level; they must be
	/// found before the level's timer sets them off.
	/// </summary>
	private void MakeFindBombsQuest()
	{
		List<ObjectReal> containers = new List<ObjectReal>();
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (IsContainer(objectReal) && !objectReal.QuestInvolvementFull())
			{
				containers.Add(objectReal);
			}
		}
		if (containers.Count == 0)
		{
			return;
		}
		Shuffle(containers);
		Quest quest = NewQuest("FindBombs", containers[0].startingChunkReal);
		int count = Mathf.Min(3, containers.Count);
		PlayfieldObject[] targets = new PlayfieldObject[count];
		for (int i = 0; i < count; i++)
		{
			InvItem bomb = MakeItem("BigBomb");
			containers[i].objectInvDatabase.AddItem(bomb);
			containers[i].NetworkquestChest = true;
			targets[i] = containers[i];
			if (i == 0)
			{
				quest.targetItem = bomb;
			}
		}
		quest.questTargetName1 = "BigBomb";
		SetTargets(quest, targets);
		AddToLevel(quest);
	}

	/// <summary>
	/// The tutorial's one mission: destroy its generator.
	/// </summary>
	private void MakeTutorialQuest()
	{
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectName == "Generator")
			{
				Quest quest = NewQuest("Destroy", objectReal.startingChunkReal);
				MakeDestroyTarget(quest, objectReal);
				quest.targetObjectSprite = ObjectSpriteFor(objectReal);
				SetTargets(quest, new PlayfieldObject[] { objectReal });
				AddToLevel(quest);
				return;
			}
		}
	}

	/// <summary>
	/// A friendly agent outside the quest chunks offers one more quest: to kill someone and come
	/// back, or to take a quest item to someone else. It has to be accepted from the agent, and
	/// the level can be left without it.
	/// </summary>
	private void MakeOptionalQuest()
	{
		List<Agent> candidates = new List<Agent>();
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (IsFreeAgent(agent) && !IsQuestChunk(agent.startingChunk) && agent.relationships != null && (agent.relationships.GetRel(gc.playerAgent) == "Neutral" || agent.relationships.GetRel(gc.playerAgent) == "Friendly"))
			{
				candidates.Add(agent);
			}
		}
		if (candidates.Count < 2)
		{
			return;
		}
		Shuffle(candidates);
		Agent giver = candidates[0];
		// The other party is someone from another chunk.
		Agent other = null;
		for (int i = 1; i < candidates.Count; i++)
		{
			if (candidates[i].startingChunk != giver.startingChunk)
			{
				other = candidates[i];
				break;
			}
		}
		if (other == null)
		{
			return;
		}
		questTriesMain++;
		string questType = Random.Range(0, 2) == 0 ? "Kill" : "Deliver";
		Quest quest = NewQuest(questType, giver.startingChunkReal);
		quest.questGiver = giver;
		quest.hasQuestGiver = true;
		quest.chunkQuestGiver = giver.startingChunk;
		giver.questGiverQuest = quest;
		if (questType == "Kill")
		{
			// The killing is reported back to the giver.
			quest.questEnder = giver;
			other.killForQuest = quest;
			quest.questTargetName1 = other.agentName;
			SetTargets(quest, new PlayfieldObject[] { other });
		}
		else
		{
			// The giver hands over the item on acceptance; it goes to the other agent.
			quest.questEnder = other;
			quest.questTarget1 = other;
			quest.numTargets = 0;
			quest.targetItem = MakeItem(ChooseQuestItemName());
			quest.startingItem1 = quest.targetItem;
			quest.questTargetName1 = quest.targetItem.invItemName;
			questItemsGiven.Add(quest.targetItem.invItemName);
			questRetrieveItemsGiven.Add(quest.targetItem.invItemName);
		}
		quest.chunkQuestEnder = quest.questEnder.startingChunk;
		quest.chosenChunk = giver.startingChunkReal;
		AddToLevel(quest);
	}

	private Quest NewQuest(string questType, Chunk chunk)
	{
		Quest quest = new Quest();
		quest.questType = questType;
		quest.chosenChunk = chunk;
		if (chunk != null)
		{
			quest.chunkTarget = chunk.chunkID;
		}
		quest.questStatus = "NotAccepted";
		quest.questStatusCode = questStatusType.Offered;
		string rewardName = GetRewardItem(false);
		if (!string.IsNullOrEmpty(rewardName))
		{
			quest.reward1 = MakeItem(rewardName);
			quest.reward1.invItemCount = quest.reward1.rewardCount;
		}
		return quest;
	}

	private void AddToLevel(Quest quest)
	{
		mainQuestList.Add(quest);
		unchangingQuestList.Add(quest);
		if (!levelQuestTypes.Contains(quest.questType))
		{
			levelQuestTypes.Add(quest.questType);
		}
	}

	private void SetTargets(Quest quest, PlayfieldObject[] targets)
	{
		quest.numTargets = targets.Length;
		quest.questTarget1 = targets.Length > 0 ? targets[0] : null;
		quest.questTarget2 = targets.Length > 1 ? targets[1] : null;
		quest.questTarget3 = targets.Length > 2 ? targets[2] : null;
	}

	private void MakeDestroyTarget(Quest quest, ObjectReal target)
	{
		target.destroyForQuest = quest;
		// Crates go away at load unless a quest uses them.
		if (target.destroyableForQuest)
		{
			target.useForQuest = quest;
		}
	}

	/// <summary>
	/// A quest item (from the QuestRetrieveItem list, one not handed out yet this level when
	/// possible) that the quest is about.
	/// </summary>
	private InvItem MakeQuestItem(Quest quest)
	{
		string itemName = ChooseQuestItemName();
		InvItem item = MakeItem(itemName);
		quest.targetItem = item;
		quest.questTargetName1 = itemName;
		questItemsGiven.Add(itemName);
		questRetrieveItemsGiven.Add(itemName);
		return item;
	}

	private string ChooseQuestItemName()
	{
		string itemName = string.Empty;
		for (int tries = 0; tries < 20; tries++)
		{
			itemName = gc.randomSelection.RandomSelect("QuestRetrieveItem", "Items");
			if (!questRetrieveItemsGiven.Contains(itemName))
			{
				break;
			}
		}
		return itemName;
	}

	private InvItem MakeItem(string itemName)
	{
		InvItem item = new InvItem();
		item.invItemName = itemName;
		item.ItemSetup(false);
		item.invItemCount = 1;
		return item;
	}

	private Sprite ObjectSpriteFor(ObjectReal objectReal)
	{
		Sprite sprite;
		if (gc.gameResources.objectDic.TryGetValue(objectReal.objectName, out sprite))
		{
			return sprite;
		}
		return null;
	}

	/// <summary>
	/// The agents of a chunk a quest can be about: alive, not players, not already in a quest.
	/// </summary>
	private List<Agent> ChunkAgents(int chunkID)
	{
		List<Agent> agents = new List<Agent>();
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (agent.startingChunk == chunkID && IsFreeAgent(agent))
			{
				agents.Add(agent);
			}
		}
		return agents;
	}

	private bool IsFreeAgent(Agent agent)
	{
		return agent != null && agent.isPlayer == 0 && !agent.dead && !agent.isDummy && !agent.objectAgent && !agent.ghost && !agent.QuestInvolvementFull() && agent != gc.backupAgent1 && agent != gc.backupAgent2 && agent != gc.backupAgent3 && agent != gc.backupAgent4 && agent.gameObject.activeSelf;
	}

	private List<ObjectReal> ChunkObjects(int chunkID, string objectName)
	{
		List<ObjectReal> objects = new List<ObjectReal>();
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.startingChunk == chunkID && objectReal.objectName == objectName && !objectReal.destroyed && !objectReal.QuestInvolvementFull())
			{
				objects.Add(objectReal);
			}
		}
		return objects;
	}

	private List<ObjectReal> ChunkContainers(int chunkID)
	{
		List<ObjectReal> objects = new List<ObjectReal>();
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.startingChunk == chunkID && IsContainer(objectReal) && !objectReal.QuestInvolvementFull())
			{
				objects.Add(objectReal);
			}
		}
		return objects;
	}

	private bool IsContainer(ObjectReal objectReal)
	{
		if (!objectReal.chestReal || objectReal.destroyed || objectReal.objectInvDatabase == null)
		{
			return false;
		}
		Crate crate = objectReal as Crate;
		return crate == null || crate.supplyCrate == string.Empty;
	}

	private List<ObjectReal> ChunkDestroyables(int chunkID)
	{
		List<ObjectReal> objects = new List<ObjectReal>();
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.startingChunk != chunkID || objectReal.destroyed || objectReal.cantBeDestroyed || objectReal.QuestInvolvementFull())
			{
				continue;
			}
			if (objectReal.destroyableForQuest)
			{
				Crate crate = objectReal as Crate;
				if (crate == null || crate.supplyCrate == string.Empty)
				{
					objects.Add(objectReal);
				}
			}
			else if (System.Array.IndexOf(destroyTargetNames, objectReal.objectName) >= 0)
			{
				objects.Add(objectReal);
			}
		}
		return objects;
	}

	private bool IsQuestChunk(int chunkID)
	{
		for (int i = 0; i < unchangingQuestList.Count; i++)
		{
			if (unchangingQuestList[i].chunkTarget == chunkID)
			{
				return true;
			}
		}
		return false;
	}

	private void Shuffle<T>(List<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	private void AssignQuestSlot(Quest quest, int slotNum)
	{
		if (questSheet == null || questSheet.questSlot == null || slotNum >= questSheet.questSlot.Length)
		{
			return;
		}
		questSheet.questSlot[slotNum].myQuest = quest;
		quest.questSlot = questSheet.questSlot[slotNum];
	}

	private void CreateQuestMarkers(Quest quest)
	{
		if (quest.questGiver != null)
		{
			CreateQuestMarker(quest.questGiver, quest, "QuestGiver");
		}
		if (quest.questEnder != null && quest.questEnder != quest.questGiver)
		{
			CreateQuestMarker(quest.questEnder, quest, "QuestEnder");
		}
		for (int i = 0; i < quest.numTargets; i++)
		{
			CreateQuestMarker(GetTarget(quest, i), quest, "QuestTarget");
		}
	}

	//------------------------------------------------------------------------------------------
	// Online play

	/// <summary>
	/// Host: sends a joining client every quest of the level, then tells it it has them all.
	/// </summary>
	public void SendQuests(ObjectMult clientObjectMult, NetworkConnection conn)
	{
		for (int i = 0; i < unchangingQuestList.Count; i++)
		{
			Quest quest = unchangingQuestList[i];
			int slotNum = -1;
			if (questSheet != null && quest.questSlot != null)
			{
				slotNum = System.Array.IndexOf(questSheet.questSlot, quest.questSlot);
			}
			clientObjectMult.CallTargetRetrieveQuests(conn, unchangingQuestList.Count, quest.questType, NetIDOf(quest.questGiver), NetIDOf(quest.questEnder), NetIDOf(quest.questTarget1), NetIDOf(quest.questTarget2), NetIDOf(quest.questTarget3), quest.questTargetName1 ?? string.Empty, quest.questTargetName2 ?? string.Empty, quest.questTargetName3 ?? string.Empty, ItemNameOf(quest.startingItem1), ItemNameOf(quest.reward1), ItemNameOf(quest.targetItem), slotNum, quest.startingItem1 != null ? quest.startingItem1.invItemCount : 0, quest.reward1 != null ? quest.reward1.invItemCount : 0, quest.chunkTarget, quest.chosenChunk != null ? quest.chosenChunk.chunkID : -1, quest.triggerPoint, quest.extraVar);
		}
		clientObjectMult.CallTargetGotAllQuests(conn);
	}

	private NetworkInstanceId NetIDOf(PlayfieldObject myObject)
	{
		return myObject != null ? myObject.objectNetID : NetworkInstanceId.Invalid;
	}

	private string ItemNameOf(InvItem item)
	{
		return item != null && item.invItemName != null ? item.invItemName : string.Empty;
	}

	/// <summary>
	/// Client: rebuilds one of the host's quests from its message. Its status comes after, from
	/// the host's agent.
	/// </summary>
	public void AddQuestFromServer(string questType, NetworkInstanceId questGiverID, NetworkInstanceId questEnderID, NetworkInstanceId questTarget1ID, NetworkInstanceId questTarget2ID, NetworkInstanceId questTarget3ID, string questTargetName1, string questTargetName2, string questTargetName3, string startingItemName, string rewardItemName, string targetItemName, int questSlotNum, int startingItemCount, int rewardItemCount, int chunkTarget, int chosenChunkID, int triggerPoint, int extraVar)
	{
		gc = GameController.gameController;
		questSheet = gc.mainGUI.questSheetScript;
		Quest quest = new Quest();
		quest.questType = questType;
		quest.questGiver = FindNetObject(questGiverID) as Agent;
		quest.questEnder = FindNetObject(questEnderID) as Agent;
		quest.hasQuestGiver = quest.questGiver != null;
		PlayfieldObject[] targets = new PlayfieldObject[] { FindNetObject(questTarget1ID), FindNetObject(questTarget2ID), FindNetObject(questTarget3ID) };
		quest.questTarget1 = targets[0];
		quest.questTarget2 = targets[1];
		quest.questTarget3 = targets[2];
		quest.numTargets = targets[2] != null ? 3 : targets[1] != null ? 2 : targets[0] != null ? 1 : 0;
		quest.questTargetName1 = questTargetName1;
		quest.questTargetName2 = questTargetName2;
		quest.questTargetName3 = questTargetName3;
		if (startingItemName != string.Empty)
		{
			quest.startingItem1 = MakeItem(startingItemName);
			quest.startingItem1.invItemCount = startingItemCount;
		}
		if (rewardItemName != string.Empty)
		{
			quest.reward1 = MakeItem(rewardItemName);
			quest.reward1.invItemCount = rewardItemCount;
		}
		if (targetItemName != string.Empty)
		{
			quest.targetItem = startingItemName == targetItemName ? quest.startingItem1 : MakeItem(targetItemName);
		}
		quest.chunkTarget = chunkTarget;
		for (int i = 0; i < gc.loadLevel.levelChunks.Count; i++)
		{
			if (gc.loadLevel.levelChunks[i].chunkID == chosenChunkID)
			{
				quest.chosenChunk = gc.loadLevel.levelChunks[i];
			}
		}
		if (quest.questGiver != null)
		{
			quest.chunkQuestGiver = quest.questGiver.startingChunk;
			quest.questGiver.questGiverQuest = quest;
		}
		if (quest.questEnder != null)
		{
			quest.chunkQuestEnder = quest.questEnder.startingChunk;
		}
		quest.triggerPoint = triggerPoint;
		quest.extraVar = extraVar;
		if (quest.questTarget1 != null && quest.questTarget1.isAgent)
		{
			Agent target = (Agent)quest.questTarget1;
			if (questType == "Rescue")
			{
				target.rescueForQuest = quest;
			}
			else if (questType == "Kill" || questType == "KillAll" || questType == "KillAndRetrieve")
			{
				for (int i = 0; i < quest.numTargets; i++)
				{
					((Agent)targets[i]).killForQuest = quest;
				}
			}
		}
		if (quest.questGiver == null)
		{
			quest.player = gc.playerAgent;
			quest.questStatus = "Accepted";
			quest.questStatusCode = questStatusType.Accepted;
			gc.playerAgent.myQuests.Add(quest);
		}
		if (questSlotNum >= 0)
		{
			AssignQuestSlot(quest, questSlotNum);
		}
		mainQuestList.Add(quest);
		unchangingQuestList.Add(quest);
		if (!levelQuestTypes.Contains(questType))
		{
			levelQuestTypes.Add(questType);
		}
	}

	private PlayfieldObject FindNetObject(NetworkInstanceId netID)
	{
		if (netID == NetworkInstanceId.Invalid)
		{
			return null;
		}
		GameObject found = ClientScene.FindLocalObject(netID);
		return found != null ? found.GetComponent<PlayfieldObject>() : null;
	}

	//------------------------------------------------------------------------------------------
	// Markers

	/// <summary>
	/// Puts a marker over an object: over the quest's giver, ender or target (markerType
	/// "QuestGiver", "QuestEnder", "QuestTarget"), or over an object or agent worth showing on the
	/// map ("NonQuestObject", "NonQuestAgent", with no quest). The marker gets its two map icons
	/// (minimap and big map) and, for a quest, the label over the object. The host's markers are
	/// spawned for the clients in an online game.
	/// </summary>
	public void CreateQuestMarker(PlayfieldObject myObject, Quest myQuest, string markerType)
	{
		gc = GameController.gameController;
		if (myObject == null)
		{
			return;
		}
		bool networked = gc.multiplayerMode && gc.serverPlayer;
		GameObject markerGo = Instantiate(questMarkerPrefab, myObject.tr.position, Quaternion.identity);
		markerGo.transform.SetParent(myObject.tr);
		QuestMarker questMarker = markerGo.GetComponent<QuestMarker>();
		questMarker.quest = myQuest;
		questMarker.NetworkhomeBaseMarkerType = string.Empty;
		switch (markerType)
		{
			case "QuestGiver":
				questMarker.Networkgiver = true;
				break;
			case "QuestEnder":
				questMarker.Networkender = true;
				break;
			case "QuestTarget":
				questMarker.Networktarget = true;
				break;
			case "NonQuestObject":
				questMarker.NetworknonQuestObject = true;
				break;
			case "NonQuestAgent":
				questMarker.NetworknonQuestAgent = true;
				break;
		}
		questMarker.NetworkcontrolledByServer = networked;

		GameObject smallGo = Instantiate(questMarkerSmallPrefab, gc.minimap.transform);
		QuestMarkerSmall questMarkerSmall = smallGo.GetComponent<QuestMarkerSmall>();
		smallGo.transform.localScale = new Vector3(1f, 1f, 1f);
		questMarkerSmall.questMarker = questMarker;
		questMarkerSmall.quest = myQuest;
		questMarkerSmall.NetworkcontrolledByServer = networked;
		questMarker.questMarkerSmall = questMarkerSmall;
		questMarker.smallImage = smallGo.GetComponent<Image>();

		GameObject smallGo2 = Instantiate(questMarkerSmallPrefab, gc.minimapBig.transform);
		QuestMarkerSmall questMarkerSmall2 = smallGo2.GetComponent<QuestMarkerSmall>();
		smallGo2.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		questMarkerSmall2.questMarker = questMarker;
		questMarkerSmall2.quest = myQuest;
		questMarkerSmall2.NetworkminimapBig = true;
		questMarkerSmall2.NetworkcontrolledByServer = networked;
		questMarker.questMarkerSmall2 = questMarkerSmall2;
		questMarker.smallImage2 = smallGo2.GetComponent<Image>();

		// Only a quest's marker has a label; it names what to do there.
		QuestMarkerText questMarkerText = null;
		if (myQuest != null)
		{
			GameObject textGo = Instantiate(questMarkerTextPrefab, gc.worldSpaceGUI.questMarkerTextNest.transform);
			questMarkerText = textGo.GetComponent<QuestMarkerText>();
			questMarkerText.questMarker = questMarker;
			questMarkerText.quest = myQuest;
			questMarkerText.playfieldObject = myObject;
			questMarkerText.NetworkcontrolledByServer = networked;
			questMarker.questMarkerText = questMarkerText;
		}

		if (myQuest != null)
		{
			myObject.questObjectMarker = questMarker;
		}
		else
		{
			myObject.nonQuestObjectMarker = questMarker;
		}

		if (networked)
		{
			NetworkServer.Spawn(markerGo);
			NetworkServer.Spawn(smallGo);
			NetworkServer.Spawn(smallGo2);
			if (questMarkerText != null)
			{
				NetworkServer.Spawn(questMarkerText.gameObject);
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// Watching the quests

	/// <summary>
	/// Host only. Checks the quest's targets a few times a second until it is done or failed, or
	/// the level it belongs to is over.
	/// </summary>
	private IEnumerator QuestUpdate(Quest quest)
	{
		while (gc.playerAgent == null || !gc.loadComplete)
		{
			yield return null;
		}
		while (unchangingQuestList.Contains(quest) && quest.questStatus != "Done" && quest.questStatus != "Failed")
		{
			if (!gc.levelTransitioning)
			{
				CheckQuest(quest);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}

	/// <summary>
	/// Looks at what has happened to the quest's targets and moves the quest on.
	/// </summary>
	private void CheckQuest(Quest quest)
	{
		if (quest.questStatus != "Accepted")
		{
			// Offered quests wait to be taken; completed ones wait to be handed in, unless what
			// is to be handed in is lost.
			if (quest.questStatus == "Completed" && IsRetrieveType(quest.questType) && quest.targetItem != null && PlayerHolding(quest.targetItem.invItemName) == null && !ItemInLevel(quest.targetItem.invItemName))
			{
				FailQuest(quest, "FailLostItem");
			}
			return;
		}
		switch (quest.questType)
		{
			case "Kill":
			case "KillAll":
			case "Destroy":
			case "DestroyAll":
			case "UseObject":
			case "UseAll":
			case "PlantItem":
			case "FreeSlave":
			case "PrisonBreak":
			{
				int finished = 0;
				int failed = 0;
				for (int i = 0; i < quest.numTargets; i++)
				{
					int state = TargetState(quest, i);
					if (state > 0)
					{
						finished++;
					}
					else if (state < 0)
					{
						failed++;
					}
				}
				if (quest.questType == "PrisonBreak")
				{
					// Every prisoner still alive must be out, and one at least.
					if (finished > 0 && finished + failed == quest.numTargets)
					{
						ObjectiveMet(quest, null);
					}
					else if (failed == quest.numTargets)
					{
						FailQuest(quest, "FailTargetDied");
					}
				}
				else if (failed > 0)
				{
					FailQuest(quest, quest.questType == "FreeSlave" ? "FailTargetDied" : "FailTargetDestroyed");
				}
				else if (finished == quest.numTargets)
				{
					ObjectiveMet(quest, null);
				}
				break;
			}
			case "Retrieve":
			case "RetrieveDontKill":
			case "KillAndRetrieve":
			case "DestroyAndRetrieve":
			{
				if (quest.triggerPoint == 0)
				{
					if ((quest.questType == "KillAndRetrieve" && AgentGone(quest.questTarget1 as Agent)) || (quest.questType == "DestroyAndRetrieve" && ObjectGone(quest.questTarget1 as ObjectReal)))
					{
						// The holder is out of the way: the item it leaves is what to get now.
						quest.triggerPoint = 1;
						StartCoroutine(MarkDroppedQuestItem(quest));
					}
				}
				if (quest.questType == "RetrieveDontKill" && quest.questTarget2 != null && ((Agent)quest.questTarget2).dead)
				{
					FailQuest(quest, "FailTargetDied");
					break;
				}
				Agent holder = PlayerHolding(quest.targetItem.invItemName);
				if (holder != null)
				{
					quest.tookRetrieveTarget = true;
					ObjectiveMet(quest, holder);
				}
				break;
			}
			case "Deliver":
			{
				Agent holder = PlayerHolding(quest.targetItem.invItemName);
				if (holder != null)
				{
					ObjectiveMet(quest, holder);
				}
				else if (!ItemInLevel(quest.targetItem.invItemName))
				{
					FailQuest(quest, "FailLostItem");
				}
				break;
			}
			case "Rescue":
			{
				Agent target = quest.questTarget1 as Agent;
				if (target == null || target.disappeared || !target.gameObject.activeSelf)
				{
					// Gone out through the level's start or exit.
					if (quest.tookRetrieveTarget)
					{
						ObjectiveMet(quest, target != null ? target.employer : null);
					}
					else
					{
						FailQuest(quest, "FailTargetDied");
					}
				}
				else if (target.dead && !target.resurrect)
				{
					FailQuest(quest, "FailTargetDied");
				}
				else if (target.prisoner == 0 && !quest.tookRetrieveTarget)
				{
					// Out of the cell: the rescued agent heads for the way out with whoever freed
					// them.
					quest.tookRetrieveTarget = true;
					target.wantsToExit = true;
					if (target.questObjectMarker != null && target.questObjectMarker.questMarkerText != null)
					{
						target.questObjectMarker.questMarkerText.SetText(quest.extraVar == 0 ? "RescueMarker2" : "RescueMarker4");
					}
					CreateQuestMarker(quest.extraVar == 0 ? (PlayfieldObject)gc.elevatorDown : (PlayfieldObject)gc.elevatorUp, quest, "QuestTarget");
				}
				break;
			}
			case "FindBombs":
			{
				int found = 0;
				for (int i = 0; i < gc.playerAgentList.Count; i++)
				{
					InvItem bomb = gc.playerAgentList[i].inventory.FindItem("BigBomb");
					if (bomb != null)
					{
						found += bomb.invItemCount;
					}
				}
				int lost = 0;
				for (int i = 0; i < quest.itemsDestroyed.Length; i++)
				{
					lost += quest.itemsDestroyed[i];
				}
				if (found + lost >= quest.numTargets)
				{
					ObjectiveMet(quest, null);
				}
				break;
			}
		}
	}

	/// <summary>
	/// Puts the quest's marker on its item once it lies on the floor (it drops from a killed
	/// holder or a destroyed container a moment later). Gives up after a few seconds, as when a
	/// player picked it up at once.
	/// </summary>
	public IEnumerator MarkDroppedQuestItem(Quest quest)
	{
		if (quest.targetItem == null)
		{
			yield break;
		}
		for (float waited = 0f; waited < 3f; waited += 0.1f)
		{
			for (int i = 0; i < gc.itemList.Count; i++)
			{
				Item item = gc.itemList[i];
				if (item != null && item.invItem != null && item.invItem.invItemName == quest.targetItem.invItemName && !item.destroyedForReal)
				{
					if (item.questObjectMarker == null)
					{
						CreateQuestMarker(item, quest, "QuestTarget");
					}
					yield break;
				}
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	/// <summary>
	/// 1 when target i has done its part of the quest, -1 when it no longer can, 0 while pending.
	/// </summary>
	private int TargetState(Quest quest, int i)
	{
		if (quest.targetFinished[i])
		{
			return 1;
		}
		if (quest.targetFailed[i])
		{
			return -1;
		}
		PlayfieldObject target = GetTarget(quest, i);
		int state = 0;
		switch (quest.questType)
		{
			case "Kill":
			case "KillAll":
				if (AgentGone(target as Agent))
				{
					state = 1;
				}
				break;
			case "Destroy":
			case "DestroyAll":
				if (ObjectGone(target as ObjectReal))
				{
					state = 1;
				}
				break;
			case "UseObject":
			case "UseAll":
			case "PlantItem":
			{
				ObjectReal objectReal = target as ObjectReal;
				if (objectReal != null && objectReal.usedObject)
				{
					state = 1;
				}
				else if (ObjectGone(objectReal))
				{
					state = -1;
				}
				break;
			}
			case "FreeSlave":
			{
				Agent agent = target as Agent;
				if (agent == null || (agent.dead && !agent.resurrect))
				{
					state = -1;
				}
				else if (agent.slaveOwners.Count == 0)
				{
					state = 1;
				}
				break;
			}
			case "PrisonBreak":
			{
				Agent agent = target as Agent;
				if (agent == null || (agent.dead && !agent.resurrect))
				{
					state = -1;
				}
				else if (agent.prisoner == 0)
				{
					state = 1;
				}
				break;
			}
		}
		if (state > 0)
		{
			quest.targetFinished[i] = true;
		}
		else if (state < 0)
		{
			quest.targetFailed[i] = true;
		}
		return state;
	}

	private PlayfieldObject GetTarget(Quest quest, int i)
	{
		if (i == 0)
		{
			return quest.questTarget1;
		}
		if (i == 1)
		{
			return quest.questTarget2;
		}
		return quest.questTarget3;
	}

	// An agent is gone once dead for good, out of the level, or taken away.
	private bool AgentGone(Agent agent)
	{
		return agent == null || !agent.gameObject.activeSelf || (agent.dead && !agent.resurrect) || agent.disappeared || agent.arrested;
	}

	private bool ObjectGone(ObjectReal objectReal)
	{
		return objectReal == null || objectReal.destroyed || !objectReal.gameObject.activeSelf;
	}

	private Agent PlayerHolding(string itemName)
	{
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent agent = gc.playerAgentList[i];
			if (agent != null && agent.inventory != null && agent.inventory.HasItem(itemName))
			{
				return agent;
			}
		}
		return null;
	}

	// The item is still somewhere: on the floor, or in an agent's or object's inventory.
	private bool ItemInLevel(string itemName)
	{
		for (int i = 0; i < gc.itemList.Count; i++)
		{
			Item item = gc.itemList[i];
			if (item != null && item.invItem != null && item.invItem.invItemName == itemName && !item.destroyedForReal)
			{
				return true;
			}
		}
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (agent != null && agent.inventory != null && agent.inventory.HasItem(itemName))
			{
				return true;
			}
		}
		for (int i = 0; i < gc.objectRealList.Count; i++)
		{
			ObjectReal objectReal = gc.objectRealList[i];
			if (objectReal.objectInvDatabase != null && objectReal.objectInvDatabase.HasItem(itemName))
			{
				return true;
			}
		}
		return false;
	}

	private bool IsRetrieveType(string questType)
	{
		return questType == "Retrieve" || questType == "RetrieveDontKill" || questType == "KillAndRetrieve" || questType == "DestroyAndRetrieve" || questType == "Deliver" || questType == "MayorQuest";
	}

	/// <summary>
	/// The objective is met. A quest with an ender waits to be handed in to it; the level's own
	/// quests are done at once.
	/// </summary>
	private void ObjectiveMet(Quest quest, Agent doer)
	{
		if (quest.questEnder != null)
		{
			SetQuestProgress(quest, "Completed", string.Empty);
			quest.questEnder.questEnderQuest = quest;
			if (quest.questType == "Deliver" && quest.questGiver != null)
			{
				// Handed in to the receiver, not the one who asked.
				quest.questGiver.questGiverQuest = null;
			}
			StartCoroutine(QuestUpdateBig(quest, "Completed"));
		}
		else
		{
			CompleteQuest(doer != null ? doer : CreditedPlayer(quest), quest);
		}
	}

	private void FailQuest(Quest quest, string reason)
	{
		SetQuestProgress(quest, "Failed", reason);
		StartCoroutine(QuestUpdateBig(quest, "Failed"));
	}

	/// <summary>
	/// The player who did most toward the quest, or the one holding it.
	/// </summary>
	private Agent CreditedPlayer(Quest quest)
	{
		int best = 0;
		Agent bestAgent = null;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent agent = gc.playerAgentList[i];
			if (agent != null && agent.isPlayer > 0 && agent.isPlayer <= quest.playerTally.Length && quest.playerTally[agent.isPlayer - 1] > best)
			{
				best = quest.playerTally[agent.isPlayer - 1];
				bestAgent = agent;
			}
		}
		if (bestAgent != null)
		{
			return bestAgent;
		}
		return quest.player != null ? quest.player : gc.playerAgent;
	}

	//------------------------------------------------------------------------------------------
	// Status changes

	/// <summary>
	/// Takes the quest on for the agent: from the quest sheet when a giver offers it (on a
	/// client too, the host then does the same through CmdAcceptQuest). The agent gets the items
	/// the quest starts with, and the quest its slot on the sheet.
	/// </summary>
	public void AddQuest(Agent myAgent, Quest myQuest)
	{
		gc = GameController.gameController;
		if (myAgent == null || myQuest == null || myQuest.questStatus != "NotAccepted")
		{
			return;
		}
		myQuest.player = myAgent;
		if (!myAgent.myQuests.Contains(myQuest))
		{
			myAgent.myQuests.Add(myQuest);
		}
		if (!mainQuestList.Contains(myQuest))
		{
			mainQuestList.Add(myQuest);
		}
		SetQuestStatus(myQuest, "Accepted");
		myQuest.announcedStatus = "Accepted";
		myQuest.discovered = true;
		if (myQuest.questSlot == null && questSheet != null)
		{
			// An offered quest takes the optional slot; any free slot if that is taken.
			int slotNum = -1;
			if (myQuest.hasQuestGiver && questSheet.questSlot[3].myQuest == null)
			{
				slotNum = 3;
			}
			for (int i = 0; i < questSheet.questSlot.Length && slotNum == -1; i++)
			{
				if (questSheet.questSlot[i].myQuest == null)
				{
					slotNum = i;
				}
			}
			if (slotNum != -1)
			{
				AssignQuestSlot(myQuest, slotNum);
			}
		}
		if (gc.serverPlayer && myQuest.startingItem1 != null)
		{
			if (myAgent.inventory.hasEmptySlotForItem(myQuest.startingItem1))
			{
				myAgent.inventory.AddItem(myQuest.startingItem1.invItemName, myQuest.startingItem1.invItemCount);
			}
			else
			{
				myAgent.inventory.DropNewItem(MakeItem(myQuest.startingItem1.invItemName));
			}
		}
		if (myQuest.questType == "Deliver" && myQuest.questEnder != null)
		{
			myQuest.questEnder.questEnderQuest = myQuest;
		}
		gc.audioHandler.Play(myAgent, "QuestAccept");
	}

	/// <summary>
	/// Drops a failed quest from the agent's sheet.
	/// </summary>
	public void RemoveQuest(Agent myAgent, Quest myQuest)
	{
		if (myQuest == null)
		{
			return;
		}
		if (myAgent != null)
		{
			myAgent.myQuests.Remove(myQuest);
		}
		mainQuestList.Remove(myQuest);
		if (myQuest.questSlot != null)
		{
			if (myQuest.questSlot.myQuest == myQuest)
			{
				myQuest.questSlot.myQuest = null;
			}
			if (myQuest.questSlot.quest == myQuest)
			{
				myQuest.questSlot.quest = null;
			}
			myQuest.questSlot = null;
		}
		if (myQuest.questGiver != null && myQuest.questGiver.questGiverQuest == myQuest)
		{
			myQuest.questGiver.questGiverQuest = null;
		}
		if (myQuest.questEnder != null && myQuest.questEnder.questEnderQuest == myQuest)
		{
			myQuest.questEnder.questEnderQuest = null;
		}
	}

	/// <summary>
	/// Finishes the quest for the agent: hands in what was retrieved or delivered, gives the
	/// reward item (on the floor when the agent's inventory is full) and the mission points, and
	/// shows the notice. A quest with an ender is finished only once completed.
	/// </summary>
	public void CompleteQuest(Agent myAgent, Quest myQuest)
	{
		gc = GameController.gameController;
		if (myQuest == null || myQuest.questStatus == "Done" || myQuest.questStatus == "Failed" || myQuest.questStatus == "NotAccepted")
		{
			return;
		}
		if (myQuest.questEnder != null && myQuest.questStatus != "Completed")
		{
			return;
		}
		if (myAgent == null)
		{
			myAgent = CreditedPlayer(myQuest);
		}
		if (IsRetrieveType(myQuest.questType) && myQuest.targetItem != null)
		{
			Agent holder = myAgent.inventory.HasItem(myQuest.targetItem.invItemName) ? myAgent : PlayerHolding(myQuest.targetItem.invItemName);
			if (holder == null)
			{
				return;
			}
			InvItem handedIn = holder.inventory.FindItem(myQuest.targetItem.invItemName);
			holder.inventory.DestroyItem(handedIn);
			if (myQuest.questEnder != null)
			{
				myQuest.questEnder.inventory.AddItem(myQuest.targetItem.invItemName, 1);
			}
		}
		myQuest.player = myAgent;
		SetQuestProgress(myQuest, "Done", string.Empty);
		if (myQuest.questType != "MayorQuest")
		{
			GiveReward(myAgent, myQuest.reward1, myQuest);
			GiveReward(myAgent, myQuest.reward2, myQuest);
		}
		int tier = Mathf.Clamp(gc.levelTheme + 1, 1, 5);
		myAgent.skillPoints.AddPoints(myQuest.boughtItem ? "CompleteMissionReduced" : "CompleteMission", tier);
		if (myQuest.questEnder != null && myQuest.questEnder.questEnderQuest == myQuest)
		{
			myQuest.questEnder.questEnderQuest = null;
		}
		if (myQuest.questGiver != null && myQuest.questGiver.questGiverQuest == myQuest)
		{
			myQuest.questGiver.questGiverQuest = null;
		}
		StartCoroutine(QuestUpdateBig(myQuest, "Done"));
	}

	private void GiveReward(Agent myAgent, InvItem reward, Quest myQuest)
	{
		if (reward == null || string.IsNullOrEmpty(reward.invItemName))
		{
			return;
		}
		if (AgentHasSpaceForReward(myAgent, myQuest))
		{
			myAgent.inventory.AddItem(reward.invItemName, reward.invItemCount);
		}
		else
		{
			InvItem dropped = MakeItem(reward.invItemName);
			dropped.invItemCount = reward.invItemCount;
			myAgent.inventory.DropNewItem(dropped);
		}
	}

	/// <summary>
	/// Sets the quest's status ("NotAccepted", "Accepted", "Completed", "Done", "Failed") for a
	/// reason given as a name key (shown when it fails). A done quest does not change any more,
	/// and a failed one only to done.
	/// </summary>
	public void SetQuestProgress(Quest myQuest, string newStatus, string reason)
	{
		if (myQuest == null || myQuest.questStatus == "Done" || myQuest.questStatus == newStatus)
		{
			return;
		}
		if (myQuest.questStatus == "Failed" && newStatus != "Done")
		{
			return;
		}
		if (!string.IsNullOrEmpty(reason))
		{
			myQuest.failReason = reason;
		}
		SetQuestStatus(myQuest, newStatus);
	}

	private void SetQuestStatus(Quest myQuest, string newStatus)
	{
		myQuest.questStatus = newStatus;
		myQuest.questStatusCode = GetQuestStatusCode(newStatus);
		// The first four quests' statuses go to the clients on the host's agent.
		if (gc.multiplayerMode && gc.serverPlayer && gc.playerAgent != null)
		{
			int index = unchangingQuestList.IndexOf(myQuest);
			switch (index)
			{
				case 0:
					gc.playerAgent.objectMult.NetworkquestStatus1 = newStatus;
					break;
				case 1:
					gc.playerAgent.objectMult.NetworkquestStatus2 = newStatus;
					break;
				case 2:
					gc.playerAgent.objectMult.NetworkquestStatus3 = newStatus;
					break;
				case 3:
					gc.playerAgent.objectMult.NetworkquestStatus4 = newStatus;
					break;
			}
		}
	}

	/// <summary>
	/// Shows what a status change means, a frame after it: the notice and sound of a quest done
	/// or failed (on the clients too), and the floor complete once the level's own quests are all
	/// over. Each status is shown once.
	/// </summary>
	public IEnumerator QuestUpdateBig(Quest myQuest, string newStatus)
	{
		yield return null;
		if (myQuest == null || myQuest.questStatus != newStatus || myQuest.announcedStatus == newStatus)
		{
			yield break;
		}
		myQuest.announcedStatus = newStatus;
		Agent myPlayer = myQuest.player != null ? myQuest.player : gc.playerAgent;
		int questNum = unchangingQuestList.IndexOf(myQuest);
		switch (newStatus)
		{
			case "Done":
				gc.audioHandler.Play(myPlayer, "QuestComplete");
				gc.mainGUI.questNotification.StartCoroutine(gc.mainGUI.questNotification.MissionComplete(myQuest.reward1, myQuest.reward2, myPlayer, myQuest));
				if (gc.multiplayerMode && gc.serverPlayer)
				{
					gc.playerAgent.objectMult.CallRpcPlayQuestNotification("MissionComplete", questNum, myPlayer.objectNetID, string.Empty);
				}
				break;
			case "Failed":
				gc.audioHandler.Play(myPlayer, "QuestFail");
				gc.mainGUI.questNotification.StartCoroutine(gc.mainGUI.questNotification.MissionFailed(myQuest.failReason, myQuest));
				if (gc.multiplayerMode && gc.serverPlayer)
				{
					gc.playerAgent.objectMult.CallRpcPlayQuestNotification("MissionFailed", questNum, myPlayer.objectNetID, myQuest.failReason);
				}
				break;
			case "Completed":
				gc.audioHandler.Play(myPlayer, "QuestComplete");
				break;
		}
		CheckFloorComplete();
	}

	private bool HasOpenMainQuest()
	{
		for (int i = 0; i < unchangingQuestList.Count; i++)
		{
			Quest quest = unchangingQuestList[i];
			if (quest.questGiver == null && quest.questStatus != "Done" && quest.questStatus != "Failed")
			{
				return true;
			}
		}
		return false;
	}

	private void CheckFloorComplete()
	{
		if (floorComplete || !gc.serverPlayer || HasOpenMainQuest())
		{
			return;
		}
		floorComplete = true;
		gc.mainGUI.questNotification.StartCoroutine(gc.mainGUI.questNotification.FloorComplete());
		if (gc.multiplayerMode)
		{
			gc.playerAgent.objectMult.CallRpcFloorComplete();
			gc.playerAgent.objectMult.CallRpcPlayQuestNotification("FloorComplete", -1, NetworkInstanceId.Invalid, string.Empty);
		}
	}

	public questStatusType GetQuestStatusCode(string status)
	{
		switch (status)
		{
			case "NotAccepted":
				return questStatusType.Offered;
			case "Accepted":
				return questStatusType.Accepted;
			case "Completed":
				return questStatusType.Completed;
			case "Failed":
				return questStatusType.Failed;
			case "Done":
				return questStatusType.Done;
			default:
				return questStatusType.None;
		}
	}

	/// <summary>
	/// Called as an object leaves the level (destroyed for good, or back to the pool): what it
	/// meant for the quests it was in is settled now, since a pooled object forgets, and it stops
	/// being a quest or big quest object.
	/// </summary>
	public void RemoveObjectFromQuestLists(ObjectReal myObject)
	{
		if (myObject == null)
		{
			return;
		}
		bigQuestObjectList.Remove(myObject);
		for (int i = 0; i < unchangingQuestList.Count; i++)
		{
			Quest quest = unchangingQuestList[i];
			for (int j = 0; j < quest.numTargets; j++)
			{
				if (GetTarget(quest, j) != myObject)
				{
					continue;
				}
				if (quest.questStatus == "Accepted" || quest.questStatus == "NotAccepted")
				{
					switch (quest.questType)
					{
						case "Destroy":
						case "DestroyAll":
							quest.targetFinished[j] = true;
							break;
						case "UseObject":
						case "UseAll":
						case "PlantItem":
							if (myObject.usedObject)
							{
								quest.targetFinished[j] = true;
							}
							else
							{
								quest.targetFailed[j] = true;
							}
							break;
						case "DestroyAndRetrieve":
							quest.triggerPoint = 1;
							break;
					}
				}
				if (j == 0)
				{
					quest.questTarget1 = null;
				}
				else if (j == 1)
				{
					quest.questTarget2 = null;
				}
				else
				{
					quest.questTarget3 = null;
				}
			}
		}
	}

	//------------------------------------------------------------------------------------------
	// Rewards and items

	/// <summary>
	/// A reward item: QuestRewardItem picks a reward kind, whose table RandomSelect follows down
	/// to an item of that kind, skipping items taken out of the game. For a Twitch reward, items
	/// the player already carries are skipped too. Empty when nothing fits.
	/// </summary>
	public string GetRewardItem(bool twitch)
	{
		gc = GameController.gameController;
		for (int tries = 0; tries < 50; tries++)
		{
			string itemName = gc.randomSelection.RandomSelect("QuestRewardItem", "Items");
			if (string.IsNullOrEmpty(itemName) || ItemRemovedFromGame(itemName))
			{
				continue;
			}
			if (twitch && gc.playerAgent != null && gc.playerAgent.inventory.HasItem(itemName))
			{
				continue;
			}
			return itemName;
		}
		return string.Empty;
	}

	/// <summary>
	/// Whether the quest's reward (or any item, without a quest) fits in the agent's inventory.
	/// </summary>
	public bool AgentHasSpaceForReward(Agent myAgent, Quest myQuest)
	{
		if (myAgent == null || myAgent.inventory == null)
		{
			return false;
		}
		if (myQuest == null || myQuest.reward1 == null || myQuest.reward1.invItemName == "Money")
		{
			return myAgent.inventory.hasEmptySlot();
		}
		return myAgent.inventory.hasEmptySlotForItem(myQuest.reward1);
	}

	/// <summary>
	/// An item is out of the game when its item unlock is locked or switched off.
	/// </summary>
	public bool ItemRemovedFromGame(string itemName)
	{
		gc = GameController.gameController;
		List<Unlock> itemUnlocks = gc.sessionDataBig.itemUnlocks;
		if (itemUnlocks == null)
		{
			return false;
		}
		for (int i = 0; i < itemUnlocks.Count; i++)
		{
			Unlock unlock = itemUnlocks[i];
			if (unlock.unlockName == itemName)
			{
				return !unlock.unlocked || unlock.notActive;
			}
		}
		return false;
	}

	//------------------------------------------------------------------------------------------
	// Big quests

	/// <summary>
	/// A character has a big quest when there is one for it (its "_BQ" unlock); none in the
	/// tutorial or at the home base.
	/// </summary>
	public bool CanHaveBigQuest(string agentName)
	{
		gc = GameController.gameController;
		if (gc.levelType == "Tutorial" || gc.levelType == "HomeBase" || string.IsNullOrEmpty(agentName))
		{
			return false;
		}
		List<Unlock> bigQuestUnlocks = gc.sessionDataBig.bigQuestUnlocks;
		if (bigQuestUnlocks == null)
		{
			return false;
		}
		for (int i = 0; i < bigQuestUnlocks.Count; i++)
		{
			if (bigQuestUnlocks[i].unlockName == agentName + "_BQ")
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The big quests counted toward a total (points, kills, withdrawals, dollars) rather than
	/// done floor by floor. Cop's is counted until the late floors, where it asks for a promotion.
	/// </summary>
	public bool BigQuestBasedOnTotal(Agent myAgent)
	{
		if (myAgent.bigQuest == "Cop" && CopLatePhase())
		{
			return false;
		}
		return System.Array.IndexOf(totalBigQuests, myAgent.bigQuest) >= 0;
	}

	private bool CopLatePhase()
	{
		bool quickGame = gc.challenges.Contains("QuickGame");
		return (!quickGame && gc.sessionDataBig.curLevel >= 13) || (quickGame && gc.sessionDataBig.curLevel >= 9);
	}

	// column 0 floor goal, 1 area goal, 2 run goal.
	private int BigQuestGoal(Agent myAgent, int column)
	{
		int row = System.Array.IndexOf(totalBigQuests, myAgent.bigQuest);
		if (row < 0)
		{
			return 0;
		}
		if (gc.challenges.Contains("QuickGame"))
		{
			column += 3;
		}
		return totalBigQuestGoals[row, column];
	}

	/// <summary>
	/// This floor's part of the agent's big quest is done: its goal reached, or no targets on the
	/// floor. 999 targets means the floor left nothing to do it with.
	/// </summary>
	public bool CheckIfBigQuestCompleteFloor(Agent myAgent)
	{
		gc = GameController.gameController;
		if (myAgent == null || myAgent.objectMultExtraVars == null)
		{
			return false;
		}
		int count = myAgent.objectMultExtraVars.bigQuestObjectCount;
		int total = myAgent.objectMultExtraVars.bigQuestObjectCountTotal;
		if (total == 999)
		{
			return false;
		}
		if (BigQuestBasedOnTotal(myAgent))
		{
			return count >= BigQuestGoal(myAgent, 0);
		}
		if (myAgent.bigQuest == "Cop")
		{
			// The late floors' goal: the promotion.
			return count > 0;
		}
		return total == 0 || count >= total;
	}

	/// <summary>
	/// The run's big quest. With ignoreFloor, whether it is still on track (not failed, not
	/// waiting for the next game); without, whether it is done: the total reached, or the run's
	/// last floor done.
	/// </summary>
	public bool CheckIfBigQuestCompleteRun(Agent myAgent, bool ignoreFloor)
	{
		gc = GameController.gameController;
		if (myAgent == null || myAgent.isPlayer < 1 || gc.sessionData.bigQuestStatusGame == null)
		{
			return false;
		}
		string status = gc.sessionData.bigQuestStatusGame[myAgent.isPlayer - 1];
		if (status == "QuestCompleted")
		{
			return true;
		}
		if (status != "QuestInProgress")
		{
			return false;
		}
		if (myAgent.objectMultExtraVars.bigQuestObjectCountTotal == 999)
		{
			return false;
		}
		if (BigQuestBasedOnTotal(myAgent))
		{
			bool reached = gc.sessionData.bigQuestCountGame[myAgent.isPlayer - 1] + myAgent.objectMultExtraVars.bigQuestObjectCount >= BigQuestGoal(myAgent, 2);
			return ignoreFloor || reached;
		}
		if (ignoreFloor)
		{
			return true;
		}
		bool quickGame = gc.challenges.Contains("QuickGame");
		bool lastFloor = gc.sessionDataBig.curLevel >= (quickGame ? 10 : 15);
		return lastFloor && CheckIfBigQuestCompleteFloor(myAgent);
	}

	/// <summary>
	/// The area's big quest, as CheckIfBigQuestCompleteRun is for the run: done when the area's
	/// total is reached, or its last floor done.
	/// </summary>
	public bool CheckIfBigQuestCompleteTheme(Agent myAgent, bool ignoreFloor)
	{
		gc = GameController.gameController;
		if (myAgent == null || myAgent.isPlayer < 1 || gc.sessionData.bigQuestStatusTheme == null)
		{
			return false;
		}
		string status = gc.sessionData.bigQuestStatusTheme[myAgent.isPlayer - 1];
		if (status == "QuestCompleted")
		{
			return true;
		}
		if (status != "QuestInProgress")
		{
			return false;
		}
		if (myAgent.objectMultExtraVars.bigQuestObjectCountTotal == 999)
		{
			return false;
		}
		if (BigQuestBasedOnTotal(myAgent))
		{
			bool reached = gc.sessionData.bigQuestCountTheme[myAgent.isPlayer - 1] + myAgent.objectMultExtraVars.bigQuestObjectCount >= BigQuestGoal(myAgent, 1);
			return ignoreFloor || reached;
		}
		if (ignoreFloor)
		{
			return true;
		}
		bool quickGame = gc.challenges.Contains("QuickGame");
		bool lastFloor = quickGame ? gc.sessionDataBig.curLevel % 2 == 0 : gc.sessionDataBig.curLevel % 3 == 0;
		return lastFloor && CheckIfBigQuestCompleteFloor(myAgent);
	}

	/// <summary>
	/// For the elevator's label: nothing more of the agent's big quest to do on this floor.
	/// </summary>
	public bool CheckIfBigQuestFinishedElevator(Agent myAgent)
	{
		if (CheckIfBigQuestCompleteFloor(myAgent))
		{
			return true;
		}
		if (myAgent.isPlayer < 1 || gc.sessionData.bigQuestStatusGame == null)
		{
			return false;
		}
		// Neither the run's nor the area's quest can still be won.
		return gc.sessionData.bigQuestStatusGame[myAgent.isPlayer - 1] != "QuestInProgress" && gc.sessionData.bigQuestStatusTheme[myAgent.isPlayer - 1] != "QuestInProgress";
	}

	/// <summary>
	/// Whether the object is a target of a local player's big quest: one marked for it, or an
	/// agent of the kind the player's quest names.
	/// </summary>
	public bool CheckIfBigQuestObject(PlayfieldObject myObject)
	{
		gc = GameController.gameController;
		if (myObject == null)
		{
			return false;
		}
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player == null || !player.localPlayer || !CanHaveBigQuest(player.agentName))
			{
				continue;
			}
			if ((myObject.isBigQuestObject || bigQuestObjectList.Contains(myObject)) && myObject.bigQuestType == player.bigQuest)
			{
				return true;
			}
			if (myObject.isAgent && player.objectMultExtraVars != null && !string.IsNullOrEmpty(player.objectMultExtraVars.bigQuestTarget1) && myObject.objectName == player.objectMultExtraVars.bigQuestTarget1 && (player.bigQuest == "Cannibal" || player.bigQuest == "Wrestler" || player.bigQuest == "Scientist"))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A point toward the agent's big quest for something the game reports (a drink served,
	/// malware installed, money put toward a home, an item sold, a subject researched), when it is
	/// what the agent's big quest asks. Host only; a client asks through CmdAddBigQuestPoints.
	/// </summary>
	public void AddBigQuestPoints(Agent myAgent, string pointsType)
	{
		gc = GameController.gameController;
		if (myAgent == null || !gc.serverPlayer || !CanHaveBigQuest(myAgent.agentName))
		{
			return;
		}
		int points = 0;
		switch (pointsType)
		{
			case "ServeDrink":
				points = myAgent.bigQuest == "Bartender" ? 1 : 0;
				break;
			case "InstallMalware":
				points = myAgent.bigQuest == "Hacker" ? 1 : 0;
				break;
			case "PutMoneyTowardHome":
				// Counted in dollars, the payment's price.
				points = myAgent.bigQuest == "Hobo" ? myAgent.determineMoneyCost("PutMoneyTowardHome") : 0;
				break;
			case "SellItem":
				points = myAgent.bigQuest == "Shopkeeper" ? 1 : 0;
				break;
			case "Research":
				points = myAgent.bigQuest == "Scientist" ? 1 : 0;
				break;
		}
		if (points > 0)
		{
			myAgent.objectMultExtraVars.NetworkbigQuestObjectCount = myAgent.objectMultExtraVars.bigQuestObjectCount + points;
		}
	}

	public void AddBigQuestPoints(Agent myAgent, InvItem myItem, string pointsType)
	{
		// An item sold counts only when it is the one the quest names.
		if (myItem != null && myAgent != null && myItem.invItemName == myAgent.objectMultExtraVars.bigQuestTarget1)
		{
			AddBigQuestPoints(myAgent, pointsType);
		}
	}

	public void AddBigQuestPoints(Agent myAgent, PlayfieldObject otherObject, string pointsType)
	{
		// A subject is researched once.
		if (otherObject != null && !bigQuestObjectList.Contains(otherObject))
		{
			bigQuestObjectList.Add(otherObject);
			AddBigQuestPoints(myAgent, pointsType);
		}
	}

	/// <summary>
	/// Host only, with the level: each player's big quest gets this floor's goal and targets.
	/// Gangs target the rival gang, the Assassin three marked people; quests counted to a total
	/// take their floor goal; the Hacker has one install to make.
	/// </summary>
	private void SetupBigQuests()
	{
		canHaveBigQuestsAllPlayers = gc.playerAgentList.Count > 0;
		for (int i = 0; i < gc.playerAgentList.Count; i++)
		{
			Agent player = gc.playerAgentList[i];
			if (player == null || player.objectMultExtraVars == null || !CanHaveBigQuest(player.agentName))
			{
				canHaveBigQuestsAllPlayers = false;
				continue;
			}
			ObjectMultExtraVars extraVars = player.objectMultExtraVars;
			extraVars.NetworkbigQuestObjectCount = 0;
			extraVars.NetworkbigQuestObjectCountTotal = 0;
			switch (player.bigQuest)
			{
				case "Gangbanger":
					extraVars.NetworkbigQuestObjectCountTotal = MarkBigQuestAgents(player, "GangbangerB");
					break;
				case "GangbangerB":
					extraVars.NetworkbigQuestObjectCountTotal = MarkBigQuestAgents(player, "Gangbanger");
					break;
				case "Assassin":
					extraVars.NetworkbigQuestObjectCountTotal = CreateAssassinTargets(player);
					break;
				case "Hacker":
					extraVars.NetworkbigQuestObjectCountTotal = 1;
					break;
				default:
					if (BigQuestBasedOnTotal(player))
					{
						extraVars.NetworkbigQuestObjectCountTotal = BigQuestGoal(player, 0);
					}
					break;
			}
		}
		determinedIfCanHaveBigQuests = true;
	}

	private int MarkBigQuestAgents(Agent player, string targetName)
	{
		int count = 0;
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			Agent agent = gc.agentList[i];
			if (agent.isPlayer == 0 && !agent.dead && agent.agentName == targetName)
			{
				agent.isBigQuestObject = true;
				agent.bigQuestType = player.bigQuest;
				if (!bigQuestObjectList.Contains(agent))
				{
					bigQuestObjectList.Add(agent);
				}
				count++;
			}
		}
		return count;
	}

	private int CreateAssassinTargets(Agent player)
	{
		if (createdAssassinTargets)
		{
			int existing = 0;
			for (int i = 0; i < bigQuestObjectList.Count; i++)
			{
				if (bigQuestObjectList[i].bigQuestType == "Assassin")
				{
					existing++;
				}
			}
			return existing;
		}
		createdAssassinTargets = true;
		List<Agent> candidates = new List<Agent>();
		for (int i = 0; i < gc.agentList.Count; i++)
		{
			if (IsFreeAgent(gc.agentList[i]) && gc.agentList[i].prisoner == 0)
			{
				candidates.Add(gc.agentList[i]);
			}
		}
		Shuffle(candidates);
		int count = Mathf.Min(3, candidates.Count);
		for (int i = 0; i < count; i++)
		{
			Agent target = candidates[i];
			target.objectMultExtraVars.NetworkassassinTargetExtra = true;
			target.isBigQuestObject = true;
			target.bigQuestType = "Assassin";
			target.bigQuestMarkerAlwaysSeen = true;
			bigQuestObjectList.Add(target);
		}
		return count;
	}

	/// <summary>
	/// Host only: counts the big quest targets taken out this floor (dead, knocked out, arrested
	/// or gone) for the players whose big quest is about them.
	/// </summary>
	private IEnumerator BigQuestUpdate()
	{
		while (gc.playerAgent == null || !gc.loadComplete)
		{
			yield return null;
		}
		while (settingUpQuests)
		{
			for (int i = 0; i < gc.playerAgentList.Count; i++)
			{
				Agent player = gc.playerAgentList[i];
				if (player == null || player.objectMultExtraVars == null || (player.bigQuest != "Gangbanger" && player.bigQuest != "GangbangerB" && player.bigQuest != "Assassin"))
				{
					continue;
				}
				int count = 0;
				for (int j = 0; j < bigQuestObjectList.Count; j++)
				{
					Agent agent = bigQuestObjectList[j] as Agent;
					if (bigQuestObjectList[j] != null && bigQuestObjectList[j].bigQuestType == player.bigQuest && (agent == null || AgentGone(agent) || agent.knockedOut))
					{
						count++;
					}
				}
				if (count != player.objectMultExtraVars.bigQuestObjectCount)
				{
					player.objectMultExtraVars.NetworkbigQuestObjectCount = count;
				}
			}
			yield return new WaitForSeconds(0.5f);
		}
	}
}
