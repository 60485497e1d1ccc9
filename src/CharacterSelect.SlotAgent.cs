/*
 * Builds the character-select preview figures: each small slot gets its sprites, tints and layer
 * order from one shared dummy Agent, and slot 48 (offset by player) becomes a large preview with
 * stats, description and quest text. SetupSlotAgent chooses one of four paths from n and the
 * session data. It can repaint a small slot from stored per-player arrays, roll a fresh look for a
 * small slot and store four variants, copy a chosen small slot into the large preview, or blank
 * that preview. The dummy agent, the setSlotAgent and armorBehindHair flags and the per-player
 * appearance arrays carry state between calls. The restore and large-preview paths read the arrays
 * that the rolling path fills. Every path that uses the dummy first clears its inventory and
 * custom data, because the same dummy is reused for each slot.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterSelect : MonoBehaviour
{
    /// <summary>
    /// n below 40 is a preset slot, 40 to 47 a custom slot, and 48 the large preview.
    /// mySlotAgentType is the character name or tag to show, and is empty when the preview should
    /// be blanked. curPlayer.isPlayer - 1 picks the row of the per-player arrays and, for n 48,
    /// which large preview to use.
    /// </summary>
    public void SetupSlotAgent(int n, string mySlotAgentType, Agent curPlayer)
    {
        // These two locals are shared by all paths. spriteSize is reassigned before each use:
        // first for the body rect, then for the hair rect.
        Vector2 spriteSize;
        bool cantShowUnder;
        // This path restores a slot that has not been set yet, but only when CShairType[0, 0] in
        // the session data holds a non-empty string. It takes hair, facial hair and colors from
        // the hairType, skinColor32, hairColor32, facialHairType and facialHairColor32 arrays
        // rather than rolling new ones. Slot 48 is excluded because the large preview has its own
        // path below.
        if (this.gc.sessionDataBig.CShairType[0, 0] != null && this.gc.sessionDataBig.CShairType[0, 0] != string.Empty
            && !this.setSlotAgent[n] && n != 48)
        {
            // The flag is raised before any drawing. A later call for the same n therefore skips
            // this path and, for n below 40, stops at the guard after it.
            this.setSlotAgent[n] = true;
            // dummyAgent is one agent reused for every slot. Its inventory, special ability, head
            // armor and custom data are wiped here so nothing from the previously built slot leaks
            // into this one's stats, head piece or colors.
            this.dummyAgent.agentHitboxScript.canHaveFacialHair = false;
            this.dummyAgent.inventory.DestroyAllItems();
            this.dummyAgent.inventory.startingHeadPiece = string.Empty;
            this.dummyAgent.inventory.equippedSpecialAbility = null;
            this.dummyAgent.inventory.defaultArmorHead = null;
            this.dummyAgent.inventory.equippedArmor = null;
            this.dummyAgent.inventory.equippedArmorHead = null;
            this.dummyAgent.customCharacterData = null;
            // Custom slots map onto customCharacterSlotsDetails by subtracting 40. For example, n
            // 43 reads entry 3 and n 40 reads entry 0.
            if (n >= 40 && n < 48)
            {
                this.dummyAgent.NetworkagentName = "Custom";
                this.dummyAgent.customCharacterData = this.gc.sessionDataBig.customCharacterSlotsDetails[n - 40];
                // Each named color from the custom data is passed to GetColorFromString together
                // with the body part it belongs to. For custom slots the tints below are read back
                // from the hitbox's bodyColor, skinColor, hairColor, legsColor and eyesColor
                // fields.
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.bodyColorName, "Body");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.hairColorName, "Hair");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.skinColorName, "Skin");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.legsColorName, "Legs");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.eyesColorName, "Eyes");
                this.dummyAgent.agentHitboxScript.facialHairColor = this.dummyAgent.agentHitboxScript.facialHairColor;
                this.dummyAgent.agentHitboxScript.hairType = this.dummyAgent.customCharacterData.hairType;
                this.dummyAgent.agentHitboxScript.facialHairType = this.dummyAgent.customCharacterData.facialHair;
                // A head piece is only requested when the custom data names one; both null and the
                // empty string are skipped.
                if (this.dummyAgent.customCharacterData.startingHeadPiece != string.Empty && this.dummyAgent.customCharacterData.startingHeadPiece != null)
                {
                    this.dummyAgent.agentInvDatabase.AddStartingHeadPiece(this.dummyAgent.customCharacterData.startingHeadPiece);
                }
            }
            else
            {
                // Preset slots use the requested type as the agent name. That name then becomes
                // the key for the body sprite and, in the large preview, for the description and
                // quest text.
                this.dummyAgent.NetworkagentName = mySlotAgentType;
            }
            // Stats are set up after the name and custom data are in place and before any sprite
            // lookup. The lookups below build their dictionary keys from agentName.
            this.dummyAgent.SetupAgentStats(string.Empty);
            this.slotAgent[n].gameObject.SetActive(true);
            // The slot's parent InvSlot is tagged with the type. The large-preview path later
            // finds a custom character by scanning slots 40 to 47 for this tag.
            this.slotAgent[n].transform.parent.GetComponent<InvSlot>().characterSelectType = mySlotAgentType;
            if (this.dummyAgent.agentName == "Custom")
            {
                // A custom body type containing G_ is looked up in bodyGDic; any other is looked
                // up in bodyDic. In both cases the key is the body type with S appended.
                if (this.dummyAgent.customCharacterData.bodyType.Contains("G_"))
                {
                    this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"];
                    // The rect is sized from the sprite's bounds times 100. For example, a sprite
                    // 0.32 by 0.48 units gives a sizeDelta of 32 by 48.
                    spriteSize = new Vector2(this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                else
                {
                    this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"];
                    spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                this.slotAgent[n].transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            else
            {
                // Preset bodies are keyed by the agent name plus S, so a missing dictionary entry
                // for a type throws here.
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyDic[this.dummyAgent.agentName + "S"];
                spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.y * 100f);
                this.slotAgent[n].transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            // Custom bodies take the custom body color, Wrestler and ShapeShifter bodies take the
            // stored skin tint, and every other body is left untinted white.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.bodyColor;
            }
            else if (mySlotAgentType == "Wrestler" || mySlotAgentType == "ShapeShifter")
            {
                // skinColor32 rows follow player number minus one, so player 2 reads row 1 for
                // this slot.
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
            }
            else
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = Color.white;
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                // The head sprite carries the skin color: the custom skin color for custom slots,
                // otherwise the stored tint for this player and slot.
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
            }
            // curHairType decides the hair sprite key, the hair rect size and the head-piece hair
            // check further down.
            string curHairType = string.Empty;
            if (this.dummyAgent.agentName == "Custom")
            {
                curHairType = this.dummyAgent.agentHitboxScript.hairType;
            }
            else
            {
                curHairType = this.hairType[curPlayer.isPlayer - 1, n];
            }
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[curHairType + "S"];
            bool whiteHair = false;
            bool hideHead = false;
            // A hair type listed in NotHairStyles is drawn white. Apart from Hoodie and
            // AssassinMask, a listed type also hides the head and eyes. The match here is tested
            // against the stored hairType entry for this player and slot. The loop stops at the
            // first match.
            foreach (RandomElement randomElement in this.gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
            {
                if (randomElement.rName == this.hairType[curPlayer.isPlayer - 1, n])
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = AgentHitbox.white;
                    // Only preset slots keep the white. For custom slots whiteHair stays false, so
                    // the next block paints the custom hair color over it.
                    if (this.dummyAgent.agentName != "Custom")
                    {
                        whiteHair = true;
                    }
                    if (randomElement.rName != "Hoodie" && randomElement.rName != "AssassinMask")
                    {
                        hideHead = true;
                    }
                    break;
                }
            }
            // When no white override applies, custom slots use the hitbox hair color and preset
            // slots use the stored hair tint for this player and slot.
            if (!whiteHair)
            {
                if (this.dummyAgent.agentName == "Custom")
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.hairColor;
                }
                else
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = this.hairColor32[curPlayer.isPlayer - 1, n];
                }
            }
            // Head and eyes are toggled both ways rather than only hidden. The same slot object
            // may be rebuilt with a different style, and an earlier hide must not persist.
            if (hideHead)
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
            }
            // The hair rect is resized to the chosen hair sprite the same way as the body, so
            // bounds of 0.4 by 0.3 units give 40 by 30.
            spriteSize = new Vector2(this.gr.hairDic[curHairType + "S"].bounds.size.x * 100f, this.gr.hairDic[curHairType + "S"].bounds.size.y * 100f);
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = spriteSize;
            // Facial hair is hidden only when its type is exactly None. Custom slots read it from
            // the hitbox and preset slots from the stored facialHairType entry.
            if (this.dummyAgent.agentName == "Custom")
            {
                if (this.dummyAgent.agentHitboxScript.facialHairType == "None")
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
                }
                else
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
                }
            }
            else if (this.facialHairType[curPlayer.isPlayer - 1, n] == "None")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                // The facial hair sprite is set even when its object was just hidden, so the None
                // key must still exist in facialHairDic. Custom facial hair shares the custom hair
                // color.
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = this.gr.facialHairDic[this.dummyAgent.agentHitboxScript.facialHairType + "S"];
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.hairColor;
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = this.gr.facialHairDic[this.facialHairType[curPlayer.isPlayer - 1, n] + "S"];
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = this.facialHairColor32[curPlayer.isPlayer - 1, n];
            }
            // Both arms always carry the skin tint, never the body color.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.slotAgent[n].transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
                this.slotAgent[n].transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
            }
            else
            {
                this.slotAgent[n].transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
                this.slotAgent[n].transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
            }
            // ShapeShifter legs use the skin tint. All other legs use the hitbox legs color, which
            // for preset slots is whatever the dummy currently holds.
            if (mySlotAgentType == "ShapeShifter")
            {
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, n];
            }
            else
            {
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.legsColor;
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.legsColor;
            }
            // Eye tint is forced by the requested type: red for ShapeShifter and yellow for
            // Zombie. Otherwise it comes from the hitbox eyes color.
            if (mySlotAgentType == "ShapeShifter")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.red;
            }
            else if (mySlotAgentType == "Zombie")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.eyesColor;
            }
            // The eye type defaults to Eyes. Custom data may name another type, and empty or null
            // falls back to Eyes. Cannibal and Zombie agents get their own eye types.
            string eyesType = "Eyes";
            if (this.dummyAgent.agentName == "Custom")
            {
                eyesType = this.dummyAgent.customCharacterData.eyesType;
                if (eyesType == string.Empty || eyesType == null)
                {
                    eyesType = "Eyes";
                }
            }
            else if (this.dummyAgent.agentName == "Cannibal")
            {
                eyesType = "EyesCannibal";
            }
            else if (this.dummyAgent.agentName == "Zombie")
            {
                eyesType = "EyesZombie";
            }
            // Cannibal is the only case that also swaps the head sprite. Zombie changes just the
            // eyes, and every other eye type is looked up as its name plus S.
            if (eyesType == "EyesCannibal")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["HeadCannibal"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesCannibalS"];
            }
            else if (eyesType == "EyesZombie")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesZombieS"];
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic[eyesType + "S"];
            }
            // cantShowUnder marks hair types listed in CantShowUnderHeadPiece. Only those get the
            // alternate hair sprite when a head piece that hides hair is worn.
            cantShowUnder = false;
            foreach (RandomElement randomElement2 in this.dummyAgent.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList)
            {
                if (randomElement2.rName == curHairType)
                {
                    cantShowUnder = true;
                    break;
                }
            }
            // The head piece starts hidden. It is shown only when no head armor is equipped and a
            // default head armor exists.
            this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(false);
            if (this.dummyAgent.inventory.equippedArmorHead == null && this.dummyAgent.inventory.defaultArmorHead != null)
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = this.gr.headPiecesDic[this.dummyAgent.inventory.defaultArmorHead.invItemName + "S"];
            }
            // Each child of Head is moved to Body and back. SetParent appends the moved transform
            // as the last sibling, and later UI siblings draw on top. Returning them in the order
            // Head, Eyes, HeadPiece, Hair, FacialHair draws the hair over the head piece.
            // armorBehindHair[n] is the flag saved when the slot was rolled. Hidden heads always
            // use the other order.
            if (this.armorBehindHair[n] && !hideHead)
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
            }
            else
            {
                // In this order the head piece is returned last, so it is drawn above hair and
                // facial hair. This is the normal layering.
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                this.slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
            }
            // With a default head armor, cantShowHairAtAll replaces the hair sprite with gui[0].
            // Otherwise, if the hair type is listed and the armor sets cantShowHair, the hair
            // sprite becomes its S_U variant. Hair color and size stay as set above.
            if (this.dummyAgent.inventory.defaultArmorHead != null)
            {
                if (this.dummyAgent.inventory.defaultArmorHead.cantShowHairAtAll)
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.gui[0];
                }
                else if (cantShowUnder && this.dummyAgent.inventory.defaultArmorHead.cantShowHair)
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[curHairType + "S_U"];
                }
            }
            // The restore path ends here and never reaches the rolling code below.
            return;
        }
        // A slot already set is not rebuilt unless it is a custom slot, 40 to 47, or the large
        // preview. Custom slots fall through and are rebuilt on every call, so edits to custom
        // characters show up. Preset slots keep the look they were given first.
        if (this.setSlotAgent[n] && (n < 40 || n >= 48) && n != 48)
        {
            return;
        }
        // The rolling path draws the slot from newly chosen features. It then records four
        // appearance variants, rows 0 to 3, for the other paths to read with player number minus
        // one.
        if (n != 48)
        {
            // Same reset as in the restore path. The dummy must be empty before the custom data
            // and head piece for this slot are applied.
            this.setSlotAgent[n] = true;
            this.dummyAgent.agentHitboxScript.canHaveFacialHair = false;
            this.dummyAgent.inventory.DestroyAllItems();
            this.dummyAgent.inventory.startingHeadPiece = string.Empty;
            this.dummyAgent.inventory.equippedSpecialAbility = null;
            this.dummyAgent.inventory.defaultArmorHead = null;
            this.dummyAgent.inventory.equippedArmor = null;
            this.dummyAgent.inventory.equippedArmorHead = null;
            this.dummyAgent.customCharacterData = null;
            // Custom slots again map onto details entry n minus 40. A slot of 47 reads entry 7.
            if (n >= 40 && n < 48)
            {
                this.dummyAgent.NetworkagentName = "Custom";
                this.dummyAgent.customCharacterData = this.gc.sessionDataBig.customCharacterSlotsDetails[n - 40];
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.bodyColorName, "Body");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.hairColorName, "Hair");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.skinColorName, "Skin");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.legsColorName, "Legs");
                this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.eyesColorName, "Eyes");
                this.dummyAgent.agentHitboxScript.facialHairColor = this.dummyAgent.agentHitboxScript.facialHairColor;
                this.dummyAgent.agentHitboxScript.hairType = this.dummyAgent.customCharacterData.hairType;
                this.dummyAgent.agentHitboxScript.facialHairType = this.dummyAgent.customCharacterData.facialHair;
                if (this.dummyAgent.customCharacterData.startingHeadPiece != string.Empty && this.dummyAgent.customCharacterData.startingHeadPiece != null)
                {
                    this.dummyAgent.agentInvDatabase.AddStartingHeadPiece(this.dummyAgent.customCharacterData.startingHeadPiece);
                }
            }
            else
            {
                this.dummyAgent.NetworkagentName = mySlotAgentType;
            }
            // SetupAgentStats runs before any choose calls, so features are picked for the agent
            // as it is set up for this slot.
            this.dummyAgent.SetupAgentStats(string.Empty);
            this.slotAgent[n].gameObject.SetActive(true);
            this.slotAgent[n].transform.parent.GetComponent<InvSlot>().characterSelectType = mySlotAgentType;
            if (this.dummyAgent.agentName == "Custom")
            {
                // Body sprite and rect follow the same G_ and dictionary rule as in the restore
                // path, so both paths size a slot identically.
                if (this.dummyAgent.customCharacterData.bodyType.Contains("G_"))
                {
                    this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"];
                    spriteSize = new Vector2(this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                else
                {
                    this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"];
                    spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                this.slotAgent[n].transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            else
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().sprite = this.gr.bodyDic[this.dummyAgent.agentName + "S"];
                spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.y * 100f);
                this.slotAgent[n].transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            // For preset agents chooseSkinColor picks a skin for the agent name. The result is
            // then read back from the hitbox's skinColor field. Custom agents keep the skin set
            // from their data.
            Color32 chosenSkinColor = Color.white;
            if (this.dummyAgent.agentName != "Custom")
            {
                this.dummyAgent.agentHitboxScript.chooseSkinColor(this.dummyAgent.agentName);
            }
            chosenSkinColor = this.dummyAgent.agentHitboxScript.skinColor;
            // The body is tinted with the custom body color, with the chosen skin for Wrestler or
            // ShapeShifter, and left white for everything else.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.bodyColor;
            }
            else if (mySlotAgentType == "Wrestler" || mySlotAgentType == "ShapeShifter")
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = chosenSkinColor;
            }
            else
            {
                this.slotAgent[n].transform.Find("Body").GetComponent<Image>().color = Color.white;
            }
            // Unlike the restore path, the head tint here comes straight from the skin just
            // chosen, with no per-player array read.
            this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = chosenSkinColor;
            string curHairType = string.Empty;
            if (this.dummyAgent.agentName == "Custom")
            {
                curHairType = this.dummyAgent.agentHitboxScript.hairType;
            }
            else
            {
                // Preset hair comes from chooseHairType for the agent name; custom hair is the
                // type copied from the custom data earlier.
                curHairType = this.dummyAgent.agentHitboxScript.chooseHairType(this.dummyAgent.agentName);
            }
            bool whiteHair = false;
            bool hideHead = false;
            Color32 chosenHairColor = Color.white;
            if (this.dummyAgent.agentName == "Custom")
            {
                chosenHairColor = this.dummyAgent.agentHitboxScript.hairColor;
            }
            else
            {
                // chooseHairColor is called with true and its returned color is kept. The facial
                // hair color starts out equal to it, so beard and hair match unless a white
                // override applies.
                chosenHairColor = this.dummyAgent.agentHitboxScript.chooseHairColor(this.dummyAgent.agentName, true);
            }
            Color32 chosenFacialHairColor = chosenHairColor;
            if (this.dummyAgent.agentName == "Custom")
            {
                chosenFacialHairColor = this.dummyAgent.agentHitboxScript.hairColor;
            }
            // Here the NotHairStyles test uses the hair just chosen. A match turns the hair color
            // white and, except for Hoodie and AssassinMask, hides head and eyes. For example, a
            // preset agent with a listed hat keeps white hair and still shows its face if the
            // match was Hoodie.
            foreach (RandomElement randomElement3 in this.gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
            {
                if (randomElement3.rName == curHairType)
                {
                    chosenHairColor = AgentHitbox.white;
                    if (this.dummyAgent.agentName != "Custom")
                    {
                        whiteHair = true;
                    }
                    if (randomElement3.rName != "Hoodie" && randomElement3.rName != "AssassinMask")
                    {
                        hideHead = true;
                    }
                    break;
                }
            }
            // Without the white override the hair color is reset to the facial hair color. A
            // custom slot that matched NotHairStyles is therefore drawn in its own hair color
            // again.
            if (!whiteHair)
            {
                chosenHairColor = chosenFacialHairColor;
            }
            if (hideHead)
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
            }
            // The hair sprite, color and rect size are applied together from curHairType. The size
            // uses bounds times 100, as for the body.
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[curHairType + "S"];
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = chosenHairColor;
            spriteSize = new Vector2(this.gr.hairDic[curHairType + "S"].bounds.size.x * 100f, this.gr.hairDic[curHairType + "S"].bounds.size.y * 100f);
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = spriteSize;
            string curFacialHairType = string.Empty;
            if (this.dummyAgent.agentName == "Custom")
            {
                curFacialHairType = this.dummyAgent.agentHitboxScript.facialHairType;
            }
            else
            {
                curFacialHairType = this.dummyAgent.agentHitboxScript.chooseFacialHairType(this.dummyAgent.agentName);
            }
            // Both an empty type and None hide facial hair. The sprite is only looked up when
            // facial hair is shown, so no dictionary key is needed for the hidden case.
            if (curFacialHairType == string.Empty || curFacialHairType == "None")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
                this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = this.gr.facialHairDic[curFacialHairType + "S"];
            }
            // The facial hair tint is read from the hitbox hairColor field, not from
            // chosenFacialHairColor.
            this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.hairColor;
            this.slotAgent[n].transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = chosenSkinColor;
            this.slotAgent[n].transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = chosenSkinColor;
            // Arms and, for ShapeShifter, legs share the chosen skin. Other legs use the hitbox
            // legs color.
            if (mySlotAgentType == "ShapeShifter")
            {
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = chosenSkinColor;
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = chosenSkinColor;
            }
            else
            {
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.legsColor;
                this.slotAgent[n].transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.legsColor;
            }
            if (mySlotAgentType == "ShapeShifter")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.red;
            }
            else if (mySlotAgentType == "Zombie")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.eyesColor;
            }
            // Eye type and head sprite are chosen by the same rules as in the restore path, so a
            // Cannibal slot gets HeadCannibal with EyesCannibalS in either path.
            string eyesType = "Eyes";
            if (this.dummyAgent.agentName == "Custom")
            {
                eyesType = this.dummyAgent.customCharacterData.eyesType;
                if (eyesType == string.Empty || eyesType == null)
                {
                    eyesType = "Eyes";
                }
            }
            else if (this.dummyAgent.agentName == "Cannibal")
            {
                eyesType = "EyesCannibal";
            }
            else if (this.dummyAgent.agentName == "Zombie")
            {
                eyesType = "EyesZombie";
            }
            if (eyesType == "EyesCannibal")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["HeadCannibal"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesCannibalS"];
            }
            else if (eyesType == "EyesZombie")
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesZombieS"];
            }
            else
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic[eyesType + "S"];
            }
            // In this path the CantShowUnderHeadPiece check reads the hitbox's hairType field
            // instead of curHairType.
            cantShowUnder = false;
            foreach (RandomElement randomElement4 in this.dummyAgent.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList)
            {
                if (randomElement4.rName == this.dummyAgent.agentHitboxScript.hairType)
                {
                    cantShowUnder = true;
                    break;
                }
            }
            // Hair is switched back on each time the slot is rolled, before any head-piece
            // handling.
            this.slotAgent[n].transform.Find("Head").transform.Find("Hair").gameObject.SetActive(true);
            this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(false);
            // The head piece appears only with a default head armor and nothing equipped on the
            // head. Its sprite key is the item name plus S.
            if (this.dummyAgent.inventory.equippedArmorHead == null && this.dummyAgent.inventory.defaultArmorHead != null)
            {
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
                this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = this.gr.headPiecesDic[this.dummyAgent.inventory.defaultArmorHead.invItemName + "S"];
                // Here the layer order follows the armor's own behindHair flag. When that order is
                // chosen, armorBehindHair[n] is raised, and the restore and large-preview paths
                // read that flag later instead of the armor. The flag is only ever set to true in
                // this method.
                if (this.dummyAgent.inventory.defaultArmorHead.behindHair && !hideHead)
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.armorBehindHair[n] = true;
                }
                else
                {
                    // The normal order returns HeadPiece last so it covers the hair. The flag is
                    // left as it is.
                    this.slotAgent[n].transform.Find("Head").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Head").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Eyes").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("Hair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("FacialHair").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                    this.slotAgent[n].transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Body").transform);
                    this.slotAgent[n].transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(this.slotAgent[n].transform.Find("Head").transform);
                }
                // The hair replacement rules match the restore path. cantShowHair[n] is raised for
                // any slot that shows a default head armor, whichever rule applied.
                if (this.dummyAgent.inventory.defaultArmorHead.cantShowHairAtAll)
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.gui[0];
                }
                else if (cantShowUnder && this.dummyAgent.inventory.defaultArmorHead.cantShowHair)
                {
                    this.slotAgent[n].transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[curHairType + "S_U"];
                }
                this.cantShowHair[n] = true;
            }
            // Row 0 of the per-player arrays stores the look drawn above. Names go into hairType,
            // facialHairType and the color-name arrays; Color32 tints go into the 32 arrays.
            this.hairType[0, n] = this.dummyAgent.agentHitboxScript.hairType;
            this.facialHairType[0, n] = this.dummyAgent.agentHitboxScript.facialHairType;
            this.skinColor[0, n] = this.dummyAgent.agentHitboxScript.skinColorName;
            this.hairColor[0, n] = this.dummyAgent.agentHitboxScript.hairColorName;
            this.facialHairColor[0, n] = this.dummyAgent.agentHitboxScript.facialHairColorName;
            this.skinColor32[0, n] = this.dummyAgent.agentHitboxScript.skinColor;
            this.hairColor32[0, n] = chosenHairColor;
            this.facialHairColor32[0, n] = chosenFacialHairColor;
            // SetupFeatures runs on the dummy before each further row. The hitbox's hair, facial
            // hair and skin fields are then read again, so each row can differ.
            this.dummyAgent.agentHitboxScript.SetupFeatures();
            // Unless white hair was forced, a preset agent draws a new hair color with
            // chooseHairColor(name, true), and the facial hair color follows it. White-haired
            // presets keep white in every row.
            if (!whiteHair)
            {
                if (this.dummyAgent.agentName == "Custom")
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.hairColor;
                }
                else
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.chooseHairColor(this.dummyAgent.agentName, true);
                }
                chosenFacialHairColor = chosenHairColor;
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                chosenHairColor = this.dummyAgent.agentHitboxScript.hairColor;
            }
            else
            {
                // For preset agents this second chooseHairColor call, with false, is made for its
                // effect on the hitbox. Its return value is not kept, so row 1's hairColor32 takes
                // the color picked just above.
                this.dummyAgent.agentHitboxScript.chooseHairColor(this.dummyAgent.agentName, false);
            }
            // Row 1 is read by player 2. Its name fields come from the hitbox after the latest
            // SetupFeatures call, and its tints from the locals.
            this.hairType[1, n] = this.dummyAgent.agentHitboxScript.hairType;
            this.facialHairType[1, n] = this.dummyAgent.agentHitboxScript.facialHairType;
            this.skinColor[1, n] = this.dummyAgent.agentHitboxScript.skinColorName;
            this.hairColor[1, n] = this.dummyAgent.agentHitboxScript.hairColorName;
            this.facialHairColor[1, n] = this.dummyAgent.agentHitboxScript.facialHairColorName;
            this.skinColor32[1, n] = this.dummyAgent.agentHitboxScript.skinColor;
            this.hairColor32[1, n] = chosenHairColor;
            this.facialHairColor32[1, n] = chosenFacialHairColor;
            this.dummyAgent.agentHitboxScript.SetupFeatures();
            if (!whiteHair)
            {
                if (this.dummyAgent.agentName == "Custom")
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.hairColor;
                }
                else
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.chooseHairColor(this.dummyAgent.agentName, true);
                }
                chosenFacialHairColor = chosenHairColor;
            }
            // Row 2, read by player 3, repeats the record step after another SetupFeatures call
            // and hair color pick.
            this.hairType[2, n] = this.dummyAgent.agentHitboxScript.hairType;
            this.facialHairType[2, n] = this.dummyAgent.agentHitboxScript.facialHairType;
            this.skinColor[2, n] = this.dummyAgent.agentHitboxScript.skinColorName;
            this.hairColor[2, n] = this.dummyAgent.agentHitboxScript.hairColorName;
            this.facialHairColor[2, n] = this.dummyAgent.agentHitboxScript.facialHairColorName;
            this.skinColor32[2, n] = this.dummyAgent.agentHitboxScript.skinColor;
            this.hairColor32[2, n] = chosenHairColor;
            this.facialHairColor32[2, n] = chosenFacialHairColor;
            this.dummyAgent.agentHitboxScript.SetupFeatures();
            if (!whiteHair)
            {
                if (this.dummyAgent.agentName == "Custom")
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.hairColor;
                }
                else
                {
                    chosenHairColor = this.dummyAgent.agentHitboxScript.chooseHairColor(this.dummyAgent.agentName, true);
                }
                chosenFacialHairColor = chosenHairColor;
            }
            // Row 3 is the last row, read by player 4. After it the dummy is left with that row's
            // features.
            this.hairType[3, n] = this.dummyAgent.agentHitboxScript.hairType;
            this.facialHairType[3, n] = this.dummyAgent.agentHitboxScript.facialHairType;
            this.skinColor[3, n] = this.dummyAgent.agentHitboxScript.skinColorName;
            this.hairColor[3, n] = this.dummyAgent.agentHitboxScript.hairColorName;
            this.facialHairColor[3, n] = this.dummyAgent.agentHitboxScript.facialHairColorName;
            this.skinColor32[3, n] = this.dummyAgent.agentHitboxScript.skinColor;
            this.hairColor32[3, n] = chosenHairColor;
            this.facialHairColor32[3, n] = chosenFacialHairColor;
            // The rolling path ends here; n never equals 48 on this path.
            return;
        }
        // The large-preview path copies a chosen slot into the player's big figure and fills in
        // that player's text panels.
        if (n == 48 && mySlotAgentType != string.Empty)
        {
            int slotIndex = 0;
            GameObject sourceSlotAgent = null;
            // Each player has a big figure after slot 48: player 1 uses slot 48, player 2 uses 49,
            // and so on.
            GameObject bigSlotAgent = this.slotAgent[n + (curPlayer.isPlayer - 1)];
            // The dummy is cleared as in the other paths before it is loaded with the selected
            // character.
            this.dummyAgent.agentHitboxScript.canHaveFacialHair = false;
            this.dummyAgent.inventory.DestroyAllItems();
            this.dummyAgent.inventory.startingHeadPiece = string.Empty;
            this.dummyAgent.inventory.equippedSpecialAbility = null;
            this.dummyAgent.inventory.defaultArmorHead = null;
            this.dummyAgent.inventory.equippedArmor = null;
            this.dummyAgent.inventory.equippedArmorHead = null;
            this.dummyAgent.customCharacterData = null;
            bool foundCustom = false;
            int sourceSlotNum = 0;
            // Custom slots 40 to 47 are scanned for the InvSlot tag equal to the requested type.
            // The loop does not break, so with several matches the last one sets the custom data
            // and becomes the source slot.
            for (int k = 40; k < 48; k++)
            {
                if (this.slotAgent[k].transform.parent.GetComponent<InvSlot>().characterSelectType == mySlotAgentType)
                {
                    this.dummyAgent.NetworkagentName = "Custom";
                    this.dummyAgent.customCharacterData = this.gc.sessionDataBig.customCharacterSlotsDetails[k - 40];
                    this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.bodyColorName, "Body");
                    this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.hairColorName, "Hair");
                    this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.skinColorName, "Skin");
                    this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.legsColorName, "Legs");
                    this.dummyAgent.agentHitboxScript.GetColorFromString(this.dummyAgent.customCharacterData.eyesColorName, "Eyes");
                    this.dummyAgent.agentHitboxScript.facialHairColor = this.dummyAgent.agentHitboxScript.facialHairColor;
                    this.dummyAgent.agentHitboxScript.hairType = this.dummyAgent.customCharacterData.hairType;
                    this.dummyAgent.agentHitboxScript.facialHairType = this.dummyAgent.customCharacterData.facialHair;
                    if (this.dummyAgent.customCharacterData.startingHeadPiece != string.Empty && this.dummyAgent.customCharacterData.startingHeadPiece != null)
                    {
                        this.dummyAgent.agentInvDatabase.AddStartingHeadPiece(this.dummyAgent.customCharacterData.startingHeadPiece);
                    }
                    foundCustom = true;
                    sourceSlotAgent = this.slotAgent[k];
                    sourceSlotNum = k;
                }
            }
            // If no custom slot carries the tag, the requested type is used as a preset agent
            // name.
            if (!foundCustom)
            {
                this.dummyAgent.NetworkagentName = mySlotAgentType;
            }
            this.dummyAgent.SetupAgentStats(string.Empty);
            // Every part of the big figure is switched on first. The blanking path below turns
            // them all off, and some are switched off again by the hide rules.
            bigSlotAgent.transform.Find("Body").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Head").transform.Find("Hair").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Arms").transform.Find("Arm1").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Arms").transform.Find("Arm2").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Legs").transform.Find("Leg1").gameObject.SetActive(true);
            bigSlotAgent.transform.Find("Legs").transform.Find("Leg2").gameObject.SetActive(true);
            // curSelected records the chosen type for this player.
            this.curSelected[curPlayer.isPlayer - 1] = mySlotAgentType;
            if (this.dummyAgent.agentName != "Custom")
            {
                // For preset agents the position of the type in slotAgentTypes becomes slotIndex.
                // It is used both as the source slot and as the column for the per-player arrays;
                // for example, the fourth entry gives slotIndex 3. For custom agents slotIndex
                // stays 0.
                foreach (string slotAgentType in this.slotAgentTypes)
                {
                    if (slotAgentType == mySlotAgentType)
                    {
                        sourceSlotAgent = this.slotAgent[slotIndex];
                        this.curSelectedNum[curPlayer.isPlayer - 1] = slotIndex;
                        sourceSlotNum = slotIndex;
                        break;
                    }
                    slotIndex++;
                }
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                // The selectables call gets false when a custom character is shown and true for a
                // preset one.
                this.MakeSelectablesInteractable(curPlayer.isPlayer - 1, false);
            }
            else
            {
                this.MakeSelectablesInteractable(curPlayer.isPlayer - 1, true);
            }
            // The source slot is activated and re-tagged. Its body sprite is then copied to the
            // big figure, so the small slot must already have been built.
            sourceSlotAgent.gameObject.SetActive(true);
            sourceSlotAgent.transform.parent.GetComponent<InvSlot>().characterSelectType = mySlotAgentType;
            bigSlotAgent.transform.Find("Body").GetComponent<Image>().sprite = sourceSlotAgent.transform.Find("Body").GetComponent<Image>().sprite;
            // The big body rect is sized from the dictionaries rather than from the source rect,
            // using the same bounds times 100 rule.
            if (this.dummyAgent.agentName == "Custom")
            {
                if (this.dummyAgent.customCharacterData.bodyType.Contains("G_"))
                {
                    spriteSize = new Vector2(this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyGDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                else
                {
                    spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.customCharacterData.bodyType + "S"].bounds.size.y * 100f);
                }
                bigSlotAgent.transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            else
            {
                spriteSize = new Vector2(this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.x * 100f, this.gr.bodyDic[this.dummyAgent.agentName + "S"].bounds.size.y * 100f);
                bigSlotAgent.transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = spriteSize;
            }
            // Body tint rules match the small slots. Preset tints are read from this player's row
            // at slotIndex, so player 2 previewing slot 5 reads skinColor32[1, 5].
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Body").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.bodyColor;
            }
            else if (mySlotAgentType == "Wrestler" || mySlotAgentType == "ShapeShifter")
            {
                bigSlotAgent.transform.Find("Body").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
            }
            else
            {
                bigSlotAgent.transform.Find("Body").GetComponent<Image>().color = Color.white;
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
            }
            // Preset hair comes from this player's stored row. The large preview therefore shows
            // the same variant that the restore path draws for this player.
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[this.dummyAgent.agentHitboxScript.hairType + "S"];
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[this.hairType[curPlayer.isPlayer - 1, slotIndex] + "S"];
            }
            string curHairType = string.Empty;
            if (this.dummyAgent.agentName == "Custom")
            {
                curHairType = this.dummyAgent.agentHitboxScript.hairType;
            }
            else
            {
                curHairType = this.hairType[curPlayer.isPlayer - 1, slotIndex];
            }
            bool whiteHair = false;
            bool hideHead = false;
            // The NotHairStyles rule is applied again to the big figure: a match draws white hair
            // and, except for Hoodie and AssassinMask, hides head and eyes.
            foreach (RandomElement randomElement5 in this.gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
            {
                if (randomElement5.rName == curHairType)
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = AgentHitbox.white;
                    if (this.dummyAgent.agentName != "Custom")
                    {
                        whiteHair = true;
                    }
                    if (randomElement5.rName != "Hoodie" && randomElement5.rName != "AssassinMask")
                    {
                        hideHead = true;
                    }
                    break;
                }
            }
            if (!whiteHair)
            {
                if (this.dummyAgent.agentName == "Custom")
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.hairColor;
                }
                else
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = this.hairColor32[curPlayer.isPlayer - 1, slotIndex];
                }
            }
            if (hideHead)
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
            }
            spriteSize = new Vector2(this.gr.hairDic[curHairType + "S"].bounds.size.x * 100f, this.gr.hairDic[curHairType + "S"].bounds.size.y * 100f);
            bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = spriteSize;
            // The facial hair toggle, sprite and tint follow the restore path, reading this
            // player's stored row for presets and the hitbox for custom characters.
            if (this.dummyAgent.agentName == "Custom")
            {
                if (this.dummyAgent.agentHitboxScript.facialHairType == "None")
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
                }
                else
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
                }
            }
            else if (this.facialHairType[curPlayer.isPlayer - 1, slotIndex] == "None")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = this.gr.facialHairDic[this.dummyAgent.agentHitboxScript.facialHairType + "S"];
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = this.gr.facialHairDic[this.facialHairType[curPlayer.isPlayer - 1, slotIndex] + "S"];
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.hairColor;
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = this.facialHairColor32[curPlayer.isPlayer - 1, slotIndex];
            }
            if (this.dummyAgent.agentName == "Custom")
            {
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.skinColor;
            }
            else
            {
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
            }
            // Non-ShapeShifter legs copy the tint already on the source slot's leg images, instead
            // of reading any array.
            if (mySlotAgentType == "ShapeShifter")
            {
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = this.skinColor32[curPlayer.isPlayer - 1, slotIndex];
            }
            else
            {
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = sourceSlotAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color;
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = sourceSlotAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color;
            }
            if (mySlotAgentType == "ShapeShifter")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.red;
            }
            else if (mySlotAgentType == "Zombie")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = Color.yellow;
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = this.dummyAgent.agentHitboxScript.eyesColor;
            }
            // Eye type and head sprite use the same Cannibal, Zombie and custom rules as the small
            // slots.
            string eyesType = "Eyes";
            if (this.dummyAgent.agentName == "Custom")
            {
                eyesType = this.dummyAgent.customCharacterData.eyesType;
                if (eyesType == string.Empty || eyesType == null)
                {
                    eyesType = "Eyes";
                }
            }
            else if (this.dummyAgent.agentName == "Cannibal")
            {
                eyesType = "EyesCannibal";
            }
            else if (this.dummyAgent.agentName == "Zombie")
            {
                eyesType = "EyesZombie";
            }
            if (eyesType == "EyesCannibal")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["HeadCannibal"];
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesCannibalS"];
            }
            else if (eyesType == "EyesZombie")
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic["EyesZombieS"];
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = this.gr.headDic["Head"];
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = this.gr.eyesDic[eyesType + "S"];
            }
            // The head piece's visibility and sprite are copied from the source slot rather than
            // worked out from the dummy's armor.
            bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(sourceSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.activeSelf);
            bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(sourceSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.activeSelf);
            bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = sourceSlotAgent.transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite;
            cantShowUnder = false;
            foreach (RandomElement randomElement6 in this.dummyAgent.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList)
            {
                if (randomElement6.rName == curHairType)
                {
                    cantShowUnder = true;
                    break;
                }
            }
            // Layer order follows the flag saved for the source slot, sourceSlotNum. It is
            // therefore the custom slot number or slotIndex, and a hidden head still uses the
            // normal order.
            if (this.armorBehindHair[sourceSlotNum] && !hideHead)
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Head").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Eyes").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("Hair").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Hair").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("FacialHair").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
            }
            else
            {
                bigSlotAgent.transform.Find("Head").transform.Find("Head").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Head").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Eyes").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("Hair").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("Hair").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("FacialHair").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
                bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(bigSlotAgent.transform.Find("Body").transform);
                bigSlotAgent.transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(bigSlotAgent.transform.Find("Head").transform);
            }
            // The hair replacement uses the dummy's own default head armor, which is loaded again
            // for this character above.
            if (this.dummyAgent.inventory.defaultArmorHead != null)
            {
                if (this.dummyAgent.inventory.defaultArmorHead.cantShowHairAtAll)
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.gui[0];
                }
                else if (cantShowUnder && this.dummyAgent.inventory.defaultArmorHead.cantShowHair)
                {
                    bigSlotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = this.gr.hairDic[curHairType + "S_U"];
                }
            }
            // The dummy's items, head piece, ability and traits are cleared and stats are set up
            // again. The lists printed below then come from that fresh setup. NetworkagentName and
            // customCharacterData are left as they are, so the same character is set up.
            this.dummyAgent.agentHitboxScript.canHaveFacialHair = false;
            this.dummyAgent.inventory.DestroyAllItems();
            this.dummyAgent.inventory.startingHeadPiece = string.Empty;
            this.dummyAgent.inventory.equippedSpecialAbility = null;
            this.dummyAgent.inventory.defaultArmorHead = null;
            this.dummyAgent.statusEffects.TraitList.Clear();
            this.dummyAgent.SetupAgentStats(string.Empty);
            // The stats panel is cleared before any warning is added, because everything below
            // appends to it.
            this.characterSelectStatsText[curPlayer.isPlayer - 1].text = string.Empty;
            // In an online session without password protection, outside debug mode and with this
            // screen's agent on a gamepad, the slot under the cursor is checked. A custom
            // character over its point limit gets an orange note first; for example, slotNumber 42
            // reads details entry 2.
            if (this.gc.multiplayerMode && !this.gc.sessionDataBig.passwordProtection && !this.gc.debugMode
                && this.agent.controllerType == "Gamepad" && this.agent.mainGUI.curSelected != null
                && this.agent.mainGUI.curSelected.GetComponent<InvSlot>() != null)
            {
                int slotNumber = this.agent.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
                if (slotNumber >= 40 && this.gc.multiplayerMode && !this.gc.sessionDataBig.passwordProtection
                    && this.gc.sessionDataBig.customCharacterSlotsDetails[slotNumber - 40] != null
                    && this.gc.sessionDataBig.customCharacterSlotsDetails[slotNumber - 40].exceededPoints)
                {
                    this.characterSelectStatsText[curPlayer.isPlayer - 1].text = "<color=orange>" + this.gc.nameDB.GetName("OnlyPasswordProtected", "Interface") + "</color>\n\n";
                }
            }
            // The red line is appended for the character being previewed whenever its custom data
            // reports exceeded points, with no session conditions.
            if (this.dummyAgent.customCharacterData != null && this.dummyAgent.customCharacterData.exceededPoints)
            {
                this.characterSelectStatsText[curPlayer.isPlayer - 1].text += "<color=red>" + this.gc.nameDB.GetName("ExceededPoints", "Interface") + "</color>\n\n";
            }
            // The big label shows the agent's real name, which may differ from the internal
            // agentName used for lookups.
            this.bigSlotText[curPlayer.isPlayer - 1].text = this.dummyAgent.agentRealName;
            // Each stat is shown as its mod plus 1 out of 4. For example, a speedStatMod of 2
            // prints Speed: 3/4, and a mod of 0 prints 1/4.
            this.characterSelectStatsText[curPlayer.isPlayer - 1].text = string.Concat(new object[]
            {
                this.characterSelectStatsText[curPlayer.isPlayer - 1].text,
                "<color=yellow>- ",
                this.gc.nameDB.GetName("Stats", "Interface"),
                " - </color>\n",
                this.gc.nameDB.GetName("Endurance", "Interface"),
                ": ",
                this.dummyAgent.enduranceStatMod + 1,
                "/4\n",
                this.gc.nameDB.GetName("Speed", "Interface"),
                ": ",
                this.dummyAgent.speedStatMod + 1,
                "/4\n",
                this.gc.nameDB.GetName("Strength", "Interface"),
                ": ",
                this.dummyAgent.strengthStatMod + 1,
                "/4\n",
                this.gc.nameDB.GetName("Accuracy", "Interface"),
                ": ",
                this.dummyAgent.accuracyStatMod + 1,
                "/4\n"
            });
            // The special ability section is added only when SetupAgentStats equipped one. It
            // shows the localized item name in cyan and its description in white.
            if (this.dummyAgent.inventory.equippedSpecialAbility != null)
            {
                UnityEngine.UI.Text abilityHeader = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                abilityHeader.text = abilityHeader.text + "\n<color=yellow>- " + this.gc.nameDB.GetName("SpecialAbility", "Interface") + " - </color>\n";
                UnityEngine.UI.Text abilityText = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                abilityText.text = string.Concat(new string[]
                {
                    abilityText.text,
                    "<color=cyan>",
                    this.gc.nameDB.GetName(this.dummyAgent.inventory.equippedSpecialAbility.invItemName, "Item"),
                    "</color>\n<color=white>",
                    this.gc.nameDB.GetName(this.dummyAgent.inventory.equippedSpecialAbility.invItemName, "Description"),
                    "</color>\n"
                });
            }
            // The trait section needs at least one trait. Each trait adds its localized name and
            // description, in list order.
            if (this.dummyAgent.statusEffects.TraitList.Count > 0)
            {
                UnityEngine.UI.Text traitsHeader = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                traitsHeader.text = traitsHeader.text + "\n<color=yellow>- " + this.gc.nameDB.GetName("Traits", "Interface") + " - </color>\n";
                foreach (Trait trait in this.dummyAgent.statusEffects.TraitList)
                {
                    UnityEngine.UI.Text traitText = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                    traitText.text = string.Concat(new string[]
                    {
                        traitText.text,
                        "<color=cyan>",
                        this.gc.nameDB.GetName(trait.traitName, "StatusEffect"),
                        "</color>\n<color=white>",
                        this.gc.nameDB.GetName(trait.traitName, "Description"),
                        "</color>\n"
                    });
                }
            }
            // The first pass only checks whether any item has a non-empty name, so the Starting
            // Items header is not printed over an empty list.
            bool hasItems = false;
            foreach (InvItem invItem in this.dummyAgent.inventory.InvItemList)
            {
                if (invItem.invItemName != null && invItem.invItemName != string.Empty)
                {
                    hasItems = true;
                }
            }
            if (hasItems)
            {
                UnityEngine.UI.Text itemsHeader = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                itemsHeader.text = itemsHeader.text + "\n<color=yellow>- " + this.gc.nameDB.GetName("StartingItems", "Interface") + " - </color>\n";
                foreach (InvItem invItem2 in this.dummyAgent.inventory.InvItemList)
                {
                    if (invItem2.invItemName != null && invItem2.invItemName != string.Empty)
                    {
                        this.characterSelectStatsText[curPlayer.isPlayer - 1].text += invItem2.invItemRealName;
                        // A count is shown only for stackable items. For example, three of a
                        // consumable print Name (3), while a melee weapon, a projectile weapon or
                        // any armor prints just its name whatever its count.
                        if (invItem2.invItemCount > 1 && invItem2.itemType != "WeaponProjectile" && invItem2.itemType != "WeaponMelee" && !invItem2.isArmor && !invItem2.isArmorHead)
                        {
                            UnityEngine.UI.Text itemText = this.characterSelectStatsText[curPlayer.isPlayer - 1];
                            itemText.text = itemText.text + " (" + invItem2.invItemCount + ")\n";
                        }
                        else
                        {
                            this.characterSelectStatsText[curPlayer.isPlayer - 1].text += "\n";
                        }
                    }
                }
            }
            // Custom characters show their own stored description; presets use the localized
            // description for their agent name.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.characterSelectDescriptionText[curPlayer.isPlayer - 1].text = this.dummyAgent.customCharacterData.characterDescription;
            }
            else
            {
                this.characterSelectDescriptionText[curPlayer.isPlayer - 1].text = this.gc.nameDB.GetName(this.dummyAgent.agentName, "Description") + "\n";
            }
            this.characterSelectQuestBigText[curPlayer.isPlayer - 1].text = this.gc.nameDB.GetName(this.dummyAgent.agentName + "_BQ", "Unlock") + "\n" + this.gc.nameDB.GetName("D_" + this.dummyAgent.agentName + "_BQ", "Unlock");
            // Custom characters have no quest panel. Presets get a Big Quest header followed by
            // the quest details or a short note.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.characterSelectQuestBigText[curPlayer.isPlayer - 1].text = string.Empty;
            }
            else
            {
                this.characterSelectQuestBigText[curPlayer.isPlayer - 1].text = "<color=yellow>- " + this.gc.nameDB.GetName("BigQuest", "Interface") + " -</color>";
                string name = this.gc.nameDB.GetName(this.dummyAgent.agentName + "_BQ", "Unlock");
                // In the free version the quest line is replaced by a store-only note. A quest
                // name containing E_ is shown as coming soon. Otherwise the name, description and,
                // when the agent's BigQuest unlock is set, a completed line are shown.
                if (this.gc.freeVersion)
                {
                    UnityEngine.UI.Text freeQuestText = this.characterSelectQuestBigText[curPlayer.isPlayer - 1];
                    freeQuestText.text = freeQuestText.text + "\n(" + this.gc.nameDB.GetName("SteamOnlyShort", "Interface") + ")";
                }
                else if (name.Contains("E_"))
                {
                    UnityEngine.UI.Text soonQuestText = this.characterSelectQuestBigText[curPlayer.isPlayer - 1];
                    soonQuestText.text = soonQuestText.text + "\n(" + this.gc.nameDB.GetName("ComingSoon", "Interface") + ")";
                }
                else
                {
                    UnityEngine.UI.Text questNameText = this.characterSelectQuestBigText[curPlayer.isPlayer - 1];
                    questNameText.text = questNameText.text + "\n<color=cyan>" + name + "</color>";
                    UnityEngine.UI.Text questDescText = this.characterSelectQuestBigText[curPlayer.isPlayer - 1];
                    questDescText.text = questDescText.text + "\n" + this.gc.nameDB.GetName("D_" + this.dummyAgent.agentName + "_BQ", "Unlock");
                    if (this.gc.unlocks.IsUnlocked(this.dummyAgent.agentName, "BigQuest"))
                    {
                        UnityEngine.UI.Text questDoneText = this.characterSelectQuestBigText[curPlayer.isPlayer - 1];
                        questDoneText.text = questDoneText.text + "\n\n<color=lime>" + this.gc.nameDB.GetName("QuestCompleted", "Interface") + "</color>";
                    }
                }
            }
            // These checks replace the whole stats panel, discarding the stats, traits and items
            // built above. A free-version agent outside unlockedInFreeVersion shows a store-only
            // header. A locked preset agent shows its prerequisites instead.
            if (this.gc.freeVersion && !this.unlockedInFreeVersion.Contains(this.dummyAgent.agentName))
            {
                this.characterSelectStatsText[curPlayer.isPlayer - 1].text = "<color=yellow>- " + this.gc.nameDB.GetName("SteamOnlyShort", "Interface") + " - </color>\n";
            }
            else if (!this.gc.freeVersion && !this.gc.unlocks.IsUnlocked(this.dummyAgent.agentName, "Agent") && this.dummyAgent.agentName != "Custom")
            {
                this.characterSelectStatsText[curPlayer.isPlayer - 1].text = "<color=yellow>- " + this.gc.nameDB.GetName("Prerequisites", "Unlock") + " - </color>\n" + this.gc.unlocks.GetSpecialUnlockInfo(this.dummyAgent.agentName, this.gc.unlocks.GetUnlock(this.dummyAgent.agentName, "Agent"));
            }
            // The player's selected slot becomes the source slot. For keyboard or unset
            // controllers the selection box is moved onto that slot, while gamepads keep their own
            // cursor.
            this.selectedInvSlot[curPlayer.isPlayer - 1] = sourceSlotAgent.transform.parent.GetComponent<InvSlot>();
            if (curPlayer.controllerType == "Keyboard" || curPlayer.controllerType == string.Empty)
            {
                curPlayer.mainGUI.invInterface.selectionBoxMainTr.position = this.selectedInvSlot[curPlayer.isPlayer - 1].tr.position;
            }
            // Custom characters record their InvSlot slot number as the selected number, since
            // slotIndex was never searched for them.
            if (this.dummyAgent.agentName == "Custom")
            {
                this.curSelectedNum[curPlayer.isPlayer - 1] = this.selectedInvSlot[curPlayer.isPlayer - 1].slotNumber;
                return;
            }
        }
        else if (n == 48 && mySlotAgentType == string.Empty)
        {
            // With an empty type the big figure is blanked only for non-keyboard controllers or
            // while a custom character is being removed. A keyboard player otherwise keeps the
            // last preview shown.
            if (curPlayer.controllerType != "Keyboard" || this.removingCustomCharacter)
            {
                // Every figure part switched on by the preview path is switched off here, and the
                // name, stats and description panels are cleared.
                GameObject bigSlotAgent = this.slotAgent[n + (curPlayer.isPlayer - 1)];
                bigSlotAgent.transform.Find("Body").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("Hair").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm1").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Arms").transform.Find("Arm2").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg1").gameObject.SetActive(false);
                bigSlotAgent.transform.Find("Legs").transform.Find("Leg2").gameObject.SetActive(false);
                this.bigSlotText[curPlayer.isPlayer - 1].text = string.Empty;
                this.characterSelectStatsText[curPlayer.isPlayer - 1].text = string.Empty;
                this.characterSelectDescriptionText[curPlayer.isPlayer - 1].text = string.Empty;
                // The same password-protection warning as the preview path is shown for an
                // over-limit custom slot under the gamepad cursor, but without the trailing blank
                // lines since nothing follows it.
                if (this.gc.multiplayerMode && !this.gc.sessionDataBig.passwordProtection && !this.gc.debugMode
                    && this.agent.controllerType == "Gamepad" && this.agent.mainGUI.curSelected != null
                    && this.agent.mainGUI.curSelected.GetComponent<InvSlot>() != null)
                {
                    int slotNumber = this.agent.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber;
                    if (slotNumber >= 40 && this.gc.multiplayerMode && !this.gc.sessionDataBig.passwordProtection
                        && this.gc.sessionDataBig.customCharacterSlotsDetails[slotNumber - 40] != null
                        && this.gc.sessionDataBig.customCharacterSlotsDetails[slotNumber - 40].exceededPoints)
                    {
                        this.characterSelectStatsText[curPlayer.isPlayer - 1].text = "<color=orange>" + this.gc.nameDB.GetName("OnlyPasswordProtected", "Interface") + "</color>";
                    }
                }
                // In the free version, a gamepad cursor on a slot numbered 40 or above replaces
                // the stats panel with the character creation store-only message.
                if (this.gc.freeVersion && this.agent.controllerType == "Gamepad" && this.agent.mainGUI.curSelected != null
                    && this.agent.mainGUI.curSelected.GetComponent<InvSlot>() != null
                    && this.agent.mainGUI.curSelected.GetComponent<InvSlot>().slotNumber >= 40)
                {
                    this.characterSelectStatsText[curPlayer.isPlayer - 1].text = string.Concat(new string[]
                    {
                        "<color=orange>",
                        this.gc.nameDB.GetName("CharacterCreation", "Interface"),
                        "\n",
                        this.gc.nameDB.GetName("SteamOnly", "Interface"),
                        "</color>"
                    });
                }
                // Clearing the quest text and the selected slot leaves this player with nothing
                // chosen, and the selectables call gets false.
                this.characterSelectQuestBigText[curPlayer.isPlayer - 1].text = string.Empty;
                this.selectedInvSlot[curPlayer.isPlayer - 1] = null;
                this.MakeSelectablesInteractable(curPlayer.isPlayer - 1, false);
            }
        }
    }
}
