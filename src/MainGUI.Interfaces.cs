using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {

	public void HideCharacterCreation () {
		// Only player one's interface handles character creation. Calls from other split-screen
		// instances return at once.
		if (agent.isPlayer != 1) { return; }

		// Esc-style closing works in layers: the open sub-panel is closed first, then the open
		// editor asks to confirm the cancel, and only after that is the screen itself hidden.
		if (characterCreationScript.selectedSpace == "Load") {
			characterCreationScript.CloseLoad ();
		} else if (characterCreationScript.selectedSpace == "CancelPrompt") {
			characterCreationScript.CloseCancelPrompt ();
		} else if (characterCreationScript.selectedSpace == "SavePrompt") {
			characterCreationScript.CloseSavePrompt ();
		} else if (characterCreationScript.selectedSpace == "ClearCharacterPrompt") {
			characterCreationScript.CloseClearCharacterPrompt ();
		} else if (characterCreationScript.selectedSpace == "DeletePrompt") {
			characterCreationScript.CloseDeletePrompt ();
		} else if (characterCreationScript.selectedSpace == "Notification") {
			characterCreationScript.CloseNotification ();
		} else if (characterCreationScript.showingCharacterCreation) {
			characterCreationScript.OpenCancelPrompt ();
		} else {
			// The hide sound is skipped if an open sound played a moment ago, so the two sounds
			// never overlap.
			if (openedCharacterCreation && !gc.audioHandler.soundsPlayingRecently.Contains ("ShowInterface") && !gc.audioHandler.soundsPlayingRecently.Contains ("OpenMenu")) {
				gc.audioHandler.PlayMust (agent, "HideInterface");
			}
			if (characterCreationScript.otherObject != null) {
				// Any failure while stopping the interaction is swallowed so the screen still
				// closes. If StopInteraction throws, otherObject stays set.
				try {
					characterCreationScript.otherObject.StopInteraction ();
					characterCreationScript.otherObject = null;
				} catch {
				}
			}

			gc.mainGUI.openedCharacterCreation = false;
			if (gc.coopMode || gc.fourPlayerMode) {
				gc.mainGUI2.openedCharacterCreation = false;
				if (gc.fourPlayerMode) {
					gc.mainGUI3.openedCharacterCreation = false;
					gc.mainGUI4.openedCharacterCreation = false;
				}
			}
			// This guard keeps a repeated call from starting a second ReturnFromTimescaleZero
			// coroutine and from resetting the gameplay-button block again.
			if (!justClosedCharacterCreation) {
				justClosedCharacterCreation = true;
				characterCreation.GetComponent<Canvas> ().enabled = false;
				characterCreation.GetComponent<GraphicRaycaster> ().enabled = false;
				characterCreationScript.scrollViewLoad.enabled = false;
				characterCreationScript.scrollViewTraits.enabled = false;
				characterCreationScript.scrollViewItems.enabled = false;
				characterCreationScript.scrollViewAbilities.enabled = false;
				StartCoroutine (ReturnFromTimescaleZero ());
				if (!gc.finishedLevel) {
					// Gameplay buttons are blocked for a moment so the input that closed the
					// screen does not also act in the game. This is skipped once the level is
					// finished.
					gc.playerControl.SetCantPressGameplayButtons ("All", 0, 0);
				}
			}
			// Gamepad players get the cursor hidden again. Keyboard players keep it visible.
			if (gc.playerAgent != null && gc.loadComplete && gc.playerAgent.controllerType != "Keyboard") {
				gc.SetCursorVisible (false);
			}
		}
	}

	public void ShowDialogueBox () {
		// A second call while the box is open does nothing, so the sound does not play twice and
		// the text is not cleared again.
		if (openedDialogueBox) { return; }

		gc.audioHandler.Play (agent, "ShowInterface");
		if (gc.levelType != "Tutorial") {
			HideEverything ();
		}
		dialogueBox.GetComponent<Canvas> ().enabled = true;
		if (gc.playerAgent.controllerType == "Keyboard") {
			dialogueBox.GetComponent<GraphicRaycaster> ().enabled = true;
		}

		// Both text fields are cleared so the previous conversation is not visible while the new
		// one is being filled in.
		dialogueBoxScript.textNormal.text = string.Empty;
		dialogueBoxScript.textFull.text = string.Empty;
		if (gc.levelType != "Tutorial") {
			dialogueBoxScript.SetupInstructionText ();
		}
		
		// The flag is set before ShowInterfaceAnim starts: the animation runs while it stays set.
		openedDialogueBox = true;
		gc.mainGUI.openedDialogueBox = true;
		if (gc.coopMode || gc.fourPlayerMode) {
			gc.mainGUI2.openedDialogueBox = true;
			if (gc.fourPlayerMode) {
				gc.mainGUI3.openedDialogueBox = true;
				gc.mainGUI4.openedDialogueBox = true;
			}
		}
		// Every opening starts with the first child selected.
		curSelectedChild = 0;
		
		StartCoroutine (ShowInterfaceAnim ("DialogueBox"));
		
		HideExtraInfoAndMinimap ();
	}
	
	public void HideDialogueBox () {
		if (openedDialogueBox && !gc.audioHandler.soundsPlayingRecently.Contains ("ShowInterface")) {
			gc.audioHandler.Play (agent, "HideInterface");
		}
		
		// Only the object named "MainGUI" resets the shared flags and closes the box. On other
		// split-screen instances this method only plays the sound.
		if (name == "MainGUI") {
			gc.mainGUI.openedDialogueBox = false;
			if (gc.coopMode || gc.fourPlayerMode) {
				gc.mainGUI2.openedDialogueBox = false;
				if (gc.fourPlayerMode) {
					gc.mainGUI3.openedDialogueBox = false;
					gc.mainGUI4.openedDialogueBox = false;
				}
			}
			if (!justClosedDialogueBox) {
				justClosedDialogueBox = true;
				if (name == "MainGUI") {
					dialogueBoxScript.CloseDialogueBox ();
				}
				// The opened flags were cleared above, so the close animation runs to its end.
				StartCoroutine (HideInterfaceAnim ("DialogueBox"));
			}
		}
	}
	
	/// <summary>
	/// Gives the root object for each panel name. An unknown name returns null, so callers must
	/// check the result.
	/// </summary>
	public GameObject GetInterfaceGO (string interfaceType) {
		
		switch (interfaceType) {
		case "Inventory":
			return inventory.transform.Find ("Mask").transform.Find ("InvContent").gameObject;
		case "QuestSheet":
			return questSheet.gameObject;
		case "CharacterSheet":
			return characterSheet.gameObject;
		case "StatsScreen":
			return statsScreen.gameObject;
		case "ItemButtons":
			return invInterface.itemButtons.gameObject;
		case "BigImage":
			return bigImage.gameObject;
		case "BigMessage":
			return bigMessage.gameObject;
		case "CreditsList":
			return creditsList.gameObject;
		case "ArcadeGUI":
			return arcadeGUI.gameObject;
		case "CharacterSelect":
			return characterSelect.gameObject;
		case "ScrollingMenu":
			return scrollingMenu.gameObject;
		case "ScrollingMenuPersonal":
			return scrollingMenuPersonal.gameObject;
		case "CharacterCreation":
			return characterCreation.gameObject;
		case "DialogueBox":
			return dialogueBox.gameObject;
		case "Minimap":
			return gc.minimap.gameObject;
		case "Chest":
			return agent.worldSpaceGUI.chest;
		case "NPCChest":
			return agent.worldSpaceGUI.npcChest;
		case "UseOn":
			return agent.worldSpaceGUI.useOn;
		case "ObjectButtons":
			return agent.worldSpaceGUI.objectButtons;
		case "ObjectNameDisplay":
			return agent.worldSpaceGUI.objectNameDisplay;
		case "OperatingBar":
			return agent.operatingBar.go;
		}
		return null;
	}
	
	public bool IsInterfaceOpened (string interfaceType) {
		switch (interfaceType) {
		case "Inventory":
			return openedInventory;
		case "QuestSheet":
			return openedQuestSheet;
		case "CharacterSheet":
			return openedCharacterSheet;
		case "StatsScreen":
			return openedStatsScreen;
		case "ItemButtons":
			return openedItemButtons;
		case "BigImage":
			return openedBigImage;
		case "BigMessage":
			return openedBigMessage;
		case "CreditsList":
			return openedCreditsList;
		case "ArcadeGUI":
			return openedArcadeGUI;
		case "CharacterSelect":
			return openedCharacterSelect;
		case "ScrollingMenu":
			return openedScrollingMenu;
		case "ScrollingMenuPersonal":
			return openedScrollingMenuPersonal;
		case "CharacterCreation":
			return openedCharacterCreation;
		case "DialogueBox":
			return openedDialogueBox;
		case "Minimap":
			return openedMinimap;
		case "Chest":
			return agent.worldSpaceGUI.openedChest;
		case "NPCChest":
			return agent.worldSpaceGUI.openedNPCChest;
		case "UseOn":
			return agent.worldSpaceGUI.openedUseOn;
		case "ObjectButtons":
			return agent.worldSpaceGUI.openedObjectButtons;
		case "ObjectNameDisplay":
			return agent.worldSpaceGUI.openedObjectNameDisplay;
		case "OperatingBar":
			return agent.isOperating;
		}
		return false;
	}
	
	/// <summary>
	/// For keyboard players the raycaster is turned on together with the canvas. For other
	/// controllers it is only ever turned off, so gamepad users cannot click the panel. An unknown
	/// name does nothing.
	/// </summary>
	public void SetInterfaceActive (string interfaceType, bool active) {
		bool shouldEnableRaycaster;
		switch (interfaceType) {
		case "Inventory":
			invContent.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				invContent.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "QuestSheet":
			questSheetScript.canvas.enabled = active;
			questSheetScript.canvasEnabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				questSheetScript.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "CharacterSheet":
			characterSheet.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				characterSheet.GetComponent<GraphicRaycaster>().enabled = active;
			}
			characterSheetScript.scrollRect.enabled = active;
			if (characterSheetScript.statsScreen != null) {
				characterSheetScript.statsScreen.scrollRect.enabled = active;
			}
			break;
		case "StatsScreen":
			statsScreen.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				statsScreen.GetComponent<GraphicRaycaster>().enabled = active;
			}
			statsScreenScript.scrollRect.enabled = active;
			break;
		case "ItemButtons":
			invInterface.itemButtons.SetActive (active);
			// The canvas on each child button is hidden on close so that turning the object back on
			// does not show old buttons straight away; it comes back when the open animation ends.
			foreach (Transform child in invInterface.itemButtons.transform) {
				child.gameObject.GetComponent<Canvas>().enabled = active;
			}
			break;
		case "BigImage":
			bigImage.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				bigImage.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "BigMessage":
			bigMessage.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				bigMessage.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "CreditsList":
			creditsList.GetComponent<Canvas>().enabled = active;
			break;
		case "ArcadeGUI":
			arcadeGUI.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				arcadeGUI.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "CharacterSelect":
			characterSelectScript.canvas.enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				characterSelect.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "ScrollingMenu":
			scrollingMenu.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				scrollingMenu.GetComponent<GraphicRaycaster>().enabled = active;
			}
			scrollingMenuScript.scrollView.enabled = active;
			break;
		case "ScrollingMenuPersonal":
			scrollingMenuPersonal.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				scrollingMenuPersonal.GetComponent<GraphicRaycaster>().enabled = active;
			}
			scrollingMenuPersonalScript.scrollView.enabled = active;
			scrollingMenuPersonalScript.scrollViewDetails.enabled = active;
			break;
		case "CharacterCreation":
			characterCreation.GetComponent<Canvas>().enabled = active;
			characterCreation.GetComponent<GraphicRaycaster>().enabled = active;
			characterCreationScript.scrollViewLoad.enabled = active;
			characterCreationScript.scrollViewTraits.enabled = active;
			characterCreationScript.scrollViewItems.enabled = active;
			characterCreationScript.scrollViewAbilities.enabled = active;
			break;
		case "DialogueBox":
			dialogueBox.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				dialogueBox.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "Minimap":
			gc.minimap.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				gc.minimap.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "Chest":
			agent.worldSpaceGUI.chest.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				agent.worldSpaceGUI.chest.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "NPCChest":
			agent.worldSpaceGUI.npcChest.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				agent.worldSpaceGUI.npcChest.GetComponent<GraphicRaycaster>().enabled = active;
			}
			break;
		case "UseOn":
			agent.worldSpaceGUI.useOn.SetActive (active);
			break;
		case "ObjectButtons":
			agent.worldSpaceGUI.objectButtons.GetComponent<Canvas>().enabled = active;
			shouldEnableRaycaster = gc.playerAgent.controllerType == "Keyboard";
			if (shouldEnableRaycaster || !active) {
				agent.worldSpaceGUI.objectButtons.GetComponent<GraphicRaycaster>().enabled = active;
			}
			if (!active) {
				foreach (Transform child in agent.worldSpaceGUI.objectButtons.transform.GetChild (0).transform) {
					child.gameObject.SetActive (false);
				}
			}
			break;
		case "ObjectNameDisplay":
			agent.worldSpaceGUI.objectNameDisplay.GetComponent<Canvas>().enabled = active;
			break;
		case "OperatingBar":
			agent.operatingBar.go.GetComponent<Canvas>().enabled = active;
			break;
		}
	}
	
	// A panel's callers set its opened flag and then start this: the open animation is AnimateInterface
	// (MainGUI.AnimateInterface.cs). This shorter copy tests the flag the other way round from them and
	// stays out.
	public IEnumerator ShowInterfaceAnim (string interfaceType) {
		return AnimateInterface (interfaceType);
#if false
		if (!IsInterfaceOpened (interfaceType)) {
			if (interfaceType == "DialogueBox") {
				float sizeX = dialogueBox.GetComponent<RectTransform> ().rect.width;
				float sizeY = dialogueBox.GetComponent<RectTransform> ().rect.height;
				// Children of the first four child groups are pushed up by 1.2 times the box
				// height, so the slide starts fully above the box's own rect before the canvas is
				// turned on.
				for (int i = 0; i < 4; i++) {
					foreach (Transform child in dialogueBox.transform.GetChild (i).transform) {
						Vector3 pos = child.localPosition;
						child.localPosition = new Vector3 (pos.x, pos.y + sizeY * 1.2f, pos.z);
					}
				}
				// The canvas is enabled only after the offset, so the box is never drawn in its
				// resting place for a frame before the slide starts.
				SetInterfaceActive (interfaceType, true);
				float floatingInterval = 0.07f;
				float t = 0;
				// The slide runs for 0.07 seconds of unscaled time, so it still plays while the
				// game is paused at time scale zero. Each frame moves by sizeY * 1.2 * delta /
				// 0.07, so frames that add up to 0.07 seconds cover the full 1.2 * sizeY.
				while (t < floatingInterval) {
					for (int i = 0; i < 4; i++) {
						foreach (Transform child in dialogueBox.transform.GetChild (i).transform) {
							child.localPosition = new Vector3 (child.transform.localPosition.x, child.transform.localPosition.y - (sizeY * 1.2f * Time.unscaledDeltaTime) / floatingInterval, child.transform.localPosition.z);
						}
					}
					t += Time.unscaledDeltaTime;
					yield return null;
				}
				// The loop can stop partway through a frame or run past 0.07 seconds, so the total
				// moved is only about 1.2 * sizeY. This last step takes away a further full 1.2 *
				// sizeY, and the final place depends on this extra shift as well as on the timed
				// slide.
				for (int i = 0; i < 4; i++) {
					foreach (Transform child in dialogueBox.transform.GetChild (i).transform) {
						child.localPosition = new Vector3 (child.transform.localPosition.x, child.transform.localPosition.y - sizeY * 1.2f, child.transform.localPosition.z);
					}
				}
			} else {
				SetInterfaceActive (interfaceType, true);
			}
		}
#endif
	}
	
	// Callers clear the opened flag and then start this: the close animation is SetInterfaceOpen
	// (MainGUI.SetInterfaceOpen.cs). This shorter copy tests the flag the other way round from them and
	// stays out.
	public IEnumerator HideInterfaceAnim (string interfaceType) {
		return SetInterfaceOpen (interfaceType);
#if false
		if (IsInterfaceOpened (interfaceType)) {
			if (interfaceType == "DialogueBox") {
				float sizeX = dialogueBox.GetComponent<RectTransform> ().rect.width;
				float sizeY = dialogueBox.GetComponent<RectTransform> ().rect.height;
				float floatingInterval = 0.07f;
				float t = 0;
				// This hide slide moves the children down by about 1.2 * sizeY and never puts them
				// back. The next ShowInterfaceAnim starts from wherever they end up here.
				while (t < floatingInterval) {
					for (int i = 0; i < 4; i++) {
						foreach (Transform child in dialogueBox.transform.GetChild (i).transform) {
							child.localPosition = new Vector3 (child.transform.localPosition.x, child.transform.localPosition.y - (sizeY * 1.2f * Time.unscaledDeltaTime) / floatingInterval, child.transform.localPosition.z);
						}
					}
					t += Time.unscaledDeltaTime;
					yield return null;
				}
			}
			// This is reached only when the panel's opened flag is still true, so callers must
			// start this coroutine before they clear the flag.
			SetInterfaceActive (interfaceType, false);
		}
#endif
	}
	
	public bool CanSpeedUp () {
		// Speeding up is refused while a panel is open, an item is being dragged or thrown,
		// targeting is active, a menu is showing, or menus pause the game.
		if (!showingInterface && !gc.pauseOnMenus && invInterface.draggedInvItem == null && invInterface.thrownItem == null && !showingTarget && !menuGUI.onMenu) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// This is the same test without the menu check.
	/// </summary>
	public bool CanSpeedUpSpecialCase () {
		if (!showingInterface && !gc.pauseOnMenus && invInterface.draggedInvItem == null && invInterface.thrownItem == null && !showingTarget) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// This is the same test without the open-interface check, for use just after a scrolling menu
	/// closes.
	/// </summary>
	public bool CanSpeedUpAfterScrollingMenu () {
		if (!gc.pauseOnMenus && invInterface.draggedInvItem == null && invInterface.thrownItem == null && !showingTarget && !menuGUI.onMenu) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Runs a UI raycast at the mouse and marks the interface as hovered. The hits are handled
	/// front to back, and a "Blocker" or "MenuBackground" hit stops the scan.
	/// </summary>
	public void CheckMouseOver () {
		PED.position = Input.mousePosition;
		HITS.Clear ();
		if (showingInterface) {
			EventSystem.current.RaycastAll (PED, HITS);
			bool foundCorrectTag = false;
			bool foundButton = false;
			bool clickedOnInputField = false;
			// While a text field has focus, hover handling is skipped so the current selection
			// does not change and typing is not interrupted.
			if (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.CompareTag ("InputField")) {
				clickedOnInputField = true;
			}
			if (!clickedOnInputField) {
				for (int i = 0; i < HITS.Count; i++) {
					RaycastResult rrr = HITS [i];
					GameObject go = rrr.gameObject;
					if (go.CompareTag ("Blocker")) {
						break;
					}
					if (go.CompareTag ("Button") && !foundButton) {
						bool shouldTreatAsFound = true;
						// A button counts only if its owning GUI belongs to a keyboard player. A
						// missing parent throws and is ignored, so the button then still counts as
						// found.
						try {
							if (go.GetComponentInParent<MainGUI> ().agent.controllerType != "Keyboard") {
								shouldTreatAsFound = false;
							}
						} catch {
						}
						try {
							if (go.GetComponentInParent<WorldSpaceGUI> ().agent.controllerType != "Keyboard") {
								shouldTreatAsFound = false;
							}
						} catch {
						}
						if (shouldTreatAsFound) {
							go.GetComponent<Button> ().Select ();
							agent.worldSpaceGUI.overInterface = true;
							foundCorrectTag = true;
							foundButton = true;
						}
					} else if (go.CompareTag ("InvSlot")) {
						InvSlot invSlot = go.GetComponent<InvSlot> ();
						if (invSlot.agent != null && invSlot.agent.controllerType == "Keyboard") {
							// This returns early, leaving overInterface and the current selection
							// exactly as they were.
							if (invInterface.onPlayer2QuestSheet ()) {
								return;
							}
							invSlot.EnteredSlot ();
							if (invSlot.slotType == "Chest" || invSlot.slotType == "NPCChest" || invSlot.slotType == "UseOn") {
								agent.worldSpaceGUI.overInterface = true;
							} else {
								overInterface = true;
							}
							foundCorrectTag = true;
						}
					} else if (go.CompareTag ("InputField")) {
						overInterface = true;
						foundCorrectTag = true;
						break;
					} else if (go.CompareTag ("MenuBackground")) {
						break;
					}
				}
				if (gc.multiplayerMode && EventSystem.current.currentSelectedGameObject == gc.chatLog.inputFieldGo) {
					overInterface = true;
					foundCorrectTag = true;
				}
				// Nothing matched, so the selection is cleared to stop a gamepad-style highlight
				// staying on a button after the mouse has left it.
				if (!foundCorrectTag) {
					EventSystem.current.SetSelectedGameObject (null);
					agent.worldSpaceGUI.overInterface = false;
				}
			}
		} else {
			bool overAnInvSlot = false;
			if (invInterface != null) {
				// With no interface showing, overInterface is only cleared once no inventory slot
				// reports the pointer over it.
				for (int i = 0; i < invInterface.Slots.Count; i++) {
					if (invInterface.Slots [i].overSlot) {
						overAnInvSlot = true;
					}
				}
			}
			if (!overAnInvSlot) {
				overInterface = false;
				if (agent != null) {
					agent.worldSpaceGUI.overInterface = false;
				}
			}
		}	
	}
}
