/*
 * Runs the first-start setup screens and the click handlers for the main and pause menu buttons.
 * First start goes from language choice to controller choice, then graphics choice, then a
 * resolution prompt with a 10-second countdown, and ends in FirstStartStuff, which opens the
 * read-this screen, starts the tutorial or reloads tech settings. PauseCoroutine runs once per
 * frame while onMenu is true. It handles Return and Tab in text forms and turns Menu or cancel
 * presses into closing the topmost open panel. Many Pressed handlers set yesNoType before
 * OpenYesNoScreen so the shared confirm dialog knows which action it stands for. Hosting a match
 * checks the typed names first, then a coroutine fills sessionDataBig and creates the match
 * through the console, Steam or plain network path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using Rewired;
using Open.Nat;
using Steamworks;
using Rewired.UI;
using Rewired.UI.ControlMapper;
using System.Collections;
using System.Linq;

public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Shows the first controller-choice panel and fills its two button labels from the name
	/// database's "Interface" entries. ChangeFont runs after the labels are set, so the new text
	/// gets the current font.
	/// </summary>
	public void OpenFirstControllerSelect()
	{
		firstControllerSelect.gameObject.SetActive(true);

		firstControllerSelect.transform.Find("KeyboardButton").transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Keyboard", "Interface");
		firstControllerSelect.transform.Find("GamepadButton").transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Gamepad", "Interface");

		gc.ChangeFont();

	}

	/// <summary>
	/// Leaves controller choice and goes straight on to graphics choice. The hover flag of every
	/// child that has a MenuButtonHelper is cleared, so no button still looks highlighted the next
	/// time the panel opens.
	/// </summary>
	public void CloseFirstControllerSelect()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		firstControllerSelect.gameObject.SetActive(false);
		foreach (Transform child in firstControllerSelect.transform)
		{
			if (child.GetComponent<MenuButtonHelper>())
			{
				child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}
		gc.proTip.SetProTipEscText();
		OpenFirstGraphicsSelect();
	}

	/// <summary>
	/// Opens graphics choice with the control-bindings button as the current selection. The hover
	/// flag of the old selection is cleared before focus moves.
	/// </summary>
	public void OpenFirstGraphicsSelect()
	{
		firstGraphicsSelect.gameObject.SetActive(true);
		if (curSelected != null)
		{
			curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		}
		curSelected = firstGraphicsSelect.transform.Find("ControlBindingsButton").GetComponent<Selectable>();
		SetMonitorNumText();
		// The saved full-screen flag is copied in before SetFullScreenText, so the label matches
		// the stored setting.
		fullScreen = gc.sessionDataBig.fullScreen;
		SetFullScreenText();

		// The loop records the index of the resolution that matches the current screen size and
		// writes it to both resNum and the session data.
		resolutions = Screen.resolutions;
		int num = 0;
		foreach (Resolution resolution in resolutions)
		{
			if (resolution.width == Screen.width && resolution.height == Screen.height)
			{
				resNum = num;
				gc.sessionDataBig.resNum = (resNum);
			}
			num++;
		}
		// resNum is then set to the last index of Screen.resolutions, so 12 entries give 11, and
		// full screen is set to true. These are the values SetResolutionText shows and
		// CloseFirstGraphicsSelect applies.
		resNum = Screen.resolutions.Length - 1;
		gc.sessionDataBig.resNum = (resNum);
		gc.sessionDataBig.fullScreen = (true);
		SetResolutionText();
	}

	/// <summary>
	/// Applies the chosen resolution and full-screen flag at once, then asks the player to keep it.
	/// yesNoType must be set before OpenYesNoScreen so the dialog takes the resolution-revert path.
	/// The countdown coroutine's handle is kept in resolutionRevertCountdownCoroutine.
	/// </summary>
	public void CloseFirstGraphicsSelect()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		SetResolution(resolutions[resNum].width, resolutions[resNum].height, gc.sessionDataBig.fullScreen);
		yesNoType = "ResolutionRevert";
		OpenYesNoScreen();
		resolutionRevertCountdownCoroutine = StartCoroutine(ResolutionRevertCountdown());
	}

	/// <summary>
	/// Writes 10, 9, … 1 into the dialog's CountdownText, one second apart, and 0 is never shown.
	/// If the coroutine is still running after about ten seconds, it calls PressedNoButton just as
	/// a No press would.
	/// </summary>
	IEnumerator ResolutionRevertCountdown()
    {
		int countdownNumber = 10;

        while (countdownNumber > 0)
        {
			yesNoScreen.transform.Find("CountdownText").GetComponent<Text>().text = string.Empty + countdownNumber;
			countdownNumber--;
			yield return new WaitForSeconds(1f);
        }

		PressedNoButton();
	}

	/// <summary>
	/// Saves both settings files. If the tutorial is not finished, it also shows the black screen,
	/// since FirstStartStuff will then start the tutorial. After one frame it hides the graphics
	/// panel, clears the hover flags and continues first start.
	/// </summary>
	IEnumerator CloseFirstGraphicsSelect2()
	{
		gc.saveLoad.SaveSettings();
		gc.saveLoad.SaveTechSettings(true);

		if (gc.sessionDataBig.finishedTutorial == false)
		{
			blackScreen.SetActive(true);
		}

		yield return null;

		firstGraphicsSelect.gameObject.SetActive(false);
		foreach (Transform child in firstGraphicsSelect.transform)
		{
			if (child.GetComponent<MenuButtonHelper>())
			{
				child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}

		FirstStartStuff();
	}

	/// <summary>
	/// Shows the user-select panel together with a "UserNotFound" confirm dialog.
	/// </summary>
	public void OpenFirstUserSelect()
	{
		firstUserSelect.gameObject.SetActive(true);

		yesNoType = "UserNotFound";
		OpenYesNoScreen();

		gc.ChangeFont();
	}

	public void NoUserSelected()
	{
		notificationType = "NoUserSelected";
		OpenNotification();
	}

	/// <summary>
	/// If the controller drops while the player is outside the menu, the main menu is opened first.
	/// The closing coroutine is started on gc, unless in multiplayer the menu was just toggled. In
	/// every case the user-select panel and a "ControllerDisconnected" notice are then shown.
	/// </summary>
	public void ControllerDisconnected()
	{
		if (onMenu == false)
		{
			OpenMainMenu();

			if (gc.multiplayerMode == false || gc.mainGUI.justOpenedClosedMenuMult == false)
			{
				gc.StartCoroutine(gc.mainGUI.ClosingMenu());
			}
		}

		firstUserSelect.gameObject.SetActive(true);

		notificationType = "ControllerDisconnected";
		OpenNotification();
	}

	/// <summary>
	/// Picks the last first-start step. The free version opens the read-this screen. An unfinished
	/// tutorial starts a one-player game with charSelectType "Tutorial". Otherwise tech settings
	/// are reloaded in a coroutine.
	/// </summary>
	public void FirstStartStuff()
	{
		if (gc.freeVersion == true)
		{
			OpenReadThis();
		}
		else if (gc.sessionDataBig.finishedTutorial == false)
		{
			charSelectType = "Tutorial";
			PressedStartGame(1);
		}
		else
		{
			StartCoroutine(JustCreatedTechSettingsReload());
		}
	}

	/// <summary>
	/// Compares the user name now reported by consoleFunctions with previousUserName.
	/// </summary>
	public void ChangedUser()
	{
		string newUserName = gc.consoleFunctions.GetUserName();
		// A first branch covers a name equal to previousUserName, or an empty name outside a
		// mid-game change. It changes nothing, but if a mid-game change was open it closes the
		// panel and dialog and puts focus back on previousCurSelected, falling back to the
		// ResumeGame child when that is null. An empty name during a mid-game change is not equal
		// to the old name, so it goes to the second branch.
		if ((newUserName == string.Empty && changingUserMidGame == false) || newUserName == previousUserName)
		{
			if (changingUserMidGame == true)
			{
				firstUserSelect.gameObject.SetActive(false);
				CloseYesNoScreen();
				if (previousCurSelected == null)
				{
					previousCurSelected = transform.Find("ResumeGame").GetComponent<Selectable>();
				}
				curSelected = previousCurSelected;
			}
		}
		else
		{
			// A new user during first start saves settings and goes on with setup. At any other
			// time it quits to the main menu.
			if (onFirstUserSelect == true)
			{
				gc.saveLoad.SaveSettings();
				gc.saveLoad.SaveTechSettings(true);

				FirstStartStuff();
			}
			else
			{
				gc.loadLevel.QuitToMainMenu();
			}
		}

		// Always reset, so each user change has to set the mid-game flag again.
		changingUserMidGame = false;
	}

	/// <summary>
	/// Keeps genericJustClosed true for exactly the current frame, then clears it after one yield.
	/// </summary>
	IEnumerator GenericJustClosed()
    {
		yield return null;

		genericJustClosed = false;
	}

	/// <summary>
	/// Shows the language panel and fills its two button labels from the name database.
	/// </summary>
	public void OpenFirstLanguageSelect()
	{
		firstLanguageSelect.gameObject.SetActive(true);
		firstLanguageSelect.transform.Find("EnglishButton").transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("English", "Interface");
		firstLanguageSelect.transform.Find("TranslationFilesButton").transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("TranslationFiles", "Interface");


	}

	public void CloseFirstLanguageSelect()
	{
		StartCoroutine(CloseFirstLanguageSelect2());
	}

	/// <summary>
	/// Waits one frame before it hides the language panel, clears the hover flags and opens
	/// controller choice.
	/// </summary>
	IEnumerator CloseFirstLanguageSelect2()
	{
		yield return null;
		firstLanguageSelect.gameObject.SetActive(false);
		foreach (Transform child in firstLanguageSelect.transform)
		{
			if (child.GetComponent<MenuButtonHelper>())
			{
				child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			}
		}

		OpenFirstControllerSelect();
	}

    /// <summary>
    /// Per-frame input loop that ends when onMenu turns false. justOpenedMenu skips all handling on
    /// the first pass, so a press on the frame the menu opened is not acted on.
    /// </summary>
    IEnumerator PauseCoroutine()
	{
		bool justOpenedMenu = true;

		while (onMenu == true)
		{
			if (justOpenedMenu == false)
			{
				//fixing bug with right click and escape with mapper
				if (controlMapper.isOpen == true || controlMapper2.isOpen == true)
				{
					// Remembers across frames that one of the two control mappers was open.
					controlMapperWasJustOpen2 = true;
				}
				else
				{
					if (controlMapperWasJustOpen2 == true)
					{
						// On the first frame after both mappers have closed, this plays the close
						// sound and refreshes joystick assignments. It hides ControlSetup2 unless
						// graphics choice is showing. controlMapperJustClosed2 then blocks the
						// Menu and cancel handling below for the rest of this frame and is cleared
						// at the end of it.
						controlMapperJustClosed2 = true;
						gc.audioHandler.PlayMust(gc.playerAgent, "CloseMenu");

						if (firstGraphicsSelect.activeSelf == false)
						{
							controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(false);
						}
						
						SetJoystickAssignments();
					}

					controlMapperWasJustOpen2 = false;
				}

				// Return confirms an open notification, the same as clicking OK.
				if (notification.activeSelf == true && Input.GetKeyDown(KeyCode.Return))
				{
					PressedOKButton();
				}

                if (gc.demoMode == false)
                {
					// Outside demo mode, Return submits the password entry and Tab moves focus
					// through form fields.
					if (passwordEntry.activeSelf == true && Input.GetKeyDown(KeyCode.Return))
					{
						PressedSubmitPasswordButton();
					}
					// Tab moves from name to channel to OAuth field. Tab on the last field only
					// takes focus away from it.
					if (settingsTwitch.activeSelf == true && Input.GetKeyDown(KeyCode.Tab))
					{
						if (GameObject.Find("TwitchNameField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("TwitchChannelField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("TwitchChannelField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("TwitchOAuthField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("TwitchOAuthField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("TwitchOAuthField").GetComponent<InputField>().DeactivateInputField();
						}
					}

					// Host form goes name, player name, password. Tab on the password field
					// deactivates it.
					if (multiplayerHost.activeSelf == true && Input.GetKeyDown(KeyCode.Tab))
					{
						if (GameObject.Find("HostNameField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("HostPlayerNameField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("HostPlayerNameField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("HostPasswordField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("HostPasswordField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("HostPasswordField").GetComponent<InputField>().DeactivateInputField();
						}
					}

					// The join form has one field, so Tab only leaves it.
					if (multiplayerJoin.activeSelf == true && Input.GetKeyDown(KeyCode.Tab))
					{
						if (multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().isFocused == true)
						{
							multiplayerJoinContent.transform.Find("ClientPlayerNameButton").transform.Find("ClientPlayerNameField").GetComponent<InputField>().DeactivateInputField();
						}
					}

					// The LAN form cycles through four fields in order: player name, host port,
					// client address and client port.
					if (multiplayerLAN.activeSelf == true && Input.GetKeyDown(KeyCode.Tab))
					{
						if (GameObject.Find("LANPlayerNameField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("LANHostPortField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("LANHostPortField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("LANClientAddressField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("LANClientAddressField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("LANClientPortField").GetComponent<InputField>().ActivateInputField();
						}
						else if (GameObject.Find("LANClientPortField").GetComponent<InputField>().isFocused == true)
						{
							GameObject.Find("LANClientPortField").GetComponent<InputField>().DeactivateInputField();
						}
					}
				}

				// While controller choice is up, button 0 on any of joysticks 1 to 4 picks
				// gamepad. Because of the else, this frame's close-panel handling is skipped.
				if (firstControllerSelect.activeSelf)
                {
                    if (Input.GetKeyDown("joystick 1 button 0"))
                    {
						PressedFirstControllerSelectGamepad();
                    }
					else if (Input.GetKeyDown("joystick 2 button 0"))
                    {
						PressedFirstControllerSelectGamepad();
					}
					else if (Input.GetKeyDown("joystick 3 button 0"))
					{
						PressedFirstControllerSelectGamepad();
					}
					else if (Input.GetKeyDown("joystick 4 button 0"))
					{
						PressedFirstControllerSelectGamepad();
					}
				}
				else if ((Input.GetButtonDown("Menu") && controlMapper.isOpen == false && controlMapper2.isOpen == false && controlMapperJustClosed2 == false) || ((gc.playerControl.rewiredPlayer[0].GetButtonDown("UICancel") || (titleScreen == false && gc.playerControl.rewiredPlayer[1].GetButtonDown("UICancel")) || (titleScreen == false && gc.playerControl.rewiredPlayer[2].GetButtonDown("UICancel")) || (titleScreen == false && gc.playerControl.rewiredPlayer[3].GetButtonDown("UICancel"))) && gc.playerAgent.controllerType == "Gamepad" && controlMapperWindowWasJustOpen == false && controlMapper2WindowWasJustOpen == false && controlMapperJustClosed2 == false) || ((gc.playerControl.rewiredPlayer[1].GetButtonDown("MenuJJ") || gc.playerControl.rewiredPlayer[2].GetButtonDown("MenuJJ") || gc.playerControl.rewiredPlayer[3].GetButtonDown("MenuJJ")) && gc.playerAgent.controllerType == "Keyboard" && settings.activeSelf == false))
				{
					// The close request is accepted from three sources. The first is the Menu
					// button when neither mapper is open or just closed. The second is UICancel
					// from player 1, or from players 2 to 4 off the title screen, while the agent
					// uses a gamepad and no mapper window was just open. The third is MenuJJ from
					// players 2 to 4 while the agent uses a keyboard and settings is hidden.
					// Twitch field edits and the virtual keyboard also suppress it.
					if (stoppedModifyingTwitchField == false && accessingVirtualKeyboard == false)
					{
						// Panels are closed only when time is paused, in multiplayer, or before a
						// game has started. In a running single-player game the press pauses the
						// game instead.
						if (Time.timeScale == 0 || gc.multiplayerMode == true || gc.sessionDataBig.startedGame == false)
						{
							// The chain closes only the first active panel in this order, so a
							// notification over settings closes before settings does. On the title
							// screen with nothing open on non-console builds, it opens the quit
							// prompt and skips the close sound, because PressedQuitGame plays its
							// own.
							bool didSomething = true;

							if (yesNoScreen.activeSelf == true)
							{
								CloseYesNoScreen();
							}
							else if (gc.demoMode == true)
							{
								CloseMainMenu();
							}
							else if (notification.activeSelf == true)
							{
								CloseNotification();
							}
							else if (passwordEntry.activeSelf == true)
							{
								ClosePasswordEntry();
							}
							else if (multBetaNotification.activeSelf == true)
							{
								CloseMultBetaNotification();
							}
							else if (connecting.activeSelf == true)
							{
								CloseConnecting();
							}
							else if (readThis.activeSelf == true)
							{
								CloseReadThis();
							}
							else if (feedbackInfo.activeSelf == true)
							{
								CloseFeedbackInfo();
							}
							else if (screenBlocker.activeSelf == true)
							{
								screenBlocker.SetActive(false);
							}
							else if (controlMapper.isOpen == true)
                            {
								CloseControlSetup2();
                            }
							else if (controlMapper2.isOpen == true)
                            {
								CloseControlSetup3();
                            }
							else if (controlSetup.activeSelf == true && changingKey == false)
							{
								CloseControlSetup();
							}
							else if (settingsGraphics.activeSelf == true)
							{
								CloseSettingsGraphics();
							}
							else if (settingsAudio.activeSelf == true)
							{
								CloseSettingsAudio();
							}
							else if (settingsGameplay.activeSelf == true)
							{
								CloseSettingsGameplay();
							}
							else if (settingsLanguages.activeSelf == true)
							{
								CloseSettingsLanguages();
							}
							else if (settingsTwitch.activeSelf == true)
							{
								CloseSettingsTwitch();
							}
							else if (settings.activeSelf == true)
							{
								CloseSettings();
							}
							else if (multiplayerHost.activeSelf == true)
							{
								CloseMultiplayerHost();
							}
							else if (multiplayerJoin.activeSelf == true)
							{
								CloseMultiplayerJoin();
							}
							else if (multiplayerLAN.activeSelf == true)
							{
								CloseMultiplayerLAN();
							}
							else if (multiplayerSettings.activeSelf == true)
							{
								CloseMultiplayerSettings();
							}
							else if (multiplayerMenu.activeSelf == true)
							{
								CloseMultiplayerMenu();
							}
							else if (dailyRunScreen.activeSelf == true)
                            {
								CloseDailyRunScreen();
                            }
							else if (characterSelect.gameObject.activeSelf == true)
							{
								CloseCharSelect();
							}
							else if (gameStartMenu.activeSelf == true)
							{
								CloseGameStartMenu();
							}
							else if (feedbackForm.gameObject.activeSelf == true)
							{
								// The feedback form is only closed while it is not running.
								if (feedbackForm.isRunning == false)
								{
									CloseFeedbackForm();
								}
							}
							else if (titleScreen == false)
							{
								CloseMainMenu();
							}
							else if (gc.consoleVersion == false)
							{
								PressedQuitGame();
								didSomething = false;
							}

							if (didSomething == true)
                            {
								gc.audioHandler.PlayMust(gc.playerAgent, "CloseMenu");
							}
						}
						else if (gc.multiplayerMode == false && gc.sessionDataBig.startedGame == true)
						{
							gc.SetTimeScaleZero();
						}
					}
				}

				// Hover state is checked each frame, after all closing has been done.
				gc.mainGUI.CheckMouseOver();

				controlMapperJustClosed2 = false;
			}

			justOpenedMenu = false;
			// Reset each frame, so the Twitch field flag only blocks closing on the frame it was
			// set.
			stoppedModifyingTwitchField = false;
			yield return null;
		}
	}

	/// <summary>
	/// Gives one button three roles. On the title screen it opens read-this. In demo mode it sets
	/// player 1 to gamepad and asks to restart the demo. In game it opens settings.
	/// </summary>
	public void PressedReadThis()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		if (titleScreen)
		{
			OpenReadThis();
		}
		else if (gc.demoMode)
		{
			gc.sessionDataBig.player1Controller = "Gamepad";
			PressedRestartDemo();
		}
		else
		{
			OpenSettings();
		}
	}

	public void PressedFeedbackInfo()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenFeedbackInfo();
	}

	public void PressedGameStartMenu()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenGameStartMenu();
	}

	public void PressedQuickStart()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenCharSelect("QuickStart");
	}

	/// <summary>
	/// In the free version this plays the refusal sound and opens nothing.
	/// </summary>
	public void PressedHomeBase()
	{
		if (gc.freeVersion == false)
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
			OpenCharSelect("HomeBase");
		}
		else
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
		}
	}

	public void PressedDailyRunScreen()
	{
		if (gc.freeVersion == false)
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
			OpenDailyRunScreen();
		}
		else
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
		}
	}

	public void PressedMultiplayerMenu()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

        // Multiplayer is open on the beta branch or in the full version. Otherwise the open sound
        // is followed by the refusal sound.
        if (gc.betaBranch || gc.freeVersion == false)
        {
			OpenMultiplayerMenu();
		}
        else
        {
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
		}
	}

	public void PressedMultiplayerHost()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenMultiplayerHost();
	}

	public void PressedMultiplayerJoin()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenMultiplayerJoin();
	}

	public void PressedMultiplayerLAN()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenMultiplayerLAN();
	}

	public void PressedMultiplayerSettings()
    {
    }

	/// <summary>
	/// On the title screen this opens settings, and in demo mode a player-leave prompt. In game it
	/// picks a quit-to-main-menu prompt for the tutorial, for a client (not the server player) or
	/// for the host.
	/// </summary>
	public void PressedSettings()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		if (titleScreen)
		{
			OpenSettings();
		}
		else if (gc.demoMode)
		{
			PressedPlayerLeave();
		}
		else
		{
			if (gc.demoMode)
			{
				yesNoType = "QuitToMainMenuDemo";
			}
			else if (gc.levelType == "Tutorial")
            {
				yesNoType = "QuitToMainMenuTutorial";
			}
			else if (gc.serverPlayer == false)
			{
				yesNoType = "QuitToMainMenuClient";
			}
			else
			{
				yesNoType = "QuitToMainMenu";
			}
			OpenYesNoScreen();
		}
	}

	public void PressedSettingsGraphics()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenSettingsGraphics();
	}

	public void PressedSettingsAudio()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		OpenSettingsAudio();
	}

	public void PressedSettingsGameplay()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenSettingsGameplay();
	}

	public void PressedSettingsLanguages()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenSettingsLanguages();
	}

	public void PressedSettingsTwitch()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenSettingsTwitch();
	}

	public void PressedControlSetup()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenControlSetup();
	}

	public void PressedControlSetup2()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		OpenControlSetup2();
	}

	public void PressedControlSetup3()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		OpenControlSetup3();
	}

	/// <summary>
	/// Keyboard users get ControlSetup2 and every other controller type gets ControlSetup3.
	/// </summary>
	public void PressedControlBindings()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		if (gc.playerAgent.controllerType == "Keyboard")
		{
			OpenControlSetup2();
		}
		else
		{
			OpenControlSetup3();
		}
	}

	/// <summary>
	/// On the title screen with a resumable save this restores that game. Otherwise it only closes
	/// the menu.
	/// </summary>
	public void PressedReturnToGame()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		if (titleScreen == true && canResumeSavedGame == true)
		{
			RestoreGame();
		}
		else
        {
			CloseMainMenu();
        }
	}

	/// <summary>
	/// Sets player 1 to "Gamepad", so the check after it always holds and IncreaseControllerType
	/// runs on every press. genericJustClosed then stays set for one frame.
	/// </summary>
	public void PressedFirstControllerSelectKeyboard()
	{
		gc.sessionDataBig.player1Controller = "Gamepad";
		if (gc.sessionDataBig.player1Controller == "Gamepad")
        {
			IncreaseControllerType();
		}

        genericJustClosed = true;
        StartCoroutine(GenericJustClosed());

        CloseFirstControllerSelect();
	}

	/// <summary>
	/// IncreaseControllerType runs only when player 1 is not yet on "Gamepad". Control setup is
	/// closed before controller choice moves on.
	/// </summary>
	public void PressedFirstControllerSelectGamepad()
    {
		if (gc.sessionDataBig.player1Controller != "Gamepad")
		{
			IncreaseControllerType();
		}

		CloseControlSetup();
		CloseFirstControllerSelect();
	}

	public void PressedFirstLanguageSelectEnglish()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		CloseFirstLanguageSelect();
	}

	public void PressedFirstLanguageSelectTranslationFiles()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");

		//load data
		IncreaseFanTranslationsOn();

		CloseFirstLanguageSelect();
	}

	/// <summary>
	/// The result depends on context. On the title screen it opens the start menu, in demo mode it
	/// resumes, and in home base it closes the menu. In the tutorial it marks the tutorial finished
	/// and saves unlocks before the skip prompt, even if the player then says no. For the ending
	/// cinematic it asks to skip, and otherwise it asks to end the run.
	/// </summary>
	public void PressedRestartGame()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		if (titleScreen)
		{
			PressedGameStartMenu();
		}
		else if (gc.demoMode)
		{
			PressedReturnToGame();
		}
		else if (gc.levelType == "HomeBase")
        {
			CloseMainMenu();
		}
		else if (gc.levelType == "Tutorial")
		{
			if (gc.sessionDataBig.finishedTutorial == false)
            {
				gc.sessionDataBig.finishedTutorial = true;
				gc.unlocks.SaveUnlockData();
			}

			yesNoType = "SkipTutorialPrompt";
			OpenYesNoScreen();
		}
		else if (gc.cinematic == true && gc.cinematics.currentCinematic == "Ending")
        {
			yesNoType = "SkipEndingPrompt";
			OpenYesNoScreen();
		}
		else if (endedGame == false && gc.mainGUI.openedCharacterSelect == false)
        {
			yesNoType = "EndGame";
			OpenYesNoScreen();
		}
	}

	public void PressedRestartDemo()
	{
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		yesNoType = "RestartDemo";

		OpenYesNoScreen();
	}

	public void PressedPlayerLeave()
    {
		gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		yesNoType = "PlayerLeave";
		OpenYesNoScreen();
	}

	/// <summary>
	/// In demo mode the quit button starts a two-player game, with keyboard for player 1 and
	/// gamepad for player 2. Otherwise it picks the quit prompt for the title screen, a client or
	/// the host.
	/// </summary>
	public void PressedQuitGame()
	{
		if (gc.demoMode)
		{
			gc.sessionDataBig.player1Controller = "Keyboard";
			gc.sessionDataBig.player2Controller = "Gamepad";
			PressedStartGame(2);
		}
		else
		{
			gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
			if (titleScreen == true)
			{
				yesNoType = "QuitGameNoSave";
			}
			else if (gc.demoMode == true)
			{
				yesNoType = "QuitGameDemo";
			}
			else if (gc.serverPlayer == false)
			{
				yesNoType = "QuitGameClient";
			}
			else
			{
				yesNoType = "QuitGame";
			}
			OpenYesNoScreen();
		}
	}

	/// <summary>
	/// Copies the daily seed, date and character into the session.
	/// </summary>
	public void PressedStartDailyRun()
	{
		gc.sessionDataBig.dailyRun = true;
		gc.sessionDataBig.dailyRunSeed = dailyRunSeed;
		gc.sessionDataBig.dailyRunDate = dailyRunDate;
		gc.sessionDataBig.newCharacter = dailyRunCharacter;
		gc.sessionDataBig.dailyRunInitialCharacter = dailyRunCharacter;
		// The first mutator is always added to both challenge lists. The second and third are
		// added only when neither null nor empty.
		gc.challenges.Add(dailyRunMutator);
		gc.originalChallenges.Add(dailyRunMutator);
		if (dailyRunMutator2 != string.Empty && dailyRunMutator2 != null)
        {
			gc.challenges.Add(dailyRunMutator2);
			gc.originalChallenges.Add(dailyRunMutator2);
		}
		if (dailyRunMutator3 != string.Empty && dailyRunMutator3 != null)
		{
			gc.challenges.Add(dailyRunMutator3);
			gc.originalChallenges.Add(dailyRunMutator3);
		}
		gc.sessionDataBig.challenges = gc.challenges;
		gc.sessionDataBig.originalChallenges = gc.originalChallenges;

		gc.SetDailyRunText();

		PressedStartGame(1);
	}

	/// <summary>
	/// Leaderboards only play the refusal sound.
	/// </summary>
	public void PressedDailyRunLeaderboards()
    {
		gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
	}

	/// <summary>
	/// Sets the resume flag, then goes through the same checks as a new host match.
	/// </summary>
	public void PressedResumeHostMatch()
    {
		resumingMultGame = true;
		PressedStartHostMatch();
	}

	/// <summary>
	/// A level setting of "ResumeSavedGame" also marks the match as a resume.
	/// </summary>
	public void PressedStartHostMatch()
	{
		if (levelSettingHost == "ResumeSavedGame")
		{
			resumingMultGame = true;
		}

		string myHostName = GameObject.Find("HostNameField").GetComponent<InputField>().text;
		string myHostPlayerName = GameObject.Find("HostPlayerNameField").GetComponent<InputField>().text;
        string myHostPassword = GameObject.Find("HostPasswordField").GetComponent<InputField>().text;

		// Guards the password against null so the later checks and hashing get a string.
		if (myHostPassword == null)
        {
			myHostPassword = string.Empty;
        }

		// Off Steam and console, the player name is checked here. It must be 1 to 20 characters,
		// and neither name may contain ^, | or :. ^ separates fields in the packed name built in
		// the coroutine.
		if (gc.sessionDataBig.usingSteam == false && gc.consoleVersion == false)
        {
			if (myHostPlayerName.Length > 20)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
				notificationType = "PlayerNameTooLong";
				OpenNotification();

				resumingMultGame = false;
				return;
			}
			else if (myHostPlayerName.Length == 0)
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
				notificationType = "PlayerNameBlank";
				OpenNotification();

				resumingMultGame = false;
				return;
			}
			else if (myHostName.Contains("^") || myHostPlayerName.Contains("^") || myHostName.Contains("|") || myHostPlayerName.Contains("|") || (myHostName.Contains(":")) || (myHostPlayerName.Contains(":")))
			{
				gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
				notificationType = "NamesCantContainChar";
				OpenNotification();

				resumingMultGame = false;
				return;
			}
			else if (myHostPlayerName.ToLower().Contains("devhandle") || myHostPlayerName.ToLower().Contains("devsurname"))
			{
				if (devCheat == false)
				{
					gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
					notificationType = "NiceTry";
					OpenNotification();

					resumingMultGame = false;
					return;
				}
			}
		}

		// The game name is checked on every platform and must be 1 to 20 characters. Each failure
		// plays the refusal sound, shows its notice, clears resumingMultGame and stops here.
		if (myHostName.Length > 20)
        {
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
			notificationType = "GameNameTooLong";
			OpenNotification();

			resumingMultGame = false;
			return;
		}
		else if (myHostName.Length == 0)
        {
			gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
			notificationType = "GameNameBlank";
			OpenNotification();

			resumingMultGame = false;
			return;
		}

		StartCoroutine(PressedStartHostMatch2(myHostPlayerName, myHostName, myHostPassword));
	}

	/// <summary>
	/// When resuming, this loads the save with raycasts blocked. Only console builds wait frame by
	/// frame for loadedGame, and other builds go on at once. It then clears the flag and moves to
	/// the next level as type "Normal".
	/// </summary>
	IEnumerator PressedStartHostMatch2(string myHostPlayerName, string myHostName, string myHostPassword)
	{
		if (resumingMultGame == true)
        {
			gc.sessionDataBig.restoringGame = true;
			gc.saveGame.Load(false, true);
			blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = true;
			gc.sessionDataBig.generatingFloorText = string.Empty;

			//waiting until load is loaded
			if (gc.consoleVersion == true)
            {
				while (gc.saveGame.loadedGame == false)
				{
					yield return null;
				}
            }

			gc.saveGame.loadedGame = false;

			blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = false;

			gc.sessionDataBig.nextLevelType = "Normal";

			gc.sessionData.gotData = true;

			gc.loadLevel.IncreaseLevel();
		}


		// On console or Steam the typed player name is replaced by the platform's own user or
		// persona name.
		if (gc.consoleVersion == true)
        {
			myHostPlayerName = gc.consoleFunctions.GetUserName();
		}
		else if (gc.sessionDataBig.usingSteam == true)
        {
			myHostPlayerName = SteamFriends.GetPersonaName();
        }

		gc.sessionDataBig.multPlayerName = myHostPlayerName;
		gc.sessionDataBig.multGameType = "Internet";

		// Password protection is on only when the password is not empty.
		if (myHostPassword != string.Empty && myHostPassword != null)
		{
			gc.sessionDataBig.passwordProtection = true;
		}
		else
        {
			gc.sessionDataBig.passwordProtection = false;
        }

		// On the plain path the game name becomes a packed string. For example, game "Fun", player
		// "Ann", version v and hash h give "Fun^Ann^v^h^".
		if (gc.sessionDataBig.usingSteam == false && gc.consoleVersion == false)
        {
		    myHostName = myHostName + "^" + myHostPlayerName + "^" + gc.version + "^" + NetworkManagerExtra.PasswordHash(myHostPassword) + "^";
        }

		gc.sessionDataBig.multInternetLevelSetting = levelSettingHost;


		// Any name containing "Game " with the trailing space stores an empty title. Otherwise the
		// name is stored, packed on the plain path.
		if (myHostName.Contains("Game "))
        {
			gc.sessionDataBig.multGameTitle = string.Empty;
		}
		else
        {
			gc.sessionDataBig.multGameTitle = myHostName;
        }

		gc.sessionDataBig.multPassword = myHostPassword;
		gc.sessionDataBig.multPlayerLimit = playerLimitSetting;

		// Settings are saved before connecting, so the name, password and player limit persist
		// even if connecting fails.
		gc.saveLoad.SaveSettings();

		// The match is marked as hosted and multiplayer mode is set before the connecting screen
		// opens.
		currentConnectingType = "Host";

		startingGame = true;
		gc.multiplayerMode = true;

		if (gc.networkManagerExtra.usingNATTraversal == true)
        {
			OpenConnecting();
		}
		else
		{
			OpenConnecting();
		}

		// The match is created through the console, Steam or plain network path. Only the plain
		// path gets no separate player name.
		if (gc.consoleVersion == true)
        {
			gc.networkManagerExtra.CreateMatchConsole(myHostName, myHostPlayerName, playerLimitSetting, myHostPassword);
		}
        else if (gc.sessionDataBig.usingSteam == true)
        {
			gc.networkManagerExtra.CreateMatchSteam(myHostName, myHostPlayerName, playerLimitSetting, myHostPassword);
		}
		else
        {
			gc.networkManagerExtra.CreateMatch(myHostName, playerLimitSetting, myHostPassword);
		}
	}


}
