/*
 * Opens and closes one agent's inventory, character sheet and quest sheet, along with the held
 * extra-info overlay and the shared minimap. Show methods close competing panels first, then
 * enable the panel's canvas, set the matching opened flag and start ShowInterfaceAnim. Hide
 * methods clear the flag, release chest or object interactions and start HideInterfaceAnim once,
 * guarded by a justClosed flag. Use-on mode saves each inventory slot's type and relabels the slot
 * "UseOn", and HideUseOnInventory restores it, so the two must run as a pair. In coop and
 * four-player modes, toolbar, HUD and minimap visibility depend on split-screen settings and on
 * the other players' GUIs, and closing the quest sheet restores the time scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    //For inventory
    public void ShowInventory()
    {
        gc.audioHandler.Play(agent, "ShowInterface");

        // Controller path: any open use-on or object-button menu is abandoned by stopping the
        // object's interaction, unless justOpenedUseOn is set. ShowUseOnInventory sets it before
        // calling here, so the object it just claimed is not released. Then every main and
        // world-space panel is hidden.
        if (agent.controllerType != "Keyboard")
        {
            if (agent.worldSpaceGUI.openedUseOn || agent.worldSpaceGUI.openedObjectButtons)
            {
                if (!justOpenedUseOn) //Should be okay to remove this condition. But logically, if we just opened the item on a chest or whatever, it won't have set the interactingAgent yet.
                {
                    //Don't interact with object if we just closed the inventory shortly after. 
                    agent.worldSpaceGUI.interactionObject.GetComponent<PlayfieldObject>().StopInteraction();
                }
            }
            //It's not an instantaneous interaction if you open the inventory

            HideEverything();
            agent.worldSpaceGUI.HideEverything2();
        }
        else
        {
            // Keyboard path closes only the sheets that are actually open rather than calling
            // HideEverything, so a chest panel opened alongside the inventory can stay visible.
            invInterface.HideTooltip();
            if (openedQuestSheet)
            {
                HideQuestSheet();
            }
            if (openedCharacterSheet)
            {
                HideCharacterSheet();
            }
            if (openedBigImage)
            {
                HideBigImage();
            }

            //Only need to keep displaying chest if you're opening your own inventory from a chest
            if (agent.worldSpaceGUI.openedObjectButtons && agent.worldSpaceGUI.openedChest2)
            {
                // With a chest open, only the object buttons are dismissed and the chest
                // interaction is kept. In the branch below, a use-on or object-button menu without
                // a chest has its interaction stopped instead.
                agent.worldSpaceGUI.HideObjectButtons();
            }
            else if (agent.worldSpaceGUI.openedUseOn || agent.worldSpaceGUI.openedObjectButtons)
            {
                if (!justOpenedUseOn)
                {
                    //Don't interact with object if we just closed the inventory shortly after. 
                    agent.worldSpaceGUI.interactionObject.GetComponent<PlayfieldObject>().StopInteraction();
                }
            }
        }
        // dontHideTarget lets a caller keep the current item target shown while the inventory
        // opens.
        if (!dontHideTarget)
        {
            agent.mainGUI.invInterface.HideTarget();
        }
        // For controllers, an item still being dragged is returned to its slot before the panel is
        // shown again.
        if (agent.controllerType != "Keyboard" && agent.mainGUI.invInterface.draggedInvItem != null)
        {
            agent.mainGUI.invInterface.PutDraggedItemBack();
        }

        invContent.GetComponent<Canvas>().enabled = true;
        // The raycaster follows gc.playerAgent's controller type, not this agent's, so mouse
        // clicks reach the panel only when player one uses a keyboard.
        if (gc.playerAgent.controllerType == "Keyboard")
        {
            invContent.GetComponent<GraphicRaycaster>().enabled = true;
        }
        // UpdateInvInterface runs before the open animation starts.
        invInterface.UpdateInvInterface(); //To include showing thrown item right away if there is one, stackable item counts, possibly others

        //Controller GUI
        if (curSelected == null || curSelected.name == "TakeAllButton" || lastSelectedSlot == null)
        {
            // Controller focus fallback, used when nothing is selected, the TakeAll button was
            // selected, or no slot is remembered. The last player slot is preferred, otherwise
            // Slots[20]. Example: on a first open with nothing remembered, focus lands on
            // Slots[20].
            if (lastSelectedPlayerSlot != null)
            {
                curSelected = lastSelectedPlayerSlot;
            }
            else
            {
                curSelected = invInterface.Slots[20].GetComponent<Selectable>();
            }
        }
        else
        {
            //Sellable versions
            if (lastSelectedSlot.GetComponent<InvSlot>().slotType == "Chest" || lastSelectedSlot.GetComponent<InvSlot>().slotType == "NPCChest")
            {
                // A remembered chest or NPC chest slot is not reused because it belongs to the
                // chest panel. Focus goes to the last player slot, or Slots[20] when there is
                // none.
                if (lastSelectedPlayerSlot != null)
                {
                    curSelected = lastSelectedPlayerSlot;
                }
                else
                {
                    curSelected = invInterface.Slots[20].GetComponent<Selectable>();
                }
            }
            else
            {
                curSelected = lastSelectedSlot;
            }
        }

        // The chest-side selection memory is cleared on every inventory open.
        lastSelectedPlayerSlotChest = null;
        lastSelectedChestSlot = null;

        invInterface.transparentInventory = false;
        // openedInventory is set before the animation and pause coroutines start.
        openedInventory = true;
        StartCoroutine(ShowInterfaceAnim("Inventory"));
        // The pause coroutine starts only when gc.pauseOnMenus is on.
        if (gc.pauseOnMenus)
        {
            StartCoroutine(invInterface.inventoryCoroutine());
        }

        //If playing keyboard, don't hide toolbar in controller mode. Vice versa.
        if (gc.fourPlayerMode)
        {
            // Four-player mode hides the toolbar and the HUD, and other controller players hide
            // only the toolbar. A keyboard player outside four-player mode keeps the toolbar
            // visible.
            HideToolbarAndOtherInfo();
        }
        else if (agent.controllerType != "Keyboard")
        {
            HideToolbar();
        }

        // The tooltip is anchored "High" while the inventory is open. HideInventory switches it
        // back to "Low".
        invInterface.SetTooltipPosition("High", "Under");
    }

    /// <summary>
    /// Waits one fade duration and does nothing else. Example: with interfaceFadeSpeed 4, the wait
    /// is 1/4 = 0.25 seconds.
    /// </summary>
    public IEnumerator ShowInventory2()
    {
        yield return new WaitForSeconds(1f / interfaceFadeSpeed);
    }

    public void HideInventory()
    {
        // Closing a use-on session first restores every slot's type through HideUseOnInventory. It
        // then stops the object's interaction, unless the agent is operating it.
        if (agent.worldSpaceGUI.openedUseOn)
        {
            // The object is read from intObject, which ShowUseOnInventory set, before
            // HideUseOnInventory clears the use-on state.
            PlayfieldObject po = agent.worldSpaceGUI.intObject.GetComponent<PlayfieldObject>();

            HideUseOnInventory();
            try
            {
                //Don't interact with object if we just closed the inventory shortly after. 
                if (!agent.isOperating)
                {
                    po.StopInteraction();

                    // Non-server clients also tell the server to stop the interaction. Simple
                    // objects are identified by position and other objects by their network ID.
                    if (!gc.serverPlayer)
                    {
                        Debug.Log("CmdStopInteract " + this);
                        if (po.simpleObject)
                        {
                            agent.objectMult.CallCmdStopInteractSimpleObject(po.tr.position);
                        }
                        else
                        {
                            agent.objectMult.CallCmdStopInteract(po.objectNetID);
                        }
                    }
                }

            }
            catch
            {
                // Any exception from stopping the interaction is caught and logged, and closing
                // continues.
                Debug.LogError("Failed StopInteraction");
            }
        }

        // The close sound plays only if the inventory was open and none of ShowInterface,
        // BeginCombine or SelectItem is in soundsPlayingRecently.
        if (openedInventory && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface") && !gc.audioHandler.soundsPlayingRecently.Contains("BeginCombine") && !gc.audioHandler.soundsPlayingRecently.Contains("SelectItem"))
        {
            gc.audioHandler.Play(agent, "HideInterface");
        }
        // Chest and NPC chest panels close together with the inventory. Each StopInteraction is
        // wrapped separately, so a missing chest object or chest agent doesn't skip the other
        // call.
        if (agent.worldSpaceGUI.openedChest || agent.worldSpaceGUI.openedNPCChest)
        {
            if (agent.worldSpaceGUI.openedChest)
            {
                agent.worldSpaceGUI.HideChest(agent);
            }

            if (agent.worldSpaceGUI.openedNPCChest)
            {
                agent.worldSpaceGUI.HideNPCChest(agent);
            }

            try
            {
                invInterface.chestDatabase.objectReal.StopInteraction();
            }
            catch
            {

            }
            try
            {
                invInterface.chestDatabase.agent.StopInteraction();
            }
            catch
            {

            }
        }
        if (targetItem != null)
        {
            // A pending Combine target is cancelled and the slots are redrawn.
            if (targetItem.itemType == "Combine")
            {
                invInterface.HideTarget();
                invInterface.DirtySlots(); //To unhighlight slot
            }
        }
        // Any player, chest or NPC chest slot still under the pointer gets ExitSlot. Other slot
        // types, such as toolbar and quest item slots, are left as they are.
        for (int i = 0; i < AllSlots.Count; i++)
        {
            InvSlot invSlot = AllSlots[i];

            if (invSlot.overSlot)
            {
                if (invSlot.slotType == "Player" || invSlot.slotType == "Chest" || invSlot.slotType == "NPCChest")
                {
                    invSlot.ExitSlot();
                }
            }
        }
        if (openedItemButtons)
        {
            invInterface.HideItemButtons();
        }

        // For controllers, the tooltip is hidden and any dragged item is returned to its slot.
        // Exceptions from returning the item are swallowed.
        if (agent.controllerType != "Keyboard")
        {
            invInterface.HideTooltip();
            try
            {
                invInterface.PutDraggedItemBack();
            }
            catch
            {
                //This seems to be a pretty big source of errors regarding the flask not being there preloaded, possibly other things too
            }
        }

        // While justClosedInventory stays true, further calls still clear the state but skip
        // starting a second hide animation.
        openedInventory = false;
        if (!justClosedInventory)
        {
            justClosedInventory = true;
            StartCoroutine(HideInterfaceAnim("Inventory"));
        }

        //If playing keyboard, don't hide toolbar in controller mode. Vice versa.
        if (gc.fourPlayerMode && !gc.mainGUI.questNotification.gameIsOver)
        {
            // After game over, the four-player HUD is not restored. Controller players outside
            // four-player mode get their toolbar back.
            ShowToolbarAndOtherInfo();
        }
        else if (agent.controllerType != "Keyboard")
        {
            ShowToolbar();
        }

        invInterface.SetTooltipPosition("Low", "Under");
    }

    /// <summary>
    /// Only waits one fade duration, 1/interfaceFadeSpeed seconds.
    /// </summary>
    public IEnumerator HideInventory2()
    {
        yield return new WaitForSeconds(1f / interfaceFadeSpeed);
    }


    /// <summary>
    /// Waits out the fade, then disables both the canvas and the raycaster, whatever the controller
    /// type.
    /// </summary>
    public IEnumerator HideInventory3()
    {
        yield return new WaitForSeconds(1f / interfaceFadeSpeed);

        invContent.GetComponent<Canvas>().enabled = false;
        invContent.GetComponent<GraphicRaycaster>().enabled = false;
    }

    /// <summary>
    /// Activates the five toolbar slots by child name, so the hierarchy must keep these exact
    /// names. Find returning null would throw here. The Mask panel edges are touched only for a
    /// keyboard player in four-player mode with fourPlayerNoToolbar set.
    /// </summary>
    public void ShowToolbar()
    {
        toolbar.transform.Find("ToolbarSlot (0)").gameObject.SetActive(true);
        toolbar.transform.Find("ToolbarSlot (1)").gameObject.SetActive(true);
        toolbar.transform.Find("ToolbarSlot (2)").gameObject.SetActive(true);
        toolbar.transform.Find("ToolbarSlot (3)").gameObject.SetActive(true);
        toolbar.transform.Find("ToolbarSlot (4)").gameObject.SetActive(true);

        if (agent.controllerType == "Keyboard" && gc.fourPlayerMode && fourPlayerNoToolbar)
        {
            toolbar.transform.Find("Mask").transform.Find("PanelEdges").gameObject.SetActive(true);
            toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").gameObject.SetActive(true);
        }

        toolbar.transform.Find("PanelEdgesJ").gameObject.SetActive(true);
    }

    /// <summary>
    /// Mirror of ShowToolbar: the same children are looked up by name and deactivated.
    /// </summary>
    public void HideToolbar()
    {
        toolbar.transform.Find("ToolbarSlot (0)").gameObject.SetActive(false);
        toolbar.transform.Find("ToolbarSlot (1)").gameObject.SetActive(false);
        toolbar.transform.Find("ToolbarSlot (2)").gameObject.SetActive(false);
        toolbar.transform.Find("ToolbarSlot (3)").gameObject.SetActive(false);
        toolbar.transform.Find("ToolbarSlot (4)").gameObject.SetActive(false);

        if (agent.controllerType == "Keyboard" && gc.fourPlayerMode && fourPlayerNoToolbar)
        {
            toolbar.transform.Find("Mask").transform.Find("PanelEdges").gameObject.SetActive(false);
            toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").gameObject.SetActive(false);
        }

        toolbar.transform.Find("PanelEdgesJ").gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the HUD back in through CanvasGroup alpha, but only after loading finishes and outside
    /// the arcade character-select screen. The skill bar returns only in coop mode. The toolbar
    /// slots are not touched here.
    /// </summary>
    public void ShowToolbarAndOtherInfo() //(For 4 player mode)
    {
        if (gc.loadComplete)
        {
            if (arcadeGUIScript.gameState == "InGame" || !gc.arcadeMode) //Not on select char screen
            {
                agent.inventory.buffDisplay.GetComponent<CanvasGroup>().alpha = 1;
                agent.healthBar.GetComponent<CanvasGroup>().alpha = 1;
                agent.healthBar.face.GetComponent<CanvasGroup>().alpha = 1;
                agent.healthBar.healthText.GetComponent<CanvasGroup>().alpha = 1;
                agent.statusEffects.myStatusEffectDisplay.go.SetActive(true);
                if (gc.coopMode)
                {
                    agent.skillBar.GetComponent<CanvasGroup>().alpha = 1;
                    agent.skillBar.skillBarLevelNum.GetComponent<CanvasGroup>().alpha = 1;
                    agent.skillBar.skillText.GetComponent<CanvasGroup>().alpha = 1;
                }
            }
        }
    }

    /// <summary>
    /// Fades the HUD out with alpha 0 rather than deactivating it, except for the status-effect
    /// display, which is deactivated. The toolbar is also hidden in four-player mode.
    /// </summary>
    public void HideToolbarAndOtherInfo() //(For 4 player mode)
    {
        if (gc.loadComplete)
        {
            if (gc.fourPlayerMode)
            {
                HideToolbar();
            }

            agent.inventory.buffDisplay.GetComponent<CanvasGroup>().alpha = 0;
            agent.healthBar.GetComponent<CanvasGroup>().alpha = 0;
            agent.healthBar.face.GetComponent<CanvasGroup>().alpha = 0;
            agent.healthBar.healthText.GetComponent<CanvasGroup>().alpha = 0;
            agent.skillBar.GetComponent<CanvasGroup>().alpha = 0;
            agent.skillBar.skillBarLevelNum.GetComponent<CanvasGroup>().alpha = 0;
            agent.skillBar.skillText.GetComponent<CanvasGroup>().alpha = 0;
            agent.statusEffects.myStatusEffectDisplay.go.SetActive(false);
        }
    }

    /// <summary>
    /// justOpenedUseOn must be set before ShowInventory so the controller branch doesn't stop the
    /// interaction being started here. The inventory then opens with every slot relabelled for
    /// use-on.
    /// </summary>
    public void ShowUseOnInventory(GameObject go, Agent interactingAgent, string useOnType)
    {
        justOpenedUseOn = true;
        ShowInventory();

        for (int i = 0; i < invInterface.Slots.Count; i++)
        {
            // The current type and toolbar number text are saved for HideUseOnInventory to
            // restore. Calling this method twice without a hide in between would save "UseOn" as
            // the former type.
            invInterface.Slots[i].formerSlotType = invInterface.Slots[i].slotType;
            invInterface.Slots[i].formerToolbarNumText = invInterface.Slots[i].toolbarNumText.text;
            if (invInterface.Slots[i].slotType == "Toolbar")
            {
                invInterface.Slots[i].tr.Find("ToolbarSlotNum").gameObject.SetActive(false);
            }

            // Slots 20 to 24 hide their toolbar arrow image while in use-on mode.
            if (i >= 20 && i < 25)
            {
                invInterface.Slots[i].tr.Find("ToolbarArrowImage").gameObject.SetActive(false);
            }
            // Every slot gets type "UseOn" with all the other slot-type flags cleared, and each
            // slot points at go's ObjectReal component.
            invInterface.Slots[i].slotType = "UseOn";
            invInterface.Slots[i].slotTypeUseOn = true;
            invInterface.Slots[i].slotTypeToolbar = false;
            invInterface.Slots[i].slotTypePlayer = false;
            invInterface.Slots[i].slotTypeNPCChest = false;
            invInterface.Slots[i].slotTypeChest = false;
            invInterface.Slots[i].slotTypeCharacterSelect = false;
            invInterface.Slots[i].slotTypeQuestItem = false;

            invInterface.Slots[i].objectReal = go.GetComponent<ObjectReal>();
        }

        agent.worldSpaceGUI.openedUseOn = true;

        lastUseObject = go;

        invInterface.useOnType = useOnType;
        // The refresh runs on interactingAgent's interface, which is not necessarily this GUI's
        // agent.
        interactingAgent.mainGUI.invInterface.UpdateInvInterface();

        // The object is claimed for this GUI's agent, not the interactingAgent parameter. The flag
        // NetworksomeoneInteracting is set on it.
        agent.worldSpaceGUI.intObject = go;
        go.GetComponent<PlayfieldObject>().interactingAgent = agent;
        go.GetComponent<PlayfieldObject>().NetworksomeoneInteracting = true;

        agent.statusEffects.TempExitBox();
        agent.statusEffects.RemoveInvisibleLimited();

        // The interaction helper points at the object's sprite and at its Agent and ObjectReal
        // components. GetComponent gives null for whichever of the two the object lacks.
        agent.interactionHelper.interactionObject = lastUseObject.GetComponent<PlayfieldObject>().objectSprite.gameObject;
        agent.interactionHelper.interactionAgent = lastUseObject.GetComponent<Agent>();
        agent.interactionHelper.interactionObjectReal = lastUseObject.GetComponent<ObjectReal>();
    }

    /// <summary>
    /// The type flag is rebuilt from formerSlotType, and any unrecognised type falls back to
    /// Player. Example: a slot saved as "Chest" gets slotTypeChest true and slotTypeUseOn false.
    /// The other flags stay false from ShowUseOnInventory.
    /// </summary>
    public void HideUseOnInventory()
    {
        for (int i = 0; i < invInterface.Slots.Count; i++)
        {
            invInterface.Slots[i].slotType = invInterface.Slots[i].formerSlotType;
            invInterface.Slots[i].toolbarNumText.text = invInterface.Slots[i].formerToolbarNumText;

            if (invInterface.Slots[i].formerSlotType == "Toolbar")
            {
                invInterface.Slots[i].slotTypeToolbar = true;
            }
            else if (invInterface.Slots[i].formerSlotType == "Player")
            {
                invInterface.Slots[i].slotTypePlayer = true;
            }
            else if (invInterface.Slots[i].formerSlotType == "NPCChest")
            {
                invInterface.Slots[i].slotTypeNPCChest = true;
            }
            else if (invInterface.Slots[i].formerSlotType == "Chest")
            {
                invInterface.Slots[i].slotTypeChest = true;
            }
            else if (invInterface.Slots[i].formerSlotType == "CharacterSelect")
            {
                invInterface.Slots[i].slotTypeCharacterSelect = true;
            }
            else if (invInterface.Slots[i].formerSlotType == "QuestItem")
            {
                invInterface.Slots[i].slotTypeQuestItem = true;
            }
            else
            {
                invInterface.Slots[i].slotTypePlayer = true;
            }
            invInterface.Slots[i].slotTypeUseOn = false;

            // Keyboard toolbar slots get their number text back. Controller players instead get
            // the arrow images back on slots 20 to 24.
            if (invInterface.Slots[i].formerSlotType == "Toolbar")
            {
                if (agent.controllerType == "Keyboard")
                {
                    invInterface.Slots[i].toolbarNumText.gameObject.SetActive(true);
                }
            }
            else
            {
                if (agent.controllerType != "Keyboard" && i >= 20 && i < 25)
                {
                    invInterface.Slots[i].tr.Find("ToolbarArrowImage").gameObject.SetActive(true);
                }
            }
            invInterface.Slots[i].previousPrice = -1; //To make the tooltip re-load

            // Player slots always hide the toolbar number text.
            if (invInterface.Slots[i].slotType == "Player")
            {
                invInterface.Slots[i].toolbarNumText.gameObject.SetActive(false);
            }
        }

        // interactionObject is cleared here, while intObject keeps pointing at the used object.
        agent.worldSpaceGUI.openedUseOn = false;
        agent.worldSpaceGUI.interactionObject = null;

        invInterface.justPressedAttackOnInterface = true; //To prevent interacting again straight away and skip the Use On behaviour

        // An agent still operating the object keeps its claim on it. Otherwise the claim and the
        // interaction helper are released, and the floating object name is hidden.
        if (agent.isOperating)
        {
            lastUseObject.GetComponent<PlayfieldObject>().interactingAgent = agent;
            lastUseObject.GetComponent<PlayfieldObject>().NetworksomeoneInteracting = true;
            agent.interactionHelper.interactionObject = lastUseObject.GetComponent<PlayfieldObject>().objectSprite.gameObject;
        }
        else
        {
            lastUseObject.GetComponent<PlayfieldObject>().interactingAgent = null;
            lastUseObject.GetComponent<PlayfieldObject>().NetworksomeoneInteracting = false;
            agent.interactionHelper.interactionObject = null;
            agent.interactionHelper.interactionAgent = null;
            agent.interactionHelper.interactionObjectReal = null;
            agent.interactionHelper.clientInteracting = false;

            agent.worldSpaceGUI.HideObjectNameDisplay();
        }

        gc.mainGUI.invInterface.DirtySlots(); //To unhighlight slot
    }

    /// <summary>
    /// Closes every other main and world-space panel before enabling the sheet. The raycaster is
    /// enabled only when player one uses a keyboard.
    /// </summary>
    public void ShowCharacterSheet()
    {
        gc.audioHandler.Play(agent, "ShowInterface");
        HideEverything();
        agent.worldSpaceGUI.HideEverything();

        characterSheet.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
        {
            characterSheet.GetComponent<GraphicRaycaster>().enabled = true;
        }
        characterSheetScript.scrollRect.enabled = true;
        // statsScreen is optional, so its scroll rect is enabled only when it exists.
        if (characterSheetScript.statsScreen != null)
        {
            characterSheetScript.statsScreen.scrollRect.enabled = true;
        }
        // Stats are refreshed before openedCharacterSheet is set and before the animation starts.
        characterSheetScript.UpdateStats();
        openedCharacterSheet = true;

        characterSheetScript.scrollBar.size = .333f; //Done in 2 spots cause sometimes this doesn't get applied

        if (gc.fourPlayerMode)
        {
            HideToolbarAndOtherInfo();
        }

        StartCoroutine(ShowInterfaceAnim("CharacterSheet"));
    }

    /// <summary>
    /// The close sound is skipped when the sheet wasn't open or ShowInterface played recently. The
    /// tutorial is notified of the sheet when it closes.
    /// </summary>
    public void HideCharacterSheet()
    {
        if (openedCharacterSheet && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface"))
        {
            gc.audioHandler.Play(agent, "HideInterface");
        }
        if (gc.levelType == "Tutorial" && openedCharacterSheet)
        {
            gc.tutorial.OpenedInterface("CharacterSheet");
        }
        openedCharacterSheet = false;

        if (gc.fourPlayerMode && !gc.mainGUI.questNotification.gameIsOver)
        {
            ShowToolbarAndOtherInfo();
        }

        // justClosedCharacterSheet keeps repeated calls from starting the hide animation twice.
        if (!justClosedCharacterSheet)
        {
            justClosedCharacterSheet = true;
            StartCoroutine(HideInterfaceAnim("CharacterSheet"));
        }
    }

    public void ShowQuestSheet(Agent questGiver)
    {
        if (gc.mainGUI.questNotification.showingSoon && !gc.multiplayerMode) //If we weren't able to CMD it from the questgiver, don't show it - Fix for normal quest log clicking having same issue
        {
            return;
        }

        // Without a quest giver, everything is hidden. From an NPC, only the inventory, character
        // sheet and big image close, so the world-space dialogue stays up.
        if (questGiver == null)
        {
            HideEverything();
            agent.worldSpaceGUI.HideEverything();
        }
        else
        {
            //For NPC dialogue boxes
            HideInventory();
            HideCharacterSheet();
            HideBigImage();
        }

        questSheetScript.canvas.enabled = true;
        questSheetScript.canvasEnabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
        {
            questSheetScript.GetComponent<GraphicRaycaster>().enabled = true;
        }

        // openedByPlayer is checked by HideQuestSheet, which refuses to close the sheet for any
        // other agent once loading is done.
        questSheetScript.openedByPlayer = agent;

        questSheetScript.lastOpenedByPlayer = agent;
        questSheetScript.questSlotBig.GetQuestInfo();
        questSheetScript.SetupInstructionText(); //So it's updated right away
        questSheetScript.UpdateQuest();
        if (gc.multiplayerMode)
        {
            // Multiplayer keeps the quest content updating while the sheet is open.
            questSheetScript.StartCoroutine(questSheetScript.UpdateQuestRealTime());
        }

        curSelected = questSheetScript.SelectActionButton();

        invInterface.HideTarget();
        // A keyboard player drops the dragged item and cursor text. A controller player has the
        // thrown item hidden instead.
        if (agent.controllerType == "Keyboard")
        {
            invInterface.PutDraggedItemBack();
            invInterface.HideCursorText();
        }
        else
        {
            invInterface.HideThrownItem();
        }

        // The quest sheet and the minimap are exclusive: opening the sheet marks the minimap
        // closed and fades it out.
        openedQuestSheet = true;
        openedMinimap = false;

        StartCoroutine(ShowInterfaceAnim("QuestSheet"));
        StartCoroutine(HideInterfaceAnim("Minimap"));
        StartCoroutine(questSheetScript.questSheetCoroutine());

        //Looking at target info
        if (agent.controllerType != "Keyboard")
        {
            // A local controller player gets the target-info view. If player one uses a keyboard
            // in coop or four-player mode, the mouse cursor is hidden too.
            if (agent.localPlayer)
            {

                if (gc.playerAgent.controllerType == "Keyboard")
                {
                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        gc.SetCursorVisible(false);
                    }
                }
                invInterface.interfaceTarget.gameObject.SetActive(true);

                StartCoroutine(invInterface.interfaceTarget.UpdateCoroutine());
            }
        }

        HideExtraInfoAndMinimap();

        // Non-server clients report the opened sheet to the server once loading has finished.
        if (!gc.serverPlayer && gc.loadComplete)
        {
            agent.objectMult.CallCmdOpenQuestSheet();
        }
        gc.mainGUI.invInterface.DirtySlots(); //To unhighlight slot
    }

    /// <summary>
    /// Does nothing during character creation or select, and otherwise always requests the minimap.
    /// Object info boxes spawn on the first call. While the overlay stays open, later calls spawn
    /// them again to fill in missing boxes.
    /// </summary>
    public void HeldExtraInfo ()
    {
        if (openedCharacterCreation || openedCharacterSelect)
        {
            return;
        }

        ShowMinimap();

        if (!openedExtraInfo)
        {
            //If coop and not splitscreen and we open mine while other player has theirs, don't show the object names to either player
            bool okToOpenExtraInfo = true;
            // On a shared screen, another player's open overlay blocks this one. Example: coop
            // without split screen and player two already open gives okToOpenExtraInfo false, so
            // openedExtraInfo stays false.
            if (gc.coopMode || gc.fourPlayerMode)
            {
                if (!gc.splitScreen)
                {
                    if (gc.playerAgent.mainGUI.openedExtraInfo || gc.playerAgent2.mainGUI.openedExtraInfo)
                    {
                        okToOpenExtraInfo = false;
                    }
                    if (gc.fourPlayerMode)
                    {
                        if (gc.playerAgent3.mainGUI.openedExtraInfo || gc.playerAgent4.mainGUI.openedExtraInfo)
                        {
                            okToOpenExtraInfo = false;
                        }
                    }
                }
            }
            if (okToOpenExtraInfo)
            {
                openedExtraInfo = true;
                gc.spawnerMain.SpawnAllObjectInfo(agent);
                gc.tutorial.OpenedInterface("ObjectInfo"); //So tutorial dialogue can appear properly
            }
        }
        else
        {
            //This finds the missing boxes when we return from the book screen, or after extra info was shut off for player 2
            gc.spawnerMain.SpawnAllObjectInfo(agent);
        }
    }

    /// <summary>
    /// Works on the shared gc.mainGUI, not this instance. It acts when the setting is not AlwaysOn,
    /// or for shared-screen coop or four-player layouts. A single player with AlwaysOn gets no
    /// change here.
    /// </summary>
    public void ShowMinimap()
    {
        if (!gc.mainGUI.openedMinimap)
        {
            if (gc.sessionDataBig.minimapSetting != "AlwaysOn" || (gc.coopMode && !gc.splitScreen && (gc.splitScreenMode != "Split" || gc.ghostPlayer != null) || (gc.fourPlayerMode && !gc.sessionDataBig.threePlayer && !gc.splitScreen && (gc.splitScreenModeFourPlayer != "Split" || gc.ghostPlayer != null))))
            {
                gc.mainGUI.openedMinimap = true;
                gc.minimap.go.SetActive(true);

                gc.mainGUI.StartCoroutine(gc.mainGUI.ShowInterfaceAnim("Minimap"));
            }
        }
    }

    /// <summary>
    /// Uses the same condition as ShowMinimap, then keeps the map open while any player on a shared
    /// screen still holds their button. Player one's button is read from pressedExtraInfo with a
    /// keyboard, and from the Rewired interact button otherwise.
    /// </summary>
    public void HideMinimap(bool teleportClose)
    {
        if (gc.mainGUI.openedMinimap)
        {
            if (gc.sessionDataBig.minimapSetting != "AlwaysOn" || (gc.coopMode && !gc.splitScreen && (gc.splitScreenMode != "Split" || gc.ghostPlayer != null) || (gc.fourPlayerMode && !gc.sessionDataBig.threePlayer && !gc.splitScreen && (gc.splitScreenModeFourPlayer != "Split" || gc.ghostPlayer != null))))
            {
                bool okToCloseTheMinimap = true;
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    if (!gc.splitScreen)
                    {
                        if (gc.playerAgent.controllerType == "Keyboard")
                        {
                            if (gc.playerControl.pressedExtraInfo)
                            {
                                okToCloseTheMinimap = false;
                            }
                        }
                        else
                        {
                            if (gc.playerControl.rewiredPlayer[0].GetButton(gc.playerControl.interactStr[0])) //A button
                            {
                                okToCloseTheMinimap = false;
                            }
                        }
                        if (gc.playerControl.rewiredPlayer[1].GetButton(gc.playerControl.interactStr[1]))
                        {
                            okToCloseTheMinimap = false;
                        }
                        if (gc.fourPlayerMode)
                        {
                            if (gc.playerControl.rewiredPlayer[2].GetButton(gc.playerControl.interactStr[2]))
                            {
                                okToCloseTheMinimap = false;
                            }
                            if (gc.playerControl.rewiredPlayer[3].GetButton(gc.playerControl.interactStr[3]))
                            {
                                okToCloseTheMinimap = false;
                            }
                        }
                    }
                }

                // A teleport-triggered close is also blocked while any player's overlay is open.
                if (teleportClose)
                {
                    if (gc.mainGUI.openedExtraInfo) //if holding localplayer's minimap button, don't close
                    {
                        okToCloseTheMinimap = false;
                    }
                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        if (gc.mainGUI2.openedExtraInfo)  //if holding other player's minimap button, don't close
                        {
                            okToCloseTheMinimap = false;
                        }
                        if (gc.fourPlayerMode)
                        {
                            if (gc.mainGUI3.openedExtraInfo)
                            {
                                okToCloseTheMinimap = false;
                            }
                            if (gc.mainGUI4.openedExtraInfo)
                            {
                                okToCloseTheMinimap = false;
                            }
                        }
                    }
                }

                // Only when nothing blocks does the shared minimap flag clear and its fade-out
                // start.
                if (okToCloseTheMinimap)
                {
                    gc.mainGUI.openedMinimap = false;
                    gc.mainGUI.StartCoroutine(gc.mainGUI.HideInterfaceAnim("Minimap"));
                }
            }
        }
    }

    /// <summary>
    /// The minimap hide is attempted on every release. The object info boxes are removed only if
    /// the overlay was opened.
    /// </summary>
    public void ReleasedExtraInfo()
    {
        HideMinimap(false);
        if (openedExtraInfo) //Only do this the first time, not every time map info button is released. This was sometimes breaking the minimap after reading a book. 
        {
            openedExtraInfo = false;
            gc.spawnerMain.RemoveAllObjectInfo(agent);
        }
    }

    /// <summary>
    /// Closes the extra-info overlay for every player at once. Their pressedInteractTime is reset
    /// to 0, and their object info boxes are removed. With AlwaysOn in single-player mode, nothing
    /// happens.
    /// </summary>
    public void HideExtraInfoAndMinimap()
    {
        //For coop, only applies if we're not in splitscreen
        if (gc.sessionDataBig.minimapSetting != "AlwaysOn" || (gc.coopMode || gc.fourPlayerMode))
        {
            gc.mainGUI.openedExtraInfo = false;
            if (gc.mainGUI2 != null)
            {
                gc.mainGUI2.openedExtraInfo = false;
            }
            gc.playerControl.pressedInteractTime[0] = 0; //To keep it from closing if you use another object in that window (seems to work)
            gc.playerControl.pressedInteractTime[1] = 0;

            // The shared minimap is hidden only outside split-screen layouts, which otherwise keep
            // their own map.
            if (!gc.coopMode || (!gc.splitScreen && (gc.splitScreenMode != "Split" || gc.ghostPlayer != null)))
            {
                if (!gc.fourPlayerMode || (!gc.sessionDataBig.threePlayer && !gc.splitScreen && gc.splitScreenModeFourPlayer != "Split"))
                {
                    gc.mainGUI.openedMinimap = false;
                    gc.mainGUI.StartCoroutine(HideInterfaceAnim("Minimap"));
                }
            }

            gc.spawnerMain.RemoveAllObjectInfo(gc.playerAgent);
            gc.spawnerMain.RemoveAllObjectInfo(gc.playerAgent2);

            if (gc.fourPlayerMode)
            {
                if (gc.mainGUI3 != null)
                {
                    gc.mainGUI3.openedExtraInfo = false;
                }
                if (gc.mainGUI4 != null)
                {
                    gc.mainGUI4.openedExtraInfo = false;
                }
                gc.playerControl.pressedInteractTime[2] = 0;
                gc.playerControl.pressedInteractTime[3] = 0;

                gc.spawnerMain.RemoveAllObjectInfo(gc.playerAgent3);
                gc.spawnerMain.RemoveAllObjectInfo(gc.playerAgent4);
            }
        }
    }

    public void HideQuestSheet()
    {
        // Before loading finishes this owner check is skipped, so any agent can close the sheet.
        if (questSheetScript.openedByPlayer != agent && gc.loadComplete)
        {
            //We tried to press out of the quest sheet but we didn't have the requirements to open it in the first place. Don't undo these things that happened when it opened.
            return;
        }

        // A keyboard player one gets the cursor back, since ShowQuestSheet may have hidden it.
        if (openedQuestSheet && gc.playerAgent.controllerType == "Keyboard")
        {
            gc.SetCursorVisible(true);
        }
        // In the tutorial, closing the sheet is what reports it as opened.
        if (gc.levelType == "Tutorial" && openedQuestSheet)
        {
            gc.tutorial.OpenedInterface("QuestSheet");
        }
        if (gc.loadComplete)
        {
            if (openedQuestSheet)
            {
                // Focus moves to the first quest slot's fake slot. The tooltip snaps High or Low
                // depending on whether player one's inventory is open.
                curSelected = questSheetScript.questSlot[0].fakeSlot.GetComponent<Selectable>();
                if (!gc.playerAgent.mainGUI.openedInventory)
                {
                    gc.playerAgent.mainGUI.invInterface.SetTooltipPosition("LowImmediate", "Under");
                }
                else
                {
                    gc.playerAgent.mainGUI.invInterface.SetTooltipPosition("HighImmediate", "Under");
                }
            }
        }

        // If StopInteraction throws, the exception is swallowed and otherAgent keeps its value,
        // because it is cleared only after the call succeeds.
        if (questSheetScript.otherAgent != null)
        {
            try
            {
                questSheetScript.otherAgent.StopInteraction();
                questSheetScript.otherAgent = null;
            }
            catch
            {

            }
        }

        // Any quest-item slot still under the pointer gets ExitSlot.
        for (int i = 0; i < AllSlots.Count; i++)
        {
            InvSlot invSlot = AllSlots[i];

            if (invSlot.overSlot)
            {
                if (invSlot.slotType == "QuestItem")
                {
                    invSlot.ExitSlot();
                }
            }
        }
        questSheetScript.openedByPlayer = null;

        invInterface.HideCursorText();
        invInterface.HideTooltip();

        if (gc.coopMode || gc.fourPlayerMode)
        {
            if (agent.isPlayer > 1) //For coop or four player, you could've been hovering over player 1 items, leaving tooltip open behind
            {
                gc.playerAgent.mainGUI.invInterface.HideTooltip();
            }
        }

        openedQuestSheet = false;

        // An AlwaysOn minimap is reactivated right away for single player and for split or
        // three-player layouts.
        if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
        {
            if (!gc.coopMode && !gc.fourPlayerMode || (gc.coopMode && gc.splitScreen) || (gc.fourPlayerMode && (gc.splitScreen || gc.splitScreenModeFourPlayer == "Split" || gc.sessionDataBig.threePlayer)))
            {
                openedMinimap = true;
                gc.minimap.go.SetActive(true);
            }
        }

        //Stop looking at target info
        if (agent.controllerType != "Keyboard")
        {
            // Turns off the target-info view that ShowQuestSheet enabled for controller players.
            invInterface.interfaceTarget.gameObject.SetActive(false);
        }

        // The hide animation, minimap fade-in, time scale and sound restore run only on the first
        // close. The time and sound part also requires the sheet canvas to have been enabled.
        if (!justClosedQuestSheet)
        {
            justClosedQuestSheet = true;
            StartCoroutine(HideInterfaceAnim("QuestSheet"));

            if (gc.loadComplete && questSheetScript.canvasEnabled)
            {
                if (gc.sessionDataBig.minimapSetting == "AlwaysOn")
                {
                    if (!gc.coopMode && !gc.fourPlayerMode || (gc.coopMode && (gc.splitScreen || gc.splitScreenMode != "Split")) || (gc.fourPlayerMode && (gc.splitScreen || gc.splitScreenModeFourPlayer == "Split" || gc.sessionDataBig.threePlayer)))
                    {
                        StartCoroutine(ShowInterfaceAnim("Minimap"));
                    }
                }

                //Resume game if no more menus
                bool resume = true;
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    // The game resumes only if no other player still has an inventory, sheet, big
                    // image, stats screen, use-on or object menu open, a dragged or thrown item, or
                    // targeting shown.
                    foreach (Agent ag in gc.playerAgentList)
                    {
                        // The closing agent itself is skipped, so only other players' open menus
                        // keep the game slowed.
                        if (ag != agent)
                        {
                            if (ag.mainGUI.openedInventory || ag.mainGUI.openedCharacterSheet || ag.mainGUI.openedBigImage || ag.mainGUI.openedStatsScreen || ag.worldSpaceGUI.openedUseOn || ag.worldSpaceGUI.openedObjectButtons || ag.mainGUI.invInterface.draggedInvItem != null || ag.mainGUI.invInterface.thrownItem != null || ag.mainGUI.showingTarget)
                            {
                                resume = false;
                            }

                        }
                    }
                }

                // When resume is true, the selected time scale is restored. Otherwise 0.2 is used
                // only outside coop, four-player and multiplayer with slowMotionMenus on, and in
                // every other case the selected scale is used.
                if (resume)
                {
                    gc.mainTimeScale = gc.selectedTimeScale;
                }
                else if ((!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus))
                {
                    gc.mainTimeScale = .2f;
                }
                else
                {
                    gc.mainTimeScale = gc.selectedTimeScale;
                }

                //Unpause sounds if no more menus being used
                if (!gc.multiplayerMode)
                {
                    // Sounds are unpaused only outside multiplayer.
                    gc.audioHandler.UnPauseAllSounds();
                }
            }

            // Started on every first close, including when the canvas was not enabled.
            StartCoroutine(ReturnFromTimescaleZero());
        }
    }
}
