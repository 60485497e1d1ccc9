/*
 * Drives the character-creation lists of items, traits and abilities. SetupItems, SetupTraits and
 * SetupAbilities label and tint each scrolling button from its Unlock, and may mark the Unlock as
 * now available, which sets needSave. PushedButton reads the Unlock stored on the button to toggle
 * selections, then refreshes the point tally. Closing resets the cursor fields and hides the
 * screen. A coroutine then waits one frame before restoring controller cursors and removing queued
 * custom characters. Shared state includes selectedSpace, abilityChosen, needSave and
 * removeCustomCharacters.
 */
using System.Collections;
using System.Collections.Generic;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
	/// <summary>
	/// flag means the prerequisites are met. Each prerequisite not unlocked as an Item clears it,
	/// and each one unlocked as an Agent sets it again. So when prerequisites disagree, the last
	/// one that triggers either check decides. For example, with [X unlocked as Agent, Y not
	/// unlocked as Item], X sets flag true and Y sets it false, yet X has already marked the Unlock
	/// unlocked. An empty prerequisite list leaves flag true. nowAvailable is saved only when no
	/// Agent prerequisite was involved.
	/// </summary>
	public void SetupItems(ButtonHelper myButtonHelper, Unlock myUnlock)
	{
		myButtonHelper.scrollingButtonType = myUnlock.unlockName;
		bool flag = true;
		if (!myUnlock.nowAvailable)
		{
			bool flag2 = false;
			for (int i = 0; i < myUnlock.prerequisites.Count; i++)
			{
				if (!gc.unlocks.IsUnlocked(myUnlock.prerequisites[i], "Item"))
				{
					flag = false;
				}
				if (gc.unlocks.IsUnlocked(myUnlock.prerequisites[i], "Agent"))
				{
					flag = true;
					myUnlock.unlocked = true;
					flag2 = true;
				}
			}
			if (flag && !flag2)
			{
				myUnlock.nowAvailable = true;
				needSave = true;
			}
		}
		// Computed again even when nowAvailable is already set, so an Agent-unlocked prerequisite
		// still lets a locked item show as available below.
		bool flag3 = false;
		for (int j = 0; j < myUnlock.prerequisites.Count; j++)
		{
			if (gc.unlocks.IsUnlocked(myUnlock.prerequisites[j], "Agent"))
			{
				flag3 = true;
			}
		}
		// There are four display states. Unmet prerequisites show "?????" with a red highlight.
		// Known but locked shows the real name in red. Already chosen (HasUnlock) shows the
		// selected sprite. Otherwise the button shows the plain sprite.
		if (!flag)
		{
			myButtonHelper.myText.text = "?????";
			myButtonHelper.scrollingHighlighted3 = true;
			SpriteState spriteState = default(SpriteState);
			spriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
			myButtonHelper.button.spriteState = spriteState;
			myButtonHelper.button.interactable = true;
		}
		else if (!myUnlock.unlocked && !flag3)
		{
			myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = true;
			SpriteState spriteState2 = default(SpriteState);
			spriteState2.highlightedSprite = myButtonHelper.solidObjectButtonRed;
			myButtonHelper.button.spriteState = spriteState2;
			myButtonHelper.button.interactable = true;
		}
		else if (HasUnlock("Items", myButtonHelper.scrollingButtonType))
		{
			// This InvItem exists only to read rewardCount, the armor flags and itemType through
			// SetupDetails; it is never added anywhere.
			InvItem invItem = new InvItem();
			invItem.invItemName = myUnlock.unlockName;
			invItem.SetupDetails(false);
			// The clear-all entry shows only its name and no cost.
			if (myUnlock.unlockName == "ClearAllItems")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
			}
			else if (invItem.rewardCount != 1 && !invItem.isArmor && !invItem.isArmorHead && invItem.itemType != "WeaponMelee")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " (" + invItem.rewardCount + ") | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			else
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			myButtonHelper.scrollingHighlighted = true;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState3 = default(SpriteState);
			spriteState3.highlightedSprite = myButtonHelper.solidObjectButtonSelected;
			myButtonHelper.button.spriteState = spriteState3;
		}
		else
		{
			InvItem invItem2 = new InvItem();
			invItem2.invItemName = myUnlock.unlockName;
			invItem2.SetupDetails(false);
			if (myUnlock.unlockName == "ClearAllItems")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item");
			}
			else if (invItem2.rewardCount != 1 && !invItem2.isArmor && !invItem2.isArmorHead && invItem2.itemType != "WeaponMelee")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " (" + invItem2.rewardCount + ") | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			else
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			myButtonHelper.scrollingHighlighted = false;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState4 = default(SpriteState);
			spriteState4.highlightedSprite = myButtonHelper.solidObjectButton;
			myButtonHelper.button.spriteState = spriteState4;
			myButtonHelper.button.interactable = true;
		}
		// PushedButton later reads unlockType and prerequisites from this stored Unlock, so it
		// must be set on every path.
		myButtonHelper.scrollingButtonUnlock = myUnlock;
	}

	/// <summary>
	/// Follows SetupItems, but checks prerequisites as Traits and takes names from the
	/// "StatusEffect" category. Unlike items, nowAvailable is saved even when an Agent prerequisite
	/// made flag true, and the Unlock is not marked unlocked here.
	/// </summary>
	public void SetupTraits(ButtonHelper myButtonHelper, Unlock myUnlock)
	{
		myButtonHelper.scrollingButtonType = myUnlock.unlockName;
		bool flag = true;
		if (!myUnlock.nowAvailable)
		{
			for (int i = 0; i < myUnlock.prerequisites.Count; i++)
			{
				if (!gc.unlocks.IsUnlocked(myUnlock.prerequisites[i], "Trait"))
				{
					flag = false;
				}
				if (gc.unlocks.IsUnlocked(myUnlock.prerequisites[i], "Agent"))
				{
					flag = true;
				}
			}
			if (flag)
			{
				myUnlock.nowAvailable = true;
				needSave = true;
			}
		}
		// flag2 lets an Agent-unlocked prerequisite bypass the locked state in the display
		// branches, just as flag3 does for items.
		bool flag2 = false;
		for (int j = 0; j < myUnlock.prerequisites.Count; j++)
		{
			if (gc.unlocks.IsUnlocked(myUnlock.prerequisites[j], "Agent"))
			{
				flag2 = true;
			}
		}
		if (!flag)
		{
			myButtonHelper.myText.text = "?????";
			myButtonHelper.scrollingHighlighted3 = true;
			SpriteState spriteState = default(SpriteState);
			spriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
			myButtonHelper.button.spriteState = spriteState;
			myButtonHelper.button.interactable = true;
		}
		else if (!myUnlock.unlocked && !flag2)
		{
			myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect");
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = true;
			SpriteState spriteState2 = default(SpriteState);
			spriteState2.highlightedSprite = myButtonHelper.solidObjectButtonRed;
			myButtonHelper.button.spriteState = spriteState2;
			myButtonHelper.button.interactable = true;
		}
		else if (HasUnlock("Traits", myButtonHelper.scrollingButtonType))
		{
			if (myUnlock.unlockName == "ClearAllTraits")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect");
			}
			else if (myUnlock.cost3 < 0)
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect") + " | <color=lime>" + myUnlock.cost3 + "</color>";
			}
			else
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			myButtonHelper.scrollingHighlighted = true;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState3 = default(SpriteState);
			spriteState3.highlightedSprite = myButtonHelper.solidObjectButtonSelected;
			myButtonHelper.button.spriteState = spriteState3;
		}
		else
		{
			if (myUnlock.unlockName == "ClearAllTraits")
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect");
			}
			else if (myUnlock.cost3 < 0)
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect") + " | <color=lime>" + myUnlock.cost3 + "</color>";
			}
			else
			{
				myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "StatusEffect") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			}
			myButtonHelper.scrollingHighlighted = false;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState4 = default(SpriteState);
			spriteState4.highlightedSprite = myButtonHelper.solidObjectButton;
			myButtonHelper.button.spriteState = spriteState4;
			myButtonHelper.button.interactable = true;
		}
		myButtonHelper.scrollingButtonUnlock = myUnlock;
	}

	/// <summary>
	/// Every prerequisite must be unlocked as an Agent; the unlocked flag is never consulted.
	/// Setting nowAvailable here does not set needSave. Only the one ability whose name equals
	/// abilityChosen is drawn as selected. Ability names are looked up in the "Item" category.
	/// </summary>
	public void SetupAbilities(ButtonHelper myButtonHelper, Unlock myUnlock)
	{
		myButtonHelper.scrollingButtonType = myUnlock.unlockName;
		bool flag = true;
		if (!myUnlock.nowAvailable)
		{
			for (int i = 0; i < myUnlock.prerequisites.Count; i++)
			{
				if (!gc.unlocks.IsUnlocked(myUnlock.prerequisites[i], "Agent"))
				{
					flag = false;
				}
			}
			if (flag)
			{
				myUnlock.nowAvailable = true;
			}
		}
		if (!flag)
		{
			myButtonHelper.myText.text = "?????";
			myButtonHelper.scrollingHighlighted3 = true;
			SpriteState spriteState = default(SpriteState);
			spriteState.highlightedSprite = myButtonHelper.solidObjectButtonRed;
			myButtonHelper.button.spriteState = spriteState;
			myButtonHelper.button.interactable = true;
		}
		else if (abilityChosen == myButtonHelper.scrollingButtonType)
		{
			myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			myButtonHelper.scrollingHighlighted = true;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState2 = default(SpriteState);
			spriteState2.highlightedSprite = myButtonHelper.solidObjectButtonSelected;
			myButtonHelper.button.spriteState = spriteState2;
		}
		else
		{
			myButtonHelper.myText.text = gc.nameDB.GetName(myUnlock.unlockName, "Item") + " | <color=orange>" + myUnlock.cost3 + "</color>";
			myButtonHelper.scrollingHighlighted = false;
			myButtonHelper.scrollingHighlighted2 = false;
			myButtonHelper.scrollingHighlighted3 = false;
			SpriteState spriteState3 = default(SpriteState);
			spriteState3.highlightedSprite = myButtonHelper.solidObjectButton;
			myButtonHelper.button.spriteState = spriteState3;
			myButtonHelper.button.interactable = true;
		}
		myButtonHelper.scrollingButtonUnlock = myUnlock;
	}

	/// <summary>
	/// Clears hover flags on the prompt's direct children, so no button appears hovered when the
	/// prompt shows again, then runs the full close.
	/// </summary>
	public void CloseFromCancelPrompt()
	{
		showingCharacterCreation = false;
		foreach (Transform item in cancelPrompt.transform)
		{
			if ((bool)item.GetComponent<MenuButtonHelper>())
			{
				item.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		CloseCharacterCreation();
	}

	/// <summary>
	/// Resets every list cursor to its first entry, so each of buttonsAbilities, buttonsTraits and
	/// buttonsItems must hold at least one button. Hover flags are cleared only on the direct
	/// children of the three panels, since iterating a Transform yields its immediate children.
	/// </summary>
	public void CloseCharacterCreation()
	{
		gc.mainGUI.curSelectedChild = 0;
		curSelectedChildAbilities = 0;
		curSelectedChildTraits = 0;
		curSelectedChildItems = 0;
		curSelectedAbilities = buttonsAbilities[0].GetComponent<Selectable>();
		curSelectedTraits = buttonsTraits[0].GetComponent<Selectable>();
		curSelectedItems = buttonsItems[0].GetComponent<Selectable>();
		foreach (Transform item in basicDetails.transform)
		{
			if ((bool)item.GetComponent<MenuButtonHelper>())
			{
				item.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		foreach (Transform item2 in appearance.transform)
		{
			if ((bool)item2.GetComponent<MenuButtonHelper>())
			{
				item2.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		foreach (Transform item3 in attributesMenu.transform)
		{
			if ((bool)item3.GetComponent<MenuButtonHelper>())
			{
				item3.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		cancelPrompt.gameObject.SetActive(false);
		// JustClosedYield runs on the character-select script, not on this component.
		gc.mainGUI.characterSelectScript.StartCoroutine(JustClosedYield());
		// Clearing selectedSpace means the next PushedButton or SetInstructionText no longer
		// treats a list or the Load view as active.
		selectedSpace = string.Empty;
		gc.mainGUI.HideCharacterCreation();
		gc.mainGUI.StartCoroutine(SetPreviousCurSelectedChars());
	}

	/// <summary>
	/// Waits one frame after the screen hides before touching other menus. Only local players not
	/// using a keyboard get their previous character-select cursor restored.
	/// </summary>
	private IEnumerator SetPreviousCurSelectedChars()
	{
		yield return null;
		for (int j = 0; j < gc.playerAgentList.Count; j++)
		{
			if (gc.playerAgentList[j].localPlayer && gc.playerAgentList[j].controllerType != "Keyboard")
			{
				gc.playerAgentList[j].mainGUI.curSelected = gc.playerAgentList[j].mainGUI.previousCurSelectedCharSelect;
			}
		}
		// Each queued custom character is removed, and unlock data is saved once, only if at least
		// one was removed. The queue is cleared afterwards so the same names are not removed
		// again.
		bool didRemoveCharacters = false;
		foreach (string removeCustomCharacter in removeCustomCharacters)
		{
			gc.mainGUI.characterSelectScript.RemoveCustomCharacter(removeCustomCharacter);
			didRemoveCharacters = true;
		}
		if (didRemoveCharacters)
		{
			gc.unlocks.SaveUnlockData();
		}
		removeCustomCharacters.Clear();
	}

	/// <summary>
	/// Keyboard players get every hint text blanked and every button glyph hidden. Controller
	/// players get the three texts moved to x = 366, keeping their y and z.
	/// </summary>
	public void SetInstructionText()
	{
		instructionTextMain.text = gc.nameDB.GetName("ItemsInstr", "Interface");
		instructionTextImage2.sprite = gc.playerControl.buttonA;
		instructionTextImage3.sprite = gc.playerControl.buttonRT;
		instructionTextImage4.sprite = gc.playerControl.buttonLT;
		if (agent.controllerTypeSpecific == "Keyboard")
		{
			instructionText1.text = string.Empty;
			instructionText2.text = string.Empty;
			instructionText3.text = string.Empty;
			instructionTextImage1.gameObject.SetActive(false);
			instructionTextImage2.gameObject.SetActive(false);
			instructionTextImage3.gameObject.SetActive(false);
			instructionTextImage4.gameObject.SetActive(false);
			instructionTextImageLB.gameObject.SetActive(false);
			instructionTextImageRB.gameObject.SetActive(false);
			saveCharacterButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			deleteButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			sortByButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			clearCharacterButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			cancelButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			cancelButton2.transform.Find("ButtonImage").gameObject.SetActive(false);
			loadButton.transform.Find("ButtonImage").gameObject.SetActive(false);
			return;
		}
		instructionText1.text = string.Empty;
		Vector3 localPosition = instructionText1.rectTransform.localPosition;
		Vector3 localPosition2 = instructionText2.rectTransform.localPosition;
		Vector3 localPosition3 = instructionText3.rectTransform.localPosition;
		instructionText1.rectTransform.localPosition = new Vector3(366f, localPosition.y, localPosition.z);
		instructionText2.rectTransform.localPosition = new Vector3(366f, localPosition2.y, localPosition2.z);
		instructionText3.rectTransform.localPosition = new Vector3(366f, localPosition3.y, localPosition3.z);
		// instructionTextImage1 stays hidden for controllers. instructionTextImage2 is hidden here
		// and shown again only while a scrolling list is the selected space.
		instructionTextImage1.gameObject.SetActive(false);
		instructionTextImage2.gameObject.SetActive(false);
		// The scroll hints with the A, RT and LT glyphs appear only while Traits, Items or
		// Abilities is the selected space.
		if (selectedSpace == "Traits" || selectedSpace == "Items" || selectedSpace == "Abilities")
		{
			instructionText2.text = gc.nameDB.GetName("ScrollingInstr4", "Interface");
			instructionText3.text = gc.nameDB.GetName("ScrollingInstr5", "Interface");
			instructionTextImage2.gameObject.SetActive(true);
			instructionTextImage3.gameObject.SetActive(true);
			instructionTextImage4.gameObject.SetActive(true);
		}
		else
		{
			instructionText2.text = string.Empty;
			instructionText3.text = string.Empty;
			instructionTextImage2.gameObject.SetActive(false);
			instructionTextImage3.gameObject.SetActive(false);
			instructionTextImage4.gameObject.SetActive(false);
		}
		// The shoulder-button glyphs and the glyphs on the action buttons are always shown for
		// controllers, whatever space is selected.
		instructionTextImageLB.gameObject.SetActive(true);
		instructionTextImageRB.gameObject.SetActive(true);
		saveCharacterButton.transform.Find("ButtonImage").gameObject.SetActive(true);
		deleteButton.transform.Find("ButtonImage").gameObject.SetActive(true);
		sortByButton.transform.Find("ButtonImage").gameObject.SetActive(true);
		clearCharacterButton.transform.Find("ButtonImage").gameObject.SetActive(true);
		cancelButton.transform.Find("ButtonImage").gameObject.SetActive(true);
		cancelButton2.transform.Find("ButtonImage").gameObject.SetActive(true);
		loadButton.transform.Find("ButtonImage").gameObject.SetActive(true);
	}

	/// <summary>
	/// In the Load view a press either opens the delete prompt or loads, depending on deleteMode,
	/// and returns before the tally refresh. Otherwise the Unlock stored by the Setup methods
	/// chooses the Item, Trait or Ability path.
	/// </summary>
	public void PushedButton(ButtonHelper myButton)
	{
		if (selectedSpace == "Load")
		{
			if (deleteMode)
			{
				OpenDeletePrompt(myButton.scrollingButtonType);
			}
			else
			{
				DoLoad(myButton.scrollingButtonType);
			}
			return;
		}
		if (myButton.scrollingButtonUnlock.unlockType == "Item")
		{
			// The clear-all entry deselects every highlighted item button and removes each from
			// the "Items" list. The clear-all button itself is never highlighted or added.
			if (myButton.scrollingButtonType == "ClearAllItems")
			{
				foreach (ButtonHelper item in buttonsItems)
				{
					if (item.scrollingHighlighted)
					{
						item.scrollingHighlighted = false;
						SpriteState spriteState = default(SpriteState);
						spriteState.highlightedSprite = item.solidObjectButton;
						item.button.spriteState = spriteState;
						RemoveFromList("Items", item.scrollingButtonType);
					}
				}
				gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
			}
			else
			{
				Unlock scrollingButtonUnlock = myButton.scrollingButtonUnlock;
				// Mirrors SetupItems: an unlocked Agent prerequisite lets an item be picked even
				// when it is not marked unlocked.
				bool flag = false;
				foreach (string prerequisite in scrollingButtonUnlock.prerequisites)
				{
					if (gc.unlocks.IsUnlocked(prerequisite, "Agent"))
					{
						flag = true;
					}
				}
				// A locked item without an Agent-unlocked prerequisite only plays "CantDo" and
				// changes no selection.
				if (!scrollingButtonUnlock.unlocked && !flag)
				{
					gc.audioHandler.PlayMust(agent, "CantDo");
				}
				else if (!myButton.scrollingHighlighted)
				{
					// DoCancellations runs before the new item is highlighted and added, so its
					// effect on other buttons comes first.
					DoCancellations(myButton);
					myButton.scrollingHighlighted = true;
					SpriteState spriteState2 = default(SpriteState);
					spriteState2.highlightedSprite = myButton.solidObjectButtonSelected;
					myButton.button.spriteState = spriteState2;
					AddToList("Items", myButton.scrollingButtonType);
					gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
				}
				else
				{
					myButton.scrollingHighlighted = false;
					SpriteState spriteState3 = default(SpriteState);
					spriteState3.highlightedSprite = myButton.solidObjectButton;
					myButton.button.spriteState = spriteState3;
					RemoveFromList("Items", myButton.scrollingButtonType);
					gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
				}
			}
		}
		else if (myButton.scrollingButtonUnlock.unlockType == "Trait")
		{
			// Works like the item branch against buttonsTraits and the "Traits" list, including
			// the "CantDo" rejection and the Agent-prerequisite bypass.
			if (myButton.scrollingButtonType == "ClearAllTraits")
			{
				foreach (ButtonHelper item2 in buttonsTraits)
				{
					if (item2.scrollingHighlighted)
					{
						item2.scrollingHighlighted = false;
						SpriteState spriteState4 = default(SpriteState);
						spriteState4.highlightedSprite = item2.solidObjectButton;
						item2.button.spriteState = spriteState4;
						RemoveFromList("Traits", item2.scrollingButtonType);
					}
				}
				gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
			}
			else
			{
				Unlock scrollingButtonUnlock2 = myButton.scrollingButtonUnlock;
				bool flag = false;
				foreach (string prerequisite in scrollingButtonUnlock2.prerequisites)
				{
					if (gc.unlocks.IsUnlocked(prerequisite, "Agent"))
					{
						flag = true;
					}
				}
				if (!scrollingButtonUnlock2.unlocked && !flag)
				{
					gc.audioHandler.PlayMust(agent, "CantDo");
				}
				else if (!myButton.scrollingHighlighted)
				{
					DoCancellations(myButton);
					myButton.scrollingHighlighted = true;
					SpriteState spriteState5 = default(SpriteState);
					spriteState5.highlightedSprite = myButton.solidObjectButtonSelected;
					myButton.button.spriteState = spriteState5;
					AddToList("Traits", myButton.scrollingButtonType);
					gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
				}
				else
				{
					myButton.scrollingHighlighted = false;
					SpriteState spriteState6 = default(SpriteState);
					spriteState6.highlightedSprite = myButton.solidObjectButton;
					myButton.button.spriteState = spriteState6;
					RemoveFromList("Traits", myButton.scrollingButtonType);
					gc.audioHandler.PlayMust(gc.playerAgent, "ClickButtonMenu");
				}
			}
		}
		else if (myButton.scrollingButtonUnlock.unlockType == "Ability")
		{
			// An ability is rejected when its button is non-interactable or its label contains
			// "??", which matches the "?????" text that SetupAbilities gives when prerequisites
			// are unmet.
			if (!myButton.button.interactable || myButton.myText.text.Contains("??"))
			{
				gc.audioHandler.PlayMust(agent, "CantDo");
			}
			else if (!myButton.scrollingHighlighted)
			{
				DoCancellations(myButton);
				// Abilities are single-choice. Every ability button is drawn deselected, then only
				// the pressed one is highlighted, and abilityChosen holds its name.
				foreach (ButtonHelper buttonsAbility in buttonsAbilities)
				{
					buttonsAbility.scrollingHighlighted = false;
					SpriteState spriteState7 = default(SpriteState);
					spriteState7.highlightedSprite = buttonsAbility.solidObjectButton;
					buttonsAbility.button.spriteState = spriteState7;
				}
				myButton.scrollingHighlighted = true;
				SpriteState spriteState8 = default(SpriteState);
				spriteState8.highlightedSprite = myButton.solidObjectButtonSelected;
				myButton.button.spriteState = spriteState8;
				abilityChosen = myButton.scrollingButtonType;
				gc.audioHandler.PlayMust(agent, "ClickButtonMenu");
			}
			else
			{
				// Pressing the chosen ability again clears abilityChosen to an empty string,
				// leaving no ability selected.
				myButton.scrollingHighlighted = false;
				SpriteState spriteState9 = default(SpriteState);
				spriteState9.highlightedSprite = myButton.solidObjectButton;
				myButton.button.spriteState = spriteState9;
				abilityChosen = string.Empty;
				gc.audioHandler.PlayMust(agent, "ClickButtonMenu");
			}
		}
		// Reached after every non-Load press, including rejected ones and clear-all, so the tally
		// always reflects the current lists.
		CreatePointTallyText();
	}

	public void DoDetailsScroll(float scrollDelta)
	{
	}
}
