/*
 * Moves an on-screen cursor over the quest sheet with a controller stick and reacts to whatever it
 * rests on. Awake caches the game controller, the resources, the two child text labels and player
 * one's GUI, and fills three static cursor sprites that all instances share. UpdateCoroutine works
 * only while some player has the quest sheet open, and it steers with the axis of whichever player
 * last opened the sheet. Each frame it finds the nearest quest marker or inventory slot under the
 * cursor and shows marker names, teleport status or item tooltips, calling the marker's teleport
 * when interact is pressed. When the sheet closes, the coroutine hides the tooltip and ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Open.Nat;
using UnityEngine.Networking;
using Rewired;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine.Networking.Types;
using UnityEngine.Networking.Match;
using UnityEngine.Video;

public class InterfaceTarget : MonoBehaviour
{
    public GameController gc;
    public GameResources gr;
    public GameObject go;
    public Transform tr;
    public Image myImage;
    public Text myText;
    public Text myText2;

    /// <summary>
    /// Player one's GUI, taken in Awake. Its inventory interface shows the slot tooltips and owns
    /// the tooltip and cursor-text canvases that get hidden, while marker text and teleport state
    /// go through gc.mainGUI.
    /// </summary>
    public MainGUI mainGUI;

    /// <summary>
    /// These fields are static, so every InterfaceTarget shares the three sprites; Awake fills them
    /// from the gamepad cursor list whenever this flag is false.
    /// </summary>
    public static bool spritesLoaded;
    public static Sprite normalSprite;
    public static Sprite highlightedSprite;
    public static Sprite negativeSprite;

    void Awake()
    {
        gc = GameController.gameController;
        gr = gc.gameResources;
        go = this.gameObject;
        tr = this.transform;
        myImage = GetComponent<Image>();
        // Both child objects must exist under these names, since Find returns null for a missing
        // child and the GetComponent call on it would then throw.
        myText = tr.Find("InterfaceTargetText").GetComponent<Text>();
        myText2 = tr.Find("InterfaceTargetText2").GetComponent<Text>();

        mainGUI = gc.playerAgent.mainGUI;

        // Index 0 is the plain cursor, index 2 the one shown when a teleport is allowed, and index
        // 1 the one shown when an action is refused.
        if (!spritesLoaded)
        {
            normalSprite = gr.gamepadCursors[0];
            highlightedSprite = gr.gamepadCursors[2];
            negativeSprite = gr.gamepadCursors[1];
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Meant to run through StartCoroutine. It ends after one quest-sheet session, so each new
    /// session needs a new start.
    /// </summary>
    public IEnumerator UpdateCoroutine()
    {
        // The body ends in yield break, so it runs a single time per coroutine.
        while (true)
        {
            // Player one's sheet is checked first. Players two to four are checked only when that
            // sheet is closed, and each one is skipped when its agent is null.
            bool questSheetOpened = false;

            if (gc.playerAgent.mainGUI.openedQuestSheet == true)
            {
                questSheetOpened = true;
            }
            else
            {
                if (gc.playerAgent2 != null)
                {
                    if (gc.playerAgent2.mainGUI.openedQuestSheet == true)
                    {
                        questSheetOpened = true;
                    }
                }
                if (gc.playerAgent3 != null)
                {
                    if (gc.playerAgent3.mainGUI.openedQuestSheet == true)
                    {
                        questSheetOpened = true;
                    }
                }
                if (gc.playerAgent4 != null)
                {
                    if (gc.playerAgent4.mainGUI.openedQuestSheet == true)
                    {
                        questSheetOpened = true;
                    }
                }
            }

            // Sets the start position in local units: (764, 114) when the sheet shows another
            // agent, otherwise the centre.
            if (gc.mainGUI.questSheetScript.otherAgent != null)
            {
                tr.localPosition = new Vector2(764, 114);
            }
            else
            {
                tr.localPosition = Vector2.zero;
            }

            // One pass runs per frame. The open state is read again near the end of each pass, so
            // the pass in which the sheet closes still runs, and the loop exits after that frame's
            // yield.
            while (questSheetOpened == true)
            {
                // isPlayer is 1-based, hence the minus one when indexing the per-player axis
                // arrays. Multiplying by unscaledDeltaTime times 60 makes movement independent of
                // frame rate and keeps it working when Time.timeScale is zero.
                float xAxis = gc.playerControl.heldAxisX[gc.mainGUI.questSheetScript.lastOpenedByPlayer.isPlayer - 1] * Time.unscaledDeltaTime * 60;
                float yAxis = gc.playerControl.heldAxisY[gc.mainGUI.questSheetScript.lastOpenedByPlayer.isPlayer - 1] * Time.unscaledDeltaTime * 60;
                Vector2 controlAxis = new Vector2(xAxis, yAxis); 
                // Example: a full stick deflection of 1 at 60 fps gives 1 × (1/60) × 60 × 23 = 23
                // units per frame. At 30 fps it gives 46 per frame, the same 1380 units per
                // second.
                tr.localPosition = tr.localPosition + new Vector3(controlAxis.x * 23.0f, controlAxis.y * 23.0f, 0);

                // Clamps the cursor to a 1920 by 1080 box centred on the parent; for example, x =
                // 1000 becomes 960.
                if (tr.localPosition.x > 960)
                {
                    tr.localPosition = new Vector3(960, tr.localPosition.y, tr.localPosition.z);
                }
                else if (tr.localPosition.x < -960)
                {
                    tr.localPosition = new Vector3(-960, tr.localPosition.y, tr.localPosition.z);
                }
                if (tr.localPosition.y > 540)
                {
                    tr.localPosition = new Vector3(tr.localPosition.x, 540, tr.localPosition.z);
                }
                else if (tr.localPosition.y < -540)
                {
                    tr.localPosition = new Vector3(tr.localPosition.x, -540, tr.localPosition.z);
                }

                // Reading the state again here lets the hit test below be skipped on the frame the
                // sheet closes.
                questSheetOpened = false;

                if (gc.playerAgent.mainGUI.openedQuestSheet == true)
                {
                    questSheetOpened = true;
                }
                else
                {
                    if (gc.playerAgent2 != null)
                    {
                        if (gc.playerAgent2.mainGUI.openedQuestSheet == true)
                        {
                            questSheetOpened = true;
                        }
                    }
                    if (gc.playerAgent3 != null)
                    {
                        if (gc.playerAgent3.mainGUI.openedQuestSheet == true)
                        {
                            questSheetOpened = true;
                        }
                    }
                    if (gc.playerAgent4 != null)
                    {
                        if (gc.playerAgent4.mainGUI.openedQuestSheet == true)
                        {
                            questSheetOpened = true;
                        }
                    }
                }

                // Uses the world position, unlike the local coordinates above; anything within
                // radius 8 is a candidate.
                Collider2D[] overlapColliders = Physics2D.OverlapCircleAll(tr.position, 8.0f);
                
                // The labels, flags and sprite reset every frame, so only what is found this frame
                // shows; the flags decide what gets hidden at the end.
                myText.text = "";
                myText2.text = "";

                bool tooltipCheck = false;
                bool cursorTextCheck = false;

                myImage.sprite = normalSprite;

                if (overlapColliders.Length > 0 && questSheetOpened == true)
                {
                    Collider2D nearestCollider = null;
                    // The start value of 100000 acts as no limit. Distance is measured to each
                    // collider's transform position, not to its edge. Colliders with other tags
                    // never replace the pick, and on a tie the earlier one in the array stays.
                    float nearestColliderDist = 100000;
                    for (int i = 0; i < overlapColliders.Length; i++)
                    {
                        if (Vector2.Distance(tr.position, overlapColliders[i].transform.position) < (nearestColliderDist))
                        {
                            if (overlapColliders[i].tag == "QuestMarkerSmall" || overlapColliders[i].tag == "QuestInvSlot")
                            {
                                nearestCollider = overlapColliders[i];
                                nearestColliderDist = Vector2.Distance(tr.position, overlapColliders[i].transform.position);
                            }
                        }
                    }

                    if (nearestCollider != null)
                    {
                        if (nearestCollider.tag == "QuestMarkerSmall")
                        {
                            QuestMarkerSmall questMarkerSmall = nearestCollider.GetComponent<QuestMarkerSmall>();

                            // Markers whose minimapBig is false get no text, highlight or input
                            // handling.
                            if (questMarkerSmall.minimapBig == true)
                            {
                                bool invisCheck = true;

                                // A marker whose image colour equals its quest marker's invis
                                // colour is treated as hidden and gets nothing. A marker with no
                                // quest marker always counts as visible.
                                if (questMarkerSmall.questMarker != null)
                                {
                                    if (questMarkerSmall.myImage.color == questMarkerSmall.questMarker.invis)
                                    {
                                        invisCheck = false;
                                    }
                                }
                                
                                if (invisCheck)
                                {
                                    gc.mainGUI.invInterface.ShowCursorText(questMarkerSmall.markerName);
                                    cursorTextCheck = true;

                                    questMarkerSmall.highlighted = true;

                                    // Any value other than "Yes" takes the refusal branch below.
                                    if (gc.mainGUI.questSheetScript.teleportMessage == "Yes")
                                    {
                                        // Called with true only to get its status string. The call
                                        // with false runs only on an interact press, and only when
                                        // this status was "Yes".
                                        string tpMessage = questMarkerSmall.TeleportToMarker(gc.mainGUI.questSheetScript.lastOpenedByPlayer, true);

                                        if (tpMessage == "Yes")
                                        {
                                            myImage.sprite = highlightedSprite;

                                            if (gc.playerControl.pressButtonDown(gc.playerControl.interactStr[gc.mainGUI.questSheetScript.lastOpenedByPlayer.isPlayer - 1], gc.mainGUI.questSheetScript.lastOpenedByPlayer))
                                            {
                                                questMarkerSmall.TeleportToMarker(gc.mainGUI.questSheetScript.lastOpenedByPlayer, false);
                                            }
                                        }
                                        else
                                        {
                                            // The returned status is shown as the second cursor
                                            // text line, next to the marker name.
                                            myImage.sprite = negativeSprite;
                                            gc.mainGUI.invInterface.ShowCursorText(questMarkerSmall.markerName, tpMessage);
                                            cursorTextCheck = true;

                                            if (gc.playerControl.pressButtonDown(gc.playerControl.interactStr[gc.mainGUI.questSheetScript.lastOpenedByPlayer.isPlayer - 1], gc.mainGUI.questSheetScript.lastOpenedByPlayer))
                                            {
                                                // The refusal sound plays through player one's
                                                // agent, whichever player pressed the button.
                                                gc.audioHandler.Play(gc.playerAgent, "CantDo");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // Here the sheet's teleport message is not "Yes", so
                                        // pressing interact plays the refusal sound and flashes
                                        // that message.
                                        myImage.sprite = negativeSprite;

                                        if (gc.playerControl.pressButtonDown(gc.playerControl.interactStr[gc.mainGUI.questSheetScript.lastOpenedByPlayer.isPlayer - 1], gc.mainGUI.questSheetScript.lastOpenedByPlayer))
                                        {
                                            gc.audioHandler.Play(gc.playerAgent, "CantDo");
                                            gc.mainGUI.questSheetScript.FlashTeleportMessage();
                                        }
                                    }
                                }
                            }
                        }
                        else if (nearestCollider.tag == "QuestInvSlot")
                        {
                            InvSlot invSlot = nearestCollider.GetComponent<InvSlot>();

                            bool cursorTextCheck2 = false;

                            // Slots with no item, or with an item whose name is empty, show no
                            // tooltip.
                            if (invSlot.item != null)
                            {
                                if (invSlot.item.invItemName != string.Empty)
                                {
                                    mainGUI.invInterface.ShowTooltip(tr.position, invSlot);
                                    mainGUI.invInterface.TooltipUpdate();
                                    tooltipCheck = true;
                                }
                            }

                            // cursorTextCheck2 stays false, so the name line is always attempted.
                            // The agent's name wins over the object's when both are set.
                            if (cursorTextCheck2 == false)
                            {
                               if (invSlot.slotAgent != null)
                                {
                                    invSlot.invInterface.ShowCursorText(invSlot.slotAgent.agentRealName);
                                    cursorTextCheck = true;
                                }
                                else if (invSlot.slotObject != null)
                                {
                                    invSlot.invInterface.ShowCursorText(invSlot.slotObject.objectRealRealName);
                                    cursorTextCheck = true;
                                }
                            }
                        }
                    }
                }

                // Hiding only when nothing was shown this frame avoids a hide followed by a show
                // in one pass, and the enabled checks avoid repeated hide calls.
                if (tooltipCheck == false)
                {
                    if (mainGUI.invInterface.tooltipCanvas.enabled == true)
                    {
                        mainGUI.invInterface.HideTooltip();
                    }
                }
                if (cursorTextCheck == false)
                {
                    if (mainGUI.invInterface.cursorTextCanvas.enabled == true)
                    {
                        mainGUI.invInterface.HideCursorText();
                    }
                }

                yield return null;
            }

            // Reached once every player has closed the sheet, or at once if none had it open. The
            // last pass already hid both canvases if they were enabled, and this call hides the
            // tooltip without checking.
            mainGUI.invInterface.HideTooltip();

            yield break;
        }
    }
}
