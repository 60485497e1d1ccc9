/*
 * Runs one player's menu input each frame and keeps its interface flags up to date.
 * TimeIndependentUpdate is a coroutine that loops every frame and, for a gamepad player, calls
 * GamepadNav. GamepadNav turns one-step stick directions (dPadDir) into moves between UI
 * Selectables, using findSelectable. It also handles scrolling, tooltips, and the
 * alreadyPressing/alreadyPressing2 pair that stops moves while MenuTap is held. MainGUIUpdate
 * recomputes showingInterface and closes everything on a keyboard click outside any interface.
 * MainGUILateUpdate clears the one-frame justClosed flags, so they are seen for exactly one frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
    /// <summary>
    /// The four direction blocks run in N, S, W, E order and each reads dPadDir independently.
    /// Since dPadDir matches a single direction string, at most one of them moves the selection per
    /// frame. Nothing here runs when curSelected is null, apart from the Scroll and
    /// ShowTooltipButtonTap regions at the end.
    /// </summary>
    public void GamepadNav() {
        if(curSelected != null) {
            if (dPadDir("N")) {
                // A direction press on a see-through inventory only makes it opaque again and does
                // not move the selection on that frame.
                if (invInterface.transparentInventory) {
                    invInterface.transparentInventory = false;
                }
                else if ((openedQuestSheet && alreadyPressing && !alreadyPressing2) || (!alreadyPressing && !alreadyPressing2)) {
                    // Moves happen only when a menu owned by this agent is open. Shared menus are
                    // checked by their agent field, and character select only until this player's
                    // choice is accepted.
                    if (openedInventory || agent.worldSpaceGUI.openedObjectButtons || agent.worldSpaceGUI.openedUseOn 
                        || (openedScrollingMenu && scrollingMenuScript.agent == agent)
                        || (openedCharacterCreation && characterCreationScript.agent == agent)
                        || (openedScrollingMenuPersonal && scrollingMenuPersonalScript.agent == agent)
                        || (openedCharacterSelect && !characterSelectScript.choiceAccepted[agent.isPlayer - 1])) {
                        // While MenuUpJ is held on the personal CharacterSelect menu, the Scroll
                        // region below scrolls the details panel with the same N input, so the
                        // selection is left where it is.
                        if (openedScrollingMenuPersonal && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuUpJ") && scrollingMenuPersonalScript.menuType == "CharacterSelect") {
                            // Don't move upwards, because we're scrolling instead
                        }
                        else {
                            // In character creation the selection is not moved here when the menu
                            // belongs to another agent or the BasicDetails, Attributes or
                            // Appearance space is active.
                            if (openedCharacterCreation && (characterCreationScript.agent != agent || characterCreationScript.selectedSpace == "BasicDetails" || characterCreationScript.selectedSpace == "Attributes" || characterCreationScript.selectedSpace == "Appearance")) {

                            }
                            else {
                                // findSelectable returns curSelected itself when nothing lies that
                                // way, so the comparison below plays MenuMove only on a real move.
                                Selectable newSelected = findSelectable("N");

                                if(curSelected != newSelected) {
                                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                                }

                                curSelected = newSelected;

                                // Copies the new selection into the character creation script for
                                // the Traits, Items or Abilities space.
                                CharacterCreationCurSelected();
                            }
                        }
                    }

                    // After any move in character select, the slot under the selection has its
                    // character shown and its up animation restarted from time 0. The animator is
                    // indexed by player (isPlayer 1 gives index 0).
                    if (curSelected != null && !openedCharacterCreation && openedCharacterSelect && curSelected.GetComponent<InvSlot>() != null && !characterSelectScript.choiceAccepted[agent.isPlayer - 1]) {
                        // Special code to show characters as they get mouse overed in character select
                        characterSelectScript.SetupSlotAgent(48, curSelected.GetComponent<InvSlot>().characterSelectType, agent);
                        characterSelectScript.slotAgentAnimator[agent.isPlayer - 1].Play("SlotAgentUp", 0, 0f);
                    }

                }
            }

            if (dPadDir("S")) {
                if (invInterface.transparentInventory) {
                    invInterface.transparentInventory = false;
                }
                else if ((openedQuestSheet && alreadyPressing && !alreadyPressing2) || (!alreadyPressing && !alreadyPressing2)) {
                    if (openedInventory || agent.worldSpaceGUI.openedObjectButtons || agent.worldSpaceGUI.openedUseOn 
                        || (openedScrollingMenu && scrollingMenuScript.agent == agent)
                        || (openedCharacterCreation && characterCreationScript.agent == agent)
                        || (openedScrollingMenuPersonal && scrollingMenuPersonalScript.agent == agent)
                        || (openedCharacterSelect && !characterSelectScript.choiceAccepted[agent.isPlayer - 1])) {
                        // Mirror of the N case: holding MenuDownJ on the personal CharacterSelect
                        // menu scrolls details instead of moving.
                        if (openedScrollingMenuPersonal && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuDownJ") && scrollingMenuPersonalScript.menuType == "CharacterSelect") {
                            // Don't move downwards, because we're scrolling instead
                        }
                        else {
                            if (openedCharacterCreation && (characterCreationScript.agent != agent || characterCreationScript.selectedSpace == "BasicDetails" || characterCreationScript.selectedSpace == "Attributes" || characterCreationScript.selectedSpace == "Appearance")) {

                            }
                            else {
                                // Same move-and-sound step as N, toward the south.
                                Selectable newSelected = findSelectable("S");
                                if(curSelected != newSelected) {
                                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                                }
                                curSelected = newSelected;
                                CharacterCreationCurSelected();
                            }
                        }
                    }

                    // Runs on every gated S press, whether or not the selection moved.
                    invInterface.transparentInventory = false;

                    if (curSelected != null && !openedCharacterCreation && openedCharacterSelect && curSelected.GetComponent<InvSlot>() != null && !characterSelectScript.choiceAccepted[agent.isPlayer - 1]) {
                        // Special code to show characters as they get mouse overed in character select
                        characterSelectScript.SetupSlotAgent(48, curSelected.GetComponent<InvSlot>().characterSelectType, agent);
                        characterSelectScript.slotAgentAnimator[agent.isPlayer - 1].Play("SlotAgentUp", 0, 0f);
                    }

                }
            }

            if (dPadDir("W")) {
                if (invInterface.transparentInventory) {
                    invInterface.transparentInventory = false;
                }
                else if ((openedQuestSheet && alreadyPressing && !alreadyPressing2) || (!alreadyPressing && !alreadyPressing2)) {
                    // Horizontal moves are allowed in fewer menus than vertical ones. The
                    // scrolling menus and character creation are absent from this list.
                    if (openedInventory || agent.worldSpaceGUI.openedObjectButtons || agent.worldSpaceGUI.openedUseOn 
                        || (openedCharacterSelect && !characterSelectScript.choiceAccepted[agent.isPlayer - 1])) {
                        if (openedCharacterCreation && (characterCreationScript.agent != agent || characterCreationScript.selectedSpace == "BasicDetails" || characterCreationScript.selectedSpace == "Attributes" || characterCreationScript.selectedSpace == "Appearance")) {

                        }
                        else {
                            // Inside character creation, W is acted on only while one of the
                            // Cancel, Save or Delete prompts is the selected space.
                            if (openedCharacterCreation && characterCreationScript.selectedSpace != "CancelPrompt" 
                                && characterCreationScript.selectedSpace != "SavePrompt"
                                && characterCreationScript.selectedSpace != "DeletePrompt") {

                            }
                            else {
                                // Same move-and-sound step as N, toward the west.
                                Selectable newSelected = findSelectable("W");

                                if(curSelected != newSelected) {
                                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                                }

                                curSelected = newSelected;

                                CharacterCreationCurSelected();
                            }
                        }
                    }

                    invInterface.transparentInventory = false;

                    // Same character select preview refresh as after N and S.
                    if (curSelected != null && !openedCharacterCreation && openedCharacterSelect && curSelected.GetComponent<InvSlot>() != null && !characterSelectScript.choiceAccepted[agent.isPlayer - 1]) {
                        // Special code to show characters as they get mouse overed in character select
                        characterSelectScript.SetupSlotAgent(48, curSelected.GetComponent<InvSlot>().characterSelectType, agent);
                        characterSelectScript.slotAgentAnimator[agent.isPlayer - 1].Play("SlotAgentUp", 0, 0f);
                    }

                }
            }
            if (dPadDir("E")) {
                if (invInterface.transparentInventory) {
                    invInterface.transparentInventory = false;
                }
                else if((openedQuestSheet && alreadyPressing && !alreadyPressing2) || (!alreadyPressing && !alreadyPressing2)) {
                    // Same menu list as W: horizontal moves skip the scrolling menus and character
                    // creation.
                    if (openedInventory || agent.worldSpaceGUI.openedObjectButtons || agent.worldSpaceGUI.openedUseOn 
                        || (openedCharacterSelect && !characterSelectScript.choiceAccepted[agent.isPlayer - 1])) {
                        if (openedCharacterCreation && (characterCreationScript.agent != agent || characterCreationScript.selectedSpace == "BasicDetails" || characterCreationScript.selectedSpace == "Attributes" || characterCreationScript.selectedSpace == "Appearance")) {

                        }
                        else {
                            // As for W, an east move in character creation goes through only on
                            // the three prompt spaces.
                            if (openedCharacterCreation && characterCreationScript.selectedSpace != "CancelPrompt" 
                                && characterCreationScript.selectedSpace != "SavePrompt"
                                && characterCreationScript.selectedSpace != "DeletePrompt") {

                            }
                            else {
                                // Same move-and-sound step as N, toward the east.
                                Selectable newSelected = findSelectable("E");

                                if(curSelected != newSelected) {
                                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                                }

                                curSelected = newSelected;

                                CharacterCreationCurSelected();
                            }
                        }
                    }

                    invInterface.transparentInventory = false;

                    if (curSelected != null && !openedCharacterCreation && openedCharacterSelect && curSelected.GetComponent<InvSlot>() != null && !characterSelectScript.choiceAccepted[agent.isPlayer - 1]) {
                        // Special code to show characters as they get mouse overed in character select
                        characterSelectScript.SetupSlotAgent(48, curSelected.GetComponent<InvSlot>().characterSelectType, agent);
                        characterSelectScript.slotAgentAnimator[agent.isPlayer - 1].Play("SlotAgentUp", 0, 0f);
                    }

                }
            }

            // Second half of the MenuTap hold handling. If alreadyPressing was set last frame and
            // the stick still points N, S, E or W, alreadyPressing2 is set and blocks moves from
            // the next frame on. Once the stick returns to the centre, both flags clear and moves
            // resume.
            if (alreadyPressing) {
                string analogDir = gc.playerControl.GetAnalogNEWS(agent.isPlayer);
                if(analogDir == "N" || analogDir == "S" || analogDir == "E" || analogDir == "W") {
                    alreadyPressing2 = true;
                }
                else {
                    alreadyPressing = false;
                    alreadyPressing2 = false;
                }
            }
            else {
                alreadyPressing2 = false;
            }

            // With the inventory or a use-on menu open, the selection drives the tooltip and the
            // highlight on the dragged item.
            if(openedInventory || agent.worldSpaceGUI.openedUseOn) {
                // Remembers the last slot overall and per side: player slots, or chest and NPC
                // chest slots. This gives navigation a place to return to.
                if(curSelected.CompareTag("InvSlot")) {
                    InvSlot slot = curSelected.GetComponent<InvSlot>();

                    lastSelectedSlot = curSelected;

                    if(slot.slotType == "Player") {
                        lastSelectedPlayerSlot = curSelected;
                        lastSelectedPlayerSlotChest = curSelected;
                    }
                    else  if(slot.slotType == "Chest" || slot.slotType == "NPCChest") {
                        lastSelectedChestSlot = curSelected;
                    }

                    // Code for showing/hiding tooltips
                    try {
                        if (slot!=null) {
                            invInterface.SetTooltipPosition("High", "Under");
                        }
                        // Show if there's an item in the slot
                        if (slot.item.invItemName != string.Empty) {
                            slot.invInterface.ShowTooltip(Vector3.zero, slot);
                        }
                        else {
                            invInterface.HideTooltip();
                        }
                    }
                    catch {
                        if(agent.controllerType != "Keyboard") {
                            slot.invInterface.ShowTooltip(Vector3.zero, slot);
                        }
                        else {
                            invInterface.HideTooltip();
                        }
                    }

                    // Special code for showing whether or not you can combine the currently dragged item with the current slot
                    if (invInterface.draggedInvItem != null && slot.item != null && agent.controllerType != "Keyboard") {
                        if (invInterface.draggedInvItem.CombineItems(slot.item, slot.slotNumber, string.Empty, agent)) {
                            invInterface.draggedItemImage.sprite = invInterface.targetHighlightSprite;
                        }
                        else {
                            invInterface.draggedItemImage.sprite = invInterface.target2Sprite;
                        }
                    }
                    else {
                        invInterface.draggedItemImage.sprite = invInterface.target2Sprite;
                    }
                }
                else if(openedItemButtons) {
                    InvSlot slot = lastSelectedSlot.GetComponent<InvSlot>();
                    slot.invInterface.ShowTooltip(Vector3.zero, slot);
                }
                else {
                    invInterface.HideTooltip();
                }

            }
        }

        #region Scroll

        // Character sheet scrolling: S gives -1 and N gives 1. This runs whether or not
        // curSelected is null.
        if (openedCharacterSheet) {
            if (!gc.fourPlayerMode) {
                if (dPadDir("S")) {
                    characterSheetScript.DoScroll(-1);
                }
                else if (dPadDir("N")) {
                    characterSheetScript.DoScroll(1);
                }
            } else { // if 4 player mode - need to use p2 stick for p2
                // In four-player mode, the character sheet scrolls only while this player's
                // UIVertical2 axis is off centre.
                if (gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetAxis("UIVertical2") != 0) {
                    if (dPadDir("S")) {
                        characterSheetScript.DoScroll(-1);
                    }
                    else if (dPadDir("N")) {
                        characterSheetScript.DoScroll(1);
                    }
                }
            }
            
        }
        // In four-player mode, N or S combined with the matching MenuUpJ/MenuDownJ button scrolls
        // the stats screen inside the character sheet. The same N/S may also have scrolled the
        // sheet above.
        if (openedCharacterSheet && gc.fourPlayerMode) { // Scroll wilderness stats screen
            if (dPadDir("S") && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuDownJ")) {
                characterSheetScript.statsScreen.DoScroll(-1);
            }
            else if (dPadDir("N") && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuUpJ")) {
                characterSheetScript.statsScreen.DoScroll(1);
            }
        }
        if (openedStatsScreen && gc.fourPlayerMode) {
            // The stats screen scrolls only once the level is finished or the game is over.
            if(gc.finishedLevel || gc.mainGUI.questNotification.gameIsOver) { // Only works on post-run stats screen
                if (dPadDir("S")) {
                    statsScreenScript.DoScroll(-1);
                }
                else if (dPadDir("N")) {
                    statsScreenScript.DoScroll(1);
                }
            }
        }
        // Pairs with the skipped moves above. On the personal CharacterSelect menu, N or S plus
        // the held menu button scrolls the details panel.
        if (openedScrollingMenuPersonal && scrollingMenuPersonalScript.menuType == "CharacterSelect") {
            if (dPadDir("S") && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuDownJ")) {
                scrollingMenuPersonalScript.DoDetailsScroll(-1);
            }
            else if (dPadDir("N") && gc.playerControl.rewiredPlayer[agent.isPlayer - 1].GetButton("MenuUpJ")) {
                scrollingMenuPersonalScript.DoDetailsScroll(1);
            }
        }

        #endregion

        #region ShowTooltipButtonTap
        // The MenuTap flags are updated only while none of the navigable menus is open. Otherwise
        // they keep the values they had when the last such menu opened.
        if (!openedInventory && !agent.worldSpaceGUI.openedObjectButtons && !agent.worldSpaceGUI.openedUseOn 
            && !(openedScrollingMenu && scrollingMenuScript.agent == agent)
            && !(openedCharacterCreation && characterCreationScript.agent == agent)
            && !(openedScrollingMenuPersonal && scrollingMenuPersonalScript.agent == agent)
            && !(openedCharacterSelect && !characterSelectScript.choiceAccepted[agent.isPlayer - 1])) { // Don't override tooltip showing when these elements are open
            // Holding MenuTap with the stick tilted sets alreadyPressing. The check near the top
            // of the next GamepadNav call then promotes it to alreadyPressing2.
            if (gc.playerControl.rewiredPlayer[(agent.isPlayer-1)].GetButton("MenuTap")) {
                string analogDir = gc.playerControl.GetAnalogNEWS(agent.isPlayer);
                if(analogDir == "N" || analogDir == "S" || analogDir == "E" || analogDir == "W") {
                    alreadyPressing = true;
                }
                else {
                    alreadyPressing = false;
                }
            }
            else {
                // Releasing MenuTap clears alreadyPressing only if the hold has not yet been
                // promoted. A promoted hold is cleared by the stick returning to centre instead.
                if(!alreadyPressing2)
                    alreadyPressing = false;
            }
        }
        #endregion
    }

    /// <summary>
    /// Each frame, grows the inventory's scale by 0.0375 and its alpha by 0.15. From alpha 0, that
    /// takes 7 frames (0.15 × 7 = 1.05, stored as 1) and adds about 0.26 to the scale. The loop
    /// stops early if the inventory is closed meanwhile.
    /// </summary>
    IEnumerator InvShowAnimation() {
        CanvasGroup canGroup = inventory.GetComponent<CanvasGroup>();
        RectTransform invTransform = inventory.GetComponent<RectTransform>();

        while (canGroup.alpha<1 && openedInventory) {
            invTransform.localScale = new Vector3(invTransform.localScale.x + 0.0375f, invTransform.localScale.y + 0.0375f, 1);
            canGroup.alpha = canGroup.alpha + 0.15f;
            yield return null;
        }
        // The content canvas is enabled only if the inventory is still open after the fade, so a
        // quick close leaves it off. The raycaster, which takes mouse clicks, is enabled only when
        // gc.playerAgent uses a keyboard.
        if (openedInventory) {
            invContent.GetComponent<Canvas>().enabled = true;
            if (gc.playerAgent.controllerType == "Keyboard") {
                invContent.GetComponent<GraphicRaycaster>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Reverse of InvShowAnimation: shrinks by 0.0375 and fades by 0.15 per frame until alpha
    /// reaches 0, and stops if the inventory is reopened.
    /// </summary>
    IEnumerator InvHideAnimation() {
        CanvasGroup canGroup = inventory.GetComponent<CanvasGroup>();
        RectTransform invTransform = inventory.GetComponent<RectTransform>();

        while (canGroup.alpha>0 && !openedInventory) {
            invTransform.localScale = new Vector3(invTransform.transform.localScale.x - 0.0375f, invTransform.transform.localScale.y - 0.0375f, 1);
            canGroup.alpha = canGroup.alpha - 0.15f;
            yield return null;
        }
        // Turns off both the canvas and its raycaster, but only if the inventory was not reopened
        // while the fade ran.
        if (!openedInventory) {
            invContent.GetComponent<Canvas>().enabled = false;
            invContent.GetComponent<GraphicRaycaster>().enabled = false;
        }
    }

    /// <summary>
    /// True on the frames this player's menu direction (stick, or d-pad buttons while a menu is
    /// open) reads myDir. PlayerControl.analogNEWSUpdate sets it for one frame per step, with
    /// auto-repeat while held.
    /// </summary>
    public bool dPadDir(string myDir) {
        // analogNEWSDir is indexed by isPlayer minus 1, so player 1 reads index 0.
        return gc.playerControl.analogNEWSDir[agent.isPlayer - 1] == myDir;
    }

    /// <summary>
    /// The selectable one step from curSelected in direction myDir ("N", "S", "E" or "W"), or
    /// curSelected itself when nothing lies that way. Entries of the quest panel follow its own
    /// layout (QuestButtonSelect); everything else uses the interface's navigation.
    /// </summary>
    public Selectable findSelectable(string myDir) {
        // The quest panel is found by the parent's name. Its entries start with QuestSlot and are
        // handed to QuestButtonSelect.
        Selectable current = curSelected;
        Transform parent = current.transform.parent;
        if (parent != null && parent.name.StartsWith("QuestSlot")) {
            // Whatever QuestButtonSelect leaves in curSelected is taken as the result. curSelected
            // is then put back, so only the caller's assignment changes the selection, after its
            // MenuMove sound check.
            QuestButtonSelect(myDir);
            Selectable questSelected = curSelected;
            curSelected = current;
            return questSelected;
        }
        Selectable found = null;
        switch (myDir) {
            case "N":
                found = current.FindSelectableOnUp();
                break;
            case "S":
                found = current.FindSelectableOnDown();
                break;
            case "E":
                found = current.FindSelectableOnRight();
                break;
            case "W":
                found = current.FindSelectableOnLeft();
                break;
        }
        // Unity's FindSelectableOn* return null at an edge, so the current selectable is returned
        // and the caller sees no move and plays no sound. Any direction other than the four
        // letters also lands here.
        if (found == null) {
            return current;
        }
        return found;
    }

    public void CharacterCreationCurSelected() {
        // Handle character CharacterCreation selection in GUI based on curSelected
        if (openedCharacterCreation) {
            // BasicDetails, Appearance and Attributes keep no remembered selection. The other
            // three spaces each store curSelected in their own field.
            switch (characterCreationScript.selectedSpace) {
                case "BasicDetails":
                    break;
                case "Appearance":
                    break;
                case "Attributes":
                    break;
                case "Traits":
                    characterCreationScript.curSelectedTraits = curSelected;
                    break;
                case "Items":
                    characterCreationScript.curSelectedItems = curSelected;
                    break;
                case "Abilities":
                    characterCreationScript.curSelectedAbilities = curSelected;
                    break;
            }
        }
    }

    #region

    /// <summary>
    /// Each loop ends with yield return null, so the body runs once per rendered frame, and
    /// coroutines resumed this way keep running when Time.timeScale is 0.
    /// </summary>
    public IEnumerator TimeIndependentUpdate() {
        // This Coroutine is run continuously whenever MainGUI exists, so it's a toggle in itself. It does not need to be turned on or off.
        while (true) {

            // Only do anything if you've gotten past the first pause when starting a level
            // Added the level transitioning thing when it was taking too long to transition and it might've had the potential to double trigger somewhere
            if (!gc.levelTransitioning && gc.loadCompleteEarly) {
                // Keyboard
                if (agent.controllerType == "Keyboard") {
                    // Keyboard players get mouse-over checks and keyboard navigation each frame.
                    // Gamepad players get mouse-over checks only in character creation.
                    CheckMouseOver();
                    KeyboardNav();
                }
                // Gamepad
                else if(agent.controllerType == "Gamepad") {
                    if (openedCharacterCreation) {
                        CheckMouseOver();
                    }
                    // In co-op or four-player mode, a quest sheet open in another player's MainGUI
                    // takes interface control away from this player. Players are checked in order
                    // 1 to 4, and the first match wins.
                    if (gc.coopMode || gc.fourPlayerMode) { // Check stuff opened in other player's GUI in co-op mode
                        if (gc.playerAgent.mainGUI.openedQuestSheet && agent != gc.playerAgent) {
                            noInterfaceControl = true;
                        }
                        else if (gc.playerAgent2.mainGUI.openedQuestSheet && agent != gc.playerAgent2) {
                            noInterfaceControl = true;
                        }
                        else if (gc.fourPlayerMode) {
                            if (gc.playerAgent3.mainGUI.openedQuestSheet && agent != gc.playerAgent3) {
                                noInterfaceControl = true;
                            }
                            else if (gc.playerAgent4.mainGUI.openedQuestSheet && agent != gc.playerAgent4) {
                                noInterfaceControl = true;
                            }
                            else {
                                noInterfaceControl = false;
                            }
                        }
                        else {
                            noInterfaceControl = false;
                        }
                    }
                    else {
                        noInterfaceControl = false;
                    }
                    // While a quest notification is active with the game paused (timeScale 0) and
                    // the character select canvas hidden, gamepad input to MainGUI is ignored.
                    if (gc.mainGUI.questNotification.isActiveAndEnabled && !characterSelectScript.canvas.enabled && Time.timeScale == 0f) { // Code to ignore MainGUI events when QuestNotification stuff happens
                        noInterfaceControl = true;
                    }
                    // noInterfaceControlExternal is never changed here. It blocks GamepadNav
                    // alongside the flag computed above.
                    if (!noInterfaceControl && !noInterfaceControlExternal) {
                        GamepadNav();
                    }
                }
            }

            yield return null;
        }
    }
    #endregion

    public void MainGUIUpdate() {
        // Nothing is updated until gameEventsStarted. The interface flags and click handling below
        // keep their previous values until then.
        if (!gc.gameEventsStarted) {
            return;
        }

        // showingInterface is true while any MainGUI panel or any world-space chest, use-on or
        // object button menu is open. It is then forced false while the pause menu is up.
        if (openedInventory || openedCharacterSheet || openedStatsScreen || openedQuestSheet || openedBigImage || openedBigMessage || openedCharacterSelect || openedScrollingMenu 
            || openedScrollingMenuPersonal || openedCharacterCreation
            || agent.worldSpaceGUI.openedChest || agent.worldSpaceGUI.openedNPCChest || agent.worldSpaceGUI.openedUseOn || agent.worldSpaceGUI.openedObjectButtons) {
            showingInterface = true;
        }
        else {
            showingInterface = false;
        }

        if(menuGUI.onMenu) {
            showingInterface = false;
        }

        // A keyboard left click outside every interface, while one is showing, closes all panels
        // in both GUIs. It also marks the click as pressed on an interface.
        if(gc.playerControl.mouseButtonDown(0) && agent.controllerType == "Keyboard" && showingInterface && !overInterface && !agent.worldSpaceGUI.overInterface && !preventClicks) {
            // Failsafe to make the GUI click not in any interface close all interface. Might replace this entire thing with alt-tab stuff.
            HideEverything();
            agent.worldSpaceGUI.HideEverything();
            // The else below clears preventClicks on any frame where this close does not fire. So
            // two closing clicks can never fire on consecutive frames.
            preventClicks = true;
            invInterface.justPressedAttackOnInterface = true;
        }
        else {
            preventClicks = false;
        }

        // Take all button special code to load in the item to hover
        if (curSelected != null && curSelected.name == "TakeAllButton" && agent.controllerType!="Keyboard") {
            invInterface.ShowTooltip(Vector3.zero, invInterface.Slots[invInterface.firstChestSlot]);
        }
    }

    /// <summary>
    /// Runs after the frame's updates. Any justClosed or justOpened flag set during a frame is
    /// therefore visible for the rest of that frame only.
    /// </summary>
    public void MainGUILateUpdate() {
        justClosedInventory = false;
        justClosedQuestSheet = false;
        justClosedCharacterSheet = false;
        justClosedItemButtons = false;
        justClosedBigImage = false;
        justClosedBigMessage = false;
        justClosedArcadeGUI = false;
        justClosedCharacterSelect = false;
        justClosedScrollingMenu = false;
        justClosedScrollingMenuPersonal = false;
        justClosedCharacterCreation = false;
        justClosedDialogueBox = false;
        justClosedMinimap = false;
        justOpenedUseOn = false;
    }
}
