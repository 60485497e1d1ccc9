/*
 * Builds and maintains the character-select roster: Awake fills slotAgentTypes with the built-in
 * types, adding Zombie only outside demo mode, plus the subset open in the free version. RealStart
 * schedules SetupCharacters, which hands off to a mainGUI coroutine, and SetupCharacters2 then
 * reorders the roster so unlocked types come first and fills grid slots 0 to 39 with built-in
 * types and 40 to 47 with custom characters from session data. LoadCharacters2 runs separately and
 * sets allSlotsLoaded once all eight custom slots are flagged as attempted. SelectInitialAgent
 * maps each player's current agent back to a roster type for the per-player big slots, while
 * UnlockAgent, AddCustomCharacter and RemoveCustomCharacter patch the grid afterwards.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using DarkTonic.MasterAudio;

public partial class CharacterSelect : MonoBehaviour 
{
	public GameController gc;
	public GameResources gr;
	public Agent agent;	
	public InvInterface invInterface;
	public GameObject acceptButton;	

	public Canvas canvas;

	public bool justOpened;

	/// <summary>
	/// slotAgent is indexed by grid position: 0 to 39 are built-in types in slotAgentTypes order,
	/// 40 to 47 are custom slots 0 to 7, and 48 to 51 are the big preview slots for players 1 to 4.
	/// </summary>
	public bool[] setSlotAgent;
	public GameObject[] slotAgent;
	/// <summary>
	/// Parallel to slotAgent; an entry becomes true only through the unlock tests in
	/// SetupCharacters2, UnlockAgent or AddCustomCharacter.
	/// </summary>
	public bool[] unlocked;
	/// <summary>
	/// Order changes after SetupCharacters2, so an index here equals a grid slot index only after
	/// that method has run.
	/// </summary>
	public List<string> slotAgentTypes = new List<string>();

	public List<string> skinColors = new List<string>();
	public List<string> skinColorsZombie = new List<string>();

	public string[,] skinColor;	
	public string[,] hairColor;	
	public string[,] facialHairColor;
	public Color32[,] skinColor32;
	public Color32[,] hairColor32;
	public Color32[,] facialHairColor32;

	public List<string> hairTypes = new List<string>();	
	public List<string> facialHairTypes = new List<string>();
	public List<string> hairColors = new List<string>();
	public string[,] hairType;
	public string[,] facialHairType;
	public bool[] armorBehindHair;
	public bool[] cantShowHair;

	public Agent dummyAgent;

	public string[] curSelected;
	public int[] curSelectedNum;
	public InvSlot[] selectedInvSlot;
	public Text[] characterSelectStatsText;
	public Text[] characterSelectDescriptionText;
	public Text[] characterSelectQuestBigText;
	public Text[] characterSelectUnlockInfoText;
	
	public bool[] choiceAccepted;
	public bool[] justAcceptedChoice;
	
	public InvSlot fakeSlot;
	
	public Selectable[] selectableHairType;
	public Selectable[] selectableHairColor;
	public Selectable[] selectableFacialHairType;
	public Selectable[] selectableSkinColor;
	public Selectable[] lastSelected;
	public Selectable[] lastSelectableCosmetic;

	public Transform[] instructionText;
	public Text[] instructionText1;
	public Text[] instructionText2;
	public Text[] instructionText3;
	public Text[] instructionText4;

	public Image[] instructionTextImage1;
	public Image[] instructionTextImage2;
	public Image[] instructionTextImage3;
	public Image[] instructionTextImage4;

	public Transform[] bigSlot;
	public Text[] bigSlotText;
	
	public Transform player1Tr;
	public Transform player2Tr;
	public Transform player3Tr;
	public Transform player4Tr;

	public GameObject characterSelectSelectables1;
	public GameObject acceptBox1;
	public GameObject acceptBox2;
	public GameObject acceptBox3;
	public GameObject acceptBox4;
	
	public GameObject blocker2;
	
	public Animator[] slotAgentAnimator;
	public List<string> unlockedInFreeVersion = new List<string>();
	
	public bool unlockedNewCharacters;

	/// <summary>
	/// Both arrays are sized 8 in Awake, one entry per custom character slot, indexed by grid slot
	/// minus 40.
	/// </summary>
	public bool[] characterLoaded;
	public bool[] attemptedCharacterLoad;
	public bool allSlotsLoaded;

	public bool didSetupCharacters2;
	/// <summary>
	/// True only while RemoveCustomCharacter is resetting the players who had the removed character
	/// selected.
	/// </summary>
	bool removingCustomCharacter;

	public float pauseCountdown;
	bool settingInitialInstructionText;

	void Awake()
	{
		slotAgentTypes.Add("Hobo");
		slotAgentTypes.Add("Soldier");
		slotAgentTypes.Add("Gangbanger");
		slotAgentTypes.Add("Thief");
		slotAgentTypes.Add("Shopkeeper");
		slotAgentTypes.Add("GangbangerB");
		slotAgentTypes.Add("Bartender");
		slotAgentTypes.Add("Hacker");
		slotAgentTypes.Add("Doctor");
		slotAgentTypes.Add("Scientist");
		slotAgentTypes.Add("Gorilla");
		slotAgentTypes.Add("Cop");
		slotAgentTypes.Add("Vampire");
		slotAgentTypes.Add("Wrestler");
		slotAgentTypes.Add("Assassin");
		slotAgentTypes.Add("Comedian");
		slotAgentTypes.Add("Athlete");
		slotAgentTypes.Add("ShapeShifter");
		slotAgentTypes.Add("Businessman");
		slotAgentTypes.Add("Werewolf");
		slotAgentTypes.Add("Cannibal");
		slotAgentTypes.Add("Slavemaster");

		if (!GameController.gameController.demoMode)
		{
			slotAgentTypes.Add("Zombie");
		}

		unlockedInFreeVersion.Add("Hobo");
		unlockedInFreeVersion.Add("Soldier");
		unlockedInFreeVersion.Add("Gangbanger");
		unlockedInFreeVersion.Add("Thief");
		unlockedInFreeVersion.Add("Shopkeeper");
		unlockedInFreeVersion.Add("GangbangerB");
		unlockedInFreeVersion.Add("Bartender");
		unlockedInFreeVersion.Add("Hacker");
		unlockedInFreeVersion.Add("Doctor");
		unlockedInFreeVersion.Add("Scientist");
		unlockedInFreeVersion.Add("Gorilla");
		unlockedInFreeVersion.Add("Cop");
		unlockedInFreeVersion.Add("Vampire");
		unlockedInFreeVersion.Add("Wrestler");
		unlockedInFreeVersion.Add("Assassin");
		unlockedInFreeVersion.Add("ShapeShifter");

		canvas = GetComponent<Canvas>();
		// Sizing these here, before Start or any loading runs, ensures LoadCharacters2 and
		// SetupCharacters2 can index them.
		characterLoaded = new bool[8];
		attemptedCharacterLoad = new bool[8];
	}

	void Start()
	{
		gc = GameController.gameController;
		gr = gc.gameResources;
	}

	public void RealStart()
	{
		// The 0.1 second delay pushes setup past the current frame.
		Invoke("SetupCharacters", 0.1f);
		// The black background is shown on level 0 or in the home base when a character must be
		// chosen or alpha mode is on, and whenever mainGUI reports an initial character select.
		if (((gc.sessionDataBig.curLevel == 0 || gc.levelType == "HomeBase") && (gc.alphasMode || gc.sessionDataBig.mustSelectCharacter)) || gc.mainGUI.doingInitialCharacterSelect)
		{
			transform.Find("BlackBackground").gameObject.SetActive(true);
		}
	}

	public void RealStartB()
	{
		Invoke("RealStartB2", 0.1f);
	}

	public void RealStartB2()
	{
		agent = gc.playerAgent;
		
		dummyAgent = gc.dummyAgent;
		// Falls back to a scene search by object name when the game controller holds no dummy
		// agent.
		if (dummyAgent == null)
		{
			dummyAgent = GameObject.Find("DummyAgent").GetComponent<Agent>();
		}
	}

	public void LoadCharacters()
	{
		StartCoroutine(LoadCharacters2());
	}

	IEnumerator LoadCharacters2()
	{
		// Waiting one frame before looking up CharacterCreation by name lets other objects finish
		// their own startup first.
		yield return null;
		CharacterCreation characterCreationScript = GameObject.Find("CharacterCreation").GetComponent<CharacterCreation>();
		for (int i = 40; i < 48; i++)
		{
			// A slot needs loading only when it has a name but its details lack a character name;
			// slots with details, and empty slots, are marked attempted at once with
			// characterLoaded left false.
			if (gc.sessionDataBig.customCharacterSlots[i - 40] != string.Empty && gc.sessionDataBig.customCharacterSlots[i - 40] != null)
			{
				if (gc.sessionDataBig.customCharacterSlotsDetails[i - 40].characterName != string.Empty && gc.sessionDataBig.customCharacterSlotsDetails[i - 40].characterName != null)
				{
					characterLoaded[i - 40] = false;
					attemptedCharacterLoad[i - 40] = true;
				}
				else
				{
					// This method does not set attemptedCharacterLoad for slots passed here, so
					// the wait loop below depends on that flag being set elsewhere.
					characterCreationScript.LoadCharacterLight(i - 40, false);
				}
			}
			else
			{
				characterLoaded[i - 40] = false;
				attemptedCharacterLoad[i - 40] = true;
			}
		}
		bool slotsLoaded = false;
		// Polls once per frame until every one of the eight attempted flags is true; if any stays
		// false, the coroutine keeps yielding and allSlotsLoaded is never set.
		do
		{
			slotsLoaded = true;
			for (int l = 0; l < 8; l++)
			{
				if (!attemptedCharacterLoad[l])
				{
					slotsLoaded = false;
				}
			}
			if (!slotsLoaded)
			{
				yield return null;
			}
		} while (!slotsLoaded);

		allSlotsLoaded = true;
	}

	public void SetupCharacters()
	{
		gc.mainGUI.StartCoroutine(gc.mainGUI.SetupCharacters());
	}

	public void SetupCharacters2()
	{
		List<string> unlockedList = new List<string>();
		List<string> lockedList = new List<string>();
		// Sorts types into unlocked and locked lists. For example, in the free version outside
		// demo mode, the sixteen free types stay unlocked and the remaining seven types (Comedian,
		// Athlete, Businessman, Werewolf, Cannibal, Slavemaster and Zombie) are moved after them,
		// giving indices 16 to 22.
		for (int i = 0; i < slotAgentTypes.Count; i++)
		{
			if (gc.freeVersion && unlockedInFreeVersion.Contains(slotAgentTypes[i]))
			{
				unlockedList.Add(slotAgentTypes[i]);
			}
			else if (!gc.freeVersion && gc.unlocks.IsUnlocked(slotAgentTypes[i], "Agent"))
			{
				unlockedList.Add(slotAgentTypes[i]);
			}
			else
			{
				lockedList.Add(slotAgentTypes[i]);
			}
		}
		// Rebuilding the list keeps each group's original relative order.
		slotAgentTypes.Clear();
		for (int i = 0; i < unlockedList.Count; i++)
		{
			slotAgentTypes.Add(unlockedList[i]);
		}
		for (int i = 0; i < lockedList.Count; i++)
		{
			slotAgentTypes.Add(lockedList[i]);
		}
		dummyAgent = gc.dummyAgent;
		if (dummyAgent == null)
		{
			dummyAgent = GameObject.Find("DummyAgent").GetComponent<Agent>();
		}
		// Walks all 48 grid slots: indices below the roster size get built-in types, indices 40 to
		// 47 are custom slots, and every other index is hidden. Because of the else-if order, a
		// custom slot is handled only when the roster is shorter than its index.
		for (int i = 0; i < 48; i++)
		{
			if (i < slotAgentTypes.Count)
			{
				// A failure for one slot is logged and skipped so the remaining slots still get
				// set up.
				try
				{
					SetupSlotAgent(i, slotAgentTypes[i], agent);
				}
				catch
				{
					Debug.LogError("SetupSlotAgent Fail: " + i + " - " + slotAgentTypes[i] + " - " + agent);
				}
	
				// Repeats the same unlock tests as the sort above, so after sorting only the
				// trailing locked entries get the DisabledImage overlay.
				if (gc.freeVersion && unlockedInFreeVersion.Contains(slotAgentTypes[i]))
				{
					unlocked[i] = true;
				}
				else if (!gc.freeVersion && gc.unlocks.IsUnlocked(slotAgentTypes[i], "Agent"))
				{
					unlocked[i] = true;
				}
				else
				{
					slotAgent[i].transform.Find("DisabledImage").gameObject.SetActive(true);
				}
			}
			else if (i >= 40 && i < 48)
			{
				// Custom characters
				try
				{
					bool usedPoints = false;
					if (gc.sessionDataBig.customCharacterSlots[i - 40] != string.Empty && gc.sessionDataBig.customCharacterSlots[i - 40] != null)
					{
						bool loadCharacter = false;
						// A character with a stored name in its details is shown directly;
						// otherwise the slot is shown only if characterLoaded reports a successful
						// load.
						if (gc.sessionDataBig.customCharacterSlotsDetails[i - 40].characterName != string.Empty && gc.sessionDataBig.customCharacterSlotsDetails[i - 40].characterName != null)
						{
							loadCharacter = true;
						}
						else
						{
							loadCharacter = characterLoaded[i-40];
						}
						if (loadCharacter)
						{
							try
							{
								SetupSlotAgent(i, gc.sessionDataBig.customCharacterSlots[i - 40], agent);
							}
							catch
							{
								Debug.LogError("SetupSlotAgent Fail: " + i + " - " + gc.sessionDataBig.customCharacterSlots[i - 40] + " - " + agent);
							}
							usedPoints = gc.sessionDataBig.customCharacterSlotsDetails[i - 40].exceededPoints;
							if (!gc.freeVersion)
							{
								// In the free version, custom characters are displayed but their
								// unlocked entry is not set.
								unlocked[i] = true;
							}
						}
						else
						{
							slotAgent[i].gameObject.SetActive(false);
							// Clearing the session entry for an unloaded slot makes later passes,
							// such as LoadCharacters2, treat it as empty.
							gc.sessionDataBig.customCharacterSlots[i - 40] = string.Empty;
						}
					}
					else
					{
						slotAgent[i].gameObject.SetActive(false);
					}
				}
				catch
				{
					// The fallback hides the slot and clears its entry; a nested catch logs the
					// list size in case the session list itself caused the failure.
					Debug.LogError("Error loading custom character " + (i - 40));
					try
					{
						slotAgent[i].gameObject.SetActive(false);
						gc.sessionDataBig.customCharacterSlots[i - 40] = string.Empty;
					}
					catch
					{
						Debug.LogError("Second error loading custom character.  customCharacterSlots.Count = " + gc.sessionDataBig.customCharacterSlots.Count);
					}
				}
			}
			else
			{
				slotAgent[i].gameObject.SetActive(false);
			}
		}
		didSetupCharacters2 = true;
	}

	public void SelectInitialAgent()
	{
		// Defaults for each player when their agent has no usable name; "Playerr" is treated the
		// same as an empty name.
		string player1AgentType = "Hobo";
		string player2AgentType = "Soldier";
		string player3AgentType = "Gangbanger";
		string player4AgentType = "Thief";
		if (gc.playerAgent.agentName != string.Empty && gc.playerAgent.agentName != null && gc.playerAgent.agentName != "Playerr")
		{
			if (gc.playerAgent.agentName == "Custom")
			{
				// A custom agent keeps the default unless one of the custom slots 40 to 47 has a
				// characterSelectType equal to its agentRealName.
				for (int i = 40; i < 48; i++)
				{
					if (slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == gc.playerAgent.agentRealName)
					{
						player1AgentType = gc.playerAgent.agentRealName;
					}
				}
			}
			else if (gc.playerAgent.agentName == "Cop2")
			{
				player1AgentType = "Cop";
			}
			else if (gc.playerAgent.transforming || gc.playerAgent.agentName == "WerewolfB")
			{
				player1AgentType = "Werewolf";
			}
			else if (gc.playerAgent.possessing || !slotAgentTypes.Contains(gc.playerAgent.agentName))
			{
				player1AgentType = "ShapeShifter";
			}
			else
			{
				player1AgentType = gc.playerAgent.agentName;
			}
		}
		if (gc.coopMode || gc.fourPlayerMode)
		{
			if (gc.playerAgent2.agentName != string.Empty && gc.playerAgent2.agentName != null && gc.playerAgent2.agentName != "Playerr")
			{
				if (gc.playerAgent2.agentName == "Custom")
				{
					for (int i = 40; i < 48; i++)
					{
						if (slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == gc.playerAgent2.agentRealName)
						{
							player2AgentType = gc.playerAgent2.agentRealName;
						}
					}
				}
				else if (gc.playerAgent2.transforming || gc.playerAgent2.agentName == "WerewolfB")
				{
					player2AgentType = "Werewolf";
				}
				else if (gc.playerAgent2.possessing || !slotAgentTypes.Contains(gc.playerAgent2.agentName))
				{
					player2AgentType = "ShapeShifter";
				}
				else
				{
					player2AgentType = gc.playerAgent2.agentName;
				}
			}
			if (gc.fourPlayerMode)
			{
				if (gc.playerAgent3.agentName != string.Empty && gc.playerAgent3.agentName != null && gc.playerAgent3.agentName != "Playerr")
				{
					if (gc.playerAgent3.agentName == "Custom")
					{
						for (int i = 40; i < 48; i++)
						{
							if (slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == gc.playerAgent3.agentRealName)
							{
								player3AgentType = gc.playerAgent3.agentRealName;
							}
						}
					}
					else if (gc.playerAgent3.transforming || gc.playerAgent3.agentName == "WerewolfB")
					{
						player3AgentType = "Werewolf";
					}
					else if (gc.playerAgent3.possessing || !slotAgentTypes.Contains(gc.playerAgent3.agentName))
					{
						player3AgentType = "ShapeShifter";
					}
					else
					{
						player3AgentType = gc.playerAgent3.agentName;
					}
				}
				// In four-player mode with threePlayer set, the fourth player is skipped both here
				// and in the big-slot setup below.
				if (!gc.sessionDataBig.threePlayer)
				{
					if (gc.playerAgent4.agentName != string.Empty && gc.playerAgent4.agentName != null && gc.playerAgent4.agentName != "Playerr")
					{
						if (gc.playerAgent4.agentName == "Custom")
						{
							for (int i = 40; i < 48; i++)
							{
								if (slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == gc.playerAgent4.agentRealName)
								{
									player4AgentType = gc.playerAgent4.agentRealName;
								}
							}
						}
						else if (gc.playerAgent4.transforming || gc.playerAgent4.agentName == "WerewolfB")
						{
							player4AgentType = "Werewolf";
						}
						else if (gc.playerAgent4.possessing || !slotAgentTypes.Contains(gc.playerAgent4.agentName))
						{
							player4AgentType = "ShapeShifter";
						}
						else
						{
							player4AgentType = gc.playerAgent4.agentName;
						}
					}
				}
			}
		}
		// The big slot object is looked up under each player's transform by child name; only the
		// slots for active players are filled.
		slotAgent[48] = player1Tr.Find("CharacterSelectBigSlot").transform.Find("SlotAgent").gameObject;
		try
		{
			SetupSlotAgent(48, player1AgentType, gc.playerAgent);
		}
		catch
		{
			Debug.LogError("Failed SetupSlotAgent for " + player1AgentType + ", " + gc.playerAgent);
		}
		// Sets the player's current GUI selection to that player's selected grid slot.
		gc.playerAgent.mainGUI.curSelected = selectedInvSlot[0].GetComponent<Selectable>();
		
		if (gc.coopMode || gc.fourPlayerMode)
		{
			slotAgent[49] = player2Tr.Find("CharacterSelectBigSlot").transform.Find("SlotAgent").gameObject;
			try
			{
				// The player's agent is passed with slot index 48 for players 2 to 4 as well.
				SetupSlotAgent(48, player2AgentType, gc.playerAgent2);
			}
			catch
			{
				Debug.LogError("Failed SetupSlotAgent for " + player2AgentType + ", " + gc.playerAgent2);
			}
			gc.playerAgent2.mainGUI.curSelected = selectedInvSlot[1].GetComponent<Selectable>();
			if (gc.fourPlayerMode)
			{
				slotAgent[50] = player3Tr.Find("CharacterSelectBigSlot").transform.Find("SlotAgent").gameObject;
				try
				{
					SetupSlotAgent(48, player3AgentType, gc.playerAgent3);
				}
				catch
				{
					Debug.LogError("Failed SetupSlotAgent for " + player3AgentType + ", " + gc.playerAgent3);
				}
				gc.playerAgent3.mainGUI.curSelected = selectedInvSlot[2].GetComponent<Selectable>();

				if (!gc.sessionDataBig.threePlayer)
				{
					slotAgent[51] = player4Tr.Find("CharacterSelectBigSlot").transform.Find("SlotAgent").gameObject;
					try
					{
						SetupSlotAgent(48, player4AgentType, gc.playerAgent4);
					}
					catch
					{
						Debug.LogError("Failed SetupSlotAgent for " + player4AgentType + ", " + gc.playerAgent4);
					}
					gc.playerAgent4.mainGUI.curSelected = selectedInvSlot[3].GetComponent<Selectable>();
				}
			}
		}
	}

	/// <summary>
	/// Matches by type name, so the index found is a grid slot only after SetupCharacters2 has
	/// arranged the grid in slotAgentTypes order; a name with no match changes nothing.
	/// </summary>
	public void UnlockAgent(string agentName)
	{
		for (int i = 0; i < slotAgentTypes.Count; i++)
		{
			if (slotAgentTypes[i] == agentName)
			{
				unlocked[i] = true;
				slotAgent[i].transform.Find("DisabledImage").gameObject.SetActive(false);
				unlockedNewCharacters = true;
			}
		}
	}

	/// <summary>
	/// slotNum is a custom slot from 0 to 7, which maps to grid index slotNum + 40. The slot is set
	/// up both before and after unlocked is set, so the second call runs with it already unlocked;
	/// the new character is then also shown in big slot 48 using the character creation agent.
	/// </summary>
	public void AddCustomCharacter(int slotNum)
	{
		SetupSlotAgent(slotNum + 40, gc.sessionDataBig.customCharacterSlots[slotNum], gc.mainGUI.characterCreationScript.agent);
		unlocked[slotNum + 40] = true;
		SetupSlotAgent(slotNum + 40, gc.sessionDataBig.customCharacterSlots[slotNum], gc.mainGUI.characterCreationScript.agent);

		SetupSlotAgent(48, gc.sessionDataBig.customCharacterSlots[slotNum], gc.mainGUI.characterCreationScript.agent);
	}

	/// <summary>
	/// Clears every custom slot whose characterSelectType matches agentName. Each player who had
	/// that slot selected has their acceptance undone and their big slot reset to an empty type.
	/// </summary>
	public void RemoveCustomCharacter(string agentName)
	{
		for (int i = 40; i < 48; i++)
		{
			if (slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == agentName)
			{
				unlocked[i] = false;
				slotAgent[i].gameObject.SetActive(false);
				gc.sessionDataBig.customCharacterSlots[i - 40] = string.Empty;
				// Both the slot's name entry and its details are cleared, so LoadCharacters2 and
				// SetupCharacters2 later treat the slot as empty.
				gc.sessionDataBig.customCharacterSlotsDetails[i - 40] = null;
				slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType = string.Empty;
				removingCustomCharacter = true;
				if (selectedInvSlot[0] != null)
				{
					if (selectedInvSlot[0].slotNumber == i)
					{
						UnAcceptChoice(0);
						SetupSlotAgent(48, string.Empty, gc.playerAgent);
					}
				}
				if (gc.coopMode || gc.fourPlayerMode)
				{
					if (selectedInvSlot[1] != null)
					{
						if (selectedInvSlot[1].slotNumber == i)
						{
							UnAcceptChoice(1);
							SetupSlotAgent(48, string.Empty, gc.playerAgent2);
						}
					}
					if (gc.fourPlayerMode)
					{
						if (selectedInvSlot[2] != null)
						{
							if (selectedInvSlot[2].slotNumber == i)
							{
								UnAcceptChoice(2);
								SetupSlotAgent(48, string.Empty, gc.playerAgent3);
							}
						}
						// The fourth player is checked only when threePlayer is off, matching how
						// SelectInitialAgent sets up slots.
						if (!gc.sessionDataBig.threePlayer && selectedInvSlot[3] != null)
						{
							if (selectedInvSlot[3].slotNumber == i)
							{
								UnAcceptChoice(3);
								SetupSlotAgent(48, string.Empty, gc.playerAgent4);
							}
						}
					}
				}
				removingCustomCharacter = false;
			}
		}
	}
}
