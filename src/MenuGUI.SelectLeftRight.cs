/*
 * Turns a left or right press into an action for whichever menu element has focus. SelectLeft and
 * SelectRight read the GameObject name of curSelected and switch on it. Option rows call a
 * matching PressedDecrease or PressedIncrease handler. Yes/no prompt buttons and gamepad binding
 * slots move curSelected to a paired Selectable, and character creation rows pass the name as a
 * string to the character creation script's appearance or stat methods. The two methods mirror
 * each other, except that each navigation case appears on only one side, so focus moves one way
 * per method and does not wrap; a name with no case does nothing.
 */
using Rewired;
using Rewired.UI.ControlMapper;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
    /// <summary>
    /// Handles a leftward press on the focused element. Most value rows step down through their
    /// Decrease handler. Several rows call the same Increase handler that SelectRight calls, so
    /// left and right do the same thing on them: full screen, VSync, player identifier, timer, auto
    /// aim, auto equip, PvP, both slow motion rows, player number, controller type, trackpad mode,
    /// the Twitch on, traits, level feelings and rewards rows, and fan translations.
    /// </summary>
    public void SelectLeft()
    {
        // Matching is on the exact GameObject name, so renaming a button in the scene disconnects
        // it from this switch. curSelected must be non-null when this runs.
        switch (curSelected.name)
        {
            // Network setup rows: each name maps to its own decrease handler here and its increase
            // handler in the same case of SelectRight.
            case "LevelHostButton":
                PressedDecreaseLevelHost();
                break;
            case "LevelLANButton":
                PressedDecreaseLevelLAN();
                break;
            case "PlayerLimitButton":
                PressedDecreasePlayerLimit();
                break;
            case "FilterButton":
                PressedDecreaseFilter();
                break;
            case "RegionButton":
                PressedDecreaseRegion();
                break;
            case "ResolutionButton":
                PressedDecreaseResolution();
                break;
            case "FullScreenButton":
                PressedIncreaseFullScreen();
                break;
            case "MonitorNumButton":
                PressedDecreaseMonitorNum();
                break;
            case "LightingButton":
                PressedDecreaseLightingType();
                break;
            case "VSyncButton":
                PressedIncreaseVSync();
                break;
            case "MusicVolumeButton":
                PressedDecreaseMusicVolume();
                break;
            case "SFXVolumeButton":
                PressedDecreaseSFXVolume();
                break;
            case "ScreenShakeButton":
                PressedDecreaseScreenShake();
                break;
            // The left handler's name ends in FreezeFrames, while the one in SelectRight is
            // PressedIncreaseFreezeFrame; search for both spellings when renaming or tracing them.
            case "FreezeFrameButton":
                PressedDecreaseFreezeFrames();
                break;
            case "BloodButton":
                PressedDecreaseBloodType();
                break;
            case "AlienFXButton":
                PressedDecreaseAlienFX();
                break;
            case "CoopCameraButton":
                PressedDecrease2PlayerCamera();
                break;
            case "FourPlayerCameraButton":
                PressedDecrease4PlayerCamera();
                break;
            case "DamageNumbersButton":
                PressedDecreaseDamageNumbers();
                break;
            case "ObjectGlowButton":
                PressedDecreaseObjectGlow();
                break;
            case "ShowPlayerIdentifierButton":
                PressedIncreaseShowPlayerIdentifier();
                break;
           case "TimerOnButton":
                PressedIncreaseTimerOn();
                break;
            case "MinimapButton":
                PressedDecreaseMinimap();
                break;
            case "AutoAimButton":
                PressedIncreaseAutoAim();
                break;
            case "AutoSortInventoryButton":
                PressedDecreaseAutoSortInventory();
                break;
            case "AutoEquipWeaponsButton":
                PressedIncreaseAutoEquipWeapons();
                break;
            case "PvpButton":
                PressedIncreasePvp();
                break;
            case "SlowMotionMenus1PButton":
                PressedIncreaseSlowMotionMenus();
                break;
            case "SlowMotionCinematic1PButton":
                PressedIncreaseSlowMotionCinematic();
                break;
            // Save slot selector: decrease handler here, increase handler in SelectRight.
            case "ChangeSaveSlotButton":
                PressedDecreaseSaveSlot();
                break;
            // The NoButton case moves focus to the YesButton of whichever prompt is showing, which
            // is how a left press walks from No to Yes. There is no YesButton case in this method,
            // so a further left press on Yes does nothing.
            case "NoButton":
                // The hover flag is cleared on the button that is losing focus before curSelected
                // is replaced, because after reassignment the old button is no longer reachable
                // through curSelected.
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                // While character creation is open, its own prompts are searched instead of
                // yesNoScreen.
                if (gc.mainGUI.openedCharacterCreation)
                {
                    // Prompts are tested in a fixed order: delete, save, clear character, cancel.
                    // The first active one wins, so if two were active at once focus would go to
                    // the earlier one. If none is active, curSelected stays on the same NoButton,
                    // though the move sound below still plays.
                    if (gc.mainGUI.characterCreationScript.deletePrompt.gameObject.activeSelf)
                    {
                        // Transform.Find with a plain name looks only at direct children. If
                        // YesButton is not a child of the prompt, Find returns null and the
                        // GetComponent call throws.
                        curSelected = gc.mainGUI.characterCreationScript.deletePrompt.Find("YesButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.savePrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.savePrompt.Find("YesButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.clearCharacterPrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.clearCharacterPrompt.Find("YesButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.cancelPrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.cancelPrompt.Find("YesButton").GetComponent<Selectable>();
                    }
                }
                else
                {
                    // Outside character creation, the yesNoScreen object supplies the target
                    // button.
                    curSelected = yesNoScreen.transform.Find("YesButton").GetComponent<Selectable>();
                }
                // The move sound is played once for this case, after whichever branch chose the
                // new focus.
                gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                break;
            // The player number row calls the increase handler on either side. Unlike the other
            // value rows in this switch, it also plays the move sound here.
            case "PlayerNumButton":
                PressedIncreasePlayerNum();
                gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                break;
            case "ControllerTypeButton":
                PressedIncreaseControllerType();
                break;
            case "TrackpadModeButton":
                PressedIncreaseTrackpadMode();
                break;
            // Camera speed has a keyboard row and four numbered rows, G1 to G4, each with its own
            // decrease and increase handler.
            case "CameraSpeedKeyboardButton":
                PressedDecreaseCameraSpeedKeyboard();
                break;
            case "CameraSpeedG1Button":
                PressedDecreaseCameraSpeedG1();
                break;
            case "CameraSpeedG2Button":
                PressedDecreaseCameraSpeedG2();
                break;
            case "CameraSpeedG3Button":
                PressedDecreaseCameraSpeedG3();
                break;
            case "CameraSpeedG4Button":
                PressedDecreaseCameraSpeedG4();
                break;
            // Vibration and button image rows follow the same four numbered rows pattern as camera
            // speed.
            case "VibrationG1Button":
                PressedDecreaseVibrationG1();
                break;
            case "VibrationG2Button":
                PressedDecreaseVibrationG2();
                break;
            case "VibrationG3Button":
                PressedDecreaseVibrationG3();
                break;
            case "VibrationG4Button":
                PressedDecreaseVibrationG4();
                break;
            case "ButtonImagesG1Button":
                PressedDecreaseButtonImagesG1();
                break;
            case "ButtonImagesG2Button":
                PressedDecreaseButtonImagesG2();
                break;
            case "ButtonImagesG3Button":
                PressedDecreaseButtonImagesG3();
                break;
            case "ButtonImagesG4Button":
                PressedDecreaseButtonImagesG4();
                break;
            case "TwitchOnButton":
                PressedIncreaseTwitchOn();
                break;
            // Vote duration is the one Twitch row with a separate decrease handler.
            case "TwitchVoteDurationButton":
                PressedDecreaseTwitchVoteDuration();
                break;
            case "TwitchTraitsButton":
                PressedIncreaseTwitchTraits();
                break;
            case "TwitchLevelFeelingsButton":
                PressedIncreaseTwitchLevelFeelings();
                break;
            case "TwitchRewardsButton":
                PressedIncreaseTwitchRewards();
                break;
            case "FanTranslationsOnButton":
                PressedIncreaseFanTranslationsOn();
                break;
            // Binding slots come in pairs under GamepadControls. A left press on a KeySelect slot
            // jumps to its partner, and SelectRight holds the reverse mapping. The pairs are
            // SelectUp/Attack, SelectDown/Cancel, SelectLeft/Interact, SelectRight/UseHealth,
            // SelectNext/Inventory, SelectPrev/Quests and MenuJ/Stats. Changing one side needs the
            // matching change in the other method.
            case "KeySelectUp":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                // The target is looked up by name on every press, so it must exist as a direct
                // child of GamepadControls under controlSetupContent. No move sound is played for
                // these jumps, unlike the yes/no case.
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyAttack").GetComponent<Selectable>();
                break;
            case "KeySelectDown":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyCancel").GetComponent<Selectable>();
                break;
            case "KeySelectLeft":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyInteract").GetComponent<Selectable>();
                break;
            case "KeySelectRight":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyUseHealth").GetComponent<Selectable>();
                break;
            case "KeySelectNext":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyInventory").GetComponent<Selectable>();
                break;
            case "KeySelectPrev":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyQuests").GetComponent<Selectable>();
                break;
            // KeyMenuJ pairs with KeyStats, the last of the seven pairs.
            case "KeyMenuJ":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyStats").GetComponent<Selectable>();
                break;
            // Character creation rows pass their own name as the key to DecreaseAppearance, so the
            // button name and the string the character creation script expects must stay
            // identical.
            case "BodyType":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("BodyType");
                break;
            case "BodyColor":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("BodyColor");
                break;
            case "HairType":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("HairType");
                break;
            case "HairColor":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("HairColor");
                break;
            case "FacialHair":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("FacialHair");
                break;
            case "SkinColor":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("SkinColor");
                break;
            case "LegsColor":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("LegsColor");
                break;
            case "EyesType":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("EyesType");
                break;
            case "EyesColor":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("EyesColor");
                break;
            case "StartingHeadPiece":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("StartingHeadPiece");
                break;
            // Randomize goes through the appearance path like the other rows, in both directions.
            case "Randomize":
                gc.mainGUI.characterCreationScript.DecreaseAppearance("Randomize");
                break;
            // The four stat rows call DecreaseStat with the stat name, mirrored by IncreaseStat in
            // SelectRight.
            case "Endurance":
                gc.mainGUI.characterCreationScript.DecreaseStat("Endurance");
                break;
            case "Strength":
                gc.mainGUI.characterCreationScript.DecreaseStat("Strength");
                break;
            case "Accuracy":
                gc.mainGUI.characterCreationScript.DecreaseStat("Accuracy");
                break;
            case "Speed":
                gc.mainGUI.characterCreationScript.DecreaseStat("Speed");
                break;
        }
    }

    /// <summary>
    /// Mirror of SelectLeft for a rightward press. Value rows use their Increase handler, the
    /// YesButton case moves focus to No, and the action binding slots jump to their KeySelect
    /// partners. Any name not listed, including NoButton and the KeySelect slots, leaves focus and
    /// settings unchanged.
    /// </summary>
    public void SelectRight()
    {
        // This case list must be kept in step with SelectLeft; a row added to one switch and not
        // the other responds to only one direction.
        switch (curSelected.name)
        {
            case "LevelHostButton":
                PressedIncreaseLevelHost();
                break;
            case "LevelLANButton":
                PressedIncreaseLevelLAN();
                break;
            case "PlayerLimitButton":
                PressedIncreasePlayerLimit();
                break;
            case "FilterButton":
                PressedIncreaseFilter();
                break;
            case "RegionButton":
                PressedIncreaseRegion();
                break;
            case "ResolutionButton":
                PressedIncreaseResolution();
                break;
            case "FullScreenButton":
                PressedIncreaseFullScreen();
                break;
            case "MonitorNumButton":
                PressedIncreaseMonitorNum();
                break;
            case "LightingButton":
                PressedIncreaseLightingType();
                break;
            case "VSyncButton":
                PressedIncreaseVSync();
                break;
            case "MusicVolumeButton":
                PressedIncreaseMusicVolume();
                break;
            case "SFXVolumeButton":
                PressedIncreaseSFXVolume();
                break;
            case "ScreenShakeButton":
                PressedIncreaseScreenShake();
                break;
            case "FreezeFrameButton":
                PressedIncreaseFreezeFrame();
                break;
            case "BloodButton":
                PressedIncreaseBloodType();
                break;
            case "AlienFXButton":
                PressedIncreaseAlienFX();
                break;
            case "CoopCameraButton":
                PressedIncrease2PlayerCamera();
                break;
            case "FourPlayerCameraButton":
                PressedIncrease4PlayerCamera();
                break;
            case "DamageNumbersButton":
                PressedIncreaseDamageNumbers();
                break;
            case "ObjectGlowButton":
                PressedIncreaseObjectGlow();
                break;
            case "ShowPlayerIdentifierButton":
                PressedIncreaseShowPlayerIdentifier();
                break;
            case "TimerOnButton":
                PressedIncreaseTimerOn();
                break;
            case "MinimapButton":
                PressedIncreaseMinimap();
                break;
            case "AutoAimButton":
                PressedIncreaseAutoAim();
                break;
            case "AutoSortInventoryButton":
                PressedIncreaseAutoSortInventory();
                break;
            case "AutoEquipWeaponsButton":
                PressedIncreaseAutoEquipWeapons();
                break;
            case "PvpButton":
                PressedIncreasePvp();
                break;
            case "SlowMotionMenus1PButton":
                PressedIncreaseSlowMotionMenus();
                break;
            case "SlowMotionCinematic1PButton":
                PressedIncreaseSlowMotionCinematic();
                break;
            case "ChangeSaveSlotButton":
                PressedIncreaseSaveSlot();
                break;
            // The YesButton case is the only case in this method that moves focus inside a prompt,
            // from Yes to that prompt's No. It uses the same prompt order and hover reset as the
            // NoButton case in SelectLeft.
            case "YesButton":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                if (gc.mainGUI.openedCharacterCreation)
                {
                    if (gc.mainGUI.characterCreationScript.deletePrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.deletePrompt.Find("NoButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.savePrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.savePrompt.Find("NoButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.clearCharacterPrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.clearCharacterPrompt.Find("NoButton").GetComponent<Selectable>();
                    }
                    else if (gc.mainGUI.characterCreationScript.cancelPrompt.gameObject.activeSelf)
                    {
                        curSelected = gc.mainGUI.characterCreationScript.cancelPrompt.Find("NoButton").GetComponent<Selectable>();
                    }
                }
                else
                {
                    // Outside character creation, yesNoScreen must have a direct child named
                    // NoButton.
                    curSelected = yesNoScreen.transform.Find("NoButton").GetComponent<Selectable>();
                }
                // The sound plays even when no character creation prompt was active and focus
                // stayed put.
                gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                break;
            // Identical to the SelectLeft case, so this row responds the same way from both
            // directions.
            case "PlayerNumButton":
                PressedIncreasePlayerNum();
                gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                break;
            case "ControllerTypeButton":
                PressedIncreaseControllerType();
                break;
            case "TrackpadModeButton":
                PressedIncreaseTrackpadMode();
                break;
            case "CameraSpeedKeyboardButton":
                PressedIncreaseCameraSpeedKeyboard();
                break;
            case "CameraSpeedG1Button":
                PressedIncreaseCameraSpeedG1();
                break;
            case "CameraSpeedG2Button":
                PressedIncreaseCameraSpeedG2();
                break;
            case "CameraSpeedG3Button":
                PressedIncreaseCameraSpeedG3();
                break;
            case "CameraSpeedG4Button":
                PressedIncreaseCameraSpeedG4();
                break;
            case "VibrationG1Button":
                PressedIncreaseVibrationG1();
                break;
            case "VibrationG2Button":
                PressedIncreaseVibrationG2();
                break;
            case "VibrationG3Button":
                PressedIncreaseVibrationG3();
                break;
            case "VibrationG4Button":
                PressedIncreaseVibrationG4();
                break;
            case "ButtonImagesG1Button":
                PressedIncreaseButtonImagesG1();
                break;
            case "ButtonImagesG2Button":
                PressedIncreaseButtonImagesG2();
                break;
            case "ButtonImagesG3Button":
                PressedIncreaseButtonImagesG3();
                break;
            case "ButtonImagesG4Button":
                PressedIncreaseButtonImagesG4();
                break;
            case "TwitchOnButton":
                PressedIncreaseTwitchOn();
                break;
            case "TwitchVoteDurationButton":
                PressedIncreaseTwitchVoteDuration();
                break;
            case "TwitchTraitsButton":
                PressedIncreaseTwitchTraits();
                break;
            case "TwitchLevelFeelingsButton":
                PressedIncreaseTwitchLevelFeelings();
                break;
            case "TwitchRewardsButton":
                PressedIncreaseTwitchRewards();
                break;
            case "FanTranslationsOnButton":
                PressedIncreaseFanTranslationsOn();
                break;
            // Reverse of the binding jumps in SelectLeft: each action slot moves to its KeySelect
            // partner, using the same name lookup under GamepadControls.
            case "KeyAttack":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectUp").GetComponent<Selectable>();
                break;
            case "KeyCancel":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectDown").GetComponent<Selectable>();
                break;
            case "KeyInteract":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectLeft").GetComponent<Selectable>();
                break;
            case "KeyUseHealth":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectRight").GetComponent<Selectable>();
                break;
            case "KeyInventory":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectNext").GetComponent<Selectable>();
                break;
            case "KeyQuests":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeySelectPrev").GetComponent<Selectable>();
                break;
            // KeyStats goes to KeyMenuJ, closing the seven pairs.
            case "KeyStats":
                curSelected.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                curSelected = controlSetupContent.transform.Find("GamepadControls").transform.Find("KeyMenuJ").GetComponent<Selectable>();
                break;
            // Appearance rows call IncreaseAppearance with the same name strings used in
            // SelectLeft.
            case "BodyType":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("BodyType");
                break;
            case "BodyColor":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("BodyColor");
                break;
            case "HairType":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("HairType");
                break;
            case "HairColor":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("HairColor");
                break;
            case "FacialHair":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("FacialHair");
                break;
            case "SkinColor":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("SkinColor");
                break;
            case "LegsColor":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("LegsColor");
                break;
            case "EyesType":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("EyesType");
                break;
            case "EyesColor":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("EyesColor");
                break;
            case "StartingHeadPiece":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("StartingHeadPiece");
                break;
            case "Randomize":
                gc.mainGUI.characterCreationScript.IncreaseAppearance("Randomize");
                break;
            // Stat rows call IncreaseStat. Nothing here checks how high a stat can go; any limit
            // is left to that method.
            case "Endurance":
                gc.mainGUI.characterCreationScript.IncreaseStat("Endurance");
                break;
            case "Strength":
                gc.mainGUI.characterCreationScript.IncreaseStat("Strength");
                break;
            case "Accuracy":
                gc.mainGUI.characterCreationScript.IncreaseStat("Accuracy");
                break;
            case "Speed":
                gc.mainGUI.characterCreationScript.IncreaseStat("Speed");
                break;
        }
    }
}
