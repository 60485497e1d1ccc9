/*
 * Moves the focused quest-panel element, held in curSelected, in response to compass directions,
 * and keeps the inventory tooltip in step with it. QuestButtonSelect is a hand-written navigation
 * graph. It reads the focused element's name and its parent slot's name, picks a neighbour for N,
 * S, E or W, and checks activeSelf so that hidden second items and rewards are skipped.
 * KeyboardNav polls the d-pad for N and S, asks findSelectable for the target, and plays a move
 * sound when focus changes. Its two alreadyPressing flags stop a stick direction that was already
 * held when the object buttons opened from moving focus until it is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Expects curSelected to be a direct child of one of QuestSlot1 to QuestSlot4. The parent's
    /// name picks the outer case and curSelected.name picks the inner one. myDir is one of "N",
    /// "S", "E" or "W". Any other value, or an element name not listed under its slot, leaves
    /// curSelected unchanged, but the tooltip at the end is still refreshed for it.
    /// </summary>
    public void QuestButtonSelect(string myDir)
    {
        // curSelected must be set and have a parent before this is called, since its transform's
        // parent is read straight away.
        string column = curSelected.transform.parent.name;

        // The four slots are looked up by name on every call. GameObject.Find returns only active
        // objects, and .transform on its null result throws. So all four slots must exist and be
        // active whenever this runs, even when the move stays inside one slot.
        Transform questslot1 = GameObject.Find("QuestSlot1").transform;
        Transform questslot2 = GameObject.Find("QuestSlot2").transform;
        Transform questslot3 = GameObject.Find("QuestSlot3").transform;
        Transform questslot4 = GameObject.Find("QuestSlot4").transform;

        // The graph as coded: slots 1 to 3 form a vertical chain. S from a slot's reward row
        // enters the next slot's instruction row, and N leads back. Inside a slot the instruction
        // items sit north of the rewards, with Item2 east of Item1. E from the left-hand slots
        // ends at slot 4's first instruction item when that is active. W from slot 4's first
        // column returns to slot 1's first instruction item.
        switch (column)
        {
            // Slot 1 is the top of the chain, so N from its instruction row does nothing.
            case "QuestSlot1":
                switch (curSelected.name)
                {
                    case "QuestInstructionItem1":
                        switch (myDir)
                        {
                            // N and W are edges for this element, so these cases only break and
                            // keep the current focus.
                            case "N":
                                break;
                            case "S":
                                curSelected = questslot1.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            // E prefers the neighbouring Item2 in the same slot and falls back to
                            // slot 4 only when that is hidden. If both are hidden, focus stays
                            // put.
                            case "E":
                                if (questslot1.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot1.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    case "QuestInstructionItem2":
                        switch (myDir)
                        {
                            case "N":
                                break;
                            // S keeps to the second column when QuestReward2 is visible and
                            // otherwise drops to QuestReward1. Reward1 is not checked, so it is
                            // taken to be always present.
                            case "S":
                                if (questslot1.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot1.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot1.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if(questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    case "QuestReward1":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            // S crosses into the next slot, from slot 1's first reward to slot 2's
                            // first instruction item.
                            case "S":
                                curSelected = questslot2.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot1.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot1.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    case "QuestReward2":
                        switch (myDir)
                        {
                            case "N":
                                if (questslot1.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot1.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                break;
                            case "S":
                                // Example: with slot 2's Item2 hidden, S from slot 1's Reward2
                                // lands on slot 2's QuestInstructionItem1.
                                if (questslot2.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot2.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot1.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    // FakeSlot acts as an entry point: any of the four directions puts focus on
                    // slot 1's first instruction item. It is only matched when its parent is named
                    // QuestSlot1.
                    case "FakeSlot":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "E":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "W":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                }
                break;
            // Slot 2 repeats slot 1's pattern. Its instruction row leads N back up into slot 1's
            // rewards, and its reward row leads S down into slot 3.
            case "QuestSlot2":
                switch (curSelected.name)
                {
                    case "QuestInstructionItem1":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot1.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "S":
                                curSelected = questslot2.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot2.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    case "QuestInstructionItem2":
                        switch (myDir)
                        {
                            case "N":
                                // N from Item2 aims for the reward directly above in slot 1, and
                                // falls back to Reward1 when Reward2 is hidden.
                                if (questslot1.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot1.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot1.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "S":
                                if (questslot2.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot2.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot2.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    case "QuestReward1":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot2.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                curSelected = questslot3.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot2.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    // From Reward2, E skips straight to slot 4 because there is no third column
                    // inside the slot.
                    case "QuestReward2":
                        switch (myDir)
                        {
                            case "N":
                                if (questslot2.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot2.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                if (questslot3.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot3.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot3.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot2.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    // This slot alone has an explicit default, but the effect matches the other
                    // slots: unknown names keep the current focus.
                    default:
                        break;
                }
                break;
            // Slot 3 is the bottom of the chain, so S from its reward row does nothing.
            case "QuestSlot3":
                switch (curSelected.name)
                {
                    case "QuestInstructionItem1":
                        switch (myDir)
                        {
                            case "N":
                                // N from the instruction row climbs into slot 2's rewards.
                                curSelected = questslot2.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "S":
                                curSelected = questslot3.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot3.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot3.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    case "QuestInstructionItem2":
                        switch (myDir)
                        {
                            case "N":
                                if (questslot2.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot2.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot2.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "S":
                                if (questslot3.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot3.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot3.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot3.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    // Slot 3's Reward1 has no S or W neighbour. Only N and E can move focus from
                    // here.
                    case "QuestReward1":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot3.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                break;
                            case "E":
                                if (questslot3.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot3.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                break;
                        }
                        break;
                    case "QuestReward2":
                        switch (myDir)
                        {
                            case "N":
                                if (questslot3.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot3.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot3.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                break;
                            case "E":
                                if (questslot4.Find("QuestInstructionItem1").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot3.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                }
                break;
            // Slot 4 is the east column. Its instruction row has no N neighbour, and its E moves
            // end at Item2 or Reward2. W from its first column always goes to slot 1's first
            // instruction item.
            case "QuestSlot4":
                switch (curSelected.name)
                {
                    case "QuestInstructionItem1":
                        switch (myDir)
                        {
                            case "N":
                                break;
                            case "S":
                                curSelected = questslot4.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                // Unlike the left-hand slots, E here has no fallback: if Item2 is
                                // hidden, focus stays.
                                if (questslot4.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                // Example: from slot 3's QuestInstructionItem1 with slot 3's Item2
                                // hidden, E reaches slot 4's Item1. W then lands on slot 1's
                                // Item1, not back in slot 3, because nothing records where focus
                                // came from.
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    case "QuestInstructionItem2":
                        switch (myDir)
                        {
                            case "N":
                                break;
                            case "S":
                                if (questslot4.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot4.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                            case "E":
                                break;
                            case "W":
                                curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    // From the reward row, W also jumps to slot 1's first instruction item rather
                    // than to a reward.
                    case "QuestReward1":
                        switch (myDir)
                        {
                            case "N":
                                curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            case "S":
                                break;
                            case "E":
                                // East here checks activeSelf, like the other moves onto a
                                // Reward2, so it never selects a hidden QuestReward2.
                                if (questslot4.Find("QuestReward2").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestReward2").GetComponent<Selectable>();
                                }
                                break;
                            case "W":
                                curSelected = questslot1.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                    case "QuestReward2":
                        switch (myDir)
                        {
                            case "N":
                                if (questslot4.Find("QuestInstructionItem2").gameObject.activeSelf)
                                {
                                    curSelected = questslot4.Find("QuestInstructionItem2").GetComponent<Selectable>();
                                }
                                else curSelected = questslot4.Find("QuestInstructionItem1").GetComponent<Selectable>();
                                break;
                            // S and E are edges of the panel for this element, so focus does not
                            // move.
                            case "S":
                                break;
                            case "E":
                                break;
                            case "W":
                                curSelected = questslot4.Find("QuestReward1").GetComponent<Selectable>();
                                break;
                        }
                        break;
                }
                break;
        }

		// The tooltip is refreshed for whatever curSelected now is, including when no move
		// happened. The element is expected to carry an InvSlot whose invInterface draws the
		// tooltip.
		var _invSlot = curSelected.GetComponent<InvSlot>();
		// Any exception while showing the tooltip is swallowed and the tooltip is hidden instead,
		// so an element that cannot show one ends up with none.
		try{
			_invSlot.invInterface.ShowTooltip(Vector3.zero, _invSlot);
		}
		catch{
			_invSlot.invInterface.HideTooltip();
		}
    }

    /// <summary>
    /// Meant to run once per frame. dPadDir detects the press, findSelectable chooses the target,
    /// and the flag updates at the end prepare the next frame. Only N and S are handled here.
    /// </summary>
    public void KeyboardNav()
    {
        // With no selection, the movement and the alreadyPressing2 latch are skipped, and only the
        // flag logic at the end runs.
        if (curSelected != null)
        {

            // Movement needs the object buttons open and neither flag set. That way a stick
            // direction still held from before they opened cannot move focus.
            if (dPadDir("N") && agent.worldSpaceGUI.openedObjectButtons && !alreadyPressing && !alreadyPressing2)
            {
                Selectable sel = findSelectable("N");
                // The sound plays only when findSelectable returns a different element.
                // curSelected is assigned either way.
                if (curSelected != sel)
                {
                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                }
                curSelected = sel;
            }
            if (dPadDir("S") && agent.worldSpaceGUI.openedObjectButtons && !alreadyPressing && !alreadyPressing2)
            {
                Selectable sel = findSelectable("S");
                if (curSelected != sel)
                {
                    gc.audioHandler.PlayMust(gc.playerAgent, "MenuMove");
                }
                curSelected = sel;
            }

            // alreadyPressing being true here means the stick pointed N or S on the previous
            // frame. If it still does, alreadyPressing2 latches so the clear at the end does not
            // fire. Once the stick leaves N and S, both flags drop and movement is allowed again.
            if (alreadyPressing)
            {
                string newDir = gc.playerControl.GetAnalogNEWS(agent.isPlayer);

                if (newDir == "N" || newDir == "S")
                {
                    alreadyPressing2 = true;
                }
                else
                {
                    alreadyPressing = false;
                    alreadyPressing2 = false;
                }
            }
        }


        // While the object buttons are closed, alreadyPressing simply mirrors whether the stick
        // points N or S. This records a hold for the moment they open. Example: the stick is held
        // N while closed. On the first open frame the movement checks see alreadyPressing and
        // skip, then the latch above sets alreadyPressing2, and both stay set until the stick is
        // released.
        if (!agent.worldSpaceGUI.openedObjectButtons)
        {
            string newDir = gc.playerControl.GetAnalogNEWS(agent.isPlayer);

            if (newDir == "N" || newDir == "S")
            {
                alreadyPressing = true;
            }
            else
            {
                alreadyPressing = false;
            }
        }
        else if (!alreadyPressing2)
        {
            // The buttons are open without a latched hold, so the flag is cleared and cannot block
            // movement on the next frame. When curSelected is null the latch does not run in that
            // frame, so any hold is cleared at once.
            alreadyPressing = false;
        }

    }
}
