/*
 * Opens the character creation screen for the slot at slotNumber and prepares it for use. It
 * either keeps the current field values (when resetting), loads the character string saved in that
 * slot, or resets every field to its first option and zero attributes. It then re-localizes all
 * labels and rebuilds the trait, item and ability lists. Each list's buttons are taken from a
 * per-list cache and placed by index, then filled from the matching sorted unlock list. Buttons
 * are added at alpha 0, and the MakeButtonsVisible coroutine shows them one frame later.
 * Controller focus is restored to the remembered selection for the current tab.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
    /// <summary>
    /// The resetting flag skips both the load and the default branches, so the fields and
    /// selectedSpace keep whatever they held before; the shared setup after the if/else runs in
    /// every case. The resetting and default branches set loadedCharacter to true directly; the
    /// load branch leaves that to LoadCharacter.
    /// </summary>
    public void OpenCharacterCreation(bool resetting)
    {
        // Set at the start of every open; the JustOpenedYield coroutine is started later in this
        // method.
        justOpened = true;
        showingCharacterCreation = true;
        if (resetting)
        {
            loadedCharacter = true;

        } else if (gc.sessionDataBig.customCharacterSlots[slotNumber] != string.Empty && gc.sessionDataBig.customCharacterSlots[slotNumber] != null)
        {
            selectedSpace = "BasicDetails";
            // Only non-keyboard controllers need an explicit focus target. It is copied to
            // curSelectedBasicDetails so the selectedSpace switch below can restore it.
            if(agent.controllerType != "Keyboard")
            {
                gc.menuGUI.curSelected = characterName.GetComponent<Selectable>();
                curSelectedBasicDetails = gc.menuGUI.curSelected;
            }
            menuSelectorText.text = gc.nameDB.GetName("BasicDetails", "Interface");
            deletePrompt.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("PromptDeleteCharacter", "Interface");

            // Shows only the basic details panel; every prompt and every other menu is hidden,
            // matching selectedSpace set above.
            basicDetails.gameObject.SetActive(true);
            appearance.gameObject.SetActive(false);
            savePrompt.gameObject.SetActive(false);
            clearCharacterPrompt.gameObject.SetActive(false);
            cancelPrompt.gameObject.SetActive(false);
            notification.gameObject.SetActive(false);
            deletePrompt.gameObject.SetActive(false);
            attributesMenu.gameObject.SetActive(false);
            loadMenu.gameObject.SetActive(false);
            traitsMenu.gameObject.SetActive(false);
            itemsMenu.gameObject.SetActive(false);
            abilitiesMenu.gameObject.SetActive(false);

            // The dummy agent is looked up by object name on each open, before LoadCharacter runs.
            dummyAgent = GameObject.Find("DummyAgent").GetComponent<Agent>();
            LoadCharacter(gc.sessionDataBig.customCharacterSlots[slotNumber], false);

        }
        else
        {
            selectedSpace = "BasicDetails";
            if (agent.controllerType != "Keyboard")
            {
                gc.menuGUI.curSelected = characterName.GetComponent<Selectable>();
                curSelectedBasicDetails = gc.menuGUI.curSelected;
            }
            menuSelectorText.text = gc.nameDB.GetName("BasicDetails", "Interface");
            deletePrompt.transform.Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("PromptDeleteCharacter", "Interface");

            basicDetails.gameObject.SetActive(true);
            appearance.gameObject.SetActive(false);
            savePrompt.gameObject.SetActive(false);
            clearCharacterPrompt.gameObject.SetActive(false);
            cancelPrompt.gameObject.SetActive(false);
            notification.gameObject.SetActive(false);
            deletePrompt.gameObject.SetActive(false);
            attributesMenu.gameObject.SetActive(false);
            loadMenu.gameObject.SetActive(false);
            traitsMenu.gameObject.SetActive(false);
            itemsMenu.gameObject.SetActive(false);
            abilitiesMenu.gameObject.SetActive(false);

            // Default character: empty name and description and the first entry of each appearance
            // option list, so each of those lists must hold at least one entry.
            nameChosen = string.Empty;
            descriptionChosen = string.Empty;
            bodyType = bodyTypes[0];
            bodyColor = bodyColors[0];
            hairType = hairTypes[0];
            hairColor = hairColors[0];
            facialHair = facialHairTypes[0];
            skinColor = skinColors[0];
            legsColor = legsColors[0];
            eyesType = eyesTypes[0];
            eyesColor = eyesColors[0];
            startingHeadPiece = startingHeadPieces[0];
            // Attributes are stored zero-based and displayed plus one, so a stored 0 shows as "1";
            // concatenating with string.Empty turns the int into text.
            endurance = 0;
            strength = 0;
            accuracy = 0;
            speed = 0;
            traitsChosen.Clear();
            itemsChosen.Clear();
            abilityChosen = string.Empty;
            characterNameField.text = nameChosen;
            descriptionField.text = descriptionChosen;
            enduranceTextAmount.text = string.Empty + (endurance + 1);
            strengthTextAmount.text = string.Empty + (strength + 1);
            accuracyTextAmount.text = string.Empty + (accuracy + 1);
            speedTextAmount.text = string.Empty + (speed + 1);

            // The dummy agent must be found before ShowSlotAgent runs.
            dummyAgent = GameObject.Find("DummyAgent").GetComponent<Agent>();
            ShowSlotAgent();

            // Clears all three scrolling-highlight flags and makes the solid sprite the only
            // highlight sprite; a default SpriteState leaves the pressed, selected and disabled
            // sprites empty.
            foreach (ButtonHelper traitButton in buttonsTraits)
            {
                traitButton.scrollingHighlighted = false;
                traitButton.scrollingHighlighted2 = false;
                traitButton.scrollingHighlighted3 = false;
                SpriteState spriteState = default(SpriteState);
                spriteState.highlightedSprite = traitButton.solidObjectButton;
                traitButton.button.spriteState = spriteState;
                traitButton.button.interactable = true;
            }
            foreach (ButtonHelper itemButton in buttonsItems)
            {
                itemButton.scrollingHighlighted = false;
                itemButton.scrollingHighlighted2 = false;
                itemButton.scrollingHighlighted3 = false;
                SpriteState spriteState = default(SpriteState);
                spriteState.highlightedSprite = itemButton.solidObjectButton;
                itemButton.button.spriteState = spriteState;
                itemButton.button.interactable = true;
            }
            foreach (ButtonHelper abilityButton in buttonsAbilities)
            {
                abilityButton.scrollingHighlighted = false;
                abilityButton.scrollingHighlighted2 = false;
                abilityButton.scrollingHighlighted3 = false;
                SpriteState spriteState = default(SpriteState);
                spriteState.highlightedSprite = abilityButton.solidObjectButton;
                abilityButton.button.spriteState = spriteState;
                abilityButton.button.interactable = true;
            }
            // Called again further down once totalPoints has been set to 20.
            CreatePointTallyText();
            loadedCharacter = true;
        }
        // The sort controls appear only on the three list tabs. After a load or default reset
        // selectedSpace is "BasicDetails", so they are hidden; when resetting, the earlier tab
        // decides.
        if(selectedSpace == "Abilities" || selectedSpace == "Traits" || selectedSpace == "Items")
        {
            sortByButton.gameObject.SetActive(true);
            sortByText.gameObject.SetActive(true);
        } else
        {
            sortByButton.gameObject.SetActive(false);
            sortByText.gameObject.SetActive(false);
        }

        clearCharacterButton.gameObject.SetActive(true);

        // Keyboard users get no focus target. Other controllers return to the control remembered
        // for the active tab; "Load" has no case here and leaves the current selection.
        if (agent.controllerType != "Keyboard")
        {
            switch (selectedSpace)
            {
                case "BasicDetails":
                    agent.mainGUI.curSelected = curSelectedBasicDetails;
                    break;
                case "Appearance":
                    agent.mainGUI.curSelected = curSelectedAppearance;
                    break;
                case "Attributes":
                    agent.mainGUI.curSelected = curSelectedAttributes;
                    break;
                case "Abilities":
                    agent.mainGUI.curSelected = curSelectedAbilities;
                    break;
                case "Traits":
                    agent.mainGUI.curSelected = curSelectedTraits;
                    break;
                case "Items":
                    agent.mainGUI.curSelected = curSelectedItems;
                    break;
            }
        }

        sortByText.text = gc.nameDB.GetName("SortByButton", "Interface");
        // The button shows the current sort mode: name when sortByName is true, otherwise point
        // value.
        if (sortByName)
        {
            sortByButton.myText.text = gc.nameDB.GetName("SortByName", "Interface");
        }
        else
        {
            sortByButton.myText.text = gc.nameDB.GetName("SortByPointValue", "Interface");
        }
        titleText.text = gc.nameDB.GetName("CharacterCreation", "Interface");
        loadMenuTitleText.text = gc.nameDB.GetName("LoadCharacterTitle", "Interface");

        // Each attribute label ends with its point cost, 2, drawn in orange through rich-text
        // color tags.
        attributesMenu.Find("Endurance").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Endurance", "Interface") + " | <color=orange>2</color>";
        attributesMenu.Find("Speed").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Speed", "Interface") + " | <color=orange>2</color>";
        attributesMenu.Find("Strength").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Strength", "Interface") + " | <color=orange>2</color>";
        attributesMenu.Find("Accuracy").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Accuracy", "Interface") + " | <color=orange>2</color>";
        // Written again here so the loaded and resetting paths, which skip the default branch,
        // also show the current values.
        enduranceTextAmount.text = string.Empty + (endurance + 1);
        speedTextAmount.text = string.Empty + (speed + 1);
        strengthTextAmount.text = string.Empty + (strength + 1);
        accuracyTextAmount.text = string.Empty + (accuracy + 1);

        basicDetails.Find("CharacterName").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("CharacterName", "Interface");
        basicDetails.Find("CharacterDescription").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("CharacterDescription", "Interface");

        appearance.Find("BodyType").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("BodyType", "Interface");
        appearance.Find("BodyColor").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("BodyColor", "Interface");
        appearance.Find("HairType").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairType", "Interface");
        appearance.Find("HairColor").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("HairColor", "Interface");
        appearance.Find("FacialHair").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("FacialHairType", "Interface");
        appearance.Find("SkinColor").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("SkinColor", "Interface");
        appearance.Find("LegsColor").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("LegsColor", "Interface");
        appearance.Find("EyesType").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("EyesType", "Interface");
        appearance.Find("EyesColor").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("EyesColor", "Interface");
        appearance.Find("StartingHeadPiece").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Accessory", "Interface");
        appearance.Find("Randomize").Find("Text").GetComponent<Text>().text = gc.nameDB.GetName("Randomize", "Interface");
        appearance.Find("ImportBodyInstructions").GetComponent<Text>().text = gc.nameDB.GetName("ImportBodyText", "Interface");
        // Console builds hide the import instructions that were just localized.
        if (gc.consoleVersion)
        {
            appearance.Find("ImportBodyInstructions").gameObject.SetActive(false);
        }

        // Value labels show the current option strings, whichever branch set them.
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

        // The point budget and the trait and item limits are reassigned on every open, before the
        // tally text is rebuilt.
        totalPoints = 20;
        traitLimit = 8;
        itemLimit = 8;

        // The name placeholder reads "(Required)" and the description placeholder "(Optional)",
        // each localized and wrapped in parentheses.
        characterNameField.transform.Find("Placeholder").GetComponent<Text>().text = "(" + gc.nameDB.GetName("Required", "Interface") + ")";
        descriptionField.transform.Find("Placeholder").GetComponent<Text>().text = "(" + gc.nameDB.GetName("Optional", "Interface") + ")";

        CreatePointTallyText();

        StartCoroutine(JustOpenedYield());

        // Fixed sizes and offsets for the details text boxes: traits get a taller box (779) lower
        // down, while items and abilities share 473 at -8.
        detailsTextTraits.GetComponent<RectTransform>().sizeDelta = new Vector2(557.3f, 779f);
        detailsTextTraits.GetComponent<RectTransform>().localPosition = new Vector2(0, -84f);
        detailsTextItems.GetComponent<RectTransform>().sizeDelta = new Vector2(557.3f, 473f);
        detailsTextItems.GetComponent<RectTransform>().localPosition = new Vector2(0, -8f);
        detailsTextAbilities.GetComponent<RectTransform>().sizeDelta = new Vector2(557.3f, 473f);
        detailsTextAbilities.GetComponent<RectTransform>().localPosition = new Vector2(0, -8f);
        titleText.color = Color.white;

        // The button count comes from the static unlock counts. Each unlock list is emptied before
        // SortUnlocks receives the session's unlock data and a type name. The loops below index
        // these lists by button number, so by then each must hold at least as many entries as that
        // loop runs.
        numButtonsItems = Unlock.itemCountCharacterCreation;
        listUnlocksItems.Clear();
        SortUnlocks(gc.sessionDataBig.itemUnlocksCharacterCreation, "Item");

        numButtonsTraits = Unlock.traitCountCharacterCreation;
        listUnlocksTraits.Clear();
        SortUnlocks(gc.sessionDataBig.traitUnlocksCharacterCreation, "Trait");

        numButtonsAbilities = Unlock.abilityCount;
        listUnlocksAbilities.Clear();
        SortUnlocks(gc.sessionDataBig.abilityUnlocks, "Ability");

        // A scrollbar is shown only when the count exceeds numButtonsOnScreen; for example, with
        // 10 on screen, 10 traits hide it and 11 show it.
        if (numButtonsTraits <= numButtonsOnScreen)
        {
            scrollBarTraits.gameObject.SetActive(false);
        }
        else
        {
            scrollBarTraits.gameObject.SetActive(true);
        }

        if(numButtonsItems <= numButtonsOnScreen)
        {
            scrollBarItems.gameObject.SetActive(false);
        } else
        {
            scrollBarItems.gameObject.SetActive(true);
        }

        if (numButtonsAbilities <= numButtonsOnScreen)
        {
            scrollBarAbilities.gameObject.SetActive(false);
        }
        else
        {
            scrollBarAbilities.gameObject.SetActive(true);
        }

        // Buttons left from the previous open are hidden and their highlight state is reset before
        // the lists are cleared. They live in the caches and are reactivated by the loops below.
        foreach (ButtonHelper traitButton in buttonsTraits)
        {
            if(traitButton != null)
            {
                traitButton.gameObject.SetActive(false);
            }

            traitButton.scrollingHighlighted = false;
            traitButton.scrollingHighlighted2 = false;
            traitButton.scrollingHighlighted3 = false;
            SpriteState spriteState = default(SpriteState);
            spriteState.highlightedSprite = traitButton.solidObjectButton;
            traitButton.button.spriteState = spriteState;
            traitButton.button.interactable = true;
        }
        foreach (ButtonHelper itemButton in buttonsItems)
        {
            if (itemButton != null)
            {
                itemButton.gameObject.SetActive(false);
            }

            itemButton.scrollingHighlighted = false;
            itemButton.scrollingHighlighted2 = false;
            itemButton.scrollingHighlighted3 = false;
            SpriteState spriteState = default(SpriteState);
            spriteState.highlightedSprite = itemButton.solidObjectButton;
            itemButton.button.spriteState = spriteState;
            itemButton.button.interactable = true;
        }
        foreach (ButtonHelper abilityButton in buttonsAbilities)
        {
            if (abilityButton != null)
            {
                abilityButton.gameObject.SetActive(false);
            }

            abilityButton.scrollingHighlighted = false;
            abilityButton.scrollingHighlighted2 = false;
            abilityButton.scrollingHighlighted3 = false;
            SpriteState spriteState = default(SpriteState);
            spriteState.highlightedSprite = abilityButton.solidObjectButton;
            abilityButton.button.spriteState = spriteState;
            abilityButton.button.interactable = true;
        }

        // Emptied so the loops below add buttons from index 0, keeping each list index equal to
        // the button's scrollingButtonNum.
        buttonsTraits.Clear();
        buttonsItems.Clear();
        buttonsAbilities.Clear();

        // Every details pane starts blank with its image hidden until a button is highlighted.
        detailsTitleLoad.text = string.Empty;
        detailsTextLoad.text = string.Empty;
        detailsImageLoad.gameObject.SetActive(false);
        detailsTitleTraits.text = string.Empty;
        detailsTextTraits.text = string.Empty;
        detailsImageTraits.gameObject.SetActive(false);
        detailsTitleItems.text = string.Empty;
        detailsTextItems.text = string.Empty;
        detailsImageItems.gameObject.SetActive(false);
        detailsTitleAbilities.text = string.Empty;
        detailsTextAbilities.text = string.Empty;
        detailsImageAbilities.gameObject.SetActive(false);

        SetInstructionText();

        // Twitch voting restarts each open: the countdown limit is copied from the shared
        // functions, and a fresh array of 20 zero vote counts replaces the old one.
        twitchCountdownLimit = gc.twitchFunctions.twitchCountdownLimit;
        twitchButtonNum = 0;
        gc.twitchFunctions.voteCount = new int[20];

        timeOnMenu = 0;

        // Input is enabled again, and the CanvasGroup lets the screen receive pointer raycasts.
        canPressButtons = true;
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        // Cleared here, so the unlock data is saved after the loops only if a call made between
        // here and that check sets it.
        needSave = false;

        smallTraitList.Clear();
        smallRewardList.Clear();
        smallLevelFeelingList.Clear();

        // The first button is centred half a row below the top, and each later button is one
        // yOffset lower; with yOffset 60 the rows sit at -30, -90, -150 and so on.
        float buttonY = -(yOffset / 2);

        // Content heights match the loop counts below: traits and items build count + 1 rows,
        // abilities build count rows. For example, 12 traits with yOffset 60 gives 13 × 60 = 780.
        // The load list keeps its current totalSizeLoad.
        totalSizeTraits = (numButtonsTraits + 1) * yOffset;
        totalSizeItems = (numButtonsItems + 1) * yOffset;
        totalSizeAbilities = (numButtonsAbilities) * yOffset;
        RectTransform loadRect = contentLoad.GetComponent<RectTransform>();
        loadRect.sizeDelta = new Vector2(loadRect.rect.width, totalSizeLoad);

        RectTransform traitsRect = contentTraits.GetComponent<RectTransform>();
        traitsRect.sizeDelta = new Vector2(traitsRect.rect.width, totalSizeTraits);

        RectTransform itemsRect = contentItems.GetComponent<RectTransform>();
        itemsRect.sizeDelta = new Vector2(itemsRect.rect.width, totalSizeItems);

        RectTransform abilitiesRect = contentAbilities.GetComponent<RectTransform>();
        abilitiesRect.sizeDelta = new Vector2(abilitiesRect.rect.width, totalSizeAbilities);

        // Started before the buttons are added, but the coroutine yields a frame before reading
        // the lists, so it sees every button added by the loops below.
        StartCoroutine(MakeButtonsVisible());

        // Runs numButtonsTraits + 1 times, so buttonCacheTraits and listUnlocksTraits each need at
        // least that many entries. Each cached button is reactivated and placed, and its scrolling
        // fields are cleared before SetupTraits fills it with the unlock at the same index.
        for (int j = 0; j < numButtonsTraits + 1; j++)
        {
            GameObject gameObject = buttonCacheTraits[j];
            gameObject.SetActive(value: true);
            ButtonHelper buttonHelper = gameObject.GetComponent<ButtonHelper>();
            buttonHelper.transform.localScale = new Vector3(1f, 1f, 1f);
            buttonHelper.transform.localPosition = new Vector3(0f, buttonY, 0f);
            buttonHelper.mainGUI = agent.mainGUI;
            buttonHelper.worldSpaceGUI = agent.worldSpaceGUI;
            buttonHelper.characterCreation = this;
            buttonHelper.myText.resizeTextForBestFit = true;
            buttonHelper.scrollingButtonNum = j;
            buttonHelper.agent = agent;
            buttonHelper.scrollingButtonUnlock = null;
            buttonHelper.scrollingButtonItem = null;
            buttonHelper.scrollingButtonAgentName = string.Empty;
            buttonHelper.scrollingButtonLevelFeeling = string.Empty;
            // Starts transparent; MakeButtonsVisible raises alpha to 1 a frame later.
            buttonHelper.GetComponent<CanvasGroup>().alpha = 0;
            buttonsTraits.Add(buttonHelper);
            buttonY -= yOffset;

            SetupTraits(buttonHelper, listUnlocksTraits[j]);
        }

        // Each list restarts at the top row because the lists have separate content panels.
        buttonY = -(yOffset / 2);
        // Same rebuild for items, also count + 1 rows, drawn from buttonCacheItems and filled by
        // SetupItems.
        for (int j = 0; j < numButtonsItems + 1; j++)
        {
            GameObject gameObject = buttonCacheItems[j];
            gameObject.SetActive(value: true);
            ButtonHelper buttonHelper = gameObject.GetComponent<ButtonHelper>();
            buttonHelper.transform.localScale = new Vector3(1f, 1f, 1f);
            buttonHelper.transform.localPosition = new Vector3(0f, buttonY, 0f);
            buttonHelper.mainGUI = agent.mainGUI;
            buttonHelper.worldSpaceGUI = agent.worldSpaceGUI;
            buttonHelper.characterCreation = this;
            buttonHelper.myText.resizeTextForBestFit = true;
            buttonHelper.scrollingButtonNum = j;
            buttonHelper.agent = agent;
            buttonHelper.scrollingButtonUnlock = null;
            buttonHelper.scrollingButtonItem = null;
            buttonHelper.scrollingButtonAgentName = string.Empty;
            buttonHelper.scrollingButtonLevelFeeling = string.Empty;
            buttonHelper.GetComponent<CanvasGroup>().alpha = 0;
            buttonsItems.Add(buttonHelper);
            buttonY -= yOffset;

            SetupItems(buttonHelper, listUnlocksItems[j]);
        }

        buttonY = -(yOffset / 2);
        // Abilities build exactly numButtonsAbilities rows, matching totalSizeAbilities above.
        for (int j = 0; j < numButtonsAbilities; j++)
        {
            GameObject gameObject = buttonCacheAbilities[j];
            gameObject.SetActive(value: true);
            ButtonHelper buttonHelper = gameObject.GetComponent<ButtonHelper>();
            buttonHelper.transform.localScale = new Vector3(1f, 1f, 1f);
            buttonHelper.transform.localPosition = new Vector3(0f, buttonY, 0f);
            buttonHelper.mainGUI = agent.mainGUI;
            buttonHelper.worldSpaceGUI = agent.worldSpaceGUI;
            buttonHelper.characterCreation = this;
            buttonHelper.myText.resizeTextForBestFit = true;
            buttonHelper.scrollingButtonNum = j;
            buttonHelper.agent = agent;
            buttonHelper.scrollingButtonUnlock = null;
            buttonHelper.scrollingButtonItem = null;
            buttonHelper.scrollingButtonAgentName = string.Empty;
            buttonHelper.scrollingButtonLevelFeeling = string.Empty;
            buttonHelper.GetComponent<CanvasGroup>().alpha = 0;
            buttonsAbilities.Add(buttonHelper);
            buttonY -= yOffset;

            SetupAbilities(buttonHelper, listUnlocksAbilities[j]);
        }

        // Writes unlock data only when needSave was set during the button setup above.
        if (needSave)
        {
            gc.unlocks.SaveUnlockData();
        }

        // On the first open only, non-keyboard controllers get a default selection for every tab:
        // the first control of each panel and button 0 of each rebuilt list. Later opens keep the
        // remembered selections.
        if (!openedAlready)
        {
            openedAlready = true;
            if (agent.controllerType != "Keyboard")
            {
                curSelectedBasicDetails = characterName.GetComponent<Selectable>();
                curSelectedAppearance = bodyTypeButton.GetComponent<Selectable>();
                curSelectedAttributes = enduranceButton.GetComponent<Selectable>();
                curSelectedTraits = buttonsTraits[0].GetComponent<Selectable>();
                curSelectedItems = buttonsItems[0].GetComponent<Selectable>();
                curSelectedAbilities = buttonsAbilities[0].GetComponent<Selectable>();
            }
        }
        // Gamepads on a list tab move focus to that list's first button, since the previous
        // buttons were replaced. The three form tabs keep the selection restored earlier, and Load
        // uses the first load button.
        if (agent.controllerType == "Gamepad")
        {
            switch (selectedSpace)
            {
                case "BasicDetails":
                case "Appearance":
                case "Attributes":
                    break;

                case "Load":
                    agent.mainGUI.curSelected = buttonsLoad[0].GetComponent<Selectable>();
                    break;

                case "Traits":
                    agent.mainGUI.curSelected = buttonsTraits[0].GetComponent<Selectable>();
                    curSelectedTraits = agent.mainGUI.curSelected;
                    break;

                case "Items":
                    agent.mainGUI.curSelected = buttonsItems[0].GetComponent<Selectable>();
                    curSelectedItems = agent.mainGUI.curSelected;
                    break;

                case "Abilities":
                    agent.mainGUI.curSelected = buttonsAbilities[0].GetComponent<Selectable>();
                    curSelectedAbilities = agent.mainGUI.curSelected;
                    break;
            }
            // Focus always restarts at child 0.
            agent.mainGUI.curSelectedChild = 0;
        }

        // All four scrollbars are set to the same end value, 1, on every open.
        scrollBarLoad.value = 1;
        scrollBarTraits.value = 1;
        scrollBarItems.value = 1;
        scrollBarAbilities.value = 1;
    }

    /// <summary>
    /// Waits one frame with yield return null, then makes every trait, item and ability button
    /// fully opaque. The lists are read only after the wait, so buttons added in the same frame the
    /// coroutine started are included.
    /// </summary>
    public IEnumerator MakeButtonsVisible()
    {
        yield return null;
        foreach (ButtonHelper item in buttonsTraits)
        {
            item.GetComponent<CanvasGroup>().alpha = 1;
        }
        foreach (ButtonHelper item in buttonsItems)
        {
            item.GetComponent<CanvasGroup>().alpha = 1;
        }
        foreach (ButtonHelper item in buttonsAbilities)
        {
            item.GetComponent<CanvasGroup>().alpha = 1;
        }
    }

    /// <summary>
    /// The same one-frame delay and reveal, but for the load list buttons; OpenCharacterCreation
    /// does not start this one.
    /// </summary>
    public IEnumerator MakeButtonsVisible2()
    {
        yield return null;
        foreach (ButtonHelper item in buttonsLoad)
        {
            item.GetComponent<CanvasGroup>().alpha = 1;
        }
    }
}
