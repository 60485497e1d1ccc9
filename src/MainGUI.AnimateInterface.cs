/*
 * Plays the opening animation for a panel named by `interfaceType`, then applies the effects of
 * that panel being open. The coroutine raises a running-animation counter, then branches on the
 * name. The quest sheet slides down to y 0. The inventory slides vertically to a target set by the
 * player layout. The character sheet slides sideways by player slot. Any other panel scales up and
 * fades in. Every loop eases with a sine curve, measures time so that time scale is cancelled out,
 * and stops as soon as the panel is closed. Afterwards it marks the panel active, freezes gameplay
 * for the quest sheet or rewards menu, may change the main time scale, and lowers the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    IEnumerator AnimateInterface(string interfaceType)
    {
        // Counts concurrent opening animations. It is matched by the decrement at the end of the
        // coroutine.
        interfaceAnimsPlaying++;
        GameObject interfaceGO = GetInterfaceGO(interfaceType);
        CanvasGroup interfaceCG = interfaceGO.GetComponent<CanvasGroup>();
        RectTransform interfaceRT = interfaceGO.GetComponent<RectTransform>();

        // Item buttons leave the shared single-animation flag alone, so their animation does not
        // mark an interface animation as playing.
        if (interfaceType != "ItemButtons")
            interfaceAnimPlaying = true;

        // The operating bar falls through to the generic scale-and-fade branch below. Presetting
        // 0.75 scale and zero alpha here makes it grow from that size even when the branch skips
        // its own reset.
        if (interfaceType == "OperatingBar")
        {
            interfaceRT.localScale = new Vector3(0.75f, 0.75f, 1);
            interfaceCG.alpha = 0;
        }

        if (interfaceType == "QuestSheet")
        {
            // Before loading completes, the sheet is placed at y 1150 so that it slides the full
            // distance.
            if (!gc.loadComplete)
                interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, 1150);
            float speed = 0.25f;
            float timer = 0;
            Vector3 startPos = interfaceRT.anchoredPosition;
            Vector3 finalPos = new Vector3(interfaceRT.anchoredPosition.x, 0);

            // This simplifies to startPos.y / 1150 * 0.25, so the duration is proportional to the
            // distance left. A start at 1150 takes 0.25 s, and a start at 575 takes 0.125 s.
            speed = (1150 - (1150 - startPos.y)) / 1150 * speed;

            // Closing the panel mid-slide ends the loop, so the panel is left where it stopped.
            while (timer < speed && IsInterfaceOpened(interfaceType))
            {
                try
                {
                    // Multiplying by 1 / timeScale turns scaled time into real time. With
                    // timeScale 0.2, a deltaTime of 0.004 adds 0.02, so menus animate at normal
                    // speed during slow motion.
                    if (Time.timeScale != 0)
                        timer += Time.deltaTime * (1 / Time.timeScale);
                    // Clamping makes the last frame use exactly 1 as the completion value.
                    if (timer > speed)
                        timer = speed;
                    float completionPercentage = timer / speed;
                    // Sine ease-out: 0.5 of the elapsed time maps to about 0.707 of the distance,
                    // so motion is fast at first and slows at the end.
                    completionPercentage = Mathf.Sin(completionPercentage * 3.14159f * 0.5f);
                    interfaceRT.anchoredPosition = Vector3.Lerp(startPos, finalPos, completionPercentage);
                }
                catch
                {
                    // Any exception during a frame ends the slide and snaps the sheet straight to
                    // its final y of 0.
                    Debug.LogError("QUEST SHEET ISSUE");
                    timer = speed;
                    interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, 0);
                }

                yield return null;
            }

            // Snaps to the exact end position only if the sheet is still open and loading has
            // finished.
            if (IsInterfaceOpened(interfaceType) && gc.loadComplete)
                interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, 0);
        }

        else if (interfaceType == "Inventory")
        {
            float speed = 0.17f;
            float timer = 0;
            Vector3 realPreviousPos = Vector3.zero;
            Vector3 startPos = interfaceRT.anchoredPosition;
            Vector3 finalPos = Vector3.zero;
            Vector3 previousPanelPos = Vector3.zero;


            // The target y depends on layout. Single screen uses -107.3 with keyboard and -7.3
            // otherwise. In four-player mode, players 1 and 2 use 725 and players 3 and 4 use
            // -7.3.
            if (!gc.fourPlayerMode)
            {
                if (agent.controllerType == "Keyboard")
                {
                    finalPos = new Vector3(interfaceRT.anchoredPosition.x, -107.3f);
                    // This simplifies to (startPos.y + 107.3) / -320.7 * 0.17. For example, a
                    // start y of -428 gives a factor of 1 and a duration of 0.17 s.
                    speed = ((-320.7f) - ((-320.7f) - (startPos.y + 107.3f))) / (-320.7f) * speed;
                }
                else
                {
                    finalPos = new Vector3(interfaceRT.anchoredPosition.x, -7.3f);
                    speed = ((-320.7f) - ((-320.7f) - (startPos.y + 107.3f))) / (-320.7f) * speed;
                }
            }
            else if (agent.isPlayer == 1 || agent.isPlayer == 2)
            {
                finalPos = new Vector3(interfaceRT.anchoredPosition.x, 725);
                // This simplifies to (startPos.y - 725) / 320.7 * 0.17. A start y of 1045.7 gives
                // 0.17 s.
                speed = ((-320.7f) - ((-320.7f) + (startPos.y - 725))) / (-320.7f) * speed;
            }
            else if (agent.isPlayer == 3 || agent.isPlayer == 4)
            {
                finalPos = new Vector3(interfaceRT.anchoredPosition.x, -7.3f);
                speed = ((-320.7f) - ((-320.7f) - (startPos.y + 107.3f))) / (-320.7f) * speed;
            }

            while (timer < speed && IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0)
                    timer += Time.deltaTime * (1 / Time.timeScale);
                if (timer > speed)
                    timer = speed;
                float completionPercentage = timer / speed;
                completionPercentage = Mathf.Sin(completionPercentage * 3.14159f * 0.5f);

                // The per-frame movement of the panel is added to panelEdgesK, so that transform
                // travels with the inventory.
                previousPanelPos = interfaceRT.anchoredPosition;
                interfaceRT.anchoredPosition = Vector3.Lerp(startPos, finalPos, completionPercentage);
                panelEdgesK.localPosition += (Vector3)interfaceRT.anchoredPosition - previousPanelPos;

                // The inventory does not fade; it is held fully opaque while it slides.
                interfaceCG.alpha = 1;

                yield return null;
            }
            if (IsInterfaceOpened(interfaceType) && gc.loadComplete)
            {
                if (!gc.fourPlayerMode)
                {
                    if (agent.controllerType == "Keyboard")
                        interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, -107.3f);
                    else
                        interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, -7.3f);
                }
                else if (agent.isPlayer == 1 || agent.isPlayer == 2)
                {
                    interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, 725);
                }
                else if (agent.isPlayer == 3 || agent.isPlayer == 4)
                {
                    interfaceRT.anchoredPosition = new Vector3(interfaceRT.anchoredPosition.x, -7.3f);
                }
            }
        }

        else if (interfaceType == "CharacterSheet")
        {
            float speed = 0.17f;
            float timer = 0;
            Vector3 startPos = interfaceRT.anchoredPosition;
            Vector3 finalPos = Vector3.zero;
            // The right-hand players' sheet stops at x 340, or at 702 in four-player arcade mode.
            float xPositionChange = 340;

            if (gc.fourPlayerMode && gc.arcadeMode)
                xPositionChange = 702;

            if (agent == gc.playerAgent || agent == gc.playerAgent3)
            {
                finalPos = new Vector3(-750, interfaceRT.anchoredPosition.y);
                // This simplifies to (startPos.x + 750) / -840 * 0.17. A start x of -1590 gives
                // the full 0.17 s.
                speed = ((-840) - ((-840) - (startPos.x + 750))) / (-840) * speed;
            }
            else if (agent == gc.playerAgent2 || agent == gc.playerAgent4)
            {
                finalPos = new Vector3(xPositionChange, interfaceRT.anchoredPosition.y);
                // This simplifies to (startPos.x - xPositionChange) / 840 * 0.17. A start x of
                // 1180 with a target of 340 gives 0.17 s.
                speed = (840 - (840 - (startPos.x - xPositionChange))) / 840 * speed;
            }

            while (timer < speed && IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0)
                    timer += Time.deltaTime * (1 / Time.timeScale);
                if (timer > speed)
                    timer = speed;
                float completionPercentage = timer / speed;
                completionPercentage = Mathf.Sin(completionPercentage * 3.14159f * 0.5f);
                interfaceRT.anchoredPosition = Vector3.Lerp(startPos, finalPos, completionPercentage);

                interfaceCG.alpha = 1;

                yield return null;
            }
            if (IsInterfaceOpened(interfaceType) && gc.loadComplete)
            {
                if (agent == gc.playerAgent || agent == gc.playerAgent3)
                    interfaceRT.anchoredPosition = new Vector3(-750, interfaceRT.anchoredPosition.y);
                else if (agent == gc.playerAgent2 || agent == gc.playerAgent4)
                    interfaceRT.anchoredPosition = new Vector3(xPositionChange, interfaceRT.anchoredPosition.y);
            }
        }
        else
        {
            // Until the early load flag is set, the panel restarts from a reduced scale. The
            // personal scrolling menu starts at 0.5 because its full size is 0.75.
            if (!gc.loadCompleteEarly)
            {
                if (interfaceType == "ScrollingMenuPersonal")
                    interfaceRT.localScale = new Vector3(0.5f, 0.5f, 1);
                else
                    interfaceRT.localScale = new Vector3(0.75f, 0.75f, 1);
            }

            float speed = 0.1f;
            float timer = 0;
            Vector3 currentScale = interfaceRT.localScale;
            bool speakingSFX = true;

            for (int i = 0; i < gc.soundHelperList.Count; i++)
            {
                if (gc.soundHelperList[i].clipName == "AgentTalk" && gc.soundHelperList[i].clipTicks == 0)
                    speakingSFX = false;
            }

            Vector3 finalScale = Vector3.one;
            // In four-player split screen, the operating bar, object name display and object
            // buttons settle at 0.8 scale. In three-player split screen, the minimap grows to 2x.
            if (gc.fourPlayerMode && gc.splitScreen)
            {
                if (interfaceType == "OperatingBar" || interfaceType == "ObjectNameDisplay" || interfaceType == "ObjectButtons")
                    finalScale = new Vector3(0.8f, 0.8f, 1);
            }

            if (gc.fourPlayerMode && gc.splitScreen && gc.sessionDataBig.threePlayer)
            {
                if (interfaceType == "Minimap")
                    finalScale = new Vector3(2f, 2f, 1);
            }

            // The minimap canvas is turned on before the loop so that the panel is visible while
            // it scales.
            if (interfaceType == "Minimap")
                interfaceGO.GetComponent<Canvas>().enabled = true;

            while (timer < speed && IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0)
                    timer += Time.deltaTime * (1 / Time.timeScale);
                if (timer > speed)
                    timer = speed;
                float completionPercentage = timer / speed;
                completionPercentage = Mathf.Sin(completionPercentage * 3.14159f * 0.5f);

                if (interfaceType == "ScrollingMenuPersonal")
                    interfaceRT.localScale = Vector3.Lerp(currentScale, new Vector3(0.75f, 0.75f, 1), completionPercentage);
                else
                    interfaceRT.localScale = Vector3.Lerp(currentScale, finalScale, completionPercentage);

                // Alpha uses the linear time fraction, not the eased one, so the fade lags behind
                // the growth.
                interfaceCG.alpha = timer / speed;

                yield return null;
            }

            // The exact final scale and alpha are applied only once the early load flag is set and
            // the panel is still open.
            if (IsInterfaceOpened(interfaceType) && gc.loadCompleteEarly)
            {
                if (interfaceType == "ScrollingMenuPersonal")
                    interfaceRT.localScale = new Vector3(0.75f, 0.75f, 1);
                else
                    interfaceRT.localScale = finalScale;

                interfaceCG.alpha = 1;
            }
        }

        // Only a panel that stayed open through the animation is marked active.
        if (IsInterfaceOpened(interfaceType))
            SetInterfaceActive(interfaceType, true);

        // Item buttons never clear the shared flag, matching how they skip setting it.
        if (interfaceType != "ItemButtons")
            interfaceAnimPlaying = false;

        // Character select picks its first agent only after the panel is fully shown.
        if (interfaceType == "CharacterSelect")
            characterSelectScript.SelectInitialAgent();

        // A quest sheet opened outside multiplayer pauses sounds, blocks gameplay control for each
        // local player in the current mode, and stops time. Player one's tooltip canvas is hidden
        // in every mode.
        if (interfaceType == "QuestSheet" && openedQuestSheet)
        {
            if (!gc.multiplayerMode)
            {
                gc.audioHandler.PauseAllSounds();
                gc.playerAgent.mainGUI.noGameplayControl = true;
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    gc.playerAgent2.mainGUI.noGameplayControl = true;
                    if (gc.fourPlayerMode)
                    {
                        gc.playerAgent3.mainGUI.noGameplayControl = true;
                        gc.playerAgent4.mainGUI.noGameplayControl = true;
                    }
                }
                gc.SetTimeScaleZero();
                gc.playerControl.cantPressGameplayButtons = 1;
            }
            gc.playerAgent.mainGUI.invInterface.tooltipCanvas.enabled = false;
            // The sheet opener chooses the call: player one uses this GUI's own inventory
            // interface, and the other players use player one's.
            if (questSheetScript.openedByPlayer == gc.playerAgent)
                invInterface.SetTooltipPosition("LowImmediate", "Over");
            else if (questSheetScript.openedByPlayer == gc.playerAgent2)
                gc.playerAgent.mainGUI.invInterface.SetTooltipPosition("LowImmediate", "Over");
            else if (questSheetScript.openedByPlayer == gc.playerAgent3)
                gc.playerAgent.mainGUI.invInterface.SetTooltipPosition("LowImmediate", "Over");
            else if (questSheetScript.openedByPlayer == gc.playerAgent4)
                gc.playerAgent.mainGUI.invInterface.SetTooltipPosition("LowImmediate", "Over");
        }

        // The rewards menu blocks gameplay for local players even in multiplayer. Time is stopped
        // only outside multiplayer.
        if (interfaceType == "ScrollingMenu" && openedScrollingMenu)
        {
            if (scrollingMenuScript.menuType == "Rewards")
            {
                gc.playerAgent.mainGUI.noGameplayControl = true;
                gc.playerControl.SetCantPressGameplayButtons("All", 1, 0);
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    gc.playerAgent2.mainGUI.noGameplayControl = true;
                    if (gc.fourPlayerMode)
                    {
                        gc.playerAgent3.mainGUI.noGameplayControl = true;
                        gc.playerAgent4.mainGUI.noGameplayControl = true;
                    }
                }
                if (!gc.multiplayerMode)
                    gc.SetTimeScaleZero();
                gc.playerControl.cantPressGameplayButtons = 1;
                gc.playerAgent.mainGUI.invInterface.tooltipCanvas.enabled = false;
            }
        }

        // When menus do not pause the game, these panels can slow time. In single player with
        // slow-motion menus on, time scale becomes 0.2, unless the agent is interacting far away
        // without a counter. Every other case restores the selected time scale.
        if ((interfaceType == "Inventory" && openedInventory) || (interfaceType == "CharacterSheet" && openedCharacterSheet) || (interfaceType == "BigImage" && openedBigImage) || (interfaceType == "UseOn" && agent.worldSpaceGUI.openedUseOn) || (interfaceType == "ObjectButtons" && agent.worldSpaceGUI.openedObjectButtons))
        {
            if (!gc.pauseOnMenus)
            {
                if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus)
                {
                    if (!agent.interactionHelper.interactingFar || agent.interactionHelper.interactingCounter)
                        gc.mainTimeScale = .2f;
                    else
                        gc.mainTimeScale = gc.selectedTimeScale;
                }
                else
                    gc.mainTimeScale = gc.selectedTimeScale;
            }
        }

        // Releases the count taken at the start, once every post-animation effect has been
        // applied.
        interfaceAnimsPlaying--;
        yield break;
    }
}
