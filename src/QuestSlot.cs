/*
 * Runs one quest panel inside a quest sheet. Start finds the panel's child widgets by name,
 * registers its item slots with the main GUI and builds two hidden agent portrait previews.
 * UpdateQuest then repaints the panel. It takes its quest from the sheet's other agent or from
 * myQuest, picks a colour theme by matching the quest against the sheet's four slots, fills
 * instructions per quest type, and sets the status text and action button. SetupSlotAgent draws a
 * portrait once per index until HideSlotAgent clears it. PushedButton acts on the quest by its
 * status. Start must run before every other method, because it creates every reference and both
 * slotAgent arrays.
 */
using UnityEngine;
using System.Collections.Generic;
using Vectrosity;
using UnityEngine.UI;

public class QuestSlot : MonoBehaviour

{
    /// <summary>
    /// Cached from the GameController singleton in Start. Nearly every other method reads the name
    /// database, resources and player data through it.
    /// </summary>
    GameController gc;
    public GameResources gr;
    public GameObject go;

    public InvInterface invInterface;
    public Agent agent;
    public Quest quest;
    public Quests quests;

    public Image questBackground;
    public Image questColorIndicator;
    public Transform questColorIndicatorTr;
    public CanvasGroup canvasGroup;
    public Image panelEdges;

    public Text questTitle;
    public Text questDescription;


    public Text questInstruction1;
    public Text questInstruction2;
    public Text questInstruction3;

    public Image questImage1;
    public Image questImage2;
    public Image questImage3;

    public InvSlot fakeSlot;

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

    /// <summary>
    /// Filled in Start with the instruction, starting and reward slots that this panel adds to the
    /// main GUI's AllSlots list.
    /// </summary>
    public List<InvSlot> invSlots = new List<InvSlot>();
    /// <summary>
    /// Two portrait previews built in Start from invInterface.slotAgent. Index 0 sits under
    /// questImage1 and pairs with questInstructionItem1; index 1 sits under questImage2 and pairs
    /// with questInstructionItem2.
    /// </summary>
    public GameObject[] slotAgent;
    /// <summary>
    /// setSlotAgent[n] becomes true only after SetupSlotAgent(n) finishes a full draw.
    /// HideSlotAgent resets it, which makes the next SetupSlotAgent(n) redraw.
    /// </summary>
    public bool[] setSlotAgent;

    public Text questStatus;

    public Text buttonText;
    public Button questActionButton;
    public Image questActionButtonImage;
    public GameObject questActionButtonGo;
    public GameObject questActionButtonReplacementTextGo;
    public Text questActionButtonReplacementText;

    public Text instructionText;
    public Text optionalText;

    /// <summary>
    /// When set, this quest is shown in preference to anything the sheet's other agent offers.
    /// Combined with an other agent, it also dims the panel to 0.25 alpha in the first opacity pass
    /// of UpdateQuest.
    /// </summary>
    public Quest myQuest;
    public QuestSheet questSheet;
    /// <summary>
    /// UpdateQuest hides every button in this list while the sheet shows another agent's quests,
    /// and shows them otherwise.
    /// </summary>
    public List<ChooseQuestButton> chooseQuestButtonList = new List<ChooseQuestButton>();

    public Material lineMaterial;
    public Texture lineTexture;

    /// <summary>
    /// Set to "Red", "Blue", "Magenta" or "Yellow" the first time UpdateQuest colours the panel. It
    /// stays unset while no sheet slot matches the quest.
    /// </summary>
    public string slotColor;

    /// <summary>
    /// Panel background tints, all with alpha 180 of 255. Start overwrites them, so values set in
    /// the Inspector do not survive.
    /// </summary>
    public Color32 blueBackground;
    public Color32 purpleBackground;
    public Color32 redBackground;
    public Color32 yellowBackground;
    public Color32 orangeBackground;

    public List<VectorLine> questLines = new List<VectorLine>();

