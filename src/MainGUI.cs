/*
 * Sets up and runs one player's heads-up interface: it picks which player agent it serves, finds
 * and links its inventory, toolbar, sheets, menus and tooltip objects, lays them out for the
 * control type and player count, hides them at start, and toggles the inventory, character sheet
 * and quest sheet on request. Awake only caches the game controller, so work that needs the player
 * agents waits for RealAwake. RealStart is then called by GameController to hide panels and start
 * the update coroutines. RealAwakeB and RealStartB redo only the agent assignment and the
 * inventory database link. In coop and four-player modes every instance draws its ID from the
 * shared counter gc.mainGUICount, so the order of calls decides the IDs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rewired;
using Rewired.UI.ControlMapper;
using Rewired.Integration.UnityUI;

public partial class MainGUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler {
	/// <summary>
	/// Cached in Awake from the GameController singleton; every other method reads it, so Awake
	/// must have run before RealAwake or RealStart.
	/// </summary>
	private GameController gc;
	public GameResources gr;
	public Agent agent;

	public GameObject inventory;
	public GameObject invContent;
	public GameObject toolbar;
	public GameObject characterSheet;
	public GameObject questSheet;
	public GameObject bigImage;
	public GameObject bigMessage;
	public GameObject creditsList;
	public GameObject arcadeGUI;
	public GameObject fader;
	public GameObject fader2;
	public GameObject curtains;
	public GameObject characterSelect;
	public GameObject scrollingMenu;
	public GameObject scrollingMenuPersonal;
	public GameObject characterCreation;
	public GameObject dialogueBox;
	public GameObject statsScreen;
	public GameObject skipCutscene;
	public GameObject controlMapper;
	public GameObject controlMapper2;
	public Transform controlMapperCanvas;
	public Transform controlMapper2Canvas;
	public MenuGUI menuGUI;
	public QuestNotification questNotification;
	public ProTip proTip;
	/// <summary>
	/// Taken from gc.mainGUICount in coop and four-player modes; single-player leaves it unchanged.
	/// </summary>
	public int mainGUIID;

	public InvInterface invInterface;
	public CharacterSheet characterSheetScript;
	public QuestSheet questSheetScript;
	public CharacterSelect characterSelectScript;
	public ScrollingMenu scrollingMenuScript;
	public ScrollingMenu scrollingMenuPersonalScript;
	public CharacterCreation characterCreationScript;
	public DialogueBox dialogueBoxScript;
	public BigImage bigImageScript;
	public BigMessage bigMessageScript;
	public CreditsList creditsListScript;
	public ArcadeGUI arcadeGUIScript;
	public StatsScreen statsScreenScript;

	/// <summary>
	/// Set true and false by OnPointerEnter and OnPointerExit below.
	/// </summary>
	public bool overInterface;
	public bool overNonClickableGUI; // Used for stuff like the tooltip and cursortext, so our click correctly hits them
	public bool showingInterface;
	public bool showingTarget;
	public bool preventClicks;
	public bool dontHideTarget;
	public List<InvSlot> AllSlots = new List<InvSlot>();
	private float interfaceFadeSpeed = 1;

	public PointerEventData PED = new PointerEventData(EventSystem.current);
	public List<RaycastResult> HITS = new List<RaycastResult>();
	public InvItem targetItem;
	public PlayfieldObject targetObject;

	public Selectable curSelected;
	public int curSelectedChild;
	public Selectable lastSelectedSlot;
	public Selectable lastSelectedPlayerSlot;
	public Selectable lastSelectedPlayerSlotChest;
	public Selectable lastSelectedChestSlot;
	public Transform panelEdgesK;
	public Transform maskPanelEdgesK;
	public Selectable previousCurSelectedCharSelect;

	/// <summary>
	/// Visibility flags per panel; HideEverything reads them to choose which Hide calls to make.
	/// </summary>
	public bool openedInventory;
	public bool openedQuestSheet;
	public bool openedCharacterSheet;
	public bool openedStatsScreen;
	public bool openedItemButtons;
	public bool openedBigImage;
	public bool openedBigMessage;
	public bool openedCreditsList;
	public bool openedArcadeGUI;
	public bool openedCharacterSelect;
	public bool openedScrollingMenu;
	public bool openedScrollingMenuPersonal;
	public bool openedCharacterCreation;
	public bool openedDialogueBox;
	public bool openedMinimap;
	public bool openedExtraInfo;
	public bool justClosedInventory;
	public bool justClosedQuestSheet;
	public bool justClosedCharacterSheet;
	public bool justClosedCharacterSelectMultiplayer;
	public bool justClosedItemButtons;
	public bool justClosedBigImage;
	public bool justClosedBigMessage;
	public bool justClosedArcadeGUI;
	public bool justClosedCharacterSelect;
	public bool justClosedScrollingMenu;
	public bool justClosedScrollingMenuPersonal;
	public bool justClosedCharacterCreation;
	public bool justClosedDialogueBox;
	public bool justClosedMinimap;
	public bool interfaceAnimPlaying;
	public bool noInterfaceControl;
	public bool noInterfaceControlExternal; // This is used by the MenuGUI script to disable interface control while in menus and such
	public bool noGameplayControl;
	public bool fourPlayerNoToolbar;
	public bool justOpenedClosedMenuMult;
	private GameObject lastUseObject;	
	public bool justOpenedUseOn;
	public bool doingInitialCharacterSelect;
	public int interfaceAnimsPlaying;

	public bool alreadyPressing;
	public bool alreadyPressing2;
	
	void Awake() {
		gc = GameController.gameController;
		gr = gc.gameResources;
		// Defaults true, so RealStart hides the toolbar in four-player mode unless this is cleared
		// before then.
		fourPlayerNoToolbar = true;
	}
	
	public void RealAwake() { // Called by each mainGUI as soon as gc.playerAgent is set
		// The load only starts when the session is not flagged as being in the in-game menu.
		if (!gc.sessionDataBig.inGameMenu) {
			gc.LoadGame(true); // Get ready to receive the data the moment after Awake is finished, this function is not synchronous and will call Start after several frames
		}
		
		// Coop mapping depends on call order: the first GUI to reach here reads counter 0 and gets
		// playerAgent2, and the next reads 1 and gets playerAgent.
		if (gc.coopMode) {
			mainGUIID = gc.mainGUICount;
			
			gc.mainGUICount++;
			if (mainGUIID == 0) {
				agent = gc.playerAgent2;
			}
			else if (mainGUIID == 1) {
				agent = gc.playerAgent;
			}
		}
		// The ID still comes from the counter, but the agent comes from the GameObject name, so ID
		// and agent need not match; an unlisted name leaves agent as it was.
		if (gc.fourPlayerMode) {
			mainGUIID = gc.mainGUICount;
			
			gc.mainGUICount++;
			if (name == "MainGUI") {
				agent = gc.playerAgent;
			}
			else if (name == "MainGUI2") {
				agent = gc.playerAgent2;
			}
			else if (name == "MainGUI3") {
				agent = gc.playerAgent3;
			}
			else if (name == "MainGUI4") {
				agent = gc.playerAgent4;
			}
		}
		
		// Transform.Find returns null for a missing child, so reading .gameObject on it throws;
		// these names must exist under this object.
		inventory = transform.Find("Inventory").gameObject;
		invContent = inventory.transform.Find("Mask").transform.Find("InvContent").gameObject;
		if (gc.fourPlayerMode) { // This is the most silly spot for this but, yea, we fake the inventories in 4p to be visible all the time so we can make the code simpler
			inventory.transform.Find("Mask").GetComponent<Mask>().enabled = false;
			inventory.transform.Find("Mask").GetComponent<Image>().enabled = false;
		}
		toolbar = transform.Find("Toolbar").gameObject;
		// If using Gamepad dont use the Toolbar, instead reposition the Inventory so its at the bottom instead, also move the PanelEdgesJ so the background is on it
		if (agent.controllerTypeSpecific != "Keyboard" || gc.fourPlayerMode) {
			inventory.transform.localPosition = new Vector3(inventory.transform.localPosition.x, inventory.transform.localPosition.y - 100, inventory.transform.localPosition.z);
			invContent.transform.Find("PanelEdgesJ").gameObject.SetActive(true);
			toolbar.transform.Find("Mask").gameObject.SetActive(false);
			Transform panelEdgesJ = toolbar.transform.Find("PanelEdgesJ").transform;
			if (agent == gc.playerAgent2) {
				panelEdgesJ.localPosition = new Vector3(panelEdgesJ.localPosition.x + 443, panelEdgesJ.localPosition.y, panelEdgesJ.localPosition.z);
			}
		}
		else {
			toolbar.transform.Find("PanelEdgesJ").gameObject.SetActive(false);
		}

		// Fixed screen slots: players 1 and 2 sit at y 220, players 3 and 4 at y -290. The second
		// and fourth go to x 889 with their edge at x -57. Players 1 and 2 are matched by
		// isPlayer, 3 and 4 by agent identity.
		if (gc.fourPlayerMode) { // 4-Player no toolbars, in 3-Player 4th is disabled so no toolbar
			Transform panelEdgesJ = toolbar.transform.Find("PanelEdgesJ").transform;
			if (agent.isPlayer == 1) {
				toolbar.transform.localPosition = new Vector2 (toolbar.transform.localPosition.x, 220);
			}
			else if (agent.isPlayer == 2) {
				toolbar.transform.localPosition = new Vector2 (889, 220);
				panelEdgesJ.localPosition = new Vector3(-57, panelEdgesJ.localPosition.y, panelEdgesJ.localPosition.z);
			}
			else if (agent == gc.playerAgent3) {
				toolbar.transform.localPosition = new Vector2 (toolbar.transform.localPosition.x, -290);
			}
			else if (agent == gc.playerAgent4) {
				toolbar.transform.localPosition = new Vector2 (889, -290);
				panelEdgesJ.localPosition = new Vector3(-57, panelEdgesJ.localPosition.y, panelEdgesJ.localPosition.z);
			}
		}
		
		characterSheet = transform.Find("CharacterSheet").gameObject;
		// GameObject.Find searches the whole scene by name and only finds active objects, so these
		// shared panels must be active at this point.
		questSheet = GameObject.Find("QuestSheet").gameObject; // Must be outside, active or paused time's could mess it up
		bigImage = transform.Find("BigImage").gameObject;
		bigMessage = GameObject.Find("BigMessage").gameObject;
		creditsList = GameObject.Find("CreditsList").gameObject;
		arcadeGUI = transform.Find("ArcadeGUI").gameObject;
		panelEdgesK = toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").transform;
		// Player 1 uses its own StatsScreen child; the others use StatsScreen2 to 4 under the
		// object named MainGUI. If agent matches none of the four, statsScreen stays null and the
		// GetComponent call below throws.
		if (agent == gc.playerAgent) {
			statsScreen = transform.Find("StatsScreen").gameObject;
		}
		else if (agent == gc.playerAgent2) {
			statsScreen = GameObject.Find("MainGUI").transform.Find("StatsScreen2").gameObject;
		}
		else if (agent == gc.playerAgent3) {
			statsScreen = GameObject.Find("MainGUI").transform.Find("StatsScreen3").gameObject;
		}
		else if (agent == gc.playerAgent4) {
			statsScreen = GameObject.Find("MainGUI").transform.Find("StatsScreen4").gameObject;
		}
		// Removes unused stats screens: single-player disables 2 to 4; coop disables 3 and 4 from
		// player 1's GUI; three-player four-player mode disables 4 from player 1's GUI.
		if (!gc.coopMode && !gc.fourPlayerMode) {
			GameObject.Find("MainGUI").transform.Find("StatsScreen2").gameObject.SetActive(false);
			GameObject.Find("MainGUI").transform.Find("StatsScreen3").gameObject.SetActive(false);
			GameObject.Find("MainGUI").transform.Find("StatsScreen4").gameObject.SetActive(false);
		}
		else if (gc.coopMode && agent.isPlayer == 1) {
			GameObject.Find("MainGUI").transform.Find("StatsScreen3").gameObject.SetActive(false);
			GameObject.Find("MainGUI").transform.Find("StatsScreen4").gameObject.SetActive(false);
		}
		else if (gc.fourPlayerMode && agent.isPlayer == 1  && gc.sessionDataBig.threePlayer) {
			GameObject.Find("MainGUI").transform.Find("StatsScreen4").gameObject.SetActive(false);
		}
		characterSelect = GameObject.Find("CharacterSelectMenu").gameObject;
		characterCreation = GameObject.Find("CharacterCreation").gameObject;
		scrollingMenu = GameObject.Find("ScrollingMenu").gameObject;
		scrollingMenuPersonal = transform.Find("ScrollingMenuPersonal").gameObject;
		// Only the GUI named MainGUI takes the dialogue box and turns off DialogueBox2's canvas;
		// other GUIs leave dialogueBox null, hence the same name guard below.
		if (name == "MainGUI") {
			dialogueBox = GameObject.Find("DialogueBox").gameObject;
			GameObject.Find("DialogueBox2").GetComponent<Canvas>().enabled = false;
		}
		
		characterSheetScript = characterSheet.GetComponent<CharacterSheet>();
		questSheetScript = questSheet.GetComponent<QuestSheet>();
		bigImageScript = bigImage.GetComponent<BigImage>();
		bigMessageScript = bigMessage.GetComponent<BigMessage>();
		creditsListScript = creditsList.GetComponent<CreditsList>();
		arcadeGUIScript = arcadeGUI.GetComponent<ArcadeGUI>();
		statsScreenScript = statsScreen.GetComponent<StatsScreen>();
		statsScreenScript.agent = agent;
		characterSelectScript = characterSelect.GetComponent<CharacterSelect>();
		scrollingMenuScript = scrollingMenu.GetComponent<ScrollingMenu>();
		scrollingMenuPersonalScript = scrollingMenuPersonal.GetComponent<ScrollingMenu>();
		characterCreationScript = characterCreation.GetComponent<CharacterCreation>();
		if (name == "MainGUI") {
			dialogueBoxScript = dialogueBox.GetComponent<DialogueBox>();
		}

		invInterface = inventory.GetComponent<InvInterface>();

		// The chat log is enabled only in multiplayer mode when playerAgent is player 1.
		if (gc.playerAgent.isPlayer == 1 && gc.multiplayerMode) {
			gc.chatLog.gameObject.SetActive(true);
		}

		// Player 1 uses the top-level Tooltip; other players use the one nested under
		// TooltipParentUnder.
		if (agent.isPlayer == 1) {
			invInterface.tooltip = transform.Find("Tooltip").gameObject;
		}
		else {
			invInterface.tooltip = transform.Find("TooltipParentUnder").transform.Find("Tooltip").gameObject;
		}
		invInterface.tooltipCanvas = invInterface.tooltip.GetComponent<Canvas>();
		invInterface.tooltipParentOver = transform.Find("TooltipParentOver").transform;
		invInterface.tooltipParentUnder = transform.Find("TooltipParentUnder").transform;
		invInterface.tooltipParentUnderMask = transform.Find("TooltipParentUnderMask").transform.Find("TooltipParentUnderMask2").transform;
		invInterface.mainGUI = this;
		invInterface.gc = gc;
		// Runs only after the tooltip, its canvas and both parent transforms are assigned just
		// above.
		invInterface.SetTooltipPosition("LowImmediate", "Under");
		invInterface.cursorText = transform.Find("CursorTextHolder").transform.Find("CursorText").gameObject;
		invInterface.cursorTextCanvas = invInterface.cursorText.GetComponent<Canvas>();
		// cursorText2 to 5 and both backgrounds are not looked up here, so they must already be
		// non-null on invInterface or these calls throw.
		invInterface.cursorTextCanvas2 = invInterface.cursorText2.GetComponent<Canvas>();
		invInterface.cursorTextCanvas3 = invInterface.cursorText3.GetComponent<Canvas>();
		invInterface.cursorTextCanvas4 = invInterface.cursorText4.GetComponent<Canvas>();
		invInterface.cursorTextCanvas5 = invInterface.cursorText5.GetComponent<Canvas>();
		invInterface.cursorTextBackgroundCanvas = invInterface.cursorTextBackground.GetComponent<Canvas>();
		invInterface.cursorTextBackgroundCanvas2 = invInterface.cursorTextBackground2.GetComponent<Canvas>();
		// The cursor-text objects stay active and are hidden through their canvases instead, which
		// the lines after this switch off.
		invInterface.cursorText.SetActive(true);
		invInterface.cursorText2.SetActive(true);
		invInterface.cursorText3.SetActive(true);
		invInterface.cursorText4.SetActive(true);
		invInterface.cursorText5.SetActive(true);
		invInterface.cursorTextBackground.SetActive(true);
		invInterface.cursorTextBackground2.SetActive(true);
		invInterface.cursorTextCanvas.enabled = false;
		invInterface.cursorTextCanvas2.enabled = false;
		invInterface.cursorTextCanvas3.enabled = false;
		invInterface.cursorTextCanvas4.enabled = false;
		invInterface.cursorTextCanvas5.enabled = false;
		invInterface.cursorTextBackgroundCanvas.enabled = false;
		invInterface.cursorTextBackgroundCanvas2.enabled = false;
		invInterface.itemButtons = transform.Find("ItemButtons").gameObject;
		invInterface.draggedItem = transform.Find("DraggedItemIcon").gameObject;
		invInterface.draggedItemImage = invInterface.draggedItem.GetComponent<Image>();
		invInterface.draggedItemText = invInterface.draggedItem.transform.GetChild(0).GetComponent<Text>();
		invInterface.draggedItemCanvas = invInterface.draggedItem.GetComponent<Canvas>();
		invInterface.invBackground = transform.Find("InvBackground").gameObject;
		// Only the primary GUI owns the faders, curtains, menu, skip prompt, quest notification
		// and pro tip. Fader and curtains start at alpha 1, covering the screen. Fader2 starts at
		// 0 with its animator snapped to the start of FadedIn.
		if (name == "MainGUI") {
			fader = transform.Find("Fader").gameObject;
			fader.GetComponent<CanvasGroup>().alpha = 1;
			fader2 = transform.Find("Fader2").gameObject; // Used for Level Load/Fadeouts

			fader2.GetComponent<CanvasGroup>().alpha = 0;
			fader2.GetComponent<Animator>().Play("FadedIn", -1, 0);

			curtains = transform.Find("Curtains").gameObject;
			curtains.GetComponent<CanvasGroup>().alpha = 1;
			// Demo mode uses the DemoMenu child as its menu and every other build uses MainMenu.
			if (gc.demoMode) {
				menuGUI = transform.Find("DemoMenu").GetComponent<MenuGUI>();
			}
			else {
				menuGUI = transform.Find("MainMenu").GetComponent<MenuGUI>();
			}
			skipCutscene = transform.Find("SkipCutscene").gameObject;
			questNotification = transform.Find("QuestNotification").GetComponent<QuestNotification>();
			proTip = transform.Find("ProTip").GetComponent<ProTip>();
			// GUIs 2 to 4 share the primary menu, but only those already registered on gc when
			// this runs receive it.
			if (gc.mainGUI2 != null) {
				gc.mainGUI2.menuGUI = menuGUI;
			}
			if (gc.mainGUI3 != null) {
				gc.mainGUI3.menuGUI = menuGUI;
			}
			if (gc.mainGUI4 != null) {
				gc.mainGUI4.menuGUI = menuGUI;
			}
		}
		// Players 1, 3 and 4 get a dark tint on all four panel-edge images; player 2's are left as
		// they are.
		if (agent.isPlayer == 1) {
			Color32 dark = new Color32(33, 73, 101, 255);
			Color32 light = new Color32(77, 159, 255, 255);
			invContent.transform.Find("PanelEdgesJ").GetComponent<Image>().color = dark;
			var tempT = toolbar.transform.Find("PanelEdgesJ");
			tempT.GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdges").GetComponent<Image>().color = dark;
		}
		else if (agent.isPlayer == 3) {
			Color32 dark = new Color32(101, 33, 99, 255);
			Color32 light = new Color32(255, 77, 147, 255);
			invContent.transform.Find("PanelEdgesJ").GetComponent<Image>().color = dark;
			toolbar.transform.Find("PanelEdgesJ").GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdges").GetComponent<Image>().color = dark;
		}
		if (agent.isPlayer == 4) {
			Color32 dark = new Color32(101, 88, 33, 255);
			Color32 light = new Color32(255, 199, 77, 255);
			invContent.transform.Find("PanelEdgesJ").GetComponent<Image>().color = dark;
			toolbar.transform.Find("PanelEdgesJ").GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdgesK").GetComponent<Image>().color = dark;
			toolbar.transform.Find("Mask").transform.Find("PanelEdges").GetComponent<Image>().color = dark;
		}
	}
	
	/// <summary>
	/// Repeats the agent choice from RealAwake without looking anything up again, so
	/// statsScreenScript must already be set. Each call increments gc.mainGUICount again, so the
	/// coop mapping depends on the counter's value at that moment.
	/// </summary>
	public void RealAwakeB() {
		if (gc.coopMode) {
			mainGUIID = gc.mainGUICount;
			
			gc.mainGUICount++;
			if (mainGUIID == 0) {
				agent = gc.playerAgent2;
			}
			else if (mainGUIID == 1) {
				agent = gc.playerAgent;
			}
		}
		if (gc.fourPlayerMode) {
			mainGUIID = gc.mainGUICount;
			
			gc.mainGUICount++;
			if (name == "MainGUI") {
				agent = gc.playerAgent;
			}
			else if (name == "MainGUI2") {
				agent = gc.playerAgent2;
			}
			else if (name == "MainGUI3") {
				agent = gc.playerAgent3;
			}
			else if (name == "MainGUI4") {
				agent = gc.playerAgent4;
			}
		}
		statsScreenScript.agent = agent;
	}

	void Start() {
	}
	
	/// <summary>
	/// An agent still unset, for example in single-player where RealAwake assigns none, falls back
	/// to playerAgent.
	/// </summary>
	public void RealStart() { // This gets called by GameController
		if (agent == null) {
			agent = gc.playerAgent;
		}
		
		HideInventory();
		HideCharacterSheet();
		HideBigImage();
		HideBigMessage();
		HideCreditsList();
		// The arcade GUI stays visible in four-player mode.
		if (!gc.fourPlayerMode) {
			HideArcadeGUI();
		}
		HideStatsScreen();
		HideCharacterSelect();
		HideScrollingMenu();
		HideScrollingMenuPersonal();
		HideCharacterCreation();
		HideDialogueBox();
		// Needs both four-player mode and fourPlayerNoToolbar, which Awake sets true.
		if (gc.fourPlayerMode && fourPlayerNoToolbar) {
			HideToolbar(); // Hide it in 4-Player
		}
		// Only player 1's GUI wires the control mappers into the shared menu. On console the first
		// mapper is deactivated instead, but ControlMapper2 is still wired. Both must be active
		// for GameObject.Find to see them.
		if (agent == gc.playerAgent) {
			controlMapper = GameObject.Find("ControlMapper");
			if (!gc.consoleVersion) {
				controlMapperCanvas = controlMapper.transform.Find("Canvas").transform;
				menuGUI.controlMapper = controlMapper.GetComponent<ControlMapper>();
				menuGUI.controlMapperCanvas = controlMapperCanvas;
			}
			else {
				controlMapper.gameObject.SetActive(false);
			}
			controlMapper2 = GameObject.Find("ControlMapper2");
			controlMapper2Canvas = controlMapper2.transform.Find("Canvas").transform;
			menuGUI.controlMapper2 = controlMapper2.GetComponent<ControlMapper>();
			menuGUI.controlMapper2Canvas = controlMapper2Canvas;
		}
		// Hidden for every player regardless of settings.
		invInterface.HideItemButtons(); // Hide this irregardless of settings, lets us ensure the correct gamepad startbuttons are assigned for all
		invInterface.itemButtons.GetComponent<CanvasGroup>().alpha = 0; // Hide this irregardless of settings, lets us ensure the correct gamepad startbuttons are assigned for all

		// Dont let people interact with the GUI icons, this prevents scroll  and hit effects and buttons etc cause we hardset them, let's just not allow it!
		invInterface.database.invInterface = invInterface;
		// With a gamepad these panels stop blocking raycasts, so pointer events pass through them.
		if (agent.controllerTypeSpecific != "Keyboard") {
			inventory.GetComponent<CanvasGroup>().blocksRaycasts = false;
			characterSheet.GetComponent<CanvasGroup>().blocksRaycasts = false;
			bigImage.GetComponent<CanvasGroup>().blocksRaycasts = false;
			arcadeGUI.GetComponent<CanvasGroup>().blocksRaycasts = false;
			toolbar.GetComponent<CanvasGroup>().blocksRaycasts = false;
			invInterface.itemButtons.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		StartCoroutine(TimeIndependentUpdate());
		// Player numbers start at 1, so player 1 drives analog index 0.
		StartCoroutine(gc.playerControl.analogNEWSUpdate(agent.isPlayer - 1));
		StartCoroutine(Start2());
		targetItem = null;
		// AlwaysOn shows the minimap in single-player. In coop it needs splitScreen or a
		// splitScreenMode other than "Split". In four-player it needs splitScreen,
		// splitScreenModeFourPlayer "Split" or a three-player session. Any other case starts it
		// closed and plays the Minimap hide animation.
		if (gc.sessionDataBig.minimapSetting == "AlwaysOn") {
			if (!gc.coopMode && !gc.fourPlayerMode || (gc.coopMode && (gc.splitScreen || gc.splitScreenMode != "Split")) || (gc.fourPlayerMode && (gc.splitScreen || gc.splitScreenModeFourPlayer == "Split" || gc.sessionDataBig.threePlayer))) {
				openedMinimap = true;
			}
			else {
				openedMinimap = false;
			}
		}
		else { // Startup off
			openedMinimap = false;
		}
		if (!openedMinimap) {
			StartCoroutine(HideInterfaceAnim("Minimap"));
		}
	}
	
	/// <summary>
	/// Waits one frame before hiding the quest sheet, so it stays visible during the first frame.
	/// </summary>
	public IEnumerator Start2() { // QuestSheet pre-load so it never get's choked up when opening since it's hidden at start
		yield return null;
		HideQuestSheet();
	}

	/// <summary>
	/// Reassigns the fallback agent and relinks the item database to this inventory interface,
	/// without repeating the rest of RealStart.
	/// </summary>
	public void RealStartB() { // This gets called by GameController
		if (agent == null) {
			agent = gc.playerAgent;
		}

		invInterface.database.invInterface = invInterface;
	}
	
	public void OnPointerEnter(PointerEventData data) {
		overInterface = true;
	}
    
	public void OnPointerExit(PointerEventData data) {
		overInterface = false;
	}

	/// <summary>
	/// Hides only the panels whose opened flag is set. Big message, credits, arcade, stats,
	/// dialogue and minimap are left as they are. showingInterface is cleared either way.
	/// </summary>
	public void HideEverything() {
		if (openedInventory) {
			HideInventory();
		}
		if (openedCharacterSheet) {
			HideCharacterSheet();
		}
		if (openedQuestSheet) {
			HideQuestSheet();
		}
		if (openedBigImage) {
			HideBigImage();
		}
		if (openedCharacterSelect) {
			HideCharacterSelect();
		}
		if (openedScrollingMenu) {
			HideScrollingMenu();
		}
		if (openedScrollingMenuPersonal) {
			HideScrollingMenuPersonal();
		}
		if (openedCharacterCreation) {
			HideCharacterCreation();
		}
		showingInterface = false;
	}

	/// <summary>
	/// Blocked while the agent is dead, a ghost, hoisting, on a HomeBase level or when button
	/// presses are disabled.
	/// </summary>
	public void ToggleInventory() {
		if (!agent.dead && !agent.ghost && !gc.playerControl.cantPressButtons && gc.levelType != "HomeBase" && !agent.isHoisting) {
			if (openedInventory) {
				HideInventory();
			}
			else {
				ShowInventory();
			}
		}
	}

	/// <summary>
	/// Same checks as the inventory toggle except hoisting, which does not block the character
	/// sheet.
	/// </summary>
	public void ToggleCharacterSheet() {
		if (!agent.dead && !agent.ghost && !gc.playerControl.cantPressButtons && gc.levelType != "HomeBase") {
			if (openedCharacterSheet) {
				HideCharacterSheet();
			}
			else {
				ShowCharacterSheet();
			}
		}
	}

	/// <summary>
	/// Ghosts may toggle the quest sheet only outside coop and four-player modes.
	/// </summary>
	public void ToggleQuestSheet() {
		if (!agent.dead) {
			if (!agent.ghost || (!gc.coopMode && !gc.fourPlayerMode)) {
				if (!gc.playerControl.cantPressButtons && gc.levelType != "HomeBase") {
					if (openedQuestSheet) {
						HideQuestSheet();
					}
					else {
						ShowQuestSheet(null);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// While the quest sheet's canvas is enabled and it was opened by playerAgent2, 3 or 4, every
	/// button toggle is ignored, including that player's own. Unknown button names and null do
	/// nothing.
	/// </summary>
	public void ToggleFromButton(string myButton) {
		bool canBeOpenedByPlayer = true; // Made false if the quest sheet is already open for another player
		if (questSheetScript.canvasEnabled && questSheetScript.openedByPlayer != null) { // Only applies when the quest sheet is open obviously
			if (questSheetScript.openedByPlayer == gc.playerAgent2 || questSheetScript.openedByPlayer == gc.playerAgent3 || questSheetScript.openedByPlayer == gc.playerAgent4) {
				canBeOpenedByPlayer = false; // Another player has the quest sheet open, so don't toggle anything from this button
			}
		}
		if (canBeOpenedByPlayer && myButton != null) {
			switch (myButton) {
				case "Inventory":
					ToggleInventory();
					break;
				case "CharacterSheet":
					ToggleCharacterSheet();
					break;
				case "QuestSheet":
					ToggleQuestSheet();
					break;
			}
		}
	}
	
	/// <summary>
	/// Skipped while a pro tip is on screen; the open sound is played for playerAgent whichever GUI
	/// calls this.
	/// </summary>
	public void ShowMainMenu () {
		if (!gc.proTip.protipOnScreen) {
			HideExtraInfoAndMinimap();
			menuGUI.OpenMainMenu();
			gc.audioHandler.PlayMust(gc.playerAgent, "OpenMenu");
		}
	}
	
	public void HideMainMenu () {
		menuGUI.CloseMainMenu();
	}
	
	/// <summary>
	/// Sets justOpenedClosedMenuMult for exactly one frame; when closing, menuGUI.onMenu is cleared
	/// after that frame, not at once.
	/// </summary>
	public IEnumerator JustOpenedClosedMenuYield(bool isOpen) {
		justOpenedClosedMenuMult = true;
		yield return null;
		justOpenedClosedMenuMult = false;
		
		if (!isOpen) {
			menuGUI.onMenu = false;
		}
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so with Time.timeScale at 0 onMenu stays true until time
	/// resumes.
	/// </summary>
	public IEnumerator ClosingMenu() { // To delay removing the menu until the close anims have completely finished
		yield return new WaitForSeconds(0.1f);
		menuGUI.onMenu = false;
	}
}
