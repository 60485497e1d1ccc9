/*
 * Handles each player's cosmetic choices and the accept step of the character select screen. Every
 * Change method finds the slot column of the player's current character, steps through a list of
 * names with wraparound, and stores the result in arrays indexed by player and slot. For colours
 * it also stores a Color32, then retints that slot's preview images and calls SetupSlotAgent.
 * AcceptChoice copies the stored values for the chosen slot into the loadLevel next-level arrays
 * and marks the player ready. Once isChoiceAccepted reports every required player ready, it starts
 * the wait coroutine. The cosmetic focus methods share lastSelected and lastSelectableCosmetic, so
 * MoveToCosmeticChoices must run before MoveBackFromCosmeticChoices.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class CharacterSelect : MonoBehaviour
{
	/// <summary>
	/// Returns false when the player's current character locks this body part: Gorilla locks every
	/// part, DrugDealer only HairType, and Assassin and Slavemaster lock HairType, HairColor and
	/// FacialHairType. Because the checks run in sequence and only ever clear the result, a later
	/// check can never re-enable a part. "SkinColor" is blocked only for Gorilla.
	/// </summary>
	public bool CanChangeBodyParts(Agent curPlayer, string bodyPart)
	{
		bool result = true;
		// Player arrays here are zero-based while isPlayer starts at 1, hence the "- 1" on every
		// index.
		if (curSelected[curPlayer.isPlayer - 1] == "Gorilla")
		{
			result = false;
		}
		if (curSelected[curPlayer.isPlayer - 1] == "DrugDealer" && bodyPart == "HairType")
		{
			result = false;
		}
		if (curSelected[curPlayer.isPlayer - 1] == "Assassin")
		{
			if (bodyPart == "HairType" || bodyPart == "HairColor" || bodyPart == "FacialHairType")
			{
				result = false;
			}
		}
		if (curSelected[curPlayer.isPlayer - 1] == "Slavemaster")
		{
			if (bodyPart == "HairType" || bodyPart == "HairColor" || bodyPart == "FacialHairType")
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Parameterless-agent overload that applies the change to the first player.
	/// </summary>
	public void ChangeHairType(string dir)
	{
		ChangeHairType(dir, gc.playerAgent);
	}

	public void ChangeHairType(string dir, Agent curPlayer)
	{
		// Locked parts and an already accepted choice both fall through to the "CantDo" sound
		// without changing anything.
		if (CanChangeBodyParts(curPlayer, "HairType") && !choiceAccepted[curPlayer.isPlayer - 1])
		{
			int totalIndex = 0;
			GameObject selectAgent = null;
			gc.audioHandler.PlayMust(agent, "SwitchCharacter");
			// totalIndex becomes the column of the current character in slotAgentTypes and is used
			// as the second index of every per-slot cosmetic array below.
			foreach (string slotAgentType in slotAgentTypes)
			{
				if (slotAgentType == curSelected[curPlayer.isPlayer - 1])
				{
					selectAgent = slotAgent[totalIndex];
					break;
				}
				totalIndex++;
			}
			int num = 0;
			// If the stored hair type is not in hairTypes, num ends at hairTypes.Count; "Down"
			// then wraps to 0 and "Up" lands on the last entry.
			foreach (string hairType in hairTypes)
			{
				if (hairType == this.hairType[curPlayer.isPlayer - 1, totalIndex])
				{
					break;
				}
				num++;
			}
			// Wraparound example with 5 entries: index 4 going "Down" becomes 5, exceeds 4 and
			// resets to 0; index 0 going "Up" becomes -1 and jumps to 4.
			if (dir == "Down")
			{
				num++;
				if (num > hairTypes.Count - 1)
				{
					num = 0;
				}
			}
			else if (dir == "Up")
			{
				num--;
				if (num < 0)
				{
					num = hairTypes.Count - 1;
				}
			}
			string text2 = hairTypes[num];
			this.hairType[curPlayer.isPlayer - 1, totalIndex] = text2;
			if (curPlayer.isPlayer > 0)
			{
				// Preview sprites are looked up by the name with "S" appended.
				selectAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>()
					.sprite = gr.hairDic[text2 + "S"];
			}
			selectAgent.transform.Find("Head").transform.Find("Hair").gameObject.SetActive(true);
			// The hair image is forced active above, then may be replaced when the dummy agent
			// wears a default head piece. cantShowHairAtAll swaps in gr.gui[0]. cantShowHair swaps
			// in the "S_U" variant, but only for hair types listed in CantShowUnderHeadPiece.
			foreach (RandomElement element in dummyAgent.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList)
			{
				if (dummyAgent.inventory.defaultArmorHead != null)
				{
					if (dummyAgent.inventory.defaultArmorHead.cantShowHairAtAll)
					{
						selectAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>()
							.sprite = gr.gui[0];
					}
					else if (dummyAgent.inventory.defaultArmorHead.cantShowHair && element.rName == this.hairType[curPlayer.isPlayer - 1, totalIndex])
					{
						selectAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>()
							.sprite = gr.hairDic[text2 + "S_U"];
						break;
					}
				}
			}
			// All four Change methods end with this same SetupSlotAgent call, passing the slot's
			// character type and the player.
			SetupSlotAgent(48, slotAgentTypes[totalIndex], curPlayer);
		}
		else
		{
			gc.audioHandler.PlayMust(agent, "CantDo");
		}
	}

	public void ChangeFacialHairType(string dir)
	{
		ChangeFacialHairType(dir, gc.playerAgent);
	}

	public void ChangeFacialHairType(string dir, Agent curPlayer)
	{
		// Same lock, accept and lookup pattern as ChangeHairType, applied to facialHairTypes and
		// the facialHairType array.
		if (CanChangeBodyParts(curPlayer, "FacialHairType") && !choiceAccepted[curPlayer.isPlayer - 1])
		{
			int totalIndex = 0;
			GameObject selectAgent = null;
			gc.audioHandler.PlayMust(agent, "SwitchCharacter");
			foreach (string slotAgentType in slotAgentTypes)
			{
				if (slotAgentType == curSelected[curPlayer.isPlayer - 1])
				{
					selectAgent = slotAgent[totalIndex];
					break;
				}
				totalIndex++;
			}
			int num = 0;
			foreach (string facialHairType in facialHairTypes)
			{
				if (facialHairType == this.facialHairType[curPlayer.isPlayer - 1, totalIndex])
				{
					break;
				}
				num++;
			}
			if (dir == "Down")
			{
				num++;
				if (num > facialHairTypes.Count - 1)
				{
					num = 0;
				}
			}
			else if (dir == "Up")
			{
				num--;
				if (num < 0)
				{
					num = facialHairTypes.Count - 1;
				}
			}
			string text2 = facialHairTypes[num];
			this.facialHairType[curPlayer.isPlayer - 1, totalIndex] = text2;
			// The facial hair image is made visible first and only hidden when the new choice is
			// "None"; for any other name it gets that name's "S" sprite.
			selectAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
			if (curPlayer.isPlayer > 0)
			{
				if (text2 == "None")
				{
					selectAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
				}
				else
				{
					selectAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
					selectAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>()
						.sprite = gr.facialHairDic[text2 + "S"];
				}
			}
			SetupSlotAgent(48, slotAgentTypes[totalIndex], curPlayer);
		}
		else
		{
			gc.audioHandler.PlayMust(agent, "CantDo");
		}
	}

	public void ChangeHairColor(string dir)
	{
		ChangeHairColor(dir, gc.playerAgent);
	}

	public void ChangeHairColor(string dir, Agent curPlayer)
	{
		// Hair colour drives both hair and facial hair, so every name and Color32 written here
		// goes to both pairs of arrays.
		if (CanChangeBodyParts(curPlayer, "HairColor") && !choiceAccepted[curPlayer.isPlayer - 1])
		{
			int totalIndex = 0;
			GameObject selectAgent = null;
			gc.audioHandler.PlayMust(agent, "SwitchCharacter");
			foreach (string slotAgentType in slotAgentTypes)
			{
				if (slotAgentType == curSelected[curPlayer.isPlayer - 1])
				{
					selectAgent = slotAgent[totalIndex];
					break;
				}
				totalIndex++;
			}
			int num = 0;
			foreach (string hairColor in hairColors)
			{
				if (hairColor == this.hairColor[curPlayer.isPlayer - 1, totalIndex])
				{
					break;
				}
				num++;
			}
			if (dir == "Down")
			{
				num++;
				if (num > hairColors.Count - 1)
				{
					num = 0;
				}
			}
			else if (dir == "Up")
			{
				num--;
				if (num < 0)
				{
					num = hairColors.Count - 1;
				}
			}
			string text2 = hairColors[num];
			this.hairColor[curPlayer.isPlayer - 1, totalIndex] = text2;
			facialHairColor[curPlayer.isPlayer - 1, totalIndex] = text2;
			// Color.red is the fallback for any name not listed in the switch, including null.
			Color32 hairColor32 = Color.red;
			if (text2 != null)
			{
				switch (text2)
				{
				case "White":
					hairColor32 = AgentHitbox.white;
					break;
				case "Black":
					hairColor32 = AgentHitbox.black;
					break;
				case "Grey":
					hairColor32 = AgentHitbox.grey;
					break;
				case "Brown":
					hairColor32 = AgentHitbox.brown;
					break;
				case "Blonde":
					hairColor32 = AgentHitbox.blonde;
					break;
				case "Orange":
					hairColor32 = AgentHitbox.orange;
					break;
				case "Red":
					hairColor32 = AgentHitbox.red;
					break;
				case "Green":
					hairColor32 = AgentHitbox.green;
					break;
				case "Blue":
					hairColor32 = AgentHitbox.blue;
					break;
				case "Purple":
					hairColor32 = AgentHitbox.purple;
					break;
				case "Pink":
					hairColor32 = AgentHitbox.pink;
					break;
				}
			}
			// Both stored colours get the chosen value first; the hair one may be overwritten with
			// white below.
			this.hairColor32[curPlayer.isPlayer - 1, totalIndex] = hairColor32;
			facialHairColor32[curPlayer.isPlayer - 1, totalIndex] = hairColor32;
			if (curPlayer.isPlayer > 0)
			{
				bool flag = false;
				bool flag2 = false;
				// A current hair type listed in NotHairStyles is not real hair. Its image is
				// tinted white and its stored hair Color32 is reset to white, while the facial
				// hair colour keeps the chosen value.
				foreach (RandomElement element in gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
				{
					if (element.rName == this.hairType[curPlayer.isPlayer - 1, totalIndex])
					{
						selectAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>()
							.color = AgentHitbox.white;
						// flag keeps the white tint on the preview for characters other than
						// "Custom"; a Custom character still gets the chosen colour at the next
						// step.
						if (dummyAgent.agentName != "Custom")
						{
							flag = true;
						}
						// flag2 hides the base head and eyes images for every NotHairStyles entry
						// except "Hoodie" and "AssassinMask"; those two, and all real hair styles,
						// keep them visible.
						if (element.rName != "Hoodie" && element.rName != "AssassinMask")
						{
							flag2 = true;
						}
						this.hairColor32[curPlayer.isPlayer - 1, totalIndex] = AgentHitbox.white;
						break;
					}
				}
				if (!flag)
				{
					selectAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>()
						.color = hairColor32;
				}
				if (flag2)
				{
					selectAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
					selectAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
				}
				else
				{
					selectAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
					selectAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
				}
				// Facial hair is tinted with the chosen colour in every case, unaffected by the
				// NotHairStyles override.
				selectAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>()
					.color = hairColor32;
			}
			SetupSlotAgent(48, slotAgentTypes[totalIndex], curPlayer);
		}
		else
		{
			gc.audioHandler.PlayMust(agent, "CantDo");
		}
	}

	public void ChangeSkinColor(string dir)
	{
		ChangeSkinColor(dir, gc.playerAgent);
	}

	public void ChangeSkinColor(string dir, Agent curPlayer)
	{
		if (CanChangeBodyParts(curPlayer, "SkinColor") && !choiceAccepted[curPlayer.isPlayer - 1])
		{
			int totalIndex = 0;
			GameObject selectAgent = null;
			gc.audioHandler.PlayMust(agent, "SwitchCharacter");
			foreach (string slotAgentType in slotAgentTypes)
			{
				if (slotAgentType == curSelected[curPlayer.isPlayer - 1])
				{
					selectAgent = slotAgent[totalIndex];
					break;
				}
				totalIndex++;
			}
			int num = 0;
			List<string> list;
			// Zombie slots cycle through their own skinColorsZombie list; every other character
			// uses skinColors. The stored name is looked up in whichever list applies.
			if (slotAgentTypes[totalIndex] == "Zombie")
			{
				list = skinColorsZombie;
			}
			else
			{
				list = skinColors;
			}
			foreach (string item in list)
			{
				if (item == skinColor[curPlayer.isPlayer - 1, totalIndex])
				{
					break;
				}
				num++;
			}
			if (dir == "Down")
			{
				num++;
				if (num > list.Count - 1)
				{
					num = 0;
				}
			}
			else if (dir == "Up")
			{
				num--;
				if (num < 0)
				{
					num = list.Count - 1;
				}
			}
			string text2 = list[num];
			skinColor[curPlayer.isPlayer - 1, totalIndex] = text2;
			// As with hair, Color.red is the fallback when the name matches no case.
			Color32 skinColor32 = Color.red;
			if (text2 != null)
			{
				switch (text2)
				{
				case "WhiteSkin":
					skinColor32 = AgentHitbox.skinWhite;
					break;
				case "PinkSkin":
					skinColor32 = AgentHitbox.skinPink;
					break;
				case "PaleSkin":
					skinColor32 = AgentHitbox.skinPale;
					break;
				case "SuperPaleSkin":
					skinColor32 = AgentHitbox.skinSuperPale;
					break;
				case "MixedSkin":
					skinColor32 = AgentHitbox.skinMixed;
					break;
				case "GoldSkin":
					skinColor32 = AgentHitbox.skinGold;
					break;
				case "LightBlackSkin":
					skinColor32 = AgentHitbox.skinLightBlack;
					break;
				case "BlackSkin":
					skinColor32 = AgentHitbox.skinBlack;
					break;
				case "GorillaSkin":
					skinColor32 = AgentHitbox.skinGorilla;
					break;
				case "WerewolfSkin":
					skinColor32 = AgentHitbox.skinWerewolf;
					break;
				case "ZombieSkin1":
					skinColor32 = AgentHitbox.skinZombie1;
					break;
				case "ZombieSkin2":
					skinColor32 = AgentHitbox.skinZombie2;
					break;
				case "ZombieSkin3":
					skinColor32 = AgentHitbox.skinZombie3;
					break;
				case "ZombieSkin4":
					skinColor32 = AgentHitbox.skinZombie4;
					break;
				}
			}
			this.skinColor32[curPlayer.isPlayer - 1, totalIndex] = skinColor32;
			if (curPlayer.isPlayer > 0)
			{
				// Only Wrestler and ShapeShifter have their body image tinted with the skin
				// colour; all others reset it to white so a previous tint does not linger.
				if (slotAgentTypes[totalIndex] == "Wrestler" || slotAgentTypes[totalIndex] == "ShapeShifter")
				{
					selectAgent.transform.Find("Body").GetComponent<Image>().color = skinColor32;
				}
				else
				{
					selectAgent.transform.Find("Body").GetComponent<Image>().color = Color.white;
				}
				// Legs take the skin colour only for ShapeShifter; otherwise they take legsColor
				// from the dummy agent's hitbox script.
				if (slotAgentTypes[totalIndex] == "ShapeShifter")
				{
					selectAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>()
						.color = skinColor32;
					selectAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>()
						.color = skinColor32;
				}
				else
				{
					selectAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>()
						.color = dummyAgent.agentHitboxScript.legsColor;
					selectAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>()
						.color = dummyAgent.agentHitboxScript.legsColor;
				}
				// Eye tint: red for ShapeShifter, yellow for Zombie, otherwise the dummy agent's
				// eyesColor.
				if (slotAgentTypes[totalIndex] == "ShapeShifter")
				{
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.color = Color.red;
				}
				else if (slotAgentTypes[totalIndex] == "Zombie")
				{
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.color = Color.yellow;
				}
				else
				{
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.color = dummyAgent.agentHitboxScript.eyesColor;
				}
				// Picks the eye sprite name. A Custom character uses its saved eyesType, falling
				// back to "Eyes" when that is null or empty; Cannibal and Zombie get fixed names.
				string text3 = "Eyes";
				if (slotAgentTypes[totalIndex] == "Custom")
				{
					text3 = dummyAgent.customCharacterData.eyesType;
					if (text3 == string.Empty || text3 == null)
					{
						text3 = "Eyes";
					}
				}
				else if (slotAgentTypes[totalIndex] == "Cannibal")
				{
					text3 = "EyesCannibal";
				}
				else if (slotAgentTypes[totalIndex] == "Zombie")
				{
					text3 = "EyesZombie";
				}
				// Only the cannibal eyes also switch the head sprite, to "HeadCannibal"; every
				// other case restores "Head", so switching away from Cannibal undoes it.
				if (text3 == "EyesCannibal")
				{
					selectAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>()
						.sprite = gr.headDic["HeadCannibal"];
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.sprite = gr.eyesDic["EyesCannibalS"];
				}
				else if (text3 == "EyesZombie")
				{
					selectAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>()
						.sprite = gr.headDic["Head"];
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.sprite = gr.eyesDic["EyesZombieS"];
				}
				else
				{
					selectAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>()
						.sprite = gr.headDic["Head"];
					selectAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>()
						.sprite = gr.eyesDic[text3 + "S"];
				}
				// Head and both arms always take the skin tint, whatever the character type.
				selectAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>()
					.color = skinColor32;
				selectAgent.transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>()
					.color = skinColor32;
				selectAgent.transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>()
					.color = skinColor32;
			}
			SetupSlotAgent(48, slotAgentTypes[totalIndex], curPlayer);
		}
		else
		{
			gc.audioHandler.PlayMust(agent, "CantDo");
		}
	}

	/// <summary>
	/// Toggle for the first player: accepts if not yet accepted, otherwise un-accepts.
	/// </summary>
	public void AcceptChoice()
	{
		if (!choiceAccepted[0])
		{
			AcceptChoice(0);
		}
		else
		{
			UnAcceptChoice(0);
		}
	}

	/// <summary>
	/// Accepts playerNum's current choice and copies its cosmetics into loadLevel for the next
	/// level. Several guards can silently ignore the call: just closing character creation, no
	/// selected slot, or a locked character.
	/// </summary>
	public void AcceptChoice(int playerNum)
	{
		bool flag = false;
		if (gc.multiplayerMode)
		{
			// Slot numbers from 40 up are custom character slots; slot 42, for example, reads
			// customCharacterSlotsDetails[2]. The flag records whether that custom character
			// exceeded its points. It is only read in multiplayer without password protection and
			// is always taken from the first player's slot.
			if (!gc.sessionDataBig.passwordProtection && selectedInvSlot[0].slotNumber >= 40 && gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[0].slotNumber - 40] != null)
			{
				flag = gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[0].slotNumber - 40].exceededPoints;
			}
		}
		if (gc.mainGUI.justClosedCharacterCreation)
		{
			return;
		}
		if (selectedInvSlot[playerNum] == null)
		{
			UnityEngine.Debug.Log("BadAccept - One");
			return;
		}
		if (!unlocked[curSelectedNum[playerNum]])
		{
			UnityEngine.Debug.Log("BadAccept - Two");
			return;
		}
		// A custom slot over its points cannot be accepted in multiplayer unless debug mode is on;
		// the player hears "CantDo" instead.
		if (selectedInvSlot[playerNum].slotNumber >= 40 && gc.multiplayerMode && flag && !gc.debugMode)
		{
			gc.audioHandler.PlayMust(agent, "CantDo");
			return;
		}
		UnityEngine.Debug.Log("Character Accepted: " + playerNum);
		choiceAccepted[playerNum] = true;
		justAcceptedChoice[playerNum] = true;
		// Only a keyboard first player has the accept button, so its label flips to "UnAccept" and
		// blocker2 is shown.
		if (playerNum == 0 && gc.playerAgent.controllerType == "Keyboard")
		{
			acceptButton.GetComponentInChildren<Text>().text = gc.nameDB.GetName("UnAccept", "Interface") + " <color=yellow>(E)</color>";
			blocker2.SetActive(true);
		}
		// The cosmetic arrays are read at column curSelectedNum[playerNum]. The loadLevel arrays
		// are indexed by playerNum + 1, so player 0 fills index 1.
		int num = curSelectedNum[playerNum];
		gc.loadLevel.nextHairType[playerNum + 1] = hairType[playerNum, num];
		gc.loadLevel.nextHairColor[playerNum + 1] = hairColor[playerNum, num];
		gc.loadLevel.nextFacialHairColor[playerNum + 1] = facialHairColor[playerNum, num];
		gc.loadLevel.nextFacialHairType[playerNum + 1] = facialHairType[playerNum, num];
		gc.loadLevel.nextSkinColor[playerNum + 1] = skinColor[playerNum, num];
		gc.loadLevel.nextHairColor32[playerNum + 1] = hairColor32[playerNum, num];
		gc.loadLevel.nextFacialHairColor32[playerNum + 1] = facialHairColor32[playerNum, num];
		gc.loadLevel.nextSkinColor32[playerNum + 1] = skinColor32[playerNum, num];
		// SetNextLevelSkinHair is only called while gc.loadComplete is false.
		if (!gc.loadComplete)
		{
			gc.loadLevel.SetNextLevelSkinHair();
		}
		gc.spawnerMain.SpawnUIAnim("EquipItem", selectedInvSlot[playerNum].tr.position, null, gc.mainGUI);
		if (playerNum == 0)
		{
			gc.audioHandler.PlayMust(agent, "SelectCharacter");
		}
		else if (playerNum == 1)
		{
			gc.audioHandler.PlayMust(agent, "SelectCharacter2");
		}
		else if (playerNum == 2)
		{
			gc.audioHandler.PlayMust(agent, "SelectCharacter3");
		}
		else if (playerNum == 3)
		{
			gc.audioHandler.PlayMust(agent, "SelectCharacter4");
		}
		// Each player's focus moves to fakeSlot, and that player's accept box is placed over the
		// chosen slot; player numbers 0 to 3 map to playerAgent through playerAgent4 and
		// acceptBox1 through acceptBox4.
		if (playerNum == 0)
		{
			gc.playerAgent.mainGUI.curSelected = fakeSlot.GetComponent<Selectable>();
			acceptBox1.SetActive(value: true);
			acceptBox1.transform.position = selectedInvSlot[playerNum].tr.position;
		}
		else if (playerNum == 1)
		{
			gc.playerAgent2.mainGUI.curSelected = fakeSlot.GetComponent<Selectable>();
			acceptBox2.SetActive(value: true);
			acceptBox2.transform.position = selectedInvSlot[playerNum].tr.position;
		}
		else if (playerNum == 2)
		{
			gc.playerAgent3.mainGUI.curSelected = fakeSlot.GetComponent<Selectable>();
			acceptBox3.SetActive(value: true);
			acceptBox3.transform.position = selectedInvSlot[playerNum].tr.position;
		}
		else if (playerNum == 3)
		{
			gc.playerAgent4.mainGUI.curSelected = fakeSlot.GetComponent<Selectable>();
			acceptBox4.SetActive(value: true);
			acceptBox4.transform.position = selectedInvSlot[playerNum].tr.position;
		}
		// The announcement always names the first player's character, whichever player accepted.
		gc.playerAgent.objectMult.SendChatAnnouncement("SelectedCharacter", curSelected[0], string.Empty);
		// Starts WaitForAllPlayersCharSelect only once the last required player has accepted;
		// earlier accepts just set their own flag.
		if (isChoiceAccepted())
		{
			StartCoroutine(WaitForAllPlayersCharSelect());
		}
	}

	/// <summary>
	/// Shorthand that both plays the sound and sends the chat announcement.
	/// </summary>
	public void UnAcceptChoice(int playerNum)
	{
		UnAcceptChoice(playerNum, true, true);
	}

	public void UnAcceptChoice(int playerNum, bool doAnnounce)
	{
		UnAcceptChoice(playerNum, doAnnounce, true);
	}

	public void UnAcceptChoice(int playerNum, bool doAnnounce, bool sendChatAnnouncement)
	{
		// Ignored once the final check before the scene change has begun, so a choice cannot be
		// withdrawn at that point.
		if (gc.playerAgent.objectMult.doingFinalCheckBeforeSceneChange)
		{
			return;
		}
		// Does nothing for a player who has not accepted, so repeated calls are harmless.
		if (choiceAccepted[playerNum])
		{
			UnityEngine.Debug.Log("UNACCEPTED");
			choiceAccepted[playerNum] = false;
			// doAnnounce governs sound, chat and the multiplayer CharacterSelected call, and all
			// are skipped during a level transition; sendChatAnnouncement only controls the chat
			// message. Multiplayer sends an empty name to clear the selection.
			if (doAnnounce && !gc.levelTransitioning)
			{
				gc.audioHandler.PlayMust(agent, "HideInterface");
				if (sendChatAnnouncement)
				{
					gc.playerAgent.objectMult.SendChatAnnouncement("DeselectedCharacter", string.Empty, string.Empty);
				}
				if (gc.multiplayerMode)
				{
					gc.playerAgent.objectMult.CharacterSelected(string.Empty);
				}
			}
			// Restores the "Accept" label and hides blocker2, undoing what AcceptChoice set for a
			// keyboard first player.
			if (playerNum == 0 && gc.playerAgent.controllerType == "Keyboard")
			{
				acceptButton.GetComponentInChildren<Text>().text = gc.nameDB.GetName("Accept", "Interface") + " <color=yellow>(E)</color>";
				blocker2.SetActive(value: false);
			}
			// Focus returns to the player's selected slot and the accept box hides. Each branch
			// checks that the matching player agent exists first.
			if (playerNum == 0 && gc.playerAgent != null)
			{
				gc.playerAgent.mainGUI.curSelected = selectedInvSlot[playerNum].GetComponent<Selectable>();
				acceptBox1.SetActive(value: false);
			}
			else if (playerNum == 1 && gc.playerAgent2 != null)
			{
				gc.playerAgent2.mainGUI.curSelected = selectedInvSlot[playerNum].GetComponent<Selectable>();
				acceptBox2.SetActive(value: false);
			}
			else if (playerNum == 2 && gc.playerAgent3 != null)
			{
				gc.playerAgent3.mainGUI.curSelected = selectedInvSlot[playerNum].GetComponent<Selectable>();
				acceptBox3.SetActive(value: false);
			}
			else if (playerNum == 3 && gc.playerAgent4 != null)
			{
				gc.playerAgent4.mainGUI.curSelected = selectedInvSlot[playerNum].GetComponent<Selectable>();
				acceptBox4.SetActive(value: false);
			}
		}
	}

	/// <summary>
	/// Reports whether every player the mode needs has accepted: player 0 alone in single mode,
	/// players 0 and 1 in coop. In four-player mode it needs players 0 to 2 with
	/// sessionDataBig.threePlayer, otherwise players 0 to 3.
	/// </summary>
	public bool isChoiceAccepted()
	{
		if (!gc.coopMode && !gc.fourPlayerMode && choiceAccepted[0])
		{
			return true;
		}
		if (gc.coopMode && choiceAccepted[0] && choiceAccepted[1])
		{
			return true;
		}
		if (gc.fourPlayerMode && gc.sessionDataBig.threePlayer && choiceAccepted[0] && choiceAccepted[1] && choiceAccepted[2])
		{
			return true;
		}
		return gc.fourPlayerMode && !gc.sessionDataBig.threePlayer && choiceAccepted[0] && choiceAccepted[1] && choiceAccepted[2] && choiceAccepted[3];
	}

	/// <summary>
	/// Moves a player's UI focus from the slot grid to the cosmetic controls. It does nothing while
	/// the stats text is empty.
	/// </summary>
	public void MoveToCosmeticChoices(int playerNum)
	{
		if (!(characterSelectStatsText[playerNum].text != string.Empty))
		{
			return;
		}
		gc.audioHandler.PlayMust(agent, "ShowInterface");
		if (playerNum == 0)
		{
			// The current grid focus is saved in lastSelected so MoveBackFromCosmeticChoices can
			// restore it.
			lastSelected[playerNum] = gc.playerAgent.mainGUI.curSelected;
			// On a player's first visit lastSelectableCosmetic is null and focus starts on the
			// hair type control; later visits resume on the cosmetic control last used.
			if (lastSelectableCosmetic[playerNum] == null)
			{
				gc.playerAgent.mainGUI.curSelected = selectableHairType[playerNum];
			}
			else
			{
				gc.playerAgent.mainGUI.curSelected = lastSelectableCosmetic[playerNum];
			}
		}
		else if (playerNum == 1)
		{
			lastSelected[playerNum] = gc.playerAgent2.mainGUI.curSelected;
			if (lastSelectableCosmetic[playerNum] == null)
			{
				gc.playerAgent2.mainGUI.curSelected = selectableHairType[playerNum];
			}
			else
			{
				gc.playerAgent2.mainGUI.curSelected = lastSelectableCosmetic[playerNum];
			}
		}
		else if (playerNum == 2)
		{
			lastSelected[playerNum] = gc.playerAgent3.mainGUI.curSelected;
			if (lastSelectableCosmetic[playerNum] == null)
			{
				gc.playerAgent3.mainGUI.curSelected = selectableHairType[playerNum];
			}
			else
			{
				gc.playerAgent3.mainGUI.curSelected = lastSelectableCosmetic[playerNum];
			}
		}
		else if (playerNum == 3)
		{
			lastSelected[playerNum] = gc.playerAgent4.mainGUI.curSelected;
			if (lastSelectableCosmetic[playerNum] == null)
			{
				gc.playerAgent4.mainGUI.curSelected = selectableHairType[playerNum];
			}
			else
			{
				gc.playerAgent4.mainGUI.curSelected = lastSelectableCosmetic[playerNum];
			}
		}
	}

	/// <summary>
	/// Reverse of MoveToCosmeticChoices: it stores the current cosmetic focus in
	/// lastSelectableCosmetic for the next visit and restores the grid focus from lastSelected. It
	/// has no stats-text guard.
	/// </summary>
	public void MoveBackFromCosmeticChoices(int playerNum)
	{
		gc.audioHandler.PlayMust(agent, "HideInterface");
		if (playerNum == 0)
		{
			lastSelectableCosmetic[playerNum] = gc.playerAgent.mainGUI.curSelected;
			gc.playerAgent.mainGUI.curSelected = lastSelected[playerNum];
		}
		else if (playerNum == 1)
		{
			lastSelectableCosmetic[playerNum] = gc.playerAgent2.mainGUI.curSelected;
			gc.playerAgent2.mainGUI.curSelected = lastSelected[playerNum];
		}
		else if (playerNum == 2)
		{
			lastSelectableCosmetic[playerNum] = gc.playerAgent3.mainGUI.curSelected;
			gc.playerAgent3.mainGUI.curSelected = lastSelected[playerNum];
		}
		else if (playerNum == 3)
		{
			lastSelectableCosmetic[playerNum] = gc.playerAgent4.mainGUI.curSelected;
			gc.playerAgent4.mainGUI.curSelected = lastSelected[playerNum];
		}
	}
}
