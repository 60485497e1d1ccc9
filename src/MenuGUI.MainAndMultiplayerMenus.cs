/*
 * Handles closing the pause menu and moving between its sub-panels: read-this, game start, daily
 * run, and the multiplayer host, join, LAN and settings screens. It also covers on-screen keyboard
 * text entry and random mutator picks. Most Open methods show a panel, point instructionText at
 * that panel's own text, clear the hover flag of the previously selected button and move
 * curSelected to the panel's first entry. Most Close methods hide the panel, clear its buttons'
 * hover flags and move curSelected back to the button that led there. Keyboard entry is a two-step
 * exchange keyed by virtualKeyboardType: AccessVirtualKeyboard reads a field to prefill the
 * keyboard, and DismissVirtualKeyboard writes the result back to the same field. The daily run
 * screen reseeds Random from the date, draws its picks, and runs a clock coroutine that reopens
 * the screen when the UTC date changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
	public void CloseMainMenu()
	{
		// In demo mode, once the death sequence has begun the menu cannot be closed, and nothing
		// below runs.
		if (gc.demoMode && gc.mainGUI.questNotification.deathSequenceBegan)
			return;
		
		// Restores the time scale stored in previousTimeScale, so gameplay resumes at whatever
		// speed it had before the menu opened.
		gc.mainTimeScale = previousTimeScale;
		gameObject.SetActive(false);
		if (gc.mainGUI.questNotification != null)
		{
			gc.mainGUI.questNotification.GetComponent<CanvasGroup>().alpha = 1f;
		}
		// Player 1's stats screen is always shown again. Player 2's is shown in co-op or
		// four-player mode, and players 3 and 4 only in four-player mode.
		if (gc.mainGUI.statsScreen != null)
		{
			gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1f;
			if (gc.coopMode || gc.fourPlayerMode)
			{
				gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1f;
				if (gc.fourPlayerMode)
				{
					gc.playerAgent3.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1f;
					gc.playerAgent4.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1f;
				}
			}
		}
		gc.dailyRunText.gameObject.SetActive(true);
		gc.nonClickableGUI.GetComponent<CanvasGroup>().alpha = 1f;
		if (gc.coopMode || gc.fourPlayerMode)
		{
			gc.nonClickableGUI2.GetComponent<CanvasGroup>().alpha = 1f;
			if (gc.fourPlayerMode)
			{
				gc.nonClickableGUI3.GetComponent<CanvasGroup>().alpha = 1f;
				// In a three-player session the fourth HUD stays hidden.
				if (!gc.sessionDataBig.threePlayer)
				{
					gc.nonClickableGUI4.GetComponent<CanvasGroup>().alpha = 1f;
				}
			}
		}
		if (gc.mainGUI.invInterface != null)
		{
			// Sets a flag on player 1's inventory interface, so it can tell that the menu was
			// closed just now.
			gc.playerAgent.mainGUI.invInterface.justClosedMainMenu = true;
		}
		// Clears the hover flag on every main menu button, so none shows as highlighted when the
		// menu opens again.
		transform.Find("ResumeGame").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		transform.Find("StartNewGame").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		transform.Find("SettingsButton").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		transform.Find("Quit").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		transform.Find("ReadThisButton").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		transform.Find("GiveFeedback").GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		// The cursor is hidden when player 1 uses a non-keyboard controller outside debug mode, or
		// when hideCursor is set.
		if (gc.playerAgent != null && ((gc.playerAgent.controllerType != "Keyboard" && !gc.debugMode) || gc.hideCursor))
		{
			gc.SetCursorVisible(false);
		}
		// Split-screen layout is re-applied only in co-op or four-player sessions that have
		// already started, and never in debug mode.
		if ((gc.coopMode || gc.fourPlayerMode) && ((!gc.debugMode && gc.sessionDataBig.startedGame)))
		{
			SetSplitScreen();
		}
		// Sounds are resumed only in single-player mode. The multiplayer branch leaves sounds
		// alone.
		if (!gc.multiplayerMode)
		{
			gc.audioHandler.UnPauseAllSounds();
		}
		else
		{
			if (!gc.cinematic)
			{
				// Calls SetCantPressGameplayButtons with the "Menu" key and 0 once for each player
				// index from 0 to 3. It is skipped during a cinematic.
				gc.playerControl.SetCantPressGameplayButtons("Menu", 0, 0);
				gc.playerControl.SetCantPressGameplayButtons("Menu", 0, 1);
				gc.playerControl.SetCantPressGameplayButtons("Menu", 0, 2);
				gc.playerControl.SetCantPressGameplayButtons("Menu", 0, 3);
			}
			gc.mainGUI.StartCoroutine(gc.mainGUI.JustOpenedClosedMenuYield(false));
		}
	}
	
	public void AccessVirtualKeyboard()
	{
		// The prefill text defaults to empty and the length limit to 32 characters. The host name
		// button is the only case that lowers the limit, to 12.
		string myString = string.Empty;
		uint myStringSize = 32;
		if (gc.sessionDataBig.usingSteam || gc.consoleVersion)
		{
			// virtualKeyboardType picks which InputField's current text prefills the keyboard. An
			// unlisted type keeps the empty prefill.
			switch (virtualKeyboardType)
			{
				case "HostNameButton":
					myString = GameObject.Find("HostNameField").GetComponent<InputField>().text;
					myStringSize = 12;
					break;
				case "HostPlayerNameButton":
					myString = GameObject.Find("HostPlayerNameField").GetComponent<InputField>().text;
					break;
				case "HostPasswordButton":
					myString = GameObject.Find("HostPasswordField").GetComponent<InputField>().text;
					break;
				case "ClientPlayerNameButton":
					// The client name field is found under multiplayerJoinContent, not through a
					// scene-wide search.
					myString = multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text;
					break;
				case "LANPlayerNameButton":
					myString = GameObject.Find("LANPlayerNameField").GetComponent<InputField>().text;
					break;
				case "LANHostPortButton":
					myString = GameObject.Find("LANHostPortField").GetComponent<InputField>().text;
					break;
				case "LANClientAddressButton":
					myString = GameObject.Find("LANClientAddressField").GetComponent<InputField>().text;
					break;
				case "LANClientPortButton":
					myString = GameObject.Find("LANClientPortField").GetComponent<InputField>().text;
					break;
				case "TwitchNameButton":
					myString = GameObject.Find("TwitchNameField").GetComponent<InputField>().text;
					break;
				case "TwitchChannelButton":
					myString = GameObject.Find("TwitchChannelField").GetComponent<InputField>().text;
					break;
				case "TwitchOAuthButton":
					myString = GameObject.Find("TwitchOAuthField").GetComponent<InputField>().text;
					break;
				case "EnterPassword":
					myString = GameObject.Find("PasswordEntryField").GetComponent<InputField>().text;
					break;
				case "CharacterName":
					myString = GameObject.Find("CharacterNameField").GetComponent<InputField>().text;
					break;
				case "CharacterDescription":
					myString = GameObject.Find("CharacterDescriptionField").GetComponent<InputField>().text;
					break;
			}
		}

		bool myBool = false;
		// Console builds use the console keyboard. Otherwise the Steam gamepad keyboard is used,
		// but only when Steam is in use and SteamManager is initialized.
		if (gc.consoleVersion)
		{
			myBool = gc.consoleFunctions.AccessVirtualKeyboard(gc.nameDB.GetName(virtualKeyboardType, "Interface"), myStringSize, myString);
		}
		else if (gc.sessionDataBig.usingSteam && SteamManager.Initialized)
		{
			myBool = Steamworks.SteamUtils.ShowGamepadTextInput(Steamworks.EGamepadTextInputMode.k_EGamepadTextInputModeNormal, Steamworks.EGamepadTextInputLineMode.k_EGamepadTextInputLineModeSingleLine, gc.nameDB.GetName(virtualKeyboardType, "Interface"), myStringSize, myString);
        }
		// accessingVirtualKeyboard is set only if the keyboard reports that it opened. If no
		// branch ran, or the call returned false, the flag stays false.
		if (myBool)
		{
			accessingVirtualKeyboard = true;
		}
	}
	
	/// <summary>
	/// Steam callback for when the gamepad keyboard closes. A cancel passes submitted = false with
	/// an empty string.
	/// </summary>
	private void OnGamepadTextInputDismissed(Steamworks.GamepadTextInputDismissed_t pCallback)
	{
		bool submitted = false;
		string returnedText = string.Empty;
		
		if (pCallback.m_bSubmitted)
		{
			uint textLength = Steamworks.SteamUtils.GetEnteredGamepadTextLength();
			// Reads at most 32 bytes of entered text into returnedText.
			bool getTextBool = Steamworks.SteamUtils.GetEnteredGamepadTextInput(out returnedText, 32);
			submitted = true;
		}
		DismissVirtualKeyboard(submitted, returnedText);
	}
	
	//This is called when the player submits text OR cancels out of the on-screen keyboard
	public void DismissVirtualKeyboard(bool submitted, string returnedText)
	{
		if (submitted)
		{
			// Writes the text back to the same field AccessVirtualKeyboard read it from.
			// CharacterName and CharacterDescription have no case here, so their text is not
			// written back.
			switch (virtualKeyboardType)
			{
				case "HostNameButton":
					GameObject.Find("HostNameField").GetComponent<InputField>().text = returnedText;
					break;
				case "HostPlayerNameButton":
					GameObject.Find("HostPlayerNameField").GetComponent<InputField>().text = returnedText;
					break;
				case "HostPasswordButton":
					GameObject.Find("HostPasswordField").GetComponent<InputField>().text = returnedText;
					break;
				case "ClientPlayerNameButton":
					multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text = returnedText;
					break;
				case "LANPlayerNameButton":
					GameObject.Find("LANPlayerNameField").GetComponent<InputField>().text = returnedText;
					break;
				case "LANHostPortButton":
					GameObject.Find("LANHostPortField").GetComponent<InputField>().text = returnedText;
					break;
				case "LANClientAddressButton":
					GameObject.Find("LANClientAddressField").GetComponent<InputField>().text = returnedText;
					break;
				case "LANClientPortButton":
					GameObject.Find("LANClientPortField").GetComponent<InputField>().text = returnedText;
					break;
				case "TwitchNameButton":
					GameObject.Find("TwitchNameField").GetComponent<InputField>().text = returnedText;
					break;
				case "TwitchChannelButton":
					GameObject.Find("TwitchChannelField").GetComponent<InputField>().text = returnedText;
					break;
				case "TwitchOAuthButton":
					GameObject.Find("TwitchOAuthField").GetComponent<InputField>().text = returnedText;
					break;
				case "EnterPassword":
					GameObject.Find("PasswordEntryField").GetComponent<InputField>().text = returnedText;
					// For the password prompt, submitting on the keyboard also submits the
					// password at once.
					PressedSubmitPasswordButton();
					break;
			}
		}
		else
		{
			// Cancelling the password prompt closes it. Cancelling on any other type leaves its
			// field unchanged.
			switch (virtualKeyboardType)
			{
				case "EnterPassword":
					ClosePasswordEntry();
					break;
			}
		}
		// The flag is cleared one frame later, so accessingVirtualKeyboard still reads true for
		// the rest of the current frame.
		StartCoroutine(StopAccessingVirtualKeyboard());
	}
	
	private IEnumerator StopAccessingVirtualKeyboard()
	{
		yield return null;
		accessingVirtualKeyboard = false;
	}	
	
	private void SetSplitScreen()
	{
		// When splitScreen is set, the camera object is switched on only while its aspect is read,
		// then switched off again below.
		if (gc.splitScreen)
		{
			gc.cameraScript.gameObject.SetActive(true);
		}
		// Only aspects between 1.7 and 1.8 (16:9 is about 1.78) keep the saved split-screen modes.
		// A 4:3 screen (1.33) or a 16:10 screen (1.6) forces "Full" for both modes.
		if ((gc.cameraScript.originalCamera.aspect < 1.7f || gc.cameraScript.originalCamera.aspect > 1.8f))
		{
			gc.splitScreenMode = "Full";
			gc.splitScreenModeFourPlayer = "Full";
		}
		else
		{
			gc.splitScreenMode = gc.sessionDataBig.splitScreenMode;
			gc.splitScreenModeFourPlayer = gc.sessionDataBig.splitScreenModeFourPlayer;
		}
		if (gc.splitScreen)
		{
			gc.cameraScript.gameObject.SetActive(false);
		}
	}
	
	public void OpenReadThis()
	{
		// In demo mode this button does not open the panel. Instead it sets both players to
		// gamepads and starts the game with PressedStartGame(2).
		if (gc.demoMode)
		{
			gc.sessionDataBig.player1Controller = "Gamepad";
			gc.sessionDataBig.player2Controller = "Gamepad";
			PressedStartGame(2);
		}
		else
		{
			readThis.SetActive(true);
			
			curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			curSelected = readThis.transform.Find("ReadThisCloseButton").GetComponent<Selectable>();

			// Exactly one of the two texts is switched on, chosen by freeVersion.
			if (gc.freeVersion)
			{
				readThis.transform.Find("FreeText").gameObject.SetActive(true);
			}
			else
			{
				readThis.transform.Find("SteamText").gameObject.SetActive(true);
			}
		}
	}
	
	public void CloseReadThis()
	{
		readThis.SetActive(false);
		yesNoScreen.gameObject.SetActive(false);
		
		// The hover flags cleared here belong to characterSelect's children, not readThis's.
		// Selection then returns to the read-this button.
		foreach (Transform child in characterSelect.transform)
		{
			if (child.GetComponent<MenuButtonHelper>())
			{
				child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		curSelected = transform.Find("ReadThisButton").GetComponent<Selectable>();
	}	
	
	public void OpenFeedbackInfo()
	{
		feedbackInfo.SetActive(true);
	}
	
	public void CloseFeedbackInfo()
	{
		feedbackInfo.SetActive(false);
	}
	
	public void OpenGameStartMenu()
	{
		// The game start menu cannot be opened in demo mode.
		if (gc.demoMode)
			return;
		
		gameStartMenu.SetActive(true);
		instructionText = gameStartMenu.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		curSelected = gameStartMenuContent.transform.Find("QuickStartButton").GetComponent<Selectable>();
	}
	
	public void CloseGameStartMenu()
	{
		// The null check lets this run even if the panel reference is unset. Selection is still
		// moved back to the start button.
		if (gameStartMenu != null)
		{
			gameStartMenu.SetActive(false);
			foreach (Transform child in gameStartMenuContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		curSelected = transform.Find("StartNewGame").GetComponent<Selectable>();
	}
	
	public void FindRandomMutators()
	{
		// The pool starts with 14 mutators. The two time-limit mutators join only when neither the
		// current nor the next level feeling is FindBombs or HarmAtIntervals.
		List<Unlock> mutatorsList = new List<Unlock>();
		mutatorsList.Add(gc.unlocks.GetUnlock("NoGuns", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("NoMelee", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("RocketLaunchers", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("InfiniteAmmo", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("InfiniteAmmoNormalWeapons", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("InfiniteMeleeDurability", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("FullHealth", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("EveryoneHatesYou", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("SpeedUp", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("ZombieMutator", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("RogueVision", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("ExplodingBodies", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("NoCops", "Challenge"));
		mutatorsList.Add(gc.unlocks.GetUnlock("MixedUpLevels", "Challenge"));
		if (gc.levelFeeling != "FindBombs" && gc.levelFeeling != "HarmAtIntervals" && gc.sessionData.nextLevelFeeling != "FindBombs" && gc.sessionData.nextLevelFeeling != "HarmAtIntervals")
		{
			mutatorsList.Add(gc.unlocks.GetUnlock("TimeLimit", "Challenge"));
			mutatorsList.Add(gc.unlocks.GetUnlock("TimeLimitQuestsGiveMoreTime", "Challenge"));
		}
		
		// gc.Choose is handed three 1s and two 2s to decide how many mutators to pick.
		int mutatorCount = gc.Choose(1, 1, 1, 2, 2);
		string returnChallenge1 = string.Empty;
		string returnChallenge2 = string.Empty;
		string returnChallenge3 = string.Empty;
		Unlock myUnlock = null;
		Unlock myUnlock2 = null;
		Unlock myUnlock3 = null;

		myUnlock = mutatorsList[Random.Range(0, mutatorsList.Count)];
		returnChallenge1 = myUnlock.unlockName;
		if (mutatorCount > 1)
		{
			// The second pick is re-rolled until it differs from the first and does not list the
			// first in its cancellations. Only that direction is checked.
			do
			{
				myUnlock2 = mutatorsList[Random.Range(0, mutatorsList.Count)];
				returnChallenge2 = myUnlock2.unlockName;
			} while (returnChallenge2 == returnChallenge1 || myUnlock2.cancellations.Contains(returnChallenge1));
		}
		// Only the server player applies the picks. On other players this method changes nothing.
		if (gc.serverPlayer)
		{
			List<string> storedChallenges = new List<string>();
			for (int i = 0; i < gc.challenges.Count; i++)
			{
				storedChallenges.Add(gc.challenges[i]);
			}
			bool tryAgain = false;
			// Removes, one at a time, every challenge that is neither in the keep list, nor
			// contains "NoD_", nor is in originalChallenges. The pass restarts after each removal,
			// because removing inside the for loop would skip the next entry. For example,
			// [Endless, NoGuns] with original [Endless] loses NoGuns, and the next pass finds
			// nothing to remove.
			do
			{
				tryAgain = false;
				for (int i = 0; i < gc.challenges.Count; i++)
				{
					string myChallenge = gc.challenges[i];
					if (myChallenge == "RandomMutators" || myChallenge == "NoSlums" || myChallenge == "NoIndustrial" || myChallenge == "NoPark" || myChallenge == "NoDowntown" || myChallenge == "NoUptown" || myChallenge == "Endless" || myChallenge == "Sandbox" || myChallenge == "RandomLevelThemes" || myChallenge == "NewCharacterEveryLevel" || myChallenge == "LevelFeelingsEveryLevel" || myChallenge == "NoLevelFeelings" || myChallenge == "ContinuesMode" || myChallenge == "QuickGame" || myChallenge.Contains("NoD_") || gc.originalChallenges.Contains(myChallenge))
					{
						continue;
					}
					gc.challenges.Remove(myChallenge);
					tryAgain = true;
					break;
				}
			} while (tryAgain);
			// The new picks go in after the previous random ones are gone. Both lists are then
			// copied to sessionDataBig, and the daily run text is refreshed.
			gc.challenges.Add(returnChallenge1);
			if (returnChallenge2 != string.Empty && returnChallenge2 != null)
				gc.challenges.Add(returnChallenge2);
			if (returnChallenge3 != string.Empty && returnChallenge3 != null)
				gc.challenges.Add(returnChallenge3);
			gc.sessionDataBig.challenges = gc.challenges;
			gc.sessionDataBig.originalChallenges = gc.originalChallenges;
			gc.SetDailyRunText();
		}
	}
	
	public void OpenDailyRunScreen()
	{
		dailyRunScreen.SetActive(true);
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		curSelected = dailyRunScreenContent.transform.Find("StartDailyRunButton").GetComponent<Selectable>();
		instructionText = dailyRunScreen.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;

		//Determine Daily Run info and start clock coroutine
		dailyRunDate = System.DateTime.UtcNow.ToUniversalTime().ToString("MM/dd/yyyy");
		dailyRunSeed = dailyRunDate;
		// The character and mutator draws below come right after this reseed. Adding or removing a
		// Random call in between shifts every later pick.
		Random.InitState(LoadLevel.StableHash(dailyRunSeed));
		List<string> allowedCharacters = GameObject.Find("CharacterSelectMenu").GetComponent<CharacterSelect>().slotAgentTypes;
		// Random.Range's int upper bound is exclusive, so this picks an index from 0 to Count-2.
		dailyRunCharacter = allowedCharacters[Random.Range(0, allowedCharacters.Count - 1)];
		
		List<Unlock> challengeList = gc.sessionDataBig.challengeUnlocks;
		// Between one and three mutators, given as three 1s, two 2s and one 3.
		dailyRunMutatorCount = gc.Choose(1, 1, 1, 2, 2, 3);
		dailyRunMutator = string.Empty;
		dailyRunMutator2 = string.Empty;
		dailyRunMutator3 = string.Empty;
		Unlock myUnlock = null;
		Unlock myUnlock2 = null;
		Unlock myUnlock3 = null;

		// The upper bound Count-21 is exclusive, so picks come from index 0 to Count-22 of
		// challengeUnlocks.
		myUnlock = challengeList[Random.Range(0, challengeList.Count - 21)];
		dailyRunMutator = myUnlock.unlockName;
		if (dailyRunMutatorCount > 1)
		{
			do
			{
				myUnlock2 = challengeList[Random.Range(0, challengeList.Count - 21)];
				dailyRunMutator2 = myUnlock2.unlockName;
			} while (dailyRunMutator2 == dailyRunMutator || myUnlock2.cancellations.Contains(dailyRunMutator));
		}
		if (dailyRunMutatorCount > 2)
		{
			// The third pick must differ from both earlier picks, and its cancellations must not
			// contain either of them.
			do
			{
				myUnlock3 = challengeList[Random.Range(0, challengeList.Count - 21)];
				dailyRunMutator3 = myUnlock3.unlockName;
			} while (dailyRunMutator3 == dailyRunMutator || myUnlock3.cancellations.Contains(dailyRunMutator) || dailyRunMutator3 == dailyRunMutator2 || myUnlock3.cancellations.Contains(dailyRunMutator2));
		}
		
		// The handle is kept so CloseDailyRunScreen can stop this clock.
		dailyRunClockCoroutine = StartCoroutine(DailyRunClock());
		
		//Update texts
		Text textObject = dailyRunScreenContent.transform.Find("DailyRunInfoText").GetComponent<Text>();
		Text mutatorDetailsTextObject = dailyRunScreenContent.transform.Find("DailyRunMutatorDetailsText").GetComponent<Text>();
		// Texts are built from nameDB lookups wrapped in rich-text color tags. Each mutator's
		// description comes from its name with a "D_" prefix.
		textObject.text = gc.nameDB.GetName("Date", "Interface") + ": <color=yellow>" + dailyRunDate + "</color>\n" + gc.nameDB.GetName("Class", "Interface") + ": <color=yellow>" + gc.nameDB.GetName(dailyRunCharacter, "Agent") + "</color>";
		mutatorDetailsTextObject.text = "<color=yellow>" + gc.nameDB.GetName(dailyRunMutator, "Unlock") + "</color>: " + gc.nameDB.GetName("D_" + dailyRunMutator, "Unlock");
		// Lines for the second and third mutators are added only when those picks were made.
		if (myUnlock2 != null)
		{
			mutatorDetailsTextObject.text += "\n<color=yellow>" + gc.nameDB.GetName(dailyRunMutator2, "Unlock") + "</color>: " + gc.nameDB.GetName("D_" + dailyRunMutator2, "Unlock");
		}
		if (myUnlock3 != null)
		{
			mutatorDetailsTextObject.text += "\n<color=yellow>" + gc.nameDB.GetName(dailyRunMutator3, "Unlock") + "</color>: " + gc.nameDB.GetName("D_" + dailyRunMutator3, "Unlock");
		}
	}
	
	private IEnumerator DailyRunClock()
	{
		string myText = gc.nameDB.GetName("NextDailyRun", "Interface") + ": <color=yellow>";
		Text dailyRunClockText = dailyRunScreenContent.transform.Find("DailyRunClockText").GetComponent<Text>();
		do
		{
			// Counts down to the next UTC midnight as 23-h : 59-m : 59-s. At 14:20:05 UTC this
			// shows 09:39:54.
			int myHours = 23;
			int hoursLeft = myHours - System.DateTime.UtcNow.ToUniversalTime().Hour;
			string hoursLeftText = hoursLeft.ToString("00");
			int myMinutes = 59;
			int minutesLeft = myMinutes - System.DateTime.UtcNow.ToUniversalTime().Minute;
			string minutesLeftText = minutesLeft.ToString("00");
			string secondsLeftText = (59 - System.DateTime.UtcNow.ToUniversalTime().Second).ToString("00");
			dailyRunClockText.text = myText + hoursLeftText + ":" + minutesLeftText + ":" + secondsLeftText + "</color>";
			
			// When the UTC date no longer matches dailyRunDate, the screen is closed and reopened.
			// That redraws the picks for the new day and starts a fresh clock.
			if (dailyRunDate != System.DateTime.UtcNow.ToUniversalTime().ToString("MM/dd/yyyy"))
			{
				RestartDailyRun();
			}
			yield return null;
		} while (dailyRunSeed != string.Empty);
		yield break;
	}
	
	public void RestartDailyRun()
	{
		Debug.Log("RestartDailyRun");
		// Closing first stops the running clock coroutine before OpenDailyRunScreen starts a new
		// one and stores its handle.
		CloseDailyRunScreen();
		OpenDailyRunScreen();
	}
	
	public void CloseDailyRunScreen()
	{
		dailyRunScreen.SetActive(false);
		foreach (Transform child in dailyRunScreenContent.transform)
		{
			if (child.GetComponent<MenuButtonHelper>())
			{
				child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		// Selection returns to the daily run button only if the game start menu content exists.
		if (gameStartMenuContent != null)
		{
			curSelected = gameStartMenuContent.transform.Find("DailyRunButton").GetComponent<Selectable>();
		}
		// Expects OpenDailyRunScreen to have run first, since it stores the clock handle stopped
		// here.
		StopCoroutine(dailyRunClockCoroutine);
	}
		
	public void OpenMultiplayerMenu()
	{
		multiplayerMenu.SetActive(true);
		instructionText = multiplayerMenu.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		curSelected = multiplayerMenuContent.transform.Find("MultiplayerHostButton").GetComponent<Selectable>();
	}
	
	public void CloseMultiplayerMenu()
	{
		if (multiplayerMenu != null)
		{
			multiplayerMenu.SetActive(false);
			foreach (Transform child in multiplayerMenuContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		if (gameStartMenuContent != null)
		{
			curSelected = gameStartMenuContent.transform.Find("MultiplayerMenuButton").GetComponent<Selectable>();
		}
	}
	
	public void OpenMultiplayerHost()
	{
		multiplayerHost.SetActive(true);
		instructionText = multiplayerHost.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		curSelected = multiplayerHostContent.transform.Find("HostNameButton").GetComponent<Selectable>();

		// The fields start from the last match hosted. Off Steam the saved title carries the
		// "^"-joined match details after the game name, so only the name is put back.
		string gameTitle = gc.sessionDataBig.multGameTitle;
		if (gameTitle != null && gameTitle.Contains("^"))
		{
			// For example, "Lobby^rest" becomes "Lobby". An empty result leaves the field as it
			// is.
			gameTitle = gameTitle.Substring(0, gameTitle.IndexOf('^'));
		}
		if (gameTitle != null && gameTitle != string.Empty)
		{
			GameObject.Find("HostNameField").GetComponent<InputField>().text = gameTitle;
		}
		if (gc.sessionDataBig.multPlayerName != null)
		{
			GameObject.Find("HostPlayerNameField").GetComponent<InputField>().text = gc.sessionDataBig.multPlayerName;
		}
		if (gc.sessionDataBig.multPassword != null)
		{
			GameObject.Find("HostPasswordField").GetComponent<InputField>().text = gc.sessionDataBig.multPassword;
		}

		// The limit stays within the 2..4 that PressedIncrease/DecreasePlayerLimit allow.
		playerLimitSetting = Mathf.Clamp(gc.sessionDataBig.multPlayerLimit, 2, 4);
		SetPlayerLimitText();
		// Starts the level setting from the saved internet setting, after the resume check in
		// SavedMultLevelSetting.
		levelSettingHost = SavedMultLevelSetting(gc.sessionDataBig.multInternetLevelSetting);
		SetLevelTextHost();
	}
	
	public void CloseMultiplayerHost()
	{
		if (multiplayerHost != null)
		{
			multiplayerHost.SetActive(false);
			foreach (Transform child in multiplayerHostContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		if (multiplayerMenuContent != null)
		{
			curSelected = multiplayerMenuContent.transform.Find("MultiplayerHostButton").GetComponent<Selectable>();
		}
	}
	
	public void OpenMultiplayerJoin()
	{
		multiplayerJoin.SetActive(true);
		instructionText = multiplayerJoin.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		// The top entry, as SelectDown wraps to it from the back button.
		if (gc.freeVersion)
		{
			curSelected = multiplayerJoinContent.transform.Find("ClientPlayerNameButton").GetComponent<Selectable>();
		}
		else
		{
			curSelected = multiplayerJoinContent.transform.Find("RegionButton").GetComponent<Selectable>();
		}

		// The player name field is prefilled only when a name was saved.
		if (gc.sessionDataBig.multPlayerName != null)
		{
			multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().text = gc.sessionDataBig.multPlayerName;
		}

		// The saved region, when it is one this build offers (see PressedIncreaseRegion).
		matchRegion = gc.sessionDataBig.regionSetting;
		if (gc.freeVersion)
		{
			if (matchRegion != "ClosestRegion" && matchRegion != "US" && matchRegion != "EU" && matchRegion != "AP")
			{
				matchRegion = "ClosestRegion";
			}
		}
		else if (matchRegion != "Far" && matchRegion != "Worldwide" && matchRegion != "Close")
		{
			matchRegion = "Far";
		}
		// The corrected region is written back, so the saved setting always holds a value this
		// build offers.
		gc.sessionDataBig.regionSetting = matchRegion;
		SetRegionText();

		// The saved filter; the free build's browser has no filter button (SelectDown skips it).
		if (!gc.freeVersion)
		{
			multFilter = gc.sessionDataBig.multFilter;
			prevMultFilter = multFilter;
			justFilteredReverse = false;
			SetFilterText();
		}

		// Comes last, so the listing request sees the region and filter set above.
		RefreshMatches();
	}
	
	public void CloseMultiplayerJoin()
	{
		if (multiplayerJoin != null)
		{
			multiplayerJoin.SetActive(false);
			foreach (Transform child in multiplayerJoinContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
			// The listings go with the browser; opening it again lists afresh.
			ClearMatchListings();
		}
		if (multiplayerMenuContent != null)
		{
			curSelected = multiplayerMenuContent.transform.Find("MultiplayerJoinButton").GetComponent<Selectable>();
		}
	}
	
	public void OpenMultiplayerLAN()
	{
		multiplayerLAN.SetActive(true);
		instructionText = multiplayerLAN.transform.Find("InstructionText").GetComponent<Text>();
		instructionText.text = string.Empty;
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		curSelected = multiplayerLANContent.transform.Find("LANPlayerNameButton").GetComponent<Selectable>();

		// The fields start from the last LAN game hosted or joined.
		if (gc.sessionDataBig.multLANPlayerName != null)
		{
			GameObject.Find("LANPlayerNameField").GetComponent<InputField>().text = gc.sessionDataBig.multLANPlayerName;
		}
		// Each LAN field is filled only when its saved value is not null. An empty string still
		// replaces the field's text.
		if (gc.sessionDataBig.multHostPort != null)
		{
			GameObject.Find("LANHostPortField").GetComponent<InputField>().text = gc.sessionDataBig.multHostPort;
		}
		if (gc.sessionDataBig.multIPAddress != null)
		{
			GameObject.Find("LANClientAddressField").GetComponent<InputField>().text = gc.sessionDataBig.multIPAddress;
		}
		if (gc.sessionDataBig.multClientPort != null)
		{
			GameObject.Find("LANClientPortField").GetComponent<InputField>().text = gc.sessionDataBig.multClientPort;
		}

		// The LAN menu has its own saved level setting, separate from the host menu's.
		levelSettingLAN = SavedMultLevelSetting(gc.sessionDataBig.multLANLevelSetting);
		SetLevelTextLAN();
	}
	
	public void CloseMultiplayerLAN()
	{
		if (multiplayerLAN != null)
		{
			multiplayerLAN.SetActive(false);
			foreach (Transform child in multiplayerLANContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		if (multiplayerMenuContent != null)
		{
			curSelected = multiplayerMenuContent.transform.Find("MultiplayerLANButton").GetComponent<Selectable>();
		}
	}
	
	/// <summary>
	/// Unlike the other Close methods, the multiplayer settings panel has no Open method here. This
	/// one returns selection to the settings button.
	/// </summary>
	public void CloseMultiplayerSettings()
	{
		if (multiplayerSettings != null)
		{
			multiplayerSettings.SetActive(false);
			foreach (Transform child in multiplayerSettingsContent.transform)
			{
				if (child.GetComponent<MenuButtonHelper>())
				{
					child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		if (multiplayerMenuContent != null)
		{
			curSelected = multiplayerMenuContent.transform.Find("MultiplayerSettingsButton").GetComponent<Selectable>();
		}
	}
	
	// A saved starting level for the host and LAN menus: a saved game can only be resumed while
	// there is one (canResumeSavedMultGame), as in the level cycles; otherwise a new game.
	string SavedMultLevelSetting(string mySetting)
	{
		// Null or empty gives "NewGame", as does "ResumeSavedGame" while canResumeSavedMultGame is
		// false. Any other string is returned unchanged, without checking it.
		if (mySetting == null || mySetting == string.Empty || (mySetting == "ResumeSavedGame" && !canResumeSavedMultGame))
		{
			return "NewGame";
		}
		return mySetting;
	}
	
	private IEnumerator FindExternalIP()
	{
		// findingExternalIP stays true while this coroutine runs, until just before it ends.
		findingExternalIP = true;
		// Uses Unity's legacy Network API to connect, so that Network.player reports an external
		// address.
		Network.Connect("http://www.game-site.example");
		float myTime = 0f;
		do
		{
			myTime += Time.deltaTime;
			gc.sessionDataBig.externalIP = Network.player.externalIP;
			yield return null;
		} while (myTime < 5 && (gc.sessionDataBig.externalIP == string.Empty || gc.sessionDataBig.externalIP == null || gc.sessionDataBig.externalIP == "UNASSIGNED_SYSTEM_ADDRESS"));
		// Disconnects whether or not an address was found. The last value read stays in
		// sessionDataBig.externalIP.
		Network.Disconnect();
		Debug.Log("External IP: " + Network.player.externalIP);
		findingExternalIP = false;
		yield break;
	}
		
	private IEnumerator FindFakePing()
	{
		Debug.Log("Finding FakePing");
		// Waits one frame at a time until the ping completes, then logs its time. The result is
		// not stored anywhere.
		Ping myPing = new Ping("http://www.google.com");
		while (!myPing.isDone)
		{
			yield return null;
		}
		Debug.Log("FakePing: " + myPing.time);
		yield break;
	}
}
