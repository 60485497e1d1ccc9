/*
 * Menu side of control setup. GetButtonSprite turns an input element name into a button icon.
 * SetControlText reads the active Rewired maps and fills the keyboard or gamepad label panels. The
 * increase and reset handlers change controller types and key schemes in gc.sessionDataBig, then
 * refresh the labels, save and sometimes reload to the main menu. The field playerNum picks which
 * player the setup screen shows, so the text and toggle methods all branch on it. The character,
 * controller and lighting select handlers only cycle local string fields and update their labels.
 */
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MenuGUI : MonoBehaviour
{
    /// <summary>
    /// Maps an element name to a button icon on gc.playerControl. The match is exact and
    /// case-sensitive, and names for the first and second joystick are listed side by side. For
    /// example "Joystick2Button3" and "triangle button" both give buttonY. Any name not listed,
    /// such as "Start", falls through to buttonClear, so the caller always gets a sprite field back
    /// rather than a missing case.
    /// </summary>
    public Sprite GetButtonSprite(string myText)
    {
        // Refreshes the shared gc field here because this method can be called before anything
        // else in the menu has set it.
        gc = GameController.gameController;

        switch (myText)
        {
            case "Joy1 Axis 10+":
                return gc.playerControl.buttonRT;
            case "Right Stick Y":
                return gc.playerControl.buttonRT;
            case "Right Trigger +":
                return gc.playerControl.buttonRT;
            case "Joy1 Axis 9+":
                return gc.playerControl.buttonLT;
            case "Right Stick X":
                return gc.playerControl.buttonLT;
            case "Left Trigger +":
                return gc.playerControl.buttonLT;
            case "Left Trigger":
                return gc.playerControl.buttonLT;
            case "L2 button":
                return gc.playerControl.buttonLT;
            case "Right Trigger":
                return gc.playerControl.buttonRT;
            case "R2 button":
                return gc.playerControl.buttonRT;
            case "Joystick1Button1":
                return gc.playerControl.buttonB;
            case "B":
                return gc.playerControl.buttonB;
            case "circle button":
                return gc.playerControl.buttonB;
            case "Joystick1Button0":
                return gc.playerControl.buttonA;
            case "A":
                return gc.playerControl.buttonA;
            case "cross button":
                return gc.playerControl.buttonA;
            case "Joystick1Button2":
                return gc.playerControl.buttonX;
            case "X":
                return gc.playerControl.buttonX;
            case "square button":
                return gc.playerControl.buttonX;
            case "Joystick1Button3":
                return gc.playerControl.buttonY;
            case "Y":
                return gc.playerControl.buttonY;
            case "triangle button":
                return gc.playerControl.buttonY;
            case "Joystick1Button6":
                return gc.playerControl.buttonBack;
            case "Back":
                return gc.playerControl.buttonBack;
            case "touch pad button":
                return gc.playerControl.buttonA;
            case "Joystick1Button7":
                return gc.playerControl.buttonStart;
            case "options button":
                return gc.playerControl.buttonStart;
            case "Joystick1Button4":
                return gc.playerControl.buttonLB;
            case "Left Shoulder":
                return gc.playerControl.buttonLB;
            case "L1 button":
                return gc.playerControl.buttonLB;
            case "Joystick1Button5":
                return gc.playerControl.buttonRB;
            case "Right Shoulder":
                return gc.playerControl.buttonRB;
            case "R1 button":
                return gc.playerControl.buttonRB;
            case "Joystick1Button8":
                return gc.playerControl.buttonAnalogL;
            case "Joystick1Button9":
                return gc.playerControl.buttonAnalogR;
            case "Joy1 Axis 7+":
                return gc.playerControl.buttonDPad;
            case "Joy1 Axis 7-":
                return gc.playerControl.buttonDPad;
            case "Joy1 Axis 6-":
                return gc.playerControl.buttonDPad;
            case "Joy1 Axis 6+":
                return gc.playerControl.buttonDPad;
            case "Joy2 Axis 10+":
                return gc.playerControl.buttonRT;
            case "Joy2 Axis 9+":
                return gc.playerControl.buttonLT;
            case "Joystick2Button1":
                return gc.playerControl.buttonB;
            case "Joystick2Button0":
                return gc.playerControl.buttonA;
            case "Joystick2Button2":
                return gc.playerControl.buttonX;
            case "Joystick2Button3":
                return gc.playerControl.buttonY;
            case "Joystick2Button6":
                return gc.playerControl.buttonBack;
            case "Joystick2Button7":
                return gc.playerControl.buttonStart;
            case "Joystick2Button4":
                return gc.playerControl.buttonLB;
            case "Joystick2Button5":
                return gc.playerControl.buttonRB;
            case "Joystick2Button8":
                return gc.playerControl.buttonAnalogL;
            case "Joystick2Button9":
                return gc.playerControl.buttonAnalogR;
            case "Joy2 Axis 7+":
                return gc.playerControl.buttonDPad;
            case "Joy2 Axis 7-":
                return gc.playerControl.buttonDPad;
            case "Joy2 Axis 6-":
                return gc.playerControl.buttonDPad;
            case "Joy2 Axis 6+":
                return gc.playerControl.buttonDPad;
        }
        // Fallback for every unmatched name, including null, which a string switch treats as no
        // match.
        return gc.playerControl.buttonClear;
    }

    /// <summary>
    /// Rebuilds every key label for the player chosen by playerNum. Labels are taken by position
    /// from the element list of a Rewired map, so each index depends on the order of that map's
    /// entries. A map with fewer entries than the highest index used makes the list indexer throw
    /// before the closing UI steps run.
    /// </summary>
    public void SetControlText()
    {
        // Writes the positive and negative descriptive names of each action in category 0 to the
        // log. It does not affect the labels.
        foreach (InputAction input in ReInput.mapping.ActionsInCategory(0))
        {
            Debug.Log(input.positiveDescriptiveName + " - " + input.negativeDescriptiveName + " - " + input.name);
        }
        Transform keyboardSetup = controlSetup.transform.Find("KeyboardControls").transform;
        Transform gamepadSetup = controlSetup.transform.Find("GamepadControls").transform;
        // Only player 1 can be on the keyboard panel. Player 2 always gets the gamepad panel,
        // whatever player2Controller holds.
        if (playerNum == 1)
        {
            if (gc.sessionDataBig.player1Controller == "Keyboard")
            {
                keyboardSetup.gameObject.SetActive(true);
                gamepadSetup.gameObject.SetActive(false);
            }
            else
            {
                keyboardSetup.gameObject.SetActive(false);
                gamepadSetup.gameObject.SetActive(true);
            }
        }
        else
        {
            keyboardSetup.gameObject.SetActive(false);
            gamepadSetup.gameObject.SetActive(true);
        }

        if (keyboardSetup.gameObject.activeSelf)
        {
            // Keyboard labels always come from rewiredPlayer[0], because only player 1 reaches
            // this branch.
            ControllerMap map = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Keyboard, 0, "Keyboard");
            List<string> keysArrayList = new List<string>();
            foreach (ActionElementMap elem in map.AllMaps)
            {
                keysArrayList.Add(elem.elementIdentifierName);
            }
            // Each index picks one action's element in map order. For example index 3 fills the up
            // label and index 10 fills the interact label.
            keyboardSetup.Find("KeyUp").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[3]);
            keyboardSetup.Find("KeyDown").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[2]);
            keyboardSetup.Find("KeyLeft").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[0]);
            keyboardSetup.Find("KeyRight").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[1]);
            keyboardSetup.Find("KeyInteract").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[10]);
            keyboardSetup.Find("KeyUseHealth").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[9]);
            keyboardSetup.Find("KeyInventory").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[11]);
            keyboardSetup.Find("KeyQuests").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[12]);
            keyboardSetup.Find("KeyStats").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[13]);
            keyboardSetup.Find("KeyItem1").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[4]);
            keyboardSetup.Find("KeyItem2").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[5]);
            keyboardSetup.Find("KeyItem3").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[6]);
            keyboardSetup.Find("KeyItem4").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[7]);
            keyboardSetup.Find("KeyItem5").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[8]);
            // Attack, cancel and the previous/next selection on the keyboard panel come from the
            // mouse map, so the same list is cleared and refilled from it.
            map = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Mouse, 0, 0);
            keysArrayList.Clear();
            foreach (ActionElementMap elem in map.AllMaps)
            {
                keysArrayList.Add(elem.elementIdentifierName);
            }
            keyboardSetup.Find("KeyAttack").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[0]);
            keyboardSetup.Find("KeyCancel").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[1]);
            keyboardSetup.Find("KeySelectPrev").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[2]);
            keyboardSetup.Find("KeySelectNext").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[3]);
        }
        else
        {
            ControllerMap map;
            // Player 1 reads joystick 0 through rewiredPlayer[0], and player 2 reads joystick 1
            // through rewiredPlayer[1].
            if (playerNum == 1)
            {
                map = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, 0, 0);
            }
            else
            {
                map = gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, 1, 0);
            }
            List<string> keysArrayList = new List<string>();
            foreach (ActionElementMap elem in map.AllMaps)
            {
                keysArrayList.Add(elem.elementIdentifierName);
            }
            gamepadSetup.Find("KeyAttack").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[18]);
            gamepadSetup.Find("KeyCancel").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[7]);
            gamepadSetup.Find("KeyInteract").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[6]);
            gamepadSetup.Find("KeyUseHealth").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[17]);
            gamepadSetup.Find("KeyInventory").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[8]);
            gamepadSetup.Find("KeyQuests").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[9]);
            gamepadSetup.Find("KeyStats").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[10]);
            gamepadSetup.Find("KeySelectUp").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[0]);
            gamepadSetup.Find("KeySelectDown").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[1]);
            gamepadSetup.Find("KeySelectLeft").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[2]);
            gamepadSetup.Find("KeySelectRight").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[3]);
            // The use-item label is the one gamepad label not read from the Rewired list. It comes
            // from cInput under a separate action name for player 2.
            gamepadSetup.Find("KeyUseItem").transform.Find("Text2").GetComponent<Text>().text = FixText(cInput.GetText(playerNum == 1 ? "UseItem" : "UseItem2"));
            gamepadSetup.Find("KeyMenuJ").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[11]);
            gamepadSetup.Find("KeySelectPrev").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[4]);
            gamepadSetup.Find("KeySelectNext").transform.Find("Text2").GetComponent<Text>().text = FixText(keysArrayList[5]);
        }
        // Once the labels are rebuilt, any pending key change is cleared and the screen blocker is
        // hidden, so the menu takes input again.
        changingKey = false;
        screenBlocker.SetActive(false);
        MousedOffInstructionText();
    }

    /// <summary>
    /// Only opens a confirmation dialog. The reset itself runs elsewhere, keyed by the
    /// "ResetControlsWarning" yes/no type.
    /// </summary>
    public void PressedResetControls()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        yesNoType = "ResetControlsWarning";
        OpenYesNoScreen();
    }

    /// <summary>
    /// Keeps player 1's current device type and reloads the default schemes. With a keyboard,
    /// player 1's keys are reapplied and player 2's gamepad scheme is rebuilt from the xbox1 copy.
    /// Either way SetControlText then redraws the labels from the new maps.
    /// </summary>
    public void ResetControls()
    {
        if (gc.sessionDataBig.player1Controller == "Keyboard")
        {
            player1Controller = "Keyboard";
            gc.sessionDataBig.player1Controller = "Keyboard";
            gc.playerControl.ChangeKeys(1, "Keyboard", true);
            gc.sessionDataBig.player2Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox1);
            gc.playerControl.ChangeKeys(2, "Xbox", true);
        }
        else
        {
            player1Controller = "Gamepad";
            // In the gamepad branch player1Gamepad takes the xbox1 copy and player2Gamepad the
            // xbox2 copy.
            gc.sessionDataBig.player1Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox1);
            gc.sessionDataBig.player1Controller = "Gamepad";
            gc.playerControl.ChangeKeys(1, "Xbox", true);
            gc.sessionDataBig.player2Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox2);
            gc.playerControl.ChangeKeys(2, "Xbox", true);
        }

        SetControlText();
    }

    /// <summary>
    /// The controller-type buttons are shown only for player 1. This matches
    /// IncreaseControllerType, which switches devices only when playerNum is 1.
    /// </summary>
    public void SetPlayerNumText()
    {
        Text playerNumText = controlSetup.transform.Find("PlayerNumButton").transform.Find("Text2").GetComponent<Text>();
        // The empty-string prefix converts the integer to text, for example "2".
        playerNumText.text = "" + playerNum;
        GameObject controllerTypeButton = controlSetup.transform.Find("ControllerTypeButton").transform.Find("Button").gameObject;
        GameObject controllerTypeButton2 = controlSetup.transform.Find("ControllerTypeButton").transform.Find("Button2").gameObject;
        if (playerNum == 1)
        {
            controllerTypeButton.SetActive(true);
            controllerTypeButton2.SetActive(true);
        }
        else
        {
            controllerTypeButton.SetActive(false);
            controllerTypeButton2.SetActive(false);
        }
    }

    /// <summary>
    /// Flips between players 1 and 2, and any value other than 1 becomes 1. The three refreshes
    /// follow in order: player number and button visibility, controller name, then key labels for
    /// the newly shown player.
    /// </summary>
    public void PressedIncreasePlayerNum()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        if (playerNum == 1)
        {
            playerNum = 2;
        }
        else
        {
            playerNum = 1;
        }
        SetPlayerNumText();
        SetControllerTypeText();
        SetControlText();
    }

    /// <summary>
    /// Shows the localized name of the selected player's stored controller type, looked up in the
    /// "Interface" group of nameDB.
    /// </summary>
    public void SetControllerTypeText()
    {
        Text controllerText = controlSetupContent.transform.Find("ControllerTypeButton").transform.Find("Text2").GetComponent<Text>();
        if (playerNum == 1)
        {
            controllerText.text = gc.nameDB.GetName(gc.sessionDataBig.player1Controller, "Interface");
        }
        else
        {
            controllerText.text = gc.nameDB.GetName(gc.sessionDataBig.player2Controller, "Interface");
        }
    }

    public void PressedIncreaseControllerType()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        IncreaseControllerType();
    }

    /// <summary>
    /// After a game has started, the controller type can't be switched from here. In HomeBase
    /// outside multiplayer a confirmation dialog opens instead, and elsewhere a notification says
    /// it can't change. The justChangedControllerType flag lets one switch through even after the
    /// game has started.
    /// </summary>
    public void IncreaseControllerType()
    {
        Debug.LogError("INCREASE");
        if (gc.sessionDataBig.startedGame && !justChangedControllerType)
        {
            if (gc.levelType == "HomeBase" && !gc.multiplayerMode)
            {
                yesNoType = "ChangeControlsWarning";
                OpenYesNoScreen();
            }
            else
            {
                notificationType = "CantChangeControls";
                OpenNotification();
            }
        }
        else
        {
            // Only player 1 toggles. When playerNum is 2 the device types stay the same, but the
            // assignment shift, controller rebind, saves and reload below still run.
            if (playerNum == 1)
            {
                // Keyboard to gamepad puts both players on gamepads, with player 1 built from
                // xbox1 and player 2 from xbox2.
                if (gc.sessionDataBig.player1Controller == "Keyboard")
                {
                    player1Controller = "Gamepad";
                    player2Controller = "Gamepad";
                    gc.sessionDataBig.player1Controller = "Gamepad";
                    gc.sessionDataBig.player2Controller = "Gamepad";
                    gc.sessionDataBig.player1Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox1);
                    gc.playerControl.ChangeKeys(1, "Xbox", false);
                    gc.sessionDataBig.player2Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox2);
                    gc.playerControl.ChangeKeys(2, "Xbox", false);
                }
                else
                {
                    // Gamepad to keyboard stores a fresh keyboard scheme for player 1. It also
                    // refreshes player 1's saved gamepad scheme from xbox1 so it is ready for a
                    // later switch back.
                    player1Controller = "Keyboard";
                    player2Controller = "Gamepad";
                    gc.sessionDataBig.player1Controller = "Keyboard";
                    gc.sessionDataBig.player2Controller = "Gamepad";
                    gc.sessionDataBig.player1Keyboard = gc.playerControl.TransferToMyScheme(gc.playerControl.keyboard);
                    gc.sessionDataBig.player1Gamepad = gc.playerControl.TransferToMyScheme(gc.playerControl.xbox1);
                    gc.playerControl.ChangeKeys(1, "Keyboard", false);
                    gc.playerControl.ChangeKeys(2, "Xbox", false);
                }
            }
            // Clears the hover flag on each direct child that has a MenuButtonHelper. Slot hover
            // state from before the switch does not carry over.
            foreach (Transform kid in controlSetup.transform)
            {
                if (kid.GetComponent<MenuButtonHelper>())
                {
                    kid.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                }
            }

            // Reads the local player1Controller field. For player 2 that is whatever value the
            // field already held, not a value set just above.
            if (player1Controller == "Keyboard")
            {
                if (gc.sessionDataBig.finishedTutorial)
                {
                    // Moves each assignment up one slot, working from the end so no value is
                    // overwritten before it is copied. For example [5,6,7,8,9] becomes
                    // [0,5,6,7,8]: the last value is dropped and slot 0 is freed. This runs only
                    // after the tutorial is finished.
                    gc.sessionDataBig.joystickAssignments[4] = gc.sessionDataBig.joystickAssignments[3];
                    gc.sessionDataBig.joystickAssignments[3] = gc.sessionDataBig.joystickAssignments[2];
                    gc.sessionDataBig.joystickAssignments[2] = gc.sessionDataBig.joystickAssignments[1];
                    gc.sessionDataBig.joystickAssignments[1] = gc.sessionDataBig.joystickAssignments[0];
                    gc.sessionDataBig.joystickAssignments[0] = 0;
                }
            }
            else
            {
                // Moves each assignment down one slot, with no tutorial check. For example
                // [0,5,6,7,8] becomes [5,6,7,8,8]: slot 4 keeps its value, so the last entry is
                // duplicated. Both shifts need at least five entries.
                gc.sessionDataBig.joystickAssignments[0] = gc.sessionDataBig.joystickAssignments[1];
                gc.sessionDataBig.joystickAssignments[1] = gc.sessionDataBig.joystickAssignments[2];
                gc.sessionDataBig.joystickAssignments[2] = gc.sessionDataBig.joystickAssignments[3];
                gc.sessionDataBig.joystickAssignments[3] = gc.sessionDataBig.joystickAssignments[4];
            }

            // The flag is true only for the duration of SetInGameControllers and is cleared
            // straight after it returns.
            gc.playerControl.changingKeyboardGamepad = true;
            gc.playerControl.SetInGameControllers();
            gc.playerControl.changingKeyboardGamepad = false;

            SetInstructionText();
            SetControllerTypeText();
            // Saves in order: Rewired's user data store first, then the game's settings and tech
            // settings, so the new maps and controller types persist together.
            Rewired.ReInput.userDataStore.Save();
            gc.saveLoad.SaveSettings();
            gc.saveLoad.SaveTechSettings();

            if (gc.sessionDataBig.finishedTutorial || gc.freeVersion)
            {
                // A reload happens only outside HomeBase and not during first startup. It also
                // needs the tutorial finished or the free version running.
                if (gc.levelType != "HomeBase" && !firstStartup)
                {
                    StartCoroutine(ChangeControllerTypeReload());
                }
            }
        }
    }

    /// <summary>
    /// Waits one frame, then quits to the main menu with an empty reason string.
    /// </summary>
    private IEnumerator JustCreatedTechSettingsReload()
    {
        yield return null;
        gc.loadLevel.QuitToMainMenu("");
    }

    /// <summary>
    /// Waits one frame so the saves and UI updates above finish before quitting to the main menu
    /// with the "ChangedControllerType" reason.
    /// </summary>
    private IEnumerator ChangeControllerTypeReload()
    {
        yield return null;
        gc.loadLevel.QuitToMainMenu("ChangedControllerType");
    }

    public void PressedCharSelected(string charName)
    {
        newCharacter = charName;
        characterSelectText1.text = newCharacter;
    }

    /// <summary>
    /// Ignored when player 2 has no controller, so player 2 can't pick a character while inactive.
    /// </summary>
    public void PressedCharSelected2(string charName)
    {
        if (player2Controller != "None")
        { 
            newCharacter2 = charName;
            characterSelectText2.text = newCharacter2;
        }
    }

    /// <summary>
    /// The parameter hides the playerNum field, so this picks the row on the start screen, not the
    /// player shown on the setup screen. Any value other than 1 or 2 changes nothing and only
    /// refreshes the labels.
    /// </summary>
    public void PressedControllerSelect(int playerNum)
    {
        if (playerNum == 2)
        {
            // Player 2 cycles from "None" to the device player 1 is not using, then back to
            // "None". For example with player 1 on the keyboard it goes None, Gamepad, None.
            if (player2Controller == "None" && player1Controller == "Keyboard")
            {
                player2Controller = "Gamepad";
            }
            else if (player2Controller == "None" && player1Controller == "Gamepad")
            {
                player2Controller = "Keyboard";
            }
            else if (player2Controller != "None")
            {
                player2Controller = "None";
            }
        }
        else if (playerNum == 1)
        {
            // Toggling player 1 flips player 2 as well when it held the type player 1 takes. For
            // example Keyboard/Gamepad becomes Gamepad/Keyboard, so the two players don't end up
            // on the same device type through this toggle.
            if (player1Controller == "Keyboard")
            {
                player1Controller = "Gamepad";
                if (player2Controller == "Gamepad")
                {
                    player2Controller = "Keyboard";
                }
            }
            else if (player1Controller == "Gamepad")
            {
                player1Controller = "Keyboard";
                if (player2Controller == "Keyboard")
                {
                    player2Controller = "Gamepad";
                }
            }
        }
        controllerSelectText1.text = gc.nameDB.GetName(player1Controller, "Interface");
        controllerSelectText2.text = gc.nameDB.GetName(player2Controller, "Interface");
        // An inactive player 2 shows the localized "None" in place of a character. Turning player
        // 2 back on restores the last chosen newCharacter2.
        if (player2Controller == "None")
        {
            characterSelectText2.text = gc.nameDB.GetName("None", "Interface");
        }
        else
        {
            characterSelectText2.text = newCharacter2;
        }
    }

    /// <summary>
    /// Cycles Full, Med, None, then back to Full. Any other stored value is left unchanged, but its
    /// label is still refreshed.
    /// </summary>
    public void PressedLightingSelect()
    {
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
        lightingSelectText.text = gc.nameDB.GetName(lightingType, "Interface");
    }
}
