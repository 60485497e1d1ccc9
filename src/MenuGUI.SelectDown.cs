/*
 * Moves menu focus one step down when a downward navigation input arrives, after playing a move
 * sound. If the focused control is a multiplayer game listing, it steps to the next entry in
 * matchHelpers and recomputes curScrollBar from that entry's index. Otherwise a switch on the
 * focused control's name picks the name of the next control and the name of the container it lives
 * in. Several picks depend on flags read from gc and on titleScreen, and most lists wrap from
 * their last control back to the first. Afterwards the chosen name is looked up under that
 * container and written to curSelected, and curScrollBar is nudged when the new control sits below
 * scrollHelperS.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Rewired;

public partial class MenuGUI : MonoBehaviour
{
public void SelectDown()
{
	// Holds the name of the control that gets focus next; it stays empty when nothing matches, and
	// then focus does not move.
	string toSelect = string.Empty;
	// Key that picks the parent container for the lookup at the end of the method; it must match
	// one of the names tested in that if/else chain.
	string buttonListName = string.Empty;

	// The sound plays before any matching, so it is heard even when no case matches and focus
	// stays put.
	gc.audioHandler.PlayMust(gc.playerAgent,"MenuMove");
	
	// A substring test, so every name containing "GameListing" takes this branch. The loop
	// compares GameObjects to find the index of the focused entry in matchHelpers; if no entry
	// matches, toSelect stays empty here.
	if (curSelected.name.Contains("GameListing"))
	{
		for (int i = 0; i < matchHelpers.Count; i++)
		{
			if (curSelected.gameObject == matchHelpers[i].gameObject)
			{
				// Moving down from the last listing leaves the browser and focuses the back
				// button, which the lookup later resolves under multiplayerJoinContent.
				if (i == matchHelpers.Count - 1)
				{
					toSelect = "GoBackButtonMultiplayerJoin";
					buttonListName = "MultiplayerJoin";
					break;
				}
				else
				{
					// Clears the hover flag on the entry being left, so it does not keep a
					// mouse-hover state after keyboard or gamepad focus moves away.
					matchHelpers[i].GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
					// Focus moves here directly rather than through the name lookup, because
					// listings are found by index and not by a unique child name.
					curSelected = matchHelpers[i+1].GetComponent<Selectable>();
				
					// The row height cancels out of the formula, which reduces to 1 - (curGamePos
					// - 1.5) / (Count - 5). A window of 5 rows gives a border of 5 / 2 - 1 = 1.5.
					float DISPLAYED_LISTINGS = matchHelpers.Count;
					float GAME_HEIGHT = 60;
					float WINDOW_NUM_GAMES = 5;
					float BORDER_GAMES = WINDOW_NUM_GAMES / 2f - 1;
					float curGamePos = (float)i + 1;
					// Example: with 10 listings and i = 3, curGamePos = 4, so the value is 1 - 60
					// / (5 * 60) * (4 - 1.5) = 1 - 0.2 * 2.5 = 0.5. The value drops as the focused
					// index grows.
					curScrollBar.value = 1f - GAME_HEIGHT / ((DISPLAYED_LISTINGS - WINDOW_NUM_GAMES) * GAME_HEIGHT) * (curGamePos - BORDER_GAMES);
				
					// The marker "GameListing" keeps toSelect non-empty, so the hover flag is
					// cleared below, but the name lookup is skipped because curSelected is already
					// set.
					toSelect = "GameListing";
					break;
				}
			}
		}
	}
		
	// This switch also runs after a listing step, on the new listing's name. Any case that matched
	// that name would overwrite toSelect.
	switch (curSelected.name)
	{
		//home screen
		case "ResumeGame":
			// In the home base level, or on a client that is not the server player, StartNewGame
			// is skipped.
			if (gc.levelType == "HomeBase" || !gc.serverPlayer)
			{
				toSelect = "SettingsButton";
			}
			else
			{
				toSelect = "StartNewGame";
			}
			buttonListName = "Home";
			break;
		case "StartNewGame":
			toSelect = "SettingsButton";
			buttonListName = "Home";
			break;
		case "SettingsButton":
			// In the Chinese build the title screen skips ReadThisButton and goes straight to
			// Quit.
			if (gc.chineseVersion)
			{
				if (titleScreen)
				{
					toSelect = "Quit";
				}
				else
				{
					toSelect = "ReadThisButton";
				}
			}
			else
			{
				toSelect = "ReadThisButton";
			}
			buttonListName = "Home";
			break;
		case "ReadThisButton":
			// The Home list wraps here in several builds. In the Chinese build it continues to
			// Quit. On console the Xbox title screen continues to GiveFeedback, and other console
			// screens wrap back to the top.
			if (gc.chineseVersion)
			{
				toSelect = "Quit";
			}
			else if (gc.consoleVersion)
			{
				if (titleScreen && gc.xboxVersion)
				{
					toSelect = "GiveFeedback";
				}
				else
				{
					// Because && binds tighter than ||, this reads (!titleScreen && !gc.demoMode)
					// || canResumeSavedGame. The top item is ResumeGame either in a running
					// non-demo game or when a saved game can be resumed; otherwise it is
					// StartNewGame.
					if (!titleScreen && !gc.demoMode || canResumeSavedGame)
					{
						toSelect = "ResumeGame";
					}
					else
					{
						toSelect = "StartNewGame";
					}
				}
			}
			else if (gc.demoMode)
			{
				toSelect = "StartNewGame";
			}
			else
			{
				toSelect = "GiveFeedback";
			}
			buttonListName = "Home";
			break;
		case "GiveFeedback":
			// On console, GiveFeedback is the last Home item and wraps to the top using the same
			// ResumeGame-or-StartNewGame rule. Elsewhere it continues to Quit.
			if (gc.consoleVersion)
			{
				if (titleScreen && gc.xboxVersion)
				{
					if (!titleScreen && !gc.demoMode || canResumeSavedGame)
					{
						toSelect = "ResumeGame";
					}
					else
					{
						toSelect = "StartNewGame";
					}
				}
				else
				{
					if (!titleScreen && !gc.demoMode || canResumeSavedGame)
					{
						toSelect = "ResumeGame";
					}
					else
					{
						toSelect = "StartNewGame";
					}
				}
			}
			else
			{
				toSelect = "Quit";
			}
			buttonListName = "Home";
			break;

		case "Quit":
			// Quit is the last Home item, so it wraps to the top. The top item is chosen by the
			// same rule used at the ReadThisButton case.
			if (!titleScreen && !gc.demoMode || canResumeSavedGame)
			{
				toSelect = "ResumeGame";
			}
			else
			{
				toSelect = "StartNewGame";
			}
			buttonListName = "Home";
			break;

		// The game start menu is a cycle: QuickStart, HomeBase, Multiplayer, DailyRun, GoBack, and
		// then back to QuickStart.
		case "QuickStartButton":
			toSelect = "HomeBaseButton";
			buttonListName = "GameStartMenu";
			break;

		case "HomeBaseButton":
			toSelect = "MultiplayerMenuButton";
			buttonListName = "GameStartMenu";
			break;

		case "MultiplayerMenuButton":
			toSelect = "DailyRunButton";
			buttonListName = "GameStartMenu";
			break;

		case "DailyRunButton":
			toSelect = "GoBackButtonGameStartMenu";
			buttonListName = "GameStartMenu";
			break;

		//daily run
		case "StartDailyRunButton":
			// On console the leaderboards button is skipped.
			if (gc.consoleVersion) toSelect = "GoBackButtonDailyRun";
			else toSelect = "DailyRunLeaderboardsButton";
			buttonListName = "DailyRun";
			break;
	
		case "DailyRunLeaderboardsButton":
			toSelect = "GoBackButtonDailyRun";
			buttonListName = "DailyRun";
			break;
		
		case "GoBackButtonDailyRun":
			toSelect = "StartDailyRunButton";
			buttonListName = "DailyRun";
			break;

		case "GoBackButtonGameStartMenu":
			toSelect = "QuickStartButton";
			buttonListName = "GameStartMenu";
			break;
		
		//multiplayer
		case "MultiplayerHostButton":
			toSelect = "MultiplayerJoinButton";
			buttonListName = "MultiplayerMenu";
			break;
			
		case "MultiplayerJoinButton":
			toSelect = "MultiplayerLANButton";
			buttonListName = "MultiplayerMenu";
			break;

		case "MultiplayerLANButton":
			toSelect = "GoBackButtonMultiplayerMenu";
			buttonListName = "MultiplayerMenu";
			break;
			
		// Like LAN, the settings button leads to the back button. Its buttonListName is
		// MultiplayerMenu, so the lookup happens under multiplayerMenuContent.
		case "MultiplayerSettingsButton":
			toSelect = "GoBackButtonMultiplayerMenu";
			buttonListName = "MultiplayerMenu";
			break;
			
		case "GoBackButtonMultiplayerMenu":
			toSelect = "MultiplayerHostButton";
			buttonListName = "MultiplayerMenu";
			break;
			
		//multiplayer host
		case "HostPlayerNameButton":
			toSelect = "HostPasswordButton";
			buttonListName = "MultiplayerHost";
			break;

		case "HostPasswordButton":
			toSelect = "PlayerLimitButton";
			buttonListName = "MultiplayerHost";
			break;
			
		case "PlayerLimitButton":
			toSelect = "LevelHostButton";
			buttonListName = "MultiplayerHost";
			break;
			
		case "LevelHostButton":
			toSelect = "StartHostMatchButton";
			buttonListName = "MultiplayerHost";
			break;
			
		// The start and resume buttons share the same successor, so whichever of the two is shown
		// leads on to the back button.
		case "StartHostMatchButton":
			toSelect = "GoBackButtonMultiplayerHost";
			buttonListName = "MultiplayerHost";
			break;
		
		case "ResumeHostMatchButton":
			toSelect = "GoBackButtonMultiplayerHost";
			buttonListName = "MultiplayerHost";
			break;

		// After the back button the list wraps to HostNameButton and then to HostPlayerNameButton.
		case "GoBackButtonMultiplayerHost":
			toSelect = "HostNameButton";
			buttonListName = "MultiplayerHost";
			break;
			
		case "HostNameButton":
			toSelect = "HostPlayerNameButton";
			buttonListName = "MultiplayerHost";
			break;

		//multiplayer join
		case "RegionButton":
			// The free build skips FilterButton.
			if (gc.freeVersion)
			{
				toSelect = "RefreshGamesButton";
			}
			else
			{
				toSelect = "FilterButton";
			}
			buttonListName = "MultiplayerJoin";
			break;

		case "ClientPlayerNameButton":
			// When forNow is set, RegionButton follows the player name even in the full build.
			if (gc.freeVersion || forNow)
			{
				toSelect = "RegionButton";
			}
			else
			{
				toSelect = "FilterButton";
			}
			buttonListName = "MultiplayerJoin";
			break;

		case "FilterButton":
			toSelect = "RefreshGamesButton";
			buttonListName = "MultiplayerJoin";
			break;
		
		// "GameBrowserTop" is a marker rather than a child name. The block below swaps it for the
		// first listing, or for the back button when the list is empty.
		case "RefreshGamesButton":
			toSelect = "GameBrowserTop";
			buttonListName = "MultiplayerJoin";
			break;
			
		case "GoBackButtonMultiplayerJoin":
			// The back button wraps to the top control of the join screen, which differs between
			// the free and full builds.
			if (gc.freeVersion)
			{
				toSelect = "ClientPlayerNameButton";
			}
			else
			{
				toSelect = "RegionButton";
			}
			buttonListName = "MultiplayerJoin";
			break;
			
		//multiplayer LAN
		case "LANPlayerNameButton":
			toSelect = "LANHostPortButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "LANHostPortButton":
			toSelect = "LevelLANButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "LevelLANButton":
			toSelect = "StartLANHostButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		// The LAN screen runs through the host controls first and then the client controls. Start
		// and resume lead to the same next control.
		case "StartLANHostButton":
			toSelect = "LANClientAddressButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "ResumeLANHostButton":
			toSelect = "LANClientAddressButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "LANClientAddressButton":
			toSelect = "LANClientPortButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "LANClientPortButton":
			toSelect = "StartLANClientButton";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "StartLANClientButton":
			toSelect = "GoBackButtonMultiplayerLAN";
			buttonListName = "MultiplayerLAN";
			break;
			
		case "GoBackButtonMultiplayerLAN":
			toSelect = "LANPlayerNameButton";
			buttonListName = "MultiplayerLAN";
			break;

		//settings
		case "GameplayButton":
			toSelect = "ControlSetupButton";
			buttonListName = "Settings";
			break;
			
		case "ControlSetupButton":
			// On console, GraphicsButton is skipped.
			if (gc.consoleVersion)
			{
				toSelect = "AudioButton";
			}
			else
			{
				toSelect = "GraphicsButton";
			}
			buttonListName = "Settings";
			break;
			
		case "GraphicsButton":
			toSelect = "AudioButton";
			buttonListName = "Settings";
			break;
			
		case "AudioButton":
			// The Chinese build jumps straight to Done. Console skips the Twitch entry and goes to
			// Languages, and other builds go to Twitch.
			if (gc.chineseVersion)
			{
				toSelect = "DoneButtonSettings";
			}
			else if (gc.consoleVersion)
			{
				toSelect = "LanguagesButton";
			}
			else
			{
				toSelect = "TwitchButton";
			}
			buttonListName = "Settings";
			break;
			
		case "TwitchButton":
			toSelect = "LanguagesButton";
			buttonListName = "Settings";
			break;

		case "LanguagesButton":
			toSelect = "DoneButtonSettings";
			buttonListName = "Settings";
			break;

		case "DoneButtonSettings":
			toSelect = "GameplayButton";
			buttonListName = "Settings";
			break;

		// ControlBindingsButton exists only in the first-launch graphics list, so it resolves
		// under firstGraphicsSelect.
		case "ControlBindingsButton":
			toSelect = "ResolutionButton";
			buttonListName = "FirstGraphics";
			break;

		//graphics settings

		case "ResolutionButton":
			toSelect = "FullScreenButton";
			// The same button names appear in two containers. The active state of
			// firstGraphicsSelect decides which one the lookup searches.
			if (firstGraphicsSelect.activeSelf)
			{
				buttonListName = "FirstGraphics";
			}
			else
			{
				buttonListName = "Graphics";
			}
			break;
			
		case "FullScreenButton":
			toSelect = "MonitorNumButton";
			if (firstGraphicsSelect.activeSelf)
			{
				buttonListName = "FirstGraphics";
			}
			else
			{
				buttonListName = "Graphics";
			}
			break;
			
		case "MonitorNumButton":
			// The first-launch list is shorter: Resolution, FullScreen, MonitorNum, Done,
			// ControlBindings. It goes straight from MonitorNum to Done.
			if (firstGraphicsSelect.activeSelf)
			{
				toSelect = "DoneButtonGraphics";
				buttonListName = "FirstGraphics";
			}
			else
			{
				toSelect = "LightingButton";
				buttonListName = "Graphics";
			}
			break;
			
		case "LightingButton":
			toSelect = "VSyncButton";
			buttonListName = "Graphics";
			break;
			
		case "VSyncButton":
			toSelect = "BorderlessWindowButton";
			buttonListName = "Graphics";
			break;
			
		case "BorderlessWindowButton":
			toSelect = "ResetDefaultsButtonGraphics";
			buttonListName = "Graphics";
			break;
		
		case "ResetDefaultsButtonGraphics":
			toSelect = "DoneButtonGraphics";
			buttonListName = "Graphics";
			break;
			
		case "DoneButtonGraphics":
			// Done wraps to the top of whichever graphics list is showing.
			if (firstGraphicsSelect.activeSelf)
			{
				toSelect = "ControlBindingsButton";
				buttonListName = "FirstGraphics";
			}
			else
			{
				toSelect = "ResolutionButton";
				buttonListName = "Graphics";
			}
			break;
		
		//audio settings
		case "MusicVolumeButton":
			toSelect = "SFXVolumeButton";
			buttonListName = "Audio";
			break;
		
		case "SFXVolumeButton":
			toSelect = "ResetDefaultsButtonAudio";
			buttonListName = "Audio";
			break;
			
		case "ResetDefaultsButtonAudio":
			toSelect = "DoneButtonAudio";
			buttonListName = "Audio";
			break;
		
		case "DoneButtonAudio":
			toSelect = "MusicVolumeButton";
			buttonListName = "Audio";
			break;

		//gameplay settings
		case "ScreenShakeButton":
			toSelect = "FreezeFrameButton";
			buttonListName = "Gameplay";
			break;
			
		case "FreezeFrameButton":
			// The Chinese build skips BloodButton. Console builds also skip AlienFXButton, so both
			// paths join at CoopCameraButton.
			if (gc.chineseVersion)
			{
				if (gc.consoleVersion)
				{
					toSelect = "CoopCameraButton";
				}
				else
				{
					toSelect = "AlienFXButton";
				}
			}
			else
			{
				toSelect = "BloodButton";
			}
			buttonListName = "Gameplay";
			break;
			
		case "BloodButton":
			if (gc.consoleVersion)
			{
				toSelect = "CoopCameraButton";
			}
			else
			{
				toSelect = "AlienFXButton";
			}
			buttonListName = "Gameplay";
			break;
			
		case "AlienFXButton":
			toSelect = "CoopCameraButton";
			buttonListName = "Gameplay";
			break;
			
		case "CoopCameraButton":
			toSelect = "FourPlayerCameraButton";
			buttonListName = "Gameplay";
			break;
			
		case "FourPlayerCameraButton":
			toSelect = "DamageNumbersButton";
			buttonListName = "Gameplay";
			break;
			
		case "DamageNumbersButton":
			toSelect = "ObjectGlowButton";
			buttonListName = "Gameplay";
			break;
			
		case "ObjectGlowButton":
			toSelect = "ShowPlayerIdentifierButton";
			buttonListName = "Gameplay";
			break;
			
		case "ShowPlayerIdentifierButton":
			toSelect = "TimerOnButton";
			buttonListName = "Gameplay";
			break;
		
		case "TimerOnButton":
			toSelect = "MinimapButton";
			buttonListName = "Gameplay";
			break;
		
		case "MinimapButton":
			toSelect = "AutoAimButton";
			buttonListName = "Gameplay";
			break;
	
		case "AutoAimButton":
			toSelect = "AutoSortInventoryButton";
			buttonListName = "Gameplay";
			break;
			
		case "AutoSortInventoryButton":
			toSelect = "AutoEquipWeaponsButton";
			buttonListName = "Gameplay";
			break;
		
		case "AutoEquipWeaponsButton":
			toSelect = "PvpButton";
			buttonListName = "Gameplay";
			break;
		
		case "PvpButton":
			toSelect = "SlowMotionMenus1PButton";
			buttonListName = "Gameplay";
			break;
		
		case "SlowMotionMenus1PButton":
			toSelect = "SlowMotionCinematic1PButton";
			buttonListName = "Gameplay";
			break;
			
		case "SlowMotionCinematic1PButton":
			toSelect = "ChangeSaveSlotButton";
			buttonListName = "Gameplay";
			break;
			
		case "ChangeSaveSlotButton":
			toSelect = "DeleteSaveDataButton";
			buttonListName = "Gameplay";
			break;
			
		case "DeleteSaveDataButton":
			toSelect = "ResetDefaultsButtonGameplay";
			buttonListName = "Gameplay";
			break;
		
		case "ResetDefaultsButtonGameplay":
			toSelect = "DoneButtonGameplay";
			buttonListName = "Gameplay";
			break;
			
		case "DoneButtonGameplay":
			toSelect = "ScreenShakeButton";
			buttonListName = "Gameplay";
			// Wrapping from the last gameplay option back to the first also scrolls the list back
			// to the top.
			curScrollBar.value = 1;
			break;
			
		case "PlayerNumButton":
			toSelect = "ControllerTypeButton";
			buttonListName = "ControlSetup";
			break;

		case "ControllerTypeButton":
			toSelect = "ControlSetup2Button";
			buttonListName = "ControlSetup";
			break;

		case "ControlSetup2Button":
			toSelect = "ControlSetup3Button";
			buttonListName = "ControlSetup";
			break;

		case "ControlSetup3Button":
			// Console builds skip the trackpad, keyboard camera speed and button-image rows, going
			// directly to the gamepad 1 camera speed.
			if (gc.consoleVersion)
			{
				toSelect = "CameraSpeedG1Button";
			}
			else
			{
				toSelect = "TrackpadModeButton";
			}
			buttonListName = "ControlSetup";
			break;
			
		case "TrackpadModeButton":
			toSelect = "CameraSpeedKeyboardButton";
			buttonListName = "ControlSetup";
			break;
		
		case "CameraSpeedKeyboardButton":
			toSelect = "CameraSpeedG1Button";
			buttonListName = "ControlSetup";
			break;
			
		case "CameraSpeedG1Button":
			toSelect = "VibrationG1Button";
			buttonListName = "ControlSetup";
			break;
			
		case "VibrationG1Button":
			// The same console skip repeats for each of the four gamepad groups: Vibration leads
			// to the next CameraSpeed instead of ButtonImages.
			if (gc.consoleVersion)
			{
				toSelect = "CameraSpeedG2Button";
			}
			else
			{
				toSelect = "ButtonImagesG1Button";
			}
			buttonListName = "ControlSetup";
			break;
			
		case "ButtonImagesG1Button":
			toSelect = "CameraSpeedG2Button";
			buttonListName = "ControlSetup";
			break;
			
		case "CameraSpeedG2Button":
			toSelect = "VibrationG2Button";
			buttonListName = "ControlSetup";
			break;
			
		case "VibrationG2Button":
			if (gc.consoleVersion)
			{
				toSelect = "CameraSpeedG3Button";
			}
			else
			{
				toSelect = "ButtonImagesG2Button";
			}
			buttonListName = "ControlSetup";
			break;
			
		case "ButtonImagesG2Button":
			toSelect = "CameraSpeedG3Button";
			buttonListName = "ControlSetup";
			break;
			
		case "CameraSpeedG3Button":
			toSelect = "VibrationG3Button";
			buttonListName = "ControlSetup";
			break;
			
		case "VibrationG3Button":
			if (gc.consoleVersion)
			{
				toSelect = "CameraSpeedG4Button";
			}
			else
			{
				toSelect = "ButtonImagesG3Button";
			}
			buttonListName = "ControlSetup";
			break;
			
		case "ButtonImagesG3Button":
			toSelect = "CameraSpeedG4Button";
			buttonListName = "ControlSetup";
			break;
			
		case "CameraSpeedG4Button":
			toSelect = "VibrationG4Button";
			buttonListName = "ControlSetup";
			break;
			
		case "VibrationG4Button":
			if (gc.consoleVersion)
			{
				toSelect = "ResetDefaultsButtonControlSetup";
			}
			else
			{
				toSelect = "ButtonImagesG4Button";
			}
			buttonListName = "ControlSetup";
			break;
			
		case "ButtonImagesG4Button":
			toSelect = "ResetDefaultsButtonControlSetup";
			buttonListName = "ControlSetup";
			break;
			
		case "ResetDefaultsButtonControlSetup":
			toSelect = "DoneButtonControlSetup";
			buttonListName = "ControlSetup";
			break;
			
		case "DoneButtonControlSetup":			
			// The wrap target differs by build: console returns to ControlSetup3Button and other
			// builds to ControllerTypeButton. The scroll bar is reset to the top as the list
			// wraps.
			if (gc.consoleVersion)
			{
				toSelect = "ControlSetup3Button";
			}
			else
			{
				toSelect = "ControllerTypeButton";
			}
			buttonListName = "ControlSetup";
			curScrollBar.value = 1;
			break;
			
		//gamepad binding setup
		case "ResetControlsButton":
			// With any other controller type toSelect stays empty, so focus stays on
			// ResetControlsButton.
			if (gc.playerAgent.controllerType == "Gamepad")
			{
				toSelect = "KeyAttack";
				buttonListName = "Gamepad";
			}
			break;
		
		case "KeyAttack":
			toSelect = "KeyCancel";
			buttonListName = "Gamepad";
			break;
			
		case "KeyCancel":
			toSelect = "KeyInteract";
			buttonListName = "Gamepad";
			break;
		
		case "KeyInteract":
			toSelect = "KeyUseHealth";
			buttonListName = "Gamepad";
			break;
		
		case "KeyUseHealth":
			toSelect = "KeyInventory";
			buttonListName = "Gamepad";
			break;
		
		case "KeyInventory":
			toSelect = "KeyQuests";
			buttonListName = "Gamepad";
			break;
		
		case "KeyQuests":
			toSelect = "KeyStats";
			buttonListName = "Gamepad";
			break;
		
		// The last control of the first binding column leaves the gamepad panel for
		// DoneButtonControlSetup, which is resolved in the ControlSetup container.
		case "KeyStats":
			toSelect = "DoneButtonControlSetup";
			buttonListName = "ControlSetup";
			break;
		
		// Second binding column, which also exits to DoneButtonControlSetup from its last control,
		// KeyMenuJ.
		case "KeySelectUp":
			toSelect = "KeySelectDown";
			buttonListName = "Gamepad";
			break;
			
		case "KeySelectDown":
			toSelect = "KeySelectLeft";
			buttonListName = "Gamepad";
			break;
		
		case "KeySelectLeft":
			toSelect = "KeySelectRight";
			buttonListName = "Gamepad";
			break;
		
		case "KeySelectRight":
			toSelect = "KeySelectNext";
			buttonListName = "Gamepad";
			break;
			
		case "KeySelectNext":
			toSelect = "KeySelectPrev";
			buttonListName = "Gamepad";
			break;
		
		case "KeySelectPrev":
			toSelect = "KeyMenuJ";
			buttonListName = "Gamepad";
			break;
			
		case "KeyMenuJ":
			toSelect = "DoneButtonControlSetup";
			buttonListName = "ControlSetup";
			break;
			

		//languages
		case "EnglishButton":
			toSelect = "ChineseButton";
			buttonListName = "Languages";
			break;
		case "ChineseButton":
			toSelect = "GermanButton";
			buttonListName = "Languages";
			break;
		case "GermanButton":
			toSelect = "SpanishButton";
			buttonListName = "Languages";
			break;
		case "SpanishButton":
			toSelect = "BrazilianButton";
			buttonListName = "Languages";
			break;
		case "BrazilianButton":
			toSelect = "RussianButton";
			buttonListName = "Languages";
			break;
		case "RussianButton":
			toSelect = "FrenchButton";
			buttonListName = "Languages";
			break;
		case "FrenchButton":
			toSelect = "KoreanButton";
			buttonListName = "Languages";
			break;
		case "KoreanButton":
			// Console builds have no fan translation toggle.
			if (gc.consoleVersion)
			{
				toSelect = "DoneButtonLanguages";
			}
			else
			{
				toSelect = "FanTranslationsOnButton";
			}
			buttonListName = "Languages";
			break;
		case "FanTranslationsOnButton":
			toSelect = "DoneButtonLanguages";
			buttonListName = "Languages";
			break;
		case "DoneButtonLanguages":
			toSelect = "EnglishButton";
			buttonListName = "Languages";
			// Wrapping to EnglishButton scrolls the language list back to the top.
			curScrollBar.value = 1;
			break;
			
		//twitch
		case "TwitchOnButton":
			toSelect = "TwitchNameButton";
			buttonListName = "Twitch";
			break;
		
		case "TwitchNameButton":
			toSelect = "TwitchChannelButton";
			buttonListName = "Twitch";
			break;
			
		case "TwitchChannelButton":
			toSelect = "TwitchOAuthButton";
			buttonListName = "Twitch";
			break;
			
		case "TwitchOAuthButton":
			toSelect = "TwitchVoteDurationButton";
			buttonListName = "Twitch";
			break;
		
		case "TwitchVoteDurationButton":
			toSelect = "TwitchTraitsButton";
			buttonListName = "Twitch";
			break;
		
		case "TwitchTraitsButton":
			toSelect = "TwitchLevelFeelingsButton";
			buttonListName = "Twitch";
			break;
			
		case "TwitchLevelFeelingsButton":
			toSelect = "TwitchRewardsButton";
			buttonListName = "Twitch";
			break;
		
		case "TwitchRewardsButton":
			toSelect = "ResetDefaultsButtonTwitch";
			buttonListName = "Twitch";
			break;
		
		case "ResetDefaultsButtonTwitch":
			toSelect = "DoneButtonTwitch";
			buttonListName = "Twitch";
			break;
			
		case "DoneButtonTwitch":
			toSelect = "TwitchOnButton";
			buttonListName = "Twitch";
			// Wrapping to the first Twitch option resets the scroll to the top.
			curScrollBar.value = 1;
			break;
			
		case "StartButton":
			toSelect = "StartButton2";
			buttonListName = "CharacterSelect";
			break;
			
		case "StartButton2":
			// The free build has only two player slots, so StartButton2 leads straight to the back
			// button.
			if (gc.freeVersion)
			{
				toSelect = "StartBackButton";
			}
			else
			{
				toSelect = "StartButton3";
			}
			buttonListName = "CharacterSelect";
			break;
			
		case "StartButton3":
			toSelect = "StartButton4";
			buttonListName = "CharacterSelect";
			break;
			
		case "StartButton4":
			toSelect = "StartBackButton";
			buttonListName = "CharacterSelect";
			break;
			
		case "StartBackButton":
			toSelect = "StartButton";
			buttonListName = "CharacterSelect";
			break;
			
		//character creation
		//character appearance
		case "BodyType":
			// The appearance controls form a cycle that ends with Randomize and wraps back to
			// BodyType.
			toSelect = "BodyColor";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "BodyColor":
			toSelect = "HairType";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "HairType":
			toSelect = "HairColor";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "HairColor":
			toSelect = "FacialHair";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "FacialHair":
			toSelect = "SkinColor";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "SkinColor":
			toSelect = "LegsColor";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "LegsColor":
			toSelect = "EyesType";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "EyesType":
			toSelect = "EyesColor";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "EyesColor":
			toSelect = "StartingHeadPiece";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "StartingHeadPiece":
			toSelect = "Randomize";
			buttonListName = "CharacterCreationAppearance";
			break;
		case "Randomize":
			toSelect = "BodyType";
			buttonListName = "CharacterCreationAppearance";
			break;

		//attributes
		case "Endurance":
			// The four attributes form a closed cycle.
			toSelect = "Speed";
			buttonListName = "CharacterCreationAttributes";
			break;
		case "Speed":
			toSelect = "Strength";
			buttonListName = "CharacterCreationAttributes";
			break;
		case "Strength":
			toSelect = "Accuracy";
			buttonListName = "CharacterCreationAttributes";
			break;
		case "Accuracy":
			toSelect = "Endurance";
			buttonListName = "CharacterCreationAttributes";
			break;

		//basic details
		case "CharacterName":
			// The two basic detail fields alternate with each other.
			toSelect = "CharacterDescription";
			buttonListName = "CharacterCreationBasicDetails";
			break;
		case "CharacterDescription":
			toSelect = "CharacterName";
			buttonListName = "CharacterCreationBasicDetails";
			break;
	}
						
	// A non-empty toSelect means a case or the listing branch chose a target. For a listing step,
	// curSelected is already the new entry, so the hover flag is cleared on the entry that was
	// just focused.
	if (toSelect != string.Empty)
	{
		curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
		if (toSelect == "GameBrowserTop")
		{
			// Example: pressing down on RefreshGamesButton with no games found sends focus to
			// GoBackButtonMultiplayerJoin. Because buttonListName is already MultiplayerJoin, that
			// name is looked up under multiplayerJoinContent.
			if (matchHelpers.Count == 0)
			{
				toSelect = "GoBackButtonMultiplayerJoin";
			}
			else
			{
				// toSelect keeps the marker value here, which makes the check below skip the name
				// lookup.
				curSelected = matchHelpers[0].GetComponent<Selectable>();
			}
		}
				
		// Transform.Find with a plain name searches only direct children and returns null if there
		// is no match. Every target name must therefore be an immediate child of its container, or
		// GetComponent is called on null.
		if (toSelect != "GameBrowserTop" && toSelect != "GameListing")
		{
			if (buttonListName == "Home")
			{
				// The Home buttons are direct children of this menu object itself.
				curSelected = transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "GameStartMenu")
			{
				curSelected = gameStartMenuContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "DailyRun")
			{
				curSelected = dailyRunScreenContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "MultiplayerMenu")
			{
				curSelected = multiplayerMenuContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "MultiplayerHost")
			{
				curSelected = multiplayerHostContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "MultiplayerJoin")
			{
				curSelected = multiplayerJoinContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "MultiplayerLAN")
			{
				curSelected = multiplayerLANContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "MultiplayerSettings")
			{
				curSelected = multiplayerSettingsContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Settings")
			{
				curSelected = settingsContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "ControlSetup")
			{
				curSelected = controlSetupContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Gamepad")
			{
				// Gamepad binding buttons sit one level deeper, under the GamepadControls child of
				// the control setup content.
				curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Graphics")
			{
				curSelected = settingsGraphicsContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "FirstGraphics")
			{
				curSelected = firstGraphicsSelect.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Audio")
			{
				curSelected = settingsAudioContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Gameplay")
			{
				curSelected = settingsGameplayContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Languages")
			{
				curSelected = settingsLanguagesContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "Twitch")
			{
				curSelected = settingsTwitchContent.transform.Find(toSelect).GetComponent<Selectable>();
			}
			else if (buttonListName == "CharacterSelect")
			{
				curSelected = characterSelect.transform.Find(toSelect).GetComponent<Selectable>();
			}
			
			else if (buttonListName == "CharacterCreationAppearance")
			{
				curSelected = gc.mainGUI.characterCreationScript.appearance.transform.Find(toSelect).GetComponent<Selectable>();
				// The new selection is also copied into the character creation script, which keeps
				// its own current selection for each panel.
				gc.mainGUI.characterCreationScript.curSelectedAppearance = curSelected;
			}
			else if (buttonListName == "CharacterCreationAttributes")
			{
				curSelected = gc.mainGUI.characterCreationScript.attributesMenu.transform.Find(toSelect).GetComponent<Selectable>();
				gc.mainGUI.characterCreationScript.curSelectedAttributes = curSelected;
			}
			else if (buttonListName == "CharacterCreationBasicDetails")
			{
				curSelected = gc.mainGUI.characterCreationScript.basicDetails.transform.Find(toSelect).GetComponent<Selectable>();
				gc.mainGUI.characterCreationScript.curSelectedBasicDetails = curSelected;
			}
			
			// Example: with curNumChoices = 12, each step moves the bar by 40 / (4 * 40) = 0.25.
			// The bar is only nudged when the new control is positioned below scrollHelperS, and
			// never in demo mode.
			if (!gc.demoMode)
			{
				Vector3 thePos = curSelected.transform.position;
				// The null check comes after the position comparison, so it only guards the write
				// to curScrollBar.
				if (thePos.y < scrollHelperS.position.y && curScrollBar != null) 
				{
					curScrollBar.value -= 40f / ((curNumChoices - 8f) * 40f);
				}
			}
		}
	}
}

}
