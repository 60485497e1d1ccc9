/*
 * Runs the settings menu and its sub-pages: graphics, audio, gameplay, languages, Twitch and
 * control setup. Each Open method shows a panel and clears mouseEnteredSlot on the button that was
 * selected. It then moves curSelected to the panel's first button, points instructionText at that
 * panel's label, sets curNumChoices, resets the scrollbar and refreshes every option label. Each
 * sub-page Close method saves settings unless debugMode is on, hides the panel, clears the hover
 * flags and returns selection to the matching button on the main settings panel. Some Close
 * methods read fields captured by their Open counterpart, so a page must be opened before it is
 * closed.
 */
using System.Collections;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour {
    /// <summary>
    /// In demo mode the settings panel is never shown. Both players are set to "Gamepad" and
    /// PressedStartGame(2) is called instead.
    /// </summary>
    public void OpenSettings() {
        if (gc.demoMode) {
            gc.sessionDataBig.player1Controller = "Gamepad";
            gc.sessionDataBig.player2Controller = "Gamepad";
            PressedStartGame(2);
        } else {
            settings.SetActive(true);
            instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
            instructionText.text = string.Empty;
            // Clears mouseEnteredSlot on the previously selected button before curSelected is
            // replaced, so the old button doesn't keep that flag.
            curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            curSelected = settingsContent.transform.Find("GameplayButton").GetComponent<Selectable>();
        }
    }

    /// <summary>
    /// Saves nothing, unlike the sub-page Close methods. It returns selection to SettingsButton on
    /// the title screen and to ReadThisButton elsewhere.
    /// </summary>
    public void CloseSettings() {
        settings.SetActive(false);
        foreach (Transform child in settingsContent.transform) {
            // Children without a MenuButtonHelper, such as plain labels, are skipped.
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        if (titleScreen) {
            curSelected = transform.Find("SettingsButton").GetComponent<Selectable>();
        } else {
            curSelected = transform.Find("ReadThisButton").GetComponent<Selectable>();
        }
    }

    public void OpenSettingsGraphics() {
        settingsGraphics.SetActive(true);
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = settingsGraphicsContent.transform.Find("ResolutionButton").GetComponent<Selectable>();
        instructionText = settingsGraphics.transform.Find("InstructionText").GetComponent<Text>();
        instructionText.text = string.Empty;
        // Graphics has 8 rows. Unlike the gameplay, languages and control-setup pages, this page
        // doesn't resize its content rect from curNumChoices.
        curNumChoices = 8f;
        curScrollBar = settingsGraphics.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        // Each time the page opens, the scroll position is reset to the value 1.
        curScrollBar.value = 1f;

        SetLightingTypeText();
        SetVSyncText();
        SetMonitorNumText();
        // A snapshot of the stored full-screen flag, taken as the page opens.
        // CloseSettingsGraphics compares it with the stored flag to tell whether the user toggled
        // full screen.
        fullScreen = gc.sessionDataBig.fullScreen;
        SetFullScreenText();

        // resNum becomes the index of the supported mode whose size equals the current window. The
        // loop doesn't break, so the last match wins. For example, with [1280x720, 1920x1080@60,
        // 1920x1080@144] and a 1920x1080 window, resNum is 2. If nothing matches, resNum keeps its
        // old value. Both copies are set equal here so that a later change can be detected.
        resolutions = Screen.resolutions;
        int num = 0;
        foreach (Resolution res in resolutions) {
            if (res.width == Screen.width && res.height == Screen.height) {
                resNum = num;
                gc.sessionDataBig.resNum = resNum;
            }
            num++;
        }
        SetResolutionText();
    }

    public void CloseSettingsGraphics() {
        if (!gc.debugMode) {
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();

            // The two resNum copies and the two fullScreen values were equal when the page opened,
            // so this is true only after the user changed one of them. The new mode uses the
            // stored full-screen flag. resNum indexes the array captured in OpenSettingsGraphics.
            // In debug mode nothing is saved or applied.
            if (resNum != gc.sessionDataBig.resNum || fullScreen != gc.sessionDataBig.fullScreen) {
                SetResolution(resolutions[resNum].width, resolutions[resNum].height, gc.sessionDataBig.fullScreen);
            }
        }
        settingsGraphics.SetActive(false);
        foreach (Transform child in settingsGraphicsContent.transform) {
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        // Selection returns to GraphicsButton, and instructionText goes back to the main settings
        // label.
        curSelected = settingsContent.transform.Find("GraphicsButton").GetComponent<Selectable>();
        instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
    }

    /// <summary>
    /// Resets full screen, lighting and vSync but leaves the resolution as it is. vSync takes
    /// effect at once through QualitySettings. The full-screen change is only applied when the page
    /// closes, through the comparison in CloseSettingsGraphics.
    /// </summary>
    public void ResetDefaultsGraphics() {
        gc.sessionDataBig.fullScreen = true;
        SetFullScreenText();

        lightingType = "Full";
        SetLightingTypeText();

        QualitySettings.vSyncCount = 1;
        gc.sessionDataBig.vSyncEnabled = true;
        SetVSyncText();
    }

    /// <summary>
    /// Unity applies a resolution switch only once the current frame finishes. The aspect update is
    /// therefore deferred by a coroutine, and it is skipped in debug mode.
    /// </summary>
    public void SetResolution(int width, int height, bool fullScreen) {
        Screen.SetResolution(width, height, fullScreen);
        if (!gc.debugMode) {
            StartCoroutine(SetResolutionAspectWait());
        }
    }

    IEnumerator SetResolutionAspectWait() {
        // Waits one frame so that the camera's aspect reflects the new screen size.
        yield return null;
        SetResolutionAspect();
    }

    /// <summary>
    /// Refetches gc from the static GameController.gameController, so the method works even when
    /// called before this menu's gc field is set.
    /// </summary>
    public void SetResolutionAspect() {
        gc = GameController.gameController;
        // Aspect ratios above 1.8 set matchWidthOrHeight to 1, so the canvases scale by height,
        // and everything else uses 0, scaling by width. For example, 1920x1080 gives 1.78, which
        // becomes 0, while 2560x1080 gives 2.37, which becomes 1. mainGUI and nonClickableGUI are
        // used without a null check, while the numbered copies and nuggetDisplay are checked.
        if (gc.cameraScript.GetComponent<Camera>().aspect > 1.8f) {
            gc.mainGUI.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            if (gc.mainGUI2 != null) {
                gc.mainGUI2.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            if (gc.mainGUI3 != null) {
                gc.mainGUI3.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            if (gc.mainGUI4 != null) {
                gc.mainGUI4.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            gc.nonClickableGUI.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            if (gc.nonClickableGUI2 != null) {
                gc.nonClickableGUI2.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            if (gc.nonClickableGUI3 != null) {
                gc.nonClickableGUI3.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            if (gc.nonClickableGUI4 != null) {
                gc.nonClickableGUI4.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            if (gc.nuggetDisplay != null) {
                gc.nuggetDisplay.GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;
            }
            // Letterbox sides are removed only once loading is complete, and only in the wide
            // branch; the other branch doesn't touch the fader.
            if (gc.loadComplete) {
                gc.mainGUI.fader.GetComponent<Fader>().RemoveLetterboxSides();
            }
        } else {
            gc.mainGUI.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            if (gc.mainGUI2 != null) {
                gc.mainGUI2.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            if (gc.mainGUI3 != null) {
                gc.mainGUI3.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            if (gc.mainGUI4 != null) {
                gc.mainGUI4.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            gc.nonClickableGUI.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            if (gc.nonClickableGUI2 != null) {
                gc.nonClickableGUI2.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            if (gc.nonClickableGUI3 != null) {
                gc.nonClickableGUI3.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            if (gc.nonClickableGUI4 != null) {
                gc.nonClickableGUI4.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
            if (gc.nuggetDisplay != null) {
                gc.nuggetDisplay.GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
            }
        }
    }

    public void OpenSettingsAudio() {
        settingsAudio.SetActive(true);
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = settingsAudioContent.transform.Find("MusicVolumeButton").GetComponent<Selectable>();
        instructionText = settingsAudio.transform.Find("InstructionText").GetComponent<Text>();
        instructionText.text = string.Empty;
        // The audio page has 4 rows.
        curNumChoices = 4f;
        curScrollBar = settingsAudio.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        curScrollBar.value = 1f;
        SetMusicVolText();
        SetSFXVolText();
    }

    public void CloseSettingsAudio() {
        if (!gc.debugMode) {
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
        }
        settingsAudio.SetActive(false);
        foreach (Transform child in settingsAudioContent.transform) {
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        curSelected = settingsContent.transform.Find("AudioButton").GetComponent<Selectable>();
        instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
    }

    /// <summary>
    /// Music is reset to 60 and SFX to 70. Each is written to this menu's field, to sessionDataBig
    /// and to gc. Only music is pushed to the audio handler right away, through SetMusicVol.
    /// </summary>
    public void ResetDefaultsAudio() {
        musicVol = 60;
        gc.sessionDataBig.musicVolume = musicVol;
        gc.musicVolume = musicVol;
        gc.audioHandler.SetMusicVol();
        SetMusicVolText();

        SFXVol = 70;
        gc.sessionDataBig.SFXVolume = SFXVol;
        gc.SFXVolume = SFXVol;
        SetSFXVolText();
    }

    public void OpenSettingsGameplay() {
        settingsGameplay.SetActive(true);
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = settingsGameplayContent.transform.Find("ScreenShakeButton").GetComponent<Selectable>();
        instructionText = settingsGameplay.transform.Find("InstructionText").GetComponent<Text>();
        instructionText.text = string.Empty;
        // The base count is 21 rows, less one each for consoleVersion and chineseVersion. For
        // example, console plus Chinese gives 19.
        if (gc.consoleVersion) {
            if (gc.chineseVersion) {
                curNumChoices = 19f;
            } else {
                curNumChoices = 20f;
            }
        } else {
            if (gc.chineseVersion) {
                curNumChoices = 20f;
            } else {
                curNumChoices = 21f;
            }
        }
        // The content height is rows times 80, so 21 rows make it 1680 units tall. The width delta
        // stays 0.
        settingsGameplayContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, curNumChoices * 80f);
        curScrollBar = settingsGameplay.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        curScrollBar.value = 1f;
        SetScreenShakeText();
        SetBloodTypeText();
        SetAlienFXText();
        Set2PlayerCameraText();
        Set4PlayerCameraText();
        SetFreezeFrameText();
        SetDamageNumbersText();
        SetObjectGlowText();
        SetMinimapText();
        SetAutoAimText();
        SetAutoSortInventoryText();
        SetAutoEquipWeaponsText();
        SetPvpText();
        SetSlowMotionMenusText();
        SetSlowMotionCinematicText();
        SetShowPlayerIdentifierText();
        SetTimerOnText();
        saveSlotSetting = gc.sessionDataBig.saveSlot;
        // Remembers the save slot as it was on opening, so CloseSettingsGameplay can tell whether
        // the user changed it.
        startingSaveSlotSetting = saveSlotSetting;
        SetSaveSlotText();
    }

    public void CloseSettingsGameplay() {
        if (!gc.debugMode) {
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
        }
        settingsGameplay.SetActive(false);
        foreach (Transform child in settingsGameplayContent.transform) {
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        curSelected = settingsContent.transform.Find("GameplayButton").GetComponent<Selectable>();
        instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
        // A changed save slot raises a confirmation screen after settings are saved and selection
        // is restored. yesNoType must be set before OpenYesNoScreen is called, as DeleteSaveData
        // also does.
        if (saveSlotSetting != startingSaveSlotSetting) {
            yesNoType = "SaveSlotWarning";
            OpenYesNoScreen();
        }
    }

    /// <summary>
    /// The save slot is not reset. Several flags are written to both gc and sessionDataBig, while
    /// the rest are written only to sessionDataBig.
    /// </summary>
    public void ResetDefaultsGameplay() {
        gc.screenShakeDisabled = false;
        gc.sessionDataBig.screenShakeDisabled = gc.screenShakeDisabled;
        SetScreenShakeText();
        // The default blood setting is off for the Chinese version and on otherwise.
        if (gc.chineseVersion) {
            gc.bloodEnabled = false;
        } else {
            gc.bloodEnabled = true;
        }
        gc.sessionDataBig.bloodEnabled = gc.bloodEnabled;
        SetBloodTypeText();
        gc.sessionDataBig.alienFXEnabled = true;
        SetAlienFXText();
        gc.sessionDataBig.splitScreenMode = "FullAndSplit";
        Set2PlayerCameraText();
        gc.sessionDataBig.splitScreenModeFourPlayer = "Full";
        Set4PlayerCameraText();
        gc.freezeFramesDisabled = false;
        gc.sessionDataBig.freezeFramesDisabled = gc.freezeFramesDisabled;
        SetFreezeFrameText();
        gc.damageNumbersDisabled = false;
        gc.sessionDataBig.damageNumbersDisabled = gc.damageNumbersDisabled;
        SetDamageNumbersText();
        gc.objectGlowDisabled = false;
        gc.sessionDataBig.objectGlowDisabled = gc.objectGlowDisabled;
        SetObjectGlowText();
        gc.sessionDataBig.minimapSetting = "AlwaysOn";
        SetMinimapText();
        // Auto-sort is reset only before a game has started or while in HomeBase. Otherwise it
        // keeps its current value and its label isn't refreshed.
        if (!gc.sessionDataBig.startedGame || gc.levelType == "HomeBase") {
            gc.autoSortInventory = true;
            gc.sessionDataBig.autoSortInventory = gc.autoSortInventory;
            SetAutoSortInventoryText();
        }
        gc.sessionDataBig.autoAim = "On";
        SetAutoAimText();
        gc.sessionDataBig.autoEquipWeapons = true;
        SetAutoEquipWeaponsText();
        gc.sessionDataBig.pvp = true;
        SetPvpText();
        gc.sessionDataBig.slowMotionMenus = true;
        SetSlowMotionMenusText();
        gc.sessionDataBig.slowMotionCinematic = true;
        SetSlowMotionCinematicText();
        gc.sessionDataBig.showPlayerIdentifier = false;
        SetShowPlayerIdentifierText();
        gc.sessionDataBig.timerOn = false;
        SetTimerOnText();
    }

    /// <summary>
    /// Deletes nothing itself. It only opens the yes/no screen with the "DeleteSaveDataWarning"
    /// type.
    /// </summary>
    public void DeleteSaveData() {
        yesNoType = "DeleteSaveDataWarning";
        OpenYesNoScreen();
    }

    public void OpenSettingsLanguages() {
        settingsLanguages.SetActive(true);
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = settingsLanguagesContent.transform.Find("EnglishButton").GetComponent<Selectable>();
        instructionText = settingsLanguages.transform.Find("InstructionText").GetComponent<Text>();
        instructionText.text = string.Empty;
        // Languages has 10 rows, or 9 on console. Its content height is then 800 or 720.
        if (gc.consoleVersion) {
            curNumChoices = 9f;
        } else {
            curNumChoices = 10f;
        }
        settingsLanguagesContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, curNumChoices * 80f);
        curScrollBar = settingsLanguages.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        curScrollBar.value = 1f;
        // The parenthetical note under the fan-translations option is rebuilt from nameDB on every
        // open, so it follows the current language.
        settingsLanguagesContent.transform.Find("FanTranslationsOnButton").transform.Find("Text3").GetComponent<Text>().text =
            "(" + gc.nameDB.GetName("FanTranslationsOnButton2", "Interface") + ")";
        SetFanTranslationsOnText();
    }

    public void CloseSettingsLanguages() {
        if (!gc.debugMode) {
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
        }
        settingsLanguages.SetActive(false);
        foreach (Transform child in settingsLanguagesContent.transform) {
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        curSelected = settingsContent.transform.Find("LanguagesButton").GetComponent<Selectable>();
        instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
        // The only Close method here that refreshes the pro-tip escape text. It runs after saving,
        // so the text follows any language change just made.
        gc.proTip.SetProTipEscText();
    }

    public void OpenSettingsTwitch() {
        // The panel must be active before the GameObject.Find calls below, because GameObject.Find
        // only returns active objects.
        settingsTwitch.SetActive(true);
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = settingsTwitchContent.transform.Find("TwitchOnButton").GetComponent<Selectable>();
        instructionText = settingsTwitch.transform.Find("InstructionText").GetComponent<Text>();
        GameObject.Find("TwitchNameField").transform.Find("Placeholder").GetComponent<Text>().text = gc.nameDB.GetName("TwitchName", "Interface");
        GameObject.Find("TwitchChannelField").transform.Find("Placeholder").GetComponent<Text>().text = gc.nameDB.GetName("TwitchChannel", "Interface");
        GameObject.Find("TwitchOAuthField").transform.Find("Placeholder").GetComponent<Text>().text = gc.nameDB.GetName("TwitchOAuth", "Interface");
        // Stored values are copied into the fields only when they are non-empty. An empty stored
        // value leaves whatever the field already holds.
        if (gc.sessionDataBig.twitchName != string.Empty) {
            GameObject.Find("TwitchNameField").GetComponent<InputField>().text = gc.sessionDataBig.twitchName;
        }
        if (gc.sessionDataBig.twitchChannel != string.Empty) {
            GameObject.Find("TwitchChannelField").GetComponent<InputField>().text = gc.sessionDataBig.twitchChannel;
        }
        if (gc.sessionDataBig.twitchOAuth != string.Empty) {
            GameObject.Find("TwitchOAuthField").GetComponent<InputField>().text = gc.sessionDataBig.twitchOAuth;
        }
        settingsTwitchContent.transform.Find("ResetDefaultsButtonTwitch").transform.Find("Text3").GetComponent<Text>().text =
            "(" + gc.nameDB.GetName("OfflineOnly", "Interface") + ")";
        instructionText.text = string.Empty;
        // The Twitch page has 10 rows but doesn't resize its content rect.
        curNumChoices = 10f;
        curScrollBar = settingsTwitch.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        curScrollBar.value = 1f;
        SetTwitchOnText();
        SetTwitchVoteDurationText();
        SetTwitchTraitsText();
        SetTwitchLevelFeelingsText();
        SetTwitchRewardsText();
    }

    public void CloseSettingsTwitch() {
        // The fields are read before the panel is deactivated at the end of this method, because
        // GameObject.Find can't see them once they are inactive.
        string name = GameObject.Find("TwitchNameField").GetComponent<InputField>().text;
        string channel = GameObject.Find("TwitchChannelField").GetComponent<InputField>().text;
        string oAuth = GameObject.Find("TwitchOAuthField").GetComponent<InputField>().text;
        // Name and channel are lowercased before being stored, while the OAuth text is kept
        // exactly as typed.
        name = name.ToLower();
        channel = channel.ToLower();
        gc.sessionDataBig.twitchName = name;
        gc.sessionDataBig.twitchChannel = channel;
        gc.sessionDataBig.twitchOAuth = oAuth;
        // Sign-in is attempted only when Twitch is switched on and all three fields are non-empty.
        // It happens on every close that meets these conditions, before settings are saved.
        if (gc.sessionDataBig.twitchOn && name != string.Empty && channel != string.Empty && oAuth != string.Empty) {
            gc.twitchFunctions.SignIn(name, channel, oAuth);
        }
        if (!gc.debugMode) {
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
        }
        settingsTwitch.SetActive(false);
        foreach (Transform child in settingsTwitchContent.transform) {
            if (child.GetComponent<MenuButtonHelper>()) {
                child.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        curSelected = settingsContent.transform.Find("TwitchButton").GetComponent<Selectable>();
        instructionText = settings.transform.Find("InstructionText").GetComponent<Text>();
    }

    /// <summary>
    /// Turns Twitch off, clears the three stored credential strings in sessionDataBig, and sets the
    /// vote duration to 30. Traits, level feelings and rewards are all set back on.
    /// </summary>
    public void ResetDefaultsTwitch() {
        gc.sessionDataBig.twitchOn = false;
        SetTwitchOnText();
        gc.sessionDataBig.twitchName = string.Empty;
        gc.sessionDataBig.twitchChannel = string.Empty;
        gc.sessionDataBig.twitchOAuth = string.Empty;
        gc.sessionDataBig.twitchVoteDuration = 30;
        SetTwitchVoteDurationText();
        gc.sessionDataBig.twitchTraits = true;
        SetTwitchTraitsText();
        gc.sessionDataBig.twitchLevelFeelings = true;
        SetTwitchLevelFeelingsText();
        gc.sessionDataBig.twitchRewards = true;
        SetTwitchRewardsText();
    }

    public void OpenControlSetup() {
        controlSetup.SetActive(true);
        // The controller-type label is refreshed before selection moves.
        SetControllerTypeText();
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        // Console builds start selection on ControlSetup3Button and have 11 rows, giving an
        // 880-unit content height. Other builds start on ControllerTypeButton and have 19 rows,
        // giving 1520 units.
        if (gc.consoleVersion) {
            curSelected = controlSetupContent.transform.Find("ControlSetup3Button").GetComponent<Selectable>();
        } else {
            curSelected = controlSetupContent.transform.Find("ControllerTypeButton").GetComponent<Selectable>();
        }
        // The note under ControlSetup2Button is rebuilt from nameDB on each open.
        controlSetupContent.transform.Find("ControlSetup2Button").transform.Find("Text3").GetComponent<Text>().text = "(" + gc.nameDB.GetName("P2MustUseGamepad", "Interface") + ")";
        instructionText = controlSetup.transform.Find("InstructionText").GetComponent<Text>();
        if (gc.consoleVersion) {
            curNumChoices = 11f;
        } else {
            curNumChoices = 19f;
        }
        controlSetupContent.GetComponent<RectTransform>().sizeDelta = new Vector2(0f, curNumChoices * 80f);
        curScrollBar = controlSetup.transform.Find("Scrollbar").GetComponent<Scrollbar>();
        curScrollBar.value = 1f;
        instructionText.text = string.Empty;
        SetTrackpadModeText();
        SetCameraSpeedKeyboardText();
        SetCameraSpeedG1Text();
        SetCameraSpeedG2Text();
        SetCameraSpeedG3Text();
        SetCameraSpeedG4Text();
        SetVibrationG1Text();
        SetVibrationG2Text();
        SetVibrationG3Text();
        SetVibrationG4Text();
        SetButtonImagesG1Text();
        SetButtonImagesG2Text();
        SetButtonImagesG3Text();
        SetButtonImagesG4Text();
    }

    /// <summary>
    /// This variant looks up ControllerTypeButton directly under controlSetup rather than under
    /// controlSetupContent. It also sets no row count and no scrollbar.
    /// </summary>
    public void OpenControlSetupOld() {
        controlSetup.SetActive(true);
        SetPlayerNumText();
        SetControllerTypeText();
        SetControlText();
        curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
        curSelected = controlSetup.transform.Find("ControllerTypeButton").GetComponent<Selectable>();
        instructionText = controlSetup.transform.Find("InstructionText").GetComponent<Text>();
        instructionText.text = string.Empty;
    }

    public void OpenControlSetup2() {
        // Opens the Rewired ControlMapper and activates the ControlSetup2 child of the
        // control-setup panel.
        controlMapper.Open();
        controlSetup.transform.Find("ControlSetup2").gameObject.SetActive(true);
        // Translation runs once per MenuGUI. Each label's current text is used as the nameDB key
        // and then replaced by the result, so a second pass would look up already translated text.
        if (!translatedControlMapper) {
            translatedControlMapper = true;
            // Passing true includes inactive children, so labels on hidden parts of the mapper are
            // translated as well. Only texts whose object name contains "InputGridLabel" are
            // changed.
            Text[] componentArray = controlMapper.GetComponentsInChildren<Text>(true);
            foreach (Text text in componentArray) {
                if (text.name.Contains("InputGridLabel"))
                    text.text = gc.nameDB.GetName(text.text, "Interface");
            }
        }
    }
}
