/*
 * Handles the gameplay, graphics and control-setup settings panels of the menu. Each option pairs
 * a Set...Text method, which reads the stored value and writes a localized label from gc.nameDB
 * into the "Text2" child of that option's button, with Pressed... handlers that play a menu sound,
 * move the value one step around a fixed cycle and then call the matching Set...Text. Most values
 * live on gc.sessionDataBig. Lighting type and save slot are fields of this class, vSync is read
 * from QualitySettings, and auto-sort is read from gc.autoSortInventory. Some handlers refuse the
 * change by setting notificationType and calling OpenNotification. Changing monitor saves settings
 * and sets an interim 800x600 resolution, then a coroutine applies the new display's size one
 * frame later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
    /// <summary>
    /// Reads gc.autoSortInventory, not the sessionDataBig copy, and also writes the static
    /// InvSlot.autoSort. Calling this method is therefore what applies the setting to inventory
    /// slots as well as the label, and the static field is shared by every slot.
    /// </summary>
    public void SetAutoSortInventoryText()
    {
        // Transform.Find returns null when no child has that name, so a renamed button or a
        // missing "Text2" child makes this chained lookup throw a NullReferenceException. The same
        // holds for every label lookup below.
        var myText = settingsGameplayContent.transform.Find("AutoSortInventoryButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.autoSortInventory)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
            InvSlot.autoSort = true;
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
            InvSlot.autoSort = false;
        }
    }

    public void PressedIncreaseAutoSortInventory()
    {
        // A change is allowed before a game has started, or while in the HomeBase level. Otherwise
        // the notification opens, nothing is stored and no menu sound plays.
        if (gc.sessionDataBig.startedGame && (gc.levelType != "HomeBase"))
        {
            notificationType = "CantChangeAutoSort";
            OpenNotification();
        }
        else
        {
            gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
            if (gc.autoSortInventory)
            {
                gc.autoSortInventory = false;
            }
            else
            {
                gc.autoSortInventory = true;
            }
            // The sessionDataBig copy is kept in step with the gc flag, because the label method
            // reads only the gc flag.
            gc.sessionDataBig.autoSortInventory = gc.autoSortInventory;
            SetAutoSortInventoryText();
        }
    }

    /// <summary>
    /// Does exactly what PressedIncreaseAutoSortInventory does; with two states, either direction
    /// flips the value.
    /// </summary>
    public void PressedDecreaseAutoSortInventory()
    {
        if (gc.sessionDataBig.startedGame && (gc.levelType != "HomeBase"))
        {
            notificationType = "CantChangeAutoSort";
            OpenNotification();
        }
        else
        {
            gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
            if (gc.autoSortInventory)
            {
                gc.autoSortInventory = false;
            }
            else
            {
                gc.autoSortInventory = true;
            }
            gc.sessionDataBig.autoSortInventory = gc.autoSortInventory;
            SetAutoSortInventoryText();
        }
    }

    /// <summary>
    /// autoAim is kept as the string "On" or "Off". A null or any other string leaves the label as
    /// it was.
    /// </summary>
    public void SetAutoAimText()
    {
        var myText = settingsGameplayContent.transform.Find("AutoAimButton").transform.Find("Text2").GetComponent<Text>();
        string str = gc.sessionDataBig.autoAim;
        if (str != null)
        {
            if (!(str == "On"))
            {
                if (str == "Off")
                {
                    myText.text = gc.nameDB.GetName("Off", "Interface");
                }
            }
            else
            {
                myText.text = gc.nameDB.GetName("On", "Interface");
            }
        }
    }

    public void PressedIncreaseAutoAim()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Any value other than "On", including null or an unexpected string, becomes "On". The
        // stored value therefore settles into the two-state cycle after one press.
        if (gc.sessionDataBig.autoAim == "On")
        {
            gc.sessionDataBig.autoAim = "Off";
        }
        else
        {
            gc.sessionDataBig.autoAim = "On";
        }
        SetAutoAimText();
    }

    /// <summary>
    /// Same On/Off label pattern, over the boolean sessionDataBig.autoEquipWeapons.
    /// </summary>
    public void SetAutoEquipWeaponsText()
    {
        var myText = settingsGameplayContent.transform.Find("AutoEquipWeaponsButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.autoEquipWeapons)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    /// <summary>
    /// Flips the flag. A single handler works for both directions because the value has two states.
    /// </summary>
    public void PressedIncreaseAutoEquipWeapons()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.autoEquipWeapons)
        {
            gc.sessionDataBig.autoEquipWeapons = false;
        }
        else
        {
            gc.sessionDataBig.autoEquipWeapons = true;
        }
        SetAutoEquipWeaponsText();
    }

    /// <summary>
    /// Shows the stored PvP preference, which can differ from the live gc.pvp on a multiplayer
    /// client that is not the server.
    /// </summary>
    public void SetPvpText()
    {
        var myText = settingsGameplayContent.transform.Find("PvpButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.pvp)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    public void PressedIncreasePvp()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.pvp)
        {
            gc.sessionDataBig.pvp = false;
        }
        else
        {
            gc.sessionDataBig.pvp = true;
        }
        // The label must be refreshed before the announcement below, because the announcement
        // sends the label text it reads back.
        SetPvpText();
        // The live gc.pvp changes only in single-player or on the multiplayer server. A non-server
        // client changes just its stored preference and label.
        if (gc.multiplayerMode && gc.serverPlayer || gc.multiplayerMode == false)
        {
            gc.pvp = gc.sessionDataBig.pvp;
            if (gc.multiplayerMode && gc.serverPlayer)
            {
                // The server announces the change in chat with the localized On/Off text just
                // written by SetPvpText.
                var myText = settingsGameplayContent.transform.Find("PvpButton").transform.Find("Text2").GetComponent<Text>();
                gc.playerAgent.objectMult.SendChatAnnouncement("ChangedPVPMode", myText.text, string.Empty);
            }
        }
    }

    /// <summary>
    /// Reads the slowMotionMenus flag but targets the button named "SlowMotionMenus1PButton".
    /// </summary>
    public void SetSlowMotionMenusText()
    {
        var myText = settingsGameplayContent.transform.Find("SlowMotionMenus1PButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.slowMotionMenus)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    /// <summary>
    /// Plain toggle of slowMotionMenus followed by a label refresh.
    /// </summary>
    public void PressedIncreaseSlowMotionMenus()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.slowMotionMenus)
        {
            gc.sessionDataBig.slowMotionMenus = false;
        }
        else
        {
            gc.sessionDataBig.slowMotionMenus = true;
        }
        SetSlowMotionMenusText();
    }

    /// <summary>
    /// Reads slowMotionCinematic and writes to the "SlowMotionCinematic1PButton" label.
    /// </summary>
    public void SetSlowMotionCinematicText()
    {
        var myText = settingsGameplayContent.transform.Find("SlowMotionCinematic1PButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.slowMotionCinematic)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    /// <summary>
    /// Plain toggle of slowMotionCinematic followed by a label refresh.
    /// </summary>
    public void PressedIncreaseSlowMotionCinematic()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.slowMotionCinematic)
        {
            gc.sessionDataBig.slowMotionCinematic = false;
        }
        else
        {
            gc.sessionDataBig.slowMotionCinematic = true;
        }
        SetSlowMotionCinematicText();
    }

    /// <summary>
    /// saveSlotSetting is a field of this class and is shown as a bare number, with no
    /// localization.
    /// </summary>
    public void SetSaveSlotText()
    {
        var myText = settingsGameplayContent.transform.Find("ChangeSaveSlotButton").transform.Find("Text2").GetComponent<Text>();
        myText.text = "" + saveSlotSetting;
    }

    public void PressedIncreaseSaveSlot()
    {
        // The sound plays before the title-screen check, so it sounds even when the change is
        // refused.
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (titleScreen)
        {
            // Slots cycle through 1 to 5. For example, 3 becomes 4, and 5 wraps to 1.
            if (saveSlotSetting < 5)
            {
                saveSlotSetting++;
            }
            else
            {
                saveSlotSetting = 1;
            }
            SetSaveSlotText();
        }
        else
        {
            // Outside the title screen the slot is never changed; only the notification opens.
            notificationType = "SaveSlotCantChange";
            OpenNotification();
        }
    }

    public void PressedDecreaseSaveSlot()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (titleScreen)
        {
            // Reverse cycle: 2 becomes 1, and 1 wraps to 5.
            if (saveSlotSetting > 1)
            {
                saveSlotSetting--;
            }
            else
            {
                saveSlotSetting = 5;
            }
            SetSaveSlotText();
        }
        else
        {
            notificationType = "SaveSlotCantChange";
            OpenNotification();
        }
    }

    /// <summary>
    /// Shows the stored flag only; whether the identifier sprite is visible is handled in the press
    /// handler.
    /// </summary>
    public void SetShowPlayerIdentifierText()
    {
        var myText = settingsGameplayContent.transform.Find("ShowPlayerIdentifierButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.showPlayerIdentifier)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    public void PressedIncreaseShowPlayerIdentifier()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (!gc.sessionDataBig.showPlayerIdentifier)
        {
            gc.sessionDataBig.showPlayerIdentifier = true;
            // The sprite is touched only in an in-game, single-player session, meaning not the
            // title screen, co-op, four-player or multiplayer. In those other modes only the
            // stored flag changes.
            if (!titleScreen && !gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode)
            {
                var component = gc.playerAgent.playerIdentifier.GetComponent<tk2dSprite>();
                component.gameObject.SetActive(true);
                // Turning the setting on also re-selects the "PlayerIdentifier1" sprite, not just
                // re-activates the object.
                component.SetSprite(component.GetSpriteIdByName("PlayerIdentifier1"));
            }
        }
        else
        {
            gc.sessionDataBig.showPlayerIdentifier = false;
            if (!titleScreen && !gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode)
            {
                var component2 = gc.playerAgent.playerIdentifier.GetComponent<tk2dSprite>();
                // Turning it off hides the sprite's GameObject but leaves the chosen sprite as it
                // was.
                component2.gameObject.SetActive(false);
            }
        }
        SetShowPlayerIdentifierText();
    }

    /// <summary>
    /// On/Off label for sessionDataBig.timerOn.
    /// </summary>
    public void SetTimerOnText()
    {
        var myText = settingsGameplayContent.transform.Find("TimerOnButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.timerOn)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    public void PressedIncreaseTimerOn()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.timerOn)
        {
            gc.sessionDataBig.timerOn = false;
            // Turning the timer off in a Normal level during play blanks the timer text at once.
            // Turning it on writes no text here.
            if (gc.levelType == "Normal" && !titleScreen)
            {
                gc.timer.myText.text = string.Empty;
            }
        }
        else
        {
            gc.sessionDataBig.timerOn = true;
        }
        SetTimerOnText();
    }

    /// <summary>
    /// Maps the lightingType field: "Full" to "Full", "Med" to the "Medium" label, "None" to
    /// "None". Null or any other value leaves the label unchanged.
    /// </summary>
    public void SetLightingTypeText()
    {
        var myText = settingsGraphicsContent.transform.Find("LightingButton").transform.Find("Text2").GetComponent<Text>();
        var lightingType = this.lightingType;
        if (lightingType != null)
        {
            if (!(lightingType == "Full"))
            {
                if (!(lightingType == "Med"))
                {
                    if (lightingType == "None")
                    {
                        myText.text = gc.nameDB.GetName("None", "Interface");
                    }
                }
                else
                {
                    myText.text = gc.nameDB.GetName("Medium", "Interface");
                }
            }
            else
            {
                myText.text = gc.nameDB.GetName("Full", "Interface");
            }
        }
        // Runs whatever the label branch did, so this method is also what commits the field to
        // session data. Every press handler relies on it for that.
        gc.sessionDataBig.lightingType = this.lightingType;
    }

    public void PressedIncreaseLightingType()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Cycle Full → Med → None → Full. An unrecognised value is left as it is, but it is still
        // committed by SetLightingTypeText.
        if (lightingType == "Full")
        {
            lightingType = "Med";
        }
        else if (lightingType == "Med")
        {
            lightingType = "None";
        }
        else if (lightingType == "None")
        {
            lightingType = "Full";
        }
        SetLightingTypeText();
    }

    public void PressedDecreaseLightingType()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Reverse cycle Full → None → Med → Full.
        if (lightingType == "Full")
        {
            lightingType = "None";
        }
        else if (lightingType == "Med")
        {
            lightingType = "Full";
        }
        else if (lightingType == "None")
        {
            lightingType = "Med";
        }
        SetLightingTypeText();
    }

    public void SetVSyncText()
    {
        var myText = settingsGraphicsContent.transform.Find("VSyncButton").transform.Find("Text2").GetComponent<Text>();
        // Only counts 0 and 1 get a label. Any other count, such as 2, leaves the previous text.
        switch (QualitySettings.vSyncCount)
        {
            case 0:
                myText.text = gc.nameDB.GetName("Off", "Interface");
                break;
            case 1:
                myText.text = gc.nameDB.GetName("On", "Interface");
                break;
        }
    }

    public void PressedIncreaseVSync()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Writes QualitySettings directly, so the change takes effect at once, and mirrors it into
        // sessionDataBig.vSyncEnabled. Any count other than 1, including 2, becomes 1.
        if (QualitySettings.vSyncCount == 1)
        {
            QualitySettings.vSyncCount = 0;
            gc.sessionDataBig.vSyncEnabled = false;
        }
        else
        {
            QualitySettings.vSyncCount = 1;
            gc.sessionDataBig.vSyncEnabled = true;
        }
        SetVSyncText();
    }

    public void SetMonitorNumText()
    {
        var myText = settingsGraphicsContent.transform.Find("MonitorNumButton").transform.Find("Text2").GetComponent<Text>();
        // While the firstGraphicsSelect panel is active, its own MonitorNumButton label is updated
        // instead of the one in the graphics settings panel.
        if (firstGraphicsSelect.activeSelf)
        {
            myText = firstGraphicsSelect.transform.Find("MonitorNumButton").transform.Find("Text2").GetComponent<Text>();
        }
        // monitorNum is zero-based but shown one-based. For example, 0 is displayed as "1".
        myText.text = "" + (gc.sessionDataBig.monitorNum + 1);
    }

    public void PressedIncreaseMonitorNum()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // With one display, no index change, saving or resolution change happens; only the label
        // is refreshed.
        if (Display.displays.Length > 1)
        {
            gc.sessionDataBig.monitorNum++;
            // Wraps past the last display. With 3 displays, index 2 becomes 3, which is greater
            // than 2, so it is reset to 0.
            if (gc.sessionDataBig.monitorNum > (Display.displays.Length - 1))
            {
                gc.sessionDataBig.monitorNum = 0;
            }
            // Settings are saved and the index is stored under the "UnitySelectMonitor" player
            // pref before any resolution change.
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
            PlayerPrefs.SetInt("UnitySelectMonitor", gc.sessionDataBig.monitorNum);
            // The target display's system resolution is read now and handed to the coroutine.
            var display = Display.displays[gc.sessionDataBig.monitorNum];
            int systemWidth = display.systemWidth;
            int systemHeight = display.systemHeight;
            // Sets an interim 800x600 resolution now, keeping the current fullscreen flag.
            // SwitchMonitor then applies the target display's size one frame later.
            SetResolution(800, 600, Screen.fullScreen);
            StartCoroutine(SwitchMonitor(systemWidth, systemHeight));
        }
        // Runs in both branches, so the label reflects the index even when it did not change.
        SetMonitorNumText();
    }

    public void PressedDecreaseMonitorNum()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (Display.displays.Length > 1)
        {
            gc.sessionDataBig.monitorNum--;
            if (gc.sessionDataBig.monitorNum < 0)
            {
                // Wraps below zero to the last display. With 2 displays, index 0 becomes -1 and
                // then 1.
                gc.sessionDataBig.monitorNum = Display.displays.Length - 1;
            }
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();
            PlayerPrefs.SetInt("UnitySelectMonitor", gc.sessionDataBig.monitorNum);
            var display = Display.displays[gc.sessionDataBig.monitorNum];
            int systemWidth = display.systemWidth;
            int systemHeight = display.systemHeight;
            // Same two-step order as the increase handler: interim 800x600 now, target size on the
            // next frame.
            SetResolution(800, 600, Screen.fullScreen);
            StartCoroutine(SwitchMonitor(systemWidth, systemHeight));
        }
        SetMonitorNumText();
    }

    /// <summary>
    /// yield return null resumes on the next frame. Screen.fullScreen is then read again, so it
    /// uses the state at that moment, not at the time of the press.
    /// </summary>
    private IEnumerator SwitchMonitor(int resWidth, int resHeight)
    {
        yield return null;
        SetResolution(resWidth, resHeight, Screen.fullScreen);
    }

    /// <summary>
    /// On/Off label for sessionDataBig.trackpadMode in the control setup panel.
    /// </summary>
    public void SetTrackpadModeText()
    {
        var myText = controlSetupContent.transform.Find("TrackpadModeButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.trackpadMode)
        {
            myText.text = gc.nameDB.GetName("On", "Interface");
        }
        else
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    /// <summary>
    /// Plain toggle of trackpadMode followed by a label refresh.
    /// </summary>
    public void PressedIncreaseTrackpadMode()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (gc.sessionDataBig.trackpadMode)
        {
            gc.sessionDataBig.trackpadMode = false;
        }
        else
        {
            gc.sessionDataBig.trackpadMode = true;
        }
        SetTrackpadModeText();
    }

    /// <summary>
    /// Four stored speeds have labels: 0.3 Fast, 0.1 Normal, 0.025 Slow, 0 DontFollowTarget. The
    /// comparisons use exact float equality, so the stored value must be one of these same
    /// literals; any other value leaves the label unchanged.
    /// </summary>
    public void SetCameraSpeedKeyboardText()
    {
        var myText = controlSetupContent.transform.Find("CameraSpeedKeyboardButton").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.cameraSpeedKeyboard == 0.3f)
        {
            myText.text = gc.nameDB.GetName("Fast", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.1f)
        {
            myText.text = gc.nameDB.GetName("Normal", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.025f)
        {
            myText.text = gc.nameDB.GetName("Slow", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0f)
        {
            myText.text = gc.nameDB.GetName("DontFollowTarget", "Interface");
        }
    }

    public void PressedIncreaseCameraSpeedKeyboard()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Increase cycle: 0.3 wraps to 0, then 0.025, 0.1 and back to 0.3, that is Fast →
        // DontFollowTarget → Slow → Normal → Fast. A value outside the four matches no branch and
        // stays put.
        if (gc.sessionDataBig.cameraSpeedKeyboard == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.3f;
        }
        SetCameraSpeedKeyboardText();
    }

    public void PressedDecreaseCameraSpeedKeyboard()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Reverse cycle: 0.3 → 0.1 → 0.025 → 0 → 0.3.
        if (gc.sessionDataBig.cameraSpeedKeyboard == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedKeyboard == 0f)
        {
            gc.sessionDataBig.cameraSpeedKeyboard = 0.3f;
        }
        SetCameraSpeedKeyboardText();
    }

    /// <summary>
    /// Same four-value speed mapping as the keyboard label, for cameraSpeedG1 and its own button.
    /// </summary>
    public void SetCameraSpeedG1Text()
    {
        var myText = controlSetupContent.transform.Find("CameraSpeedG1Button").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.cameraSpeedG1 == 0.3f)
        {
            myText.text = gc.nameDB.GetName("Fast", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.1f)
        {
            myText.text = gc.nameDB.GetName("Normal", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.025f)
        {
            myText.text = gc.nameDB.GetName("Slow", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0f)
        {
            myText.text = gc.nameDB.GetName("DontFollowTarget", "Interface");
        }
    }

    public void PressedIncreaseCameraSpeedG1()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Same increase cycle as the keyboard speed, applied to cameraSpeedG1.
        if (gc.sessionDataBig.cameraSpeedG1 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.3f;
        }
        SetCameraSpeedG1Text();
    }

    public void PressedDecreaseCameraSpeedG1()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Reverse cycle for cameraSpeedG1: 0.3 → 0.1 → 0.025 → 0 → 0.3.
        if (gc.sessionDataBig.cameraSpeedG1 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG1 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG1 = 0.3f;
        }
        SetCameraSpeedG1Text();
    }

    /// <summary>
    /// Same speed mapping for cameraSpeedG2 on the CameraSpeedG2Button label.
    /// </summary>
    public void SetCameraSpeedG2Text()
    {
        var myText = controlSetupContent.transform.Find("CameraSpeedG2Button").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.cameraSpeedG2 == 0.3f)
        {
            myText.text = gc.nameDB.GetName("Fast", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.1f)
        {
            myText.text = gc.nameDB.GetName("Normal", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.025f)
        {
            myText.text = gc.nameDB.GetName("Slow", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0f)
        {
            myText.text = gc.nameDB.GetName("DontFollowTarget", "Interface");
        }
    }

    public void PressedIncreaseCameraSpeedG2()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Increase cycle for cameraSpeedG2: 0.3 → 0 → 0.025 → 0.1 → 0.3.
        if (gc.sessionDataBig.cameraSpeedG2 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.3f;
        }
        SetCameraSpeedG2Text();
    }

    public void PressedDecreaseCameraSpeedG2()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Decrease cycle for cameraSpeedG2, the reverse of the increase order.
        if (gc.sessionDataBig.cameraSpeedG2 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG2 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG2 = 0.3f;
        }
        SetCameraSpeedG2Text();
    }

    /// <summary>
    /// Same speed mapping for cameraSpeedG3 on the CameraSpeedG3Button label.
    /// </summary>
    public void SetCameraSpeedG3Text()
    {
        var myText = controlSetupContent.transform.Find("CameraSpeedG3Button").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.cameraSpeedG3 == 0.3f)
        {
            myText.text = gc.nameDB.GetName("Fast", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.1f)
        {
            myText.text = gc.nameDB.GetName("Normal", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.025f)
        {
            myText.text = gc.nameDB.GetName("Slow", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0f)
        {
            myText.text = gc.nameDB.GetName("DontFollowTarget", "Interface");
        }
    }

    public void PressedIncreaseCameraSpeedG3()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Increase cycle for cameraSpeedG3: 0.3 → 0 → 0.025 → 0.1 → 0.3.
        if (gc.sessionDataBig.cameraSpeedG3 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.3f;
        }
        SetCameraSpeedG3Text();
    }

    public void PressedDecreaseCameraSpeedG3()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Decrease cycle for cameraSpeedG3, the reverse of the increase order.
        if (gc.sessionDataBig.cameraSpeedG3 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG3 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG3 = 0.3f;
        }
        SetCameraSpeedG3Text();
    }

    /// <summary>
    /// Same speed mapping for cameraSpeedG4 on the CameraSpeedG4Button label.
    /// </summary>
    public void SetCameraSpeedG4Text()
    {
        var myText = controlSetupContent.transform.Find("CameraSpeedG4Button").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.cameraSpeedG4 == 0.3f)
        {
            myText.text = gc.nameDB.GetName("Fast", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.1f)
        {
            myText.text = gc.nameDB.GetName("Normal", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.025f)
        {
            myText.text = gc.nameDB.GetName("Slow", "Interface");
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0f)
        {
            myText.text = gc.nameDB.GetName("DontFollowTarget", "Interface");
        }
    }

    public void PressedIncreaseCameraSpeedG4()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Increase cycle for cameraSpeedG4: 0.3 → 0 → 0.025 → 0.1 → 0.3.
        if (gc.sessionDataBig.cameraSpeedG4 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.3f;
        }
        SetCameraSpeedG4Text();
    }

    public void PressedDecreaseCameraSpeedG4()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Decrease cycle for cameraSpeedG4, the reverse of the increase order.
        if (gc.sessionDataBig.cameraSpeedG4 == 0.3f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.1f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.1f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.025f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0.025f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0f;
        }
        else if (gc.sessionDataBig.cameraSpeedG4 == 0f)
        {
            gc.sessionDataBig.cameraSpeedG4 = 0.3f;
        }
        SetCameraSpeedG4Text();
    }

    /// <summary>
    /// Vibration strength is an integer: 100 High, 50 Low, 0 Off. Any other value leaves the label
    /// unchanged.
    /// </summary>
    public void SetVibrationG1Text()
    {
        var myText = controlSetupContent.transform.Find("VibrationG1Button").transform.Find("Text2").GetComponent<Text>();
        if (gc.sessionDataBig.vibrationG1 == 100)
        {
            myText.text = gc.nameDB.GetName("High", "Interface");
        }
        else if (gc.sessionDataBig.vibrationG1 == 50)
        {
            myText.text = gc.nameDB.GetName("Low", "Interface");
        }
        else if (gc.sessionDataBig.vibrationG1 == 0)
        {
            myText.text = gc.nameDB.GetName("Off", "Interface");
        }
    }

    public void PressedIncreaseVibrationG1()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Steps by 50 while below 100, so from 0 it runs 0 → 50 → 100, and at 100 or above it
        // wraps to 0.
        if (gc.sessionDataBig.vibrationG1 < 100)
        {
            gc.sessionDataBig.vibrationG1 += 50;
        }
        else
        {
            gc.sessionDataBig.vibrationG1 = 0;
        }
        SetVibrationG1Text();
    }

    public void PressedDecreaseVibrationG1()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Steps down by 50 while above 0, so 100 → 50 → 0, and at 0 or below it wraps to 100.
        if (gc.sessionDataBig.vibrationG1 > 0)
        {
            gc.sessionDataBig.vibrationG1 -= 50;
        }
        else
        {
            gc.sessionDataBig.vibrationG1 = 100;
        }
        SetVibrationG1Text();
    }
}
