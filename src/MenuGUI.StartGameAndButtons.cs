/*
 * Handles the menu's button presses: starting a new game for one to four players, restoring a
 * saved run, quitting, switching users, and answering the shared yes/no and OK dialogs. The start
 * and restore paths write the player's choices into gc.sessionDataBig, black out the screen
 * through its CanvasGroup, and destroy the per-run sessionData object. They then either load the
 * main scene or run the pro-tip level-end coroutine. Dialogs depend on call order: a caller sets
 * yesNoType before OpenYesNoScreen, and PressedYesButton and PressedNoButton read it back to pick
 * an action. GamepadNavigation is polled repeatedly; it tracks the control mapper's open and close
 * transitions between calls, scrolls lists with the mouse wheel, and turns each gamepad's stick
 * direction and submit buttons into menu moves.
 */
using Rewired;
using Rewired.UI.ControlMapper;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Returns early through the CantDoSplitScreen prompt when split screen is wanted but the
	/// screen shape does not fit. Otherwise it sets coopMode and fourPlayerMode from the player
	/// count and takes one of three start paths: demo, the debug solo-keyboard shortcut, or the
	/// normal path that loads "MainGame".
	/// </summary>
	public void PressedStartGame(int numPlayers)
	{
		// The menu sound is skipped on first startup and until the tutorial is finished.
		if (!this.firstStartup && this.gc.sessionDataBig.finishedTutorial)
		{
			this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		}
		// The aspect window accepts only ratios from 1.7 to 1.8. For example, 16:9 gives 1.777 and
		// passes, while 4:3 gives 1.333 and 21:9 gives about 2.33, and both fail.
		// okWithNoSplitScreen stays false until the player accepts the prompt.
		if (numPlayers == 2 && (this.gc.cameraScript.GetComponent<Camera>().aspect < 1.7f || this.gc.cameraScript.GetComponent<Camera>().aspect > 1.8f) && (this.gc.sessionDataBig.splitScreenMode == "FullAndSplit" || this.gc.sessionDataBig.splitScreenMode == "Split") && !this.okWithNoSplitScreen)
		{
			// The count is stored so that the Yes answer to this prompt can call PressedStartGame
			// again with the same number of players.
			this.splitScreenPromptNumPlayers = numPlayers;
			this.yesNoType = "CantDoSplitScreen";
			this.OpenYesNoScreen();
		}
		else if (numPlayers >= 3 && (this.gc.cameraScript.GetComponent<Camera>().aspect < 1.7f || this.gc.cameraScript.GetComponent<Camera>().aspect > 1.8f) && this.gc.sessionDataBig.splitScreenModeFourPlayer == "Split" && !this.okWithNoSplitScreen)
		{
			this.splitScreenPromptNumPlayers = numPlayers;
			this.yesNoType = "CantDoSplitScreen";
			this.OpenYesNoScreen();
		}
		else
		{
			// 1 player is solo, 2 is coop, and 3 or more use fourPlayerMode. A count below 1
			// leaves both flags as they were before the call.
			if (numPlayers == 1)
			{
				this.coopMode = false;
				this.fourPlayerMode = false;
			}
			else if (numPlayers == 2)
			{
				this.coopMode = true;
				this.fourPlayerMode = false;
			}
			else if (numPlayers > 2)
			{
				this.coopMode = false;
				this.fourPlayerMode = true;
			}
			// The demo path takes coop and four-player flags from the menu only when a game was
			// already started; otherwise it resets them and sets player 1 to keyboard.
			if (this.gc.demoMode)
			{
				if (this.gc.sessionDataBig.startedGame)
				{
					this.gc.sessionDataBig.coopMode = this.coopMode;
					this.gc.sessionDataBig.fourPlayerMode = this.fourPlayerMode;
				}
				else
				{
					this.gc.sessionDataBig.coopMode = false;
					this.gc.sessionDataBig.fourPlayerMode = false;
					this.gc.sessionDataBig.threePlayer = false;
					this.gc.sessionDataBig.player1Controller = "Keyboard";
				}
				// Whichever branch ran above, these lines then set fourPlayerMode to true and
				// player 1 to gamepad for every demo start.
				this.gc.sessionDataBig.fourPlayerMode = true;
				this.gc.sessionDataBig.player1Controller = "Gamepad";
				this.gc.sessionDataBig.startedGame = true;
				this.gc.sessionDataBig.nextLevelType = "HomeBase";
				// A full-alpha black screen that blocks raycasts hides the scene change and
				// swallows clicks while it happens.
				base.transform.Find("BlackScreen").GetComponent<CanvasGroup>().alpha = 1f;
				base.transform.Find("BlackScreen").GetComponent<CanvasGroup>().blocksRaycasts = true;
				if (this.gc.sessionData != null)
				{
					UnityEngine.Object.Destroy(this.gc.sessionData.gameObject);
				}
				this.gc.sessionDataBig.curLevel = 0;
				Debug.Log("CURLEVEL_4: " + this.gc.sessionDataBig.curLevel);
				this.gc.sessionDataBig.curLevelEndless = 0;
				// passedAttract is set here, so only the first demo start routes to the "Attract"
				// level with both players on gamepad.
				if (!this.gc.sessionDataBig.passedAttract)
				{
					this.gc.sessionDataBig.player1Controller = "Gamepad";
					this.gc.sessionDataBig.player2Controller = "Gamepad";
					this.gc.sessionDataBig.nextLevelType = "Attract";
					this.gc.sessionDataBig.passedAttract = true;
				}
				this.gc.mainGUI.proTip = this.gc.mainGUI.transform.Find("ProTip").GetComponent<ProTip>();
				// When the current level is already the attract level, it is restarted. Otherwise
				// the pro-tip level-end coroutine on mainGUI runs the transition.
				if (this.gc.levelType == "Attract")
				{
					this.gc.loadLevel.RestartGame(1);
				}
				else
				{
					this.gc.StartCoroutine(this.gc.mainGUI.proTip.SetProTipLevelEnd());
				}
			}
			else if (this.gc.debugMode && !this.gc.sessionDataBig.startedGame && !this.coopMode && !this.fourPlayerMode && this.player1Controller == "Keyboard")
			{
				// This debug shortcut applies only to a fresh solo keyboard session. It flags the
				// menu press for player 0 and transforms the existing player agent into
				// newCharacter in place, then closes the menus without loading a scene.
				this.gc.playerControl.pressedMenu[0] = true;
				this.gc.sessionDataBig.startedGame = true;
				this.gc.sessionDataBig.player1Controller = this.player1Controller;
				this.gc.sessionDataBig.player2Controller = this.player2Controller;
				this.gc.spawnerMain.TransformAgent(this.gc.playerAgent, this.newCharacter);
				this.CloseCharSelect();
				this.CloseMainMenu();
			}
			else
			{
				// Normal start path: mode flags are copied into sessionDataBig before the scene
				// load reads them.
				this.gc.sessionDataBig.startedGame = true;
				this.gc.sessionDataBig.coopMode = this.coopMode;
				this.gc.sessionDataBig.fourPlayerMode = this.fourPlayerMode;
				// Three players run in fourPlayerMode, with threePlayer marking that only three
				// slots are used.
				if (numPlayers == 3)
				{
					this.gc.sessionDataBig.threePlayer = true;
				}
				// A daily run skips the home base and begins at level 1 of normal floors, for both
				// the regular and the endless level counters.
				if (this.gc.sessionDataBig.dailyRun)
				{
					this.gc.sessionDataBig.nextLevelType = "Normal";
					this.gc.sessionDataBig.curLevel = 1;
					Debug.Log("CURLEVEL_18: " + this.gc.sessionDataBig.curLevel);
					this.gc.sessionDataBig.curLevelEndless = 1;
				}
				else
				{
					this.gc.sessionDataBig.nextLevelType = "HomeBase";
					// A "Tutorial" or "HomeBase" character select clears mustSelectCharacter, and
					// "Tutorial" also changes the destination. Any other charSelectType makes the
					// player pick a character on arrival.
					if (this.charSelectType == "Tutorial")
					{
						this.gc.sessionDataBig.mustSelectCharacter = false;
						this.gc.sessionDataBig.nextLevelType = "Tutorial";
					}
					else if (this.charSelectType == "HomeBase")
					{
						this.gc.sessionDataBig.mustSelectCharacter = false;
					}
					else
					{
						this.gc.sessionDataBig.mustSelectCharacter = true;
					}
					// The four character slots are reset to fixed defaults for the new run.
					this.gc.sessionDataBig.newCharacter = "Hobo";
					this.gc.sessionDataBig.newCharacter2 = "Soldier";
					this.gc.sessionDataBig.newCharacter3 = "Gangbanger";
					this.gc.sessionDataBig.newCharacter4 = "Thief";
				}
				this.gc.sessionDataBig.player2Controller = "Gamepad";
				this.blackScreen.GetComponent<CanvasGroup>().alpha = 1f;
				this.blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = true;
				if (this.gc.sessionData != null)
				{
					UnityEngine.Object.Destroy(this.gc.sessionData.gameObject);
				}
				this.gc.sessionDataBig.generatingFloorText = string.Empty;
				this.gc.sessionDataBig.ResetCharacterLooks();
				this.gc.saveGame.Invalidate(false);
				// If a network manager exists, it is destroyed and its static reference cleared.
				// In that case a daily run goes through the pro-tip coroutine instead of loading
				// "MainGame" directly.
				if (NetworkManagerExtra.networkManagerExtra != null)
				{
					UnityEngine.Object.Destroy(NetworkManagerExtra.networkManagerExtra.gameObject);
					NetworkManagerExtra.networkManagerExtra = null;
					if (this.gc.sessionDataBig.dailyRun)
					{
						this.gc.StartCoroutine(this.gc.mainGUI.transform.Find("ProTip").GetComponent<ProTip>().SetProTipLevelEnd());
					}
					else
					{
						this.gc.loadLevel.LoadScene("MainGame");
					}
				}
				else
				{
					this.gc.loadLevel.LoadScene("MainGame");
				}
			}
		}
	}

	/// <summary>
	/// Marks the session as restoring and asks saveGame to load, blacks out the screen, then hands
	/// off to RestoreGame2 to finish once the data is ready.
	/// </summary>
	public void RestoreGame()
	{
		this.gc.sessionDataBig.restoringGame = true;
		this.gc.saveGame.Load(false, false);
		this.blackScreen.GetComponent<CanvasGroup>().alpha = 1f;
		this.blackScreen.GetComponent<CanvasGroup>().blocksRaycasts = true;
		this.gc.sessionDataBig.generatingFloorText = string.Empty;
		this.StartCoroutine(this.RestoreGame2());
	}

	/// <summary>
	/// On console builds this waits one frame at a time until saveGame.loadedGame is true; on other
	/// builds it continues in the same frame. It then treats the run as a normal level continuing
	/// from the loaded data.
	/// </summary>
	private IEnumerator RestoreGame2()
	{
		if (this.gc.consoleVersion)
		{
			while (!this.gc.saveGame.loadedGame)
			{
				yield return null;
			}
		}
		// loadedGame is cleared so that a later restore on console waits again for its own load.
		this.gc.saveGame.loadedGame = false;
		this.gc.sessionDataBig.nextLevelType = "Normal";
		this.gc.sessionData.gotData = true;
		// IncreaseLevel is called after sessionData.gotData is set, so the level advance sees the
		// restored data.
		this.gc.loadLevel.IncreaseLevel();
		this.gc.sessionDataBig.startedGame = true;
		if (NetworkManagerExtra.networkManagerExtra != null)
		{
			UnityEngine.Object.Destroy(NetworkManagerExtra.networkManagerExtra.gameObject);
			NetworkManagerExtra.networkManagerExtra = null;
		}
		this.gc.StartCoroutine(this.gc.mainGUI.transform.Find("ProTip").GetComponent<ProTip>().SetProTipLevelEnd());
		yield break;
	}

	/// <summary>
	/// Only a networked non-server client quitting through "QuitGame" or "QuitGameClient" stores
	/// its player data and saves. It then yields one frame before quitting; every other case quits
	/// at once.
	/// </summary>
	private IEnumerator QuitGame()
	{
		if (this.gc.multiplayerMode && !this.gc.serverPlayer && (this.yesNoType == "QuitGame" || this.yesNoType == "QuitGameClient"))
		{
			this.gc.sessionData.Store(this.gc.playerAgent.playerColor, null, false);
			this.gc.saveGame.Save();
			yield return null;
		}
		Application.Quit();
		yield break;
	}

	/// <summary>
	/// The current user name is recorded in previousUserName before consoleFunctions switches the
	/// user.
	/// </summary>
	public void ChangeUser()
	{
		this.previousUserName = this.gc.consoleFunctions.GetUserName();
		this.gc.consoleFunctions.ChangeUser();
	}

	/// <summary>
	/// Shows the "UserNotFound" dialog over the main menu, opening the menu first if needed. A Yes
	/// answer goes to NoUserSelected and ends the mid-game change; a No answer starts another user
	/// change.
	/// </summary>
	public void ChangeUserMidGame(string previousName)
	{
		this.changingUserMidGame = true;
		this.previousUserName = previousName;
		if (!this.onMenu)
		{
			this.OpenMainMenu();
			// The mainGUI closing coroutine is skipped in multiplayer when
			// justOpenedClosedMenuMult is set.
			if (!this.gc.multiplayerMode || !this.gc.mainGUI.justOpenedClosedMenuMult)
			{
				this.gc.StartCoroutine(this.gc.mainGUI.ClosingMenu());
			}
		}
		this.firstUserSelect.gameObject.SetActive(true);
		this.yesNoType = "UserNotFound";
		this.OpenYesNoScreen();
	}

	/// <summary>
	/// This handler and the Pressed handlers after it are button callbacks. Each plays the shared
	/// "OpenMenu" sound and then calls the matching close, reset or delete method.
	/// </summary>
	public void PressedDeleteSaveData()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.DeleteSaveData();
	}

	public void PressedCloseReadThis()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseReadThis();
	}

	public void PressedCloseFeedbackInfo()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseFeedbackInfo();
	}

	public void PressedCloseDailyRunScreen()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseDailyRunScreen();
	}

	public void PressedCloseGameStartMenu()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseGameStartMenu();
	}

	public void PressedCloseMultiplayerMenu()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultiplayerMenu();
	}

	public void PressedCloseMultiplayerHost()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultiplayerHost();
	}

	public void PressedCloseMultiplayerJoin()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultiplayerJoin();
	}

	public void PressedCloseMultiplayerLAN()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultiplayerLAN();
	}

	public void PressedCloseMultiplayerSettings()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultiplayerSettings();
	}

	public void PressedCloseSettings()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettings();
	}

	public void PressedCloseSettingsGraphics()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettingsGraphics();
	}

	public void PressedCloseSettingsAudio()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettingsAudio();
	}

	public void PressedCloseSettingsGameplay()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettingsGameplay();
	}

	public void PressedCloseSettingsLanguages()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettingsLanguages();
	}

	public void PressedCloseSettingsTwitch()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseSettingsTwitch();
	}

	public void PressedCloseControlSetup()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseControlSetup();
	}

	public void PressedResetDefaultsGraphics()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.ResetDefaultsGraphics();
	}

	public void PressedResetDefaultsAudio()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.ResetDefaultsAudio();
	}

	public void PressedResetDefaultsGameplay()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.ResetDefaultsGameplay();
	}

	public void PressedResetDefaultsTwitch()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.ResetDefaultsTwitch();
	}

	public void PressedResetDefaultsControlSetup()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.ResetDefaultsControlSetup();
	}

	/// <summary>
	/// One button has three roles. In demo mode it starts a one-player game with player 1 on
	/// keyboard and player 2 on gamepad. On the title screen with xboxVersion set it changes the
	/// user. Otherwise it opens the feedback form.
	/// </summary>
	public void PressedFeedbackButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		if (this.gc.demoMode)
		{
			this.gc.sessionDataBig.player1Controller = "Keyboard";
			this.gc.sessionDataBig.player2Controller = "Gamepad";
			this.PressedStartGame(1);
		}
		else if (this.titleScreen && this.gc.xboxVersion)
		{
			this.ChangeUser();
		}
		else
		{
			this.OpenFeedbackForm();
		}
	}

	public void PressedCloseFeedbackButton()
	{
		this.CloseFeedbackForm();
	}

	public void PressedSendFeedbackButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.feedbackForm.SubmitFeedback();
	}

	public void PressedSignUp()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.mailingList.SignUp();
	}

	/// <summary>
	/// Both input fields are looked up by object name on every press. The sign-in panel closes only
	/// when both hold text; otherwise nothing happens apart from the sound.
	/// </summary>
	public void PressedTwitchAccept()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		string text = GameObject.Find("TwitchNameField").GetComponent<InputField>().text;
		string text2 = GameObject.Find("TwitchChannelField").GetComponent<InputField>().text;
		if (text != string.Empty && text2 != string.Empty)
		{
			this.CloseTwitchSignIn();
		}
	}

	/// <summary>
	/// While character creation is open, its prompts take priority over yesNoType. The first active
	/// prompt in the order delete, save, clear, cancel gets the Yes action.
	/// </summary>
	public void PressedYesButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		if (this.gc.mainGUI.openedCharacterCreation)
		{
			if (this.gc.mainGUI.characterCreationScript.deletePrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.DoDelete();
			}
			else if (this.gc.mainGUI.characterCreationScript.savePrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.DoSave();
			}
			else if (this.gc.mainGUI.characterCreationScript.clearCharacterPrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.DoClearCharacter();
			}
			else if (this.gc.mainGUI.characterCreationScript.cancelPrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.CloseFromCancelPrompt();
			}
		}
		else if (this.yesNoType == "EndGame")
		{
			this.CloseYesNoScreen();
			if (this.gc.playerAgent.dead)
			{
				this.notificationType = "CantEndGame";
				this.OpenNotification();
			}
			else
			{
				this.CloseMainMenu();
				this.endedGame = true;
				this.gc.playerAgent.Suicide();
			}
		}
		else if (this.yesNoType == "QuitGame" || this.yesNoType == "QuitGameDemo" || this.yesNoType == "QuitGameNoSave" || this.yesNoType == "QuitGameClient")
		{
			base.StartCoroutine(this.QuitGame());
		}
		else if (this.yesNoType == "RestartDemo")
		{
			this.gc.loadLevel.RestartGame(201);
			this.CloseYesNoScreen();
			this.CloseMainMenu();
		}
		else if (this.yesNoType == "ResolutionRevert")
		{
			base.StopCoroutine(this.resolutionRevertCountdownCoroutine);
			this.yesNoScreen.transform.Find("CountdownText").GetComponent<Text>().text = string.Empty;
			this.dontRevertResolution = true;
			this.CloseYesNoScreen();
			base.StartCoroutine(this.CloseFirstGraphicsSelect2());
		}
		else if (this.yesNoType == "PlayerLeave")
		{
			// The first of the four gamepads, checked in order 0 to 3, that pressed submit this
			// frame decides whose arcade GUI times out. If none did, for example after a mouse
			// click, no player times out, but the dialog and menu still close.
			if (this.gc.playerControl.rewiredPlayer[0].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[0].GetButtonDown("MenuJJ"))
			{
				this.gc.playerAgent.mainGUI.arcadeGUIScript.TimedOut();
			}
			else if (this.gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[1].GetButtonDown("MenuJJ"))
			{
				this.gc.playerAgent2.mainGUI.arcadeGUIScript.TimedOut();
			}
			else if (this.gc.playerControl.rewiredPlayer[2].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[2].GetButtonDown("MenuJJ"))
			{
				this.gc.playerAgent3.mainGUI.arcadeGUIScript.TimedOut();
			}
			else if (this.gc.playerControl.rewiredPlayer[3].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[3].GetButtonDown("MenuJJ"))
			{
				this.gc.playerAgent4.mainGUI.arcadeGUIScript.TimedOut();
			}
			this.CloseYesNoScreen();
			this.CloseMainMenu();
		}
		else if (this.yesNoType == "QuitToMainMenu" || this.yesNoType == "QuitToMainMenuDemo" || this.yesNoType == "QuitToMainMenuTutorial" || this.yesNoType == "QuitToMainMenuClient")
		{
			this.gc.loadLevel.QuitToMainMenu();
		}
		else if (this.yesNoType == "SkipTutorialPrompt")
		{
			this.CloseMainMenu();
			// The cursor is shown for keyboard players before the restart.
			if (this.gc.playerAgent.controllerType == "Keyboard")
			{
				this.gc.SetCursorVisible(true);
			}
			this.gc.loadLevel.RestartGame(0);
		}
		else if (this.yesNoType == "SkipEndingPrompt")
		{
			this.CloseYesNoScreen();
			this.CloseMainMenu();
			if (this.gc.playerAgent.controllerType == "Keyboard")
			{
				this.gc.SetCursorVisible(true);
			}
			this.gc.loadLevel.RestartGame(0);
		}
		else if (this.yesNoType == "ControllerTypeWarning")
		{
			this.IncreaseControllerType();
			this.CloseYesNoScreen();
		}
		else if (this.yesNoType == "ResetControlsWarning")
		{
			this.ResetControls();
			this.CloseYesNoScreen();
		}
		else if (this.yesNoType == "ChangeControlsWarning")
		{
			// The message names the controller type being switched to, so it is read from the
			// current type before IncreaseControllerType changes it. The tech settings are saved
			// before the restart so that the new type persists.
			if (this.gc.playerAgent.controllerType == "Keyboard")
			{
				this.gc.loadLevel.switchLevelMessage = "SwitchedToGamepad";
			}
			else
			{
				this.gc.loadLevel.switchLevelMessage = "SwitchedToKeyboard";
			}
			this.justChangedControllerType = true;
			this.IncreaseControllerType();
			this.gc.saveLoad.SaveTechSettings();
			this.CloseYesNoScreen();
			this.CloseMainMenu();
			this.gc.loadLevel.RestartGame(0);
		}
		else if (this.yesNoType == "CantDoSplitScreen")
		{
			// Accepting forces both split-screen settings to "Full" and sets okWithNoSplitScreen.
			// Calling PressedStartGame again then passes its prompt checks and starts with the
			// stored player count.
			this.okWithNoSplitScreen = true;
			this.gc.sessionDataBig.splitScreenMode = "Full";
			this.gc.sessionDataBig.splitScreenModeFourPlayer = "Full";
			this.PressedStartGame(this.splitScreenPromptNumPlayers);
		}
		else if (this.yesNoType == "DeleteSaveDataWarning")
		{
			// Deleting save data takes two confirmations: the first Yes only reopens the dialog as
			// "DeleteSaveDataWarning2", and the second Yes deletes the unlock data.
			this.CloseYesNoScreen();
			this.yesNoType = "DeleteSaveDataWarning2";
			this.OpenYesNoScreen();
		}
		else if (this.yesNoType == "DeleteSaveDataWarning2")
		{
			this.gc.unlocks.DeleteUnlockData();
		}
		else if (this.yesNoType == "SaveSlotWarning")
		{
			// Switching save slots writes the new slot, saves tech settings outside debug mode and
			// resets the unlock statics. It then clears the static SessionDataBig reference,
			// destroys both session objects and returns to the main menu.
			this.gc.sessionDataBig.saveSlot = this.saveSlotSetting;
			if (!this.gc.debugMode)
			{
				this.gc.saveLoad.SaveTechSettings();
			}
			this.gc.unlocks.ResetStaticVars();
			this.gc.sessionDataBig.loaded = false;
			SessionDataBig.sessionDataBig = null;
			UnityEngine.Object.Destroy(this.gc.sessionDataBig.gameObject);
			UnityEngine.Object.Destroy(this.gc.sessionData.gameObject);
			this.gc.loadLevel.QuitToMainMenu(string.Empty);
		}
		else if (this.yesNoType == "UserNotFound")
		{
			this.CloseYesNoScreen();
			this.NoUserSelected();
			this.changingUserMidGame = false;
		}
	}

	/// <summary>
	/// Mirrors PressedYesButton for character creation prompts by closing whichever prompt is
	/// active. "UserNotFound" starts another user change and leaves the dialog open; every other
	/// type just closes the dialog.
	/// </summary>
	public void PressedNoButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		if (this.gc.mainGUI.openedCharacterCreation)
		{
			if (this.gc.mainGUI.characterCreationScript.deletePrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.CloseDeletePrompt();
			}
			else if (this.gc.mainGUI.characterCreationScript.savePrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.CloseSavePrompt();
			}
			else if (this.gc.mainGUI.characterCreationScript.clearCharacterPrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.CloseClearCharacterPrompt();
			}
			else if (this.gc.mainGUI.characterCreationScript.cancelPrompt.gameObject.activeSelf)
			{
				this.gc.mainGUI.characterCreationScript.CloseCancelPrompt();
			}
		}
		else if (this.yesNoType == "UserNotFound")
		{
			this.ChangeUser();
		}
		else
		{
			this.CloseYesNoScreen();
		}
	}

	/// <summary>
	/// The notification closed is character creation's own while that screen is open, and the
	/// menu's otherwise.
	/// </summary>
	public void PressedOKButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		if (this.gc.mainGUI.openedCharacterCreation)
		{
			this.gc.mainGUI.characterCreationScript.CloseNotification();
		}
		else
		{
			this.CloseNotification();
		}
	}

	public void PressedNoThanksButton()
	{
		this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
		this.CloseMultBetaNotification();
	}

	/// <summary>
	/// This and the following link buttons open a fixed address in the platform's browser through
	/// Application.OpenURL, with no sound.
	/// </summary>
	public void PressedWebsiteButton()
	{
		Application.OpenURL("http://www.game-site.example");
	}

	public void PressedDownloadButton()
	{
		Application.OpenURL("http://www.game-site.example/downloads.html");
	}

	public void PressedMailChimpButton()
	{
		Application.OpenURL("http://eepurl.com/EXAMPLE_LIST_ID");
	}

	public void PressedFacebookButton()
	{
		Application.OpenURL("http://facebook.com/examplegamepage");
	}

	public void PressedTwitterButton()
	{
		Application.OpenURL("http://twitter.com/exampledeveloper");
	}

	public void PressedDevlogButton()
	{
		Application.OpenURL("http://steamcommunity.com/games/YOUR_STEAM_APP_ID/announcements/");
	}

	public void PressedWikiButton()
	{
		Application.OpenURL("http://streetsofrogue.gamepedia.com/Streets_of_Rogue_Wiki");
	}

	public void PressedDiscordButton()
	{
		Application.OpenURL("http://discord.me/examplegamepage");
	}

	public void PressedTroubleshootingButton()
	{
		Application.OpenURL("https://blog.game-site.example/troubleshooting");
	}

	public void PressedSteamButton()
	{
		Application.OpenURL("http://store.steampowered.com/app/YOUR_STEAM_APP_ID/");
	}

	public void PressedForumsButton()
	{
		Application.OpenURL("http://steamcommunity.com/app/YOUR_STEAM_APP_ID/discussions/");
	}

	public void PressedGetSoundtrackButton()
	{
		Application.OpenURL("http://soundtrack.music-site.example/");
	}

	public void PressedGetBetaButton()
	{
		Application.OpenURL("http://www.game-site.example/downloadsbeta.html");
	}

	public void PressedTempNotificationButton()
	{
		Application.OpenURL("https://steamcommunity.com/app/YOUR_STEAM_APP_ID/discussions/0/1696046342852778210/");
	}

	/// <summary>
	/// Nothing is handled while the feedback form or the virtual keyboard is active.
	/// </summary>
	public void GamepadNavigation()
	{
		if (this.feedbackFormGo.activeSelf)
		{
			return;
		}
		if (this.accessingVirtualKeyboard)
		{
			return;
		}
		// While either control mapper is open, the method records that it was open and whether
		// each mapper canvas currently has a "Window" child.
		if (this.controlMapper.isOpen || this.controlMapper2.isOpen)
		{
			this.controlMapperWasJustOpen = true;
			if (this.controlMapperCanvas.Find("Window") != null)
			{
				this.controlMapperWindowWasJustOpen = true;
			}
			else
			{
				this.controlMapperWindowWasJustOpen = false;
			}
			if (this.controlMapper2Canvas.Find("Window") != null)
			{
				this.controlMapper2WindowWasJustOpen = true;
			}
			else
			{
				this.controlMapper2WindowWasJustOpen = false;
			}
		}
		else
		{
			// On the first call after the mappers close, it plays the close sound and hides
			// ControlSetup2 unless the first graphics select is showing. controlMapperJustClosed
			// then blocks the selection block below for this one call and is cleared at the end.
			if (this.controlMapperWasJustOpen)
			{
				this.controlMapperJustClosed = true;
				this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CloseMenu");
				if (!this.firstGraphicsSelect.activeSelf)
				{
					this.controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(false);
				}
			}
			this.controlMapperWasJustOpen = false;
		}
		if (Input.GetKey("m") && Input.GetKey("l") && Input.GetKey("i"))
		{
			this.devCheat = true;
		}
		else
		{
			this.devCheat = false;
		}
		// One wheel notch moves the scrollbar by one row. The multiplayer join list shows 5 rows,
		// so the step is 1/(matches-5); for 10 matches that is 0.2. Other lists show 8 rows, so
		// the step is 1/(curNumChoices-8); for 12 choices that is 0.25.
		if (this.curScrollBar != null)
		{
			if (Input.GetAxis("Mouse ScrollWheel") < 0f)
			{
				if (this.multiplayerJoin.activeSelf)
				{
					this.curScrollBar.value -= 30f / (((float)this.matchesGo.Count - 5f) * 30f);
				}
				else
				{
					this.curScrollBar.value -= 40f / ((this.curNumChoices - 8f) * 40f);
				}
			}
			else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
			{
				if (this.multiplayerJoin.activeSelf)
				{
					this.curScrollBar.value += 30f / (((float)this.matchesGo.Count - 5f) * 30f);
				}
				else
				{
					this.curScrollBar.value += 40f / ((this.curNumChoices - 8f) * 40f);
				}
			}
		}
		// Gamepad handling also runs when player 1 is on keyboard but the character-creation agent
		// uses a gamepad.
		bool flag = false;
		if (this.gc.mainGUI.openedCharacterCreation && this.gc.mainGUI.characterCreationScript.agent != null && this.gc.mainGUI.characterCreationScript.agent.controllerType == "Gamepad")
		{
			flag = true;
		}
		if (this.gc.playerAgent.controllerType == "Gamepad" || flag)
		{
			// Menu moves are ignored while a screen blocker, an open mapper, a just-closed mapper
			// or generic screen, or the black screen is blocking input.
			if (!this.screenBlocker.activeSelf && !this.controlMapper.isOpen && !this.controlMapper2.isOpen && !this.controlMapperJustClosed && !this.genericJustClosed && !this.blackScreenCanvasGroup.blocksRaycasts)
			{
				// num 0 lets every pad drive the menu. In character creation num is the agent's
				// isPlayer value, 1 to 4, and only pad num-1 may move the selection or submit.
				int num = 0;
				if (this.gc.mainGUI.openedCharacterCreation)
				{
					num = this.gc.mainGUI.characterCreationScript.agent.isPlayer;
				}
				if (num == 0 || num == 1)
				{
					string text = this.gc.playerControl.analogNEWSDir[0];
					if (text == "N")
					{
						this.SelectUp();
					}
					else if (text == "S")
					{
						this.SelectDown();
					}
					else if (text == "E")
					{
						this.SelectRight();
					}
					else if (text == "W")
					{
						this.SelectLeft();
					}
				}
				// Pad 0 may submit anywhere, but pads 1 to 3 may submit only off the title screen.
				// SelectButton runs at most once per call even if several pads press submit.
				if (((this.gc.playerControl.rewiredPlayer[0].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[0].GetButtonDown("MenuJJ")) && (!this.gc.mainGUI.openedCharacterCreation || num == 0 || num == 1)) || (!this.titleScreen && ((this.gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[1].GetButtonDown("MenuJJ")) && (!this.gc.mainGUI.openedCharacterCreation || num == 0 || num == 2))) || (!this.titleScreen && ((this.gc.playerControl.rewiredPlayer[2].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[2].GetButtonDown("MenuJJ")) && (!this.gc.mainGUI.openedCharacterCreation || num == 0 || num == 3))) || (!this.titleScreen && (this.gc.playerControl.rewiredPlayer[3].GetButtonDown("UISubmit") || this.gc.playerControl.rewiredPlayer[3].GetButtonDown("MenuJJ")) && (!this.gc.mainGUI.openedCharacterCreation || num == 0 || num == 4)))
				{
					this.SelectButton();
				}
				// Directions from different pads are applied one after another in the same call.
				// With num 0, two sticks both pushed north move the selection up twice.
				if (num == 0 || num == 2)
				{
					string text2 = this.gc.playerControl.analogNEWSDir[1];
					if (text2 == "N")
					{
						this.SelectUp();
					}
					else if (text2 == "S")
					{
						this.SelectDown();
					}
					else if (text2 == "E")
					{
						this.SelectRight();
					}
					else if (text2 == "W")
					{
						this.SelectLeft();
					}
				}
				if (num == 0 || num == 3)
				{
					string text3 = this.gc.playerControl.analogNEWSDir[2];
					if (text3 == "N")
					{
						this.SelectUp();
					}
					else if (text3 == "S")
					{
						this.SelectDown();
					}
					else if (text3 == "E")
					{
						this.SelectRight();
					}
					else if (text3 == "W")
					{
						this.SelectLeft();
					}
				}
				if (num == 0 || num == 4)
				{
					string text4 = this.gc.playerControl.analogNEWSDir[3];
					if (text4 == "N")
					{
						this.SelectUp();
					}
					else if (text4 == "S")
					{
						this.SelectDown();
					}
					else if (text4 == "E")
					{
						this.SelectRight();
					}
					else if (text4 == "W")
					{
						this.SelectLeft();
					}
				}
			}
			// The instruction text is refreshed from the selected object's name only when the
			// selection changed since the last gamepad call and no mapper is open.
			if (this.prevSelected != this.curSelected && !this.controlMapper.isOpen && !this.controlMapper2.isOpen && this.curSelected != null)
			{
				this.MousedOverInstructionText(this.curSelected.name);
			}
			this.prevSelected = this.curSelected;
		}
		// Cleared on every call, so the just-closed block lasts a single call.
		this.controlMapperJustClosed = false;
	}
}