    void Start()
    {
        // gc has to be assigned first, because the lines after it read gameResources,
        // scriptObject, playerAgent and mainGUI through it.
        gc = GameController.gameController;
        gr = gc.gameResources;
        go = gameObject;
        quests = gc.scriptObject.GetComponent<Quests>();
        // The panel must be a direct child of an object carrying QuestSheet. UpdateQuest and
        // PushedButton read otherAgent, questSlot and the opening players from that sheet.
        questSheet = transform.parent.GetComponent<QuestSheet>();
        // FindGameObjectWithTag returns null when nothing carries the Inventory tag, and calling
        // GetComponent on that null throws during Start.
        invInterface = GameObject.FindGameObjectWithTag("Inventory").GetComponent<InvInterface>();
        agent = gc.playerAgent;
        // Both quest references start empty, so UpdateQuest begins from the no-quest path until a
        // quest is assigned or resolved from the sheet's other agent.
        quest = null;
        myQuest = null;

        // transform.Find matches direct children by exact name. A renamed or missing child makes
        // the chained GetComponent throw here, and the rest of Start is skipped.
        questBackground = transform.Find("QuestBackground").GetComponent<Image>();
        questColorIndicator = transform.Find("QuestColorIndicator").GetComponent<Image>();
        questColorIndicatorTr = questColorIndicator.transform;
        canvasGroup = GetComponent<CanvasGroup>();
        questTitle = transform.Find("QuestTitle").GetComponent<Text>();
        questDescription = transform.Find("QuestDescription").GetComponent<Text>();
        fakeSlot = transform.Find("FakeSlot").GetComponent<InvSlot>();
        panelEdges = transform.Find("PanelEdges").GetComponent<Image>();

        questInstruction1 = transform.Find("QuestInstruction1").GetComponent<Text>();
        questInstruction2 = transform.Find("QuestInstruction2").GetComponent<Text>();
        questInstruction3 = transform.Find("QuestInstruction3").GetComponent<Text>();

        questImage1 = transform.Find("QuestImage1").GetComponent<Image>();
        questImage2 = transform.Find("QuestImage2").GetComponent<Image>();
        questImage3 = transform.Find("QuestImage3").GetComponent<Image>();

        // Each quest item slot is cached and added both to this panel's invSlots and to the main
        // GUI's AllSlots. It is then marked as a quest item through the slotType string and the
        // slotTypeQuestItem flag.
        questInstructionItem1 = transform.Find("QuestInstructionItem1").GetComponent<InvSlot>();
        invSlots.Add(questInstructionItem1);
        gc.mainGUI.AllSlots.Add(questInstructionItem1);
        questInstructionItem1Go = transform.Find("QuestInstructionItem1").gameObject;
        questInstructionItem1.slotType = "QuestItem";
        questInstructionItem1.slotTypeQuestItem = true;

        questInstructionItem2 = transform.Find("QuestInstructionItem2").GetComponent<InvSlot>();
        invSlots.Add(questInstructionItem2);
        gc.mainGUI.AllSlots.Add(questInstructionItem2);
        questInstructionItem2Go = transform.Find("QuestInstructionItem2").gameObject;
        questInstructionItem2.slotType = "QuestItem";
        questInstructionItem2.slotTypeQuestItem = true;

        optionalText = transform.Find("OptionalText").GetComponent<Text>();

        // The starting-item and reward slots below are registered the same way as the instruction
        // slots above.
        questStartingItems = transform.Find("QuestStartingItems").GetComponent<Text>();
        questStartingItem1 = transform.Find("QuestStartingItem1").GetComponent<InvSlot>();
        invSlots.Add(questStartingItem1);
        gc.mainGUI.AllSlots.Add(questStartingItem1);
        questStartingItem1Go = transform.Find("QuestStartingItem1").gameObject;
        questStartingItem1.slotType = "QuestItem";
        questStartingItem1.slotTypeQuestItem = true;
        questStartingItem2 = transform.Find("QuestStartingItem2").GetComponent<InvSlot>();
        invSlots.Add(questInstructionItem2);
        gc.mainGUI.AllSlots.Add(questStartingItem2);
        questStartingItem2Go = transform.Find("QuestStartingItem2").gameObject;
        questStartingItem2.slotType = "QuestItem";
        questStartingItem2.slotTypeQuestItem = true;

        questRewards = transform.Find("QuestRewards").GetComponent<Text>();
        questReward1 = transform.Find("QuestReward1").GetComponent<InvSlot>();
        invSlots.Add(questReward1);
        gc.mainGUI.AllSlots.Add(questReward1);
        questReward1Go = transform.Find("QuestReward1").gameObject;
        questReward1.slotType = "QuestItem";
        questReward1.slotTypeQuestItem = true;
        questReward2 = transform.Find("QuestReward2").GetComponent<InvSlot>();
        invSlots.Add(questReward2);
        gc.mainGUI.AllSlots.Add(questReward2);
        questReward2Go = transform.Find("QuestReward2").gameObject;
        questReward2.slotType = "QuestItem";
        questReward2.slotTypeQuestItem = true;

        questStatus = transform.Find("QuestStatus").GetComponent<Text>();

        // The button's label is read from its first child. Reordering the button's children in the
        // prefab changes which Text this picks up.
        buttonText = transform.Find("QuestActionButton").transform.GetChild(0).GetComponent<Text>();
        questActionButton = transform.Find("QuestActionButton").GetComponent<Button>();
        questActionButtonGo = transform.Find("QuestActionButton").gameObject;
        questActionButtonImage = questActionButtonGo.transform.Find("ButtonImage").GetComponent<Image>();

        // The replacement text starts hidden. UpdateQuest only shows it in place of the button
        // when a completed retrieve-style quest is handed in without the needed item.
        questActionButtonReplacementTextGo = transform.Find("QuestActionButtonReplacementText").gameObject;
        questActionButtonReplacementText = questActionButtonReplacementTextGo.GetComponent<Text>();
        questActionButtonReplacementTextGo.SetActive(false);

        // Each quest slot gets a trigger BoxCollider2D of 80 by 80 units added at runtime,
        // followed by a QuestInvSlot tag. The same four lines repeat for every slot below.
        BoxCollider2D bc2d = questInstructionItem1.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questInstruction1.tag = "QuestInvSlot";

        bc2d = questInstructionItem2.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questInstruction2.tag = "QuestInvSlot";

        bc2d = questStartingItem1.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questStartingItem1.tag = "QuestInvSlot";

        bc2d = questStartingItem2.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questStartingItem2.tag = "QuestInvSlot";

        bc2d = questReward1.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questReward1.tag = "QuestInvSlot";

        bc2d = questReward2.gameObject.AddComponent<BoxCollider2D>() as BoxCollider2D;
        bc2d.isTrigger = true;
        bc2d.size = new Vector2(80, 80);
        questReward2.tag = "QuestInvSlot";

        blueBackground = new Color32(0, 36, 36, 180);
        purpleBackground = new Color32(36, 0, 36, 180);
        redBackground = new Color32(36, 0, 0, 180);
        yellowBackground = new Color32(36, 36, 0, 180);
        orangeBackground = new Color32(36, 36, 0, 180);

        // Exactly two previews exist, so SetupSlotAgent accepts only n of 0 or 1, and
        // HideSlotAgent touches both indices.
        slotAgent = new GameObject[2];
        setSlotAgent = new bool[2];

        // gc.nameDB.GetName(key, category) returns the display text for a key. Here it looks up
        // the Reward label in the Interface category, and every other label in the panel uses the
        // same lookup.
        questRewards.text = gc.nameDB.GetName("Reward", "Interface");

        // Only the GameObject named QuestSlot4 keeps its optional label. The other panels
        // deactivate it, so the text UpdateQuest later writes to it stays invisible there.
        if (name == "QuestSlot4") {
            optionalText.text = gc.nameDB.GetName("Optional", "Interface");
        } else {
            optionalText.gameObject.SetActive(false);
        }

        // The preview prefab is created as a child of questImage1. It is then snapped to the
        // image's position, reset to unit local scale and activated, and the same steps repeat for
        // index 1 under questImage2.
        slotAgent[0] = Instantiate(invInterface.slotAgent, questImage1.transform) as GameObject;

        slotAgent[0].transform.position = questImage1.transform.position;
        slotAgent[0].transform.localScale = new Vector3(1, 1, 1);
        slotAgent[0].gameObject.SetActive(true);

        slotAgent[1] = Instantiate(invInterface.slotAgent, questImage2.transform) as GameObject;

        slotAgent[1].transform.position = questImage2.transform.position;
        slotAgent[1].transform.localScale = new Vector3(1, 1, 1);
        slotAgent[1].gameObject.SetActive(true);

        // The previews exist from here on but stay hidden, with their flags cleared, until
        // UpdateQuest calls SetupSlotAgent for a quest type that needs them.
        HideSlotAgent();
    }

