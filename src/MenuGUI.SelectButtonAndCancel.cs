/*
 * Turns a confirm press on the highlighted menu element into the matching menu action, polls
 * gamepad navigation each frame, and resizes the game-browser column headings. SelectButton reads
 * curSelected and returns early when nothing is selected. An element whose name contains
 * "GameListing" goes to its MenuButtonHelper. Any other name is matched exactly against a switch
 * that opens or closes screens, starts games, rebinds keys, changes language or opens the virtual
 * keyboard for text entry. Update calls GamepadNavigation once per frame. SetSizeOfHeadings runs
 * as a coroutine: it waits a frame, then widens each named heading from the width of its Text
 * child.
 */
using System.Collections;
using UnityEngine;


public partial class MenuGUI : MonoBehaviour
{
	/// <summary>
	/// Dispatch depends only on the selected GameObject's name, so renaming an object in the scene
	/// silently removes its action. A name that matches no case and does not contain "GameListing"
	/// falls through the switch and does nothing.
	/// </summary>
	public void SelectButton()
	{
		// With nothing selected there is no name to read, so the method returns before touching
		// curSelected.name.
		if(curSelected == null)
		{
			return;
		}
		// The listing check runs before the switch and uses Contains rather than equality, so
		// listing entries can carry any extra text in their names and still reach
		// PressedJoinMatch. They return early and never reach the switch.
		if(curSelected.name.Contains("GameListing"))
		{
			// GetComponent returns null when the listing has no MenuButtonHelper, so every object
			// named this way must carry one or this call throws.
			curSelected.GetComponent<MenuButtonHelper>().PressedJoinMatch();
			return;
		}
        // The match is exact and case-sensitive. Each case ends with break, so at most one action
        // runs per press.
        switch (curSelected.name)
        {
            case "ResumeGame":
                PressedReturnToGame();
                break;
            case "StartNewGame":
                PressedRestartGame();
                break;
            case "SettingsButton":
                PressedSettings();
                break;
            case "ReadThisButton":
                PressedReadThis();
                break;
            case "GiveFeedback":
                PressedFeedbackButton();
                break;
            case "Quit":
                PressedQuitGame();
                break;
            case "DailyRunButton":
                PressedDailyRunScreen();
                break;
            case "StartDailyRunButton":
                PressedStartDailyRun();
                break;
            case "DailyRunLeaderboardsButton":
                PressedDailyRunLeaderboards();
                break;
            case "MultiplayerMenuButton":
                PressedMultiplayerMenu();
                break;
            case "MultiplayerHostButton":
                PressedMultiplayerHost();
                break;
            case "MultiplayerJoinButton":
                PressedMultiplayerJoin();
                break;
            case "MultiplayerLANButton":
                PressedMultiplayerLAN();
                break;
            case "MultiplayerSettingsButton":
                PressedMultiplayerSettings();
                break;
            case "StartHostMatchButton":
                PressedStartHostMatch();
                break;
            case "ResumeHostMatchButton":
                PressedResumeHostMatch();
                break;
            case "RefreshGamesButton":
                PressedRefreshMatches();
                break;
            case "StartLANHostButton":
                PressedStartLANHostButton();
                break;
            case "ResumeLANHostButton":
                PressedResumeLANHostButton();
                break;
            case "StartLANClientButton": 
                PressedStartLANClientButton();
                break;
            case "ControlBindingsButton":
                PressedControlBindings();
                break;
            case "ControlSetupButton": 
                PressedControlSetup();
                break;
            case "ControlSetup2Button":
                PressedControlSetup2();
                break;
            case "ControlSetup3Button":
                PressedControlSetup3();
                break;
			case "GraphicsButton":
                PressedSettingsGraphics();
                break;
            case "AudioButton":
                PressedSettingsAudio();
                break;
            case "GameplayButton":
                PressedSettingsGameplay();
                break;
            case "LanguagesButton":
                PressedSettingsLanguages();
                break;
            case "TwitchButton":
                PressedSettingsTwitch();
                break;
            case "NoButton":
                PressedNoButton();
                break;
            case "YesButton":
                PressedYesButton();
                break;
            case "OKButton":
                PressedOKButton();
                break;
            case "NoThanksButton":
                PressedNoThanksButton();
                break;
            case "SubmitPasswordButton":
                PressedSubmitPasswordButton();
                break;
            case "CancelConnectingButton":
                PressedCancelConnectingButton();
                break;
            // Each Key button passes its action name to PressedChangeKey: the button name with the
            // "Key" prefix removed, e.g. "KeySelectUp" becomes "SelectUp".
            case "KeyAttack":
                PressedChangeKey("Attack");
                break;
            case "KeyCancel":
                PressedChangeKey("Cancel");
                break;
            case "KeyInteract":
                PressedChangeKey("Interact");
                break;
            case "KeyUseHealth":
                PressedChangeKey("UseHealth");
                break;
            case "KeyInventory":
                PressedChangeKey("Inventory");
                break;
            case "KeyQuests":
                PressedChangeKey("Quests");
                break;
            case "KeyStats":
                PressedChangeKey("Stats");
                break;
            case "KeySelectUp":
                PressedChangeKey("SelectUp");
                break;
            case "KeySelectDown":
                PressedChangeKey("SelectDown");
                break;
            case "KeySelectLeft":
                PressedChangeKey("SelectLeft");
                break;
            case "KeySelectRight":
                PressedChangeKey("SelectRight");
                break;
            case "KeySelectNext":
                PressedChangeKey("SelectNext");
                break;
            case "KeySelectPrev":
                PressedChangeKey("SelectPrev");
                break;
            case "KeyMenuJ":
                PressedChangeKey("MenuJ");
                break;
            case "ResetControlsButton":
                PressedResetControls();
                break;
            case "DeleteSaveDataButton":
                PressedDeleteSaveData();
                break;
            case "ResetDefaultsButtonGraphics":
                PressedResetDefaultsGraphics();
                break;
            case "ResetDefaultsButtonAudio":
                PressedResetDefaultsAudio();
                break;
            case "ResetDefaultsButtonGameplay":
                PressedResetDefaultsGameplay();
                break;
            case "ResetDefaultsButtonControlSetup":
                PressedResetDefaultsControlSetup();
                break;
            case "ResetDefaultsButtonTwitch":
                PressedResetDefaultsTwitch();
                break;
            case "GoBackButtonGameStartMenu":
                PressedCloseGameStartMenu();
                break;
            case "GoBackButtonDailyRun":
                PressedCloseDailyRunScreen();
                break;
            case "GoBackButtonMultiplayerMenu":
                PressedCloseMultiplayerMenu();
                break;
            case "GoBackButtonMultiplayerHost":
                PressedCloseMultiplayerHost();
                break;
            case "GoBackButtonMultiplayerJoin":
                PressedCloseMultiplayerJoin();
                break;
            case "GoBackButtonMultiplayerLAN":
                PressedCloseMultiplayerLAN();
                break;
            case "GoBackButtonMultiplayerSettings":
                PressedCloseMultiplayerSettings();
                break;
            case "DoneButtonSettings":
                PressedCloseSettings();
                break;
            case "DoneButtonGraphics":
                // The graphics Done button has two roles. While firstGraphicsSelect is active, it
                // closes only that panel. Otherwise it closes the graphics settings screen, so two
                // presses may be needed to leave.
                if (firstGraphicsSelect.activeSelf)
                {
                    CloseFirstGraphicsSelect();
                }
                else
                {
                    PressedCloseSettingsGraphics();
                }
                break;
            case "DoneButtonAudio":
                PressedCloseSettingsAudio();
                break;
            case "DoneButtonGameplay":
                PressedCloseSettingsGameplay();
                break;
            case "DoneButtonControlSetup":
                PressedCloseControlSetup();
                break;
            case "DoneButtonLanguages":
                PressedCloseSettingsLanguages();
                break;
            case "DoneButtonTwitch":
                PressedCloseSettingsTwitch();
                break;
            case "HomeBaseButton":
                PressedHomeBase();
				break;
            case "QuickStartButton":
                // Quick start does not start a game directly. It opens character selection with
                // the "QuickStart" mode string.
                OpenCharSelect("QuickStart");
                break;
            // TwoPlayerStartButton and StartButton2 both start with a count of 2. The StartButton
            // family maps its suffix to the count, and no suffix means 1.
            case "TwoPlayerStartButton":
                PressedStartGame(2);
                break;
            case "StartButton":
                PressedStartGame(1);
                break;
            case "StartButton2":
                PressedStartGame(2);
                break;
            case "StartButton3":
                PressedStartGame(3);
                break;
            case "StartButton4":
                PressedStartGame(4);
                break;
            case "StartBackButton":
                PressedCloseCharSelect();
                break;
            // This is the only close case here that also plays the "CloseMenu" sound itself,
            // through gc.audioHandler for gc.playerAgent.
            case "ReadThisCloseButton":
                CloseReadThis();
                gc.audioHandler.PlayMust(gc.playerAgent, "CloseMenu");
                break;
            case "HostNameButton":
                // virtualKeyboardType is set before AccessVirtualKeyboard runs, so it already
                // holds this button's name when the keyboard opens. The same pattern repeats for
                // every text-entry button below.
                virtualKeyboardType = "HostNameButton";
                AccessVirtualKeyboard();
                break;
            // This player-name case, like ClientPlayerNameButton, is matched but takes no action,
            // so pressing it does nothing.
            case "HostPlayerNameButton":
                break;
            case "HostPasswordButton":
                virtualKeyboardType = "HostPasswordButton";
                AccessVirtualKeyboard();
                break;
            case "ClientPlayerNameButton":
                break;
            case "LANPlayerNameButton":
                virtualKeyboardType = "LANPlayerNameButton";
                AccessVirtualKeyboard();
                break;
            case "LANHostPortButton":
                virtualKeyboardType = "LANHostPortButton";
                AccessVirtualKeyboard();
                break;
            case "LANClientAddressButton":
                virtualKeyboardType = "LANClientAddressButton";
                AccessVirtualKeyboard();
                break;
            case "LANClientPortButton":
                virtualKeyboardType = "LANClientPortButton";
                AccessVirtualKeyboard();
                break;
            case "TwitchNameButton":
                virtualKeyboardType = "TwitchNameButton";
                AccessVirtualKeyboard();
                break;
            case "TwitchChannelButton":
                virtualKeyboardType = "TwitchChannelButton";
                AccessVirtualKeyboard();
                break;
            case "TwitchOAuthButton":
                virtualKeyboardType = "TwitchOAuthButton";
                AccessVirtualKeyboard();
                break;
            // Each language button passes a lowercase identifier to PressedChangeLanguage. The
            // identifier is not always the button's language word, e.g. ChineseButton passes
            // "schinese" and KoreanButton passes "koreana".
            case "EnglishButton":
                PressedChangeLanguage("english");
                break;
            case "ChineseButton":
                PressedChangeLanguage("schinese");
                break;
            case "GermanButton":
                PressedChangeLanguage("german");
                break;
            case "SpanishButton":
                PressedChangeLanguage("spanish");
                break;
            case "BrazilianButton":
                PressedChangeLanguage("brazilian");
                break;
            case "RussianButton":
                PressedChangeLanguage("russian");
                break;
            case "FrenchButton":
                PressedChangeLanguage("french");
                break;
            case "KoreanButton":
                PressedChangeLanguage("koreana");
                break;
			case "Randomize":
				// Reaches through gc.mainGUI to the character creation script, so
				// gc.mainGUI.characterCreationScript must be assigned whenever the Randomize
				// element can be selected.
				gc.mainGUI.characterCreationScript.RandomizeAppearance();
				break;
			case "CharacterName":
                virtualKeyboardType = "CharacterName";
                AccessVirtualKeyboard();
                break;
			case "CharacterDescription":
                virtualKeyboardType = "CharacterDescription";
                AccessVirtualKeyboard();
                break;
        }
	}

