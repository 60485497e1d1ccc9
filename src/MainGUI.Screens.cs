/*
 * Opens and closes one player's full-screen interface panels: the big image, the big message, the
 * credits, the arcade panel, the stats screen, character select, the shared and personal scrolling
 * menus and character creation. Most Show methods play a sound, hide the rest of the GUI, enable
 * the panel's Canvas and set an opened flag before starting ShowInterfaceAnim. The matching Hide
 * methods stop the interaction with the linked object, clear the flag, and start HideInterfaceAnim
 * at most once through a justClosed flag. Some flags are written on every active player GUI
 * (gc.mainGUI to gc.mainGUI4), chosen by coopMode and fourPlayerMode. InitialCharacterSelect waits
 * on loading and menu state before opening character select or assigning a character.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Gives gameplay control back to the players: waits 0.1 seconds, then waits frame by frame
    /// until gc.loadCompleteEarly is true. It then clears noGameplayControl on player 1's GUI, on
    /// player 2's in co-op or four-player mode, and on players 3 and 4 in four-player mode.
    /// HideScrollingMenu and HideScrollingMenuPersonal start it.
    /// </summary>
    public IEnumerator ReturnFromTimescaleZero()
    {
        yield return new WaitForSeconds(0.1f);
        if (gc.loadCompleteEarly == false)
        {
            while (gc.loadCompleteEarly == false)
            {
                yield return null;
            }
        }
        gc.playerAgent.mainGUI.noGameplayControl = false;
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.playerAgent2.mainGUI.noGameplayControl = false;
            if (gc.fourPlayerMode)
            {
                gc.playerAgent3.mainGUI.noGameplayControl = false;
                gc.playerAgent4.mainGUI.noGameplayControl = false;
            }
        }
    }

    public void ShowBigImage(string textName, string imageName, string special, PlayfieldObject otherObject)
    {
        // The show sound plays before HideEverything runs.
        gc.audioHandler.Play((PlayfieldObject)agent, "ShowInterface");

        HideEverything();
        agent.worldSpaceGUI.HideEverything();

        //Enable bigImage and Interface
        bigImage.GetComponent<Canvas>().enabled = true;
        // The raycaster is enabled only when the first player (gc.playerAgent) uses the keyboard,
        // whatever this GUI's own agent uses, so mouse clicks can reach the panel.
        if (gc.playerAgent.controllerType == "Keyboard")
            bigImage.GetComponent<GraphicRaycaster>().enabled = true;

        //Change where it shows text
        bigImageScript.myText.text = textName;

        // imageName is only tested for emptiness. When it is non-empty, the image object is shown
        // with whatever sprite it already has.
        if (imageName != string.Empty)
        {
            bigImageScript.myImage.gameObject.SetActive(true);
        }
        else
        {
            bigImageScript.myImage.gameObject.SetActive(false);

            // An empty imageName also resets the hidden image's sprite to gr.gui[0].
            bigImageScript.myImage.sprite = gr.gui[0];
        }


        // In four-player mode the toolbar is hidden here, and HideBigImage shows it again only
        // while openedBigImage is still true.
        if (gc.fourPlayerMode)
            HideToolbarAndOtherInfo();

        // Kept so that HideBigImage can call StopInteraction on this object.
        bigImageScript.otherObject = otherObject;

        openedBigImage = true;

        StartCoroutine(ShowInterfaceAnim("BigImage"));
    }

    public void HideBigImage()
    {
        // The hide sound is skipped while "ShowInterface" is in soundsPlayingRecently, so opening
        // and closing quickly does not play both sounds on top of each other.
        if (openedBigImage == true && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface"))
            gc.audioHandler.Play((PlayfieldObject)agent, "HideInterface");

        if (bigImageScript.otherObject != null)
        {
            // Any exception from StopInteraction is swallowed. Because the reference is cleared
            // after the call, a throwing object stays referenced.
            try
            {
                bigImageScript.otherObject.StopInteraction();
                bigImageScript.otherObject = null;
            }
            catch
            {
            }
        }

        // This must run before openedBigImage is cleared below, or the toolbar would never come
        // back.
        if (gc.fourPlayerMode && openedBigImage)
            ShowToolbarAndOtherInfo();

        openedBigImage = false;

        // This method only sets justClosedBigImage. Until it is false again, later calls skip the
        // hide animation, although the sound, the interaction stop and the flag clearing still
        // run.
        if (justClosedBigImage == false)
        {
            justClosedBigImage = true;

            StartCoroutine(HideInterfaceAnim("BigImage"));
        }
    }

    /// <summary>
    /// Same flow as ShowBigImage, but for the bigMessage panel and its script, flag and animation
    /// name.
    /// </summary>
    public void ShowBigMessage(string textName, string imageName, string special, PlayfieldObject otherObject)
    {
        gc.audioHandler.Play((PlayfieldObject)agent, "ShowInterface");

        HideEverything();
        agent.worldSpaceGUI.HideEverything();

        //Enable bigMessage and Interface
        bigMessage.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            bigMessage.GetComponent<GraphicRaycaster>().enabled = true;

        //Change where it shows text
        bigMessageScript.myText.text = textName;

        if (imageName != string.Empty)
        {
            bigMessageScript.myImage.gameObject.SetActive(true);
        }
        else
        {
            bigMessageScript.myImage.gameObject.SetActive(false);

            bigMessageScript.myImage.sprite = gr.gui[0];
        }


        if (gc.fourPlayerMode)
            HideToolbarAndOtherInfo();

        bigMessageScript.otherObject = otherObject;

        openedBigMessage = true;

        StartCoroutine(ShowInterfaceAnim("BigMessage"));
    }

    /// <summary>
    /// Mirrors HideBigImage for the big message: conditional sound, guarded StopInteraction,
    /// toolbar restore in four-player mode, then a one-time hide animation.
    /// </summary>
    public void HideBigMessage()
    {
        if (openedBigMessage == true && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface"))
            gc.audioHandler.Play((PlayfieldObject)agent, "HideInterface");

        if (bigMessageScript.otherObject != null)
        {
            try
            {
                bigMessageScript.otherObject.StopInteraction();
                bigMessageScript.otherObject = null;
            }
            catch
            {
            }
        }

        if (gc.fourPlayerMode && openedBigMessage)
            ShowToolbarAndOtherInfo();

        openedBigMessage = false;

        if (justClosedBigMessage == false)
        {
            justClosedBigMessage = true;

            StartCoroutine(HideInterfaceAnim("BigMessage"));
        }
    }

    /// <summary>
    /// No sound plays and the other GUI is not hidden. The credits canvas is enabled, the roll is
    /// started, then the show animation runs.
    /// </summary>
    public void ShowCreditsList()
    {
        //Enable creditsList and Interface
        creditsListScript.creditsCanvas.enabled = true;

        openedCreditsList = true;

        creditsListScript.RollCredits();

        StartCoroutine(ShowInterfaceAnim("CreditsList"));
    }

    /// <summary>
    /// Stops the roll coroutine if one is running and clears rollingCredits. The canvas,
    /// openedCreditsList and any hide animation are not touched here.
    /// </summary>
    public void HideCreditsList()
    {
        if (creditsListScript.rollCreditsCoroutine != null)
            StopCoroutine(creditsListScript.rollCreditsCoroutine);
        creditsListScript.rollingCredits = false;
    }

    /// <summary>
    /// Hides the other GUI and enables the arcade canvas without a sound or a show animation.
    /// </summary>
    public void ShowArcadeGUI(string textName, string imageName, string special, PlayfieldObject otherObject)
    {
        HideEverything();
        agent.worldSpaceGUI.HideEverything();

        //Enable arcadeGUI and Interface
        arcadeGUI.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            arcadeGUI.GetComponent<GraphicRaycaster>().enabled = true;

        openedArcadeGUI = true;
    }

    /// <summary>
    /// Disables the canvas and raycaster directly instead of animating. justClosedArcadeGUI is only
    /// ever set to true here.
    /// </summary>
    public void HideArcadeGUI()
    {
        //Disable arcadeGUI and Interface
        arcadeGUI.GetComponent<Canvas>().enabled = false;
        arcadeGUI.GetComponent<GraphicRaycaster>().enabled = false;

        openedArcadeGUI = false;

        if (justClosedArcadeGUI == false)
        {
            justClosedArcadeGUI = true;
        }
    }

    /// <summary>
    /// Locks gameplay buttons before and after a one-second wait, then opens the stats screen. It
    /// copies agent.finishedLevel into gc.finishedLevel, which the scrolling-menu Hide methods
    /// check before unlocking the buttons.
    /// </summary>
    public IEnumerator ShowStatsScreenDelayed()
    {
        gc.playerControl.SetCantPressGameplayButtons("All", 1, 0);

        yield return new WaitForSeconds(1f);

        if (agent.finishedLevel)
        {
            gc.finishedLevel = true;
        }

        gc.playerControl.SetCantPressGameplayButtons("All", 1, 0);

        ShowStatsScreen();
    }

    public void ShowStatsScreen()
    {
        //Enable statsScreen and Interface
        statsScreen.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            statsScreen.GetComponent<GraphicRaycaster>().enabled = true;
        statsScreenScript.scrollRect.enabled = true;
        // Unlike the other panels, the stats screen GameObject is also activated, not only its
        // Canvas.
        statsScreen.SetActive(true);

        openedStatsScreen = true;

        if (gc.fourPlayerMode)
            HideToolbarAndOtherInfo();

        StartCoroutine(ShowInterfaceAnim("StatsScreen"));
    }

    /// <summary>
    /// There is no justClosed guard, so each call starts a hide animation. In four-player mode each
    /// call shows the toolbar, whether or not the screen was open.
    /// </summary>
    public void HideStatsScreen()
    {
        openedStatsScreen = false;

        if (gc.fourPlayerMode)
            ShowToolbarAndOtherInfo();

        StartCoroutine(HideInterfaceAnim("StatsScreen"));
    }

    /// <summary>
    /// Waits until gc.rnd has loaded its randomness and every character slot has loaded, then runs
    /// SetupCharacters2. ShowCharacterSelect1 in turn waits for didSetupCharacters2.
    /// </summary>
    public IEnumerator SetupCharacters()
    {
        while (gc.rnd.loadedRandomness == false)
        {
            yield return null;
        }

        while (characterSelectScript.allSlotsLoaded == false)
        {
            yield return null;
        }

        characterSelectScript.SetupCharacters2();
    }

    /// <summary>
    /// Makes the quest notification and the stats screens of every active player invisible by
    /// setting CanvasGroup alpha to 0. Their interactable and blocksRaycasts settings are left
    /// unchanged.
    /// </summary>
    public void RemoveQuestNotificationEndGame()
    {
        questNotification.GetComponent<CanvasGroup>().alpha = 0;
        gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0;
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0;
            if (gc.fourPlayerMode)
            {
                gc.playerAgent3.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0;
                gc.playerAgent4.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 0;
            }
        }
    }

    /// <summary>
    /// The quest notification always becomes visible again. The stats screens reappear only once
    /// the notification's death animation has completed, for each player active in the current
    /// mode.
    /// </summary>
    public void ReturnQuestNotificationEndGame()
    {
        questNotification.GetComponent<CanvasGroup>().alpha = 1;
        if (questNotification.deathAnimationComplete)
        {
            gc.playerAgent.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1;
        }
        if (gc.coopMode || gc.fourPlayerMode)
        {
            if (questNotification.deathAnimationComplete)
            {
                gc.playerAgent2.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1;
                if (gc.fourPlayerMode)
                {
                    gc.playerAgent3.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1;
                    gc.playerAgent4.mainGUI.statsScreen.GetComponent<CanvasGroup>().alpha = 1;
                }
            }
        }
    }

    /// <summary>
    /// Does nothing if this GUI already has character select open. Otherwise the actual opening is
    /// deferred to a coroutine.
    /// </summary>
    public void ShowCharacterSelect()
    {
        if (openedCharacterSelect)
            return;

        StartCoroutine(ShowCharacterSelect1());
    }

    /// <summary>
    /// Does not open the screen until SetupCharacters has finished SetupCharacters2.
    /// </summary>
    private IEnumerator ShowCharacterSelect1 ()
    {
        while (!characterSelectScript.didSetupCharacters2)
            yield return null;

        gc.audioHandler.Play((PlayfieldObject)agent, "ShowInterface");

        HideEverything();
        HideLocalCoopStuff();

        //First thing to unaccept is accepted, if the server isn't just changing characters
        if (!gc.serverPlayer)
        {
            characterSelectScript.UnAcceptChoice(0, false, false);
        }

        // Starts a short coroutine that sets justOpened for the opening frame only.
        StartCoroutine(ShowCharacterSelect2());

        // Hides each active player's non-clickable HUD, and the fourth one only when the
        // four-player session is not three-player. HideCharacterSelect re-enables the same set.
        gc.nonClickableGUI.gameObject.SetActive(false);
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.nonClickableGUI2.gameObject.SetActive(false);
            if (gc.fourPlayerMode)
            {
                gc.nonClickableGUI3.gameObject.SetActive(false);
                if (gc.sessionDataBig.threePlayer == false)
                {
                    gc.nonClickableGUI4.gameObject.SetActive(false);
                }
            }
        }

        // In the home base the nugget display is hidden. HideCharacterSelect shows it again when
        // announcing.
        if (gc.levelType == "HomeBase")
        {
            gc.nuggetDisplay.gameObject.SetActive(false);
        }

        // Any item being dragged is put back before the screen opens, so no drag stays
        // half-finished underneath it.
        agent.mainGUI.invInterface.HideTarget();
        if (agent.mainGUI.invInterface.draggedInvItem != null)
        {
            agent.mainGUI.invInterface.PutDraggedItemBack();
        }

        RemoveQuestNotificationEndGame();

        agent.worldSpaceGUI.HideEverything();

        //Enable characterSelect and Interface
        characterSelectScript.canvas.enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            characterSelect.GetComponent<GraphicRaycaster>().enabled = true;

        // Marked open on every active GUI, not just this one.
        gc.mainGUI.openedCharacterSelect = true;

        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.mainGUI2.openedCharacterSelect = true;
            if (gc.fourPlayerMode)
            {
                gc.mainGUI3.openedCharacterSelect = true;
                gc.mainGUI4.openedCharacterSelect = true;
            }
        }

        curSelectedChild = 0;

        // The accept button is shown only for a keyboard-controlled first player.
        if (gc.playerAgent.controllerType != "Keyboard")
        {
            characterSelectScript.acceptButton.SetActive(false);
        }

        // Hides the unused player columns: single player hides 2 to 4, co-op hides 3 and 4, and
        // three-player hides only 4.
        if (!gc.coopMode && !gc.fourPlayerMode)
        {
            characterSelectScript.player2Tr.gameObject.SetActive(false);
            characterSelectScript.player3Tr.gameObject.SetActive(false);
            characterSelectScript.player4Tr.gameObject.SetActive(false);
        }
        else if (gc.coopMode)
        {
            characterSelectScript.player3Tr.gameObject.SetActive(false);
            characterSelectScript.player4Tr.gameObject.SetActive(false);
        }
        else if (gc.fourPlayerMode && gc.sessionDataBig.threePlayer)
        {
            characterSelectScript.player4Tr.gameObject.SetActive(false);
        }

        characterSelectScript.acceptBox1.SetActive(false);
        characterSelectScript.acceptBox2.SetActive(false);
        characterSelectScript.acceptBox3.SetActive(false);
        characterSelectScript.acceptBox4.SetActive(false);

        if (gc.playerAgent.controllerType == "Keyboard")
        characterSelectScript.characterSelectSelectables1.GetComponent<CanvasGroup>().blocksRaycasts = true;

        characterSelectScript.SelectInitialAgent();

        // The black background is kept in two cases. One is the first level or the home base when
        // alphasMode or mustSelectCharacter is set; the other is during
        // doingInitialCharacterSelect. Otherwise it is turned off if active.
        if (((gc.sessionDataBig.curLevel == 0 || gc.levelType == "HomeBase") && (gc.alphasMode == true || gc.sessionDataBig.mustSelectCharacter == true)) ||
            doingInitialCharacterSelect == true)
        {
            //Don't disable the background
        }
        else if (characterSelectScript.transform.Find("BlackBackground").gameObject.activeSelf)
        {
            characterSelectScript.transform.Find("BlackBackground").gameObject.SetActive(false);
        }

        StartCoroutine(ShowInterfaceAnim("CharacterSelect"));
    }

    /// <summary>
    /// justOpened is true from the call until this coroutine resumes on the next frame.
    /// </summary>
    private IEnumerator ShowCharacterSelect2()
    {
        characterSelectScript.justOpened = true;
        yield return null;
        characterSelectScript.justOpened = false;
    }

    /// <summary>
    /// Closing without arguments announces the change.
    /// </summary>
    public void HideCharacterSelect()
    {
        HideCharacterSelect(true);
    }

    /// <summary>
    /// Works in three stages. First it restores the sound and HUD if the screen was open, then it
    /// closes and unaccepts for all players, and finally it may start the initial character
    /// selection while loading.
    /// </summary>
    public void HideCharacterSelect(bool doAnnounce)
    {
        // HUD restoration happens only when the screen was open and the menu is not on screen.
        if (openedCharacterSelect == true && menuGUI.onMenu == false)
        {
            if (doAnnounce == true)
            {
                if (gc.levelType != "HomeBase")
                {
                    gc.audioHandler.Play((PlayfieldObject)agent, "HideInterface");
                    gc.nonClickableGUI.gameObject.SetActive(true);
                    if (gc.coopMode || gc.fourPlayerMode)
                    {
                        gc.nonClickableGUI2.gameObject.SetActive(true);
                        if (gc.fourPlayerMode)
                        {
                            gc.nonClickableGUI3.gameObject.SetActive(true);
                            if (gc.sessionDataBig.threePlayer == false)
                            {
                                gc.nonClickableGUI4.gameObject.SetActive(true);
                            }
                        }
                    }
                }
                else
                {
                    gc.nuggetDisplay.gameObject.SetActive(true);
                }
            }
        }

        // Closes unless a forced selection is in progress. For example, in the home base with
        // mustSelectCharacter true and loadCompleteEarly true, both parts are false and the screen
        // stays open.
        if (gc.loadCompleteEarly == false ||
            (((gc.alphasMode == false && gc.sessionDataBig.mustSelectCharacter == false) || gc.levelType != "HomeBase") &&
            doingInitialCharacterSelect == false))
        {
            // Only player 1's GUI does the closing, and it closes the screen for every player.
            if (agent.isPlayer == 1)
            {
                ReturnQuestNotificationEndGame();

                gc.mainGUI.openedCharacterSelect = false;
                // Player slot 0 is unaccepted with an extra false argument; the other slots use
                // the two-argument form.
                characterSelectScript.UnAcceptChoice(0, doAnnounce, false);
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    characterSelectScript.UnAcceptChoice(1, doAnnounce);
                    if (gc.fourPlayerMode)
                    {
                        characterSelectScript.UnAcceptChoice(2, doAnnounce);
                        if (gc.sessionDataBig.threePlayer == false)
                        {
                            characterSelectScript.UnAcceptChoice(3, doAnnounce);
                        }
                    }
                }

                if (gc.coopMode || gc.fourPlayerMode)
                {
                    gc.mainGUI2.openedCharacterSelect = false;
                    if (gc.fourPlayerMode)
                    {
                        gc.mainGUI3.openedCharacterSelect = false;
                        gc.mainGUI4.openedCharacterSelect = false;
                    }
                }

                // The hide animation starts once, until justClosedCharacterSelect is cleared
                // again.
                if (justClosedCharacterSelect == false)
                {
                    justClosedCharacterSelect = true;

                    StartCoroutine(HideInterfaceAnim("CharacterSelect"));
                }
            }
        }

        // In the home base elevatorLevel is reset to -1 on every call, whether or not the screen
        // closed.
        if (gc.levelType == "HomeBase")
        {
            gc.sessionDataBig.elevatorLevel = -1;
        }

        // Runs only for player 1 while loading is not complete, no initial selection is running
        // and the game is not over.
        if (doingInitialCharacterSelect == false &&
            gc.loadCompleteEarly == false && agent.isPlayer == 1 &&
            questNotification.gameIsOver == false)
        {
            // Triggered either by a forced selection in the home base or by a multiplayer session
            // that has no newCharacter yet.
            if ((gc.alphasMode == true || gc.sessionDataBig.mustSelectCharacter == true) && gc.levelType == "HomeBase" ||
                (gc.multiplayerMode && (gc.sessionDataBig.newCharacter == string.Empty || gc.sessionDataBig.newCharacter == null)))
            {
                if (gc.multiplayerMode &&
                    (gc.sessionDataBig.newCharacter == string.Empty || gc.sessionDataBig.newCharacter == null))
                {
                    // The colour is loadedPlayerColor when it is non-zero, otherwise 1. For
                    // example, a loadedPlayerColor of 3 reads agentName[3], and if that name
                    // exists it becomes newCharacter and the method returns without starting
                    // InitialCharacterSelect.
                    int newColor = 1;
                    if (gc.loadedPlayerColor != 0)
                    {
                        newColor = gc.loadedPlayerColor;
                    }

                    if (gc.sessionData.agentName[newColor] != string.Empty &&
                        gc.sessionData.agentName[newColor] != null)
                    {
                        gc.sessionDataBig.newCharacter = gc.sessionData.agentName[newColor];
                        return;
                    }
                }

                StartCoroutine(InitialCharacterSelect());
            }
        }
    }

    /// <summary>
    /// Hides the player agent, waits for client data and loading, and then either opens character
    /// select or, in multiplayer home base, assigns a character from the player colour.
    /// doingInitialCharacterSelect keeps HideCharacterSelect from closing the screen while it runs.
    /// </summary>
    public IEnumerator InitialCharacterSelect()
    {
        Debug.Log("InitialCharacterSelect");
        agent.SetInvisible(true);
        agent.statusEffects.Disappear(true);

        if (gc.multiplayerMode == true && gc.levelType != "HomeBase" &&
            questNotification.gameIsOver == false)
        {
            doingInitialCharacterSelect = true;
        }

        // Read before the waits below, so the later check uses the value from when the coroutine
        // started.
        bool doingClientRestoringCharacter = gc.clientRestoringCharacter;

        if (!gc.serverPlayer)
        {
            while (!gc.loadedClientData)
            {
                yield return null;
            }
        }

        bool canContinue = true;

        // When the client restoring a character did not fail, the rest of the selection is
        // skipped.
        if (doingClientRestoringCharacter == true && gc.clientRestoringCharacterFail == false)
        {
            doingInitialCharacterSelect = false;

            canContinue = false;
        }

        // The failure flag is cleared on every run, ready for the next attempt.
        gc.clientRestoringCharacterFail = false;

        if (canContinue == true)
        {
            while (gc.loadCompleteEarly == false)
            {
                yield return null;
            }

            Debug.Log("InitialCharacterSelect2");

            // A do-while, so at least one frame passes before the menu GUI check, and it then
            // waits until that menu is inactive.
            do
            {
                yield return null;
            }
            while (gc.mainGUI.menuGUI.gameObject.activeSelf);

            Debug.Log("InitialCharacterSelect3 " + gc.levelType);

            // Fades in only for multiplayer games outside the home base.
            if (gc.multiplayerMode == true && gc.levelType != "HomeBase")
            {
                gc.mainGUI.fader.GetComponent<Fader>().FadeIn();
            }

            gc.mainGUI.proTip.gameObject.SetActive(false);


            if (gc.multiplayerMode == true)
            {
                gc.playerAgent.objectMult.ShowChatCommand("Welcome");
            }

            // Character select opens everywhere except the multiplayer home base, which assigns a
            // character below instead.
            if (!gc.multiplayerMode || gc.levelType != "HomeBase")
            {
                ShowCharacterSelect();
            }

            if (gc.multiplayerMode == true && gc.levelType == "HomeBase")
            {
                agent.statusEffects.Reappear();
                // Maps player colours 1 to 4 to fixed characters. Any other colour keeps the
                // existing newCharacter.
                if (agent.playerColor == 1)
                {
                    gc.sessionDataBig.newCharacter = "Hobo";
                }
                else if (agent.playerColor == 2)
                {
                    gc.sessionDataBig.newCharacter = "Soldier";
                }
                else if (agent.playerColor == 3)
                {
                    gc.sessionDataBig.newCharacter = "Gangbanger";
                }
                else if (agent.playerColor == 4)
                {
                    gc.sessionDataBig.newCharacter = "Thief";
                }

                // After the agent is transformed, hasSetup is cleared so that StartSetup2 rebuilds
                // the hitbox for the new character, and prevDir is reset.
                gc.spawnerMain.TransformAgent(agent, gc.sessionDataBig.newCharacter);
                agent.agentHitboxScript.hasSetup = false;
                agent.agentHitboxScript.StartSetup2();
                agent.agentHitboxScript.prevDir = string.Empty;

                // Curtains and the fader are shown, and the fader is jumped to the start of its
                // FadedOut state.
                gc.mainGUI.curtains.SetActive(true);
                gc.mainGUI.fader.SetActive(true);
                gc.mainGUI.fader.GetComponent<Animator>().Play("FadedOut", 0, 0f);

                // Only clients run SetupMore5 here, before the character choice is sent.
                if (!gc.serverPlayer)
                {
                    gc.loadLevel.SetupMore5();
                }

                agent.objectMult.CharacterSelected(gc.sessionDataBig.newCharacter);

                doingInitialCharacterSelect = false;

                // Clients then ask through the player's objectMult whether the home base is in
                // character selection.
                if (!gc.serverPlayer)
                {
                    gc.playerAgent.objectMult.CallCmdCheckIfOnHomeBaseCharacterSelect();
                }
            }
        }
    }

    /// <summary>
    /// Opens the scrolling menu that all local players share. It first closes every player's
    /// personal menu, marks the menu open on each active GUI and starts the menu's coroutine.
    /// </summary>
    public void ShowScrollingMenu(string type, PlayfieldObject otherObject, Agent myAgent)
    {
        gc.audioHandler.Play((PlayfieldObject)agent, "ShowInterface");

        HideEverything();
        HideLocalCoopStuff();

        //Enable scrollingMenu and Interface
        scrollingMenu.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            scrollingMenu.GetComponent<GraphicRaycaster>().enabled = true;
        scrollingMenuScript.scrollView.enabled = true;
        // scrollViewDetails is null-checked here but not in ShowScrollingMenuPersonal.
        if (scrollingMenuScript.scrollViewDetails != null)
        {
            scrollingMenuScript.scrollViewDetails.enabled = true;
        }

        // agent is assigned twice, and the second assignment, myAgent, is the value that stays.
        scrollingMenuScript.agent = agent;
        scrollingMenuScript.otherObject = otherObject;
        scrollingMenuScript.menuType = type;
        scrollingMenuScript.agent = myAgent;

        openedScrollingMenu = true;

        gc.mainGUI.openedScrollingMenu = true;
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.mainGUI2.openedScrollingMenu = true;
            if (gc.fourPlayerMode)
            {
                gc.mainGUI3.openedScrollingMenu = true;
                gc.mainGUI4.openedScrollingMenu = true;
            }
        }

        curSelectedChild = 0;

        scrollingMenuScript.OpenScrollingMenu();

        StartCoroutine(ShowInterfaceAnim("ScrollingMenu"));

        StartCoroutine(scrollingMenuScript.ScrollingMenuCoroutine());

        HideExtraInfoAndMinimap();

        // Free items in single player slow mainTimeScale to 0.2. HideScrollingMenu restores
        // selectedTimeScale using the menuType still stored on the script.
        if (type == "FreeItems" && !gc.multiplayerMode)
        {
            gc.mainTimeScale = 0.2f;
        }
    }

    public void HideScrollingMenu()
    {
        if (openedScrollingMenu == true && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface"))
            gc.audioHandler.Play((PlayfieldObject)agent, "HideInterface");

        if (scrollingMenuScript.menuType == "FreeItems")
        {
            gc.mainTimeScale = gc.selectedTimeScale;
        }

        if (scrollingMenuScript.otherObject != null)
        {
            try
            {
                scrollingMenuScript.otherObject.StopInteraction();
                scrollingMenuScript.otherObject = null;
            }
            catch
            {
            }
        }

        // The flags are cleared on each active GUI. This instance's own openedScrollingMenu is
        // cleared only if it is one of them.
        gc.mainGUI.openedScrollingMenu = false;
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.mainGUI2.openedScrollingMenu = false;
            if (gc.fourPlayerMode)
            {
                gc.mainGUI3.openedScrollingMenu = false;
                gc.mainGUI4.openedScrollingMenu = false;
            }
        }

        // The close call, the hide animation, ReturnFromTimescaleZero and the button unlock all
        // run once per justClosedScrollingMenu guard.
        if (justClosedScrollingMenu == false)
        {
            justClosedScrollingMenu = true;

            scrollingMenuScript.CloseScrollingMenu();

            StartCoroutine(HideInterfaceAnim("ScrollingMenu"));

            StartCoroutine(ReturnFromTimescaleZero());

            // Buttons stay locked after a finished level, so the lock from ShowStatsScreenDelayed
            // is not undone.
            if (gc.finishedLevel == false)
            {
                gc.playerControl.SetCantPressGameplayButtons("All", 0, 0);
            }
        }
    }

    /// <summary>
    /// Opens this player's own scrolling menu without closing the other players' menus.
    /// </summary>
    public void ShowScrollingMenuPersonal(string type, PlayfieldObject otherObject)
    {
        gc.audioHandler.Play((PlayfieldObject)agent, "ShowInterface");

        HideEverything();

        //Enable scrollingMenuPersonal and Interface
        scrollingMenuPersonal.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard")
            scrollingMenuPersonal.GetComponent<GraphicRaycaster>().enabled = true;
        scrollingMenuPersonalScript.scrollView.enabled = true;
        scrollingMenuPersonalScript.scrollViewDetails.enabled = true;

        scrollingMenuPersonalScript.otherObject = otherObject;
        scrollingMenuPersonalScript.menuType = type;
        scrollingMenuPersonalScript.agent = agent;

        openedScrollingMenuPersonal = true;

        curSelectedChild = 0;

        scrollingMenuPersonalScript.OpenScrollingMenu();

        StartCoroutine(ShowInterfaceAnim("ScrollingMenuPersonal"));

        // The toolbar is hidden in co-op and four-player, and HideScrollingMenuPersonal
        // restores it.
        if (gc.coopMode || gc.fourPlayerMode)
            HideToolbarAndOtherInfo();

        StartCoroutine(scrollingMenuPersonalScript.ScrollingMenuCoroutine());

        // For player 1 in the home base, the nugget display is raised to sorting order 2.
        // HideScrollingMenuPersonal puts it back to 0.
        if (gc.levelType == "HomeBase" && agent == gc.playerAgent)
        {
            gc.nuggetDisplay.GetComponent<Canvas>().sortingOrder = 2;
        }
    }

    public void HideScrollingMenuPersonal()
    {
        if (openedScrollingMenuPersonal == true && !gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface"))
            gc.audioHandler.Play((PlayfieldObject)agent, "HideInterface");

        if (scrollingMenuPersonalScript.otherObject != null)
        {
            try
            {
                scrollingMenuPersonalScript.otherObject.StopInteraction();
                scrollingMenuPersonalScript.otherObject = null;
            }
            catch
            {
            }
        }

        // In co-op the toolbar is restored on every call. In four-player mode it is restored only
        // if this menu was open.
        if (gc.coopMode || (gc.fourPlayerMode && openedScrollingMenuPersonal))
            ShowToolbarAndOtherInfo();

        openedScrollingMenuPersonal = false;

        // As in HideScrollingMenu, the close steps and the return of control run only while the
        // justClosed flag is false.
        if (justClosedScrollingMenuPersonal == false)
        {
            justClosedScrollingMenuPersonal = true;

            scrollingMenuPersonalScript.CloseScrollingMenu();

            StartCoroutine(HideInterfaceAnim("ScrollingMenuPersonal"));

            StartCoroutine(ReturnFromTimescaleZero());

            if (gc.finishedLevel == false)
            {
                gc.playerControl.SetCantPressGameplayButtons("All", 0, 0);
            }
        }

        if (gc.levelType == "HomeBase" && agent == gc.playerAgent)
        {
            gc.nuggetDisplay.GetComponent<Canvas>().sortingOrder = 0;
        }
    }

    /// <summary>
    /// Closes the personal scrolling menu and hides the world-space GUI of every player in
    /// playerAgentList, including this one.
    /// </summary>
    public void HideLocalCoopStuff()
    {
        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            gc.playerAgentList[i].mainGUI.HideScrollingMenuPersonal();
            gc.playerAgentList[i].worldSpaceGUI.HideEverything();
        }
    }

    /// <summary>
    /// The free version refuses with a "CantDo" sound. Otherwise each player's curSelected is saved
    /// into previousCurSelectedCharSelect before the screen opens.
    /// </summary>
    public void ShowCharacterCreation(PlayfieldObject otherObject, Agent myAgent, int slotNumber)
    {
        if (gc.freeVersion)
        {
            gc.audioHandler.PlayMust(gc.playerAgent, "CantDo");
            return;
        }

        for (int i = 0; i < gc.playerAgentList.Count; i++)
        {
            gc.playerAgentList[i].mainGUI.previousCurSelectedCharSelect = gc.playerAgentList[i].mainGUI.curSelected;
        }

        openedCharacterCreation = true;

        characterCreation.GetComponent<GraphicRaycaster>().enabled = true;

        characterCreationScript.scrollViewLoad.enabled = true;
        characterCreationScript.scrollViewTraits.enabled = true;
        characterCreationScript.scrollViewItems.enabled = true;
        characterCreationScript.scrollViewAbilities.enabled = true;

        characterCreationScript.agent = agent;
        characterCreationScript.otherObject = otherObject;
        // As in ShowScrollingMenu, myAgent overwrites agent.
        characterCreationScript.agent = myAgent;
        // Stored offset by 40, so a slotNumber of 42 becomes 2.
        characterCreationScript.slotNumber = slotNumber - 40;

        RemoveQuestNotificationEndGame();

        gc.mainGUI.openedCharacterCreation = true;
        if (gc.coopMode || gc.fourPlayerMode)
        {
            gc.mainGUI2.openedCharacterCreation = true;
            if (gc.fourPlayerMode)
            {
                gc.mainGUI3.openedCharacterCreation = true;
                gc.mainGUI4.openedCharacterCreation = true;
            }
        }

        curSelectedChild = 0;

        // The canvas is not enabled yet. ShowCharacterCreation2 enables it after any loading.
        characterCreationScript.OpenCharacterCreation();


        StartCoroutine(ShowCharacterCreation2(otherObject, myAgent, slotNumber));
    }

    /// <summary>
    /// Blocks input through the black screen's raycasts and noInterfaceControl. On console it waits
    /// until the character has loaded, then unblocks input, plays the sound and enables the canvas,
    /// scroll views and menu coroutine.
    /// </summary>
    private IEnumerator ShowCharacterCreation2(PlayfieldObject otherObject, Agent myAgent, int slotNumber)
    {
        gc.menuGUI.blackScreenCanvasGroup.blocksRaycasts = true;
        gc.mainGUI.noInterfaceControl = true;

        if (gc.consoleVersion)
        {
            while (characterCreationScript.loadedCharacter == false)
            {
                yield return null;
            }
        }

        gc.menuGUI.blackScreenCanvasGroup.blocksRaycasts = false;
        gc.mainGUI.noInterfaceControl = false;
        gc.audioHandler.PlayMust(agent, "ShowInterface");

        characterCreation.GetComponent<Canvas>().enabled = true;

        // Set to true on both paths, including non-console ones that never waited on it.
        characterCreationScript.loadedCharacter = true;

        characterCreation.GetComponent<Canvas>().enabled = true;
        characterCreation.GetComponent<GraphicRaycaster>().enabled = true;

        characterCreationScript.scrollViewLoad.enabled = true;
        characterCreationScript.scrollViewTraits.enabled = true;
        characterCreationScript.scrollViewItems.enabled = true;
        characterCreationScript.scrollViewAbilities.enabled = true;

        StartCoroutine(characterCreationScript.ScrollingMenuCoroutine());

        HideExtraInfoAndMinimap();

        // The cursor is made visible last, once the screen is ready for input.
        gc.SetCursorVisible(true);
    }
}
