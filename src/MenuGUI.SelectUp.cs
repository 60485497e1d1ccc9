/*
 * Moves keyboard or gamepad menu focus one control upward in response to navigation input. It
 * first handles the scrolling list of multiplayer game listings, stepping to the previous listing
 * and recomputing the scrollbar. For every other control it maps the selected GameObject's name to
 * the name of the control above it, plus the name of the panel that holds it. Several of these
 * choices depend on game-controller flags such as console, free, Chinese and demo builds, or on
 * title-screen state. It then finds that control under the matching panel transform, stores it in
 * curSelected, mirrors it into the character creation script where needed, and may nudge the
 * scrollbar toward the new control.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour {
	/// <summary>
	/// Works entirely through GameObject name strings, so renaming a control in the scene changes
	/// or breaks navigation. If Transform.Find returns null for a name, the chained GetComponent
	/// call throws a NullReferenceException.
	/// </summary>
	public void SelectUp() {
		// An empty targetName after both switches means no move: the selection stays where it is.
		string targetName = string.Empty;
		// menuSection names the panel whose transform is searched for targetName near the end of
		// the method.
		string menuSection = string.Empty;
		// The move sound plays before any lookup, so it plays even when the current control has no
		// upward neighbour.
		gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
		// Contains rather than equality lets every listing object share this branch, whatever
		// extra text its name carries.
		if (curSelected.name.Contains("GameListing")) {
			for (int i = 0; i < matchHelpers.Count; i++) {
				// Finds the selected listing's index by comparing GameObjects, because the
				// selection itself is a Selectable component.
				if (curSelected.gameObject == matchHelpers[i].gameObject) {
					// The first listing has nothing above it inside the list, so focus leaves the
					// list for the refresh button in the join panel.
					if (i == 0) {
						targetName = "RefreshGamesButton";
						menuSection = "MultiplayerJoin";
						break;
					} else {
						// Clears the hover flag on the listing being left, so it does not keep its
						// mouse-over state after focus moves.
						curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
						// The new listing is assigned directly here. Setting targetName to
						// "GameListing" makes the name lookup near the end skip it, and the inner
						// switch also matches nothing for a listing name.
						curSelected = matchHelpers[i - 1].GetComponent<Selectable>();
						targetName = "GameListing";
						float listingCount = matchHelpers.Count;
						float rowHeight = 60f;
						float visibleRows = 5f;
						float listingPosition = i + 1;
						// Scrolls so the chosen listing sits near the middle of five visible
						// 60-unit rows. Example: 10 listings, old index i = 6 gives position 7; 60
						// / ((10 - 5) * 60) = 0.2, and 7 - (2.5 + 1) = 3.5, so value = 1 - 0.2 *
						// 3.5 = 0.3.
						curScrollBar.value = 1f - rowHeight / ((listingCount - visibleRows) * rowHeight) * (listingPosition - (visibleRows / 2f + 1f));
						break;
					}
				}
			}
		}
		// A listing name matches none of these cases and falls through to the inner switch, which
		// also matches nothing, so the listing result from above is kept.
		switch (curSelected.name) {
		// ResumeGame is the top of the home menu, so it wraps to the lowest home control, which
		// depends on the build type.
		case "ResumeGame": {
			if (gc.consoleVersion) {
				// On console, the Xbox title screen wraps to GiveFeedback; other consoles wrap to
				// ReadThisButton.
				if (titleScreen && gc.xboxVersion) {
					targetName = "GiveFeedback";
				} else {
					targetName = "ReadThisButton";
				}
			} else {
				targetName = "Quit";
			}
			menuSection = "Home";
			break;
		}
		case "StartNewGame": {
			// On the title screen with no saved game to resume, StartNewGame is the top control
			// and wraps like ResumeGame does. Otherwise it moves to ReadThisButton in demo mode,
			// or to ResumeGame.
			if (titleScreen && !canResumeSavedGame) {
				if (gc.consoleVersion) {
					if (titleScreen && gc.xboxVersion) {
						targetName = "GiveFeedback";
					} else {
						targetName = "ReadThisButton";
					}
				} else {
					targetName = "Quit";
				}
			} else if (gc.demoMode) {
				targetName = "ReadThisButton";
			} else {
				targetName = "ResumeGame";
			}
			menuSection = "Home";
			break;
		}
		case "SettingsButton": {
			// In the home base level, or when this player is not the server player, focus goes to
			// ResumeGame and skips StartNewGame.
			if (gc.levelType == "HomeBase" || !gc.serverPlayer) {
				targetName = "ResumeGame";
			} else {
				targetName = "StartNewGame";
			}
			menuSection = "Home";
			break;
		}
		case "ReadThisButton": {
			targetName = "SettingsButton";
			menuSection = "Home";
			break;
		}
		case "GiveFeedback": {
			targetName = "ReadThisButton";
			menuSection = "Home";
			break;
		}
		// Quit picks its upward neighbour by build. Non-Chinese PC builds go to GiveFeedback,
		// non-Chinese consoles go to ReadThisButton, and Chinese builds go to SettingsButton on
		// the title screen or ReadThisButton elsewhere.
		case "Quit": {
			if (!gc.chineseVersion) {
				if (!gc.consoleVersion) {
					targetName = "GiveFeedback";
				} else {
					targetName = "ReadThisButton";
				}
			} else if (titleScreen) {
				targetName = "SettingsButton";
			} else {
				targetName = "ReadThisButton";
			}
			menuSection = "Home";
			break;
		}
		// Names in neither switch leave targetName empty, so the method ends after the sound
		// without moving focus.
		default:
			switch (curSelected.name) {
			// Each panel's first control wraps to that panel's back or done button, so pressing up
			// from the top reaches the bottom.
			case "QuickStartButton": {
				targetName = "GoBackButtonGameStartMenu";
				menuSection = "GameStartMenu";
				break;
			}
			case "HomeBaseButton": {
				targetName = "QuickStartButton";
				menuSection = "GameStartMenu";
				break;
			}
			case "MultiplayerMenuButton": {
				targetName = "HomeBaseButton";
				menuSection = "GameStartMenu";
				break;
			}
			case "DailyRunButton": {
				targetName = "MultiplayerMenuButton";
				menuSection = "GameStartMenu";
				break;
			}
			case "GoBackButtonGameStartMenu": {
				targetName = "DailyRunButton";
				menuSection = "GameStartMenu";
				break;
			}
			case "StartDailyRunButton": {
				targetName = "GoBackButtonDailyRun";
				menuSection = "DailyRun";
				break;
			}
			case "DailyRunLeaderboardsButton": {
				targetName = "StartDailyRunButton";
				menuSection = "DailyRun";
				break;
			}
			case "GoBackButtonDailyRun": {
				if (gc.consoleVersion) {
					targetName = "StartDailyRunButton";
				} else {
					targetName = "DailyRunLeaderboardsButton";
				}
				menuSection = "DailyRun";
				break;
			}
			// Both the back button and the settings button of this panel move up to the LAN
			// button.
			case "GoBackButtonMultiplayerMenu": {
				targetName = "MultiplayerLANButton";
				menuSection = "MultiplayerMenu";
				break;
			}
			case "MultiplayerHostButton": {
				targetName = "GoBackButtonMultiplayerMenu";
				menuSection = "MultiplayerMenu";
				break;
			}
			case "MultiplayerJoinButton": {
				targetName = "MultiplayerHostButton";
				menuSection = "MultiplayerMenu";
				break;
			}
			case "MultiplayerLANButton": {
				targetName = "MultiplayerJoinButton";
				menuSection = "MultiplayerMenu";
				break;
			}
			case "MultiplayerSettingsButton": {
				targetName = "MultiplayerLANButton";
				menuSection = "MultiplayerMenu";
				break;
			}
			case "HostNameButton": {
				targetName = "GoBackButtonMultiplayerHost";
				menuSection = "MultiplayerHost";
				break;
			}
			case "HostPlayerNameButton": {
				targetName = "HostNameButton";
				menuSection = "MultiplayerHost";
				break;
			}
			case "HostPasswordButton": {
				targetName = "HostPlayerNameButton";
				menuSection = "MultiplayerHost";
				break;
			}
			case "PlayerLimitButton": {
				targetName = "HostPasswordButton";
				menuSection = "MultiplayerHost";
				break;
			}
			case "LevelHostButton": {
				targetName = "PlayerLimitButton";
				menuSection = "MultiplayerHost";
				break;
			}
			case "StartHostMatchButton": {
				targetName = "LevelHostButton";
				menuSection = "MultiplayerHost";
				break;
			}
			// The resume and back buttons both lead up to the start-host button, so the host panel
			// has two controls below it.
			case "ResumeHostMatchButton": {
				targetName = "StartHostMatchButton";
				menuSection = "MultiplayerHost";
				break;
			}
			case "GoBackButtonMultiplayerHost": {
				targetName = "StartHostMatchButton";
				menuSection = "MultiplayerHost";
				break;
			}
			// In the free build RegionButton moves straight to the refresh button; otherwise it
			// moves to the join panel's back button.
			case "RegionButton": {
				if (gc.freeVersion) {
					targetName = "RefreshGamesButton";
				} else {
					targetName = "GoBackButtonMultiplayerJoin";
				}
				menuSection = "MultiplayerJoin";
				break;
			}
			case "ClientPlayerNameButton": {
				targetName = "GoBackButtonMultiplayerJoin";
				menuSection = "MultiplayerJoin";
				break;
			}
			case "FilterButton": {
				// The free build skips RegionButton and goes to ClientPlayerNameButton.
				if (gc.freeVersion) {
					targetName = "ClientPlayerNameButton";
				} else {
					targetName = "RegionButton";
				}
				menuSection = "MultiplayerJoin";
				break;
			}
			case "RefreshGamesButton": {
				targetName = "FilterButton";
				menuSection = "MultiplayerJoin";
				break;
			}
			case "GoBackButtonMultiplayerJoin": {
				// "GameBrowserBottom" names no control. It is a marker that is replaced later by
				// the last listing, or by a button when the list is empty.
				targetName = "GameBrowserBottom";
				menuSection = "MultiplayerJoin";
				break;
			}
			case "LANPlayerNameButton": {
				targetName = "GoBackButtonMultiplayerLAN";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "LANHostPortButton": {
				targetName = "LANPlayerNameButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "LevelLANButton": {
				targetName = "LANHostPortButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "StartLANHostButton": {
				targetName = "LevelLANButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			// Both the resume-host and client-address buttons lead up to the start-LAN-host
			// button.
			case "ResumeLANHostButton": {
				targetName = "StartLANHostButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "LANClientAddressButton": {
				targetName = "StartLANHostButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "LANClientPortButton": {
				targetName = "LANClientAddressButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "StartLANClientButton": {
				targetName = "LANClientPortButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "GoBackButtonMultiplayerLAN": {
				targetName = "StartLANClientButton";
				menuSection = "MultiplayerLAN";
				break;
			}
			case "GameplayButton": {
				targetName = "DoneButtonSettings";
				menuSection = "Settings";
				break;
			}
			case "ControlSetupButton": {
				targetName = "GameplayButton";
				menuSection = "Settings";
				break;
			}
			case "GraphicsButton": {
				targetName = "ControlSetupButton";
				menuSection = "Settings";
				break;
			}
			case "AudioButton": {
				// Console builds skip GraphicsButton and go to ControlSetupButton.
				if (gc.consoleVersion) {
					targetName = "ControlSetupButton";
				} else {
					targetName = "GraphicsButton";
				}
				menuSection = "Settings";
				break;
			}
			case "TwitchButton": {
				targetName = "AudioButton";
				menuSection = "Settings";
				break;
			}
			case "LanguagesButton": {
				// Console builds skip the Twitch button, and Chinese builds skip the languages
				// button (see DoneButtonSettings).
				if (gc.consoleVersion) {
					targetName = "AudioButton";
				} else {
					targetName = "TwitchButton";
				}
				menuSection = "Settings";
				break;
			}
			case "DoneButtonSettings": {
				if (gc.chineseVersion) {
					targetName = "AudioButton";
				} else {
					targetName = "LanguagesButton";
				}
				menuSection = "Settings";
				break;
			}
			case "ControlBindingsButton": {
				targetName = "DoneButtonGraphics";
				menuSection = "FirstGraphics";
				break;
			}
			case "ResolutionButton": {
				// The same graphics controls can sit on two panels. firstGraphicsSelect being
				// active decides which panel transform is searched and which neighbour is chosen.
				if (firstGraphicsSelect.activeSelf) {
					targetName = "ControlBindingsButton";
					menuSection = "FirstGraphics";
				} else {
					targetName = "DoneButtonGraphics";
					menuSection = "Graphics";
				}
				break;
			}
			case "FullScreenButton": {
				targetName = "ResolutionButton";
				if (firstGraphicsSelect.activeSelf) {
					menuSection = "FirstGraphics";
				} else {
					menuSection = "Graphics";
				}
				break;
			}
			case "MonitorNumButton": {
				targetName = "FullScreenButton";
				if (firstGraphicsSelect.activeSelf) {
					menuSection = "FirstGraphics";
				} else {
					menuSection = "Graphics";
				}
				break;
			}
			case "LightingButton": {
				targetName = "MonitorNumButton";
				menuSection = "Graphics";
				break;
			}
			case "VSyncButton": {
				targetName = "LightingButton";
				menuSection = "Graphics";
				break;
			}
			case "BorderlessWindowButton": {
				targetName = "VSyncButton";
				menuSection = "Graphics";
				break;
			}
			case "ResetDefaultsButtonGraphics": {
				targetName = "BorderlessWindowButton";
				menuSection = "Graphics";
				break;
			}
			case "DoneButtonGraphics": {
				// On the first-graphics panel the done button sits just below MonitorNumButton. On
				// the full graphics panel it sits below the reset-defaults button.
				if (firstGraphicsSelect.activeSelf) {
					menuSection = "FirstGraphics";
					targetName = "MonitorNumButton";
				} else {
					targetName = "ResetDefaultsButtonGraphics";
					menuSection = "Graphics";
				}
				break;
			}
			case "MusicVolumeButton": {
				targetName = "DoneButtonAudio";
				menuSection = "Audio";
				break;
			}
			case "SFXVolumeButton": {
				targetName = "MusicVolumeButton";
				menuSection = "Audio";
				break;
			}
			case "ResetDefaultsButtonAudio": {
				targetName = "SFXVolumeButton";
				menuSection = "Audio";
				break;
			}
			case "DoneButtonAudio": {
				targetName = "ResetDefaultsButtonAudio";
				menuSection = "Audio";
				break;
			}
			case "ScreenShakeButton": {
				targetName = "DoneButtonGameplay";
				menuSection = "Gameplay";
				// Wrapping from the top of the gameplay list to its done button also sets the
				// scrollbar to 0.
				curScrollBar.value = 0f;
				break;
			}
			case "FreezeFrameButton": {
				targetName = "ScreenShakeButton";
				menuSection = "Gameplay";
				break;
			}
			case "BloodButton": {
				targetName = "FreezeFrameButton";
				menuSection = "Gameplay";
				break;
			}
			case "AlienFXButton": {
				// Chinese builds skip BloodButton, so AlienFXButton moves to FreezeFrameButton.
				if (gc.chineseVersion) {
					targetName = "FreezeFrameButton";
				} else {
					targetName = "BloodButton";
				}
				menuSection = "Gameplay";
				break;
			}
			case "CoopCameraButton": {
				// Skips the controls absent in each build. Non-Chinese PC goes to AlienFX and
				// non-Chinese console to Blood. Chinese console goes to FreezeFrame and Chinese PC
				// to AlienFX.
				if (!gc.chineseVersion) {
					if (!gc.consoleVersion) {
						targetName = "AlienFXButton";
					} else {
						targetName = "BloodButton";
					}
				} else if (gc.consoleVersion) {
					targetName = "FreezeFrameButton";
				} else {
					targetName = "AlienFXButton";
				}
				menuSection = "Gameplay";
				break;
			}
			case "FourPlayerCameraButton": {
				targetName = "CoopCameraButton";
				menuSection = "Gameplay";
				break;
			}
			case "DamageNumbersButton": {
				targetName = "FourPlayerCameraButton";
				menuSection = "Gameplay";
				break;
			}
			case "ObjectGlowButton": {
				targetName = "DamageNumbersButton";
				menuSection = "Gameplay";
				break;
			}
			case "ShowPlayerIdentifierButton": {
				targetName = "ObjectGlowButton";
				menuSection = "Gameplay";
				break;
			}
			case "TimerOnButton": {
				targetName = "ShowPlayerIdentifierButton";
				menuSection = "Gameplay";
				break;
			}
			case "MinimapButton": {
				targetName = "TimerOnButton";
				menuSection = "Gameplay";
				break;
			}
			case "AutoAimButton": {
				targetName = "MinimapButton";
				menuSection = "Gameplay";
				break;
			}
			case "AutoSortInventoryButton": {
				targetName = "AutoAimButton";
				menuSection = "Gameplay";
				break;
			}
			case "AutoEquipWeaponsButton": {
				targetName = "AutoSortInventoryButton";
				menuSection = "Gameplay";
				break;
			}
			case "PvpButton": {
				targetName = "AutoEquipWeaponsButton";
				menuSection = "Gameplay";
				break;
			}
			case "SlowMotionMenus1PButton": {
				targetName = "PvpButton";
				menuSection = "Gameplay";
				break;
			}
			case "SlowMotionCinematic1PButton": {
				targetName = "SlowMotionMenus1PButton";
				menuSection = "Gameplay";
				break;
			}
			case "ChangeSaveSlotButton": {
				targetName = "SlowMotionCinematic1PButton";
				menuSection = "Gameplay";
				break;
			}
			case "DeleteSaveDataButton": {
				targetName = "ChangeSaveSlotButton";
				menuSection = "Gameplay";
				break;
			}
			case "ResetDefaultsButtonGameplay": {
				targetName = "DeleteSaveDataButton";
				menuSection = "Gameplay";
				break;
			}
			case "DoneButtonGameplay": {
				targetName = "ResetDefaultsButtonGameplay";
				menuSection = "Gameplay";
				break;
			}
			case "PlayerNumButton": {
				// PlayerNumButton moves only for a gamepad controller. For other controller types
				// targetName stays empty and focus stays put.
				if (gc.playerAgent.controllerType == "Gamepad") {
					targetName = "DoneButtonControlSetup";
					menuSection = "ControlSetup";
				}
				break;
			}
			case "ControllerTypeButton": {
				targetName = "DoneButtonControlSetup";
				menuSection = "ControlSetup";
				// Wrapping to the control-setup done button sets the scrollbar to 0, the same as
				// other wrap-to-bottom cases.
				curScrollBar.value = 0f;
				break;
			}
			case "DoneButtonControlSetup": {
				targetName = "ResetDefaultsButtonControlSetup";
				menuSection = "ControlSetup";
				break;
			}
			case "ControlSetup2Button": {
				targetName = "ControllerTypeButton";
				menuSection = "ControlSetup";
				break;
			}
			case "ControlSetup3Button": {
				// PC builds move up to ControlSetup2Button. Console builds wrap to the done button
				// and set the scrollbar to 0.
				if (!gc.consoleVersion) {
					targetName = "ControlSetup2Button";
				} else {
					targetName = "DoneButtonControlSetup";
				}
				menuSection = "ControlSetup";
				if (gc.consoleVersion) {
					curScrollBar.value = 0f;
				}
				break;
			}
			case "TrackpadModeButton": {
				targetName = "ControlSetup3Button";
				menuSection = "ControlSetup";
				break;
			}
			case "CameraSpeedKeyboardButton": {
				targetName = "TrackpadModeButton";
				menuSection = "ControlSetup";
				break;
			}
			case "CameraSpeedG1Button": {
				// Console builds skip the keyboard camera-speed and trackpad rows. The same
				// pattern repeats below for the button-image rows of each gamepad group.
				if (gc.consoleVersion) {
					targetName = "ControlSetup3Button";
				} else {
					targetName = "CameraSpeedKeyboardButton";
				}
				menuSection = "ControlSetup";
				break;
			}
			case "VibrationG1Button": {
				targetName = "CameraSpeedG1Button";
				menuSection = "ControlSetup";
				break;
			}
			case "ButtonImagesG1Button": {
				targetName = "VibrationG1Button";
				menuSection = "ControlSetup";
				break;
			}
			case "CameraSpeedG2Button": {
				if (gc.consoleVersion) {
					targetName = "VibrationG1Button";
				} else {
					targetName = "ButtonImagesG1Button";
				}
				menuSection = "ControlSetup";
				break;
			}
			case "VibrationG2Button": {
				targetName = "CameraSpeedG2Button";
				menuSection = "ControlSetup";
				break;
			}
			case "ButtonImagesG2Button": {
				targetName = "VibrationG2Button";
				menuSection = "ControlSetup";
				break;
			}
			case "CameraSpeedG3Button": {
				if (gc.consoleVersion) {
					targetName = "VibrationG2Button";
				} else {
					targetName = "ButtonImagesG2Button";
				}
				menuSection = "ControlSetup";
				break;
			}
			case "VibrationG3Button": {
				targetName = "CameraSpeedG3Button";
				menuSection = "ControlSetup";
				break;
			}
			case "ButtonImagesG3Button": {
				targetName = "VibrationG3Button";
				menuSection = "ControlSetup";
				break;
			}
			case "CameraSpeedG4Button": {
				if (gc.consoleVersion) {
					targetName = "VibrationG3Button";
				} else {
					targetName = "ButtonImagesG3Button";
				}
				menuSection = "ControlSetup";
				break;
			}
			case "VibrationG4Button": {
				targetName = "CameraSpeedG4Button";
				menuSection = "ControlSetup";
				break;
			}
			case "ButtonImagesG4Button": {
				targetName = "VibrationG4Button";
				menuSection = "ControlSetup";
				break;
			}
			case "ResetDefaultsButtonControlSetup": {
				// The reset-defaults button sits below the fourth gamepad group. Console builds
				// land on its vibration row, and PC builds on its button-images row.
				if (gc.consoleVersion) {
					targetName = "VibrationG4Button";
				} else {
					targetName = "ButtonImagesG4Button";
				}
				menuSection = "ControlSetup";
				break;
			}
			case "ResetControlsButton": {
				targetName = "ControllerTypeButton";
				menuSection = "ControlSetup";
				break;
			}
			// The first key-binding entry leaves the gamepad sub-panel and goes up to
			// ResetControlsButton in the control-setup panel. Later key entries use the "Gamepad"
			// section, which is searched one level deeper.
			case "KeyAttack": {
				targetName = "ResetControlsButton";
				menuSection = "ControlSetup";
				break;
			}
			case "KeyCancel": {
				targetName = "KeyAttack";
				menuSection = "Gamepad";
				break;
			}
			case "KeyInteract": {
				targetName = "KeyCancel";
				menuSection = "Gamepad";
				break;
			}
			case "KeyUseHealth": {
				targetName = "KeyInteract";
				menuSection = "Gamepad";
				break;
			}
			case "KeyInventory": {
				targetName = "KeyUseHealth";
				menuSection = "Gamepad";
				break;
			}
			case "KeyQuests": {
				targetName = "KeyInventory";
				menuSection = "Gamepad";
				break;
			}
			case "KeyStats": {
				targetName = "KeyQuests";
				menuSection = "Gamepad";
				break;
			}
			case "KeySelectUp": {
				// KeySelectUp starts a second column of key bindings, so it also goes up to
				// ResetControlsButton rather than to a key entry.
				targetName = "ResetControlsButton";
				menuSection = "ControlSetup";
				break;
			}
			case "KeySelectDown": {
				targetName = "KeySelectUp";
				menuSection = "Gamepad";
				break;
			}
			case "KeySelectLeft": {
				targetName = "KeySelectDown";
				menuSection = "Gamepad";
				break;
			}
			case "KeySelectRight": {
				targetName = "KeySelectLeft";
				menuSection = "Gamepad";
				break;
			}
			case "KeySelectNext": {
				targetName = "KeySelectRight";
				menuSection = "Gamepad";
				break;
			}
			case "KeySelectPrev": {
				targetName = "KeySelectNext";
				menuSection = "Gamepad";
				break;
			}
			case "KeyMenuJ": {
				targetName = "KeySelectPrev";
				menuSection = "Gamepad";
				break;
			}
			case "EnglishButton": {
				targetName = "DoneButtonLanguages";
				menuSection = "Languages";
				// Wrapping from the first language to the done button sets the scrollbar to 0.
				curScrollBar.value = 0f;
				break;
			}
			case "ChineseButton": {
				targetName = "EnglishButton";
				menuSection = "Languages";
				break;
			}
			case "GermanButton": {
				targetName = "ChineseButton";
				menuSection = "Languages";
				break;
			}
			case "SpanishButton": {
				targetName = "GermanButton";
				menuSection = "Languages";
				break;
			}
			case "BrazilianButton": {
				targetName = "SpanishButton";
				menuSection = "Languages";
				break;
			}
			case "RussianButton": {
				targetName = "BrazilianButton";
				menuSection = "Languages";
				break;
			}
			case "FrenchButton": {
				targetName = "RussianButton";
				menuSection = "Languages";
				break;
			}
			case "KoreanButton": {
				targetName = "FrenchButton";
				menuSection = "Languages";
				break;
			}
			case "FanTranslationsOnButton": {
				targetName = "KoreanButton";
				menuSection = "Languages";
				break;
			}
			case "DoneButtonLanguages": {
				// Console builds skip the fan-translations toggle.
				if (gc.consoleVersion) {
					targetName = "KoreanButton";
				} else {
					targetName = "FanTranslationsOnButton";
				}
				menuSection = "Languages";
				break;
			}
			case "TwitchOnButton": {
				targetName = "DoneButtonTwitch";
				menuSection = "Twitch";
				curScrollBar.value = 0f;
				break;
			}
			case "TwitchNameButton": {
				targetName = "TwitchOnButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchChannelButton": {
				targetName = "TwitchNameButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchOAuthButton": {
				targetName = "TwitchChannelButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchVoteDurationButton": {
				targetName = "TwitchOAuthButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchTraitsButton": {
				targetName = "TwitchVoteDurationButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchLevelFeelingsButton": {
				targetName = "TwitchTraitsButton";
				menuSection = "Twitch";
				break;
			}
			case "TwitchRewardsButton": {
				targetName = "TwitchLevelFeelingsButton";
				menuSection = "Twitch";
				break;
			}
			case "ResetDefaultsButtonTwitch": {
				targetName = "TwitchRewardsButton";
				menuSection = "Twitch";
				break;
			}
			case "DoneButtonTwitch": {
				targetName = "ResetDefaultsButtonTwitch";
				menuSection = "Twitch";
				break;
			}
			case "StartBackButton": {
				// The free build wraps from the back button to StartButton2 and skips StartButton3
				// and StartButton4.
				if (gc.freeVersion) {
					targetName = "StartButton2";
				} else {
					targetName = "StartButton4";
				}
				menuSection = "CharacterSelect";
				break;
			}
			case "StartButton": {
				targetName = "StartBackButton";
				menuSection = "CharacterSelect";
				break;
			}
			case "StartButton2": {
				targetName = "StartButton";
				menuSection = "CharacterSelect";
				break;
			}
			case "StartButton3": {
				targetName = "StartButton2";
				menuSection = "CharacterSelect";
				break;
			}
			case "StartButton4": {
				targetName = "StartButton3";
				menuSection = "CharacterSelect";
				break;
			}
			case "BodyType": {
				// Appearance controls form a cycle: BodyType wraps to Randomize, and Randomize
				// leads up to StartingHeadPiece.
				targetName = "Randomize";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "BodyColor": {
				targetName = "BodyType";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "HairType": {
				targetName = "BodyColor";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "HairColor": {
				targetName = "HairType";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "FacialHair": {
				targetName = "HairColor";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "SkinColor": {
				targetName = "FacialHair";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "LegsColor": {
				targetName = "SkinColor";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "EyesType": {
				targetName = "LegsColor";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "EyesColor": {
				targetName = "EyesType";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "StartingHeadPiece": {
				targetName = "EyesColor";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "Randomize": {
				targetName = "StartingHeadPiece";
				menuSection = "CharacterCreationAppearance";
				break;
			}
			case "Accuracy": {
				// The four attributes form a cycle: Strength, Speed, Endurance, Accuracy, then
				// back to Strength.
				targetName = "Strength";
				menuSection = "CharacterCreationAttributes";
				break;
			}
			case "Endurance": {
				targetName = "Accuracy";
				menuSection = "CharacterCreationAttributes";
				break;
			}
			case "Speed": {
				targetName = "Endurance";
				menuSection = "CharacterCreationAttributes";
				break;
			}
			case "Strength": {
				targetName = "Speed";
				menuSection = "CharacterCreationAttributes";
				break;
			}
			case "CharacterName": {
				// The two basic-detail fields swap with each other, so up from either lands on the
				// other.
				targetName = "CharacterDescription";
				menuSection = "CharacterCreationBasicDetails";
				break;
			}
			case "CharacterDescription": {
				targetName = "CharacterName";
				menuSection = "CharacterCreationBasicDetails";
				break;
			}
			}
			break;
		}
		// Everything below runs only when a neighbour was chosen.
		if (targetName != string.Empty) {
			// Clears the hover flag on curSelected. For listings curSelected is already the new
			// listing, so both the old and the new listing have the flag cleared.
			curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
			// Turns the bottom-of-browser marker into a real target: the last listing when any
			// exist, or a join-panel button when the list is empty.
			if (targetName == "GameBrowserBottom") {
				if (matchHelpers.Count == 0) {
					// With no listings, the free build or forNow goes to RegionButton; otherwise
					// it goes to FilterButton.
					if (gc.freeVersion || forNow) {
						targetName = "RegionButton";
					} else {
						targetName = "FilterButton";
					}
				} else {
					// targetName stays "GameBrowserBottom" in this case, so the lookup and the
					// scroll nudge below are skipped and the scrollbar is left unchanged.
					curSelected = matchHelpers[matchHelpers.Count - 1].GetComponent<Selectable>();
				}
			}
			// Listing targets have already been assigned to curSelected, so only named controls
			// are looked up.
			if (targetName != "GameBrowserBottom" && targetName != "GameListing") {
				if (menuSection == "Home") {
					// Transform.Find with a plain name searches only direct children of the given
					// transform, so each section names the parent that holds its controls.
					curSelected = base.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "GameStartMenu") {
					curSelected = gameStartMenuContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "DailyRun") {
					curSelected = dailyRunScreenContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "MultiplayerMenu") {
					curSelected = multiplayerMenuContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "MultiplayerHost") {
					curSelected = multiplayerHostContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "MultiplayerJoin") {
					curSelected = multiplayerJoinContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "MultiplayerLAN") {
					curSelected = multiplayerLANContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "MultiplayerSettings") {
					curSelected = multiplayerSettingsContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Settings") {
					curSelected = settingsContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "ControlSetup") {
					curSelected = controlSetupContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Gamepad") {
					// Gamepad key entries sit one level deeper, under the GamepadControls child of
					// the control-setup panel.
					curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Graphics") {
					curSelected = settingsGraphicsContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "FirstGraphics") {
					curSelected = firstGraphicsSelect.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Audio") {
					curSelected = settingsAudioContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Gameplay") {
					curSelected = settingsGameplayContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Languages") {
					curSelected = settingsLanguagesContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "Twitch") {
					curSelected = settingsTwitchContent.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "CharacterSelect") {
					curSelected = characterSelect.transform.Find(targetName).GetComponent<Selectable>();
				} else if (menuSection == "CharacterCreationAppearance") {
					curSelected = gc.mainGUI.characterCreationScript.appearance.transform.Find(targetName).GetComponent<Selectable>();
					// Character creation keeps its own selection per panel, so it is updated along
					// with curSelected to keep the two in step.
					gc.mainGUI.characterCreationScript.curSelectedAppearance = curSelected;
				} else if (menuSection == "CharacterCreationAttributes") {
					curSelected = gc.mainGUI.characterCreationScript.attributesMenu.transform.Find(targetName).GetComponent<Selectable>();
					gc.mainGUI.characterCreationScript.curSelectedAttributes = curSelected;
				} else if (menuSection == "CharacterCreationBasicDetails") {
					curSelected = gc.mainGUI.characterCreationScript.basicDetails.transform.Find(targetName).GetComponent<Selectable>();
					gc.mainGUI.characterCreationScript.curSelectedBasicDetails = curSelected;
				}
				// Demo mode never adjusts the scrollbar on upward moves.
				if (!gc.demoMode) {
					Vector3 position = curSelected.transform.position;
					// Scrolls only when the new control's world position is above the
					// scrollHelperN marker. The null check comes after the position read, which
					// uses only scrollHelperN.
					if (position.y > scrollHelperN.position.y && curScrollBar != null) {
						// Adds one row's share of the scroll range, based on 40-unit rows and
						// eight visible choices. Example: curNumChoices = 12 gives 40 / ((12 - 8)
						// * 40) = 0.25, so four such steps cover the full range.
						curScrollBar.value += 40f / ((curNumChoices - 8f) * 40f);
					}
				}
			}
		}
	}
}
