/*
 * Sets up the character-select screen for up to four players. FakeStart finds every per-player UI
 * element through a fixed child hierarchy and stores it in arrays indexed 0 to 3. It then moves
 * and recolours those panels for co-op or four-player layouts. It also sizes the per-slot
 * appearance tables at 52 entries, reusing the session's saved tables when they hold data, and
 * fills the lists of skin, hair and facial-hair options. Its last step starts the
 * SetInstructionTextWhenPossible coroutine, after every reference that coroutine could read has
 * been assigned.
 */
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterSelect : MonoBehaviour
{
    /// <summary>
    /// This runs only when something calls it, unlike Unity's Start. Each call reallocates every
    /// array below, which drops any selection state held before, and appends to the option lists
    /// again. Every lookup depends on children named exactly as written. Transform.Find returns
    /// null for a missing name, so the chained member access throws NullReferenceException and
    /// setup stops partway.
    /// </summary>
    public void FakeStart()
    {
        // GameController.gameController must already be set, and the player agent must already
        // have its main GUI, before this runs. The three references cached here come from that
        // chain.
        gc = GameController.gameController;
        agent = gc.playerAgent;
        invInterface = agent.mainGUI.invInterface;
        // Each of these arrays has one element per player, with index 0 to 3 matching the Player1
        // to Player4 children found below. Every per-player lookup and loop in this method assumes
        // exactly four.
        selectedInvSlot = new InvSlot[4];
        curSelected = new string[4];
        curSelectedNum = new int[4];
        characterSelectStatsText = new Text[4];
        characterSelectDescriptionText = new Text[4];
        characterSelectQuestBigText = new Text[4];
        characterSelectUnlockInfoText = new Text[4];
        // New bool arrays are zero-filled, so choiceAccepted and justAcceptedChoice start false
        // for every player. Likewise curSelected starts with null strings and curSelectedNum with
        // zeros.
        choiceAccepted = new bool[4];
        justAcceptedChoice = new bool[4];
        selectableHairType = new Selectable[4];
        selectableHairColor = new Selectable[4];
        selectableFacialHairType = new Selectable[4];
        selectableSkinColor = new Selectable[4];
        lastSelected = new Selectable[4];
        lastSelectableCosmetic = new Selectable[4];
        instructionText = new Transform[4];
        instructionText1 = new Text[4];
        instructionText2 = new Text[4];
        instructionText3 = new Text[4];
        instructionText4 = new Text[4];
        instructionTextImage1 = new Image[4];
        instructionTextImage2 = new Image[4];
        instructionTextImage3 = new Image[4];
        instructionTextImage4 = new Image[4];
        bigSlot = new Transform[4];
        bigSlotText = new Text[4];
        slotAgentAnimator = new Animator[4];
        // The four player roots are found once and kept, and every later per-player lookup goes
        // through them. Renaming a child in the scene requires changing the matching string here.
        player1Tr = transform.Find("Player1").transform;
        player2Tr = transform.Find("Player2").transform;
        player3Tr = transform.Find("Player3").transform;
        player4Tr = transform.Find("Player4").transform;
        characterSelectSelectables1 = player1Tr.Find("CharacterSelectSelectables").gameObject;
        // Only player one's Accept button is kept as a field, and the other three are switched off
        // right away. Transform.Find still finds inactive children, so the later lines that move
        // the AcceptButton of players two, three and four still reach these hidden objects.
        acceptButton = player1Tr.transform.Find("AcceptButton").gameObject;
        player2Tr.transform.Find("AcceptButton").gameObject.SetActive(value: false);
        player3Tr.transform.Find("AcceptButton").gameObject.SetActive(value: false);
        player4Tr.transform.Find("AcceptButton").gameObject.SetActive(value: false);
        // The label is the localized "Accept" string from nameDB followed by a rich-text "(E)"
        // hint in a colour tag. The Text component needs rich text enabled for the tag to render
        // as colour instead of literal characters.
        acceptButton.GetComponentInChildren<Text>().text = gc.nameDB.GetName("Accept", "Interface") + " <color=yellow>(E)</color>";
        // Each panel's Text is taken with GetComponentInChildren, so the first Text found in that
        // panel's subtree wins, the panel itself included. Adding another Text earlier in the
        // subtree would redirect these references.
        characterSelectStatsText[0] = player1Tr.transform.Find("CharacterSelectStats").GetComponentInChildren<Text>();
        characterSelectStatsText[1] = player2Tr.transform.Find("CharacterSelectStats").GetComponentInChildren<Text>();
        characterSelectStatsText[2] = player3Tr.transform.Find("CharacterSelectStats").GetComponentInChildren<Text>();
        characterSelectStatsText[3] = player4Tr.transform.Find("CharacterSelectStats").GetComponentInChildren<Text>();
        characterSelectDescriptionText[0] = player1Tr.transform.Find("CharacterSelectDescription").GetComponentInChildren<Text>();
        characterSelectDescriptionText[1] = player2Tr.transform.Find("CharacterSelectDescription").GetComponentInChildren<Text>();
        characterSelectDescriptionText[2] = player3Tr.transform.Find("CharacterSelectDescription").GetComponentInChildren<Text>();
        characterSelectDescriptionText[3] = player4Tr.transform.Find("CharacterSelectDescription").GetComponentInChildren<Text>();
        characterSelectQuestBigText[0] = player1Tr.transform.Find("CharacterSelectQuestBig").GetComponentInChildren<Text>();
        characterSelectQuestBigText[1] = player2Tr.transform.Find("CharacterSelectQuestBig").GetComponentInChildren<Text>();
        characterSelectQuestBigText[2] = player3Tr.transform.Find("CharacterSelectQuestBig").GetComponentInChildren<Text>();
        characterSelectQuestBigText[3] = player4Tr.transform.Find("CharacterSelectQuestBig").GetComponentInChildren<Text>();
        characterSelectUnlockInfoText[0] = player1Tr.transform.Find("CharacterSelectUnlockInfo").GetComponentInChildren<Text>();
        characterSelectUnlockInfoText[1] = player2Tr.transform.Find("CharacterSelectUnlockInfo").GetComponentInChildren<Text>();
        characterSelectUnlockInfoText[2] = player3Tr.transform.Find("CharacterSelectUnlockInfo").GetComponentInChildren<Text>();
        characterSelectUnlockInfoText[3] = player4Tr.transform.Find("CharacterSelectUnlockInfo").GetComponentInChildren<Text>();
        // FakeSlot sits directly under this object, not under a player root, so there is one
        // shared InvSlot rather than one per player.
        fakeSlot = transform.Find("FakeSlot").GetComponent<InvSlot>();
        // The Selectable is the first child of each named container, not the container itself.
        // Later code climbs back through transform.parent to reach the container's ButtonEdges
        // image and Text label, so the Selectable must stay a direct child at index 0.
        selectableHairType[0] = player1Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairColor[0] = player1Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableFacialHairType[0] = player1Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableFacialHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableSkinColor[0] = player1Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableSkinColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairType[1] = player2Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairColor[1] = player2Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableFacialHairType[1] = player2Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableFacialHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableSkinColor[1] = player2Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableSkinColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairType[2] = player3Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairColor[2] = player3Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableFacialHairType[2] = player3Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableFacialHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableSkinColor[2] = player3Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableSkinColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairType[3] = player4Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableHairColor[3] = player4Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableHairColor").transform.GetChild(0).GetComponent<Selectable>();
        selectableFacialHairType[3] = player4Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableFacialHairType").transform.GetChild(0).GetComponent<Selectable>();
        selectableSkinColor[3] = player4Tr.transform.Find("CharacterSelectSelectables").transform.Find("SelectableSkinColor").transform.GetChild(0).GetComponent<Selectable>();
        // instructionText holds each player's instruction container, and the InstructionText1 to 4
        // texts and InstructionTextImage1 to 4 images are resolved from these transforms. That is
        // why these four must be assigned before those lookups.
        instructionText[0] = player1Tr.transform.Find("InstructionText").transform;
        instructionText[1] = player2Tr.transform.Find("InstructionText").transform;
        instructionText[2] = player3Tr.transform.Find("InstructionText").transform;
        instructionText[3] = player4Tr.transform.Find("InstructionText").transform;
        instructionText1[0] = instructionText[0].transform.Find("InstructionText1").GetComponent<Text>();
        instructionText1[1] = instructionText[1].transform.Find("InstructionText1").GetComponent<Text>();
        instructionText1[2] = instructionText[2].transform.Find("InstructionText1").GetComponent<Text>();
        instructionText1[3] = instructionText[3].transform.Find("InstructionText1").GetComponent<Text>();
        instructionText2[0] = instructionText[0].transform.Find("InstructionText2").GetComponent<Text>();
        instructionText2[1] = instructionText[1].transform.Find("InstructionText2").GetComponent<Text>();
        instructionText2[2] = instructionText[2].transform.Find("InstructionText2").GetComponent<Text>();
        instructionText2[3] = instructionText[3].transform.Find("InstructionText2").GetComponent<Text>();
        instructionText3[0] = instructionText[0].transform.Find("InstructionText3").GetComponent<Text>();
        instructionText3[1] = instructionText[1].transform.Find("InstructionText3").GetComponent<Text>();
        instructionText3[2] = instructionText[2].transform.Find("InstructionText3").GetComponent<Text>();
        instructionText3[3] = instructionText[3].transform.Find("InstructionText3").GetComponent<Text>();
        instructionText4[0] = instructionText[0].transform.Find("InstructionText4").GetComponent<Text>();
        instructionText4[1] = instructionText[1].transform.Find("InstructionText4").GetComponent<Text>();
        instructionText4[2] = instructionText[2].transform.Find("InstructionText4").GetComponent<Text>();
        instructionText4[3] = instructionText[3].transform.Find("InstructionText4").GetComponent<Text>();
        instructionTextImage1[0] = instructionText[0].transform.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage1[1] = instructionText[1].transform.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage1[2] = instructionText[2].transform.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage1[3] = instructionText[3].transform.Find("InstructionTextImage1").GetComponent<Image>();
        instructionTextImage2[0] = instructionText[0].transform.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage2[1] = instructionText[1].transform.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage2[2] = instructionText[2].transform.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage2[3] = instructionText[3].transform.Find("InstructionTextImage2").GetComponent<Image>();
        instructionTextImage3[0] = instructionText[0].transform.Find("InstructionTextImage3").GetComponent<Image>();
        instructionTextImage3[1] = instructionText[1].transform.Find("InstructionTextImage3").GetComponent<Image>();
        instructionTextImage3[2] = instructionText[2].transform.Find("InstructionTextImage3").GetComponent<Image>();
        instructionTextImage3[3] = instructionText[3].transform.Find("InstructionTextImage3").GetComponent<Image>();
        instructionTextImage4[0] = instructionText[0].transform.Find("InstructionTextImage4").GetComponent<Image>();
        instructionTextImage4[1] = instructionText[1].transform.Find("InstructionTextImage4").GetComponent<Image>();
        instructionTextImage4[2] = instructionText[2].transform.Find("InstructionTextImage4").GetComponent<Image>();
        instructionTextImage4[3] = instructionText[3].transform.Find("InstructionTextImage4").GetComponent<Image>();
        // The big slot's own "Text" child and, further down, its "SlotAgent" animator are both
        // found relative to this transform.
        bigSlot[0] = player1Tr.Find("CharacterSelectBigSlot").transform;
        bigSlot[1] = player2Tr.Find("CharacterSelectBigSlot").transform;
        bigSlot[2] = player3Tr.Find("CharacterSelectBigSlot").transform;
        bigSlot[3] = player4Tr.Find("CharacterSelectBigSlot").transform;
        bigSlotText[0] = bigSlot[0].Find("Text").GetComponent<Text>();
        bigSlotText[1] = bigSlot[1].Find("Text").GetComponent<Text>();
        bigSlotText[2] = bigSlot[2].Find("Text").GetComponent<Text>();
        bigSlotText[3] = bigSlot[3].Find("Text").GetComponent<Text>();
        blocker2 = transform.Find("Blocker2").gameObject;
        // Best-fit resizing is turned off when the language string equals "schinese" or the
        // specialCharacterSizeFitting flag is set. It applies to the stats, description and quest
        // texts of all four players. The unlock-info texts keep their inspector setting either
        // way.
        if (gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.specialCharacterSizeFitting)
        {
            for (int i = 0; i < 4; i++)
            {
                characterSelectStatsText[i].resizeTextForBestFit = false;
                characterSelectDescriptionText[i].resizeTextForBestFit = false;
                characterSelectQuestBigText[i].resizeTextForBestFit = false;
            }
        }
        // Co-op is tested before four-player mode, so if both flags were true only the co-op
        // layout would apply. With neither set, every panel keeps its scene position and colour.
        if (gc.coopMode)
        {
            // Player two's panels are mirrored horizontally: x becomes its negation plus a
            // per-panel offset, while y and z are kept. For example, a stats panel at x = 100
            // moves to -100 + 747 = 647.
            Vector3 localPosition = player2Tr.Find("CharacterSelectStats").transform.localPosition;
            player2Tr.Find("CharacterSelectStats").transform.localPosition = new Vector3(0f - localPosition.x + 747f, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("CharacterSelectDescription").transform.localPosition;
            // Description and quest use an offset of 748 and unlock info uses 792, so unlock info
            // at x = 200 lands at 592. The big slot, selectables and accept button are negated
            // with no offset, so x = 100 becomes -100.
            player2Tr.Find("CharacterSelectDescription").transform.localPosition = new Vector3(0f - localPosition.x + 748f, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("CharacterSelectBigSlot").transform.localPosition;
            player2Tr.Find("CharacterSelectBigSlot").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("CharacterSelectQuestBig").transform.localPosition;
            player2Tr.Find("CharacterSelectQuestBig").transform.localPosition = new Vector3(0f - localPosition.x + 748f, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("CharacterSelectUnlockInfo").transform.localPosition;
            player2Tr.Find("CharacterSelectUnlockInfo").transform.localPosition = new Vector3(0f - localPosition.x + 792f, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("CharacterSelectSelectables").transform.localPosition;
            player2Tr.Find("CharacterSelectSelectables").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("AcceptButton").transform.localPosition;
            player2Tr.Find("AcceptButton").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
            localPosition = player2Tr.Find("InstructionText").transform.localPosition;
            // Here the offset is subtracted, so x = 100 becomes -100 - 38 = -138.
            player2Tr.Find("InstructionText").transform.localPosition = new Vector3(0f - localPosition.x - 38f, localPosition.y, localPosition.z);
            // Player two's instruction panel and big slot get a dark fill at alpha 192 and a
            // bright opaque edge. The same edge value goes to the outline and ButtonEdges of all
            // four cosmetic selectors, so the whole player-two column shares one tint. Changing it
            // means editing every one of these Color32 values.
            instructionText[1].transform.Find("Image").GetComponent<Image>().color = new Color32(0, 36, 9, 192);
            instructionText[1].transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            bigSlot[1].transform.Find("Image").GetComponent<Image>().color = new Color32(0, 36, 9, 192);
            bigSlot[1].transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableSkinColor[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairColor[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairType[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableFacialHairType[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairType[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairColor[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableFacialHairType[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableSkinColor[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
        }
        else if (gc.fourPlayerMode)
        {
            // Four-player mode turns each player's column into a compact panel. The description,
            // quest, unlock-info and instruction elements are deactivated, and only the stats, big
            // slot, selectables and accept button are repositioned.
            transform.Find("TitleText").gameObject.SetActive(value: false);
            Transform characterBoxes = base.transform.Find("CharacterBoxes").transform;
            // The new position is a Vector2, which converts implicitly to a Vector3 with z = 0, so
            // any z the character boxes had is replaced. Only y changes in value, to 104.
            characterBoxes.transform.localPosition = new Vector2(characterBoxes.transform.localPosition.x, 104f);
            // Player one keeps its x positions and gets fixed y values: stats 24, big slot 350,
            // selectables 386, accept 173. This pins its panels regardless of their scene heights.
            Vector3 localPosition = player1Tr.Find("CharacterSelectStats").transform.localPosition;
            player1Tr.Find("CharacterSelectStats").transform.localPosition = new Vector3(localPosition.x, 24f, localPosition.z);
            player1Tr.Find("CharacterSelectDescription").gameObject.SetActive(value: false);
            localPosition = player1Tr.Find("CharacterSelectBigSlot").transform.localPosition;
            player1Tr.Find("CharacterSelectBigSlot").transform.localPosition = new Vector3(localPosition.x, 350f, localPosition.z);
            player1Tr.Find("CharacterSelectQuestBig").gameObject.SetActive(value: false);
            player1Tr.Find("CharacterSelectUnlockInfo").gameObject.SetActive(value: false);
            localPosition = player1Tr.Find("CharacterSelectSelectables").transform.localPosition;
            player1Tr.Find("CharacterSelectSelectables").transform.localPosition = new Vector3(localPosition.x, 386f, localPosition.z);
            localPosition = player1Tr.Find("AcceptButton").transform.localPosition;
            player1Tr.Find("AcceptButton").transform.localPosition = new Vector3(localPosition.x, 173f, localPosition.z);
            player1Tr.Find("InstructionText").gameObject.SetActive(value: false);
            // Player one's stats panel is recoloured here. Its big slot and selectors keep the
            // colours they have in the scene.
            player1Tr.Find("CharacterSelectStats").transform.Find("Image").GetComponent<Image>().color = new Color32(0, 20, 53, 192);
            player1Tr.Find("CharacterSelectStats").transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(0, 181, byte.MaxValue, byte.MaxValue);
            // Player two mirrors x as in co-op, with +747 on the stats panel and plain negation
            // elsewhere. Its y is forced to the same values player one uses. Its accept button
            // keeps its own y.
            localPosition = player2Tr.Find("CharacterSelectStats").transform.localPosition;
            player2Tr.Find("CharacterSelectStats").transform.localPosition = new Vector3(0f - localPosition.x + 747f, 24f, localPosition.z);
            player2Tr.Find("CharacterSelectDescription").gameObject.SetActive(value: false);
            localPosition = player2Tr.Find("CharacterSelectBigSlot").transform.localPosition;
            player2Tr.Find("CharacterSelectBigSlot").transform.localPosition = new Vector3(0f - localPosition.x, 350f, localPosition.z);
            player2Tr.Find("CharacterSelectQuestBig").gameObject.SetActive(value: false);
            player2Tr.Find("CharacterSelectUnlockInfo").gameObject.SetActive(value: false);
            localPosition = player2Tr.Find("CharacterSelectSelectables").transform.localPosition;
            player2Tr.Find("CharacterSelectSelectables").transform.localPosition = new Vector3(0f - localPosition.x, 386f, localPosition.z);
            localPosition = player2Tr.Find("AcceptButton").transform.localPosition;
            player2Tr.Find("AcceptButton").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
            player2Tr.Find("InstructionText").gameObject.SetActive(value: false);
            // These repeat the co-op colours for player two. They are applied to the stats panel
            // instead of the instruction panel, which is hidden in this mode.
            bigSlot[1].transform.Find("Image").GetComponent<Image>().color = new Color32(0, 36, 9, 192);
            bigSlot[1].transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            player2Tr.Find("CharacterSelectStats").transform.Find("Image").GetComponent<Image>().color = new Color32(0, 36, 9, 192);
            player2Tr.Find("CharacterSelectStats").transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableSkinColor[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairColor[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairType[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableFacialHairType[1].GetComponent<Outline>().effectColor = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairType[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableHairColor[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableFacialHairType[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            selectableSkinColor[1].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(0, 189, 9, byte.MaxValue);
            // Player three's stats panel shifts 263 units left, so x = 100 becomes -163. Its big
            // slot and selectables drop to y = -436 and y = -400.
            localPosition = player3Tr.Find("CharacterSelectStats").transform.localPosition;
            player3Tr.Find("CharacterSelectStats").transform.localPosition = new Vector3(localPosition.x - 263f, 24f, localPosition.z);
            player3Tr.Find("CharacterSelectDescription").gameObject.SetActive(value: false);
            localPosition = player3Tr.Find("CharacterSelectBigSlot").transform.localPosition;
            player3Tr.Find("CharacterSelectBigSlot").transform.localPosition = new Vector3(localPosition.x, -436f, localPosition.z);
            player3Tr.Find("CharacterSelectQuestBig").gameObject.SetActive(value: false);
            player3Tr.Find("CharacterSelectUnlockInfo").gameObject.SetActive(value: false);
            localPosition = player3Tr.Find("CharacterSelectSelectables").transform.localPosition;
            player3Tr.Find("CharacterSelectSelectables").transform.localPosition = new Vector3(localPosition.x, -400f, localPosition.z);
            localPosition = player3Tr.Find("AcceptButton").transform.localPosition;
            // Of player three's elements, only the accept button has its x mirrored (x = 150
            // becomes -150), and its y is kept.
            player3Tr.Find("AcceptButton").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
            player3Tr.Find("InstructionText").gameObject.SetActive(value: false);
            // Player three gets its own fill and edge colours, applied to the same set of
            // big-slot, stats and selector images that player two was given.
            bigSlot[2].transform.Find("Image").GetComponent<Image>().color = new Color32(53, 0, 29, 192);
            bigSlot[2].transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            player3Tr.Find("CharacterSelectStats").transform.Find("Image").GetComponent<Image>().color = new Color32(53, 0, 29, 192);
            player3Tr.Find("CharacterSelectStats").transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableSkinColor[2].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableHairColor[2].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableHairType[2].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableFacialHairType[2].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableHairType[2].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableHairColor[2].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableFacialHairType[2].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            selectableSkinColor[2].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 0, 111, byte.MaxValue);
            // When threePlayer is set in the session data, none of the player-four moves or
            // recolours below happen. Player four's panels then stay where the scene placed them.
            if (!gc.sessionDataBig.threePlayer)
            {
                // Player four mirrors x like player two but with a larger stats offset: x = 100
                // becomes -100 + 1010 = 910. It shares player three's y values of -436 and -400
                // for the big slot and selectables.
                localPosition = player4Tr.Find("CharacterSelectStats").transform.localPosition;
                player4Tr.Find("CharacterSelectStats").transform.localPosition = new Vector3(0f - localPosition.x + 1010f, 24f, localPosition.z);
                player4Tr.Find("CharacterSelectDescription").gameObject.SetActive(value: false);
                localPosition = player4Tr.Find("CharacterSelectBigSlot").transform.localPosition;
                player4Tr.Find("CharacterSelectBigSlot").transform.localPosition = new Vector3(0f - localPosition.x, -436f, localPosition.z);
                player4Tr.Find("CharacterSelectQuestBig").gameObject.SetActive(value: false);
                player4Tr.Find("CharacterSelectUnlockInfo").gameObject.SetActive(value: false);
                localPosition = player4Tr.Find("CharacterSelectSelectables").transform.localPosition;
                player4Tr.Find("CharacterSelectSelectables").transform.localPosition = new Vector3(0f - localPosition.x, -400f, localPosition.z);
                localPosition = player4Tr.Find("AcceptButton").transform.localPosition;
                player4Tr.Find("AcceptButton").transform.localPosition = new Vector3(0f - localPosition.x, localPosition.y, localPosition.z);
                player4Tr.Find("InstructionText").gameObject.SetActive(value: false);
                // Player four's tint goes to the same images as those of players two and three.
                bigSlot[3].transform.Find("Image").GetComponent<Image>().color = new Color32(53, 38, 0, 192);
                bigSlot[3].transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                player4Tr.Find("CharacterSelectStats").transform.Find("Image").GetComponent<Image>().color = new Color32(53, 38, 0, 192);
                player4Tr.Find("CharacterSelectStats").transform.Find("PanelEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableSkinColor[3].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableHairColor[3].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableHairType[3].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableFacialHairType[3].GetComponent<Outline>().effectColor = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableHairType[3].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableHairColor[3].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableFacialHairType[3].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
                selectableSkinColor[3].transform.parent.transform.Find("ButtonEdges").GetComponent<Image>().color = new Color32(byte.MaxValue, 195, 0, byte.MaxValue);
            }
        }
        // The four AcceptBox objects are direct children of this object, not of the player roots.
        acceptBox1 = base.transform.Find("AcceptBox1").gameObject;
        acceptBox2 = base.transform.Find("AcceptBox2").gameObject;
        acceptBox3 = base.transform.Find("AcceptBox3").gameObject;
        acceptBox4 = base.transform.Find("AcceptBox4").gameObject;
        // The title is localized in every mode, including four-player mode where TitleText was
        // deactivated above. Text can be set while the object is inactive, so the label is already
        // correct if it is shown later.
        transform.Find("TitleText").GetComponent<Text>().text = gc.nameDB.GetName("CharacterSelectTitle", "Interface");
        // Each selector's label is the Text child of the Selectable's parent container. Every
        // player's four labels are filled from the same four localized keys.
        selectableHairType[0].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairType", "Interface");
        selectableHairColor[0].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairColor", "Interface");
        selectableFacialHairType[0].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("FacialHairType", "Interface");
        selectableSkinColor[0].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("SkinColor", "Interface");
        selectableHairType[1].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairType", "Interface");
        selectableHairColor[1].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairColor", "Interface");
        selectableFacialHairType[1].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("FacialHairType", "Interface");
        selectableSkinColor[1].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("SkinColor", "Interface");
        selectableHairType[2].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairType", "Interface");
        selectableHairColor[2].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairColor", "Interface");
        selectableFacialHairType[2].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("FacialHairType", "Interface");
        selectableSkinColor[2].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("SkinColor", "Interface");
        selectableHairType[3].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairType", "Interface");
        selectableHairColor[3].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairColor", "Interface");
        selectableFacialHairType[3].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("FacialHairType", "Interface");
        selectableSkinColor[3].transform.parent.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("SkinColor", "Interface");
        // Per-slot tables are sized for 52 character slots. The two-dimensional tables are indexed
        // [player, slot], so a slot's appearance can differ per player. unlocked, setSlotAgent,
        // armorBehindHair and cantShowHair are single tables shared by all players.
        slotAgent = new GameObject[52];
        unlocked = new bool[52];
        setSlotAgent = new bool[52];
        // Until they are filled or replaced by saved data, the string tables hold null entries and
        // the Color32 tables hold all-zero colours.
        skinColor = new string[4, 52];
        hairColor = new string[4, 52];
        facialHairColor = new string[4, 52];
        skinColor32 = new Color32[4, 52];
        hairColor32 = new Color32[4, 52];
        facialHairColor32 = new Color32[4, 52];
        hairType = new string[4, 52];
        facialHairType = new string[4, 52];
        armorBehindHair = new bool[52];
        cantShowHair = new bool[52];
        // Each player's preview animator comes from the SlotAgent child of that player's big slot.
        slotAgentAnimator[0] = bigSlot[0].Find("SlotAgent").GetComponent<Animator>();
        slotAgentAnimator[1] = bigSlot[1].Find("SlotAgent").GetComponent<Animator>();
        slotAgentAnimator[2] = bigSlot[2].Find("SlotAgent").GetComponent<Animator>();
        slotAgentAnimator[3] = bigSlot[3].Find("SlotAgent").GetComponent<Animator>();
        // Saved appearance data is detected only by the first player's first slot having a
        // non-null, non-empty hair type. If that single entry is empty, every saved table is
        // ignored and the freshly allocated tables above stay in use.
        if (gc.sessionDataBig.CShairType[0, 0] != null && gc.sessionDataBig.CShairType[0, 0] != string.Empty)
        {
            // These are array assignments, so the fields now refer to the same arrays as
            // sessionDataBig, not copies. Any later write to hairType or another restored table
            // also changes the session data. The tables allocated just above are replaced, while
            // slotAgent, unlocked and setSlotAgent are not taken from the session.
            hairType = gc.sessionDataBig.CShairType;
            hairColor = gc.sessionDataBig.CShairColor;
            facialHairColor = gc.sessionDataBig.CSfacialHairColor;
            facialHairType = gc.sessionDataBig.CSfacialHairType;
            skinColor = gc.sessionDataBig.CSskinColor;
            hairColor32 = gc.sessionDataBig.CShairColor32;
            facialHairColor32 = gc.sessionDataBig.CSfacialHairColor32;
            skinColor32 = gc.sessionDataBig.CSskinColor32;
            armorBehindHair = gc.sessionDataBig.CSarmorBehindHair;
            cantShowHair = gc.sessionDataBig.CScantShowHair;
        }
        // The option lists are appended to, not replaced. They hold exactly these entries, in this
        // order, only when they start empty, and each further call to FakeStart adds the same
        // names again.
        skinColors.Add("SuperPaleSkin");
        skinColors.Add("PaleSkin");
        skinColors.Add("WhiteSkin");
        skinColors.Add("PinkSkin");
        skinColors.Add("GoldSkin");
        skinColors.Add("MixedSkin");
        skinColors.Add("LightBlackSkin");
        skinColors.Add("BlackSkin");
        // Zombie skins go into their own list, separate from the eight regular skin colours added
        // above.
        skinColorsZombie.Add("ZombieSkin1");
        skinColorsZombie.Add("ZombieSkin2");
        // Hair types are added in this fixed order, with Bald as an ordinary entry.
        hairTypes.Add("Afro");
        hairTypes.Add("Bald");
        hairTypes.Add("Balding");
        hairTypes.Add("BangsLong");
        hairTypes.Add("BangsMedium");
        hairTypes.Add("Curtains");
        hairTypes.Add("Cutoff");
        hairTypes.Add("FlatLong");
        hairTypes.Add("Leia");
        hairTypes.Add("HoboBeard");
        hairTypes.Add("MessyLong");
        hairTypes.Add("Military");
        hairTypes.Add("Mohawk");
        hairTypes.Add("Normal");
        hairTypes.Add("NormalHigh");
        hairTypes.Add("Pompadour");
        hairTypes.Add("Ponytail");
        hairTypes.Add("PuffyLong");
        hairTypes.Add("PuffyShort");
        hairTypes.Add("Sidewinder");
        hairTypes.Add("Spiky");
        hairTypes.Add("SpikyShort");
        hairTypes.Add("Suave");
        hairTypes.Add("Wave");
        // "None" is added as the first facial-hair option, ahead of the four styles.
        facialHairTypes.Add("None");
        facialHairTypes.Add("Mustache");
        facialHairTypes.Add("MustacheCircus");
        facialHairTypes.Add("MustacheRedneck");
        facialHairTypes.Add("Beard");
        // Ten hair colours are added, starting with Brown.
        hairColors.Add("Brown");
        hairColors.Add("Black");
        hairColors.Add("Blonde");
        hairColors.Add("Orange");
        hairColors.Add("Grey");
        hairColors.Add("Red");
        hairColors.Add("Green");
        hairColors.Add("Purple");
        hairColors.Add("Pink");
        hairColors.Add("Blue");
        // The coroutine is started last, once every reference and option list above is in place.
        // It runs on this MonoBehaviour, so it stops if this GameObject is deactivated or the
        // component is destroyed.
        StartCoroutine(SetInstructionTextWhenPossible());
    }
}
