/*
 * Runs once per frame while character creation is open, turning mouse wheel, Tab and controller
 * buttons into scrollbar moves, text-field focus changes, ten-step paging through button lists,
 * menu switching, save/load, clear and sort/delete calls, each chosen by the string in
 * selectedSpace. The main player agent gets keyboard scrolling, Tab handling and the gamepad set;
 * in coop or four-player mode another agent in the player list gets cancel plus the gamepad set.
 * DecreaseAppearance steps one appearance option back through its list, wrapping to the end, and
 * RandomizeAppearance picks every option at random. Both then rewrite all appearance labels and
 * call ShowSlotAgent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
    /// <summary>
    /// Coroutine loop that re-checks its conditions every frame and yields at the end of each pass.
    /// It stops once gc.mainGUI.openedCharacterCreation turns false, so it only needs starting once
    /// per opening of the menu.
    /// </summary>
    public IEnumerator ScrollingMenuCoroutine()
    {
        // The flag is read fresh on each pass, so closing the menu from anywhere, including the
        // cancel branches below, ends the coroutine on its next iteration.
        while (gc.mainGUI.openedCharacterCreation)
        {
            // Input is ignored while there is no agent or while canPressButtons is false. The time
            // counters at the bottom of the loop still advance in that case.
            if (agent != null && canPressButtons)
            {
                // Only the main player agent reaches the keyboard, Tab and first gamepad block;
                // any other agent falls to the coop branch, which has no keyboard handling.
                if (agent == gc.playerAgent)
                {
                    // Wheel scrolling is read only for a keyboard controller, where the mouse is
                    // in use; gamepads page through lists with UIPageDown and UIPageUp instead.
                    if (agent.controllerType == "Keyboard")
                    {
                        // A negative wheel axis lowers the active list's scrollbar value and a
                        // positive one raises it. Only one of the two branches runs in a frame,
                        // and nothing happens at exactly zero.
                        if (Input.GetAxis("Mouse ScrollWheel") < 0f)
                        {
                            // The step works out to 2 / (buttons + 1 - buttonsOnScreen), because
                            // yOffset cancels between numerator and denominator. With 20 load
                            // buttons and 10 on screen, each notch moves the value by 2/11, about
                            // 0.18.
                            if (selectedSpace == "Load")
                            {
                                scrollBarLoad.value -= yOffset / ((numButtonsLoad + 1f - numButtonsOnScreen) * yOffset) * 2f;
                            }
                            else
                            {
                                // Traits and Items use +2 in place of +1, which gives a slightly
                                // smaller step per notch than Load or Abilities at the same button
                                // count. This matches the wider clamp these two lists get when
                                // paging below.
                                if (selectedSpace == "Traits")
                                {
                                    scrollBarTraits.value -= yOffset / ((numButtonsTraits + 2f - numButtonsOnScreen) * yOffset) * 2f;
                                }
                                else
                                {
                                    if (selectedSpace == "Items")
                                    {
                                        scrollBarItems.value -= yOffset / ((numButtonsItems + 2f - numButtonsOnScreen) * yOffset) * 2f;
                                    }
                                    else
                                    {
                                        // Any other selectedSpace, such as BasicDetails or
                                        // Appearance, has no scrollbar here, so the wheel is
                                        // ignored.
                                        if (selectedSpace == "Abilities")
                                            scrollBarAbilities.value -= yOffset / ((numButtonsAbilities + 1f - numButtonsOnScreen) * yOffset) * 2f;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Mirror of the branch above with the sign flipped. Any change to a
                            // step formula has to be made in both places so scrolling stays
                            // symmetric.
                            if (Input.GetAxis("Mouse ScrollWheel") > 0f)
                            {
                                if (selectedSpace == "Load")
                                {
                                    scrollBarLoad.value += yOffset / ((numButtonsLoad + 1f - numButtonsOnScreen) * yOffset) * 2f;
                                }
                                else
                                {
                                    if (selectedSpace == "Traits")
                                    {
                                        scrollBarTraits.value += yOffset / ((numButtonsTraits + 2f - numButtonsOnScreen) * yOffset) * 2f;
                                    }
                                    else
                                    {
                                        if (selectedSpace == "Items")
                                        {
                                            scrollBarItems.value += yOffset / ((numButtonsItems + 2f - numButtonsOnScreen) * yOffset) * 2f;
                                        }
                                        else
                                        {
                                            if (selectedSpace == "Abilities")
                                                scrollBarAbilities.value += yOffset / ((numButtonsAbilities + 1f - numButtonsOnScreen) * yOffset) * 2f;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // Tab only swaps focus between the name and description fields, and only on
                    // the BasicDetails page. If neither field is focused, Tab does nothing.
                    if (Input.GetKeyDown(KeyCode.Tab) && selectedSpace == "BasicDetails")
                    {
                        // Checking the name field first, and only moving to the description field
                        // when the name field is not focused, means a single press moves focus
                        // exactly once.
                        if (characterNameField.isFocused)
                        {
                            descriptionField.ActivateInputField();
                        }
                        else
                        {
                            if (descriptionField.isFocused)
                                characterNameField.ActivateInputField();
                        }
                    }

                    // Cancel closes the character creation menu for the main player whatever the
                    // controller type. That in turn ends this coroutine on its next pass.
                    if (gc.playerControl.pressButtonDown("UICancel", agent))
                        gc.mainGUI.HideCharacterCreation();

                    // The page, menu-switch, save/load, clear and sort buttons below are read only
                    // for a gamepad controller.
                    if (agent.controllerType == "Gamepad")
                    {
                        // Paging moves the selection ten buttons down from curSelectedButtonNum,
                        // clamped to the list bounds. The else chain means page down wins over
                        // page up, and both win over menu switching, so at most one of these acts
                        // per frame.
                        if (gc.playerControl.pressButtonDown("UIPageDown", agent))
                        {
                            // Starts at 0, so if selectedSpace matches none of the four lists,
                            // curSelectedChild is still reset to 0 below.
                            int cursor = 0;
                            if (selectedSpace == "Load")
                            {
                                // Load clamps to numButtonsLoad - 1, the last index. With the
                                // cursor at 15 and 20 buttons, 25 clamps to 19.
                                cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsLoad - 1);
                                agent.mainGUI.curSelected = buttonsLoad[cursor].GetComponent<Selectable>();
                            }
                            else
                            {
                                if (selectedSpace == "Traits")
                                {
                                    // Traits clamps to numButtonsTraits itself rather than one
                                    // less, so buttonsTraits must hold at least numButtonsTraits +
                                    // 1 entries for the index to be valid.
                                    cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsTraits);
                                    agent.mainGUI.curSelected = buttonsTraits[cursor].GetComponent<Selectable>();
                                    // The per-list selection and child index are stored along with
                                    // the shared mainGUI selection, so the cursor can be restored
                                    // for this list later. Load keeps no such per-list record.
                                    curSelectedTraits = agent.mainGUI.curSelected;
                                    curSelectedChildTraits = cursor;
                                }
                                else
                                {
                                    if (selectedSpace == "Items")
                                    {
                                        // Items uses the same inclusive upper bound as Traits,
                                        // numButtonsItems rather than one less.
                                        cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsItems);
                                        agent.mainGUI.curSelected = buttonsItems[cursor].GetComponent<Selectable>();
                                        curSelectedItems = agent.mainGUI.curSelected;
                                        curSelectedChildItems = cursor;
                                    }
                                    else
                                    {
                                        if (selectedSpace == "Abilities")
                                        {
                                            // Abilities uses the last-index bound
                                            // numButtonsAbilities - 1, like Load.
                                            cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsAbilities - 1);
                                            agent.mainGUI.curSelected = buttonsAbilities[cursor].GetComponent<Selectable>();
                                            curSelectedAbilities = agent.mainGUI.curSelected;
                                            curSelectedChildAbilities = cursor;
                                        }
                                    }
                                }
                            }

                            // The shared child index is set for every branch, including Load, so
                            // mainGUI's notion of the selected child stays in step with the
                            // Selectable just assigned.
                            agent.mainGUI.curSelectedChild = cursor;
                        }
                        else
                        {
                            // Page up mirrors page down with -10. The lower clamp stops at the
                            // first button: from 5, the result -5 becomes 0.
                            if (gc.playerControl.pressButtonDown("UIPageUp", agent))
                            {
                                int cursor = 0;
                                if (selectedSpace == "Load")
                                {
                                    cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsLoad - 1);
                                    agent.mainGUI.curSelected = buttonsLoad[cursor].GetComponent<Selectable>();
                                }
                                else
                                {
                                    if (selectedSpace == "Traits")
                                    {
                                        cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsTraits);
                                        agent.mainGUI.curSelected = buttonsTraits[cursor].GetComponent<Selectable>();
                                        curSelectedTraits = agent.mainGUI.curSelected;
                                        curSelectedChildTraits = cursor;
                                    }
                                    else
                                    {
                                        if (selectedSpace == "Items")
                                        {
                                            cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsItems);
                                            agent.mainGUI.curSelected = buttonsItems[cursor].GetComponent<Selectable>();
                                            curSelectedItems = agent.mainGUI.curSelected;
                                            curSelectedChildItems = cursor;
                                        }
                                        else
                                        {
                                            if (selectedSpace == "Abilities")
                                            {
                                                cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsAbilities - 1);
                                                agent.mainGUI.curSelected = buttonsAbilities[cursor].GetComponent<Selectable>();
                                                curSelectedAbilities = agent.mainGUI.curSelected;
                                                curSelectedChildAbilities = cursor;
                                            }
                                        }
                                    }
                                }

                                agent.mainGUI.curSelectedChild = cursor;
                            }
                            else
                            {
                                // Right and left menu switching only runs when neither page button
                                // was pressed, and is blocked while the load menu is showing.
                                if (gc.playerControl.pressButtonDown("UIRightMenu", agent))
                                {
                                    if (!loadMenu.gameObject.activeSelf)
                                        IncreaseMenuSelector();
                                }
                                else
                                {
                                    // The load-menu check sits inside this condition, unlike the
                                    // nested check for the right-menu branch, but both block
                                    // switching the same way.
                                    if (gc.playerControl.pressButtonDown("UILeftMenu", agent) && !loadMenu.gameObject.activeSelf)
                                        DecreaseMenuSelector();
                                }
                            }
                        }

                        // Save and load are blocked while the load menu is open. Save is checked
                        // first, so if both buttons register in one frame, only PressedSave runs.
                        if (!loadMenu.gameObject.activeSelf)
                        {
                            if (gc.playerControl.pressButtonDown("MenuJJ", agent))
                            {
                                PressedSave();
                            }
                            else
                            {
                                if (gc.playerControl.pressButtonDown("StatsJ", agent))
                                    PressedLoad();
                            }
                        }

                        // Clearing the character is allowed only on the six editing pages; on Load
                        // or any other page the button is ignored.
                        if (gc.playerControl.pressButtonDown("UIExtra", agent))
                        {
                            if (selectedSpace == "BasicDetails" || selectedSpace == "Attributes" || selectedSpace == "Appearance" || selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
                                PressedClearCharacter();
                        }

                        // The same button means different things by page: on Load it toggles
                        // delete mode, on the three list pages it changes the sort, and elsewhere
                        // it does nothing.
                        if (gc.playerControl.pressButtonDown("UIExtra2", agent))
                        {
                            if (selectedSpace == "Load")
                            {
                                ToggleDeleteMode();
                            }
                            else
                            {
                                if (selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
                                    PressedSortBy();
                            }
                        }
                    }
                }
                else
                {
                    // Non-main agents get input only in coop or four-player mode; in single-player
                    // they are ignored entirely.
                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        if (gc.playerControl.pressButtonDown("UICancel", agent))
                            gc.mainGUI.HideCharacterCreation();

                        // The loop only acts for the list entry that is this agent, so an agent
                        // missing from gc.playerAgentList gets cancel handling but none of the
                        // gamepad actions below.
                        for (int playerNum = 0; playerNum < gc.playerAgentList.Count; playerNum++)
                        {
                            var pAgent = gc.playerAgentList[playerNum];
                            if (agent == pAgent)
                            {
                                if (gc.playerControl.pressButtonDown("UICancel", agent))
                                    gc.mainGUI.HideCharacterCreation();

                                // From here the block repeats the main player's gamepad handling
                                // with the same clamps and per-list bookkeeping. Changes to one
                                // copy need the same change in the other to keep players
                                // consistent.
                                if (agent.controllerType == "Gamepad")
                                {
                                    if (gc.playerControl.pressButtonDown("UIPageDown", agent))
                                    {
                                        int cursor = 0;
                                        if (selectedSpace == "Load")
                                        {
                                            // Same clamp as the main player path: for Load the
                                            // index never exceeds numButtonsLoad - 1.
                                            cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsLoad - 1);
                                            agent.mainGUI.curSelected = buttonsLoad[cursor].GetComponent<Selectable>();
                                        }
                                        else
                                        {
                                            if (selectedSpace == "Traits")
                                            {
                                                // Traits again allows the index to reach
                                                // numButtonsTraits, as in the main player path.
                                                cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsTraits);
                                                agent.mainGUI.curSelected = buttonsTraits[cursor].GetComponent<Selectable>();
                                                curSelectedTraits = agent.mainGUI.curSelected;
                                                curSelectedChildTraits = cursor;
                                            }
                                            else
                                            {
                                                if (selectedSpace == "Items")
                                                {
                                                    cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsItems);
                                                    agent.mainGUI.curSelected = buttonsItems[cursor].GetComponent<Selectable>();
                                                    curSelectedItems = agent.mainGUI.curSelected;
                                                    curSelectedChildItems = cursor;
                                                }
                                                else
                                                {
                                                    if (selectedSpace == "Abilities")
                                                    {
                                                        cursor = Mathf.Clamp(curSelectedButtonNum + 10, 0, (int)numButtonsAbilities - 1);
                                                        agent.mainGUI.curSelected = buttonsAbilities[cursor].GetComponent<Selectable>();
                                                        curSelectedAbilities = agent.mainGUI.curSelected;
                                                        curSelectedChildAbilities = cursor;
                                                    }
                                                }
                                            }
                                        }

                                        // As in the main player path, the shared child index is
                                        // written last for every page, defaulting to 0 when no
                                        // list matched.
                                        agent.mainGUI.curSelectedChild = cursor;
                                    }
                                    else
                                    {
                                        // Page up for the other player, with the same floor at 0.
                                        if (gc.playerControl.pressButtonDown("UIPageUp", agent))
                                        {
                                            int cursor = 0;
                                            if (selectedSpace == "Load")
                                            {
                                                cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsLoad - 1);
                                                agent.mainGUI.curSelected = buttonsLoad[cursor].GetComponent<Selectable>();
                                            }
                                            else
                                            {
                                                if (selectedSpace == "Traits")
                                                {
                                                    cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsTraits);
                                                    agent.mainGUI.curSelected = buttonsTraits[cursor].GetComponent<Selectable>();
                                                    curSelectedTraits = agent.mainGUI.curSelected;
                                                    curSelectedChildTraits = cursor;
                                                }
                                                else
                                                {
                                                    if (selectedSpace == "Items")
                                                    {
                                                        cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsItems);
                                                        agent.mainGUI.curSelected = buttonsItems[cursor].GetComponent<Selectable>();
                                                        curSelectedItems = agent.mainGUI.curSelected;
                                                        curSelectedChildItems = cursor;
                                                    }
                                                    else
                                                    {
                                                        if (selectedSpace == "Abilities")
                                                        {
                                                            cursor = Mathf.Clamp(curSelectedButtonNum - 10, 0, (int)numButtonsAbilities - 1);
                                                            agent.mainGUI.curSelected = buttonsAbilities[cursor].GetComponent<Selectable>();
                                                            curSelectedAbilities = agent.mainGUI.curSelected;
                                                            curSelectedChildAbilities = cursor;
                                                        }
                                                    }
                                                }
                                            }

                                            agent.mainGUI.curSelectedChild = cursor;
                                        }
                                        else
                                        {
                                            // Menu switching for the other player is blocked while
                                            // the load menu is open, as for the main player.
                                            if (gc.playerControl.pressButtonDown("UIRightMenu", agent))
                                            {
                                                if (!loadMenu.gameObject.activeSelf)
                                                    IncreaseMenuSelector();
                                            }
                                            else
                                            {
                                                if (gc.playerControl.pressButtonDown("UILeftMenu", agent) && !loadMenu.gameObject.activeSelf)
                                                    DecreaseMenuSelector();
                                            }
                                        }
                                    }

                                    // Save takes priority over load in the same frame and both are
                                    // blocked while the load menu is active.
                                    if (!loadMenu.gameObject.activeSelf)
                                    {
                                        if (gc.playerControl.pressButtonDown("MenuJJ", agent))
                                        {
                                            PressedSave();
                                        }
                                        else
                                        {
                                            if (gc.playerControl.pressButtonDown("StatsJ", agent))
                                                PressedLoad();
                                        }
                                    }

                                    // Clear is limited to the same six editing pages as for the
                                    // main player.
                                    if (gc.playerControl.pressButtonDown("UIExtra", agent))
                                    {
                                        if (selectedSpace == "BasicDetails" || selectedSpace == "Attributes" || selectedSpace == "Appearance" || selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
                                            PressedClearCharacter();
                                    }

                                    // Delete-mode toggle on Load, sort on the three list pages,
                                    // nothing elsewhere.
                                    if (gc.playerControl.pressButtonDown("UIExtra2", agent))
                                    {
                                        if (selectedSpace == "Load")
                                        {
                                            ToggleDeleteMode();
                                        }
                                        else
                                        {
                                            if (selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
                                                PressedSortBy();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Time on the menu is added every frame the menu is open, even when input is ignored
            // because there is no agent or canPressButtons is false.
            timeOnMenu += Time.deltaTime;
            // The twitch countdown only advances when twitchCountdownOn is set and the menu
            // belongs to the main player agent.
            if (twitchCountdownOn && agent == gc.playerAgent)
            {
                twitchCountdown += Time.deltaTime;
            }

            // Yielding null resumes the loop on the next frame, so every check above runs once per
            // frame.
            yield return null;
        }
    }

    /// <summary>
    /// Steps the named appearance option back one entry in its option list, wrapping from the first
    /// entry to the last. The sound plays before the list is chosen, so it plays for any statName.
    /// </summary>
    public void DecreaseAppearance(string statName)
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // The switch below picks the option list and current value for statName. An unmatched name
        // leaves this empty list and an empty current value.
        var list = new List<string>();
        string item = string.Empty;
        switch (statName)
        {
            case "BodyType":
                list = bodyTypes;
                item = bodyType;
                break;
            case "BodyColor":
                list = bodyColors;
                item = bodyColor;
                break;
            case "HairType":
                list = hairTypes;
                item = hairType;
                break;
            case "HairColor":
                list = hairColors;
                item = hairColor;
                break;
            case "FacialHair":
                list = facialHairTypes;
                item = facialHair;
                break;
            case "SkinColor":
                list = skinColors;
                item = skinColor;
                break;
            case "LegsColor":
                list = legsColors;
                item = legsColor;
                break;
            case "EyesType":
                list = eyesTypes;
                item = eyesType;
                break;
            case "EyesColor":
                list = eyesColors;
                item = eyesColor;
                break;
            case "StartingHeadPiece":
                list = startingHeadPieces;
                item = startingHeadPiece;
                break;
        }

        string selection = string.Empty;
        int num = 0;
        // Linear search for the current value's index. If the value is not in the list, num ends
        // at list.Count.
        foreach (string item2 in list)
        {
            if (item2 == item)
            {
                selection = item2;
                break;
            }

            num++;
        }

        // Stepping back from the found index. With options [A, B, C] and current B, index 1
        // becomes 0 and B changes to A.
        num--;
        // Wrap-around: from index 0, or from a value that was not found (Count minus one), the
        // result is the last entry. With [A, B, C] and current A, num goes 0, -1, then 2, giving
        // C.
        if (num < 0)
        {
            num = list.Count - 1;
        }

        // Writes the new value back to the field that matches the list chosen earlier; the two
        // switches must list the same names in the same pairing.
        switch (statName)
        {
            case "BodyType":
                bodyType = list[num];
                break;
            case "BodyColor":
                bodyColor = list[num];
                break;
            case "HairType":
                hairType = list[num];
                break;
            case "HairColor":
                hairColor = list[num];
                break;
            case "FacialHair":
                facialHair = list[num];
                break;
            case "SkinColor":
                skinColor = list[num];
                break;
            case "LegsColor":
                legsColor = list[num];
                break;
            case "EyesType":
                eyesType = list[num];
                break;
            case "EyesColor":
                eyesColor = list[num];
                break;
            case "StartingHeadPiece":
                startingHeadPiece = list[num];
                break;
        }

        // Every label is rewritten, not just the one that changed, so each text always shows its
        // field's current value.
        bodyTypeText.text = bodyType;
        bodyColorText.text = bodyColor;
        hairTypeText.text = hairType;
        hairColorText.text = hairColor;
        facialHairText.text = facialHair;
        skinColorText.text = skinColor;
        legsColorText.text = legsColor;
        eyesTypeText.text = eyesType;
        eyesColorText.text = eyesColor;
        startingHeadPieceText.text = startingHeadPiece;
        // Called after all fields and labels are set, so the preview it shows reflects the new
        // choice.
        ShowSlotAgent();
    }

    /// <summary>
    /// Sets every appearance option at once to a random entry of its list. Each pick is
    /// independent, so the same value can come up again.
    /// </summary>
    public void RandomizeAppearance()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // The integer form of UnityEngine.Random.Range excludes its upper bound, so each index
        // falls between 0 and Count - 1.
        bodyType = bodyTypes[UnityEngine.Random.Range(0, bodyTypes.Count)];
        bodyColor = bodyColors[UnityEngine.Random.Range(0, bodyColors.Count)];
        hairType = hairTypes[UnityEngine.Random.Range(0, hairTypes.Count)];
        hairColor = hairColors[UnityEngine.Random.Range(0, hairColors.Count)];
        facialHair = facialHairTypes[UnityEngine.Random.Range(0, facialHairTypes.Count)];
        skinColor = skinColors[UnityEngine.Random.Range(0, skinColors.Count)];
        legsColor = legsColors[UnityEngine.Random.Range(0, legsColors.Count)];
        eyesType = eyesTypes[UnityEngine.Random.Range(0, eyesTypes.Count)];
        eyesColor = eyesColors[UnityEngine.Random.Range(0, eyesColors.Count)];
        startingHeadPiece = startingHeadPieces[UnityEngine.Random.Range(0, startingHeadPieces.Count)];
        // Labels are refreshed from the fields just set, then ShowSlotAgent runs last, as in
        // DecreaseAppearance.
        bodyTypeText.text = bodyType;
        bodyColorText.text = bodyColor;
        hairTypeText.text = hairType;
        hairColorText.text = hairColor;
        facialHairText.text = facialHair;
        skinColorText.text = skinColor;
        legsColorText.text = legsColor;
        eyesTypeText.text = eyesType;
        eyesColorText.text = eyesColor;
        startingHeadPieceText.text = startingHeadPiece;
        ShowSlotAgent();
    }
}
