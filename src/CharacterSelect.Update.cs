/*
 * Handles character select input for up to four local players each frame and, once a choice stays
 * accepted, writes the picks into session data and moves the game on. Update reads each player's
 * submit, cancel and extra buttons against the control under that player's cursor. Those presses
 * toggle acceptance through AcceptChoice and UnAcceptChoice, open the character editor for custom
 * slots, move in and out of cosmetic choices, or roll a random character.
 * WaitForAllPlayersCharSelect is a coroutine that depends on Update counting pauseCountdown down,
 * then commits each player's character and custom data to sessionDataBig and restarts or loads the
 * level. Player indices 0 to 3 line up across choiceAccepted, selectedInvSlot, curSelected and
 * slotAgentAnimator.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Rendering;
using UnityEngine.Audio;
using System.Collections.Generic;

public partial class CharacterSelect : MonoBehaviour {

	void Update () {
		// Nothing runs until game events have started, the early load is done, the canvas is
		// visible and justOpened is false; while any of these fails the whole frame is skipped,
		// including the countdown below.
		if (!gc.gameEventsStarted || !gc.loadCompleteEarly || !canvas.enabled || justOpened) {
			return;
		}

		if (gc.menuGUI.onMenu) {
			return;
		}

		// The countdown only ticks once the menu check has passed, so
		// WaitForAllPlayersCharSelect's hold lasts longer while a menu is open. The chat and
		// character creation checks come after this, so typing in chat does not pause the
		// countdown.
		if (pauseCountdown > 0) {
			pauseCountdown -= Time.deltaTime;
		}

		if (gc.chatLog.chatting) {
			return;
		}

		if (gc.mainGUI.openedCharacterCreation) {
			return;
		}


		if (gc.mainGUI.characterCreationScript.justClosed) {
			return;
		}
			


		// loadCompleteEarly is already known to be true here, so player 1's instruction text is
		// set on every frame that gets this far.
		if (gc.loadCompleteEarly) {
			SetInstructionText(0);
		}

		// Player 1 submit: nothing happens with no selection, a selected control without an
		// InvSlot backs out of cosmetic choices, and a slot toggles acceptance.
		if (gc.playerControl.pressButtonDown("UISubmit", gc.playerAgent) || gc.playerControl.pressButtonDown("UISubmit2", gc.playerAgent)) {
			//character choice validation		

			if (gc.playerAgent.mainGUI.curSelected == null) {
			}			
			else if (gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
				MoveBackFromCosmeticChoices(0);
			} else {
				int slotNumber = 0;

				if (gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
					slotNumber = gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
				}

				bool allowChoice = true;

				// Slots numbered 40 and up read customCharacterSlots[slotNumber - 40], so slot 42
				// reads entry 2; a null or empty entry opens the editor for that slot and blocks
				// the accept.
				if (slotNumber >= 40) { //custom char place holder
					if ( gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == string.Empty ||  gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == null) { //not finished with character editor
						gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent, slotNumber);
						allowChoice = false;
					}
				}



				// Submit works as a toggle, so a second press on an accepted choice withdraws it.
				if (allowChoice) {
					if (choiceAccepted[0] == false) {
						AcceptChoice(0);

					}  else {
						UnAcceptChoice(0);
					}	
				}
			}
		}

		else if (gc.playerControl.mouseButtonDown(0) && choiceAccepted[0] && !justAcceptedChoice[0]) { //on touch camera control
			UnAcceptChoice(0);
		}


		else if ( gc.playerControl.pressButtonDown("UICancel", gc.playerAgent)) {
			// Cancel first undoes an accepted choice, or else backs out of a control without an
			// InvSlot. skipRest keeps either of these from also leaving or hiding the screen
			// below.
			bool skipRest = false;

			if (choiceAccepted[0]) {
				UnAcceptChoice(0);
				skipRest = true;
			} else {
				//talk with friends
				if (gc.playerAgent.mainGUI.curSelected != null && gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(0);
					skipRest = true;
				}
			}

			// An empty branch means the press is consumed with no further action. This happens
			// when it was handled above or when the cursor is on fakeSlot.
			if (skipRest) {

			}
			else if (gc.playerAgent.mainGUI.curSelected == fakeSlot.GetComponent<Selectable>()) { //cancelled on subscribe button
			} else if (Input.GetButtonDown("Menu") && gc.loadCompleteEarly && (gc.alphasMode || gc.sessionDataBig.mustSelectCharacter) && gc.levelType == "HomeBase" && !gc.mainGUI.openedCharacterCreation) { //went back out of intro character select, so go back to main menu
				gc.sessionDataBig.mustSelectCharacter = false;
				gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelect");
			} else if (Input.GetButtonDown("Menu") && gc.multiplayerMode && gc.loadCompleteEarly && !gc.loadComplete && !gc.mainGUI.openedCharacterCreation) { //went back out of intro character select, so go back to main menu
				if (gc.sessionDataBig.multGameType == "LAN") {
					gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultLAN");
				}
				else if (gc.serverPlayer) {
					gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultHost");
				} else {
					gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultJoin");
				}
			}
			else {
				// Otherwise cancel hides the screen. In a multiplayer home base the host also
				// sends a chat announcement and calls the RPC to hide character select, while a
				// client calls the matching command instead.
				gc.playerAgent.mainGUI.HideCharacterSelect();

				if (gc.multiplayerMode && gc.levelType == "HomeBase") {
					if (gc.serverPlayer) {
						gc.playerAgent.objectMult.SendChatAnnouncement("NeedsMoreTime", string.Empty, string.Empty);
						gc.playerAgent.objectMult.CallRpcForceHideCharacterSelect();
					} else {
						gc.playerAgent.objectMult.CallCmdForceHideCharacterSelect();
					}
				}
			}
		}
		else if ( gc.playerControl.pressButtonDown("UIExtra", gc.playerAgent) && gc.playerAgent.controllerType != "Keyboard") {
			//check to see if we are hovering over a void slot, and open character editor
			int slotNumber = 0;
			// UIExtra is ignored for keyboard players. On a slot numbered 40 or up it opens the
			// character editor even when the slot is filled; otherwise it undoes an accepted
			// choice or moves in or out of cosmetic choices.
			if (gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
				slotNumber = gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
			}

			// skipRest is read the other way here: false means the editor was opened and nothing
			// else should happen.
			bool skipRest = true;

			if (slotNumber >= 40) { //custom char place holder
				gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent, slotNumber);
				skipRest = false;
			}

			if (skipRest == false) {

			} else if (choiceAccepted[0]) {
				UnAcceptChoice(0);
			} else {
				//talk with friends
				if (gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(0);
				} else {
					MoveToCosmeticChoices(0);
				}
			}
		}
		else if ( gc.playerControl.pressButtonDown("UIExtra2", gc.playerAgent)) {
			// UIExtra2 first undoes an accepted choice. With no accepted choice and the cursor on
			// a slot, it rolls a random character instead.
			if (choiceAccepted[0]) {
				UnAcceptChoice(0);
			} else {
				//talk with friends
				if (gc.playerAgent.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(0);
				} else {


					bool gotRandom = false;
					do {						
						// Integer Random.Range excludes its upper bound, so rand runs 0 to 47 over
						// unlocked and slotAgent. The loop exits only on a roll that is unlocked
						// and whose slot differs from selectedInvSlot[0].
						int rand = Random.Range(0, 48);
						if (unlocked[rand] && slotAgent[rand].transform.parent.GetComponent<InvSlot>() != selectedInvSlot[0]) {
							gotRandom = true;
							gc.audioHandler.PlayMust(agent, "SwitchCharacter");
							slotAgentAnimator[0].Play("SlotAgentUp", 0, 0); //added to this instead of InvSlot.cs because we need to change this value only on player 1
							// The rolled slot's characterSelectType goes into player 1's display
							// through SetupSlotAgent, and curSelected is then set to
							// selectedInvSlot[0].
							SetupSlotAgent(48, slotAgent[rand].transform.parent.GetComponent<InvSlot>().characterSelectType, gc.playerAgent);
							gc.playerAgent.mainGUI.curSelected = selectedInvSlot[0].GetComponent<Selectable>();
						}
					} while (gotRandom == false);
				}
			}
		}


		// Player 2 mirrors player 1's handling in coop and four-player modes, with some
		// differences. There is no null-selection check, no mouse undo and no Menu-button exit,
		// and UIExtra is not limited to non-keyboard controllers.
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.loadCompleteEarly) {
				SetInstructionText(1);
			}

			if ( gc.playerControl.pressButtonDown("UISubmit", gc.playerAgent2)) {
				//character choice validation


				if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(1);
				} else {
					int slotNumber = 0;

					if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
						slotNumber = gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
					}

					bool allowChoice = true;

					if (slotNumber >= 40) { //custom char place holder
						if ( gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == string.Empty ||  gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == null) { //not finished with character editor
							gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent2, slotNumber);
							allowChoice = false;
						}
					}


					if (allowChoice) {
						if (choiceAccepted[1] == false) {
							AcceptChoice(1);

						} else {
							UnAcceptChoice(1);
						}
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UICancel", gc.playerAgent2)) {
				if (choiceAccepted[1]) {
					UnAcceptChoice(1);
				} else {
					//talk with friends
					if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(1);
					} else if (gc.playerAgent2.mainGUI.curSelected == fakeSlot.GetComponent<Selectable>()) {
					} else {
						// Hiding goes through player 1's mainGUI and sends no multiplayer
						// messages.
						gc.playerAgent.mainGUI.HideCharacterSelect();
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UIExtra", gc.playerAgent2)) {
				//check to see if we are hovering over a void slot, and open character editor
				int slotNumber = 0;
				if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
					slotNumber = gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
				}

				bool skipRest = true;

				if (slotNumber >= 40) { //custom char place holder
					gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent2, slotNumber);
					skipRest = false;
				}

				if (skipRest == false) {

				}
				else if (choiceAccepted[1]) {
					UnAcceptChoice(1);
				} else {
					//talk with friends
					if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(1);
					} else {
						MoveToCosmeticChoices(1);
					}
				}

			}
			else if ( gc.playerControl.pressButtonDown("UIExtra2", gc.playerAgent2)) {
				if (choiceAccepted[1]) {
					UnAcceptChoice(1);
				} else {
					//talk with friends
					if (gc.playerAgent2.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(1);
					} else {



						bool gotRandom = false;
						do {						
							// The same rejection roll as player 1, checked against
							// selectedInvSlot[1] and applied to playerAgent2.
							int rand = Random.Range(0, 48);
							if (unlocked[rand] && slotAgent[rand].transform.parent.GetComponent<InvSlot>() != selectedInvSlot[1]) {
								gotRandom = true;
								gc.audioHandler.PlayMust(agent, "SwitchCharacter");
								slotAgentAnimator[1].Play("SlotAgentUp", 0, 0); //added to this instead of InvSlot.cs because we need to change this value only on player 1
								SetupSlotAgent(48, slotAgent[rand].transform.parent.GetComponent<InvSlot>().characterSelectType, gc.playerAgent2);
								gc.playerAgent2.mainGUI.curSelected = selectedInvSlot[1].GetComponent<Selectable>();
							}
						} while (gotRandom == false);
					}
				}

			}

		}

		// Player 3 is read only in four-player mode and uses index 2 in every per-player array.
		if (gc.fourPlayerMode) {
			if (gc.loadCompleteEarly) {
				SetInstructionText(2);
			}

			if ( gc.playerControl.pressButtonDown("UISubmit", gc.playerAgent3)) {
				//character choice validation


				if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(2);
				} else {
					int slotNumber = 0;

					if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
						slotNumber = gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
					}

					bool allowChoice = true;

					if (slotNumber >= 40) { //custom char place holder
						if ( gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == string.Empty ||  gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == null) { //not finished with character editor
							gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent3, slotNumber);
							allowChoice = false;
						}
					}


					if (allowChoice) {
						if (choiceAccepted[2] == false) {
							AcceptChoice(2);

						} else {
							UnAcceptChoice(2);
						}
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UICancel", gc.playerAgent3)) {
				if (choiceAccepted[2]) {
					UnAcceptChoice(2);
				} else {
					//talk with friends
					if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(2);
					} else if (gc.playerAgent3.mainGUI.curSelected == fakeSlot.GetComponent<Selectable>()) {
					} else {
						gc.playerAgent.mainGUI.HideCharacterSelect();
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UIExtra", gc.playerAgent3)) {
				//check to see if we are hovering over a void slot, and open character editor
				int slotNumber = 0;
				if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
					slotNumber = gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
				}

				bool skipRest = true;

				if (slotNumber >= 40) { //custom char place holder
					gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent3, slotNumber);
					skipRest = false;
				}

				if (skipRest == false) {

				}
				else if (choiceAccepted[2]) {
					UnAcceptChoice(2);
				} else {
					//talk with friends
					if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(2);
					} else {
						MoveToCosmeticChoices(2);
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UIExtra2", gc.playerAgent3)) {
				if (choiceAccepted[2]) {
					UnAcceptChoice(2);
				} else {
					//talk with friends
					if (gc.playerAgent3.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(2);
					} else {
						bool gotRandom = false;
						do {						
							int rand = Random.Range(0, 48);
							if (unlocked[rand] && slotAgent[rand].transform.parent.GetComponent<InvSlot>() != selectedInvSlot[2]) {
								gotRandom = true;
								gc.audioHandler.PlayMust(agent, "SwitchCharacter");
								slotAgentAnimator[2].Play("SlotAgentUp", 0, 0); //added to this instead of InvSlot.cs because we need to change this value only on player 1
								SetupSlotAgent(48, slotAgent[rand].transform.parent.GetComponent<InvSlot>().characterSelectType, gc.playerAgent3);
								gc.playerAgent3.mainGUI.curSelected = selectedInvSlot[2].GetComponent<Selectable>();
							}
						} while (gotRandom == false);
					}
				}

			}
		}

		// Player 4 is skipped when the four-player session is set to three players.
		if (gc.fourPlayerMode && gc.sessionDataBig.threePlayer == false) {
			if (gc.loadCompleteEarly) {
				SetInstructionText(3);
			}

			if ( gc.playerControl.pressButtonDown("UISubmit", gc.playerAgent4)) {
				//character choice validation


				if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
					MoveBackFromCosmeticChoices(3);
				} else {
					int slotNumber = 0;

					if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
						slotNumber = gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
					}

					bool allowChoice = true;

					if (slotNumber >= 40) { //custom char place holder
						if ( gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == string.Empty ||  gc.sessionDataBig.customCharacterSlots[slotNumber - 40] == null) { //not finished with character editor
							gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent4, slotNumber);
							allowChoice = false;
						}
					}


					if (allowChoice) {
						if (choiceAccepted[3] == false) {
							AcceptChoice(3);

						} else {
							UnAcceptChoice(3);
						}
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UICancel", gc.playerAgent4)) {
				if (choiceAccepted[3]) {
					UnAcceptChoice(3);
				} else {
					//talk with friends
					if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(3);
					} else if (gc.playerAgent4.mainGUI.curSelected == fakeSlot.GetComponent<Selectable>()) {
					} else {
						gc.playerAgent.mainGUI.HideCharacterSelect();
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UIExtra", gc.playerAgent4)) {
				//check to see if we are hovering over a void slot, and open character editor
				int slotNumber = 0;
				if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() != null) {
					slotNumber = gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
				}

				bool skipRest = true;

				if (slotNumber >= 40) { //custom char place holder
					gc.mainGUI.ShowCharacterCreation(null, gc.playerAgent4, slotNumber);
					skipRest = false;
				}

				if (skipRest == false) {

				}
				else if (choiceAccepted[3]) {
					UnAcceptChoice(3);
				} else {
					//talk with friends
					if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(3);
					} else {
						MoveToCosmeticChoices(3);
					}
				}
			}
			else if ( gc.playerControl.pressButtonDown("UIExtra2", gc.playerAgent4)) {
				if (choiceAccepted[3]) {
					UnAcceptChoice(3);
				} else {
					//talk with friends
					if (gc.playerAgent4.mainGUI.curSelected.GetComponent<InvSlot>() == null) {
						MoveBackFromCosmeticChoices(3);
					} else {
						bool gotRandom = false;
						do {						
							int rand = Random.Range(0, 48);
							if (unlocked[rand] && slotAgent[rand].transform.parent.GetComponent<InvSlot>() != selectedInvSlot[3]) {
								gotRandom = true;
								gc.audioHandler.PlayMust(agent, "SwitchCharacter");
								slotAgentAnimator[3].Play("SlotAgentUp", 0, 0); //added to this instead of InvSlot.cs because we need to change this value only on player 1
								SetupSlotAgent(48, slotAgent[rand].transform.parent.GetComponent<InvSlot>().characterSelectType, gc.playerAgent4);
								gc.playerAgent4.mainGUI.curSelected = selectedInvSlot[3].GetComponent<Selectable>();
							}
						} while (gotRandom == false);
					}
				}

			}

		}


		// Only the first two justAcceptedChoice flags are reset here, and the mouse undo above
		// reads index 0 alone.
		justAcceptedChoice[0] = false;
		justAcceptedChoice[1] = false;

	}

	/// <summary>
	/// Commits the local players' picks only if isChoiceAccepted still returns true after the
	/// waits. If a choice is withdrawn during them, the coroutine ends without writing anything.
	/// </summary>
	IEnumerator WaitForAllPlayersCharSelect () {
		//wait for other players to also choose character

		bool firstLoop = false;
		// This one-second hold is counted down by Update. The loop yields each frame until the
		// choice is withdrawn or the countdown runs out; at 60 frames per second with Update
		// passing its gates, that is about 60 yields.
		pauseCountdown = 1f;


		do {
			firstLoop = isChoiceAccepted();
			yield return null; //wait till the countdown is over before continuing to select all players and start the game

		} while (firstLoop && pauseCountdown > 0);


		// The host goes straight on to the commit, and only a client waits below.
		if (gc.serverPlayer) {
			
		} else {
		

			bool hostStillSelectingCharacter = false; //multiplayer thing
			bool needsMessage = false;
			Agent hostAgent = null;

			// Each frame a client searches playerAgentList for the agent with playerColor 1. The
			// loop ends once that agent's agentName is non-null and non-empty, which sets
			// hostStillSelectingCharacter; with no such agent it keeps waiting.
			do {
				for (int i = 0; i < gc.playerAgentList.Count; i++) {
					if (gc.playerAgentList[i].playerColor == 1) {
						hostAgent = gc.playerAgentList[i];
						if (hostAgent.agentName != string.Empty && hostAgent.agentName != null) {
							hostStillSelectingCharacter = true;
						}
						break;
					}
				}
			
				// Outside the home base, the waiting message is added to the chat log with a sound
				// at most once per run of this coroutine, guarded by needsMessage.
				if (needsMessage == false && hostStillSelectingCharacter == false && gc.levelType != "HomeBase") {
					//stuck trying to load into game hitting enter over and over
					needsMessage = true;
					bool scrolledDown = true;
					if (gc.chatLog.scrollBar.value != 0 && gc.chatLog.scrollBarGo.activeSelf) {
						scrolledDown = false;
					}

					gc.audioHandler.PlayMust(gc.playerAgent, "ChatCommand");
					gc.chatLog.AddChatlogText( gc.nameDB.GetName("MultMsg_WaitingForHostToSelect", "Interface"), true);
				}


				if (!hostStillSelectingCharacter) {
					//host isn't selecting, and still needs to say that he's ready
					yield return null;
				}
			} while (!hostStillSelectingCharacter);
		}



		// Checked again because the player may have withdrawn during the waits; when false, none
		// of the commit below runs.
		firstLoop = isChoiceAccepted();

		if (firstLoop) {
			// Reappear is skipped once the quest notification reports the game is over.
			if (!gc.mainGUI.questNotification.gameIsOver) { //didn't select char for a while so its game over
				gc.playerAgent.statusEffects.Reappear();	
			}



			// Only the local agent with player color 1 clears its not-ready flag on the networked
			// extra object.
			if (this.gc.playerAgent.playerColor == 1) {
				this.gc.playerAgent.objectMultExtra.NetworknotReadyToEnterLevel = false;
			}

			///done with character select
			if (selectedInvSlot[0].slotNumber >= 40 ) { //custom char
				gc.sessionDataBig.customData1 = gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[0].slotNumber - 40];
				gc.sessionDataBig.newCharacter = "Custom";

				Debug.Log ("Player 1 Chose Character: Custom");

			} else {
				gc.sessionDataBig.customData1 = null;
				gc.sessionDataBig.newCharacter = curSelected[0];

				Debug.Log ("Player 1 Chose Character: " + gc.sessionDataBig.newCharacter);
			}


			// Players 2 to 4 follow the same rule with customData2-4 and newCharacter2-4. They are
			// gated by the same mode and threePlayer checks Update uses.
			if (gc.coopMode || gc.fourPlayerMode) {
				if (selectedInvSlot[1].slotNumber >= 40 ) { //custom char
					gc.sessionDataBig.customData2 = gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[1].slotNumber - 40];
					gc.sessionDataBig.newCharacter2 = "Custom";

					Debug.Log ("Player 2 Chose Character: Custom");

				} else {
					gc.sessionDataBig.customData2 = null;
					gc.sessionDataBig.newCharacter2 = curSelected[1];
					Debug.Log ("Player 2 Chose Character: " + gc.sessionDataBig.newCharacter2);
				}

				if (gc.fourPlayerMode) {
					if (selectedInvSlot[2].slotNumber >= 40 ) { //custom char
						gc.sessionDataBig.customData3 = gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[2].slotNumber - 40];
						gc.sessionDataBig.newCharacter3 = "Custom";
						Debug.Log ("Player 3 Chose Character: Custom");

					} else {
						gc.sessionDataBig.customData3 = null;
						gc.sessionDataBig.newCharacter3 = curSelected[2];
						Debug.Log ("Player 3 Chose Character: " + gc.sessionDataBig.newCharacter3);
					}


					if (gc.sessionDataBig.threePlayer == false) {
						if (selectedInvSlot[3].slotNumber >= 40 ) { //custom char
							gc.sessionDataBig.customData4 = gc.sessionDataBig.customCharacterSlotsDetails[selectedInvSlot[3].slotNumber - 40];
							gc.sessionDataBig.newCharacter4 = "Custom";
							Debug.Log ("Player 4 Chose Character: Custom");

						} else {
							gc.sessionDataBig.customData4 = null;
							gc.sessionDataBig.newCharacter4 = curSelected[3];
							Debug.Log ("Player 4 Chose Character: " + gc.sessionDataBig.newCharacter4);
						}
					}
				}
			}


			// The CS hair, facial hair, skin and armor appearance fields are copied into session
			// data only when unlockedNewCharacters is false.
			if (!unlockedNewCharacters) {
				gc.sessionDataBig.CShairType = hairType;
				gc.sessionDataBig.CShairColor = hairColor;
				gc.sessionDataBig.CSfacialHairColor = facialHairColor;
				gc.sessionDataBig.CSfacialHairType = facialHairType;
				gc.sessionDataBig.CSskinColor = skinColor;
				gc.sessionDataBig.CShairColor32 = hairColor32;
				gc.sessionDataBig.CSfacialHairColor32 = facialHairColor32;
				gc.sessionDataBig.CSskinColor32 = skinColor32;
				gc.sessionDataBig.CSarmorBehindHair = armorBehindHair;
				gc.sessionDataBig.CScantShowHair = cantShowHair;
			}

			//transform my agent, needs to be here instead of inside questnotificationscript because of networking

			if (gc.mainGUI.doingInitialCharacterSelect) {
				// During the initial selection, the agent is transformed into the chosen character
				// here. Its hitbox setup is then rerun with hasSetup cleared and prevDir emptied.
				this.gc.nonClickableGUI.gameObject.SetActive(true);

				this.gc.spawnerMain.TransformAgent (this.gc.playerAgent, this.gc.sessionDataBig.newCharacter);
				agent.agentHitboxScript.hasSetup = false;
				agent.agentHitboxScript.StartSetup2();
				agent.agentHitboxScript.prevDir = string.Empty;


				// A client in a level whose feeling is Ooze is moved to a teleport location found
				// near the agent with player color 1.
				if (!gc.serverPlayer && gc.levelFeeling == "Ooze") {
					for (int i = 0; i < gc.playerAgentList.Count; i ++) {
						if (gc.playerAgentList[i].playerColor == 1) { //i am not player one, snap to host for this special level
							agent.tr.position = agent.FindTeleportLocation(gc.playerAgentList[i].tr.position);
						}
					}
				}

				// The curtains and fader are shown with their animators and canvases enabled and
				// the black background hidden. The fader is set to FadedOut before SetupMore5
				// continues level setup.
				gc.mainGUI.curtains.SetActive(true);
				gc.mainGUI.fader.SetActive(true);

				gc.mainGUI.curtains.GetComponent<Animator>().enabled = true;
				gc.mainGUI.curtains.GetComponent<Canvas>().enabled = true;
				gc.mainGUI.fader.GetComponent<Animator>().enabled = true;
				gc.mainGUI.fader.GetComponent<Canvas>().enabled = true;
				this.transform.Find("BlackBackground").gameObject.SetActive(false);

				gc.mainGUI.fader.GetComponent<Animator>().Play("FadedOut", -1, 0);
				gc.loadLevel.SetupMore5();

				if (gc.serverPlayer == false) { //store load data for when we return to our camp
					// The session data is stored under this client's player color before saving.
					gc.sessionData.Store(gc.playerAgent.playerColor, null, false);
					gc.saveGame.Save();
				}
			}





			bool doingCharAfterDeath = false; //after death super button bring up char select for alphas mode only

			// mustSelectCharacter is cleared once the pick is committed, so a forced selection is
			// used up by a single commit.
			if (gc.sessionDataBig.mustSelectCharacter) {
				doingCharAfterDeath = true;
				gc.sessionDataBig.mustSelectCharacter = false;
			}

			if (!gc.multiplayerMode) {				
				if (doingCharAfterDeath) { //restart game because was dead

				}



				// Single player restarts at elevatorLevel when it is set to anything but -1,
				// marking comingFromElevator, and otherwise restarts at level 1.
				if (gc.sessionDataBig.elevatorLevel != -1) {
					gc.sessionDataBig.comingFromElevator = true;
					gc.loadLevel.RestartGame (gc.sessionDataBig.elevatorLevel);
				} else {
					gc.loadLevel.RestartGame (1);
				}
			} else {
				// In multiplayer the pick is reported through CharacterSelected. Only a host
				// outside the initial selection starts loadLevel's wait for everyone, using
				// elevatorLevel or level 1 the same way.
				gc.playerAgent.objectMult.CharacterSelected (gc.sessionDataBig.newCharacter);
				if (gc.serverPlayer && gc.mainGUI.doingInitialCharacterSelect == false) {

					if (gc.sessionDataBig.elevatorLevel != -1) {
						gc.loadLevel.StartCoroutine (gc.loadLevel.WaitForEveryoneToSelectCharacter (gc.sessionDataBig.elevatorLevel));
					} else {
						gc.loadLevel.StartCoroutine (gc.loadLevel.WaitForEveryoneToSelectCharacter (1));
					}
				}
			}


			// Ending the initial selection sets justClosedCharacterSelectMultiplayer and clears
			// doingInitialCharacterSelect before hiding the screen. A later commit then skips the
			// transform block and, for a host, takes the wait-for-everyone path.
			if (gc.mainGUI.doingInitialCharacterSelect) {
				gc.mainGUI.justClosedCharacterSelectMultiplayer = true;
				gc.mainGUI.doingInitialCharacterSelect = false;
			   
				
				gc.mainGUI.HideCharacterSelect(false);
			}



		}

		yield break;
	}
}