    /// <summary>
    /// Resets the panel between uses without finding children again. It re-reads the player agent,
    /// clears both quest references, hides the previews and restores the Reward header, which a
    /// MayorQuest replaces with its GiveSpeech label.
    /// </summary>
    public void RealStartB()
    {


        agent = gc.playerAgent;
        quest = null;
        myQuest = null;
        HideSlotAgent();
        questRewards.text = gc.nameDB.GetName("Reward", "Interface");
    }

    public void UpdateQuest()
    {
        // First opacity pass: the panel is dimmed while another agent's sheet is open and this
        // panel holds its own quest. The pass after quest resolution below can override this.
        if (questSheet.otherAgent != null && myQuest != null) {
            canvasGroup.alpha = 0.25f;
        } else {
            canvasGroup.alpha = 1;
        }

        // A quest equal to the sheet's fourth slot quest is kept fully opaque at this point,
        // whatever the first pass decided.
        if (quest != null && quest == questSheet.questSlot[3].quest) {
            canvasGroup.alpha = 1;
        }

        bool questsExist;

        // Resolves the quest to show. With another agent and no myQuest, its quest-giver quest
        // wins over its quest-ender quest. If the agent has neither, quest keeps whatever it held
        // before, and questsExist is still set to true.
        if (questSheet.otherAgent != null && myQuest == null) {
            if (questSheet.otherAgent.questGiverQuest != null) {
                quest = questSheet.otherAgent.questGiverQuest;
            } else if (questSheet.otherAgent.questEnderQuest != null) {
                quest = questSheet.otherAgent.questEnderQuest;
            }
            questsExist = true;
        } else if (myQuest != null) {
            quest = myQuest;
            questsExist = true;
        } else {
            questsExist = false;
        }
        // Second opacity pass, which overrides the first when a quest is present. Done and Failed
        // quests are dimmed, and so is any quest other than the fourth slot's while another agent
        // is open. For example, with another agent open, an Accepted quest equal to
        // questSlot[3].quest gets alpha 1.
        if (quest != null) {
            if (quest.questStatus == "Done" || quest.questStatus == "Failed" || ((quest != questSheet.questSlot[3].quest && questSheet.otherAgent != null))) {
                canvasGroup.alpha = 0.25f;
            } else {
                canvasGroup.alpha = 1;
            }
        }

        // The colour theme is applied once. The guard requires an empty indicator sprite, and each
        // branch sets one, so later calls skip this block. That also keeps the fourth slot's
        // mirrored indicator x position from flipping back on every update. The match goes through
        // slots 0 to 3, and the first match wins.
        if (questColorIndicator.sprite == null && gc.loadComplete && quest != null) {
            if (quest == questSheet.questSlot[0].quest) {
                questColorIndicator.sprite = gr.minimapImages[6];
                slotColor = "Red";
                panelEdges.color = Color.red;
                questBackground.color = redBackground;
            } else if (quest == questSheet.questSlot[1].quest) {
                questColorIndicator.sprite = gr.minimapImages[8];
                slotColor = "Blue";
                panelEdges.color = Color.cyan;
                questBackground.color = blueBackground;
            } else if (quest == questSheet.questSlot[2].quest) {
                questColorIndicator.sprite = gr.minimapImages[9];
                slotColor = "Magenta";
                panelEdges.color = Color.magenta;
                questBackground.color = purpleBackground;
            } else if (quest == questSheet.questSlot[3].quest) {
                questColorIndicator.sprite = gr.minimapImages[7];
                // Negates the indicator's local x so it sits on the opposite side for the fourth
                // slot. Its y and z are kept.
                questColorIndicatorTr.localPosition = new Vector3(-questColorIndicatorTr.localPosition.x, questColorIndicatorTr.localPosition.y, questColorIndicatorTr.localPosition.z);
                slotColor = "Yellow";
                panelEdges.color = Color.yellow;
                questBackground.color = yellowBackground;
            }

        }

        if (questsExist) {
            questBackground.enabled = true;
            panelEdges.enabled = true;
            questColorIndicator.enabled = true;

            // The title is a fixed literal written directly here, not looked up through nameDB.
            questTitle.text = "DESCRIPTION:\n";

            // The fourth slot's quest re-fetches the Optional label on each update. It is only
            // visible on the panel named QuestSlot4, as set up in Start.
            if (quest == questSheet.questSlot[3].quest) {
                optionalText.text = gc.nameDB.GetName("Optional", "Interface");
            }

            // Each quest type sets the instruction labels and decides what the two instruction
            // slots hold: an item, an object with its sprite, or an agent portrait via
            // SetupSlotAgent. It also toggles the three images. A type matching no case leaves
            // every widget as the previous update left it.
            switch (quest.questType) {
                // The kill target is shown as a portrait of questTarget1 in the first slot. The
                // slot's item is cleared so only the portrait shows.
                case "Kill":
                    questInstruction1.text = gc.nameDB.GetName("Kill", "Interface") + ":";
                    questInstructionItem1.item = null;
                    SetupSlotAgent(0);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                // KillAll and PrisonBreak show only a text line. Both slots and all images are
                // hidden.
                case "KillAll":
                    questInstruction1.text = gc.nameDB.GetName("KillAll", "Interface");
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(false);
                    questInstructionItem2Go.SetActive(false);
                    break;
                // The target item goes in slot 1. The object it comes from goes in slot 2 as
                // questTarget1, and questImage2 shows that object's sprite.
                case "Retrieve":
                    questInstruction1.text = gc.nameDB.GetName("Retrieve", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("From", "Interface") + ":";
                    questInstructionItem1.item = quest.targetItem;
                    questImage2.sprite = quest.targetObjectSprite;
                    questInstructionItem2.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem2.slotObjectType = "Object";
                    questInstructionItem2.item = null;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = true;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;
                // The item to deliver goes in slot 1. SetupSlotAgent(1) draws the quest ender in
                // slot 2, because Deliver is one of the types it maps to questEnder.
                case "Deliver":
                    questInstruction1.text = gc.nameDB.GetName("Deliver", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("To", "Interface") + ":";
                    questInstructionItem1.item = quest.targetItem;
                    SetupSlotAgent(1);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;
                // The target item goes in slot 1 with its object reference cleared.
                // SetupSlotAgent(1) draws questTarget1 in slot 2, since KillAndRetrieve has its
                // own case there.
                case "KillAndRetrieve":
                    questInstruction1.text = gc.nameDB.GetName("Retrieve", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("From", "Interface") + ":";
                    questInstructionItem1.item = quest.targetItem;
                    questInstructionItem1.slotObjectType = "Item";
                    questInstructionItem1.slotObject = null;
                    SetupSlotAgent(1);
                    questInstructionItem2.item = null;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;
                // The second line is a warning label with no colon and no slot. Only the target
                // item slot is shown.
                case "RetrieveDontKill":
                    questInstruction1.text = gc.nameDB.GetName("Retrieve", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("DontKill", "Interface");
                    questInstructionItem1.item = quest.targetItem;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                // Destroy and DestroyAll share one layout: questTarget1 as an object in slot 1
                // with its sprite on questImage1. Only the label key differs.
                case "Destroy":
                    questInstruction1.text = gc.nameDB.GetName("Destroy", "Interface") + ":";
                    questImage1.sprite = quest.targetObjectSprite;
                    questInstructionItem1.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Object";
                    questInstructionItem1.item = null;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;

                    questImage1.enabled = true;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                case "DestroyAll":
                    questInstruction1.text = gc.nameDB.GetName("DestroyAll", "Interface") + ":";
                    questImage1.sprite = quest.targetObjectSprite;
                    questInstructionItem1.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Object";
                    questInstructionItem1.item = null;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;

                    questImage1.enabled = true;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;

                // The object to destroy goes in slot 1 and the item to retrieve in slot 2, with
                // the object's sprite on questImage1.
                case "DestroyAndRetrieve":
                    questInstruction1.text = gc.nameDB.GetName("Destroy", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("Retrieve", "Interface") + ":";
                    questImage1.sprite = quest.targetObjectSprite;
                    questInstructionItem1.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Object";
                    questInstructionItem1.item = null;
                    questInstructionItem2.item = quest.targetItem;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;

                    questImage1.enabled = true;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;
                // UseObject and UseAll use the same single-object layout as Destroy, again
                // differing only in the label key.
                case "UseObject":
                    questInstruction1.text = gc.nameDB.GetName("UseObject", "Interface") + ":";
                    questImage1.sprite = quest.targetObjectSprite;
                    questInstructionItem1.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Object";
                    questInstructionItem1.item = null;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;

                    questImage1.enabled = true;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                case "UseAll":
                    questInstruction1.text = gc.nameDB.GetName("UseAll", "Interface") + ":";
                    questImage1.sprite = quest.targetObjectSprite;
                    questInstructionItem1.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Object";
                    questInstructionItem1.item = null;

                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;

                    questImage1.enabled = true;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                // FreeSlave, Rescue and RoughUp follow the Kill layout: a portrait of questTarget1
                // in slot 1 and a label that depends on the type.
                case "FreeSlave":
                    questInstruction1.text = gc.nameDB.GetName("FreeSlave", "Interface") + ":";
                    questInstructionItem1.item = null;
                    SetupSlotAgent(0);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                case "Rescue":
                    questInstruction1.text = gc.nameDB.GetName("Rescue", "Interface") + ":";
                    questInstructionItem1.item = null;
                    SetupSlotAgent(0);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                // Escort draws two portraits. Slot 1 shows questTarget1 through index 0, and slot
                // 2 shows the quest ender through index 1.
                case "Escort":
                    questInstruction1.text = gc.nameDB.GetName("Escort", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("To", "Interface") + ":";
                    questInstructionItem1.item = null;
                    questInstructionItem2.item = null;
                    SetupSlotAgent(0);
                    SetupSlotAgent(1);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;
                case "RoughUp":
                    questInstruction1.text = gc.nameDB.GetName("RoughUp", "Interface") + ":";
                    questInstructionItem1.item = null;
                    SetupSlotAgent(0);
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;
                case "GiveStatusEffect":
                    questInstruction1.text = gc.nameDB.GetName("GiveStatusEffect", "Interface") + ":";
                    // The second label joins the localized With label with the status effect's
                    // name. That name is found under key questTargetName1 plus "_B" in the
                    // StatusEffect category, after three line breaks that push it below the slot.
                    questInstruction2.text = gc.nameDB.GetName("With", "Interface") + ": \n\n\n" + gc.nameDB.GetName(quest.questTargetName1 + "_B", "StatusEffect");
                    questInstructionItem1.item = null;
                    SetupSlotAgent(0);
                    // The starting item is shown in slot 2 as an item. The target agent's portrait
                    // goes in slot 1 through SetupSlotAgent(0).
                    questInstructionItem2.item = quest.startingItem1;
                    questInstructionItem2.slotObjectType = "Item";
                    questInstructionItem2.slotObject = null;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;

                // The item to plant comes from the quest's starting item, in slot 1. The receiving
                // object goes in slot 2 with its sprite on questImage2.
                case "PlantItem":
                    questInstruction1.text = gc.nameDB.GetName("PlantItem", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("In", "Interface") + ":";
                    questInstructionItem1.item = quest.startingItem1;
                    questInstructionItem1.slotObjectType = "Item";
                    questInstructionItem1.slotObject = null;
                    questImage2.sprite = quest.targetObjectSprite;
                    questInstructionItem2.slotObject = (ObjectReal)quest.questTarget1;
                    questInstructionItem2.slotObjectType = "Object";
                    questInstructionItem2.item = null;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = true;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    break;

                case "PrisonBreak":
                    questInstruction1.text = gc.nameDB.GetName("PrisonBreak", "Interface");
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(false);
                    questInstructionItem2Go.SetActive(false);
                    break;

                // Only the target item is shown, in slot 1. No object or agent is drawn.
                case "FindBombs":
                    questInstruction1.text = gc.nameDB.GetName("FindBombs", "Interface") + ":";
                    questInstructionItem1.item = quest.targetItem;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = false;
                    questInstruction3.enabled = false;
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(false);
                    break;

                // Laid out like KillAndRetrieve. It also swaps the Rewards header for the
                // GiveSpeech label and shows questImage3 with the Podium sprite from objectDic.
                // RealStartB restores the Reward header afterwards.
                case "MayorQuest":
                    questInstruction1.text = gc.nameDB.GetName("Retrieve", "Interface") + ":";
                    questInstruction2.text = gc.nameDB.GetName("From", "Interface") + ":";
                    questRewards.text = gc.nameDB.GetName("GiveSpeech", "Interface") + ":";
                    questInstructionItem1.item = quest.targetItem;
                    questInstructionItem1.slotObjectType = "Item";
                    questInstructionItem1.slotObject = null;
                    SetupSlotAgent(1);
                    questImage1.enabled = false;
                    questImage2.enabled = false;
                    questImage3.sprite = gr.objectDic ["Podium"];
                    questInstructionItem2.item = null;
                    questInstruction1.enabled = true;
                    questInstruction2.enabled = true;
                    questInstruction3.enabled = false;
                    questInstructionItem1Go.SetActive(true);
                    questInstructionItem2Go.SetActive(true);
                    questImage3.enabled = true;
                    break;
            }

            // The switch never clears sprites, so an image can keep a sprite from an earlier
            // quest. Native size is only applied when some sprite is present.
            if (questImage1.sprite != null) {
                questImage1.SetNativeSize();
            }
            if (questImage2.sprite != null) {
                questImage2.SetNativeSize();
            }

            // A MayorQuest empties the reward slot, and its header and slot visibility are left as
            // they were. Every other type puts reward1 into the first reward slot.
            if (quest.questType == "MayorQuest") {
                questReward1.item = null;
            } else {
                questReward1.item = quest.reward1;
                if (questReward1 != null) {
                    questRewards.enabled = true;
                    questReward1Go.SetActive(true);
                } else {
                    questRewards.enabled = false;
                    questReward1Go.SetActive(false);
                }
            }

            // The status line and action button are shown by default. The status branches below
            // hide the button again for every status except NotAccepted and some Completed cases.
            questStatus.enabled = true;
            questActionButton.enabled = true;
            questActionButtonGo.SetActive(true);
            questActionButtonReplacementTextGo.SetActive(false);

            // Keyboard users see no button glyph. Any other controller type gets the buttonA
            // sprite from playerControl. Without an opening player, the glyph keeps its last
            // state.
            if (questSheet.openedByPlayer != null) {
                if (questSheet.openedByPlayer.controllerType == "Keyboard") {
                    questActionButtonImage.gameObject.SetActive(false);
                } else {
                    questActionButtonImage.gameObject.SetActive(true);
                    questActionButtonImage.sprite = gc.playerControl.buttonA;
                }
            }


            foreach (ChooseQuestButton chooseQuestButton in chooseQuestButtonList) {
                if (questSheet.otherAgent != null) {
                    chooseQuestButton.go.SetActive(false);
                } else {
                    chooseQuestButton.go.SetActive(true);
                }
            }
            
            // Status mapping: NotAccepted shows the Accept label, Accepted shows either the
            // undiscovered or the accepted text, Done and Completed show lime text, and Failed
            // shows red text. Only NotAccepted and hand-in-ready Completed quests keep the button.
            if (quest.questStatus == "NotAccepted") {
                questStatus.text = gc.nameDB.GetName("QuestNotAccepted", "Interface");
                buttonText.text = gc.nameDB.GetName("QuestButtonAccept", "Interface");
            } else if (quest.questStatus == "Accepted") {
                if (!quest.discovered) {
                    questStatus.text = gc.nameDB.GetName("QuestUndiscovered", "Interface");
                } else {
                    questStatus.text = gc.nameDB.GetName("QuestAccepted", "Interface");
                }
                questActionButtonGo.SetActive(false);
            } else if (quest.questStatus == "Done") {
                questStatus.text = "<color=lime>" + gc.nameDB.GetName("QuestDone", "Interface") + "</color>";
                questActionButtonGo.SetActive(false);
            } else if (quest.questStatus == "Completed") {
                questStatus.text = "<color=lime>" + gc.nameDB.GetName("QuestCompleted", "Interface") + "</color>";
                // A completed quest can only be handed in while another agent's sheet is open. On
                // the player's own sheet the button is hidden.
                if (questSheet.otherAgent != null) {
                    // For the five retrieve-style types, the opening player's inventory is checked
                    // for the target item's name. If it is missing, the button is swapped for red
                    // replacement text.
                    if ((quest.questType == "Retrieve" || quest.questType == "DestroyAndRetrieve" || quest.questType == "KillAndRetrieve" || quest.questType == "RetrieveDontKill" || quest.questType == "MayorQuest")) {
                        if (!questSheet.openedByPlayer.inventory.HasItem(quest.targetItem.invItemName)) {
                            questActionButtonGo.SetActive(false);
                            questActionButtonReplacementTextGo.SetActive(true);
                            questActionButtonReplacementText.text = "<color=red>" + gc.nameDB.GetName("QuestDontHaveItem", "Interface") + "</color>";
                        } else {
                            buttonText.text = gc.nameDB.GetName("QuestButtonComplete", "Interface");
                        }

                    } else {
                        buttonText.text = gc.nameDB.GetName("QuestButtonComplete", "Interface");

                    }
                } else {
                    questActionButtonGo.SetActive(false);
                }
            } else if (quest.questStatus == "Failed") {
                questStatus.text = "<color=red>" + gc.nameDB.GetName("QuestFailed", "Interface") + "</color>";
                buttonText.text = gc.nameDB.GetName("QuestButtonCancel", "Interface");
                questActionButtonGo.SetActive(false);
            }

            // For keyboard users, a yellow (E) hint is appended to whatever buttonText currently
            // holds. For example, the Accept label gains " (E)" at its end.
            if (questSheet.openedByPlayer != null && questSheet.openedByPlayer.controllerType == "Keyboard") {
                buttonText.text += " <color=yellow>(E)</color>";
            }

        } else {
            // No quest to show: the title says there are no quests, and every panel element, slot
            // and button is hidden. HideSlotAgent clears both portraits.
            questTitle.text = gc.nameDB.GetName("NoQuests", "Interface");
            optionalText.text = string.Empty;
            questBackground.enabled = false;
            panelEdges.enabled = false;
            questColorIndicator.enabled = false;
            questInstruction1.enabled = false;
            questInstruction2.enabled = false;
            questInstruction3.enabled = false;
            questImage1.enabled = false;
            questImage2.enabled = false;
            questImage3.enabled = false;

            questInstructionItem1Go.SetActive(false);
            questInstructionItem2Go.SetActive(false);

            questStartingItems.enabled = false;
            questStartingItem1Go.SetActive(false);
            questStartingItem2Go.SetActive(false);

            questRewards.enabled = false;
            questReward1Go.SetActive(false);
            questReward2Go.SetActive(false);

            questStatus.enabled = false;
            questActionButtonGo.SetActive(false);
            HideSlotAgent();
        }
    }

    /// <summary>
    /// Draws the portrait for index n from the quest's agent. Index 0 fills questInstructionItem1,
    /// and index 1 fills questInstructionItem2 with the agent chosen by quest type. It recolours,
    /// resprites and reorders the prefab's parts by child name.
    /// </summary>
    public void SetupSlotAgent(int n)
    {
        // The whole draw runs only while the flag for n is false. Repeated UpdateQuest calls reuse
        // the finished portrait until HideSlotAgent clears the flag, so a quest change without
        // HideSlotAgent keeps the old portrait.
        if (!setSlotAgent[n]) {
            Agent a = null;

            switch (n) {
                // Index 0 always shows questTarget1 as the first slot's agent.
                case 0:
                    questInstructionItem1.slotAgent = (Agent)quest.questTarget1;
                    questInstructionItem1.slotObjectType = "Agent";
                    a = (Agent)quest.questTarget1;
                    break;
                // For index 1, Deliver and Escort use the quest ender, GiveStatusEffect,
                // KillAndRetrieve and MayorQuest use questTarget1, and every other type uses
                // questTarget2.
                case 1:						
                    switch (quest.questType) {
                        case "Deliver":
                            a = quest.questEnder;
                            questInstructionItem2.slotAgent = quest.questEnder;
                            questInstructionItem2.slotObjectType = "Agent";
                            break;
                        case "Escort":
                            questInstructionItem2.slotAgent = quest.questEnder;
                            questInstructionItem2.slotObjectType = "Agent";
                            a = quest.questEnder;
                            break;
                        case "GiveStatusEffect":
                            questInstructionItem2.slotAgent = (Agent)quest.questTarget1;
                            questInstructionItem2.slotObjectType = "Agent";
                            a = (Agent)quest.questTarget1;
                            break;
                        case "KillAndRetrieve":
                            questInstructionItem2.slotAgent = (Agent)quest.questTarget1;
                            questInstructionItem2.slotObjectType = "Agent";
                            a = (Agent)quest.questTarget1;
                            break;
                        case "MayorQuest":
                            questInstructionItem2.slotAgent = (Agent)quest.questTarget1;
                            questInstructionItem2.slotObjectType = "Agent";
                            a = (Agent)quest.questTarget1;
                            break;
                        default:
                            questInstructionItem2.slotAgent = (Agent)quest.questTarget2;
                            questInstructionItem2.slotObjectType = "Agent";
                            a = (Agent)quest.questTarget2;
                            break;
                    }
                    break;
            }

            // The preview is activated before the body lookup. If the agent is null or bodyDic has
            // no entry for agentName plus "S", the catch hides it again and returns before the
            // flag is set. The next UpdateQuest then retries the draw.
            slotAgent[n].gameObject.SetActive(true);

            try {
                slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = gr.bodyDic[a.agentName + "S"];
            } catch {
                slotAgent[n].gameObject.SetActive(false);
                return;
            }
            slotAgent[n].transform.Find("Body").GetComponent<Image>().color = a.agentHitboxScript.bodyColor;

            // Shirtless agents get their skin colour on the body. Otherwise the body is tinted
            // white, which leaves the sprite's own colours unchanged.
            if (a.shirtless) {
                slotAgent[n].transform.Find("Body").GetComponent<Image>().color = a.agentHitboxScript.skinColor;
            } else {
                slotAgent[n].transform.Find("Body").GetComponent<Image>().color = Color.white;
            }

            slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = a.agentHitboxScript.skinColor;

            // Hair uses the hair type plus "S" from hairDic, and is tinted with the agent's hair
            // colour.
            slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[a.agentHitboxScript.hairType + "S"];
            slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = a.agentHitboxScript.hairColor;

            // The hair RectTransform is sized to the sprite's bounds times 100. Bounds of 0.32 by
            // 0.28 give a sizeDelta of 32 by 28.
            float xScale = gr.hairDic[a.agentHitboxScript.hairType + "S"].bounds.size.x * 100;
            float yScale = gr.hairDic[a.agentHitboxScript.hairType + "S"].bounds.size.y * 100;

            Vector2 deltaSize = new Vector2(xScale, yScale);

            slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = deltaSize;

            // Facial hair is hidden when its type is empty or "None". Its colour is set afterwards
            // in both cases.
            if (a.agentHitboxScript.facialHairType == string.Empty || a.agentHitboxScript.facialHairType == "None") {
                slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
            } else {
                slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
                slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = gr.facialHairDic[a.agentHitboxScript.facialHairType + "S"];
            }
            slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = a.agentHitboxScript.facialHairColor;

            slotAgent[n].transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = a.agentHitboxScript.skinColor;
            slotAgent[n].transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = a.agentHitboxScript.skinColor;

            // Pantsless agents get skin-coloured legs. Otherwise both legs use the agent's legs
            // colour.
            if (a.pantsless) {
                slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = a.agentHitboxScript.skinColor;
                slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = a.agentHitboxScript.skinColor;
            } else {
                slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = a.agentHitboxScript.legsColor;
                slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = a.agentHitboxScript.legsColor;
            }

            slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = a.agentHitboxScript.eyesColor;

            // cantShowHair becomes true when the agent's hair type is listed in the static random
            // list CantShowUnderHeadPiece. It only changes the hair sprite when the head piece
            // also has its own cantShowHair flag set.
            bool cantShowHair = false;

            foreach (RandomElement r in a.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList) {
                if (r.rName == a.agentHitboxScript.hairType) {
                    cantShowHair = true;
                    break;
                }
            }

            // Hair is reactivated on each draw before head-piece handling, which may swap its
            // sprite but never deactivates it.
            slotAgent[n].transform.Find("Head").transform.Find("Hair").gameObject.SetActive(true);

            // With no head piece at all, the HeadPiece child is hidden. A default head piece is
            // used only when nothing is equipped, and an equipped one always takes precedence.
            if (a.inventory.equippedArmorHead == null && a.inventory.defaultArmorHead == null) {
                slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(false);
            } else if (a.inventory.defaultArmorHead != null && a.inventory.equippedArmorHead == null) {
                slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
                slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = gr.headPiecesDic[a.inventory.defaultArmorHead.invItemName + "S"];

                // Each part is parented to Body and then back to Head. SetParent makes it the last
                // child, and world position is kept, so the final order sets UI draw order, with
                // later siblings on top. Here the order ends Head, Eyes, HeadPiece, Hair,
                // FacialHair, so hair draws over the head piece.
                if (a.inventory.defaultArmorHead.behindHair) {
                    slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);
                } else {
                    // In this order HeadPiece is moved last, so the head piece draws over the hair
                    // and facial hair.
                    slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Head").transform);
                }
                // A head piece that hides hair completely replaces the hair sprite with gr.gui[0].
                // Otherwise, when both hair flags hold, the hair swaps to its hair type plus "S_U"
                // variant.
                if (a.inventory.defaultArmorHead.cantShowHairAtAll) {
                    slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.gui [0];
                } else {
                    if (cantShowHair && a.inventory.defaultArmorHead.cantShowHair) {
                        slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[a.agentHitboxScript.hairType + "S_U"];
                    }
                }
            } else {
                // The equipped head piece repeats the default head piece's steps: the same sprite
                // lookup by item name plus "S", the same two reorder sequences and the same hair
                // rules.
                slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
                slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = gr.headPiecesDic[a.inventory.equippedArmorHead.invItemName + "S"];
                if (a.inventory.equippedArmorHead.behindHair) {
                    slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                } else {
                    slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                    slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Body").transform);
                    slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent[n].transform.Find("Head").transform);

                }
                if (a.inventory.equippedArmorHead.cantShowHairAtAll) {
                    slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.gui [0];
                } else {
                    if (cantShowHair && a.inventory.equippedArmorHead.cantShowHair) {
                        slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[a.agentHitboxScript.hairType + "S_U"];
                    }
                }
            }

            // The flag is set only after a complete draw, so a draw cut short by the catch above
            // stays pending.
            setSlotAgent[n] = true;
        }
    }

    /// <summary>
    /// Clears both portraits. It resets their flags, hides the previews, and empties the agent,
    /// object and type of both instruction slots. The two slots then share one freshly created
    /// empty InvItem.
    /// </summary>
    public void HideSlotAgent()
    {
        setSlotAgent[0] = false;
        slotAgent[0].gameObject.SetActive(false);
        questInstructionItem1.slotAgent = null;
        questInstructionItem1.slotObject = null;
        questInstructionItem1.slotObjectType = string.Empty;

        setSlotAgent[1] = false;
        slotAgent[1].gameObject.SetActive(false);
        questInstructionItem2.slotAgent = null;
        questInstructionItem2.slotObject = null;
        questInstructionItem2.slotObjectType = string.Empty;

        InvItem emptyItem = new InvItem();
        questInstructionItem1.item = emptyItem;
        questInstructionItem2.item = emptyItem;
    }

    /// <summary>
    /// Shows a tooltip at a fixed position of 300, 300 for the slot named by type, and sets the
    /// cursor text to that slot's item name from the current quest. A type matching no case leaves
    /// only the initial cursor text. Every case reads quest directly, so a quest must be assigned
    /// first.
    /// </summary>
    public void MousedOver(string type)
    {
        invInterface.ShowCursorText("Test");
        Vector3 pos1 = new Vector3(300, 300, 0);

        switch (type) {
            case "StartingItem1":
                invInterface.ShowTooltip(pos1, questStartingItem1);
                invInterface.ShowCursorText(quest.startingItem1.invItemName);
                break;
            case "StartingItem2":

                invInterface.ShowTooltip(pos1, questStartingItem2);
                invInterface.ShowCursorText(quest.startingItem2.invItemName);
                break;
            case "Reward1":

                invInterface.ShowTooltip(pos1, questReward1);
                invInterface.ShowCursorText(quest.reward1.invItemName);
                break;
            case "Reward2":
                invInterface.ShowTooltip(pos1, questReward2);
                invInterface.ShowCursorText(quest.reward2.invItemName);
                break;
        }
    }

    /// <summary>
    /// Hides only the cursor text. Tooltips opened by MousedOver are not closed here.
    /// </summary>
    public void MousedOff()
    {
        invInterface.HideCursorText();
    }

    public void PushedButton()
    {
        // Without a resolved quest the button does nothing, including the justClosedInterface step
        // at the end.
        if (quest == null) {
            return;
        }

        switch (quest.questStatus) {
            // Accepting adds the quest to the last opening player through Quests, reports the
            // acceptance through that player's objectMult, and closes the quest sheet.
            case "NotAccepted":
                quests.AddQuest(questSheet.lastOpenedByPlayer, quest);
                questSheet.lastOpenedByPlayer.objectMult.AcceptQuest();
                if (questSheet.lastOpenedByPlayer != null) {
                    questSheet.lastOpenedByPlayer.mainGUI.HideQuestSheet();
                }
                break;
            case "Accepted":
                break;
            // The server player completes the quest directly for quest.player. Other players send
            // the completion through objectMult and close the sheet. Both paths play the OpenMenu
            // sound on the local player agent.
            case "Completed":
                if (gc.serverPlayer) {
                    quests.CompleteQuest(quest.player, quest);
                } else {
                    questSheet.lastOpenedByPlayer.objectMult.CompleteQuest();
                    questSheet.lastOpenedByPlayer.mainGUI.HideQuestSheet();
                }

                gc.audioHandler.Play(gc.playerAgent, "OpenMenu");
                break;
            // A failed quest is removed from its player and both portraits are cleared. Accepted
            // quests take no action.
            case "Failed":
                quests.RemoveQuest(quest.player, quest);


                HideSlotAgent();
                break;
        }
        // The inventory interface's justClosedInterface flag is set for any non-keyboard player,
        // and for keyboard players only when keyCheck reports the Interact button for them.
        if (questSheet.lastOpenedByPlayer.controllerType != "Keyboard" || gc.playerControl.keyCheck(buttonType.Interact, questSheet.lastOpenedByPlayer)) {
            questSheet.lastOpenedByPlayer.mainGUI.invInterface.justClosedInterface = true;
        }
    }
}
