/*
 * Builds a static preview of the custom character in the selection slot, and handles the buttons
 * and yes/no prompts of the character creator. ShowSlotAgent resets the shared dummyAgent's gear
 * and resolves colours through its hitbox script. It then sets sprites, tints and sizes on the
 * slot's child images, ordering the head layers around any head piece. PressedSave and PressedLoad
 * act only when selectedSpace names no prompt, and every Open…Prompt method sets selectedSpace to
 * its own prompt name. Each Open…Prompt saves selectedSpace and both GUI selections into the
 * previous… fields, and the matching Close…Prompt restores them, so a close expects its open to
 * have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
    public void ShowSlotAgent()
    {
        // The working agent starts bare: items are destroyed and all head and armour fields
        // cleared, so only the head piece added further down can show in the preview.
        Agent fakeAgent = dummyAgent;
        fakeAgent.agentHitboxScript.canHaveFacialHair = false;
        // agentF is fixed to "Custom", so of the type checks below only the Custom eye choice
        // applies to it.
        string agentF = "Custom";
        fakeAgent.inventory.DestroyAllItems();
        fakeAgent.inventory.startingHeadPiece = string.Empty;
        fakeAgent.inventory.equippedSpecialAbility = null;
        fakeAgent.inventory.defaultArmorHead = null;
        fakeAgent.inventory.equippedArmor = null;
        fakeAgent.inventory.equippedArmorHead = null;
        fakeAgent.NetworkagentName = "Custom";

        slotAgent.gameObject.SetActive(true);
        // Tags the slot with the same type string, which slot lookups such as the name check in
        // PressedSave compare against.
        slotAgent.transform.parent.GetComponent<InvSlot>().characterSelectType = agentF;
        string bodyImg = bodyType;
        Vector2 bodyImgSize = new Vector2(0, 0);
        // Body names containing "G_" come from the generated body dictionary, others from the
        // regular one; both use the name plus "S" as key.
        if (bodyImg.Contains("G_")) // GENERATED
        {
            slotAgent.transform.Find("Body").GetComponent<Image>().sprite = gr.bodyGDic[bodyImg + "S"];
            // Sprite bounds are in world units, so multiplying by 100 gives the UI size; a sprite
            // 0.32 by 0.48 units wide becomes a 32 by 48 sizeDelta.
            bodyImgSize = new Vector2(gr.bodyGDic[bodyImg + "S"].bounds.size.x * 100, gr.bodyGDic[bodyImg + "S"].bounds.size.y * 100);
        }
        else
        {
            slotAgent.transform.Find("Body").GetComponent<Image>().sprite = gr.bodyDic[bodyImg + "S"];
            bodyImgSize = new Vector2(gr.bodyDic[bodyImg + "S"].bounds.size.x * 100, gr.bodyDic[bodyImg + "S"].bounds.size.y * 100);
        }
        slotAgent.transform.transform.Find("Body").GetComponent<RectTransform>().sizeDelta = bodyImgSize;

        // Set colors
        fakeAgent.agentHitboxScript.GetColorFromString(skinColor, "Skin");
        Color32 skin = fakeAgent.agentHitboxScript.skinColor;
        if (agentF == "Wrestler" || agentF == "ShapeShifter")
        {
            slotAgent.transform.Find("Body").GetComponent<Image>().color = skin;
        }
        else
        {
            slotAgent.transform.Find("Body").GetComponent<Image>().color = Color.white;
        }
        // Whichever tint the branch above gave the body image, it ends up with the body colour,
        // while the head image takes the skin colour.
        fakeAgent.agentHitboxScript.GetColorFromString(bodyColor, "Body");
        Color32 body = fakeAgent.agentHitboxScript.bodyColor;
        slotAgent.transform.Find("Body").GetComponent<Image>().color = fakeAgent.agentHitboxScript.bodyColor;
        slotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().color = skin;
        string hairImg = hairType;
        bool isBald = false;
        bool isNotHairStyle = false;
        bool usesSkinColorForHair = false;
        Color32 facialHairColor = Color.white;

        fakeAgent.agentHitboxScript.GetColorFromString(hairColor, "Hair");
        Color32 hair = fakeAgent.agentHitboxScript.hairColor;
        // Facial hair copies the hair colour and colour name on the hitbox script; the facial hair
        // image is later tinted from dummyAgent's copy of this value.
        fakeAgent.agentHitboxScript.facialHairColorName = fakeAgent.agentHitboxScript.hairColorName;
        fakeAgent.agentHitboxScript.facialHairColor = fakeAgent.agentHitboxScript.hairColor;
        // If the chosen hair is listed in NotHairStyles, it is drawn untinted in white, and the
        // loop stops at the first match.
        foreach (RandomElement re1 in gc.rnd.randomListTableStatic["NotHairStyles"].elementList)
        {
            if (re1.rName == hairImg)
            {
                facialHairColor = AgentHitbox.white;
                isNotHairStyle = true;
                // Every listed style except Hoodie and AssassinMask also hides the head and eyes
                // images, because the sprite covers the whole head.
                if (re1.rName != "Hoodie" && re1.rName != "AssassinMask")
                {
                    usesSkinColorForHair = true;
                }
                break;
            }
        }
        // Only regular hairstyles take the hair colour; listed styles keep the white chosen above.
        if (!isBald && !isNotHairStyle)
        {
            facialHairColor = hair;
        }
        else if (isBald)
        {
            facialHairColor = body;
        }
        if (usesSkinColorForHair)
        {
            slotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(false);
            slotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(false);
        }
        else
        {
            slotAgent.transform.Find("Head").transform.Find("Head").gameObject.SetActive(true);
            slotAgent.transform.Find("Head").transform.Find("Eyes").gameObject.SetActive(true);
        }

        // Set clothes images
        slotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[hairImg + "S"];
        slotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().color = facialHairColor;
        // Same units-to-UI scaling as the body: bounds times 100 on each axis.
        Vector2 hairImgSize = new Vector2(gr.hairDic[hairImg + "S"].bounds.size.x * 100, gr.hairDic[hairImg + "S"].bounds.size.y * 100);
        slotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<RectTransform>().sizeDelta = hairImgSize;
        // An empty name or "None" hides the facial hair object; otherwise its sprite is the name
        // plus "S". The tint is applied in both cases.
        if (facialHair == string.Empty || facialHair == "None")
        {
            slotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(false);
        }
        else
        {
            slotAgent.transform.Find("Head").transform.Find("FacialHair").gameObject.SetActive(true);
            slotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().sprite = gr.facialHairDic[facialHair + "S"];
        }
        slotAgent.transform.Find("Head").transform.Find("FacialHair").GetComponent<Image>().color = dummyAgent.agentHitboxScript.facialHairColor;
        slotAgent.transform.Find("Arms").transform.Find("Arm1").GetComponent<Image>().color = skin;
        slotAgent.transform.Find("Arms").transform.Find("Arm2").GetComponent<Image>().color = skin;
        // Legs normally use the legs colour; only the ShapeShifter type paints them in skin
        // colour.
        if (agentF == "ShapeShifter")
        {
            slotAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = skin;
            slotAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = skin;
        }
        else
        {
            fakeAgent.agentHitboxScript.GetColorFromString(legsColor, "Legs");
            slotAgent.transform.Find("Legs").transform.Find("Leg1").GetComponent<Image>().color = fakeAgent.agentHitboxScript.legsColor;
            slotAgent.transform.Find("Legs").transform.Find("Leg2").GetComponent<Image>().color = fakeAgent.agentHitboxScript.legsColor;
        }
        fakeAgent.agentHitboxScript.GetColorFromString(eyesColor, "Eyes");
        slotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().color = fakeAgent.agentHitboxScript.eyesColor;
        // Eyes defaults to the plain set, while Custom takes eyesType; a Cannibal eye choice also
        // swaps the head sprite to HeadCannibal.
        string eyesImg = "Eyes";
        if (agentF == "Custom")
        {
            eyesImg = eyesType;
        }
        else if (agentF == "Cannibal")
        {
            eyesImg = "EyesCannibal";
        }
        else if (agentF == "Zombie")
        {
            eyesImg = "EyesZombie";
        }
        if (eyesImg == "EyesCannibal")
        {
            slotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = gr.headDic["HeadCannibal"];
            slotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = gr.eyesDic["EyesCannibalS"];
        }
        else if (eyesImg == "EyesZombie")
        {
            slotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = gr.headDic["Head"];
            slotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = gr.eyesDic["EyesZombieS"];
        }
        else
        {
            slotAgent.transform.Find("Head").transform.Find("Head").GetComponent<Image>().sprite = gr.headDic["Head"];
            // Any other eye name is looked up as name plus "S", so an eyesType with no such key in
            // eyesDic makes the lookup throw.
            slotAgent.transform.Find("Head").transform.Find("Eyes").GetComponent<Image>().sprite = gr.eyesDic[eyesImg + "S"];
        }

        // Marks hairstyles that need an under-headgear sprite; the flag is only used when a head
        // piece is shown.
        bool cantShowHair = false;
        foreach (RandomElement re1 in dummyAgent.agentHitboxScript.agent.gc.scriptObject.GetComponent<RandomSelection>().randomListTableStatic["CantShowUnderHeadPiece"].elementList)
        {
            if (re1.rName == hairImg)
            {
                cantShowHair = true;
                break;
            }
        }
        // Resets to hair shown and head piece hidden, so a previous preview's head piece does not
        // linger when none applies now.
        slotAgent.transform.Find("Head").transform.Find("Hair").gameObject.SetActive(true);
        slotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(false);
        if (startingHeadPiece != string.Empty && startingHeadPiece != null)
        {
            // Only a non-empty starting head piece is added to dummyAgent's inventory database.
            dummyAgent.agentInvDatabase.AddStartingHeadPiece(startingHeadPiece);
        }
        // The head piece is drawn only when the head armour slot is empty and a default head
        // armour exists; equippedArmorHead was cleared at the top, so only defaultArmorHead can
        // normally trigger this.
        if (dummyAgent.inventory.equippedArmorHead == null && dummyAgent.inventory.defaultArmorHead != null)
        {
            slotAgent.transform.Find("Head").transform.Find("HeadPiece").gameObject.SetActive(true);
            slotAgent.transform.Find("Head").transform.Find("HeadPiece").GetComponent<Image>().sprite = gr.headPiecesDic[dummyAgent.inventory.defaultArmorHead.invItemName + "S"];
            if (dummyAgent.inventory.defaultArmorHead.behindHair && !usesSkinColorForHair)
            {
                // Parking each child under Body and moving it back makes it the last child of
                // Head, and later UI siblings draw on top. This order leaves Head, Eyes,
                // HeadPiece, Hair, FacialHair, so the hair covers a piece marked behindHair.
                slotAgent.transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent.transform.Find("Head").transform);
            }
            else
            {
                // Same reparenting trick, with HeadPiece moved last so it draws over hair and
                // facial hair.
                slotAgent.transform.Find("Head").transform.Find("Head").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Head").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("Eyes").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Eyes").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("Hair").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("Hair").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("FacialHair").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("FacialHair").transform.SetParent(slotAgent.transform.Find("Head").transform);
                slotAgent.transform.Find("Head").transform.Find("HeadPiece").transform.SetParent(slotAgent.transform.Find("Body").transform);
                slotAgent.transform.Find("Body").transform.Find("HeadPiece").transform.SetParent(slotAgent.transform.Find("Head").transform);
            }
            // cantShowHairAtAll swaps the hair sprite for gr.gui[0]. Otherwise, a listed hairstyle
            // under a cantShowHair piece uses its "S_U" variant, which must exist in hairDic.
            if (dummyAgent.inventory.defaultArmorHead.cantShowHairAtAll)
            {
                slotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.gui[0];
            }
            else if (cantShowHair && dummyAgent.inventory.defaultArmorHead.cantShowHair)
            {
                slotAgent.transform.Find("Head").transform.Find("Hair").GetComponent<Image>().sprite = gr.hairDic[hairImg + "S_U"];
            }
        }

        // Lets the hitbox script set up its features after the inventory and colour changes above,
        // then reads the hair colour again from the string.
        dummyAgent.agentHitboxScript.SetupFeatures();
        dummyAgent.agentHitboxScript.GetColorFromString(hairColor, "Hair");
        hair = dummyAgent.agentHitboxScript.hairColor;
        facialHairColor = hair;
    }
    public void PressedSave()
    {
        // Each check sets allValid false, so the save prompt opens only when none of them objects.
        bool allValid = true;
        nameChosen = characterNameField.text;
        descriptionChosen = descriptionField.text;
        // While any prompt or notification is showing, the press is ignored without a message.
        if (selectedSpace == "Notification" || selectedSpace == "SavePrompt" || selectedSpace == "DeletePrompt" || selectedSpace == "CancelPrompt" || selectedSpace == "ClearCharacterPrompt")
        {
            allValid = false;
        }
        else if (nameChosen == string.Empty || nameChosen == null)
        {
            OpenNotification("CharacterCreationNoName");
            allValid = false;
        }
        else if (gc.mainGUI.characterSelectScript.slotAgentTypes.Contains(nameChosen))
        {
            OpenNotification("CharacterCreationNameTaken");
            allValid = false;
        }
        else
        {
            // Slots 40 to 47 hold custom characters, with slotNumber counting from 0. If
            // slotNumber is 2, the name found in slot 42 gives 42-40 = 2 and is allowed as the
            // slot being edited; found in slot 45, 5 ≠ 2 blocks the save.
            for (int i = 40; i < 48; i++)
            {
                if (gc.mainGUI.characterSelectScript.slotAgent[i].transform.parent.GetComponent<InvSlot>().characterSelectType == nameChosen)
                {
                    if ((i - 40) != slotNumber)
                    {
                        OpenNotification("CharacterCreationHasSlot");
                        allValid = false;
                    }
                }
            }
        }
        if (allValid)
        {
            OpenSavePrompt();
        }
    }
    public void PressedLoad()
    {
        // Same prompt guard as PressedSave, so loading cannot start while a prompt is open.
        if (selectedSpace == "Notification" || selectedSpace == "SavePrompt" || selectedSpace == "DeletePrompt" || selectedSpace == "CancelPrompt" || selectedSpace == "ClearCharacterPrompt")
        {
            return;
        }
        OpenLoad();
    }
    public void PressedImport()
    {
    }
    public void PressedSortBy()
    {
        gc.audioHandler.PlayMust(gc.playerAgent, "MenuChangeOption");
        // Toggles between sorting by name and the other order, then rebuilds the screen with
        // OpenCharacterCreation(true).
        if (sortByName)
        {
            sortByName = false;
        }
        else
        {
            sortByName = true;
        }

        // On gamepad, the cursor indices and selectables return to the first button of each list,
        // so the cursor starts at the top of the rebuilt lists.
        if (agent.controllerType == "Gamepad")
        {
            gc.mainGUI.curSelectedChild = 0;
            curSelectedChildAbilities = 0;
            curSelectedChildTraits = 0;
            curSelectedChildItems = 0;
            curSelectedAbilities = buttonsAbilities[0].GetComponent<Selectable>();
            curSelectedTraits = buttonsTraits[0].GetComponent<Selectable>();
            curSelectedItems = buttonsItems[0].GetComponent<Selectable>();

        }
        OpenCharacterCreation(true);
    }
    public void PressedClearCharacter()
    {
        // Presses while justOpened is set are dropped, and no clear prompt opens.
        if (justOpened)
        {
            return;
        }
        else
        {
            OpenClearCharacterPrompt();
        }
    }
    #region Animations
    /// <summary>
    /// Opening and closing both start the CantPressButtons coroutine, and each method returns early
    /// while cantPressButtons is set, so repeated presses are ignored.
    /// </summary>
    public void OpenCancelPrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        // The prompt text is taken from the name database in the Interface category.
        cancelPrompt.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("PromptCancelCharacter", "Interface");
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        cancelPrompt.gameObject.SetActive(true);
        // Saves the selection state that CloseCancelPrompt restores; opening another prompt before
        // closing would overwrite these shared previous… fields.
        previousSelectedSpace = selectedSpace;
        previousCurSelectedMainGUI = agent.mainGUI.curSelected;
        previousCurSelectedMenuGUI = gc.menuGUI.curSelected;
        // Setting selectedSpace to the prompt name is what makes PressedSave and PressedLoad
        // ignore input while it is open.
        selectedSpace = "CancelPrompt";
        if (agent.controllerType == "Gamepad")
        {
            // On gamepad the main GUI selection is cleared, and the menu selection below defaults
            // to the No button.
            agent.mainGUI.curSelected = null;
        }
        gc.menuGUI.curSelected = cancelPrompt.Find("NoButton").GetComponent<Selectable>();
        StartCoroutine(CantPressButtons());
    }

    public void CloseCancelPrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        cancelPrompt.gameObject.SetActive(false);
        // Puts back the space and the selections that OpenCancelPrompt stored; the main GUI
        // selection is restored only on gamepad, mirroring where it was cleared.
        selectedSpace = previousSelectedSpace;
        if (agent.controllerType == "Gamepad")
        {
            agent.mainGUI.curSelected = previousCurSelectedMainGUI;
        }
        gc.menuGUI.curSelected = previousCurSelectedMenuGUI;

        // Clears the hover flag on the prompt's buttons, so none is still marked as entered when
        // the prompt is shown again.
        foreach (Transform t in cancelPrompt)
        {
            if (t.GetComponent<MenuButtonHelper>())
            {
                t.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        StartCoroutine(CantPressButtons());
    }

    /// <summary>
    /// Called from PressedSave only once the name checks pass; it follows the same open pattern as
    /// the cancel prompt.
    /// </summary>
    public void OpenSavePrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        savePrompt.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("PromptSaveCharacter", "Interface");
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        savePrompt.gameObject.SetActive(true);
        // These saved values are what CloseSavePrompt restores.
        previousSelectedSpace = selectedSpace;
        previousCurSelectedMainGUI = agent.mainGUI.curSelected;
        previousCurSelectedMenuGUI = gc.menuGUI.curSelected;
        selectedSpace = "SavePrompt";
        if (agent.controllerType == "Gamepad")
        {
            agent.mainGUI.curSelected = null;
        }
        gc.menuGUI.curSelected = savePrompt.Find("NoButton").GetComponent<Selectable>();
        StartCoroutine(CantPressButtons());
    }

    /// <summary>
    /// Mirrors OpenSavePrompt: restores the saved space and selections, then clears the button
    /// hover flags.
    /// </summary>
    public void CloseSavePrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        savePrompt.gameObject.SetActive(false);
        selectedSpace = previousSelectedSpace;
        if (agent.controllerType == "Gamepad")
        {
            agent.mainGUI.curSelected = previousCurSelectedMainGUI;
        }
        gc.menuGUI.curSelected = previousCurSelectedMenuGUI;
        foreach (Transform t in savePrompt)
        {
            if (t.GetComponent<MenuButtonHelper>())
            {
                t.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        StartCoroutine(CantPressButtons());
    }

    /// <summary>
    /// Reached from PressedClearCharacter; it sets selectedSpace to ClearCharacterPrompt, which
    /// PressedSave and PressedLoad check.
    /// </summary>
    public void OpenClearCharacterPrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        clearCharacterPrompt.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("PromptClearCharacter", "Interface");
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        clearCharacterPrompt.gameObject.SetActive(true);
        // These saved values are what CloseClearCharacterPrompt restores.
        previousSelectedSpace = selectedSpace;
        previousCurSelectedMainGUI = agent.mainGUI.curSelected;
        previousCurSelectedMenuGUI = gc.menuGUI.curSelected;
        selectedSpace = "ClearCharacterPrompt";
        if (agent.controllerType == "Gamepad")
        {
            agent.mainGUI.curSelected = null;
        }
        gc.menuGUI.curSelected = clearCharacterPrompt.Find("NoButton").GetComponent<Selectable>();
        StartCoroutine(CantPressButtons());
    }

    /// <summary>
    /// Mirrors OpenClearCharacterPrompt, restoring the saved space and selections, then clearing
    /// the button hover flags.
    /// </summary>
    public void CloseClearCharacterPrompt()
    {
        if (cantPressButtons)
        {
            return;
        }
        gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
        clearCharacterPrompt.gameObject.SetActive(false);
        selectedSpace = previousSelectedSpace;
        if (agent.controllerType == "Gamepad")
        {
            agent.mainGUI.curSelected = previousCurSelectedMainGUI;
        }
        gc.menuGUI.curSelected = previousCurSelectedMenuGUI;
        foreach (Transform t in clearCharacterPrompt)
        {
            if (t.GetComponent<MenuButtonHelper>())
            {
                t.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        StartCoroutine(CantPressButtons());
    }
    #endregion
}
