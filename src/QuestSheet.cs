/*
 * Runs the quest sheet panel. Start finds its child widgets by name: four QuestSlot children, a
 * QuestSlotBig, the instruction-text group and the level-number label. It also caches shared
 * references taken from GameController. SetupInstructionText fills the instruction line in one of
 * two ways: a red reason why teleporting is unavailable, or a gamepad or keyboard teleport hint
 * for whoever opened the sheet. questSheetCoroutine polls input once per frame while any player's
 * sheet is open, to close the sheet, switch to another menu, or accept or complete the quest in
 * the fourth slot. UpdateQuestRealTime refreshes the slots on a timer. Both coroutines and
 * SetupInstructionText read openedByPlayer or lastOpenedByPlayer, so those must be set before they
 * run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Rewired;
public class QuestSheet : MonoBehaviour
{
    /// <summary>
    /// Cached in Start from the static GameController.gameController; nearly every method reads
    /// shared game state through it.
    /// </summary>
    private GameController gc;
    public GameObject go;
    /// <summary>
    /// Filled in Start from the children "QuestSlot1" to "QuestSlot4", so index 3 is QuestSlot4,
    /// the slot that interact input acts on in questSheetCoroutine.
    /// </summary>
    public QuestSlot[] questSlot;
    public QuestSlotBig questSlotBig;
    /// <summary>
    /// Set to 4 in Start and used as the loop bound for every pass over questSlot.
    /// </summary>
    public int numQuestSlots;
    public InvInterface invInterface;
    public Agent agent;
    public Quest quest;
    public Agent otherAgent;
    public Quests quests;
    public GameObject blocker;
    public Text questTitle;
    public Text questDescription;
    public Text questInstruction1;
    public Text questInstruction2;
    public Text questInstruction3;
    public Image questImage1;
    public Image questImage2;
    public Image questImage3;
    public InvSlot questInstructionItem1;
    public GameObject questInstructionItem1Go;
    public InvSlot questInstructionItem2;
    public GameObject questInstructionItem2Go;
    public Text questStartingItems;
    public InvSlot questStartingItem1;
    public GameObject questStartingItem1Go;
    public InvSlot questStartingItem2;
    public GameObject questStartingItem2Go;
    public Text questRewards;
    public InvSlot questReward1;
    public GameObject questReward1Go;
    public InvSlot questReward2;
    public GameObject questReward2Go;
    public GameObject[] slotAgent;
    public bool[] setSlotAgent;
    public Text questStatus;
    public Text buttonText;
    public Button questActionButton;
    public GameObject questActionButtonGo;
    public Quest myQuest;
    /// <summary>
    /// Its isPlayer value minus one indexes the per-player input name arrays in
    /// questSheetCoroutine, so isPlayer is 1-based. For example, player 2 reads entry 1 of
    /// cancelStr.
    /// </summary>
    public Agent openedByPlayer;
    public Agent lastOpenedByPlayer;
    public CanvasGroup canvasGroup;
    public Canvas canvas;
    public List<ChooseQuestButton> chooseQuestButtonList = new List<ChooseQuestButton>();
    public bool showIconText;
    public Transform instructionText;
    public Text instructionText1;
    public Text instructionText2;
    public Text instructionText3;
    public Image instructionTextImage1;
    public Image instructionTextImage2;
    public Image instructionTextImage3;
    public Transform levelNumtr;
    public Text levelNumText;
    /// <summary>
    /// Exactly "Yes" means teleporting is allowed. Any other value is used as a key into nameDB's
    /// "Interface" names to show as the reason.
    /// </summary>
    public string teleportMessage;
    public int clientsShowingQuestSheet;
    public bool canvasEnabled;
    void Start()
    {
        gc = GameController.gameController;
        go = gameObject;
        numQuestSlots = 4;
        questSlot = new QuestSlot[numQuestSlots];
        for (int i = 0; i < numQuestSlots; i++)
        {
            // Find returns null when a child name is missing, and calling GetComponent on that
            // null throws, so the prefab must contain every child named here.
            questSlot[i] = transform.Find("QuestSlot" + (i + 1)).GetComponent<QuestSlot>();
        }
        questSlotBig = (transform.Find("QuestSlotBig")).GetComponent<QuestSlotBig>();
        quests = gc.scriptObject.GetComponent<Quests>();
        invInterface = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InvInterface>();
        // Copied from gc.playerAgent once at Start; StartRealB reads it again for later calls.
        agent = gc.playerAgent;
        canvasGroup = GetComponent<CanvasGroup>();
        canvas = GetComponent<Canvas>();
        blocker = transform.Find("Blocker").gameObject;
        instructionText = transform.Find("InstructionText").transform;
        instructionText1 = instructionText.Find("InstructionText1").GetComponent<Text>();
        instructionText2 = instructionText.Find("InstructionText2").GetComponent<Text>();
        instructionText3 = instructionText.Find("InstructionText3").GetComponent<Text>();
        instructionTextImage1 = instructionText.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage2 = instructionText.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage3 = instructionText.Find("InstructionTextImage3").GetComponent<Image>();
        levelNumtr = transform.Find("LevelNumText").transform;
        levelNumText = levelNumtr.transform.Find("Text").GetComponent<Text>();
    }
    public void StartRealB()
    {
        agent = gc.playerAgent;
    }
    /// <summary>
    /// Works in stages. It first picks teleportMessage, then shows or hides the group depending on
    /// whether otherAgent is set. The tutorial may then override both choices, and finally the
    /// text, layout and icons are laid out to match the result.
    /// </summary>
    public void SetupInstructionText()
    {
        if (gc.arcadeMode && !gc.splitScreen)
        {
            teleportMessage = "No";
        }
        else
        {
            // Outside single-screen arcade this dereferences openedByPlayer, so that field must
            // already be set.
            teleportMessage = openedByPlayer.CanTeleport(false);
        }
        if (otherAgent != null)
        {
            instructionText.gameObject.SetActive(false);
        }
        else
        {
            instructionText.gameObject.SetActive(true);
        }
        // In a tutorial the result is decided only here. For the parts Teleport, QuickTeleport and
        // CompleteMission with noTeleport false, it queries CanTeleport and shows the group.
        // Otherwise it forces "No" and hides the group, replacing the otherAgent choice made
        // above.
        if (gc.levelType == "Tutorial")
        {
            if (gc.tutorial.tutorialPart == "Teleport" || gc.tutorial.tutorialPart == "QuickTeleport" || gc.tutorial.tutorialPart == "CompleteMission")
            {
                if (!gc.tutorial.noTeleport)
                {
                    teleportMessage = openedByPlayer.CanTeleport(false);
                    instructionText.gameObject.SetActive(true);
                }
                else
                {
                    teleportMessage = "No";
                    instructionText.gameObject.SetActive(false);
                }
            }
            else
            {
                teleportMessage = "No";
                instructionText.gameObject.SetActive(false);
            }
        }
        if (teleportMessage != "Yes")
        {
            // In single-screen arcade the line is cleared and the group hidden. The red color and
            // centered layout below are still applied, ready for a later call.
            if (gc.arcadeMode && !gc.splitScreen)
            {
                instructionText1.text = string.Empty;
                instructionText.gameObject.SetActive(false);
            }
            else if (teleportMessage == "CantTeleportDangerousLevel")
            {
                // Adds the level feeling in parentheses, using the name key built as
                // "LevelFeeling" + levelFeeling + "_Name".
                instructionText1.text = gc.nameDB.GetName(teleportMessage, "Interface") + " (" + gc.nameDB.GetName("LevelFeeling" + gc.levelFeeling + "_Name", "Interface") + ")";
            }
            else
            {
                instructionText1.text = gc.nameDB.GetName(teleportMessage, "Interface");
            }
            instructionText1.color = Color.red;
            instructionText2.text = string.Empty;
            instructionText3.text = string.Empty;
            Vector3 instructionTextOldPos = instructionText1.rectTransform.localPosition;
            Vector3 instructionText2OldPos = instructionText2.rectTransform.localPosition;
            Vector3 instructionText3OldPos = instructionText3.rectTransform.localPosition;
            instructionText1.rectTransform.localPosition = new Vector3(0, instructionTextOldPos.y, instructionTextOldPos.z);
            instructionText2.rectTransform.localPosition = new Vector3(0, instructionText2OldPos.y, instructionText2OldPos.z);
            instructionText3.rectTransform.localPosition = new Vector3(0, instructionText3OldPos.y, instructionText3OldPos.z);
            instructionText1.rectTransform.sizeDelta = new Vector2(1080, 70);
            // Assigning a Vector2 to localPosition sets z to 0, dropping the z that was kept in
            // the line above.
            instructionText1.rectTransform.localPosition = new Vector2(0, 68);
            instructionText1.alignment = TextAnchor.UpperCenter;
            instructionTextImage1.enabled = false;
            instructionTextImage2.enabled = false;
            instructionTextImage3.enabled = false;
        }
        else
        {
            // For any controller type other than "Keyboard" a gamepad hint is shown. Its text
            // starts at x 46 with a width of 880, left-aligned, which leaves room for
            // instructionTextImage1 on its left.
            if (openedByPlayer.controllerType != "Keyboard")
            {
                instructionText.gameObject.SetActive(true);
                instructionText1.text = gc.nameDB.GetName("TeleportInstrGamepad", "Interface");
                instructionText1.color = Color.white;
                instructionText2.text = string.Empty;
                instructionText3.text = string.Empty;
                Vector3 instructionTextOldPos = instructionText1.rectTransform.localPosition;
                Vector3 instructionText2OldPos = instructionText2.rectTransform.localPosition;
                Vector3 instructionText3OldPos = instructionText3.rectTransform.localPosition;
                instructionText1.rectTransform.localPosition = new Vector3(15, instructionTextOldPos.y, instructionTextOldPos.z);
                instructionText2.rectTransform.localPosition = new Vector3(15, instructionText2OldPos.y, instructionText2OldPos.z);
                instructionText3.rectTransform.localPosition = new Vector3(15, instructionText3OldPos.y, instructionText3OldPos.z);
                instructionText1.rectTransform.sizeDelta = new Vector2(880, 70);
                instructionText1.rectTransform.localPosition = new Vector2(46, 68);
                instructionText1.alignment = TextAnchor.UpperLeft;
                instructionTextImage1.enabled = true;
                instructionTextImage2.enabled = false;
                instructionTextImage3.enabled = false;
                ControllerMap controllerMap;
                // Player 1 reads rewiredPlayer[0] with joystickAssignments[0]. Every other case
                // reads rewiredPlayer[1] with joystickAssignments[1], taking the first "Gamepad"
                // map in the joystick category.
                if (openedByPlayer.isPlayer == 1)
                {
                    controllerMap = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[0], "Gamepad");
                }
                else if (gc.debugMode && gc.playerAgent.controllerTypeSpecific == "Keyboard" || gc.sessionDataBig.player1Controller == "Keyboard")
                {
                    controllerMap = gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[1], "Gamepad");
                }
                else
                {
                    controllerMap = gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[1], "Gamepad");
                }
                // Gathers each action element's identifier name in the map's order, then takes the
                // icon from the seventh entry. With fewer than seven entries the index throws, the
                // catch logs "Failed to load buttons", and the previous sprite stays in place.
                List<string> list = new List<string>();
                try
                {
                    if (controllerMap != null)
                    {
                        foreach (ActionElementMap current in controllerMap.AllMaps)
                        {
                            list.Add(current.elementIdentifierName);
                        }
                        instructionTextImage1.sprite = gc.menuGUI.GetButtonSprite(list[6]);
                    }
                }
                catch
                {
                    Debug.LogError("Failed to load buttons");
                }
            }
            else
            {
                instructionText.gameObject.SetActive(true);
                instructionText1.text = gc.nameDB.GetName("TeleportInstrKeyboard", "Interface");
                instructionText1.color = Color.white;
                instructionText2.text = string.Empty;
                instructionText3.text = string.Empty;
                Vector3 instructionTextOldPos = instructionText1.rectTransform.localPosition;
                Vector3 instructionText2OldPos = instructionText2.rectTransform.localPosition;
                Vector3 instructionText3OldPos = instructionText3.rectTransform.localPosition;
                instructionText1.rectTransform.localPosition = new Vector3(0, instructionTextOldPos.y, instructionTextOldPos.z);
                instructionText2.rectTransform.localPosition = new Vector3(0, instructionText2OldPos.y, instructionText2OldPos.z);
                instructionText3.rectTransform.localPosition = new Vector3(0, instructionText3OldPos.y, instructionText3OldPos.z);
                instructionText1.rectTransform.sizeDelta = new Vector2(1080, 70);
                instructionText1.rectTransform.localPosition = new Vector2(0, 68);
                instructionText1.alignment = TextAnchor.UpperCenter;
                instructionTextImage1.enabled = false;
                instructionTextImage2.enabled = false;
                instructionTextImage3.enabled = false;
            }
        }
    }
    /// <summary>
    /// Sets the line to white and then back to red three frames later. Because the delay counts
    /// frames rather than seconds, the flash gets shorter as the frame rate rises.
    /// </summary>
    public void FlashTeleportMessage()
    {
        instructionText1.color = Color.white;
        StartCoroutine(FlashTeleportMessage2());
    }
    IEnumerator FlashTeleportMessage2()
    {
        yield return null;
        yield return null;
        yield return null;
        instructionText1.color = Color.red;
    }
    /// <summary>
    /// Waits 0.1 seconds, then refreshes every slot and the big slot every 0.3 seconds for as long
    /// as gc.mainGUI has a sheet open. WaitForSeconds counts scaled time, so refreshes pause while
    /// Time.timeScale is 0.
    /// </summary>
    public IEnumerator UpdateQuestRealTime()
    {
        yield return new WaitForSeconds(0.1f);
        while (gc.mainGUI.openedQuestSheet)
        {
            UpdateQuest();
            questSlotBig.GetQuestInfo();
            yield return new WaitForSeconds(0.3f);
        }
    }
    /// <summary>
    /// Passes the refresh to each slot in turn; the slots hold their own quest data.
    /// </summary>
    public void UpdateQuest()
    {
        for (int i = 0; i < numQuestSlots; i++)
        {
            questSlot[i].UpdateQuest();
        }
    }
    /// <summary>
    /// Tells each slot to hide its agent display.
    /// </summary>
    public void HideSlotAgent()
    {
        for (int i = 0; i < numQuestSlots; i++)
        {
            questSlot[i].HideSlotAgent();
        }
    }
    /// <summary>
    /// Returns the first slot's FakeSlot Selectable. Cancel handling in questSheetCoroutine treats
    /// this same control as the sheet's home selection.
    /// </summary>
    public Selectable SelectActionButton()
    {
        var selectable = questSlot[0].fakeSlot.GetComponent<Selectable>();
        return selectable;
    }
    /// <summary>
    /// Keeps running while any of up to four player agents has its quest sheet open. Players 2 to 4
    /// are checked only when non-null. The checks run again after every yield, so the loop ends on
    /// the frame after the last sheet closes.
    /// </summary>
    public IEnumerator questSheetCoroutine()
    {
        bool canContinue = false;
        if (gc.playerAgent.mainGUI.openedQuestSheet)
        {
            canContinue = true;
        }
        else
        {
            if (gc.playerAgent2 != null && gc.playerAgent2.mainGUI.openedQuestSheet)
            {
                canContinue = true;
            }
            if (gc.playerAgent3 != null && gc.playerAgent3.mainGUI.openedQuestSheet)
            {
                canContinue = true;
            }
            if (gc.playerAgent4 != null && gc.playerAgent4.mainGUI.openedQuestSheet)
            {
                canContinue = true;
            }
        }
        while (canContinue)
        {
            // While chat is active, all sheet input is ignored, but the level label below still
            // updates.
            if (gc.chatLog.chatting)
            {
            }
            else if (Input.GetButtonDown("Menu") || gc.playerControl.pressButtonDown(gc.playerControl.menuJStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer) || gc.playerControl.pressButtonDown(gc.playerControl.questsStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer) || gc.playerControl.pressButtonDown(gc.playerControl.inventoryStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer) || gc.playerControl.pressButtonDown(gc.playerControl.statsStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
            {
                // The menu, quests, inventory and stats buttons close the sheet only when the game
                // is paused, or in multiplayer with a non-keyboard controller.
                if (Time.timeScale == 0 || (gc.multiplayerMode && lastOpenedByPlayer.controllerType != "Keyboard"))
                {
                    // Kept so that the menu opened next belongs to the agent that closed the
                    // sheet, whatever HideQuestSheet does to lastOpenedByPlayer.
                    Agent savedAgent = lastOpenedByPlayer;
                    lastOpenedByPlayer.mainGUI.HideQuestSheet();
                    // The inventory and stats buttons also open their own screen right after the
                    // close, so a single press swaps one menu for another.
                    if (gc.playerControl.pressButtonDown(gc.playerControl.inventoryStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
                    {
                        savedAgent.mainGUI.ShowInventory();
                    }
                    if (gc.playerControl.pressButtonDown(gc.playerControl.statsStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
                    {
                        savedAgent.mainGUI.ShowCharacterSheet();
                    }
                }
            }
            else if (gc.playerControl.pressButtonDown(gc.playerControl.cancelStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
            {
                // The first cancel press moves the selection back to the first slot's FakeSlot and
                // hides the tooltip. A second press made while that slot is already selected
                // closes the sheet, under the same pause or multiplayer condition as above.
                if (lastOpenedByPlayer.mainGUI.curSelected != questSlot[0].transform.Find("FakeSlot").GetComponent<Selectable>())
                {
                    gc.playerAgent.mainGUI.invInterface.HideTooltip();
                    lastOpenedByPlayer.mainGUI.curSelected = questSlot[0].fakeSlot.GetComponent<Selectable>();
                }
                else if (Time.timeScale == 0 || (gc.multiplayerMode && lastOpenedByPlayer.controllerType != "Keyboard"))
                {
                    if (openedByPlayer != null)
                    {
                        // Closes through openedByPlayer's GUI when it is set, and through
                        // lastOpenedByPlayer's GUI otherwise.
                        openedByPlayer.mainGUI.HideQuestSheet();
                    }
                    else
                    {
                        lastOpenedByPlayer.mainGUI.HideQuestSheet();
                    }
                }
            }
            else if (gc.playerControl.pressButtonDown(gc.playerControl.interactStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
            {
                // Interact acts only on the fourth slot, and only when that slot holds a quest.
                if (questSlot[3].quest != null)
                {
                    // Captured before the quest calls so the sheet this player opened is the one
                    // that gets hidden afterwards.
                    MainGUI lastMainGUI = lastOpenedByPlayer.mainGUI;
                    // A quest that is not yet accepted is added to lastOpenedByPlayer, the
                    // acceptance is also sent through objectMult, and the sheet closes.
                    if (questSlot[3].quest.questStatus == "NotAccepted")
                    {
                        if (Time.timeScale == 0 || (gc.multiplayerMode && !gc.mainGUI.interfaceAnimPlaying))
                        {
                            quests.AddQuest(lastOpenedByPlayer, questSlot[3].quest);
                            lastOpenedByPlayer.objectMult.AcceptQuest();
                            lastMainGUI.HideQuestSheet();
                        }
                    }
                    else if (questSlot[3].quest.questStatus == "Completed" && questSlot[3].questActionButtonGo.activeSelf)
                    {
                        if (Time.timeScale == 0 || (gc.multiplayerMode && !gc.mainGUI.interfaceAnimPlaying))
                        {
                            // A client sends the completion through objectMult; the server
                            // completes it directly for the quest's own player.
                            if (!gc.serverPlayer)
                            {
                                lastOpenedByPlayer.objectMult.CompleteQuest();
                            }
                            else
                            {
                                quests.CompleteQuest(questSlot[3].quest.player, questSlot[3].quest);
                            }
                            gc.audioHandler.Play(gc.playerAgent, "OpenMenu");
                            lastMainGUI.HideQuestSheet();
                        }
                    }
                }
            }
            else if (gc.playerControl.pressButtonDown(gc.playerControl.statsStr[lastOpenedByPlayer.isPlayer - 1], lastOpenedByPlayer))
            {
                if (lastOpenedByPlayer.controllerType != "Keyboard")
                {
                }
            }
            // The floor name is written to the label every frame the loop runs.
            levelNumText.text = gc.floorName;
            // Waits one frame and then recomputes canContinue from scratch, so it drops to false
            // once every sheet is closed.
            yield return null;
            canContinue = false;
            if (gc.playerAgent.mainGUI.openedQuestSheet)
            {
                canContinue = true;
            }
            else
            {
                if (gc.playerAgent2 != null && gc.playerAgent2.mainGUI.openedQuestSheet)
                {
                    canContinue = true;
                }
                if (gc.playerAgent3 != null && gc.playerAgent3.mainGUI.openedQuestSheet)
                {
                    canContinue = true;
                }
                if (gc.playerAgent4 != null && gc.playerAgent4.mainGUI.openedQuestSheet)
                {
                    canContinue = true;
                }
            }
        }
    }
}
