/*
 * Builds and runs one player agent's inventory interface. RealAwake creates slot prefabs for
 * several regions: the player grid, the toolbar, the NPC chest, the chest, the use-on grid and, on
 * the first player's interface only, the character-select grid. Each slot gets a running
 * totalSlotNumber, and all of them go into one ordered Slots list. LateSetup fills the localized
 * instruction and label strings one frame later. After that, LateUpdate, plus Update for
 * non-keyboard controllers, calls TooltipUpdate and UpdateInvInterface every frame to move the
 * cursor text, tooltip and dragged item, switch the selection boxes and drop a target that has
 * moved too far away. ShowCursorText, ShowTooltip and ShowItemButtons write into the shared Text
 * and Canvas references that RealAwake cached. ShowTarget and HideTarget handle item and command
 * targeting through MainGUI and the object sprite highlights.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InvInterface : MonoBehaviour {					// The AGENT inventory script, controlling their personal inventory

	/// <summary>
	/// Set in Awake from GameController.gameController. gr is that controller's gameResources, so
	/// both exist before RealAwake reads the gamepad cursor sprites and the locked sprite from gr.
	/// </summary>
	public GameController gc;
	public GameResources gr;
	public GameObject slots;						// The "InvSlot" prefab (sizes of 40 x 40, and a 32 x 32 item). Player has a 5 x 4 size (20 slots visible), Toolbar has 5 open slots on the side, Chests have a default size of 8 x 4 (32 slots visible)
	public GameObject slotAgent;						// The "InvSlot(Agent)" prefab size of 40 x 40, attached to the bottom left of the inventory, only used by the Player's inventory
	public MainGUI mainGUI;							// The assigned AGENT's MainGUI script
	public WorldSpaceGUI worldSpaceGUI;					// All of the world space interfaces, including the chests and character selection, character creation, sleeping screen, etc.
	public CanvasGroup canvasGroup;
	public InvDatabase database;						// The assigned AGENT's inventory script holding all of the items
	public InvDatabase chestDatabase;					// The inventory script of the chest (empty if there isn't one)
	public InvDatabase npcChestDatabase;					// The inventory script of the chest (empty if there isn't one)
	public GameObject tooltip;						// The item tooltip
	public Canvas tooltipCanvas;						// The item tooltip canvas
	public GameObject tooltipWorldSpace;					// The item tooltip that shows up when the NPC Chest, Chest, or object buttons instruction text are shown
	public Transform tooltipParentOver;
	public Transform tooltipParentUnder;
	public Transform tooltipParentUnderMask;
	public Transform tooltipParentChest;
	public Transform tooltipParentNPCChest;
	public Transform instructionText;									// The main instruction text on the main inventory (keyboard only)
	public Text instructionText1;
	public Text instructionText2;
	public Text instructionText3;
	public Text instructionText4;
	public Text[] tooltipText0;					// The tooltip title text, and the world ui version
	public Text[] tooltipText1;					// The first text option on the tooltip, contains the description, world ui version also exists
	public Text[] tooltipText2;					// The second text option on the tooltip, contains the "TooltipDrag" text, world ui version also exists
	public Text[] tooltipText3;					// The third text option on the tooltip, contains the "AssignToToolbar" text, world ui version also exists
	/// <summary>
	/// Like tooltipText0 to tooltipText3, this is a two-entry array filled in RealAwake. Entry 0 is
	/// the child of the screen tooltip and entry 1 the child of tooltipWorldSpace. ShowTooltip
	/// writes only through indexNumber, so one call touches one of the two. This line carries the
	/// drop-item text (dropItem).
	/// </summary>
	public Text[] tooltipText4;
	public Image instructionTextImage1;
	public Image instructionTextImage2;
	public Image instructionTextImage3;
	public Image instructionTextImage4;
	public Image[] tooltipButtonImage;			// The first button image, world-space and normal version
	public Image[] tooltipButtonImage2;			// The second button image, world-space and normal version
	public Image[] tooltipButtonImage3;
	/// <summary>
	/// Canvases on the ItemActionImage children, with two entries each like the Text arrays.
	/// ShowTooltip shows and hides the button icons by enabling these canvases rather than
	/// deactivating the GameObjects.
	/// </summary>
	public Canvas[] tooltipButtonImageCanvas;
	public Canvas[] tooltipButtonImageCanvas2;
	public Canvas[] tooltipButtonImageCanvas3;
	public GameObject[] tooltipButtonImageGo;
	public GameObject[] tooltipButtonImage2Go;
	public GameObject[] tooltipButtonImage3Go;
	public RectTransform tooltipRect;
	/// <summary>
	/// Target Y that SetTooltipPosition picks for the screen tooltip. TooltipUpdate then moves the
	/// tooltip toward it a little each frame with Vector3.Lerp. tooltipWorldSpaceYPos does the same
	/// for tooltipWorldSpace. Both are set to -1000 when a tooltip is pushed out of the way.
	/// </summary>
	public float tooltipYPos;
	public float tooltipWorldSpaceYPos;
	public Transform cursorTextHolder;
	public Canvas cursorTextHolderCanvas;
	public GameObject cursorText;						// Displays an item's name when hovering over it in the interface. Also used for Weapon description, Apparel description, NPC Chest, Chest, and Character Select descriptions, as well as traits such as Guilty, etc.
	public GameObject cursorText2;						// Displays the second line when hovering over a weapon to describe the number of ammo they have left, or if they have an explanation mark icon to denote something, such as identifying a key, inside the chest.
	public GameObject cursorText3;						// Displays a message on the top of the screen when you have just right clicked on it to show your target.
	public GameObject cursorText4;						// Displays the status effect list when hovering over an Agent, with a percentage chance.
	public GameObject cursorText5;						// Displays the Guilty status if an Enforcer is hovering over an Agent with an ID.
	public RectTransform cursorTextRect;
	public RectTransform cursorTextRect2;
	public RectTransform cursorTextRect3;
	public RectTransform cursorTextRect4;
	public RectTransform cursorTextRect5;
	public GameObject cursorTextBackground;					// The grey background behind the first line of text when hovering over an item cursor text.
	public RectTransform cursorTextBackgroundRect;
	public Canvas cursorTextBackgroundCanvas;
	public GameObject cursorTextBackground2;
	public RectTransform cursorTextBackgroundRect2;
	public Image cursorTextBackgroundImage2;
	public Canvas cursorTextBackgroundCanvas2;
	public Text cursorTextString;
	public Text cursorTextString2;
	public Text cursorTextString3;
	public Text cursorTextString4;
	public Text cursorTextString5;
	/// <summary>
	/// False until UpdateInvInterface first places the cursor text. While it is false, the
	/// right-edge clamp is skipped and the text is placed straight at the pointer.
	/// </summary>
	public bool cursorTextActivatedOnce;
	public Canvas cursorTextCanvas;
	public Canvas cursorTextCanvas2;
	public Canvas cursorTextCanvas3;
	public Canvas cursorTextCanvas4;
	public Canvas cursorTextCanvas5;

	public GameObject invBackground;					// The grey background of the interface, hidden when hovering over the chest/character select/etc. so that those interfaces seem like their own section behind.
	public GameObject itemButtons;						// The context buttons that appear when you right click on an item such as 'Equip' 'Use' etc.
	public GameObject draggedItem;
	public Image draggedItemImage;
	public Canvas draggedItemCanvas;
	public Text draggedItemText;
	public Sprite targetSprite;						// The joystick target seen when using joysticks
	public Sprite target2Sprite;						// The secondary joystick target
	public Sprite targetHighlightSprite;					// The joystick target highlight seen over an object when using a joystick and trying to drag an item out
	/// <summary>
	/// The item that follows the cursor. ShowDraggedItem sets it and HideDraggedItem clears it.
	/// While it is non-null, UpdateInvInterface shows the Drop text outside the slots and
	/// ShowTooltip replaces the action lines with combine prompts for gamepads.
	/// </summary>
	public InvItem draggedInvItem;
	/// <summary>
	/// Set by the Throw item button in PressedItemButton to the item in mainGUI.lastSelectedSlot.
	/// HideThrownItem clears it, and ShowTarget(InvItem) calls HideThrownItem.
	/// </summary>
	public InvItem thrownItem;

	public PlayfieldObject curTargetedObject;
	/// <summary>
	/// Index into database.InvItemList of the item whose context buttons were last opened by
	/// ShowItemButtons.
	/// </summary>
	public int itemButtonSlot;
	/// <summary>
	/// The last non-null slot passed to ShowTooltip. SetTooltipPosition reads it to choose between
	/// the screen and world-space tooltip. TooltipUpdate reads it to decide whether player one's
	/// tooltip should slide.
	/// </summary>
	public InvSlot tooltipInvslot;

	/// <summary>
	/// Every slot this interface creates, in creation order: player grid, toolbar, NPC chest,
	/// chest, use-on, then character select. The first player's RealAwake also appends its
	/// character-select slots to the other players' lists. SetDraggedItemPos and UpdateInvInterface
	/// scan it for overSlot, and ShowItemButtons indexes it by sorted slot number.
	/// </summary>
	public List<InvSlot> Slots = new List<InvSlot>();
	/// <summary>
	/// AddItemAtEmptySlot writes to this list by replacing the first entry whose invItemName is
	/// null. If no entry is free, the item is not stored.
	/// </summary>
	public List<InvItem> Items = new List<InvItem>();
	/// <summary>
	/// Four entries are created at the end of RealAwake. ShowItemButtons fills them in button
	/// order, and PressedItemButton reads entry buttonNum - 1.
	/// </summary>
	public List<ItemButton> ItemButtonList = new List<ItemButton>();

	public GameObject selectionBoxMain;					// The 'SelectionBox' script for the player when using a Keyboard. Has 4 sizes depending on the hovered slot.
	public GameObject selectionBoxWorldSpace;				// The 'SelectionBox' script for the world space interfaces (the NPC chest, chest, and character select). Has 4 sizes depending on the hovered slot.
	public GameObject selectionBoxCharSelect;
	public Transform selectionBoxMainTr;
	public Transform selectionBoxWorldSpaceTr;
	public Transform selectionBoxCharSelectTr;
	public Canvas selectionBoxMainCanvas;
	public Canvas selectionBoxWorldSpaceCanvas;
	public Canvas selectionBoxCharSelectCanvas;
	public Animator selectionBoxMainAnimator;
	public Animator selectionBoxWorldSpaceAnimator;
	public Animator selectionBoxCharSelectAnimator;
	/// <summary>
	/// Raised by OnSelectionBox and cleared at the end of every UpdateInvInterface. A selection box
	/// therefore shows only on frames where OnSelectionBox was called after the previous
	/// UpdateInvInterface.
	/// </summary>
	public bool onSelectionBoxMain;
	public bool onSelectionBoxWorldSpace;
	public Animator selectionBoxAnimator;

	public InterfaceTarget interfaceTarget;									// Interface Target

	/// <summary>
	/// Key looked up in the Interface name table when ShowTooltip describes a use-on slot whose
	/// sprite is invBoxCanUse. On keyboard the result is prefixed with clickTo.
	/// </summary>
	public string useOnType;
	public string clickTo;
	/// <summary>
	/// These prompt strings are filled by LateSetup. ShowTooltip copies assignToToolbar and
	/// dropItem into the third and fourth tooltip lines.
	/// </summary>
	public string leftClickTo;
	public string rightClickTo;
	public string assignToToolbar;
	public string dropItem;

	/// <summary>
	/// Layout cursor shared by all the slot-building loops in RealAwake. Each loop first resets it
	/// to its own starting point, then steps X by 80 per slot.
	/// </summary>
	private int slotXPos = -128;
	private int slotYPos = 96;

	public float moveSpeed = 0.1f;

	public Color32 backgroundColorRed;
	public Color32 backgroundColorGreen;
	private ColorBlock cb;

	/// <summary>
	/// Set by TargetAnywhere while the point under the pointer passes its walk test for the
	/// commanded agent. ShowTooltip uses it to show the keyboard combine prompt. HideTarget clears
	/// it.
	/// </summary>
	public bool cursorHighlight;
	public bool cursorHighlightTargetAnywhere;
	/// <summary>
	/// TargetAnywhere sets this true on every call, then false for the three location-based target
	/// types it handles (CauseRuckus, GoHere/AllGoHere and StandGuard).
	/// </summary>
	public bool cursorHighlightTargetObjects;

	/// <summary>
	/// While true, DirtySlots starts no new coroutine, so repeated calls in one frame share a
	/// single one-frame wait.
	/// </summary>
	public bool slotsDirty;						// Unity needs 1 frame to refresh the dirty line itself, so use this IEnumerator for that purpose.
	public bool showingTarget;
	/// <summary>
	/// The agent whose showingCursorText flag ShowCursorText last raised. That flag is lowered
	/// before another object is shown and in HideCursorText, so this interface keeps at most one
	/// agent flagged.
	/// </summary>
	public Agent cursorTextAgent;

	public int numSlotRows;						// The number of 'InvSlot' prefabs to make vertically
	public int numSlotCols;						// The number of 'InvSlot' prefabs to make horizontally
	public int firstChestSlot;						// The lowest 'slotNumber' of the Chest in the inventory list
	/// <summary>
	/// totalSlotNumber of the first NPC chest slot, recorded on the loop's first pass. It keeps its
	/// previous value when database.npcInvSlots is 0.
	/// </summary>
	public int firstNPCChestSlot;
	public int firstUseOnSlot;						// The lowest 'slotNumber' of the UseOn in the inventory list
	public int firstCharacterSelectSlot;					// The lowest 'slotNumber' of the CharacterSelect in the inventory list
	public bool preventRightClicks;						// When you right click on an item to stick it to your cursor, don't allow multiple right clicks to happen in the same frame, such that the item would be accidentally dropped.
	public bool justOpenedChest;
	public bool justClosedInterface;
	public bool justClosedMainMenu;
	public bool justPressedInteract;
	public bool justPressedInventory;
	/// <summary>
	/// Raised by PutDraggedItemBack and HideTarget after they handle an action on the interface.
	/// </summary>
	public bool justPressedAttackOnInterface;
	/// <summary>
	/// Raised by ThrowDraggedItem once a keyboard click has put the dragged item back and dropped
	/// it.
	/// </summary>
	public bool justThrewItem;
	/// <summary>
	/// While true, UpdateInvInterface sets the canvas group alpha to 0.1 every frame and closes any
	/// open item buttons.
	/// </summary>
	public bool transparentInventory;

	/// <summary>
	/// These static labels are shared by every InvInterface instance. Each LateSetup overwrites
	/// them with the same localized lookups. ShowCursorText builds the relationship and guilty
	/// lines from them, and ShowTooltip builds the stat lines.
	/// </summary>
	public static string hatefulName;
	public static string annoyedName;
	public static string friendlyName;
	public static string loyalName;
	public static string alignedName;
	public static string submissiveName;
	public static string neutralName;
	public static string guiltyName;
	public static string innocentName;

	public static string ammoName;
	public static string chargeTimeName;
	public static string timeName;
	public static string secondsName;
	public static string countName;
	public static string infiniteName;
	public static string durabilityName;
	public static string baseDamageName;
	public static string addOnsName;
	public static string bonusesName;
	public static string contentsName;
	/// <summary>
	/// LateUpdate returns early until RealAwake sets this, because the slot list and cursor
	/// references it uses are empty before then.
	/// </summary>
	bool isRealAwake;
	/// <summary>
	/// PutDraggedItemBack sets this when the item found no empty slot and was dropped instead.
	/// ThrowDraggedItem clears it before the put-back and reads it afterwards, so it skips its own
	/// drop in that case.
	/// </summary>
	private bool putBackDropped;


	/// <summary>
	/// Only caches the controller and its resources. Every scene lookup and all slot creation waits
	/// for RealAwake.
	/// </summary>
	void Awake(){
		gc = GameController.gameController;
		gr = gc.gameResources;
	}

	/// <summary>
	/// One-time setup for this agent's interface. It resolves component references by name and
	/// child index, adjusts tooltip layout for the controller type, then builds every slot region
	/// in a fixed order. Within a region slotNumber counts from zero, while totalSlotNumber
	/// continues across regions. realTotalSlotNumber is set only on the player grid and the
	/// keyboard toolbar.
	/// </summary>
	public void RealAwake () {
		isRealAwake = true;
		// The slot loops below read toolbarSlots (set here), npcInvSlots and chestInvSlots from
		// this database, so it must be resolved before any slot is built.
		database = GetComponentInParent<MainGUI>().agent.GetComponent<InvDatabase> ();

		cursorTextString = cursorText.GetComponent<Text> ();
		cursorTextString2 = cursorText2.GetComponent<Text> ();
		cursorTextString3 = cursorText3.GetComponent<Text> ();
		cursorTextString4 = cursorText4.GetComponent<Text> ();
		cursorTextString5 = cursorText5.GetComponent<Text> ();
		cursorTextRect = cursorText.GetComponent<RectTransform> ();
		cursorTextRect2 = cursorText2.GetComponent<RectTransform> ();
		cursorTextRect3 = cursorText3.GetComponent<RectTransform> ();
		cursorTextRect4 = cursorText4.GetComponent<RectTransform> ();
		cursorTextRect5 = cursorText5.GetComponent<RectTransform> ();
		cursorTextBackgroundRect = cursorTextBackground.GetComponent<RectTransform>();
		cursorTextBackgroundRect2 = cursorTextBackground2.GetComponent<RectTransform>();
		cursorTextBackgroundImage2 = cursorTextBackground2.GetComponent<Image>();

		// mainGUI comes from the immediate parent. database and worldSpaceGUI instead use
		// GetComponentInParent, which searches this object and then its ancestors.
		mainGUI = transform.parent.GetComponent<MainGUI> ();
		worldSpaceGUI = GetComponentInParent<MainGUI> ().agent.worldSpaceGUI;
		canvasGroup = GetComponent<CanvasGroup>();
		tooltipRect = tooltip.GetComponent<RectTransform>();
		targetSprite = gr.gamepadCursors[0];
		target2Sprite = gr.gamepadCursors[1];
		targetHighlightSprite = gr.gamepadCursors[2];

		cursorTextHolderCanvas = cursorTextHolder.GetComponent<Canvas>();

		backgroundColorRed = new Color32(56, 0, 0, 200);
		backgroundColorGreen = new Color32(0, 109, 10, 124);

		// On keyboard, each cursor text line is moved to local X 0 and keeps its Y.
		if (mainGUI.agent.controllerTypeSpecific == "Keyboard"){
			cursorText.transform.localPosition = new Vector3(0, cursorText.transform.localPosition.y, 0);
			cursorText2.transform.localPosition = new Vector3(0, cursorText2.transform.localPosition.y, 0);
			cursorText3.transform.localPosition = new Vector3(0, cursorText3.transform.localPosition.y, 0);
			cursorText4.transform.localPosition = new Vector3(0, cursorText4.transform.localPosition.y, 0);
			cursorText5.transform.localPosition = new Vector3(0, cursorText5.transform.localPosition.y, 0);
		}

		// When this MainGUI has no SelectionBox child, Find returns null and reading .gameObject
		// throws. The catch then uses the shared SelectionBox2 on the main GUI. In four-player
		// mode players 3 and 4 switch to SelectionBox3 or SelectionBox4. Sorting override is
		// turned off only on SelectionBox2.
		try {
			selectionBoxMain = mainGUI.transform.Find ("SelectionBox").gameObject;
		}  catch {
			selectionBoxMain = gc.mainGUI.transform.Find ("SelectionBox2").gameObject;
			selectionBoxMain.GetComponent<Canvas>().overrideSorting = false;
			if (gc.fourPlayerMode){
				if (mainGUI.agent.isPlayer == 3) {
					selectionBoxMain = gc.mainGUI.transform.Find ("SelectionBox3").gameObject;
				} else if (mainGUI.agent.isPlayer == 4) {
					selectionBoxMain = gc.mainGUI.transform.Find ("SelectionBox4").gameObject;
				}
			}
		}
		// Removes the shared selection boxes the current mode does not use. Coop keeps
		// SelectionBox2, single-player removes 2 to 4, and four-player keeps all of them.
		if (gc.coopMode) {
			Destroy (gc.mainGUI.transform.Find ("SelectionBox3").gameObject);
			Destroy (gc.mainGUI.transform.Find ("SelectionBox4").gameObject);
		}
		else if (!gc.fourPlayerMode) {
			Destroy (gc.mainGUI.transform.Find ("SelectionBox2").gameObject);
			Destroy (gc.mainGUI.transform.Find ("SelectionBox3").gameObject);
			Destroy (gc.mainGUI.transform.Find ("SelectionBox4").gameObject);
		}
		// The world-space selection box and tooltip live under the Scaler child of this agent's
		// WorldSpaceGUI. The character-select box and InterfaceTarget are looked up on the main
		// GUI and are shared.
		selectionBoxWorldSpace = worldSpaceGUI.transform.Find ("Scaler").transform.Find ("SelectionBox").gameObject;
		selectionBoxCharSelect = gc.mainGUI.transform.Find ("SelectionBoxCharSelect").gameObject;

		selectionBoxMainTr = selectionBoxMain.transform;
		selectionBoxWorldSpaceTr = selectionBoxWorldSpace.transform;
		selectionBoxCharSelectTr = selectionBoxCharSelect.transform;
		selectionBoxMainCanvas = selectionBoxMain.GetComponent<Canvas> ();
		selectionBoxWorldSpaceCanvas = selectionBoxWorldSpace.GetComponent<Canvas> ();
		selectionBoxCharSelectCanvas = selectionBoxCharSelect.GetComponent<Canvas>();
		selectionBoxMainAnimator = selectionBoxMain.GetComponent<Animator> ();
		selectionBoxWorldSpaceAnimator = selectionBoxWorldSpace.GetComponent<Animator> ();
		selectionBoxCharSelectAnimator = selectionBoxCharSelect.GetComponent<Animator>();

		interfaceTarget = gc.mainGUI.transform.Find("InterfaceTarget").GetComponent<InterfaceTarget>();
		tooltipWorldSpace = worldSpaceGUI.transform.Find ("Scaler").transform.Find ("Tooltip").gameObject;
		draggedInvItem = null;
		thrownItem = null;

		// For non-keyboard controllers the tooltip canvas stays enabled from the start. Its
		// visibility then depends on the Y positions set by SetTooltipPosition.
		if (mainGUI.agent.controllerType != "Keyboard"){
			tooltipCanvas.enabled = true;
		}

		instructionText = mainGUI.invContent.transform.Find ("InstructionText").transform;

		instructionText1 = instructionText.Find ("InstructionText1").GetComponent<Text> ();
		instructionText2 = instructionText.Find ("InstructionText2").GetComponent<Text> ();
		instructionText3 = instructionText.Find ("InstructionText3").GetComponent<Text> ();
		instructionText4 = instructionText.Find ("InstructionText4").GetComponent<Text> ();

		// Every tooltip array has two entries: [0] for the screen tooltip and [1] for
		// tooltipWorldSpace.
		tooltipText0 = new Text[2];
		tooltipText1 = new Text[2];
		tooltipText2 = new Text[2];
		tooltipText3 = new Text[2];
		tooltipText4 = new Text[2];

		tooltipButtonImage = new Image[2];
		tooltipButtonImage2 = new Image[2];
		tooltipButtonImage3 = new Image[2];
		tooltipButtonImageCanvas = new Canvas[2];
		tooltipButtonImageCanvas2 = new Canvas[2];
		tooltipButtonImageCanvas3 = new Canvas[2];
		tooltipButtonImageGo = new GameObject[2];
		tooltipButtonImage2Go = new GameObject[2];
		tooltipButtonImage3Go = new GameObject[2];

		// Taken by child index 1 to 5, so the child order in both tooltip objects decides which
		// Text becomes the title, the description and each action line.
		tooltipText0[0] = tooltip.transform.GetChild (1).GetComponent<Text> ();
		tooltipText1[0] = tooltip.transform.GetChild (2).GetComponent<Text> ();
		tooltipText2[0] = tooltip.transform.GetChild (3).GetComponent<Text> ();
		tooltipText3[0] = tooltip.transform.GetChild (4).GetComponent<Text> ();
		tooltipText4[0] = tooltip.transform.GetChild (5).GetComponent<Text> ();

		tooltipText0[1] = tooltipWorldSpace.transform.GetChild (1).GetComponent<Text> ();
		tooltipText1[1] = tooltipWorldSpace.transform.GetChild (2).GetComponent<Text> ();
		tooltipText2[1] = tooltipWorldSpace.transform.GetChild (3).GetComponent<Text> ();
		tooltipText3[1] = tooltipWorldSpace.transform.GetChild (4).GetComponent<Text> ();
		tooltipText4[1] = tooltipWorldSpace.transform.GetChild (5).GetComponent<Text> ();

		// Best-fit resizing of the description text is turned off for the schinese language
		// setting or when special character size fitting is on.
		if (gc.sessionDataBig.gameLanguage == "schinese" || gc.sessionDataBig.specialCharacterSizeFitting) {
			tooltipText1 [0].resizeTextForBestFit = false;
			tooltipText1 [1].resizeTextForBestFit = false;
		}

		// Non-keyboard layout: the three action lines are left-aligned and moved 30 units right.
		// Keyboard layout gives them a centered pivot, a 600 by 48 size and local X 160.
		if (mainGUI.agent.controllerTypeSpecific != "Keyboard"){
			for (int i = 0; i < 2; i++) {
				tooltipText2 [i].alignment = TextAnchor.UpperLeft;
				tooltipText2 [i].transform.localPosition = new Vector3(tooltipText2 [i].transform.localPosition.x + 30, tooltipText2 [i].transform.localPosition.y, tooltipText2 [i].transform.localPosition.z);
				tooltipText3 [i].alignment = TextAnchor.UpperLeft;
				tooltipText3 [i].transform.localPosition = new Vector3(tooltipText3 [i].transform.localPosition.x + 30, tooltipText3 [i].transform.localPosition.y, tooltipText3 [i].transform.localPosition.z);
				tooltipText4 [i].alignment = TextAnchor.UpperLeft;
				tooltipText4 [i].transform.localPosition = new Vector3(tooltipText4 [i].transform.localPosition.x + 30, tooltipText4 [i].transform.localPosition.y, tooltipText4 [i].transform.localPosition.z);
			}
		} else {
			for (int i = 0; i < 2; i++) {
				tooltipText2 [i].rectTransform.pivot = new Vector2 (0.5f, 0.5f);
				tooltipText3 [i].rectTransform.pivot = new Vector2 (0.5f, 0.5f);
				tooltipText4 [i].rectTransform.pivot = new Vector2 (0.5f, 0.5f);
				tooltipText2 [i].rectTransform.sizeDelta = new Vector2 (600, 48);
				tooltipText3 [i].rectTransform.sizeDelta = new Vector2 (600, 48);
				tooltipText4 [i].rectTransform.sizeDelta = new Vector2 (600, 48);
				tooltipText2 [i].rectTransform.localPosition = new Vector2 (160, tooltipText2 [i].rectTransform.localPosition.y);
				tooltipText3 [i].rectTransform.localPosition = new Vector2 (160, tooltipText3 [i].rectTransform.localPosition.y);
				tooltipText4 [i].rectTransform.localPosition = new Vector2 (160, tooltipText4 [i].rectTransform.localPosition.y);
			}
		}

		instructionTextImage1 = instructionText.Find ("InstructionTextImage1").GetComponent<Image> ();
		instructionTextImage2 = instructionText.Find ("InstructionTextImage2").GetComponent<Image> ();
		instructionTextImage3 = instructionText.Find ("InstructionTextImage3").GetComponent<Image> ();
		instructionTextImage4 = instructionText.Find ("InstructionTextImage4").GetComponent<Image> ();

		tooltipButtonImage [0] = tooltip.transform.Find ("ItemActionImage").GetComponent<Image> ();
		tooltipButtonImage2 [0] = tooltip.transform.Find ("ItemActionImage2").GetComponent<Image> ();
		tooltipButtonImage3 [0] = tooltip.transform.Find ("ItemActionImage3").GetComponent<Image> ();
		tooltipButtonImageCanvas [0] = tooltipButtonImage [0].GetComponent<Canvas> ();
		tooltipButtonImageCanvas2 [0] = tooltipButtonImage2 [0].GetComponent<Canvas> ();
		tooltipButtonImageCanvas3 [0] = tooltipButtonImage3 [0].GetComponent<Canvas> ();
		tooltipButtonImageGo [0] = tooltipButtonImage [0].gameObject;
		tooltipButtonImage2Go [0] = tooltipButtonImage2 [0].gameObject;
		tooltipButtonImage3Go [0] = tooltipButtonImage3 [0].gameObject;

		tooltipButtonImage [1] = tooltipWorldSpace.transform.Find ("ItemActionImage").GetComponent<Image> ();
		tooltipButtonImage2 [1] = tooltipWorldSpace.transform.Find ("ItemActionImage2").GetComponent<Image> ();
		tooltipButtonImage3 [1] = tooltipWorldSpace.transform.Find ("ItemActionImage3").GetComponent<Image> ();
		tooltipButtonImageCanvas [1] = tooltipButtonImage [1].GetComponent<Canvas> ();
		tooltipButtonImageCanvas2 [1] = tooltipButtonImage2 [1].GetComponent<Canvas> ();
		tooltipButtonImageCanvas3 [1] = tooltipButtonImage3 [1].GetComponent<Canvas> ();
		tooltipButtonImageGo [1] = tooltipButtonImage [1].gameObject;
		tooltipButtonImage2Go [1] = tooltipButtonImage2 [1].gameObject;
		tooltipButtonImage3Go [1] = tooltipButtonImage3 [1].gameObject;

		// In four-player mode without a toolbar, the first action line and its button icon move
		// down 30 units. In that mode LateSetup and ShowTooltip leave tooltipText3 empty.
		if (gc.fourPlayerMode && mainGUI.fourPlayerNoToolbar) {
			for (int i = 0; i < 2; i++) {
				tooltipText2 [i].transform.localPosition = new Vector2 (tooltipText2 [i].transform.localPosition.x, tooltipText2 [i].transform.localPosition.y - 30);
				tooltipButtonImage [i].transform.localPosition = new Vector2 (tooltipButtonImage [i].transform.localPosition.x, tooltipButtonImage [i].transform.localPosition.y - 30);
			}
		}

		selectionBoxAnimator = selectionBoxMain.GetComponent<Animator> ();

		// Starts now and resumes after one frame, so the instruction and label strings are set
		// only after the slots below are built.
		StartCoroutine (LateSetup ());

		// The inner loops step X once per numSlotRows count, so numSlotRows is the number of slots
		// across each row and numSlotCols the number of rows. Keyboard with a toolbar gets 4 rows
		// (20 slots) starting at Y 110. Otherwise there are 5 rows (25 slots) starting at Y 32.
		numSlotRows = 5;

		//Main player inventory slots
		if (mainGUI.agent.controllerTypeSpecific == "Keyboard" && (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar)) {
			numSlotCols = 4;
			slotYPos = 110;
		} else {
			numSlotCols = 5;
			slotYPos = 32;
		}
		int totalSlot = 0;
		int totalSlot2 = 0;
		int realTotalSlot = 0;
		// Each row places five slots at X -128, -48, 32, 112 and 192, then lowers Y by 80. After
		// row index 3, Y jumps to 112. With 4 rows the rows sit at 110, 30, -50 and -130. With 5
		// rows they sit at 32, -48, -128 and -208, and the fifth row goes to 112, above the first.
		for (int i = 0; i < numSlotCols; i++) {
			for (int j = 0; j < numSlotRows; j++) {
						GameObject temp = Instantiate (slots) as GameObject;
				temp.GetComponent<InvSlot> ().slotNumber = totalSlot;
				temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;
				temp.GetComponent<InvSlot> ().realTotalSlotNumber = realTotalSlot;
				temp.GetComponent<InvSlot> ().slotType = "Player";
				temp.GetComponent<InvSlot> ().slotTypePlayer = true;
				temp.transform.Find ("ToolbarSlotNum").gameObject.SetActive (false);
				// Only the 25-slot layout reaches slotNumber 20 to 24, its fifth row. Those slots
				// get a toolbar number (slot - 19, so slot 20 shows 1) and an arrow image. When
				// the controller is not keyboard, slot 24 (24 - 19 = 5) gets neither.
				if (totalSlot > 19) {
					if (mainGUI.agent.controllerTypeSpecific == "Keyboard" || totalSlot - 19 != 5) {
						if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
							temp.transform.Find ("ToolbarSlotNum").GetComponent<Text> ().text = string.Empty + (totalSlot - 19);
						}
						GameObject angle = temp.transform.Find ("ToolbarArrowImage").gameObject;
						if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
							angle.SetActive (true);
						}
						// Arrow rotation by slot: 20 turns 180 degrees, 21 turns 270, 22 turns 90,
						// and 23 keeps its default angle.
						if (totalSlot == 20) {
							angle.transform.localRotation = Quaternion.Euler (0, 0, 180);
						} else if (totalSlot == 21) {
							angle.transform.localRotation = Quaternion.Euler (0, 0, 270);
						} else if (totalSlot == 22) {
							angle.transform.localRotation = Quaternion.Euler (0, 0, 90);
						}
					}
				}
				// Each slot goes both into this interface's Slots and into MainGUI.AllSlots.
				Slots.Add (temp.GetComponent<InvSlot> ());
				mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
				temp.name = "InvSlot (" + (i + 1) + "." + (j + 1) + ")";
				// Player grid slots are parented under the first child of this object's first
				// child. Their canvas is then read from that parent.
				temp.transform.SetParent (transform.GetChild (0).transform.GetChild (0).transform);
				temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
				slotXPos += 80;
				if (j == numSlotRows - 1) {
					slotXPos = -128;
					slotYPos -= 80;
					if (i == 3) {
						slotYPos = 112;
					}
				}
				temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.GetComponent<Canvas> ();
				totalSlot++;
				totalSlot2++;
				realTotalSlot++;
			}
		}
		// Both counters step back by one row of five. This gives the toolbar slotNumbers 20 to 24
		// in both layouts: 15 + 5 on keyboard, 20 on gamepad. On gamepad the toolbar's
		// totalSlotNumbers also equal the fifth row's 20 to 24. On keyboard they are 15 to 19.
		totalSlot -= numSlotRows;
		totalSlot2 -= numSlotRows;

		//Toolbar and other slots
		if (mainGUI.agent.controllerTypeSpecific == "Keyboard" && (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar)) {
			//Toolbar slots
			totalSlot += 5;
			// Keyboard toolbar: five slots in a row at Y 0, from X -128 in steps of 80, under
			// MainGUI's Toolbar child. The number label is slot - 19, so it reads 1 to 5. These
			// slots continue realTotalSlotNumber at 20 to 24.
			slotXPos = -128;
			slotYPos = 0;
			database.toolbarSlots = 5;
			for (int h = 0; h < database.toolbarSlots; h++) {
						GameObject temp = Instantiate (slots) as GameObject;
				temp.GetComponent<InvSlot> ().slotNumber = totalSlot;			// The slot in the entire inventory this object is.
				temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;		// The 'slotNumber' variable of its InvDatabase script.
				temp.GetComponent<InvSlot> ().realTotalSlotNumber = realTotalSlot;
				temp.GetComponent<InvSlot> ().slotType = "Toolbar";
				temp.GetComponent<InvSlot> ().slotTypeToolbar = true;
				if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
					temp.transform.Find ("ToolbarSlotNum").GetComponent<Text> ().text = string.Empty + (totalSlot - 19);
				}
				Slots.Add (temp.GetComponent<InvSlot> ());
				mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
				temp.name = "ToolbarSlot (" + h + ")";
				temp.transform.SetParent (mainGUI.transform.Find ("Toolbar").transform);
				temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
				slotXPos += 80;
				temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.GetComponent<Canvas> ();
				totalSlot++;
				totalSlot2++;
				realTotalSlot++;
			}
		} else {
			// Without a keyboard toolbar, the listed MainGUI buttons and outlines are deactivated.
			// The toolbar image and its first child's image get alpha 0.
			foreach (Transform child in mainGUI.transform) {
				if (child.gameObject.name == "InvButton" || child.gameObject.name == "QuestButton" || child.gameObject.name == "CharacterButton" || child.gameObject.name == "Outline1" || child.gameObject.name == "Outline2" || child.gameObject.name == "Outline3") {
					child.gameObject.SetActive (false);
				}
			}
			mainGUI.toolbar.GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);
			mainGUI.toolbar.transform.GetChild (0).GetComponent<Image> ().color = new Color32 (255, 255, 255, 0);

			//Toolbar slots
			database.toolbarSlots = 5;
			// Gamepad toolbar: the number label is hidden and the arrows use the same 20/21/22
			// rotation map as the fifth grid row. These slots leave realTotalSlotNumber unset and
			// do not advance realTotalSlot.
			for (int h = 0; h < database.toolbarSlots; h++) {
						GameObject temp = Instantiate (slots) as GameObject;
				temp.GetComponent<InvSlot> ().slotNumber = totalSlot;			// The slot in the entire inventory this object is.
				temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;		// The 'slotNumber' variable of its InvDatabase script.
				temp.GetComponent<InvSlot> ().slotType = "Toolbar";
				temp.GetComponent<InvSlot> ().slotTypeToolbar = true;
				temp.transform.Find ("ToolbarSlotNum").gameObject.SetActive (false);
				GameObject angle = temp.transform.Find ("ToolbarArrowImage").gameObject;
				if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
					angle.SetActive (true);
				}
				if (totalSlot == 20) {
					angle.transform.localRotation = Quaternion.Euler (0, 0, 180);
				} else if (totalSlot == 21) {
					angle.transform.localRotation = Quaternion.Euler (0, 0, 270);
				} else if (totalSlot == 22) {
					angle.transform.localRotation = Quaternion.Euler (0, 0, 90);
				}
				Slots.Add (temp.GetComponent<InvSlot> ());
				mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
				temp.name = "ToolbarSlot (" + h + ")";
				temp.transform.SetParent (mainGUI.transform.Find ("Toolbar").transform);
				// Offset added to X for non-keyboard controllers or four-player without a toolbar.
				// It is 476 for coop player two and 33 otherwise. Example: coop player two's slot
				// h 1 sits at X -170 + 476 = 306.
				float offset = 0;
				if (mainGUI.agent.controllerType != "Keyboard" || (gc.fourPlayerMode && mainGUI.fourPlayerNoToolbar)) {
					if (gc.coopMode) {
						if (mainGUI.agent == gc.playerAgent2) {
							offset = 476f;
						} else {
							offset = 33f;
						}
					} else {
						offset = 33f;
					}
				}
				// The first four slots form a cross: top (-90, 68), left (-170, 28), right (-10,
				// 28) and bottom (-90, -12), before the offset. The fifth slot is placed at X 2000
				// with no offset.
				if (h == 0) {
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)(-90 + offset), 68, 0);
				} else if (h == 1) {
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)(-170 + offset), 28, 0);
				} else if (h == 2) {
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)(-10 + offset), 28, 0);
				} else if (h == 3) {
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)(-90 + offset), -12, 0);
				} else if (h == 4) {
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 (2000, 68, 0);
				}
				temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.GetComponent<Canvas> ();
				totalSlot++;
				totalSlot2++;
			}
		}

		//NPC Chest Slots
		totalSlot = 0;
		// Skips one row of five in totalSlotNumber before the NPC chest. Keyboard reaches 20 after
		// the toolbar and starts the NPC chest at 25. Gamepad reaches 25 and starts at 30.
		totalSlot2 += numSlotRows;
		slotXPos = -200;
		slotYPos = 0;
		// NPC chest slots form one row at Y 0, starting at X -200 in steps of 80. slotNumber is
		// the loop index, so it matches the NPC chest's own item index.
		for (int l = 0; l < database.npcInvSlots; l++) {
			if (l == 0) {
				firstNPCChestSlot = totalSlot2;
			}
					GameObject temp = Instantiate (slots) as GameObject;
			temp.GetComponent<InvSlot> ().slotNumber = l;
			temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;
			temp.GetComponent<InvSlot> ().slotType = "NPCChest";
			temp.GetComponent<InvSlot> ().slotTypeNPCChest = true;
			Slots.Add (temp.GetComponent<InvSlot> ());
			mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
			temp.name = "NPCSlot (" + l + ")";
			temp.transform.SetParent (worldSpaceGUI.npcChest.transform.GetChild (0).transform);
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
			slotXPos += 80;
			temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			// World-space slot canvases come from the grandparent, one level higher than the
			// player grid.
			temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.transform.parent.GetComponent<Canvas>();
			totalSlot++;
			totalSlot2++;
		}

		//Chest Slots
		slotXPos = -80;
		slotYPos = 0;
		// Chest slots form one row at Y 0 from X -80. Like the NPC chest, slotNumber is the
		// chest's own index and totalSlotNumber continues the running count. firstChestSlot is
		// recorded on the first pass only.
		for (int k = 0; k < database.chestInvSlots; k++) {
			if (k == 0) {
				firstChestSlot = totalSlot2;
			}
					GameObject temp = Instantiate (slots) as GameObject;
			temp.GetComponent<InvSlot> ().slotNumber = k;
			temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;
			temp.GetComponent<InvSlot> ().slotType = "Chest";
			temp.GetComponent<InvSlot> ().slotTypeChest = true;
			temp.transform.Find ("ToolbarSlotNum").gameObject.SetActive (false);
			Slots.Add (temp.GetComponent<InvSlot> ());
			mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
			temp.name = "ChestSlot (" + k + ")";
			temp.transform.SetParent (worldSpaceGUI.chest.transform.GetChild (0).transform);
			temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
			slotXPos += 80;
			temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
			temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.transform.parent.GetComponent<Canvas> ();
			totalSlot++;
			totalSlot2++;
		}

		//Use Target Slots
		slotXPos = -128;
		slotYPos = 32;
		totalSlot = 0;
		// Same grid shape as the player grid but always starting at Y 32. With 4 rows they sit at
		// 32, -48, -128 and -208. With 5 rows the fifth row moves to 112. slotNumber restarts at
		// 0, and firstUseOnSlot marks the first one.
		for (int i = 0; i < numSlotCols; i++) {
			for (int j = 0; j < numSlotRows; j++) {
				if (i == 0 && j == 0) {
					firstUseOnSlot = totalSlot2;
				}
						GameObject temp = Instantiate (slots) as GameObject;
				temp.GetComponent<InvSlot> ().slotNumber = totalSlot;
				temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;
				temp.GetComponent<InvSlot> ().slotType = "UseOn";
				temp.GetComponent<InvSlot> ().slotTypeUseOn = true;
				temp.transform.Find ("ToolbarSlotNum").gameObject.SetActive (false);
				Slots.Add (temp.GetComponent<InvSlot> ());
				mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
				temp.name = "UseOnSlot (" + (i + 1) + "." + (j + 1) + ")";
				temp.transform.SetParent (worldSpaceGUI.useOn.transform);
				temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
				slotXPos += 80;
				if (j == numSlotRows - 1) {
					slotXPos = -128;
					slotYPos -= 80;
					if (i == 3) {
						slotYPos = 112;
					}
				}
				temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
				temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.transform.parent.GetComponent<Canvas> ();
				totalSlot++;
				totalSlot2++;
			}
		}
		//Character Select Slots
		if (mainGUI.agent == gc.playerAgent) {
			// Only the interface of gc.playerAgent builds the 6 by 8 character grid (48 slots),
			// from X -280 to 280 and Y 0 downward in steps of 80. FakeStart runs first. Each slot
			// gets its own slotAgent prefab instance in characterSelect.slotAgent[0..47], so that
			// array needs at least 48 entries.
			CharacterSelect characterSelect = GameObject.Find ("CharacterSelectMenu").GetComponent<CharacterSelect> ();
			characterSelect.FakeStart ();
			slotXPos = -280;
			slotYPos = 0;
			totalSlot = 0;
			Sprite locked = gr.gui [16];
			for (int i = 0; i < 6; i++) {
				for (int j = 0; j < 8; j++) {
					if (i == 0 && j == 0) {
						firstCharacterSelectSlot = totalSlot2;
					}
							GameObject temp = Instantiate (slots) as GameObject;
					temp.GetComponent<InvSlot> ().slotNumber = totalSlot;
					temp.GetComponent<InvSlot> ().totalSlotNumber = totalSlot2;
					temp.GetComponent<InvSlot> ().slotType = "CharacterSelect";
					temp.GetComponent<InvSlot> ().slotTypeCharacterSelect = true;
					temp.transform.Find ("ToolbarSlotNum").gameObject.SetActive (false);
					temp.transform.Find ("InvItemIcon").gameObject.SetActive (false);
					temp.transform.Find ("InvItemCount").gameObject.SetActive (false);
					Slots.Add (temp.GetComponent<InvSlot> ());
					mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
					// In coop and four-player modes each character slot is also added to the other
					// players' Slots and AllSlots. Their interfaces must already exist when this
					// runs.
					if (gc.coopMode || gc.fourPlayerMode) {
						gc.playerAgent2.mainGUI.invInterface.Slots.Add (temp.GetComponent<InvSlot> ());
						gc.playerAgent2.mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
						if (gc.fourPlayerMode) {
							gc.playerAgent3.mainGUI.invInterface.Slots.Add (temp.GetComponent<InvSlot> ());
							gc.playerAgent3.mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
							gc.playerAgent4.mainGUI.invInterface.Slots.Add (temp.GetComponent<InvSlot> ());
							gc.playerAgent4.mainGUI.AllSlots.Add (temp.GetComponent<InvSlot> ());
						}
					}
					temp.name = "CharacterSelectSlot (" + (i + 1) + "." + (j + 1) + ")";
					temp.transform.SetParent (mainGUI.characterSelect.transform.Find ("CharacterBoxes"));
					temp.GetComponent<RectTransform> ().localPosition = new Vector3 ((float)slotXPos, (float)slotYPos, 0);
					characterSelect.slotAgent [totalSlot] = Instantiate (slotAgent) as GameObject;
					characterSelect.slotAgent [totalSlot].transform.position = temp.transform.position;
					characterSelect.slotAgent [totalSlot].transform.SetParent (temp.transform);
					characterSelect.slotAgent [totalSlot].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					temp.GetComponent<InvSlot> ().canvas = temp.transform.parent.transform.parent.GetComponent<Canvas> ();
					slotXPos += 80;
					if (j == 7) {
						slotXPos = -280;
						slotYPos -= 80;
					}
					temp.transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
					// Slots 40 to 47, the whole sixth row, show the locked sprite taken from
					// gr.gui.
					if (totalSlot >= 40) {
						temp.GetComponent<InvSlot> ().itemImage.sprite = locked;
					}
					totalSlot++;
					totalSlot2++;
				}
			}
		}

		// Four entries, one for each action button ShowItemButtons can fill: type action, Drop,
		// Throw and Combine.
		for (int i = 0; i < 4; i++) {
			ItemButtonList.Add (new ItemButton ());
		}
	}

	/// <summary>
	/// Re-resolves only the database from the parent MainGUI's agent. It builds no slots and leaves
	/// isRealAwake unchanged.
	/// </summary>
	public void RealAwakeB () {
		database = GetComponentInParent<MainGUI>().agent.GetComponent<InvDatabase> ();
	}

	void Start () {
	}

	/// <summary>
	/// Waits one frame, then reads the localized strings. Keyboard uses InvInstr1 and InvInstr2,
	/// clears the third and fourth instruction and tooltip lines, and hides the instruction images.
	/// Other controllers use InvInstr3 to InvInstr6 and move the instruction lines to X 0.
	/// </summary>
	public IEnumerator LateSetup () {
		yield return null;
		if (mainGUI.agent.controllerTypeSpecific == "Keyboard") {
			instructionText1.text = gc.nameDB.GetName ("InvInstr1", "Interface");
			instructionText2.text = gc.nameDB.GetName ("InvInstr2", "Interface");
			instructionText3.text = string.Empty;
			instructionText4.text = string.Empty;
			for (int i = 0; i < 2; i++) {
				tooltipText3[i].text = string.Empty;
				tooltipText4[i].text = string.Empty;
			}
			instructionTextImage1.gameObject.SetActive (false);
			instructionTextImage2.gameObject.SetActive (false);
			instructionTextImage3.gameObject.SetActive (false);
			instructionTextImage4.gameObject.SetActive (false);
		} else {
			instructionText1.text = gc.nameDB.GetName ("InvInstr3", "Interface");
			instructionText2.text = gc.nameDB.GetName ("InvInstr4", "Interface");
			instructionText3.text = gc.nameDB.GetName ("InvInstr5", "Interface");
			instructionText4.text = gc.nameDB.GetName ("InvInstr6", "Interface");
			for (int i = 0; i < 2; i++) {
				// In four-player mode without a toolbar the assign-to-toolbar line stays empty.
				// ShowTooltip applies the same rule.
				if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
					tooltipText3 [i].text = gc.nameDB.GetName ("InvInstr5", "Interface");
				} else {
					tooltipText3 [i].text = string.Empty;
				}
				tooltipText4 [i].text = gc.nameDB.GetName ("InvInstr6", "Interface");
			}

			Vector3 pos1 = instructionText1.rectTransform.localPosition;
			Vector3 pos2 = instructionText2.rectTransform.localPosition;
			Vector3 pos3 = instructionText3.rectTransform.localPosition;
			Vector3 pos4 = instructionText4.rectTransform.localPosition;
			instructionText1.rectTransform.localPosition = new Vector3 (0, pos1.y, pos1.z);
			instructionText2.rectTransform.localPosition = new Vector3 (0, pos2.y, pos2.z);
			instructionText3.rectTransform.localPosition = new Vector3 (0, pos3.y, pos3.z);
			instructionText4.rectTransform.localPosition = new Vector3 (0, pos4.y, pos4.z);
		}
		hatefulName = gc.nameDB.GetName ("Hateful", "Interface");
		annoyedName = gc.nameDB.GetName ("Annoyed", "Interface");
		friendlyName = gc.nameDB.GetName ("Friendly", "Interface");
		loyalName = gc.nameDB.GetName ("Loyal", "Interface");
		alignedName = gc.nameDB.GetName ("Aligned", "Interface");
		submissiveName = gc.nameDB.GetName ("Submissive", "Interface");
		neutralName = gc.nameDB.GetName ("Neutral", "Interface");
		guiltyName = gc.nameDB.GetName ("Guilty", "Interface");
		innocentName = gc.nameDB.GetName ("Innocent", "Interface");
		ammoName = gc.nameDB.GetName ("Ammo", "Interface");
		chargeTimeName = gc.nameDB.GetName ("ChargeTime", "Interface");
		timeName = gc.nameDB.GetName ("Time", "Interface");
		secondsName = gc.nameDB.GetName ("Seconds", "Interface");
		countName = gc.nameDB.GetName ("Count", "Interface");
		infiniteName = gc.nameDB.GetName ("Infinite", "Interface");
		durabilityName = gc.nameDB.GetName ("Durability", "Interface");
		baseDamageName = gc.nameDB.GetName ("BaseDamage", "Interface");
		addOnsName = gc.nameDB.GetName ("AddOns", "Interface");
		bonusesName = gc.nameDB.GetName ("Bonus", "Interface");
		contentsName = gc.nameDB.GetName ("Contents", "Interface");
		clickTo = gc.nameDB.GetName ("ClickTo", "Interface");
		leftClickTo = gc.nameDB.GetName ("LeftClickTo", "Interface");
		rightClickTo = gc.nameDB.GetName ("RightClickTo", "Interface");
		// The gamepad prompt keys are InvInstr5 and InvInstr6. Keyboard overwrites them just below
		// with InvInstr2 and InvInstr1, the same keys its instruction lines use.
		assignToToolbar = gc.nameDB.GetName ("InvInstr5", "Interface");
		dropItem = gc.nameDB.GetName ("InvInstr6", "Interface");
		if (mainGUI.agent.controllerTypeSpecific == "Keyboard") {
			assignToToolbar = gc.nameDB.GetName ("InvInstr2", "Interface");
			dropItem = gc.nameDB.GetName ("InvInstr1", "Interface");
		}
	}

	/// <summary>
	/// The shorter overloads all forward to the four-argument version, with an empty second line,
	/// no object and specificColor 0.
	/// </summary>
	public void ShowCursorText(string myText) {
		ShowCursorText (myText, string.Empty, null, 0);
	}
	public void ShowCursorText(string myText, string myText2) {
		ShowCursorText (myText, myText2, null, 0);
	}
		
	public void ShowCursorText(string myText, int specificColor) {
		ShowCursorText (myText, string.Empty, null, specificColor);
	}

	public void ShowCursorText(string myText, string myText2, PlayfieldObject myPlayfieldObject) {
		ShowCursorText (myText, myText2, myPlayfieldObject, 0);
	}

	/// <summary>
	/// Writes the hover text into up to four stacked lines (canvases 1, 2, 4 and 5) and sizes the
	/// grey background to fit. Nothing happens after the level ends. The text appears only when the
	/// hardware cursor is visible, the controller is not a keyboard, or another player in coop or
	/// four-player has their own quest sheet open.
	/// </summary>
	public void ShowCursorText(string myText, string myText2, PlayfieldObject myPlayfieldObject, int specificColor){
		bool isInQuestSheetP2 = false;
		bool isInQuestSheetP3 = false;
		bool isInQuestSheetP4 = false;
		if (gc.levelEnded) {
			return;
		}
		// Lowers the previously flagged agent's showingCursorText before anything else, so the
		// flag moves with the hover target.
		if (cursorTextAgent != null) {
			cursorTextAgent.showingCursorText = false;
			cursorTextAgent = null;
		}
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.mainGUI2.openedQuestSheet && gc.mainGUI2.questSheetScript.openedByPlayer == gc.playerAgent2) {
				isInQuestSheetP2 = true;
			}
			if (gc.fourPlayerMode) {
				if (gc.mainGUI3.openedQuestSheet && gc.mainGUI3.questSheetScript.openedByPlayer == gc.playerAgent3) {
					isInQuestSheetP3 = true;
				}
				if (gc.mainGUI4.openedQuestSheet && gc.mainGUI4.questSheetScript.openedByPlayer == gc.playerAgent4) {
					isInQuestSheetP4 = true;
				}
			}
		}
		if (Cursor.visible || mainGUI.agent.controllerType != "Keyboard" || isInQuestSheetP2 || isInQuestSheetP3 || isInQuestSheetP4) {
			cursorTextCanvas.enabled = true;
			cursorTextString.text = myText;
			if (myPlayfieldObject != null) {
				if (myPlayfieldObject.playfieldObjectType == "Agent") {
					Agent ag = (Agent)myPlayfieldObject;
					cursorTextAgent = ag;
					cursorTextAgent.showingCursorText = true;
					// The health bar is shown only in Normal levels, for agents below full health
					// that are not a local player.
					if (gc.levelType == "Normal") {
						if (ag.health != ag.healthMax && !ag.localPlayer) {
							ag.agentHealthBar.ChangeHealth (true, false);
						}
					}
					// Owned things get the yellow title: agents with ownerID > 0, objects with
					// owner > 0, and items whose owner has isPlayer 0. Everything else is white. A
					// non-zero specificColor makes it yellow again at the end regardless of these.
					if (ag.ownerID > 0) {
						cursorTextString.color = new Color32 (255, 225, 0, 255);
					} else {
						cursorTextString.color = Color.white;
					}
				} else if (myPlayfieldObject.playfieldObjectType == "ObjectReal") {
					ObjectReal ob = (ObjectReal)myPlayfieldObject;
					if (ob.owner > 0) {
						cursorTextString.color = new Color32 (255, 225, 0, 255);
					} else {
						cursorTextString.color = Color.white;
					}
				} else if (myPlayfieldObject.playfieldObjectType == "Item") {
					Item item = (Item)myPlayfieldObject;
					if (item.owner != null) {
						if (item.owner.isPlayer == 0) {
							cursorTextString.color = new Color32 (255, 225, 0, 255);
						} else {
							cursorTextString.color = Color.white;
						}
					} else {
						cursorTextString.color = Color.white;
					}
				}
			} else {
				cursorTextString.color = Color.white;
			}
			// Keywords are tested with Contains in a fixed order and the first match wins. A line
			// containing both Hateful and Friendly shows Hateful. Relationship words are replaced
			// by their localized name in brackets. An empty string and the literal
			// newline-plus-brackets are treated as no second line.
			if (myText2 != string.Empty && myText2 != "\n()"){
						if (myText2.Contains("Hateful")) {
							cursorTextString2 .color = Color.red;
							cursorTextString2.text = "\n(" + hatefulName + ")";
						} else if (myText2.Contains("Annoyed")) {
							cursorTextString2 .color = new Color32 (255, 155, 0, 255);
							cursorTextString2.text = "\n(" + annoyedName + ")";
						} else if (myText2.Contains("Friendly")) {
							cursorTextString2.color = Color.cyan;
							cursorTextString2.text = "\n(" + friendlyName + ")";
						} else if (myText2.Contains("Loyal")) {
							cursorTextString2.color = Color.cyan;
							cursorTextString2.text = "\n(" + loyalName + ")";
						} else if (myText2.Contains("Aligned")) {
							cursorTextString2.color = Color.green;
							cursorTextString2.text = "\n(" + alignedName + ")";
						} else if (myText2.Contains("Submissive")) {
							cursorTextString2.color = Color.green;
							cursorTextString2.text = "\n(" + submissiveName + ")";
						} else if (myText2.Contains("Teleport")) {
							cursorTextString2.color = Color.red;
							cursorTextString2.text = "\n" + gc.nameDB.GetName (myText2, "Interface");
						} else if (myText2.Contains("Requirement")) {
							cursorTextString2.color = Color.red;
							cursorTextString2.text = "\n(" + gc.nameDB.GetName (myText2, "Unlock") + ")";
						} else if (myText2.Contains("Steam")) {
							cursorTextString2.color = Color.red;
							cursorTextString2.text = "\n(" + gc.nameDB.GetName (myText2, "Interface") + ")";
						} else if (myText2.Contains("RightClickToChangeCharacter")) {
							cursorTextString2.color = Color.yellow;
							cursorTextString2.text = "\n(" + gc.nameDB.GetName (myText2, "Interface") + ")";
						} else if (myText2.Contains ("OnlyPasswordProtected")) {
							cursorTextString2.color = Color.red;
							cursorTextString2.text = "\n(" + gc.nameDB.GetName (myText2, "Interface") + ")";
						} else if (myText2 != string.Empty && myText2 != null){
							cursorTextString2.color = Color.white;
							cursorTextString2.text = myText2;
				}
				// Text containing Neutral has already been written by the branches above, but its
				// canvas stays off, so the neutral relationship is never shown.
				if (!myText2.Contains ("Neutral")) {
					cursorTextCanvas2.enabled = true;
				} else {
					cursorTextCanvas2.enabled = false;
				}
			} else {
				cursorTextCanvas2.enabled = false;
			}
			cursorTextCanvas4.enabled = false;
			cursorTextCanvas5.enabled = false;

			//Set status effect cursortext thing
			if (mainGUI.agent.enforcer && myPlayfieldObject != null && myPlayfieldObject.playfieldObjectType == "Agent") {
				Agent myAgent = (Agent)myPlayfieldObject;
				if (myAgent.statusEffects.StatusEffectList.Count > 0) {
					cursorTextCanvas4.enabled = true;
					cursorTextString4.color = Color.magenta;
					if (cursorTextCanvas2.enabled) {
						cursorTextString4.text = "\n\n(";
					} else {
						cursorTextString4.text = "\n(";
					}
					if (myAgent.statusEffects.StatusEffectList.Count > 1) {
						cursorTextString4.text += gc.nameDB.GetName (myAgent.statusEffects.StatusEffectList [0].statusEffectName, "StatusEffect") + "...)";
					} else {
						cursorTextString4.text += gc.nameDB.GetName (myAgent.statusEffects.StatusEffectList [0].statusEffectName, "StatusEffect") + ")";
					}
				}
				if (!myAgent.statusEffects.IsInnocent (mainGUI.agent)) {
					if (!myAgent.dead) {
						if (cursorTextCanvas4.enabled) {
							cursorTextCanvas5.enabled = true;
							cursorTextString5.color = new Color32 (255, 155, 0, 255);
							if (cursorTextCanvas2.enabled) {
								cursorTextString5.text = "\n\n\n(";
							} else {
								cursorTextString5.text = "\n\n(";
							}
							cursorTextString5.text += guiltyName + ")";
						} else {
							cursorTextCanvas4.enabled = true;
							cursorTextString4.color = new Color32 (255, 155, 0, 255);
							if (cursorTextCanvas2.enabled) {
								cursorTextString4.text = "\n\n(";
							} else {
								cursorTextString4.text = "\n(";
							}
							cursorTextString4.text += guiltyName + ")";
						}
					}
				}
			}
			if (specificColor != 0) {
				cursorTextString.color = new Color32 (255, 225, 0, 255);
			}
			// The background is only switched on here. An empty title leaves it in whatever state
			// it had, and HideCursorText is what turns it off.
			if (cursorTextString.text != string.Empty) {
				cursorTextBackgroundCanvas.enabled = true;
			}

			LayoutRebuilder.ForceRebuildLayoutImmediate (cursorTextRect);
			cursorTextBackgroundRect.localPosition = new Vector2 (cursorTextRect.localPosition.x - 17, 8);
			float rectWidth;
			float rectHeight;
			rectWidth = cursorTextRect.rect.width;
			rectHeight = 54.5f;
			if (cursorTextString.text.Contains ("\n")) {
				rectHeight += 44;
			}
			if (cursorTextCanvas2.enabled) {
				LayoutRebuilder.ForceRebuildLayoutImmediate (cursorTextRect2);
				if (cursorTextRect2.rect.width > rectWidth) {
					rectWidth = cursorTextRect2.rect.width;
				}
				rectHeight += 44;
			}
			if (cursorTextCanvas4.enabled) {
				LayoutRebuilder.ForceRebuildLayoutImmediate (cursorTextRect4);
				if (cursorTextRect4.rect.width > rectWidth) {
					rectWidth = cursorTextRect4.rect.width;
				}
				rectHeight += 44;
			}
			if (cursorTextCanvas5.enabled) {
				LayoutRebuilder.ForceRebuildLayoutImmediate (cursorTextRect5);
				if (cursorTextRect5.rect.width > rectWidth) {
					rectWidth = cursorTextRect5.rect.width;
				}
				rectHeight += 44;
			}
			cursorTextBackgroundRect.sizeDelta = new Vector2 ((rectWidth * 0.5f) + 30, rectHeight);
		}
	}

	/// <summary>
	/// Leaves canvas 3 (the targeting message) and its background alone. HideTarget owns those.
	/// </summary>
	public void HideCursorText(){
		cursorTextCanvas.enabled = false;
		cursorTextCanvas2.enabled = false;
		cursorTextCanvas4.enabled = false;
		cursorTextCanvas5.enabled = false;
		cursorTextBackgroundCanvas.enabled = false;
		if (cursorTextAgent != null) {
			cursorTextAgent.showingCursorText = false;
			cursorTextAgent = null;
		}
	}

	/// <summary>
	/// Builds a suffix for the item name. Syringes show their first content when it is identified
	/// globally, by the IdentifyScience trait or on the item. Cocktails show it only when the item
	/// flag is set. Unknown contents give "????" and no contents give "Empty". isTitle wraps the
	/// text in " (" and ")". Example: an unknown syringe title gives " (????)".
	/// </summary>
	public string AddSyringeText(InvItem item, bool isTitle) {
		string v = string.Empty;
		if (item.invItemName == "Syringe" || item.invItemName == "Cocktail") {
			if (item.contents.Count > 0) {
				if (isTitle) {
					v += " (";
				}
				if (item.invItemName == "Syringe") {
					if (gc.syringesIdentified.Contains (item.contents [0]) || mainGUI.agent.statusEffects.hasTrait ("IdentifyScience") || item.identifiedContents) {
						v += gc.nameDB.GetName (item.contents [0], "StatusEffect");
					} else {
						v += "????";
					}
				} else {
					if (item.identifiedContents) {
						v += gc.nameDB.GetName (item.contents [0], "StatusEffect");
					} else {
						v += "????";
					}
				}
			} else {
				v += "Empty";
			}
			if (isTitle) {
				v += ")";
			}
		}
		// Keys, key cards and safe combinations get their first content as an Object-table name,
		// only when the stack count is exactly 1 and contents exist.
		if (item.invItemName == "Key" || item.invItemName == "KeyCard" || item.invItemName == "SafeCombination") {
			if (item.invItemCount == 1 && item.contents.Count > 0) {
				v += " (";
				v += gc.nameDB.GetName (item.contents [0], "Object");
				v += ")";
			}
		}
		return v;
	}

	/// <summary>
	/// Returns the status effect duration only for a syringe whose first content is identified by
	/// the same three tests as AddSyringeText. Otherwise it returns 0, which ShowTooltip treats as
	/// no time line.
	/// </summary>
	public int AddSyringeTime(InvItem item){
		if (item.invItemName == "Syringe" && item.contents.Count > 0) {
			if (gc.syringesIdentified.Contains (item.contents [0]) || mainGUI.agent.statusEffects.hasTrait ("IdentifyScience") || item.identifiedContents) {
				return mainGUI.agent.statusEffects.GetStatusEffectTime (item.contents [0]);
			}
		}
		return 0;
	}
		
	public void ShowTooltip(Vector3 toolPosition, InvSlot invSlot){
		ShowTooltip (toolPosition, invSlot, null);
	}

	/// <summary>
	/// Fills one of the two tooltip text sets. Agent and object slots show a name and description.
	/// An empty item slot clears everything and returns. Otherwise the item's own text is built,
	/// then later steps overwrite it in order: slot type (Chest, NPCChest, UseOn), CantDrop, the
	/// keyboard target and gamepad drag prompts, open quest sheets, and finally blocked gameplay
	/// buttons. Each later step wins. A null slot with a button name goes to the world-space
	/// branch.
	/// </summary>
	public void ShowTooltip(Vector3 toolPosition, InvSlot invSlot, string buttonName) {
		InvItem item = null;
		Agent slotAgent = null;
		ObjectReal slotObject = null;
		int indexNumber = 0;
		if (invSlot != null) {
			item = invSlot.item;
			slotAgent = invSlot.slotAgent;
			slotObject = invSlot.slotObject;
			tooltipInvslot = invSlot;
			tooltipCanvas.enabled = true;
			// In single-player with a non-keyboard controller, chest and NPC chest slots write to
			// the world-space tooltip (index 1). Every other case uses the screen tooltip (index
			// 0).
			if (mainGUI.agent.controllerType != "Keyboard" && !gc.coopMode && !gc.fourPlayerMode) {
				if (invSlot.slotType == "Chest" || invSlot.slotType == "NPCChest") {
					indexNumber = 1;
				}
			}
		} else {
			if (mainGUI.agent.controllerType == "Keyboard") {
				tooltipCanvas.enabled = true;
			}
			tooltipCanvas.enabled = true;
		}
		// Non-keyboard default icon state: only the third (drop) icon is on until the item
		// branches enable the others.
		if (mainGUI.agent.controllerType != "Keyboard") {
			tooltipButtonImageCanvas [indexNumber].enabled = false;
			tooltipButtonImageCanvas2 [indexNumber].enabled = false;
			tooltipButtonImageCanvas3 [indexNumber].enabled = true;
		}
		// The local slotAgent hides the prefab field of the same name inside this method. Agent
		// slots do not clear the third and fourth lines.
		if (slotAgent != null) {
			tooltipText0 [indexNumber].text = slotAgent.agentRealName;
			tooltipText1 [indexNumber].text = slotAgent.description;
			tooltipText2 [indexNumber].text = string.Empty;
			tooltipButtonImageCanvas3 [indexNumber].enabled = false;
		} else if (slotObject != null) {
			tooltipText0 [indexNumber].text = slotObject.objectRealRealName;
			tooltipText1 [indexNumber].text = slotObject.description;
			tooltipText2 [indexNumber].text = string.Empty;
			tooltipText3 [indexNumber].text = string.Empty;
			tooltipText4 [indexNumber].text = string.Empty;
			tooltipButtonImageCanvas3 [indexNumber].enabled = false;
		} else if (invSlot != null) {
			// An empty slot returns here, so none of the slot-type, quest-sheet or blocked-button
			// overrides run for it.
			if (item == null) {
				tooltipText0 [indexNumber].text = string.Empty;
				tooltipText1 [indexNumber].text = string.Empty;
				tooltipText2 [indexNumber].text = string.Empty;
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
				tooltipButtonImageCanvas [indexNumber].enabled = false;
				tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				return;
			}
			tooltipText0 [indexNumber].text = item.invItemRealName;
			tooltipText0 [indexNumber].text += AddSyringeText(item, true);
			if (item.invItemDescription != null) {
				tooltipText1 [indexNumber].text = item.invItemDescription;
			} else {
				tooltipText1 [indexNumber].text = "(Description)";
			}

			// Weapon stat lines. A projectile shows Ammo as count/maximum when rechargeAmount is 0
			// (count 12 of 24 gives "12/24"); otherwise it shows the charge time in seconds. Melee
			// shows durability as count% and base damage. Thrown shows the count.
			if (item.isWeapon) {
				tooltipText1 [indexNumber].text += "\n";
				if (item.itemType == "WeaponProjectile" && item.noCountText == false) {
					if (item.rechargeAmount == 0) {
						tooltipText1 [indexNumber].text += "\n<color=cyan>" + ammoName + ":</color> " + item.invItemCount + "/" + item.maxAmmo;
					} else {
						tooltipText1 [indexNumber].text += "\n<color=cyan>" + chargeTimeName + ":</color> " + item.rechargeAmount + " " + secondsName;
					}
				} else if (item.itemType == "WeaponMelee") {
					tooltipText1 [indexNumber].text += "\n<color=cyan>" + durabilityName + ":</color> " + item.invItemCount + "%";
					tooltipText1 [indexNumber].text += "\n<color=cyan>" + baseDamageName + ":</color> " + item.meleeDamage;
				} else if (item.itemType == "WeaponThrown") {
					tooltipText1 [indexNumber].text += "\n<color=cyan>" + countName + ":</color> " + item.invItemCount;
				}
				if (item.contents.Count > 0) {
					// Every water pistol content is appended to both the title and the
					// description. The identification test checks only contents[0], so all entries
					// show either named or "????" together. Example: identified [A, B] gives the
					// title "Name (A) (B)" and the contents line "A, B".
					if (item.invItemName == "WaterPistol") {
						tooltipText1 [indexNumber].text += "\n<color=cyan>" + contentsName + ":</color>";
						int contentNumber = 0;
						foreach (string content in item.contents) {
							//add to content list
							if (contentNumber > 0) {
								tooltipText1 [indexNumber].text += ", ";
							} else {
								tooltipText1 [indexNumber].text += " ";
							}
							if (gc.syringesIdentified.Contains (item.contents [0]) || mainGUI.agent.statusEffects.hasTrait ("IdentifyScience") || item.identifiedContents) {
								string theContents = gc.nameDB.GetName (content, "StatusEffect");
								tooltipText0 [indexNumber].text += " (" + theContents + ")";
								tooltipText1 [indexNumber].text += theContents;
							} else {
								tooltipText0 [indexNumber].text += " (????)";
								tooltipText1 [indexNumber].text += "????";
							}
							contentNumber++;
						}
					} else {
						// Other weapon contents are listed as add-ons, named from the Item table
						// and separated by commas.
						tooltipText1 [indexNumber].text += "\n<color=cyan>" + addOnsName + ":</color>";
						int addOnNumber = 0;
						foreach (string addOn in item.contents) {
							//add to content list
							if (addOnNumber > 0) {
								tooltipText1 [indexNumber].text += ", ";
							} else {
								tooltipText1 [indexNumber].text += " ";
							}
							tooltipText1 [indexNumber].text += gc.nameDB.GetName (addOn, "Item");
							addOnNumber++;
						}
					}
				}
				// A usable weapon in a player or toolbar slot shows equip or unequip by its
				// equipped state, plus the toolbar and drop lines. For non-keyboard controllers,
				// icons 1 and 3 are turned on, and icon 2 only when there is a toolbar. In other
				// slots only the drop line remains.
				if (item.invItemCount > 0) {
					if (invSlot.slotType == "Player" || invSlot.slotType == "Toolbar") {
						if (!item.equipped) {
							if (mainGUI.agent.controllerType == "Keyboard") {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipEquipKey", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
							} else {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipEquipJoy", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
								tooltipButtonImageCanvas [indexNumber].enabled = true;
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipButtonImageCanvas2 [indexNumber].enabled = true;
								}
								tooltipButtonImageCanvas3 [indexNumber].enabled = true;
							}
						} else {
							if (mainGUI.agent.controllerType == "Keyboard") {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUnEquipKey", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
							} else {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUnEquipJoy", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
								tooltipButtonImageCanvas [indexNumber].enabled = true;
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipButtonImageCanvas2 [indexNumber].enabled = true;
								}
								tooltipButtonImageCanvas3 [indexNumber].enabled = true;
							}
						}
					} else {
						tooltipText2 [indexNumber].text = string.Empty;
						tooltipText3 [indexNumber].text = string.Empty;
						tooltipText4 [indexNumber].text = dropItem;
					}
				} else if (item.itemType == "WeaponProjectile") {
					// A count of zero replaces the equip prompt: projectiles say they have no
					// ammo, melee weapons show the repairs text.
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipWeaponNoAmmo", "Interface");
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				} else if (item.itemType == "WeaponMelee") {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipWeaponRepairs", "Interface");
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				}
			} else if (item.isArmor || item.isArmorHead) {
				// Armor contents are listed as bonuses from the StatusEffect table.
				if (item.contents.Count > 0) {
					tooltipText1 [indexNumber].text += "\n\n<color=cyan>" + bonusesName + ":</color>";
				}
				int addOnNumber = 0;
				foreach (string addOn in item.contents) {
					//add to content list
					if (addOnNumber > 0) {
						tooltipText1 [indexNumber].text += ", ";
					} else {
						tooltipText1 [indexNumber].text += " ";
					}
					tooltipText1 [indexNumber].text += gc.nameDB.GetName (addOn, "StatusEffect");
					addOnNumber++;
				}
				if (item.invItemCount > 0) {
					if (invSlot.slotType == "Player" || invSlot.slotType == "Toolbar") {
						if (!item.equipped) {
							if (mainGUI.agent.controllerType == "Keyboard") {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipEquipKey", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
							} else {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipEquipJoy", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
								tooltipButtonImageCanvas [indexNumber].enabled = true;
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipButtonImageCanvas2 [indexNumber].enabled = true;
								}
								tooltipButtonImageCanvas3 [indexNumber].enabled = true;
							}
						} else {
							if (mainGUI.agent.controllerType == "Keyboard") {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUnEquipKey", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
							} else {
								tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUnEquipJoy", "Interface");
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipText3 [indexNumber].text = assignToToolbar;
								}
								tooltipText4 [indexNumber].text = dropItem;
								tooltipButtonImageCanvas [indexNumber].enabled = true;
								if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
									tooltipButtonImageCanvas2 [indexNumber].enabled = true;
								}
								tooltipButtonImageCanvas3 [indexNumber].enabled = true;
							}
						}
					} else {
						tooltipText2 [indexNumber].text = string.Empty;
						tooltipText3 [indexNumber].text = string.Empty;
						tooltipText4 [indexNumber].text = dropItem;
					}
				} else {
					// Armor with a count of zero shows the repairs text. This branch does not set
					// the drop line, so it keeps its previous text.
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipItemRepairs", "Interface");
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				}
			} else if (item.itemType == "Consumable" || item.Categories.Contains ("Usable") || item.itemType == "Food") {
				// For consumables and food, the Bonuses header appears when the health change is
				// non-zero, the item has a status effect, or it is a syringe or cocktail.
				if ((item.itemType == "Consumable" || item.itemType == "Food")) {
					tooltipText1 [indexNumber].text += "\n";
					int healthChange = item.itemFunctions.DetermineHealthChange (item, mainGUI.agent);
					if (healthChange != 0 || (item.statusEffect != string.Empty && item.statusEffect != null || item.invItemName == "Syringe" || item.invItemName == "Cocktail")) {
						tooltipText1 [indexNumber].text += "\n<color=cyan>" + bonusesName + ":</color>";
					}

					string syringeText = AddSyringeText(item, false);
					if (syringeText != string.Empty) {
						tooltipText1 [indexNumber].text += " " + syringeText;
					}
					//Show Food/Health changes
					if (healthChange > 0) {
						// The sign is written out by hand: a change of -15 is shown as " -15
						// Health".
						tooltipText1 [indexNumber].text += " +" + healthChange + " Health";
					} else if (healthChange < 0) {
						tooltipText1 [indexNumber].text += " -" + (-healthChange) + " Health";
					}
					//Show Status Effects
					if (item.statusEffect != string.Empty && item.statusEffect != null) {
						// The effect name comes from the StatusEffect table. Below it, the
						// duration comes from the agent's status effects, and a value of 9999 is
						// shown as infinite.
						tooltipText1 [indexNumber].text += " " + gc.nameDB.GetName (item.statusEffect, "StatusEffect");
					}
					if (item.statusEffect != null && item.statusEffect != string.Empty) {
						int myCount = mainGUI.agent.statusEffects.GetStatusEffectTime (item.statusEffect);
						if (myCount == 9999) {
							tooltipText1 [indexNumber].text += "\n<color=cyan>" + timeName + ":</color> " + infiniteName;
						} else {
							tooltipText1 [indexNumber].text += "\n<color=cyan>" + timeName + ":</color> " + myCount + " " + secondsName;
						}
					} else if (item.invItemName == "Syringe" || item.invItemName == "Cocktail") {
						// Syringes and cocktails without their own statusEffect get their time
						// from AddSyringeTime. A result of 0 (unidentified or not a syringe) adds
						// no time line.
						int myCount = AddSyringeTime (item);
						if (myCount == 9999) {
							tooltipText1 [indexNumber].text += "\n<color=cyan>" + timeName + ":</color> " + infiniteName;
						} else if (myCount != 0) {
							tooltipText1 [indexNumber].text += "\n<color=cyan>" + timeName + ":</color> " + myCount + " " + secondsName;
						}
					}
				}
				if (invSlot.slotType == "Player" || invSlot.slotType == "Toolbar") {
					if (mainGUI.agent.controllerType == "Keyboard") {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUseKey", "Interface");
						if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
							tooltipText3 [indexNumber].text = assignToToolbar;
						}
						tooltipText4 [indexNumber].text = dropItem;
					} else {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipUseJoy", "Interface");
						if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
							tooltipText3 [indexNumber].text = assignToToolbar;
						}
						tooltipText4 [indexNumber].text = dropItem;
						tooltipButtonImageCanvas [indexNumber].enabled = true;
						if (!gc.fourPlayerMode || !mainGUI.fourPlayerNoToolbar) {
							tooltipButtonImageCanvas2 [indexNumber].enabled = true;
						}
						tooltipButtonImageCanvas3 [indexNumber].enabled = true;
					}
				} else {
					tooltipText2 [indexNumber].text = string.Empty;
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
				}
			} else if (item.itemType == "Combine") {
				// Combine-type items get no assign-to-toolbar line, and the second icon stays off.
				if (invSlot.slotType == "Player" || invSlot.slotType == "Toolbar") {
					if (mainGUI.agent.controllerType == "Keyboard") {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipCombineKey", "Interface");
						tooltipText3 [indexNumber].text = string.Empty;
						tooltipText4 [indexNumber].text = dropItem;
					} else {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipCombineJoy", "Interface");
						tooltipText3 [indexNumber].text = string.Empty;
						tooltipText4 [indexNumber].text = dropItem;
						tooltipButtonImageCanvas [indexNumber].enabled = true;
						tooltipButtonImageCanvas2 [indexNumber].enabled = false;
						tooltipButtonImageCanvas3 [indexNumber].enabled = true;
					}
				} else {
					tooltipText2 [indexNumber].text = string.Empty;
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
				}
			} else {
				tooltipText2 [indexNumber].text = string.Empty;
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = dropItem;
			}

			// Chest slots always show the take prompt and no toolbar or drop line, whatever the
			// item branch wrote.
			if (invSlot.slotType == "Chest") {
				if (mainGUI.agent.controllerType == "Keyboard") {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipTakeKey", "Interface");
				} else {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipTakeJoy", "Interface");
					tooltipButtonImageCanvas [indexNumber].enabled = true;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				}
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
			} else if (invSlot.slotType == "NPCChest") {
				// The buy prompt is left out for quest items, money and items with itemValue 0.
				// Those NPC chest slots show no action lines at all.
				bool showingBuyText = true;
				if (invSlot.item != null) {
					if (invSlot.item.questItem || invSlot.item.invItemName == "Money" || invSlot.item.itemValue == 0) {
						showingBuyText = false;
					}
				}
				if (showingBuyText) {
					if (mainGUI.agent.controllerType == "Keyboard") {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipBuyKey", "Interface");
					} else {
						tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipBuyJoy", "Interface");
						tooltipButtonImageCanvas [indexNumber].enabled = true;
						tooltipButtonImageCanvas2 [indexNumber].enabled = false;
						tooltipButtonImageCanvas3 [indexNumber].enabled = false;
					}
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = string.Empty;
				} else {
					if (mainGUI.agent.controllerType != "Keyboard") {
						tooltipButtonImageCanvas [indexNumber].enabled = false;
						tooltipButtonImageCanvas2 [indexNumber].enabled = false;
						tooltipButtonImageCanvas3 [indexNumber].enabled = false;
					}
					tooltipText2 [indexNumber].text = string.Empty;
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = string.Empty;
				}
			} else if (invSlot.slotType == "UseOn" && invSlot.myImage.sprite == invSlot.invBoxCanUse) {
				// Use-on slots are actionable only while their image shows the invBoxCanUse
				// sprite. A plain use-on slot keeps the second line from the item branch and only
				// resets the icons.
				if (mainGUI.agent.controllerType == "Keyboard") {
					tooltipText2 [indexNumber].text = clickTo + " " + gc.nameDB.GetName (useOnType, "Interface");
				} else {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName (useOnType, "Interface");
					tooltipButtonImageCanvas [indexNumber].enabled = true;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = true;
				}
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = dropItem;
			} else if (invSlot.slotType == "UseOn") {
				if (mainGUI.agent.controllerType == "Keyboard") {
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
					tooltipButtonImageCanvas [indexNumber].enabled = false;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				} else {
					tooltipText3 [indexNumber].text = string.Empty;
					tooltipText4 [indexNumber].text = dropItem;
					tooltipButtonImageCanvas [indexNumber].enabled = false;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = true;
				}
			}
			// Items the agent cannot drop lose the drop line and its icon, even if a slot-type
			// branch added it.
			if (item.CantDrop (mainGUI.agent)) {
				tooltipText4 [indexNumber].text = string.Empty;
				tooltipButtonImageCanvas3 [indexNumber].enabled = false;
			}
			// While targeting with a keyboard, only the combine prompt can remain, and only while
			// cursorHighlight is set. While dragging with a gamepad, the combine prompt shows only
			// when the drag cursor shows the highlight sprite.
			if (mainGUI.agent.controllerType == "Keyboard" && mainGUI.targetItem != null) {
				if (cursorHighlight) {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipCombineKey2", "Interface");
				}else{
					tooltipText2 [indexNumber].text = string.Empty;
				}
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
			} else if (mainGUI.agent.controllerType != "Keyboard" && draggedInvItem != null) {
				if (draggedItemImage.sprite == targetHighlightSprite) {
					tooltipText2 [indexNumber].text = gc.nameDB.GetName ("TooltipCombineJoy", "Interface");
					tooltipButtonImageCanvas [indexNumber].enabled = true;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				} else {
					tooltipText2 [indexNumber].text = string.Empty;
					tooltipButtonImageCanvas [indexNumber].enabled = false;
					tooltipButtonImageCanvas2 [indexNumber].enabled = false;
					tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				}
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
			}

			// Any open quest sheet (player one's, or another player's in coop or four-player)
			// hides the drop line.
			if (gc.mainGUI.openedQuestSheet) {
				tooltipText4 [indexNumber].text = string.Empty;
				tooltipButtonImageCanvas3 [indexNumber].enabled = false;
			} else if (gc.coopMode || gc.fourPlayerMode) {
				if (gc.mainGUI2.openedQuestSheet) {
					tooltipText4 [indexNumber].text = string.Empty;
					tooltipButtonImageCanvas3 [indexNumber].enabled = false;
				} else if (gc.fourPlayerMode) {
					if (gc.mainGUI3.openedQuestSheet) {
						tooltipText4 [indexNumber].text = string.Empty;
						tooltipButtonImageCanvas3 [indexNumber].enabled = false;
					}else if (gc.mainGUI4.openedQuestSheet) {
						tooltipText4 [indexNumber].text = string.Empty;
						tooltipButtonImageCanvas3 [indexNumber].enabled = false;
					}
				}
			}
			// Both flag arrays are indexed by isPlayer - 1, so player 1 reads entry 0. Either flag
			// set to 1 clears every action line and icon.
			if (gc.playerControl.cantPressGameplayButtonsP [mainGUI.agent.isPlayer - 1] == 1 || gc.playerControl.cantPressGameplayButtonsPB [mainGUI.agent.isPlayer - 1] == 1) {
				tooltipText2 [indexNumber].text = string.Empty;
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
				tooltipButtonImageCanvas [indexNumber].enabled = false;
				tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				tooltipButtonImageCanvas3 [indexNumber].enabled = false;
			}
		} else { //WorldSpaceGUI
			// With a button name, only ObjectButton1 to ObjectButton4 are forwarded to
			// EnteredButton. Any other name changes nothing. Without a name, the chosen tooltip is
			// blanked.
			if (buttonName != null) {
				switch (buttonName) {
				case "ObjectButton1":
					worldSpaceGUI.EnteredButton(1);
					break;
				case "ObjectButton2":
					worldSpaceGUI.EnteredButton(2);
					break;
				case "ObjectButton3":
					worldSpaceGUI.EnteredButton(3);
					break;
				case "ObjectButton4":
					worldSpaceGUI.EnteredButton(4);
					break;
				}
			} else {
				//Clear everything for chests, npc chests, and use on
				tooltipText0 [indexNumber].text = string.Empty;
				tooltipText1 [indexNumber].text = string.Empty;
				tooltipText2 [indexNumber].text = string.Empty;
				tooltipText3 [indexNumber].text = string.Empty;
				tooltipText4 [indexNumber].text = string.Empty;
				tooltipButtonImageCanvas [indexNumber].enabled = false;
				tooltipButtonImageCanvas2 [indexNumber].enabled = false;
				tooltipButtonImageCanvas3 [indexNumber].enabled = false;
			}
		}
	}

	/// <summary>
	/// Keyboard, or this player's quest sheet being open, hides both tooltips. A non-keyboard
	/// controller with no quest sheet open keeps the tooltip canvas on, and SetTooltipPosition
	/// moves it instead. Another player's open quest sheet also hides both.
	/// </summary>
	public void HideTooltip() {
		if (mainGUI == null) {
			return;
		}
		if (mainGUI.openedQuestSheet || mainGUI.agent.controllerType == "Keyboard") {
			tooltipCanvas.enabled = false;
			if (tooltipWorldSpace != null) {
				tooltipWorldSpace.SetActive (false);
			}
		}
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.mainGUI2.openedQuestSheet) {
				tooltipCanvas.enabled = false;
				tooltipWorldSpace.SetActive (false);
			} else if (gc.fourPlayerMode) {
				if (gc.mainGUI3.openedQuestSheet) {
					tooltipCanvas.enabled = false;
					tooltipWorldSpace.SetActive (false);
				} else if (gc.mainGUI4.openedQuestSheet) {
					tooltipCanvas.enabled = false;
					tooltipWorldSpace.SetActive (false);
				}
			}
		}
	}

	/// <summary>
	/// Keyboard drags the item's own icon, while other controllers show the first gamepad cursor
	/// sprite. An interaction with open object buttons is stopped first. Single-player with
	/// slow-motion menus drops the time scale to 0.2 until HideDraggedItem restores it.
	/// </summary>
	public void ShowDraggedItem(InvItem item) {
		draggedItem.SetActive(true);
		invBackground.SetActive(true);
		if (mainGUI.agent.controllerType == "Keyboard") {
			draggedItemImage.sprite = item.itemIcon;
		} else {
			draggedItemImage.sprite = gr.gamepadCursors [0];
		}
		draggedInvItem = item;
		if (worldSpaceGUI.openedObjectButtons) {
			if (mainGUI.agent.interactionHelper.interactionObjectReal != null) {
				mainGUI.agent.interactionHelper.interactionObjectReal.StopInteraction ();
			} else if (mainGUI.agent.interactionHelper.interactionAgent != null) {
				mainGUI.agent.interactionHelper.interactionAgent.StopInteraction ();
			}
		}
		if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus) {
			gc.mainTimeScale = 0.2f;
		}
	}

	/// <summary>
	/// On keyboard the item is re-added at the first empty slot. If that fails it is dropped, and
	/// putBackDropped records this for ThrowDraggedItem. Other controllers only hide the dragged
	/// item.
	/// </summary>
	public void PutDraggedItemBack() {
		if (mainGUI.agent.controllerType == "Keyboard") {
			if (draggedInvItem != null) {
				if (!database.AddItemAtEmptySlot (draggedInvItem, false, true)) {
					database.DropItem (draggedInvItem);
					putBackDropped = true;
					HideDraggedItem ();
				} else {
					HideDraggedItem ();
				}
				justPressedAttackOnInterface = true;
				HideCursorText ();
			}
		} else {
			HideDraggedItem ();
		}
	}

	/// <summary>
	/// Calls ShowCursorText with an empty string rather than hiding the cursor canvases. The normal
	/// time scale comes back only when MainGUI.CanSpeedUp allows it.
	/// </summary>
	public void HideDraggedItem(){
		draggedItem.SetActive(false);
		invBackground.SetActive(false);
		draggedInvItem = null;
		ShowCursorText(string.Empty);
		if (mainGUI.CanSpeedUp()) {
			gc.mainTimeScale = gc.selectedTimeScale;
		}
	}

	public void HideThrownItem() {
		thrownItem = null;
		if (mainGUI.CanSpeedUp()) {
			gc.mainTimeScale = gc.selectedTimeScale;
		}
	}

	/// <summary>
	/// Toggles targeting. The item that is already targeted is untargeted (with a sound unless it
	/// is a Combine item). Any other item starts targeting through its own invInterface.
	/// </summary>
	public void ShowOrHideTarget(InvItem item) {
		if (mainGUI.targetItem == item) {
			mainGUI.invInterface.HideTarget ();
			if (item.itemType != "Combine") {
				gc.audioHandler.Play (mainGUI.agent, "BeginCombine");
			}
		} else {
			item.invInterface.ShowTarget (item);
		}
	}

	/// <summary>
	/// Combine items open the inventory with dontHideTarget raised only for the ShowInventory call.
	/// Other items close both GUIs and show a "Verb" + item name message. The target is then placed
	/// on the agent, turned to its facing minus 90 degrees and moved forward 2 units. After that,
	/// matching objects are highlighted.
	/// </summary>
	public void ShowTarget (InvItem item) {
		showingTarget = true;
		if (item.itemType == "Combine") {
			cursorTextString3.text = gc.nameDB.GetName ("Combine", "Interface");
			if (!mainGUI.openedInventory) {
				mainGUI.dontHideTarget = true;
				mainGUI.ShowInventory ();
				mainGUI.dontHideTarget = false;
			}
		} else {
			gc.audioHandler.Play (mainGUI.agent, "BeginCombine");
			mainGUI.HideEverything ();
			mainGUI.agent.worldSpaceGUI.HideEverything ();
			cursorTextString3.text = gc.nameDB.GetName ("Verb" + item.invItemName, "Interface");
		}
		HideThrownItem ();
		cursorTextCanvas3.enabled = true;
		mainGUI.showingTarget = true;
		mainGUI.agent.target.tr.position = new Vector3 (mainGUI.agent.tr.position.x, mainGUI.agent.tr.position.y, mainGUI.agent.target.tr.position.z);
		mainGUI.agent.target.tr.rotation = Quaternion.Euler (0, 0, mainGUI.agent.tr.eulerAngles.z - 90);
		mainGUI.agent.target.movement.MoveForwardTransform (2f);
		mainGUI.targetItem = item;
		mainGUI.agent.target.targetType = "Item";
		// The current interaction is stopped only when its object is being used by this agent or
		// by nobody.
		if (mainGUI.agent.worldSpaceGUI.intObject != null) {
			PlayfieldObject interactingObject = mainGUI.agent.worldSpaceGUI.intObject.GetComponent<PlayfieldObject> ();
			if (interactingObject.interactingAgent == mainGUI.agent || interactingObject.interactingAgent == null) {
				interactingObject.StopInteraction ();
			}
		}
		ShowTarget2 ();
		if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus) {
			gc.mainTimeScale = 0.2f;
		}
	}

	/// <summary>
	/// Command targeting: the target type doubles as the Interface-table key for the message.
	/// Unlike the item version, it stops any current interaction unconditionally.
	/// </summary>
	public void ShowTarget (PlayfieldObject myObject, string myTargetType) {
		showingTarget = true;
		cursorTextCanvas3.enabled = true;
		mainGUI.showingTarget = true;
		mainGUI.agent.target.tr.position = new Vector3 (mainGUI.agent.tr.position.x, mainGUI.agent.tr.position.y, mainGUI.agent.target.tr.position.z);
		mainGUI.agent.target.tr.rotation = Quaternion.Euler (0, 0, mainGUI.agent.tr.eulerAngles.z - 90);
		mainGUI.agent.target.movement.MoveForwardTransform (2f);
		mainGUI.targetObject = myObject;
		mainGUI.agent.target.targetType = myTargetType;
		cursorTextString3.text = gc.nameDB.GetName (myTargetType, "Interface");
		mainGUI.HideEverything (); 
		if (mainGUI.agent.worldSpaceGUI.intObject != null) {
			mainGUI.agent.worldSpaceGUI.intObject.GetComponent<PlayfieldObject> ().StopInteraction ();
		}
		mainGUI.agent.worldSpaceGUI.HideEverything ();
		ShowTarget2 ();
		if (!gc.coopMode && !gc.fourPlayerMode && !gc.multiplayerMode && gc.sessionDataBig.slowMotionMenus) {
			gc.mainTimeScale = 0.2f;
		}
	}

	/// <summary>
	/// Highlights valid targets for this player. The per-player flags are indexed by isPlayer - 1.
	/// Item targeting scans every object and agent with a sprite. Object targeting scans the items,
	/// then only locked doors and windows for LockpickDoor, or hackable working objects and
	/// hackable or owned living agents for HackSomething.
	/// </summary>
	public void ShowTarget2 () {
		if (mainGUI.targetItem != null) {
			for (int i = 0; i < gc.objectRealList.Count; i++) {
				ObjectReal ob = gc.objectRealList [i];
				if (ob.objectSprite != null) {
					ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
					if (mainGUI.targetItem.TargetObject (ob, string.Empty)) {
						ob.objectSprite.SetHighlight ("Target", mainGUI.agent);
					}
				}
			}
			for (int i = 0; i < gc.agentList.Count; i++) {
				Agent ag = gc.agentList [i];
				if (ag.objectSprite != null) {
					ag.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
					if (mainGUI.targetItem.TargetObject (ag, string.Empty)) {
						ag.objectSprite.SetHighlight ("Target", mainGUI.agent);
					}
				}
			}
		} else if (mainGUI.targetObject != null) {
			for (int i = 0; i < gc.itemList.Count; i++) {
				Item ob = gc.itemList [i];
				if (mainGUI.targetObject.TargetObject (ob, string.Empty)) {
					// Exceptions from an item's highlight are swallowed, so one item failing does
					// not stop the loop.
					try {
						ob.objectSprite.SetHighlight ("Target", mainGUI.agent);
					} catch{
					}
				}
			}
			if (mainGUI.agent.target.targetType == "LockpickDoor") {
				for (int i = 0; i < gc.objectRealList.Count; i++) {
					ObjectReal ob = gc.objectRealList [i];
					if (ob.objectName == "Door") {
						Door dor = (Door)ob;
						if (dor.locked) {
							ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
							if (mainGUI.targetObject.TargetObject (ob, string.Empty)) {
								ob.objectSprite.SetHighlight ("Target", mainGUI.agent);
							}
						}
					}
					if (ob.objectName == "Window"){
						ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
						if (mainGUI.targetObject.TargetObject (ob, string.Empty)) {
							ob.objectSprite.SetHighlight ("Target", mainGUI.agent);
						}
					}
				}
			} else if (mainGUI.agent.target.targetType == "HackSomething") {
				for (int i = 0; i < gc.objectRealList.Count; i++) {
					ObjectReal ob = gc.objectRealList [i];
					if (ob.hackable && ob.functional) {
						ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
						if (mainGUI.targetObject.TargetObject (ob, string.Empty)) {
							ob.objectSprite.SetHighlight ("Target", mainGUI.agent);
						}
					}
				}
				for (int i = 0; i < gc.agentList.Count; i++) {
					Agent ag = gc.agentList [i];
					if (ag.hackable || ag.slaveOwners.Count > 0) {
						if (!ag.dead) {
							ag.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
							if (mainGUI.targetObject.TargetObject (ag, string.Empty)) {
								ag.objectSprite.SetHighlight ("Target", mainGUI.agent);
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Does nothing unless a target is showing, so repeated calls are harmless. It clears the
	/// commander on the targeted object and turns every big highlight this player set back off.
	/// mustRefreshColor is raised only around that SetHighlight call.
	/// </summary>
	public void HideTarget(){
		if (!showingTarget) {
			return;
		}
		showingTarget = false;
		cursorTextCanvas3.enabled = false;
		cursorTextBackgroundCanvas2.enabled = false;
		mainGUI.showingTarget = false;
		mainGUI.targetItem = null;
		if (mainGUI.targetObject != null) {
			mainGUI.targetObject.commander = null;
		}
		mainGUI.targetObject = null;
		cursorHighlight = false;
		cursorHighlightTargetAnywhere = false;
		for (int i = 0; i < gc.agentList.Count; i++) {
			Agent ag = gc.agentList [i];
			// Agents flagged objectAgent are skipped. For others, a failure is logged and the
			// per-player flag reset is tried once more.
			if (!ag.objectAgent) {
				try {
					if (ag.objectSprite.bigHighlight[mainGUI.agent.isPlayer - 1] != "BigHighlightOff") {
						ag.objectSprite.mustRefreshColor = true;
						ag.objectSprite.SetHighlight("BigHighlightOff", mainGUI.agent);
						ag.objectSprite.mustRefreshColor = false;
					}
					ag.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
				} catch {
					Debug.LogError ("Error Untargeting Agent: " + ag);
					try{
						ag.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
					} catch {
					}
				}
			}
		}
		for (int i = 0; i < gc.objectRealList.Count; i++) {
			ObjectReal ob = gc.objectRealList [i];
			if (ob.objectSprite != null) {
				try {
					if (ob.objectSprite.bigHighlight[mainGUI.agent.isPlayer - 1] != "BigHighlightOff") {
						ob.objectSprite.mustRefreshColor = true;
						ob.objectSprite.SetHighlight ("BigHighlightOff", mainGUI.agent);
						ob.objectSprite.mustRefreshColor = false;
					}
					ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
				} catch {
					Debug.LogError ("Error Untargeting ObjectReal: " + ob);
					try{
						ob.objectSprite.useWithItem2 [mainGUI.agent.isPlayer - 1] = false;
					} catch {
					}
				}
			}
		}
		// The reset above also cleared highlights other players still need, so each other player
		// with an active target re-runs ShowTarget2.
		if (gc.coopMode || gc.fourPlayerMode) {
			for (int i = 0; i < gc.playerAgentList.Count; i++) {
				Agent ag = gc.playerAgentList [i];
				if (ag != mainGUI.agent) {
					if (ag.mainGUI.showingTarget) {
						ag.mainGUI.invInterface.ShowTarget2 ();
					}
				}
			}
		}
		justPressedAttackOnInterface = true;
		if (mainGUI.CanSpeedUp()) {
			gc.mainTimeScale = gc.selectedTimeScale;
		}
	}

	/// <summary>
	/// Handles targets aimed at a map point. Each type casts targetObject to Agent. CauseRuckus
	/// tests SafeToWalk, while GoHere, AllGoHere and StandGuard test PossibleToWalk. A passing
	/// point highlights the cursor, and a press carries out the order and ends targeting.
	/// </summary>
	public void TargetAnywhere(Vector2 myPos, bool pressedButton){
		cursorHighlightTargetObjects = true;
		if (mainGUI.targetObject != null) {
			if (mainGUI.agent.target.targetType == "CauseRuckus") {
				cursorHighlightTargetObjects = false;
				if (gc.tileInfo.SafeToWalk ((Agent)mainGUI.targetObject, myPos)) {
					cursorHighlight = true;
					cursorHighlightTargetAnywhere = true;
					mainGUI.agent.targetImage.tr.localScale = Vector3.one;
					if (pressedButton) {
						Agent targetObj = (Agent)mainGUI.targetObject;
						targetObj.agentInteractions.CauseRuckus (targetObj, mainGUI.agent, myPos);
						gc.audioHandler.Play (targetObj, "AgentOK");
						HideTarget ();
					}
				} else {
					cursorHighlight = false;
					cursorHighlightTargetAnywhere = false;
				}
			} else if (mainGUI.agent.target.targetType == "GoHere" || mainGUI.agent.target.targetType == "AllGoHere"){
				cursorHighlightTargetObjects = false;
				if (gc.tileInfo.PossibleToWalk ((Agent)mainGUI.targetObject, myPos)) {
					cursorHighlight = true;
					cursorHighlightTargetAnywhere = true;
					mainGUI.agent.targetImage.tr.localScale = Vector3.one;
					if (pressedButton) {
						bool moved = false;
						// AllGoHere moves every agent employed or commanded by this agent (&&
						// binds before ||) that passes CanCommandStandGuard and understands it.
						// GoHere moves only the target. Targeting ends only if at least one agent
						// moved.
						for (int i = 0; i < gc.agentList.Count; i++) {
							Agent ag = gc.agentList [i];
							bool canMove = false;
							if (mainGUI.agent.target.targetType == "AllGoHere") {
								if (ag.employer != null && ag.employer == mainGUI.agent || ag.commander != null && ag.commander == mainGUI.agent) {
									if (ag.CanCommandStandGuard (ag, mainGUI.agent) && (mainGUI.agent.CanUnderstandEachOther (ag, true))) {
										canMove = true;
									}
								}
							} else {
								if (ag == mainGUI.targetObject) {
									canMove = true;
								}
							}
							if (canMove) {
								ag.agentInteractions.GoHere (ag, mainGUI.agent, myPos);
								if (ag == mainGUI.targetObject) {
									gc.audioHandler.Play (ag, "AgentOK");
								}
								moved = true;
							}
						}
						if (moved == true) {
							HideTarget ();
						}
					}
				} else {
					cursorHighlight = false;
					cursorHighlightTargetAnywhere = false;
				}
			} else if (mainGUI.agent.target.targetType == "StandGuard"){
				// StandGuard sends the agent to the point through the same GoHere call.
				cursorHighlightTargetObjects = false;
				if (gc.tileInfo.PossibleToWalk ((Agent)mainGUI.targetObject, myPos)) {
					cursorHighlight = true;
					cursorHighlightTargetAnywhere = true;
					mainGUI.agent.targetImage.tr.localScale = Vector3.one;
					if (pressedButton) {
						Agent targetObj = (Agent)mainGUI.targetObject;
						targetObj.agentInteractions.GoHere (targetObj, mainGUI.agent, myPos);
						gc.audioHandler.Play (targetObj, "AgentOK");
						HideTarget ();
					}
				} else {
					cursorHighlight = false;
					cursorHighlightTargetAnywhere = false;
				}
			}
		}
	}

	/// <summary>
	/// Finds the item's list index by reference and passes its slotNum as the sorted position used
	/// for placement. If the item is not in the list, no buttons appear.
	/// </summary>
	public void ShowItemButtons(InvItem myItem){
		for (int i = 0; i < database.InvItemList.Count; i++) {
			if (myItem == database.InvItemList [i]) {
				ShowItemButtons (i, myItem.slotNum);
				break;
			}
		}
	}

	public void ShowItemButtons(int slotNum) {
		ShowItemButtons (slotNum, slotNum);
	}

	/// <summary>
	/// Child 0 shows the item. Child 1 takes exactly one type action (equip or unequip weapon,
	/// armor or head armor, Use, or NoUse), so Drop, Throw and Combine always land on children 2, 3
	/// and 4 and ItemButtonList entries 1 to 3. The panel is moved onto Slots[sortedSlotNum] and
	/// focus goes to child 1.
	/// </summary>
	public void ShowItemButtons(int slotNum, int sortedSlotNum) {
		int buttonNumber = 1;
		itemButtonSlot = slotNum;
		itemButtons.SetActive(true);
		mainGUI.openedItemButtons = true;
		StartCoroutine (mainGUI.ShowInterfaceAnim("ItemButtons"));
		itemButtons.transform.GetChild(0).gameObject.SetActive(true); //Shows the InvItem script of the item within the slot in the middle of the Item Buttons
		InvItem item = database.InvItemList [slotNum];
		if (item.isWeapon) {
			itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Equip
			if (!item.equipped) {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Equip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "EquipWeapon";
			} else {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Unequip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "UnequipWeapon";
			}
			ItemButtonList [buttonNumber - 1].slotNum = slotNum;
			buttonNumber++;
		} else if (item.isArmor) {
			itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Equip
			if (!item.equipped) {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Equip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "EquipArmor";
			} else {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Unequip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "UnequipArmor";
			}
			ItemButtonList [buttonNumber - 1].slotNum = slotNum;
			buttonNumber++;
		} else if (item.isArmorHead) {
			itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Equip
			if (!item.equipped) {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Equip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "EquipArmorHead";
			} else {
				itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Unequip", "Interface");
				ItemButtonList [buttonNumber - 1].buttonName = "UnequipArmorHead";
			}
			ItemButtonList [buttonNumber - 1].slotNum = slotNum;
			buttonNumber++;
		} else if (item.itemType == "Consumable" || item.Categories.Contains ("Usable") || item.itemType == "Food") {
			itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Use
			itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Use", "Interface");
			ItemButtonList [buttonNumber - 1].buttonName = "Use";
			ItemButtonList [buttonNumber - 1].slotNum = slotNum;
			buttonNumber++;
		} else {
			itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //NoUse
			itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("NoUse", "Interface");
			ItemButtonList [buttonNumber - 1].buttonName = "NoUse";
			ItemButtonList [buttonNumber - 1].slotNum = slotNum;
			buttonNumber++;
		}
		itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Drop Item
		itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Drop", "Interface");
		ItemButtonList [buttonNumber - 1].buttonName = "Drop";
		ItemButtonList [buttonNumber - 1].slotNum = slotNum;
		buttonNumber++;
		itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Throw Item
		itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Throw", "Interface");
		ItemButtonList [buttonNumber - 1].buttonName = "Throw";
		ItemButtonList [buttonNumber - 1].slotNum = slotNum;
		buttonNumber++;
		itemButtons.transform.GetChild(buttonNumber).gameObject.SetActive(true); //Combine Item
		itemButtons.transform.GetChild(buttonNumber).gameObject.transform.GetChild(0).GetComponent<Text>().text = gc.nameDB.GetName("Combine", "Interface");
		ItemButtonList [buttonNumber - 1].buttonName = "Combine";
		ItemButtonList [buttonNumber - 1].slotNum = slotNum;
		Vector3 buttonPos = new Vector3(Slots[sortedSlotNum].transform.position.x, Slots[sortedSlotNum].transform.position.y, Slots[sortedSlotNum].transform.position.z);
		itemButtons.transform.position = buttonPos;
		mainGUI.curSelected = itemButtons.transform.GetChild (1).GetComponent<Selectable> ();
	}
		
	/// <summary>
	/// Before loading completes, the buttons are deactivated at once. Afterwards the hide animation
	/// starts once, guarded by justClosedItemButtons. Entries 0 to 2 are reset, and entry 3 keeps
	/// its values until the next ShowItemButtons overwrites them.
	/// </summary>
	public void HideItemButtons(){
		mainGUI.openedItemButtons = false;
		if (!gc.loadComplete) {
			foreach (Transform child in itemButtons.transform) {
				child.gameObject.SetActive (false);
			}
			itemButtons.SetActive (false);
		} else {
			if (!mainGUI.justClosedItemButtons) {
				mainGUI.justClosedItemButtons = true;
				StartCoroutine (mainGUI.HideInterfaceAnim ("ItemButtons"));
			}
		}
		for (int i = 0; i < 3; i++) {
			ItemButtonList [i] = new ItemButton ();
		}
		try {
			mainGUI.curSelected = mainGUI.lastSelectedSlot;
		}catch{
			//Last selected slot was destroyed
		}
	}

	/// <summary>
	/// buttonNum is 1-based. The item is read from the database before the action runs.
	/// </summary>
	public void PressedItemButton(int buttonNum){
		ItemButton button = ItemButtonList[buttonNum - 1];
		InvItem item = database.InvItemList [button.slotNum];
		int mySlotNum = button.slotNum;
		if (button.buttonName == "EquipWeapon") {
			database.EquipWeapon (item);
		} else if (button.buttonName == "UnequipWeapon") {
			database.UnequipWeapon ();
		} else if (button.buttonName == "EquipArmor") {
			database.EquipArmor (item);
		} else if (button.buttonName == "UnequipArmor") {
			database.UnequipArmor ();
		} else if (button.buttonName == "EquipArmorHead") {
			database.EquipArmorHead (item);
		} else if (button.buttonName == "UnequipArmorHead") {
			database.UnequipArmorHead ();
		} else if (button.buttonName == "Use") {
			item.UseItem ();
		} else if (button.buttonName == "Drop") {
			database.DropItem (button.slotNum);
		} else if (button.buttonName == "Throw") {
			gc.audioHandler.Play (mainGUI.agent, "HideInterface");
			// Throw takes its item from lastSelectedSlot rather than from the button's slotNum. It
			// hides the inventory and puts the target 2 units ahead of the agent, as ShowTarget
			// does.
			thrownItem = mainGUI.lastSelectedSlot.GetComponent<InvSlot> ().item;
			mainGUI.HideInventory ();
			mainGUI.agent.target.tr.position = new Vector3 (mainGUI.agent.tr.position.x, mainGUI.agent.tr.position.y, mainGUI.agent.target.tr.position.z);
			mainGUI.agent.target.tr.rotation = Quaternion.Euler (0, 0, mainGUI.agent.tr.eulerAngles.z - 90);
			mainGUI.agent.target.movement.MoveForwardTransform (2f);
		} else if (button.buttonName == "Combine") {
			CombineItem (item, mySlotNum);
		} else if (button.buttonName == "RemoveFromToolbar") {
			// If moving the item off the toolbar fails, the agent's full-inventory response plays.
			if (!database.MoveItemFromToolbar (button.slotNum)) {
				database.PlayerFullResponse (mainGUI.agent);
			}
		}
		HideItemButtons ();
		// Non-keyboard controllers without pause-on-menus raise justPressedInteract after the
		// action.
		if (mainGUI.agent.controllerType != "Keyboard" && !gc.pauseOnMenus) {
			mainGUI.invInterface.justPressedInteract = true;
		}
	}

	/// <summary>
	/// Stackable items other than weapons and armor are dragged as a new single-count InvItem. Its
	/// contents field refers to the same list object as the original. Weapons, armor and
	/// non-stackable items are dragged as the item itself.
	/// </summary>
	public void CombineItem (InvItem myItem, int mySlotNum) {
		HideTooltip ();
		if (myItem.itemType != "WeaponProjectile" && myItem.itemType != "WeaponMelee" && !myItem.isArmor && !myItem.isArmorHead && myItem.stackable) {
			InvItem tempItem = new InvItem ();
			tempItem.invItemName = myItem.invItemName;
			tempItem.invItemCount = 1;
			tempItem.contents = myItem.contents;
			tempItem.SetupDetails (true);
			ShowDraggedItem (tempItem);
		} else {
			ShowDraggedItem (myItem);
		}
	}

	/// <summary>
	/// Uses the first database item with a matching invItemID. No match adds nothing.
	/// </summary>
	public void AddItem(int id) {
		for (int i = 0; i < database.InvItemList.Count; i++) {
			if (database.InvItemList[i].invItemID == id) {
				InvItem item = database.InvItemList[i];
				AddItemAtEmptySlot(item);
				break;
			}
		}
	}

	private void AddItemAtEmptySlot(InvItem item) {
		for (int i = 0; i < Items.Count; i++) {
			if (Items[i].invItemName == null) {
				Items[i] = item;
				break;
			}
		}
	}

	/// <summary>
	/// Runs only on a keyboard left click. The item is first put back, then the database item with
	/// the same name is found and dropped. When the put-back already dropped it, putBackDropped
	/// skips the second drop. SelectItem is added to the audio handler's preventPlaying list before
	/// the put-back.
	/// </summary>
	public void ThrowDraggedItem() {
		if (gc.playerControl.mouseButtonDown(0) && mainGUI.agent.controllerType == "Keyboard") {
			string itemName = draggedInvItem.invItemName;
			gc.audioHandler.preventPlaying.Add ("SelectItem");
			putBackDropped = false;
			PutDraggedItemBack();      //Puts the item you've been dragging back into inventory.
			InvItem match = database.FindItem (itemName);
			if (match != null && !putBackDropped) {
				database.DropItem(match);  //Drops the item.
			}
			HideCursorText();
			HideDraggedItem();
			justThrewItem = true;
		}
	}

	/// <summary>
	/// Right clicks are ignored while any player's quest sheet is open or Time.timeScale is 0. A
	/// keyboard right click then either returns a dragged item (its auto-sort toolbar slot reset to
	/// -1) or cancels targeting. Both set preventRightClicks and return true.
	/// </summary>
	public bool RightClickInvInterface(){
		bool allowRightClicksOnInterface = true;
		if (gc.mainGUI.openedQuestSheet || Time.timeScale == 0) {
			allowRightClicksOnInterface = false;
		}
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.mainGUI2.openedQuestSheet) {
				allowRightClicksOnInterface = false;
			}
			if (gc.fourPlayerMode) {
				if (gc.mainGUI3.openedQuestSheet) {
					allowRightClicksOnInterface = false;
				}
				if (gc.mainGUI4.openedQuestSheet) {
					allowRightClicksOnInterface = false;
				}
			}
		}
		if (allowRightClicksOnInterface) {
			if (gc.playerControl.mouseButtonDown (1) && mainGUI.agent.controllerType == "Keyboard" && draggedItem.activeSelf) { //Puts the item you've been dragging back into inventory and does not allow another right click next frame.
				if (draggedInvItem != null) {
					draggedInvItem.autoSortToolbarSlot = -1;
				}
				PutDraggedItemBack ();
				preventRightClicks = true;
				return true;
			} else if (gc.playerControl.mouseButtonDown (1) && mainGUI.agent.controllerType == "Keyboard" && mainGUI.showingTarget) { //Stops Targeting in the Inventory
				gc.audioHandler.Play (mainGUI.agent, "BeginCombine");
				HideTarget ();
				preventRightClicks = true;
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// True only when player two's GUI exists and its quest sheet is open by someone other than
	/// gc.playerAgent.
	/// </summary>
	public bool onPlayer2QuestSheet(){
		if (gc.mainGUI2 != null) {
			if (gc.mainGUI2.openedQuestSheet && gc.mainGUI2.questSheetScript.openedByPlayer != gc.playerAgent) {
				return true;
			} else {
				return false;
			}
		} else {
			return false;
		}
	}

	public IEnumerator SwitchTooltip(InvSlot slot) {  //Looks to see if the item is still visible (hasn't yet been sold to an NPC yet), if not hide the tooltip.
		yield return null;
		// Checked one frame later, using slot.slotNumber as an index into this agent's own
		// database.
		if (database.InvItemList [slot.slotNumber].invItemName == null) {
			HideTooltip ();
		}
	}

	/// <summary>
	/// Chooses which tooltip to move and its target Y. In single-player with a non-keyboard
	/// controller and a chest or NPC chest open, the world-space tooltip is reparented under that
	/// chest and the screen tooltip goes to Y -1000. Otherwise the world-space tooltip goes to Y
	/// -1000.
	/// </summary>
	public void SetTooltipPosition(string yPos, string overUnder){
		GameObject tooltipObj = tooltip;
		bool forcedOut = false;
		if (tooltipInvslot != null) {
			if (mainGUI.agent.controllerType != "Keyboard" && !gc.coopMode && !gc.fourPlayerMode) { //Controller & Gamepad Fix
				if (tooltipInvslot.slotType == "Chest" || tooltipInvslot.slotType == "NPCChest") {
					if (worldSpaceGUI.openedChest || worldSpaceGUI.openedNPCChest) {
						tooltipObj = tooltipWorldSpace;
						if (tooltipInvslot.slotType == "Chest") {
							tooltipWorldSpace.transform.SetParent (tooltipParentChest);
						} else if (tooltipInvslot.slotType == "NPCChest") {
							tooltipWorldSpace.transform.SetParent (tooltipParentNPCChest);
						}
						tooltipWorldSpace.transform.localScale = Vector3.one;
						tooltipYPos = -1000;
						tooltip.transform.localPosition = new Vector3 (tooltip.transform.localPosition.x, -1000, tooltip.transform.localPosition.z);
						forcedOut = true;
					}
				}
			}
		}
		if (!forcedOut) {
			tooltipWorldSpaceYPos = -1000;
			if (tooltipWorldSpace != null) {
				tooltipWorldSpace.transform.localPosition = new Vector3 (tooltipWorldSpace.transform.localPosition.x, -1000, tooltipWorldSpace.transform.localPosition.z);
			}
		}
		// Non-keyboard targets: Low gives -1000, except four-player players 1 and 2 get 562. High
		// gives -157, and in four-player 70 for players 1 and 2 or -522 for players 3 and 4.
		// Four-player also sets X to -547 for players 1 and 3 and 223 for players 2 and 4.
		if (mainGUI.agent.controllerTypeSpecific != "Keyboard") { //Controller & Gamepad Fix
			int setYPosition = 0;
			if (yPos == "Low" || yPos == "LowImmediate") {
				if (!gc.fourPlayerMode) {
					setYPosition = -1000;
					if (mainGUI.agent.isPlayer == 2) {
						setYPosition = -1000;
					} else {
						setYPosition = -1000;
					}
				} else {
					setYPosition = -1000;
					if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 3) {
						tooltipObj.transform.localPosition = new Vector2 (-547, tooltipObj.transform.localPosition.y);
					} else {
						tooltipObj.transform.localPosition = new Vector2 (223, tooltipObj.transform.localPosition.y);
					}
					if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 2) {
						setYPosition = 562;
					} else if (mainGUI.agent.isPlayer == 3 || mainGUI.agent.isPlayer == 4) {
						setYPosition = -1000;
					}
				}
			} else { //High
				if (!gc.fourPlayerMode) {
					if (mainGUI.agent.isPlayer == 2) {
						setYPosition = -157;
					} else {
						setYPosition = -157;
					}
				} else {
					if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 3) {
						tooltipObj.transform.localPosition = new Vector2 (-547, tooltipObj.transform.localPosition.y);
					} else {
						tooltipObj.transform.localPosition = new Vector2 (223, tooltipObj.transform.localPosition.y);
					}
					if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 2) {
						setYPosition = 70;
					} else if (mainGUI.agent.isPlayer == 3 || mainGUI.agent.isPlayer == 4) {
						setYPosition = -522;
					}
				}
			}
			// Only player one's screen tooltip is reparented. Under uses the masked parent when a
			// chest is open in single-player. Any other overUnder value goes to the Over parent.
			if (overUnder == "Under" && tooltipObj == tooltip && mainGUI.agent.isPlayer == 1) {
				if (!gc.coopMode && !gc.fourPlayerMode) {
					if (mainGUI.agent.worldSpaceGUI.openedChest || mainGUI.agent.worldSpaceGUI.openedNPCChest) {
						tooltip.transform.SetParent (tooltipParentUnderMask);
					} else {
						tooltip.transform.SetParent (tooltipParentUnder);
					}
				} else {
					tooltip.transform.SetParent (tooltipParentUnder);
				}
			} else if (tooltipObj == tooltip && mainGUI.agent.isPlayer == 1) {
				tooltip.transform.SetParent (tooltipParentOver);
			}
			// The Immediate variants, and any call before loading completes, place the tooltip
			// now. Otherwise only the stored Y changes, and TooltipUpdate slides toward it.
			if (!gc.loadComplete || yPos == "LowImmediate" || yPos == "HighImmediate") {
				tooltipObj.transform.localPosition = new Vector3 (tooltipObj.transform.localPosition.x, setYPosition, tooltipObj.transform.localPosition.z);
			}
			if (tooltipObj == tooltip) {
				tooltipYPos = setYPosition;
			} else {
				tooltipWorldSpaceYPos = setYPosition;
			}
		}
	}
		
	public void SetDraggedItemPos() { //Dragged Item Position for Controller & Gamepad
		// Uses the first slot in Slots order reporting overSlot. With none, the dragged item stays
		// where it was.
		foreach (InvSlot slot in Slots) {
			if (slot.overSlot) {
				draggedItem.transform.position = slot.tr.position;
				break;
			}
		}
	}

	/// <summary>
	/// In coop and four-player every slot type uses the main box. Otherwise only Player, Toolbar,
	/// QuestItem, CharacterSelect and UseOn do, and the rest use the world-space box. While
	/// noInterfaceControl is set, both flags are cleared instead.
	/// </summary>
	public void OnSelectionBox (string slotType, Vector3 pos) {
		if (!mainGUI.noInterfaceControl) {
			if (gc.coopMode || gc.fourPlayerMode || slotType == "Player" || slotType == "Toolbar" || slotType == "QuestItem" || slotType == "CharacterSelect" || slotType == "UseOn") {
				onSelectionBoxMain = true;
				if (slotType != "CharacterSelect" || mainGUI.agent.controllerType != "Keyboard") { //Gamepad or Character Select Main Agent
					selectionBoxMainTr.position = pos;
				}
			} else {
				onSelectionBoxWorldSpace = true;
				selectionBoxWorldSpaceTr.position = pos;
			}
		} else {
			onSelectionBoxMain = false;
			onSelectionBoxWorldSpace = false;
		}
	}

	public IEnumerator inventoryCoroutine() { //Holds the label that causes the agent to exit their inventory when not on controller.
		bool canContinue = false;
		if (mainGUI.openedInventory) {
			canContinue = true;
		}
		// Runs once per frame while the inventory is open. It closes the inventory only when one
		// of the listed buttons is pressed and Time.timeScale is 0. After closing, it opens the
		// quest or character sheet if that button was the one pressed.
		while (canContinue) {
			if (Input.GetButtonDown ("Menu") || gc.playerControl.pressButtonDown (gc.playerControl.menuJStr[mainGUI.agent.isPlayer - 1], mainGUI.agent) || gc.playerControl.pressButtonDown (gc.playerControl.questsStr[mainGUI.agent.isPlayer - 1], mainGUI.agent) || gc.playerControl.pressButtonDown (gc.playerControl.inventoryStr[mainGUI.agent.isPlayer - 1], mainGUI.agent) || gc.playerControl.pressButtonDown (gc.playerControl.statsStr[mainGUI.agent.isPlayer - 1], mainGUI.agent)) {
				if (Time.timeScale == 0) {
					mainGUI.HideInventory ();
					if (gc.playerControl.pressButtonDown (gc.playerControl.questsStr[mainGUI.agent.isPlayer - 1], mainGUI.agent)) {
						mainGUI.ShowQuestSheet (null);
					}
					if (gc.playerControl.pressButtonDown (gc.playerControl.statsStr[mainGUI.agent.isPlayer - 1], mainGUI.agent)) {
						mainGUI.ShowCharacterSheet ();
					}
				}
			}
			yield return null;
			canContinue = false;
			if (mainGUI.openedInventory) {
				canContinue = true;
			}
		}
	}

	public void UpdateInvInterface() { //Held in an Update() on the MainGUI script
		Vector3 mousePosition = Vector3.zero;
		Vector3 targetPos;
		// The dragged item follows the mouse on keyboard and the hovered slot otherwise. The grey
		// background is hidden while the pointer is over a world-space interface.
		if (draggedItem.activeSelf) {
			if (mainGUI.agent.controllerType == "Keyboard") {
				mousePosition = Input.mousePosition;
				targetPos = new Vector3 (mousePosition.x, mousePosition.y, -1);
				draggedItem.transform.position = targetPos;
			} else {
				SetDraggedItemPos();
			}
			if (worldSpaceGUI.overInterface) {
				invBackground.SetActive (false);
			} else {
				invBackground.SetActive (true);
			}
		}
		// Sizes the targeting message background: half the text width plus 50, a fixed height of
		// 40.5, placed 25 units left of the text at Y 48.
		if (cursorTextCanvas3.enabled == true) {
			cursorTextBackgroundCanvas2.enabled = true;
			LayoutRebuilder.ForceRebuildLayoutImmediate (cursorTextRect3);
			cursorTextBackgroundRect2.localPosition = new Vector2 (cursorTextRect3.localPosition.x - 25, 48);
			float bkRectWidth;
			float bkRectHeight;
			bkRectWidth = cursorTextRect3.rect.width;
			bkRectHeight = 40.5f;
			cursorTextBackgroundRect2.sizeDelta = new Vector2 ((bkRectWidth * 0.5f) + 50, bkRectHeight);
		}
		bool isInQuestSheetP2 = false;
		bool isInQuestSheetP3 = false;
		bool isInQuestSheetP4 = false;
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.mainGUI2.openedQuestSheet && gc.mainGUI2.questSheetScript.openedByPlayer == gc.playerAgent2) {
				isInQuestSheetP2 = true;
			}
			if (gc.fourPlayerMode) {
				if (gc.mainGUI3.openedQuestSheet && gc.mainGUI3.questSheetScript.openedByPlayer == gc.playerAgent3) {
					isInQuestSheetP3 = true;
				}
				if (gc.mainGUI4.openedQuestSheet && gc.mainGUI4.questSheetScript.openedByPlayer == gc.playerAgent4) {
					isInQuestSheetP4 = true;
				}
			}
		}
		// The pointer position comes from the mouse on keyboard, from InterfaceTarget while any
		// quest sheet is open, and otherwise from the agent's target image projected through its
		// camera. If that projection throws, the position stays at zero.
		if (cursorTextCanvas.enabled == true || mainGUI.showingTarget || isInQuestSheetP2 || isInQuestSheetP3 || isInQuestSheetP4) {
			if (mainGUI.agent.controllerType == "Keyboard" && !isInQuestSheetP2 && !isInQuestSheetP3 && !isInQuestSheetP4) {
				mousePosition = Input.mousePosition;
			} else {
				bool overrideScreenPos = false;
				if (gc.mainGUI.openedQuestSheet && interfaceTarget != null) {
					mousePosition = interfaceTarget.transform.position;
					overrideScreenPos = true;
				} else if (gc.coopMode || gc.fourPlayerMode) {
					if (gc.mainGUI2.openedQuestSheet && interfaceTarget != null) {
						mousePosition = interfaceTarget.transform.position;
						overrideScreenPos = true;
					} else if (gc.fourPlayerMode) {
						if ((gc.mainGUI3.openedQuestSheet || gc.mainGUI4.openedQuestSheet) && interfaceTarget != null) {
							mousePosition = interfaceTarget.transform.position;
							overrideScreenPos = true;
						}
					}
				}
				if (!overrideScreenPos) {
					try{
						mousePosition = mainGUI.agent.agentCamera.originalCamera.WorldToScreenPoint (mainGUI.agent.targetImage.tr.position);
					}catch{
					}
				}
			}
			float pointerPositionX;
			float pointerPositionY;
			float curTextWidth;
			curTextWidth = cursorTextRect.rect.width;
			float compatibleScreenWidth = Screen.width;
			// After the first placement, text that would pass the right edge is pinned there.
			// Example: on a 1920-wide screen with the mouse at X 1800 and text 400 wide, 0.9375 +
			// 0.125 > 1, so X = 1920 - 200 - 20 = 1700. Otherwise keyboard offsets the text by 25.
			if (mousePosition.x / Screen.width + curTextWidth / 3200 <= 1 || cursorTextActivatedOnce != true) {
				if (mainGUI.agent.controllerType == "Keyboard") {
					pointerPositionX = mousePosition.x + 25;
				} else {
					pointerPositionX = mousePosition.x;
				}
			} else {
				pointerPositionX = Screen.width - (curTextWidth / 2) * (compatibleScreenWidth / 1920) - 20;
			}
			if (mousePosition.y / Screen.height <= 0.05f) {
				pointerPositionY = mousePosition.y;
			} else {
				pointerPositionY = mousePosition.y;
			}
			cursorTextActivatedOnce = true;
			cursorTextHolder.position = new Vector3 (pointerPositionX, pointerPositionY, 15); //Cursor text position
			cursorTextHolderCanvas.sortingOrder = 7;
		}
		// Cleared every frame, so the flag lasts only until the next UpdateInvInterface.
		justOpenedChest = false;
		// An open chest whose items all have null names turns the take-all button into a Close
		// button by setting takeAllClose. Keyboard labels get a yellow "(E)".
		if (worldSpaceGUI.openedChest == true && chestDatabase != null) {
			bool emptyChest = true;
			foreach (InvItem item in chestDatabase.InvItemList) {
				if (item.invItemName != null) {
					emptyChest = false;
				}
			}
			if (emptyChest) {
				if (mainGUI.agent.controllerType == "Keyboard") {
					worldSpaceGUI.takeAllButton.GetComponentInChildren<Text> ().text = gc.nameDB.GetName ("Close", "Interface") + " <color=yellow>(E)</color>";
				} else {
					worldSpaceGUI.takeAllButton.GetComponentInChildren<Text> ().text = gc.nameDB.GetName ("Close", "Interface");

				}
				worldSpaceGUI.takeAllClose = true;
			} else { // If the chest is not empty, make it a 'Take All' button instead of a 'Close' button
				if (mainGUI.agent.controllerType == "Keyboard") {
					worldSpaceGUI.takeAllButton.GetComponentInChildren<Text> ().text = gc.nameDB.GetName ("TakeAll", "Interface") + " <color=yellow>(E)</color>";
				} else { 
					worldSpaceGUI.takeAllButton.GetComponentInChildren<Text> ().text = gc.nameDB.GetName ("TakeAll", "Interface");
				}
				worldSpaceGUI.takeAllClose = false;
			}
		}
		if (transparentInventory) {
			canvasGroup.alpha = 0.1f;
			if (mainGUI.openedItemButtons) {
				HideItemButtons ();
			}
		}
		// Agent and object targets are dropped once more than 8 units away from the agent. Other
		// target types are not checked.
		if (mainGUI.targetObject != null) { // This is for unselecting a target if the agent moves too far away
			float distBetween = Vector2.Distance (mainGUI.agent.tr.position, mainGUI.targetObject.tr.position);
			if ((mainGUI.targetObject.playfieldObjectType == "ObjectReal" && distBetween > 8 || mainGUI.targetObject.playfieldObjectType == "Agent" && distBetween > 8)){
				HideTarget ();
			}
		}
		// Keyboard location targeting is tested every frame at the mouse's world point, and a left
		// click counts as the press.
		if (mainGUI.agent.controllerType == "Keyboard") {
			bool pressedButton = false;
			if (gc.playerControl.mouseButtonDown (0)) { //Send the target to the location of the click
				pressedButton = true;
			}
			TargetAnywhere (mainGUI.agent.agentCamera.actualCamera.ScreenCamera.ScreenToWorldPoint (Input.mousePosition), pressedButton);
		}
		if (mainGUI.agent.controllerType != "Keyboard") { // Set the position of the dragged item
			SetDraggedItemPos ();
		}

		// Selection Box
		if (gc.loadCompleteEarly && onSelectionBoxMain == true && mainGUI.interfaceAnimsPlaying == 0) {
			// Together with the enclosing test, the main box needs early load complete, a
			// selection this frame and no interface animation. It also needs keyboard or nothing
			// dragged, and either the game not over outside HomeBase or character select showing.
			// A restart or open character creation hides it.
			if (mainGUI.agent.controllerType == "Keyboard" || draggedInvItem == null) {
				if (!gc.mainGUI.questNotification.gameIsOver && !(gc.levelType == "HomeBase") || gc.mainGUI.characterSelectScript.canvas.enabled) {
					if (!gc.loadLevel.restartingGame && !gc.mainGUI.openedCharacterCreation) {
						selectionBoxMainCanvas.enabled = true;
						selectionBoxMainAnimator.enabled = true;
					} else {
						selectionBoxMainCanvas.enabled = false;
						selectionBoxMainAnimator.enabled = false;
					}
				} else {
					selectionBoxMainCanvas.enabled = false;
					selectionBoxMainAnimator.enabled = false;
				}
			} else {
				selectionBoxMainCanvas.enabled = false;
				selectionBoxMainAnimator.enabled = false;
			}
		} else {
			selectionBoxMainCanvas.enabled = false;
			selectionBoxMainAnimator.enabled = false;
		}
		// The world-space box needs only this frame's selection and no interface animation
		// running.
		if (onSelectionBoxWorldSpace == true && mainGUI.interfaceAnimsPlaying == 0) {
			selectionBoxWorldSpaceCanvas.enabled = true;
			selectionBoxWorldSpaceAnimator.enabled = true;
		} else {
			selectionBoxWorldSpaceCanvas.enabled = false;
			selectionBoxWorldSpaceAnimator.enabled = false;
		}
		// In coop and four-player, any listed player's running interface animation hides both
		// boxes while a quest sheet or character select is showing.
		if (gc.coopMode || gc.fourPlayerMode) {
			if (gc.playerAgent.mainGUI.interfaceAnimsPlaying > 0 || gc.playerAgent2.mainGUI.interfaceAnimsPlaying > 0) {
				if (mainGUI.questSheetScript.canvasEnabled || gc.mainGUI.characterSelectScript.canvas.enabled) {
					selectionBoxMainCanvas.enabled = false;
					selectionBoxMainAnimator.enabled = false;
					selectionBoxWorldSpaceCanvas.enabled = false;
					selectionBoxWorldSpaceAnimator.enabled = false;
				}
			}
			if (gc.fourPlayerMode) {
				if (gc.playerAgent.mainGUI.interfaceAnimsPlaying > 0 || gc.playerAgent2.mainGUI.interfaceAnimsPlaying > 0 || gc.playerAgent3.mainGUI.interfaceAnimsPlaying > 0 || gc.playerAgent4.mainGUI.interfaceAnimsPlaying > 0) {
					if (mainGUI.questSheetScript.canvasEnabled || gc.mainGUI.characterSelectScript.canvas.enabled) {
						selectionBoxMainCanvas.enabled = false;
						selectionBoxMainAnimator.enabled = false;
						selectionBoxWorldSpaceCanvas.enabled = false;
						selectionBoxWorldSpaceAnimator.enabled = false;
					}
				}
			}
		}
		// While dragging with the pointer over no slot, the Drop text sits 25 units right of the
		// pointer, and a left click throws the item.
		if (draggedInvItem != null) {
			bool hoveringOverAnySlot = false;
			foreach (InvSlot slot in Slots) {
				if (slot.overSlot) {
					hoveringOverAnySlot = true;
					break;
				}
			}
			if (!hoveringOverAnySlot) {
				ShowCursorText (gc.nameDB.GetName ("Drop", "Interface"));
				cursorTextHolder.position = new Vector3 (mousePosition.x + 25, mousePosition.y, 15);
				if (gc.playerControl.mouseButtonDown (0)) {
					ThrowDraggedItem ();
				}
			} else {
				HideCursorText ();
			}
		}
		if (!mainGUI.openedCharacterSelect) {
			selectionBoxCharSelectCanvas.enabled = false;
			selectionBoxCharSelectAnimator.enabled = false;
		}
		// Clearing these every frame means a selection box shows only when OnSelectionBox runs
		// again before the next update.
		onSelectionBoxMain = false;
		onSelectionBoxWorldSpace = false;
		justClosedMainMenu = false;
	}

	/// <summary>
	/// Moves the tooltip for the current frame. isInWhatQuestSheet records which player opened this
	/// GUI's quest sheet, and the player-two case skips the mouse-follow path.
	/// </summary>
	public void TooltipUpdate () {
		if (tooltipCanvas.enabled == true) {
			int isInWhatQuestSheet = 0;
			if (mainGUI.questSheetScript.openedByPlayer != null) {
				if (mainGUI.questSheetScript.openedByPlayer == gc.playerAgent)
					isInWhatQuestSheet = 1;
				else if ((gc.coopMode || gc.fourPlayerMode) && mainGUI.questSheetScript.openedByPlayer == gc.playerAgent2) {
					isInWhatQuestSheet = 2;
				} else if (gc.fourPlayerMode && mainGUI.questSheetScript.openedByPlayer == gc.playerAgent3) {
					isInWhatQuestSheet = 3;
				} else if (gc.fourPlayerMode && mainGUI.questSheetScript.openedByPlayer == gc.playerAgent4) {
					isInWhatQuestSheet = 4;
				}
			}
			if (mainGUI.agent.controllerType == "Keyboard" && isInWhatQuestSheet != 2) {
				Vector3 mousePosition = Input.mousePosition;
				float toolPosX;
				float toolPosY;
				int xPivot;
				int yPivot;
				// The tooltip flips to the left of the pointer past 85% of the screen width and
				// hangs downward above half height. Example: a mouse at X 1700 on a 1920-wide
				// screen (0.885) gives X 1685 with pivot X 1.
				if (mousePosition.x / Screen.width <= 0.85f) {
					toolPosX = mousePosition.x + 15;
					xPivot = 0;
				} else {
					toolPosX = mousePosition.x - 15;
					xPivot = 1;
				}
				if (mousePosition.y / Screen.height <= 0.5f) {
					toolPosY = mousePosition.y + 0;
					yPivot = 0;
				} else {
					toolPosY = mousePosition.y + 0;
					yPivot = 1;
				}
				tooltipRect.pivot = new Vector2 (xPivot, yPivot);
				tooltip.transform.position = new Vector3 (toolPosX, toolPosY, 30);
			} else {
				tooltipRect.pivot = Vector2.zero;
				// With a quest sheet open while paused or in multiplayer, player one's tooltip
				// moves 20 units right of InterfaceTarget. On player one's interface the pivot
				// flips at 85% width and 35% height.
				if (isInWhatQuestSheet != 0 && (Time.timeScale == 0 || gc.multiplayerMode)) {
					if (isInWhatQuestSheet == 1 && mainGUI.agent.isPlayer == 1) {
						gc.playerAgent.mainGUI.invInterface.tooltip.transform.position = new Vector3 (interfaceTarget.tr.position.x + 20, interfaceTarget.tr.position.y, interfaceTarget.tr.position.z);
					} else if (isInWhatQuestSheet == 2) {
						gc.playerAgent.mainGUI.invInterface.tooltip.transform.position = new Vector3 (interfaceTarget.tr.position.x + 20, interfaceTarget.tr.position.y, interfaceTarget.tr.position.z);
					} else if (isInWhatQuestSheet == 3) {
						gc.playerAgent.mainGUI.invInterface.tooltip.transform.position = new Vector3 (interfaceTarget.tr.position.x + 20, interfaceTarget.tr.position.y, interfaceTarget.tr.position.z);
					} else if (isInWhatQuestSheet == 4) {
						gc.playerAgent.mainGUI.invInterface.tooltip.transform.position = new Vector3 (interfaceTarget.tr.position.x + 20, interfaceTarget.tr.position.y, interfaceTarget.tr.position.z);
					}
					if (mainGUI.agent.isPlayer == 1) {
						int xPivot;
						int yPivot;
						Vector3 tooltipPos = gc.playerAgent.mainGUI.invInterface.tooltip.transform.position;
						if (tooltipPos.x / Screen.width <= 0.85f) {
							xPivot = 0;
						} else {
							xPivot = 1;
						}
						Vector3 tooltipPos2 = gc.playerAgent.mainGUI.invInterface.tooltip.transform.position;
						if (tooltipPos2.y / Screen.height <= 0.35f) {
							yPivot = 0;
						} else {
							yPivot = 1;
						}
						tooltipRect.pivot = new Vector2 (xPivot, yPivot);
					}
				} else {
					// Player one's tooltip slides only while a slot has been hovered or the
					// TakeAll button is selected, and object buttons are closed.
					if (mainGUI.agent.isPlayer == 1) {
						bool showingChestOrNPCChest = false;
						if (mainGUI.curSelected != null && mainGUI.curSelected.name == "TakeAllButton"){
							showingChestOrNPCChest = true;
						}
						if (tooltipInvslot != null || showingChestOrNPCChest) {
							if (!worldSpaceGUI.openedObjectButtons) {
								float xPosToolChange = -911;
								if (gc.fourPlayerMode) {
									if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 3) {
										xPosToolChange = -547;
									} else {
										xPosToolChange = 223;
									}
								}
								if (mainGUI.agent.controllerType != "Keyboard" || Time.timeScale == 0) {
									if (Time.timeScale != 0) {
										// The Lerp factor is 0.2 * deltaTime * 60 / timeScale. At
										// 60 fps it is about 0.2 per frame at time scale 1 and
										// about 1.0 at 0.2, so in slow motion the tooltip lands
										// almost immediately. At time scale 0 it does not move.
										tooltip.transform.localPosition = Vector3.Lerp (new Vector3 (xPosToolChange, tooltip.transform.localPosition.y, 30), new Vector3 (xPosToolChange, tooltipYPos, 30), 0.2f * Time.deltaTime * 60 * (1 / Time.timeScale));
										if (mainGUI.agent.controllerType != "Keyboard" && !gc.coopMode && !gc.fourPlayerMode) { //Controller & Gamepad Fix
											tooltipWorldSpace.transform.localPosition = Vector3.Lerp (new Vector3 (0, tooltipWorldSpace.transform.localPosition.y, 30), new Vector3 (0, tooltipWorldSpaceYPos, 30), 0.2f * Time.deltaTime * 60 * (1 / Time.timeScale));
										}
									}
								}
							}
						}
					} else {
						// Other players' tooltips slide at X 587, or at the four-player X values,
						// whenever object buttons are closed and time is running.
						if (!worldSpaceGUI.openedObjectButtons) {
							if (Time.timeScale != 0) {
								float xPosToolChange = 587;
								if (gc.fourPlayerMode) {
									if (mainGUI.agent.isPlayer == 1 || mainGUI.agent.isPlayer == 3) {
										xPosToolChange = -547;
									} else {
										xPosToolChange = 223;
									}
								}
								tooltip.transform.localPosition = Vector3.Lerp (new Vector3 (xPosToolChange, tooltip.transform.localPosition.y, 30), new Vector3 (xPosToolChange, tooltipYPos, 30), 0.2f * Time.deltaTime * 60 * (1 / Time.timeScale));
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Non-keyboard tooltips update in Update, before other late logic. This path does not check
	/// isRealAwake.
	/// </summary>
	private void Update () {
		if (!gc.gameEventsStarted) {
			return;
		}
		if (mainGUI.agent.controllerType != "Keyboard") {
			TooltipUpdate ();
		}
	}

	/// <summary>
	/// Keyboard tooltips update here, after the mouse has moved, followed by the main interface
	/// update. Slots[0] must exist, which RealAwake guarantees once isRealAwake is set.
	/// </summary>
	void LateUpdate () {
		if (!gc.gameEventsStarted || !isRealAwake) {
			return;
		}
		if (mainGUI.agent.controllerType == "Keyboard") {
			TooltipUpdate ();
		}
		UpdateInvInterface ();
		Slots [0].ResetSortedItems ();
	}
		
	public void DirtySlots() {
		if (!slotsDirty) {
			StartCoroutine (DirtySlots2 ());
		}
	}

	private IEnumerator DirtySlots2 () { // Unity needs 1 frame to refresh the dirty line itself, so use this IEnumerator for that purpose.
		slotsDirty = true;
		yield return null;
		slotsDirty = false;
	}
}
