/*
 * Runs one player's world-space interaction panels: the per-object button menu, its name label,
 * the chest and NPC-chest inventory panels, and the starting control hints. Setup is two public
 * steps: RealAwake (or the reduced RealAwakeB) claims an ID, binds an agent and resolves the
 * panels, then RealStart (or RealStartB) builds 12 button slots, closes every panel and starts the
 * hint coroutine. Show methods set the opened* flags and the interaction object, whose
 * PlayfieldObject receives presses and hovers. Hide methods clear that state and animate the panel
 * out through MainGUI. WorldSpaceGUIUpdate and WorldSpaceGUILateUpdate keep the timer, zoom scale
 * and panel positions current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class WorldSpaceGUI : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake from the static GameController.gameController. Every other method reads mode
    /// flags, player agents and shared GUI roots through it, so RealAwake must not run before
    /// Awake.
    /// </summary>
    GameController gc;
    /// <summary>
    /// The player agent this GUI serves. Only in coop does RealAwake pick it from the ID, so in
    /// single-player and four-player mode it must be set before RealAwake dereferences it.
    /// RealStart falls back to gc.playerAgent when it is still null.
    /// </summary>
    public Agent agent;
    
    public GameObject statusEffectTextNest;
    public GameObject talkTextNest;
    public GameObject objectInfoNest;
    public GameObject stateIndicatorNest;
    public GameObject questMarkerTextNest;
    public GameObject agentHealthBarNest;
    public GameObject operatingBarNest;
    public GameObject playerIndicatorNest;
    public GameObject objectButtons;
    public Button takeAllButton;
    public MainGUI mainGUI;
    public int worldSpaceGUIID;
    public GameObject chest;
    public GameObject npcChest;
    public GameObject useOn;
    public GameObject startingInfo;
    public GameObject startingInfo2;
    public GameObject objectNameDisplay;
    public Text objectNameDisplayText;
    public RectTransform objectNameDisplayTextRect;
    public RectTransform objectNameDisplayBackgroundRect;
    public RectTransform objectNameDisplayPanelEdgesRect;
    public Image objectNameDisplayPanelEdgesImage;
    public Image objectNameDisplayBackgroundImage;

    public Transform tr;
    /// <summary>
    /// True while the pointer is over this GUI, kept in step by EnterWorldSpaceGUI and
    /// ExitWorldSpaceGUI. HideObjectButtons and a forwarded PressedButton also clear it.
    /// </summary>
    public bool overInterface;
    public bool showingInterface;
    public bool preventClicks;
    /// <summary>
    /// The object the open panels are placed beside in WorldSpaceGUILateUpdate. ShowObjectButtons,
    /// ShowChest and ShowNPCChest set it, and no method in this class clears it, so positioning
    /// keeps the last target.
    /// </summary>
    public GameObject intObject;
    /// <summary>
    /// The object whose PlayfieldObject receives presses and hovers. ShowObjectButtons sets it.
    /// HideChest and HideNPCChest clear it, and WorldSpaceGUIUpdate clears it whenever neither the
    /// menu nor use-on is open.
    /// </summary>
    public GameObject interactionObject;
    /// <summary>
    /// When true, TakeAllFromChest skips the inventory transfer and only closes the inventory.
    /// </summary>
    public bool takeAllClose;

    /// <summary>
    /// Seconds left on a short timer that ShowObjectButtons sets to 0.25; WorldSpaceGUIUpdate
    /// counts it down with the time scale divided out.
    /// </summary>
    public float timeOnObjectButtons;
    /// <summary>
    /// Open-state flags. The Hide methods use them to decide whether to play the close sound, and
    /// HideEverything uses them to decide which panels still need hiding.
    /// </summary>
    public bool openedChest;
    public bool openedChest2;
    public bool openedNPCChest;
    public bool openedUseOn;
    public bool openedObjectButtons;
    public bool openedObjectButtons2;
    public bool openedObjectNameDisplay;
    /// <summary>
    /// Set when a hide animation starts and cleared at the end of each WorldSpaceGUILateUpdate, so
    /// repeated Hide calls within one frame start the MainGUI hide animation only once.
    /// </summary>
    public bool justClosedChest;
    public bool justClosedNPCChest;
    public bool justClosedUseOn;
    public bool justClosedObjectButtons;
    /// <summary>
    /// Request flag set by DestroyStartingInfo. SetStartingInfo2 checks it only when it reaches its
    /// end, and then deactivates both hint panels.
    /// </summary>
    bool destroyStartingInfo;
    /// <summary>
    /// Set after the first fill, so the one-time x shift of the hint texts is not applied a second
    /// time when SetStartingInfo runs again.
    /// </summary>
    bool didSetStartingInfo;
    /// <summary>
    /// Raised only around the HideObjectButtons call in ShowNPCChest, so the menu closes without
    /// the HideInterface sound when the NPC chest replaces it.
    /// </summary>
    bool dontPlayCloseSound;

    /// <summary>
    /// Name and price for each of the 12 button slots created in RealStart. Index i matches child i
    /// of the ObjectButtons container, and PressedButton reads it with a 1-based number.
    /// </summary>
    public List<ObjectButton> ObjectButtonList = new List<ObjectButton>();
    /// <summary>
    /// The Button components of those same 12 children, in the same order.
    /// </summary>
    public List<Button> ObjectButtonRealList = new List<Button>();

    /// <summary>
    /// Scaler children of this GUI and of the shared main, per-player and alternate world-space
    /// roots. WorldSpaceGUILateUpdate resizes them whenever the camera zoom changes.
    /// </summary>
    public Transform worldSpaceGUIScalerTR;
    public Transform worldSpaceGUIMainScalerTR;
    public Transform worldSpaceGUIP1ScalerTR;
    public Transform worldSpaceGUIP2ScalerTR;
    public Transform worldSpaceGUIP3ScalerTR;
    public Transform worldSpaceGUIP4ScalerTR;
    public Transform worldSpaceGUIAltScalerTR;

    /// <summary>
    /// Zoom factor seen on the last LateUpdate pass. It starts at 0, so the first pass with a
    /// nonzero zoom always rescales.
    /// </summary>
    public float previousZoomFactor;

    /// <summary>
    /// Only caches the controller; all scene lookups wait for RealAwake.
    /// </summary>
    void Awake () {
        gc = GameController.gameController;
    }

    /// <summary>
    /// Resolves this GUI's scene objects and per-player layout. Outside coop it needs agent and
    /// agent.mainGUI already set, and it needs the GameController's world-space roots to exist. It
    /// must run before RealStart, which uses the chest, npcChest, objectButtons and name label
    /// found here.
    /// </summary>
    public void RealAwake () {
        // Instances are numbered from 0, in the order they wake.
        worldSpaceGUIID = gc.worldSpaceGUICount;
        gc.worldSpaceGUICount++;

        // In coop the ID-to-agent map is not in player order: 0 maps to the second player agent
        // (whose GUI GameController wakes first) and 1 to the first.
        if (gc.coopMode) {
            if (worldSpaceGUIID == 0) {
                agent = gc.playerAgent2;
            } else if (worldSpaceGUIID == 1) {
                agent = gc.playerAgent;
            } else if (worldSpaceGUIID == 2) {
                agent = gc.playerAgent3;
            } else if (worldSpaceGUIID == 3) {
                agent = gc.playerAgent4;
            }
        }

        Debug.Log("WorldSpaceGUI Awake: " + gc.playerAgent + " - " + gc.playerAgent2);

        // GameObject.Find returns one active object with that name from the whole scene, so these
        // shared nests resolve to the same objects whichever GUI calls this.
        statusEffectTextNest = GameObject.Find("StatusEffectTextNest");
        talkTextNest = GameObject.Find("TalkTextNest");
        
        objectInfoNest = gc.worldSpaceGUIMainTr.transform.Find("Scaler").Find("ObjectInfoNest").gameObject;
        
        stateIndicatorNest = GameObject.Find("StateIndicatorNest");
        questMarkerTextNest = GameObject.Find("QuestMarkerTextNest");
        agentHealthBarNest = GameObject.Find("AgentHealthBarNest");
        operatingBarNest = GameObject.Find("OperatingBarNest");
        playerIndicatorNest = GameObject.Find("PlayerIndicatorNest");
         
        // The local panels live under this object's Scaler child. In coop or four-player mode,
        // chest, npcChest and useOn are swapped further down for the copies in the agent's
        // MainGUI.
        chest = transform.Find("Scaler").transform.Find("Chest").gameObject;
        npcChest = transform.Find("Scaler").transform.Find("NPCChest").gameObject;
        useOn = transform.Find("Scaler").transform.Find("UseOn").gameObject;
        // In single-player the UseOn panel comes from the MainGUI's 2Player group instead of this
        // object's Scaler.
        if (!gc.coopMode && !gc.fourPlayerMode) {
            useOn = agent.mainGUI.transform.Find("2Player").transform.Find("UseOn").gameObject;
        }
        objectButtons = transform.Find("Scaler").transform.Find("ObjectButtons").gameObject;

        objectNameDisplay = transform.Find("Scaler").transform.Find("ObjectNameDisplay").gameObject;

        // In multiplayer the button menu and name label move under the world-space root that
        // matches the agent's player number, and they take that root's layer. Player numbers 3 and
        // 4 are handled only in four-player mode. A number with no matching branch leaves both
        // under this object's Scaler.
        if (gc.coopMode || gc.fourPlayerMode) {
            if (agent.isPlayer == 1) {
                objectButtons.transform.SetParent(gc.worldSpaceGUIP1Tr.transform.Find("Scaler").transform);
                objectButtons.gameObject.layer = gc.worldSpaceGUIP1Tr.gameObject.layer;
                objectNameDisplay.transform.SetParent(gc.worldSpaceGUIP1Tr.transform.Find("Scaler").transform);
                objectNameDisplay.gameObject.layer = gc.worldSpaceGUIP1Tr.gameObject.layer;
            } else if (agent.isPlayer == 2) {
                objectButtons.transform.SetParent(gc.worldSpaceGUIP2Tr.transform.Find("Scaler").transform);
                objectButtons.gameObject.layer = gc.worldSpaceGUIP2Tr.gameObject.layer;
                objectNameDisplay.transform.SetParent(gc.worldSpaceGUIP2Tr.transform.Find("Scaler").transform);
                objectNameDisplay.gameObject.layer = gc.worldSpaceGUIP2Tr.gameObject.layer;
            }
            if (gc.fourPlayerMode) {
                if (agent.isPlayer == 3) {
                    objectButtons.transform.SetParent(gc.worldSpaceGUIP3Tr.transform.Find("Scaler").transform);
                    objectButtons.gameObject.layer = gc.worldSpaceGUIP3Tr.gameObject.layer;
                    objectNameDisplay.transform.SetParent(gc.worldSpaceGUIP3Tr.transform.Find("Scaler").transform);
                    objectNameDisplay.gameObject.layer = gc.worldSpaceGUIP3Tr.gameObject.layer;
                } else if (agent.isPlayer == 4) {
                    objectButtons.transform.SetParent(gc.worldSpaceGUIP4Tr.transform.Find("Scaler").transform);
                    objectButtons.gameObject.layer = gc.worldSpaceGUIP4Tr.gameObject.layer;
                    objectNameDisplay.transform.SetParent(gc.worldSpaceGUIP4Tr.transform.Find("Scaler").transform);
                    objectNameDisplay.gameObject.layer = gc.worldSpaceGUIP4Tr.gameObject.layer;
                }
            }
        }

        // The label's first child holds the Text, Background and PanelEdges. Their rects are
        // cached because WorldSpaceGUILateUpdate resizes Background and PanelEdges to the text
        // width every frame.
        objectNameDisplayText = objectNameDisplay.transform.GetChild(0).GetComponentInChildren<Text>();
        objectNameDisplayTextRect = objectNameDisplayText.GetComponent<RectTransform>();
        objectNameDisplayBackgroundRect = objectNameDisplay.transform.GetChild(0).transform.Find("Background").GetComponent<RectTransform>();
        objectNameDisplayPanelEdgesRect = objectNameDisplay.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<RectTransform>();
        objectNameDisplayBackgroundImage = objectNameDisplay.transform.GetChild(0).transform.Find("Background").GetComponent<Image>();
        objectNameDisplayPanelEdgesImage = objectNameDisplay.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>();

        // Every Find here runs in every mode, so the P1 to P4 and Alt roots must all exist even in
        // single-player.
        worldSpaceGUIScalerTR = transform.Find("Scaler").transform;
        worldSpaceGUIMainScalerTR = gc.worldSpaceGUIMainTr.Find("Scaler").transform;
        worldSpaceGUIP1ScalerTR = gc.worldSpaceGUIP1Tr.Find("Scaler").transform;
        worldSpaceGUIP2ScalerTR = gc.worldSpaceGUIP2Tr.Find("Scaler").transform;
        worldSpaceGUIP3ScalerTR = gc.worldSpaceGUIP3Tr.Find("Scaler").transform;
        worldSpaceGUIP4ScalerTR = gc.worldSpaceGUIP4Tr.Find("Scaler").transform;
        worldSpaceGUIAltScalerTR = gc.worldSpaceGUIAltTr.Find("Scaler").transform;

        // Player 1 always takes its special-ability indicator from the P1 root. In multiplayer the
        // other players take theirs from their own roots below.
        if (agent == gc.playerAgent) {
            agent.specialAbilityIndicator = worldSpaceGUIP1ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
        }
        // Each player agent is bound to a MainGUI: player 1 to the scene object named MainGUI, and
        // players 2 to 4 to the GameController's mainGUI2 to mainGUI4.
        if (gc.coopMode || gc.fourPlayerMode) {
            if (agent == gc.playerAgent) {
                agent.mainGUI = GameObject.Find("MainGUI").GetComponent<MainGUI>();
            }
            if (agent == gc.playerAgent2) {
                agent.mainGUI = gc.mainGUI2;
            }
            if (agent == gc.playerAgent3) {
                agent.mainGUI = gc.mainGUI3;
            }
            if (agent == gc.playerAgent4) {
                agent.mainGUI = gc.mainGUI4;
            }
            if (agent == gc.playerAgent2) {
                agent.specialAbilityIndicator = worldSpaceGUIP2ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            } else if (agent == gc.playerAgent3) {
                agent.specialAbilityIndicator = worldSpaceGUIP3ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            } else if (agent == gc.playerAgent4) {
                agent.specialAbilityIndicator = worldSpaceGUIP4ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            }

            // The local chest panels, the local use-on and the reparented menu and label start
            // hidden. The Show methods enable the menu and label canvases again.
            chest.GetComponent<Canvas>().enabled = false;
            chest.GetComponent<GraphicRaycaster>().enabled = false;
            npcChest.GetComponent<Canvas>().enabled = false;
            npcChest.GetComponent<GraphicRaycaster>().enabled = false;
            useOn.SetActive(false);
            objectButtons.GetComponent<Canvas>().enabled = false;
            objectButtons.GetComponent<GraphicRaycaster>().enabled = false;

            objectNameDisplay.GetComponent<Canvas>().enabled = false;

            // From here on, chest, npcChest and useOn refer to the agent's MainGUI 2Player copies,
            // placed at fixed local positions per player. In four-player mode their inner panels
            // are also scaled to 0.9.
            chest = agent.mainGUI.transform.Find("2Player").Find("Chest").gameObject;
            npcChest = agent.mainGUI.transform.Find("2Player").transform.Find("NPCChest").gameObject;
            useOn = agent.mainGUI.transform.Find("2Player").transform.Find("UseOn").gameObject;
            if (gc.coopMode) {
                if (agent == gc.playerAgent) {
                    chest.transform.localPosition = new Vector2(-400, -200);
                    npcChest.transform.localPosition = new Vector2(-276, -200);
                } else if (agent == gc.playerAgent2) {
                    chest.transform.localPosition = new Vector2(-568, -200);
                    npcChest.transform.localPosition = new Vector2(-648, -200);
                }
            } else if (gc.fourPlayerMode) {
                chest.transform.Find("Chest2").transform.localScale = new Vector3(0.9f, 0.9f, 1f);
                npcChest.transform.Find("NPCChest2").transform.localScale = new Vector3(0.9f, 0.9f, 1f);

                if (agent == gc.playerAgent) {
                    chest.transform.localPosition = new Vector2(-752f, 84f);
                    npcChest.transform.localPosition = new Vector2(-716f, 84f);
                } else if (agent == gc.playerAgent2) {
                    chest.transform.localPosition = new Vector2(-212f, 84f);
                    npcChest.transform.localPosition = new Vector2(-178f, 84f);
                } else if (agent == gc.playerAgent3) {
                    chest.transform.localPosition = new Vector2(-1712f, -58f);
                    npcChest.transform.localPosition = new Vector2(-1676f, -106f);
                } else if (agent == gc.playerAgent4) {
                    chest.transform.localPosition = new Vector2(-212f, -58f);
                    npcChest.transform.localPosition = new Vector2(-178f, -106f);
                }
            }
            // The MainGUI's own 2Player ObjectButtons copy is deactivated; presses go through the
            // world-space objectButtons.
            agent.mainGUI.transform.Find("2Player").Find("ObjectButtons").gameObject.SetActive(false);
            // The name label gets colours by player number, and player 1 keeps whatever colours
            // the label already has.
            if (agent.isPlayer == 2) {
                objectNameDisplayPanelEdgesImage.color = new Color32(77, 255, 122, 255);
                objectNameDisplayBackgroundImage.color = new Color32(0, 64, 24, 192);
            } else if (agent.isPlayer == 3) {
                objectNameDisplayPanelEdgesImage.color = new Color32(238, 77, 255, 255);
                objectNameDisplayBackgroundImage.color = new Color32(60, 0, 64, 192);
            } else if (agent.isPlayer == 4) {
                objectNameDisplayPanelEdgesImage.color = new Color32(255, 206, 77, 255);
                objectNameDisplayBackgroundImage.color = new Color32(64, 49, 0, 192);
            }
        } else {
            agent.mainGUI.transform.Find("2Player").Find("Chest").gameObject.SetActive(false);
            agent.mainGUI.transform.Find("2Player").Find("NPCChest").gameObject.SetActive(false);
            agent.mainGUI.transform.Find("2Player").Find("UseOn").gameObject.SetActive(false);
            agent.mainGUI.transform.Find("2Player").Find("ObjectButtons").gameObject.SetActive(false);
        }

        // Both hint panels are found by name, and SetStartingInfo2 activates both without a null
        // check.
        startingInfo = GameObject.Find("StartingInfo");
        startingInfo2 = GameObject.Find("StartingInfo2");

        tr = transform;

        // TakeAllButton is read from whichever chest is current by this point, so in multiplayer
        // it comes from the MainGUI copy.
        takeAllButton = chest.transform.GetChild(0).transform.Find("TakeAllButton").GetComponent<Button>();
        // Chest and NPC-chest panel edges are coloured by player number; player 2 keeps the
        // existing colour.
        if (agent.isPlayer == 1) {
            Color32 panelColor = new Color32(77, 159, 255, 255);
            chest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
            npcChest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
        } else if (agent.isPlayer == 3){
            Color32 panelColor = new Color32(255, 77, 147, 255);
            chest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
            npcChest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
        } else if (agent.isPlayer == 4) {
            Color32 panelColor = new Color32(255, 199, 77, 255);
            chest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
            npcChest.transform.GetChild(0).transform.Find("PanelEdges").GetComponent<Image>().color = panelColor;
        }
    }

    /// <summary>
    /// Reduced rebind. It claims a new ID, maps the agent in coop the same way as RealAwake, and
    /// rebinds the MainGUI and special-ability indicator without touching any panel. It relies on
    /// the scaler transforms already being set, as RealAwake sets them. It increments
    /// gc.worldSpaceGUICount again, so calling both methods on one instance uses up two IDs.
    /// </summary>
    public void RealAwakeB() {
        worldSpaceGUIID = gc.worldSpaceGUICount;
        gc.worldSpaceGUICount++;

        if (gc.coopMode) {
            if (worldSpaceGUIID == 0) {
                agent = gc.playerAgent2;
            } else if (worldSpaceGUIID == 1) {
                agent = gc.playerAgent;
            } else if (worldSpaceGUIID == 2) {
                agent = gc.playerAgent3;
            } else if (worldSpaceGUIID == 3) {
                agent = gc.playerAgent4;
            }
        }
        if (agent == gc.playerAgent) {
            agent.specialAbilityIndicator = worldSpaceGUIP1ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
        }
        if (gc.coopMode || gc.fourPlayerMode) {
            if (agent == gc.playerAgent) {
                agent.mainGUI = GameObject.Find("MainGUI").GetComponent<MainGUI>();
            }
            if (agent == gc.playerAgent2) {
                agent.mainGUI = gc.mainGUI2;
            }
            if (agent == gc.playerAgent3) {
                agent.mainGUI = gc.mainGUI3;
            }
            if (agent == gc.playerAgent4) {
                agent.mainGUI = gc.mainGUI4;
            }
            if (agent == gc.playerAgent2) {
                agent.specialAbilityIndicator = worldSpaceGUIP2ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            } else if (agent == gc.playerAgent3) {
                agent.specialAbilityIndicator = worldSpaceGUIP3ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            } else if (agent == gc.playerAgent4) {
                agent.specialAbilityIndicator = worldSpaceGUIP4ScalerTR.Find("SpecialAbilityIndicator").GetComponent<SpecialAbilityIndicator>();
            }
        }
    }

    void Start () {
    }

    /// <summary>
    /// Second setup step. It binds the MainGUI, points the inventory tooltip parents at this GUI's
    /// chests, creates the button slots, forces every panel closed and starts the hint coroutine.
    /// </summary>
    public void RealStart () {
        if (agent == null) {
            agent = gc.playerAgent;
        }
        mainGUI = agent.mainGUI;

        // The tooltip parents lie under the chest objects chosen in RealAwake, so in multiplayer
        // they sit inside the MainGUI copies.
        mainGUI.invInterface.tooltipParentChest = chest.transform.GetChild(0).transform.Find("TooltipParentChest").transform.Find("TooltipParentChest2");
        mainGUI.invInterface.tooltipParentNPCChest = npcChest.transform.GetChild(0).transform.Find("TooltipParentNPCChest").transform.Find("TooltipParentNPCChest2");

        HideObjectButtons();
        HideObjectNameDisplay();
        // Twelve slots, one per child of the ObjectButtons container. ShowObjectButtons can
        // therefore show at most 12 entries, including the Done entry it appends.
        for (int i = 0; i < 12; i++) {
            ObjectButtonList.Add(new ObjectButton());
            ObjectButtonRealList.Add(objectButtons.transform.GetChild(0).transform.GetChild(i).GetComponent<Button>());
        }

        // Showing and then hiding each panel leaves it closed. HideChest and HideNPCChest do their
        // work only for a non-null agent, so the player agents of the active mode are passed.
        // Before loading completes, the Hide calls disable the canvases at once instead of
        // animating.
        ShowChest();
        ShowNPCChest();
        HideChest(gc.playerAgent);
        HideNPCChest(gc.playerAgent);
        HideUseOn(gc.playerAgent);
        if (gc.coopMode || gc.fourPlayerMode) {
            HideChest(gc.playerAgent2);
            HideNPCChest(gc.playerAgent2);
            HideUseOn(gc.playerAgent2);
            if (gc.fourPlayerMode) {
                HideChest(gc.playerAgent3);
                HideNPCChest(gc.playerAgent3);
                HideUseOn(gc.playerAgent3);
                HideChest(gc.playerAgent4);
                HideNPCChest(gc.playerAgent4);
                HideUseOn(gc.playerAgent4);
            }
        }
        // For any controller other than the keyboard, the panels stop blocking raycasts, so
        // pointer rays pass through them.
        if (agent.controllerTypeSpecific != "Keyboard") {
            chest.GetComponent<CanvasGroup>().blocksRaycasts = false;
            npcChest.GetComponent<CanvasGroup>().blocksRaycasts = false;
            useOn.GetComponent<CanvasGroup>().blocksRaycasts = false;
            objectButtons.GetComponent<CanvasGroup>().blocksRaycasts = false;
        }
        SetStartingInfo();
    }

    /// <summary>
    /// Reduced start: only the agent fallback and the hint coroutine.
    /// </summary>
    public void RealStartB () {
        if (agent == null) {
            agent = gc.playerAgent;
        }
        SetStartingInfo();
    }

    /// <summary>
    /// Pointer enter and exit hooks that keep overInterface in step.
    /// </summary>
    public void EnterWorldSpaceGUI () {
        overInterface = true;
    }

    public void ExitWorldSpaceGUI() {
        overInterface = false;
    }

    /// <summary>
    /// Tries first to end the current interaction through the object's StopInteraction. When that
    /// throws, for example because interactionObject is null, the catch hides each open panel
    /// directly, passing player 1's agent. In multiplayer the other players' panels are hidden in
    /// either case.
    /// </summary>
    public void HideEverything () {
        try {
            interactionObject.GetComponent<PlayfieldObject>().StopInteraction();
        } catch {
            if (openedChest) {
                HideChest(gc.playerAgent);
            }
            if (openedNPCChest) {
                HideNPCChest(gc.playerAgent);
            }
            if (openedUseOn) {
                HideUseOn(gc.playerAgent);
            }
            if (openedObjectButtons) {
                HideObjectButtons();
            }
            if (openedObjectNameDisplay) {
                HideObjectNameDisplay();
            }
        }

        if (gc.coopMode || gc.fourPlayerMode) {
            HideChest(gc.playerAgent2);
            HideNPCChest(gc.playerAgent2);
            HideUseOn(gc.playerAgent2);
            if (gc.fourPlayerMode) {
                HideChest(gc.playerAgent3);
                HideNPCChest(gc.playerAgent3);
                HideUseOn(gc.playerAgent3);
                HideChest(gc.playerAgent4);
                HideNPCChest(gc.playerAgent4);
                HideUseOn(gc.playerAgent4);
            }
        }
    }

    /// <summary>
    /// Same closing, but without asking the object to stop and without touching the name label.
    /// </summary>
    public void HideEverything2() {
        if (openedChest) {
            HideChest(gc.playerAgent);
        }
        if (openedNPCChest) {
            HideNPCChest(gc.playerAgent);
        }
        if (openedUseOn) {
            HideUseOn(gc.playerAgent);
        }
        if (openedObjectButtons) {
            HideObjectButtons();
        }

        if (gc.coopMode || gc.fourPlayerMode) {
            HideChest(gc.playerAgent2);
            HideNPCChest(gc.playerAgent2);
            HideUseOn(gc.playerAgent2);
            if (gc.fourPlayerMode) {
                HideChest(gc.playerAgent3);
                HideNPCChest(gc.playerAgent3);
                HideUseOn(gc.playerAgent3);
                HideChest(gc.playerAgent4);
                HideNPCChest(gc.playerAgent4);
                HideUseOn(gc.playerAgent4);
            }
        }
    }

    /// <summary>
    /// Takes effect only at the end of SetStartingInfo2. After that coroutine has finished, calling
    /// this changes nothing in this class.
    /// </summary>
    public void DestroyStartingInfo() {
        destroyStartingInfo = true;
    }

    public void SetStartingInfo() {
        StartCoroutine (SetStartingInfo2());
    }

    /// <summary>
    /// Waits frame by frame for gc.loadCompleteEarly, then picks the hint panel this player fills.
    /// Both panels are activated first. Player 1 fills startingInfo and any other player fills
    /// startingInfo2, after which several branches deactivate startingInfo2 again. Arcade mode
    /// hides both panels, and single-player always hides startingInfo2.
    /// </summary>
    IEnumerator SetStartingInfo2() {
        while (!gc.loadCompleteEarly) {
            yield return null;
        }
        startingInfo.gameObject.SetActive(true);
        startingInfo2.gameObject.SetActive(true);

        GameObject startingInfoCurrent;
        if (agent.isPlayer == 1) {
            startingInfoCurrent = startingInfo;
        } else if (gc.coopMode) {
            if (gc.sessionDataBig.player1Controller == "Keyboard") {
                startingInfoCurrent = startingInfo2;
            } else {
                startingInfoCurrent = startingInfo2;
                if (startingInfo != null) {
                    startingInfo2.SetActive(false);
                }
            }
        } else if (gc.fourPlayerMode) {
            if (gc.sessionDataBig.player1Controller == "Keyboard") {
                startingInfoCurrent = startingInfo2;
            } else if (agent.isPlayer == 2) {
                startingInfoCurrent = startingInfo2;
                if (startingInfo != null) {
                    startingInfo2.SetActive(false);
                }
            } else {
                startingInfoCurrent = startingInfo2;
                startingInfo2.SetActive(false);
            }
        } else {
            startingInfoCurrent = startingInfo2;
            startingInfo2.SetActive(false);
        }
        if (gc.arcadeMode) {
            startingInfo.SetActive(false);
            startingInfo2.SetActive(false);
        }
        if (!gc.coopMode && !gc.fourPlayerMode) {
            if (startingInfo2 != null) {
                startingInfo2.SetActive(false);
            }
        }
        // A null panel skips all text work; only the destroy check and the didSetStartingInfo flag
        // follow.
        if (startingInfoCurrent != null) {
            // Every named child must exist. Transform.Find returns null for a missing one, the
            // GetComponent call then throws, and the coroutine ends there.
            Text text1 = startingInfoCurrent.transform.Find("InstructionText1").GetComponent<Text>();
            Text text2 = startingInfoCurrent.transform.Find("InstructionText2").GetComponent<Text>();
            Text text3 = startingInfoCurrent.transform.Find("InstructionText3").GetComponent<Text>();
            Text text4 = startingInfoCurrent.transform.Find("InstructionText4").GetComponent<Text>();
            Text text5 = startingInfoCurrent.transform.Find("InstructionText5").GetComponent<Text>();
            Text text6 = startingInfoCurrent.transform.Find("InstructionText6").GetComponent<Text>();
            Text text7 = startingInfoCurrent.transform.Find("InstructionText7").GetComponent<Text>();
            Text text8 = startingInfoCurrent.transform.Find("InstructionText8").GetComponent<Text>();
            Text text9 = startingInfoCurrent.transform.Find("InstructionText9").GetComponent<Text>();
            Text text10 = startingInfoCurrent.transform.Find("InstructionText10").GetComponent<Text>();
            Text text11 = startingInfoCurrent.transform.Find("InstructionText11").GetComponent<Text>();
            Text text12 = startingInfoCurrent.transform.Find("InstructionText12").GetComponent<Text>();
            Text text13 = startingInfoCurrent.transform.Find("InstructionText13").GetComponent<Text>();
            Image textImage1 = startingInfoCurrent.transform.Find("InstructionTextImage1").GetComponent<Image>();
            Image textImage2 = startingInfoCurrent.transform.Find("InstructionTextImage2").GetComponent<Image>();
            Image textImage3 = startingInfoCurrent.transform.Find("InstructionTextImage3").GetComponent<Image>();
            Image textImage4 = startingInfoCurrent.transform.Find("InstructionTextImage4").GetComponent<Image>();
            Image textImage5 = startingInfoCurrent.transform.Find("InstructionTextImage5").GetComponent<Image>();
            Image textImage6 = startingInfoCurrent.transform.Find("InstructionTextImage6").GetComponent<Image>();
            Image textImage7 = startingInfoCurrent.transform.Find("InstructionTextImage7").GetComponent<Image>();
            Image textImage8 = startingInfoCurrent.transform.Find("InstructionTextImage8").GetComponent<Image>();
            Image textImage9 = startingInfoCurrent.transform.Find("InstructionTextImage9").GetComponent<Image>();
            Image textImage10 = startingInfoCurrent.transform.Find("InstructionTextImage10").GetComponent<Image>();
            Image textImage11 = startingInfoCurrent.transform.Find("InstructionTextImage11").GetComponent<Image>();
            Image textImage12 = startingInfoCurrent.transform.Find("InstructionTextImage12").GetComponent<Image>();
            Image textImage13 = startingInfoCurrent.transform.Find("InstructionTextImage13").GetComponent<Image>();
            Image textImage14 = startingInfoCurrent.transform.Find("InstructionTextImage14").GetComponent<Image>();
            
            // Non-keyboard controllers get localized labels plus button icons. The keyboard gets
            // labels prefixed with the bound key names in yellow rich text.
            if (agent.controllerType != "Keyboard") {
                text1.text = gc.nameDB.GetName("StartingMove", "Interface");
                text2.text = gc.nameDB.GetName("StartingAim", "Interface");
                text3.text = gc.nameDB.GetName("StartingAttack", "Interface");
                text4.text = gc.nameDB.GetName("StartingSpecialAbility", "Interface");
                text5.text = gc.nameDB.GetName("StartingInteract", "Interface");
                text6.text = gc.nameDB.GetName("StartingInventory", "Interface");
                text7.text = gc.nameDB.GetName("StartingQuests", "Interface");
                text8.text = gc.nameDB.GetName("StartingCancel", "Interface");
                text9.text = gc.nameDB.GetName("StartingStats", "Interface");
                text10.text = gc.nameDB.GetName("StartingToolbar", "Interface");
                text11.text = gc.nameDB.GetName("StartingCycle", "Interface");
                text12.text = gc.nameDB.GetName("StartingExtraInfo", "Interface");
                // text13 offers teleporting to the objective, or to the other player in coop.
                if (!gc.coopMode) {
                    text13.text = gc.nameDB.GetName("StartingTeleportToObjective", "Interface");
                } else {
                    text13.text = gc.nameDB.GetName("StartingTeleportToOtherPlayer", "Interface");
                }

                Vector3 text1Pos = text1.rectTransform.localPosition;
                Vector3 text2Pos = text2.rectTransform.localPosition;
                Vector3 text3Pos = text3.rectTransform.localPosition;
                Vector3 text4Pos = text4.rectTransform.localPosition;
                Vector3 text5Pos = text5.rectTransform.localPosition;
                Vector3 text6Pos = text6.rectTransform.localPosition;
                Vector3 text7Pos = text7.rectTransform.localPosition;
                Vector3 text8Pos = text8.rectTransform.localPosition;
                Vector3 text9Pos = text9.rectTransform.localPosition;
                Vector3 text10Pos = text10.rectTransform.localPosition;
                Vector3 text11Pos = text11.rectTransform.localPosition;
                Vector3 text12Pos = text12.rectTransform.localPosition;
                Vector3 text13Pos = text13.rectTransform.localPosition;
                // Runs once per instance. Texts 1 to 10, 12 and 13 move to text1's x plus 20, and
                // text11 moves to text1's x plus 60, so the hints share a left edge. With text1 at
                // x 100, they land at 120, and text11 lands at 160.
                if (!didSetStartingInfo) {
                    text1.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text1Pos.y, text1Pos.z);
                    text2.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text2Pos.y, text2Pos.z);
                    text3.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text3Pos.y, text3Pos.z);
                    text4.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text4Pos.y, text4Pos.z);
                    text5.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text5Pos.y, text5Pos.z);
                    text6.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text6Pos.y, text6Pos.z);
                    text7.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text7Pos.y, text7Pos.z);
                    text8.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text8Pos.y, text8Pos.z);
                    text9.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text9Pos.y, text9Pos.z);
                    text10.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text10Pos.y, text10Pos.z);
                    text11.rectTransform.localPosition = new Vector3(text1Pos.x + 60f, text11Pos.y, text11Pos.z);
                    text12.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text12Pos.y, text9Pos.z);
                    text13.rectTransform.localPosition = new Vector3(text1Pos.x + 20f, text13Pos.y, text9Pos.z);
                }
                int abc;
                // Demo mode gives both inventory tooltip entries fixed D-pad, RT and A sprites
                // before any mapped icons are read.
                if (gc.demoMode) {
                    for (abc = 0; abc < 2; abc++) {
                        mainGUI.invInterface.tooltipButtonImage2[abc].sprite = gc.playerControl.buttonDPad;
                        mainGUI.invInterface.tooltipButtonImage3[abc].sprite = gc.playerControl.buttonRT;
                        mainGUI.invInterface.tooltipButtonImage[abc].sprite = gc.playerControl.buttonA;
                    }
                }
                // Player 1 reads the Gamepad joystick map for joystick assignment 0. Every other
                // player reads player index 1's map for assignment 1.
                Rewired.ControllerMap kc;
                if (agent.isPlayer == 1) {
                    kc = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(Rewired.ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[0], "Gamepad");
                } else if ((gc.debugMode && gc.playerAgent.controllerTypeSpecific == "Keyboard") || gc.sessionDataBig.player1Controller == "Keyboard") {
                    kc = gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(Rewired.ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[1], "Gamepad");
                } else {
                    kc = gc.playerControl.rewiredPlayer[1].controllers.maps.GetFirstMapInCategory(Rewired.ControllerType.Joystick, gc.sessionDataBig.joystickAssignments[1], "Gamepad");
                }
                // Icons are resolved first from button maps and then from element maps, so where
                // both exist the element-map sprite wins. Actions with no mapping keep their
                // current sprite. A null map skips all icon work.
                List<string> elementIdentifierName = new List<string>();
                try {
                    if (kc != null) {
                        // Element names are collected in AllMaps order. Entries 6 and 7 become the
                        // inventory instruction icons, so a map with fewer than 8 entries throws
                        // and lands in the catch below.
                        foreach (Rewired.ActionElementMap thisAMap in kc.AllMaps) {
                            elementIdentifierName.Add(thisAMap.elementIdentifierName);
                        }
                        textImage1.sprite = gc.playerControl.buttonAnalogL;
                        textImage2.sprite = gc.playerControl.buttonAnalogR;
                        if (kc.GetFirstButtonMapWithAction("AttackJ") != null) {
                            textImage3.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("AttackJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("SpecialAbilityJ") != null) {
                            textImage4.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("SpecialAbilityJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("InteractJ") != null) {
                            textImage5.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("InteractJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("InventoryJ") != null) {
                            textImage6.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("InventoryJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("QuestsJ") != null) {
                            textImage7.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("QuestsJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("CancelJ") != null) {
                            textImage8.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("CancelJ").elementIdentifierName);
                        }
                        if (kc.GetFirstButtonMapWithAction("StatsJ") != null) {
                            textImage9.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstButtonMapWithAction("StatsJ").elementIdentifierName);
                        }
                        textImage10.sprite = gc.playerControl.buttonDPad;
                        if (kc.GetFirstElementMapWithAction("AttackJ") != null) {
                            textImage3.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("AttackJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("SpecialAbilityJ") != null) {
                            textImage4.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("SpecialAbilityJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("InteractJ") != null) {
                            textImage5.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("InteractJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("InventoryJ") != null) {
                            textImage6.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("InventoryJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("QuestsJ") != null) {
                            textImage7.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("QuestsJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("CancelJ") != null) {
                            textImage8.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("CancelJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("StatsJ") != null) {
                            textImage9.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("StatsJ").elementIdentifierName);
                        }
                        textImage10.sprite = gc.playerControl.buttonDPad;
                        if (kc.GetFirstElementMapWithAction("SelectPrevJ") != null) {
                            textImage11.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("SelectPrevJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("SelectNextJ") != null) {
                            textImage12.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("SelectNextJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("InteractJ") != null) {
                            textImage13.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("InteractJ").elementIdentifierName);
                        }
                        if (kc.GetFirstElementMapWithAction("QuestsJ") != null) {
                            textImage14.sprite = gc.menuGUI.GetButtonSprite(kc.GetFirstElementMapWithAction("QuestsJ").elementIdentifierName);
                        }
                        mainGUI.invInterface.instructionTextImage1.sprite = gc.menuGUI.GetButtonSprite(elementIdentifierName[6]);
                        mainGUI.invInterface.instructionTextImage2.sprite = gc.menuGUI.GetButtonSprite(elementIdentifierName[7]);
                        mainGUI.invInterface.instructionTextImage3.sprite = gc.playerControl.buttonDPad;
                        mainGUI.invInterface.instructionTextImage4.sprite = gc.playerControl.buttonRT;
                        for (int def = 0; def < 2; def++) {
                            mainGUI.invInterface.tooltipButtonImage2[def].sprite = gc.playerControl.buttonDPad;
                            mainGUI.invInterface.tooltipButtonImage3[def].sprite = gc.playerControl.buttonRT;
                            mainGUI.invInterface.tooltipButtonImage[def].sprite = gc.menuGUI.GetButtonSprite(elementIdentifierName[6]);
                        }
                    }
                } catch {
                    // Failures only log, leaving whatever sprites were already assigned; the
                    // coroutine continues to the destroy check.
                    Debug.LogError("Failed to load buttons");
                }
            } else {
                // Keyboard hints read player 0's Keyboard map. Entries 0 to 3 are shown as the
                // movement keys in the order 3, 2, 0, 1, so the map needs at least four elements.
                Rewired.ControllerMap keyboardMap = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(Rewired.ControllerType.Keyboard, 0, "Keyboard");
                List<string> elementIdentifierName = new List<string>();
                foreach (Rewired.ActionElementMap thisAMap in keyboardMap.AllMaps) {
                    elementIdentifierName.Add(thisAMap.elementIdentifierName);
                }

                // With entries e0 to e3, this text reads "e3, e2, e0, e1 - " followed by the
                // localized move label, each key passed through FixText.
                text1.text = "<color=yellow>" + gc.menuGUI.FixText(elementIdentifierName[3]) + ", " + gc.menuGUI.FixText(elementIdentifierName[2]) + ", " + gc.menuGUI.FixText(elementIdentifierName[0]) + ", " + gc.menuGUI.FixText(elementIdentifierName[1]) + "</color> - " + gc.nameDB.GetName("StartingMove", "Interface");
                if (keyboardMap.GetFirstButtonMapWithAction("InteractK") != null) {
                    text5.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("InteractK").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingInteract", "Interface");
                }
                if (keyboardMap.GetFirstButtonMapWithAction("InventoryK") != null) {
                    text6.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("InventoryK").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingInventory", "Interface");
                }
                if (keyboardMap.GetFirstButtonMapWithAction("QuestsK") != null) {
                    text7.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("QuestsK").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingQuests", "Interface");
                }
                if (keyboardMap.GetFirstButtonMapWithAction("StatsK") != null) {
                    text9.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("StatsK").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingStats", "Interface");
                }
                // The toolbar and cycle texts use fixed localized key descriptions instead of
                // looking up bindings.
                text10.text = "<color=yellow>" + gc.nameDB.GetName("StartingNums", "Interface") + "</color> - " + gc.nameDB.GetName("StartingToolbar", "Interface");
                text11.text = "<color=yellow>" + gc.nameDB.GetName("StartingMouseWheel", "Interface") + "</color> - " + gc.nameDB.GetName("StartingCycle", "Interface");
                if (keyboardMap.GetFirstButtonMapWithAction("UseHealthK") != null) {
                    text12.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("UseHealthK").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingUseHealth", "Interface");
                }
                if (keyboardMap.GetFirstButtonMapWithAction("ExtraInfo") != null) {
                    text13.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("ExtraInfo").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingExtraInfo", "Interface");
                }

                // text2 is reused for the teleport hint, using the key bound to
                // TeleportToObjective; coop only changes its label.
                if (!gc.coopMode) {
                    if (keyboardMap.GetFirstButtonMapWithAction("TeleportToObjective") != null) {
                        text2.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("TeleportToObjective").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingTeleportToObjective2", "Interface");
                    }
                } else {
                    if (keyboardMap.GetFirstButtonMapWithAction("TeleportToObjective") != null) {
                        text2.text = "<color=yellow>" + gc.menuGUI.FixText(keyboardMap.GetFirstButtonMapWithAction("TeleportToObjective").elementIdentifierName) + "</color> - " + gc.nameDB.GetName("StartingTeleportToOtherPlayer", "Interface");
                    }
                }
                // text13 ends empty in the keyboard layout.
                text13.text = "";

                keyboardMap = null;
                elementIdentifierName = new List<string>();
                // Attack and special ability come from player 0's Mouse map in the Keyboard
                // category: entry 0 for attack and entry 1 for special ability. FixText is applied
                // twice to each.
                keyboardMap = gc.playerControl.rewiredPlayer[0].controllers.maps.GetFirstMapInCategory(Rewired.ControllerType.Mouse, 0, "Keyboard");
                foreach (Rewired.ActionElementMap thisAMap in keyboardMap.AllMaps) {
                    elementIdentifierName.Add(thisAMap.elementIdentifierName);
                }

                text3.text = "<color=yellow>" + gc.menuGUI.FixText(gc.menuGUI.FixText(elementIdentifierName[0])) + "</color> - " + gc.nameDB.GetName("StartingAttack", "Interface");
                text4.text = "<color=yellow>" + gc.menuGUI.FixText(gc.menuGUI.FixText(elementIdentifierName[1])) + "</color> - " + gc.nameDB.GetName("StartingSpecialAbility2", "Interface");

                // Keyboard hints carry the key in the text itself, so every icon is hidden.
                textImage1.enabled = false;
                textImage2.enabled = false;
                textImage3.enabled = false;
                textImage4.enabled = false;
                textImage5.enabled = false;
                textImage6.enabled = false;
                textImage7.enabled = false;
                textImage8.enabled = false;
                textImage9.enabled = false;
                textImage10.enabled = false;
                textImage11.enabled = false;
                textImage12.enabled = false;
                textImage13.enabled = false;
                textImage14.enabled = false;
            }
        }
        // Honours a DestroyStartingInfo call made while this coroutine was waiting or running.
        if (destroyStartingInfo) {
            if (startingInfo != null) {
                startingInfo.gameObject.SetActive(false);
                startingInfo2.gameObject.SetActive(false);
            }
        }
        didSetStartingInfo = true;
    }

    /// <summary>
    /// Opens the button menu for go, and an empty list ends the interaction instead. The caller's
    /// list is changed: Done is appended when absent. Entry i fills child i and slot i, so the
    /// list, with Done, must have at most 12 entries. buttonsExtra and buttonPrices may be shorter;
    /// entries they lack get no suffix.
    /// </summary>
    public void ShowObjectButtons (GameObject go, List<string> buttons, List<string> buttonsExtra, List<int> buttonPrices) {
        if (buttons.Count == 0) {
            go.GetComponent<PlayfieldObject>().StopInteraction();
            return;
        }
        
        // The open sound is skipped when OperatingElectronicsSuccess played recently.
        if (!gc.audioHandler.soundsPlayingRecently.Contains("OperatingElectronicsSuccess")) {
            gc.audioHandler.Play(agent, "ShowInterface");
        }
        // Clears any target and returns a dragged item to its slot before the menu opens.
        agent.mainGUI.invInterface.HideTarget();
        if (agent.mainGUI.invInterface.draggedInvItem != null) {
            agent.mainGUI.invInterface.PutDraggedItemBack();
        }

        // Slots are reset so names or prices from an earlier menu stay out of slots this call does
        // not fill.
        foreach (ObjectButton objectButton in ObjectButtonList) {
            objectButton.buttonName = "";
            objectButton.buttonPrice = 0;
        }

        openedObjectButtons = true;
        openedObjectButtons2 = true;
        // The raycaster is enabled only when player 1 uses the keyboard, whichever agent this GUI
        // serves.
        objectButtons.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard") {
            objectButtons.GetComponent<GraphicRaycaster>().enabled = true;
        }
        ShowObjectNameDisplay();

        StartCoroutine (mainGUI.ShowInterfaceAnim("ObjectButtons"));
        StartCoroutine(mainGUI.ShowInterfaceAnim("ObjectNameDisplay"));
        // In single-player the menu is first placed at go's position at z -9;
        // WorldSpaceGUILateUpdate then repositions it each frame.
        if (!gc.coopMode && !gc.fourPlayerMode) {
            objectButtons.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, -9);
        }
        interactionObject = go;
        if (!buttons.Contains("Done")) {
            buttons.Add("Done");
        }
        
        int i = 0;
        foreach (string button in buttons) {
            GameObject realButton = objectButtons.transform.GetChild(0).transform.GetChild(i).gameObject;
            ButtonHelper buttonHelper = realButton.GetComponent<ButtonHelper>();
            realButton.SetActive(true);
            buttonHelper.justOpened = true;

            // Edge sprites join the entries into one column: the first has no bottom edge, the
            // last no top edge, and the rest neither. With three entries, entry 0 gets
            // edgesNoBottom, entry 1 edgesNoTopOrBottom and entry 2 edgesNoTop.
            if (i == 0) {
                buttonHelper.buttonEdgesImage.sprite = buttonHelper.edgesNoBottom;
            } else if (i == buttons.Count - 1) {
                buttonHelper.buttonEdgesImage.sprite = buttonHelper.edgesNoTop;
            } else {
                buttonHelper.buttonEdgesImage.sprite = buttonHelper.edgesNoTopOrBottom;
            }
            Text buttonText = objectButtons.transform.GetChild(0).transform.GetChild(i).gameObject.transform.Find("Text").GetComponent<Text>();
            // Kick and Ban menus show the raw strings; other menus look each one up among the
            // Interface names.
            if (agent.personalObjectButtonsType == "Kick" || agent.personalObjectButtonsType == "Ban") {
                buttonText.text = buttons[i];
            } else {
                buttonText.text = gc.nameDB.GetName(buttons[i], "Interface");
            }
            if (buttonsExtra.Count > 0) {
                if (i <= buttonsExtra.Count - 1) {
                    buttonText.text += buttonsExtra[i];
                }
            }
            ObjectButtonList[i].buttonName = buttons[i];

            // A price of 0 adds nothing and leaves the slot price at 0. 6789 and 6666 are shown as
            // one Banana or a HiringVoucher. Any other value is shown in dollars, so 150 becomes "
            // - $150". The raw number is kept in the slot for PressedButton.
            if (i <= buttonPrices.Count - 1) {
                if (buttonPrices[i] != 0) {
                    if (buttonPrices[i] == 6789) {
                        buttonText.text += " - 1 " + gc.nameDB.GetName("Banana", "Interface");
                        ObjectButtonList[i].buttonPrice = buttonPrices[i];
                    } else if (buttonPrices[i] == 6666) {
                        buttonText.text += " - " + gc.nameDB.GetName("HiringVoucher", "Interface");
                        ObjectButtonList[i].buttonPrice = buttonPrices[i];
                    } else {
                        buttonText.text += " - $" + buttonPrices[i];
                        ObjectButtonList[i].buttonPrice = buttonPrices[i];
                    }
                }
            }
            i += 1;
        }
        timeOnObjectButtons = 0.25f;
        intObject = go;
        // Interacting with an agent also calls TempExitBox and RemoveInvisibleLimited on this
        // GUI's agent.
        if (go.GetComponent<PlayfieldObject>().playfieldObjectType == "Agent") {
            agent.statusEffects.TempExitBox();
            agent.statusEffects.RemoveInvisibleLimited();
        }
        // Selection starts on the first button, and MainGUI's other panels are hidden.
        mainGUI.curSelected = objectButtons.transform.GetChild(0).transform.GetChild(0).GetComponent<Selectable>();
        mainGUI.curSelectedChild = 0;
        mainGUI.HideEverything();
    }

    /// <summary>
    /// Closes the menu. The close sound plays only if the menu was open, dontPlayCloseSound is
    /// false, and no listed clip in gc.soundHelperList has clipTicks 0. Before loading completes,
    /// every child is deactivated and the canvas and raycaster are turned off at once; afterwards,
    /// one hide animation per frame is started. Slot names are nulled in both cases.
    /// </summary>
    public void HideObjectButtons () {
        if (openedObjectButtons) {
            bool playSound = true;
            for (int i = 0; i < gc.soundHelperList.Count; i++) {
                if (gc.soundHelperList[i].clipName == "DoorKnock" || gc.soundHelperList[i].clipName == "AgentOK" || gc.soundHelperList[i].clipName == "AgentJoin" ||
                    gc.soundHelperList[i].clipName == "BuyItem" || gc.soundHelperList[i].clipName == "ShowInterface" || gc.soundHelperList[i].clipName == "RapOnWindow" ||
                    gc.soundHelperList[i].clipName == "SelectItem" || gc.soundHelperList[i].clipName == "Operating" || gc.soundHelperList[i].clipName == "AgentRevive" ||
                    gc.soundHelperList[i].clipName == "SecurityShutdown" || gc.soundHelperList[i].clipName == "Heal" || gc.soundHelperList[i].clipName == "BeginCombine" ||
                    gc.soundHelperList[i].clipName == "HighVolume" || gc.soundHelperList[i].clipName == "SellItem") {
                    if (gc.soundHelperList[i].clipTicks == 0) {
                        playSound = false;
                    }
                }
            }
            if (playSound) {
                if (!dontPlayCloseSound) {
                    gc.audioHandler.Play(agent, "HideInterface");
                }
            }
        }
        openedObjectButtons = false;
        if (!gc.loadComplete) {
            foreach (Transform child in objectButtons.transform.GetChild(0).transform) {
                child.gameObject.SetActive(false);
            }
            agent.worldSpaceGUI.objectButtons.GetComponent<Canvas>().enabled = false;
            agent.worldSpaceGUI.objectButtons.GetComponent<GraphicRaycaster>().enabled = false;
        } else {
            if (!justClosedObjectButtons) {
                justClosedObjectButtons = true;
                StartCoroutine(mainGUI.HideInterfaceAnim("ObjectButtons"));
            }
        }
        foreach (ObjectButton objectButton in ObjectButtonList) {
            objectButton.buttonName = null;
        }
        overInterface = false;
    }

    public void RefreshObjectButtons(PlayfieldObject myObject) {
        StartCoroutine(RefreshObjectButtons2(myObject));
    }

    /// <summary>
    /// Rebuilds the menu after a press. The selected index is read before the one-frame wait, then
    /// all buttons are deactivated and the object recomputes its buttons. If buttonsBeforePush is
    /// then above 2, the menu is shown again with the same index selected; otherwise the
    /// interaction ends. A value of 3 reshows the menu, and 2 ends it.
    /// </summary>
    public IEnumerator RefreshObjectButtons2(PlayfieldObject myObject) {
        int myButtonNum = mainGUI.curSelectedChild;
        yield return null;
        foreach (Transform child in objectButtons.transform.GetChild(0).transform) {
            child.gameObject.SetActive(false);
        }
        myObject.DetermineButtons();
        
        if (myObject.buttonsBeforePush > 2) {
            myObject.ShowObjectButtons();
            mainGUI.curSelected = objectButtons.transform.GetChild(0).transform.GetChild(myButtonNum).GetComponent<Selectable>();
            mainGUI.curSelectedChild = myButtonNum;
        } else {
            myObject.StopInteraction();
        }
    }

    /// <summary>
    /// Guarded by openedObjectNameDisplay, so repeated calls start the show animation only once.
    /// </summary>
    public void ShowObjectNameDisplay () {
        if (!openedObjectNameDisplay) {
            openedObjectNameDisplay = true;
            objectNameDisplay.GetComponent<Canvas>().enabled = true;
            StartCoroutine(mainGUI.ShowInterfaceAnim("ObjectNameDisplay"));
        }
    }

    /// <summary>
    /// Before loading completes, the canvas is turned off directly and the hide animation still
    /// starts. When the label is open, it animates out. When it is already closed, a coroutine
    /// instead clears the agent's wasInteracting flags one frame later; WorldSpaceGUILateUpdate
    /// reads those flags to position panels.
    /// </summary>
    public void HideObjectNameDisplay() {
        if (!gc.loadComplete) {
            objectNameDisplay.GetComponent<Canvas>().enabled = false;
        }
        if (openedObjectNameDisplay || !gc.loadComplete) {
            openedObjectNameDisplay = false;
            if (!gc.loadComplete) {
                objectNameDisplay.GetComponent<Canvas>().enabled = false;
            }
            StartCoroutine(mainGUI.HideInterfaceAnim("ObjectNameDisplay"));
        } else {
            StartCoroutine(HideObjectNameDisplay2());
        }
    }

    IEnumerator HideObjectNameDisplay2() {
        yield return null;
        agent.wasInteractingCounter = false;
        agent.wasInteractingFar = false;
    }

    /// <summary>
    /// Mouse-driven press. In multiplayer it is accepted on mouse release or when the listed
    /// gamepads did not just press submit. In four-player mode, none of those three may have just
    /// pressed submit.
    /// </summary>
    public void PressedButtonMouse (int buttonNum) {
        if (gc.coopMode) {
            if (Input.GetMouseButtonUp(0) || !gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit")) {
                PressedButton(buttonNum);
            }
        } else if (gc.fourPlayerMode) {
            if (Input.GetMouseButtonUp(0) || (!gc.playerControl.rewiredPlayer[1].GetButtonDown("UISubmit") && !gc.playerControl.rewiredPlayer[2].GetButtonDown("UISubmit") && !gc.playerControl.rewiredPlayer[3].GetButtonDown("UISubmit"))) {
                PressedButton(buttonNum);
            }
        } else {
            // Single-player accepts every call.
            PressedButton(buttonNum);
        }
    }

    /// <summary>
    /// buttonNum is 1-based, 1 to 12. The object's current button count is saved to
    /// buttonsBeforePush for RefreshObjectButtons2. Any choice other than Done calls TempExitBox
    /// and RemoveInvisibleLimited. When an item is in use and the choice is not ReadEmail, one of
    /// that item is consumed, but only the first time for this object, since hackingToolUsed stays
    /// set on it.
    /// </summary>
    public void PressedButton (int buttonNum) {
        if (interactionObject != null) {
            interactionObject.GetComponent<PlayfieldObject>().buttonsBeforePush = interactionObject.GetComponent<PlayfieldObject>().buttons.Count;
        }
        if (ObjectButtonList[buttonNum - 1].buttonName != "Done") {
            agent.statusEffects.TempExitBox();
            agent.statusEffects.RemoveInvisibleLimited();
            if (agent.interactingUsingItem != null && interactionObject != null && agent.interactingUsingItem.invItemName != "" && ObjectButtonList[buttonNum - 1].buttonName != "ReadEmail") {
                if (!interactionObject.GetComponent<PlayfieldObject>().hackingToolUsed) {
                    agent.interactingUsingItem.database.SubtractFromItemCount(agent.interactingUsingItem, 1);
                    interactionObject.GetComponent<PlayfieldObject>().hackingToolUsed = true;
                }
            }
        }
        // Presses are dropped while a MainGUI interface animation is playing. A nonzero price goes
        // through the priced overload so the object receives it.
        if (!mainGUI.interfaceAnimPlaying && interactionObject != null) {
            if (ObjectButtonList[buttonNum - 1].buttonPrice == 0) {
                interactionObject.GetComponent<PlayfieldObject>().PressedButton(ObjectButtonList[buttonNum - 1].buttonName);
            } else {
                interactionObject.GetComponent<PlayfieldObject>().PressedButton(ObjectButtonList[buttonNum - 1].buttonName, ObjectButtonList[buttonNum - 1].buttonPrice);
            }
            overInterface = false;
        }
    }

    /// <summary>
    /// Hover counterpart of PressedButton, also dropped during animations; it expects
    /// interactionObject to be set.
    /// </summary>
    public void EnteredButton (int buttonNum) {
        if (!mainGUI.interfaceAnimPlaying) {
            interactionObject.GetComponent<PlayfieldObject>().EnteredButton(ObjectButtonList[buttonNum - 1].buttonName);
        }
    }

    /// <summary>
    /// Canvas-only show used during setup. It sets no open flag, so the HideChest that follows
    /// plays no sound.
    /// </summary>
    public void ShowChest () {
        chest.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard") {
            chest.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    /// <summary>
    /// Opens the chest panel for invDatabase. An empty database ends the interaction, makes the
    /// chest non-interactable and has the agent say EmptyChest. Otherwise the inventory opens if
    /// needed and the database is bound to the interacting agent's inventory interface. That
    /// agent's interactionHelper.interactionObject is saved on entry and written back at the end,
    /// so the calls in between cannot leave it changed. Its parent must carry an ObjectReal, which
    /// is marked as being used by that agent.
    /// </summary>
    public void ShowChest(GameObject go, InvDatabase invDatabase, Agent interactingAgent) {
        GameObject interactionObjectTemp = interactingAgent.interactionHelper.interactionObject;
        if (invDatabase.isEmpty()) {
            go.GetComponent<PlayfieldObject>().StopInteraction();
            go.GetComponent<PlayfieldObject>().MakeChestNonInteractable();
            interactingAgent.SayDialogue("EmptyChest");
            return;
        }
        openedChest2 = true;
        agent.mainGUI.invInterface.HideTarget();
        if (agent.controllerType != "Keyboard" && agent.mainGUI.invInterface.draggedInvItem != null) {
            agent.mainGUI.invInterface.PutDraggedItemBack();
        }
        if (!interactingAgent.mainGUI.openedInventory) {
            interactingAgent.mainGUI.ShowInventory();
        }
        interactingAgent.mainGUI.invInterface.chestDatabase = invDatabase;
        // In single-player the chest starts 1.28 to the right of go and 0.64 above it;
        // WorldSpaceGUILateUpdate then moves it each frame.
        if (!gc.coopMode && !gc.fourPlayerMode) {
            chest.transform.position = new Vector3(go.transform.position.x + 1.28f, go.transform.position.y + 0.64f, -9);
        }
        interactingAgent.mainGUI.invInterface.justOpenedChest = true;
        openedChest = true;
        
        chest.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard") {
            chest.GetComponent<GraphicRaycaster>().enabled = true;
        }
        StartCoroutine(mainGUI.ShowInterfaceAnim("Chest"));
        HideUseOn(interactingAgent);

        interactingAgent.mainGUI.invInterface.UpdateInvInterface();
        intObject = go;
        agent.statusEffects.TempExitBox();
        agent.statusEffects.RemoveInvisibleLimited();
        mainGUI.curSelected = takeAllButton.GetComponent<Selectable>();
        // With a gamepad the tooltip shows for the first chest slot. In single-player the
        // world-space tooltip is moved under the chest's tooltip parent and parked at y -1000
        // before SetTooltipPosition places it.
        if (agent.controllerType != "Keyboard") {
            mainGUI.invInterface.ShowTooltip(Vector3.zero, mainGUI.invInterface.Slots[mainGUI.invInterface.firstChestSlot]);
        }
        mainGUI.invInterface.transparentInventory = false;

        interactingAgent.interactionHelper.interactionObject = interactionObjectTemp;
        interactingAgent.interactionHelper.interactionObject.transform.parent.GetComponent<ObjectReal>().interactingAgent = interactingAgent;
        interactingAgent.interactionHelper.interactionObject.transform.parent.GetComponent<ObjectReal>().NetworksomeoneInteracting = true;
        if (agent.controllerType != "Keyboard" && !gc.coopMode && !gc.fourPlayerMode) {
            mainGUI.invInterface.tooltipWorldSpace.SetActive(true);
            mainGUI.invInterface.tooltipWorldSpace.transform.SetParent(mainGUI.invInterface.tooltipParentChest);
            mainGUI.invInterface.tooltipWorldSpace.transform.localPosition = new Vector3(mainGUI.invInterface.tooltipWorldSpace.transform.localPosition.x, -1000, mainGUI.invInterface.tooltipWorldSpace.transform.localPosition.z);
            mainGUI.invInterface.tooltipInvslot = mainGUI.invInterface.Slots[mainGUI.invInterface.firstChestSlot];
            mainGUI.invInterface.SetTooltipPosition("High", "Under");
        }
    }

    /// <summary>
    /// The close sound depends only on openedChest and is skipped if ShowInterface or SelectItem
    /// played recently. The rest needs a non-null agent: it exits hovered Chest slots, clears the
    /// selection and open flags, hides the panel, and drops interactionObject. The panel hides at
    /// once before loading completes; afterwards one hide animation per frame starts. With a null
    /// agent the chest stays open.
    /// </summary>
    public void HideChest(Agent interactingAgent) {
        if (openedChest) {
            if (!gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface") && !gc.audioHandler.soundsPlayingRecently.Contains("SelectItem")) {
                gc.audioHandler.Play(agent, "HideInterface");
            }
        }
        if (interactingAgent != null) {
            foreach (InvSlot slot in interactingAgent.mainGUI.AllSlots) {
                if (slot.overSlot && slot.slotType == "Chest") {
                    slot.ExitSlot();
                }
            }
            mainGUI.curSelected = null;
            openedChest = false;
            openedChest2 = false;
            if (!gc.loadComplete) {
                chest.GetComponent<Canvas>().enabled = false;
                chest.GetComponent<GraphicRaycaster>().enabled = false;
            } else {
                if (!justClosedChest) {
                    justClosedChest = true;
                    StartCoroutine(mainGUI.HideInterfaceAnim("Chest"));
                }
            }
            interactionObject = null;
        }
    }

    /// <summary>
    /// When takeAllClose is true, short-circuiting means agent.inventory.TakeAll is not called at
    /// all. If TakeAll returns false, nothing else happens. Otherwise the inventory closes, and
    /// justClosedInterface is set for gamepads, or for the keyboard when the Interact key check
    /// passes.
    /// </summary>
    public void TakeAllFromChest () {
        bool moveOK = true;
        if (!takeAllClose && !agent.inventory.TakeAll()) {
            moveOK = false;
        }
        if (moveOK) {
            mainGUI.HideInventory();
            if (agent.controllerType != "Keyboard" || (agent.controllerType == "Keyboard" && gc.playerControl.keyCheck(buttonType.Interact, agent))) {
                mainGUI.invInterface.justClosedInterface = true;
            }
        }
    }

    /// <summary>
    /// Canvas-only show used during setup, setting no open flag.
    /// </summary>
    public void ShowNPCChest() {
        npcChest.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard") {
            npcChest.GetComponent<GraphicRaycaster>().enabled = true;
        }
    }

    /// <summary>
    /// Replaces the object menu with the NPC chest. The menu is hidden silently, the inventory
    /// opens, and the database is bound to the interacting agent's interface. Unlike ShowChest,
    /// there is no empty-database check. isSpecialDatabase is stored on this GUI's agent, and
    /// selection starts on the first NPC chest slot.
    /// </summary>
    public void ShowNPCChest(GameObject go, InvDatabase invDatabase, Agent interactingAgent, bool isSpecialDatabase) {
        dontPlayCloseSound = true;
        HideObjectButtons();
        dontPlayCloseSound = false;
        if (!interactingAgent.mainGUI.openedInventory) {
            interactingAgent.mainGUI.ShowInventory();
        }
        agent.mainGUI.invInterface.HideTarget();
        if (agent.mainGUI.invInterface.draggedInvItem != null) {
            agent.mainGUI.invInterface.PutDraggedItemBack();
        }
        interactingAgent.mainGUI.invInterface.chestDatabase = invDatabase;
        if (!gc.coopMode && !gc.fourPlayerMode) {
            npcChest.transform.position = new Vector3(go.transform.position.x + 1.28f, go.transform.position.y + 0.64f, -9);
        }
        interactingAgent.mainGUI.invInterface.justOpenedChest = true;
        openedNPCChest = true;

        npcChest.GetComponent<Canvas>().enabled = true;
        if (gc.playerAgent.controllerType == "Keyboard") {
            npcChest.GetComponent<GraphicRaycaster>().enabled = true;
        }
        StartCoroutine(mainGUI.ShowInterfaceAnim("NPCChest"));
        agent.NPCChestIsSpecial = isSpecialDatabase;

        interactingAgent.mainGUI.invInterface.UpdateInvInterface();
        intObject = go;
        agent.statusEffects.TempExitBox();
        agent.statusEffects.RemoveInvisibleLimited();
        mainGUI.curSelected = mainGUI.invInterface.Slots[mainGUI.invInterface.firstNPCChestSlot].GetComponent<Selectable>();
        mainGUI.invInterface.transparentInventory = false;
        if (agent.controllerType != "Keyboard" && !gc.coopMode && !gc.fourPlayerMode) {
            mainGUI.invInterface.tooltipWorldSpace.SetActive(true);
            mainGUI.invInterface.tooltipWorldSpace.transform.SetParent(mainGUI.invInterface.tooltipParentNPCChest);
            mainGUI.invInterface.tooltipWorldSpace.transform.localPosition = new Vector3(mainGUI.invInterface.tooltipWorldSpace.transform.localPosition.x, -1000, mainGUI.invInterface.tooltipWorldSpace.transform.localPosition.z);
            mainGUI.invInterface.tooltipInvslot = mainGUI.invInterface.Slots[mainGUI.invInterface.firstNPCChestSlot];
            mainGUI.invInterface.SetTooltipPosition("High", "Under");
        }
    }

    /// <summary>
    /// Mirrors HideChest for NPCChest slots, with a sound check on ShowInterface only. It also
    /// clears the interacting agent's usingVoucher.
    /// </summary>
    public void HideNPCChest(Agent interactingAgent) {
        if (openedNPCChest) {
            if (!gc.audioHandler.soundsPlayingRecently.Contains("ShowInterface")) {
                gc.audioHandler.Play(agent, "HideInterface");
            }
        }
        if (interactingAgent != null) {
            foreach (InvSlot slot in interactingAgent.mainGUI.AllSlots) {
                if (slot.overSlot && slot.slotType == "NPCChest") {
                    slot.ExitSlot();
                }
            }
            mainGUI.curSelected = null;
            openedNPCChest = false;
            if (!gc.loadComplete) {
                npcChest.GetComponent<Canvas>().enabled = false;
                npcChest.GetComponent<GraphicRaycaster>().enabled = false;
            } else {
                if (!justClosedNPCChest) {
                    justClosedNPCChest = true;
                    StartCoroutine(mainGUI.HideInterfaceAnim("NPCChest"));
                }
            }
            interactingAgent.usingVoucher = false;
            interactionObject = null;
        }
    }

    public void ShowUseOn(GameObject go, Agent interactingAgent, string useOnType) {
    }

    public void HideUseOn(Agent interactingAgent) {
    }
    
    /// <summary>
    /// Returns true when a right mouse press, read through gc.playerControl, closes an open menu
    /// for a keyboard player by stopping the interaction; interactionObject must be set then.
    /// </summary>
    public bool RightClickWorldSpaceGUI () {
        if (gc.playerControl.mouseButtonDown(1) && agent.controllerType == "Keyboard" && openedObjectButtons) {
            interactionObject.GetComponent<PlayfieldObject>().StopInteraction();
            return true;
        }
        return false;
    }

    /// <summary>
    /// interactionObject is kept only while the menu or use-on is open, so it is null whenever only
    /// a chest panel is showing.
    /// </summary>
    public void WorldSpaceGUIUpdate () {
        if (openedObjectButtons || openedUseOn) {
        } else {
            if (interactionObject != null) {
                interactionObject = null;
            }
        }

        // The time scale is divided out: 0.01 seconds of deltaTime at timeScale 0.5 removes 0.02.
        // The timeScale check avoids 1 / 0, whose infinity times a zero deltaTime would give NaN
        // while paused.
        if (timeOnObjectButtons > 0 && Time.timeScale != 0) {
            timeOnObjectButtons -= Time.deltaTime * (1 / Time.timeScale);
        }
    }

    /// <summary>
    /// Runs only after loading completes with an agent bound. It finds an anchor point from the
    /// agent and intObject, computes camera-edge limits in shared-screen multiplayer, and rescales
    /// on zoom change. It then places the chest, NPC chest, menu, name label and operating bar, and
    /// finally clears the justClosed flags.
    /// </summary>
    public void WorldSpaceGUILateUpdate () {
        if (gc.loadComplete && agent != null) {
            float invPosX = 0;
            float invPosY = 0;
            float maxHeight = 0;
            Vector3 position;
            // invPosY is the lower of the agent's and intObject's y, so panels hang below both;
            // with agent y 3 and object y 5, invPosY is 3. With no intObject the anchor stays at
            // 0, 0.
            if (intObject != null) {
                position = agent.tr.position;
                if (position.y < intObject.transform.position.y) {
                    position = agent.tr.position;
                    invPosY = position.y;
                    position = intObject.transform.position;
                    maxHeight = position.y;
                } else {
                    position = intObject.transform.position;
                    invPosY = position.y;
                    position = agent.transform.position;
                    maxHeight = position.y;
                }

                // x follows the object, except in a far counter interaction, where it follows the
                // agent. A far non-counter interaction also moves y to the object's own y,
                // overriding the lower-of-both rule.
                if (agent.interactionHelper.interactingFar || agent.wasInteractingFar) {
                    if (agent.interactionHelper.interactingCounter || agent.wasInteractingCounter) {
                        position = agent.tr.position;
                        invPosX = position.x;
                    } else {
                        position = intObject.transform.position;
                        invPosX = position.x;
                        position = intObject.transform.position;
                        invPosY = position.y;
                    }
                } else {
                    position = intObject.transform.position;
                    invPosX = position.x;
                }
            }

            float maxOrthographicHeight = 0;
            float maxOrthographicWidth = 0;
            float minOrthographicLeft = 0;
            float minOrthographicRight = 0;
            float minOrthographicBottom = 0;
            float minOrthographicTop = 0;
            // Shared-screen multiplayer limits panels to the camera view inset by 2.5 units.
            // Height is 2 times orthographicSize and width is height times aspect. Size 5 and
            // aspect 1.6 give 10 by 16, so with the camera at 0, 0 the x limits are -5.5 to 5.5
            // and the y limits -2.5 to 2.5. Elsewhere the limits stay 0 and are never read.
            if (gc.coopMode || gc.fourPlayerMode) {
                if (!gc.splitScreen) {
                    if (objectButtons.activeSelf || objectNameDisplay.activeSelf || agent.operatingBar.go.activeSelf || agent.playerIndicator) {
                        maxOrthographicHeight = (2 * mainGUI.agent.agentCamera.originalCamera.orthographicSize);
                        maxOrthographicWidth = maxOrthographicHeight * mainGUI.agent.agentCamera.originalCamera.aspect;
                        minOrthographicRight = mainGUI.agent.agentCamera.originalCamera.transform.position.x + maxOrthographicWidth / 2 - 2.5f;
                        minOrthographicLeft = mainGUI.agent.agentCamera.originalCamera.transform.position.x - maxOrthographicWidth / 2 + 2.5f;
                        minOrthographicTop = mainGUI.agent.agentCamera.originalCamera.transform.position.y + maxOrthographicHeight / 2 - 2.5f;
                        minOrthographicBottom = mainGUI.agent.agentCamera.originalCamera.transform.position.y - maxOrthographicHeight / 2 + 2.5f;
                    }
                }
            }
            // Scale is 0.01 divided by ZoomFactor, recomputed only when the zoom changes;
            // ZoomFactor 2 gives 0.005. Player 1 also rescales the main, P1 and alternate roots,
            // while other players rescale only their own root. Arcade mode rescales main and
            // alternate for any player.
            if (previousZoomFactor != agent.agentCamera.actualCamera.ZoomFactor) {
                worldSpaceGUIScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                if (gc.arcadeMode) {
                    worldSpaceGUIMainScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                    worldSpaceGUIAltScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                }
                if (agent == gc.playerAgent) {
                    worldSpaceGUIMainScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                    worldSpaceGUIP1ScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                    worldSpaceGUIAltScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                } else if (agent == gc.playerAgent2) {
                    worldSpaceGUIP2ScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                } else if (agent == gc.playerAgent3) {
                    worldSpaceGUIP3ScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                } else if (agent == gc.playerAgent4) {
                    worldSpaceGUIP4ScalerTR.localScale = new Vector3((1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, (1f / agent.agentCamera.actualCamera.ZoomFactor) * 0.01f, 1);
                }
            }

            previousZoomFactor = agent.agentCamera.actualCamera.ZoomFactor;
            // The chest panels follow the anchor only in single-player: the chest at x plus 0.32
            // and the NPC chest at x plus 1.6, both 1.48 below, at z -9. Multiplayer uses the
            // fixed MainGUI positions set in RealAwake.
            if (chest.activeSelf && !gc.coopMode && !gc.fourPlayerMode && openedChest) {
                chest.transform.position = new Vector3((invPosX + (0.32f)), invPosY - 1.48f, -9);
            }
            if (npcChest.activeSelf && !gc.coopMode && !gc.fourPlayerMode && openedNPCChest) {
                npcChest.transform.position = new Vector3((invPosX + (1.6f)), invPosY + -1.48f, -9);
            }
            // The menu sits 0.72 below the anchor. A horizontal clamp also lowers it by 0.48. The
            // vertical limits run from bottom minus 0.48 to top plus 1.44, that is top minus 0.48
            // plus 1.92. The name label and operating bar below follow the same rule.
            if (objectButtons.activeSelf) {
                objectButtons.transform.position = new Vector3(invPosX, invPosY - 0.72f, -9);
                if (gc.coopMode || gc.fourPlayerMode) {
                    if (!gc.splitScreen) {
                        if (objectButtons.transform.position.x > minOrthographicRight) {
                            objectButtons.transform.position = new Vector3(minOrthographicRight, objectButtons.transform.position.y - 0.48f, -9);
                        } else if (objectButtons.transform.position.x < minOrthographicLeft) {
                            objectButtons.transform.position = new Vector3(minOrthographicLeft, objectButtons.transform.position.y - 0.48f, -9);
                        }
                        if (objectButtons.transform.position.y > minOrthographicTop - 0.48f + 1.92f) {
                            objectButtons.transform.position = new Vector3(objectButtons.transform.position.x, minOrthographicTop - 0.48f + 1.92f, -9);
                        } else if (objectButtons.transform.position.y < minOrthographicBottom - 0.48f) {
                            objectButtons.transform.position = new Vector3(objectButtons.transform.position.x, minOrthographicBottom - 0.48f, -9);
                        }
                    }
                }
            }
            if (objectNameDisplay.activeSelf) {
                objectNameDisplay.transform.position = new Vector3(invPosX, invPosY - 0.72f, -9);
                if (gc.coopMode || gc.fourPlayerMode) {
                    if (!gc.splitScreen) {
                        if (objectNameDisplay.transform.position.x > minOrthographicRight) {
                            objectNameDisplay.transform.position = new Vector3(minOrthographicRight, objectNameDisplay.transform.position.y - 0.48f, -9);
                        } else if (objectNameDisplay.transform.position.x < minOrthographicLeft) {
                            objectNameDisplay.transform.position = new Vector3(minOrthographicLeft, objectNameDisplay.transform.position.y - 0.48f, -9);
                        }
                        if (objectNameDisplay.transform.position.y > minOrthographicTop - 0.48f + 1.92f) {
                            objectNameDisplay.transform.position = new Vector3(objectNameDisplay.transform.position.x, minOrthographicTop - 0.48f + 1.92f, -9);
                        } else if (objectNameDisplay.transform.position.y < minOrthographicBottom - 0.48f) {
                            objectNameDisplay.transform.position = new Vector3(objectNameDisplay.transform.position.x, minOrthographicBottom - 0.48f, -9);
                        }
                    }
                }
                // The background and edge widths track the text: half the text width plus 50, so a
                // text 200 wide gives 150.
                float width = objectNameDisplayTextRect.rect.width;
                objectNameDisplayBackgroundRect.sizeDelta = new Vector2(width * 0.5f + 50, objectNameDisplayBackgroundRect.sizeDelta.y);
                objectNameDisplayPanelEdgesRect.sizeDelta = new Vector2(width * 0.5f + 50, objectNameDisplayPanelEdgesRect.sizeDelta.y);
            }
            if (agent.operatingBar.go.activeSelf) {
                // The operating bar sits 0.68 below the anchor rather than 0.72.
                agent.operatingBar.tr.position = new Vector3(invPosX, invPosY - 0.68f, -9);
                if (gc.coopMode || gc.fourPlayerMode) {
                    if (!gc.splitScreen) {
                        if (agent.operatingBar.tr.position.x > minOrthographicRight) {
                            agent.operatingBar.tr.position = new Vector3(minOrthographicRight, agent.operatingBar.tr.position.y - 0.48f, -9);
                        } else if (agent.operatingBar.tr.position.x < minOrthographicLeft) {
                            agent.operatingBar.tr.position = new Vector3(minOrthographicLeft, agent.operatingBar.tr.position.y - 0.48f, -9);
                        }
                        if (agent.operatingBar.tr.position.y > minOrthographicTop - 0.48f + 1.92f) {
                            agent.operatingBar.tr.position = new Vector3(agent.operatingBar.tr.position.x, minOrthographicTop - 0.48f + 1.92f, -9);
                        } else if (agent.operatingBar.tr.position.y < minOrthographicBottom - 0.48f) {
                            agent.operatingBar.tr.position = new Vector3(agent.operatingBar.tr.position.x, minOrthographicBottom - 0.48f, -9);
                        }
                    }
                }
            }

            // Re-arms the hide animations for the next frame; this is reached only while loading
            // is complete and an agent is bound.
            justClosedChest = false;
            justClosedNPCChest = false;
            justClosedObjectButtons = false;
            justClosedUseOn = false;
        }
    }
}