	public void Cancel()
	{
	}
    /// <summary>
    /// Unity calls Update once per frame while this component is enabled, so gamepad navigation is
    /// polled continuously. SelectButton is not called from here.
    /// </summary>
    private void Update()
    {
		GamepadNavigation();
    }

    /// <summary>
    /// Sizes each browser column heading from the measured width of its text label. It must be
    /// started with StartCoroutine, since calling it directly only creates the iterator and runs
    /// none of its body.
    /// </summary>
    private IEnumerator SetSizeOfHeadings(Transform gameBrowserHeadings)
    {
        // Yielding null resumes on the next frame, so the widths read below are the Text sizes as
        // they stand one frame after the coroutine starts, not at the moment it was started.
        yield return null;

        // Every name listed here must be a direct child of gameBrowserHeadings, because
        // Transform.Find returns null for a missing child and the GetComponent call on the next
        // line would then throw.
        string[] headingNames = new string[]
        {
            "PasswordProtectedHeading",
            "NumPlayersHeading",
            "GameNameHeading",
            "HostNameHeading",
            "LevelNameHeading",
            "MutatorsHeading",
            "VersionNumHeading"
        };

        foreach (string headingName in headingNames)
        {
            RectTransform heading = gameBrowserHeadings.Find(headingName).GetComponent<RectTransform>();
            // Each heading also needs a child named "Text" with a RectTransform. Only its
            // sizeDelta.x is used.
            float textWidth = heading.transform.Find("Text").GetComponent<RectTransform>().sizeDelta.x;
            // The new width is half the text width plus 20, and the height is kept. For example, a
            // text width of 200 gives 200 * 0.5 + 20 = 120, and a width of 0 still leaves 20.
            heading.sizeDelta = new Vector2(textWidth * 0.5f + 20f, heading.sizeDelta.y);
        }
    }
}
