/*
 * Runs the character-creation screen's save, load and delete flow for custom characters, along
 * with the modal prompts around it. Each character is one binary-serialized SaveCharacterData file
 * in a Characters folder, under persistentDataPath or, on Windows with usingMyDocuments set, under
 * My Documents. Console builds route the same reads and writes through gc.consoleFunctions
 * instead. From there the data comes back through OpenLoad2, LoadCharacter2 or
 * LoadCharacterLight2, which finish the work the desktop path does inline. The menus share
 * selectedSpace and several previous-selection fields: each Open method stores the current space
 * and GUI selections, and the matching Close or Do method restores them. Every open and close
 * starts CantPressButtons, a one-frame lock that the Open and Close handlers check before doing
 * anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

public partial class CharacterCreation : MonoBehaviour
{
    /// <summary>
    /// Opens the load menu. It records where focus was so CloseLoad can restore it, scans the
    /// Characters folder, and lays out one reused button from buttonCacheLoad per file. On desktop
    /// it also attaches each file's deserialized data to its button.
    /// </summary>
    public void OpenLoad()
    {
        // Ignored during the one-frame lock that CantPressButtons sets after a menu change, so the
        // press that closed another menu can't also open this one.
        if (this.cantPressButtons)
        {
            return;
        }
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.loadMenu.gameObject.SetActive(true);
        this.previousSelectedSpace = this.selectedSpace;
        // DoDelete calls OpenLoad again while JustDeleted holds justDeleted for one frame.
        // Skipping the store then keeps the main GUI selection from the first opening, instead of
        // overwriting it with the load-menu focus DoDelete just restored.
        if (!this.justDeleted)
        {
            this.previousCurSelectedMainGUI = this.agent.mainGUI.curSelected;
        }
        this.previousCurSelectedMenuGUI = this.gc.menuGUI.curSelected;
        if (this.agent.controllerType == "Gamepad")
        {
            MainGUI mainGUI = this.agent.mainGUI;
            mainGUI.curSelectedChild = 0;
        }
        this.selectedSpace = "Load";
        // On console builds the path stays persistentDataPath and no folder is created here; the
        // listing below still reads this path.
        string text = Application.persistentDataPath;
        if (!this.gc.consoleVersion)
        {
            // Windows builds with usingMyDocuments keep saves under My Documents, while Mac, Linux
            // and the default case use persistentDataPath. The same rule is repeated in every
            // method here that builds a save path.
            if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
            {
                text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
            }
            if (!Directory.Exists(text + "/Characters/"))
            {
                DirectoryInfo directoryInfo = Directory.CreateDirectory(text + "/Characters/");
            }
        }
        DirectoryInfo directoryInfo2 = new DirectoryInfo(text + "/Characters/");
        // Every file in the folder becomes a row, whatever its extension, and numButtonsLoad is
        // that count.
        FileInfo[] files = directoryInfo2.GetFiles();
        this.numButtonsLoad = files.Length;
        // The scroll bar shows only when there are more files than fit. For example, 12 files with
        // numButtonsOnScreen at 10 shows it, and exactly 10 hides it.
        if (this.numButtonsLoad <= this.numButtonsOnScreen)
        {
            this.scrollBarLoad.gameObject.SetActive(false);
        }
        else
        {
            this.scrollBarLoad.gameObject.SetActive(true);
        }
        // Resets every row from the previous opening to hidden, unhighlighted and clickable before
        // the list is rebuilt. The objects come from buttonCacheLoad and are reused, not
        // destroyed.
        foreach (ButtonHelper buttonHelper in this.buttonsLoad)
        {
            if (buttonHelper != null)
            {
                buttonHelper.gameObject.SetActive(false);
            }
            buttonHelper.scrollingHighlighted = false;
            buttonHelper.scrollingHighlighted2 = false;
            buttonHelper.scrollingHighlighted3 = false;
            SpriteState spriteState = default(SpriteState);
            spriteState.highlightedSprite = buttonHelper.solidObjectButton;
            buttonHelper.button.spriteState = spriteState;
            buttonHelper.button.interactable = true;
        }
        this.buttonsLoad.Clear();
        // Content height is one yOffset per row; for example, 8 files with yOffset 60 make the
        // content rect 480 tall. The scroll bar is put back to 1 on each opening.
        this.totalSizeLoad = this.numButtonsLoad * this.yOffset;
        RectTransform component = this.contentLoad.GetComponent<RectTransform>();
        Rect rect = component.rect;
        component.sizeDelta = new Vector2(rect.width, this.totalSizeLoad);
        this.scrollBarLoad.value = 1f;
        base.StartCoroutine(this.MakeButtonsVisible2());
        // Rows are centred in their slots: the first sits at -yOffset/2 and each later one yOffset
        // lower. With yOffset 60 the rows land at -30, -90, -150 and so on.
        float num = -(this.yOffset / 2f);
        // Counts console load callbacks in OpenLoad2, so it restarts from zero on each opening.
        this.openLoadCount = 0;
        for (int i = 0; i < this.numButtonsLoad; i++)
        {
            // Rows are taken from the cache by index, so buttonCacheLoad needs at least
            // numButtonsLoad entries.
            GameObject gameObject = this.buttonCacheLoad[i];
            gameObject.SetActive(true);
            ButtonHelper component2 = gameObject.GetComponent<ButtonHelper>();
            component2.transform.localScale = new Vector3(1f, 1f, 1f);
            component2.transform.localPosition = new Vector3(0f, num, 0f);
            component2.mainGUI = this.agent.mainGUI;
            component2.worldSpaceGUI = this.agent.worldSpaceGUI;
            component2.characterCreation = this;
            component2.myText.resizeTextForBestFit = true;
            // The row index stored here is the same i that the console LoadData call below passes
            // along.
            component2.scrollingButtonNum = i;
            component2.agent = this.agent;
            component2.scrollingButtonUnlock = null;
            component2.scrollingButtonItem = null;
            component2.scrollingButtonAgentName = string.Empty;
            component2.scrollingButtonLevelFeeling = string.Empty;
            component2.GetComponent<CanvasGroup>().alpha = 0f;
            this.buttonsLoad.Add(component2);
            num -= this.yOffset;
            // The label and lookup key are the file name with a trailing .dat removed, so
            // Rogue.dat becomes Rogue; names without that suffix stay whole.
            string text2 = Regex.Replace(Convert.ToString(files[i].Name), "\\.dat$", string.Empty);
            component2.scrollingButtonType = text2;
            component2.myText.text = component2.scrollingButtonType;
            component2.scrollingHighlighted = false;
            component2.scrollingHighlighted2 = false;
            component2.scrollingHighlighted3 = false;
            SpriteState spriteState2 = default(SpriteState);
            spriteState2.highlightedSprite = component2.solidObjectButton;
            component2.button.spriteState = spriteState2;
            component2.button.interactable = true;
            SaveCharacterData saveCharacterData = null;
            // Console builds hand the read to consoleFunctions with a Ch_-prefixed key, naming
            // OpenLoad as the caller, and leave the row's data unset here. Desktop builds read the
            // file synchronously in the else branch.
            if (this.gc.consoleVersion)
            {
                this.gc.consoleFunctions.LoadData("Ch_" + text2, "OpenLoad", false, i);
            }
            else
            {
                if (File.Exists(text + "/Characters/" + component2.scrollingButtonType + ".dat"))
                {
                    // An unreadable file only logs an error; its row is still listed, with null
                    // saveCharacterData. Type resolution during deserialization goes through the
                    // SaveDataBinder.CharacterFile binder.
                    try
                    {
                        BinaryFormatter binaryFormatter = new BinaryFormatter();
                        binaryFormatter.Binder = SaveDataBinder.CharacterFile;
                        FileStream fileStream = File.Open(text + "/Characters/" + component2.scrollingButtonType + ".dat", FileMode.Open);
                        saveCharacterData = (SaveCharacterData)binaryFormatter.Deserialize(fileStream);
                        fileStream.Close();
                    }
                    catch
                    {
                        Debug.LogError("Couldn't load character data!");
                    }
                }
                component2.saveCharacterData = saveCharacterData;
            }
        }
        // With a gamepad, focus moves to the first row; with an empty folder, focus is left where
        // it was.
        if (this.buttonsLoad.Count > 0 && this.agent.controllerType == "Gamepad")
        {
            MainGUI mainGUI2 = this.agent.mainGUI;
            mainGUI2.curSelected = this.buttonsLoad[0].GetComponent<Selectable>();
        }
        // Locks input for one frame so the press that opened the menu isn't also read as a click
        // on a new row.
        base.StartCoroutine(this.CantPressButtons());
    }

    /// <summary>
    /// Console callback for the loads that OpenLoad starts. Only the call that brings openLoadCount
    /// up to buttonsLoad.Count acts. It casts mySaveObject and stores it on the first row whose
    /// scrollingButtonNum equals its list position, then stops. buttonNum isn't read.
    /// </summary>
    public void OpenLoad2(int buttonNum, object mySaveObject)
    {
        this.openLoadCount++;
        if (this.openLoadCount == this.buttonsLoad.Count)
        {
            SaveCharacterData saveCharacterData = (SaveCharacterData)mySaveObject;
            for (int i = 0; i < this.buttonsLoad.Count; i++)
            {
                if (this.buttonsLoad[i].scrollingButtonNum == i)
                {
                    this.buttonsLoad[i].saveCharacterData = saveCharacterData;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Closes the load menu and puts back the space and selections that OpenLoad saved. Delete mode
    /// is switched off so the next opening starts in normal mode. The hover flags on the delete and
    /// cancel buttons are cleared so neither stays marked.
    /// </summary>
    public void CloseLoad()
    {
        if (this.cantPressButtons)
        {
            return;
        }
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "CloseMenu");
        this.loadMenu.gameObject.SetActive(false);
        this.SetDeleteMode(false);
        this.selectedSpace = this.previousSelectedSpace;
        this.deleteButton.mouseEnteredSlot = false;
        this.cancelButton2.mouseEnteredSlot = false;
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUI;
        }
        this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        base.StartCoroutine(this.CantPressButtons());
    }

    /// <summary>
    /// Shows the delete confirmation for myCurDeleting. The space and main GUI selection go into
    /// the separate ...Load fields, which keeps what OpenLoad stored for leaving the load menu.
    /// previousCurSelectedMenuGUI is shared and is overwritten here.
    /// </summary>
    public void OpenDeletePrompt(string myCurDeleting)
    {
        if (this.cantPressButtons)
        {
            return;
        }
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.deletePrompt.gameObject.SetActive(true);
        this.previousSelectedSpaceLoad = this.selectedSpace;
        this.previousCurSelectedMainGUILoad = this.agent.mainGUI.curSelected;
        this.previousCurSelectedMenuGUI = this.gc.menuGUI.curSelected;
        this.selectedSpace = "DeletePrompt";
        this.curDeleting = myCurDeleting;
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = null;
        }
        // Menu focus lands on the child found by the name NoButton, so the first confirm press
        // picks that option rather than deleting.
        this.gc.menuGUI.curSelected = this.deletePrompt.Find("NoButton").GetComponent<Selectable>();
        base.StartCoroutine(this.CantPressButtons());
    }

    /// <summary>
    /// Cancels the delete prompt and returns to the load menu through the ...Load fields saved by
    /// OpenDeletePrompt.
    /// </summary>
    public void CloseDeletePrompt()
    {
        if (this.cantPressButtons)
        {
            return;
        }
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.deletePrompt.gameObject.SetActive(false);
        this.selectedSpace = this.previousSelectedSpaceLoad;
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUILoad;
        }
        this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        base.StartCoroutine(this.CantPressButtons());
        // Clears the hover flag on every MenuButtonHelper under the prompt so none shows as
        // hovered the next time the prompt opens. DoSave, DoClearCharacter and DoDelete do the
        // same for their prompts.
        foreach (object obj in this.deletePrompt.transform)
        {
            Transform transform = (Transform)obj;
            if (transform.GetComponent<MenuButtonHelper>())
            {
                transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
    }

    /// <summary>
    /// Sets cantPressButtons for one frame. The flag goes true at once, the yield waits a frame,
    /// and then it clears. Starting it twice in the same frame just clears it twice a frame later.
    /// </summary>
    private IEnumerator CantPressButtons()
    {
        this.cantPressButtons = true;
        yield return null;
        this.cantPressButtons = false;
        yield break;
    }

    /// <summary>
    /// Shows a message found by looking up notificationType in the Interface names of nameDB. Which
    /// previous-space field is filled depends on whether the load menu is open. CloseNotification
    /// makes the same check, so the load menu's open state must not change while the message is up.
    /// </summary>
    public void OpenNotification(string notificationType)
    {
        if (this.cantPressButtons)
        {
            return;
        }
        this.notification.transform.Find("Text").GetComponent<Text>().text = this.gc.nameDB.GetName(notificationType, "Interface");
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.notification.gameObject.SetActive(true);
        if (this.loadMenu.gameObject.activeSelf)
        {
            this.previousSelectedSpaceLoad = this.selectedSpace;
        }
        else
        {
            this.previousSelectedSpace = this.selectedSpace;
        }
        // The main and menu GUI selections go into the shared fields whichever menu is open, not
        // into the ...Load ones.
        this.previousCurSelectedMainGUI = this.agent.mainGUI.curSelected;
        this.previousCurSelectedMenuGUI = this.gc.menuGUI.curSelected;
        this.selectedSpace = "Notification";
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = null;
        }
        this.gc.menuGUI.curSelected = this.notification.Find("OKButton").GetComponent<Selectable>();
        base.StartCoroutine(this.CantPressButtons());
    }

    /// <summary>
    /// Hides the notification and returns to the space and selections OpenNotification stored,
    /// reading previousSelectedSpaceLoad only when the load menu is still active.
    /// </summary>
    public void CloseNotification()
    {
        if (this.cantPressButtons)
        {
            return;
        }
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.notification.gameObject.SetActive(false);
        if (this.loadMenu.gameObject.activeSelf)
        {
            this.selectedSpace = this.previousSelectedSpaceLoad;
        }
        else
        {
            this.selectedSpace = this.previousSelectedSpace;
        }
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUI;
        }
        this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        base.StartCoroutine(this.CantPressButtons());
    }

    /// <summary>
    /// Saves, hides the save prompt, then leaves character creation. If SaveCharacter opened a
    /// notification, selectedSpace is Notification and everything after the save is skipped, so the
    /// editor stays open behind the message.
    /// </summary>
    public void DoSave()
    {
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.SaveCharacter();
        this.savePrompt.gameObject.SetActive(false);
        if (this.selectedSpace != "Notification")
        {
            this.selectedSpace = this.previousSelectedSpace;
            if (this.agent.controllerType == "Gamepad")
            {
                this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUI;
            }
            this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
            // The character-select screen is told about slotNumber only after SaveCharacter has
            // stored the name and data in sessionDataBig for that slot.
            this.agent.mainGUI.characterSelectScript.AddCustomCharacter(this.slotNumber);
            this.openedAlready = false;
            this.showingCharacterCreation = false;
            foreach (object obj in this.savePrompt.transform)
            {
                Transform transform = (Transform)obj;
                if (transform.GetComponent<MenuButtonHelper>())
                {
                    transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
                }
            }
            this.CloseCharacterCreation();
        }
    }

    /// <summary>
    /// Loads characterName into the editor. DoLoad2 then closes the load menu once the data is in.
    /// </summary>
    public void DoLoad(string characterName)
    {
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.LoadCharacter(characterName, false);
        base.StartCoroutine(this.DoLoad2());
    }
    /// <summary>
    /// Blocks interface input while a load is pending. Desktop loads finish inside LoadCharacter,
    /// so the wait loop doesn't run. Console builds wait frame by frame until LoadCharacter2 sets
    /// loadedCharacter.
    /// </summary>
    private IEnumerator DoLoad2()
    {
        this.gc.mainGUI.noInterfaceControlExternal = true;
        this.cantPressButtons = true;
        if (this.gc.consoleVersion)
        {
            while (!this.loadedCharacter)
            {
                yield return null;
            }
        }
        this.gc.mainGUI.noInterfaceControlExternal = false;
        this.cantPressButtons = false;
        // If loading failed and opened a notification, the load menu stays open under it so the
        // player returns to the list.
        if (!this.notification.gameObject.activeSelf)
        {
            this.loadMenu.gameObject.SetActive(false);
            this.selectedSpace = this.previousSelectedSpace;
            if (this.agent.controllerType == "Gamepad")
            {
                this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUI;
            }
            this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        }
        yield break;
    }

    /// <summary>
    /// Confirms clearing the current slot. The slot's character name is queued in
    /// removeCustomCharacters and character creation closes; no file is deleted here.
    /// </summary>
    public void DoClearCharacter()
    {
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.clearCharacterPrompt.gameObject.SetActive(false);
        this.selectedSpace = this.previousSelectedSpace;
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUI;
        }
        this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        this.removeCustomCharacters.Add(this.gc.sessionDataBig.customCharacterSlots[this.slotNumber]);
        this.openedAlready = false;
        this.showingCharacterCreation = false;
        foreach (object obj in this.clearCharacterPrompt.transform)
        {
            Transform transform = (Transform)obj;
            if (transform.GetComponent<MenuButtonHelper>())
            {
                transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        this.CloseCharacterCreation();
    }

    /// <summary>
    /// Deletes the file named by curDeleting, which OpenDeletePrompt set, then rebuilds the list by
    /// calling OpenLoad. JustDeleted runs up to its yield at once, so justDeleted is already true
    /// during that OpenLoad call.
    /// </summary>
    public void DoDelete()
    {
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "OpenMenu");
        this.DeleteCharacterData();
        base.StartCoroutine(this.JustDeleted());
        this.deletePrompt.gameObject.SetActive(false);
        // This is the space from before the load menu. OpenLoad stores it again as
        // previousSelectedSpace and then switches to Load, so the load menu's way out is kept.
        this.selectedSpace = this.previousSelectedSpace;
        if (this.agent.controllerType == "Gamepad")
        {
            this.agent.mainGUI.curSelected = this.previousCurSelectedMainGUILoad;
        }
        this.gc.menuGUI.curSelected = this.previousCurSelectedMenuGUI;
        // The deleted name is queued in removeCustomCharacters, just as DoClearCharacter queues a
        // cleared slot.
        this.removeCustomCharacters.Add(this.curDeleting);
        foreach (object obj in this.deletePrompt.transform)
        {
            Transform transform = (Transform)obj;
            if (transform.GetComponent<MenuButtonHelper>())
            {
                transform.GetComponent<MenuButtonHelper>().mouseEnteredSlot = false;
            }
        }
        this.OpenLoad();
    }

    /// <summary>
    /// Holds justDeleted true for one frame, the same way CantPressButtons handles its flag.
    /// </summary>
    private IEnumerator JustDeleted()
    {
        this.justDeleted = true;
        yield return null;
        this.justDeleted = false;
        yield break;
    }

    /// <summary>
    /// Writes the editor's current character under nameChosen, to a file on desktop or through
    /// consoleFunctions on console. It then records the character in sessionDataBig for slotNumber
    /// and saves unlock data. Any exception is logged and shown as a CantSaveCharacterData
    /// notification, and the slot is left unchanged.
    /// </summary>
    public void SaveCharacter()
    {
        try
        {
            bool flag = false;
            string text = Application.persistentDataPath;
            if (!this.gc.consoleVersion)
            {
                if (this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
                {
                    text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
                }
                // Creates the root first and then Characters. If Characters still doesn't exist,
                // the save stops with a CantCreateFile notification.
                if (!Directory.Exists(text))
                {
                    DirectoryInfo directoryInfo = Directory.CreateDirectory(text);
                }
                if (!Directory.Exists(text + "/Characters/"))
                {
                    DirectoryInfo directoryInfo2 = Directory.CreateDirectory(text + "/Characters/");
                }
                if (!Directory.Exists(text + "/Characters/"))
                {
                    Debug.LogError("Could not create directory");
                    this.OpenNotification("CantCreateFile");
                    return;
                }
            }
            SaveCharacterData saveCharacterData = new SaveCharacterData();
            saveCharacterData.characterName = this.nameChosen;
            saveCharacterData.characterDescription = this.descriptionChosen;
            saveCharacterData.bodyType = this.bodyType;
            saveCharacterData.bodyColorName = this.bodyColor;
            saveCharacterData.hairType = this.hairType;
            saveCharacterData.hairColorName = this.hairColor;
            saveCharacterData.facialHair = this.facialHair;
            saveCharacterData.skinColorName = this.skinColor;
            saveCharacterData.legsColorName = this.legsColor;
            saveCharacterData.eyesType = this.eyesType;
            saveCharacterData.eyesColorName = this.eyesColor;
            saveCharacterData.startingHeadPiece = this.startingHeadPiece;
            saveCharacterData.endurance = this.endurance;
            saveCharacterData.strength = this.strength;
            saveCharacterData.accuracy = this.accuracy;
            saveCharacterData.speed = this.speed;
            // Traits and items are stored by unlockName only; LoadCharacter2 rebuilds the Unlock
            // objects from these names.
            foreach (Unlock unlock in this.traitsChosen)
            {
                saveCharacterData.traits.Add(unlock.unlockName);
            }
            foreach (Unlock unlock2 in this.itemsChosen)
            {
                saveCharacterData.items.Add(unlock2.unlockName);
            }
            saveCharacterData.specialAbility = this.abilityChosen;
            // exceededPoints is set when any budget is over. For example, usedPoints 12 against
            // totalPoints 10 sets it even when the item and trait counts are within their limits.
            if (this.usedPoints > this.totalPoints || this.itemCount > this.itemLimit || this.traitCount > this.traitLimit)
            {
                saveCharacterData.exceededPoints = true;
            }
            else
            {
                saveCharacterData.exceededPoints = false;
            }
            if (this.gc.consoleVersion)
            {
                this.gc.consoleFunctions.SaveData(saveCharacterData, "Ch_" + this.nameChosen);
            }
            else
            {
                // flag marks a new name. A new file is written straight to its final path. An
                // existing one is written to Temp.dat first, and File.Replace then swaps it in,
                // keeping the old file as Backup plus the name in BackupData. LoadCharacter falls
                // back to that copy when the main file fails.
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                FileStream fileStream = null;
                if (!File.Exists(text + "/Characters/" + this.nameChosen + ".dat"))
                {
                    flag = true;
                    fileStream = File.Create(text + "/Characters/" + this.nameChosen + ".dat");
                }
                else
                {
                    fileStream = File.Create(text + "/Characters/Temp.dat");
                }
                binaryFormatter.Serialize(fileStream, saveCharacterData);
                fileStream.Close();
                if (!flag)
                {
                    File.Replace(text + "/Characters/Temp.dat", text + "/Characters/" + this.nameChosen + ".dat", text + "/BackupData/Backup" + this.nameChosen + ".dat");
                }
            }
            // Reached only after the write succeeded; a throw above skips to the catch before the
            // slot is touched.
            this.gc.sessionDataBig.customCharacterSlots[this.slotNumber] = this.nameChosen;
            this.gc.sessionDataBig.customCharacterSlotsDetails[this.slotNumber] = saveCharacterData;
            this.gc.unlocks.SaveUnlockData();
        }
        catch
        {
            Debug.LogError("Couldn't save character data!");
            this.OpenNotification("CantSaveCharacterData");
        }
    }
    /// <summary>
    /// Loads only a character-select slot's saved data, without touching the editor fields.
    /// secondTry switches the path to the BackupData copy. Console builds pass the key, the caller
    /// name LoadCharacterLight, secondTry and slotNum to consoleFunctions. Desktop builds check
    /// that the file exists and pass the result to LoadCharacterLight2.
    /// </summary>
    public void LoadCharacterLight(int slotNum, bool secondTry)
    {
        string slotName = gc.sessionDataBig.customCharacterSlots[slotNum];
        gc = GameController.gameController;
        string text = Application.persistentDataPath;
        if (!gc.consoleVersion && gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        }
        string text2 = "/Characters/" + slotName + ".dat";
        if (secondTry)
        {
            text2 = "/BackupData/Backup" + slotName + ".dat";
        }
        if (gc.consoleVersion)
        {
            gc.consoleFunctions.LoadData("Ch_" + slotName, "LoadCharacterLight", secondTry, slotNum);
            return;
        }
        if (File.Exists(text + text2))
        {
            LoadCharacterLight2(slotNum, secondTry, true, null);
            return;
        }
        LoadCharacterLight2(slotNum, secondTry, false, null);
    }

    /// <summary>
    /// Finishes a slot load: characterLoaded tells whether data arrived, and foundFile false marks
    /// the slot as not loaded without reading. A failed first read retries once through
    /// LoadCharacterLight with secondTry true, while a failed backup read only logs.
    /// </summary>
    public void LoadCharacterLight2(int slotNum, bool secondTry, bool foundFile, object mySaveObject)
    {
        string slotName = gc.sessionDataBig.customCharacterSlots[slotNum];
        gc = GameController.gameController;
        string text = Application.persistentDataPath;
        if (!gc.consoleVersion && gc.usingMyDocuments && !gc.macVersion && !gc.linuxVersion)
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        }
        string text2 = "/Characters/" + slotName + ".dat";
        if (secondTry)
        {
            text2 = "/BackupData/Backup" + slotName + ".dat";
        }
        SaveCharacterData saveCharacterData = null;
        // Set before reading, so the slot counts as attempted on every outcome, including the
        // early return after a retry.
        gc.mainGUI.characterSelectScript.attemptedCharacterLoad[slotNum] = true;
        if (foundFile)
        {
            try
            {
                if (gc.consoleVersion)
                {
                    // On console, mySaveObject already carries the data. A null cast gives null,
                    // and an object of another type throws into the catch.
                    saveCharacterData = (SaveCharacterData)mySaveObject;
                }
                else
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = SaveDataBinder.CharacterFile;
                    FileStream fileStream = File.Open(text + text2, FileMode.Open);
                    saveCharacterData = (SaveCharacterData)binaryFormatter.Deserialize(fileStream);
                    fileStream.Close();
                }
            }
            catch
            {
                if (!secondTry)
                {
                    Debug.LogError("Failed to Load SavedGame.dat, Trying Backup");
                    this.LoadCharacterLight(slotNum, true);
                    // Returning here lets the retry's own result decide characterLoaded; falling
                    // through would mark the slot false with this call's null data.
                    return;
                }
                else
                {
                    Debug.LogError("Failed to Load Character Data for " + slotName + "!");
                }
            }
        }
        if (saveCharacterData != null)
        {
            gc.sessionDataBig.customCharacterSlotsDetails[slotNum] = saveCharacterData;
            gc.mainGUI.characterSelectScript.characterLoaded[slotNum] = true;
            return;
        }
        gc.mainGUI.characterSelectScript.characterLoaded[slotNum] = false;
        return;
    }

    /// <summary>
    /// Loads a character into the editor by name. gc is refreshed from
    /// GameController.gameController first. Console builds go through consoleFunctions with a Ch_
    /// key and the caller name LoadCharacter, and desktop builds check the file and call
    /// LoadCharacter2.
    /// </summary>
    public void LoadCharacter(string characterName, bool secondTry)
    {
        this.gc = GameController.gameController;
        string text = Application.persistentDataPath;
        if (!this.gc.consoleVersion && this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        }
        string text2 = "/Characters/" + characterName + ".dat";
        if (secondTry)
        {
            text2 = "/BackupData/Backup" + characterName + ".dat";
        }
        if (this.gc.consoleVersion)
        {
            this.gc.consoleFunctions.LoadData("Ch_" + characterName, "LoadCharacter", secondTry);
            return;
        }
        if (File.Exists(text + text2))
        {
            this.LoadCharacter2(characterName, secondTry, true, null);
            return;
        }
        this.LoadCharacter2(characterName, secondTry, false, null);
    }

    /// <summary>
    /// Applies loaded data to the editor. loadedCharacter is set at the start, even when nothing is
    /// found or the read fails, and that flag is what DoLoad2 waits on for console builds.
    /// </summary>
    public void LoadCharacter2(string characterName, bool secondTry, bool foundFile, object mySaveObject)
    {
        this.gc = GameController.gameController;
        string text = Application.persistentDataPath;
        if (!this.gc.consoleVersion && this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
        {
            text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        }
        string text2 = "/Characters/" + characterName + ".dat";
        if (secondTry)
        {
            text2 = "/BackupData/Backup" + characterName + ".dat";
        }
        SaveCharacterData saveCharacterData = null;
        this.loadedCharacter = true;
        if (foundFile)
        {
            try
            {
                if (this.gc.consoleVersion)
                {
                    saveCharacterData = (SaveCharacterData)mySaveObject;
                }
                else
                {
                    BinaryFormatter binaryFormatter = new BinaryFormatter();
                    binaryFormatter.Binder = SaveDataBinder.CharacterFile;
                    FileStream fileStream = File.Open(text + text2, FileMode.Open);
                    saveCharacterData = (SaveCharacterData)binaryFormatter.Deserialize(fileStream);
                    fileStream.Close();
                }
            }
            catch
            {
                // There is no return after this retry. The retry applies the backup data itself,
                // and then this call carries on with null data and changes nothing more.
                if (!secondTry)
                {
                    Debug.LogError("Failed to Load Character Data for " + characterName + ", Trying Backup");
                    this.LoadCharacter(characterName, true);
                }
                else
                {
                    Debug.LogError("Failed to Load Character Data for " + characterName + "!");
                    // The player only sees the backup failure; a failed first attempt just logs
                    // and retries.
                    this.OpenNotification("CantLoadCharacterData");
                }
            }
        }
        if (saveCharacterData != null)
        {
            // Scalar fields are copied straight across. The lists are cleared and refilled by
            // looking each name up through gc.unlocks.GetUnlock, with Trait or Item as the
            // category.
            this.nameChosen = saveCharacterData.characterName;
            this.descriptionChosen = saveCharacterData.characterDescription;
            this.bodyType = saveCharacterData.bodyType;
            this.bodyColor = saveCharacterData.bodyColorName;
            this.hairType = saveCharacterData.hairType;
            this.hairColor = saveCharacterData.hairColorName;
            this.facialHair = saveCharacterData.facialHair;
            this.skinColor = saveCharacterData.skinColorName;
            this.legsColor = saveCharacterData.legsColorName;
            this.eyesType = saveCharacterData.eyesType;
            this.eyesColor = saveCharacterData.eyesColorName;
            this.startingHeadPiece = saveCharacterData.startingHeadPiece;
            this.endurance = saveCharacterData.endurance;
            this.strength = saveCharacterData.strength;
            this.accuracy = saveCharacterData.accuracy;
            this.speed = saveCharacterData.speed;
            this.traitsChosen.Clear();
            this.itemsChosen.Clear();
            foreach (string unlockName in saveCharacterData.traits)
            {
                this.traitsChosen.Add(this.gc.unlocks.GetUnlock(unlockName, "Trait"));
            }
            foreach (string unlockName2 in saveCharacterData.items)
            {
                this.itemsChosen.Add(this.gc.unlocks.GetUnlock(unlockName2, "Item"));
            }
            this.abilityChosen = saveCharacterData.specialAbility;
            // A null or empty eyesType becomes Eyes and a null or empty eyesColor becomes White,
            // so the appearance always has eye values to show.
            if (this.eyesType == string.Empty || this.eyesType == null)
            {
                this.eyesType = "Eyes";
            }
            if (this.eyesColor == string.Empty || this.eyesColor == null)
            {
                this.eyesColor = "White";
            }
            this.characterNameField.text = this.nameChosen;
            this.descriptionField.text = this.descriptionChosen;
            // Stats are kept zero-based but shown one-based; for example, endurance 2 displays as
            // 3.
            this.enduranceTextAmount.text = string.Empty + (this.endurance + 1);
            this.speedTextAmount.text = string.Empty + (this.speed + 1);
            this.strengthTextAmount.text = string.Empty + (this.strength + 1);
            this.accuracyTextAmount.text = string.Empty + (this.accuracy + 1);
            this.ShowSlotAgent();
            // Every trait, item and ability button is first reset to unselected, and the loops
            // further down mark only the ones in the loaded data. This stops the previous
            // character's choices from staying highlighted.
            foreach (ButtonHelper buttonHelper in this.buttonsTraits)
            {
                buttonHelper.scrollingHighlighted = false;
                buttonHelper.scrollingHighlighted2 = false;
                buttonHelper.scrollingHighlighted3 = false;
                SpriteState spriteState = default(SpriteState);
                spriteState.highlightedSprite = buttonHelper.solidObjectButton;
                buttonHelper.button.spriteState = spriteState;
                buttonHelper.button.interactable = true;
            }
            foreach (ButtonHelper buttonHelper2 in this.buttonsItems)
            {
                buttonHelper2.scrollingHighlighted = false;
                buttonHelper2.scrollingHighlighted2 = false;
                buttonHelper2.scrollingHighlighted3 = false;
                SpriteState spriteState2 = default(SpriteState);
                spriteState2.highlightedSprite = buttonHelper2.solidObjectButton;
                buttonHelper2.button.spriteState = spriteState2;
                buttonHelper2.button.interactable = true;
            }
            foreach (ButtonHelper buttonHelper3 in this.buttonsAbilities)
            {
                buttonHelper3.scrollingHighlighted = false;
                buttonHelper3.scrollingHighlighted2 = false;
                buttonHelper3.scrollingHighlighted3 = false;
                SpriteState spriteState3 = default(SpriteState);
                spriteState3.highlightedSprite = buttonHelper3.solidObjectButton;
                buttonHelper3.button.spriteState = spriteState3;
                buttonHelper3.button.interactable = true;
            }
            // A button counts as chosen when its scrollingButtonType equals a chosen unlock's
            // unlockName. Each button is checked against each chosen trait, and items are checked
            // the same way below.
            foreach (ButtonHelper buttonHelper4 in this.buttonsTraits)
            {
                foreach (Unlock unlock in this.traitsChosen)
                {
                    if (unlock.unlockName == buttonHelper4.scrollingButtonType)
                    {
                        buttonHelper4.scrollingHighlighted = true;
                        SpriteState spriteState4 = default(SpriteState);
                        spriteState4.highlightedSprite = buttonHelper4.solidObjectButtonSelected;
                        buttonHelper4.button.spriteState = spriteState4;
                    }
                }
            }
            foreach (ButtonHelper buttonHelper5 in this.buttonsItems)
            {
                foreach (Unlock unlock2 in this.itemsChosen)
                {
                    if (unlock2.unlockName == buttonHelper5.scrollingButtonType)
                    {
                        buttonHelper5.scrollingHighlighted = true;
                        SpriteState spriteState5 = default(SpriteState);
                        spriteState5.highlightedSprite = buttonHelper5.solidObjectButtonSelected;
                        buttonHelper5.button.spriteState = spriteState5;
                    }
                }
            }
            // Only one ability is stored, so this compares a single string instead of looping over
            // a list.
            foreach (ButtonHelper buttonHelper6 in this.buttonsAbilities)
            {
                if (this.abilityChosen == buttonHelper6.scrollingButtonType)
                {
                    buttonHelper6.scrollingHighlighted = true;
                    SpriteState spriteState6 = default(SpriteState);
                    spriteState6.highlightedSprite = buttonHelper6.solidObjectButtonSelected;
                    buttonHelper6.button.spriteState = spriteState6;
                }
            }
            // Runs last, so the point tally is built from the fully loaded stats, traits, items
            // and ability.
            this.CreatePointTallyText();
        }
    }

    /// <summary>
    /// Deletes only the main file for curDeleting and leaves the BackupData copy in place.
    /// File.Delete doesn't throw when the file is already gone.
    /// </summary>
    public void DeleteCharacterData()
    {
        string text = this.curDeleting;
        string text2 = Application.persistentDataPath;
        if (!this.gc.consoleVersion && this.gc.usingMyDocuments && !this.gc.macVersion && !this.gc.linuxVersion)
        {
            text2 = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Streets of Rogue";
        }
        File.Delete(text2 + "/Characters/" + text + ".dat");
    }

    /// <summary>
    /// Flips deleteMode through SetDeleteMode, so the button's tint and isRed flag change along
    /// with it.
    /// </summary>
    public void ToggleDeleteMode()
    {
        this.gc.audioHandler.PlayMust(this.gc.playerAgent, "MenuChangeOption");
        if (!this.deleteMode)
        {
            this.SetDeleteMode(true);
        }
        else
        {
            this.SetDeleteMode(false);
        }
    }

    /// <summary>
    /// Keeps deleteMode, the delete button's isRed flag and its tint in step; the two branches set
    /// two different fixed colours.
    /// </summary>
    public void SetDeleteMode(bool myMode)
    {
        this.deleteMode = myMode;
        if (this.deleteMode)
        {
            this.deleteButton.isRed = true;
            this.deleteButton.image.color = new Color32(197, 0, 94, byte.MaxValue);
            return;
        }
        this.deleteButton.isRed = false;
        this.deleteButton.image.color = new Color32(60, 56, 204, byte.MaxValue);
    }

    /// <summary>
    /// Runs only while the canvas is enabled, and drives gamepad navigation through menuGUI only in
    /// the listed spaces, never in Load or any other.
    /// </summary>
    private void Update()
    {
        if (!this.canvas.enabled)
        {
            return;
        }
        if (this.selectedSpace == "Appearance" || this.selectedSpace == "Attributes" || this.selectedSpace == "BasicDetails" || this.selectedSpace == "CancelPrompt" || this.selectedSpace == "DeletePrompt" || this.selectedSpace == "SavePrompt" || this.selectedSpace == "Notification" || this.selectedSpace == "ClearCharacterPrompt")
        {
            this.gc.menuGUI.GamepadNavigation();
        }
    }
}
