/*
 * Opens and closes the menu's modal panels: the Rewired control mapper pages, character select,
 * yes/no prompts, notifications, password entry, a connecting screen and a few one-off notices.
 * Most panels share one focus pattern. Opening stores curSelected in previousCurSelected, clears
 * the hover flag (mouseEnteredSlot) on the old selection and points curSelected at a default
 * button inside the panel. Closing hides the panel, clears hover flags on its direct children, and
 * then either restores previousCurSelected or picks a fixed button. For yes/no prompts and
 * notifications, the caller must set yesNoType or notificationType before opening: it serves as
 * the localization key for the shown text and is read again on close to choose where focus lands,
 * then cleared.
 */
using Rewired;
using Rewired.UI.ControlMapper;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Shows the second Rewired mapper (controlMapper2) inside the ControlSetup2 panel, localizes
	/// its grid labels, preselects a player page, and on console builds trims the controller
	/// buttons.
	/// </summary>
	public void OpenControlSetup3()
	{
		controlMapper2.Open();
		controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(true);
		// The flag makes the translation pass run once. Each label's current text is replaced by
		// its lookup result, so a second pass would feed already translated text back in as a key.
		if (!this.translatedControlMapper2)
		{
			this.translatedControlMapper2 = true;
			// Passing true includes inactive children, so labels on pages not shown yet are
			// translated too.
			Text[] componentsInChildren = this.controlMapper2.GetComponentsInChildren<Text>(true);
			foreach (Text text in componentsInChildren)
			{
				if (text.name.Contains("InputGridLabel"))
				{
					text.text = this.gc.nameDB.GetName(text.text, "Interface");
				}
			}
		}
		if (this.player1Controller == "Keyboard")
		{
			// Every path segment must match the mapper's hierarchy exactly. Transform.Find returns
			// null on a miss, and the following .transform access would then throw.
			GameObject gameObject = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("PlayersGroup").transform.Find("ButtonLayoutGroup").transform.Find("Player0Button").gameObject;
			GameObject gameObject2 = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("PlayersGroup").transform.Find("ButtonLayoutGroup").transform.Find("Player1Button").gameObject;
			GameObject gameObject3 = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("PlayersGroup").transform.Find("ButtonLayoutGroup").transform.Find("Player2Button").gameObject;
			GameObject gameObject4 = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("PlayersGroup").transform.Find("ButtonLayoutGroup").transform.Find("Player3Button").gameObject;
			// With a keyboard first player, the click on Player1Button is simulated before
			// Player0Button is hidden.
			gameObject2.GetComponent<CustomButton>().onClick.Invoke();
			gameObject.SetActive(false);
			// Buttons shift up one slot, last first, so each source position is read before it is
			// overwritten. Player3 takes Player2's old spot, Player2 takes Player1's, and Player1
			// takes the hidden Player0's, leaving no gap.
			gameObject4.transform.position = gameObject3.transform.position;
			gameObject3.transform.position = gameObject2.transform.position;
			gameObject2.transform.position = gameObject.transform.position;
		}
		else
		{
			// Otherwise the first player's page is selected by simulating a click on
			// Player0Button.
			this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("PlayersGroup").transform.Find("ButtonLayoutGroup").transform.Find("Player0Button").GetComponent<CustomButton>().onClick.Invoke();
		}
		// On console builds AssignControllerButton is hidden, and CalibrateButton moves into
		// RemoveButton's slot before RemoveButton is hidden.
		if (this.gc.consoleVersion)
		{
			this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("ControllerGroup").transform.Find("ControllerSettingsGroup").transform.Find("ButtonLayoutGroup").transform.Find("AssignControllerButton").gameObject.SetActive(false);
			GameObject gameObject5 = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("ControllerGroup").transform.Find("ControllerSettingsGroup").transform.Find("ButtonLayoutGroup").transform.Find("CalibrateButton").gameObject;
			GameObject gameObject6 = this.controlMapper2.transform.Find("Canvas").transform.Find("MainPageGroup").transform.Find("MainContent").transform.Find("MainContentInner").transform.Find("ControllerGroup").transform.Find("ControllerSettingsGroup").transform.Find("ButtonLayoutGroup").transform.Find("RemoveButton").gameObject;
			gameObject5.transform.position = gameObject6.transform.position;
			gameObject6.SetActive(false);
		}
	}

	/// <summary>
	/// SetJoystickAssignments runs before both save calls, so joystickAssignments in sessionDataBig
	/// already holds the current pairing when saving starts.
	/// </summary>
	public void CloseControlSetup()
	{
		this.SetJoystickAssignments();
		this.gc.saveLoad.SaveSettings();
		this.gc.saveLoad.SaveTechSettings();
		this.controlSetup.SetActive(false);
		// Enumerating a Transform visits only direct children, so deeper nested buttons keep their
		// hover flag.
		foreach (object obj in this.controlSetupContent.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		// Focus and the instruction text move back to the settings panel that opened control
		// setup.
		this.curSelected = this.settingsContent.transform.Find("ControlSetupButton").GetComponent<Selectable>();
		this.instructionText = this.settings.transform.Find("InstructionText").GetComponent<Text>();
		this.gc.proTip.SetProTipEscText();
	}

	/// <summary>
	/// Fills sessionDataBig.joystickAssignments (four slots) with each player's joystick index in
	/// ReInput's global list, then marks duplicates with 5.
	/// </summary>
	public void SetJoystickAssignments()
	{
		for (int i = 0; i < 4; i++)
		{
			// A player with no joystick is skipped and keeps whatever value the slot already held.
			// Only that player's first joystick is matched.
			if (this.gc.playerControl.rewiredPlayer[i].controllers.Joysticks.Count > 0)
			{
				for (int j = 0; j < ReInput.controllers.Joysticks.Count; j++)
				{
					// Joysticks are compared by reference against the global list. The loop does
					// not break, so if a match occurs more than once, the last index found is
					// stored.
					if (this.gc.playerControl.rewiredPlayer[i].controllers.Joysticks[0] == ReInput.controllers.Joysticks[j])
					{
						this.gc.sessionDataBig.joystickAssignments[i] = j;
					}
				}
			}
		}
		// list collects the values kept so far. The replacement 5 is never added, so several slots
		// can end up as 5.
		List<int> list = new List<int>();
		for (int k = 0; k < 4; k++)
		{
			if (list.Contains(this.gc.sessionDataBig.joystickAssignments[k]))
			{
				// The only slot allowed to repeat a value is index 1 while player1Controller is
				// "Keyboard". Example: [0,0,1,2] stays unchanged with a keyboard, but otherwise
				// becomes [0,5,1,2].
				if (this.player1Controller != "Keyboard" || k != 1)
				{
					this.gc.sessionDataBig.joystickAssignments[k] = 5;
				}
			}
			else
			{
				list.Add(this.gc.sessionDataBig.joystickAssignments[k]);
			}
		}
	}

	/// <summary>
	/// Restores the control-setup options: trackpad mode off, keyboard camera speed 0.1, each
	/// gamepad camera speed 0.025, vibration 100 and button images "Recommended". Each write is
	/// followed by its own Set...Text call so the shown label matches. No bindings or joystick
	/// assignments are written here.
	/// </summary>
	public void ResetDefaultsControlSetup()
	{
		this.gc.sessionDataBig.trackpadMode = false;
		this.SetTrackpadModeText();
		this.gc.sessionDataBig.cameraSpeedKeyboard = 0.1f;
		this.SetCameraSpeedKeyboardText();
		this.gc.sessionDataBig.cameraSpeedG1 = 0.025f;
		this.SetCameraSpeedG1Text();
		this.gc.sessionDataBig.cameraSpeedG2 = 0.025f;
		this.SetCameraSpeedG2Text();
		this.gc.sessionDataBig.cameraSpeedG3 = 0.025f;
		this.SetCameraSpeedG3Text();
		this.gc.sessionDataBig.cameraSpeedG4 = 0.025f;
		this.SetCameraSpeedG4Text();
		this.gc.sessionDataBig.vibrationG1 = 100;
		this.SetVibrationG1Text();
		this.gc.sessionDataBig.vibrationG2 = 100;
		this.SetVibrationG2Text();
		this.gc.sessionDataBig.vibrationG3 = 100;
		this.SetVibrationG3Text();
		this.gc.sessionDataBig.vibrationG4 = 100;
		this.SetVibrationG4Text();
		this.gc.sessionDataBig.buttonImagesG1 = "Recommended";
		this.SetButtonImagesG1Text();
		this.gc.sessionDataBig.buttonImagesG2 = "Recommended";
		this.SetButtonImagesG2Text();
		this.gc.sessionDataBig.buttonImagesG3 = "Recommended";
		this.SetButtonImagesG3Text();
		this.gc.sessionDataBig.buttonImagesG4 = "Recommended";
		this.SetButtonImagesG4Text();
	}

	public void CloseControlSetupOld()
	{
	}

	/// <summary>
	/// Closes the first mapper (controlMapper) and hides ControlSetup2. During first-run graphics
	/// setup (firstGraphicsSelect active), focus goes to its ControlBindings button and
	/// instructionText is left as is. Otherwise focus goes to ControlSetup2Button.
	/// </summary>
	public void CloseControlSetup2()
	{
		this.controlMapper.Close(true);
		this.controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(false);
		if (this.firstGraphicsSelect.activeSelf)
		{
			this.curSelected = this.firstGraphicsSelect.transform.Find("ControlBindings").GetComponent<Selectable>();
		}
		else
		{
			this.curSelected = this.controlSetupContent.transform.Find("ControlSetup2Button").GetComponent<Selectable>();
			this.instructionText = this.controlSetup.transform.Find("InstructionText").GetComponent<Text>();
		}
	}

	/// <summary>
	/// Same as CloseControlSetup2 but for controlMapper2, returning focus to ControlSetup3Button.
	/// </summary>
	public void CloseControlSetup3()
	{
		this.controlMapper2.Close(true);
		this.controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(false);
		if (this.firstGraphicsSelect.activeSelf)
		{
			this.curSelected = this.firstGraphicsSelect.transform.Find("ControlBindings").GetComponent<Selectable>();
		}
		else
		{
			this.curSelected = this.controlSetupContent.transform.Find("ControlSetup3Button").GetComponent<Selectable>();
			this.instructionText = this.controlSetup.transform.Find("InstructionText").GetComponent<Text>();
		}
	}

	/// <summary>
	/// menuType is stored in charSelectType and read later by CloseYesNoScreen for
	/// "CantDoSplitScreen". The current selection is saved for CloseCharSelect to restore, and
	/// curSelected must be non-null here because its MenuButtonHelper is accessed unguarded.
	/// </summary>
	public void OpenCharSelect(string menuType)
	{
		this.characterSelect.SetActive(true);
		this.charSelectType = menuType;
		this.previousCurSelected = this.curSelected;
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.controllerSelectText1 = this.characterSelect.transform.Find("ControllerSelect1").GetComponentInChildren<Text>();
		this.controllerSelectText2 = this.characterSelect.transform.Find("ControllerSelect2").GetComponentInChildren<Text>();
		this.characterSelectText1 = this.characterSelect.transform.Find("CharacterSelectText1").GetComponent<Text>();
		this.characterSelectText2 = this.characterSelect.transform.Find("CharacterSelectText2").GetComponent<Text>();
		this.characterSelectText1.text = this.newCharacter;
		// When the second player has no controller, the localized "None" is shown in place of a
		// second character name.
		if (this.player2Controller != "None")
		{
			this.characterSelectText2.text = this.newCharacter2;
		}
		else
		{
			this.characterSelectText2.text = this.gc.nameDB.GetName("None", "Interface");
		}
		this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		this.curSelected = this.characterSelect.transform.Find("StartButton").GetComponent<Selectable>();
		// In free builds StartButton3 and StartButton4 are made non-interactable. Their text is
		// dimmed to alpha 90 of 255 (about 35%), and the two notice texts are shown with a
		// localized string.
		if (this.gc.freeVersion)
		{
			GameObject gameObject = this.characterSelect.transform.Find("StartButton3").gameObject;
			GameObject gameObject2 = this.characterSelect.transform.Find("StartButton4").gameObject;
			gameObject.GetComponent<Selectable>().interactable = false;
			gameObject2.GetComponent<Selectable>().interactable = false;
			gameObject.transform.Find("Text").GetComponent<Text>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 90);
			gameObject2.transform.Find("Text").GetComponent<Text>().color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, 90);
			GameObject gameObject3 = this.characterSelect.transform.Find("SteamOnlyText3").gameObject;
			GameObject gameObject4 = this.characterSelect.transform.Find("SteamOnlyText4").gameObject;
			gameObject3.SetActive(true);
			gameObject4.SetActive(true);
			gameObject3.GetComponent<Text>().text = this.gc.nameDB.GetName("Steam", "Interface");
			gameObject4.GetComponent<Text>().text = this.gc.nameDB.GetName("Steam", "Interface");
		}
	}

	/// <summary>
	/// Plays the menu sound and then closes. CloseCharSelect itself is silent, which lets
	/// CloseYesNoScreen call it without a sound.
	/// </summary>
	public void PressedCloseCharSelect()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseCharSelect();
	}

	/// <summary>
	/// Also hides yesNoScreen, so a prompt open over character select closes with it.
	/// previousCurSelected is shared by every panel, so a later Open call may have overwritten it.
	/// In the "CantDoSplitScreen" path, the value restored here is replaced straight after.
	/// </summary>
	public void CloseCharSelect()
	{
		this.characterSelect.SetActive(false);
		this.yesNoScreen.gameObject.SetActive(false);
		foreach (object obj in this.characterSelect.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		this.curSelected = this.previousCurSelected;
	}

	/// <summary>
	/// Free builds outside the beta branch also show the FeedbackFree overlay. JustOpened runs
	/// after activation in both cases.
	/// </summary>
	public void OpenFeedbackForm()
	{
		if (this.gc.freeVersion && !this.gc.betaBranch)
		{
			this.feedbackForm.gameObject.SetActive(true);
			base.transform.Find("FeedbackFree").gameObject.SetActive(true);
		}
		else
		{
			this.feedbackForm.gameObject.SetActive(true);
		}
		this.feedbackForm.JustOpened();
	}

	/// <summary>
	/// Mirrors OpenFeedbackForm, hiding the FeedbackFree overlay under the same condition.
	/// </summary>
	public void CloseFeedbackForm()
	{
		if (this.gc.freeVersion && !this.gc.betaBranch)
		{
			this.feedbackForm.gameObject.SetActive(false);
			base.transform.Find("FeedbackFree").gameObject.SetActive(false);
		}
		else
		{
			this.feedbackForm.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// yesNoType must already be set: it is the localization key for the question and decides focus
	/// on close. Focus defaults to NoButton.
	/// </summary>
	public void OpenYesNoScreen()
	{
		this.previousCurSelected = this.curSelected;
		this.yesNoScreen.gameObject.SetActive(true);
		this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		this.yesNoScreen.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName(this.yesNoType, "Interface");
		this.curSelected = this.yesNoScreen.transform.Find("NoButton").GetComponent<Selectable>();
	}

	/// <summary>
	/// Chooses focus by yesNoType. A type not listed leaves curSelected unchanged, still pointing
	/// into the hidden panel. yesNoType is cleared at the end in every case.
	/// </summary>
	public void CloseYesNoScreen()
	{
		this.yesNoScreen.gameObject.SetActive(false);
		foreach (object obj in this.yesNoScreen.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		if (this.yesNoType == "EndGame")
		{
			this.curSelected = base.transform.Find("StartNewGame").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "QuitGame" || this.yesNoType == "QuitGameDemo" || this.yesNoType == "QuitGameClient")
		{
			this.curSelected = this.previousCurSelected;
		}
		else if (this.yesNoType == "QuitGameNoSave")
		{
			this.curSelected = this.previousCurSelected;
		}
		else if (this.yesNoType == "QuitToMainMenu" || this.yesNoType == "QuitToMainMenuDemo" || this.yesNoType == "QuitToMainMenuTutorial" || this.yesNoType == "QuitToMainMenuClient")
		{
			this.curSelected = base.transform.Find("SettingsButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "SkipTutorialPrompt")
		{
			this.curSelected = base.transform.Find("StartNewGame").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "SkipEndingPrompt")
		{
			this.curSelected = base.transform.Find("StartNewGame").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "RestartDemo")
		{
			this.curSelected = base.transform.Find("ReadThisButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "PlayerLeave")
		{
			this.curSelected = base.transform.Find("SettingsButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "ControllerTypeWarning")
		{
			// Console builds have no ControllerTypeButton to return to, so focus goes to
			// ControlSetup3Button.
			if (this.gc.consoleVersion)
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControlSetup3Button").GetComponent<Selectable>();
			}
			else
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControllerTypeButton").GetComponent<Selectable>();
			}
		}
		else if (this.yesNoType == "ResetControlsWarning")
		{
			this.curSelected = this.controlSetupContent.transform.Find("ResetControlsButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "ChangeControlsWarning")
		{
			if (this.gc.consoleVersion)
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControlSetup3Button").GetComponent<Selectable>();
			}
			else
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControllerTypeButton").GetComponent<Selectable>();
			}
		}
		else if (this.yesNoType == "ResolutionRevert")
		{
			// The countdown coroutine is stopped and its text cleared before any revert. If
			// dontRevertResolution is unset, resolution goes back to 1024×768. The flag is then
			// reset, so it covers only one prompt.
			base.StopCoroutine(this.resolutionRevertCountdownCoroutine);
			this.yesNoScreen.transform.Find("CountdownText").GetComponent<Text>().text = string.Empty;
			if (!this.dontRevertResolution)
			{
				this.SetResolution(1024, 768, false);
			}
			this.dontRevertResolution = false;
			this.curSelected = this.firstGraphicsSelect.transform.Find("DoneButtonGraphics").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "CantDoSplitScreen")
		{
			// Closes character select first, which restores previousCurSelected. Focus is then
			// overridden to the start-menu button matching charSelectType.
			this.CloseCharSelect();
			if (this.charSelectType == "HomeBase")
			{
				this.curSelected = this.gameStartMenuContent.transform.Find("HomeBaseButton").GetComponent<Selectable>();
			}
			else
			{
				this.curSelected = this.gameStartMenuContent.transform.Find("QuickStartButton").GetComponent<Selectable>();
			}
		}
		else if (this.yesNoType == "DeleteSaveDataWarning")
		{
			this.curSelected = this.settingsGameplayContent.transform.Find("DeleteSaveDataButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "DeleteSaveDataWarning2")
		{
			this.curSelected = this.settingsGameplayContent.transform.Find("DeleteSaveDataButton").GetComponent<Selectable>();
		}
		else if (this.yesNoType == "SaveSlotWarning")
		{
			this.curSelected = this.settingsContent.transform.Find("GameplayButton").GetComponent<Selectable>();
		}
		this.yesNoType = string.Empty;
	}

	/// <summary>
	/// notificationType must be set before calling. For "JoinMatchFailed" the previous selection is
	/// not saved, because closing quits to the main menu rather than restoring focus.
	/// </summary>
	public void OpenNotification()
	{
		if (this.notificationType != "JoinMatchFailed")
		{
			this.previousCurSelected = this.curSelected;
		}
		this.notification.gameObject.SetActive(true);
		// Unlike OpenYesNoScreen, a null curSelected is tolerated here.
		if (this.curSelected != null)
		{
			this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		}
		// "TakesEffectNextLevel" shows the text stored under a different key. Every other type is
		// its own key.
		if (this.notificationType == "TakesEffectNextLevel")
		{
			this.notification.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("FanTranslationsOnButton2", "Interface");
		}
		else
		{
			this.notification.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName(this.notificationType, "Interface");
		}
		this.curSelected = this.notification.transform.Find("OKButton").GetComponent<Selectable>();
	}

	/// <summary>
	/// Chooses the follow-up by notificationType, then clears it. Types not matched explicitly fall
	/// through to restoring previousCurSelected.
	/// </summary>
	public void CloseNotification()
	{
		this.notification.gameObject.SetActive(false);
		foreach (object obj in this.notification.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		if (this.notificationType == "CantChangeControls")
		{
			if (this.gc.consoleVersion)
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControlSetup3Button").GetComponent<Selectable>();
			}
			else
			{
				this.curSelected = this.controlSetupContent.transform.Find("ControllerTypeButton").GetComponent<Selectable>();
			}
		}
		else if (this.notificationType == "CantChangeControlsSpecific")
		{
			this.curSelected = this.controlSetupContent.transform.Find("PlayerNumButton").GetComponent<Selectable>();
		}
		else if (this.notificationType == "CantChangeControlsBroken")
		{
			this.curSelected = this.controlSetupContent.transform.Find("PlayerNumButton").GetComponent<Selectable>();
		}
		else if (this.notificationType == "CantChangeAutoSort")
		{
			this.curSelected = this.settingsGameplayContent.transform.Find("AutoSortInventoryButton").GetComponent<Selectable>();
		}
		else if (this.notificationType == "JoinMatchFailed")
		{
			// This branch sets no focus. Leaving is handed to QuitToMainMenu with a reason string.
			this.gc.loadLevel.QuitToMainMenu("CancelFromCharacterSelectMultJoin");
		}
		else if (this.notificationType == "NotLoggedIntoSteam" || this.notificationType == "PirateVersion")
		{
			// The host panel is checked first. If neither host nor join is active, nothing else
			// happens.
			if (this.multiplayerHost.activeSelf)
			{
				this.PressedCloseMultiplayerHost();
			}
			else if (this.multiplayerJoin.activeSelf)
			{
				this.PressedCloseMultiplayerJoin();
			}
		}
		else if (this.notificationType == "NoUserSelected")
		{
			// During first user selection, settings are saved before FirstStartStuff continues
			// start-up. Otherwise the game returns to the main menu.
			if (this.onFirstUserSelect)
			{
				this.gc.saveLoad.SaveSettings();
				this.gc.saveLoad.SaveTechSettings(true);
				this.FirstStartStuff();
			}
			else
			{
				this.gc.loadLevel.QuitToMainMenu();
			}
		}
		else if (this.notificationType == "ControllerDisconnected")
		{
			// Also hides firstUserSelect before restoring focus.
			this.firstUserSelect.gameObject.SetActive(false);
			this.curSelected = this.previousCurSelected;
		}
		else
		{
			this.curSelected = this.previousCurSelected;
		}
		this.notificationType = string.Empty;
	}

	/// <summary>
	/// passwordProtection is set as soon as the panel opens. virtualKeyboardType is assigned before
	/// AccessVirtualKeyboard is called, after the input field has been selected.
	/// </summary>
	public void OpenPasswordEntry()
	{
		this.gc.sessionDataBig.passwordProtection = true;
		this.previousCurSelected = this.curSelected;
		this.passwordEntry.gameObject.SetActive(true);
		this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		this.passwordEntry.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("EnterPassword", "Interface");
		this.curSelected = this.passwordEntry.transform.Find("SubmitPasswordButton").GetComponent<Selectable>();
		this.passwordEntry.transform.Find("PasswordEntryField").GetComponent<InputField>().Select();
		this.virtualKeyboardType = "EnterPassword";
		this.AccessVirtualKeyboard();
	}

	/// <summary>
	/// Restores the previous focus and clears quitToMainMenuReason.
	/// </summary>
	public void ClosePasswordEntry()
	{
		this.passwordEntry.gameObject.SetActive(false);
		foreach (object obj in this.notification.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		this.curSelected = this.previousCurSelected;
		this.gc.sessionDataBig.quitToMainMenuReason = string.Empty;
	}

	/// <summary>
	/// Focus defaults to NoThanksButton.
	/// </summary>
	public void OpenMultBetaNotification()
	{
		this.previousCurSelected = this.curSelected;
		this.multBetaNotification.gameObject.SetActive(true);
		this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		this.curSelected = this.multBetaNotification.transform.Find("NoThanksButton").GetComponent<Selectable>();
	}

	public void CloseMultBetaNotification()
	{
		this.multBetaNotification.gameObject.SetActive(false);
		foreach (object obj in this.notification.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		this.curSelected = this.previousCurSelected;
	}

	/// <summary>
	/// curSelected may be null here. The previous selection is saved either way, so CloseConnecting
	/// can restore it.
	/// </summary>
	public void OpenConnecting()
	{
		this.previousCurSelected = this.curSelected;
		this.connecting.gameObject.SetActive(true);
		if (this.curSelected != null)
		{
			this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		}
		this.connecting.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("Connecting", "Interface");
		this.curSelected = this.connecting.transform.Find("CancelConnectingButton").GetComponent<Selectable>();
	}

	public void CloseConnecting()
	{
		// Unity's null check also covers a destroyed object. Focus is restored even when
		// connecting is gone.
		if (this.connecting != null)
		{
			this.connecting.gameObject.SetActive(false);
			foreach (object obj in this.connecting.transform)
			{
				Transform transform = (Transform)obj;
				if (transform.GetComponent<MenuButtonHelper>())
				{
					transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
				}
			}
		}
		this.curSelected = this.previousCurSelected;
	}

	/// <summary>
	/// Unlike most panels, previousCurSelected is not saved, because closing opens the ReadThis
	/// screen instead of restoring focus. The panel is activated first because GameObject.Find only
	/// finds active objects, and the two fields are looked up by that call.
	/// </summary>
	public void OpenTwitchSignIn()
	{
		this.twitchSignIn.gameObject.SetActive(true);
		this.curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		this.twitchSignIn.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("TwitchSignIn", "Interface");
		GameObject.Find("TwitchNameField").transform.Find("Placeholder").GetComponent<Text>().text = this.gc.nameDB.GetName("TwitchName", "Interface");
		GameObject.Find("TwitchChannelField").transform.Find("Placeholder").GetComponent<Text>().text = this.gc.nameDB.GetName("TwitchChannel", "Interface");
	}

	public void CloseTwitchSignIn()
	{
		this.twitchSignIn.gameObject.SetActive(false);
		foreach (object obj in this.notification.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		this.OpenReadThis();
	}

	/// <summary>
	/// The OK label is set before ChangeFont runs.
	/// </summary>
	public void OpenFirstSaveNotification()
	{
		this.firstSaveNotification.gameObject.SetActive(true);
		this.firstSaveNotification.transform.Find("OKButton").transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName("OKButton", "Interface");
		this.gc.ChangeFont();
	}

	/// <summary>
	/// Plays the menu sound and hides the notice. Hover flags on firstControllerSelect's children
	/// are reset before that panel is opened in its place.
	/// </summary>
	public void CloseFirstSaveNotification()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.firstSaveNotification.gameObject.SetActive(false);
		foreach (object obj in this.firstControllerSelect.transform)
		{
			Transform transform = (Transform)obj;
			if (transform.GetComponent<MenuButtonHelper>())
			{
				transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		this.OpenFirstControllerSelect();
	}
}
