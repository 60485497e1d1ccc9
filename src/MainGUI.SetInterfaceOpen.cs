/*
 * Runs as a coroutine that animates a named interface out of view and then deactivates it. The
 * quest sheet slides up, the inventory slides up or down depending on mode and player, the
 * character sheet slides sideways, and every other panel shrinks while fading out. Before
 * animating, if the panel is now flagged closed and no other player still has a menu, drag, throw
 * or target shown, it restores the selected time scale. Each loop is timed in unscaled seconds and
 * stops early once IsInterfaceOpened reports the panel open again, and in that case the panel is
 * left active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityStandardAssets.ImageEffects;
using Sony.NP;
using NATTraversal;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{

    private IEnumerator SetInterfaceOpen(string interfaceType)
    {
        // Matched by the decrement on the last line, so the count stays raised while any instance
        // is still mid-animation.
        interfaceAnimsPlaying++;
        GameObject tempInterface = GetInterfaceGO(interfaceType);
        // Both components are used below without null checks, so the panel returned for
        // interfaceType must carry a CanvasGroup and a RectTransform.
        CanvasGroup tempCG = tempInterface.GetComponent<CanvasGroup>();
        RectTransform tempRect = tempInterface.GetComponent<RectTransform>();
        // The time-scale restore below applies only when the named panel is now flagged closed;
        // interface types not listed here never change the time scale.
        if (interfaceType == "Inventory" && !openedInventory || interfaceType == "CharacterSheet" && !openedCharacterSheet || interfaceType == "StatsScreen" && !openedStatsScreen || interfaceType == "BigImage" && !openedBigImage || interfaceType == "UseOn" && !agent.worldSpaceGUI.openedUseOn || interfaceType == "ObjectButtons" && !agent.worldSpaceGUI.openedObjectButtons)
        {
            // Runs only when menus do not pause the game and this player is not dragging, throwing
            // or showing a target.
            if (!gc.pauseOnMenus && !(invInterface.draggedInvItem != null) && !(invInterface.thrownItem != null) && !showingTarget)
            {
                bool flag = true;
                // In co-op or four-player mode, any other player with a panel still open keeps the
                // time scale unchanged.
                if (gc.coopMode || gc.fourPlayerMode)
                {
                    for (int i = 0; i < gc.playerAgentList.Count; i++)
                    {
                        if (agent != gc.playerAgentList[i])
                        {
                            Agent otherAgent = gc.playerAgentList[i];
                            // A dragged item, a thrown item or shown targeting also keeps the
                            // game slowed.
                            if (otherAgent.mainGUI.openedInventory || otherAgent.mainGUI.openedCharacterSheet || otherAgent.mainGUI.openedBigImage || otherAgent.mainGUI.openedBigMessage || otherAgent.mainGUI.openedStatsScreen || otherAgent.worldSpaceGUI.openedUseOn || otherAgent.worldSpaceGUI.openedObjectButtons || otherAgent.mainGUI.invInterface.draggedInvItem != null || otherAgent.mainGUI.invInterface.thrownItem != null || otherAgent.mainGUI.showingTarget)
                            {
                                flag = false;
                            }
                        }
                    }
                }
                // Closing the inventory while a FreeItems scrolling menu is still open also leaves
                // the time scale as it is.
                if (interfaceType == "Inventory" && openedScrollingMenu && scrollingMenuScript.menuType == "FreeItems")
                {
                    flag = false;
                }
                if (flag)
                {
                    gc.mainTimeScale = gc.selectedTimeScale;
                }
            }
        }
        // ItemButtons animate without raising interfaceAnimPlaying.
        if (interfaceType != "ItemButtons")
        {
            interfaceAnimPlaying = true;
        }
        if (interfaceType == "QuestSheet")
        {
            // Before loading completes, the sheet is snapped to its end height, so the duration
            // computed below is zero and the loop is skipped.
            if (!gc.loadComplete)
            {
                tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, 1150f);
            }
            float num = 0.25f;
            float num2 = 0f;
            Vector3 anchoredPosition = tempRect.anchoredPosition;
            Vector3 endPos = new Vector3(tempRect.anchoredPosition.x, 1150f);
            // The duration shrinks with the distance left to travel: at y = 575 it is (1150 - 575)
            // / 1150 * 0.25 = 0.125 s, and at y = 1150 or above it is zero or negative, so the
            // loop does not run.
            num = (1150f - anchoredPosition.y) / 1150f * num;
            while (num2 < num)
            {
                // Reopening the panel mid-slide stops the animation where it is.
                if (IsInterfaceOpened(interfaceType))
                {
                    break;
                }
                if (Time.timeScale != 0f)
                {
                    // Frame time is divided by the time scale to get real seconds, so the slide
                    // lasts the same whatever the game speed: a 0.008 s deltaTime at timeScale 0.5
                    // counts as 0.016 s.
                    num2 += Time.deltaTime * (1f / Time.timeScale);
                }
                else
                {
                    // This branch avoids a division by zero when time is stopped.
                    num2 += Time.deltaTime;
                }
                // Clamping makes the final ratio exactly 1, so the last frame lands on the end
                // position.
                if (num2 > num)
                {
                    num2 = num;
                }
                float num3 = num2 / num;
                // Sine ease-out: a linear ratio of 0.5 becomes sin(pi/4), about 0.707, so motion
                // is fast at first and slows at the end.
                num3 = Mathf.Sin(num3 * 3.1415927f * 0.5f);
                tempRect.anchoredPosition = Vector3.Lerp(anchoredPosition, endPos, num3);
                yield return null;
            }
            // Snaps exactly to the end height unless the panel was reopened.
            if (!IsInterfaceOpened(interfaceType) && gc.loadComplete)
            {
                tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, 1150f);
            }
        }
        else if (interfaceType == "Inventory")
        {
            float num4 = 0.17f;
            float num5 = 0f;
            Vector3 anchoredPosition2 = tempRect.anchoredPosition;
            Vector3 zero = Vector3.zero;
            // Outside four-player mode the inventory slides down; in four-player mode players 1
            // and 2 slide up and players 3 and 4 slide down.
            if (!gc.fourPlayerMode)
            {
                if (agent.controllerType == "Keyboard")
                {
                    // Keyboard players use -428 as the end height and other controllers use -448.
                    zero = new Vector3(tempRect.anchoredPosition.x, -428f);
                    if (!gc.loadComplete)
                    {
                        tempRect.anchoredPosition = zero;
                    }
                    else
                    {
                        // Duration scales with (428 + y) / 320.7: from y = -107.3 it is the full
                        // 0.17 s, and from y = -428 it is zero. While loading is incomplete the
                        // panel is snapped instead and the duration is not rescaled.
                        num4 = (320.7f + (107.3f + anchoredPosition2.y)) / 320.7f * num4;
                    }
                }
                else
                {
                    zero = new Vector3(tempRect.anchoredPosition.x, -448f);
                    if (!gc.loadComplete)
                    {
                        tempRect.anchoredPosition = zero;
                    }
                    else
                    {
                        num4 = (320.7f + (107.3f + anchoredPosition2.y)) / 320.7f * num4;
                    }
                }
            }
            else if (agent.isPlayer == 1 || agent.isPlayer == 2)
            {
                zero = new Vector3(tempRect.anchoredPosition.x, 1145f);
                if (!gc.loadComplete)
                {
                    tempRect.anchoredPosition = zero;
                }
                else
                {
                    // Here the ratio is (1045.7 - y) / 320.7: from y = 725 it is the full 0.17 s,
                    // and it falls to zero at y = 1045.7.
                    num4 = (320.7f + (725f - anchoredPosition2.y)) / 320.7f * num4;
                }
            }
            else if (agent.isPlayer == 3 || agent.isPlayer == 4)
            {
                zero = new Vector3(tempRect.anchoredPosition.x, -448f);
                if (!gc.loadComplete)
                {
                    tempRect.anchoredPosition = zero;
                }
                else
                {
                    num4 = (320.7f + (107.3f + anchoredPosition2.y)) / 320.7f * num4;
                }
            }
            while (num5 < num4 && !IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0f)
                {
                    num5 += Time.deltaTime * (1f / Time.timeScale);
                }
                else
                {
                    num5 += Time.deltaTime;
                }
                if (num5 > num4)
                {
                    num5 = num4;
                }
                float num6 = num5 / num4;
                num6 = Mathf.Sin(num6 * 3.1415927f * 0.5f);
                Vector3 anchoredPosition3 = tempRect.anchoredPosition;
                tempRect.anchoredPosition = Vector3.Lerp(anchoredPosition2, zero, num6);
                // The panel edges are moved by the same per-frame offset as the inventory, so they
                // stay aligned with it.
                panelEdgesK.localPosition = panelEdgesK.localPosition + ((Vector3)tempRect.anchoredPosition - anchoredPosition3);
                // Alpha is held at 1 so the inventory stays visible while it slides; it is not
                // faded.
                tempCG.alpha = 1f;
                yield return null;
            }
            // Outside four-player mode the final snap is skipped when the panel was reopened; in
            // four-player mode it always snaps.
            if (!gc.fourPlayerMode)
            {
                if (!IsInterfaceOpened(interfaceType))
                {
                    if (agent.controllerType == "Keyboard")
                    {
                        tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, -428f);
                    }
                    else
                    {
                        tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, -448f);
                    }
                }
            }
            else if (agent.isPlayer == 1 || agent.isPlayer == 2)
            {
                tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, 1145f);
            }
            else if (agent.isPlayer == 3 || agent.isPlayer == 4)
            {
                tempRect.anchoredPosition = new Vector3(tempRect.anchoredPosition.x, -448f);
            }
        }
        else if (interfaceType == "CharacterSheet")
        {
            float num7 = 0.17f;
            float num8 = 0f;
            Vector3 anchoredPosition4 = tempRect.anchoredPosition;
            Vector3 zero2 = Vector3.zero;
            // End x for players 1 and 3 is -1590, or -1180 in four-player arcade mode; players 2
            // and 4 always end at 1180.
            float num9 = -1590f;
            if (gc.fourPlayerMode && gc.arcadeMode)
            {
                num9 = -1180f;
            }
            if (agent == gc.playerAgent || agent == gc.playerAgent3)
            {
                zero2 = new Vector3(num9, tempRect.anchoredPosition.y);
                if (!gc.loadComplete)
                {
                    tempRect.anchoredPosition = zero2;
                }
                else
                {
                    // Duration scales with (1590 + x) / 840: from x = -750 it is the full 0.17 s,
                    // and from x = -1590 it is zero.
                    num7 = (840f + (750f + anchoredPosition4.x)) / 840f * num7;
                }
            }
            else if (agent == gc.playerAgent2 || agent == gc.playerAgent4)
            {
                zero2 = new Vector3(1180f, tempRect.anchoredPosition.y);
                if (!gc.loadComplete)
                {
                    tempRect.anchoredPosition = zero2;
                }
                else
                {
                    // Duration scales with (1180 - x) / 840: from x = 340 it is the full 0.17 s,
                    // and from x = 1180 it is zero.
                    num7 = (840f + (340f - anchoredPosition4.x)) / 840f * num7;
                }
            }
            while (num8 < num7 && !IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0f)
                {
                    num8 += Time.deltaTime * (1f / Time.timeScale);
                }
                else
                {
                    num8 += Time.deltaTime;
                }
                if (num8 > num7)
                {
                    num8 = num7;
                }
                float num10 = num8 / num7;
                num10 = Mathf.Sin(num10 * 3.1415927f * 0.5f);
                tempRect.anchoredPosition = Vector3.Lerp(anchoredPosition4, zero2, num10);
                tempCG.alpha = 1f;
                yield return null;
            }
            // The end position is snapped only after loading has completed and the panel was not
            // reopened.
            if (!IsInterfaceOpened(interfaceType) && gc.loadComplete)
            {
                if (agent == gc.playerAgent || agent == gc.playerAgent3)
                {
                    tempRect.anchoredPosition = new Vector3(num9, tempRect.anchoredPosition.y);
                }
                else if (agent == gc.playerAgent2 || agent == gc.playerAgent4)
                {
                    tempRect.anchoredPosition = new Vector3(1180f, tempRect.anchoredPosition.y);
                }
            }
        }
        else
        {
            float num11 = 0.1f;
            // This one-shot flag is cleared here, so only the first close after leaving
            // multiplayer character select skips the animation.
            if (justClosedCharacterSelectMultiplayer && interfaceType == "CharacterSelect")
            {
                num11 = 0f;
                justClosedCharacterSelectMultiplayer = false;
            }
            float num12 = 0f;
            // Back on the menu after a game has ended, panels disappear at once with no animation.
            if (menuGUI.onMenu && menuGUI.endedGame)
            {
                num11 = 0f;
            }
            Vector3 localScale = tempRect.localScale;
            Vector3 endScale = new Vector3(0.75f, 0.75f, 1f);
            if (interfaceType == "ScrollingMenuPersonal")
            {
                endScale = new Vector3(0.5f, 0.5f, 1f);
            }
            if (!gc.loadComplete)
            {
                if (interfaceType == "ScrollingMenuPersonal")
                {
                    tempRect.localScale = new Vector3(0.5f, 0.5f, 1f);
                }
                else
                {
                    tempRect.localScale = new Vector3(0.75f, 0.75f, 1f);
                }
            }
            // A zero duration skips the loop, so the division by num11 inside never runs with
            // zero.
            while (num12 < num11 && !IsInterfaceOpened(interfaceType))
            {
                if (Time.timeScale != 0f)
                {
                    num12 += Time.deltaTime * (1f / Time.timeScale);
                }
                else
                {
                    num12 += Time.deltaTime;
                }
                if (num12 > num11)
                {
                    num12 = num11;
                }
                float num13 = num12 / num11;
                num13 = Mathf.Sin(num13 * 3.1415927f * 0.5f);
                tempRect.localScale = Vector3.Lerp(localScale, endScale, num13);
                // Alpha fades linearly while scale follows the eased curve, so the panel becomes
                // transparent faster than it shrinks at the end. For example, halfway through
                // alpha is 0.5.
                tempCG.alpha = 1f - num12 / num11;
                yield return null;
            }
            // Final scale and zero alpha are applied here, so even a skipped animation leaves the
            // panel fully hidden.
            if (!IsInterfaceOpened(interfaceType))
            {
                if (interfaceType == "ScrollingMenuPersonal")
                {
                    tempRect.localScale = new Vector3(0.5f, 0.5f, 1f);
                }
                else
                {
                    tempRect.localScale = new Vector3(0.75f, 0.75f, 1f);
                }
                tempCG.alpha = 0f;
                // The object name display is emptied and its text, background and edge widths are
                // set to zero, and the agent's interaction flags are cleared.
                if (interfaceType == "ObjectNameDisplay")
                {
                    agent.worldSpaceGUI.objectNameDisplayText.text = string.Empty;
                    agent.worldSpaceGUI.objectNameDisplayTextRect.sizeDelta = new Vector2(0f, agent.worldSpaceGUI.objectNameDisplayTextRect.sizeDelta.y);
                    agent.worldSpaceGUI.objectNameDisplayBackgroundRect.sizeDelta = new Vector2(0f, agent.worldSpaceGUI.objectNameDisplayBackgroundRect.sizeDelta.y);
                    agent.worldSpaceGUI.objectNameDisplayPanelEdgesRect.sizeDelta = new Vector2(0f, agent.worldSpaceGUI.objectNameDisplayPanelEdgesRect.sizeDelta.y);
                    agent.wasInteractingCounter = false;
                    agent.wasInteractingFar = false;
                }
            }
        }
        if (interfaceType == "ObjectButtons")
        {
            // The secondary object-buttons flag is cleared whether or not the panel was reopened.
            agent.worldSpaceGUI.openedObjectButtons2 = false;
        }
        if (!IsInterfaceOpened(interfaceType))
        {
            // A panel reopened during the animation stays active.
            SetInterfaceActive(interfaceType, false);
        }
        invInterface.HideTooltip();
        // The flags are cleared only after one more frame.
        yield return null;
        interfaceAnimPlaying = false;
        interfaceAnimsPlaying--;
    }
}
